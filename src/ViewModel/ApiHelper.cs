/*
 * Converts learning-material objects in both directions between Lernmittel and MauiLernmittel by
 * copying each field. The names differ only for the title (titel against titel1) and the cover
 * bytes (coverlernmittel against coverlmbytearray). A null input gives back a new, empty object
 * instead of null.
 */
namespace InventoryMobil.ViewModel
{
    public static class ApiHelper
    {

        /// <summary>
        /// Callers can use the result without a null check, because a missing source still yields a
        /// fresh Lernmittel with default fields.
        /// </summary>
        public static Lernmittel MappingLernmittel(MauiLernmittel mlm)
        {
            Lernmittel lm = new Lernmittel();
            if (mlm == null)
            {
                return lm;
            }
            else
            {
                lm.id = mlm?.id;
                lm.titel = mlm.titel1;
                lm.autor = mlm.autor;
                lm.isbn = mlm.isbn;
                lm.preis = mlm.preis;
                lm.bemerkung = mlm.bemerkung;
                lm.coverlernmittel = mlm.coverlmbytearray;

                return lm;
            }
        }

        /// <summary>
        /// This mirrors the overload above field for field, so a round trip through both keeps id,
        /// title, author, ISBN, price, remark and cover.
        /// </summary>
        public static MauiLernmittel MappingLernmittel(Lernmittel lm)
        {
            MauiLernmittel mlm = new MauiLernmittel();
            if (lm == null)
            {
                return mlm;
            }
            else
            {
                mlm.id = lm?.id;
                mlm.titel1 = lm.titel;
                mlm.autor = lm.autor;
                mlm.isbn = lm.isbn;
                mlm.preis = lm.preis;
                mlm.bemerkung = lm.bemerkung;
                mlm.coverlmbytearray = lm.coverlernmittel;

                return mlm;
            }
        }
    }
}
