using static InventoryMobil.MainPage;

namespace InventoryMobil
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
            // Each route is keyed by the page's type name, so GoToAsync must pass nameof of the
            // page; unregistered names fail navigation.
            Routing.RegisterRoute(nameof(EinstellungenPage), typeof(EinstellungenPage));
            Routing.RegisterRoute(nameof(BarcodesuchePage), typeof(BarcodesuchePage));
            Routing.RegisterRoute(nameof(HilfePage), typeof(HilfePage));
            Routing.RegisterRoute(nameof(PersonenPage), typeof(PersonenPage));
            Routing.RegisterRoute(nameof(LernmittelPage), typeof(LernmittelPage));
            Routing.RegisterRoute(nameof(ExemplarePage), typeof(ExemplarePage));
            Routing.RegisterRoute(nameof(BuchPage), typeof(BuchPage));
            Routing.RegisterRoute(nameof(ScanBarcodePage), typeof(ScanBarcodePage));
            Routing.RegisterRoute(nameof(ScanBarcodeExePage), typeof(ScanBarcodeExePage));
            Routing.RegisterRoute(nameof(ScanBarcodePersonPage), typeof(ScanBarcodePersonPage));
            // Registering a route twice throws, so every page appears once; MainPage is the
            // ShellContent in AppShell.xaml (//MainPage): a route of its own beside it would make
            // every way back ambiguous.
            Routing.RegisterRoute(nameof(PersonLeihePage), typeof(PersonLeihePage));
        }    
    }
}
