/*
 * Builds the page from its XAML and binds it to the supplied view model.
 */
using InventoryMobil.ViewModel;

namespace InventoryMobil
{
    public partial class HilfePage : ContentPage
    {
        public HilfePage(HilfeViewModel vm)
        {
            InitializeComponent();
            // The page's XAML bindings resolve against this view model.
            BindingContext = vm;
        }
    }
}
