#define DEBUG
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using System.Runtime.InteropServices;
using RenvaVik.Functions;
using System.Threading;

namespace RenvaVik.Base
{
    public class MsSQL : ICloneable, IDisposable
    {

        /// Windows API Beep function
        [DllImport("Kernel32.dll")]
        public static extern bool Beep(int dwFreq, int dwDuration);

        public string sServer;
        public string sDataBase;
        public string sUser;
        public string sPassword;
        public string sApplicationName;

        public SqlConnection con;
        private bool isOpen;

        private string sLogPath = "";
        private object QueryLock = new object();

        private string SqlConStr = "";
        public bool ReQueryAfterError = false;
        public int ConTimeOut = 1000;

        public MsSQL(string Server, string DataBase, string User, string Password)
        {
            sServer = Server;
            sDataBase = DataBase;
            sUser = User;
            sPassword = Password;
            sApplicationName = "No Name";
            con = new SqlConnection();

            SqlConStr = "Server = " + Server + "; Database = " + DataBase + "; User ID = " + User + "; Password = " + Password + "; Trusted_Connection = False; Connect Timeout = 8;";
            con.ConnectionString = SqlConStr;
            isOpen = false;
        }

        public MsSQL(string Server, string DataBase, string User, string Password, string AplicationName)
        {
            sServer = Server;
            sDataBase = DataBase;
            sUser = User;
            sPassword = Password;
            sApplicationName = AplicationName;
            con = new SqlConnection();

            SqlConStr = "Application Name=" + AplicationName + ";Server = " + Server + "; Database = " + DataBase + "; User ID = " + User + "; Password = " + Password + "; Trusted_Connection = False;Connect Timeout = 8;";
            con.ConnectionString = SqlConStr;
            isOpen = false;
        }

        public MsSQL(string Server, string DataBase, string User, string Password, string AplicationName, bool Asynchronous)
        {
            sServer = Server;
            sDataBase = DataBase;
            sUser = User;
            sPassword = Password;
            sApplicationName = AplicationName;
            con = new SqlConnection();

            SqlConStr = (Asynchronous ? "Asynchronous Processing=true;" : "") + "Application Name=" + AplicationName + ";Server = " + Server + "; Database = " + DataBase + "; User ID = " + User + "; Password = " + Password + "; Trusted_Connection = False;";
            con.ConnectionString = SqlConStr;
            isOpen = false;
        }

        public MsSQL(string StringConnection)
        {
            con = new SqlConnection();
            SqlConStr = StringConnection; 
            con.ConnectionString = StringConnection;
            // Clone, ChangeDataBase and the data folder calls build their connections from these fields.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(StringConnection);
            sServer = builder.DataSource;
            sDataBase = builder.InitialCatalog;
            sUser = builder.UserID;
            sPassword = builder.Password;
            sApplicationName = builder.ApplicationName;
            isOpen = false;
        }

        public string GetConnectionString()
        {
            return SqlConStr;
        }

        public void LogPath(string Path)
        {
            sLogPath = Path;
        }

        public bool IsAlive()
        {
            try
            {
                con.Open();
                con.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool IsAlive(out string ErrorText)
        {
            try
            {
                con.Open();
                con.Close();
                ErrorText = "Połączenie nawiązane.";
                return true;
            }
            catch (Exception ex)
            {
                ErrorText = ex.Message;
                return false;
            }
        }

        public static string[] ListAvailableDatabases(string Serwer, string Login, string Pass)
        {
            SqlConnection sqlCon = new SqlConnection();
            try
            {
                DataTable Tabela = new DataTable();

                Tabela.Clear();
                sqlCon.ConnectionString = "packet size=4096;user id=" + Login + ";application name=wiz;data source=" + Serwer + ";password=" + Pass + ";persist security info=False;initial catalog=master";
                sqlCon.Open();
                SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM master..sysdatabases", sqlCon);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet, "tabelka");
                Tabela = dataSet.Tables["tabelka"];
                adapter.Dispose();

                string[] Wynik = new string[Tabela.Rows.Count];
                for (int i = 0; i < Tabela.Rows.Count; i++)
                {
                    Wynik[i] = Tabela.Rows[i]["name"].ToString();
                }
                return Wynik;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return new string[0];
            }
            finally
            {
                sqlCon.Dispose();
            }
        }

        public bool Exist_Table(string table)
        {
            string SQL = "select count(*) from INFORMATION_SCHEMA.tables where table_name = @table";

            SqlCommand cmd = new SqlCommand(SQL, con);
            cmd.Parameters.AddWithValue("@table", table ?? "");
            return ((int)ExecCommandScalar(cmd)) > 0;
        }

        public bool Exist_Table_Column(string table, string column)
        {

            string SQL = "select count(*) from INFORMATION_SCHEMA.columns " + "where table_name = @table and column_name = @column";

            SqlCommand cmd = new SqlCommand(SQL, con);
            cmd.Parameters.AddWithValue("@table", table ?? "");
            cmd.Parameters.AddWithValue("@column", column ?? "");
            return ((int)ExecCommandScalar(cmd)) > 0;
        }

        public void OpenDataBase()
        {
            isOpen = true;
            con.Open();
        }

        public void CloseDataBase()
        {
            isOpen = false;
            con.Close();
        }

        public bool ChangeDataBase(string DataBase)
        {
            string fallBackConStr;

            // SqlConStr, not con.ConnectionString, which leaves out the password once the connection has opened.
            fallBackConStr = SqlConStr;
            try
            {
                con.Close();
                string conStr = "packet size=4096;user id=" + sUser + ";data source=" + sServer + ";password=" + sPassword +
                    ";persist security info=False;application name=" + sApplicationName + ";initial catalog=" + DataBase;
                con.ConnectionString = conStr;
                con.Open();
                sDataBase = DataBase;
                SqlConStr = conStr;
                return true;
            }
            catch
            {
                con.ConnectionString = fallBackConStr;
                return false;
            }
        }

        public ConnectionState StanPolaczenia()
        {
            return con.State;
        }

        public object ExecSQLScalar(String SQL)
        {
#if(DEBUG)
            System.Diagnostics.Debug.WriteLine(SQL);
#endif
            return ExecCommandScalar(new SqlCommand(SQL, con));
        }

        /// <summary>
        /// Runs the command under the query lock, opening the connection as needed and closing it
        /// afterwards unless OpenDataBase keeps it open; the command is disposed.
        /// </summary>
        private object ExecCommandScalar(SqlCommand cmd)
        {
            lock (QueryLock)
            {
                if (con.State != ConnectionState.Open)
                    con.Open();
                try
                {
                    return cmd.ExecuteScalar();
                }
                finally
                {
                    cmd.Dispose();
                    if (isOpen == false)
                        con.Close();
                }
            }
        }

        public void ExecSQL(string SQL, ref DataTable tabela)
        {
            ExecSQL(SQL, ref tabela, 30);
        }

        public void ExecSQL(string SQL, ref DataTable tabela, int TimeOut)
        {
            if (tabela == null) tabela = new DataTable();
            tabela.Clear();
            // The lock takes in the open and the close too, so that no other thread closes the
            // shared connection while a query runs.
            lock (QueryLock)
            {
                if (con.State != ConnectionState.Open)
                    con.Open();
                try
                {
                    DataSet dataSet;
                    SqlDataAdapter adapter;
                    SqlCommandBuilder builder;

                    dataSet = new DataSet();
                    adapter = new SqlDataAdapter(SQL, con);
                    builder = new SqlCommandBuilder(adapter);
                    adapter.SelectCommand.CommandTimeout = TimeOut;
                    adapter.Fill(dataSet, "table");
                    tabela = dataSet.Tables[0];
                    adapter.Dispose();
                    builder.Dispose();
                }
                catch (SqlException ex)
                {
                    if (con.State == System.Data.ConnectionState.Closed || con.State == ConnectionState.Broken)
                    {
                        // A broken connection opens only after a close; the call below opens it.
                        con.Close();
                        ExecSQL(SQL, ref tabela, TimeOut);
                    }
                    else
                    {
                        throw ex;
                    }
                }
                finally
                {
                    if (isOpen == false)
                        con.Close();
                }
            }
        }

        public void ExecSQL(string SQL, int TimeOut)
        {
            lock (QueryLock)
            {
                if (con.State != ConnectionState.Open)
                    con.Open();
                try
                {
                    SqlCommand cmd;

                    cmd = new SqlCommand(SQL, con);
                    cmd.CommandTimeout = TimeOut;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
                catch (SqlException ex)
                {
                    if (con.State == System.Data.ConnectionState.Closed || con.State == ConnectionState.Broken)
                    {
                        con.Close();
                        ExecSQL(SQL, TimeOut);
                    }
                    else throw ex;
                }
                finally
                {
                    if (isOpen == false)
                        con.Close();
                }
            }
        }

        public void ExecSQL(string SQL)
        {
            ExecSQL(SQL, 30);
        }

        public string DefaultDataDirectory()
        {
            MsSQL master = new MsSQL(sServer, "master", sUser, sPassword);
            string s = (string)master.ExecSQLScalar("SELECT filename FROM sysaltfiles WHERE name = 'master'");
            return s.Substring(0, s.LastIndexOf('\\') + 1);
        }

        public string DataDirectoryFromArch(string Plik, string Baza)
        {
            MsSQL master = new MsSQL(sServer, "master", sUser, sPassword);
            DataTable dt = new DataTable();
            master.ExecSQL("RESTORE FILELISTONLY FROM disk = '" + (Plik ?? "").Replace("'", "''") + "'", ref dt);
            string s = dt.Select("LogicalName = '" + (Baza ?? "").Replace("'", "''") + "'")[0]["PhysicalName"].ToString();
            return s.Substring(0, s.LastIndexOf('\\') + 1);
        }

        #region ICloneable Members

        public object Clone()
        {
            return new MsSQL(sServer, sDataBase, sUser, sPassword, sApplicationName);
        }
        #endregion

     
        #region IDisposable Members

        public void Dispose()
        {
            con.Close();
            con.Dispose();
        }
        #endregion

        public static string TestConnectMessage = "";
    }
}
