// Stand-in for the school's inventory REST server: the endpoints that InventoryMobil's
// ApiConnections calls, answering from the in-memory Inventory, checking the request hash.
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace InventoryApi;

public static class InventoryServer
{
    public const string DefaultUrl = "http://127.0.0.1:7178";

    public static string SeedFile => Path.Combine(AppContext.BaseDirectory, "inventory-seed.json");

    /// <summary>The server on <paramref name="url"/> (port 0: a free one) with the seed's data.</summary>
    public static WebApplication Create(string url, string seedFile)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        var data = Inventory.Load(seedFile);
        builder.Services.AddSingleton(data);
        var app = builder.Build();
        var hashes = new RequestHash();

        app.Use(async (context, next) =>
        {
            await next();
            Console.WriteLine($"{context.Request.Method} {context.Request.Path} -> {context.Response.StatusCode}");
        });

        // GET …/{id}:{hash}: answered only when the hash fits the divisor of its identity.
        IResult Checked(string key, Func<string, IResult> answer)
        {
            int colon = key.IndexOf(':');
            if (colon < 0 || !hashes.Fits(key[(colon + 1)..]))
                return Results.Unauthorized();
            lock (data)
                return answer(key[..colon]);
        }

        IResult Hashed(string key, Func<string, object?> answer) => Checked(key, id => Results.Json(answer(id)));

        // POST bodies carry hash = "1:" + mask.
        IResult Posted(string? hash, Action change)
        {
            if (hash is null || !hash.StartsWith("1:") || !hashes.Fits(hash[2..]))
                return Results.Unauthorized();
            lock (data)
                change();
            return Results.Ok();
        }

        var api = app.MapGroup("/api");

        api.MapGet("/InvImage/{key}", (string key) =>
        {
            if (RequestHash.IsMask(key))
            {
                hashes.Handshake(key);
                return Results.Json(new LmPicture());
            }
            lock (data)
            {
                int index = data.Lernmittel.FindIndex(l => l.Isbn == key);
                return index < 0 ? Results.NotFound()
                    : Results.Json(new LmPicture { Id = index + 1, Isbn = key, Picture = data.Lernmittel[index].Coverlernmittel });
            }
        });

        api.MapGet("/ASVSchulen", () => { lock (data) return Results.Json(data.Schulen); });
        api.MapGet("/ASVSchuljahr/{key}", (string key) => Hashed(key, schule => data.Schuljahre.Where(s => s.SchuleId == schule)));
        api.MapGet("/ASVKlassen/{key}", (string key) => Hashed(key, schuljahr => data.Klassen.Where(k => k.SchuljahrId == schuljahr).OrderBy(k => k.Index)));
        api.MapGet("/ASVSchueler/{key}", (string key) => Hashed(key, klasse => data.Personen.Where(p => p.KlasseId == klasse)));
        api.MapGet("/ASVSinglePerson/{key}", (string key) => Hashed(key, id => data.Personen.Find(p => p.Id == id)));

        api.MapGet("/InvLernmittel", () => { lock (data) return Results.Json(data.Lernmittel); });
        api.MapPost("/InvLernmittel", (Lernmittel lm) => Posted(lm.Hash, () =>
        {
            lm.Hash = null;
            data.Lernmittel.RemoveAll(l => l.Id == lm.Id);
            data.Lernmittel.Add(lm);
        }));
        api.MapGet("/InvLernmittelId/{key}", (string key) => Hashed(key, id => data.Lernmittel.Find(l => l.Id == id)));
        api.MapGet("/InvISBN/{key}", (string key) => Hashed(key, isbn => data.Lernmittel.Find(l => l.Isbn == isbn)));

        api.MapGet("/InvExemplare/{key}", (string key) => Hashed(key, id => id.StartsWith("Pers_")
            ? data.Exemplare.Where(e => e.IdLeihnehmer == id[5..]).Select(data.Describe)
            : data.Exemplare.Where(e => e.IdLernmittel == id).Select(data.Describe)));
        api.MapPost("/InvExemplare", (Exemplar copy) => Posted(copy.Hash, () => data.Lend(copy.IdExemplar, null)));
        api.MapGet("/InvExemplareAdd/{key}", (string key) =>
        {
            var parts = key.Split(',', 2);
            lock (data)
                return Results.Json(parts.Length == 2 && int.TryParse(parts[0], out int anzahl) && data.AddCopies(anzahl, parts[1]));
        });

        api.MapGet("/InvExemplareBarcode/{key}", (string key) => Hashed(key, code =>
        {
            var copy = data.Exemplare.Find(e => "Barc_" + e.IdExemplar == code);
            return copy is null ? null : data.Describe(copy);
        }));
        api.MapPost("/InvExemplareBarcode", (Exemplar copy) => Posted(copy.Hash, () => data.Lend(copy.IdExemplar, copy.IdLeihnehmer)));

        api.MapGet("/InvSuche/{key}", (string key) => Checked(key, code =>
            code.StartsWith("Barc_") ? Results.Text(data.Search(code[5..])) : Results.Unauthorized()));

        return app;
    }

    /// <summary>The address the started server listens on, e.g. http://127.0.0.1:41234.</summary>
    public static string Address(WebApplication app) =>
        app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
}
