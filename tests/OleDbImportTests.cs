/*
 * Builds SQLite files with RifGuard202's two tables, points the config at them, and runs the
 * RifGuard202 and Lavina6 importers through MainApp. The tests then check the grouped objects or
 * the logged error messages. Execute binds positional "?" parameters in array order.
 * RifGuardDatabase fills TBLScheme with schemes and TBLPersonSet with persons that refer to a
 * scheme by SchemeID. The same kind of file is handed to Lavina6, whose import is expected to end
 * in its error message.
 */
using System.Collections.Concurrent;
using System.Linq;
using DBExchange;
using Mono.Data.Sqlite;
using Xunit;

namespace EVBEBEX.Tests
{
    /// <summary>
    /// RifGuard202 and Lavina6 read their databases through the OLE DB stand-in, here SQLite files.
    /// </summary>
    public class OleDbImportTests
    {
        private readonly AppConfig config = TestSupport.Config();
        private readonly MainApp app = MainApp.getInstance();

        /// <summary>
        /// Each value becomes one unnamed parameter, matched to the "?" placeholders by position,
        /// so the order in the array must follow the column order of the statement.
        /// </summary>
        private static void Execute(SqliteConnection connection, string sql, params object[] values)
        {
            using (var command = new SqliteCommand(sql, connection))
            {
                foreach (var value in values)
                    command.Parameters.Add(new SqliteParameter { Value = value });
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the path of a new file holding both tables. The connection is disposed before
        /// the path is returned.
        /// </summary>
        internal static string RifGuardDatabase()
        {
            var file = TestSupport.NewFile("rifguard.db");
            using (var connection = new SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                Execute(connection, "CREATE TABLE TBLScheme (ID INTEGER, Number TEXT, SchemeType TEXT, Name TEXT, AdditionalText TEXT)");
                Execute(connection, "CREATE TABLE TBLPersonSet (ID INTEGER, SchemeID INTEGER, PersonNumber TEXT, PersonName TEXT, TelephoneHome TEXT, TelephoneW TEXT, AdditionalText TEXT)");
                // Rows are ID, Number and Name. The test expects 1200, 1201 and 1202 to become one
                // object "12" with sections 0, 1 and 2, while 500 stays its own object. The rows
                // with number "0" and ID -6 yield no object, which leaves two in the list.
                foreach (var row in new object[][] { new object[] { 1, "1200", "Банк" }, new object[] { 2, "1201", "Касса" }, new object[] { 3, "1202", "Хранилище" }, new object[] { 4, "500", "Аптека" }, new object[] { 5, "0", "Нулевой" }, new object[] { -6, "600", "Без кода" } })
                    Execute(connection, "INSERT INTO TBLScheme VALUES (?, ?, 'ППК', ?, 'адрес')", row);
                // Rows are ID, SchemeID and PersonName. The test expects Иванов on scheme 2 (1201)
                // to move to object 12. Of the three persons on scheme 4 (500), only one ends up
                // in object 500, named "Петров".
                foreach (var row in new object[][] { new object[] { 1, 2, "Иванов" }, new object[] { 2, 4, "Петров 12" }, new object[] { 3, 4, "Ли" }, new object[] { 4, 0, "Сидоров" }, new object[] { 0, 4, "Смирнов" } })
                    Execute(connection, "INSERT INTO TBLPersonSet VALUES (?, ?, '1', ?, '111', '222', '')", row);
            }
            return file;
        }

        [Fact]
        public void RifGuardImportGroupsRunsOfNumbersAndMovesTheirUsers()
        {
            var form = TestSupport.MainForm();
            config.RifGuardFile = RifGuardDatabase();

            app.ImportRifGuard();

            Assert.True(TestSupport.WaitFor(() => form.listObjects.Items.Count == 2));
            var bank = app.GetItem("12");
            Assert.Equal(new[] { 0, 1, 2 }, bank.ListSection.Select(s => s.Number));
            Assert.Equal("Касса", bank.ListSection[1].Name);
            Assert.Equal("Иванов", Assert.Single(bank.ListUser).Name);
            // Of the persons listed under scheme 4, this object has exactly one user, named
            // "Петров".
            Assert.Equal("Петров", Assert.Single(app.GetItem("500").ListUser).Name);
            // A single import by the grouped number "12" is expected to fail.
            Assert.False(new EVBEBEX.DBExchange.Importers.RifGuard202().ImportSingle("12").Success);
        }

        [Fact]
        public void MissingRifGuardFileAndLavina6DatabaseEndInTheirMessages()
        {
            var messages = new ConcurrentQueue<string>();
            MainApp.EventsHandler handler = (t, m, type) => messages.Enqueue(m);
            app.EventsLogs += handler;
            // A file name that is never created, for RifGuard202. Lavina6 is given a database laid
            // out for RifGuard202 instead, and both jobs end in their own error text.
            config.RifGuardFile = TestSupport.NewFile("missing.db");
            config.Lavina6File = RifGuardDatabase();

            app.ImportRifGuard();
            app.ImportLavina6();

            Assert.True(TestSupport.WaitFor(() => messages.Contains("Нет подключения к базе данных RifGuard202")
                && messages.Contains("Ошибка при выполнении импорта данных с помощью Lavina6: 2550")));
            app.EventsLogs -= handler;
        }
    }
}
