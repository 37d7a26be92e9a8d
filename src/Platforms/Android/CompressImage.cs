/*
 * Declares an empty class in the Android platform namespace.
 */
namespace InventoryMobil.Platforms.Android;

public class CompressImage
{
}
