using System;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using SqlServerStandIn;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// Short ways to read what the payroll jobs sent to the stand-in and what error they raised.
    /// </summary>
    internal static class SalaryTestKit
    {
        public static readonly string NullReference = new NullReferenceException().Message;

        /// <summary>The first statement whose SQL holds every given part.</summary>
        public static ReceivedStatement PayrollSent(this ProgramHost host, params string[] parts) =>
            host.Database.Received.First(x => parts.All(p => x.Sql.Contains(p)));

        public static string PayrollArg(this ReceivedStatement statement, string name) => statement.Parameters[name]?.ToString();

        /// <summary>The message of the exception RaiseError throws: message + "©" + description.</summary>
        public static async Task<string> Raised(Func<Task> job) => (await Assert.ThrowsAsync<Exception>(job)).Message;

        public static string Error(ErrorApiModel error, string description = "") => error.Message + "©" + description;
    }
}
