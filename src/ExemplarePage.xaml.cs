/*
 * Page that receives an ExemplareViewModel through its constructor and makes it the binding
 * context. Each time navigation to the page completes, it starts the view model's RefreshLm
 * without awaiting it.
 */
using Microsoft.Maui.ApplicationModel;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using System.Net.Security;
using InventoryMobil.ViewModel;

namespace InventoryMobil;

public partial class ExemplarePage : ContentPage
{
    public ExemplarePage(ExemplareViewModel viewmodel)
    {
        InitializeComponent();

        BindingContext = viewmodel;
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        // Die Exemplare laden, sobald die Seite geöffnet wird.
        _ = ((ExemplareViewModel)BindingContext).RefreshLm();
    }
}
