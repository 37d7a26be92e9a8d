/*
 * Code-behind for a ContentView that only loads the layout declared in its paired XAML file.
 */
namespace InventoryMobil;

public partial class DisplayConnection : ContentView
{
	public DisplayConnection()
	{
		InitializeComponent();
	}
}
