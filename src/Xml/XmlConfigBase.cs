using System;
using System.IO;
using System.Text;
using System.Xml;

namespace RenvaVik.Xml
{
	/// <summary>
	///  Klasa służaca do obsługi plików konfiguracyjnych w formacie XML
	///  dziedziczona przez klasy do pracy z ustawieniami programów
	/// </summary>
	public class XmlConfigBase
	{
		/// <summary>
		/// Used only when building the empty document, whose declaration then names this encoding.
		/// </summary>
		private Encoding kodowanie;
		/// <summary>
		/// Konstruktor pliku oparty na pliku XML
		/// </summary>
		/// <param name="xml_file_name">Nazwa pliku XML</param>
		public XmlConfigBase(string xml_file_name)
		{
			// tworzymy katalog na wszelki wypadek
			if (!string.IsNullOrEmpty(Path.GetDirectoryName(xml_file_name)) && !Directory.Exists(Path.GetDirectoryName(xml_file_name)))
				Directory.CreateDirectory(Path.GetDirectoryName(xml_file_name));

			// ustawiamy kodowanie w UTF8
			this.kodowanie = Encoding.UTF8;

			// sprawdźmy czy podano nazwę pliku
			if (xml_file_name ==null)
				throw new ArgumentNullException("Brak podanej nazwy pliku XML");

			// Path.GetDirectoryName(null) returns null, so a null name reaches the null check
			// above without the directory code failing.
			this.plik_xml = xml_file_name;
			this.xml_stream = null;
			this.dokument_xml = null;
		}
		/// <summary>
		/// Konstruktor pliku oparty na strumieniu XML
		/// </summary>
		/// <param name="ms">Strumień XML</param>
		public XmlConfigBase(Stream ms)
		{
			if (ms == null)
				throw new ArgumentNullException("Strumień ma wartośc NULL");

			this.xml_stream = ms;
			// An empty file name is what selects stream mode in LoadXML, WriteXML and
			// CreateXmlDocument.
			this.plik_xml = string.Empty;

			// czy moge odczytywać ze strumienia
			if (!this.xml_stream.CanRead)
				throw new IOException( "Brak możliwości odczytywania ze strumienia" );
			
			
			// czy moge pisać do  strumienia i jesli tak to moge go zapisywać w loopku
			if (this.xml_stream.CanWrite && !this.xml_stream.CanSeek)
				throw new IOException("Brak możliwości przesuwania wskaźnika strumienia");
		}

		/// <summary>
		/// Zwraca nazwę pliku z ustawieniami
		/// </summary>
		/// <returns>nazwa pliku</returns>
		protected string GetFileName()
		{
			return this.plik_xml;
		}

		/// <summary>
		/// Ustawia/zapisuje wartość 
		/// </summary>
		/// <param name="section">Nazwa sekcji</param>
		/// <param name="key">Nazwa klucza</param>
		/// <param name="data">Zawartość klucza</param>
		protected  void SetValue(string section, string key, object data)
		{
			if (section == null) throw new ArgumentNullException("section");
			if (key == null) throw new ArgumentNullException("key");
			if (data == null) throw new ArgumentNullException("data");

			// sprawdźmy czy wartość jest pusta
			// pusta wartość oznacza skasowanie klucza
			if (data.ToString() == string.Empty) 
			{ 
				// An empty string deletes the key rather than storing it.
				this.DeleteValueKey(section, key);
				return;
			}
			
			// oczyszczmy nazwy sekcji i kluczy z białych znaków na początku i końcu
			section = section.Trim();
			// GetData and DeleteValueKey trim the same way, so " a " and "a" always address the
			// same key.
			key =  key.Trim();

			// tworzymy tryng ze zmienionej zawartości
			string out_string = data.ToString();

			// XmlException, IOException and an access error from Save propagate; any other failure
			// is swallowed and the change stays only in the cached document.
			try
			{

				// wczytujemy plik XML do pamięci
				this.CreateXmlDocument();

				// dostajemy się do dokmentu xml
				XmlElement dokument_element = this.dokument_xml.DocumentElement;

				// wyszukujemy interesującą nas sekcję
				XmlNode section_node = dokument_element.SelectSingleNode(SciezkaSekcji(section));

				// tworzymy nową sekcję z podaną nazwą
				if (section_node == null)
				{
					XmlElement xml_section = this.dokument_xml.CreateElement("section");
					XmlAttribute xml_name = this.dokument_xml.CreateAttribute("name");
					xml_name.Value = section;
					xml_section.Attributes.Append(xml_name);
					// New sections are appended at the end of the root, each holding value
					// elements keyed by the key attribute.
					section_node = dokument_element.AppendChild(xml_section);

				}

				// szukajmy kluczaw drzewie
				XmlNode klucz_node = section_node.SelectSingleNode( SciezkaWartosci(key) );

				// jeżeli szukany klucz nie istnieje TERAZ go utworzmy
				// i dodamy do prawidłowej sekcji
				if (klucz_node ==null)
				{
					XmlElement klucz_element = dokument_xml.CreateElement("value");
					XmlAttribute key_atrib = dokument_xml.CreateAttribute("key");
					key_atrib.Value = key;

					klucz_element.Attributes.Append(key_atrib);
					klucz_node = section_node.AppendChild(klucz_element);
				}

				// akklucz został znaleziony albo właśnie utworzony 
				klucz_node.InnerText = out_string;

				// zapisz zmiany do pliku/strumieni
				this.WriteXML();
			}
			catch (XmlException ex) { throw ex; }
			catch (IOException ex) { throw ex; }
			catch (UnauthorizedAccessException ex) { throw ex; }
			catch { }
		}
		/// <summary>
		/// Zapisz zawartość dokumentu XML do strumienia lub pliku fizycznego
		/// </summary>
		private void WriteXML()
		{
			// jeżeli mamy nazwę dokumentu
			if (this.plik_xml != string.Empty)
			{
				this.dokument_xml.Save( this.plik_xml );
			}
			else
			{
				// czy moge pisać do strumienia
				if (!this.xml_stream.CanWrite) throw new IOException("Nie mogę zapisywać do strumienia");

				// wyczyść stnan strumienia i wyzeruj wskaźnik
				this.xml_stream.SetLength(0);
				// Truncating before rewinding keeps a shorter document from leaving old bytes at
				// the end, which is why the stream constructor demands CanSeek for writable
				// streams.
				this.xml_stream.Seek(0, SeekOrigin.Begin);

				// zapisz dokument do strumienia
				this.dokument_xml.Save(this.xml_stream);
			}
		}

		/// <summary>
		/// Odczytaj zawartość strumienia xml lub pliku xml
		/// </summary>
		private   void LoadXML()
		{
			if (this.plik_xml != string.Empty)
			{
				this.dokument_xml.Load(this.plik_xml);
			}
			else
			{
				// ustaw wskaźnik strumienia
				if (this.xml_stream.CanSeek)
					this.xml_stream.Seek(0, SeekOrigin.Begin);

				// Without the rewind, a stream left at its end would load as empty and Load would
				// throw.
				this.dokument_xml.Load(this.xml_stream);
			}
		}

		/// <summary>
		/// Odczytuje wartości
		/// </summary>
		/// <param name="section">Nazwa sekcji</param>
		/// <param name="key">nazwa klucza</param>
		/// <returns>dane w postaci textu lub null jeżeli klucz nie istnieje</returns>
		protected object  GetData(string section, string key)
		{
			if (section == null) throw new ArgumentNullException("section");
			if (key == null) throw new ArgumentNullException("key");

			section = section.Trim();
			key = key.Trim();

			// szukanie klucza w drzewie
			string szukanie = string.Format("{0}/{1}", 
				this.SciezkaSekcji(section), 
				this.SciezkaWartosci(key));

			// A missing key leaves a null node, and the resulting exception is caught below and
			// turned into a null result; only XmlException from a malformed document propagates.
			try
			{
				// odczytujemy dokument i wyszukujemy potrzebnego elementu
				this.CreateXmlDocument();

				// dostajemy się do głównego elementu
				XmlElement dokument_element = this.dokument_xml.DocumentElement;

				// szukużmy wezła
				XmlNode odpowiedz = dokument_element.SelectSingleNode(szukanie);

				// zwracamy szukaną wartość
				return odpowiedz.InnerText;
			}
			catch (XmlException ex) { throw ex;}
			catch { return null; }
		}

		/// <summary>
		/// Kasuje wartość w pliku
		/// </summary>
		/// <param name="section">Nazwa sekcji z pliku</param>
		/// <param name="key">nazwa klucza do skasowania</param>
		public void DeleteValueKey(string section, string key)
		{
			if (section == null) throw new ArgumentNullException("section");
			if (key == null) throw new ArgumentNullException("key");

			section = section.Trim();
			key = key.Trim();

			// szukanie klucza w drzewie
			string szukanie = string.Format("{0}/{1}", 
				this.SciezkaSekcji(section), 
				this.SciezkaWartosci(key));

			// As in SetValue, XmlException, IOException and an access error from Save propagate.
			try
			{
				// odczytujemy dokument i wyszukujemy potrzebnego elementu
				this.CreateXmlDocument();

				// dostajemy się do głównego elementu
				XmlElement dokument_element = this.dokument_xml.DocumentElement;

				// szukamy i udnaujemy klucz jezeli istnieje
				XmlNode odpowiedz = dokument_element.SelectSingleNode(szukanie);

				// Only the first matching value is removed, and the document is rewritten even
				// when nothing matched.
				if (odpowiedz !=null) odpowiedz.ParentNode.RemoveChild(odpowiedz);

				// zapisz plik
				this.WriteXML();
			}
			catch (XmlException ex) { throw ex; }
			catch (IOException ex) { throw ex; }
			catch (UnauthorizedAccessException ex) { throw ex; }
			catch { }
		}
		/// <summary>
		/// Kasuje wszystkie klucze w określonej sekcji
		/// </summary>
		/// <param name="section">nazwa sekcji</param>
		public void DeleteSection(string section)
		{
			if (section == null) throw new ArgumentNullException("section");
			section = section.Trim();

			// szukanie klucza w drzewie
			string szukanie = this.SciezkaSekcji(section);

			try
			{
				// odczytujemy dokument i wyszukujemy potrzebnego elementu
				this.CreateXmlDocument();

				// dostajemy się do głównego elementu
				XmlElement dokument_element = this.dokument_xml.DocumentElement;

				// szukamy i udnaujemy klucz jezeli istnieje
				XmlNode odpowiedz = dokument_element.SelectSingleNode(szukanie);

				// Removes the whole section with all its values, but only the first section with
				// that name.
				if (odpowiedz !=null) odpowiedz.ParentNode.RemoveChild(odpowiedz);

				// zapisz plik
				this.WriteXML();
			}
			catch (XmlException ex) { throw ex; }
			catch (IOException ex) { throw ex; }
			catch (UnauthorizedAccessException ex) { throw ex; }
			catch { }
		}



		/// <summary>
		/// Tworzy dokument xml na fizycznym nośniku
		/// </summary>
		private XmlDocument CreateXmlDocument()
		{
			// The document is loaded once and then reused, so changes made to the file or stream
			// by others after the first access are never seen.
			if (this.dokument_xml != null) return this.dokument_xml;

			// szukamy nazwy pliku do odczytu/zapisu
			// lub sprawdzamy czy strumień jest pusty
			// jak tak to tworzymy pusty plik XML domyślnie
			// i opuszczamy funkcję

			Boolean utworz_pusty_plik_xml = false;

			// jak mamy nazwę pliku to sprawdzamy czy istnieje
			// jak ni ma to tworzymy pusty plik xml
			if (this.plik_xml != string.Empty)
				if (!File.Exists(this.plik_xml))
					utworz_pusty_plik_xml = true;

			// sprawdzmy czy strumień jest pusty
			// jak tak to tworzymy pusty plik xml
			if (this.plik_xml == string.Empty )
				if (this.xml_stream != null)
					// sprawdzmy czy strumień xml ma cos wspólnego z pusta zawartością
					// A stream that cannot seek has no Length, and is loaded as it is.
					if (this.xml_stream.CanSeek && this.xml_stream.Length ==0)
						utworz_pusty_plik_xml = true;
			


			// mamy powiedzmy dokument xml i tworzymy stringi z kluczami
			// no chyba ze tworzymy pusty plik XML w tym miejscu 
			if (utworz_pusty_plik_xml) { 
				// The empty document exists only in memory; nothing is written until a later
				// WriteXML, so GetData on a missing file never creates it.
				this.InternalCreateEmptyXmlFile();
				return this.dokument_xml;
			}
			// nazwa istnieje i/lub istnieje strumień do danych
			// wczytujemy dane do dokumentu XML
			else
			{
				// tworzymy pusty dokument XML i ładujemy dane
				this.dokument_xml = new XmlDocument();
				// With no resolver, loading never fetches external DTDs or entities.
				this.dokument_xml.XmlResolver = null;

				// A document that fails to load is not kept, so the next access loads it again.
				try { this.LoadXML(); }
				catch { this.dokument_xml = null; throw; }

				return this.dokument_xml;
			}
		}

		/// <summary>
		/// Tworzy xml do pamięci
		/// </summary>
		private void InternalCreateEmptyXmlFile()
		{
			
			// tworzymy dokument i zapisujemy go do pamięci
			XmlTextWriter xml = new XmlTextWriter(new MemoryStream(), this.kodowanie);
	
			xml.Formatting = Formatting.Indented; 

			xml.WriteStartDocument();
			// Lookups start from DocumentElement with relative paths, so the root name itself is
			// never queried.
			xml.WriteStartElement("conf");
			xml.WriteEndElement();

			// zapisuj cały czas
			xml.Flush();
			// Load must start at the beginning of the buffer the writer has just filled.
			xml.BaseStream.Position = 0;

			this.dokument_xml = new XmlDocument();
			this.dokument_xml.Load(xml.BaseStream);

			// posprzątaj to co zostawiłeś
			xml.Close();
		}

		/// <summary>
		/// Ustawia string odpowiadający za nazwę klucza w drzewie
		/// </summary>
		/// <param name="nazwa">Nazwa klucza do szukania</param>
		/// <returns>ścieżki opisujące zachowanie</returns>
		private string SciezkaWartosci(string nazwa)
		{
			return string.Format("value[@key={0}]", LiteralXPath(nazwa));
		}

		/// <summary>
		/// Ustawia string odpowiadający za nazwę sekcji w drzewie
		/// </summary>
		/// <param name="nazwa">Nazwa sekcji do szukania</param>
		/// <returns>ścieżki opisujące zachowanie</returns>
		private string SciezkaSekcji(string nazwa)
		{
		return string.Format("section[@name={0}]", LiteralXPath(nazwa));
		}

		/// <summary>
		/// Zamienia tekst na bezpieczny literał XPath
		/// </summary>
		/// <param name="tekst">Tekst do zamiany</param>
		/// <returns>literał XPath</returns>
		private static string LiteralXPath(string tekst)
		{
			if (tekst.IndexOf('"') < 0) return "\"" + tekst + "\"";
			if (tekst.IndexOf('\'') < 0) return "'" + tekst + "'";
			// XPath 1.0 string literals have no escape character, so text containing both quote
			// kinds is split around each double quote, for example a"b'c becomes concat("a", '"',
			// "b'c").
			return "concat(\"" + tekst.Replace("\"", "\", '\"', \"") + "\")";
		}

		private string plik_xml;
		private Stream xml_stream;
		private XmlDocument dokument_xml;
	}
}
