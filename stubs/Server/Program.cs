// Stand-in for the drum app's backend (the hosts InterfaceUrl names): an ASP.NET Core minimal API.
DrumLearn.Server.DrumServer.Build(args).Run();
