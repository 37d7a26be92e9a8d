/*
 * Displays Lernmittel data bound to the injected view model. When the page is navigated to and the
 * view model's list is empty, it fetches the list from ApiConnections and passes it to the view
 * model, which is then refreshed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using InventoryMobil.ViewModel;

namespace InventoryMobil;

public partial class LernmittelPage : ContentPage
{
    LernmittelViewModel myViewModel;

    public LernmittelPage(LernmittelViewModel vm)
    {

        InitializeComponent();
        BindingContext = vm;
        // The same instance serves as binding context and as the target for code-behind calls.
        myViewModel = vm;      

    }

    public async Task ASVApiRequestGetLM()
    {
        IsBusy = false;


        try
        {
            // Any exception from the fetch or hand-off is caught and discarded, so the list stays
            // unchanged.
            List<Lernmittel> bookList = await ApiConnections.GetApiLernmittel();

           myViewModel.SetApiData(bookList);
            
        }
        catch (Exception)
        {

        }
    }
    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {

    }
    async Task GoBuch()
    {

        await Shell.Current.GoToAsync(nameof(BuchPage));

    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        if(myViewModel.Listlm.Count == 0)
        {
            // Not awaited, so AktualisiereMich below may run before the fetched data arrives.
            ASVApiRequestGetLM();
        }

        base.OnNavigatedTo(args);
        myViewModel.AktualisiereMich();
    }
  
    private void Button_Pressed(object sender, EventArgs e)
    {

    }

    private void Button_Released(object sender, EventArgs e)
    {

    }
}
