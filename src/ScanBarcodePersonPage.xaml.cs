/*
 * When the camera reports barcodes, each value is passed to the shared view model unless a
 * transaction is active, and detection is then switched off. Navigating to the page switches
 * detection back on.
 */
using BarcodeScanning;
using InventoryMobil.ViewModel;

namespace InventoryMobil;

public partial class ScanBarcodePersonPage
{
	public static string resultScaning = string.Empty;
	
	private static ScanBarcodePersonViewModel myViewModel;
	public ScanBarcodePersonPage(ScanBarcodePersonViewModel vm)
	{
		InitializeComponent();
		BindingContext = vm;
		myViewModel = vm;
	}

	protected override void OnNavigatedTo(NavigatedToEventArgs args)
	{
		base.OnNavigatedTo(args);
		ScanBarcodePersonViewModel.isDetecting = true;
	}

	private void CameraView_OnDetectionFinished(object sender, OnDetectionFinishedEventArg e)
	{
		if (e.BarcodeResults.Count > 0)
		{
			// With several barcodes in one frame, each is passed in turn, so resultScaning keeps
			// the last one.
			foreach (BarcodeResult barcode in e.BarcodeResults)
			{
				if (!ScanBarcodePersonViewModel.Transactionaktiv)
				{
					resultScaning = barcode.DisplayValue;
					ScanBarcodePersonViewModel.SetBarCodedata(resultScaning);
					myViewModel.IsDetecting = false;
				}
			}
		}
	}

	public void Button_Clicked(object sender, EventArgs e)
	{
		myViewModel.ClickGoBack();
	}
}
