/*
 * Drives the main window through the MainApp singleton and the FormMain instance from TestSupport,
 * then polls the form's controls until the background jobs show their results. Each test starts a
 * job on app, such as generating, importing XML, exporting or clearing. It then waits with
 * TestSupport.WaitFor for the list view and labels to reach an expected state, and reads the
 * form's public controls. The private objects view model is read out of FormMain by reflection, so
 * its sorting and removal methods can be called directly. app comes from getInstance and keeps its
 * list between tests, so each test starts with its own import.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DBExchange;
using Xunit;

namespace EVBEBEX.Tests
{
    /// <summary>
    /// The main window's jobs through FormMain and its view models, as the program joins them.
    /// </summary>
    public class MainWindowTests
    {
        private readonly MainApp app = MainApp.getInstance();
        private readonly FormMain form = TestSupport.MainForm();

        /// <summary>
        /// Reads the private instance field "objects" of FormMain by reflection. If that field is
        /// renamed, GetField returns null and the GetValue call throws, so tests using this helper
        /// fail before their own asserts.
        /// </summary>
        private global::DBExchange.ViewModel.Objects Objects() =>
            (global::DBExchange.ViewModel.Objects)typeof(FormMain).GetField("objects", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);

        /// <summary>
        /// Column 1 holds the object number in the generated list. The numbers come back in
        /// displayed order, so the sort test can check the first and last rows.
        /// </summary>
        private string[] Numbers(ListView list) => list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();

        [Fact]
        public void GenerateFillsTheListAndEnablesExportAndClear()
        {
            // ImportGenerate fills the list away from the test thread, so the asserts below poll
            // instead of reading the controls at once.
            app.ImportGenerate();

            // Both the row count and the count label must reach 151, the objects numbered 100
            // through 250 that the Range(100, 151) check below expects in order.
            Assert.True(TestSupport.WaitFor(() => form.listObjects.Items.Count == 151 && form.lbObjectsCount.Text == "151"));
            Assert.True(form.menuImportItem.Enabled);
            Assert.True(form.menuClearItem.Enabled);
            Assert.Equal(Enumerable.Range(100, 151).Select(i => i.ToString()), Numbers(form.listObjects));
        }

        [Fact]
        public void SearchSelectRemoveAndClearWorkOnTheList()
        {
            app.ImportGenerate();
            TestSupport.WaitFor(() => form.listObjects.Items.Count == 151);

            // Setting the search text filters the view. Generated names carry "ТО" plus the
            // number, as object 125's address shows, so out of 100–250 only 120–129 match: ten
            // rows.
            form.txtSearch.Text = "ТО12";
            Assert.True(TestSupport.WaitFor(() => form.listObjects.Items.Count == 10));

            // Selecting a row loads that object into the detail fields. The wait is on
            // txtObjectNum because the fields are filled in response to the selection change, not
            // by this assignment.
            form.listObjects.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == "125").Selected = true;
            Assert.True(TestSupport.WaitFor(() => form.txtObjectNum.Text == "125"));
            Assert.Equal("ТО125 строение, улица 125", form.txtObjectAdds.Text);
            Assert.Equal("Тестовый пользователь 125", form.listUsers.Items[0].SubItems[1].Text);
            // Generated objects come with a user but no sections, so the section list stays empty.
            Assert.Empty(form.listSections.Items);

            // Adds 126 to the selection, so two rows are selected when RemoveMissingObjects runs.
            form.listObjects.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == "126").Selected = true;
            // Called on the view model directly. The filtered view drops from 10 to 8 rows and
            // app.ListItems from 151 to 149, so the two selected objects leave the app's data, not
            // just the view.
            Objects().RemoveMissingObjects();
            Assert.True(TestSupport.WaitFor(() => form.listObjects.Items.Count == 8));
            Assert.Null(app.GetItem("125"));
            Assert.Equal(149, app.ListItems.Count);

            // After clearing, both menu items must turn disabled again, which is the reverse of
            // what the first test checks after generating.
            app.List_Clear();
            Assert.True(TestSupport.WaitFor(() => !form.menuClearItem.Enabled && !form.menuImportItem.Enabled));
        }

        [Fact]
        public void ColumnClickSortsTheListAndAgainReversesIt()
        {
            app.ImportGenerate();
            TestSupport.WaitFor(() => form.listObjects.Items.Count == 151);
            var objects = Objects();

            // ListSorting receives the clicked column and, by ref, the column remembered from the
            // previous click. After a second click on the same column the list is descending, so
            // 250 is first and 100 is last.
            objects.ListSorting(form.listObjects, new ColumnClickEventArgs(1), ref objects.SortColumn_object);
            objects.ListSorting(form.listObjects, new ColumnClickEventArgs(1), ref objects.SortColumn_object);

            Assert.Equal(SortOrder.Descending, form.listObjects.Sorting);
            Assert.Equal("250", Numbers(form.listObjects).First());
            Assert.Equal("100", Numbers(form.listObjects).Last());
        }

        [Fact]
        public void AReImportSelectsTheSameSiteByItsWholeIdWithOrWithoutASearch()
        {
            // Writes two objects numbered 1 and 12 in windows-1251, matching the declared
            // encoding. "1" is a prefix of "12", so the reselection below has to tell them apart
            // by the whole id.
            var file = TestSupport.NewFile("prefix.xml");
            File.WriteAllBytes(file, System.Text.Encoding.GetEncoding(1251).GetBytes(@"<?xml version=""1.0"" encoding=""windows-1251""?>
<данные><росгвардия_объект><объект_сн>1</объект_сн><наименование>Ясли</наименование><город>Тула</город></росгвардия_объект>
  <росгвардия_объект><объект_сн>12</объект_сн><наименование>Аптека</наименование><город>Тула</город></росгвардия_объект></данные>"));
            TestSupport.Config().ImportXmlPath = file;
            app.ImportXml();
            Assert.True(TestSupport.WaitFor(() => form.listObjects.Items.Count == 2));
            var objects = Objects();
            // Clicks column 2 until object 12 is on top. Object 1 then sits second, and selecting
            // it can't be mistaken for a default first-row selection.
            while (form.listObjects.Items[0].SubItems[0].Text != "12")
                objects.ListSorting(form.listObjects, new ColumnClickEventArgs(2), ref objects.SortColumn_object);

            // Runs once with no filter and once with a city both objects share, so both passes
            // show the same two rows.
            foreach (var search in new[] { string.Empty, "Тула" })
            {
                form.txtSearch.Text = search;
                Assert.True(TestSupport.WaitFor(() => form.listObjects.Items.Count == 2 && form.listObjects.Items[0].SubItems[0].Text == "12"));
                var selected = form.listObjects.Items[1];
                selected.Selected = true;

                // The re-import rebuilds the list items. The selected item afterwards is a new
                // ListViewItem (hence != selected), and it still has to be object 1, not object
                // 12.
                app.ImportXml();

                Assert.True(TestSupport.WaitFor(() => form.listObjects.SelectedItems.Count == 1 && form.listObjects.SelectedItems[0] != selected));
                Assert.Equal("1", form.listObjects.SelectedItems[0].SubItems[0].Text);
            }
        }

        [Fact]
        public void XmlImportAndExportRunThroughMainApp()
        {
            var config = TestSupport.Config();
            var messages = new System.Collections.Concurrent.ConcurrentQueue<string>();
            // Collects only the message text of each log event. The handler is removed at the end
            // of the test.
            MainApp.EventsHandler handler = (t, m, type) => messages.Enqueue(m);
            app.EventsLogs += handler;
            // WriteSample produces two objects. The export writes one /thrombon/person element per
            // object, in the list's order.
            config.ImportXmlPath = XmlExchangeTests.WriteSample();
            config.ExportXmlPath = TestSupport.NewFile("export.xml");

            app.ImportXml();
            Assert.True(TestSupport.WaitFor(() => form.listObjects.Items.Count == 2));
            app.ExportXmlFile();

            var doc = new XmlDocument();
            doc.Load(config.ExportXmlPath);
            Assert.Equal(new[] { "Аптека", "Кафе" }, doc.SelectNodes("/thrombon/person/name").Cast<XmlNode>().Select(n => n.InnerText));
            // The export message is polled separately because the event can arrive after the file
            // can already be read.
            Assert.True(TestSupport.WaitFor(() => messages.Contains("Выполнен экспорт данных в Xml")));
            app.EventsLogs -= handler;
        }

        [Fact]
        public void LogWindowListsTheMessagesOfAJob()
        {
            // The log window is opened and visible before the job starts, so it can receive the
            // job's messages as they are raised.
            var log = new FormLog();
            log.Show();
            TestSupport.WaitFor(() => log.Visible);
            // Points the import at a file that NewFile names but the test never writes, so the
            // importer can't open it.
            TestSupport.Config().ImportXmlPath = TestSupport.NewFile("missing.xml");

            app.ImportXml();

            // The access error must appear and be drawn in red. The initialization message is
            // expected as well, so initialization reports success before the file is opened.
            Assert.True(TestSupport.WaitFor(() => log.listLogs.Items.Cast<ListViewItem>().Any(i => i.SubItems[1].Text == "Нет доступа к Xml файлу")));
            var error = log.listLogs.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == "Нет доступа к Xml файлу");
            Assert.Equal(System.Drawing.Color.Red, error.ForeColor);
            Assert.Contains(log.listLogs.Items.Cast<ListViewItem>(), i => i.SubItems[1].Text == "Импортер Xml файла выполнил процедуру инициализации без ошибок");
            log.Close();
        }
    }
}
