// A plain stand-in for SQL Server so the program can run here: a small TDS server on 127.0.0.1 that
// answers every statement with no rows and writes each statement it receives, with its parameters,
// to standard output. Usage: SqlServerStandIn [port]   (1433 when none is given; 0 picks a free port).
// It runs until killed.

namespace SqlServerStandIn;

public static class Program
{
   public static async Task<int> Main(string[] args)
   {
      var port = 1433;
      if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 0 || port > 65535))
      {
         Console.Error.WriteLine("Usage: SqlServerStandIn [port]");
         return 2;
      }

      using var server = new TdsServer(port);
      server.OnReceived = statement => Console.Out.WriteLine(statement.ToString());
      server.Start();
      Console.Out.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{server.Port} (answers every statement with no rows)");
      Console.Out.Flush();

      await Task.Delay(Timeout.Infinite);
      return 0;
   }
}
