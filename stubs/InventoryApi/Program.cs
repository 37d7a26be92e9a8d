// Stand-in for the school's inventory server: dotnet run --project stubs/InventoryApi [-- URL]
using InventoryApi;

var app = InventoryServer.Create(args.Length > 0 ? args[0] : InventoryServer.DefaultUrl, InventoryServer.SeedFile);
await app.StartAsync();
Console.WriteLine("Inventory server stand-in on " + InventoryServer.Address(app));
await app.WaitForShutdownAsync();
