/*
 * Runs user tasks from a started app through to the page and data each one should end on: a
 * Lernmittel found by barcode, a person's loans opened by scan or from a class list, and a changed
 * address saved with OK. Each test checks only the printed screen and the page Shell shows.
 */
using InventoryMobil.ViewModel;

namespace InventoryMobil.Tests;

/// <summary>Jobs that stopped short of their result, each run from the app's start.</summary>
public class RepairedJobsTests
{
    [Fact]
    public async Task Barcodesuche_of_a_Lernmittel_opens_its_edit_page()
    {
        await using var run = await AppRun.StartWithSchuljahr();
        await run.Touch("<Barcodesuche>");

        await run.Do("scan 9783120000017");

        // Scanning an ISBN opens the edit page already filled with that Lernmittel.
        Assert.IsType<BuchPage>(Shell.Current.CurrentPage);
        Assert.Contains("entry [Titel]: Mathematik 5", run.Text);
    }

    [Fact]
    public async Task Loans_of_a_person_show_when_the_page_opens()
    {
        await using var run = await AppRun.StartWithSchuljahr();
        await run.Touch("<Barcodesuche>");

        await run.Do("scan P1001");

        // The loans must show as the page opens, with no refresh.
        Assert.IsType<PersonLeihePage>(Shell.Current.CurrentPage);
        Assert.Contains("Mathematik 5", run.Text);
        Assert.Contains("Englisch Green Line 1", run.Text);
    }

    [Fact]
    public async Task Refreshing_the_loans_of_an_open_person_reloads_them()
    {
        await using var run = await AppRun.StartWithSchuljahr();
        await run.Touch("<Barcodesuche>");
        await run.Do("scan P1002");

        // Two pulls in a row must still end with the loans listed.
        await run.Touch("pull to refresh");
        await run.Touch("pull to refresh");

        Assert.Contains("Deutschbuch 5", run.Text);
    }

    [Fact]
    public async Task Choosing_a_class_lists_its_pupils_and_a_pupil_opens_the_loans()
    {
        await using var run = await AppRun.StartWithSchuljahr();
        await run.Touch("<Personen>");

        // Selects the first row after the Klassen heading, which is class 5a.
        await run.Do("select " + run.NumberOf("row", after: "Klassen"));

        Assert.Contains("Schüler der Klasse 5a", run.Text);
        Assert.Contains("Maier", run.Text);
        Assert.Contains("Yilmaz", run.Text);

        await run.Do(run.NumberBefore("tap:", "Yilmaz"));
        Assert.IsType<PersonLeihePage>(Shell.Current.CurrentPage);
        Assert.Contains("Elif", run.Text);
        Assert.Contains("Keine Exemplare ausgeliehen.", run.Text);
    }

    [Fact]
    public async Task Einstellungen_OK_stores_a_changed_server_address()
    {
        await using var run = await AppRun.Start();
        string port = new Uri(ApiConnections.connectionString).Port.ToString();
        await run.Touch("<Einstellungen>");

        await JobTests.ChangeAddress(run, port);
        // Unlike the case with a bad timeout in JobTests, OK here saves the address.
        await run.Touch("<OK>");

        string stored = $"http://localhost:{port}/api/";
        Assert.Equal(stored, ApiConnections.connectionString);
        Assert.Equal(stored, Preferences.Default.Get("myCS", ""));
        Assert.IsType<MainPage>(Shell.Current.CurrentPage);
    }
}
