namespace InventoryMobil.Tests;

public class ScreenTests
{
    [Fact]
    public async Task A_user_chooses_a_school_year_on_the_screen_and_sees_the_Lernmittel()
    {
        await using var run = await AppRun.StartWithSchuljahr();

        await run.Touch("<Lernmittel>");

        Assert.Contains("=== Lernmittel (LernmittelPage) ===", run.Text);
        Assert.Contains("Mathematik 5", run.Text);
        Assert.Contains("12,50 €", run.Text);
    }
}
