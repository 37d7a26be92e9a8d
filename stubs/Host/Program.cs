using PhoneHost;

var phone = Phone.Start(args.Length > 0 ? args[0] : Phone.DefaultServer);
await Task.Delay(1500);
var page = Shell.Current.CurrentPage;
Console.WriteLine($"{page.GetType().Name}: {page.Title}");
