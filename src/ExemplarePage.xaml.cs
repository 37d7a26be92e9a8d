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

        // The injected view model is the binding source for every binding on this page.
        BindingContext = viewmodel;
    }
}
