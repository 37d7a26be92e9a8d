/*
 * Keeps a list of Lernmittel as MauiLernmittel, filled by RefreshLm and SetApiData in title order
 * with de-DE prices. Tapping an item, or creating one with a generated "LM" id, opens BuchPage
 * with it under "lehrmittel". A Lernmittel passed under "neueslm" lands in NeuesLernmittel.
 * AktualisiereMich then replaces the list entry with the same id, posts it to the API in the
 * background and rebuilds cover images.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace InventoryMobil.ViewModel
{
  [QueryProperty(nameof(NeuesLernmittel), "neueslm")]
  public partial class LernmittelViewModel : ObservableObject
  {
    [ObservableProperty]
    public string statusWeb;
    [ObservableProperty]
    private MauiLernmittel neuesLernmittel;
    [ObservableProperty]
    private bool isBusy;
    [ObservableProperty]
    private ObservableCollection<MauiLernmittel> listlm;
    [ObservableProperty]
    private MauiLernmittel selectedLm;
    [ObservableProperty]
    private bool isRefreshing;
    private int RequestTimeCounter;

    public LernmittelViewModel()
    {
      Listlm = new ObservableCollection<MauiLernmittel>();
    }

    #region RelayCommands
    [RelayCommand]
    public async Task RefreshLm()
    {
      try
      {
        IsRefreshing = true;
        // The list is cleared only once the fetch has returned, just before it is filled, so
        // refreshes started together (one per live list page) leave each Lernmittel once; if the
        // call throws, the list keeps what it showed.
        List<Lernmittel> lernmittel = await ApiConnections.GetApiLernmittel();
        Listlm.Clear();
        SetApiData(lernmittel);
      }
      catch (Exception ex)
      {
        StatusWeb = ex.Message;
      }
      // IsRefreshing is reset after success and after failure alike, ending the refresh indicator.
      IsRefreshing = false;
    }
    [RelayCommand]
    private void Delete(MauiLernmittel s)
    {
      // The item leaves only the local list; no API call is made, and the alert is not awaited.
      if (s != null && Listlm.Contains(s))
      {
        Application.Current.MainPage.DisplayAlert($"Löschen von Lernmittel", "Löschen von Lernmittel in Demoversion nicht möglich.", "OK");
        Listlm.Remove(s);
      }
    }
    [RelayCommand]
    private async Task ClickBack() => await Shell.Current.GoToAsync("//MainPage");
    [RelayCommand]
    private async Task TapOnItem(MauiLernmittel s)
    {
      IDictionary<string, object> angabe = new Dictionary<string, object>() { { "lehrmittel", s } };
      await Shell.Current.GoToAsync("BuchPage?id=lehrmittel", true, angabe);
    }
    [RelayCommand]
    private async Task ClickNeuesLernmittel()
    {
      IDictionary<string, object> angabe = new Dictionary<string, object>();
      // The new item is also kept in NeuesLernmittel before BuchPage opens.
      MauiLernmittel tmp = new MauiLernmittel() { id = "LM" + Helpers.GenerateIDAlphanumeric() };
      NeuesLernmittel = tmp;
      angabe.Add("lehrmittel", tmp);
      await Shell.Current.GoToAsync("BuchPage?id=lehrmittel", true, angabe);
    }
    #endregion

    public void AktualisiereMich()
    {
      try
      {
        // Only a NeuesLernmittel with id, title and ISBN is merged; otherwise only the cover loop
        // below runs.
        if (Listlm != null && NeuesLernmittel != null && !String.IsNullOrEmpty(NeuesLernmittel.id) && !String.IsNullOrEmpty(NeuesLernmittel.titel1) && !String.IsNullOrEmpty(NeuesLernmittel.isbn))
        {
          // Removing inside foreach works only because the loop breaks at once, so at most the
          // first item with that id is replaced.
          foreach (MauiLernmittel item in Listlm)
          {
            if (item.id == NeuesLernmittel.id)
            {
              Listlm.Remove(item);
              break;
            }
          }

          if (NeuesLernmittel.coverlm != null)
          {
            MemoryStream mstrm = new MemoryStream(NeuesLernmittel.coverlmbytearray);
            NeuesLernmittel.coverlm = ImageSource.FromStream(() => mstrm);
          }

          Listlm.Add(NeuesLernmittel);
          // The entry goes to the end of the list, not its title-sorted place, and is then sent to
          // the API.
          SetLernmittel(NeuesLernmittel);
        }
      }
      catch (Exception ex)
      {
        StatusWeb = ex.Message;
      }
      // Each item with cover bytes gets an ImageSource whose factory opens a new MemoryStream per
      // call, so the image can be read repeatedly; a failing item sets StatusWeb and the loop goes
      // on.
      foreach (MauiLernmittel item in Listlm)
      {
        try
        {
          if (item.coverlmbytearray != null)
          {
            byte[] bytes = item.coverlmbytearray;
            item.coverlm = ImageSource.FromStream(() => new MemoryStream(bytes));
          }
        }
        catch (Exception ex)
        {
          StatusWeb = ex.Message;
        }
      }
      IsRefreshing = false;
    }
    private void SetLernmittel(MauiLernmittel neuesLernmittel)
    {
      Lernmittel lm = new Lernmittel();      
      lm.id = neuesLernmittel?.id;
      lm.titel = neuesLernmittel.titel1;
      lm.autor = neuesLernmittel.autor;      
      lm.isbn = neuesLernmittel.isbn;
      lm.preis = neuesLernmittel.preis;
      lm.bemerkung = neuesLernmittel.bemerkung;
      lm.coverlernmittel = neuesLernmittel.coverlmbytearray;

      // The post runs fire-and-forget: the Task wraps an async lambda, so this returns at once and
      // exceptions from SetApiLernmittel are not seen here.
      Task task = new Task(async () => await ApiConnections.SetApiLernmittel(lm));
      task.Start();
    }
    public void SetApiData(List<Lernmittel> myLM)
    {
      if (myLM != null)
      {
        // Items are appended after any already in Listlm; RefreshLm clears the list first.
        foreach (Lernmittel item in myLM.OrderBy(s => s.titel).ToList<Lernmittel>())
        {
          MauiLernmittel tmp = new MauiLernmittel();
          tmp.titel1 = item.titel;
          tmp.isbn = item.isbn;
          tmp.id = item.id;
          tmp.bemerkung = item.bemerkung;
          tmp.autor = item.autor;
          // A missing, empty or zero price is shown as "0,00 €".
          if(String.IsNullOrEmpty(item.preis) || item.preis == "0" || item.preis == "0,00")
          {
            tmp.preis = $"0,00 €"; 
          }
          else
          {
            // Parsing uses the device culture and also reads a price as shown ("12,50 €"), which
            // an edited Lernmittel posts back; a non-numeric price throws into RefreshLm's
            // catch. Formatting uses de-DE, so 12.5 shows as "12,50 €".
            decimal preis = decimal.Parse(item.preis, System.Globalization.NumberStyles.Currency);
            tmp.preis = string.Format(new System.Globalization.CultureInfo("de-DE"), "{0:C}", preis);
          }
          
          // coverlm stays unset here; AktualisiereMich builds it from these bytes.
          tmp.coverlmbytearray = item.coverlernmittel;

          Listlm.Add(tmp);
        }
      }
    }



  }
}
