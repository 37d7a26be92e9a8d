/*
 * Backs a page that shows one person's loans and lends or returns scanned copies for that person.
 * Navigation passes in the person and the list of scanned copies as query parameters.
 * AktualisiereMich copies the person into a static field, fetches the loans through ApiConnections
 * and fills the static loan list, adding a placeholder entry when there are none. The relay
 * commands send single or bulk lend and return requests to the API, then keep the loan list and
 * the scan list in step, reporting progress and exception messages in StatusWeb.
 */
using BarcodeScanning;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using System.Collections.ObjectModel;

namespace InventoryMobil.ViewModel
{
    [QueryProperty(nameof(AktuellePersonTmp), "person")]
    [QueryProperty(nameof(ScanResultlist), "scanresult")]
    public partial class PersonLeiheViewModel : ObservableObject
    {
        /// <summary>
        /// Set true in the constructor and cleared only at the end of AktualisiereMich, so it stays
        /// true until the first load has run.
        /// </summary>
        [ObservableProperty]
        bool isBusy;

        [ObservableProperty]
        bool isRefreshing;

        /// <summary>
        /// Takes every status text and every caught exception message, so it is the page's only
        /// error channel.
        /// </summary>
        [ObservableProperty]
        public string statusWeb;

        /// <summary>
        /// Hidden after a load and shown again only when scanned copies are waiting;
        /// ClickTakeBarcode also shows it before opening the scanner.
        /// </summary>
        [ObservableProperty]
        public bool scanResultRowVisible;

        [ObservableProperty]
        public string scanResult;

        [ObservableProperty]
        public ObservableCollection<MauiExemplar> scanResultlist;

        /// <summary>
        /// Filled from the "person" query parameter; AktualisiereMich copies it into the static
        /// aktuellePerson, which all later requests read.
        /// </summary>
        [ObservableProperty]
        public MauiPerson aktuellePersonTmp;

        /// <summary>
        /// Static, so it is shared by every instance of the view model and still holds the last
        /// person when a new instance loads without a "person" parameter.
        /// </summary>
        [ObservableProperty]
        public static MauiPerson aktuellePerson;

        /// <summary>
        /// Static and shared by all instances. After a load it holds either the person's loans or a
        /// single placeholder entry without an Id.
        /// </summary>
        [ObservableProperty]
        public static ObservableCollection<MauiExemplar> listaktuelleLeihe = new ObservableCollection<MauiExemplar>();

        /// <summary>
        /// Read by RueckExemplar in place of its parameter, so the copy to return must be stored
        /// here first.
        /// </summary>
        [ObservableProperty]
        public static MauiExemplar aktuellesExemplar;

        [ObservableProperty]
        public static MauiExemplar aktuellesExemplarScan;

        public PersonLeiheViewModel()
        {
            IsBusy = true;
        }

        public async Task AktualisiereMich()
        {
            // The clear is only queued, not awaited. If it ran after the refill below it would
            // wipe the new entries, and the 300 ms delay gives it time to run first.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                IsBusy = true;
                ListaktuelleLeihe?.Clear();
            });

            await Task.Delay(300);

            try
            {
                // Reloads the loans of the person passed by navigation, else of the one already
                // loaded, so a refresh fills the list cleared above again.
                if(aktuellePerson != null || AktuellePersonTmp != null)
                {
                    if (AktuellePersonTmp != null)
                    {
                        AktuellePerson = AktuellePersonTmp;
                    }

                    // Read after the copy above, so a person passed by navigation wins over the
                    // one already stored.
                    string persId = aktuellePerson.Id;

                    // The async lambda makes this Task finish at its first await, not when the
                    // request ends. The loop below therefore waits on
                    // ApiConnections.requestfinalizedPersonenLeihe and blocks the calling thread,
                    // sleeping ThreadSleepParameter between checks.
                    using (var threadPerson = new Task(async () =>
                    {
                        await ApiConnections.GetThePersonLeihe(persId);
                    }))
                    {
                        // Reset before the start, so a true value left from an earlier request
                        // cannot end the wait at once.
                        ApiConnections.requestfinalizedPersonenLeihe = false;
                        threadPerson.Start();

                        while (!ApiConnections.requestfinalizedPersonenLeihe)
                        {
                            Thread.Sleep(ApiConnections.ThreadSleepParameter);
                        }
                    }

                    // When the result is null, nothing is added and the list stays empty, with no
                    // placeholder.
                    if (ApiConnections.myLeihnahmeTmp != null)
                    {
                        ScanResultRowVisible = false;

                        if (ApiConnections.myLeihnahmeTmp?.Count == 0)
                        {
                            // The placeholder gets only a title and no Id; ItemAusleihen and
                            // ClickTakeLeihe recognise it by count 1 and an empty Id and remove it
                            // before adding real copies.
                            var ausl = new MauiExemplar();
                            ausl.Titel = "Keine Exemplare ausgeliehen.";
                            ListaktuelleLeihe?.Add(ausl);
                        }
                        else
                        {
                            foreach (var leihe in ApiConnections.myLeihnahmeTmp)
                            {
                                ListaktuelleLeihe?.Add(MauiConverter.ConvExemplar(leihe));
                            }
                        }
                    }

                    if (ScanResultlist?.Count > 0)
                    {
                        ScanResultRowVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                StatusWeb = ex.Message;
            }

            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                IsBusy = false;
            });
        }

        [RelayCommand]
        public void RefreshLeihe()
        {
            try
            {
                IsRefreshing = true;
                // The returned task is discarded, so only exceptions thrown before its first await
                // reach this catch, and IsRefreshing drops back to false while the reload is still
                // running.
                _ = AktualisiereMich();
            }
            catch (Exception ex)
            {
                StatusWeb = ex.Message;
            }

            IsRefreshing = false;
        }

        [RelayCommand]
        void AusScanlisteEntfernen(MauiExemplar exempl)
        {
            ScanlistRemove(exempl);           
        }

        void ScanlistRemove(MauiExemplar exempl)
        {
            try
            {
                if (ListaktuelleLeihe != null)
                {
                    // Matches by IdExemplar, not by reference, so a copy built elsewhere with the
                    // same id still removes the scanned entry.
                    var itemList = ScanResultlist.Where(item => exempl.IdExemplar == item.IdExemplar);

                    foreach (var item in itemList)
                    {
                        ScanResultlist.Remove(item);
                        StatusWeb = "Element aus Liste entfernt";
                        // Only the first match is removed. The break also stops the lazy Where
                        // from enumerating again over the collection that was just changed, which
                        // would throw.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                StatusWeb = ex.Message;
            }
        }

        void LeihlistRemove(MauiExemplar exempl)
        {
            try
            {
                if (ListaktuelleLeihe != null)
                {
                    // Same id-based, first-match-only removal as ScanlistRemove, applied to the
                    // loan list.
                    var itemList = ListaktuelleLeihe.Where(item => exempl.IdExemplar == item.IdExemplar);

                    foreach (var item in itemList)
                    {
                        ListaktuelleLeihe.Remove(item);
                        StatusWeb = "Element aus Liste entfernt";
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                StatusWeb = ex.Message;
            }
        }

        [RelayCommand]
        async Task ItemAusleihen(MauiExemplar exempl)
        {
            try
            {
                if (exempl == null)
                {
                    StatusWeb = "nichts ausgewählt";
                }
                else
                {
                    // The API gets a converted copy; the original exempl is what goes into the
                    // loan list below.
                    var exem = MauiConverter.ConvExemplar(exempl);

                    exem.IdLeihnehmer = aktuellePerson.Id;
                    // Sends the person's own type, as the bulk lend does.
                    exem.personArt = aktuellePerson.personArt;

                    await ApiConnections.SetApiAusleiheRueck(exem);

                    // Removes the "Keine Exemplare ausgeliehen." placeholder so the list does not
                    // show it next to a real loan.
                    if (ListaktuelleLeihe?.Count == 1 && string.IsNullOrEmpty(ListaktuelleLeihe[0].Id))
                    {
                        ListaktuelleLeihe.RemoveAt(0);
                    }

                    ListaktuelleLeihe?.Add(exempl);

                    // Lending a copy takes it off the pending scan list, matched by IdExemplar.
                    ScanlistRemove(exempl);

                    StatusWeb = "Element ausgliehen";
                }
            }
            catch (Exception ex)
            {
                StatusWeb = ex.Message;
            }
        }

        [RelayCommand]
        public async Task RueckExemplar(MauiExemplar s)
        {
            try
            {
                if (aktuellesExemplar != null)
                {
                    // zurück ins Regal
                    aktuellesExemplar.IdLeihnehmer = string.Empty;
                    aktuellesExemplar.personArt = PersonArt.unbekannt;

                    StatusWeb = "Starte Rückgabe";
                    await StarteRueckgabeExemplar(aktuellesExemplar);
                    // Shows the status text that ApiConnections left after the return request, not
                    // a fixed message.
                    StatusWeb = ApiConnections.TransferStatus;

                    if (ListaktuelleLeihe != null)
                    {
                        if (aktuellesExemplar != null)
                        {
                            if (ListaktuelleLeihe.Contains(aktuellesExemplar))
                            {
                                ListaktuelleLeihe.Remove(aktuellesExemplar);
                            }
                        }
                    }
                }
                else
                {
                    StatusWeb = "nichts ausgewählt";
                }
            }
            catch (Exception ex)
            {
                StatusWeb = ex.Message;
            }
        }

        [RelayCommand]
        async Task ClickTakeRueckg()
        {
            try
            {
                if (ScanResultlist == null || ScanResultlist?.Count == 0)
                {
                    StatusWeb = "Keine Scannummern verfügbar";
                }
                else
                {
                    int jobcounter = ScanResultlist.Count;

                    // Each pass returns whatever copy is first in ScanResultlist and then removes
                    // it from both lists, which is why the foreach breaks after one item. With 3
                    // scanned copies the counter goes 3, 2, 1, 0 and the loop ends after three
                    // requests.
                    while (jobcounter != 0)
                    {
                        foreach (var item in ScanResultlist)
                        {
                            StatusWeb = "Starte Rückgabe";
                            await StarteRueckgabeExemplar(item);
                            StatusWeb = ApiConnections.TransferStatus;
                            jobcounter -= 1;
                            ScanlistRemove(item);
                            LeihlistRemove(item);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StatusWeb = ex.Message;
            }
        }

        [RelayCommand]
        async Task ClickTakeLeihe()
        {
            try
            {
                if (ScanResultlist == null || ScanResultlist?.Count == 0)
                {
                    StatusWeb = "Keine Scannummern verfügbar";
                }
                else
                {
                    foreach (var item in ScanResultlist)
                    {
                        // Scanned entries without a title are neither sent to the API nor added to
                        // the loan list below.
                        if (!string.IsNullOrEmpty(item.Titel))
                        {
                            var exem = MauiConverter.ConvExemplar(item);
                            exem.IdLeihnehmer = aktuellePerson.Id;
                            exem.personArt = aktuellePerson.personArt;
                            await ApiConnections.SetApiAusleiheRueck(exem);
                        }
                    }

                    if (ListaktuelleLeihe?.Count == 1 && string.IsNullOrEmpty(ListaktuelleLeihe[0].Id))
                    {
                        ListaktuelleLeihe.RemoveAt(0);
                    }

                    // Adds each titled scanned copy whose IdExemplar is not already listed. With A
                    // already lent and A and B scanned, only B is added, so no duplicate appears.
                    foreach (var itemScan in ScanResultlist)
                    {
                        bool fund = false;

                        foreach (var itemVor in ListaktuelleLeihe)
                        {
                            if (itemVor.IdExemplar == itemScan.IdExemplar)
                            {
                                fund = true;
                                break;
                            }
                        }

                        if (!fund && !string.IsNullOrEmpty(itemScan.Titel))
                        {
                            ListaktuelleLeihe?.Add(itemScan);
                        }
                    }

                    // The list is cleared in all cases, including entries skipped for having no
                    // title.
                    ScanResultlist.Clear();
                }
            }
            catch (Exception ex)
            {
                StatusWeb = ex.Message;
            }
        }

        [RelayCommand]
        async Task ClickTakeBarcode()
        {
            ScanResultRowVisible = true;
            // Clears the previous scan so the scanner page starts without a stale result.
            ScanResult = null;

            // Relative Shell route; the page at that route does the scanning.
            await Shell.Current.GoToAsync("ScanBarcodeExePage");
        }

        [RelayCommand]
        async Task ClickBack()
        {
            await Shell.Current.GoToAsync("PersonenPage");
        }

        /// <summary>
        /// Shared by RueckExemplar and ClickTakeRueckg; converts the copy to the API type and sends
        /// the return request.
        /// </summary>
        static async Task StarteRueckgabeExemplar(MauiExemplar tmp)
        {
            await ApiConnections.SetApiRueckgabe(MauiConverter.ConvExemplar(tmp));
        }
    }
}
