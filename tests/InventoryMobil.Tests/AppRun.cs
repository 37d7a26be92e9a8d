using System.Globalization;
using System.Text.RegularExpressions;
using InventoryApi;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using PhoneHost;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InventoryMobil.Tests;

/// <summary>
/// The app started on the phone stand-in against a fresh server stand-in on a free port,
/// used through the printed screen as a person would.
/// </summary>
public sealed class AppRun : IAsyncDisposable
{
    public WebApplication Server { get; }
    public Phone Phone { get; }
    public Screen Screen { get; }
    public string Text { get; private set; } = "";
    public Inventory Data => Server.Services.GetRequiredService<Inventory>();

    AppRun(WebApplication server, Phone phone)
    {
        Server = server;
        Phone = phone;
        Screen = new Screen(phone);
    }

    public static async Task<AppRun> Start()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        var server = InventoryServer.Create("http://127.0.0.1:0", InventoryServer.SeedFile);
        await server.StartAsync();
        var run = new AppRun(server, Phone.Start(InventoryServer.Address(server) + "/api/"));
        // The first request of a run may take longer than the screen's quiet moment.
        for (int i = 0; i < 10 && !run.Text.Contains("<Verbindung hergestellt>"); i++)
            run.Text = await run.Screen.Settle();
        return run;
    }

    /// <summary>The app started, a school year chosen in Einstellungen, back on the main page.</summary>
    public static async Task<AppRun> StartWithSchuljahr()
    {
        var run = await Start();
        await run.Touch("<Einstellungen>");
        await run.Touch("tap: Realschule am Stadtpark");
        await run.Touch("tap: 2026/27");
        await run.Touch("<Abbrechen>");
        return run;
    }

    public async Task<string> Do(string line)
    {
        await Screen.Handle(line);
        return Text = await Screen.Settle();
    }

    /// <summary>Touches the first thing on the screen whose line holds <paramref name="label"/> (after the line holding <paramref name="after"/>).</summary>
    public Task<string> Touch(string label, string? after = null) => Do(NumberOf(label, after));

    public Task<string> Type(string placeholder, string text) => Do($"type {NumberOf("[" + placeholder + "]")} {text}");

    public string NumberOf(string label, string? after = null)
    {
        var lines = Text.Split('\n');
        int start = after is null ? 0 : Array.FindIndex(lines, l => l.Contains(after));
        var line = lines.Skip(Math.Max(start, 0)).FirstOrDefault(l => l.Contains(label))
            ?? throw new Xunit.Sdk.XunitException($"'{label}' is not on the screen:\n{Text}");
        return Regex.Match(line, @"^\s*(\d+)").Groups[1].Value;
    }

    /// <summary>The number on the last line holding <paramref name="label"/> before the line holding <paramref name="text"/>, e.g. a row's tap target.</summary>
    public string NumberBefore(string label, string text)
    {
        var lines = Text.Split('\n');
        int end = Array.FindIndex(lines, l => l.Contains(text));
        var line = lines.Take(Math.Max(end, 0)).LastOrDefault(l => l.Contains(label))
            ?? throw new Xunit.Sdk.XunitException($"no '{label}' before '{text}' on the screen:\n{Text}");
        return Regex.Match(line, @"^\s*(\d+)").Groups[1].Value;
    }

    public async ValueTask DisposeAsync() => await Server.DisposeAsync();
}
