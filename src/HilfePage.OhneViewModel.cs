/*
 * Code-behind for a page that only loads its XAML-defined UI.
 */
namespace InventoryMobil;

public partial class HilfePage : ContentPage
{
	public HilfePage()
	{
		InitializeComponent();
	}
}
