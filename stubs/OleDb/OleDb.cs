// Stand-in for the OLE DB providers (System.Data.OleDb), which Mono does not implement: compiled
// into the library off Windows, with only what Access and PostgreSQL call. Each call is handed on
// to System.Data.Odbc, with the OLE DB connection string turned into an ODBC one by its Provider:
// the Jet file is opened as an SQLite database (SQLite3 driver), PostgreSQL goes to the
// "PostgreSQL Unicode" driver.
using System.Data.Common;
using System.Data.Odbc;

namespace System.Data.OleDb
{
    internal class OleDbException : DbException
    {
        public OleDbException(string message, Exception inner) : base(message, inner) { }

        /// <summary>Runs an ODBC call and gives its error as an OleDbException.</summary>
        internal static T Wrap<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (OdbcException e)
            {
                throw new OleDbException(e.Message, e);
            }
        }
    }

    internal class OleDbConnection : IDisposable
    {
        private string connectionString;
        internal readonly OdbcConnection Odbc = new OdbcConnection();

        public OleDbConnection() { }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value;
                Odbc.ConnectionString = ToOdbc(value);
            }
        }

        private static string ToOdbc(string oleDb)
        {
            DbConnectionStringBuilder ole = new DbConnectionStringBuilder { ConnectionString = oleDb };
            DbConnectionStringBuilder odbc = new DbConnectionStringBuilder(true);
            string provider = (string)ole["Provider"];
            // Only these two Provider values are mapped, and any other throws an ArgumentException
            // as soon as ConnectionString is set. The real OleDbConnection hands the string to
            // whichever OLE DB provider it names.
            if (provider.Equals("Microsoft.Jet.OLEDB.4.0", StringComparison.OrdinalIgnoreCase))
            {
                odbc["Driver"] = "SQLite3";
                odbc["Database"] = ole["Data Source"];
            }
            else if (provider.Equals("PostgreSQL OLE DB Provider", StringComparison.OrdinalIgnoreCase))
            {
                odbc["Driver"] = "PostgreSQL Unicode";
                odbc["Server"] = ole["Data Source"];
                odbc["Database"] = ole["location"];
                odbc["Uid"] = ole["User ID"];
                odbc["Pwd"] = ole["password"];
            }
            else
                throw new ArgumentException("Provider not served here: " + provider);
            return odbc.ConnectionString;
        }

        public ConnectionState State
        {
            get { return Odbc.State; }
        }

        public void Open()
        {
            OleDbException.Wrap(() => { Odbc.Open(); return 0; });
        }

        public void Close()
        {
            Odbc.Close();
        }

        public void Dispose()
        {
            Odbc.Dispose();
        }
    }

    internal class OleDbCommand : IDisposable
    {
        internal readonly OdbcCommand Odbc;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            Odbc = new OdbcCommand(commandText, connection.Odbc);
        }

        internal OleDbCommand(OdbcCommand odbc)
        {
            Odbc = odbc;
        }

        public int CommandTimeout
        {
            get { return Odbc.CommandTimeout; }
            set { Odbc.CommandTimeout = value; }
        }

        public int ExecuteNonQuery()
        {
            return OleDbException.Wrap(Odbc.ExecuteNonQuery);
        }

        public object ExecuteScalar()
        {
            return OleDbException.Wrap(Odbc.ExecuteScalar);
        }

        public void Dispose()
        {
            Odbc.Dispose();
        }
    }

    internal class OleDbDataAdapter : IDisposable
    {
        internal readonly OdbcDataAdapter Odbc;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
        {
            Odbc = new OdbcDataAdapter(selectCommandText, connection.Odbc);
            SelectCommand = new OleDbCommand(Odbc.SelectCommand);
        }

        public OleDbCommand SelectCommand { get; private set; }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return OleDbException.Wrap(() => Odbc.Fill(dataSet, srcTable));
        }

        public void Dispose()
        {
            Odbc.Dispose();
        }
    }

    internal class OleDbCommandBuilder
    {
        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            new OdbcCommandBuilder(adapter.Odbc);
        }
    }
}
