/*
 * Calls the bank reconciliation methods of AccountingApi against the shared ProgramHost and checks
 * the SQL that reaches its recording database, the parameters bound to it, and the messages
 * returned. Each test creates the API from the host, calls one method, and asserts on the result,
 * on a raised message from AccountingTestKit.Raised, or on the recorded commands. The recording
 * database returns no rows, so lookups come back empty or null, and a save that needs stored data
 * fails with its validation message. Solar Hijri date strings are expected to reach the database
 * as Gregorian DateTime parameters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using Xunit;
using static RalroZo.Models.AccountingParamModel;

namespace RalroZo.Tests
{
    /// <summary>
    /// Bank conflict (reconciliation): headers, bank turnover rows and their links, through AccountingApi.
    /// </summary>
    [Collection("Program")]
    public class AccountingBankConflictTests
    {
        private readonly ProgramHost _host;

        public AccountingBankConflictTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Code 0 is passed for an insert and an existing code, 8, for an update. The other values
        /// are the ones the asserts check in the bound parameters.
        /// </summary>
        private static BankConflictHeaderParamModel Header(long code) => new()
        {
            Code = code, MoainCode = 301001, TafsilCode = 1010005, StartDateLocal = "1403/01/01", LastRemained = 500
        };

        [Fact]
        public async Task GetBankConflictListReadsTheHeaders()
        {
            var api = _host.Create<AccountingApi>();
            Assert.Empty(await api.GetBankConflictList(new FilterParamModel { PageNo = 1 }));
            Assert.True(_host.Sent("Hs_ConfilictBank", "WHERE Confilictbank_ref = Co.Code"));
        }

        [Fact]
        public async Task GetBankConflictHeaderReadsOneHeaderByCode()
        {
            var api = _host.Create<AccountingApi>();
            Assert.Null(await api.GetBankConflictHeader(new GetBankConflictHeaderParamModel { Code = 8, FromDate = "1403/02/10" }));
            Assert.True(_host.Sent("WHERE Co.Code = @Code"));
            // The code is bound as a long parameter and not written into the SQL text.
            Assert.Equal(8L, _host.Param("@Code"));
        }

        [Fact]
        public async Task InsertBankConflictHeaderInsertsTheHeaderWithItsStartDate()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.InsertBankConflictHeader(Header(0));
            Assert.Equal("مغایرت بانک با موفقیت ثبت شد", result.FinalMessage[0]);
            Assert.True(_host.Sent("FROM Hs_ConfilictBank"));
            // The start date 1403/01/01 is expected to be bound as 20 March 2024.
            Assert.Equal(new System.DateTime(2024, 3, 20), _host.Param("@StartDate"));
            Assert.Equal(1010005L, _host.Param("@TafsilCode"));
        }

        [Fact]
        public async Task UpdateBankConflictHeaderUpdatesTheHeaderByCode()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.UpdateBankConflictHeader(Header(8));
            Assert.Equal("8", result.ReturnValue);
            // LastRemained is expected as the decimal 500, so a value of another numeric type
            // would fail the Equals check.
            Assert.Contains(_host.Database.Received, x => x.Sql.Contains("Hs_ConfilictBank") && x.Sql.Contains("WHERE Code = @Code") && Equals(x.Parameters["@LastRemained"], 500m));
        }

        [Fact]
        public async Task DeleteBankConflictHeaderDeletesTheRowsAndTheHeader()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.DeleteBankConflictHeader(new CodeParamModel { Code = 8 });
            Assert.Equal("مغایرت بانکی با موفقیت حذف شد", result.FinalMessage[0]);
            // The turnover rows of the header are deleted, as well as the header row itself.
            Assert.True(_host.Sent("Hs_confilict_Riz", "WHERE Confilictbank_ref = @Code"));
            Assert.True(_host.Sent("DELETE FROM Hs_ConfilictBank WHERE Code = @Code"));
        }

        [Fact]
        public async Task GetBankConflictTemplateListReadsThePatterns()
        {
            var api = _host.Create<AccountingApi>();
            Assert.Empty(await api.GetBankConflictTemplateList());
            Assert.True(_host.Sent("FROM Hs_ConfilictBank_Patern"));
        }

        [Fact]
        public async Task GetManualBankTurnoverListReadsTheBankRowsInTheRange()
        {
            var api = _host.Create<AccountingApi>();
            var list = await api.GetManualBankTurnoverList(new GetManualBankTurnoverParamModel { ConflictBankCode = 8, FromDate = "1403/01/01", ToDate = "1403/02/01" });
            Assert.Empty(list);
            Assert.True(_host.Sent("Hs_confilict_Riz", "WHERE Confilictbank_ref = @ConflictBankCode"));
            // The end date 1403/02/01 is expected to be bound as 20 April 2024, 31 days after
            // 1403/01/01.
            Assert.Equal(new System.DateTime(2024, 4, 20), _host.Param("@toDate"));
        }

        [Fact]
        public async Task SaveManualBankTurnoverListRefusesABankWithoutAStartDate()
        {
            var api = _host.Create<AccountingApi>();
            var rows = new List<ManualBankTurnoverModel> { new() { Debit = 70, TrackingDateLocal = "1403/01/05", TrackingCode = "T1" } };
            // The recording database returns no start date for header 8, so the save stops with
            // the validation message instead of inserting rows.
            var message = await AccountingTestKit.Raised(() => api.SaveManualBankTurnoverList(new SaveManualBankTurnoverParamModel { ConflictBankCode = 8, FromDate = "1403/01/01", ManualBankTurnoverList = rows }));
            // The expected message is a title and a detail, each followed by ©.
            Assert.Equal("خطا در ثبت لیست گردش بانک©تاریخ شروع مغایرت گیری در تعریف بانک درست وارد نشده است©", message);
            Assert.True(_host.Sent("SELECT Start_DateM FROM Hs_ConfilictBank WHERE Code ="));
        }

        [Fact]
        public async Task GetArticleBankTurnoverListReadsTheBanksArticlesInTheRange()
        {
            var api = _host.Create<AccountingApi>();
            var list = await api.GetArticleBankTurnoverList(new GetManualBankTurnoverParamModel { ConflictBankCode = 8, FromDate = "1403/01/01", ToDate = "1403/02/01" });
            Assert.Empty(list);
            Assert.True(_host.Sent("SELECT @BankMoainCode = Code_moain"));
            // The range start 1403/01/01 is expected to be bound as 20 March 2024 for the article
            // lookup.
            Assert.Equal(new System.DateTime(2024, 3, 20), _host.Param("@FromDate"));
        }

        [Fact]
        public async Task SaveBankConflictOneWayRelationRefusesRowsFromBothSides()
        {
            var api = _host.Create<AccountingApi>();
            var message = await AccountingTestKit.Raised(() => api.SaveBankConflictOneWayRelation(new BankConflictRelationParamModel { ManualBankTurnoverCodeList = new List<long> { 21 }, ArticleBankTurnoverCodeList = new List<long> { 31 } }));
            Assert.Equal("خطا در ایجاد رابطه©در ایجاد رابطه یکطرفه همزمان از یک جدول باید انتخاب شود©", message);
            // A one-way link needs codes from only one of the two lists. Because both are filled,
            // nothing may be sent apart from transaction entries and Gn_DicTokens lookups.
            Assert.DoesNotContain(_host.Database.Received, x => x.Kind != "tran" && !x.Sql.Contains("Gn_DicTokens"));
        }

        [Fact]
        public async Task SaveBankConflictRelationLinksTheBankRowToTheArticle()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.SaveBankConflictRelation(new BankConflictRelationParamModel { ManualBankTurnoverCodeList = new List<long> { 21 }, ArticleBankTurnoverCodeList = new List<long> { 31 } });
            Assert.Equal("ایجاد رابطه با موفقیت ثبت شد", result.FinalMessage[0]);
            // Each linked pair is bound with numbered parameters, starting at @ManualCode0 and
            // @ArticleCode0 for the first pair.
            Assert.Contains(_host.Database.Received, x => x.Sql.Contains("Hs_LinkConfilict") && Equals(x.Parameters.GetValueOrDefault("@ManualCode0"), 21L) && Equals(x.Parameters["@ArticleCode0"], 31L));
        }

        [Fact]
        public async Task DeleteBankConflictRelationDeletesTheLinks()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.DeleteBankConflictRelation(new LinkCodeListParamModel { LinkCodeList = new List<long> { 41 } });
            Assert.Equal("رابطه با موفقیت حذف شد", result.FinalMessage[0]);
            // The code list is expanded into numbered parameters, starting at @LinkCodeList1 for
            // the first code.
            Assert.True(_host.Sent("DELETE FROM Hs_LinkConfilict WHERE CodeLink IN (@LinkCodeList1)"));
            Assert.Equal(41L, _host.Param("@LinkCodeList1"));
        }
    }
}
