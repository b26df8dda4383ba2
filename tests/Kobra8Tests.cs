/*
 * These tests exercise export to and import from Kobra8Server, a stub that one class fixture
 * starts for every test in the class. It is given a password and a JSON file of tables, and keeps
 * the rows and commands it is sent; Table reads them back through Server.Get(). Before each test,
 * the constructor points both the import and the export settings at the stub and turns every
 * prefix option off, so each test switches on only what it checks. Export tests send a one-object
 * sample from Sample and look up the resulting rows, and import tests read the file's rows into
 * the app. The remaining tests call Kobra8Sdk directly or check the numbering of AddPrefix and
 * ChancgePrefix.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using DBExchange;
using EVBEBEX.DBExchange;
using EVBEBEX.DBExchange.Data;
using EVBEBEX.Kobra8NetSdk;
using EVBEBEX.Kobra8NetSdk.DataElements;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVBEBEX.Tests
{
    public sealed class Kobra8ServerFixture : IDisposable
    {
        public const string Pud = "secret";

        public StubServer Server { get; }

        public Kobra8ServerFixture()
        {
            // Object n_abs 1 (number 7) has one user linked through otvls and two shuser rows. The
            // import and GetZones keep only the code 999 row, which is the same code the export
            // writes. Number 8 has sost 32 where number 7 has 0, which is what GetObjectStatus
            // tells apart.
            var data = TestSupport.NewFile("kobra8.json");
            File.WriteAllText(data, @"{
  ""object"": [ { ""n_abs"": ""1"", ""number"": ""7"", ""name"": ""Склад"", ""objtnum"": ""1"", ""addrcity"": ""Тверь"", ""addrnp"": ""69"", ""address"": ""ул. 1"", ""sost"": ""0"" },
                { ""n_abs"": ""2"", ""number"": ""8"", ""name"": ""Гараж"", ""sost"": ""32"" } ],
  ""otvl"": [ { ""n_abs"": ""3"", ""fio"": ""Сидоров"", ""dolznost"": ""Охранник"", ""phones"": ""111"" } ],
  ""otvls"": [ { ""n_abs"": ""4"", ""n_obj"": ""1"", ""n_otvl"": ""3"", ""numc"": ""5"", ""lk"": ""Г"" } ],
  ""shuser"": [ { ""n_abs"": ""5"", ""objabs"": ""1"", ""zone"": ""2"", ""desc"": ""Окно"", ""code"": ""999"" },
                { ""n_abs"": ""6"", ""objabs"": ""1"", ""zone"": ""3"", ""desc"": ""Ключ"", ""code"": ""998"" } ],
  ""sl_sm"": [ { ""n_abs"": ""9"", ""name"": ""Оператор"", ""who"": ""1"" } ]
}");
            // A fixed port is given because the settings and Kobra8Sdk below are handed only a
            // host and a password, never a port.
            Server = new StubServer("Kobra8Server", 8201, "--password " + Pud + " --data " + data);
        }

        public void Dispose() => Server.Dispose();
    }

    public class Kobra8Tests : IClassFixture<Kobra8ServerFixture>
    {
        private readonly Kobra8ServerFixture fixture;
        private readonly AppConfig config = TestSupport.Config();
        private readonly MainApp app = MainApp.getInstance();

        public Kobra8Tests(Kobra8ServerFixture fixture)
        {
            this.fixture = fixture;
            config.Kobra8Server = config.Kobra8ExpServer = "127.0.0.1";
            config.Kobra8Pud = config.Kobra8ExpPud = Kobra8ServerFixture.Pud;
            // The prefix tests switch these options on, so resetting them here keeps them from
            // leaking into later tests. KobraObjectSystem 24 is what the export writes as typeo.
            config.Kobra8AddPrefix = config.Kobra8SectionAsPrefix = config.Kobra8ChangePrefix = config.Kobra8AddSectionAsObject = false;
            config.KobraObjectSystem = 24;
        }

        /// <summary>
        /// This parses the stub's whole state on each call. Every lookup therefore also sees rows
        /// sent by earlier tests in the class.
        /// </summary>
        private JArray Table(string name) => (JArray)JObject.Parse(fixture.Server.Get())["tables"][name];

        /// <summary>
        /// Builds one object whose Id and Number both come from number, with one section, zone and
        /// user tied to it by ObjectID. Each export test passes its own number, and the user name
        /// carries it too, so Single lookups in the shared tables cannot hit an earlier test's
        /// rows.
        /// </summary>
        private static DataExCollection Sample(int number)
        {
            var data = new DataExCollection();
            data.ListObject.Add(new ExObject { Id = number, Number = number.ToString(), Name = "Аптека", City = "Москва" });
            data.ListSection.Add(new ExSection { ObjectID = number, Number = 2, Name = "Склад" });
            data.ListZone.Add(new ExZone { ObjectID = number, Number = "4", Name = "Дверь" });
            data.ListUser.Add(new ExUser { ObjectID = number, Name = "Иванов " + number, KeyNumber = "6", PhoneMobile = "222" });
            return data;
        }

        [Fact]
        public void ExportSendsObjectsUsersLinksAndZonesAndWritesTheDebugLog()
        {
            // Log files are counted before the export, so the check below needs exactly one new
            // debug log whatever earlier runs left behind.
            var logs = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*debug-*.log").Length;
            app.ListItems = Sample(31).BuildDataList();

            app.ExportKobra8();

            // With every prefix option off, 31 goes out padded to six digits: 000031.
            var obj = Table("object").Single(o => (string)o["number"] == "000031");
            Assert.Equal("24", (string)obj["typeo"]);
            var user = Table("otvl").Single(u => (string)u["fio"] == "Иванов 31");
            // The link row is found through the user's n_abs and must point at the object's n_abs,
            // with the user's KeyNumber 6 as numc.
            var link = Table("otvls").Single(l => (string)l["n_otvl"] == (string)user["n_abs"]);
            Assert.Equal((string)obj["n_abs"], (string)link["n_obj"]);
            Assert.Equal("6", (string)link["numc"]);
            Assert.Contains(Table("shuser"), z => (string)z["objabs"] == (string)obj["n_abs"] && (string)z["desc"] == "Дверь" && (string)z["code"] == "999");
            Assert.Equal(logs + 1, Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "debug-*.log").Length);
        }

        [Fact]
        public void ExportWithSectionsAsObjectsAddsAnObjectPerSection()
        {
            // The settings form is opened only to check that its checkbox reflects
            // Kobra8AddSectionAsObject.
            config.Kobra8AddPrefix = config.Kobra8AddSectionAsObject = true;
            config.Kobra8Prefix = "12";
            var form = new FormConfigKobra8();
            form.Show();
            Assert.True(form.chkAddSections.Checked);
            form.Close();
            app.ListItems = Sample(32).BuildDataList();

            app.ExportKobra8();

            // The object goes out as 120000032, and its section 2 as a separate object 122032. The
            // section number is prefix 12, then the section number 2, then the object number
            // padded to three digits, just as AddPrefix("12", "5") gives 955012 below.
            Assert.Contains(Table("object"), o => (string)o["number"] == "120000032" && (string)o["name"] == "Аптека");
            Assert.Contains(Table("object"), o => (string)o["number"] == "122032" && (string)o["name"] == "Склад");
        }

        [Fact]
        public void ExportWithSectionAsPrefixSendsEachSectionAsItsOwnObject()
        {
            // The section number, padded to two digits, leads the number, so section 2 of object
            // 33 becomes 02 followed by 0033. That row is named from the object and section names,
            // while the object itself stays 000033.
            config.Kobra8SectionAsPrefix = true;
            app.ListItems = Sample(33).BuildDataList();

            app.ExportKobra8();

            Assert.Contains(Table("object"), o => (string)o["number"] == "000033" && (string)o["name"] == "Аптека");
            Assert.Contains(Table("object"), o => (string)o["number"] == "020033" && (string)o["name"] == "Аптека Склад");
        }

        [Fact]
        public void ImportReadsObjectsZoneRowsAndUsersJoinedToTheirLinks()
        {
            var messages = new ConcurrentQueue<string>();
            MainApp.EventsHandler handler = (t, m, type) => messages.Enqueue(m);
            app.EventsLogs += handler;

            // Object 7's user comes through its otvls link, and of its two shuser rows only the
            // code 999 row becomes a zone.
            app.ImportKobra8();

            var site = app.GetItem("7");
            Assert.Equal("Склад", site.MainObject.Name);
            Assert.Equal("Окно", Assert.Single(site.ListZone).Name);
            var user = Assert.Single(site.ListUser);
            Assert.Equal("Сидоров", user.Name);
            Assert.True(user.Push);
            Assert.True(TestSupport.WaitFor(() => messages.Contains("Выполнен импорт данных с помощью Кобра8")));
            app.EventsLogs -= handler;

            // ImportSingle gets the host and password through setters and must find the same
            // linked user for number 7.
            var single = new EVBEBEX.DBExchange.Importers.Kobra8().SetServer("127.0.0.1").SetPassword(Kobra8ServerFixture.Pud).ImportSingle("7");
            Assert.True(single.Success);
            Assert.Equal("Сидоров", Assert.Single(single.Data.ListUser).Name);
        }

        [Fact]
        public void WrongPasswordEndsInTheNoConnectionMessage()
        {
            var messages = new ConcurrentQueue<string>();
            MainApp.EventsHandler handler = (t, m, type) => messages.Enqueue(m);
            app.EventsLogs += handler;
            // Only the import password is broken. The constructor restores it before the next
            // test.
            config.Kobra8Pud = "wrong";

            app.ImportKobra8();

            Assert.True(TestSupport.WaitFor(() => messages.Contains("Нет подключения к серверу Кобра8")));
            app.EventsLogs -= handler;
        }

        [Fact]
        public void SdkServiceCallsAndSingleObjectReadsWorkAgainstTheServer()
        {
            var sdk = new Kobra8Sdk("127.0.0.1", Kobra8ServerFixture.Pud);

            // The 90 minutes reach the stub as time 01:30:00 in its commands list.
            Assert.True(sdk.SetObjToService("7", TimeSpan.FromMinutes(90), "Оператор", "ремонт"));
            Assert.True(sdk.SetWriteMessage("7", "Оператор", "проверка"));
            var commands = (JArray)JObject.Parse(fixture.Server.Get())["commands"];
            Assert.Contains(commands, c => (string)c["command"] == "d_setobsl" && (string)c["time"] == "01:30:00");
            Assert.Contains(commands, c => (string)c["command"] == "s_writesystem" && (string)c["desc"] == "проверка");
            Assert.Equal("Оператор", sdk.GetServiceUsers().Single().name);
            // Number 7 is in service and number 8 is not, since their sost values differ. A wrong
            // password also gives false rather than throwing.
            Assert.True(sdk.GetObjectStatus("7"));
            Assert.False(sdk.GetObjectStatus("8"));
            Assert.False(new Kobra8Sdk("127.0.0.1", "wrong").GetObjectStatus("7"));
            Assert.Equal("Склад", sdk.GetObject("7").name);
            // GetUserReferens and GetZones take the object's n_abs, 1, not its number 7.
            Assert.Equal("5", sdk.GetUserReferens("1").Single().numc);
            Assert.Equal("Окно", sdk.GetZones("1").Single().desc);
            // A positive return means the integration was added, and the new row must then show up
            // in GetGsmIntegration.
            Assert.True(sdk.AddGsmIntegration(GsmIntegration.Add("+79001234567", "7")) > 0);
            Assert.Contains(sdk.GetGsmIntegration(), g => g.numtel == "+79001234567" && g.number == "7");
        }

        [Fact]
        public void SdkReportsNoServerAndEmptyRepliesThroughErrorHttp()
        {
            var errors = new ConcurrentQueue<string>();
            var absent = new Kobra8Sdk("127.0.0.2", Kobra8ServerFixture.Pud);
            var refused = new Kobra8Sdk("127.0.0.1", "wrong");
            absent.ErrorHttp += (s, e) => errors.Enqueue(e);
            refused.ErrorHttp += (s, e) => errors.Enqueue(e);

            // The three failing calls raise ErrorHttp three times in all, and two of those carry
            // the message checked below. AddObject reports failure as -1 and GetObjects as null.
            Assert.False(absent.TestConnection());
            Assert.Equal(-1, refused.AddObject(new EVBEBEX.Kobra8NetSdk.DataElements.Object()));
            Assert.Null(refused.GetObjects());

            Assert.Equal(3, errors.Count);
            Assert.Equal(2, errors.Count(e => e == "Сервер Кобра 8 вернул пустой результат или нет подключения"));
        }

        [Fact]
        public void AddPrefixAndChangePrefixFollowTheExportOptions()
        {
            // With all options off, AddPrefix pads to six digits and ignores the section, and
            // ChancgePrefix returns the number unchanged.
            Assert.Equal("000123", app.AddPrefix("123", "0000"));
            Assert.Equal("1234567", new string(app.ChancgePrefix("1234567").ToArray()));

            // Section 3 padded to two digits, followed by 12 padded to four, gives 030012. A
            // three-digit section gives plain 000123 instead. ChangePrefix with PrefixIntAdd 10
            // leaves 030012 as it is.
            config.Kobra8SectionAsPrefix = true;
            Assert.Equal("030012", app.AddPrefix("12", "3"));
            Assert.Equal("000123", app.AddPrefix("123", "123"));
            config.Kobra8ChangePrefix = true;
            config.Kobra8PrefixIntAdd = 10;
            Assert.Equal("030012", app.ChancgePrefix("030012"));

            config.Kobra8SectionAsPrefix = false;
            // With prefix 95, a six-digit number has its first two digits replaced (123456 becomes
            // 953456), and a short number is padded to four digits behind it (12 becomes 950012).
            // ChangePrefix and PrefixIntAdd 10 are still on here: 950012 gives 50012, 900012 gives
            // 00012, and AB0012 is left unchanged.
            config.Kobra8AddPrefix = true;
            config.Kobra8Prefix = "95";
            Assert.Equal("953456", app.AddPrefix("123456"));
            Assert.Equal("950012", app.AddPrefix("12"));
            Assert.Equal("50012", app.ChancgePrefix("950012"));
            Assert.Equal("00012", app.ChancgePrefix("900012"));
            Assert.Equal("AB0012", app.ChancgePrefix("AB0012"));
            // With AddSectionAsObject also on, the section sits between the prefix and the number
            // padded to three digits: 95, then 5, then 012.
            config.Kobra8AddSectionAsObject = true;
            Assert.Equal("955012", app.AddPrefix("12", "5"));
        }
    }
}
