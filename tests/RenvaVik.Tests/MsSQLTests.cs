/*
 * Integration tests for RenvaVik.Base.MsSQL against a live SQL Server reached with the sa login.
 * Connect is the shared factory, and each test disposes its instances through using blocks. The
 * tests cover connection checks and their error text, statements, DataTable queries and scalars,
 * schema lookups, cloning, use from two threads, switching databases and locating data folders.
 * They share server state: the osoby table lives in master, and the druga database is created once
 * and then kept.
 */
using System.Data;
using System.IO;
using RenvaVik.Base;
using Xunit;

namespace RenvaVik.Tests
{
    /// <summary>Runs against the SQL Server stand-in that scripts/test.sh starts on 127.0.0.1,1433.</summary>
    public class MsSQLTests
    {
        /// <summary>
        /// Host and port are separated by a comma, which is the form SqlClient uses for a TCP port.
        /// </summary>
        private const string Server = "127.0.0.1,1433";

        /// <summary>
        /// The defaults connect as sa to master. Passing a wrong password or an unknown database
        /// gives the failure cases.
        /// </summary>
        private static MsSQL Connect(string database = "master", string password = "Renvavik.1")
        {
            return new MsSQL(Server, database, "sa", password);
        }

        [Fact]
        public void MsSQLConnectsAndTellsWhyItCannot()
        {
            string text;
            using (MsSQL db = Connect())
            {
                Assert.True(db.IsAlive());
                // The out overload is called twice to show that repeated checks on one instance
                // keep succeeding.
                Assert.True(db.IsAlive(out text));
                Assert.True(db.IsAlive(out text));
            }
            using (MsSQL db = Connect(password: "złe"))
            {
                Assert.False(db.IsAlive(out text));
                // On failure, the out text carries the server's error message, checked here by its
                // start.
                Assert.StartsWith("Login failed for user 'sa'.", text);
            }
            using (MsSQL db = Connect("brak"))
            {
                Assert.False(db.IsAlive(out text));
                Assert.Contains("Cannot open database \"brak\"", text);
            }
        }

        [Fact]
        public void MsSQLRunsStatementsQueriesAndScalars()
        {
            // A 9000-character value checks that long text comes back whole, not cut at some fixed
            // length.
            string longText = new string('ż', 9000);
            using (MsSQL db = Connect())
            {
                // DROP IF EXISTS lets the test rerun on a server that still has the table from an
                // earlier run.
                db.ExecSQL("DROP TABLE IF EXISTS osoby");
                db.ExecSQL("CREATE TABLE osoby (id INTEGER, nazwa TEXT, waga REAL, duza INTEGER)");
                db.ExecSQL("INSERT INTO osoby VALUES (1, 'Zażółć', 1.5, 5000000000), (2, NULL, 2, NULL)");
                db.ExecSQL("INSERT INTO osoby VALUES (3, '" + longText + "', 0, 1)");

                DataTable table = null;
                // The query overload fills a DataTable passed by ref; starting from null, the
                // method supplies the table.
                db.ExecSQL("SELECT * FROM osoby ORDER BY id", ref table);
                Assert.Equal(3, table.Rows.Count);
                // Cells come back as CLR values: id as int, waga as double, and SQL NULL as
                // DBNull.Value.
                Assert.Equal(1, table.Rows[0]["id"]);
                Assert.Equal("Zażółć", table.Rows[0]["nazwa"]);
                Assert.Equal(1.5, table.Rows[0]["waga"]);
                // 5000000000 is above Int32.MaxValue (2147483647), so the cell is expected as a
                // long.
                Assert.Equal(5000000000L, table.Rows[0]["duza"]);
                Assert.Equal(System.DBNull.Value, table.Rows[1]["nazwa"]);
                Assert.Equal(longText, table.Rows[2]["nazwa"]);
                // ExecSQLScalar returns object, and count(*) unboxes as int.
                Assert.Equal(3, (int)db.ExecSQLScalar("SELECT count(*) FROM osoby"));

                // A query on a missing table raises SqlException to the caller instead of failing
                // quietly.
                Assert.Throws<System.Data.SqlClient.SqlException>(() => db.ExecSQL("SELECT * FROM brak"));

                Assert.True(db.Exist_Table("osoby"));
                Assert.False(db.Exist_Table("brak"));
                Assert.True(db.Exist_Table_Column("osoby", "nazwa"));
                Assert.False(db.Exist_Table_Column("osoby", "brak"));

                // Clone gives a separate connection object that still reaches the same data.
                using (MsSQL clone = (MsSQL)db.Clone())
                {
                    Assert.NotSame(db.con, clone.con);
                    Assert.Equal(3, (int)clone.ExecSQLScalar("SELECT count(*) FROM osoby"));
                }
            }
            // An instance built from a full connection string must also produce a clone that logs
            // in and sees the osoby table.
            using (MsSQL db = new MsSQL("Server=" + Server + ";Database=master;User ID=sa;Password=Renvavik.1"))
            using (MsSQL clone = (MsSQL)db.Clone())
                Assert.Equal(3, (int)clone.ExecSQLScalar("SELECT count(*) FROM osoby"));
        }

        [Fact]
        public void MsSQLRunsQueriesFromTwoThreadsOnOneInstance()
        {
            using (MsSQL db = Connect())
            {
                // Both threads share this variable; an exception from either loop is stored here,
                // and a later one overwrites an earlier one.
                System.Exception error = null;
                System.Threading.ThreadStart queries = delegate
                {
                    try
                    {
                        for (int i = 0; i < 100; i++)
                        {
                            DataTable table = null;
                            db.ExecSQL("SELECT name FROM master..sysdatabases", ref table);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        error = ex;
                    }
                };
                // The same loop runs on a second thread and on the test thread at once against one
                // db, and 100 iterations each make overlap likely.
                System.Threading.Thread other = new System.Threading.Thread(queries);
                other.Start();
                queries();
                other.Join();
                Assert.Null(error);
                // Once both loops finish, StanPolaczenia must report Closed, so queries do not
                // leave the connection open.
                Assert.Equal(ConnectionState.Closed, db.StanPolaczenia());
            }
        }

        [Fact]
        public void MsSQLListsAndChangesDatabasesAndFindsDataFolders()
        {
            using (MsSQL db = Connect())
            {
                // druga is created only when absent, so reruns do not fail on CREATE DATABASE.
                if (!new System.Collections.Generic.List<string>(MsSQL.ListAvailableDatabases(Server, "sa", "Renvavik.1")).Contains("druga"))
                    db.ExecSQL("CREATE DATABASE druga");
                Assert.Contains("master", MsSQL.ListAvailableDatabases(Server, "sa", "Renvavik.1"));
                Assert.Contains("druga", MsSQL.ListAvailableDatabases(Server, "sa", "Renvavik.1"));

                Assert.True(db.ChangeDataBase("druga"));
                Assert.Equal("druga", db.con.Database);
                // ChangeDataBase returns false for an unknown database instead of throwing, and
                // Exist_Table still answers afterwards.
                Assert.False(db.ChangeDataBase("brak"));
                Assert.False(db.Exist_Table("brak"));
                Assert.True(db.ChangeDataBase("master"));
                Assert.Equal("master", db.con.Database);

                // The data folder comes back as a backslash-terminated path. Swapping the
                // separators lets File.Exists check it where paths use forward slashes.
                string folder = db.DefaultDataDirectory();
                Assert.EndsWith("\\", folder);
                string unixFolder = folder.Replace('\\', '/');
                Assert.True(File.Exists(unixFolder + "druga.mdf"));

                // A temp copy of druga's .mdf is passed as the archive, and DataDirectoryFromArch
                // must report the same folder the server uses.
                string backup = Path.GetTempFileName();
                File.Copy(unixFolder + "druga.mdf", backup, true);
                Assert.Equal(folder, db.DataDirectoryFromArch(backup, "druga"));
                File.Delete(backup);
            }
        }
    }
}
