// Stand-in for Microsoft SQL Server, which can't be had here: a plain TDS 7.x server on
// 127.0.0.1 that lets MsSQL (System.Data.SqlClient) run for real. Each database is an SQLite
// file in the data folder, and the SQL is computed by SQLite; the system objects MsSQL asks for
// are answered from the stand-in's own state (see Database.cs).
// Usage: SqlServer [--port 1433] --data FOLDER --login NAME --password PASSWORD
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = 1433;
            string data = "data", login = "sa", password = "";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    case "--login": login = args[i + 1]; break;
                    case "--password": password = args[i + 1]; break;
                    default: throw new ArgumentException("Unknown setting " + args[i]);
                }
            }

            Database.Init(data);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1," + port + ", data in " + Database.Folder);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new Session(client, login, password).Run()) { IsBackground = true }.Start();
            }
        }
    }
}
