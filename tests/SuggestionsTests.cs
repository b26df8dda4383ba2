/*
 * Runs the SuggestionsHub server with a fixed token and two queries, and checks MainApp's
 * suggestions client. The tests cover connecting with a token saved from the settings window,
 * being refused with a wrong token, and the local name and address lookups. Generate replaces
 * app.ListItems with 20 objects numbered 10 to 29, with an empty address on object 12. The hub's
 * console lines are collected in Output, where the tests look for its results.
 */
using System;
using System.IO;
using System.Linq;
using DBExchange;
using EVBEBEX.DBExchange;
using EVBEBEX.DBExchange.Data;
using Xunit;

namespace EVBEBEX.Tests
{
    public sealed class SuggestionsHubFixture : IDisposable
    {
        public const string Token = "cloud-token";

        /// <summary>
        /// Besides the token, the command line gives the two queries whose answers the test reads
        /// from the hub's output.
        /// </summary>
        public StubServer Hub { get; } = new StubServer("SuggestionsHub", 0, "--token " + Token + " --nameQuery объект_1 --addsQuery улица_13");

        public void Dispose() => Hub.Dispose();
    }

    public class SuggestionsTests : IClassFixture<SuggestionsHubFixture>
    {
        private readonly SuggestionsHubFixture fixture;
        private readonly AppConfig config = TestSupport.Config();
        private readonly MainApp app = MainApp.getInstance();

        public SuggestionsTests(SuggestionsHubFixture fixture)
        {
            this.fixture = fixture;
            // The hub is reached under /hub on the server's URL.
            config.SuggestionsHost = fixture.Hub.Url + "/hub";
        }

        private static void Generate(MainApp app)
        {
            var data = new DataExCollection();
            // Names run Объект_10 to Объект_29. Object 12 gets an empty address, so address
            // lookups can't find it.
            for (var i = 10; i < 30; i++)
                data.ListObject.Add(new ExObject { Id = i, Number = i.ToString(), Name = "Объект_" + i, City = "Город", Adds = i == 12 ? "" : "улица_" + i });
            app.ListItems = data.BuildDataList();
        }

        [Fact]
        public void TokenSavedInSettingsConnectsAndTheHubGetsBothAnswers()
        {
            var main = TestSupport.MainForm();
            Generate(app);
            var form = new FormSettings();
            form.Show();
            TestSupport.WaitFor(() => form.Visible);
            form.txtCloudToken.Text = SuggestionsHubFixture.Token;
            // The private viewModel field of FormSettings is read by reflection, so Button_Save
            // can be called without clicking.
            var model = (global::DBExchange.ViewModel.Settings)typeof(FormSettings).GetField("viewModel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);

            // Saving writes settings.json in TestSupport.Folder, and the main window's label then
            // shows the connection.
            model.Button_Save();

            Assert.Contains(SuggestionsHubFixture.Token, File.ReadAllText(Path.Combine(TestSupport.Folder, "settings.json")));
            Assert.True(TestSupport.WaitFor(() => main.lbCloudConnection.Text == "подключен", 30000));
            Assert.True(TestSupport.WaitFor(() => fixture.Hub.Output.Count(l => l.StartsWith("DepsLoadResult")) >= 2));
            // The hub's line for the name query is found by the query text between spaces.
            var names = fixture.Hub.Output.First(l => l.Contains(" объект_1 "));
            Assert.Contains("\"number\":\"10\"", names);
            // Counting "value" keys in the answer gives 8, the same count FindName returns locally
            // below.
            Assert.Equal(8, names.Split(new[] { "\"value\"" }, StringSplitOptions.None).Length - 1);
            // The address answer joins city and address, for example "Город, улица_13".
            Assert.Contains("\"adds\":\"Город, улица_13\"", fixture.Hub.Output.First(l => l.Contains(" улица_13 ")));
        }

        [Fact]
        public void WrongTokenNeverConnectsAndNoTokenMeansNoClient()
        {
            var main = TestSupport.MainForm();
            config.Token = "wrong";
            app.InitSuggestionsClient();

            // With a wrong token, the client is still not connected after 8 seconds, and the hub
            // logs a line starting with "refused".
            Assert.False(TestSupport.WaitFor(() => app.suggestions.Connected, 8000));
            Assert.Equal(string.Empty, main.lbCloudConnection.Text);
            Assert.Contains(fixture.Hub.Output, l => l.StartsWith("refused"));

            // A token of only whitespace leaves app.suggestions null.
            config.Token = " ";
            app.InitSuggestionsClient();
            Assert.Null(app.suggestions);
        }

        [Fact]
        public void FindItemsKeepsToTheLengthLimitAddressAndCacheRules()
        {
            Generate(app);

            // "Об" is too short and yields nothing.
            Assert.Empty(app.FindName("Об"));
            var names = app.FindName("Объект_1");
            Assert.Equal(8, names.Length);
            // Ten names start with Объект_1 (10–19), but eight come back, and object 12 is not
            // among them.
            Assert.DoesNotContain(names, n => n.Value.StartsWith("12 "));
            // No object has the address улица_12, so nothing is found.
            Assert.Empty(app.FindAdds("улица_12"));

            // With the list emptied, the same name query returns the very array from before. The
            // answer comes from a cache, while the new address query finds nothing in the empty
            // list.
            app.ListItems = new System.Collections.Generic.List<DataExCollectionItem>();
            Assert.Same(names, app.FindName("Объект_1"));
            Assert.Empty(app.FindAdds("Объект_1"));
        }
    }
}
