/*
 * Checks the treasury API's cheque book, cheque list and opening cheque document calls against the
 * shared ProgramHost by reading back the SQL its database recorded. Each test creates a
 * TreasuryApi, makes one call, finds the statement of interest through Sent, and asserts on its
 * text or bound parameters. Reads come back empty or null because the database answers with no
 * rows. What is checked is therefore how each query was built: which values are inlined into the
 * SQL, which are bound as parameters, and the year 1403 that several calls add on their own.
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
    [Collection("Program")]
    public class TreasuryChequeTests
    {
        private readonly ProgramHost _host;

        public TreasuryChequeTests(ProgramHost host) => _host = host;

        private SqlServerStandIn.ReceivedStatement Sent(string part) => _host.Database.Received.FirstOrDefault(x => (x.Sql ?? "").Contains(part));

        /// <summary>
        /// Builds a cheque book on bank 6 covering cheque numbers 100 to 150. Code stays null for
        /// an insert and is set for an update.
        /// </summary>
        private static ChequeBookParamModel ChequeBook(long? code) => new ChequeBookParamModel { Code = code, Name = "book", BankCode = 6, FromNumber = 100, ToNumber = 150, PrintForm = "3" };

        [Fact]
        public async Task GetChequeBookListFiltersTheBank()
        {
            var api = _host.Create<TreasuryApi>();
            // Both the bank code and the search text are written into the SQL text rather than
            // bound.
            Assert.Empty(await api.GetChequeBookList(new ChequeBookFilterParamModel { BankCode = 6, Search = "book" }));
            var query = Sent("FROM DASTACHAK D");
            Assert.Contains("BankCode = 6", query.Sql);
            Assert.Contains("book", query.Sql);
        }

        [Fact]
        public async Task GetChequeBookReadsOneBook()
        {
            var api = _host.Create<TreasuryApi>();
            // A missing book gives null, and its code is inlined as WHERE Code = 12.
            Assert.Null(await api.GetChequeBook(new CodeParamModel { Code = 12 }));
            Assert.Contains("WHERE Code = 12", Sent("FROM DASTACHAK D").Sql);
        }

        [Fact]
        public async Task GetChequeListComboFiltersTheCurrency()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.Empty(await api.GetChequeListCombo(new ChequeFilterParamModel { CurrencyCode = 2 }));
            Assert.Contains("CurrencyCode = 2", Sent("FROM DASTACHAK D").Sql);
        }

        [Fact]
        public async Task InsertChequeBookWritesTheBook()
        {
            var api = _host.Create<TreasuryApi>();
            // The insert succeeds with no code, and the upper cheque number 150 is bound as a long
            // on @ToNumber.
            Assert.True((await api.InsertChequeBook(ChequeBook(null))).Result);
            var insert = Sent("INSERT INTO DASTACHAK");
            Assert.Equal("book", insert.Parameters["@Name"]);
            Assert.Equal(150L, insert.Parameters["@ToNumber"]);
        }

        [Fact]
        public async Task UpdateChequeBookWritesTheBook()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.True((await api.UpdateChequeBook(ChequeBook(12))).Result);
            var update = Sent("UPDATE DASTACHAK");
            Assert.Equal(12L, update.Parameters["@Code"]);
            Assert.Equal(6L, update.Parameters["@BankCode"]);
        }

        [Fact]
        public async Task DeleteChequeBookDeletesAnUnusedBook()
        {
            var api = _host.Create<TreasuryApi>();
            // Deletion first queries the cheques of book 12 (WHERE Code_Dastachak = 12) and then
            // sends the DELETE with @Code 12, so both statements must be recorded.
            Assert.True((await api.DeleteChequeBook(new CodeParamModel { Code = 12 })).Result);
            Assert.NotNull(Sent("WHERE Code_Dastachak = 12"));
            Assert.Equal(12L, Sent("DELETE FROM DASTACHAK").Parameters["@Code"]);
        }

        [Fact]
        public async Task GetChequeNumbersKeepsTheSelectedNumber()
        {
            var api = _host.Create<TreasuryApi>();
            // Even though the database returns no rows, the selected number "105" comes back as
            // the only entry, so a number already chosen stays in the list. The book code is bound
            // as @ChequeBookCode.
            var result = await api.GetChequeNumbers(new ChequeNumbersFilterParamModel { Code = 12, SelectedCode = "105" });
            Assert.Equal("105", result.Single().Code);
            Assert.Equal(12L, Sent("@ChequeBookCode").Parameters["@ChequeBookCode"]);
        }

        [Fact]
        public async Task GetChequeDetailListFiltersTheCustomer()
        {
            var api = _host.Create<TreasuryApi>();
            // Filters on one received-cheque operation for customer 32. The read binds the
            // customer and the year 1403.
            var model = new ChequeDetailFilterParamModel { IsChequeIn = true, OperationType = new List<EnumManager.TrsOperationType> { EnumManager.TrsOperationType.Receive }, CustomerCode = 32 };
            Assert.Empty(await api.GetChequeDetailList(model));
            var query = Sent("v_Trs_LastState_ChekNz");
            Assert.Equal(32L, query.Parameters["@CustomerCode"]);
            Assert.Equal(1403L, query.Parameters["@Year"]);

            // A branch user's list is limited through the branch's treasury documents.
            var user = _host.User();
            // Sent returns the first match, so the check below only sees the branch query if the
            // recorded statements start afresh for the api created with this user.
            user.BranchCode = 2;
            Assert.Empty(await _host.Create<TreasuryApi>(user).GetChequeDetailList(model));
            Assert.Contains("T.DocumentCode IN (SELECT Code FROM Trs_sanads WHERE CodeOwnerShobeh = @BranchCode)", Sent("v_Trs_LastState_ChekNz").Sql);
        }

        [Fact]
        public async Task GetChequeTurnoverReadsTheChequesOperations()
        {
            var api = _host.Create<TreasuryApi>();
            // For an incoming cheque (IsChequeIn true), the turnover is read from
            // v_Trs_GhardeshChek_Dar with @ChequeCode 66.
            Assert.Empty(await api.GetChequeTurnover(new ChequeTurnoverParamModel { ChequeCode = 66, IsChequeIn = true }));
            Assert.Equal(66L, Sent("v_Trs_GhardeshChek_Dar").Parameters["@ChequeCode"]);
        }

        [Fact]
        public async Task GetChequeReportReadsTheChequePrintForms()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.Empty(await api.GetChequeReport());
            // The print forms are picked out by the report group printchak in the statement text.
            Assert.NotNull(Sent("RepGrp IN(N'printchak')"));
        }

        [Fact]
        public async Task GetChequeLiteListReadsTheBooksCheques()
        {
            var api = _host.Create<TreasuryApi>();
            // The lite list for book 12 reads v_Trs_GhardeshChek_Par and binds the book code.
            Assert.Empty(await api.GetChequeLiteList(new ChequeLiteFilterParamModel { ChequeBookCode = 12 }));
            Assert.Equal(12L, Sent("v_Trs_GhardeshChek_Par").Parameters["@ChequeBookCode"]);
        }

        [Fact]
        public async Task InsertChequeOpeningDocumentWritesTheYearsOpeningChequesDocument()
        {
            var api = _host.Create<TreasuryApi>();
            // One received article of 700 with its tracking code and date, under a document dated
            // 1403/01/01 on ledger code 5.
            var model = new ChequeOpeningDocumentParamModel
            {
                TrsArticleList = new List<TrsDocumentArticleParamModel> { new TrsDocumentArticleParamModel { TrsType = 2, TrsOperationType = EnumManager.TrsOperationType.Receive, Price = 700, TrackingCode = "555", TrackingDate = "1403/05/01" } },
                DocumentDateLocal = "1403/01/01", Summary = "open", MoainCode = 5
            };
            // The call first looks for the year's existing document of sanadType 2, then sends the
            // Trs_sanads insert, and then throws with ErrorInsertTreasuryDocument's message. The
            // recorded statements are checked after the throw.
            var error = await Assert.ThrowsAnyAsync<Exception>(() => api.InsertChequeOpeningDocument(model));
            Assert.StartsWith(ErrorManager.GetInstance().ErrorInsertTreasuryDocument.Message, error.Message);
            Assert.NotNull(Sent("WHERE sanadType=2 And salmali = 1403"));
            var insert = Sent("INSERT INTO Trs_sanads");
            Assert.Equal(2L, insert.Parameters["@SanadType"]);
            Assert.Equal("open", insert.Parameters["@Summery"]);
        }

        [Fact]
        public async Task GetChequeOpeningDocumentReadsTheYearsOpeningChequesDocument()
        {
            var api = _host.Create<TreasuryApi>();
            var result = await api.GetChequeOpeningDocument();
            // With no document for the year, the result still exists but its Header is null. The
            // same sanadType 2 lookup for 1403 is sent.
            Assert.Null(result.Header);
            Assert.NotNull(Sent("WHERE sanadType=2 And salmali = 1403"));
        }
    }
}
