/*
 * Drives the app through its pages as a user would. AppRun prints the screen as numbered lines;
 * Touch and Type find a label in that text and send its number, and each step leaves the settled
 * screen in run.Text. The assertions check the page Shell shows, the printed text, and what the
 * server stored, read through run.Data. Most tests begin with StartWithSchuljahr, because until a
 * year is chosen the main menu leads to Einstellungen. Borrower and Scan are steps shared by the
 * loan tests.
 */
using InventoryMobil.ViewModel;
using Microsoft.Extensions.DependencyInjection;

namespace InventoryMobil.Tests;

/// <summary>Each job from the app's start, through the pages as a user goes.</summary>
public class JobTests
{
    [Fact]
    public async Task Main_menu_opens_Einstellungen_until_a_school_year_is_chosen_then_the_tiles_page()
    {
        await using var run = await AppRun.Start();

        // With no year chosen, the Lernmittel tile opens Einstellungen.
        await run.Touch("<Lernmittel>");
        Assert.IsType<EinstellungenPage>(Shell.Current.CurrentPage);

        // Choosing a school, then a year, then leaving with Abbrechen is enough to unlock the
        // tiles.
        await run.Touch("tap: Realschule am Stadtpark");
        await run.Touch("tap: 2026/27");
        await run.Touch("<Abbrechen>");
        await run.Touch("<Hilfe>");
        Assert.IsType<HilfePage>(Shell.Current.CurrentPage);
        Assert.Contains("Hinweise zur Benutzung", run.Text);
    }

    [Fact]
    public async Task Einstellungen_choose_a_year_OK_with_a_bad_timeout_saves_nothing_and_Test_saves()
    {
        await using var run = await AppRun.Start();
        // The address AppRun set. Its port is reused with localhost so that the changed address
        // still reaches the same server.
        string server = ApiConnections.connectionString;
        string port = new Uri(server).Port.ToString();
        await run.Touch("<Einstellungen>");
        Assert.Contains("tap: Gymnasium Nord", run.Text);

        await run.Touch("tap: Realschule am Stadtpark");
        await run.Touch("tap: 2025/26");
        // Tapping a year stores its id at once, before OK or Abbrechen.
        Assert.Equal("40281693-5aeb9a7f-015a-eb9b1f47-0002", ApiConnections.SelectedSchuljahrParameter);

        await ChangeAddress(run, port);
        // A timeout that is not a number makes OK go back without saving. connectionString and the
        // myCS preference keep the old address even though the address fields were changed.
        await run.Type("Timeout (Sekunden)", "dreißig");
        await run.Touch("<OK>");
        Assert.IsType<MainPage>(Shell.Current.CurrentPage);
        Assert.Equal(server, ApiConnections.connectionString);
        Assert.Equal(server, Preferences.Default.Get("myCS", ""));

        // No school years held yet, and the school chosen at an earlier start: Test lists its years.
        ApiConnections.AuswahlSchuljahr = null;
        ApiConnections.SelectedZugParameter = ApiConnectionsTests.Schule;
        await run.Touch("<Einstellungen>");
        await ChangeAddress(run, port);
        await run.Touch("<Test>");
        Assert.Equal($"http://localhost:{port}/api/", Preferences.Default.Get("myCS", ""));
        Assert.Equal($"http://localhost:{port}/api/", ApiConnections.connectionString);
        Assert.Contains("tap: 2025/26", run.Text);

        // The main page's start-up keeps what was chosen and saved.
        var main = run.Phone.App.Services.GetRequiredService<MainViewModel>();
        // Phone.Run gives back a task whose result is the task LoadDataAsync started, hence the
        // double await.
        await await run.Phone.Run(main.LoadDataAsync);
        // myCSIP holds only the host part, and the year is still the 2025/26 id chosen above, so
        // start-up did not overwrite either.
        Assert.Equal(("localhost", "40281693-5aeb9a7f-015a-eb9b1f47-0002"), (Preferences.Default.Get("myCSIP", ""), Preferences.Default.Get("mySchuljahrParameter", "")));
    }

    internal static async Task ChangeAddress(AppRun run, string port)
    {
        await run.Type("Protokoll", "http");
        await run.Type("Adresse", "localhost");
        await run.Type("Port", port);
    }

    [Fact]
    public async Task Lernmittel_are_sorted_a_new_one_is_checked_and_saved_and_a_row_deleted()
    {
        await using var run = await AppRun.StartWithSchuljahr();
        await run.Touch("<Lernmittel>");
        // The character position of each title on the screen. None may be -1, and ascending
        // positions mean the list is sorted by title.
        var places = new[] { "Atlas Bayern", "Deutschbuch 5", "Englisch Green Line 1", "Mathematik 5" }.Select(title => run.Text.IndexOf(title)).ToList();
        Assert.DoesNotContain(-1, places);
        Assert.Equal(places.Order(), places);
        // Prices appear in German format with a euro sign, following the de-DE culture that AppRun
        // sets.
        Assert.Contains("12,50 €", run.Text);

        await run.Touch("<Neues Element anlegen>");
        // Saving empty fields is refused one field at a time: ISBN is checked before Titel, and
        // each refusal stays on the page with its message.
        await run.Touch("<save.ico>");
        Assert.Contains("Ohne ISBN", run.Text);
        await run.Type("ISBN", "9783000001001");
        await run.Touch("<save.ico>");
        Assert.Contains("Ohne Titel", run.Text);
        await run.Type("Titel", "Physik 8");
        await run.Touch("<save.ico>");

        Assert.IsType<LernmittelPage>(Shell.Current.CurrentPage);
        Assert.Contains("Physik 8", run.Text);
        Assert.Contains(run.Data.Lernmittel, l => l.Titel == "Physik 8" && l.Isbn == "9783000001001");

        // after makes Touch pick the löschen button below the Physik 8 line, not the first one on
        // the screen.
        await run.Touch("<löschen>", after: "Physik 8");
        Assert.DoesNotContain("Physik 8", run.Text);
    }

    /// <summary>
    /// Runs once with a price and once with an empty one, which is expected to show as 0,00 €.
    /// </summary>
    [Theory]
    [InlineData("7,50", "7,50 €")]
    [InlineData("", "0,00 €")]
    public async Task Lernmittel_list_read_anew_after_a_save_holds_each_once(string preis, string shown)
    {
        await using var run = await AppRun.StartWithSchuljahr();
        await run.Touch("<Lernmittel>");
        await run.Touch("<Neues Element anlegen>");
        await run.Type("Titel", "Biologie 6");
        await run.Type("ISBN", "9783000000001");
        await run.Type("Preis", preis);
        await run.Touch("<save.ico>");

        // Two list pages are alive now, and the pull refreshes both.
        await run.Touch("pull to refresh");
        var titles = new[] { "Atlas Bayern", "Biologie 6", "Deutschbuch 5", "Englisch Green Line 1", "Mathematik 5" };
        // Each title must sit on exactly one line; rows added twice by the two refreshed pages
        // would fail this.
        Assert.All(titles, title => Assert.Single(run.Text.Split('\n'), line => line.Contains(title)));
        Assert.Contains(shown, run.Text);
    }

    [Fact]
    public async Task BuchPage_takes_the_ISBN_from_the_scanner_and_a_photo_as_cover()
    {
        await using var run = await AppRun.StartWithSchuljahr();
        await run.Touch("<Lernmittel>");
        // NumberBefore takes the last tap target above the title line, which is that row's own
        // target.
        await run.Do(run.NumberBefore("tap:", "Deutschbuch 5"));

        await run.Touch("<barcode.ico>");
        Assert.IsType<ScanBarcodePage>(Shell.Current.CurrentPage);
        // The scan page hands the code back to BuchPage, which writes it into the ISBN entry.
        await run.Do("scan 9783060000094");
        Assert.IsType<BuchPage>(Shell.Current.CurrentPage);
        Assert.Contains("entry [ISBN]: 9783060000094", run.Text);

        byte[] bytes = [0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 4];
        string photo = Path.GetTempFileName();
        File.WriteAllBytes(photo, bytes);
        // The photo line comes before camera.ico is touched, so the file is ready when the camera
        // is asked for one.
        await run.Do("photo " + photo);
        await run.Touch("<camera.ico>");
        await run.Touch("<save.ico>");

        var saved = run.Data.Lernmittel.Single(l => l.Id == "LM0002");
        Assert.Equal("9783060000094", saved.Isbn);
        // The cover is stored byte for byte as the file was written.
        Assert.Equal(bytes, saved.Coverlernmittel);

        // The list read anew holds the edited Lernmittel with the price it posted back.
        await run.Touch("pull to refresh");
        // The edited Lernmittel shows its price again, and Mathematik 5 shows that the other rows
        // are still listed.
        Assert.Contains("18,95 €", run.Text);
        Assert.Contains("Mathematik 5", run.Text);
    }

    [Fact]
    public async Task Exemplare_are_listed_added_returned_and_lent_to_a_scanned_pupil()
    {
        await using var run = await AppRun.StartWithSchuljahr();
        await run.Touch("<Lernmittel>");
        // Opens Mathematik 5 (LM0001), then the list of its copies from the edit page.
        await run.Do(run.NumberBefore("tap:", "Mathematik 5"));
        await run.Touch("<lm.ico>");
        Assert.Contains("Anna Maier", run.Text);
        Assert.Contains("B0000000222", run.Text);
        // Each row must carry LM0001, and its Id must equal its barcode.
        Assert.All(((ExemplareViewModel)Shell.Current.CurrentPage.BindingContext).Listexempl, e => Assert.Equal(("LM0001", e.IdExemplar), (e.IdLernmittel, e.Id)));

        await run.Touch("<Neue Exemplare>");
        Assert.Contains("B0000000231", run.Text);
        // The three seeded copies of LM0001 plus five new ones make 8.
        Assert.Equal(8, run.Data.Exemplare.Count(e => e.IdLernmittel == "LM0001"));

        // B0000000220 was lent to Anna Maier; the return clears its borrower and removes her name
        // from the list.
        await run.Touch("<Rückgabe>", after: "B0000000220");
        Assert.Null(Borrower(run, "B0000000220"));
        Assert.DoesNotContain("Anna Maier", run.Text);
        await run.Touch("<Rückgabe>", after: "B0000000221");
        // A copy with no borrower is refused with a message instead of being returned.
        Assert.Contains("Exemplar ist nicht verliehen!", run.Text);

        await run.Touch("<Ausgabe>", after: "B0000000221");
        Assert.IsType<ScanBarcodePersonPage>(Shell.Current.CurrentPage);
        // A second card read while the loan is being recorded is ignored.
        var first = run.Screen.Handle("scan P1004");
        await run.Do("scan P1005");
        await first;
        Assert.IsType<PersonLeihePage>(Shell.Current.CurrentPage);
        Assert.Contains("Lukas", run.Text);
        Assert.Contains("B0000000221", run.Text);
        Assert.Equal("P1004", Borrower(run, "B0000000221"));
    }

    [Fact]
    public async Task Loans_of_a_person_lend_and_return_scanned_copies()
    {
        await using var run = await AppRun.StartWithSchuljahr();
        await run.Touch("<Barcodesuche>");
        await run.Do("scan P1004");
        // P1004 starts with no loans.
        Assert.Contains("Keine Exemplare ausgeliehen.", run.Text);

        // B0000000223 is lent to someone else, so it is listed as Bereits verliehen..., yet Leihe
        // still lends both copies to P1004.
        await Scan(run, "B0000000221", "B0000000223");
        Assert.Contains("Deutschbuch 5:  Bereits verliehen...", run.Text);
        await run.Touch("<Leihe>");
        Assert.Equal(("P1004", "P1004"), (Borrower(run, "B0000000221"), Borrower(run, "B0000000223")));
        Assert.DoesNotContain("Keine Exemplare ausgeliehen.", run.Text);

        await Scan(run, "B0000000222", "B0000000222", "B0000000223", "B0000000221");
        // Scanning the same code several times lists it only once.
        Assert.Single(run.Text.Split('\n'), line => line.Contains("B0000000222"));
        await run.Touch("<ausleihen>", after: "B0000000222");
        await run.Touch("<weg>", after: "Scanergebnisse");
        // After B0000000222 is lent on its own row and one scanned row is removed with weg,
        // Rückgabe is expected to return B0000000221 only.
        await run.Touch("<Rückgabe>");
        Assert.Equal("P1004", Borrower(run, "B0000000222"));
        Assert.Null(Borrower(run, "B0000000221"));
        Assert.Equal("P1004", Borrower(run, "B0000000223"));

        // The selected copy is returned, whichever row is swiped.
        await run.Do("select " + run.NumberBefore("row", "B0000000223"));
        await run.Touch("<Zurückgeben>", after: "B0000000222");
        Assert.Null(Borrower(run, "B0000000223"));
        Assert.Equal("P1004", Borrower(run, "B0000000222"));
    }

    /// <summary>
    /// Opens the scanner, sends each code in order, ends with fertig.ico, and expects to be back on
    /// the loans page.
    /// </summary>
    static async Task Scan(AppRun run, params string[] codes)
    {
        await run.Touch("<barcode.ico>");
        foreach (var code in codes)
            await run.Do("scan " + code);
        await run.Touch("<fertig.ico>");
        Assert.IsType<PersonLeihePage>(Shell.Current.CurrentPage);
    }

    [Fact]
    public async Task Barcodesuche_scans_again_after_an_unknown_code_and_opens_the_borrower_of_a_lent_copy()
    {
        await using var run = await AppRun.StartWithSchuljahr();
        await run.Touch("<Barcodesuche>");

        await run.Do("scan 4006381333931");
        Assert.IsType<BarcodesuchePage>(Shell.Current.CurrentPage);
        // An unknown code keeps the search page open, with the camera on for another scan.
        Assert.Contains("[camera on]", run.Text);

        await run.Do("scan B0000000223");
        // A lent copy opens its borrower's loans.
        Assert.IsType<PersonLeihePage>(Shell.Current.CurrentPage);
        Assert.Contains("Jonas", run.Text);
    }

    /// <summary>
    /// Reads the borrower from the server's data, null when the copy is not lent. Single fails if
    /// the barcode is missing or appears twice.
    /// </summary>
    static string Borrower(AppRun run, string barcode) => run.Data.Exemplare.Single(e => e.IdExemplar == barcode).IdLeihnehmer;
}
