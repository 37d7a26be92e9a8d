// Stand-in for the phone: starts InventoryMobil and lets a terminal or a pipe use it.
//   dotnet run --project stubs/Host [-- http://127.0.0.1:7178/api/]
// Input, one line each: N (touch N), type N TEXT, select N, scan CODE, photo PATH, back, quit.
using PhoneHost;

var phone = Phone.Start(args.Length > 0 ? args[0] : Phone.DefaultServer);
var screen = new Screen(phone);
Console.Write(await screen.Settle());
while (Console.ReadLine() is { } line)
{
    if (!await screen.Handle(line))
        break;
    Console.Write(await screen.Settle());
}
