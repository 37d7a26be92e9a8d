/*
 * Class record built on InvBase, adding text fields for school type, subject and year group and a
 * list of MauiPerson members that starts empty.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace InventoryMobil.ViewModel
{
    public class MetaKlasse:InvBase
    {
        public MetaKlasse()
        {
            Personen = new List<MauiPerson>();
            Schulart = string.Empty;
            Fach = string.Empty;
            Jahrgang = string.Empty;
        }

        
        public string Schulart { get; set; } = string.Empty;
        public string Fach { get; set; } = string.Empty;
		public string Jahrgang{set;get;}
        public List<MauiPerson> Personen { get; set; }
    }
}
