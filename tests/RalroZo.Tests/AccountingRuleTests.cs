/*
 * Checks rules AccountingApi keeps before and around its queries. The heading and tafsil trees
 * start from one fixed root and open level by level. A document out of balance or dated outside
 * the fiscal year is refused, unless it is a note. Reference-document and tafsil actions check
 * their input and order. Document builds the two-article document the balance tests share. Tests
 * expecting no query assert that every recorded command is either of kind "tran" or touches
 * Gn_DicTokens.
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
    /// The rules the accounting jobs rest on: the account trees open level by level from their rows, a
    /// document whose debit and credit differ is refused, and reference documents are confirmed and kept.
    /// </summary>
    [Collection("Program")]
    public class AccountingRuleTests
    {
        /// <summary>
        /// Same shared fixture as the other classes in the "Program" collection.
        /// </summary>
        private readonly ProgramHost _host;

        public AccountingRuleTests(ProgramHost host) => _host = host;

        /// <summary>
        /// The header is dated inside year 1403, and the caller sets its state. Article one debits
        /// moain 301001 and article two credits 301002, so debit 100 with credit 90 leaves a
        /// difference of 10.
        /// </summary>
        private static DocumentParamModel Document(AccDocumentStateCode state, decimal debit, decimal credit) => new()
        {
            Header = new DocumentHeaderModel { Code = 5, CodeMain = 5, DocumentDateLocal = "1403/02/10", Summary = "rent", DocumentTypeCode = AccDocumentType.Normal, DocumentStateCode = state, DocumentStateCodeMain = 2 },
            Articles = new List<ArticleModel>
            {
                new() { MoainCode = 301001, Debit = debit, Credit = 0, Summary = "rent" },
                new() { MoainCode = 301002, Debit = 0, Credit = credit, Summary = "rent" }
            }
        };

        /// <summary>
        /// An empty TreeParamModel, depth 0, yields one root whose id is fifteen nines, without any
        /// accounts query.
        /// </summary>
        [Fact]
        public async Task HeadingTreeStartsFromOneRootWithoutAskingTheDatabase()
        {
            var api = _host.Create<AccountingApi>();
            var root = Assert.Single(await api.GetHeadingTree(new TreeParamModel()));
            Assert.Equal(("999999999999999", 0, "حسابها"), (root.id, root.depth, root.text));
            Assert.DoesNotContain(_host.Database.Received, x => x.Kind != "tran" && !x.Sql.Contains("Gn_DicTokens"));
        }

        [Fact]
        public async Task HeadingTreeOpensTheMoainOfAKolUnderItsCode()
        {
            var api = _host.Create<AccountingApi>();
            Assert.Empty(await api.GetHeadingTree(new TreeParamModel { id = 301, depth = 2, text = "Cash" }));
            Assert.True(_host.Sent("AND Mo.CodeKol = @KolCode"));
            Assert.Equal(301L, _host.Param("@KolCode"));
        }

        /// <summary>
        /// Depth 0 again returns the single fixed root. Depth 1 returns three nodes in the order
        /// 992, 991, 990, with levels 21, 20 and 22. A null level counts as 0 and would fail the
        /// match.
        /// </summary>
        [Fact]
        public async Task TafsilTreeOpensIntoFloatingTafsilsCostCentersAndProjects()
        {
            var api = _host.Create<AccountingApi>();
            Assert.Equal("999999999999999", Assert.Single(await api.GetAccountingTree(new TreeParamModel { depth = 0 })).id);
            var levels = await api.GetAccountingTree(new TreeParamModel { depth = 1 });
            Assert.Equal(new[] { ("992", 21), ("991", 20), ("990", 22) }, levels.Select(x => (x.id, x.level ?? 0)));
        }

        [Fact]
        public async Task TafsilTreeOpensTheTafsilGroupsLinkedAtTheLevel()
        {
            var api = _host.Create<AccountingApi>();
            Assert.Empty(await api.GetAccountingTree(new TreeParamModel { depth = 2, id = 991, level = 20 }));
            Assert.True(_host.Sent("FROM VTblMoain_MHazineh Vm"));
            Assert.Equal(-1L, _host.Param("@MoainCode"));
        }

        /// <summary>
        /// Temp with 100 against 90 is refused with the out-of-balance message, and no query runs.
        /// </summary>
        [Fact]
        public async Task DocumentWhoseDebitAndCreditDifferIsRefusedBeforeAnyQuery()
        {
            var api = _host.Create<AccountingApi>(_host.YearUser());
            var message = await AccountingTestKit.Raised(() => api.InsertDocument(Document(AccDocumentStateCode.Temp, 100, 90)));
            Assert.Equal("خطا در اجرای عملیات©سند مورد نظر تراز نمی باشد©", message);
            Assert.DoesNotContain(_host.Database.Received, x => x.Kind != "tran" && !x.Sql.Contains("Gn_DicTokens"));
        }

        /// <summary>
        /// The balance check also applies when a document marked Certain is updated.
        /// </summary>
        [Fact]
        public async Task CertainDocumentEditedOutOfBalanceIsRefused()
        {
            var api = _host.Create<AccountingApi>(_host.YearUser());
            var message = await AccountingTestKit.Raised(() => api.UpdateDocument(Document(AccDocumentStateCode.Certain, 100, 90)));
            Assert.Contains("سند مورد نظر تراز نمی باشد", message);
        }

        /// <summary>
        /// A Note passes with the same difference of 10, goes on to its writes and touches
        /// NoteSanad.
        /// </summary>
        [Fact]
        public async Task NoteMayBeOutOfBalanceAndGoesOnToItsArticles()
        {
            var api = _host.Create<AccountingApi>(_host.YearUser());
            var result = await api.InsertDocument(Document(AccDocumentStateCode.Note, 100, 90));
            Assert.True(result.Result);
            Assert.True(_host.Sent("NoteSanad"));
        }

        /// <summary>
        /// The same balanced document, moved to 1404, fails the fiscal-year range check for the
        /// 1403 user.
        /// </summary>
        [Fact]
        public async Task DocumentDatedOutsideTheFiscalYearIsRefused()
        {
            var api = _host.Create<AccountingApi>(_host.YearUser());
            var document = Document(AccDocumentStateCode.Temp, 100, 100);
            document.Header.DocumentDateLocal = "1404/02/10";
            var message = await AccountingTestKit.Raised(() => api.InsertDocument(document));
            Assert.Equal("خطا در اجرای عملیات©تاریخ سند در محدوده سال مالی نمی باشد©", message);
        }

        [Fact]
        public async Task ReferenceDocumentConfirmationIsTakenBackWithStateFalse()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.ConfirmReferenceDocument(new ConfirmReferenceDocumentParamModel { Codes = new List<long> { 17, 18 }, State = false });
            Assert.Equal("اسناد مرجع به شماره های 17,18 با موفقیت برگشت از تایید شد", result.FinalMessage[0]);
            Assert.True(_host.Sent("WHERE Code IN (17,18) AND SalMali = 1403"));
            Assert.Equal(false, _host.Param("@IssanadUpdated"));
        }

        /// <summary>
        /// An empty Codes list is refused by both confirm and delete. Each adds its own prefix
        /// before the shared message, and no query runs.
        /// </summary>
        [Fact]
        public async Task ReferenceDocumentActionsRefuseAnEmptySelection()
        {
            var api = _host.Create<AccountingApi>();
            var confirm = await AccountingTestKit.Raised(() => api.ConfirmReferenceDocument(new ConfirmReferenceDocumentParamModel { Codes = new List<long>(), State = true }));
            var delete = await AccountingTestKit.Raised(() => api.DeleteReferenceDocument(new CodeListParamModel { Codes = new List<long>() }));
            Assert.Equal("خطا در تایید سند مرجع©سندی برای انجام عملیات انتخاب نشده است©", confirm);
            Assert.Equal("خطا در حذف سند مرجع©سندی برای انجام عملیات انتخاب نشده است©", delete);
            Assert.DoesNotContain(_host.Database.Received, x => x.Kind != "tran" && !x.Sql.Contains("Gn_DicTokens"));
        }

        /// <summary>
        /// InRange(check, 0, delete - 1) needs the confirmation check to be found and recorded
        /// before the DELETE. If either statement is missing, its index is -1 and the range fails.
        /// </summary>
        [Fact]
        public async Task ReferenceDocumentIsCheckedForConfirmationBeforeItIsDeleted()
        {
            var api = _host.Create<AccountingApi>();
            await api.DeleteReferenceDocument(new CodeListParamModel { Codes = new List<long> { 17 } });
            var check = _host.Database.Received.ToList().FindIndex(x => x.Sql.Contains("WHERE Code IN (17) AND IssanadUpdated = 1"));
            var delete = _host.Database.Received.ToList().FindIndex(x => x.Sql.Contains("DELETE Hs_sanadMarja"));
            Assert.InRange(check, 0, delete - 1);
        }

        /// <summary>
        /// Giving both Id and Code is refused before any query.
        /// </summary>
        [Fact]
        public async Task TafsilIsDeletedByCodeOrByIdButNotBoth()
        {
            var api = _host.Create<AccountingApi>();
            var message = await AccountingTestKit.Raised(() => api.DeleteTafsil(new CoseIdNullableParamModel { Id = 1010005, Code = 77 }));
            Assert.Equal("فقط یکی از مقدارهای کد یا شناسه را وارد کنید©", message);
            Assert.DoesNotContain(_host.Database.Received, x => x.Kind != "tran" && !x.Sql.Contains("Gn_DicTokens"));
        }
    }
}
