/*
 * Wraps one PostgreSQL connection, over ODBC or over the OLE DB provider, chosen at construction.
 * The constructors store the server, database and credentials and call Init, which builds the
 * single connection that every method branches to through the OleDb flag. The query, scalar and
 * statement methods open that connection on first use and leave it open for later calls. Errors
 * reach the caller except in IsAlive. The shorter overloads use a 30-second timeout, Clone makes
 * an independent instance with the same settings, and Dispose releases the connection.
 */
using System;
using System.Data;

namespace RenvaVik.Base
{
	public class PostgreSQL : ICloneable, IDisposable
	{
		public string Server;
		public string DataBase;
		public string User;
		public string Password;

		private System.Data.Odbc.OdbcConnection Odbc_con;
		private System.Data.OleDb.OleDbConnection OleDb_con;
		/// <summary>
		/// Init creates only the connection that matches this flag. Changing the flag after
		/// construction points the methods at a connection that was never created.
		/// </summary>
		public bool OleDb = false;

		/// <summary>
		/// Nowy obiekt bazy danych 
		/// </summary>
		/// <param name="Server">Server</param>
		/// <param name="DataBase">Baza Danych</param>
		/// <param name="User">Użytkownik</param>
		/// <param name="Password">Hasło</param>
		/// <param name="OleDb">false = Odbc, true = OleDb</param>
		public PostgreSQL(string Server, string DataBase, string User, string Password, bool OleDb)
		{
			this.Server = Server;
			this.DataBase = DataBase;
			this.User = User;
			this.Password = Password;
			this.OleDb = OleDb;

			Init();
		}

		/// <summary>
		/// Odbc
		/// </summary>
		/// <param name="Server">Server</param>
		/// <param name="DataBase">Baza Danych</param>
		/// <param name="User">Użytkownik</param>
		/// <param name="Password">Hasło</param>
		public PostgreSQL(string Server, string DataBase, string User, string Password)
		{
			this.Server = Server;
			this.DataBase = DataBase;
			this.User = User;
			this.Password = Password;

			Init();
		}

		/// <summary>
		/// Builds the connection string once from the fields, so later changes to Server, DataBase,
		/// User or Password do not affect it. The connection is not opened here.
		/// </summary>
		private void Init()
		{
			if (OleDb)
			{
				this.OleDb_con = new System.Data.OleDb.OleDbConnection
													("Provider=PostgreSQL OLE DB Provider;Data Source=" + Server + ";location=" + DataBase + ";User ID=" + User + ";password=" + Password + ";timeout=10000;");
			}
			else
			{
				// The port is fixed whatever Server holds. ConnectionTimeout is in seconds.
				this.Odbc_con = new System.Data.Odbc.OdbcConnection
														("Driver={PostgreSQL Unicode};Server=" + Server + ";Port=5432;" +
															"Database=" + DataBase + ";Uid=" + User + ";Pwd=" + Password + ";timeout=30;");
				this.Odbc_con.ConnectionTimeout = 30;
			}
		}

		/// <summary>
		/// Sprawdza. czy serwer jest OK
		/// </summary>
		public bool IsAlive()
		{
			// Any exception, including a failed open, gives false. A successful probe leaves the
			// connection open.
			try
			{
				ExecSQL("SELECT now();");
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Wykonuje SQL i zwraca klauzulę Scalar
		/// </summary>
		/// <param name="SQL">Skrypt Scalar</param>
		public object ExecSQLScalar(string SQL)
		{
			if (OleDb)
			{
				// Connections are opened lazily here and in the ExecSQL overloads, and they stay
				// open until Dispose.
				if (this.OleDb_con.State != System.Data.ConnectionState.Open) OleDb_con.Open();
				System.Data.OleDb.OleDbCommand command = new System.Data.OleDb.OleDbCommand(SQL, this.OleDb_con);
				// ExecuteScalar returns the first column of the first row, or null when the query
				// returns no rows.
				return command.ExecuteScalar();
			}
			else
			{
				if (this.Odbc_con.State != System.Data.ConnectionState.Open) Odbc_con.Open();
				System.Data.Odbc.OdbcCommand command = new System.Data.Odbc.OdbcCommand(SQL, this.Odbc_con);
				return command.ExecuteScalar();
			}
		}

		/// <summary>
		/// Wykonuje SQL i zapisuje w obiekcie tabeli
		/// </summary>
		public void ExecSQL(string SQL, ref DataTable tabela)
		{
			ExecSQL(SQL, ref tabela, 30);
		}

		/// <summary>
		/// Wykonuje SQL i zapisuje w obiekcie tabeli
		/// </summary>
		public void ExecSQL(string SQL, ref DataTable tabela, int TimeOut)
		{
			// A null tabela is accepted. Either way, the caller's reference ends up pointing at a
			// new table from the DataSet, not at the one passed in.
			if (tabela == null) tabela = new DataTable();

			tabela.Clear();
			if (OleDb)
			{
				if (this.OleDb_con.State != System.Data.ConnectionState.Open) OleDb_con.Open();
				System.Data.DataSet d_set = new System.Data.DataSet();
				System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(SQL, OleDb_con);
				System.Data.OleDb.OleDbCommandBuilder commandb = new System.Data.OleDb.OleDbCommandBuilder(adapter);

				// TimeOut is in seconds, as for ADO.NET CommandTimeout. The two-argument overload
				// passes 30.
				adapter.SelectCommand.CommandTimeout = TimeOut;

				adapter.Fill(d_set, "table");
				tabela = d_set.Tables[0];
				adapter.Dispose();
			}
			else
			{
				if (this.Odbc_con.State != System.Data.ConnectionState.Open) Odbc_con.Open();
				System.Data.DataSet d_set = new System.Data.DataSet();
				System.Data.Odbc.OdbcDataAdapter adapter = new System.Data.Odbc.OdbcDataAdapter(SQL, this.Odbc_con);
				System.Data.Odbc.OdbcCommandBuilder commandb = new System.Data.Odbc.OdbcCommandBuilder(adapter);

				// Only the commands the adapter actually holds get the timeout. Fill itself runs
				// SelectCommand.
				if (adapter.SelectCommand != null) adapter.SelectCommand.CommandTimeout = TimeOut;
				if (adapter.UpdateCommand != null) adapter.UpdateCommand.CommandTimeout = TimeOut;
				if (adapter.InsertCommand != null) adapter.InsertCommand.CommandTimeout = TimeOut;
				if (adapter.DeleteCommand != null) adapter.DeleteCommand.CommandTimeout = TimeOut;

				adapter.Fill(d_set, "table");
				tabela = d_set.Tables[0];
				adapter.Dispose();
			}

			if (tabela == null) throw new Exception("tabela is null (2) !!!!");
		}

		/// <summary>
		/// Wykonuje wskazany skrypt SQL
		/// </summary>
		/// <param name="SQL">Szkrypt SQL</param>
		/// <param name="TimeOut">Wielkość timeout-a</param>
		public void ExecSQL(string SQL, int TimeOut)
		{
			if (OleDb)
			{
				if (this.OleDb_con.State != System.Data.ConnectionState.Open) OleDb_con.Open();
				System.Data.OleDb.OleDbCommand command = new System.Data.OleDb.OleDbCommand(SQL, OleDb_con);

				command.CommandTimeout = TimeOut;
				command.ExecuteNonQuery();
				command.Dispose();
			}
			else
			{
				if (this.Odbc_con.State != System.Data.ConnectionState.Open) Odbc_con.Open();
				System.Data.Odbc.OdbcCommand command = new System.Data.Odbc.OdbcCommand(SQL, Odbc_con);
				command.CommandTimeout = TimeOut;
				command.ExecuteNonQuery();
				command.Dispose();
			}
		}

		/// <summary>
		/// Wykonuje wskazany skrypt SQL
		/// </summary>
		/// <param name="SQL">Szkrypt SQL</param>
		public void ExecSQL(string SQL)
		{
			ExecSQL(SQL, 30);
		}

		/// <summary>
		/// Klonuje obiekt bazy danych
		/// </summary>
		public object Clone()
		{
			// The copy gets its own connection, not yet opened, so it can be used and disposed
			// separately from this one.
			return new PostgreSQL(Server, DataBase, User, Password, OleDb);
		}

		/// <summary>
		/// Closes and disposes only the connection of the kind chosen at construction.
		/// </summary>
		public void Dispose()
		{
			if (OleDb)
			{
				this.OleDb_con.Close();
				this.OleDb_con.Dispose();
			}
			else
			{
				this.Odbc_con.Close();
				this.Odbc_con.Dispose();
			}
		}
	}
}
