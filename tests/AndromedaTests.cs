/*
 * Runs the Andromeda import paths against the AndromedaServer stub. One class fixture starts the
 * stub for every test in the class, with a five-site data file and a page size of 2, so a full
 * read takes three pages. xUnit builds a new test class instance for each test, and its
 * constructor points the config at the stub's host, port and key. The tests that break the key or
 * host depend on that reset before the next test. Between them, the tests check which records the
 * import and the parsers drop, what a failed connection reports, and how the settings form stores
 * a port that does not parse.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DBExchange;
using EVBEBEX.AndromedaNetSdk.Models;
using Xunit;

namespace EVBEBEX.Tests
{
    public sealed class AndromedaServerFixture : System.IDisposable
    {
        public const string Key = "andromeda-key";

        public StubServer Server { get; }

        public AndromedaServerFixture()
        {
            // The file deliberately holds records the import should drop: s3 has no AccountNumber
            // and s4 has a blank name. s1 has a part without PartNumber, a zone without ZoneDesc,
            // and a customer with a number but no name. The assertions below count on exactly
            // these gaps.
            var data = TestSupport.NewFile("sites.json");
            File.WriteAllText(data, @"[
  { ""Id"": ""s1"", ""AccountNumber"": 11, ""Name"": ""Школа"", ""Address"": ""ул. 1"", ""TypeName"": ""Учреждение"",
    ""Parts"": [ { ""PartNumber"": 1, ""PartDesc"": ""Холл"" }, { ""PartDesc"": ""Без номера"" } ],
    ""Zones"": [ { ""ZoneNumber"": 3, ""ZoneDesc"": ""Окно"" }, { ""ZoneNumber"": 4 } ],
    ""Customers"": [ { ""UserNumber"": 2, ""ObjCustName"": ""Иванов"", ""ObjCustPhone1"": ""111"" }, { ""ObjCustName"": ""Петров"" }, { ""UserNumber"": 5 } ] },
  { ""Id"": ""s2"", ""AccountNumber"": 12, ""Name"": ""Склад"" },
  { ""Id"": ""s3"", ""Name"": ""Без номера"" },
  { ""Id"": ""s4"", ""AccountNumber"": 14, ""Name"": "" "" },
  { ""Id"": ""s5"", ""AccountNumber"": 15, ""Name"": ""Гараж"", ""Zones"": [ { ""ZoneNumber"": 1, ""ZoneDesc"": ""Ворота"" } ] }
]");
            // The tests take the port to use from Server.Port, not from this argument. With
            // pageSize 2, the five sites arrive over three pages.
            Server = new StubServer("AndromedaServer", 0, "--apiKey " + Key + " --pageSize 2 --data " + data);
        }

        public void Dispose() => Server.Dispose();
    }

    public class AndromedaTests : IClassFixture<AndromedaServerFixture>
    {
        private readonly AndromedaServerFixture fixture;
        private readonly AppConfig config = TestSupport.Config();
        private readonly MainApp app = MainApp.getInstance();

        public AndromedaTests(AndromedaServerFixture fixture)
        {
            this.fixture = fixture;
            config.AndromedaHost = "127.0.0.1";
            config.AndromedaPort = fixture.Server.Port;
            config.AndromedaApiKey = AndromedaServerFixture.Key;
        }

        [Fact]
        public void ImportReadsEveryPageAndDropsObjectsWithoutNameOrNumber()
        {
            var form = TestSupport.MainForm();

            app.ImporAndromeda();

            // The count is waited for, not checked once. Three is the five sites minus s3 (no
            // number) and s4 (blank name), and the next line expects them in file order: 11, 12,
            // 15.
            Assert.True(TestSupport.WaitFor(() => form.listObjects.Items.Count == 3));
            Assert.Equal(new[] { "11", "12", "15" }, app.ListItems.Select(i => i.MainObject.Number));
            var school = app.GetItem("11");
            // The part without a number and the zone without a description are gone. Of the three
            // customers, the one with UserNumber 2 keeps key "2", the nameless one with UserNumber
            // 5 is dropped, and the one without a number gets key "0".
            Assert.Equal("Холл", Assert.Single(school.ListSection).Name);
            Assert.Equal("Окно", Assert.Single(school.ListZone).Name);
            Assert.Equal(new[] { "2", "0" }, school.ListUser.Select(u => u.KeyNumber));
            Assert.Equal("Ворота", Assert.Single(app.GetItem("15").ListZone).Name);
        }

        [Fact]
        public void ImportSingleReadsOneObjectByNumber()
        {
            var importer = new EVBEBEX.DBExchange.Importers.Andromeda().SetServer("127.0.0.1").SetPort(fixture.Server.Port).SetPassword(AndromedaServerFixture.Key);

            // Only the site with AccountNumber 11 is read, and it keeps the same two customers as
            // in the full import. A number absent from the file gives Success false instead of an
            // empty result.
            var result = importer.ImportSingle("11");

            Assert.True(result.Success);
            Assert.Equal("Школа", Assert.Single(result.Data.ListObject).Name);
            Assert.Equal(2, result.Data.ListUser.Count);
            Assert.False(importer.ImportSingle("99").Success);
        }

        [Fact]
        public void WrongKeyOrNoServerEndsInTheNoConnectionMessage()
        {
            // Two different failures must end in the same message: a wrong key against the running
            // stub, and a host where no server listens. Waiting for exactly two matches keeps one
            // failure alone from passing.
            var messages = new ConcurrentQueue<string>();
            MainApp.EventsHandler handler = (t, m, type) => messages.Enqueue(m);
            app.EventsLogs += handler;
            config.AndromedaApiKey = "wrong";
            app.ImporAndromeda();
            // The key is put back first, so that only the host is wrong in the second call.
            config.AndromedaApiKey = AndromedaServerFixture.Key;
            config.AndromedaHost = "127.0.0.2";
            app.ImporAndromeda();

            Assert.True(TestSupport.WaitFor(() => messages.Count(m => m == "Нет подключения к серверу Andromeda") == 2));
            app.EventsLogs -= handler;
        }

        [Fact]
        public void ParsersRejectRecordsWithoutTheirRequiredFields()
        {
            // Each call feeds one record straight to a parser. A site without AccountNumber, a
            // part with a blank PartDesc and a zone without ZoneNumber each give null, while a
            // complete site carries TypeName into Type.
            Assert.Null(EVBEBEX.DBExchange.Utils.Andromeda.ParseObject(new SecurityObject { Name = "Без номера" }));
            Assert.Equal("Учреждение", EVBEBEX.DBExchange.Utils.Andromeda.ParseObject(new SecurityObject { AccountNumber = 7, Name = "Школа", TypeName = "Учреждение" }).Type);
            Assert.Null(EVBEBEX.DBExchange.Utils.Andromeda.ParseSection(7, new PartObject { PartNumber = 1, PartDesc = " " }));
            Assert.Null(EVBEBEX.DBExchange.Utils.Andromeda.ParseZone(7, new ZoneObject { ZoneDesc = "Окно" }));
            // A customer without UserNumber still parses, with key "0". ObjCustPhone2 lands in
            // PhoneWork, and the first argument, as text, becomes ObjectNumber.
            var user = EVBEBEX.DBExchange.Utils.Andromeda.ParseUser(7, new CustomerObject { ObjCustName = "Иванов", ObjCustPhone2 = "222" });
            Assert.Equal("0", user.KeyNumber);
            Assert.Equal("222", user.PhoneWork);
            Assert.Equal("7", user.ObjectNumber);
            // An empty list gives null, not an empty collection.
            Assert.Null(EVBEBEX.DBExchange.Utils.Andromeda.ParseObjects(new System.Collections.Generic.List<SecurityObject>()));
        }

        [Fact]
        public void PortThatIsNotAWholeNumberIsSavedAs9002()
        {
            // The form is shown first so that its port box is filled from the config, which the
            // next assertion checks against the stub's port.
            var form = new FormConfigAndromeda();
            form.Show();
            TestSupport.WaitFor(() => form.Visible);
            Assert.Equal(fixture.Server.Port.ToString(), form.txtHttpApiPort.Text);
            form.txtHttpApiPort.Text = " 80a";

            // viewModel and ApplySettings are both non-public, so they are reached by reflection.
            // Because " 80a" has spaces and a letter, the saved port falls back to 9002 while the
            // host is kept.
            var model = typeof(FormConfigAndromeda).GetField("viewModel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
            model.GetType().GetMethod("ApplySettings", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(model, null);

            Assert.Equal(9002, config.AndromedaPort);
            Assert.Equal("127.0.0.1", config.AndromedaHost);
            form.Close();
        }
    }
}
