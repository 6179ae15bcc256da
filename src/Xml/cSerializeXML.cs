/*
 * Serves as a base class for objects that serialize themselves: methods pass this to an
 * XmlSerializer built for T, so T is expected to be the class deriving from it. A string form
 * keeps one serialized byte per char and is read back by the static LoadFromXML. A nested struct
 * stores a Color as four plain int fields that XmlSerializer can write.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;



namespace RenvaVik.Xml
{
    [Serializable()]
    public class cSerializeXML<T>
    {
        /// <summary>
        /// A struct to serialize a System.Drawing.Color
        /// </summary>
        public struct SerializableColorSource
        {
            public int A;
            public int R;
            public int G;
            public int B;

            /// <summary>
            /// Copies the alpha, red, green and blue bytes, each 0–255, into int fields.
            /// </summary>
            public SerializableColorSource(System.Drawing.Color color)
            {
                this.A = color.A;
                this.R = color.R;
                this.G = color.G;
                this.B = color.B;
            }
            public static SerializableColorSource FromColor(System.Drawing.Color color)
            {
                return new SerializableColorSource(color);
            }
            public System.Drawing.Color ToColor()
            {
                // Color.FromArgb throws if any stored field was changed to a value outside 0–255.
                return System.Drawing.Color.FromArgb(this.A, this.R, this.G, this.B);
            }
        }
        public string GetXMLString()
        {
            MemoryStream stream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // The serializer is built for T but is handed this, so the runtime object must be a T
            // or serialization throws.
            serializer.Serialize(stream, this);

            // Each byte becomes a char of the same code, which LoadFromXML turns back into bytes.
            string data = "";
            byte[] b = stream.ToArray();
            for (int i = 0; i < b.Length; i++)
                data += (char)b[i];

            return data;
        }
        public MemoryStream GetXMLStream()
        {
            MemoryStream stream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(stream, this);
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Static, so it makes a new T instead of filling an existing one. A null XmlResolver stops
        /// external resources from being loaded while reading.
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
                // Keeps only the low byte of each char.
                d[i] = (byte)t[i];
            }
            return d;
        }
    }
}
