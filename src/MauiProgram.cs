using BarcodeScanning;
using CommunityToolkit.Maui;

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
				// The second argument is the alias that FontFamily uses; the first names the
				// bundled font file.
				fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
				fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
			});

		return builder.Build();
	}
}
