// Stand-in for the app's web server (appdata.aspx), not the real service. Usage: AppDataServer [port]
// (default 5443). Point the app at it with HTTPS_PROXY=http://127.0.0.1:<port> and
// SSL_CERT_FILE=<this folder>/appdata-test.pem.
int port = args.Length > 0 ? int.Parse(args[0]) : 5443;
var server = new AppDataServer.Server(AppContext.BaseDirectory);
server.Start(port);
Console.WriteLine($"AppDataServer stand-in listening on 127.0.0.1:{server.Port}");
await Task.Delay(Timeout.Infinite);
