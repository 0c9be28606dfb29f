/*
 * Checks AccountingApi's tafsil-side calls through the shared ProgramHost. These include the
 * tafsil tree and its search, and the tafsil group and tafsil lists. They also include tafsil
 * writes and lookups, standard descriptions, currency conquest and the exchange currency document.
 * Tafsil levels show up in the SQL as Ko_State 20, 21 and 22, with TafsilLevelEnum.Tafsil bound as
 * 21. Each test makes one call on a fresh api and asserts on its result and on the recorded SQL
 * and parameters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using Xunit;
using static RalroZo.Models.AccountingParamModel;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Tests
{
    /// <summary>
    /// Tafsil groups and tafsils, the tafsil tree, standard descriptions and currency conquest through AccountingApi.
    /// </summary>
    [Collection("Program")]
    public class AccountingTafsilTests
    {
        /// <summary>
        /// Same shared fixture as the other classes in the "Program" collection.
        /// </summary>
        private readonly ProgramHost _host;

        public AccountingTafsilTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Depth 3 at level 21 opens the tafsils of group 101, whose code is written into the SQL
        /// as CodeMoain.
        /// </summary>
        [Fact]
        public async Task GetAccountingTreeLoadsTheTafsilsOfTheOpenedTafsilGroup()
        {
            var api = _host.Create<AccountingApi>();
            var nodes = await api.GetAccountingTree(new TreeParamModel { depth = 3, id = 101, level = 21, text = "Banks" });
            Assert.Empty(nodes);
            Assert.True(_host.Sent("FROM Tbltafzili Tf", "AND Tf.CodeMoain = 101"));
        }

        /// <summary>
        /// With no match the result is null. Before that, the search is expected to have read the
        /// three linked-group views: Shenavar, MHazineh and Project.
        /// </summary>
        [Fact]
        public async Task FindAccountingNodeSearchesTheLinkedGroupsOfEachLevel()
        {
            var api = _host.Create<AccountingApi>();
            Assert.Null(await api.FindAccountingNode(new FindNodeParamModel { Text = "zzz" }));
            Assert.True(_host.Sent("FROM VtblMoain_Shenavar Vm"));
            Assert.True(_host.Sent("FROM VTblMoain_MHazineh Vm"));
            Assert.True(_host.Sent("FROM VTblMoain_Project Vm"));
        }

        /// <summary>
        /// The level is bound as the int 21, not as a long.
        /// </summary>
        [Fact]
        public async Task GetTafsilGroupListReadsTheGroupsOfTheLevel()
        {
            var api = _host.Create<AccountingApi>();
            var list = await api.GetTafsilGroupList(new TafsilGroupLevelParamModel { Level = TafsilLevelEnum.Tafsil, PageNo = 1 });
            Assert.Empty(list);
            Assert.True(_host.Sent("FROM VTblMoain"));
            Assert.Equal(21, _host.Param("@Level"));
        }

        /// <summary>
        /// Level, moain and group are all written into the SQL rather than bound.
        /// </summary>
        [Fact]
        public async Task GetTafsilListReadsTheTafsilsLinkedToTheMoainAndGroup()
        {
            var api = _host.Create<AccountingApi>();
            var list = await api.GetTafsilList(new TafsilListParamModel { MoainCode = 301001, TafsilGroupCode = 101, Level = TafsilLevelEnum.Tafsil, PageNo = 1 });
            Assert.Empty(list);
            Assert.True(_host.Sent("Gr.Ko_State = 21", "AND Mo.Code = 301001", "AND Gr.Code = 101"));
        }

        /// <summary>
        /// Group code and search text are both written inline.
        /// </summary>
        [Fact]
        public async Task GetMoainLinkedTafsilGroupReadsTheMoainsOfTheGroupBySearch()
        {
            var api = _host.Create<AccountingApi>();
            var list = await api.GetMoainLinkedTafsilGroup(new GetMoainLinkedTafsilGroupParamModel { TafsilGroupCode = 101, Search = "box", PageNo = 1 });
            Assert.Empty(list);
            Assert.True(_host.Sent("WHERE CodeShenavar = 101", "Name Like N'%box%'"));
        }

        /// <summary>
        /// The next tafsil id comes from dbo.newfield for TblTafzili and group 101. A null answer
        /// ends in the wrapped null-reference message.
        /// </summary>
        [Fact]
        public async Task GetNewTafsilIdAsksNewfieldAndFailsOnANullAnswer()
        {
            var api = _host.Create<AccountingApi>();
            var message = await AccountingTestKit.Raised(() => api.GetNewTafsilId(new GetNewTafsilIdParamModel { TafsilGroupCode = 101 }));
            Assert.Equal("خطا در اجرای عملیات©Object reference not set to an instance of an object.", message);
            Assert.True(_host.Sent("dbo.newfield ('TblTafzili', 0, 101)"));
        }

        /// <summary>
        /// For id 1010005 the group lookup binds 101000, the id without its last digit. No group
        /// comes back, so the insert stops with the invalid-group message.
        /// </summary>
        [Fact]
        public async Task InsertTafsilRefusesATafsilWhoseGroupIsNotFound()
        {
            var api = _host.Create<AccountingApi>();
            var message = await AccountingTestKit.Raised(() => api.InsertTafsil(new TafsilModel2 { Id = 1010005, Code = 1010005, Name = "Melli" }));
            Assert.Equal("خطا در ثبت تفصیل©کد گروه وارد شده نامعتبر است©", message);
            Assert.Equal(101000L, _host.Param("@Code"));
        }

        /// <summary>
        /// The same check runs on update: id 1020005 binds 102000.
        /// </summary>
        [Fact]
        public async Task UpdateTafsilRefusesATafsilWhoseGroupIsNotFound()
        {
            var api = _host.Create<AccountingApi>();
            var message = await AccountingTestKit.Raised(() => api.UpdateTafsil(new TafsilModel2 { Id = 1020005, Code = 1020005, Name = "Melli", MainId = 1020004 }));
            Assert.Equal("خطا در ویرایش تفصیل©کد گروه وارد شده نامعتبر است©", message);
            Assert.Equal(102000L, _host.Param("@Code"));
        }

        [Fact]
        public async Task DeleteTafsilLooksTheTafsilUpByIdAndRefusesAMissingOne()
        {
            var api = _host.Create<AccountingApi>();
            var message = await AccountingTestKit.Raised(() => api.DeleteTafsil(new CoseIdNullableParamModel { Id = 1010005 }));
            Assert.Equal("خطا در حذف تفصیل©تفصیل با شناسه مورد نظر در سیستم ثبت نشده است©", message);
            Assert.Equal(1010005L, _host.Param("@Id"));
        }

        [Fact]
        public async Task GetTafsilInfoReadsTheTafsilAndTheRateOfItsCurrency()
        {
            var api = _host.Create<AccountingApi>();
            var tafsil = await api.GetTafsilInfo(new TafsilInfoParamModel { TafsilId = 1010005, RateCurrencyDate = "1403/02/10" });
            Assert.Equal(0m, tafsil.CurrencyRate);
            Assert.Equal(1010005L, _host.Param("@Id"));
            Assert.Equal(new System.DateTime(2024, 4, 29), _host.Param("@Date"));
        }

        [Fact]
        public async Task GetTafsilRemainedSumsTheMoainsArticlesOfTheYear()
        {
            var api = _host.Create<AccountingApi>();
            var remained = await api.GetTafsilRemained(new GetTafsilRemainedParamModel { MoainCode = 301001, TafsilId = 1010005 });
            Assert.Equal(0m, remained);
            Assert.True(_host.Sent("SELECT Code FROM Tbltafzili WITH(NOLOCK) WHERE ID = 1010005"));
            Assert.Equal(301001L, _host.Param("@MoainCode"));
        }

        /// <summary>
        /// Three reads run, one per level 20, 22 and 21, all for the same moain. CostCenter is
        /// expected empty rather than null.
        /// </summary>
        [Fact]
        public async Task GetCostCenterProjectReadsTheThreeLevelsOfTheMoain()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.GetCostCenterProject(new GetCostCenterProjectParamModel { MoainCode = 301001 });
            Assert.Empty(result.CostCenter);
            Assert.True(_host.Sent("Gr.Ko_State = 20", "AND Mo.Code = 301001"));
            Assert.True(_host.Sent("Gr.Ko_State = 22", "AND Mo.Code = 301001"));
            Assert.True(_host.Sent("Gr.Ko_State = 21", "AND Mo.Code = 301001"));
        }

        [Fact]
        public async Task GetStandardSummeryListReadsTheDescriptionsOfTheMoain()
        {
            var api = _host.Create<AccountingApi>();
            var list = await api.GetStandardSummeryList(new GetStandardSummeryParamModel { MoainCode = 301001, PageNo = 1 });
            Assert.Empty(list);
            Assert.True(_host.Sent("FROM Hs_StdSummery St"));
            Assert.Equal(301001L, _host.Param("@MoainCode"));
        }

        /// <summary>
        /// The code is written inline in the WHERE clause.
        /// </summary>
        [Fact]
        public async Task GetStandardSummeryReadsOneDescriptionByCode()
        {
            var api = _host.Create<AccountingApi>();
            Assert.Null(await api.GetStandardSummery(new CodeParamModel { Code = 12 }));
            Assert.True(_host.Sent("FROM Hs_StdSummery St", "WHERE code = 12"));
        }

        [Fact]
        public async Task InsertStandardSummeryInsertsTheDescription()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.InsertStandardSummery(new StandardSummeryModel { MoainCode = 301001, Summery = "rent" });
            Assert.Equal("شرح استاندارد با موفقیت ثبت شد", result.FinalMessage[0]);
            Assert.Contains(_host.Database.Received, x => x.Sql.Contains("INSERT INTO Hs_StdSummery") && Equals(x.Parameters["@Summery"], "rent"));
        }

        [Fact]
        public async Task UpdateStandardSummeryUpdatesTheDescriptionByCode()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.UpdateStandardSummery(new StandardSummeryModel { Code = 12, MoainCode = 301001, Summery = "rent" });
            Assert.Equal("شرح استاندارد با موفقیت ویرایش شد", result.FinalMessage[0]);
            Assert.Contains(_host.Database.Received, x => x.Sql.Contains("UPDATE Hs_StdSummery") && Equals(x.Parameters["@Code"], 12L));
        }

        [Fact]
        public async Task DeleteStandardSummeryDeletesTheDescriptionByCode()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.DeleteStandardSummery(new CodeParamModel { Code = 12 });
            Assert.Equal("شرح استاندارد با موفقیت حذف شد", result.FinalMessage[0]);
            Assert.Contains(_host.Database.Received, x => x.Sql.Contains("DELETE Hs_StdSummery") && Equals(x.Parameters["@Code"], 12L));
        }

        [Fact]
        public async Task GetCurrencyConquestReadsTheBalancesOfTheCurrencyAtTheRate()
        {
            var api = _host.Create<AccountingApi>();
            var list = await api.GetCurrencyConquest(new GetCurrencyConquestParamModel { CurrencyCode = 2, CurrencyRate = 50000, ToDate = "1403/06/31", PageNo = 1 });
            Assert.Empty(list);
            Assert.True(_host.Sent("FROM V_HS_ArtiklLight", "WHERE CodeArz = @CurrencyCode"));
            Assert.Equal(50000m, _host.Param("@CurrencyRate"));
            Assert.Equal(new System.DateTime(2024, 9, 21), _host.Param("@ToDate"));
        }

        /// <summary>
        /// Each article is followed by a counter article on the given moain. Moain 301002 with
        /// debit 100 gives 301001 with credit 100, so SumDebit is 100. The new document code is the
        /// year's largest code plus one, or 1 when the year has none.
        /// </summary>
        [Fact]
        public async Task GetExchangeCurrencyDocumentPairsEachArticleWithTheOtherSide()
        {
            var api = _host.Create<AccountingApi>();
            var document = await api.GetExchangeCurrencyDocument(new ExchangeCurrencyDocumentParamModel { MoainCode = 301001, Articles = new List<ArticleViewModel> { new ArticleViewModel { MoainCode = 301002, Debit = 100 } } });
            Assert.Equal(new[] { 301002L, 301001L }, document.Articles.Select(x => x.MoainCode));
            Assert.Equal(100m, document.Articles[1].Credit);
            Assert.Equal(100m, document.Header.SumDebit);
            Assert.True(_host.Sent("SELECT ISNULL(MAX(code),0) + 1  FROM TblSanad WHERE SalMali = @Year"));
        }
    }
}
