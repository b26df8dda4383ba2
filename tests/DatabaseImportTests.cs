/*
 * These tests fill live databases with rows the import should keep and rows it should drop, run
 * the program's import into the main form, and check what survives. Rows go in through Execute,
 * which serves both the MySQL and the Firebird client by taking a command factory and binding
 * values as @p0, @p1 and so on. The Pcn6 tests point the config at the pcn6 database from the
 * constructor and clear its tables before each write. They also check the failure message and how
 * the settings form saves a port that does not parse. The Planar16 test instead creates a fresh
 * database file from a script and builds each row's DATA blob with Planar16Data.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using DBExchange;
using FirebirdSql.Data.FirebirdClient;
using MySql.Data.MySqlClient;
using Xunit;

namespace EVBEBEX.Tests
{
    /// <summary>
    /// Pcn6 on MariaDB and Planar16 on Firebird, the servers that stubs/databases/setup.sh starts.
    /// </summary>
    public class DatabaseImportTests
    {
        private readonly AppConfig config = TestSupport.Config();
        private readonly MainApp app = MainApp.getInstance();

        /// <summary>
        /// This runs before every test, so the wrong and changed passwords set by the failure test
        /// do not reach the others.
        /// </summary>
        public DatabaseImportTests()
        {
            config.Pcn6DbHost = "127.0.0.1";
            config.Pcn6DbPort = 3306;
            config.Pcn6DbName = "pcn6";
            config.Pcn6DbUser = "pcn6";
            config.Pcn6DbPassword = "pcn6pass";
        }

        private static void Execute<TConnection>(TConnection connection, System.Func<string, TConnection, System.Data.Common.DbCommand> create, string sql, params object[] values)
        {
            using (var command = create(sql, connection))
            {
                for (var i = 0; i < values.Length; i++)
                {
                    var parameter = command.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = values[i];
                    command.Parameters.Add(parameter);
                }
                command.ExecuteNonQuery();
            }
        }

        private static void WritePcn6Rows()
        {
            using (var connection = new MySqlConnection("Server=127.0.0.1;Port=3306;Database=pcn6;Uid=pcn6;Pwd=pcn6pass;"))
            {
                connection.Open();
                System.Func<string, MySqlConnection, System.Data.Common.DbCommand> create = (sql, c) => new MySqlCommand(sql, c);
                // All four tables are emptied first because the rows below reuse fixed num values.
                // Rows left by an earlier run would otherwise duplicate them.
                foreach (var table in new[] { "grs_objtbl", "grs_crdtbl", "grk_groups", "grk_lines" })
                    Execute(connection, create, "DELETE FROM " + table);
                // The form waits for two items, so objects 1 and 2 are expected to import and
                // object 0 to be dropped. Only object 1 has chief and phone values for the Adds
                // check.
                foreach (var row in new object[][] { new object[] { 1, "Склад", "Иванов", "111", "222" }, new object[] { 2, "Офис", "", "", "" }, new object[] { 0, "Нулевой", "", "", "" } })
                    Execute(connection, create, "INSERT INTO grs_objtbl (num, name, town, dir, chief, chief_phone, chief_mobile, tel1, tel2) VALUES (@p0, @p1, 'Тула', 'Центр', @p2, @p3, @p4, '333', '')", row);
                // Only user 10 is linked to object 1, and the assertion expects it as that
                // object's single user. The other two rows carry object 0 and num 0.
                foreach (var row in new object[][] { new object[] { 10, 1, "Петров" }, new object[] { 11, 0, "Без объекта" }, new object[] { 0, 2, "Без номера" } })
                    Execute(connection, create, "INSERT INTO grs_crdtbl (num, obj_num, fio, role, key_id, tel_mobile, tel_work, tel_home, town, chief, chief_phone, tel1, tel2) VALUES (@p0, @p1, @p2, 'Сторож', '5', '444', '', '', 'Тула', '', '', '', '')", row);
                // All three groups belong to object 1, but only the shs_num 1 group should become
                // a section. Both the shs_num 100 group and the one with a blank name are expected
                // to be filtered out.
                foreach (var row in new object[][] { new object[] { 20, 1, 1, "Зал" }, new object[] { 21, 1, 100, "Сотый" }, new object[] { 22, 1, 2, " " } })
                    Execute(connection, create, "INSERT INTO grk_groups (num, obj_num, shs_num, name) VALUES (@p0, @p1, @p2, @p3)", row);
                // The zone's key_id "7", not its num 30 or its shs_num 1, is what the import keeps
                // as the zone Number.
                Execute(connection, create, "INSERT INTO grk_lines (num, obj_num, shs_num, key_id, name) VALUES (@p0, @p1, @p2, @p3, @p4)", 30, 1, 1, "7", "Окно");
            }
        }

        [Fact]
        public void Pcn6ImportReadsObjectsUsersSectionsAndZonesThroughTheirFilters()
        {
            WritePcn6Rows();
            var form = TestSupport.MainForm();

            app.ImportPcn6();

            Assert.True(TestSupport.WaitFor(() => form.listObjects.Items.Count == 2));
            var store = app.GetItem("1");
            Assert.Equal("Table.Town Иванов,Table.Dir 111, 222,333", store.MainObject.Adds);
            Assert.Equal("Петров", Assert.Single(store.ListUser).Name);
            Assert.Equal("Зал", Assert.Single(store.ListSection).Name);
            Assert.Equal("7", Assert.Single(store.ListZone).Number);
            // ImportSingle gets its connection through its own setters instead of the config, and
            // reads object 2 alone.
            var single = new EVBEBEX.DBExchange.Importers.Pcn6().SetServer("127.0.0.1").SetPort(3306).SetDatabase("pcn6").SetLogin("pcn6").SetPassword("pcn6pass").ImportSingle("2");
            Assert.Equal("Офис", Assert.Single(single.Data.ListObject).Name);
        }

        [Fact]
        public void Pcn6WrongPasswordEndsInTheNoConnectionMessageAndABadPortKeepsTheStoredOne()
        {
            var messages = new ConcurrentQueue<string>();
            MainApp.EventsHandler handler = (t, m, type) => messages.Enqueue(m);
            app.EventsLogs += handler;
            // Only the config password is broken here. The constructor restores it for the next
            // test.
            config.Pcn6DbPassword = "wrong";

            app.ImportPcn6();

            Assert.True(TestSupport.WaitFor(() => messages.Contains("Нет подключения к базе данных Pcn6")));
            app.EventsLogs -= handler;

            var form = new FormConfigPcn6();
            form.Show();
            TestSupport.WaitFor(() => form.Visible);
            // "33o6" holds the letter o, so it cannot parse as a port. The assertions expect the
            // stored 3306 to stay while the password change in the same save goes through.
            form.txtDbPort.Text = "33o6";
            form.txtDbPass.Text = "changed";
            // viewModel and SetModel are non-public, hence the reflection. Calling SetModel is
            // what copies the form's fields into the config, as the assertions after it show.
            var model = typeof(FormConfigPcn6).GetField("viewModel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
            var save = model.GetType().GetMethod("SetModel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            save.Invoke(model, null);
            Assert.Equal(3306, config.Pcn6DbPort);
            Assert.Equal("changed", config.Pcn6DbPassword);
            form.Close();
        }

        /// <summary>
        /// Returns a zeroed 300-byte blob with each value copied in at its offset. For example,
        /// (160, GetBytes(77)) fills bytes 160 to 163 with the four bytes of 77. BitConverter uses
        /// the machine's byte order, and a value reaching past byte 299 makes CopyTo throw.
        /// </summary>
        private static byte[] Planar16Data(params (int offset, byte[] value)[] fields)
        {
            var data = new byte[300];
            foreach (var field in fields)
                field.value.CopyTo(data, field.offset);
            return data;
        }

        [Fact]
        public void Planar16ImportJoinsSectionsZonesAndUsersWhateverTheRowNumbers()
        {
            // Each run gets a new file in the temp folder, named by a Guid, so the schema script
            // always starts on an empty database. The same path is handed to the import through
            // Planar16File.
            var file = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + "-planar16.fdb");
            var connectionString = "server=127.0.0.1;user=PLANAR;password=planarpass;database=" + file;
            FbConnection.CreateDatabase(connectionString);
            using (var connection = new FbConnection(connectionString))
            {
                connection.Open();
                System.Func<string, FbConnection, System.Data.Common.DbCommand> create = (sql, c) => new FbCommand(sql, c);
                var root = Path.GetFullPath(Path.Combine(TestSupport.SolutionFolder(), "stubs", "databases", "planar16.sql"));
                // Lines starting with -- are dropped and the rest is split at every semicolon. The
                // script must therefore keep semicolons out of statement bodies and string
                // literals, and may put comments only at line starts.
                var script = string.Join("\n", File.ReadAllLines(root).Where(l => !l.StartsWith("--")));
                foreach (var statement in script.Split(';').Where(s => !string.IsNullOrWhiteSpace(s)))
                    Execute(connection, create, statement);
                // Object 77 has building "5" and apartment "9"; its section row (NUMBER 1) sorts
                // before the type 5 row (NUMBER 50) that owns it.
                var ascii = System.Text.Encoding.ASCII;
                // Columns are DEVICE, TYPE, NUMBER, OWNER, DATA. Type 4 rows 1 and 2 carry 77 and
                // 78 in their blobs, and the form expects just these two items. Row 3 is owned by
                // row 1, and rows 4, 5 and 6 are each owned by the row before. The short 2 in row
                // 4 and the short 3 in row 6 are what the assertions expect as the section and
                // zone numbers.
                foreach (var row in new object[][] {
                    new object[] { 1, 4, 12, 0, Planar16Data((160, System.BitConverter.GetBytes(77)), (269, ascii.GetBytes("5")), (279, ascii.GetBytes("9"))) },
                    new object[] { 2, 4, 13, 0, Planar16Data((160, System.BitConverter.GetBytes(78))) },
                    new object[] { 3, 5, 50, 1, Planar16Data() },
                    new object[] { 4, 6, 1, 3, Planar16Data((12, System.BitConverter.GetBytes((short)2))) },
                    new object[] { 5, 7, 60, 4, Planar16Data() },
                    new object[] { 6, 8, 2, 5, Planar16Data((10, System.BitConverter.GetBytes((short)3))) } })
                    Execute(connection, create, "INSERT INTO DEVICE (DEVICE, TYPE, NUMBER, NAME, KEYS, OWNER, DATA) VALUES (@p0, @p1, @p2, 'Объект', '', @p3, @p4)", row);
                // PARENT ties each user to a DEVICE row: ID 5 to row 1 (object 77) and ID 4 to row
                // 2 (object 78). The assertions expect key "5" for object 77's user and a
                // different user Id on each object.
                foreach (var row in new object[][] { new object[] { (short)5, 1 }, new object[] { (short)4, 2 } })
                    Execute(connection, create, "INSERT INTO USERS (ID, PARENT, PHONE) VALUES (@p0, @p1, '111;222')", row);
            }
            config.Planar16Host = "127.0.0.1";
            config.Planar16User = "PLANAR";
            config.Planar16Password = "planarpass";
            config.Planar16File = file;
            var form = TestSupport.MainForm();

            app.ImportPlanar16();

            Assert.True(TestSupport.WaitFor(() => form.listObjects.Items.Count == 2));
            var site = app.GetItem("77");
            Assert.Equal("5 77 9", site.MainObject.Adds);
            Assert.Equal(2, Assert.Single(site.ListSection).Number);
            Assert.Equal("3", Assert.Single(site.ListZone).Number);
            Assert.Equal("5", Assert.Single(site.ListUser).KeyNumber);
            Assert.NotEqual(site.ListUser[0].Id, Assert.Single(app.GetItem("78").ListUser).Id);
        }
    }
}
