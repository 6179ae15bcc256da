/*
 * Tests the exception report form. ReportServer.exe runs under mono on a free local port, and
 * http_proxy is pointed at it. The report the form sends is then expected to reach the file with
 * the comment and exception details intact. With no listener, sending is expected to fail with an
 * error box, and the mail button to fail too. The close button hides the form, and Konwersja's
 * escaping is checked on examples.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using RenvaVik.Exceptions;
using Xunit;
using static RenvaVik.Tests.WinFormsHelper;

namespace RenvaVik.Tests
{
    public class ExceptionTests
    {
        private static int FreePort()
        {
            // Port 0 lets the system pick a free port. The listener is stopped at once so the
            // report server can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void UseProxy(int port)
        {
            // DefaultWebProxy is rebuilt from the system settings after the variable changes, so
            // the form's request goes to the chosen local port.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
        }

        private static string Click(formException form, string button)
        {
            string message = null;
            CloseMessageBox(text => message = text);
            Find<Button>(form, button).PerformClick();
            return message;
        }

        private static formException Shown(string comment)
        {
            formException form;
            try
            {
                // The exception is thrown and caught so it carries a stack trace and a Source,
                // which the report is checked for.
                throw new InvalidOperationException("Błąd testowy");
            }
            catch (Exception ex)
            {
                form = new formException(ex);
            }
            form.Show();
            Find<TextBox>(form, "textBox1").Text = comment;
            return form;
        }

        [Fact]
        public void SendingAReportDeliversTheCommentAndTheException()
        {
            int port = FreePort();
            string file = Path.GetTempFileName();
            Process server = Process.Start(new ProcessStartInfo("mono", string.Format("ReportServer.exe {0} \"{1}\"", port, file))
            {
                UseShellExecute = false,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            });
            try
            {
                // Waits up to 100 tries of 100 ms each, about 10 seconds, for the server to accept
                // connections.
                for (int i = 0; i < 100 && !Listening(port); i++) Thread.Sleep(100);
                UseProxy(port);
                using (formException form = Shown("Zażółć gęślą jaźń & <koniec> #1"))
                {
                    Assert.StartsWith("Dziekujemy!", Click(form, "btn_Wyslij"));
                    string report = File.ReadAllText(file);
                    // The comment mixes Polish letters, &, <, > and #, to show that escaping on
                    // the way does not change the text that arrives.
                    Assert.Contains("comm: Zażółć gęślą jaźń & <koniec> #1\n", report);
                    Assert.Contains("exct: Message:\nBłąd testowy\nSource:\nRenvaVik.Tests\nStacktrace:\n", report);
                    Assert.Contains("name: ", report);
                }
            }
            finally
            {
                server.Kill();
                File.Delete(file);
            }
        }

        private static bool Listening(int port)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port)) return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        [Fact]
        public void AFailedSendOrMailEndsInAnErrorBoxAndCloseClosesTheForm()
        {
            // The proxy points at a free port with nothing listening, so sending the report fails.
            UseProxy(FreePort());
            using (formException form = Shown("komentarz"))
            {
                Assert.StartsWith("Nie udało sie wysłać raportu !", Click(form, "btn_Wyslij"));
                // After the failure the wait cursor must be switched back off.
                Assert.False(Application.UseWaitCursor);

                Assert.StartsWith("Nie mogę uruchomić domyślnego programu pocztowego dla adresu error@reports.example", Click(form, "btn_Mail"));

                Find<Button>(form, "btn_Zamknij").PerformClick();
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void KonwersjaEscapesOnlyItsListedCharacters()
        {
            // Space becomes %20, & becomes %26, and CR LF becomes %0D%0A.
            Assert.Equal("a%20b%26c%23d%3Ce%3Ef%22g%60h%0D%0A", formException.Konwersja("a b&c#d<e>f\"g`h\r\n"));
            // Polish letters each become one byte code, for example Ą becomes %A5.
            Assert.Equal("%A5%B9%C6%E6%CA%EA%A3%B3%D1%F1%D3%F3%8C%9C%8F%9F%AF%BF", formException.Konwersja("ĄąĆćĘęŁłŃńÓóŚśŹźŻż"));
            // Here + becomes %2B, while =, ? and % are kept, so the %25 already in the input
            // passes through unchanged.
            Assert.Equal("x%2By=z%25?", formException.Konwersja("x+y=z%25?"));
        }
    }
}
