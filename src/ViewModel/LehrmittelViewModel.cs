/*
 * Defines the numeric codes for a teaching item's condition, status and whereabouts, and for the
 * kind of person. Each value is set explicitly rather than by declaration order, so the numbers,
 * not the order, are what count.
 */
namespace InventoryMobil.ViewModel;
    public enum enumLernmittelZustand { neu = 2, sehr_gut = 6, gut = 0, mittel = 1, schlecht = 3, sehr_schlecht = 7, unzureichend = 5, unbekannt = 4 };
    public enum enumStatusZustand { gelbStarkbeansprucht = 0, rotMahnungAktiv = 1, greenOK = 2 };
    public enum enumLernmittelStatus { entliehen = 0, verkauft = 1, imLager = 2, verschwunden = 3, deleted = 4 }

public enum Verbleib { verkauft = 0, verschwunden = 1, ausgeliehen = 2, imLager = 3, nichtDefiniert = 4 }
/// <summary>
/// Each PersonArt value is a distinct power of two: 2, 4, 8 and 16.
/// </summary>
public enum PersonArt { Lehrer = 2, Schueler = 4, Praktikant = 8, unbekannt =16 };
