/*
 * Holds three data shapes. Schuljahr has an id, a separate SchuljahrId and a label. Schule has an
 * id, a label, a Schuljahr id and wl_schulart_asv_id. MauiLernmittel is the display form of a
 * teaching aid, holding its cover both as an ImageSource and as a byte array.
 */
namespace InventoryMobil.ViewModel;

public class Schuljahr
{
    public string SchuljahrId { get; set; }

    /// <summary>
    /// Name
    /// </summary>
    public string Bezeichnung { get; set; }

    public string Id { get; set; }
}




public class Schule{
	public Schule(){
	}
	
	public string Id{get;set;}
	public string Bezeichnung{get;set;}
	public string SchuljahrID{get;set;}
    public string wl_schulart_asv_id { get; set; }
    
}

public class MauiLernmittel
{
    /// <summary>
    /// Text fields start empty; both cover members stay null until assigned.
    /// </summary>
    public MauiLernmittel()
    {
        id = string.Empty;
        titel1 = string.Empty;
        isbn = string.Empty;
        autor = string.Empty;

        bemerkung = string.Empty;
        preis = string.Empty;
    }

    public string id { get; set; }

    public string titel1 { get; set; }
    public string isbn { get; set; }
    public string autor { get; set; }

    public string bemerkung { get; set; }
    public string preis { get; set; }
    public ImageSource coverlm { get; set; }
    public byte[] coverlmbytearray { get; set; }
}
