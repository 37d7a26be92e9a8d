// Stand-in for the school's inventory server: its data, held in memory and loaded from a seed
// file at start. Lending, returning, new copies and saved Lernmittel change it.
using System.Text.Json;

namespace InventoryApi;

public class Schule
{
    public string Id { get; set; } = "";
    public string Bezeichnung { get; set; } = "";
    public string? SchuljahrID { get; set; }
    public string? Wl_schulart_asv_id { get; set; }
}

public class Schuljahr
{
    public string SchuleId { get; set; } = "";
    public string SchuljahrId { get; set; } = "";
    public string Bezeichnung { get; set; } = "";
    public string Id { get; set; } = "";
}

public class Klasse
{
    public string SchuljahrId { get; set; } = "";
    public string Id { get; set; } = "";
    public string Bezeichnung { get; set; } = "";
    public int Index { get; set; }
    public string Schulart { get; set; } = "";
    public string Fach { get; set; } = "";
    public string Jahrgang { get; set; } = "";
    public string Klassenlehrer { get; set; } = "";
}

public class Person
{
    public string KlasseId { get; set; } = "";
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    public string Vorname { get; set; } = "";
    public string Strasse { get; set; } = "";
    public string HausNr { get; set; } = "";
    public string PLZ { get; set; } = "";
    public string Ort { get; set; } = "";
    public int PersonArt { get; set; } = 4;
}

public class Lernmittel
{
    public string Id { get; set; } = "";
    public string? Titel { get; set; }
    public string? Isbn { get; set; }
    public string? Autor { get; set; }
    public string? Bemerkung { get; set; }
    public string? Preis { get; set; }
    public string? Hash { get; set; }
    public byte[]? Coverlernmittel { get; set; }
}

public class Exemplar
{
    public string IdExemplar { get; set; } = "";
    public string? IdLernmittel { get; set; }
    public string? IdLeihnehmer { get; set; }
    public string? Id { get; set; }
    public string? Hash { get; set; }
    public int PersonArt { get; set; }
    public int Zustand { get; set; }
    public DateTime? AusleihDatum { get; set; }
    public DateTime? RueckgabeDatum { get; set; }
    public DateTime? BeschaffungsDatum { get; set; }
    public string? AktuellerPreis { get; set; }
    public string? Bemerkung { get; set; }
    public string? NameLeiher { get; set; }
    public string? Titel { get; set; }
    public string? ISBN { get; set; }
}

public class LmPicture
{
    public int Id { get; set; }
    public byte[]? Picture { get; set; }
    public string? Isbn { get; set; }
}

/// <summary>All the server's data; every request locks it while it reads or changes it.</summary>
public class Inventory
{
    public List<Schule> Schulen { get; set; } = [];
    public List<Schuljahr> Schuljahre { get; set; } = [];
    public List<Klasse> Klassen { get; set; } = [];
    public List<Person> Personen { get; set; } = [];
    public List<Lernmittel> Lernmittel { get; set; } = [];
    public List<Exemplar> Exemplare { get; set; } = [];

    public static Inventory Load(string seedFile) =>
        JsonSerializer.Deserialize<Inventory>(File.ReadAllText(seedFile), JsonSerializerOptions.Web)!;

    /// <summary>A copy as the app sees it: with its Lernmittel's title and ISBN and its borrower's name.</summary>
    public Exemplar Describe(Exemplar copy)
    {
        var lm = Lernmittel.Find(l => l.Id == copy.IdLernmittel);
        var leiher = Personen.Find(p => p.Id == copy.IdLeihnehmer);
        return new Exemplar
        {
            IdExemplar = copy.IdExemplar,
            IdLernmittel = copy.IdLernmittel,
            IdLeihnehmer = copy.IdLeihnehmer,
            Id = copy.Id ?? copy.IdExemplar,
            PersonArt = leiher?.PersonArt ?? 0,
            Zustand = copy.Zustand,
            AusleihDatum = copy.AusleihDatum,
            RueckgabeDatum = copy.RueckgabeDatum,
            BeschaffungsDatum = copy.BeschaffungsDatum,
            AktuellerPreis = lm?.Preis,
            Bemerkung = copy.Bemerkung,
            NameLeiher = leiher is null ? null : leiher.Vorname + " " + leiher.Name,
            Titel = lm?.Titel,
            ISBN = lm?.Isbn,
        };
    }

    /// <summary>Makes <paramref name="anzahl"/> new copies of a Lernmittel, numbered on from the highest barcode.</summary>
    public bool AddCopies(int anzahl, string lmId)
    {
        if (anzahl < 1 || !Lernmittel.Exists(l => l.Id == lmId))
            return false;
        long last = Exemplare.Select(e => long.TryParse(e.IdExemplar.TrimStart('B'), out var n) ? n : 0).DefaultIfEmpty(0).Max();
        for (int i = 1; i <= anzahl; i++)
            Exemplare.Add(new Exemplar { IdExemplar = "B" + (last + i).ToString("D10"), IdLernmittel = lmId, BeschaffungsDatum = DateTime.Now });
        return true;
    }

    /// <summary>Gives a copy to a borrower; an empty borrower takes it back.</summary>
    public void Lend(string barcode, string? leihnehmer)
    {
        var copy = Exemplare.Find(e => e.IdExemplar == barcode);
        if (copy is null)
            return;
        if (string.IsNullOrEmpty(leihnehmer))
        {
            copy.IdLeihnehmer = null;
            copy.RueckgabeDatum = DateTime.Now;
        }
        else
        {
            copy.IdLeihnehmer = leihnehmer;
            copy.AusleihDatum = DateTime.Now;
        }
    }

    /// <summary>What a scanned code is: a Lernmittel, a lent or free copy, a pupil, or nothing.</summary>
    public string Search(string code)
    {
        var lm = Lernmittel.Find(l => l.Id == code || l.Isbn == code);
        if (lm is not null)
            return "Lernmittel_" + lm.Id;
        var copy = Exemplare.Find(e => e.IdExemplar == code);
        if (copy is not null)
            return string.IsNullOrEmpty(copy.IdLeihnehmer) ? "Lernmittel_" + copy.IdLernmittel : "Exemplar_" + copy.IdLeihnehmer;
        return Personen.Exists(p => p.Id == code) ? "Schueler" : "Nichts";
    }
}
