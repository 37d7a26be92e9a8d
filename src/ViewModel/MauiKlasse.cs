/*
 * Display counterpart of ApiKlasse with the same class fields, all strings starting empty, plus an
 * IsSelected flag that the constructor leaves at false.
 */
namespace InventoryMobil.ViewModel
{
    public class MauiKlasse
    {
        public MauiKlasse()
        {
            bezeichnung = string.Empty;
            id = string.Empty;
            index = 0;
            schulart = string.Empty;
            fach = string.Empty;
            jahrgang = string.Empty;
            klassenlehrer = string.Empty;
        }

        public bool IsSelected { get; set; }
        public string bezeichnung { get; set; }
        public string id { get; set; }

        public int index { get; set; }
        public string schulart { get; set; }
        public string fach { get; set; }
        public string jahrgang { get; set; }

        public string klassenlehrer { get; set; }
    }
}
