/*
 * Data shape for one teaching aid: id, title, ISBN, author, remark, price as text, a hash and the
 * cover image as raw bytes.
 */
namespace InventoryMobil.ViewModel;

public class Lernmittel
{
    public string id { get; set; }

    public string titel { get; set; }
    public string isbn { get; set; }
    public string autor { get; set; }

    public string bemerkung { get; set; }
    public string preis { get; set; }
    public string hash { get; set; }
    public byte[] coverlernmittel { get; set; }


}
