/*
 * Shows an injected BuchViewModel as the page's binding source, and has it refresh itself whenever
 * navigation lands on this page.
 */
using InventoryMobil.ViewModel;

namespace InventoryMobil;

public partial class BuchPage : ContentPage
{
    private readonly BuchViewModel myViewModel;

    public BuchPage(BuchViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
        // Kept in a field so OnNavigatedTo can reach it without casting BindingContext.
        myViewModel = vm;         
    }

    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {

    }
   
    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        // Runs after base handling on every arrival, including returns from other pages.
        myViewModel.AktualisiereMich();
    }
}
