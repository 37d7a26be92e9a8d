using InventoryMobil.Models;
using InventoryMobil.Models.AusAdminInventoryMitarbeiterVerwaltung;
using InventoryMobil.Models.AusAdminInventoryMitarbeiterVerwaltung.Auth;
using InventoryMobil.Resources.Services;
using InventoryMobil.Services;
using RestSharp;
using System.Text.Json;

namespace InventoryMobil;

public partial class App : Application
{
    public App()
    {
        // Loads the merged color and style dictionaries before any page is created, so
        // StaticResource lookups in AppShell succeed.
        InitializeComponent();
        
        MainPage = new AppShell();
    }
}
