/*
 * Backs the start page. The constructor copies the server address and the selected Zug and
 * Schuljahr parameters from preferences into the static ApiConnections. LoadDataAsync stores
 * fallback settings and starts a connection test, and CheckConnection turns the result into the
 * bound colour and status text. Tap routes menu taps to pages, but sends every tap to settings
 * while the Schuljahr value is empty. The [ObservableProperty] fields generate the bindable
 * IsBusy, Connectioncolor and Connectiontext properties, and the [RelayCommand] methods generate
 * commands for the view.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using InventoryMobil.ViewModel;
using System;
using System.Threading.Tasks;

namespace InventoryMobil.ViewModel
{
    public partial class MainViewModel : ObservableObject
    {
        [ObservableProperty]
        private bool _isBusy;

        [ObservableProperty]
        private Color _connectioncolor;

        [ObservableProperty]
        private string _connectiontext;
        public MainViewModel()
        {
            //Starte erstmal im dev-Modus
            string WindowsAdr = "https://192.168.178.99:7178";
            if (DeviceInfo.Platform == DevicePlatform.Android)
                WindowsAdr = "https://192.168.178.99:7178";
			
			string connectionstring = Preferences.Default.Get("myCS", WindowsAdr); 
			ApiConnections.SelectedZugParameter =  Preferences.Default.Get("mySelectedZugParameter", "");
			ApiConnections.SelectedSchuljahrParameter = Preferences.Default.Get("mySchuljahrParameter", "");
			ApiConnections.connectionString = connectionstring;
        
        }

        [RelayCommand]
        void ClickConnection()
        {
            // The returned task is not awaited and its bool is dropped; CheckConnection handles
            // its own errors.
            this.CheckConnection();
        }

        /// <summary>
        /// Stores fixed values for the settings that were never saved and keeps the saved ones. The
        /// constructor reads these keys, so ApiConnections sees them only after the next construction.
        /// </summary>
        public async Task LoadDataAsync()
        {
            await Task.Delay(300);
            Connectioncolor = Color.FromRgb(255, 0, 10);
            Connectiontext = "Verbindung wird getestet...";
            await Task.Delay(300);
            // Reading with a fallback and then writing keeps any stored value and writes the
            // fallback only when the key is missing.
            Preferences.Default.Set("mySelectedZugParameter", Preferences.Default.Get("mySelectedZugParameter", "8a903f82-697186c8-0169-718b9e26-02ce"));

            Preferences.Default.Set("mySchuljahrParameter", Preferences.Default.Get("mySchuljahrParameter", "8a903f82-697186c8-0169-718b9e26-02cd"));

            Preferences.Default.Set("myCSP", Preferences.Default.Get("myCSP", "HTTPS"));
            Preferences.Default.Set("myCSIP", Preferences.Default.Get("myCSIP", "inventory-server.example"));
            Preferences.Default.Set("myCSPort", Preferences.Default.Get("myCSPort", "7178"));

            // Unlike the keys above, myIdent gets a fresh random 10-digit hex value on every call,
            // so the ident that HashCreatorC appends changes per run.
            Preferences.Default.Set("myIdent", HashCreatorC.GenerateRndHash());

            // Not awaited: LoadDataAsync finishes while the test is still running, and the colour
            // and text change when the test completes.
            CheckConnection();
          
        }

        public async Task<bool> CheckConnection()
        {
            try { 
            // After the await, only ConnectionEstablished is read; a thrown exception puts its
            // message in the status text and leaves the colour as it was.
            await ApiConnections.CheckConnection();
            
                if (ApiConnections.ConnectionEstablished)
                {
                    Connectioncolor = Color.FromRgb(80, 200, 120);
                    Connectiontext = "Verbindung hergestellt";

                    return true;
                }
                else
                {
                    Connectioncolor = Color.FromRgb(255, 2, 1);
                    Connectiontext = ApiConnections.connectionerror;
                }
            }
            catch(Exception ex)
            {
                   Connectiontext=ex.Message;
            }
            return false;
        }

        [RelayCommand]
        async Task Tap(string s)
        {
            // Any tap goes to settings while the Schuljahr value loaded by the constructor is
            // empty, whatever s names.
            if (string.IsNullOrEmpty(ApiConnections.SelectedSchuljahrParameter))

            {
                await Shell.Current.GoToAsync(nameof(EinstellungenPage));
                return;
            }

            switch (s)
            {
                case "Barcodesuche":
                    await Shell.Current.GoToAsync(nameof(BarcodesuchePage));
                    break;

                case "Exemplare":
                    await Shell.Current.GoToAsync(nameof(ExemplarePage));
                    break;

                case "Lernmittel":
                    await MainThread.InvokeOnMainThreadAsync(async () => {
                      
                        // IsBusy is raised on the main thread before navigating and is cleared
                        // once navigation completes.
                        IsBusy = true;
                        await Shell.Current.GoToAsync(nameof(LernmittelPage));
                    });
                    IsBusy = false;
                    break;

                case "Hilfe":
                    await Shell.Current.GoToAsync(nameof(HilfePage));
                    break;

                case "Personen":
                    await MainThread.InvokeOnMainThreadAsync(async () => {
                     
                        IsBusy = true;
                        await Shell.Current.GoToAsync(nameof(PersonenPage));
                    });
                    IsBusy = false;
                    break;

                case "Einstellungen":
                    await Shell.Current.GoToAsync(nameof(EinstellungenPage));

                    break;


            }
            // Also clears IsBusy for unrecognised strings, which navigate nowhere.
            IsBusy = false;
        }
    }
}
