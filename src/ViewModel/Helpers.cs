/*
 * Produces 10-character uppercase hex ids from one shared System.Random, unlike
 * HashCreatorC.GenerateRndHash, which draws from the cryptographic generator.
 */
namespace InventoryMobil.ViewModel
{
    public static class Helpers
    {
        private static Random random = new Random();

        public static string GenerateIDAlphanumeric()
        {
            return RndStringID(10);
        }

        private static string RndStringID(int length)
        {
            const string chars = "0123456789ABCDEF"; // == HEX

            return new string(
              Enumerable
                .Repeat(chars, length)
                .Select(s => s[random.Next(s.Length)])
                .ToArray());
        }
    }
}
