/*
 * Plain data holder for a school class: a label, an id, a numeric index and text fields for school
 * type, subject, year group and class teacher.
 */
using System.Xml.Schema;

namespace InventoryMobil.ViewModel
{
    public class ApiKlasse
    {
        /// <summary>
        /// Every string starts empty rather than null, so a fresh instance carries no nulls.
        /// </summary>
        public ApiKlasse()
        {
            bezeichnung = string.Empty;
            id = string.Empty;
            index = 0;
            schulart = string.Empty;
            fach = string.Empty;
            jahrgang = string.Empty;
            klassenlehrer = string.Empty;
        }

        public string bezeichnung { get; set; }
        public string id { get; set; }

        public int index { get; set; }
        public string schulart { get; set; }
        public string fach { get; set; }
        public string jahrgang { get; set; }

        public string klassenlehrer { get; set; }
    }
}
