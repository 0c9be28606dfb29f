using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.Session;
using SqlServerStandIn;

namespace RalroZo.Tests
{
    /// <summary>
    /// The maker's web service (config.json ApiAddress, http://127.0.0.1:5079) stood in by a listener that
    /// answers each path with the JSON set for it ("null" otherwise) and keeps the requests it got.
    /// </summary>
    public static class GeneralWebService
    {
        private static HttpListener _listener;
        private static readonly ConcurrentDictionary<string, string> Answers = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public static readonly ConcurrentQueue<(string Path, string Body)> Requests = new ConcurrentQueue<(string, string)>();

        /// <summary>
        /// Starts the listener with the answers (path, e.g. "/TalrozaApi/GetLockAccount"); disposing it stops the
        /// listener, so other tests find the service unreachable as before.
        /// </summary>
        public static IDisposable Answer(params (string Path, string Json)[] answers)
        {
            lock (Answers)
            {
                Answers.Clear();
                Requests.Clear();
                Answers["/TalrozaApi/GetLoginInfo2"] = "{\"SessionId\":\"talroza-session\"}";
                foreach (var (path, json) in answers) Answers[path] = json;
                if (_listener == null)
                {
                    _listener = new HttpListener();
                    _listener.Prefixes.Add("http://127.0.0.1:5079/");
                    _listener.Start();
                    var listener = _listener;
                    Task.Run(() => ServeAsync(listener));
                }
                return new Stopper();
            }
        }

        private sealed class Stopper : IDisposable
        {
            public void Dispose()
            {
                lock (Answers)
                {
                    _listener?.Close();
                    _listener = null;
                }
            }
        }

        public static string Body(string path) => Requests.LastOrDefault(x => x.Path.Equals(path, StringComparison.OrdinalIgnoreCase)).Body;

        private static async Task ServeAsync(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    Requests.Enqueue((context.Request.Url.AbsolutePath, await reader.ReadToEndAsync()));
                var bytes = Encoding.UTF8.GetBytes(Answers.TryGetValue(context.Request.Url.AbsolutePath, out var json) ? json : "null");
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }

    /// <summary>
    /// What the program's middleware gives a routed controller and the test host does not: a session,
    /// route data (for RedirectToAction) and a posted form.
    /// </summary>
    public static class GeneralRequest
    {
        public static T Routed<T>(this T controller, Dictionary<string, Microsoft.Extensions.Primitives.StringValues> form = null) where T : Controller
        {
            var context = controller.HttpContext;
            context.Features.Set<ISessionFeature>(new SessionFeature { Session = new TestSession() });
            controller.ControllerContext.RouteData = new RouteData();
            controller.ControllerContext.ActionDescriptor = new ControllerActionDescriptor();
            if (form != null)
            {
                context.Request.ContentType = "application/x-www-form-urlencoded";
                context.Request.Form = new FormCollection(form);
            }
            return controller;
        }

        /// <summary>The statements sent, leaving out transaction requests and the dictionary's new words.</summary>
        public static List<ReceivedStatement> Issued(this TdsServer database) =>
            database.Received.Where(x => x.Kind != "tran" && !x.Sql.Contains("Gn_DicTokens")).ToList();

        /// <summary>The first statement sent whose SQL holds the given text.</summary>
        public static ReceivedStatement Issued(this TdsServer database, string part) =>
            database.Issued().FirstOrDefault(x => x.Sql.Contains(part)) ?? throw new Xunit.Sdk.XunitException("No statement holds: " + part);

        /// <summary>A parameter's value as text (invariant culture).</summary>
        public static string ArgText(this ReceivedStatement statement, string name) =>
            Convert.ToString(statement.Parameters[name], System.Globalization.CultureInfo.InvariantCulture);

        private sealed class TestSession : ISession
        {
            private readonly Dictionary<string, byte[]> _values = new Dictionary<string, byte[]>();
            public bool IsAvailable => true;
            public string Id { get; } = Guid.NewGuid().ToString("N");
            public IEnumerable<string> Keys => _values.Keys;
            public void Clear() => _values.Clear();
            public Task CommitAsync(System.Threading.CancellationToken cancellationToken = default) => Task.CompletedTask;
            public Task LoadAsync(System.Threading.CancellationToken cancellationToken = default) => Task.CompletedTask;
            public void Remove(string key) => _values.Remove(key);
            public void Set(string key, byte[] value) => _values[key] = value;
            public bool TryGetValue(string key, out byte[] value) => _values.TryGetValue(key, out value);
        }
    }
}
