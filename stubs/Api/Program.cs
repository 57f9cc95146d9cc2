// Stand-in for the institution's HTTP API: runs ApiServer on http://127.0.0.1:5080, or on the url given as first argument.
var app = Api.ApiServer.Build(args.Length > 0 ? args[0] : "http://127.0.0.1:5080");
await app.StartAsync();
Console.WriteLine("Stand-in API listening on " + string.Join(", ", app.Urls));
await app.WaitForShutdownAsync();
