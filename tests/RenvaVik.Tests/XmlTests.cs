/*
 * Tests XmlConfig, a section and key store kept in an XML file or stream, and cSerializeXML with
 * its font and colour wrappers. Each instance works on conf.xml in its own random temp folder,
 * which Dispose removes. Where a test does not create the folder, XmlConfig must create it when
 * saving. Configs are reopened after writes to show the values were persisted.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using RenvaVik.Xml;
using Xunit;

namespace RenvaVik.Tests
{
    /// <summary>
    /// Naming itself as the type argument gives Settings the inherited LoadFromXML, GetXMLString
    /// and GetXMLStream. SerializableColorSource is reached through the Settings name.
    /// </summary>
    public class Settings : cSerializeXML<Settings>
    {
        public string Name;
        public SerializableFont Font;
        public SerializableColorSource Color;
    }

    public class XmlTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "renvavik-" + Guid.NewGuid().ToString("N"), "conf.xml");

        public void Dispose()
        {
            if (Directory.Exists(Path.GetDirectoryName(file))) Directory.Delete(Path.GetDirectoryName(file), true);
        }

        [Fact]
        public void XmlConfigKeepsTypedValuesInAFile()
        {
            // int, string, Color and byte[] values are each read back through GetValue with a
            // default of the same type.
            XmlConfig config = new XmlConfig(file);
            config.SetValue("Okno", "Szerokość", 640);
            config.SetValue("Okno", "Tytuł", "Zażółć \"a\" 'b'");
            config.SetValue("Okno", "Kolor", Color.FromArgb(128, 255, 17, 243));
            config.SetValue("Okno", "Dane", new byte[] { 1, 2, 255 });

            XmlConfig again = new XmlConfig(file);
            Assert.Equal(640, again.GetValue("Okno", "Szerokość", 0));
            // Section and key names are trimmed, and quotes in values survive the XML escaping.
            Assert.Equal("Zażółć \"a\" 'b'", again.GetValue(" Okno ", " Tytuł ", ""));
            // Colours are compared by ToArgb because Color equality also compares names; alpha 128
            // must round-trip.
            Assert.Equal(Color.FromArgb(128, 255, 17, 243).ToArgb(), again.GetValue("Okno", "Kolor", Color.Empty).ToArgb());
            Assert.Equal(new byte[] { 1, 2, 255 }, again.GetValue("Okno", "Dane", new byte[0]));
            // A stored value that does not parse as the default's type returns the default, 5,
            // instead of throwing.
            Assert.Equal(5, again.GetValue("Okno", "Tytuł", 5));
            Assert.Equal(7, again.GetValue("Brak", "Brak", 7));
        }

        [Fact]
        public void XmlConfigKeepsValuesInAStream()
        {
            MemoryStream stream = new MemoryStream();
            // Two configs over one stream write the same key; the second write must replace the
            // first.
            new XmlConfig(stream).SetValue("Baza", "Serwer", "localhost");
            new XmlConfig(stream).SetValue("Baza", "Serwer", "db");

            Assert.Equal("db", new XmlConfig(stream).GetValue("Baza", "Serwer", ""));
            // SetValue on a read-only empty stream reports the failure as IOException.
            Assert.Throws<IOException>(() => new XmlConfig(new MemoryStream(new byte[0], false)).SetValue("a", "b", "c"));

            MemoryStream packed = new MemoryStream();
            // leaveOpen true lets disposing zip finish the gzip data without closing packed.
            // XmlConfig then reads through a decompressing, non-seekable stream.
            using (GZipStream zip = new GZipStream(packed, CompressionMode.Compress, true))
                stream.WriteTo(zip);
            packed.Position = 0;
            Assert.Equal("db", new XmlConfig(new GZipStream(packed, CompressionMode.Decompress)).GetValue("Baza", "Serwer", ""));
        }

        [Fact]
        public void XmlConfigTellsOfAFileItCannotReadOrSave()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Unclosed XML makes both the read and the write throw XmlException.
            File.WriteAllText(file, "<conf><section name=\"a\">");
            XmlConfig config = new XmlConfig(file);
            Assert.Throws<System.Xml.XmlException>(() => config.GetValue("a", "b", ""));
            Assert.Throws<System.Xml.XmlException>(() => config.SetValue("a", "b", "c"));

            File.WriteAllText(file, "<conf><section name=\"a\"><value key=\"b\">zapisane</value></section></conf>");
            // The same instance rereads the file on each call, so a file fixed on disk is seen
            // without reopening.
            Assert.Equal("zapisane", config.GetValue("a", "b", ""));

            Directory.CreateDirectory(file + ".d");
            // A directory at the target path makes saving fail with UnauthorizedAccessException.
            Assert.Throws<UnauthorizedAccessException>(() => new XmlConfig(file + ".d").SetValue("a", "b", "c"));
        }

        [Fact]
        public void XmlConfigCreatesMissingKeysAndDeletesKeysAndSections()
        {
            // The true argument makes GetValue save missing keys with their default, so Limit=30
            // is written. The plain instance writes nothing, so Inny stays absent and is read back
            // as -1.
            new XmlConfig(file, true).GetValue("Opcje", "Limit", 30);
            new XmlConfig(file).GetValue("Opcje", "Inny", 1);

            XmlConfig config = new XmlConfig(file);
            Assert.Equal(30, config.GetValue("Opcje", "Limit", 0));
            Assert.Equal(-1, config.GetValue("Opcje", "Inny", -1));

            config.SetValue("Opcje", "Zostaje", true);
            // DeleteValueKey removes only Limit. DeleteSection then drops the rest of Opcje,
            // including Zostaje.
            config.DeleteValueKey("Opcje", "Limit");
            Assert.Equal(0, new XmlConfig(file).GetValue("Opcje", "Limit", 0));
            Assert.True(new XmlConfig(file).GetValue("Opcje", "Zostaje", false));

            config.DeleteSection("Opcje");
            Assert.False(new XmlConfig(file).GetValue("Opcje", "Zostaje", false));
        }

        [Fact]
        public void cSerializeXMLKeepsFontsAndColours()
        {
            Settings settings = new Settings
            {
                Name = "Zażółć",
                Font = SerializableFont.FromFont(new Font("Verdana", 10f, FontStyle.Bold | FontStyle.Italic)),
                Color = Settings.SerializableColorSource.FromColor(Color.FromArgb(10, 20, 30, 40))
            };

            Settings copy = Settings.LoadFromXML(settings.GetXMLString());

            Assert.Equal("Zażółć", copy.Name);
            Font font = copy.Font.ToFont();
            Assert.Equal(10f, font.Size);
            Assert.True(copy.Font.Bold && copy.Font.Italic && !copy.Font.Underline);
            Assert.Equal(Color.FromArgb(10, 20, 30, 40), copy.Color.ToColor());
            // Reading the stream with code page 28591 must give exactly the GetXMLString text, so
            // the two forms carry the same content.
            Assert.Equal(settings.GetXMLString(), new StreamReader(settings.GetXMLStream(), System.Text.Encoding.GetEncoding(28591)).ReadToEnd());
        }
    }
}
