// Stand-in for the suggestions cloud, which cannot be had here: a SignalR hub at /hub that accepts
// a connection only with its bearer token, sends each connected program the two requests that
// SuggestionsClient registers (DepsWork for names, NumbersWork for addresses) with a request id
// and the query it is given, and prints every DepsLoadResult answer it receives.
// Start: dotnet SuggestionsHub.dll --urls http://127.0.0.1:PORT --token TOKEN --nameQuery TEXT --addsQuery TEXT
// and set the program's SuggestionsHost setting to http://127.0.0.1:PORT/hub.
using System.Text.Json;
using Microsoft.AspNetCore.SignalR;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSignalR();
var app = builder.Build();
var token = app.Configuration["token"] ?? "";

app.Use(async (context, next) =>
{
    if (context.Request.Headers.Authorization != "Bearer " + token && context.Request.Query["access_token"] != token)
    {
        Console.WriteLine("refused: " + context.Request.Path);
        context.Response.StatusCode = 401;
    }
    else
        await next();
});
app.MapHub<SuggestionsHub>("/hub");
app.Run();

class SuggestionsHub(IConfiguration configuration) : Hub
{
    public override async Task OnConnectedAsync()
    {
        Console.WriteLine("connected: " + Context.ConnectionId);
        await Clients.Caller.SendAsync("DepsWork", Guid.NewGuid(), configuration["nameQuery"] ?? "");
        await Clients.Caller.SendAsync("NumbersWork", Guid.NewGuid(), configuration["addsQuery"] ?? "");
    }

    public void DepsLoadResult(Guid id, string query, JsonElement items)
    {
        Console.WriteLine($"DepsLoadResult {id} {query} {items.GetRawText()}");
    }
}
