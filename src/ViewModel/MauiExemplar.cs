/*
 * Display model for one copy of a teaching aid, with its ids, borrower, condition, status flags
 * and dates, plus the title, ISBN, price, remark and subject of the aid. Most properties pass
 * straight through to backing fields. Only ZustandAlt has a side effect, on StatusZustand, and
 * islend derives lending from IdLeihnehmer. MauiConverter fills it from Exemplar.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace InventoryMobil.ViewModel;

public class MauiExemplar
{
	string _idLernmittel;
	
	
	
	    public Color hintergrundfarbe { get; set; } = Colors.LightBlue; 	//aufgrund der unterschiedlichen zustände in der verschiedenen ansichten, wollte ich eine simple unabhängige lösung
    public MauiExemplar()
    {
    }


    //Exemplar Abbild
    //Id ist prim hashkey da ja auch Exemplar 2 mal einem Schüler zugeteilt werden könnte

    public string Id { get; set; }
    public string? IdLeihnehmer { get; set; }

    public PersonArt personArt { get; set; }

    //Exemplar Original
    public string IdExemplar { get; set; }
    public string IdLernmittel {
		get { return _idLernmittel; }
		set
		{
			_idLernmittel = value;
		}
	}

    /// <summary>
    /// True whenever IdLeihnehmer is non-empty, regardless of the separately stored ausgeliehen
    /// flag, which is not consulted here.
    /// </summary>
    public bool islend()
    {
        if (string.IsNullOrEmpty(IdLeihnehmer))
            return false;
        else
            return true;
    }

	public enumLernmittelZustand Zustand{
		get {return _Zustand;}
		set
		{
			_Zustand = value;
		}
	}
	private enumLernmittelZustand _Zustand;

	public enumLernmittelZustand ZustandAlt{
		get {return _ZustandAlt;}
		set
		{
			_ZustandAlt = value;
			// Compares with the current Zustand, so set Zustand first. Equal values set
			// StatusZustand to greenOK, unequal ones leave it unchanged, and a later change to
			// Zustand triggers no new check.
			if(_ZustandAlt==Zustand)
				StatusZustand = enumStatusZustand.greenOK;
		}
	}
	private enumLernmittelZustand _ZustandAlt;
    public bool? geloeschtjn { get; set; }

    public bool ausgeliehen
	{
		get {return _ausgeliehen;}
		set
		{
			_ausgeliehen = value;
		}
	}
	private bool _ausgeliehen;
	
	public bool verkauft
	{
		get {return _verkauft;}
		set
		{
			_verkauft=value;
		}
	}
	private bool _verkauft;
	
	
	
    public bool verschwunden
	{
		get {return _verschwunden;}
		set
		{
			_verschwunden=value;
		}
	}
	private bool _verschwunden;

    public bool BCdruckJN
	{
		get {return _BCdruckJN;}
		set
		{
			_BCdruckJN=value;
		}
	}
	private bool _BCdruckJN;
	
	
	
    public bool InventurJN
	{
		get {return _InventurJN;}
		set
		{
			_InventurJN=value;
		}
	}
	private bool _InventurJN;

    public string? NameLeiher { get; set; } = null;
    public DateTime? AusleihDatum { get; set; } = null;
    public DateTime? RueckgabeDatum { get; set; } = null;
    
    /// <summary>
    /// Non-nullable here, unlike in Exemplar, so an unset date holds DateTime.MinValue;
    /// MauiConverter copies neither of these dates.
    /// </summary>
    public DateTime BeschaffungsDatum { get; set; }

    public DateTime AusmusterungDatum { get; set; }

    public DateTime? BezahltDatum { get; set; } = null;



    /* -----------eingebettete Lernmittel------------------------*/
	
	
    public string Titel
	{
		get {return _Titel;}
		set
		{
			_Titel=value;
		}
	}
	private string _Titel;
	
	
    public string ISBN
	{
		get {return _ISBN;}
		set
		{
			_ISBN= value;
		}
	}
	private string _ISBN;
	
	
    public string AktuellerPreis
	{
		get {return _AktuellerPreis;}
		set
		{
			_AktuellerPreis=value;
		}
	}
	private string _AktuellerPreis;
	
	
	
    public string Bemerkung
	{
		get {return _Bemerkung;}
		set
		{
			_Bemerkung= value;
		}
	}
	private string _Bemerkung;
	
	
	
    public string Fach
	{
		get {return _Fach;}
		set
		{
			_Fach = value;
		}
	}
	private string _Fach;
	
	/// <summary>
	/// Changed only through the StatusZustand property and the ZustandAlt setter; starts at the
	/// enum's default value.
	/// </summary>
	private enumStatusZustand statusZustand;
	
	public enumStatusZustand StatusZustand{
		
		get{return statusZustand;}
		set{statusZustand = value; }
	}

    public bool isLeiheSchueler { get; set; }

}
