/*
 * Settings view model that loads connection parts, an identity value and a timeout from device
 * preferences, lets the user pick a Schule and then a Schuljahr from lists fetched through
 * ApiConnections, and writes the choices back. Picking a Schule reloads the Schuljahr list and
 * preselects its first entry. Ok stores the connection values only when the timeout is accepted
 * and then returns to the main page. Test refreshes the Schuljahr list and stores the values
 * without navigating.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;

namespace InventoryMobil.ViewModel
{
    public partial class EinstellungenViewModel : ObservableValidator
    {
        private readonly MainViewModel mainvw;

        [ObservableProperty] private string identityHash;
        /// <summary>
        /// Once a Schuljahr is picked, this holds the Bezeichnung shown to the user, while the id
        /// goes to preferences.
        /// </summary>
        [ObservableProperty] private string schuljahrId= "8a903f82-697186c8-0169-718b9e26-02cd";
        [ObservableProperty] private string protokollip;
        [ObservableProperty] private string adresseip;
        [ObservableProperty] private string zugId = "";
        [ObservableProperty] private string portip;
        [ObservableProperty] private string timeoutValue = "30";

        [ObservableProperty]
        private ObservableCollection<Schule> listZuege = new ObservableCollection<Schule>();

        [ObservableProperty]
        private ObservableCollection<Schuljahr> listSchuljahr = new ObservableCollection<Schuljahr>();

        [RelayCommand]
        public async Task SchuleTap(Schule s)
        {
            // ZugId receives the display name, and the Schule's Id is what gets persisted.
            ZugId = s.Bezeichnung;
            Preferences.Default.Set("mySelectedZugParameter", s.Id);

            var schuljahresList = (await ApiConnections.GetApiZuegeSchuljahr(s.Id)).ToList();
            // On an empty result the list shows one placeholder entry, and SchuljahrId and the
            // stored Schuljahr preference keep their previous values.
            if (schuljahresList.Count > 0)
            {
                ListSchuljahr = new ObservableCollection<Schuljahr>(schuljahresList);
                // Only the preference is written here, whereas SchuljahrTap also sets
                // ApiConnections.SelectedSchuljahrParameter.
                Preferences.Default.Set("mySchuljahrParameter", ListSchuljahr[0].SchuljahrId);
                SchuljahrId = ListSchuljahr[0].Bezeichnung;
            }
            else
            {
                ListSchuljahr = [];
                ListSchuljahr.Add(new Schuljahr() { Bezeichnung = "Keine Daten", Id ="Keine Daten", SchuljahrId = "Keine Daten" });
            }
            
        }

        [RelayCommand]
        public void SchuljahrTap(Schuljahr sj)
        {
            SchuljahrId = sj.Bezeichnung;
            ApiConnections.SelectedSchuljahrParameter = sj.SchuljahrId;
            Preferences.Default.Set("mySchuljahrParameter", sj.SchuljahrId);
        }

        [RelayCommand]
        async void Cancel()
        {
            await Navigate();
        }

        [RelayCommand]
        async void Ok()
        {
            try
            {
                // Values are persisted only when SetTimeoutValue returns true, but navigation
                // still happens afterwards, even when an exception is thrown.
                if (ApiConnections.SetTimeoutValue(timeoutValue))
                {
                    SetValues();
                }
            }
            catch (Exception)
            {
                
            }
            await Navigate();
        }

        [RelayCommand]
        async Task Test()
        {
            await GetSchuljahr();
            SetValues();
        }

        async Task Navigate()
        {
            await Shell.Current.GoToAsync("//MainPage");
        }

        public EinstellungenViewModel(MainViewModel mvw)
        {
            try
            {
                mainvw = mvw;
                // The first three values are assigned to backing fields, so no change
                // notifications are raised. Each Get falls back to the given default when nothing
                // is stored.
                protokollip = Preferences.Default.Get("myCSP", "https");
                adresseip = Preferences.Default.Get("myCSIP", "inventory-server.example");
                portip = Preferences.Default.Get("myCSPort", "7178");
                IdentityHash = Preferences.Default.Get("myIdent", "IUser");
                TimeoutValue = Preferences.Default.Get("myTimeout", "30");
                // Applies the stored timeout at creation, so it is in effect before Ok is ever
                // pressed.
                ApiConnections.SetTimeoutValue(TimeoutValue);
            }
            catch (Exception)
            {
                
            }
        }

        void SetValues()
        {
            Preferences.Default.Set("myCSP", Protokollip);
            Preferences.Default.Set("myCSIP", Adresseip);
            Preferences.Default.Set("myCSPort", Portip);
            // Pads to at least ten characters, so "IUser" is stored as "IUser*****". Padding a
            // value read back later leaves it unchanged.
            Preferences.Default.Set("myIdent", IdentityHash.PadRight(10, '*'));
            Preferences.Default.Set("myTimeout", TimeoutValue);

            string myConnectionstring = Protokollip + "://" + Adresseip + ":" + Portip + "/api/";
            Preferences.Default.Set("myCS", myConnectionstring);
            ApiConnections.connectionString = myConnectionstring;
        }

        async Task GetSchuljahr()
        {
            // With a cached list, the first entry whose SchuljahrId matches the selected parameter
            // sets the label. If none matches, SchuljahrId stays as it was.
            if (ApiConnections.AuswahlSchuljahr != null)
            {
                ListSchuljahr = new ObservableCollection<Schuljahr>(ApiConnections.AuswahlSchuljahr);
                foreach (Schuljahr s in ListSchuljahr)
                {
                    if (s.SchuljahrId == ApiConnections.SelectedSchuljahrParameter)
                    {
                        SchuljahrId = s.Bezeichnung;
                        return;
                    }
                }
            }
            else
            {
                // The returned value is discarded, so only the state of AuswahlSchuljahr checked
                // afterwards decides the list.
                await ApiConnections.GetApiZuegeSchuljahr(ApiConnections.SelectedZugParameter);
                if(ApiConnections.AuswahlSchuljahr == null)
                {
                    ListSchuljahr = new ObservableCollection<Schuljahr> { new Schuljahr() { Bezeichnung = "Abfrage ungültig", Id ="error", SchuljahrId = "Fehler" } };
                }
                else
                {
                    ListSchuljahr = new ObservableCollection<Schuljahr>(ApiConnections.AuswahlSchuljahr);
                }             
            }
        }

    }
}
