/*
 * Edits a teaching item's ISBN by scanning. The item arrives through the "lehrmittel" query, and a
 * scan writes its text into the item's isbn. Going back passes the same object to BuchPage under
 * the same key.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace InventoryMobil.ViewModel;
[QueryProperty(nameof(AktuellesLm), "lehrmittel")]

public partial class ScanBarcodeViewModel : ObservableObject
{
    [ObservableProperty]
    public static string scanresult;
    [ObservableProperty]
    public static MauiLernmittel aktuellesLm;
    [ObservableProperty]
    private bool isDetecting;
    public ScanBarcodeViewModel()
    {
    }


    //=========================================================================
    [RelayCommand]
    public static async Task ClickGoBack()
    {
        // Sends the possibly updated item back under the key that BuchPage?id=lehrmittel names.
        Dictionary<string, object> data = new ();
        data.Add("lehrmittel", aktuellesLm);
        await Shell.Current.GoToAsync("BuchPage?id=lehrmittel",true, data);
    }

    //====================================================================
    internal static void SetBarCodedata(string resultScaning)
    {
        // Requires aktuellesLm to have been set by navigation; a later scan overwrites any earlier
        // ISBN.
        aktuellesLm.isbn = resultScaning;
    }


}//end 
