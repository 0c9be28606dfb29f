/*
 * Builds an OS-dependent web host with logging cleared and a caller-chosen startup type,
 * optionally awaits a caller task, then runs the host until shutdown.
 */
using System.Runtime.InteropServices;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace ObvoMex {
    public class Program {
        public static void Main(string[] args) { }
    }

    public class SharedCore {
        public static async Task RunAsync<TStartup>(Interfaces.IMain mainMethod = null) {
            var host = Host.CreateDefaultBuilder()
                .ConfigureWebHostDefaults(webBuilder => {
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux) || RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) {
                        // Linux and macOS use Kestrel on port 80 on all addresses; other platforms
                        // use IIS integration.
                        webBuilder.UseKestrel().UseUrls("http://*:80");
                    }
                    else {
                        webBuilder.UseIISIntegration();
                    }

                    webBuilder.ConfigureLogging(logging => logging.ClearProviders());
                    webBuilder.UseStartup(typeof(TStartup));
                })
                .Build();

            // Awaited after Build but before RunAsync, so the host is not yet serving requests.
            if (mainMethod != null) {
                await mainMethod.MethodAsync();
            }

            await host.RunAsync();
        }
    }
}
