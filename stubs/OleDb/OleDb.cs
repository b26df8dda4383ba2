// Stand-in for System.Data.OleDb, which Mono does not implement (even its finalizer throws and
// ends the process). Compiled into EVBEBEX.DBExchange with only the members the Lavina6 and
// RifGuard202 importers call: it hands the SQL to SQLite (Mono.Data.Sqlite) on the file named by
// Data Source. A database here is an SQLite file; a Jet password in the connection string is not
// checked, and a missing file fails to open instead of being created. As in OLE DB, a connection
// string without a Provider is refused.
using System;
using System.Data;
using System.Linq;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            if (!connectionString.Split(';').Any(part => part.Trim().StartsWith("Provider=", StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("An OLE DB Provider was not specified in the ConnectionString.");
            var dataSource = connectionString.Split(';')
                .Select(part => part.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2 && pair[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                .Select(pair => pair[1].Trim())
                .FirstOrDefault() ?? string.Empty;
            Sqlite = new SqliteConnection("Data Source=" + dataSource + ";FailIfMissing=True");
        }

        public ConnectionState State => Sqlite.State;

        public void Open() => Sqlite.Open();

        public void Close() => Sqlite.Close();

        public void Dispose() => Sqlite.Dispose();
    }

    public sealed class OleDbCommand : IDisposable
    {
        private readonly SqliteCommand command;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            command = new SqliteCommand(commandText, connection.Sqlite);
            Parameters = new OleDbParameterCollection(command);
        }

        public OleDbParameterCollection Parameters { get; }

        public OleDbDataReader ExecuteReader() => new OleDbDataReader(command.ExecuteReader());

        public void Dispose() => command.Dispose();
    }

    public sealed class OleDbParameterCollection
    {
        private readonly SqliteCommand command;

        internal OleDbParameterCollection(SqliteCommand command)
        {
            this.command = command;
        }

        /// <summary>
        /// Like OLE DB, parameters bind by position to the ? placeholders; the name is not used.
        /// </summary>
        public void AddWithValue(string parameterName, object value)
        {
            command.Parameters.Add(new SqliteParameter { Value = value });
        }
    }

    public sealed class OleDbDataReader : IDisposable
    {
        private readonly SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public object this[string name] => reader[name];

        public bool Read() => reader.Read();

        public void Close() => reader.Close();

        public void Dispose() => reader.Dispose();
    }
}
