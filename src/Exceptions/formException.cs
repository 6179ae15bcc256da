/*
 * Error dialog that lists an exception's message, source and stack trace and lets the user add a
 * description, then send it either as an HTTP GET whose query string carries the report or as a
 * mailto link opened by the default mail handler. Both routes encode their text through Konwersja,
 * which emits each byte through DajKod. The exception is kept in Exp from construction so the send
 * handlers can read it later.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;

namespace RenvaVik.Exceptions
{
	public partial class formException : System.Windows.Forms.Form
	{
		public formException(Exception Exp)
		{
			// The text box is filled only after InitializeComponent, because txt_Exception does
			// not exist before it.
			this.Exp = Exp;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			string[] lines = { "Message: ", Exp.Message, "Source:", Exp.Source, "Stacktrace:", Exp.StackTrace };
			txt_Exception.Lines = lines;
		}
		
		private void btn_Wyslij_Click(object sender, EventArgs e)
		{
			try
			{
				// Each field value is encoded on its own and only the '&' and '=' separators stay
				// raw; an '&' inside the user's comment becomes %26, so it cannot split the query.
				string s = "";
				s += "name=" + Konwersja(System.Windows.Forms.Application.ProductName);
				s += "&ver=" + Konwersja(System.Windows.Forms.Application.ProductVersion);
				s += "&path=" + Konwersja(System.Windows.Forms.Application.StartupPath);
				s += "&excd=" + Konwersja(DateTime.Now.ToString());
				s += "&comm=" + Konwersja(textBox1.Text);

                // The exception text is joined with '\n', which Konwersja turns into %0A.
                string ss = "Message:\n" + Exp.Message;
                ss += "\nSource:\n" + Exp.Source;
                ss += "\nStacktrace:\n" + Exp.StackTrace;
                s += "&exct=" + Konwersja(ss);

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://reports.example/error.php?" + s);
                // Timeout is in milliseconds, so the request gives up after six seconds and lands
                // in the catch block.
                req.Timeout = 6000;
                // DoEvents lets the wait cursor appear before GetResponse blocks the UI thread.
                System.Windows.Forms.Application.UseWaitCursor = true;
                Application.DoEvents();
				// The response body is not read; closing it finishes the request, and a failure,
				// including an error status, throws into the catch.
				req.GetResponse().Close();
                System.Windows.Forms.Application.UseWaitCursor = false;
           		System.Windows.Forms.MessageBox.Show("Dziekujemy!\n\nPrzesłany opis błędu zostanie przekazany naszym analitykom\ni poprawiony w kolejnej wersji programu","", MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				// The cursor is reset here too, since an exception skips the reset after
				// GetResponse.
				System.Windows.Forms.Application.UseWaitCursor = false;
           		System.Windows.Forms.MessageBox.Show("Nie udało sie wysłać raportu !\n\n" + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		private void btn_Zamknij_Click(object sender, EventArgs e)
		{
			Close();
		}
		
        /// <summary>
        /// Replaces the listed characters with %XX, using the byte given for each, and any other
        /// non-ASCII one with its windows-1250 byte; every other character is copied unchanged, '%'
        /// too, so a second pass changes nothing. For example "a b&amp;c" becomes "a%20b%26c". A
        /// null argument throws at ToCharArray.
        /// </summary>
        public static string Konwersja(string p)
        {
            // Each input character adds either itself or one three-character %XX group, so the
            // output is between one and three times the input length.
            string S = "";
            char Znak;
            char[] Znaki = p.ToCharArray();

            for (int i = 0; i < Znaki.Length; i++)
            {
                Znak = Znaki[i];
                switch (Znak)
                {
                    // Each case emits the fixed byte written in its call; characters with no case
                    // fall to the default branch.
                    case '`':
                        S += DajKod(96);
                        break;
                    case '"':
                        S += DajKod(34);
                        break;
                    case '<':
                        S += DajKod(60);
                        break;
                    case '>':
                        S += DajKod(62);
                        break;
                    case '&':
                        S += DajKod(38);
                        break;
                    case '#':
                        S += DajKod(35);
                        break;
                    case '+':
                        S += DajKod(43);
                        break;

                    case 'Ę': 
                        S += DajKod(202); 
                        break;
                    case 'ę': 
                        S += DajKod(234); 
                        break;
                    case 'Ó': 
                        S += DajKod(211); 
                        break;
                    case 'ó': 
                        S += DajKod(243); 
                        break;
                    case 'Ą': 
                        S += DajKod(165); 
                        break;
                    case 'ą': 
                        S += DajKod(185); 
                        break;
                    case 'Ć': 
                        S += DajKod(198); 
                        break;
                    case 'ć': 
                        S += DajKod(230); 
                        break;
                    case ' ': 
                        S += DajKod(32); 
                        break;
                    case '\n': 
                        S += DajKod(10); 
                        break;
                    case '\r': 
                        S += DajKod(13); 
                        break;
                    case 'Ś':
                        S += DajKod(140);
                        break;
                    case 'ś':
                        S += DajKod(156);
                        break;
                    case 'Ł':
                        S += DajKod(163);
                        break;
                    case 'ł':
                        S += DajKod(179);
                        break;
                    case 'Ż':
                        S += DajKod(175);
                        break;
                    case 'ż':
                        S += DajKod(191);
                        break;
                    case 'Ź':
                        S += DajKod(143);
                        break;
                    case 'ź':
                        S += DajKod(159);
                        break;
                    case 'Ń':
                        S += DajKod(209);
                        break;
                    case 'ń':
                        S += DajKod(241);
                        break;
                    default:
                        // Other characters above 127 take the first byte of their windows-1250
                        // encoding; ASCII characters without a case, such as letters, '?' and '=',
                        // are copied as they are.
                        if (Znak > 127) S += DajKod(System.Text.Encoding.GetEncoding(1250).GetBytes(Znak.ToString())[0]);
                        else S += Znak;
                        break;
                }
            }

            return S;
        }

        static string DajKod(byte bajt)
        {
            // X2 writes two uppercase hex digits with a leading zero, so 10 becomes "%0A" and 191
            // becomes "%BF".
            return string.Format("%{0:X2}", bajt);
        }
		
		private void btn_Mail_Click(object sender, EventArgs e)
		{

			// The inner Konwersja calls yield only ASCII with no listed characters, so the outer
			// call leaves them as they are and encodes the exception text and description,
			// newlines included.
			string body = Konwersja("Version:\n" + Konwersja(System.Windows.Forms.Application.ProductVersion)
				+ "\nStartupPath\n" + Konwersja(System.Windows.Forms.Application.StartupPath)
				+ "\nDateTime\n" + Konwersja(DateTime.Now.ToString())
				+ "\nMessage:\n" + Exp.Message
				+ "\nSource:\n" + Exp.Source
				+ "\nStacktrace:\n" + Exp.StackTrace
				+ "\nOpis:\n" + textBox1.Text);
			string subject = Konwersja("Raport błędu z programu: " + System.Windows.Forms.Application.ProductName);
			string mailaddress = "error@reports.example";

			string mailTo = string.Format("mailto:{0}?subject={1}&body={2}", mailaddress, subject, body);

			try
			{
				// Process.Start hands the mailto URI to the shell's registered mail handler; if it
				// cannot start, the catch below reports the error.
				System.Diagnostics.Process.Start(mailTo);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Nie mogę uruchomić domyślnego programu pocztowego dla adresu {0}\nBłąd systemowy: {1}", mailaddress, ex.Message)
				                ,this.Text,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
	}
}
