/*
 * Starts the SolnonexServer process once per test class with a JSON object tree. Against it, the
 * tests check the import through MainApp, single imports, login and token handling, and service
 * calls. The fixture writes the tree to a file and passes it on the command line with the accepted
 * login and password. The test constructor points the shared config at the server. Received reads
 * the server's state from its root path: a login counter and the statuses, log entries and
 * closings sent to it. That state builds up across the tests of the class, so tests compare with a
 * value read first or look for their own object ids.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using DBExchange;
using EVBEBEX.Integration;
using EVBEBEX.Integration.Solnonex;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVBEBEX.Tests
{
    public sealed class SolnonexServerFixture : IDisposable
    {
        public StubServer Server { get; }

        /// <summary>
        /// One object: extId is its number, with one area (id × 10) holding one zone (id × 100).
        /// Its persons are a JSON string inside the JSON, not a nested array.
        /// </summary>
        private static JObject Site(int id, int number, string name) => new JObject
        {
            ["id"] = id, ["extId"] = number, ["name"] = name, ["city"] = "Тула", ["addressShort"] = "ул. " + id,
            ["areas"] = new JArray(new JObject { ["id"] = id * 10, ["num"] = 1, ["name"] = "Раздел " + id,
                ["zones"] = new JArray(new JObject { ["id"] = id * 100, ["num"] = 2, ["name"] = "Зона " + id }) }),
            ["responsive"] = "{\"persons\":[{\"key\":\"3\",\"name\":\"Лицо " + id + "\",\"phone1\":\"555\"}]}"
        };

        public SolnonexServerFixture()
        {
            // The company group holds objects 1001–1060.
            var first = new JArray(Enumerable.Range(1, 60).Select(i => Site(i, 1000 + i, "Объект " + i)));
            // A number of 0 and an empty name are added so the import has to skip them.
            first.Add(Site(200, 0, "Без номера"));
            first.Add(Site(201, 1201, ""));
            // A nested company under a plain group holds 1061–1105. Together with the first
            // company that makes the 105 rows the import test expects.
            var second = new JArray(Enumerable.Range(61, 45).Select(i => Site(i, 1000 + i, "Объект " + i)));
            // Object 5 appears in both companies, yet it adds no row: 60 + 45 is still 105.
            second.Add(Site(5, 1005, "Объект 5"));
            var tree = new JArray(
                new JObject { ["groupType"] = 0, ["objs"] = new JArray(Site(300, 1300, "Вне компании")), ["objsGroups"] = new JArray(
                    new JObject { ["groupType"] = 1, ["objs"] = first },
                    new JObject { ["groupType"] = 0, ["objsGroups"] = new JArray(new JObject { ["groupType"] = 1, ["objs"] = second }) }) });
            var data = TestSupport.NewFile("tree.json");
            File.WriteAllText(data, tree.ToString());
            // Port 0 lets StubServer choose a free port.
            Server = new StubServer("SolnonexServer", 0, "--login admin --password pass --data " + data);
        }

        public void Dispose() => Server.Dispose();
    }

    public class SolnonexTests : IClassFixture<SolnonexServerFixture>
    {
        private readonly SolnonexServerFixture fixture;
        private readonly AppConfig config = TestSupport.Config();
        private readonly MainApp app = MainApp.getInstance();

        public SolnonexTests(SolnonexServerFixture fixture)
        {
            this.fixture = fixture;
            // The config is shared, so the wrong password and host that one test sets are restored
            // or overwritten here before each test.
            config.SolnoNexHost = fixture.Server.Url;
            config.SolnoNexLogin = "admin";
            config.SolnoNexPassword = "pass";
        }

        /// <summary>
        /// Reads the server's recorded state from its root path as JSON.
        /// </summary>
        private JObject Received() => JObject.Parse(fixture.Server.Get());

        private SolnonexClient Client(int panicInterval = 60) =>
            new SolnonexClient(new SolnonexConfig(fixture.Server.Url, "admin", "pass") { IntervalPanicTest = panicInterval });

        [Fact]
        public void ImportReadsCompanyObjectsOverSeveralBatchesWithTheirPartsZonesAndUsers()
        {
            var form = TestSupport.MainForm();

            app.ImporSolnoNex();

            // The larger timeout leaves room for the import to fetch the objects over several
            // requests. Object 1300 lies outside any company and 1201 has no name, so neither is
            // imported.
            Assert.True(TestSupport.WaitFor(() => form.listObjects.Items.Count == 105, 30000));
            Assert.Null(app.GetItem("1300"));
            Assert.Null(app.GetItem("1201"));
            var site = app.GetItem("1061");
            Assert.Equal("Раздел 61", Assert.Single(site.ListSection).Name);
            Assert.Equal("Зона 61", Assert.Single(site.ListZone).Name);
            Assert.Equal("Лицо 61", Assert.Single(site.ListUser).Name);
        }

        [Fact]
        public void ImportSingleTakesAnIntegerNumberOnly()
        {
            // The importer is configured by its fluent setters instead of through AppConfig.
            var importer = new EVBEBEX.DBExchange.Importers.SolnoNex().SetServer(fixture.Server.Url).SetLogin("admin").SetPassword("pass");

            var result = importer.ImportSingle("1007");

            Assert.True(result.Success);
            Assert.Equal("Объект 7", Assert.Single(result.Data.ListObject).Name);
            Assert.Equal("Зона 7", Assert.Single(result.Data.ListZone).Name);
            // "10x7" is not an integer, so the single import fails.
            Assert.False(importer.ImportSingle("10x7").Success);
        }

        [Fact]
        public void WrongPasswordOrNoServerEndsInTheNoConnectionMessage()
        {
            var messages = new ConcurrentQueue<string>();
            MainApp.EventsHandler handler = (t, m, type) => messages.Enqueue(m);
            app.EventsLogs += handler;
            // A wrong password and, below, an address with nothing listening lead to the same
            // message, which the assert counts twice.
            config.SolnoNexPassword = "wrong";
            app.ImporSolnoNex();
            config.SolnoNexPassword = "pass";
            config.SolnoNexHost = "http://127.0.0.2:1";
            app.ImporSolnoNex();

            Assert.True(TestSupport.WaitFor(() => messages.Count(m => m == "Нет подключения к серверу SolnoNex") == 2));
            app.EventsLogs -= handler;
        }

        [Fact]
        public void TokenIsReusedAndARejectedTokenLeadsToANewLogin()
        {
            var client = Client();
            // The login count is read first because earlier tests in the class have already logged
            // in.
            var logins = (int)Received()["logins"];

            // Two checks cost one login, so the token from the first one is reused.
            Assert.Equal(ConnectionTestResult.Success, client.TestConnection().Result);
            Assert.Equal(ConnectionTestResult.Success, client.TestConnection().Result);
            Assert.Equal(logins + 1, (int)Received()["logins"]);

            // A POST to /expire makes the server reject the current token. The next check reports
            // Auth, and the one after logs in again, giving two logins in all.
            using (var web = new System.Net.WebClient())
                web.UploadString(fixture.Server.Url + "/expire", "");
            Assert.Equal(ConnectionTestResult.Auth, client.TestConnection().Result);
            Assert.Equal(ConnectionTestResult.Success, client.TestConnection().Result);
            Assert.Equal(logins + 2, (int)Received()["logins"]);
        }

        [Fact]
        public void ServiceCallsSetTheStatusAndCloseTheAlarmsAfterTheInterval()
        {
            // IntervalPanicTest is set to 1 instead of 60, so the panic test below closes soon
            // enough for the wait.
            var client = Client(1);

            // Number 1009 is object id 9 (Site(i, 1000 + i)). The call sets status 2, and with a
            // service time it later sets status 1 and closes the alarms.
            Assert.True(client.ServiceObject("1009", timeService: TimeSpan.FromSeconds(1)).Result);
            Assert.True(client.PanicTest("1010").Result);
            client.ServiceMessage("1011", "проверка связи").Wait();
            // "1x" is not a number, so the call returns false.
            Assert.False(client.ServiceObject("1x").Result);
            // Without a service time, only status 2 is expected. Object 12 has no closing in the
            // list checked below.
            Assert.True(client.ServiceObject("1012").Result);
            // Two calls for 1013 count as one: the wait below expects one status-1 record for 13,
            // and one closing.
            Assert.True(client.ServiceObject("1013", timeService: TimeSpan.FromSeconds(1)).Result);
            Assert.True(client.ServiceObject("1013", timeService: TimeSpan.FromSeconds(1)).Result);

            var statuses = (JArray)Received()["statuses"];
            Assert.Contains(statuses, s => (int)s["objectId"] == 9 && (int)s["status"] == 2);
            Assert.Contains(statuses, s => (int)s["objectId"] == 10 && (int)s["status"] == 2);
            Assert.Contains((JArray)Received()["logs"], l => (int)l["objectId"] == 11 && (string)l["logComment"] == "проверка связи");
            Assert.Contains(statuses, s => (int)s["objectId"] == 12 && (int)s["status"] == 2);
            // Three status-1 records among ids 9–13: one each for 9, 10 and 13.
            Assert.True(TestSupport.WaitFor(() => ((JArray)Received()["statuses"]).Count(s => (int)s["status"] == 1 && (int)s["objectId"] >= 9 && (int)s["objectId"] <= 13) == 3, 10000));
            Assert.Equal(new[] { 9, 10, 13 }, ((JArray)Received()["closings"]).Select(c => (int)c["objectId"]).OrderBy(i => i));
        }
    }
}
