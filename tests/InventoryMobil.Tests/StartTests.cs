/*
 * Checks the app as it starts: the main page with its view model and a working connection, each
 * route opening its page, and the connection indicator reporting a server that went away.
 */
using InventoryMobil.ViewModel;

namespace InventoryMobil.Tests;

public class StartTests
{
    [Fact]
    public async Task App_starts_with_the_main_page_and_opens_every_route()
    {
        await using var run = await AppRun.Start();

        var main = Assert.IsType<MainPage>(Shell.Current.CurrentPage);
        Assert.IsType<MainViewModel>(main.BindingContext);
        Assert.Contains("Verbindung hergestellt", run.Text);

        foreach (var page in new[] { typeof(EinstellungenPage), typeof(BarcodesuchePage), typeof(HilfePage), typeof(PersonenPage),
                     typeof(LernmittelPage), typeof(ExemplarePage), typeof(BuchPage), typeof(ScanBarcodePage),
                     typeof(ScanBarcodeExePage), typeof(ScanBarcodePersonPage), typeof(PersonLeihePage) })
        {
            // Each route is named after its page type.
            await Shell.Current.GoToAsync(page.Name);
            Assert.IsType(page, Shell.Current.CurrentPage);
        }
        await Shell.Current.GoToAsync("//MainPage");
        // Going back to //MainPage must show the same page instance, not a new one.
        Assert.Same(main, Shell.Current.CurrentPage);
    }

    [Fact]
    public async Task Connection_indicator_shows_the_error_once_the_server_went_away()
    {
        await using var run = await AppRun.Start();
        Assert.Contains("<Verbindung hergestellt>", run.Text);

        await run.Server.StopAsync();
        // With the server stopped, touching the indicator checks the connection again; the
        // indicator shows the socket error and the expected error colour.
        await run.Touch("<Verbindung hergestellt>");
        Assert.Contains("Connection refused", run.Text);
        Assert.Equal(Color.FromRgb(255, 2, 1), ((MainViewModel)Shell.Current.CurrentPage.BindingContext).Connectioncolor);
    }
}
