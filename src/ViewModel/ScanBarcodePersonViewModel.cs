/*
 * Lends one copy to the person whose card is scanned. The copy arrives through the "leihexemplar"
 * query. A scan stores its text, waits while another request holds the static flag, and then calls
 * RequestApi with a new Exemplar carrying only that copy's id. RequestApi looks up the person by
 * the scanned text. If the person is found, it records the borrower and person kind on the
 * exemplar, sends it to the API and navigates to the lending page with the person. Otherwise it
 * shows a not-found message and resumes detection.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace InventoryMobil.ViewModel;

[QueryProperty(nameof(ToLeihExemplar), "leihexemplar")]
public partial class ScanBarcodePersonViewModel : ObservableObject
{
    /// <summary>
    /// Static, so it is shared by every instance and guards against overlapping requests.
    /// </summary>
    public static bool Transactionaktiv;
    public static int BarcodeDataCounterResolve;
    [ObservableProperty]
    public static MauiExemplar toLeihExemplar;
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(ClickFertigCommand))]
    public static int barcodeDataCounter;
    [ObservableProperty]
    public static bool isDetecting;
    [ObservableProperty]
    public static string scanResult;
    public ScanBarcodePersonViewModel()
    {
        // Resets the shared counters and turns scanning on for each new instance.
        barcodeDataCounter = 0;
        BarcodeDataCounterResolve = 0;
        IsDetecting = true;
    }
    public bool CanExecuteFertig => BarcodeDataCounter == BarcodeDataCounterResolve;
    [RelayCommand(CanExecute = nameof(CanExecuteFertig))]

    private async void ClickFertig()
    {
    }
    //=========================================================================
    [RelayCommand]
    public async Task ClickGoBack()
    {
        await Shell.Current.GoToAsync("LernmittelPage");
    }

    //====================================================================
    internal static void SetBarCodedata(string resultScaning)
    {
        // Writes the field directly, so the generated property does not raise its change
        // notifications here.
        barcodeDataCounter++;
        scanResult = resultScaning;
        // Blocks the calling thread in 500 ms steps until a running request clears the flag.
        while (Transactionaktiv)
        {
            Thread.Sleep(500);
        }
        // Requires toLeihExemplar to have been supplied through navigation; only its id is copied
        // into the request object.
        RequestApi(new Exemplar() { IdExemplar = toLeihExemplar.IdExemplar });
        isDetecting = false;
    }
    //==============================================================================
    private static async void RequestApi(Exemplar exempl)
    {
        try
        {
            if (Transactionaktiv == false)
            {
                Transactionaktiv = true;
                // The scanned text is used as the person lookup key, and the call is not awaited.
                MauiPerson personLeiher = ApiConnections.GetSinglePerson(scanResult);

                // An empty id is treated as person not found.
                if (!string.IsNullOrEmpty(personLeiher.Id))
                {
                    exempl.IdLeihnehmer = personLeiher.Id;
                    exempl.personArt = personLeiher.personArt;
                    await ApiConnections.SetApiAusleiheRueck(exempl);
                    // The flag is released before navigating away.
                    Transactionaktiv = false;
                    Dictionary<string, object> data = new();
                    isDetecting = false;
                    data.Add("person", personLeiher);
                    // Passes the found person under the key "person", which the query id names.
                    await Shell.Current.GoToAsync("PersonLeihePage?id=person", true, data);

                    return;
                }
                // Replaces the scanned text with the not-found message and re-enables detection
                // for another try.
                scanResult = "Person nicht gefunden!";
                isDetecting = true;
                Transactionaktiv = false;
            }
        }
        catch (Exception ex)
        {
            // Any error releases the flag so another card can be scanned; its message replaces the
            // scan result and detection resumes.
            Transactionaktiv = false;
            scanResult = ex.Message;
            isDetecting = true;
        }

    }


}//end 
