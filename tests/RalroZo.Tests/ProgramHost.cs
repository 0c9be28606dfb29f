using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using SqlServerStandIn;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// The program started as its Main starts it, in a folder of its own with the shipped config.json
    /// pointed at an in-process SQL Server stand-in. SharedCore binds port 80 on Linux.
    /// </summary>
    public sealed class ProgramHost : IAsyncLifetime
    {
        public TdsServer Database { get; } = new TdsServer();
        public HttpClient Client { get; } = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:80/") };
        public string ContentRoot { get; } = Path.Combine(Path.GetTempPath(), "ralrozo-" + Guid.NewGuid().ToString("N"));

        public async Task InitializeAsync()
        {
            Database.Start();
            Directory.CreateDirectory(Path.Combine(ContentRoot, "wwwroot"));
            var config = await File.ReadAllTextAsync(Path.Combine(RepositoryRoot(), "001_RalroZo", "config.json"));
            await File.WriteAllTextAsync(Path.Combine(ContentRoot, "config.json"), config.Replace("\"Port\": \"1433\"", $"\"Port\": \"{Database.Port}\""));
            Directory.SetCurrentDirectory(ContentRoot);

            _ = Task.Run(() => Program.Main(Array.Empty<string>()));
            for (var i = 0; i < 300; i++)
            {
                try
                {
                    await Client.GetAsync("login");
                    return;
                }
                catch (HttpRequestException)
                {
                    await Task.Delay(100);
                }
            }
            throw new TimeoutException("The program did not start on port 80.");
        }

        public Task DisposeAsync()
        {
            Database.Dispose();
            return Task.CompletedTask;
        }

        public static string RepositoryRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "RalroZo.sln"))) dir = dir.Parent;
            return dir?.FullName ?? throw new DirectoryNotFoundException("RalroZo.sln");
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramHost> { }
}
