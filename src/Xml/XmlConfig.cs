using System;

namespace RenvaVik.Xml
{
    /// <summary>
    /// Representation of Xml configuration file
    /// </summary>
    public class XmlConfig: XmlConfigBase
    {
        /// <summary>
        /// Tworzy nowe węzły gdy nie istnieją
        /// </summary>
        public bool CreateIfMissing = false;

        /// <param name="xml_file_name">Path to XML config file</param>
        public XmlConfig(string xml_file_name) : base(xml_file_name) { }

        /// <param name="xml_file_name">Path to XML config file</param>
        public XmlConfig(string xml_file_name, bool CreateIfMissing) : base(xml_file_name)
        {
            // CreateIfMissing applies to every GetValue overload. An absent key is written back
            // with the default, but a key that exists and fails to convert is left unchanged.
            this.CreateIfMissing = CreateIfMissing;
        }

        public XmlConfig(System.IO.Stream stream) : base(stream) { }

        /// <summary>
        /// Plik XML konfiguracyjny
        /// </summary>
        public string XML_FileName
        {
            get
            {
                return GetFileName();
            }
        }

        /// <summary>
        /// Pobiera wartość z danego klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="default_value">Default key value</param>
        /// <returns>Key value</returns>
        public int GetValue(string section, string key, int default_value)
        {
            var data = GetData(section, key);
            // A null from GetData is treated as a missing key. Any other value goes to conversion
            // and never triggers the write-back.
            if (data == null)
            {
                // The default is written only here, for a missing key, so a stored value that
                // fails to convert stays in the file as it is.
                if (CreateIfMissing)
                    SetValue(section, key, default_value);
                return default_value;
            }
            else
            {
                try
                {
                    // Convert parses text with the current culture. Text that is not a number, or
                    // lies outside the int range, throws and the default is returned. For example,
                    // "3000000000" gives the default.
                    return Convert.ToInt32(data);
                }
                catch
                {
                    return default_value;
                }
            }
        }
        /// <summary>
        /// Pobiera wartość z danego klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="default_value">Default key value</param>
        /// <returns>Key value</returns>
        public uint GetValue(string section, string key, uint default_value)
        {
            var data = GetData(section, key);
            if (data == null)
            {
                if (CreateIfMissing)
                    SetValue(section, key, default_value);
                return default_value;
            }
            else
            {
                try
                {
                    // A negative number or one above 4294967295 throws OverflowException, so "-1"
                    // yields the default rather than a wrapped value.
                    return Convert.ToUInt32(data);
                }
                catch
                {
                    return default_value;
                }
            }
        }

        /// <summary>
        /// Pobiera wartość z danego klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="default_value">Default key value</param>
        /// <returns>Key value</returns>
        public long GetValue(string section, string key, long default_value)
        {
            var data = GetData(section, key);
            if (data == null)
            {
                if (CreateIfMissing)
                    SetValue(section, key, default_value);
                return default_value;
            }
            else
            {
                try
                {
                    // Text outside the long range, such as "9223372036854775808", overflows and
                    // falls back to the default.
                    return Convert.ToInt64(data);
                }
                catch
                {
                    return default_value;
                }
            }
        }


        /// <summary>
        /// Pobiera wartość z danego klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="default_value">Default key value</param>
        /// <returns>Key value</returns>
        public ulong GetValue(string section, string key, ulong default_value)
        {
            var data = GetData(section, key);
            if (data == null)
            {
                if (CreateIfMissing)
                    SetValue(section, key, default_value);
                return default_value;
            }
            else
            {
                try
                {
                    // "-1" overflows here too. Any value from 0 to 18446744073709551615 is
                    // accepted.
                    return Convert.ToUInt64(data);
                }
                catch
                {
                    return default_value;
                }
            }
        }

        /// <summary>
        /// Pobiera wartość z danego klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="default_value">Default key value</param>
        /// <returns>Key value</returns>
        public string GetValue(string section, string key, string default_value)
        {
            var data = GetData(section, key);
            if (data == null)
            {
                if (CreateIfMissing)
                    SetValue(section, key, default_value);
                return default_value;
            }
            else
            {
                try
                {
                    // For stored text this returns the same text, so an existing key always wins
                    // over the default, whatever it holds.
                    return Convert.ToString(data);
                }
                catch
                {
                    return default_value;
                }
            }
        }

        /// <summary>
        /// Pobiera wartość z danego klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="default_value">Default key value</param>
        /// <returns>Key value</returns>
        public decimal GetValue(string section, string key, decimal default_value)
        {
            var data = GetData(section, key);
            if (data == null)
            {
                if (CreateIfMissing)
                    SetValue(section, key, default_value);
                return default_value;
            }
            else
            {
                try
                {
                    // SetValue writes with the current culture's separators and this reads with
                    // the current culture. A file written under one culture may be read
                    // differently, or rejected, under another.
                    return Convert.ToDecimal(data);
                }
                catch
                {
                    return default_value;
                }
            }
        }

        /// <summary>
        /// Pobiera wartość z danego klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="default_value">Default key value</param>
        /// <returns>Key value</returns>
        public double GetValue(string section, string key, double default_value)
        {
            var data = GetData(section, key);
            if (data == null)
            {
                if (CreateIfMissing)
                    SetValue(section, key, default_value);
                return default_value;
            }
            else
            {
                try
                {
                    // Same culture rule as the decimal overload. Text that does not parse returns
                    // the default.
                    return Convert.ToDouble(data);
                }
                catch
                {
                    return default_value;
                }
            }
        }

        /// <summary>
        /// Pobiera wartość z danego klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="default_value">Default key value</param>
        /// <returns>Key value</returns>
        public bool GetValue(string section, string key, bool default_value)
        {
            var data = GetData(section, key);
            if (data == null)
            {
                if (CreateIfMissing)
                    SetValue(section, key, default_value);
                return default_value;
            }
            else
            {
                try
                {
                    // Only "True" or "False", in any letter case, convert. "1" or "yes" throw and
                    // return the default.
                    return Convert.ToBoolean(data);
                }
                catch
                {
                    return default_value;
                }
            }
        }

        /// <summary>
        /// Pobiera wartość z danego klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="default_value">Default key value</param>
        /// <returns>Key value</returns>
        public byte GetValue(string section, string key, byte default_value)
        {
            var data = GetData(section, key);
            if (data == null)
            {
                if (CreateIfMissing)
                    SetValue(section, key, default_value);
                return default_value;
            }
            else
            {
                try
                {
                    // The range is 0 to 255, so "256" or "-1" overflow and return the default.
                    return Convert.ToByte(data);
                }
                catch
                {
                    return default_value;
                }
            }
        }

        /// <summary>
        /// Pobiera wartość z danego klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="default_value">Default key value</param>
        /// <returns>Key value</returns>
        public char GetValue(string section, string key, char default_value)
        {
            var data = GetData(section, key);
            if (data == null)
            {
                if (CreateIfMissing)
                    SetValue(section, key, default_value);
                return default_value;
            }
            else
            {
                try
                {
                    // Convert.ToChar on text needs exactly one character, so "ab" throws and
                    // returns the default.
                    return Convert.ToChar(data);
                }
                catch
                {
                    return default_value;
                }
            }
        }

        /// <summary>
        /// Pobiera wartość z danego klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="default_value">Default key value</param>
        /// <returns>Key value</returns>
        public byte[] GetValue(string section, string key, byte[] default_value)
        {
            var data = GetData(section, key);
            if (data == null)
            {
                if (CreateIfMissing)
                    SetValue(section, key, default_value);
                return default_value;
            }
            else
            {
                try
                {
                    // The stored text must be Base64 as written by SetValue(byte[]). Bad
                    // characters or padding throw FormatException and the default comes back.
                    return Convert.FromBase64String(Convert.ToString(data));
                }
                catch
                {
                    return default_value;
                }
            }
        }

        /// <summary>
        /// Get color value from key
        /// <para>Color value is an HTML color, optionally preceded by the alpha value and a comma</para>
        /// <para>Example:  value="#ff11f3" or value="128,#ff11f3"</para> 
        /// </summary>
        public System.Drawing.Color GetValue(string section, string key, System.Drawing.Color default_value)
        {
            // The as cast turns a non-string value into null. It is then handled like a missing
            // key, including the write-back when CreateIfMissing is set.
            var color = GetData(section, key) as string;
            if (color == null)
            {
                if (CreateIfMissing)
                    SetValue(section, key, default_value);
                return default_value;
            }
            else
                try
                {
                    // One part is a plain HTML colour, and two parts are alpha followed by an HTML
                    // colour. Three or more parts return the default.
                    var colors = color.Split(',');
                    if (colors.Length == 1)
                    {
                        // FromHtml accepts #RRGGBB and known colour names such as Red, which is
                        // what ToHtml writes for named colours. The result is opaque.
                        return System.Drawing.ColorTranslator.FromHtml(colors[0]);
                    }
                    else if (colors.Length == 2)
                    {
                        // Example: "128,#FF11F3" gives A=128, R=255, G=17, B=243. An alpha outside
                        // 0 to 255 makes FromArgb throw, and the default is returned.
                        return System.Drawing.Color.FromArgb(int.Parse(colors[0]), System.Drawing.ColorTranslator.FromHtml(colors[1]));
                    }
                    else return default_value;
                }
                catch
                {
                    return default_value;
                }
        }

        /// <summary>
        /// Ustawia wartość klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="value">Value</param>
        public void SetValue(string section, string key, int value)
        {
            // The numeric setters write with ToString() under the current culture, the same
            // culture the matching GetValue parses with.
            base.SetValue(section, key, value.ToString());
        }

        /// <summary>
        /// Ustawia wartość klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="value">Value</param>
        public void SetValue(string section, string key, uint value)
        {
            base.SetValue(section, key, value.ToString());
        }


        /// <summary>
        /// Ustawia wartość klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="value">Value</param>
        public void SetValue(string section, string key, long value)
        {
            base.SetValue(section, key, value.ToString());
        }

        /// <summary>
        /// Ustawia wartość klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="value">Value</param>
        public void SetValue(string section, string key, ulong value)
        {
            base.SetValue(section, key, value.ToString());
        }

        /// <summary>
        /// Ustawia wartość klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="value">Value</param>
        public void SetValue(string section, string key, string value)
        {
            base.SetValue(section, key, value);
        }

        /// <summary>
        /// Ustawia wartość klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="value">Value</param>
        public void SetValue(string section, string key, decimal value)
        {
            base.SetValue(section, key, value.ToString());
        }

        /// <summary>
        /// Ustawia wartość klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="value">Value</param>
        public void SetValue(string section, string key, double value)
        {
            // In .NET Framework 4.5, double.ToString() keeps 15 significant digits, so a value
            // read back may differ in its last digits from the one written.
            base.SetValue(section, key, value.ToString());
        }

        /// <summary>
        /// Ustawia wartość klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="value">Value</param>
        public void SetValue(string section, string key, bool value)
        {
            // bool.ToString() writes "True" or "False", which GetValue(bool) reads back.
            base.SetValue(section, key, value.ToString());
        }

        /// <summary>
        /// Ustawia wartość klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="value">Value</param>
        public void SetValue(string section, string key, byte value)
        {
            base.SetValue(section, key, value.ToString());
        }

        /// <summary>
        /// Ustawia wartość klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="value">Value</param>
        public void SetValue(string section, string key, char value)
        {
            base.SetValue(section, key, value.ToString());
        }

        /// <summary>
        /// Ustawia wartość klucza
        /// </summary>
        /// <param name="section">Subkey name</param>
        /// <param name="key">Key name</param>
        /// <param name="value">Value</param>
        public void SetValue(string section, string key, byte[] value)
        {
            // value must not be null, because Convert.ToBase64String throws ArgumentNullException.
            // GetValue with CreateIfMissing and a null default reaches this path.
            base.SetValue(section, key, Convert.ToBase64String(value));
        }

        /// <summary>
        /// Ustawia wartość koloru w kluczu
        /// <para>Kolor zapisywany jest jako kolor HTML, poprzedzony wartością alpha i przecinkiem, gdy alpha jest różna od 255</para>
        /// </summary>
        /// <example>
        /// value="#ff11f3", value="128,#ff11f3" 
        /// </example>
        public void SetValue(string section, string key, System.Drawing.Color color)
        {
            // ToHtml drops alpha, so alpha is prefixed only when the colour is not opaque.
            // FromArgb(128, 255, 17, 243) is written as "128,#FF11F3", and opaque Color.Red is
            // written as "Red".
            var html=System.Drawing.ColorTranslator.ToHtml(color);
            if (!(color.A == 255))
                html = string.Format("{0},{1}",color.A,html);
            base.SetValue(section, key, html);
        }
    }
}
