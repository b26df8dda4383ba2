// Stand-in for the SolnoNex service, which cannot be had here. It serves the routes SolnonexClient
// calls, from an object tree given in a file, and records what it is asked to change:
//   POST /api/auth/login             isAdmin, disabled and the basic token of the configured admin
//   POST /api/GetObjectList          the object tree as given
//   POST /api/GetObjects             objects of the tree by id; /api/GetVaultsByG4Vid by number
//   POST /api/ObjectSetStatus, /api/AlarmCloseOnObj   recorded
//   POST any other path              the client's ping (answers success 1) or log save (recorded, OK)
//   POST /expire                     drops the issued token, so the next call gets 401
//   GET /                            the logins, status changes, closings and log entries received
// Every POST but the login and /expire needs "Authorization: Basic <token>", else 401.
// Start: dotnet SolnonexServer.dll --urls http://127.0.0.1:PORT --login ADMIN --password PASS --data tree.json
// tree.json: [ { "groupType": 1, "objsGroups": [ ... ], "objs": [ { "id": 1, "extId": 12, "name": "...",
//   "city": "...", "region": "...", "addressShort": "...", "ownersPhone1": "...",
//   "areas": [ { "id": 10, "num": 1, "name": "...", "zones": [ { "id": 100, "num": 1, "name": "..." } ] } ],
//   "responsive": "{\"persons\":[{\"key\":\"1\",\"name\":\"...\",\"phone1\":\"...\"}]}" } ] } ]
using System.Text;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var login = app.Configuration["login"] ?? "";
var password = app.Configuration["password"] ?? "";
var tree = JsonNode.Parse(File.ReadAllText(app.Configuration["data"])).AsArray();
var received = new JsonObject { ["logins"] = 0, ["statuses"] = new JsonArray(), ["closings"] = new JsonArray(), ["logs"] = new JsonArray() };
var issued = 0;
string Token() => Convert.ToBase64String(Encoding.UTF8.GetBytes($"{login}:{password}:{issued}"));

IEnumerable<JsonObject> Objects(JsonNode group) =>
    (group["objs"]?.AsArray().OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
        .Concat(group["objsGroups"]?.AsArray().SelectMany(Objects) ?? Enumerable.Empty<JsonObject>());
List<JsonObject> Find(JsonNode body, string key, string field) =>
    body[key].AsArray().Select(v => v.ToString()).SelectMany(v => tree.SelectMany(Objects).Where(o => o[field]?.ToString() == v).Take(1)).ToList();
async Task<JsonNode> Body(HttpRequest request) => JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync());
void Record(string list, JsonNode body)
{
    lock (received)
        received[list].AsArray().Add(body);
}

app.Use(async (context, next) =>
{
    var path = context.Request.Path.Value?.TrimEnd('/') ?? "";
    if (HttpMethods.IsPost(context.Request.Method) && path != "/api/auth/login" && path != "/expire" && context.Request.Headers.Authorization != "Basic " + Token())
        context.Response.StatusCode = 401;
    else
        await next();
});

app.MapGet("/", () => { lock (received) return Results.Text(received.ToJsonString(), "application/json"); });
app.MapPost("/expire", () => { issued++; return Results.Ok(); });
app.MapPost("/api/auth/login", async (HttpRequest request) =>
{
    var body = await Body(request);
    if ((string)body["login"] != login || (string)body["password"] != password)
        return Results.Unauthorized();
    lock (received)
        received["logins"] = (int)received["logins"] + 1;
    return Results.Json(new { isAdmin = 1, disabled = 0, basic = Token() });
});
app.MapPost("/api/GetObjectList", () => Results.Text(tree.ToJsonString(), "application/json"));
app.MapPost("/api/GetObjects", async (HttpRequest request) => Results.Json(Find(await Body(request), "objectId", "id")));
app.MapPost("/api/GetVaultsByG4Vid", async (HttpRequest request) => Results.Json(Find(await Body(request), "extId", "extId")));
app.MapPost("/api/ObjectSetStatus", async (HttpRequest request) => { Record("statuses", await Body(request)); return Results.Ok(); });
app.MapPost("/api/AlarmCloseOnObj", async (HttpRequest request) => { Record("closings", await Body(request)); return Results.Ok(); });
app.MapPost("/{**path}", async (HttpRequest request) =>
{
    var body = await Body(request);
    if (body?["logComment"] is null)
        return Results.Json(new { success = 1 });
    Record("logs", body);
    return Results.Text("OK");
});

app.Run();
