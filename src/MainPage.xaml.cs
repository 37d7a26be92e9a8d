using InventoryMobil.ViewModel;

namespace InventoryMobil;

public partial class MainPage : ContentPage
{
    private readonly MainViewModel myViewModel;
    private bool geladen;

    public MainPage(MainViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
        myViewModel = vm;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Start-up routine: only when the page first appears, not on every return to it.
        if (!geladen)
        {
            geladen = true;
            await myViewModel.LoadDataAsync();
        }
    }
}
