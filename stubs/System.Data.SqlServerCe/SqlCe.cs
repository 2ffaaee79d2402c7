// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which NuGet doesn't serve and whose engine
// is Windows-native: only the members that CashBook calls, handing the work to SQLite (Mono.Data.Sqlite).
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection
    {
        internal readonly SqliteConnection Connection = new SqliteConnection();

        // "Data Source=<folder>\cymenex.sdf;" opens that file in that folder on this machine too
        public string ConnectionString
        {
            get { return Connection.ConnectionString; }
            set { Connection.ConnectionString = value.Replace('\\', Path.DirectorySeparatorChar); }
        }

        public ConnectionState State
        {
            get { return Connection.State; }
        }

        public void Open()
        {
            Connection.Open();
        }
    }

    public class SqlCeCommand : IDisposable
    {
        readonly SqliteCommand command;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            command = new SqliteCommand(commandText, connection.Connection);
        }

        public string CommandText
        {
            get { return command.CommandText; }
            set { command.CommandText = value; }
        }

        public int ExecuteNonQuery()
        {
            return command.ExecuteNonQuery();
        }

        // SQL CE gives Count(*) as Int32, SQLite as Int64
        public object ExecuteScalar()
        {
            object value = command.ExecuteScalar();
            return value is long ? (object)Convert.ToInt32(value) : value;
        }

        public void Dispose()
        {
            command.Dispose();
        }
    }

    public class SqlCeDataAdapter : IDisposable
    {
        readonly SqliteDataAdapter adapter;

        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection selectConnection)
        {
            adapter = new SqliteDataAdapter(selectCommandText, selectConnection.Connection);
        }

        public int Fill(DataTable dataTable)
        {
            return adapter.Fill(dataTable);
        }

        public void Dispose()
        {
            adapter.Dispose();
        }
    }
}
