// Stand-in for the drum app's backend (the hosts InterfaceUrl names): an ASP.NET Core minimal API.
var app = WebApplication.Create(args);
app.Run();
