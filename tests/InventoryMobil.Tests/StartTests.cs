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
            await Shell.Current.GoToAsync(page.Name);
            Assert.IsType(page, Shell.Current.CurrentPage);
        }
        await Shell.Current.GoToAsync("//MainPage");
        Assert.Same(main, Shell.Current.CurrentPage);
    }
}
