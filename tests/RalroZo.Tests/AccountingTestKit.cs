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

        /// <summary>The user of a document test: the fiscal year 1403 runs 2024-03-20 .. 2025-03-20.</summary>
        public static RalroZo.Models.TGn_LoginInfo YearUser(this ProgramHost host)
        {
            var user = host.User();
            user.StartSalMali = new DateTime(2024, 3, 20);
            user.EndSalMali = new DateTime(2025, 3, 20);
            return user;
        }
    }
}
