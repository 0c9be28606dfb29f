/*
 * Calls the SqlConnection data-access extensions over TDS against a local TdsServer. For each call
 * it checks what the server recorded: the request kind (rpc, batch or tran), the SQL text and the
 * parameter values. xUnit builds a new instance for each test, so every test starts its own server
 * in the constructor and stops it in Dispose. Received therefore holds only that test's calls.
 * Values and AssertValues check that parameters built from an anonymous object arrive with their
 * types intact and the ye/kaf mapping applied.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using SqlServerStandIn;
using Xunit;

#pragma warning disable CS0618 // System.Data.SqlClient is what Utils.DataAccess is written against

namespace Utils.Tests
{
    // Utils.DataAccess against the SQL Server stand-in (stubs/SqlServerStandIn): a TDS server on 127.0.0.1 that
    // answers every statement with no rows and keeps what it received, so these tests check what DataAccess sends.
    public class DataAccessStandInTests : IDisposable
    {
        private readonly TdsServer _server = new TdsServer();

        // DataAccess turns the Persian ye and kaf (ی, ک) into the Arabic ones (ي, ك) in commands and string parameters.
        private const string PersianText = "کد یک";
        private const string ArabicText = "كد يك";

        public DataAccessStandInTests() => _server.Start();

        public void Dispose() => _server.Dispose();

        /// <summary>
        /// Connects to the port of the server started for this test, with encryption off. Each call
        /// builds a new connection.
        /// </summary>
        private SqlConnection NewConnection() =>
            new SqlConnection($"Server=127.0.0.1,{_server.Port};Database=db;User Id=sa;Password=x;Encrypt=False;Connect Timeout=10");

        /// <summary>
        /// Each property becomes a parameter named @ plus the property name. Note is null to show
        /// that a null value still travels as a parameter.
        /// </summary>
        private static object Values => new
        {
            Code = PersianText,
            Id = 42L,
            Price = 12.345m,
            When = new DateTime(2024, 5, 1, 10, 20, 30),
            Active = true,
            Note = (string)null,
        };

        private static void AssertValues(IReadOnlyDictionary<string, object> parameters)
        {
            Assert.Equal(ArabicText, parameters["@Code"]);
            Assert.Equal(42L, parameters["@Id"]);
            Assert.Equal(12.345m, parameters["@Price"]);
            Assert.Equal(new DateTime(2024, 5, 1, 10, 20, 30), parameters["@When"]);
            Assert.Equal(true, parameters["@Active"]);
            Assert.True(parameters.ContainsKey("@Note"));
            Assert.Null(parameters["@Note"]);
        }

        /// <summary>
        /// [When] is bracketed because WHEN is a reserved word in T-SQL.
        /// </summary>
        private const string Where = " WHERE Code = @Code AND Id = @Id AND Price = @Price AND [When] = @When AND Active = @Active AND Note = @Note";

        [Fact]
        public async Task QueryAndScalarSendTheirSqlAndParametersAndGetNoRows()
        {
            // The Persian word inside an SQL comment checks that the letter mapping covers the
            // whole command text, not only string literals.
            var rows = await NewConnection().GetTempDataSetAsync("SELECT * FROM Goods /* کالا */" + Where, Values);
            var scalar = await NewConnection().GetSqlResultAsync("SELECT Name FROM Goods /* کالا */" + Where, Values);

            Assert.Empty(rows);
            // With no rows in the answer, the query gives an empty list and the scalar gives null.
            Assert.Null(scalar);
            var received = _server.Received;
            Assert.Equal(2, received.Count);
            // A command with parameters reaches the server as an rpc request.
            Assert.All(received, r => Assert.Equal("rpc", r.Kind));
            Assert.Equal("SELECT * FROM Goods /* كالا */" + Where, received[0].Sql);
            Assert.Equal("SELECT Name FROM Goods /* كالا */" + Where, received[1].Sql);
            AssertValues(received[0].Parameters);
            AssertValues(received[1].Parameters);
        }

        [Fact]
        public async Task CommandSendsItsSqlAndParametersAndAffectsNoRows()
        {
            var sql = "UPDATE Goods SET Title = N'یک'" + Where;

            var affected = await NewConnection().ExecuteCommandAsync(sql, Values);

            Assert.True(affected is 0 or -1, $"rows affected: {affected}");
            var statement = Assert.Single(_server.Received);
            Assert.Equal("UPDATE Goods SET Title = N'يك'" + Where, statement.Sql);
            AssertValues(statement.Parameters);
        }

        [Fact]
        public async Task TransactionalCommandRunsInsideABeginAndCommit()
        {
            var sql = "INSERT INTO Goods (Code, Id, Price, [When], Active, Note) VALUES (@Code, @Id, @Price, @When, @Active, @Note)";

            var affected = await NewConnection().ExecuteCommandWithTranAsync(sql, Values);

            Assert.True(affected is 0 or -1, $"rows affected: {affected}");
            var received = _server.Received;
            // The transaction appears as separate tran requests before and after the rpc that
            // carries the insert. The insert text has no ye or kaf, so it arrives exactly as
            // written.
            Assert.Equal(new[] { "tran", "rpc", "tran" }, received.Select(r => r.Kind));
            Assert.Equal("BEGIN TRANSACTION", received[0].Sql);
            Assert.Equal(sql, received[1].Sql);
            AssertValues(received[1].Parameters);
            Assert.Equal("COMMIT TRANSACTION", received[2].Sql);
        }

        [Fact]
        public async Task PlainSqlWithoutParametersArrivesAsABatch()
        {
            await NewConnection().ExecuteCommandAsync("DELETE FROM Goods WHERE Title = N'کیک'");
            // Both forms, the plain call and the one passing null values and false, arrive as
            // batches with no parameters. The ye/kaf mapping still applies to batch text.
            await NewConnection().ExecuteCommandAsync("DELETE FROM Goods", null, false);

            Assert.Equal(new[] { "batch", "batch" }, _server.Received.Select(r => r.Kind));
            Assert.Equal(new[] { "DELETE FROM Goods WHERE Title = N'كيك'", "DELETE FROM Goods" }, _server.Received.Select(r => r.Sql));
            Assert.All(_server.Received, r => Assert.Empty(r.Parameters));
        }
    }
}
