// Part of the plain SQL Server stand-in (a small TDS server that answers every statement with no rows):
// the TDS constants it uses and the writer of the token stream it answers with (MS-TDS 2.2.7).

using System.Buffers.Binary;
using System.Text;

namespace SqlServerStandIn;

internal static class PacketType
{
   public const byte SqlBatch = 0x01;
   public const byte Rpc = 0x03;
   public const byte TabularResult = 0x04;
   public const byte Attention = 0x06;
   public const byte TransactionManager = 0x0E;
   public const byte Login7 = 0x10;
   public const byte PreLogin = 0x12;
}

internal static class PacketStatus
{
   public const byte EndOfMessage = 0x01;
   public const byte Ignore = 0x02;
   public const byte ResetConnection = 0x08;
   public const byte ResetConnectionSkipTran = 0x10;
}

internal static class Token
{
   public const byte ReturnStatus = 0x79;
   public const byte Error = 0xAA;
   public const byte LoginAck = 0xAD;
   public const byte EnvChange = 0xE3;
   public const byte Done = 0xFD;
   public const byte DoneProc = 0xFE;
   public const byte DoneInProc = 0xFF;
}

internal static class DoneStatus
{
   public const ushort Final = 0x00;
   public const ushort More = 0x01;
   public const ushort Error = 0x02;
   public const ushort Count = 0x10;
   public const ushort Attention = 0x20;
}

internal static class EnvChange
{
   public const byte Database = 1;
   public const byte Language = 2;
   public const byte PacketSize = 4;
   public const byte SqlCollation = 7;
   public const byte BeginTransaction = 8;
   public const byte CommitTransaction = 9;
   public const byte RollbackTransaction = 10;
   public const byte ResetConnectionAck = 18;
}

/// <summary>Builds a TDS token stream (little-endian), later cut into packets.</summary>
internal sealed class TokenWriter
{
   private readonly MemoryStream _buffer = new();

   public byte[] ToArray() => _buffer.ToArray();

   private void Byte(byte value) => _buffer.WriteByte(value);

   private void UShort(int value)
   {
      Span<byte> b = stackalloc byte[2];
      BinaryPrimitives.WriteUInt16LittleEndian(b, (ushort)value);
      _buffer.Write(b);
   }

   private void Int(int value)
   {
      Span<byte> b = stackalloc byte[4];
      BinaryPrimitives.WriteInt32LittleEndian(b, value);
      _buffer.Write(b);
   }

   private void Long(long value)
   {
      Span<byte> b = stackalloc byte[8];
      BinaryPrimitives.WriteInt64LittleEndian(b, value);
      _buffer.Write(b);
   }

   private void Unicode(string text) => _buffer.Write(Encoding.Unicode.GetBytes(text));

   // B_VARCHAR: length in characters (one byte), then UCS-2.
   private void BVarChar(string text)
   {
      Byte((byte)text.Length);
      Unicode(text);
   }

   // US_VARCHAR: length in characters (two bytes), then UCS-2.
   private void UsVarChar(string text)
   {
      UShort(text.Length);
      Unicode(text);
   }

   /// <summary>ENVCHANGE whose values are B_VARCHAR strings (database, language, packet size).</summary>
   public void EnvChangeText(byte type, string newValue, string oldValue)
   {
      Byte(Token.EnvChange);
      UShort(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2);
      Byte(type);
      BVarChar(newValue);
      BVarChar(oldValue);
   }

   /// <summary>ENVCHANGE whose values are B_VARBYTE (collation, transaction descriptors, reset ack).</summary>
   public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue)
   {
      Byte(Token.EnvChange);
      UShort(1 + 1 + newValue.Length + 1 + oldValue.Length);
      Byte(type);
      Byte((byte)newValue.Length);
      _buffer.Write(newValue);
      Byte((byte)oldValue.Length);
      _buffer.Write(oldValue);
   }

   /// <summary>LOGINACK: interface T-SQL, TDS version (high byte first), program name and version.</summary>
   public void LoginAck(string programName, uint tdsVersion, byte major, byte minor, ushort build)
   {
      Byte(Token.LoginAck);
      UShort(1 + 4 + 1 + programName.Length * 2 + 4);
      Byte(1);
      Span<byte> version = stackalloc byte[4];
      BinaryPrimitives.WriteUInt32BigEndian(version, tdsVersion);
      _buffer.Write(version);
      BVarChar(programName);
      Byte(major);
      Byte(minor);
      Byte((byte)(build >> 8));
      Byte((byte)build);
   }

   /// <summary>DONE, DONEPROC or DONEINPROC: status, current command, row count (8 bytes since TDS 7.2).</summary>
   public void Done(byte token, ushort status, long rowCount)
   {
      Byte(token);
      UShort(status);
      UShort(0);
      Long(rowCount);
   }

   public void ReturnStatus(int value)
   {
      Byte(Token.ReturnStatus);
      Int(value);
   }

   /// <summary>ERROR token, severity 16, as a real server reports a failed statement.</summary>
   public void Error(int number, string message)
   {
      const string server = "SqlServerStandIn";
      Byte(Token.Error);
      UShort(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4);
      Int(number);
      Byte(1);  // state
      Byte(16); // class (severity)
      UsVarChar(message);
      BVarChar(server);
      BVarChar("");
      Int(1);   // line number
   }
}
