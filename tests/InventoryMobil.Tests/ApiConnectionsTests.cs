/*
 * Calls the app's ApiConnections methods directly against the local inventory server that AppRun
 * starts fresh on a free port for each test. It checks their results against the seeded data, and
 * against the server's own Inventory through run.Data. ApiConnections keeps its state in static
 * members: the connection string, the selected year, the error text and several result fields.
 * Each test therefore sets what it needs after AppRun.Start, and the assembly-wide ban on parallel
 * tests keeps two tests from changing these members at once. The last test points the connection
 * string at a closed port so that every call falls back.
 */
using System.Net;
using System.Net.Sockets;
using InventoryMobil.ViewModel;

namespace InventoryMobil.Tests;

/// <summary>ApiConnections against the server stand-in, with the running app's identity and divisor.</summary>
public class ApiConnectionsTests
{
    /// <summary>
    /// Internal so that JobTests can use it as the school chosen at an earlier start. Schuljahr
    /// differs from it only in the last hex digit, and the tests use it as a year id, not a school
    /// id.
    /// </summary>
    internal const string Schule = "8a903f82-697186c8-0169-718b9e26-02ce";
    const string Schuljahr = "8a903f82-697186c8-0169-718b9e26-02cd";

    [Fact]
    public async Task Handshake_tells_the_divisor_and_a_hash_that_does_not_fit_is_refused()
    {
        // AppRun.Start returns once the main page shows the connection as made, or after ten
        // settles, whichever comes first.
        await using var run = await AppRun.Start();

        // With the app's own divisor the server accepts the request hash, so the school's two
        // years come back.
        Assert.True(await ApiConnections.CheckConnection());
        Assert.Equal(2, (await ApiConnections.GetApiZuegeSchuljahr(Schule)).Count());

        // myDivisor is a static double shared by every later request, so the old value is kept for
        // the finally block.
        double divisor = HashCreatorC.myDivisor;
        // Each new hash now puts a multiple of divisor+1 at hex digits 10 to 19. RequestHash.Fits
        // takes those digits modulo the divisor the server holds; for example, with 2827 held,
        // 2828 × 5 = 14140 gives 14140 % 2827 = 5, which is not 0.
        HashCreatorC.myDivisor = divisor + 1;
        try
        {
            var fallback = await ApiConnections.GetApiZuegeSchuljahr(Schule);
            // A refused request yields one placeholder row labelled Fehler... instead of an empty
            // or null result, and the status text stays in connectionerror.
            Assert.Equal("Fehler...", Assert.Single(fallback).Bezeichnung);
            Assert.Contains("401", ApiConnections.connectionerror);
        }
        finally
        {
            // Without this restore, every later test in the process would build hashes the server
            // refuses.
            HashCreatorC.myDivisor = divisor;
        }
    }

    [Fact]
    public async Task Schools_classes_and_pupils()
    {
        await using var run = await AppRun.Start();

        Assert.Contains(await ApiConnections.GetApiZuege(), s => s.Id == Schule);
        // The flag is expected to be set once GetApiZuege has finished.
        Assert.True(ApiConnections.zugeRequestfinalized);
        // The years come newest first.
        Assert.Equal(["2026/27", "2025/26"], (await ApiConnections.GetApiZuegeSchuljahr(Schule)).Select(s => s.Bezeichnung));

        // GetApiKlassen takes the year from this static field rather than from an argument, so it
        // must be set first.
        ApiConnections.SelectedSchuljahrParameter = Schuljahr;
        Assert.Equal(["5a", "5b", "6a"], (await ApiConnections.GetApiKlassen()).Select(k => k.bezeichnung));
        ApiConnections.SelectedSchuljahrParameter = "8a903f82-697186c8-0169-718b9e26-03ab";
        // An unknown year gives one row labelled Keine Ergebnisse..., not an empty list.
        Assert.Equal("Keine Ergebnisse...", Assert.Single(await ApiConnections.GetApiKlassen()).bezeichnung);

        // GetTheKlassPersonen reads the class from myklasseTmp and leaves its result in
        // myPersonenKlasse; only the id has to be filled in.
        ApiConnections.myklasseTmp = new MauiKlasse { id = "K05A" };
        await ApiConnections.GetTheKlassPersonen();
        Assert.Equal(["Maier", "Schmid", "Yilmaz"], ApiConnections.myPersonenKlasse!.Select(p => p.Name));

        Assert.Equal("Anna", ApiConnections.GetSinglePerson("P1001")!.Vorname);
        // An unknown person id still returns a non-null person, one with an empty Id.
        Assert.Equal("", ApiConnections.GetSinglePerson("P9999")!.Id);
    }

    [Fact]
    public async Task Lernmittel_are_read_by_list_id_and_isbn_and_saved()
    {
        await using var run = await AppRun.Start();

        // Both list readers are expected to return the four seeded Lernmittel.
        Assert.Equal(4, (await ApiConnections.GetApiLernmittel()).Count);
        Assert.Equal(4, (await ApiConnections.GetApiLernmittel2()).Count);
        Assert.Equal("Deutschbuch 5", (await ApiConnections.GetLernmittelId("LM0002")).titel);
        Assert.Equal("Englisch Green Line 1", (await ApiConnections.GetLernmittelISBN("9783120000048")).titel);

        // This id exists, so the save updates it in place; LM0100 on the next line is new and gets
        // added, which takes the count from 4 to 5.
        await ApiConnections.SetApiLernmittel(new Lernmittel { id = "LM0002", titel = "Deutschbuch 5 neu", isbn = "9783060000025" });
        await ApiConnections.SetApiLernmittel(new Lernmittel { id = "LM0100", titel = "Physik 8", isbn = "9783000001001", preis = "9,90" });
        Assert.Equal("Deutschbuch 5 neu", run.Data.Lernmittel.Single(l => l.Id == "LM0002").Titel);
        Assert.Equal("9,90", (await ApiConnections.GetLernmittelId("LM0100")).preis);
        Assert.Equal(5, run.Data.Lernmittel.Count);

        // The cover is looked up by ISBN and left in lmImage; the test expects the first seeded
        // Lernmittel to hold this ISBN.
        var cover = await ApiConnections.GetPicturesForLM(new Lernmittel { isbn = "9783120000017" });
        Assert.Equal(run.Data.Lernmittel[0].Coverlernmittel, ApiConnections.lmImage!.picture);
        // A Lernmittel without an ISBN gets null, and no cover.
        Assert.Null(await ApiConnections.GetPicturesForLM(new Lernmittel()));
    }

    [Fact]
    public async Task Copies_are_listed_lent_returned_and_added()
    {
        await using var run = await AppRun.Start();

        Assert.Equal(["B0000000220", "B0000000221", "B0000000222"], (await ApiConnections.GetApiExemplare("LM0001")).Select(e => e.IdExemplar));
        // GetThePersonLeihe leaves its result in myLeihnahmeTmp rather than returning it; P1001
        // holds two copies.
        await ApiConnections.GetThePersonLeihe("P1001");
        Assert.Equal(["Mathematik 5", "Englisch Green Line 1"], ApiConnections.myLeihnahmeTmp.Select(e => e.Titel));

        // With a borrower set, this call lends the copy. Reading it back by barcode then fills in
        // the borrower's full name and the Lernmittel's title and ISBN.
        await ApiConnections.SetApiAusleiheRueck(new Exemplar { IdExemplar = "B0000000221", IdLeihnehmer = "P1004" });
        var lent = await ApiConnections.GetBarcodeExemplar("B0000000221");
        Assert.Equal(("P1004", "Lukas Becker", "Mathematik 5", "9783120000017"), (lent.IdLeihnehmer, lent.NameLeiher, lent.Titel, lent.ISBN));

        // A copy never retired or paid is posted without those dates.
        var rueckgabe = new Exemplar { IdExemplar = "B0000000221", IdLeihnehmer = "P1004" };
        // SetApiRueckgabe clears the borrower on the server.
        await ApiConnections.SetApiRueckgabe(rueckgabe);
        Assert.Null(run.Data.Exemplare.Single(e => e.IdExemplar == "B0000000221").IdLeihnehmer);
        var barcodeRueckgabe = new Exemplar { IdExemplar = "B0000000220" };
        // SetApiAusleiheRueck with no IdLeihnehmer also returns the copy.
        await ApiConnections.SetApiAusleiheRueck(barcodeRueckgabe);
        Assert.Null(run.Data.Exemplare.Single(e => e.IdExemplar == "B0000000220").IdLeihnehmer);
        Assert.All(new[] { rueckgabe, barcodeRueckgabe }, e => Assert.Equal<(DateTime?, DateTime?)>(default, (e.AusmusterungDatum, e.BezahltDatum)));
        // An unknown barcode gives an Exemplar whose IdExemplar is null, not a null Exemplar.
        Assert.Null((await ApiConnections.GetBarcodeExemplar("B0000009999")).IdExemplar);

        // The argument is the count and the Lernmittel id joined by a comma. LM0003 held one copy,
        // so five new ones make 6, and B0000000231 is among the new barcodes.
        Assert.True(await ApiConnections.ApiExemplareCreate("5,LM0003"));
        Assert.Equal(6, (await ApiConnections.GetApiExemplare("LM0003")).Count);
        Assert.Contains(run.Data.Exemplare, e => e.IdExemplar == "B0000000231");
        // An unknown Lernmittel id makes the call report false.
        Assert.False(await ApiConnections.ApiExemplareCreate("5,LM9999"));
    }

    [Fact]
    public async Task Barcode_search_names_what_a_code_is()
    {
        await using var run = await AppRun.Start();

        // Lernmittel are found by id or by ISBN. A lent copy names its borrower, a copy not lent
        // names its Lernmittel, a person id gives Schueler, and anything else gives Nichts.
        Assert.Equal("Lernmittel_LM0002", await ApiConnections.GetBarcodeSuche("LM0002"));
        Assert.Equal("Lernmittel_LM0004", await ApiConnections.GetBarcodeSuche("9783120000048"));
        Assert.Equal("Exemplar_P1001", await ApiConnections.GetBarcodeSuche("B0000000220"));
        Assert.Equal("Lernmittel_LM0001", await ApiConnections.GetBarcodeSuche("B0000000221"));
        Assert.Equal("Schueler", await ApiConnections.GetBarcodeSuche("P1003"));
        Assert.Equal("Nichts", await ApiConnections.GetBarcodeSuche("4006381333931"));
    }

    [Fact]
    public async Task Without_a_server_each_call_falls_back()
    {
        await using var run = await AppRun.Start();
        // Port 0 makes the system pick a free port. Stopping the listener at once leaves an
        // address that nothing listens on, so every request is refused.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        ApiConnections.connectionString = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/api/";
        listener.Stop();

        Assert.False(await ApiConnections.CheckConnection());
        Assert.NotEmpty(ApiConnections.connectionerror);
        // GetApiZuege falls back to a single Testschule entry, and connectionerror is set again.
        Assert.Equal("Testschule", Assert.Single(await ApiConnections.GetApiZuege()).Bezeichnung);
        Assert.NotEmpty(ApiConnections.connectionerror);
        // These two calls hand back the error text itself as their result.
        Assert.Equal(ApiConnections.connectionerror, await ApiConnections.GetBarcodeSuche("B0000000220"));
        Assert.Equal(ApiConnections.connectionerror, (await ApiConnections.GetLernmittelISBN("9783120000017")).titel);
        Assert.Null((await ApiConnections.GetBarcodeExemplar("B0000000220")).IdExemplar);
        Assert.False(await ApiConnections.ApiExemplareCreate("5,LM0003"));
        // Even on failure the request is marked finalized, so code waiting on this flag is not
        // left waiting.
        Assert.True(ApiConnections.ApiExemplareCreateRequestfinalized);
    }
}
