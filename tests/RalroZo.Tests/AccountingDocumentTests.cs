/*
 * Drives AccountingApi through document listing, reading, insert, update, delete, state changes,
 * split, merge, account transfer, opening and closing documents, and attachments. All tests run
 * against the one ProgramHost shared by the "Program" collection. Each test checks the call's
 * result or refusal message, then checks the SQL it sent with _host.Sent, which is given fragments
 * of the expected text. _host.Param reads a sent parameter's value. AccountingTestKit.Raised runs
 * a call and returns the message it raised. The Persian messages join a title and details with
 * "©". The final test uses the host's HTTP client to fetch attachment files directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
    /// Accounting documents and their articles, and the opening and closing documents, through AccountingApi.
    /// </summary>
    [Collection("Program")]
    public class AccountingDocumentTests
    {
        /// <summary>
        /// The host comes from the collection fixture, so database recordings and request context
        /// are shared with the other tests in the "Program" collection.
        /// </summary>
        private readonly ProgramHost _host;

        /// <summary>
        /// xUnit injects the collection's ProgramHost here.
        /// </summary>
        public AccountingDocumentTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Builds a two-article document. A null code is used for inserts, and CodeMain then falls
        /// back to 0. The first article debits 100 and the second credits the given amount, so
        /// Document(x, 100) balances. Both moain codes are refused as invalid by the tests'
        /// database, which gives the row 1 and row 2 messages.
        /// </summary>
        private static DocumentParamModel Document(long? code, decimal credit) => new()
        {
            Header = new DocumentHeaderModel { Code = code, CodeMain = code ?? 0, DocumentDateLocal = "1403/02/10", Summary = "rent", DocumentTypeCode = AccDocumentType.Normal, DocumentStateCode = AccDocumentStateCode.Temp, DocumentStateCodeMain = 2 },
            Articles = new List<ArticleModel>
            {
                new() { MoainCode = 301001, Debit = 100, Credit = 0, Summary = "rent" },
                new() { MoainCode = 301002, Debit = 0, Credit = credit, Summary = "rent" }
            }
        };

        [Fact]
        public async Task GetUserDocumentListReadsTheYearsDocumentsOfTheType()
        {
            var api = _host.Create<AccountingApi>(_host.YearUser());
            // The expected SQL shows the code range is inclusive on both ends and the Closing type
            // is sent as DocumentTypeCode = 3. The "[DocumentDateLocal]" sort is rewritten to the
            // base column cast as a date.
            var list = await api.GetUserDocumentList(new UserDocumentFilterParamModel { FromDocumentCode = 5, ToDocumentCode = 9, Sort = "[DocumentDateLocal]", PageNo = 1, AccDocumentTypeCode = AccDocumentType.Closing });
            Assert.Empty(list);
            Assert.True(_host.Sent("FROM TblSanad  Sn", "WHERE [Year] = 1403", "AND Tmp1.Code >= 5 AND Tmp1.Code <= 9", "AND DocumentTypeCode = 3", "CAST([DocumentDate] as date)"));
        }

        [Fact]
        public async Task GetDocumentListReadsTheYearsDocumentsInTheDateRange()
        {
            var api = _host.Create<AccountingApi>(_host.YearUser());
            // The local range is sent as Gregorian Convert(DateTime,...) bounds. The selection
            // "5true" is one N-quoted IN item. With no sort given, the list is ordered newest
            // first by date and then by code.
            var list = await api.GetDocumentList(new DocumentFilterParamModel { FromDate = "1403/02/01", ToDate = "1403/02/31", PageNo = 1, SelectionCriteria = "5true" });
            Assert.Empty(list);
            Assert.True(_host.Sent("DocumentDate >= Convert(DateTime,'2024/04/20')", "DocumentDate <= Convert(DateTime,'2024/05/20')", "IN (N'5true')", "CAST(DocumentDate as date) DESC,Code DESC"));
        }

        [Fact]
        public async Task GetArticleListReadsTheArticlesOfTheDocument()
        {
            var api = _host.Create<AccountingApi>();
            // Unlike the document list, SelectionCriteria here goes in unquoted as a numeric IN
            // list. Note articles are left out with IsNote = 0.
            var list = await api.GetArticleList(new ArticleFilterParamModel { DocumentCode = 5, PageNo = 1, SelectionCriteria = "11,12" });
            Assert.Empty(list);
            Assert.True(_host.Sent("WHERE D.SalMali = 1403", "AND DocumentCode = 5 AND IsNote =0", "AND Code IN (11,12)"));
        }

        [Fact]
        public async Task GetDocumentRaisesThatTheDocumentIsNotInTheYear()
        {
            var api = _host.Create<AccountingApi>();
            // A code not found in the current year raises a message. The read filters on both the
            // year and the code.
            var message = await AccountingTestKit.Raised(() => api.GetDocument(new GetDocumentParamModel { DocumentCode = 5, LoadDetail = true }));
            Assert.Equal("سند در سال مالی جاری وجود ندارد©", message);
            Assert.True(_host.Sent("FROM Tblsanad T1", "WHERE SalMali = 1403", "AND T1.Code = 5"));
        }

        [Fact]
        public async Task GetNewDocumentAsksForTheNextCodesOfTheYear()
        {
            var api = _host.Create<AccountingApi>();
            // The year and user name come from the host's signed-in context. Both next codes are
            // MAX + 1 with ISNULL 0, so an empty table gives 1. Atfcode is numbered per year
            // through @Year, while Dailycode has no year filter.
            var header = await api.GetNewDocument();
            Assert.Equal(1403, header.Year);
            Assert.Equal("admin", header.ExporterUserName);
            Assert.True(_host.Sent("SELECT ISNULL(MAX(Atfcode),0) + 1  FROM TblSanad WHERE SalMali = @Year"));
            Assert.True(_host.Sent("SELECT ISNULL(MAX(Dailycode),0) + 1  FROM TblSanad"));
        }

        [Fact]
        public async Task InsertDocumentChecksEachArticlesMoainAndRefusesMissingOnes()
        {
            var api = _host.Create<AccountingApi>(_host.YearUser());
            // Each invalid article gives its own row message, joined with "<br />". The whole
            // message is wrapped in a title and "©" marks.
            var message = await AccountingTestKit.Raised(() => api.InsertDocument(Document(null, 100)));
            Assert.Equal("خطا در اجرای عملیات©ردیف 1 کد معین نامعتبر<br />ردیف 2 کد معین نامعتبر©", message);
            // The header's local date is converted and sent as the @DocDate DateTime before the
            // moains are refused.
            Assert.Equal(new System.DateTime(2024, 4, 29), _host.Param("@DocDate"));

            // A user whose zone header names another zone gives the date on his own clock.
            api = _host.Create<AccountingApi>(_host.YearUser());
            var tokyo = System.TimeZoneInfo.FindSystemTimeZoneById("Asia/Tokyo");
            // The header is set on the current request after the API is created, so this insert
            // reads the date in that zone.
            ObvoMex.Utils.ContextManager.HttpContextAccessor.HttpContext.Request.Headers["X-DateTime-Zone"] = tokyo.Id;
            message = await AccountingTestKit.Raised(() => api.InsertDocument(Document(null, 100)));
            Assert.Contains("ردیف 1 کد معین نامعتبر", message);
            // The expected value is the same calendar date read as a Tokyo clock time and
            // converted to the server's local zone.
            Assert.Equal(System.TimeZoneInfo.ConvertTime(new System.DateTime(2024, 4, 29), tokyo, System.TimeZoneInfo.Local), _host.Param("@DocDate"));
        }

        [Fact]
        public async Task UpdateDocumentChecksTheDocumentAndRefusesMissingMoains()
        {
            var api = _host.Create<AccountingApi>(_host.YearUser());
            // The existing document is read back with IsSanadUpdated = 1 before the articles are
            // checked.
            var message = await AccountingTestKit.Raised(() => api.UpdateDocument(Document(5, 100)));
            Assert.Contains("ردیف 1 کد معین نامعتبر", message);
            Assert.True(_host.Sent("FROM Tblsanad", "IsSanadUpdated = 1"));

            // The last day of the fiscal year with a time of day is inside the year, as on insert.
            var lastDay = Document(5, 100);
            // A time of day is added to the year's last day. The test then expects no out-of-range
            // message, so the fiscal-year bound must allow any time on that day.
            lastDay.Header.DocumentDateLocal = "1403/12/30 10:00:00";
            message = await AccountingTestKit.Raised(() => _host.Create<AccountingApi>(_host.YearUser()).UpdateDocument(lastDay));
            Assert.DoesNotContain("تاریخ سند در محدوده سال مالی نمی باشد", message);
        }

        [Fact]
        public async Task DeleteDocumentRaisesThatTheDocumentCannotBeRead()
        {
            var api = _host.Create<AccountingApi>();
            // Codes arrive as strings. A document that cannot be read is named by its code in the
            // message.
            var message = await AccountingTestKit.Raised(() => api.DeleteDocument(new DeleteDocumentParamModel { Codes = new List<string> { "5" } }));
            Assert.Equal("خطا در اجرای عملیات©خطا در واکشی سند 5 از دیتابیس©", message);
            Assert.True(_host.Sent("FROM Tblsanad T1", "AND T1.Code = 5"));
        }

        [Fact]
        public async Task GetRecoverDocumentReadsTheRecycleBinAndFailsWithoutItsImage()
        {
            var api = _host.Create<AccountingApi>();
            // The recycle bin row comes back without an image. The resulting ArgumentNullException
            // for "bytes" surfaces wrapped in the generic message.
            var message = await AccountingTestKit.Raised(() => api.GetRecoverDocument(new CodeParamModel { Code = 5 }));
            Assert.Equal("خطا در اجرای عملیات©Value cannot be null. (Parameter 'bytes')", message);
            Assert.True(_host.Sent("SELECT ImageL1 FROM Gn_Recycle_Bin WHERE code = 5"));
        }

        [Fact]
        public async Task ChangeDocumentStateRefusesDocumentsNotInTheFromState()
        {
            var api = _host.Create<AccountingApi>();
            // Moving from Temp to Certain first checks that every selected code is in Temp. The
            // read uses WITH(NOLOCK).
            var message = await AccountingTestKit.Raised(() => api.ChangeDocumentState(new ChangeAccDocumentStateParamModel { Codes = new List<string> { "5" }, FromState = AccDocumentStateCode.Temp, ToState = AccDocumentStateCode.Certain }));
            Assert.Equal("خطا در اجرای عملیات©همه اسناد انتخاب شده در وضعیت موقت قرار ندارد©", message);
            Assert.True(_host.Sent("FROM TblSanad WITH(NOLOCK)", "AND Code IN(5)"));
        }

        [Fact]
        public async Task SplitDocumentReadsTheArticlesAndRefusesToLeaveFewerThanTwo()
        {
            var api = _host.Create<AccountingApi>();
            // Splitting articles 11 and 12 off their document is refused, because the original
            // must keep at least two articles afterwards.
            var message = await AccountingTestKit.Raised(() => api.SplitDocument(new ArticleCodelistParamModel { ArticleCodeList = new List<long> { 11, 12 } }));
            Assert.Equal("خطا در عملیات تجزیه سند©پس از تجزیه سند سند اصلی حداقل باید دارای 2 آرتیکل باشد©", message);
            Assert.True(_host.Sent("FROM TblDetail Dt", "WHERE Dt.Code IN(11,12)"));
        }

        [Fact]
        public async Task MergeDocumentCountsTheTemporaryDocumentsAndRefusesTheRest()
        {
            var api = _host.Create<AccountingApi>();
            // The codes 9 and 5 arrive out of order and are sent sorted as IN (5,9). The count of
            // 3 non-temporary documents in the message comes from the database's answer.
            var message = await AccountingTestKit.Raised(() => api.MergeDocument(new CodeListParamModel { Codes = new List<long> { 9, 5 } }));
            Assert.Equal("خطا در عملیات ترکیب سند©تعداد 3 سند انتخاب شده در وضعیت موقت قرار ندارد امکان ترکیب سند وجود ندارد©", message);
            Assert.True(_host.Sent("WHERE Code IN (5,9)", "AND SalMali = 1403"));
        }

        [Fact]
        public async Task TransferAccountRefusesWhenTheMoainsDocumentsAreNotAllTemporary()
        {
            var api = _host.Create<AccountingApi>();
            // The tafsil ID is turned into its code through Tbltafzili before the source moain's
            // articles are read.
            var message = await AccountingTestKit.Raised(() => api.TransferAccount(new TransferAccountParamModel { FromMoainCode = 301001, ToMoainCode = 301002, FromTafsilId = 1010005 }));
            Assert.Equal("خطا در انتقال حساب ها©تعدادی از اسناد حسابهای انتخاب شده قطعی و یا نهایی شده است امکان انتقال وجود ندارد©", message);
            Assert.True(_host.Sent("SELECT Code FROM Tbltafzili WITH(NOLOCK) WHERE ID = 1010005"));
            Assert.True(_host.Sent("FROM TblDetail Dt", "WHERE Moain_No = 301001"));
        }

        [Fact]
        public async Task GetArticleCountCountsTheMoainsArticles()
        {
            var api = _host.Create<AccountingApi>();
            // The count is taken from TblDetail rows of the moain, and -1 is the value the call
            // returns here.
            var count = await api.GetArticleCount(new ArticleCountParamModel { MoainCode = 301001, TafsilId = 1010005 });
            Assert.Equal(-1, count);
            Assert.True(_host.Sent("FROM TblDetail", "WHERE Moain_No = 301001"));
        }

        [Fact]
        public async Task GetDocumentsStateInfoCountsTheYearsDocuments()
        {
            var api = _host.Create<AccountingApi>();
            // The document counts are read for the current year, including the NoteSanad table.
            var info = await api.GetDocumentsStateInfo(new ToDateParamModel { ToDate = "1403/06/31" });
            Assert.Equal(0, info.AllDocumentsCount);
            Assert.True(_host.Sent("SELECT COUNT(*) FROM NoteSanad", "Salmali = 1403"));
        }

        [Fact]
        public async Task FinilizeDocumentRefusesWhileNotesMayLieInTheRange()
        {
            var api = _host.Create<AccountingApi>(_host.YearUser());
            // Finalization is refused if any note document lies on or before the converted
            // Gregorian bound of ToDate.
            var message = await AccountingTestKit.Raised(() => api.FinilizeDocument(new FinalizeDocumentParamModel { ToDate = "1403/06/31", AutoCertain = true }));
            Assert.Equal("خطا در نهایی کردن اسناد©در محدوده انتخاب شده سند یاداشت وجود دارد. امکان تائید نهایی اسناد وجود ندارد©", message);
            Assert.True(_host.Sent("FROM NoteSanad With(nolock)", "Doc_dateM <= Convert(DateTime,'2024/09/21')"));
        }

        [Fact]
        public async Task GetOpeningAccDocumentRaisesThatThePreviousYearIsNotClosed()
        {
            var api = _host.Create<AccountingApi>();
            // The previous year is found with Code < @Year. When it has no closing document, the
            // opening document is refused.
            var message = await AccountingTestKit.Raised(() => api.GetOpeningAccDocument());
            Assert.Equal("در سال مالی مبدا سند اختتامیه ثبت نشده است لطفا سند اختتامیه سال مالی مبدا را ثبت کنید©", message);
            Assert.True(_host.Sent("SELECT TOP 1 Code FROM HS_SalMali WHERE Code < @Year"));
        }

        [Fact]
        public async Task GetClosingAccDocumentReadsTheBalancesOfBalanceSheetKols()
        {
            var api = _host.Create<AccountingApi>();
            // The closing document reads balances of kols in State 0, with the year passed as a
            // long @Year.
            Assert.Empty(await api.GetClosingAccDocument());
            Assert.True(_host.Sent("FROM TblDetail DT", "WHERE KO.State IN (0)"));
            Assert.Equal(1403L, _host.Param("@Year"));
        }

        [Fact]
        public async Task GetCloseAccountDocumentReadsTheBalancesOfProfitAndLossKols()
        {
            var api = _host.Create<AccountingApi>();
            // The close account document reads kols in State 1 or 2 instead, using the same @Year
            // parameter.
            Assert.Empty(await api.GetCloseAccountDocument());
            Assert.True(_host.Sent("FROM TblDetail DT", "WHERE KO.State IN (1,2)"));
            Assert.Equal(1403L, _host.Param("@Year"));
        }

        [Fact]
        public async Task GetAttachFileUrlReadsTheAttachmentAndFailsWithoutItsBytes()
        {
            var api = _host.Create<AccountingApi>();
            // The file ID is sent as a long @FileId. Null bytes from the read end in the wrapped
            // "bytes" error.
            var message = await AccountingTestKit.Raised(() => api.GetAttachFileUrl(new GetAttachFileUrlParamModel { FileId = 44 }));
            Assert.Equal("خطا در اجرای عملیات©Value cannot be null. (Parameter 'bytes')", message);
            Assert.Equal(44L, _host.Param("@FileId"));
        }

        [Fact]
        public async Task AnAttachmentPageIsServedFromTheAttachmentFolderWithoutRunningItsScripts()
        {
            // A unique name keeps this test's files apart from others in the shared
            // temp_attachment folder.
            var name = Guid.NewGuid().ToString("N");
            var folder = Path.Combine(_host.ContentRoot, "wwwroot", "temp_attachment");
            await File.WriteAllTextAsync(Path.Combine(folder, name + ".html"), "<p>note</p>");
            await File.WriteAllBytesAsync(Path.Combine(folder, name + ".png"), new byte[] { 1 });
            // An HTML attachment must get exactly one Content-Security-Policy header of "sandbox",
            // which stops a browser from running its scripts.
            Assert.Equal("sandbox", (await _host.Client.GetAsync("temp_attachment/" + name + ".html")).Headers.GetValues("Content-Security-Policy").Single());
            // The sandbox header is applied only to the HTML page. A PNG from the same folder
            // carries no policy header.
            Assert.False((await _host.Client.GetAsync("temp_attachment/" + name + ".png")).Headers.Contains("Content-Security-Policy"));
        }
    }
}
