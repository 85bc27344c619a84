// Stand-in server entry point: starts the game/ad/image server stand-in (ServerApp) on 127.0.0.1:8085 unless --urls says otherwise.
var app = Server.ServerApp.Build(args);
app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("stand-in server listening on " + string.Join(", ", app.Urls)));
app.Run();
