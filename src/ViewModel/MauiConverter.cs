/*
 * Converts between the stored Exemplar and the display MauiExemplar in both directions, copying
 * only Id, IdExemplar, Titel, ISBN and Zustand. The borrower, price, dates and other fields stay
 * at their defaults, so a round trip drops them.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Devices;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui;

namespace InventoryMobil.ViewModel;

public static class MauiConverter
{
    public static MauiExemplar ConvExemplar(Exemplar exe)
    {
        MauiExemplar mex = new MauiExemplar();

        // A null input yields a fresh, empty object rather than null.
        if (exe != null)
        {
            mex.Id = exe.Id;
            mex.IdExemplar = exe.IdExemplar;

            mex.Titel = exe.Titel;
            mex.ISBN = exe.ISBN;

            mex.Zustand = exe.Zustand;
        }

        return mex;
    }

    public static Exemplar ConvExemplar(MauiExemplar mex)
    {
        Exemplar exe = new Exemplar();

        if (mex != null)
        {
            exe.Id = mex.Id;
            exe.IdExemplar = mex.IdExemplar;

            exe.Titel = mex.Titel;
            exe.ISBN = mex.ISBN;

            exe.Zustand = mex.Zustand;
        }

        return exe;
    }
}
