// Stand-in for the camera barcode scanner of BarcodeScanning.Native.Maui (a device, not
// served here): the view reads no camera; the phone stand-in hands it a code with Detect.
namespace BarcodeScanning;

public class BarcodeResult
{
    public string DisplayValue { get; init; } = string.Empty;
}

public class OnDetectionFinishedEventArg : EventArgs
{
    public IReadOnlyList<BarcodeResult> BarcodeResults { get; init; } = [];
}

public class CameraView : View
{
    public static readonly BindableProperty CameraEnabledProperty =
        BindableProperty.Create(nameof(CameraEnabled), typeof(bool), typeof(CameraView), false);

    public bool CameraEnabled
    {
        get => (bool)GetValue(CameraEnabledProperty);
        set => SetValue(CameraEnabledProperty, value);
    }

    public event EventHandler<OnDetectionFinishedEventArg>? OnDetectionFinished;

    /// <summary>
    /// The camera has read <paramref name="code"/>: reported only while the camera is enabled.
    /// </summary>
    public bool Detect(string code)
    {
        if (!CameraEnabled)
            return false;
        OnDetectionFinished?.Invoke(this, new OnDetectionFinishedEventArg { BarcodeResults = [new BarcodeResult { DisplayValue = code }] });
        return true;
    }
}

public static class BarcodeScanningExtensions
{
    /// <summary>The stand-in view needs no platform handler.</summary>
    public static MauiAppBuilder UseBarcodeScanning(this MauiAppBuilder builder) => builder;
}
