/*
 * Serves the page for one learning-material item that Shell delivers under the query key
 * lehrmittel. The user can photograph a cover, which is stored as bytes on AktuellesLm, or send
 * the same object on to the barcode scanner or to the copies page. Saving checks the ISBN and the
 * title, then returns the object to LernmittelPage under neueslm. AktualisiereMich rebuilds the
 * preview image and Isbn from AktuellesLm; this class never calls it, so both update only when it
 * is called from outside.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace InventoryMobil.ViewModel
{
    [QueryProperty("ScanResult", "scanresult")]
    [QueryProperty("AktuellesLm", "lehrmittel")]
    public partial class BuchViewModel : ObservableObject
    {
        [ObservableProperty]
        public string status;
        [ObservableProperty]
        public string isbn;
        [ObservableProperty]
        public bool isDetecting;
        [ObservableProperty]
        public MauiLernmittel aktuellesLm;
        [ObservableProperty]
        public ImageSource photoTaken;

        public BuchViewModel()
        {
            // The page starts with no preview, and "bereit." is the idle status that the save and
            // copy commands also restore first.
            PhotoTaken = null;
            Status = "bereit.";
        }

        [RelayCommand]
        public void AccountTextChanged()
        {
        }

        [RelayCommand]
        async Task ClickTakePicLernmittel()
        {
            try
            {
                // If capture returns null, the path is null, opening the file throws, and the
                // catch shows the message in Status.
                var photo = await MediaPicker.Default.CapturePhotoAsync();

                // A string path converts implicitly to an ImageSource, so the preview shows the
                // captured file directly.
                PhotoTaken = photo?.FullPath;

                using var stream = new System.IO.FileStream(photo?.FullPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                using var memoryStream = new MemoryStream();

                // The whole photo is read into memory so the cover travels with AktuellesLm as
                // bytes; if AktuellesLm is null, the next line throws into the catch.
                await stream.CopyToAsync(memoryStream);
                AktuellesLm.coverlmbytearray = memoryStream.ToArray();

            } catch (Exception ex) 
            {
                Status = ex.Message;
            }
        }

        [RelayCommand]
        async Task ClickBack()
        {
            await Shell.Current.GoToAsync("LernmittelPage");
        }

        [RelayCommand]
        async Task ClickTakeBarcode()
        {

            // An empty item is created so the scanner page receives an object to fill in.
            if (AktuellesLm == null)
            {
                AktuellesLm = new MauiLernmittel();
            }
            var navigationParameter = new Dictionary<string, object>
                    {
                            { "lehrmittel", AktuellesLm }
                    };

            await Shell.Current.GoToAsync("ScanBarcodePage?id=lehrmittel", true, navigationParameter);

        }
    
        [RelayCommand]
        async Task ClickSaveLernmittel()
        {
            Status = "bereit.";
            if (AktuellesLm != null) 
            {
                // A non-empty ISBN typed on the page replaces the item's stored one, while an
                // empty field keeps the stored value.
                if (!string.IsNullOrEmpty(Isbn))
                {
                    AktuellesLm.isbn = Isbn;
                }
                // ISBN is checked before title, so an item missing both reports only the ISBN
                // message and is not saved.
                if (string.IsNullOrEmpty(AktuellesLm.isbn))
                {
                    Status = "Ohne ISBN ist das Speichern eines Bildes nicht möglich.";
                    return;
                }
                if (string.IsNullOrEmpty(AktuellesLm.titel1))
                {
                    Status = "Ohne Titel ist speichern nicht sinnvoll.";
                    return;
                }

                Status = "Lernmittel gespeichert.";
                var navigationParameter = new Dictionary<string, object>
                    {
                            { "neueslm", AktuellesLm }
                    };

                // LernmittelPage receives the edited object under neueslm; nothing is stored here
                // beyond the object itself.
                await Shell.Current.GoToAsync("LernmittelPage?id=neueslm", true, navigationParameter);
            }
        }

        [RelayCommand]
        async Task ClickExemplar()
        {            
            Status = "bereit.";
            if (AktuellesLm != null)
            {
                var navigationParameter = new Dictionary<string, object>
                {
                        { "lehrmittelx", AktuellesLm }
                };

                // The copies page gets the same object instance under lehrmittelx.
                await Shell.Current.GoToAsync("ExemplarePage?id=lehrmittelx", true, navigationParameter);
            }
            else 
            {
                Status = "Kein Lernmittel ausgewählt.";
            }
        }

        public void AktualisiereMich()
        {
            try
            {
                if (AktuellesLm != null && AktuellesLm.coverlmbytearray != null)
                {                    
                    // The image reads lazily, and a new stream over the cover's bytes each time it loads.
                    byte[] cover = AktuellesLm.coverlmbytearray;
                    PhotoTaken = ImageSource.FromStream(() => new MemoryStream(cover));
                }
                else
                {
                    PhotoTaken = null;
                }

                // Isbn mirrors the stored ISBN and becomes null when there is no item, which a
                // later save treats as "keep the stored value."
                Isbn = AktuellesLm?.isbn;
            }
            catch (Exception ex)
            {
                // Errors while rebuilding the preview show up only in Status.
                Status = ex.Message;
            }
        }

    }
}
