// Part of the SQL Server stand-in: the databases, each an SQLite file NAME.mdf in the data
// folder, and the SQL run on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>One result set: column names and rows.</summary>
    class ResultSet
    {
        public string[] Columns;
        public List<object[]> Rows = new List<object[]>();
    }

    class SqlError : Exception
    {
        public int Number;
        public byte Class;

        public SqlError(int number, byte @class, string message) : base(message)
        {
            Number = number;
            Class = @class;
        }
    }

    static class Database
    {
        public static string Folder;

        /// <summary>Each database file records its own name and path, so a copy of it is a backup.</summary>
        const string FileTable = "__database_file";

        public static void Init(string folder)
        {
            Folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(Folder);
            if (!Exists("master")) Create("master");
        }

        static string FileOf(string name)
        {
            return Path.Combine(Folder, name + ".mdf");
        }

        /// <summary>The file as SQL Server reports it: a Windows path, with backslashes.</summary>
        static string WindowsPath(string name)
        {
            return FileOf(name).Replace('/', '\\');
        }

        public static bool Exists(string name)
        {
            return Regex.IsMatch(name, @"^\w+$") && File.Exists(FileOf(name));
        }

        static IEnumerable<string> Names()
        {
            return Directory.GetFiles(Folder, "*.mdf").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n);
        }

        static void Create(string name)
        {
            using (SqliteConnection db = new SqliteConnection("Data Source=" + FileOf(name)))
            {
                db.Open();
                Run(db, "CREATE TABLE " + FileTable + " (name TEXT, path TEXT); INSERT INTO " + FileTable + " VALUES (@name, @path)",
                    new Dictionary<string, object> { { "@name", name }, { "@path", WindowsPath(name) } });
            }
        }

        public static SqliteConnection Open(string name)
        {
            SqliteConnection db = new SqliteConnection("Data Source=" + FileOf(name));
            db.Open();
            // These system tables carry only the columns created here. SQL Server's
            // INFORMATION_SCHEMA.TABLES and COLUMNS, sysdatabases and sysaltfiles have many more,
            // so a query naming any other column fails here.
            Run(db, "ATTACH ':memory:' AS INFORMATION_SCHEMA;" +
                "CREATE TABLE INFORMATION_SCHEMA.tables (table_name TEXT);" +
                "CREATE TABLE INFORMATION_SCHEMA.columns (table_name TEXT, column_name TEXT);" +
                "CREATE TABLE INFORMATION_SCHEMA.sysdatabases (name TEXT);" +
                "CREATE TABLE INFORMATION_SCHEMA.sysaltfiles (name TEXT, filename TEXT)", null);
            return db;
        }

        /// <summary>Runs a batch on the database and gives its result sets and the rows it changed.</summary>
        public static List<ResultSet> Execute(SqliteConnection db, string sql, Dictionary<string, object> parameters, out int changed)
        {
            changed = -1;
            Match create = Regex.Match(sql, @"^\s*CREATE\s+DATABASE\s+\[?(\w+)\]?\s*;?\s*$", RegexOptions.IgnoreCase);
            if (create.Success)
            {
                if (Exists(create.Groups[1].Value))
                    throw new SqlError(1801, 16, "Database '" + create.Groups[1].Value + "' already exists. Choose a different database name.");
                Create(create.Groups[1].Value);
                return new List<ResultSet>();
            }

            Match restore = Regex.Match(sql, @"^\s*RESTORE\s+FILELISTONLY\s+FROM\s+DISK\s*=\s*'((?:[^']|'')*)'\s*;?\s*$", RegexOptions.IgnoreCase);
            if (restore.Success)
                return FileList(restore.Groups[1].Value.Replace("''", "'"));

            // The system objects are filled from this server's own state before each batch.
            Run(db, "DELETE FROM INFORMATION_SCHEMA.tables; DELETE FROM INFORMATION_SCHEMA.columns;" +
                "DELETE FROM INFORMATION_SCHEMA.sysdatabases; DELETE FROM INFORMATION_SCHEMA.sysaltfiles;" +
                "INSERT INTO INFORMATION_SCHEMA.tables SELECT name FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%' AND name <> '" + FileTable + "';" +
                "INSERT INTO INFORMATION_SCHEMA.columns SELECT t.table_name, c.name FROM INFORMATION_SCHEMA.tables t, pragma_table_info(t.table_name, 'main') c", null);
            foreach (string name in Names())
                Run(db, "INSERT INTO INFORMATION_SCHEMA.sysdatabases VALUES (@name); INSERT INTO INFORMATION_SCHEMA.sysaltfiles VALUES (@name, @path)",
                    new Dictionary<string, object> { { "@name", name }, { "@path", WindowsPath(name) } });

            // master..sysdatabases: the database part of a name is left to the attached schema.
            return Run(db, Regex.Replace(sql, @"\b\w+\.\.", ""), parameters, out changed);
        }

        /// <summary>RESTORE FILELISTONLY: the name and path that a copied database file records.</summary>
        static List<ResultSet> FileList(string file)
        {
            if (!File.Exists(file))
                throw new SqlError(3201, 16, "Cannot open backup device '" + file + "'. Operating system error 2(The system cannot find the file specified.).");
            using (SqliteConnection backup = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Mode = SqliteOpenMode.ReadOnly }.ToString()))
            {
                backup.Open();
                // This gives one row with only LogicalName and PhysicalName. SQL Server's RESTORE
                // FILELISTONLY returns a row for each file in the backup, with many more columns
                // such as the file type and size.
                List<ResultSet> sets = Run(backup, "SELECT name AS LogicalName, path AS PhysicalName FROM " + FileTable, null);
                return sets;
            }
        }

        static List<ResultSet> Run(SqliteConnection db, string sql, Dictionary<string, object> parameters)
        {
            int changed;
            return Run(db, sql, parameters, out changed);
        }

        static List<ResultSet> Run(SqliteConnection db, string sql, Dictionary<string, object> parameters, out int changed)
        {
            List<ResultSet> sets = new List<ResultSet>();
            try
            {
                using (SqliteCommand command = new SqliteCommand(sql, db))
                {
                    if (parameters != null)
                        foreach (KeyValuePair<string, object> parameter in parameters)
                            command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount == 0) continue;
                            ResultSet set = new ResultSet { Columns = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray() };
                            while (reader.Read())
                            {
                                object[] row = new object[reader.FieldCount];
                                reader.GetValues(row);
                                set.Rows.Add(row);
                            }
                            sets.Add(set);
                        } while (reader.NextResult());
                        changed = reader.RecordsAffected;
                    }
                }
            }
            catch (SqliteException e)
            {
                // Every SQLite error comes out as number 50000, class 16, with SQLite's own
                // message. SQL Server gives each error its own number and text.
                throw new SqlError(50000, 16, e.Message);
            }
            return sets;
        }
    }
}
