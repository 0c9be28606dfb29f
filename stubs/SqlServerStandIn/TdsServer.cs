// A plain stand-in for SQL Server so the program can run here (and its tests can see what it sends).
// It speaks enough TDS (MS-TDS, 7.4) for System.Data.SqlClient with Encrypt=False: PRELOGIN, LOGIN7,
// SQL batches, RPC requests (sp_executesql), transaction-manager requests and attention.
// It answers every statement with no result set and no rows; it never makes up data. Each statement it
// receives is kept, with its parameter names and values, in Received.

using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

/// <summary>One statement the stand-in received.</summary>
public sealed class ReceivedStatement
{
   public ReceivedStatement(string kind, string sql, IReadOnlyDictionary<string, object?> parameters)
   {
      Kind = kind;
      Sql = sql;
      Parameters = parameters;
   }

   /// <summary>"batch" (SQL batch), "rpc" (remote procedure call, e.g. sp_executesql) or "tran" (transaction request).</summary>
   public string Kind { get; }

   /// <summary>The SQL text; for an RPC other than sp_executesql the procedure name; for "tran" e.g. "BEGIN TRANSACTION".</summary>
   public string Sql { get; }

   /// <summary>Parameter names as sent (e.g. "@Code") and their decoded values; SQL NULL is null.</summary>
   public IReadOnlyDictionary<string, object?> Parameters { get; }

   public override string ToString()
   {
      var text = $"[{Kind}] {Sql}";
      foreach (var (name, value) in Parameters) text += $"{Environment.NewLine}    {name} = {Format(value)}";
      return text;
   }

   // For the log: long strings and byte arrays are cut (the values in Parameters are whole).
   private static string Format(object? value) => value switch
   {
      null => "NULL",
      string { Length: > 500 } s => $"N'{s[..500].Replace("'", "''")}...' ({s.Length} characters)",
      string s => $"N'{s.Replace("'", "''")}'",
      byte[] { Length: > 64 } b => "0x" + Convert.ToHexString(b, 0, 64) + $"... ({b.Length} bytes)",
      byte[] b => "0x" + Convert.ToHexString(b),
      DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fffffff", System.Globalization.CultureInfo.InvariantCulture),
      DateTimeOffset d => d.ToString("yyyy-MM-dd HH:mm:ss.fffffff zzz", System.Globalization.CultureInfo.InvariantCulture),
      IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture) + $" ({value.GetType().Name})",
      _ => value.ToString() ?? ""
   };
}

/// <summary>A small TDS server on 127.0.0.1 that answers every statement with no rows and records what it receives.</summary>
public sealed class TdsServer : IDisposable
{
   private readonly int _requestedPort;
   private readonly List<ReceivedStatement> _received = new();
   private readonly HashSet<TcpClient> _clients = new();
   private readonly CancellationTokenSource _stop = new();
   private TcpListener? _listener;
   private int _port;
   private int _nextSpid = 50;
   private long _nextTransaction;

   /// <param name="port">TCP port on 127.0.0.1; 0 picks a free one (read it from <see cref="Port"/> after Start).</param>
   public TdsServer(int port = 0) => _requestedPort = port;

   /// <summary>The port listened on (the requested one until Start has picked one).</summary>
   public int Port => _listener != null ? _port : _requestedPort;

   /// <summary>Called (on the connection's thread) for each statement as it is received, before it is answered.</summary>
   public Action<ReceivedStatement>? OnReceived { get; set; }

   /// <summary>A snapshot of the statements received so far, oldest first.</summary>
   public IReadOnlyList<ReceivedStatement> Received
   {
      get { lock (_received) return _received.ToArray(); }
   }

   public void Clear()
   {
      lock (_received) _received.Clear();
   }

   public void Start()
   {
      if (_listener != null) throw new InvalidOperationException("Already started.");
      _listener = new TcpListener(IPAddress.Loopback, _requestedPort);
      _listener.Start();
      _port = ((IPEndPoint)_listener.LocalEndpoint).Port;
      _ = AcceptLoopAsync(_listener);
   }

   public void Dispose()
   {
      _stop.Cancel();
      _listener?.Stop();
      lock (_clients)
      {
         foreach (var client in _clients) client.Dispose();
         _clients.Clear();
      }
   }

   private async Task AcceptLoopAsync(TcpListener listener)
   {
      while (!_stop.IsCancellationRequested)
      {
         TcpClient client;
         try { client = await listener.AcceptTcpClientAsync(_stop.Token); }
         catch (Exception) when (_stop.IsCancellationRequested) { return; }
         catch (SocketException) { continue; }

         client.NoDelay = true;
         lock (_clients) _clients.Add(client);
         var spid = (ushort)Interlocked.Increment(ref _nextSpid);
         _ = Task.Run(() => ServeAsync(client, spid));
      }
   }

   private async Task ServeAsync(TcpClient client, ushort spid)
   {
      var session = new Session(spid);
      try
      {
         var stream = client.GetStream();
         while (!_stop.IsCancellationRequested)
         {
            var request = await ReadMessageAsync(stream, _stop.Token);
            if (request == null) break;
            var response = Answer(request, session);
            await WritePacketsAsync(stream, response, session, _stop.Token);
         }
      }
      catch (Exception) when (_stop.IsCancellationRequested) { }
      catch (Exception e) when (e is IOException or SocketException) { } // the client went away
      catch (Exception e)
      {
         Console.Error.WriteLine($"SQL Server stand-in: closing connection {spid} after an unreadable request: {e.Message}");
      }
      finally
      {
         lock (_clients) _clients.Remove(client);
         client.Dispose();
      }
   }

   private void Record(ReceivedStatement statement)
   {
      lock (_received) _received.Add(statement);
      OnReceived?.Invoke(statement);
   }

   // ---- one request message in, one token stream out ------------------------------------------------

   private byte[] Answer(Message request, Session session)
   {
      switch (request.Type)
      {
         case PacketType.PreLogin:
            return PreLoginResponse();

         case PacketType.Login7:
         {
            var login = TdsRequests.ParseLogin7(request.Payload);
            session.PacketSize = Math.Clamp(login.PacketSize, 512, 32767);
            session.Database = string.IsNullOrEmpty(login.Database) ? "master" : login.Database;
            var w = new TokenWriter();
            w.EnvChangeText(EnvChange.Database, session.Database, "master");
            w.EnvChangeBytes(EnvChange.SqlCollation, Collation, []);
            w.EnvChangeText(EnvChange.Language, "us_english", "");
            w.LoginAck("SqlServerStandIn", 0x74000004, 16, 0, 1000);
            w.EnvChangeText(EnvChange.PacketSize, session.PacketSize.ToString(), "4096");
            w.Done(Token.Done, DoneStatus.Final, 0);
            return w.ToArray();
         }

         case PacketType.SqlBatch:
         {
            var w = StartAnswer(request, session);
            Record(new ReceivedStatement("batch", TdsRequests.ParseSqlBatch(request.Payload), new Dictionary<string, object?>()));
            w.Done(Token.Done, DoneStatus.Count, 0);
            return w.ToArray();
         }

         case PacketType.Rpc:
         {
            var w = StartAnswer(request, session);
            var calls = TdsRequests.ParseRpc(request.Payload);
            for (var i = 0; i < calls.Count; i++)
            {
               Record(calls[i]);
               var more = i < calls.Count - 1 ? DoneStatus.More : DoneStatus.Final;
               w.Done(Token.DoneInProc, DoneStatus.More | DoneStatus.Count, 0);
               w.ReturnStatus(0);
               w.Done(Token.DoneProc, more, 0);
            }
            if (calls.Count == 0) w.Done(Token.Done, DoneStatus.Final, 0);
            return w.ToArray();
         }

         case PacketType.TransactionManager:
         {
            var w = StartAnswer(request, session);
            AnswerTransaction(TdsRequests.ParseTransactionRequest(request.Payload), session, w);
            return w.ToArray();
         }

         case PacketType.Attention:
         {
            var w = new TokenWriter();
            w.Done(Token.Done, DoneStatus.Attention, 0);
            return w.ToArray();
         }

         default: // bulk load and anything else: accept it, answer with an empty DONE
         {
            var w = new TokenWriter();
            w.Done(Token.Done, DoneStatus.Final, 0);
            return w.ToArray();
         }
      }
   }

   // A pooled connection asks for a reset (sp_reset_connection) in the header of its next request.
   private static TokenWriter StartAnswer(Message request, Session session)
   {
      var w = new TokenWriter();
      if ((request.Status & (PacketStatus.ResetConnection | PacketStatus.ResetConnectionSkipTran)) != 0)
      {
         if ((request.Status & PacketStatus.ResetConnection) != 0) session.Transaction = 0; // a reset ends an open transaction
         w.EnvChangeBytes(EnvChange.ResetConnectionAck, [], []);
      }
      return w;
   }

   private void AnswerTransaction(TransactionRequest request, Session session, TokenWriter w)
   {
      switch (request.Kind)
      {
         case TransactionRequestKind.Begin:
            Record(Tran("BEGIN TRANSACTION", request.Name));
            Begin();
            break;
         case TransactionRequestKind.Commit or TransactionRequestKind.Rollback:
         {
            var commit = request.Kind == TransactionRequestKind.Commit;
            Record(Tran(commit ? "COMMIT TRANSACTION" : "ROLLBACK TRANSACTION", request.Name));
            // A rollback to a savepoint leaves the transaction open.
            if (commit || request.Name.Length == 0)
            {
               w.EnvChangeBytes(commit ? EnvChange.CommitTransaction : EnvChange.RollbackTransaction, [], Descriptor(session.Transaction));
               session.Transaction = 0;
            }
            if (request.BeginAfter)
            {
               Record(Tran("BEGIN TRANSACTION", request.NewName));
               Begin();
            }
            break;
         }
         case TransactionRequestKind.Save:
            Record(Tran("SAVE TRANSACTION", request.Name));
            break;
         default:
            w.Error(40000, $"The SQL Server stand-in does not support transaction-manager request {request.RequestType} (distributed transactions).");
            w.Done(Token.Done, DoneStatus.Final | DoneStatus.Error, 0);
            return;
      }
      w.Done(Token.Done, DoneStatus.Final, 0);

      void Begin()
      {
         session.Transaction = Interlocked.Increment(ref _nextTransaction);
         w.EnvChangeBytes(EnvChange.BeginTransaction, Descriptor(session.Transaction), []);
      }
   }

   private static ReceivedStatement Tran(string verb, string name) =>
      new("tran", name.Length == 0 ? verb : $"{verb} {name}", new Dictionary<string, object?>());

   private static byte[] Descriptor(long transaction)
   {
      var bytes = new byte[8];
      BinaryPrimitives.WriteInt64LittleEndian(bytes, transaction);
      return bytes;
   }

   // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, flags 0xD0 (ignore case, kana, width), sort id 52.
   private static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];

   // PRELOGIN answer: version, ENCRYPT_NOT_SUP, instance ok (0), no thread id, MARS off.
   private static byte[] PreLoginResponse()
   {
      (byte Option, byte[] Data)[] options =
      [
         (0x00, [16, 0, 0x03, 0xE8, 0, 0]), // VERSION 16.0.1000, sub-build 0
         (0x01, [0x02]),                     // ENCRYPTION: ENCRYPT_NOT_SUP
         (0x02, [0x00]),                     // INSTOPT: the instance matches
         (0x03, []),                         // THREADID
         (0x04, [0x00]),                     // MARS: off
      ];
      var header = options.Length * 5 + 1;
      var result = new List<byte>();
      var offset = header;
      foreach (var (option, data) in options)
      {
         result.Add(option);
         result.Add((byte)(offset >> 8)); result.Add((byte)offset);
         result.Add((byte)(data.Length >> 8)); result.Add((byte)data.Length);
         offset += data.Length;
      }
      result.Add(0xFF);
      foreach (var (_, data) in options) result.AddRange(data);
      return result.ToArray();
   }

   // ---- packets ---------------------------------------------------------------------------------------

   private sealed class Session(ushort spid)
   {
      public ushort Spid { get; } = spid;
      public int PacketSize { get; set; } = 4096;
      public string Database { get; set; } = "master";
      public long Transaction { get; set; }
      public byte NextPacketId { get; set; } = 1;
   }

   private sealed record Message(byte Type, byte Status, byte[] Payload);

   // Reads the packets of one message (until the EOM status bit); null when the client closed the connection.
   private static async Task<Message?> ReadMessageAsync(NetworkStream stream, CancellationToken cancel)
   {
      var header = new byte[8];
      var payload = new MemoryStream();
      byte type = 0, status = 0;
      var first = true;
      while (true)
      {
         try { await stream.ReadExactlyAsync(header, cancel); }
         catch (EndOfStreamException) { return null; }

         var length = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2));
         if (length < 8) throw new IOException("Bad TDS packet length.");
         var body = new byte[length - 8];
         await stream.ReadExactlyAsync(body, cancel);

         if (header[0] == PacketType.Attention)
         {
            return new Message(PacketType.Attention, header[1], []); // an attention ends whatever was being sent
         }
         if (first) { type = header[0]; status = header[1]; first = false; }
         payload.Write(body);
         if ((header[1] & PacketStatus.Ignore) != 0) { payload.SetLength(0); first = true; } // the client dropped this message
         if ((header[1] & PacketStatus.EndOfMessage) != 0 && !first) return new Message(type, status, payload.ToArray());
      }
   }

   private static async Task WritePacketsAsync(NetworkStream stream, byte[] data, Session session, CancellationToken cancel)
   {
      var max = session.PacketSize - 8;
      var offset = 0;
      do
      {
         var size = Math.Min(max, data.Length - offset);
         var packet = new byte[size + 8];
         packet[0] = PacketType.TabularResult;
         packet[1] = offset + size >= data.Length ? PacketStatus.EndOfMessage : (byte)0;
         BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
         BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(4), session.Spid);
         packet[6] = session.NextPacketId++;
         Buffer.BlockCopy(data, offset, packet, 8, size);
         await stream.WriteAsync(packet, cancel);
         offset += size;
      } while (offset < data.Length);
   }
}
