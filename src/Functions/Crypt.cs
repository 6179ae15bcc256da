/*
 * Encrypts strings with TripleDES in ECB mode, using a key taken from the MD5 hash of the
 * passphrase, and wraps the results in Base64. CryptText stores each cipher byte as one char from
 * 0 to 255, and DecryptText casts each char back to a byte. The Base64 pair goes through UTF-8, so
 * DecryptAndDecodebase64 reverses CryptAndEncodebase64. Invalid Base64 ends in an empty string,
 * and a failed decryption ends in null rather than an exception.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace RenvaVik.Functions
{
    public class Crypt
    {
        /// <summary>
        /// Funkcja szyfrujaca za pomocą TripleDes
        /// </summary>
        /// <param name="tekst">Wejściowy tekst</param>
        /// <param name="klucz">Klucz szyfrujacy</param>
        /// <returns>Zaszyfrowany ciag</returns>
        public static string CryptText(string tekst, string klucz)
        {
            // Uses UTF-16 little-endian. For example, 'abc' becomes 6 bytes, which PKCS7 pads to
            // one 8-byte block, giving an 8-char result; an empty string still gives 8 chars.
            byte[] bajtyTekstu = System.Text.Encoding.Unicode.GetBytes(tekst);
            byte[] haszKlucza;

            MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
            // The 16-byte MD5 hash serves as a two-key TripleDES key. Passphrase chars outside
            // ASCII turn into '?' before hashing.
            haszKlucza = hashmd5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(klucz));
            hashmd5.Clear();

            string koncowyWynik = "";
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = haszKlucza;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateEncryptor();
            byte[] result = cTransform.TransformFinalBlock(bajtyTekstu, 0, bajtyTekstu.Length);
            tdes.Clear();

            // Each byte becomes a char with the same code, from 0 to 255; DecryptText reverses
            // this.
            for (int i = 0; i < result.Length; i++)
                koncowyWynik += (char)result[i];

            return koncowyWynik;
        }

        /// <summary>
        /// Funkcja deszyfrujaca za pomocą TripleDes
        /// </summary>
        /// <param name="tekst">Wejściowy tekst</param>
        /// <param name="klucz">Klucz szyfrujacy</param>
        /// <returns>Odszyfrowany ciag</returns>
        public static string DecryptText(string tekst, string klucz)
        {
            byte[] haszklucza;
            try
            {
                byte[] bajty = new byte[tekst.Length];
                // Each char is cast to one byte, so only chars below 256 keep their value.
                for (int i = 0; i < tekst.Length; i++) bajty[i] = (byte)tekst[i];

                // Empty input returns an empty string without any decryption, which also covers a
                // failed base64Decode.
                if (bajty.Length == 0) return "";

                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                haszklucza = hashmd5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(klucz));
                hashmd5.Clear();

                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                tdes.Key = haszklucza;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                ICryptoTransform cTransform = tdes.CreateDecryptor();
                byte[] wynik = cTransform.TransformFinalBlock(bajty, 0, bajty.Length);
                tdes.Clear();

                return System.Text.Encoding.Unicode.GetString(wynik);
            }
            catch
            {
                // Any failure yields null. Examples are a wrong key whose output fails the PKCS7
                // padding check, or an input length that is not a multiple of 8.
                return null;
            }
        }

        /// <summary>
        /// base64 enkoder
        /// </summary>
        /// <param name="data">Wejściowy ciąg</param>
        public static string base64Encode(string data)
        {
            try
            {
                byte[] encData_byte = new byte[data.Length];
                // UTF-8 turns each char from 128 to 255 produced by CryptText into two bytes;
                // base64Decode restores them with the same encoding.
                encData_byte = System.Text.Encoding.UTF8.GetBytes(data);
                return Convert.ToBase64String(encData_byte);
            }
            catch(Exception ex)
            {
                // Any failure, such as a null input failing on data.Length, is rethrown with a
                // prefixed message.
                throw new Exception("Error in base64Encode" + ex.Message);
            }
        }

        /// <summary>
        /// base64 dekoder
        /// </summary>
        /// <param name="data">Wejściowy ciąg</param>
        public static string base64Decode(string data)
        {
            try
            {
                System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
                System.Text.Decoder decoder = encoder.GetDecoder();

                byte[] todecode_byte = Convert.FromBase64String(data);
                int charCount = decoder.GetCharCount(todecode_byte, 0, todecode_byte.Length);
                char[] decoded_char = new char[charCount];
                decoder.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
                return new String(decoded_char);
            }
            catch
            {
                // Invalid Base64 or a null input gives an empty string, which DecryptText in turn
                // returns unchanged.
                return "";
            }
        }

        /// <summary>
        /// base64 enkoder i szyfrowanie
        /// </summary>
        /// <param name="text">Wejściowy ciąg</param>
        /// <param name="key">Klucz szyfrujacy</param>
        public static string CryptAndEncodebase64(string text, string key)
        {
            return base64Encode(CryptText(text, key));
        }

        /// <summary>
        /// base64 dekoder i deszyfrowanie
        /// </summary>
        /// <param name="text">Wejściowy ciąg</param>
        /// <param name="key">Klucz szyfrujacy</param>
        public static string DecryptAndDecodebase64(string text, string key)
        {
            return DecryptText(base64Decode(text),key);
        }
    }
}
