// Stand-in for the server behind http://reports.example/error.php, where formException sends its
// error reports: it takes the request as an HTTP proxy receives it (http_proxy points at it),
// and appends each report to a file as one block of "field: value" lines.
// Usage: ReportServer PORT FILE
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace ReportServer
{
    static class Program
    {
        const string ReportUrl = "http://reports.example/error.php?";

        static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            string file = args[1];
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("ReportServer listening on 127.0.0.1:" + port);

            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    string requestLine = ReadHead(stream);
                    string[] parts = requestLine.Split(' ');
                    bool isReport = parts.Length == 3 && parts[1].StartsWith(ReportUrl, StringComparison.Ordinal);
                    if (isReport)
                        File.AppendAllText(file, Report(parts[1].Substring(ReportUrl.Length)), new UTF8Encoding(false));

                    string body = isReport ? "OK" : "Not Found";
                    byte[] answer = Encoding.ASCII.GetBytes(string.Format(
                        "HTTP/1.1 {0}\r\nContent-Type: text/plain\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n{2}",
                        isReport ? "200 OK" : "404 Not Found", body.Length, body));
                    stream.Write(answer, 0, answer.Length);
                }
            }
        }

        /// <summary>Reads the request's head and gives its first line.</summary>
        static string ReadHead(Stream stream)
        {
            List<byte> head = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                head.Add((byte)b);
                int n = head.Count;
                if (n >= 4 && head[n - 4] == '\r' && head[n - 3] == '\n' && head[n - 2] == '\r' && head[n - 1] == '\n')
                    break;
            }
            string text = Encoding.ASCII.GetString(head.ToArray());
            int end = text.IndexOf("\r\n", StringComparison.Ordinal);
            return end < 0 ? text : text.Substring(0, end);
        }

        static string Report(string query)
        {
            StringBuilder report = new StringBuilder();
            foreach (string field in query.Split('&'))
            {
                int equals = field.IndexOf('=');
                if (equals < 0) continue;
                report.Append(field.Substring(0, equals)).Append(": ").Append(Decode(field.Substring(equals + 1))).Append('\n');
            }
            return report.Append('\n').ToString();
        }

        /// <summary>Turns each %XX into its windows-1250 character; '+' stays '+'.</summary>
        static string Decode(string value)
        {
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '%' && i + 2 < value.Length && Uri.IsHexDigit(value[i + 1]) && Uri.IsHexDigit(value[i + 2]))
                {
                    bytes.Add(Convert.ToByte(value.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                    bytes.Add((byte)value[i]);
            }
            return Encoding.GetEncoding(1250).GetString(bytes.ToArray());
        }
    }
}
