/*
 * Loads the app's XAML resources, then shows AppShell as the root page.
 */
using RestSharp;
using System.Text.Json;

namespace InventoryMobil;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();
        
        MainPage = new AppShell();
    }
}
