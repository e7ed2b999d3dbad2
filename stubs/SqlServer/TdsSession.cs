// Stands in for Microsoft SQL Server: one client connection speaking TDS 7.4 (MS-TDS), reading
// requests and writing token streams. The statements go to SqliteStore.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Serves one client connection. Each request message is rebuilt from its packets and handled
    /// by packet type: pre-login, login, SQL batch, RPC, transaction request or attention. The
    /// reply tokens are built in memory and sent back as one reply, split to the current packet
    /// size. Login opens the SqliteStore that later requests use, and a request flagged to reset
    /// the connection first rolls back its open transaction.
    /// </summary>
    class TdsSession
    {
        const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
        readonly TcpClient client;
        readonly Stream net;
        readonly string schema;
        int packetSize = 4096;
        byte packetId;
        SqliteStore store;
        bool reset;

        public TdsSession(TcpClient client, string schema)
        {
            this.client = client;
            this.net = client.GetStream();
            this.schema = schema;
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] msg;
                while ((msg = ReadMessage(out type)) != null)
                {
                    MemoryStream o = new MemoryStream();
                    BinaryWriter w = new BinaryWriter(o, Encoding.Unicode);
                    if (reset && store != null)
                    {
                        store.Rollback();
                        w.Write((byte)0xE3); w.Write((ushort)3); w.Write((byte)18); w.Write((byte)0); w.Write((byte)0);
                    }
                    switch (type)
                    {
                        case 18: PreLogin(w); break;
                        case 16: Login(msg, w); break;
                        case 1: Batch(msg, w); break;
                        case 3: Rpc(msg, w); break;
                        case 14: Transaction(msg, w); break;
                        case 6: Done(w, DONE, 0x20, 0, 0); break;
                        default: throw new InvalidDataException("TDS packet type " + type);
                    }
                    Send(4, o.ToArray());
                }
            }
            catch (IOException) { }
            catch (Exception ex) { Console.Error.WriteLine(ex); }
            finally
            {
                if (store != null) store.Dispose();
                client.Close();
            }
        }

        byte[] ReadMessage(out byte type)
        {
            MemoryStream m = new MemoryStream();
            byte[] head = new byte[8];
            type = 0;
            reset = false;
            while (true)
            {
                if (!ReadFully(head, 8)) return null;
                type = head[0];
                reset |= (head[1] & 0x08) != 0;
                int len = (head[2] << 8) | head[3];
                byte[] body = new byte[len - 8];
                if (!ReadFully(body, body.Length)) return null;
                m.Write(body, 0, body.Length);
                if ((head[1] & 0x01) != 0) return m.ToArray();
            }
        }

        bool ReadFully(byte[] buf, int count)
        {
            int got = 0;
            while (got < count)
            {
                int n = net.Read(buf, got, count - got);
                if (n <= 0) return false;
                got += n;
            }
            return true;
        }

        void Send(byte type, byte[] data)
        {
            int chunk = packetSize - 8, pos = 0;
            do
            {
                int n = Math.Min(chunk, data.Length - pos);
                bool last = pos + n >= data.Length;
                byte[] p = new byte[n + 8];
                p[0] = type; p[1] = (byte)(last ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
                p[6] = ++packetId;
                Buffer.BlockCopy(data, pos, p, 8, n);
                net.Write(p, 0, p.Length);
                pos += n;
            } while (pos < data.Length);
            net.Flush();
        }

        // PRELOGIN: version, no encryption, instance matched, no MARS.
        void PreLogin(BinaryWriter w)
        {
            byte[][] opts = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            byte[] ids = { 0, 1, 2, 4 };
            int offset = opts.Length * 5 + 1;
            for (int i = 0; i < opts.Length; i++)
            {
                w.Write(ids[i]); WriteBE(w, (ushort)offset); WriteBE(w, (ushort)opts[i].Length);
                offset += opts[i].Length;
            }
            w.Write((byte)0xFF);
            foreach (byte[] b in opts) w.Write(b);
        }

        void Login(byte[] msg, BinaryWriter w)
        {
            int size = BitConverter.ToInt32(msg, 8);
            if (size >= 512) packetSize = Math.Min(size, 32767);
            // Neither user name nor password is read, so every login succeeds, and an unknown
            // catalog gets a new file; SQL Server checks the credentials and answers a bad login
            // or an unknown database with an error instead of LOGINACK.
            string database = LoginString(msg, 68);
            store = new SqliteStore(database, schema);
            EnvChange(w, 1, database, "master");
            w.Write((byte)0xE3); w.Write((ushort)8); w.Write((byte)7); w.Write((byte)5);
            w.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }); w.Write((byte)0);
            EnvChange(w, 4, packetSize.ToString(), packetSize.ToString());
            string prog = "Microsoft SQL Server";
            w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + 1 + prog.Length * 2 + 4));
            w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 4 });
            BVarChar(w, prog); w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            Done(w, DONE, 0, 0, 0);
        }

        static string LoginString(byte[] msg, int at)
        {
            int off = BitConverter.ToUInt16(msg, at), len = BitConverter.ToUInt16(msg, at + 2);
            return Encoding.Unicode.GetString(msg, off, len * 2);
        }

        void Batch(byte[] msg, BinaryWriter w)
        {
            int start = BitConverter.ToInt32(msg, 0);
            string sql = Encoding.Unicode.GetString(msg, start, msg.Length - start);
            Execute(sql, new List<SqliteParameter>(), w, false);
            Done(w, DONE, 0, 0, 0);
        }

        // RPC: only sp_executesql (proc id 10) is sent for text commands with parameters.
        void Rpc(byte[] msg, BinaryWriter w)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(msg), Encoding.Unicode);
            r.BaseStream.Position = r.ReadInt32();
            // The procedure name or id is skipped, so every RPC runs as sp_executesql: the first
            // parameter is the statement and the second, its declarations, is dropped, where SQL
            // Server runs whichever procedure the request names.
            ushort nameLen = r.ReadUInt16();
            if (nameLen == 0xFFFF) r.ReadUInt16(); else r.ReadBytes(nameLen * 2);
            r.ReadUInt16();
            string sql = null;
            string missing = null;
            List<SqliteParameter> pars = new List<SqliteParameter>();
            for (int i = 0; r.BaseStream.Position < msg.Length; i++)
            {
                string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                // Only the default bit of the status flags is read, and no RETURNVALUE token is
                // written, so OUTPUT parameters never get their values back as they would from SQL
                // Server.
                bool byDefault = (r.ReadByte() & 0x02) != 0;
                object value = ReadValue(r);
                if (i == 0) sql = (string)value;
                else if (i > 1) pars.Add(new SqliteParameter(name, value ?? DBNull.Value));
                // A parameter sent as "default" has no value: sp_executesql declares no defaults.
                if (i > 1 && byDefault && missing == null) missing = name;
            }
            if (missing == null) Execute(sql, pars, w, true);
            else Error(w, string.Format("The parameterized query expects the parameter '{0}', which was not supplied.", missing), DONEINPROC);
            w.Write((byte)0x79); w.Write(0);
            Done(w, DONEPROC, 0, 0xE0, 0);
        }

        // Transaction manager request: begin (5), commit (7), rollback (8).
        void Transaction(byte[] msg, BinaryWriter w)
        {
            int pos = BitConverter.ToInt32(msg, 0);
            ushort request = BitConverter.ToUInt16(msg, pos);
            byte[] id = BitConverter.GetBytes(store.TransactionId);
            if (request == 5)
            {
                store.Begin();
                id = BitConverter.GetBytes(store.TransactionId);
                w.Write((byte)0xE3); w.Write((ushort)11); w.Write((byte)8); w.Write((byte)8); w.Write(id); w.Write((byte)0);
            }
            else if (request == 7 || request == 8)
            {
                if (request == 7) store.Commit(); else store.Rollback();
                w.Write((byte)0xE3); w.Write((ushort)11); w.Write((byte)(request == 7 ? 9 : 10)); w.Write((byte)0); w.Write((byte)8); w.Write(id);
            }
            else throw new InvalidDataException("transaction request " + request);
            Done(w, DONE, 0, 0, 0);
        }

        void Execute(string sql, List<SqliteParameter> pars, BinaryWriter w, bool inProc)
        {
            byte done = inProc ? DONEINPROC : DONE;
            try
            {
                store.Execute(sql, pars, (cols, rows) => WriteResult(w, cols, rows, done),
                    (kind, count) => Done(w, done, 0x11, kind, count));
            }
            catch (Exception ex)
            {
                Error(w, ex.Message, done);
            }
        }

        static void Error(BinaryWriter w, string text, byte done)
        {
            w.Write((byte)0xAA); w.Write((ushort)(4 + 1 + 1 + 2 + text.Length * 2 + 1 + 1 + 4));
            w.Write(50000); w.Write((byte)1); w.Write((byte)16);
            w.Write((ushort)text.Length); w.Write(Encoding.Unicode.GetBytes(text));
            w.Write((byte)0); w.Write((byte)0); w.Write(1);
            Done(w, done, 0x03, 0, 0);
        }

        // Result set: COLMETADATA, ROW tokens, DONE with the row count.
        void WriteResult(BinaryWriter w, string[] cols, List<object[]> rows, byte done)
        {
            // Each column takes the type of its first non-null value, a column with none goes out
            // as nvarchar(max), and every column is flagged nullable; SQL Server sends the
            // declared types and nullability, and the declared decimal precision instead of 38
            // with the largest scale seen.
            Type[] types = new Type[cols.Length];
            byte[] scales = new byte[cols.Length];
            foreach (object[] row in rows)
                for (int i = 0; i < cols.Length; i++)
                {
                    if (row[i] == null) continue;
                    if (types[i] == null) types[i] = row[i].GetType();
                    if (row[i] is decimal) scales[i] = Math.Max(scales[i], (byte)((decimal.GetBits((decimal)row[i])[3] >> 16) & 0xFF));
                }
            w.Write((byte)0x81); w.Write((ushort)cols.Length);
            for (int i = 0; i < cols.Length; i++)
            {
                Type t = types[i] ?? typeof(string);
                w.Write(0); w.Write((ushort)1);
                if (t == typeof(bool)) { w.Write((byte)0x68); w.Write((byte)1); }
                else if (t == typeof(int) || t == typeof(short) || t == typeof(byte)) { w.Write((byte)0x26); w.Write((byte)4); }
                else if (t == typeof(long)) { w.Write((byte)0x26); w.Write((byte)8); }
                else if (t == typeof(double) || t == typeof(float)) { w.Write((byte)0x6D); w.Write((byte)8); }
                else if (t == typeof(decimal)) { w.Write((byte)0x6A); w.Write((byte)17); w.Write((byte)38); w.Write(scales[i]); }
                else if (t == typeof(DateTime)) { w.Write((byte)0x6F); w.Write((byte)8); }
                else if (t == typeof(byte[])) { w.Write((byte)0xA5); w.Write((ushort)0xFFFF); }
                else { w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }); }
                types[i] = t;
                BVarChar(w, cols[i]);
            }
            foreach (object[] row in rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < cols.Length; i++) WriteValue(w, types[i], scales[i], row[i]);
            }
            Done(w, done, 0x11, 0xC1, rows.Count);
        }

        static void WriteValue(BinaryWriter w, Type t, byte scale, object v)
        {
            bool plp = t == typeof(string) || t == typeof(byte[]) || !(t.IsValueType);
            if (v == null) { if (plp) w.Write(ulong.MaxValue); else w.Write((byte)0); return; }
            if (t == typeof(bool)) { w.Write((byte)1); w.Write(Convert.ToBoolean(v)); }
            else if (t == typeof(int) || t == typeof(short) || t == typeof(byte)) { w.Write((byte)4); w.Write(Convert.ToInt32(v)); }
            else if (t == typeof(long)) { w.Write((byte)8); w.Write(Convert.ToInt64(v)); }
            else if (t == typeof(double) || t == typeof(float)) { w.Write((byte)8); w.Write(Convert.ToDouble(v)); }
            else if (t == typeof(decimal))
            {
                decimal d = Convert.ToDecimal(v);
                BigInteger m = new BigInteger(decimal.Truncate(Math.Abs(d) * (decimal)Math.Pow(10, scale)));
                byte[] mag = new byte[16];
                byte[] b = m.ToByteArray();
                Buffer.BlockCopy(b, 0, mag, 0, Math.Min(b.Length, 16));
                w.Write((byte)17); w.Write((byte)(d < 0 ? 0 : 1)); w.Write(mag);
            }
            else if (t == typeof(DateTime))
            {
                DateTime dt = Convert.ToDateTime(v);
                long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                int days = (dt.Date - new DateTime(1900, 1, 1)).Days;
                if (ticks >= 300L * 86400) { days++; ticks = 0; }
                w.Write((byte)8); w.Write(days); w.Write((uint)ticks);
            }
            else
            {
                byte[] data = v is byte[] ? (byte[])v : Encoding.Unicode.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                w.Write((ulong)data.Length);
                if (data.Length > 0) { w.Write(data.Length); w.Write(data); }
                w.Write(0);
            }
        }

        // One parameter value: TYPE_INFO then the value (MS-TDS 2.2.5.4, 2.2.5.5).
        static object ReadValue(BinaryReader r)
        {
            byte t = r.ReadByte();
            switch (t)
            {
                case 0x1F: return null;
                case 0x30: return r.ReadByte();
                case 0x32: return r.ReadByte() != 0;
                case 0x34: return r.ReadInt16();
                case 0x38: return r.ReadInt32();
                case 0x7F: return r.ReadInt64();
                case 0x3B: return (double)r.ReadSingle();
                case 0x3E: return r.ReadDouble();
                case 0x3D: return ReadDateTime(r.ReadInt32(), r.ReadUInt32());
                case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x6E: case 0x24:
                    {
                        r.ReadByte();
                        int len = r.ReadByte();
                        if (len == 0) return null;
                        byte[] b = r.ReadBytes(len);
                        if (t == 0x68) return b[0] != 0;
                        if (t == 0x24) return new Guid(b);
                        if (t == 0x26) return len == 1 ? b[0] : len == 2 ? BitConverter.ToInt16(b, 0) : len == 4 ? BitConverter.ToInt32(b, 0) : (object)BitConverter.ToInt64(b, 0);
                        if (t == 0x6D) return len == 4 ? BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
                        if (t == 0x6F) return len == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2)) : ReadDateTime(BitConverter.ToInt32(b, 0), BitConverter.ToUInt32(b, 4));
                        long money = len == 4 ? BitConverter.ToInt32(b, 0) : ((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4);
                        return money / 10000m;
                    }
                case 0x6A: case 0x6C:
                    {
                        r.ReadByte(); r.ReadByte();
                        int scale = r.ReadByte(), len = r.ReadByte();
                        if (len == 0) return null;
                        bool positive = r.ReadByte() == 1;
                        byte[] mag = r.ReadBytes(len - 1);
                        Array.Resize(ref mag, mag.Length + 1);
                        decimal d = (decimal)new BigInteger(mag) / (decimal)Math.Pow(10, scale);
                        return positive ? d : -d;
                    }
                case 0x28: case 0x29: case 0x2A: case 0x2B:
                    {
                        int scale = t == 0x28 ? 0 : r.ReadByte(), len = r.ReadByte();
                        if (len == 0) return null;
                        byte[] b = r.ReadBytes(len);
                        int timeLen = t == 0x28 ? 0 : scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                        long time = 0;
                        for (int i = timeLen - 1; i >= 0; i--) time = (time << 8) | b[i];
                        for (int i = scale; i < 7; i++) time *= 10;
                        if (t == 0x29) return new TimeSpan(time);
                        int days = b[timeLen] | (b[timeLen + 1] << 8) | (b[timeLen + 2] << 16);
                        return new DateTime(1, 1, 1).AddDays(days).AddTicks(time);
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                    {
                        ushort max = r.ReadUInt16();
                        bool text = t != 0xA5 && t != 0xAD;
                        if (text) r.ReadBytes(5);
                        byte[] data;
                        if (max == 0xFFFF) data = ReadPlp(r);
                        else
                        {
                            ushort len = r.ReadUInt16();
                            data = len == 0xFFFF ? null : r.ReadBytes(len);
                        }
                        return ToValue(t, data);
                    }
                case 0x63: case 0x23: case 0x22:
                    {
                        r.ReadInt32();
                        if (t != 0x22) r.ReadBytes(5);
                        int len = r.ReadInt32();
                        return ToValue(t, len < 0 ? null : r.ReadBytes(len));
                    }
                // Other types, such as xml or table-valued parameters, throw out to Run, which
                // logs the error and closes the connection; SQL Server accepts them.
                default: throw new InvalidDataException("parameter type 0x" + t.ToString("X2"));
            }
        }

        static object ToValue(byte t, byte[] data)
        {
            if (data == null) return null;
            if (t == 0xE7 || t == 0xEF || t == 0x63) return Encoding.Unicode.GetString(data);
            // 8-bit text is decoded with Encoding.Default, and the collation skipped while reading
            // the type is ignored; SQL Server uses the collation's code page.
            if (t == 0xA7 || t == 0xAF || t == 0x23) return Encoding.Default.GetString(data);
            return data;
        }

        static byte[] ReadPlp(BinaryReader r)
        {
            if (r.ReadUInt64() == ulong.MaxValue) return null;
            MemoryStream m = new MemoryStream();
            for (int n = r.ReadInt32(); n > 0; n = r.ReadInt32()) m.Write(r.ReadBytes(n), 0, n);
            return m.ToArray();
        }

        static DateTime ReadDateTime(int days, uint ticks300)
        {
            return new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(ticks300 * (double)TimeSpan.TicksPerSecond / 300));
        }

        static void Done(BinaryWriter w, byte token, ushort status, ushort cmd, long count)
        {
            w.Write(token); w.Write(status); w.Write(cmd); w.Write(count);
        }

        static void EnvChange(BinaryWriter w, byte type, string newValue, string oldValue)
        {
            w.Write((byte)0xE3); w.Write((ushort)(3 + (newValue.Length + oldValue.Length) * 2));
            w.Write(type); BVarChar(w, newValue); BVarChar(w, oldValue);
        }

        static void BVarChar(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s));
        }

        static void WriteBE(BinaryWriter w, ushort v)
        {
            w.Write((byte)(v >> 8)); w.Write((byte)v);
        }
    }
}
