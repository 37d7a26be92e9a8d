/*
 * Observable view model with no properties, commands or constructor logic.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace InventoryMobil.ViewModel
{
  public class HilfeViewModel : ObservableObject
  {
    public HilfeViewModel()
    {

    }
  }
}
