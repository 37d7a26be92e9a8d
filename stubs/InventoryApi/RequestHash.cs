// Stand-in for the inventory server's request check: a mask is 10 random hex digits, 10 hex
// digits whose value is a multiple of the identity's divisor, 10 random hex digits, then the
// identity. The handshake mask tells the divisor by its digits at positions 12, 15, 16 and 18.
namespace InventoryApi;

public class RequestHash
{
    const int StartDivisor = 2827;

    readonly Dictionary<string, int> divisors = [];

    public static bool IsMask(string text) => text.Length > 30 && text[..30].All(Uri.IsHexDigit);

    public void Handshake(string mask)
    {
        if (int.TryParse($"{mask[12]}{mask[15]}{mask[16]}{mask[18]}", out int divisor) && divisor > 0)
            lock (divisors)
                divisors[mask[30..]] = divisor;
    }

    public bool Fits(string mask)
    {
        if (!IsMask(mask))
            return false;
        int divisor;
        lock (divisors)
            divisor = divisors.GetValueOrDefault(mask[30..], StartDivisor);
        return Convert.ToInt64(mask.Substring(10, 10), 16) % divisor == 0;
    }
}
