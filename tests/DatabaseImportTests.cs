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
                foreach (var table in new[] { "grs_objtbl", "grs_crdtbl", "grk_groups", "grk_lines" })
                    Execute(connection, create, "DELETE FROM " + table);
                foreach (var row in new object[][] { new object[] { 1, "Склад", "Иванов", "111", "222" }, new object[] { 2, "Офис", "", "", "" }, new object[] { 0, "Нулевой", "", "", "" } })
                    Execute(connection, create, "INSERT INTO grs_objtbl (num, name, town, dir, chief, chief_phone, chief_mobile, tel1, tel2) VALUES (@p0, @p1, 'Тула', 'Центр', @p2, @p3, @p4, '333', '')", row);
                foreach (var row in new object[][] { new object[] { 10, 1, "Петров" }, new object[] { 11, 0, "Без объекта" }, new object[] { 0, 2, "Без номера" } })
                    Execute(connection, create, "INSERT INTO grs_crdtbl (num, obj_num, fio, role, key_id, tel_mobile, tel_work, tel_home, town, chief, chief_phone, tel1, tel2) VALUES (@p0, @p1, @p2, 'Сторож', '5', '444', '', '', 'Тула', '', '', '', '')", row);
                foreach (var row in new object[][] { new object[] { 20, 1, 1, "Зал" }, new object[] { 21, 1, 100, "Сотый" }, new object[] { 22, 1, 2, " " } })
                    Execute(connection, create, "INSERT INTO grk_groups (num, obj_num, shs_num, name) VALUES (@p0, @p1, @p2, @p3)", row);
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
            var single = new EVBEBEX.DBExchange.Importers.Pcn6().SetServer("127.0.0.1").SetPort(3306).SetDatabase("pcn6").SetLogin("pcn6").SetPassword("pcn6pass").ImportSingle("2");
            Assert.Equal("Офис", Assert.Single(single.Data.ListObject).Name);
        }

        [Fact]
        public void Pcn6WrongPasswordEndsInTheNoConnectionMessageAndABadPortIsRefused()
        {
            var messages = new ConcurrentQueue<string>();
            MainApp.EventsHandler handler = (t, m, type) => messages.Enqueue(m);
            app.EventsLogs += handler;
            config.Pcn6DbPassword = "wrong";

            app.ImportPcn6();

            Assert.True(TestSupport.WaitFor(() => messages.Contains("Нет подключения к базе данных Pcn6")));
            app.EventsLogs -= handler;

            var form = new FormConfigPcn6();
            form.Show();
            TestSupport.WaitFor(() => form.Visible);
            form.txtDbPort.Text = "33o6";
            form.txtDbPass.Text = "changed";
            var model = typeof(FormConfigPcn6).GetField("viewModel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
            var save = model.GetType().GetMethod("SetModel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.IsType<System.FormatException>(Assert.Throws<System.Reflection.TargetInvocationException>(() => save.Invoke(model, null)).InnerException);
            Assert.Equal("wrong", config.Pcn6DbPassword);
            form.Close();
        }

        [Fact]
        public void Planar16ConnectsButItsGivenSqlEndsInItsOwnImportError()
        {
            var file = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + "-planar16.fdb");
            var connectionString = "server=127.0.0.1;user=PLANAR;password=planarpass;database=" + file;
            FbConnection.CreateDatabase(connectionString);
            using (var connection = new FbConnection(connectionString))
            {
                connection.Open();
                System.Func<string, FbConnection, System.Data.Common.DbCommand> create = (sql, c) => new FbCommand(sql, c);
                var root = Path.GetFullPath(Path.Combine(TestSupport.SolutionFolder(), "stubs", "databases", "planar16.sql"));
                var script = string.Join("\n", File.ReadAllLines(root).Where(l => !l.StartsWith("--")));
                foreach (var statement in script.Split(';').Where(s => !string.IsNullOrWhiteSpace(s)))
                    Execute(connection, create, statement);
                foreach (var row in new object[][] { new object[] { 1, 4, 12, 0 }, new object[] { 2, 5, 1, 1 }, new object[] { 3, 7, 1, 2 }, new object[] { 4, 8, 3, 3 } })
                    Execute(connection, create, "INSERT INTO DEVICE (DEVICE, TYPE, NUMBER, NAME, KEYS, OWNER, DATA) VALUES (@p0, @p1, @p2, 'Объект', '', @p3, @p4)", row.Concat(new object[] { new byte[64] }).ToArray());
                Execute(connection, create, "INSERT INTO USERS (ID, PARENT, PHONE, NAME, CONTRACTNO) VALUES (@p0, @p1, @p2, @p3, @p4)", (short)1, 1, "111;222", "Иванов", "7");
            }
            config.Planar16Host = "127.0.0.1";
            config.Planar16User = "PLANAR";
            config.Planar16Password = "planarpass";
            config.Planar16File = file;
            var messages = new ConcurrentQueue<string>();
            MainApp.EventsHandler handler = (t, m, type) => messages.Enqueue(m);
            app.EventsLogs += handler;

            app.ImportPlanar16();

            Assert.True(TestSupport.WaitFor(() => messages.Contains("Ошибка при выполнении импорта данных с помощью Planar16: Import error")));
            Assert.Contains("Установлено подключение к серверу Planar16", messages);
            app.EventsLogs -= handler;
        }
    }
}
