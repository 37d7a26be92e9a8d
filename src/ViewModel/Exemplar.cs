/*
 * Data shape for one copy of a teaching aid. It holds which aid and which copy it is, who borrowed
 * it, its condition, its loan, purchase, retirement and payment dates, and the title and ISBN of
 * the aid carried alongside. MauiConverter maps it to and from the display type MauiExemplar.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using System;

namespace InventoryMobil.ViewModel;

public class Exemplar
{

    /// <summary>
    /// The constructor sets nothing, so IdExemplar and IdLernmittel stay null until assigned and
    /// Zustand holds the enum's default value.
    /// </summary>
    public Exemplar()
    {
    }

    //Exemplar Abbild
    //Id ist prim hashkey da ja auch Exemplar 2 mal einem Schüler zugeteilt werden könnte

    public PersonArt personArt { get; set; }

	//Exemplar Original
    public string IdExemplar { get; set; }
    public string IdLernmittel { get; set; }

    public string? IdLeihnehmer { get; set; }

    public string? Id { get; set; }
    public string? hash { get; set; }
    public enumLernmittelZustand Zustand { get; set; }
    public DateTime? AusleihDatum { get; set; } = null;
    public DateTime? RueckgabeDatum { get; set; } = null;
    public DateTime? BeschaffungsDatum { get; set; } = null;


    public DateTime? AusmusterungDatum { get; set; } = null;



    public DateTime? BezahltDatum { get; set; } = null;


    public string? AktuellerPreis { get; set; } = null;
    public string? Bemerkung { get; set; } = null;
    public string? NameLeiher { get; set; } = null;


    /* -----------eingebettete Lernmittel------------------------*/

    public string Titel { get; set; } = null;
	
    public string ISBN { get; set; } = null;
}
