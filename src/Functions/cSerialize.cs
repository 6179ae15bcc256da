/*
 * Turns any reference type into XML and back with XmlSerializer, in three forms: a string, a
 * stream, or a zip file. The string form stores one serialized byte per char, and LoadFromXML
 * reverses that mapping. SaveToFile writes a zip with a "Data" entry holding the save time and an
 * "XML" entry holding the object, and LoadFromFile reads back only the "XML" entry.
 */
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace RenvaVik.Functions
{
    public class cSerialize<T> where T : class
    {
        /// <summary>
        /// Each byte becomes the char with the same code. Only LoadFromXML maps it back, so the
        /// string carries the raw serialized bytes.
        /// </summary>
        public string GetXMLString(T klasa)
        {
            MemoryStream stream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(stream, klasa);

            string data = "";
            byte[] b = stream.ToArray();
            for (int i = 0; i < b.Length; i++)
                data += (char)b[i];

            return data;

        }

        public MemoryStream GetXMLStream(T klasa)
        {
            MemoryStream stream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(stream, klasa);
            // Rewound so the caller reads the XML from its first byte.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Casting each char back to a byte restores the exact bytes a GetXMLString string was
        /// built from. A null XmlResolver keeps the reader from loading external resources such as
        /// a DTD.
        /// </summary>
        public static T LoadFromXML(string xml)
        {
            byte[] d = new byte[xml.Length];
            int i = 0;
            for (; i < d.Length; i++)
                d[i] = (byte)xml[i];

            MemoryStream stream = new MemoryStream(d);

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlTextReader xtextr = new XmlTextReader(stream);
            xtextr.XmlResolver = null;

            T retValue = (T)serializer.Deserialize(xtextr);


            xtextr.Close();

            return retValue;

        }

        /// <summary>
        /// Funkcja zamienia string na tablicę bajtów
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private byte[] StringToByte(string t)
        {
            byte[] d = new byte[t.Length];
            for (int i = 0; i < t.Length; i++)
            {
                d[i] = (byte)t[i];
            }
            return d;
        }

        public void SaveToFile(string file, T klasa)
        {
            // The object is serialized before the file is touched, so a failure leaves it as it was.
            byte[] xml = GetXMLStream(klasa).ToArray();

            if (File.Exists(file))
                File.Delete(file);

            var w = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(file));
            // Compression level on SharpZipLib's 0–9 scale.
            w.SetLevel(8);

            string content = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            w.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("Data"));
            // content.Length is the right byte count because StringToByte yields one byte per
            // char.
            w.Write(StringToByte(content), 0, content.Length);
            w.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("XML"));
            w.Write(xml, 0, xml.Length);
            // Finish writes the zip's closing directory, and only then does Close release the
            // file.
            w.Finish();
            w.Close();
        }

        /// <summary>
        /// Every entry is read fully into memory in 2048-byte chunks, but only one named "XML" is
        /// deserialized. If no such entry exists, the result stays null. The zip stream is closed
        /// in finally even when reading or deserializing throws.
        /// </summary>
        public static T LoadFromFile(string file)
        {
            T retValue = default(T);
            var Zip = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(file));
            ICSharpCode.SharpZipLib.Zip.ZipEntry entry;
            try
            {
                while ((entry = Zip.GetNextEntry()) != null)
                {
                    // Drops any folder part of the entry name, so "dir/XML" also matches.
                    string fileName = Path.GetFileName(entry.Name);
                    var fs = new System.IO.MemoryStream();
                    var data = new byte[2048];
                    int size = Zip.Read(data, 0, data.Length);
                    while (size > 0)
                    {
                        fs.Write(data, 0, size);
                        size = Zip.Read(data, 0, data.Length);
                    }
                    fs.Position = 0;
                    if (fileName == "XML")
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(T));
                        XmlTextReader xtextr = new XmlTextReader(fs);
                        xtextr.XmlResolver = null;
                        retValue = (T)serializer.Deserialize(xtextr);

                        xtextr.Close();
                    }
                }
            }
            finally
            {
                Zip.Close();
            }
            return retValue;
        }
    }
}
