#:project ../src/Plugin.csproj
// Does iikoFront's part: sets the host, loads the plug-in, unloads it on Enter.
var host = new Resto.Front.Api.Host { Name = args.Length > 0 ? args[0] : "Terminal 1", CompanyName = "Cafe" };
// Both must be set before EntryPoint is created, which uses them.
Resto.Front.Api.PluginContext.Log = host;
Resto.Front.Api.PluginContext.Operations = host;
var plugin = new Plugin.EntryPoint();
Console.ReadLine();
plugin.Dispose();
