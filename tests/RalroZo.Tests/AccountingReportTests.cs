/*
 * Checks AccountingApi's turnover, hybrid browsing and reference-document calls through the shared
 * ProgramHost. Persian dates in the parameters are expected to reach the database as Gregorian
 * dates. They are either bound as DateTime parameters or written into the SQL through
 * Convert(DateTime, ...). The date-range reports run as the user from YearUser, and the
 * reference-document writes limit their statements to fiscal year 1403. Several asserts match long
 * SQL fragments exactly, so spacing and order inside the generated text matter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Xunit;
using static RalroZo.Models.AccountingParamModel;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Tests
{
    /// <summary>
    /// The turnover and hybrid reports and the reference documents through AccountingApi.
    /// </summary>
    [Collection("Program")]
    public class AccountingReportTests
    {
        /// <summary>
        /// Same shared fixture as the other classes in the "Program" collection.
        /// </summary>
        private readonly ProgramHost _host;

        public AccountingReportTests(ProgramHost host) => _host = host;

        /// <summary>
        /// The Persian end date is expected to arrive as the Gregorian DateTime shown, and the
        /// moain code is bound as a long.
        /// </summary>
        [Fact]
        public async Task GetTafsilTurnoverReadsTheMoainsTafsilsInTheRange()
        {
            var api = _host.Create<AccountingApi>();
            var list = await api.GetTafsilTurnover(new TafsilTurnoverParamModel { MoainCode = 301001, Year = 1403, FromDate = "1403/01/01", ToDate = "1403/06/31", PageNo = 1 });
            Assert.Empty(list);
            Assert.True(_host.Sent("FROM Tblmoain Rz"));
            Assert.Equal(301001L, _host.Param("@MoainCode"));
            Assert.Equal(new System.DateTime(2024, 9, 21), _host.Param("@ToDate"));
        }

        /// <summary>
        /// Turnover sends two reads. One covers rows of the same year and moain dated before the
        /// start, and the other runs up to the end date. Both write dates and codes into the SQL
        /// rather than binding them.
        /// </summary>
        [Fact]
        public async Task GetTurnoverReadsTheMoainsArticlesInTheDates()
        {
            var api = _host.Create<AccountingApi>(_host.YearUser());
            var list = await api.GetTurnover(new GetTurnoverParamModel { MoainCode = 301001, FromDate = "1403/01/01", ToDate = "1403/06/31", FromYear = "1403", ToYear = "1403", PageNo = 1 });
            Assert.Empty(list);
            Assert.True(_host.Sent("Doc_DateM <  Convert(DateTime,'2024/03/20') AND SalMali = 1403 AND Moain_No = 301001"));
            Assert.True(_host.Sent("CAST(DocumentDate as date) <=  Convert(DateTime,'2024/09/21')", "AND MoainCode = 301001"));
        }

        /// <summary>
        /// With only HasNormal set, the exclusion list is expected to be exactly -1,4,2,3,-1, so
        /// types 4, 2 and 3 are left out. The fragment is matched whole, so any change to the
        /// list's order, count or spacing fails this test.
        /// </summary>
        [Fact]
        public async Task GetAccTurnoverLeavesOutTheUncheckedDocumentTypes()
        {
            var api = _host.Create<AccountingApi>(_host.YearUser());
            var list = await api.GetAccTurnover(new AccTurnoverParamModel { Moain = "301001", FromDate = "1403/01/01", ToDate = "1403/06/31", FromYear = 1403, ToYear = 1403, HasNormal = true });
            Assert.Empty(list);
            Assert.True(_host.Sent("AND DocumentTypeCode NOT IN (-1,4,2,3,-1) AND MoainCode = 301001"));
        }

        [Fact]
        public async Task GetReportHybridBrowsingSumsTheKolsMoainsInTheDates()
        {
            var api = _host.Create<AccountingApi>(_host.YearUser());
            var list = await api.GetReportHybridBrowsing(new GetReportHybridBrowsingParamModel { Level = AccountingLevels.Moain, KolCode = 301, FromDate = "1403/01/01", ToDate = "1403/06/31", FromYear = "1403", ToYear = "1403", HasNormal = true, PageNo = 1 });
            Assert.Empty(list);
            Assert.True(_host.Sent("FROM VTblMoain MO", "Doc_DateM >= Convert(DateTime,'2024/03/20')", "AND CodeKol = 301"));
            Assert.Equal(301L, _host.Param("@KolCode"));
        }

        /// <summary>
        /// ConfirmState true adds IssanadUpdated = 1 to the filter. The start date is bound as its
        /// converted DateTime.
        /// </summary>
        [Fact]
        public async Task GetReferenceDocumentListReadsTheConfirmedReferenceDocuments()
        {
            var api = _host.Create<AccountingApi>();
            var list = await api.GetReferenceDocumentList(new GetReferenceDocumentParamModel { FromDate = "1403/01/01", ToDate = "1403/06/31", ConfirmState = true, PageNo = 1 });
            Assert.Empty(list);
            Assert.True(_host.Sent("FROM Hs_sanadMarja MA", "AND IssanadUpdated = 1"));
            Assert.Equal(new System.DateTime(2024, 3, 20), _host.Param("@FromDate"));
        }

        /// <summary>
        /// Articles take Debit from Badahkar and Credit from Bastankar. The reference code and the
        /// year are both bound as longs.
        /// </summary>
        [Fact]
        public async Task GetReferenceDocumentDetailListReadsTheArticlesOfTheReferenceDocument()
        {
            var api = _host.Create<AccountingApi>();
            Assert.Empty(await api.GetReferenceDocumentDetailList(new GetReferenceDocumentDetailParamModel { Code = 17, PageNo = 1 }));
            Assert.Equal(17L, _host.Param("@ReferenceDocumentCode"));
            Assert.Equal(1403L, _host.Param("@Year"));
            Assert.True(_host.Sent("Debit = D.Badahkar,", "Credit = D.Bastankar,"));
        }

        [Fact]
        public async Task GetNoneReferenceDocumentListReadsTheSelectedDocuments()
        {
            var api = _host.Create<AccountingApi>();
            var list = await api.GetNoneReferenceDocumentList(new GetNoneReferenceDocumentParamModel { IsSelected = true, CodeList = new List<long> { 5, 9 }, PageNo = 1 });
            Assert.Empty(list);
            Assert.True(_host.Sent("AND Tmp1.Code IN (@CodeList1,@CodeList2)"));
            Assert.Equal(9L, _host.Param("@CodeList2"));
        }

        /// <summary>
        /// Documents pointing at the reference document are detached by setting CodeSanadMarja to
        /// NULL first. Then the reference row itself is deleted, both steps within year 1403.
        /// </summary>
        [Fact]
        public async Task DeleteReferenceDocumentDetachesTheDocumentsAndDeletesIt()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.DeleteReferenceDocument(new CodeListParamModel { Codes = new List<long> { 17 } });
            Assert.Equal("سند مرجع با موفقیت حذف شد", result.FinalMessage[0]);
            Assert.True(_host.Sent("UPDATE TblSanad SET CodeSanadMarja = NULL WHERE CodeSanadMarja IN (17) AND SalMali = 1403"));
            Assert.True(_host.Sent("DELETE Hs_sanadMarja WHERE CODE IN (17) AND Salmali = 1403"));
        }

        /// <summary>
        /// The codes are written into the IN list joined by commas. The same joined text appears in
        /// the success message.
        /// </summary>
        [Fact]
        public async Task ConfirmReferenceDocumentMarksTheReferenceDocuments()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.ConfirmReferenceDocument(new ConfirmReferenceDocumentParamModel { Codes = new List<long> { 17 }, State = true });
            Assert.Equal("اسناد مرجع به شماره های 17 با موفقیت تایید شد", result.FinalMessage[0]);
            Assert.True(_host.Sent("UPDATE Hs_sanadMarja SET IssanadUpdated = @IssanadUpdated WHERE Code IN (17) AND SalMali = 1403"));
            Assert.Equal(true, _host.Param("@IssanadUpdated"));
        }

        [Fact]
        public async Task SaveReferenceDocumentAttachesTheDocumentsToANewReferenceDocument()
        {
            var api = _host.Create<AccountingApi>(_host.YearUser());
            var result = await api.SaveReferenceDocument(new SaveReferenceDocumentParamModel { DocumentCodeList = new List<long> { 5, 9 }, SaveType = ReferenceDocSaveType.AllInOne, AutoDateType = ReferenceDocDateType.ManualDate, DocumentDate = "1403/02/10", Summery = "ref" });
            Assert.Equal("سند مرجع با موفقیت ثبت شد", result.FinalMessage[0]);
            Assert.True(_host.Sent("UPDATE TblSanad SET CodeSanadMarja = @MaxCode WHERE SalMali = @SalMali AND Code = 9 AND CodeSanadMarja IS NULL"));
            Assert.Equal(new System.DateTime(2024, 4, 29), _host.Param("@DocumentDate"));

            // With every selected document already attached, the first document's date is empty and is refused.
            var message = await AccountingTestKit.Raised(() => _host.Create<AccountingApi>(_host.YearUser()).SaveReferenceDocument(new SaveReferenceDocumentParamModel { DocumentCodeList = new List<long> { 5 }, SaveType = ReferenceDocSaveType.AllInOne, AutoDateType = ReferenceDocDateType.FirstDoc }));
            // The refusal text is ErrorManager's date message placed after the © separator, so
            // this assert follows that message if its wording changes.
            Assert.Contains("©" + ErrorManager.GetInstance().DocumentRegistrationDateNotEnteredCorrectly.Message, message);
        }
    }
}
