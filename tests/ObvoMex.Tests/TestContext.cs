/*
 * Gives the tests a fake current request. NewRequest builds a DefaultHttpContext with an in-memory
 * session and installs it as ContextManager's request through a new HttpContextAccessor. Each call
 * replaces the request that earlier calls installed.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using ObvoMex.Utils;
using Xunit;

// ContextManager is static: the tests share it, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObvoMex.Tests
{
    internal static class TestContext
    {
        /// <summary>
        /// A fresh request with a session, set as ContextManager's current one.
        /// </summary>
        public static HttpContext NewRequest()
        {
            var httpContext = new DefaultHttpContext { Session = new MemorySession() };
            // ContextManager keeps this accessor statically, so every later lookup of the current
            // request sees this context until NewRequest runs again.
            ContextManager.HttpContextAccessor = new HttpContextAccessor { HttpContext = httpContext };
            return httpContext;
        }

        /// <summary>
        /// An ISession backed by a dictionary, always available. Set overwrites an existing key,
        /// and load and commit finish at once, since nothing is stored elsewhere.
        /// </summary>
        private class MemorySession : ISession
        {
            private readonly Dictionary<string, byte[]> _values = new();
            public bool IsAvailable => true;
            public string Id => "test";
            public IEnumerable<string> Keys => _values.Keys;
            public void Clear() => _values.Clear();
            public Task CommitAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;
            public Task LoadAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;
            public void Remove(string key) => _values.Remove(key);
            public void Set(string key, byte[] value) => _values[key] = value;
            public bool TryGetValue(string key, [NotNullWhen(true)] out byte[] value) => _values.TryGetValue(key, out value);
        }
    }
}
