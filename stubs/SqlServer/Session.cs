// Part of the SQL Server stand-in: one client's TDS conversation (no encryption): PRELOGIN,
// LOGIN7, SQL batches and RPC calls of sp_executesql, answered with COLMETADATA, ROW, DONE and
// ERROR tokens in messages split at the negotiated packet size.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    class Session
    {
        const byte SqlBatch = 0x01, Rpc = 0x03, Reply = 0x04, Attention = 0x06, Login7 = 0x10, PreLogin = 0x12;
        const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;

        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly string login, password;
        int packetSize = 4096;
        SqliteConnection db;

        public Session(TcpClient client, string login, string password)
        {
            this.client = client;
            stream = client.GetStream();
            this.login = login;
            this.password = password;
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] message;
                while ((message = Receive(out type)) != null)
                {
                    // Messages are handled one at a time, each answered in full before the next is
                    // read. An Attention therefore gets only a DONE with the attention flag,
                    // unlike SQL Server, which also cancels the running request.
                    if (type == PreLogin) Send(PreLoginReply());
                    else if (type == Login7 && !LogIn(message)) break;
                    else if (type == SqlBatch) Answer(Encoding.Unicode.GetString(message, HeadersLength(message), message.Length - HeadersLength(message)), null);
                    else if (type == Rpc) AnswerRpc(message);
                    else if (type == Attention) Send(new Tokens().Done(DoneAttention, 0).ToArray());
                }
            }
            catch (IOException) { }
            finally
            {
                if (db != null) db.Dispose();
                client.Close();
            }
        }

        /// <summary>Reads one message, joining its packets; null when the client has gone.</summary>
        byte[] Receive(out byte type)
        {
            MemoryStream message = new MemoryStream();
            type = 0;
            byte[] header = new byte[8];
            do
            {
                if (!ReadExactly(header)) return null;
                type = header[0];
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadExactly(body)) return null;
                message.Write(body, 0, body.Length);
            } while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        bool ReadExactly(byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
                if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0) return false;
            return true;
        }

        /// <summary>Sends a reply, split into packets of the negotiated size.</summary>
        void Send(byte[] message)
        {
            int chunk = packetSize - 8;
            byte packetId = 1;
            for (int offset = 0; offset == 0 || offset < message.Length; offset += chunk)
            {
                int length = Math.Min(chunk, message.Length - offset);
                bool last = offset + length >= message.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = Reply;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = packetId++;
                Array.Copy(message, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
            }
        }

        static byte[] PreLoginReply()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then the terminator.
            byte[][] options = { new byte[] { 16, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            MemoryStream reply = new MemoryStream();
            int offset = options.Length * 5 + 1;
            for (int token = 0; token < options.Length; token++)
            {
                reply.Write(new[] { (byte)token, (byte)(offset >> 8), (byte)offset, (byte)0, (byte)options[token].Length }, 0, 5);
                offset += options[token].Length;
            }
            reply.WriteByte(0xFF);
            foreach (byte[] option in options) reply.Write(option, 0, option.Length);
            return reply.ToArray();
        }

        bool LogIn(byte[] m)
        {
            Func<int, string> text = at => Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, at), BitConverter.ToUInt16(m, at + 2) * 2);
            string user = text(40), database = text(68);
            // The password's bytes have their halves swapped and are XORed with 0xA5.
            byte[] secret = m.Skip(BitConverter.ToUInt16(m, 44)).Take(BitConverter.ToUInt16(m, 46) * 2)
                .Select(b => (byte)((b ^ 0xA5) << 4 & 0xF0 | (b ^ 0xA5) >> 4)).ToArray();
            if (database == "") database = "master";

            Tokens reply = new Tokens();
            // Only the single login and password given on the command line are accepted, unlike
            // SQL Server, which checks against its own logins.
            if (user != login || Encoding.Unicode.GetString(secret) != password)
                reply.Error(18456, 14, "Login failed for user '" + user + "'.");
            else if (!Database.Exists(database))
                reply.Error(4060, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
            else
            {
                packetSize = BitConverter.ToInt32(m, 8);
                db = Database.Open(database);
                reply.EnvChange(1, database, "master");
                reply.Byte(0xE3).UShort(8).Byte(7).Byte(5).Bytes(Tokens.Collation).Byte(0);
                reply.EnvChange(4, packetSize.ToString(), packetSize.ToString());
                string program = "SQL Server stand-in";
                reply.Byte(0xAD).UShort(10 + program.Length * 2).Byte(1).Bytes(new byte[] { 0x74, 0, 0, 4 }).BVarChar(program).Bytes(new byte[] { 16, 0, 0, 0 });
                reply.Done(0, 0);
                Send(reply.ToArray());
                return true;
            }
            reply.Done(DoneError, 0);
            Send(reply.ToArray());
            return false;
        }

        static int HeadersLength(byte[] message)
        {
            return BitConverter.ToInt32(message, 0);
        }

        /// <summary>An RPC call of sp_executesql: the statement, its declarations, then named parameters.</summary>
        void AnswerRpc(byte[] m)
        {
            int at = HeadersLength(m);
            int nameLength = BitConverter.ToUInt16(m, at);
            bool executeSql = nameLength == 0xFFFF ? BitConverter.ToUInt16(m, at + 2) == 10
                : Encoding.Unicode.GetString(m, at + 2, nameLength * 2).Equals("sp_executesql", StringComparison.OrdinalIgnoreCase);
            at += (nameLength == 0xFFFF ? 4 : 2 + nameLength * 2) + 2;
            // Only sp_executesql is run; any other procedure gets error 2812, unlike SQL Server,
            // which runs any stored procedure that exists.
            if (!executeSql)
            {
                Send(new Tokens().Error(2812, 16, "Could not find stored procedure.").Done(DoneError, 0).ToArray());
                return;
            }

            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            while (at < m.Length)
            {
                string name = Encoding.Unicode.GetString(m, at + 1, m[at] * 2);
                at += 1 + m[at] * 2 + 1;
                parameters.Add(new KeyValuePair<string, object>(name, ReadValue(m, ref at)));
            }
            Answer((string)parameters[0].Value, parameters.Skip(2).ToDictionary(p => p.Key, p => p.Value));
        }

        /// <summary>Reads a parameter's TYPE_INFO and value: nvarchar, nchar or an integer.</summary>
        static object ReadValue(byte[] m, ref int at)
        {
            // Only integer, nvarchar and nchar parameters are read; any other type gets error
            // 8016, whereas SQL Server accepts every TDS parameter type.
            byte type = m[at++];
            if (type == 0x26)
            {
                int size = m[at + 1];
                at += 2 + size;
                return size == 0 ? null : size == 1 ? m[at - 1] : size == 2 ? BitConverter.ToInt16(m, at - 2) : size == 4 ? BitConverter.ToInt32(m, at - 4) : (object)BitConverter.ToInt64(m, at - 8);
            }
            if (type != 0xE7 && type != 0xEF)
                throw new SqlError(8016, 16, "The stand-in takes only nvarchar and integer parameters.");
            int maxLength = BitConverter.ToUInt16(m, at);
            at += 2 + 5;
            if (maxLength != 0xFFFF)
            {
                int length = BitConverter.ToUInt16(m, at);
                at += 2;
                if (length == 0xFFFF) return null;
                at += length;
                return Encoding.Unicode.GetString(m, at - length, length);
            }
            // nvarchar(max) comes in chunks (PLP).
            bool isNull = BitConverter.ToUInt64(m, at) == ulong.MaxValue;
            at += 8;
            if (isNull) return null;
            MemoryStream value = new MemoryStream();
            for (int chunk; (chunk = BitConverter.ToInt32(m, at)) != 0; at += chunk)
            {
                at += 4;
                value.Write(m, at, chunk);
            }
            at += 4;
            return Encoding.Unicode.GetString(value.ToArray());
        }

        void Answer(string sql, Dictionary<string, object> parameters)
        {
            Tokens reply = new Tokens();
            try
            {
                int changed;
                foreach (ResultSet set in Database.Execute(db, sql, parameters, out changed))
                    reply.ResultSet(set).Done(DoneMore | DoneCount, set.Rows.Count);
                reply.Done(changed >= 0 ? DoneCount : (ushort)0, Math.Max(changed, 0));
            }
            catch (SqlError e)
            {
                reply = new Tokens().Error(e.Number, e.Class, e.Message).Done(DoneError, 0);
            }
            Send(reply.ToArray());
        }
    }

    /// <summary>Writes the tokens of a reply.</summary>
    class Tokens
    {
        /// <summary>Latin1_General_CI_AS.</summary>
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        readonly MemoryStream data = new MemoryStream();

        public Tokens Byte(int value) { data.WriteByte((byte)value); return this; }
        public Tokens Bytes(byte[] value) { data.Write(value, 0, value.Length); return this; }
        public Tokens UShort(int value) { return Bytes(BitConverter.GetBytes((ushort)value)); }
        public Tokens Int(int value) { return Bytes(BitConverter.GetBytes(value)); }
        public Tokens BVarChar(string value) { return Byte(value.Length).Bytes(Encoding.Unicode.GetBytes(value)); }
        public Tokens UsVarChar(string value) { return UShort(value.Length).Bytes(Encoding.Unicode.GetBytes(value)); }
        public byte[] ToArray() { return data.ToArray(); }

        public Tokens EnvChange(int type, string value, string old)
        {
            return Byte(0xE3).UShort(3 + (value.Length + old.Length) * 2).Byte(type).BVarChar(value).BVarChar(old);
        }

        public Tokens Done(ushort status, long rows)
        {
            return Byte(0xFD).UShort(status).UShort(0xC1).Bytes(BitConverter.GetBytes(rows));
        }

        public Tokens Error(int number, byte @class, string message)
        {
            string server = Environment.MachineName;
            return Byte(0xAA).UShort(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4)
                .Int(number).Byte(1).Byte(@class).UsVarChar(message).BVarChar(server).BVarChar("").Int(1);
        }

        /// <summary>COLMETADATA and ROW tokens: int or bigint, float, nvarchar(max) or NULL by the values.</summary>
        public Tokens ResultSet(ResultSet set)
        {
            // Column types come from the returned values, not from declared types as SQL Server
            // reports them. Integers fitting in 32 bits give int, larger ones bigint, any mix with
            // reals float, and everything else, including columns of only NULLs, nvarchar(max).
            char[] kinds = new char[set.Columns.Length];
            for (int c = 0; c < kinds.Length; c++)
            {
                List<object> values = set.Rows.Select(r => r[c]).Where(v => !(v is DBNull)).ToList();
                kinds[c] = values.Count > 0 && values.All(v => v is long) ? (values.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? 'i' : 'b')
                    : values.Count > 0 && values.All(v => v is long || v is double) ? 'f' : 's';
            }

            Byte(0x81).UShort(kinds.Length);
            for (int c = 0; c < kinds.Length; c++)
            {
                Int(0).UShort(0x0001);
                if (kinds[c] == 's') Byte(0xE7).UShort(0xFFFF).Bytes(Collation);
                else Byte(kinds[c] == 'f' ? 0x6D : 0x26).Byte(kinds[c] == 'i' ? 4 : 8);
                BVarChar(set.Columns[c]);
            }

            foreach (object[] row in set.Rows)
            {
                Byte(0xD1);
                for (int c = 0; c < kinds.Length; c++)
                {
                    object v = row[c];
                    if (kinds[c] == 's')
                    {
                        if (v is DBNull) { Bytes(BitConverter.GetBytes(ulong.MaxValue)); continue; }
                        // Byte arrays are sent as hyphenated hex text in an nvarchar column, not
                        // as varbinary as in SQL Server.
                        byte[] text = Encoding.Unicode.GetBytes(v is byte[] ? BitConverter.ToString((byte[])v) : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                        Bytes(BitConverter.GetBytes((ulong)text.Length));
                        if (text.Length > 0) Int(text.Length).Bytes(text);
                        Int(0);
                    }
                    else if (v is DBNull) Byte(0);
                    else if (kinds[c] == 'i') Byte(4).Int((int)(long)v);
                    else if (kinds[c] == 'b') Byte(8).Bytes(BitConverter.GetBytes((long)v));
                    else Byte(8).Bytes(BitConverter.GetBytes(Convert.ToDouble(v)));
                }
            }
            return this;
        }
    }
}
