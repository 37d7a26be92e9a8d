/*
 * Builds hex strings that hide a four-digit divisor, or a value divisible by it, between two
 * random 10-character masks, followed by the ident from preferences. The divisor lives in the
 * shared static myDivisor: PreStartGenerateDivisor picks it and embeds it, CreateTrueHash divides
 * by whatever value was set last, and GetDivisor reads the digits back out.
 */
using System.Net.Http;

using System.Security.Cryptography;

using Microsoft.Maui.Controls.Shapes;
using Newtonsoft.Json;

namespace InventoryMobil.ViewModel;

public class HashCreatorC
{
    public static double myDivisor = 2827; // Start-Wert

    public HashCreatorC(double starter = 2827)
    {
        myDivisor = starter;
    }
	
	public static double GetDivisor(string maske)
	{
		double gdiv = 2827;
		
		// Positions 12, 15, 16 and 18 are offsets 2, 5, 6 and 8 of the divisor block behind the
		// 10-character mask; a string shorter than 19 characters throws, and digits that do not
		// parse yield 0.
		double.TryParse(string.Concat(maske.ElementAt(12), maske.ElementAt(15), maske.ElementAt(16), maske.ElementAt(18)), out gdiv);
		
		return gdiv;
	}
	
    public static string PreStartGenerateDivisor()
    {
		// The upper bound is exclusive, so the value runs from 1000 to 2999 and always has exactly
		// the four digits the inserts below need.
		double divr = RandomNumberGenerator.GetInt32(1000, 3000);
		
		var teiler = divr.ToString().ToCharArray();
		
		var ident = Preferences.Default.Get("myIdent","InventoryUser");
		
		myDivisor = divr;
		
		// Each Insert shifts the later characters: block ABCDEFGHIJ with divisor 1234 becomes
		// AB1CD23E4F after the inserts and the cut to 10 characters.
		string divisorHash = GenerateRndHash().Insert(2,teiler[0].ToString()).Insert(5,teiler[1].ToString()).Insert(6,teiler[2].ToString()).Insert(8,teiler[3].ToString()).Substring(0, 10);

		return MaskNewHashohneDivisor(divisorHash) + ident;
	}

	public static string GetHashStart()
	{
		string myident = Preferences.Default.Get("myIdent", "InventoryUser");

		return MaskNewHashohneDivisor(CreateTrueHash()) + myident;
	}

	private static string MaskNewHashohneDivisor(string trueHash)
	{
		try
		{
			string mask1 = GenerateRndHash();
			string mask2 = GenerateRndHash();

			return mask1 + trueHash + mask2;
		}
		
		catch(Exception ex)
		{
			return "invalid";
		
		}
	}
	
    public static string CreateTrueHash()
    {
		try
		{
        long hashDecimal = long.Parse(GenerateRndHash(), System.Globalization.NumberStyles.HexNumber);
		
        double nummer = hashDecimal / myDivisor;
        int breaker = 0;
        // Steps down one at a time until the quotient is whole: with divisor 2000, 0x7D5 (2005)
        // becomes 0x7D0 (2000) after five steps.
        while (nummer % 1 != 0)
        {
            breaker++;
            hashDecimal = hashDecimal - 1;
            nummer = hashDecimal / myDivisor;

            if (breaker > myDivisor)
                return "invalid";
        }
		
        return hashDecimal.ToString("X10");
		}
		catch(Exception ex)
		{
			return "invalid";
		}
    }

    public static string GenerateRndHash()
    {
	   const string chars = "0123456789ABCDEF"; // == HEX

		return new string(
		  Enumerable
			.Repeat(chars, 10)
			.Select(s => s[RandomNumberGenerator.GetInt32(s.Length)])
			.ToArray());
	   
    }
}
