/*
 * Builds the app host. It registers the app class, the community toolkit, media element and
 * barcode scanning plugins, and two fonts under short aliases. It then registers every page and
 * view model in the dependency container and returns the built app.
 */
using BarcodeScanning;
using CommunityToolkit.Maui;
using InventoryMobil.ViewModel;

namespace InventoryMobil;

public static class MauiProgram
{
	public static MauiApp CreateMauiApp()
	{
		var builder = MauiApp.CreateBuilder();
		builder
			.UseMauiApp<App>()
			.UseMauiCommunityToolkit()
			.UseMauiCommunityToolkitMediaElement()
			.UseBarcodeScanning()
			.ConfigureFonts(fonts =>
			{
				// The second argument is the alias that styles and controls use as the font family
				// name.
				fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
				fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
			});

		// Shell erzeugt die Seiten der Routen aus den Diensten; jede Seite bekommt ihr ViewModel.
		builder.Services.AddSingleton<MainPage>();
		// The main page and its view model are singletons, so one instance of each lives as long
		// as the app.
		builder.Services.AddSingleton<MainViewModel>();
		builder.Services.AddTransient<EinstellungenPage>();
		builder.Services.AddTransient<EinstellungenViewModel>();
		builder.Services.AddTransient<LernmittelPage>();
		// This view model is a singleton while its page is transient, so every new page instance
		// that takes it gets the same object and keeps its state.
		builder.Services.AddSingleton<LernmittelViewModel>();
		builder.Services.AddTransient<PersonenPage>();
		builder.Services.AddSingleton<PersonenViewModel>();
		builder.Services.AddTransient<BuchPage>();
		builder.Services.AddTransient<BuchViewModel>();
		builder.Services.AddTransient<ExemplarePage>();
		builder.Services.AddTransient<ExemplareViewModel>();
		builder.Services.AddTransient<BarcodesuchePage>();
		builder.Services.AddTransient<BarcodesucheViewModel>();
		builder.Services.AddTransient<HilfePage>();
		builder.Services.AddTransient<HilfeViewModel>();
		builder.Services.AddTransient<PersonLeihePage>();
		builder.Services.AddTransient<PersonLeiheViewModel>();
		builder.Services.AddTransient<ScanBarcodePage>();
		builder.Services.AddTransient<ScanBarcodeViewModel>();
		builder.Services.AddTransient<ScanBarcodeExePage>();
		builder.Services.AddTransient<ScanBarcodeExeViewModel>();
		builder.Services.AddTransient<ScanBarcodePersonPage>();
		builder.Services.AddTransient<ScanBarcodePersonViewModel>();

		// All registrations must come before Build, because the container is fixed once it is
		// built.
		return builder.Build();
	}
}
