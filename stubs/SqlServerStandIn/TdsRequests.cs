// Part of the plain SQL Server stand-in (a small TDS server that answers every statement with no rows):
// decoding of the client's requests (MS-TDS 2.2.6): LOGIN7, SQL batch, RPC with typed parameters, and
// transaction-manager requests.

using System.Buffers.Binary;
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

internal sealed record Login7(int PacketSize, string Database);

internal enum TransactionRequestKind { Other, Begin, Commit, Rollback, Save }

internal sealed record TransactionRequest(ushort RequestType, TransactionRequestKind Kind, string Name, bool BeginAfter, string NewName);

internal static class TdsRequests
{
   private static readonly string[] ProcNames =
   [
      "", "sp_cursor", "sp_cursoropen", "sp_cursorprepare", "sp_cursorexecute", "sp_cursorprepexec", "sp_cursorunprepare",
      "sp_cursorfetch", "sp_cursoroption", "sp_cursorclose", "sp_executesql", "sp_prepare", "sp_execute", "sp_prepexec",
      "sp_prepexecrpc", "sp_unprepare",
   ];

   public static Login7 ParseLogin7(byte[] payload)
   {
      var packetSize = BinaryPrimitives.ReadInt32LittleEndian(payload.AsSpan(8));
      // Offset/length pairs start at 36; the database is the ninth (ibDatabase at 68, cchDatabase at 70).
      var offset = BinaryPrimitives.ReadUInt16LittleEndian(payload.AsSpan(68));
      var chars = BinaryPrimitives.ReadUInt16LittleEndian(payload.AsSpan(70));
      var database = Encoding.Unicode.GetString(payload, offset, chars * 2);
      return new Login7(packetSize, database);
   }

   public static string ParseSqlBatch(byte[] payload)
   {
      var r = new TdsReader(payload);
      r.SkipAllHeaders();
      return Encoding.Unicode.GetString(payload, r.Position, payload.Length - r.Position);
   }

   // Transaction names here are B_VARBYTE: a length in bytes, then UCS-2.
   public static TransactionRequest ParseTransactionRequest(byte[] payload)
   {
      var r = new TdsReader(payload);
      r.SkipAllHeaders();
      var type = r.UShort();
      switch (type)
      {
         case 5: // TM_BEGIN_XACT: isolation level, name
            r.Byte();
            return new TransactionRequest(type, TransactionRequestKind.Begin, r.AtEnd ? "" : r.BVarByteText(), false, "");
         case 7 or 8: // TM_COMMIT_XACT / TM_ROLLBACK_XACT: name, flags (0x01: begin a new one: isolation level, name)
         {
            var name = r.AtEnd ? "" : r.BVarByteText();
            var beginAfter = !r.AtEnd && (r.Byte() & 0x01) != 0;
            var newName = "";
            if (beginAfter)
            {
               r.Byte();
               newName = r.AtEnd ? "" : r.BVarByteText();
            }
            return new TransactionRequest(type, type == 7 ? TransactionRequestKind.Commit : TransactionRequestKind.Rollback, name, beginAfter, newName);
         }
         case 9: // TM_SAVE_XACT: name
            return new TransactionRequest(type, TransactionRequestKind.Save, r.AtEnd ? "" : r.BVarByteText(), false, "");
         default: // DTC address, propagate, promote: distributed transactions
            return new TransactionRequest(type, TransactionRequestKind.Other, "", false, "");
      }
   }

   /// <summary>The calls of one RPC request (several when the client batches them).</summary>
   public static List<ReceivedStatement> ParseRpc(byte[] payload)
   {
      var r = new TdsReader(payload);
      r.SkipAllHeaders();
      var calls = new List<ReceivedStatement>();
      while (!r.AtEnd)
      {
         var nameLength = r.UShort();
         string procedure;
         if (nameLength == 0xFFFF)
         {
            var id = r.UShort();
            procedure = id < ProcNames.Length ? ProcNames[id] : $"proc#{id}";
         }
         else procedure = r.Unicode(nameLength);
         r.UShort(); // option flags (recompile, no metadata, ...)

         var parameters = new List<(string Name, object? Value)>();
         while (!r.AtEnd && r.Peek() is not (0xFF or 0xFE)) // 0xFF / 0xFE separate batched calls
         {
            var name = r.BVarChar();
            r.Byte(); // status flags (by reference, default value)
            try
            {
               parameters.Add((name, ReadValue(r)));
            }
            catch (Exception e) when (e is NotSupportedException or ArgumentException or IndexOutOfRangeException)
            {
               // The rest of the request cannot be followed: keep what was decoded and say what was not.
               parameters.Add((name, $"(not decoded: {e.Message})"));
               r.Position = payload.Length;
            }
         }
         if (!r.AtEnd) r.Byte();
         calls.Add(ToStatement(procedure, parameters));
      }
      return calls;
   }

   // sp_executesql: the first parameter is the statement, the second the parameter declaration, the rest the values.
   private static ReceivedStatement ToStatement(string procedure, List<(string Name, object? Value)> parameters)
   {
      var values = new Dictionary<string, object?>();
      var isExecuteSql = procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase);
      var skip = isExecuteSql ? 2 : 0;
      for (var i = skip; i < parameters.Count; i++)
      {
         var name = parameters[i].Name.Length > 0 ? parameters[i].Name : $"@{i - skip + 1}";
         values[name] = parameters[i].Value;
      }
      var sql = isExecuteSql && parameters.Count > 0 ? parameters[0].Value as string ?? "" : procedure;
      return new ReceivedStatement("rpc", sql, values);
   }

   // A TYPE_INFO followed by its value (MS-TDS 2.2.5.4 / 2.2.5.5); SQL NULL gives null.
   private static object? ReadValue(TdsReader r)
   {
      var type = r.Byte();
      switch (type)
      {
         case 0x1F: return null;                                 // NULLTYPE
         case 0x30: return r.Byte();                             // INT1 (tinyint)
         case 0x32: return r.Byte() != 0;                        // BIT
         case 0x34: return (short)r.UShort();                    // INT2
         case 0x38: return r.Int();                              // INT4
         case 0x7F: return (long)r.ULong();                      // INT8
         case 0x3B: return BitConverter.Int32BitsToSingle(r.Int()); // FLT4 (real)
         case 0x3E: return BitConverter.Int64BitsToDouble((long)r.ULong()); // FLT8 (float)
         case 0x3C: return Money(r, 8);                          // MONEY
         case 0x7A: return Money(r, 4);                          // SMALLMONEY
         case 0x3D: return SqlDateTime(r, 8);                    // DATETIME
         case 0x3A: return SqlDateTime(r, 4);                    // SMALLDATETIME

         case 0x26 or 0x68 or 0x6D or 0x6E or 0x6F or 0x24:      // INTN, BITN, FLTN, MONEYN, DATETIMN, GUID
         {
            r.Byte(); // maximum length
            int length = r.Byte();
            if (length == 0) return null;
            return type switch
            {
               // (each arm cast to object: a switch of byte/short/int/long would otherwise widen them all to long)
               0x26 => length switch { 1 => r.Byte(), 2 => (object)(short)r.UShort(), 4 => r.Int(), _ => (long)r.ULong() },
               0x68 => r.Byte() != 0,
               0x6D => length == 4 ? BitConverter.Int32BitsToSingle(r.Int()) : (object)BitConverter.Int64BitsToDouble((long)r.ULong()),
               0x6E => Money(r, length),
               0x6F => SqlDateTime(r, length),
               _ => new Guid(r.Bytes(16)),
            };
         }

         case 0x6A or 0x6C or 0x37 or 0x3F:                      // DECIMALN, NUMERICN, DECIMAL, NUMERIC
         {
            r.Byte(); // maximum length
            r.Byte(); // precision
            var scale = r.Byte();
            int length = r.Byte();
            return length == 0 ? null : Decimal(r, length, scale);
         }

         case 0x28:                                              // DATEN
            return r.Byte() == 0 ? null : Date(r);
         case 0x29 or 0x2A or 0x2B:                              // TIMEN, DATETIME2N, DATETIMEOFFSETN: scale
         {
            var scale = r.Byte();
            if (r.Byte() == 0) return null;
            var time = Time(r, scale);
            if (type == 0x29) return time;
            var dateTime = Date(r) + time;
            if (type == 0x2A) return dateTime;
            var offset = TimeSpan.FromMinutes((short)r.UShort()); // date and time are UTC
            return new DateTimeOffset(DateTime.SpecifyKind(dateTime + offset, DateTimeKind.Unspecified), offset);
         }

         case 0xE7 or 0xEF or 0xA7 or 0xAF:                      // NVARCHAR, NCHAR, VARCHAR, CHAR (2-byte maximum length)
         {
            var maxLength = r.UShort();
            var encoding = type is 0xE7 or 0xEF ? Encoding.Unicode : AnsiEncoding(r.Bytes(5));
            if (type is 0xE7 or 0xEF) r.Bytes(5); // collation
            var data = maxLength == 0xFFFF ? r.Plp() : r.UShortLengthBytes();
            return data == null ? null : encoding.GetString(data);
         }
         case 0xA5 or 0xAD:                                      // VARBINARY, BINARY
            return r.UShort() == 0xFFFF ? r.Plp() : r.UShortLengthBytes();

         case 0x63 or 0x23 or 0x22:                              // NTEXT, TEXT, IMAGE: 4-byte lengths
         {
            r.Int(); // maximum length
            var encoding = type == 0x63 ? Encoding.Unicode : type == 0x23 ? AnsiEncoding(r.Bytes(5)) : null;
            if (type == 0x63) r.Bytes(5);
            var length = r.Int();
            if (length == -1) return null;
            var data = r.Bytes(length).ToArray();
            return encoding == null ? data : encoding.GetString(data);
         }

         case 0xF1:                                              // XML
         {
            if (r.Byte() != 0) { r.BVarChar(); r.BVarChar(); r.Unicode(r.UShort()); } // schema collection
            var data = r.Plp();
            return data == null ? null : Encoding.Unicode.GetString(data).TrimStart('\uFEFF');
         }

         default:
            throw new NotSupportedException($"TDS type 0x{type:X2}");
      }
   }

   private static decimal Money(TdsReader r, int length)
   {
      if (length == 4) return r.Int() / 10000m;
      var high = (long)r.Int();
      var low = (uint)r.Int();
      return ((high << 32) | low) / 10000m;
   }

   private static readonly DateTime SqlEpoch = new(1900, 1, 1);

   private static DateTime SqlDateTime(TdsReader r, int length)
   {
      if (length == 4) return SqlEpoch.AddDays(r.UShort()).AddMinutes(r.UShort());
      var days = r.Int();
      var ticks300 = (uint)r.Int(); // 1/300 seconds since midnight
      return SqlEpoch.AddDays(days).AddMilliseconds(Math.Round(ticks300 * 10 / 3.0));
   }

   private static DateTime Date(TdsReader r) => DateTime.MinValue.AddDays((int)r.UIntN(3));

   // Time in units of 10^-scale seconds, in 3, 4 or 5 bytes by scale.
   private static TimeSpan Time(TdsReader r, byte scale)
   {
      var length = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
      var units = r.UIntN(length);
      for (var s = scale; s < 7; s++) units *= 10;
      return TimeSpan.FromTicks((long)units);
   }

   // Sign byte (1 positive, 0 negative), then the magnitude, little-endian.
   private static object Decimal(TdsReader r, int length, byte scale)
   {
      var negative = r.Byte() == 0;
      var magnitude = new BigInteger(r.Bytes(length - 1), isUnsigned: true);
      if (magnitude.GetBitLength() <= 96 && scale <= 28)
      {
         Span<byte> m = stackalloc byte[12];
         magnitude.TryWriteBytes(m, out _, isUnsigned: true);
         return new decimal(BinaryPrimitives.ReadInt32LittleEndian(m), BinaryPrimitives.ReadInt32LittleEndian(m[4..]),
                            BinaryPrimitives.ReadInt32LittleEndian(m[8..]), negative, scale);
      }
      var digits = magnitude.ToString(CultureInfo.InvariantCulture).PadLeft(scale + 1, '0'); // too large for decimal
      return (negative ? "-" : "") + (scale == 0 ? digits : digits[..^scale] + "." + digits[^scale..]);
   }

   // Collation: LCID (20 bits), flags, version; sort id. UTF-8 collations have flag bit 0x04000000.
   private static Encoding AnsiEncoding(ReadOnlySpan<byte> collation)
   {
      var info = BinaryPrimitives.ReadInt32LittleEndian(collation);
      if ((info & 0x04000000) != 0) return Encoding.UTF8;
      try
      {
         var codePage = CultureInfo.GetCultureInfo(info & 0xFFFFF).TextInfo.ANSICodePage;
         return CodePagesEncodingProvider.Instance.GetEncoding(codePage) ?? Encoding.GetEncoding(codePage);
      }
      catch (Exception e) when (e is CultureNotFoundException or ArgumentException or NotSupportedException)
      {
         return Encoding.Latin1;
      }
   }
}

/// <summary>Reads little-endian TDS values from a whole request message.</summary>
internal sealed class TdsReader(byte[] buffer)
{
   public int Position { get; set; }
   public bool AtEnd => Position >= buffer.Length;

   public byte Peek() => buffer[Position];
   public byte Byte() => buffer[Position++];

   public ReadOnlySpan<byte> Bytes(int count)
   {
      var span = buffer.AsSpan(Position, count);
      Position += count;
      return span;
   }

   public ushort UShort() => BinaryPrimitives.ReadUInt16LittleEndian(Bytes(2));
   public int Int() => BinaryPrimitives.ReadInt32LittleEndian(Bytes(4));
   public ulong ULong() => BinaryPrimitives.ReadUInt64LittleEndian(Bytes(8));

   public ulong UIntN(int count)
   {
      ulong value = 0;
      var bytes = Bytes(count);
      for (var i = count - 1; i >= 0; i--) value = (value << 8) | bytes[i];
      return value;
   }

   public string Unicode(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
   public string BVarChar() => Unicode(Byte());
   public string BVarByteText() => Encoding.Unicode.GetString(Bytes(Byte()));

   // Length 0xFFFF is NULL.
   public byte[]? UShortLengthBytes()
   {
      var length = UShort();
      return length == 0xFFFF ? null : Bytes(length).ToArray();
   }

   // PLP (MAX types): 8-byte total length (all ones is NULL), then chunks with 4-byte lengths up to a zero chunk.
   public byte[]? Plp()
   {
      if (ULong() == ulong.MaxValue) return null;
      var data = new MemoryStream();
      for (var chunk = Int(); chunk != 0; chunk = Int()) data.Write(Bytes(chunk));
      return data.ToArray();
   }

   // ALL_HEADERS (TDS 7.2+): total length including itself, then transaction descriptor etc., not needed here.
   public void SkipAllHeaders()
   {
      if (buffer.Length < 4) return;
      var total = BinaryPrimitives.ReadInt32LittleEndian(buffer);
      if (total >= 4 && total <= buffer.Length) Position = total;
   }
}
