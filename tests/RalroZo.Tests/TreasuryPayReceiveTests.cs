/*
 * Tests TreasuryApi's pay and receive methods against a database that answers with no rows and
 * records every statement it gets. Each test checks two things: the result that an empty answer
 * produces, and the SQL text or parameters that were sent. Each test builds its API through the
 * shared ProgramHost and calls one method. It then searches _host.Database.Received, through Sent
 * or a direct predicate. Year 1403 and exporter code 7 are expected but never set here, so they
 * rest on the host's setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// [Collection("Program")] makes xUnit inject that collection's single ProgramHost and keeps
    /// these tests from running in parallel with the collection's other classes.
    /// </summary>
    [Collection("Program")]
    public class TreasuryPayReceiveTests
    {
        private readonly ProgramHost _host;

        public TreasuryPayReceiveTests(ProgramHost host) => _host = host;

        private static ErrorManager Errors => ErrorManager.GetInstance();

        /// <summary>
        /// Returns the first recorded statement whose SQL contains the fragment, treating a null
        /// Sql as empty. It gives null when nothing matches, so a following .Parameters read then
        /// fails the test.
        /// </summary>
        private SqlServerStandIn.ReceivedStatement Sent(string part) => _host.Database.Received.FirstOrDefault(x => (x.Sql ?? "").Contains(part));

        /// <summary>
        /// One cash-desk receive row (cash desk 31, customer 32, price 1500), used by both the
        /// insert and the update test.
        /// </summary>
        private static List<PayReceiveArticleParamModel> CashReceive() => new List<PayReceiveArticleParamModel>
        {
            new PayReceiveArticleParamModel { TrsType = 0, TrsOperationType = EnumManager.TrsOperationType.Receive, CashDeskCode = 31, CustomerCode = 32, Price = 1500, Summery = "art" }
        };

        [Fact]
        public async Task InsertPayReceiveWritesTheDocumentAndFailsOnTheEmptyAnswer()
        {
            var api = _host.Create<TreasuryApi>();
            // The insert is expected to fail because its answer holds no rows. The message must
            // start with ErrorInsertTreasuryDocument's text followed by "<br />".
            var error = await Assert.ThrowsAnyAsync<Exception>(() => api.InsertPayReceive(new PayReceiveParamModel { TrsArtikles = CashReceive(), DocumentNumber = 55, Date = "1403/02/10", Summery = "sum", Code = 0 }));
            Assert.StartsWith(Errors.ErrorInsertTreasuryDocument.Message + "<br />", error.Message);
            var insert = Sent("INSERT INTO Trs_sanads");
            Assert.Equal(55L, insert.Parameters["@CodeAtfSanad"]);
            // The Persian date 1403/02/10 must arrive as the Gregorian 2024-04-29, and
            // DocumentNumber 55 as the long @CodeAtfSanad.
            Assert.Equal(new DateTime(2024, 4, 29), insert.Parameters["@DocDate"]);
            Assert.Equal("sum", insert.Parameters["@Summery"]);
            // The lookup for cash desk 31 is matched on the literal text code=31, because that
            // statement carries the code inside its SQL rather than as a parameter.
            Assert.Contains(_host.Database.Received, x => (x.Sql ?? "").Contains("Khz_Sandogh") && (x.Sql ?? "").Contains("code=31"));
        }

        [Fact]
        public async Task UpdatePayReceiveLooksForTheDocumentAndRefusesAMissingOne()
        {
            var api = _host.Create<TreasuryApi>();
            // A nonzero Code makes this an update. The empty lookup answer must produce the fixed
            // Persian message with a trailing ©.
            var error = await Assert.ThrowsAnyAsync<Exception>(() => api.UpdatePayReceive(new PayReceiveParamModel { TrsArtikles = CashReceive(), DocumentNumber = 55, Date = "1403/02/10", Summery = "sum", Code = 77 }));
            Assert.Equal("سند خزانه مورد نظر وجود ندارد©", error.Message);
            Assert.Equal(77L, Sent("WHERE Code = @Code AND IsUpdated = 1").Parameters["@Code"]);
        }

        [Fact]
        public async Task DeletePayReceiveDeletesTheListedDocuments()
        {
            var api = _host.Create<TreasuryApi>();
            // Even with no rows to report, the delete returns true.
            var result = await api.DeletePayReceive(new TrsDocumentSerialListParamModel { CodeList = new List<long> { 77, 78 } });
            Assert.True(result.Result);
            var delete = Sent("[Trs_sanadS]");
            // The code list expands into numbered parameters, starting at 1, one per code in list
            // order.
            Assert.Equal(77L, delete.Parameters["@TrsCodeList1"]);
            Assert.Equal(78L, delete.Parameters["@TrsCodeList2"]);
        }

        [Fact]
        public async Task GetPayReceiveReadsTheDocumentAndGivesAnEmptyOne()
        {
            var api = _host.Create<TreasuryApi>();
            var result = await api.GetPayReceive(new TrsDocumentSerialParamModel { Code = 77 });
            // An empty answer yields a null header and an empty article list rather than an
            // exception. The code is looked for on any statement, since more than one may be sent.
            Assert.Null(result.Header);
            Assert.Empty(result.Articles);
            Assert.Contains(_host.Database.Received, x => x.Parameters.TryGetValue("@Code", out var code) && Equals(code, 77L));
        }

        [Fact]
        public async Task GetPayReceivedArticleLiteListReadsTheDocumentsArticles()
        {
            var api = _host.Create<TreasuryApi>();
            var result = await api.GetPayReceivedArticleLiteList(new TrsDocumentSerialFilterParamModel { Code = 77 });
            Assert.Empty(result);
            Assert.Equal(77L, Sent("WHERE CodeSanads = @Code").Parameters["@Code"]);
        }

        [Fact]
        public async Task GetPayReceivedListFiltersTheYearAndTheUsersOwnDocuments()
        {
            var api = _host.Create<TreasuryApi>();
            var result = await api.GetPayReceivedList(new PayReceivedFilterParamModel { FromCode = 3, ToCode = 9, MySelf = true });
            Assert.Empty(result);
            var query = Sent("FROM v_Trs_sanadSFull");
            Assert.Contains("ExporterCode = 7", query.Sql);
            Assert.Equal(1403L, query.Parameters["@Year"]);
            Assert.Equal(3L, query.Parameters["@FromCode"]);
            Assert.Equal(9L, query.Parameters["@ToCode"]);
        }

        [Fact]
        public async Task GetMaxTrsDocumentCodeReadsTheYearsLastNumber()
        {
            var api = _host.Create<TreasuryApi>();
            // With no documents in the year, the maximum code comes back as -1. The year is
            // written into the SQL as SalMali =1403.
            Assert.Equal(-1, await api.GetMaxTrsDocumentCode());
            Assert.Contains(_host.Database.Received, x => (x.Sql ?? "").Contains("FROM TRS_Sanads") && (x.Sql ?? "").Contains("SalMali =1403"));
        }

        [Fact]
        public async Task ChangePayReceiveStateConfirmsTheListedDocuments()
        {
            var api = _host.Create<TreasuryApi>();
            var result = await api.ChangePayReceiveState(new PayReceiveStateParamModel { CodeList = new List<long> { 77, 78 }, IsCertain = true });
            // The codes appear joined as 77,78 both in the single final message and in the IN list
            // of the update, while IsCertain travels as @State.
            Assert.Contains("77,78", result.FinalMessage.Single());
            var update = Sent("Code IN(77,78");
            Assert.Contains("Trs_SanadS", update.Sql);
            Assert.Equal(true, update.Parameters["@State"]);
        }

        [Fact]
        public async Task GetRemainderReadsTheCustomersAccountRemainder()
        {
            var api = _host.Create<TreasuryApi>();
            // A customer with no rows has a remainder of 0. The customer code goes as @Code to the
            // TarafH query, and the moain code as @MoainCode on some statement.
            Assert.Equal(0m, await api.GetRemainder(new CustomerRemainderParamModel { CustomerCode = 32, MoainCode = 5 }));
            Assert.Equal(32L, Sent("FROM TarafH").Parameters["@Code"]);
            Assert.Contains(_host.Database.Received, x => x.Parameters.TryGetValue("@MoainCode", out var moain) && Equals(moain, 5L));
        }

        [Fact]
        public async Task GetCustomerMoainListReadsTheCustomerAccountsOfTheYear()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.Empty(await api.GetCustomerMoainList(new FilterMultiSelectComboParamModel()));
            // Even an empty filter sends the fiscal year as @Year.
            Assert.Equal(1403L, Sent("TblMoainShenavar").Parameters["@Year"]);
        }
    }
}
