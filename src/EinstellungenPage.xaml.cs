/*
 * Binds the settings page to its view model and, each time the page is navigated to, replaces the
 * view model's ListZuege with a new collection built from ApiConnections.GetApiZuege.
 */
using System.Collections.ObjectModel;
using InventoryMobil.ViewModel;

namespace InventoryMobil;

public partial class EinstellungenPage : ContentPage
{
    private readonly EinstellungenViewModel myViewModel;

    public EinstellungenPage(EinstellungenViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
        myViewModel = vm;
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        // Schulen vom Server laden
        myViewModel.ListZuege = new ObservableCollection<Schule>(await ApiConnections.GetApiZuege());
    }
}
