/*
 * Display model for a person: name, address, birth date, contact details, gender, a PersonArt, an
 * int Status and an isMahnwesen flag. Getters replace nulls only for some fields: Id, Strasse,
 * HausNr, PLZ, Ort, Ortsteil and Telefon never return null. Name, Vorname, eMail and Geschlecht
 * return whatever was last set, null included.
 */
using System.ComponentModel.DataAnnotations;
using System.Net.Http.Headers;
using System.Text.Json.Serialization;
using System.Web;

namespace InventoryMobil.ViewModel
{
    public class MauiPerson
    {
        /// <summary>
        /// Id and Ortsteil are not initialised here, but their getters still yield empty strings;
        /// GebDat stays DateTime.MinValue until set.
        /// </summary>
        public MauiPerson()
        {
            Name = string.Empty;
            Vorname = string.Empty;
            Strasse = string.Empty;
            HausNr = string.Empty;
            PLZ = string.Empty;
            Ort = string.Empty;
            eMail = string.Empty;
			Telefon = string.Empty;
            Geschlecht = string.Empty;
        }


        public string Id {
            get
            {
                // A null id reads as an empty string, so callers comparing ids never get null.
                if (_id is not null)
                    return _id;
                else
				{
                    return "";
				}
            }
            set {
                _id = value;
            }
        }
        /// <summary>
        /// Name and Vorname have no null guard: the constructor sets them empty, but assigning null
        /// later makes the getter return null.
        /// </summary>
        public string Name { get{return _Name;} set{_Name=value;} }
        public string Vorname { get { return _Vorname; } set { _Vorname = value; } }
        public string Strasse {
            get
            {
                if (_Strasse != null)
                    return _Strasse;
                else
                    return "";
            }
            set
            {
                _Strasse = value;
            }
        }
        public string HausNr {
            get
            {
                if (_HausNr != null)
                    return _HausNr;
                else
                    return "";
            }
            set
            {
                _HausNr = value;
            }
        }
        public string PLZ {
            get
            {
                if (_PLZ != null)
                    return _PLZ;
                else
                    return "";
            }
            set
            {
                _PLZ = value;
            }
        }
        public string Ort {
            get
            {
                if (_Ort != null)
                    return _Ort;
                else
                    return "";
            }
            set
            {
                _Ort = value;
            }
        }
        public string Ortsteil {
            get
            {
                if (_Ortsteil != null)
                    return _Ortsteil;
                else
                    return "";
            }
            set
            {
                _Ortsteil = value;
            }
        }
        public DateTime GebDat { get { return _GebDat; } set { _GebDat = value; } }
		
		public string eMail {
			// eMail has no null guard either; only the constructor's empty string keeps it from
			// starting as null.
			set { _eMail = value; }
			get { return _eMail; }
		}
        public string Telefon {
			get{
				if(string.IsNullOrEmpty(_Telefon))
					return string.Empty;
					
					return _Telefon;
			
			
			}
			set { _Telefon = value; } }
		
			public string Geschlecht { set { _Geschlecht = value; } get { return _Geschlecht; } }

		public bool isMahnwesen{set;get;}
        public PersonArt personArt { get; set; }
		
		private string _id;
		private string _Name;
		private string _Vorname;
		private string _Strasse;
		private string _HausNr;
		private string _PLZ;
		private string _Ort;
		private string _Ortsteil;
		private DateTime _GebDat;
		private string _eMail;
		private string _Telefon;
		private string _Geschlecht;
		
		/// <summary>
		/// Status and isMahnwesen are a plain int and bool with no range checks; this type gives
		/// their values no meaning.
		/// </summary>
		public int Status{set;get;}
    }
}
