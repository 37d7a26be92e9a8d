/*
 * Runs camera barcode detection while the page is shown; the first frame with results passes each
 * decoded value to the view model's static setter, then stops detection and navigates back.
 */
using InventoryMobil.ViewModel;
using BarcodeScanning;

namespace InventoryMobil;

public partial class ScanBarcodePage : ContentPage
{
	private readonly ScanBarcodeViewModel myViewModel;
	/// <summary>
	/// Static, so the last scanned value outlives this page instance.
	/// </summary>
	public static string resultScaning = string.Empty;

	public ScanBarcodePage(ScanBarcodeViewModel vm)
	{
		InitializeComponent();
        BindingContext = vm;
        this.myViewModel = vm;
		myViewModel.Scanresult = string.Empty;
	}

	protected override void OnDisappearing()
	{
		myViewModel.IsDetecting = false;
		base.OnDisappearing();
	}

	protected override void OnNavigatedTo(NavigatedToEventArgs args)
	{
		base.OnNavigatedTo(args);
		// Detection runs only between navigation here and OnDisappearing.
		myViewModel.IsDetecting = true;
	}

	private void CameraView_OnDetectionFinished(object sender, OnDetectionFinishedEventArg e)
	{
		if (e.BarcodeResults.Count > 0)
		{
			foreach (var barcode in e.BarcodeResults)
			{
				// With several barcodes in one frame, each is passed on in turn, and the last one
				// stays in resultScaning.
				resultScaning = barcode.DisplayValue;
				ScanBarcodeViewModel.SetBarCodedata(resultScaning);
            }
			// Stopping detection before leaving keeps later frames from reporting again.
			myViewModel.IsDetecting = false;
			GoBack();
        }
    }
	private async Task GoBack()
	{
		await ScanBarcodeViewModel.ClickGoBack();
	}

}
