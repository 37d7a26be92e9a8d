/*
 * Base type giving items an Id, a list Index and a Bezeichnung label, plus ListeMapKeyValue, a
 * plain id-to-label pair; MetaKlasse builds on InvBase.
 */
using System.Text.Json.Serialization;

namespace InventoryMobil.ViewModel
{
	public class ListeMapKeyValue
    {
		public ListeMapKeyValue(){
			Id = string.Empty;
			Bezeichnung = string.Empty;
		}

        public string Id { get; set; }

        public string Bezeichnung { get; set; }
    }

    public class InvBase
    {
        public InvBase()
        {
            Bezeichnung = string.Empty;
            Id = string.Empty;
            // Assigns the private backing field behind Index, not a separate member.
            index = 0;
        }

        public virtual string Id {
			get{return _id;}
			set{
				_id = value;
			}
		}
		private string _id;
		
		public int Index {
			get{ return index;}
			set{ index = value;}
		}
		private int index;


        public virtual string Bezeichnung {
			get{
				// A label stored as null reads back as an empty string.
				if(_Bezeichnung!=null)
					return _Bezeichnung; 
				else
				return string.Empty;
			}
			set{_Bezeichnung=value;}
		}
		
		private string _Bezeichnung;
		
		
    }
}
