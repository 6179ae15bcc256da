/*
 * Holds a font's name, size and style in public fields that XmlSerializer can write, and rebuilds
 * a Font from them.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;



namespace RenvaVik.Xml
{
    /// <summary>
    /// A struct to serialize a System.Drawing.Font
    /// </summary>
    public struct SerializableFont
    {
        public float Size;
        public string Name;
        public System.Drawing.FontStyle Style;

        public SerializableFont(System.Drawing.Font font)
        {
            this.Size = font.Size;
            this.Name = font.Name;
            this.Style = font.Style;
        }
        /// <summary>
        /// Each flag is tested by mask. For Bold | Italic, Bold and Italic are true while Underline
        /// and Strikeout are false.
        /// </summary>
        public bool Bold { get { return (this.Style & System.Drawing.FontStyle.Bold) != 0; } }
        public bool Italic { get { return (this.Style & System.Drawing.FontStyle.Italic) != 0; } }
        public bool Underline { get { return (this.Style & System.Drawing.FontStyle.Underline) != 0; } }
        public bool Strikeout { get { return (this.Style & System.Drawing.FontStyle.Strikeout) != 0; } }

        public static SerializableFont FromFont(System.Drawing.Font font)
        {
            return new SerializableFont(font);
        }
        /// <summary>
        /// Builds a new Font from the stored name, size and style, using the constructor's default
        /// unit.
        /// </summary>
        public System.Drawing.Font ToFont()
        {
            return new System.Drawing.Font(this.Name, this.Size, this.Style);
        }
    }
}
