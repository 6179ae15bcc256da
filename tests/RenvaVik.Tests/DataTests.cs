/*
 * Covers two data layers. Access is tested on a fresh temporary .mdb file: it creates a table,
 * stores Polish text, reads it back, and reports a bad statement through a message box. PostgreSQL
 * is tested through both ODBC and OLE DB for statements, queries, scalars, clones on their own
 * connections, and a refused login.
 */
using System;
using System.Data;
using System.IO;
using RenvaVik.Base;
using Xunit;
using static RenvaVik.Tests.WinFormsHelper;

namespace RenvaVik.Tests
{
    public class AccessTests
    {
        [Fact]
        public void AccessRunsStatementsAndQueriesAndShowsItsErrors()
        {
            // A GUID in the name keeps runs from sharing a file, and the finally block removes the
            // file.
            string file = Path.Combine(Path.GetTempPath(), "renvavik-" + Guid.NewGuid().ToString("N") + ".mdb");
            try
            {
                Access access = new Access(file);
                Assert.True(access.ExecSQL("CREATE TABLE osoby (id INTEGER, nazwisko TEXT)"));
                Assert.True(access.ExecSQL("INSERT INTO osoby VALUES (1, 'Kowalski')"));
                Assert.True(access.ExecSQL("INSERT INTO osoby VALUES (2, 'Żółkiewski')"));

                DataTable table = new DataTable();
                Assert.True(access.ExecSQL("SELECT id, nazwisko FROM osoby ORDER BY id", ref table));
                Assert.Equal(2, table.Rows.Count);
                Assert.Equal("Żółkiewski", table.Rows[1]["nazwisko"]);

                string message = null;
                // The failing insert is expected to return false and report through a message box.
                // The box's text is captured here so that the missing table's name can be checked.
                CloseMessageBox(text => message = text);
                Assert.False(access.ExecSQL("INSERT INTO brak VALUES (1)"));
                Assert.Contains("brak", message);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }

    /// <summary>Runs against the cluster that scripts/test.sh starts on 127.0.0.1:5432.</summary>
    public class PostgreSQLTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PostgreSQLRunsStatementsQueriesScalarsAndClones(bool oleDb)
        {
            string name = oleDb ? "oledb" : "odbc";
            using (PostgreSQL db = new PostgreSQL("127.0.0.1", "postgres", "renvavik", "renvavik", oleDb))
            {
                Assert.True(db.IsAlive());
                // Each theory case works on its own table, named after its driver, and drops that
                // table first so reruns start empty.
                db.ExecSQL("DROP TABLE IF EXISTS " + name + "; CREATE TABLE " + name + " (id int, nazwa text)");
                db.ExecSQL("INSERT INTO " + name + " VALUES (1, 'pierwszy'), (2, 'Zażółć')", 10);

                // The table starts as null, so ExecSQL is expected to create it and pass it back
                // through ref.
                DataTable table = null;
                db.ExecSQL("SELECT id, nazwa FROM " + name + " ORDER BY id", ref table);
                Assert.Equal(2, table.Rows.Count);
                Assert.Equal("Zażółć", table.Rows[1]["nazwa"]);
                Assert.Equal(2L, Convert.ToInt64(db.ExecSQLScalar("SELECT count(*) FROM " + name)));

                using (PostgreSQL clone = (PostgreSQL)db.Clone())
                {
                    Assert.Equal(oleDb, clone.OleDb);
                    // Different backend process ids show that the clone opened a separate
                    // connection.
                    Assert.NotEqual(db.ExecSQLScalar("SELECT pg_backend_pid()"), clone.ExecSQLScalar("SELECT pg_backend_pid()"));
                }

                // Only the OLE DB case is expected to throw DbException on a missing table; the
                // ODBC case is not checked for it.
                if (oleDb)
                    Assert.ThrowsAny<System.Data.Common.DbException>(() => db.ExecSQL("SELECT * FROM brak"));
            }

            // A wrong password is expected to make IsAlive return false rather than throw.
            using (PostgreSQL wrong = new PostgreSQL("127.0.0.1", "postgres", "renvavik", "złe", oleDb))
                Assert.False(wrong.IsAlive());
        }
    }
}
