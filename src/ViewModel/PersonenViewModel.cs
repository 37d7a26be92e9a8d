/*
 * View model for a MAUI page that lists school classes and the students of a chosen class, with
 * connection status shown as a colour and text. RefreshKlassen awaits the API fetch, then
 * SetApiData turns ApiConnections.apiKlassen into MauiKlasse entries in ListKlassen. ClickKlasse
 * marks one class as selected and stores it in ApiConnections.myklasseTmp before awaiting
 * GetTheKlassPersonen. It then reads ApiConnections.myPersonenKlasse into ListPersonen.
 * ClickPerson opens the detail page with the tapped person, and all data moves through static
 * members of ApiConnections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
namespace InventoryMobil.ViewModel
{
    public partial class PersonenViewModel : ObservableObject
    {
        /// <summary>
        /// Each [ObservableProperty] field gets a generated PascalCase property, and only
        /// assignments through that property raise change notifications for bindings.
        /// </summary>
        [ObservableProperty]
        bool isBusy;
        [ObservableProperty]
        MauiKlasse aktuelleKlasse;
        [ObservableProperty]
        ObservableCollection<MauiKlasse> listKlassen = new();
        [ObservableProperty]
        ObservableCollection<MauiPerson> listPersonen = new();
        [ObservableProperty]
        Color connectioncolor;
        [ObservableProperty]
        string connectiontext;
        [ObservableProperty]
        bool isRefreshing;
        [ObservableProperty]
        string bezeichnungKlasse;
        public PersonenViewModel()
        {
            // Starts green with placeholder text until ClickConnection checks the actual
            // connection state.
            Connectioncolor = Color.FromRgb(80, 200, 120);
            Connectiontext = "..";
        }
        [RelayCommand]
        void ClickConnection()
        {
            try
            {
                // Success sets green and returns early; the failure branch and the catch both fall
                // through to the red colour below.
                if (ApiConnections.ConnectionEstablished)
                {
                    Connectioncolor = Color.FromRgb(80, 200, 120);
                    Connectiontext = "Verbindung hergestellt";
                    return;
                }
                else
                {
                    Connectiontext = ApiConnections.connectionerror;
                }
            }
            catch (Exception ex)
            {
                Connectiontext = ex.Message;
            }
            Connectioncolor = Color.FromRgb(120, 0, 0);
        }
        [RelayCommand]
        async Task ClickBack()
        {
            // The leading "//" makes this an absolute Shell route, so MainPage replaces the
            // navigation stack rather than being pushed on top.
            await Shell.Current.GoToAsync($"//MainPage");
        }
        // Datenabruf mit der Methode RefreshKlassen
        [RelayCommand]
        public async Task RefreshKlassen()
        {
            try
            {
                // Abruf der Apikonstanten
                IsRefreshing = true;
                await ApiConnections.GetApiKlassen();
                // Runs only after the awaited fetch has completed; any exception skips it and
                // shows its message as the connection text.
                SetApiData(ApiConnections.apiKlassen);
            }
            catch (Exception ex) 
            {
                Connectiontext = ex.Message;
            }
            // Reached after both success and a caught exception, so the refresh indicator is
            // always turned off.
            IsRefreshing = false;
        }
        // In der Klassenliste wurde eine Klasse angeklickt, deren persönlichen Infos sollen abgerufen werden
        [RelayCommand]
        public async Task ClickKlasse(MauiKlasse clickAufKlasse)
        {
            // This queues the reset on the UI thread without waiting for it to run.
            MainThread.BeginInvokeOnMainThread(() => {
                // the UI updating code here 
                ListPersonen.Clear();
                IsBusy = true;
                foreach (var klasse in ListKlassen)
                {
                    klasse.IsSelected = false;
                }
            });
            await Task.Delay(300);

            // Bezeichnung zuweisen
            BezeichnungKlasse = "Schüler der Klasse " + clickAufKlasse.bezeichnung;
            
            // Markierung der Selektion
            clickAufKlasse.IsSelected = true;

            // Den selektierten Eintrag im Apiteil setzen
            ApiConnections.myklasseTmp = clickAufKlasse;
            // Damit die erforderliche Aktualisierung eintritt
            ListKlassen = new ObservableCollection<MauiKlasse>(listKlassen);


            // The clicked class is already stored in ApiConnections.myklasseTmp, and ListKlassen
            // has been reassigned as a new collection of the same items, so the generated setter
            // raises a change notification.
            await ApiConnections.GetTheKlassPersonen();
            // If the result is null, ListPersonen stays empty from the earlier clear.
            if (ApiConnections.myPersonenKlasse != null)
            {
                ListPersonen = new ObservableCollection<MauiPerson>(ApiConnections.myPersonenKlasse);
                foreach (var item in ListPersonen)
                {
                    // Every entry from this list is tagged as a student.
                    item.personArt = PersonArt.Schueler;
                }
            }

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                IsBusy = false;
            });
        }
        [RelayCommand]
        void KlasseSelected()
        {
        }
        // Im Detail mit Person anzeigen

        [RelayCommand]
        async Task ClickPerson(MauiPerson clickAufPerson)
        {
            // The tapped person is passed as a navigation parameter under the key "person".
            Dictionary<string, object> param = new()
            {
                { "person", clickAufPerson },
            };
            // This is a relative route, so the page is pushed onto the current stack with
            // animation.
            await Shell.Current.GoToAsync($"PersonLeihePage?id=person", true, param);
        }
        


        // Aufbereiten der Daten aus dem Api Klassen
        public void SetApiData(List<ApiKlasse> myKlassen)
        {
            // A null list leaves ListKlassen untouched, while an empty list clears it.
            if (myKlassen != null)
            {
                ListKlassen = [];
                foreach (var klasse in myKlassen)
                {
                    // Each API class is copied field by field, and IsSelected starts false so no
                    // class appears selected after a refresh.
                    MauiKlasse mauiKlasse = new()
                    {
                        id = klasse.id,
                        bezeichnung = klasse.bezeichnung,
                        index = klasse.index,
                        schulart = klasse.schulart,
                        fach = klasse.fach,
                        jahrgang = klasse.jahrgang,
                        klassenlehrer = klasse.klassenlehrer,
                        IsSelected = false,
                    };
                    ListKlassen.Add(mauiKlasse);
                }
            }
        }
    }


}
