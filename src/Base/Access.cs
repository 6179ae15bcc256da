/*
 * Runs SQL against a Jet database file over OLE DB, opening the one connection for each call and
 * closing it again. The query overload fills a table, and the other runs a statement that returns
 * no rows. Both show an OleDbException in a message box and return false instead of throwing it.
 */
using System;
using System.Data;

using System.Data.OleDb;
using System.Windows.Forms;

namespace RenvaVik.Base
{
	public class Access
	{
		private OleDbConnection con;
		public Access(String File)
		{
			con = new OleDbConnection();
			con.ConnectionString = "Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Registry Path=;Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Database Password=;Data Source=" + File + ";Password=;Jet OLEDB:Engine Type=5;Jet OLEDB:Global Bulk Transactions=1;Provider=\"Microsoft.Jet.OLEDB.4.0\";Jet OLEDB:System database=;Jet OLEDB:SFP=False;Extended Properties=;Mode=Share Deny None;Jet OLEDB:New Database Password=;Jet OLEDB:Create System Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;User ID=Admin;Jet OLEDB:Encrypt Database=False";
		}

		/// <summary>
		/// tabela must not be null, because Clear is called on it first. On success the caller's
		/// reference is replaced by the new table named wynik, so the cleared original is not
		/// refilled.
		/// </summary>
		public Boolean ExecSQL(String SQL, ref DataTable tabela)
		{
			try
			{
				tabela.Clear();
				con.Open();

				OleDbDataAdapter adapter = new OleDbDataAdapter(SQL, con);
				DataSet dataSet = new DataSet("baza");
				adapter.Fill(dataSet, "wynik");

				tabela = dataSet.Tables["wynik"];
				con.Close();
				return true;
			}
			catch (OleDbException exc)
			{
				con.Close();
				MessageBox.Show(exc.Message);
				return false;
			}
		}

		public Boolean ExecSQL(String SQL)
		{
			try
			{
				con.Open();
				OleDbCommand command = new OleDbCommand(SQL, con);


				command.ExecuteNonQuery();


				con.Close();

				command.Dispose();

				return true;
			}
			catch (OleDbException exc)
			{
				con.Close();
				MessageBox.Show(exc.Message);
				return false;
			}
		}
	}
}
