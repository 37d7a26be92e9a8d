/*
 * Drives a camera barcode scanner: detection on the view model is switched on when the page is
 * navigated to (clearing earlier results) and off when it disappears or the button is pressed.
 * Each detected barcode's display value is passed to the view model's static SetBarCodedata.
 */
using BarcodeScanning;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System;
using System.Text.Json;
using static InventoryMobil.ViewModel.MainViewModel;

namespace InventoryMobil;

public partial class ScanBarcodeExePage : ContentPage
{
    public static string resultScaning = String.Empty;
    /// <summary>
    /// Static, so all instances share the view model from the most recently constructed page.
    /// </summary>
    static ViewModel.ScanBarcodeExeViewModel myViewModel;

    public ScanBarcodeExePage(ViewModel.ScanBarcodeExeViewModel vm)
    {
        InitializeComponent();

        BindingContext = vm;

        myViewModel = vm;

    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        myViewModel.IsDetecting = false;

    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        //Entwicklerhinweis: Scannen muss in OnNavigatedTo stattfinden. Nicht in viewmodel.
        myViewModel.IsDetecting = true;
        //Wichtig, sonst taucht Vorgängerscan in der Tabelle auf.
        myViewModel?.Scanresultlist?.Clear();
    }
    private void Button_Clicked(object sender, EventArgs e)
    {
        // Stops detection while the page stays open.
        myViewModel.IsDetecting = false;
    }

    private void CameraView_OnDetectionFinished(object sender, OnDetectionFinishedEventArg e)
    {
        // An empty detection leaves resultScaning unchanged.
        if (e.BarcodeResults.Count > 0)
        {

            foreach (var barcode in e.BarcodeResults)
            {
                // With several barcodes in one detection, each is sent in order and resultScaning
                // keeps the last.
                resultScaning = barcode.DisplayValue;

                ViewModel.ScanBarcodeExeViewModel.SetBarCodedata(resultScaning);
            }

        }

    }



}
