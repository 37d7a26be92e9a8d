/*
 * Handles a barcode search screen. A scanned value goes to ApiConnections.GetBarcodeSuche, and the
 * string it returns picks the next page. A reply containing Lernmittel_ loads that item and opens
 * BuchPage with it. A reply containing Exemplar_, or exactly Schueler, opens PersonLeihePage with
 * a person. The displayed fields are then cleared and StatusWeb shows
 * ApiConnections.TransferStatus. IsDetecting starts true, is set true again after a Nichts reply,
 * and is set false by ClickFertig.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace InventoryMobil.ViewModel
{
    public partial class BarcodesucheViewModel : ObservableObject
    {
        /// <summary>
        /// ObservableProperty generates the public PascalCase properties (Titel1, Isbn, StatusWeb
        /// and so on) that raise change notifications, and the methods below write through those
        /// properties.
        /// </summary>
        [ObservableProperty]
        private string titel1;
        [ObservableProperty]
        private byte[] coverlmbytearray;
        [ObservableProperty]
        private string isbn;
        [ObservableProperty]
        private string typSuche;
        [ObservableProperty]
        private string statusWeb = "";
        [ObservableProperty]
        public bool isDetecting;

        public BarcodesucheViewModel() 
        {
            this.IsDetecting = true;
        }        

        public async Task StarteSuche(string resultScaning)
        {
            string resultBarcodeSuche = await ApiConnections.GetBarcodeSuche(resultScaning);
            // A null or empty reply skips everything below, including the status update.
            if (!string.IsNullOrEmpty(resultBarcodeSuche))
            {
                if (resultBarcodeSuche.Contains("Lernmittel_"))
                {
                    // The prefix is removed so that only the remainder is the lookup id; for
                    // example, Lernmittel_42 requests id 42.
                    Lernmittel lernmittel = ApiConnections.GetLernmittelId(resultBarcodeSuche.Replace("Lernmittel_","")).Result;
                    // If no item comes back, nothing navigates and execution falls through to the
                    // field reset.
                    if (lernmittel != null)
                    {
                        // The object is passed as a Shell navigation parameter under the key
                        // lehrmittel, which BuchViewModel binds to AktuellesLm.
                        var navigationParameter = new Dictionary<string, object>
                        {
                                { "lehrmittel", ApiHelper.MappingLernmittel(lernmittel) }
                        };
                        await Shell.Current.GoToAsync("BuchPage?id=lehrmittel", true, navigationParameter);
                    }
                }
                else if (resultBarcodeSuche.Contains("Exemplar_"))
                {
                    // The person lookup uses the reply with its Exemplar_ prefix removed, not the
                    // scanned value.
                    MauiPerson mauiPerson = ApiConnections.GetSinglePerson(resultBarcodeSuche.Replace("Exemplar_", ""));

                    var navigationParameter = new Dictionary<string, object>
                        {
                                { "person", mauiPerson }
                        };
                    await Shell.Current.GoToAsync("PersonLeihePage?id=person", true, navigationParameter);
                }
                else if (!resultBarcodeSuche.Contains("Lernmittel_") && resultBarcodeSuche == "Schueler")
                {
                    MauiPerson mauiPerson = ApiConnections.GetSinglePerson(resultScaning);

                    var navigationParameter = new Dictionary<string, object>
                        {
                                { "person", mauiPerson }
                        };
                    await Shell.Current.GoToAsync("PersonLeihePage?id=person", true, navigationParameter);
                }

                // Nichts matched no branch above, so detection is turned back on for another scan,
                // and Android users also get an alert.
                if (resultBarcodeSuche == "Nichts")
                {
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        Application.Current.MainPage.DisplayAlert("Barcodesuche", "Barcode kann nicht zugeordnet werden", "OK");
                    }
                    IsDetecting = true;

                    TypSuche = "";
                    Titel1 = "";
                    Coverlmbytearray = null;
                    Isbn = "";
                }
                else
                {
                    // Both branches clear the same fields; only a Nichts reply turns detection
                    // back on.
                    TypSuche = "";
                    Titel1 = "";
                    Coverlmbytearray = null;
                    Isbn = "";
                }
                StatusWeb = ApiConnections.TransferStatus;
            }
        }

        [RelayCommand]
        public async Task ClickExecSuche(string scannerWert)
        {
            try
            {
                StatusWeb = "Starte Suche";
                if (string.IsNullOrEmpty(scannerWert))
                {
                    // With no scanner value, a fixed sample code is searched instead.
                    await StarteSuche("B0000000220");
                }
                else
                {
                    await StarteSuche(scannerWert);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the lookup or the navigation end up as the status text instead
                // of propagating to the command.
                StatusWeb = ex.Message;
            }
        }

        [RelayCommand]
        async Task ClickBack()
        {
            // The // prefix makes the route absolute, so Shell goes straight to MainPage instead
            // of pushing a new page.
            await Shell.Current.GoToAsync("//MainPage");
        }

        [RelayCommand]
        void ClickFertig()
        {
            // Stops barcode detection.
            IsDetecting = false;
        }
    }
}
