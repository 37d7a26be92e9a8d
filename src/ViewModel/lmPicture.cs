/*
 * Cover picture bytes keyed by an int id, with an optional ISBN.
 */
using System.Xml.Schema;

namespace InventoryMobil.ViewModel
{
    public class lmPicture
    {
        public int id { get; set; }
        public byte[] picture { get; set; }
        public string? isbn { get; set; }
    }
}
