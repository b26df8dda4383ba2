// Stand-in for the Andromeda server, which cannot be had here. It serves the REST routes that
// AndromedaClient calls, from the sites given in a file, to requests carrying the API key in the
// apiKey header (others get 401):
//   GET /api/sites?start=N            a page of sites from position N (the first is 1)
//   GET /api/sites/number/{number}    one site by account number
//   GET /api/sites/{id}/parts, /zones, /customers
// Start: dotnet AndromedaServer.dll --urls http://127.0.0.1:PORT --apiKey KEY --data sites.json [--pageSize 100]
// sites.json: [ { "Id": "a1", "AccountNumber": 12, "Name": "...", "Address": "...", "TypeName": "...",
//   "Parts": [ { "PartNumber": 1, "PartDesc": "..." } ], "Zones": [ { "ZoneNumber": 1, "ZoneDesc": "..." } ],
//   "Customers": [ { "UserNumber": 1, "ObjCustName": "...", "ObjCustTitle": "...", "ObjCustAddress": "...",
//   "ObjCustPhone1": "...", "ObjCustPhone2": "..." } ] } ]
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var apiKey = app.Configuration["apiKey"] ?? "";
var pageSize = int.Parse(app.Configuration["pageSize"] ?? "100");
var sites = JsonNode.Parse(File.ReadAllText(app.Configuration["data"])).AsArray().Select(s => s.AsObject()).ToList();

app.Use(async (context, next) =>
{
    if (context.Request.Headers["apiKey"] != apiKey)
        context.Response.StatusCode = 401;
    else
        await next();
});

app.MapGet("/api/sites", (int? start) =>
    Results.Json(sites.Skip(Math.Max((start ?? 1) - 1, 0)).Take(pageSize)));

app.MapGet("/api/sites/number/{number}", (string number) =>
    sites.FirstOrDefault(s => s["AccountNumber"]?.ToString() == number) is JsonObject site ? Results.Json(site) : Results.NotFound());

app.MapGet("/api/sites/{id}/{list}", (string id, string list) =>
{
    var site = sites.FirstOrDefault(s => (string)s["Id"] == id);
    var name = char.ToUpperInvariant(list[0]) + list.Substring(1);
    return site is null ? Results.NotFound() : Results.Json(site[name] ?? new JsonArray());
});

app.Run();
