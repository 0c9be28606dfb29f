using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// What the accounting tests ask of the stand-in's log, and the error text an API action raises.
    /// </summary>
    internal static class AccountingTestKit
    {
        /// <summary>One statement holds every given part of SQL.</summary>
        public static bool Sent(this ProgramHost host, params string[] parts) =>
            host.Database.Received.Any(x => parts.All(p => x.Sql.Contains(p)));

        /// <summary>The first value sent under a parameter name ("@Code").</summary>
        public static object Param(this ProgramHost host, string name) =>
            host.Database.Received.Where(x => x.Parameters.ContainsKey(name)).Select(x => x.Parameters[name]).FirstOrDefault();

        /// <summary>The message RaiseError throws: message + "©" + description.</summary>
        public static async Task<string> Raised(Func<Task> action) =>
            (await Assert.ThrowsAsync<Exception>(action)).Message;
    }
}
