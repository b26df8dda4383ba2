// Stand-in for the Kobra 8 central server, which cannot be had here. It takes the JSON packets that
// Kobra8Sdk posts to http://HOST:8201/ and keeps the tables in memory: addtable stores the sent
// fields as a row with a new n_abs and answers it, gettable answers the requested fields (empty where a
// row lacks one) of the rows matching every filter pair, d_setobsl and s_writesystem are recorded and answered ok. A
// packet whose pud is not the MD5 of the configured password gets an empty answer.
// Start: dotnet Kobra8Server.dll --urls http://127.0.0.1:8201 --password PUD [--data rows.json]
// rows.json holds rows to start with: { "object": [ { "n_abs": "1", "number": "12", ... } ], ... }
// GET / shows every table and every recorded command.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(app.Configuration["password"] ?? "")));
var tables = new Dictionary<string, List<Dictionary<string, string>>>();
foreach (var name in new[] { "object", "otvl", "otvls", "shuser", "gsm", "sl_sm" })
    tables[name] = new List<Dictionary<string, string>>();
var commands = new List<JsonNode>();
var nextAbs = 1;

if (app.Configuration["data"] is string dataFile)
{
    var rows = JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, string>>>>(File.ReadAllText(dataFile));
    foreach (var (name, list) in rows)
        tables[name] = list;
    nextAbs = 1 + tables.Values.SelectMany(t => t).Select(r => int.TryParse(r.GetValueOrDefault("n_abs"), out var n) ? n : 0).DefaultIfEmpty(0).Max();
}

// Field lists and filters come as lists of one-pair maps.
static IEnumerable<KeyValuePair<string, string>> Pairs(JsonNode node) =>
    node is JsonArray array
        ? array.OfType<JsonObject>().SelectMany(o => o).Select(p => KeyValuePair.Create(p.Key, p.Value?.ToString() ?? ""))
        : Enumerable.Empty<KeyValuePair<string, string>>();

app.MapGet("/", () => { lock (tables) return Results.Json(new { tables, commands }); });

app.MapPost("/", async (HttpRequest request) =>
{
    var packet = JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync());
    var command = (string)packet?["command"];
    if (!string.Equals((string)packet?["pud"], hash, StringComparison.OrdinalIgnoreCase))
        return Results.Text("");
    Console.WriteLine(packet.ToJsonString());

    lock (tables)
    {
        if (command is "d_setobsl" or "s_writesystem")
        {
            commands.Add(packet);
            return Results.Json(new { command, result = "ok" });
        }

        var query = packet["query"];
        var name = (string)query?["name"] ?? "";
        if (!tables.TryGetValue(name, out var table))
            tables[name] = table = new List<Dictionary<string, string>>();

        if ((string)query["command"] == "addtable")
        {
            var row = Pairs(query["fields"]).GroupBy(p => p.Key).ToDictionary(g => g.Key, g => g.Last().Value);
            row["n_abs"] = (nextAbs++).ToString();
            table.Add(row);
            return Results.Json(new { command, name, n_abs = int.Parse(row["n_abs"]) });
        }

        var fields = Pairs(query["fields"]).Select(p => p.Key).ToList();
        var filter = Pairs(query["filter"]).ToList();
        var data = table
            .Where(row => filter.All(f => row.GetValueOrDefault(f.Key) == f.Value))
            .Select(row => fields.Count == 0 ? row : fields.Distinct().ToDictionary(f => f, f => row.GetValueOrDefault(f, "")))
            .ToList();
        return Results.Json(new { command, name, data });
    }
});

app.Run();
