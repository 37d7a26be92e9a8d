using InventoryMobil.ViewModel;
using BarcodeScanning;

namespace InventoryMobil;

public partial class BarcodesuchePage : ContentPage
{
	private readonly BarcodesucheViewModel myViewModel;
	public BarcodesuchePage(BarcodesucheViewModel vm)
	{
		InitializeComponent();
		BindingContext = vm;
		myViewModel = vm;
	}


	protected override void OnNavigatedTo(NavigatedToEventArgs args)
	{
        base.OnNavigatedTo(args);
		myViewModel.IsDetecting = true;
    }




    async Task GoBack(String scanresult)
    {
    }

    private void CameraView_OnDetectionFinished(object? sender, OnDetectionFinishedEventArg e)
    {
        if (e.BarcodeResults.Count > 0)
        {
            // Turning detection off before the search disables the camera via the CameraEnabled
            // binding, so the search runs once per scan; a search that finds nothing and
            // OnNavigatedTo turn it back on.
            myViewModel.IsDetecting = false;

            foreach (var barcode in e.BarcodeResults)
            {
                // Only the first detected barcode starts a search; the break skips any others in
                // the same frame.
                myViewModel.StarteSuche(barcode.DisplayValue);

                break;
            }
            
        }
    }
}
