using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using ObvoMex.Utils;
using RalroZo.Models;
using RalroZo.Utils;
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

        /// <summary>
        /// The services of a host built from the program's Startup (not started): views are rendered and API
        /// classes created from them.
        /// </summary>
        public IServiceProvider Services { get; private set; }

        /// <summary>
        /// What the stand-in received while the program started.
        /// </summary>
        public System.Collections.Generic.List<ReceivedStatement> StartStatements { get; private set; }

        /// <summary>
        /// A signed-in user's info as AuthenticateMethod leaves it in the X-User-Token header.
        /// </summary>
        public TGn_LoginInfo User() => new TGn_LoginInfo
        {
            SessionId = "test-session",
            UserCode = "7",
            UserName = "admin",
            LockSerial = "123456",
            CurrentYear = 1403,
            BaseCurrencyCode = 1,
            IsAdminUser = true,
            Language = "fa",
            DateTimeType = global::Utils.DateTimeType.Persian,
            ConnectionSection = StaticManager.ApplicationConfig.ConnectionSections[0]
        };

        /// <summary>
        /// Whether the stand-in received a statement whose SQL, blanks folded, holds the given text and whose
        /// parameters carry the given values (compared as invariant text).
        /// </summary>
        public bool SentMatching(string sql, StringComparison comparison, (string Name, object Value)[] values) =>
            Database.Received.Any(x => System.Text.RegularExpressions.Regex.Replace(x.Sql, @"\s+", " ").Contains(sql, comparison)
                && values.All(v => x.Parameters.TryGetValue(v.Name, out var p)
                    && Convert.ToString(p, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToString(v.Value, System.Globalization.CultureInfo.InvariantCulture)));

        /// <summary>
        /// The signed-in user with the dates of the fiscal year 1403 (2024-03-20 .. 2025-03-20), as a real login carries them.
        /// </summary>
        public TGn_LoginInfo YearUser()
        {
            var user = User();
            user.StartSalMali = new DateTime(2024, 3, 20);
            user.EndSalMali = new DateTime(2025, 3, 20);
            return user;
        }

        /// <summary>
        /// An API class or controller as the program routes a request to it, for a signed-in user; the
        /// request is also the one ContextManager sees in this test's flow. The stand-in's log is cleared.
        /// </summary>
        public T Create<T>(TGn_LoginInfo user = null, string query = null) where T : ControllerBase
        {
            var context = new DefaultHttpContext { RequestServices = Services };
            context.Request.Headers["X-User-Token"] = JsonConvert.SerializeObject(user ?? User());
            if (query != null) context.Request.QueryString = new QueryString(query);
            ContextManager.HttpContextAccessor.HttpContext = context;
            var controller = ActivatorUtilities.CreateInstance<T>(Services);
            controller.ControllerContext = new ControllerContext { HttpContext = context };
            Database.Clear();
            return controller;
        }

        public async Task InitializeAsync()
        {
            Database.Start();
            Directory.CreateDirectory(Path.Combine(ContentRoot, "wwwroot"));
            var config = await File.ReadAllTextAsync(Path.Combine(RepositoryRoot(), "RalroZo", "config.json"));
            await File.WriteAllTextAsync(Path.Combine(ContentRoot, "config.json"), config.Replace("\"Port\": \"1433\"", $"\"Port\": \"{Database.Port}\""));
            Directory.SetCurrentDirectory(ContentRoot);

            var main = Task.Run(() => Program.Main(Array.Empty<string>()));
            for (var i = 0; i < 300; i++)
            {
                if (main.IsFaulted) throw main.Exception.GetBaseException();
                try
                {
                    // The program's own services answer only once its Startup has run and MainMethod has loaded the settings.
                    if (ContextManager.HttpContextAccessor == null || StaticManager.ApplicationConfig == null) throw new HttpRequestException();
                    await Client.GetAsync("login");
                    StartStatements = Database.Received.ToList();
                    Services = Host.CreateDefaultBuilder()
                        .ConfigureWebHostDefaults(webBuilder => webBuilder.UseContentRoot(ContentRoot).UseStartup<Startup>())
                        .Build().Services;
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
