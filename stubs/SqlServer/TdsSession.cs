// Stand-in for SQL Server (tests and example only): one client connection. It reads the TDS 7.4
// messages that System.Data.SqlClient sends (PRELOGIN, LOGIN7, SQLBatch, RPC sp_executesql,
// attention) and answers with the tokens SqlClient reads, running each statement on MariaDB.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using MySqlConnector;

namespace com.alrato.zalrilor.Stubs.SqlServer
{
    /// <summary>
    /// 一个 TDS 客户端连接，对应一个 MariaDB 连接
    /// </summary>
    public class TdsSession
    {
        private const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
        private const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;

        /// <summary>
        /// Chinese_PRC_CI_AS：LCID 0x0804（代码页 936），忽略大小写、宽度与假名
        /// </summary>
        private static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
        private static readonly Encoding VarcharEncoding = Encoding.GetEncoding(936);

        private readonly TcpClient client;
        private readonly string connectionString;
        private readonly TSqlTranslator translator;
        private NetworkStream stream;
        private MySqlConnection db;
        private int packetSize = 4096;
        private object lastIdentity = DBNull.Value;

        private MemoryStream tokens;
        private BinaryWriter w;

        private class Param
        {
            public string Name;
            public object Value;
            public bool Output;
            public bool Default;
            public int Ordinal;
        }

        public TdsSession(TcpClient client, string connectionString, TSqlTranslator translator)
        {
            this.client = client;
            this.connectionString = connectionString;
            this.translator = translator;
        }

        public void Run()
        {
            try
            {
                stream = client.GetStream();
                byte type;
                byte[] message;
                while ((message = ReadMessage(out type)) != null)
                {
                    tokens = new MemoryStream();
                    w = new BinaryWriter(tokens, Encoding.Unicode);
                    // Any message type not listed ends the session with NotSupportedException.
                    // That includes the transaction manager request SqlClient sends for
                    // BeginTransaction, which SQL Server handles. An attention is only
                    // acknowledged with a DONE token: each request has already run to the end, so
                    // nothing is cancelled as SQL Server would cancel a running batch.
                    if (type == 0x12) PreLogin();
                    else if (type == 0x10) Login(message);
                    else if (type == 0x01) Batch(message);
                    else if (type == 0x03) Rpc(message);
                    else if (type == 0x06) WriteDone(Done, DoneAttention, 0, 0);
                    else throw new NotSupportedException("TDS message type 0x" + type.ToString("X2"));
                    Send(tokens.ToArray());
                }
            }
            catch (Exception e)
            {
                if (!(e is IOException)) Console.Error.WriteLine(e);
            }
            finally
            {
                if (db != null) db.Dispose();
                client.Dispose();
            }
        }

        #region 报文读写

        private byte[] ReadMessage(out byte type)
        {
            MemoryStream body = new MemoryStream();
            type = 0;
            while (true)
            {
                byte[] header = ReadExactly(8);
                if (header == null) return null;
                type = header[0];
                byte[] payload = ReadExactly(((header[2] << 8) | header[3]) - 8);
                if (payload == null) return null;
                body.Write(payload, 0, payload.Length);
                if ((header[1] & 0x01) != 0) return body.ToArray();
            }
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
            {
                n = stream.Read(buffer, read, count - read);
                if (n == 0) return null;
            }
            return buffer;
        }

        /// <summary>
        /// 按协商的包大小拆分为表格结果包（类型 0x04）发送
        /// </summary>
        private void Send(byte[] data)
        {
            int chunk = packetSize - 8;
            byte packetId = 1;
            for (int offset = 0; offset < data.Length || offset == 0; offset += chunk)
            {
                int length = Math.Min(chunk, data.Length - offset);
                bool last = offset + length >= data.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = packetId++;
                Array.Copy(data, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                if (last) break;
            }
        }

        #endregion

        #region 登录

        /// <summary>
        /// ENCRYPTION is answered with 0x02, not supported, so no TLS handshake follows and traffic
        /// stays unencrypted, whereas SQL Server can negotiate TLS here.
        /// </summary>
        private void PreLogin()
        {
            // 选项：VERSION、ENCRYPTION（不支持加密）、INSTOPT、THREADID、MARS
            byte[][] options = {
                new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                w.Write((byte)i);
                WriteBigEndian((ushort)offset);
                WriteBigEndian((ushort)options[i].Length);
                offset += options[i].Length;
            }
            w.Write((byte)0xFF);
            foreach (byte[] option in options) w.Write(option);
        }

        /// <summary>
        /// The LOGIN7 user name and password are never read. Every login opens MariaDB with the
        /// stub's own connection string and succeeds whenever that works, whereas SQL Server checks
        /// the credentials. The requested database name is only echoed back in the ENVCHANGE, and
        /// every session uses the same MariaDB database.
        /// </summary>
        private void Login(byte[] m)
        {
            packetSize = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(m, 8)));
            string database = Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, 68), BitConverter.ToUInt16(m, 70) * 2);
            try
            {
                db = new MySqlConnection(connectionString);
                db.Open();
            }
            catch (MySqlException e)
            {
                WriteError(18456, "Login failed: " + e.Message);
                WriteDone(Done, DoneError, 0, 0);
                return;
            }
            WriteEnvChange(1, database.Length > 0 ? database : "master", "master");
            w.Write((byte)0xE3);
            w.Write((ushort)(3 + Collation.Length));
            w.Write((byte)7);
            w.Write((byte)Collation.Length);
            w.Write(Collation);
            w.Write((byte)0);

            string program = "SQL Server stand-in";
            w.Write((byte)0xAD);
            w.Write((ushort)(1 + 4 + 1 + program.Length * 2 + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            WriteBVarchar(program);
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });

            WriteEnvChange(4, packetSize.ToString(CultureInfo.InvariantCulture), "4096");
            WriteDone(Done, 0, 0, 0);
        }

        #endregion

        #region 请求

        private void Batch(byte[] m)
        {
            int headers = BitConverter.ToInt32(m, 0);
            Execute(Encoding.Unicode.GetString(m, headers, m.Length - headers), new List<Param>(), false);
        }

        /// <summary>
        /// RPC：只支持 sp_executesql（@stmt、@params，其后为各参数）
        /// </summary>
        private void Rpc(byte[] m)
        {
            int p = BitConverter.ToInt32(m, 0);
            int nameLength = BitConverter.ToUInt16(m, p);
            p += 2;
            string procedure = "sp_executesql";
            if (nameLength == 0xFFFF)
            {
                if (BitConverter.ToUInt16(m, p) != 10) procedure = "#" + BitConverter.ToUInt16(m, p);
                p += 2;
            }
            else
            {
                procedure = Encoding.Unicode.GetString(m, p, nameLength * 2);
                p += nameLength * 2;
            }
            p += 2;
            List<Param> parameters = new List<Param>();
            while (p < m.Length)
            {
                Param param = new Param { Ordinal = parameters.Count };
                param.Name = Encoding.Unicode.GetString(m, p + 1, m[p] * 2);
                p += 1 + m[p] * 2;
                param.Output = (m[p] & 0x01) != 0;
                param.Default = (m[p] & 0x02) != 0;
                p++;
                param.Value = ReadValue(m, ref p);
                parameters.Add(param);
            }
            // Only sp_executesql runs. Any other procedure, named or sent as a numeric ID other
            // than 10, gets error 2812, whereas SQL Server runs any stored procedure that exists.
            if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                WriteError(2812, "Could not find stored procedure '" + procedure + "'.");
                WriteDone(DoneProc, DoneError, 0, 0);
                return;
            }
            Execute((string)parameters[0].Value, parameters.GetRange(2, parameters.Count - 2), true);
        }

        private void Execute(string sql, List<Param> parameters, bool rpc)
        {
            try
            {
                foreach (Param param in parameters)
                {
                    if (param.Default && !param.Output)
                        throw new InvalidOperationException("The parameterized query expects the parameter '" + param.Name + "', which was not supplied.");
                }
                foreach (string statement in TSqlTranslator.SplitStatements(sql))
                {
                    string assigned = TSqlTranslator.IdentityAssignment(statement);
                    if (assigned == null)
                    {
                        RunStatement(translator.Translate(statement), parameters, rpc ? DoneInProc : Done);
                        continue;
                    }
                    Param target = parameters.Find(x => x.Name.Equals(assigned, StringComparison.OrdinalIgnoreCase));
                    // Only a separate statement of exactly the form SELECT @x = @@IDENTITY is
                    // intercepted. It takes this session's last MariaDB insert ID, converted to
                    // int, rather than evaluating @@IDENTITY as SQL Server does.
                    if (target != null) target.Value = lastIdentity == DBNull.Value ? lastIdentity : Convert.ToInt32(lastIdentity);
                }
            }
            catch (Exception e) when (e is DbException || e is InvalidOperationException)
            {
                // Errors carry 50000 plus the MariaDB error number, or 8178 for other failures,
                // instead of SQL Server's own error numbers.
                WriteError(e is MySqlException ? 50000 + ((MySqlException)e).Number : 8178, e.Message);
                WriteDone(rpc ? DoneProc : Done, DoneError, 0, 0);
                return;
            }
            if (!rpc)
            {
                WriteDone(Done, 0, 0, 0);
                return;
            }
            // The return status is always 0, and every output parameter is sent back as a 4-byte
            // int whatever type the client declared. SQL Server returns each output parameter with
            // its declared type.
            w.Write((byte)0x79);
            w.Write(0);
            foreach (Param param in parameters)
            {
                if (!param.Output) continue;
                w.Write((byte)0xAC);
                w.Write((ushort)(param.Ordinal + 2));
                WriteBVarchar(param.Name);
                w.Write((byte)0x01);
                w.Write(0u);
                w.Write((ushort)0);
                w.Write((byte)0x26);
                w.Write((byte)4);
                WriteIntN(param.Value, 4);
            }
            WriteDone(DoneProc, 0, 0, 0);
        }

        private void RunStatement(string sql, List<Param> parameters, byte doneToken)
        {
            using (MySqlCommand cmd = new MySqlCommand(sql, db))
            {
                foreach (Param param in parameters) cmd.Parameters.AddWithValue(param.Name, param.Value ?? DBNull.Value);
                bool results = false;
                using (MySqlDataReader reader = cmd.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount == 0) continue;
                        results = true;
                        WriteDone(doneToken, DoneMore | DoneCount, 0xC1, WriteResultSet(reader));
                    } while (reader.NextResult());
                    if (!results)
                    {
                        string verb = sql.Split(' ')[0].ToUpperInvariant();
                        ushort command = (ushort)(verb == "INSERT" ? 0xC3 : verb == "DELETE" ? 0xC4 : 0xC5);
                        WriteDone(doneToken, DoneMore | DoneCount, command, Math.Max(0, reader.RecordsAffected));
                    }
                }
                if (cmd.LastInsertedId > 0) lastIdentity = cmd.LastInsertedId;
            }
        }

        #endregion

        #region 参数值

        private static object ReadValue(byte[] m, ref int p)
        {
            byte type = m[p++];
            int length;
            switch (type)
            {
                case 0x26: // INTN
                    p++;
                    length = m[p++];
                    p += length;
                    if (length == 1) return m[p - 1];
                    if (length == 2) return BitConverter.ToInt16(m, p - 2);
                    if (length == 4) return BitConverter.ToInt32(m, p - 4);
                    if (length == 8) return BitConverter.ToInt64(m, p - 8);
                    return DBNull.Value;
                case 0x6F: // DATETIMN
                    p++;
                    length = m[p++];
                    p += length;
                    if (length == 0) return DBNull.Value;
                    return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(m, p - 8))
                        .AddMilliseconds(Math.Round(BitConverter.ToUInt32(m, p - 4) * 10 / 3.0));
                case 0x28: // DATEN
                    length = m[p++];
                    p += length;
                    if (length == 0) return DBNull.Value;
                    return DateTime.MinValue.AddDays(m[p - 3] | (m[p - 2] << 8) | (m[p - 1] << 16));
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                    byte scale = m[p + 2];
                    p += 3;
                    length = m[p++];
                    p += length;
                    if (length == 0) return DBNull.Value;
                    int[] parts = new int[4];
                    for (int i = 0; i < (length - 1) / 4; i++) parts[i] = BitConverter.ToInt32(m, p - length + 1 + 4 * i);
                    return new decimal(parts[0], parts[1], parts[2], m[p - length] == 0, scale);
                case 0xA7: // BIGVARCHAR
                case 0xE7: // NVARCHAR
                    Encoding encoding = type == 0xE7 ? Encoding.Unicode : VarcharEncoding;
                    int max = BitConverter.ToUInt16(m, p);
                    p += 2 + 5;
                    if (max == 0xFFFF) return ReadPlp(m, ref p, encoding);
                    length = BitConverter.ToUInt16(m, p);
                    p += 2;
                    if (length == 0xFFFF) return DBNull.Value;
                    p += length;
                    return encoding.GetString(m, p - length, length);
                case 0x23: // TEXT
                case 0x63: // NTEXT
                    p += 4 + 5;
                    length = BitConverter.ToInt32(m, p);
                    p += 4;
                    if (length == -1) return DBNull.Value;
                    p += length;
                    return (type == 0x63 ? Encoding.Unicode : VarcharEncoding).GetString(m, p - length, length);
                default:
                    throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
            }
        }

        private static object ReadPlp(byte[] m, ref int p, Encoding encoding)
        {
            ulong total = BitConverter.ToUInt64(m, p);
            p += 8;
            if (total == ulong.MaxValue) return DBNull.Value;
            MemoryStream data = new MemoryStream();
            for (int chunk; (chunk = BitConverter.ToInt32(m, p)) != 0; p += chunk)
            {
                p += 4;
                data.Write(m, p, chunk);
            }
            p += 4;
            return encoding.GetString(data.ToArray());
        }

        #endregion

        #region 结果集

        /// <summary>
        /// COLMETADATA 与各 ROW；返回行数
        /// </summary>
        private int WriteResultSet(MySqlDataReader reader)
        {
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] values = new object[reader.FieldCount];
                reader.GetValues(values);
                rows.Add(values);
            }
            var schema = reader.GetColumnSchema();
            w.Write((byte)0x81);
            w.Write((ushort)reader.FieldCount);
            char[] kinds = new char[reader.FieldCount];
            byte[] scales = new byte[reader.FieldCount];
            for (int i = 0; i < reader.FieldCount; i++)
            {
                Type type = reader.GetFieldType(i);
                w.Write(0u);
                w.Write((ushort)0x0001);
                if (type == typeof(byte))
                {
                    kinds[i] = '1';
                    w.Write(new byte[] { 0x26, 1 });
                }
                else if (type == typeof(int) || type == typeof(short) || type == typeof(sbyte) || type == typeof(ushort)
                    || (type == typeof(long) && string.IsNullOrEmpty(schema[i].BaseTableName) && rows.TrueForAll(r => r[i] is DBNull || (long)r[i] <= int.MaxValue)))
                {
                    // 表达式的 bigint（如 count(...)）按 T-SQL 返回 int
                    kinds[i] = '4';
                    w.Write(new byte[] { 0x26, 4 });
                }
                else if (type == typeof(long) || type == typeof(uint))
                {
                    kinds[i] = '8';
                    w.Write(new byte[] { 0x26, 8 });
                }
                else if (type == typeof(decimal))
                {
                    kinds[i] = 'm';
                    scales[i] = (byte)(schema[i].NumericScale ?? 0);
                    w.Write(new byte[] { 0x6A, 17, (byte)Math.Max(1, Math.Min(38, schema[i].NumericPrecision ?? 38)), scales[i] });
                }
                else if (type == typeof(double) || type == typeof(float))
                {
                    kinds[i] = 'f';
                    w.Write(new byte[] { 0x6D, 8 });
                }
                else if (type == typeof(DateTime) && schema[i].DataTypeName == "DATE")
                {
                    kinds[i] = 'd';
                    w.Write((byte)0x28);
                }
                else if (type == typeof(DateTime))
                {
                    kinds[i] = 't';
                    w.Write(new byte[] { 0x6F, 8 });
                }
                else
                {
                    kinds[i] = 's';
                    // Every column that is not a number or a date is described as nvarchar(max)
                    // with one fixed collation, whatever its declared type and length, while SQL
                    // Server reports each column's real type.
                    w.Write((byte)0xE7);
                    w.Write((ushort)0xFFFF);
                    w.Write(Collation);
                }
                WriteBVarchar(reader.GetName(i));
            }
            foreach (object[] row in rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++) WriteValue(kinds[i], scales[i], row[i]);
            }
            return rows.Count;
        }

        private void WriteValue(char kind, byte scale, object value)
        {
            bool isNull = value == null || value is DBNull;
            switch (kind)
            {
                case '1': WriteIntN(value, 1); break;
                case '4': WriteIntN(value, 4); break;
                case '8': WriteIntN(value, 8); break;
                case 'f':
                    w.Write((byte)(isNull ? 0 : 8));
                    if (!isNull) w.Write(Convert.ToDouble(value));
                    break;
                case 'm':
                    w.Write((byte)(isNull ? 0 : 17));
                    if (isNull) break;
                    decimal d = (decimal)value;
                    BigInteger magnitude = BigInteger.Parse(Math.Round(Math.Abs(d) * (decimal)Math.Pow(10, scale)).ToString("F0", CultureInfo.InvariantCulture));
                    byte[] bytes = new byte[16];
                    byte[] raw = magnitude.ToByteArray();
                    Array.Copy(raw, bytes, Math.Min(raw.Length, 16));
                    w.Write((byte)(d < 0 ? 0 : 1));
                    w.Write(bytes);
                    break;
                case 'd':
                    w.Write((byte)(isNull ? 0 : 3));
                    if (isNull) break;
                    int days = ((DateTime)value - DateTime.MinValue).Days;
                    w.Write(new byte[] { (byte)days, (byte)(days >> 8), (byte)(days >> 16) });
                    break;
                case 't':
                    w.Write((byte)(isNull ? 0 : 8));
                    if (isNull) break;
                    DateTime t = (DateTime)value;
                    long ticks = (long)Math.Round(t.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    int dayCount = (t.Date - new DateTime(1900, 1, 1)).Days;
                    if (ticks >= 300L * 86400)
                    {
                        dayCount++;
                        ticks = 0;
                    }
                    w.Write(dayCount);
                    w.Write((uint)ticks);
                    break;
                default:
                    if (isNull)
                    {
                        w.Write(ulong.MaxValue);
                        break;
                    }
                    // Byte arrays, as MariaDB returns for binary data, are decoded as UTF-8 and
                    // sent as text, while SQL Server sends binary columns as bytes.
                    byte[] text = Encoding.Unicode.GetBytes(value is byte[] ? Encoding.UTF8.GetString((byte[])value) : Convert.ToString(value, CultureInfo.InvariantCulture));
                    w.Write((ulong)text.Length);
                    if (text.Length > 0)
                    {
                        w.Write(text.Length);
                        w.Write(text);
                    }
                    w.Write(0);
                    break;
            }
        }

        #endregion

        #region 令牌

        private void WriteIntN(object value, int length)
        {
            if (value == null || value is DBNull)
            {
                w.Write((byte)0);
                return;
            }
            w.Write((byte)length);
            long v = Convert.ToInt64(value);
            if (length == 1) w.Write((byte)v);
            else if (length == 4) w.Write((int)v);
            else w.Write(v);
        }

        private void WriteDone(byte token, ushort status, ushort command, long count)
        {
            w.Write(token);
            w.Write(status);
            w.Write(command);
            w.Write(count);
        }

        private void WriteError(int number, string message)
        {
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + 1 + 4));
            w.Write(number);
            w.Write((byte)1);
            w.Write((byte)16);
            w.Write((ushort)message.Length);
            w.Write(Encoding.Unicode.GetBytes(message));
            w.Write((byte)0);
            w.Write((byte)0);
            w.Write(1);
        }

        private void WriteEnvChange(byte type, string newValue, string oldValue)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2));
            w.Write(type);
            WriteBVarchar(newValue);
            WriteBVarchar(oldValue);
        }

        private void WriteBVarchar(string value)
        {
            w.Write((byte)value.Length);
            w.Write(Encoding.Unicode.GetBytes(value));
        }

        private void WriteBigEndian(ushort value)
        {
            w.Write((byte)(value >> 8));
            w.Write((byte)value);
        }

        #endregion
    }
}
