/*
 * Checks two sets of rules without the UI: the request hash that HashCreatorC builds, and the
 * validation rules that ValidatableObject gathers.
 */
using InventoryMobil.ViewModel;

namespace InventoryMobil.Tests;

public class RulesTests
{
    [Fact]
    public async Task Request_hash_hides_the_divisor_and_is_a_multiple_of_it()
    {
        await using var run = await AppRun.Start();

        string mask = HashCreatorC.PreStartGenerateDivisor();
        // The divisor lies between 1000 and 2999, and GetDivisor reads the same number back from
        // the mask.
        Assert.InRange(HashCreatorC.myDivisor, 1000, 2999);
        Assert.Equal(HashCreatorC.myDivisor, HashCreatorC.GetDivisor(mask));

        Assert.Equal(0, Convert.ToInt64(HashCreatorC.CreateTrueHash(), 16) % (long)HashCreatorC.myDivisor);

        string ident = Preferences.Default.Get("myIdent", "");
        string hash = HashCreatorC.GetHashStart();
        // The start hash is 30 hex digits followed by the stored identity. Digits 10 to 19, read
        // as hex, must be a multiple of the divisor, which is what RequestHash.Fits checks.
        Assert.Equal(30 + ident.Length, hash.Length);
        Assert.EndsWith(ident, hash);
        Assert.Equal(0, Convert.ToInt64(hash.Substring(10, 10), 16) % (long)HashCreatorC.myDivisor);
    }

    [Fact]
    public void ValidatableObject_collects_the_messages_of_every_failing_rule()
    {
        var email = new ValidatableObject<string>();
        Assert.True(email.IsValid);
        email.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "leer" });
        email.Validations.Add(new EmailRule<string> { ValidationMessage = "keine E-Mail" });

        // Whitespace counts as empty. Each failing rule adds its message, in the order the rules
        // were added.
        email.Value = "   ";
        Assert.False(email.Validate());
        Assert.Equal(["leer", "keine E-Mail"], email.Errors);

        email.Value = "anna@schule.de";
        Assert.True(email.Validate());
        Assert.Empty(email.Errors);

        // Without a dot in the domain, only the e-mail rule fails.
        email.Value = "anna@schule";
        Assert.False(email.Validate());
        Assert.Equal(["keine E-Mail"], email.Errors);

        var zahl = new ValidatableObject<int> { Value = 5 };
        zahl.Validations.Add(new IsNotNullOrEmptyRule<int> { ValidationMessage = "kein Text" });
        // For a non-string value, the not-empty rule fails even on 5.
        Assert.False(zahl.Validate());
    }
}
