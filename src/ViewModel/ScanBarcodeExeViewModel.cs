/*
 * Turns scanned copy barcodes into a list of looked-up copies and hands that list back to the
 * lending page. Each scan enters through SetBarCodedata. It counts the scan, records the raw text,
 * waits while another lookup is running, and then starts RequestApi without awaiting it.
 * RequestApi asks the API for the copy, counts the reply and adds a coloured entry to
 * apiresultlistMaui. The counters, lists and busy flag are static, so every instance shares them.
 * The finish command is enabled only once every counted scan has a counted reply.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace InventoryMobil.ViewModel;

public partial class ScanBarcodeExeViewModel : ObservableObject
{
    /// <summary>
    /// Counts the scans received; the generated property also re-evaluates whether the finish
    /// command can run.
    /// </summary>
    [ObservableProperty] [NotifyCanExecuteChangedFor(nameof(ClickFertigCommand))]

    public static int barcodeDataCounter;
    /// <summary>
    /// Counts the lookups that returned a result.
    /// </summary>
    public static int BarcodeDataCounterResolve;

    /// <summary>
    /// Holds the raw scanned texts, one entry per distinct text.
    /// </summary>
    [ObservableProperty]
    public static ObservableCollection<Exemplar> scanresultlist;

    /// <summary>
    /// Holds the converted lookup results that are passed back to the lending page.
    /// </summary>
    [ObservableProperty]
    public static ObservableCollection<MauiExemplar> apiresultlistMaui;

    [ObservableProperty]
    public bool isDetecting;

    /// <summary>
    /// Receives the message of the last lookup that threw an exception.
    /// </summary>
    [ObservableProperty]
    public static string fehlertext;
    /// <summary>
    /// True while a lookup is in flight; because it is static, it blocks scans across all
    /// instances.
    /// </summary>
    static bool Transactionaktiv;

    /// <summary>
    /// Resets the shared counters and lists, so each new instance starts from zero scans.
    /// </summary>
    public ScanBarcodeExeViewModel()
    {
        barcodeDataCounter = 0;
        BarcodeDataCounterResolve = 0;
        Scanresultlist = new ObservableCollection<Exemplar>();
        apiresultlistMaui = new ObservableCollection<MauiExemplar>();
    }
    /// <summary>
    /// For example, 3 scans with 2 returned lookups gives false, so the finish command is disabled.
    /// </summary>
    public bool CanExecuteFertig => BarcodeDataCounter == BarcodeDataCounterResolve;
    [RelayCommand(CanExecute = nameof(CanExecuteFertig))]

    private void ClickFertig()
    {
        Dictionary<string, object> data = new();
        IsDetecting = false;
        // The key "scanresult" matches the id in the route that GoBack navigates to.
        data.Add("scanresult", apiresultlistMaui);
        GoBack(data);
    }
    //=========================================================================
    [RelayCommand]
    private async Task ClickGoBack()
    {
        IsDetecting = false;
        // Navigates back without passing any data, so the scanned results are not handed over.
        await Shell.Current.GoToAsync("PersonLeihePage");
    }
    //========================================================================
    internal static async void SetBarCodedata(string resultScaning)
    {
        barcodeDataCounter++;
        // If the list is null, the comparison yields null rather than false, so nothing is added.
        if (scanresultlist?.Any(s => s.Titel == resultScaning) == false)
        {
            scanresultlist?.Add(new Exemplar() { Titel = resultScaning });
        }
        // Polls every 500 ms, blocking the calling thread until the running lookup clears the
        // flag.
        while (Transactionaktiv)
        {
            Thread.Sleep(500);
        }
        // RequestApi is async void, so this call returns at its first await and is not awaited
        // here.
        RequestApi(resultScaning);
    }
    //==============================================================================
    private static async void RequestApi(string resultScaning)
    {
        try
        {
            // If another lookup already holds the flag, this scan is not looked up and no reply is
            // counted for it.
            if (Transactionaktiv == false)
            {
                Transactionaktiv = true;
                var resBuch = await ApiConnections.GetBarcodeExemplar(resultScaning);
                // Counted only after the API call returns, so a call that throws leaves the two
                // counters unequal.
                BarcodeDataCounterResolve++;
                {
                    // A copy already in the result list is not added again.
                    if (!(string.IsNullOrEmpty(resBuch.IdExemplar)) && !apiresultlistMaui.Any(e => e.IdExemplar == resBuch.IdExemplar))
                    {
                        // Every added copy is marked as lent to a student.
                        MauiExemplar exMaui = MauiConverter.ConvExemplar(resBuch);
                        exMaui.personArt = PersonArt.Schueler;
                        apiresultlistMaui.Add(exMaui);
                        // An empty borrower id means the copy is free and is shown in cyan.
                        // Otherwise it turns red and its title is suffixed to show it is already
                        // lent.
                        if (string.IsNullOrEmpty(resBuch.IdLeihnehmer))
                        {
                            exMaui.hintergrundfarbe = Color.FromArgb("#37e0f9");
                        }
                        else
                        {
                            exMaui.hintergrundfarbe = Colors.IndianRed;
                            exMaui.Titel += ":  Bereits verliehen...";
                        }
                    }
                }
                Transactionaktiv = false;
            }
        }
        catch (Exception ex)
        {
            fehlertext = ex.Message;
        }
        // The flag is cleared on both paths, including after a caught exception.
        Transactionaktiv = false;
    }
    //===========================================================================
    static async Task GoBack(Dictionary<string, object> data)
    {
        // The dictionary goes along as navigation parameters, and the query id names the key the
        // target page reads.
        await Shell.Current.GoToAsync("PersonLeihePage?id=scanresult", true, data);

    }

}//end ViewModel
