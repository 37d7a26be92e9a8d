/*
 * Loads the class list from the API into the view model and shows a busy indicator while it runs.
 * The page and its view model are one shared instance, used both as binding context and as a
 * field. Focus on the list marks the current class as selected and turns on refreshing.
 */
using InventoryMobil.ViewModel;

namespace InventoryMobil;

public partial class PersonenPage : ContentPage
{
    private readonly PersonenViewModel myViewModel;

    public PersonenPage(PersonenViewModel vm)
    {
        InitializeComponent();

        BindingContext = vm;
        myViewModel = vm;
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        // The task is not awaited, so navigation completes before loading ends.
        ASVApiRequestGetKlassen();
    }

    public async Task ASVApiRequestGetKlassen()
    {
        // The API is called only while the list is empty, so later visits reuse the loaded data.
        try
        {
            // Busy Indicator setzen und Animation anzeigen
            // ===================================================
            MainThread.BeginInvokeOnMainThread(() => { IsBusy = true; });
            await Task.Delay(200);

            // ================================
            // Personenliste laden bzw. aktualisieren
            // ================================
            if (myViewModel.ListKlassen.Count == 0)
            {
                // API Request
                await ApiConnections.GetApiKlassen();

                // Api Datensatz füllen
                myViewModel.SetApiData(ApiConnections.apiKlassen);
            }
        }
        // ================================
        // Wenn ein Fehler auftritt, wird diese Prozedur aufgerufen
        // ================================   
        catch (Exception)
        {
            // Emptying the list on any failure means the next navigation tries the request again.
            myViewModel.ListKlassen.Clear();
        }

        // ================================
        // Indication und Refresh ausblenden
        // ================================
        MainThread.BeginInvokeOnMainThread(() => { IsBusy = false;  });
        await Task.Delay(50);
    }

    private void CollectionView_Focused(object sender, FocusEventArgs e)
    {
        // Selektiertes Element in der Übersicht aktualisieren
        if (myViewModel.AktuelleKlasse != null)
        {
            myViewModel.AktuelleKlasse.IsSelected = true;
        }

        // Refreh anzeigen
        myViewModel.IsRefreshing = true;
    }
}
