/*
 * Lists the copies (Exemplare) of one Lernmittel, which Shell navigation passes in under the query
 * key "lehrmittelx" as SelectedLm. RefreshLm clears the list on the main thread and waits briefly.
 * It then fetches the copies through ApiConnections and has SetApiData add them as MauiExemplar
 * items. Creating copies and returning a lent copy both call the API and then RefreshLm, while
 * lending navigates to ScanBarcodePersonPage with the copy. StatusWeb carries errors and hints for
 * the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;

namespace InventoryMobil.ViewModel
{
  [QueryProperty(nameof(SelectedLm), "lehrmittelx")]
  public partial class ExemplareViewModel : ObservableObject
  {
    [ObservableProperty]
    private bool isBusy;
    [ObservableProperty]
    public string statusWeb = String.Empty;
    [ObservableProperty]
    private bool isRefreshing;
    [ObservableProperty]
    private ObservableCollection<MauiExemplar> listexempl;
    [ObservableProperty]
    private MauiLernmittel selectedLm;


    public ExemplareViewModel()
    {
      // IsBusy starts true, so the page shows as busy until the first RefreshLm sets it false.
      IsBusy = true;
      Listexempl = new ObservableCollection<MauiExemplar>();
    }
    #region RelayCommands
    [RelayCommand]
    private async Task ClickBack() => await Shell.Current.GoToAsync("LernmittelPage");
    [RelayCommand]
    public async Task ClickNeueExemplare()
    {
      // The API gets one string: "5," followed by the Lernmittel id, or just "5," when SelectedLm
      // is null.
      await ApiConnections.ApiExemplareCreate("5," + SelectedLm?.id );
      await RefreshLm();
    }
    [RelayCommand]
    private async Task Rueckgabe(MauiExemplar exempl)
    {
      // Only a copy with a borrower id is returned; the API receives a new Exemplar built from the
      // copy's ids.
      if (!String.IsNullOrEmpty(exempl.IdLeihnehmer))
      {
        await ApiConnections.SetApiRueckgabe(new Exemplar() { IdExemplar = exempl.IdExemplar, IdLeihnehmer = exempl.IdLeihnehmer, IdLernmittel = exempl.IdLernmittel, Id = exempl.Id });
        await RefreshLm();
      }
      else
      {
        StatusWeb = "Exemplar ist nicht verliehen!";
      }
    }
    [RelayCommand]
    private async Task Ausgabe(MauiExemplar exempl)
    {
      if (String.IsNullOrEmpty(exempl.IdLeihnehmer))
      {
        IDictionary<string, object> angabe = new Dictionary<string, object>() { { "leihexemplar", exempl } };
        await Shell.Current.GoToAsync("ScanBarcodePersonPage?id=leihexemplar", true, angabe);
      }
      else
      {
        Application.Current.MainPage.DisplayAlert($"Umbuchen?", "Das Exemplar ist bereits verliehen an: " + exempl.NameLeiher, "OK");
        StatusWeb = "Exemplar ist bereits verliehen!";
      }
    }
    [RelayCommand]
    public async Task RefreshLm()
    {
      MainThread.BeginInvokeOnMainThread(() =>
      {
        IsBusy = true;
        Listexempl?.Clear();

      });
      await Task.Delay(300); //Delay, damit UI Update schafft. Bei meinen Tests hat Kamera sonst früher geöffnet als UI-Update
      try
      {
        // Without a Lernmittel nothing is fetched; IsBusy must be cleared here because the early
        // return skips the reset at the end.
        if (SelectedLm == null)
        {
          StatusWeb = "Kein Lehrmittel ausgewählt.";
          await MainThread.InvokeOnMainThreadAsync(() => IsBusy = false);
          return;
        }

        List<Exemplar> exemplare = await ApiConnections.GetApiExemplare(SelectedLm?.id);
        SetApiData(exemplare);

      }
      catch (Exception ex)
      {
        StatusWeb = ex.Message;
      }
      await MainThread.InvokeOnMainThreadAsync(() => IsBusy = false);
    }
    #endregion RelayCommands

    public void SetApiData(List<Exemplar> myExemplare)
    {
      if (myExemplare != null)
      {
        // Sorting IdLeihnehmer descending puts copies with a borrower id first and those with a
        // null or empty one last, e.g. "B", "A", null.
        foreach (Exemplar item in myExemplare.OrderByDescending(s => s.IdLeihnehmer).ToList<Exemplar>())
        {
          MauiExemplar tmp = new MauiExemplar();
          tmp.IdExemplar = item.IdExemplar;
          tmp.IdLeihnehmer = item.IdLeihnehmer;
          tmp.IdLernmittel = item.IdLernmittel;
          tmp.Id = item.Id;
          tmp.NameLeiher = item.NameLeiher;
          tmp.Bemerkung = item.Bemerkung ?? string.Empty;

          Listexempl?.Add(tmp);
        }
      }
    }
  }
}
