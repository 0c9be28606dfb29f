/*
 * Drives the summary-form jobs of SalaryApi and checks which statements and parameters were
 * recorded, and what each job gives back or raises. The assertions rest on every read coming back
 * empty. List and file jobs then give empty results or a header-only bank file. Jobs that need a
 * returned code or rows raise ErrorPerformingOperation or a specific error, while updates and
 * deletes report success. Matching a statement on several SQL fragments at once also requires that
 * those fragments go out together in one statement.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Xunit;
using static RalroZo.Tests.SalaryTestKit;

namespace RalroZo.Tests
{
    /// <summary>
    /// Summary forms (bank, insurance and tax) and their accounting document through SalaryApi.
    /// </summary>
    [Collection("Program")]
    public class SalarySummaryFormApiTests
    {
        private readonly ProgramHost _host;

        public SalarySummaryFormApiTests(ProgramHost host) => _host = host;

        /// <summary>
        /// One receipt with code 8 and amount 900, so the parameters suffixed 0 can be checked.
        /// Year 1403 and Month 2 make YearMonth 140302.
        /// </summary>
        private static SummaryFormParamModel Form(long code = 0) => new SummaryFormParamModel
        {
            Code = code, Name = "Farvardin", Year = 1403, Month = 2, Type = 1,
            Details = new List<SummaryFormDetailParamModel> { new SummaryFormDetailParamModel { ReceiptCode = 8, TotalAmount = 900, PersonnelName = "Ali", WorkshopCode = 3 } }
        };

        [Fact]
        public async Task GetSummaryFormListSendsTheGridFilterAndGivesAnEmptyList()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetSummaryFormList(new FilterParamModel { Filter = "Name^farvardin^contains", PageNo = 1 }));
            // The grid filter Name^farvardin^contains becomes a like N'%farvardin%' clause in the
            // SQL text itself, not a parameter.
            _host.PayrollSent("FROM Hd_Summery S", "like N'%farvardin%'");
        }

        [Fact]
        public async Task InsertSummaryFormWritesTheHeaderAndReceiptsAndRaisesWhenNoCodeComesBack()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().InsertSummaryForm(Form()));
            // Header and receipt rows go out in one statement, with each receipt's values in
            // parameters suffixed by its index, 0 for the first.
            var insert = _host.PayrollSent("INSERT INTO Hd_Summery", "INSERT INTO Hd_SummeryDetail", "@ReceiptCode0");
            // Month 2 is padded to two digits, so 1403 and 2 give 140302.
            Assert.Equal("140302", insert.PayrollArg("@YearMonth"));
            Assert.Equal("8", insert.PayrollArg("@ReceiptCode0"));
            Assert.Equal("900", insert.PayrollArg("@TotalAmount0"));
            // No new form code comes back, so the job fails with ErrorPerformingOperation and the
            // NullReferenceException message as description.
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorPerformingOperation, NullReference), message);
        }

        [Fact]
        public async Task UpdateSummaryFormChecksTheDocumentAndRewritesTheForm()
        {
            var result = await _host.Create<SalaryApi>().UpdateSummaryForm(Form(5));
            // The form's accounting document is read first, by the form's code.
            Assert.Equal("5", _host.PayrollSent("SELECT CodeAccDoc FROM Hd_Summery WHERE Code=@Code").PayrollArg("@Code"));
            // One statement updates the header, deletes the old receipts and carries the new
            // receipt parameters.
            var update = _host.PayrollSent("UPDATE Hd_Summery", "DELETE FROM Hd_SummeryDetail");
            Assert.Equal("5", update.PayrollArg("@Code"));
            Assert.Equal("Ali", update.PayrollArg("@PersonnelName0"));
            Assert.True(result.Result);
        }

        [Fact]
        public async Task DeleteSummaryFormChecksTheDocumentAndDeletes()
        {
            var result = await _host.Create<SalaryApi>().DeleteSummaryForm(new CodeParamModel { Code = 5 });
            // Receipts and header are deleted in one statement, both keyed by @SummaryFormCode.
            Assert.Equal("5", _host.PayrollSent("DELETE FROM Hd_SummeryDetail", "DELETE FROM Hd_Summery").PayrollArg("@SummaryFormCode"));
            Assert.True(result.Result);
        }

        [Fact]
        public async Task InsertSummaryFormAccDocumentRaisesWhenTheFormHasNoReceipts()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().InsertSummaryFormAccDocument(new CodeParamModel { Code = 5 }));
            // This read puts the code into the SQL text as Code=5 rather than passing it as a
            // parameter.
            _host.PayrollSent("SELECT CodeAccDoc", "WHERE Code=5");
            // Receipts are selected through a subquery on Hd_SummeryDetail; with none found, the
            // job raises SummaryListReceiptNotEntered.
            Assert.Equal("5", _host.PayrollSent("FROM V_Hd_WageRecipt R", "SELECT CodeRecipt FROM Hd_SummeryDetail WHERE CodeSummery = @Code").PayrollArg("@Code"));
            Assert.Equal(Error(ErrorManager.GetInstance().SummaryListReceiptNotEntered), message);
        }

        [Fact]
        public async Task DeleteSummaryFormAccDocumentRaisesWhenTheFormHasNoDocument()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().DeleteSummaryFormAccDocument(new CodeParamModel { Code = 5 }));
            // An empty document read means the form has no document, which raises
            // SummaryListHasNotAccDoc.
            _host.PayrollSent("SELECT AccCode = CodeAccDoc", "WHERE Code=5");
            Assert.Equal(Error(ErrorManager.GetInstance().SummaryListHasNotAccDoc), message);
        }

        [Fact]
        public async Task GetSummaryFormTaxListSendsTheForm()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetSummaryFormTaxList(new SummaryFormTaxFilterParamModel { SummaryFormCode = 5, PageNo = 1 }));
            Assert.Equal("5", _host.PayrollSent("FROM V_Hd_WageRecipt Wr", "WHERE CodeSummery = @SummaryFormCode").PayrollArg("@SummaryFormCode"));
        }

        [Fact]
        public async Task GetSummaryFormPersonnelListSendsTheForm()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetSummaryFormPersonnelList(new SummaryFormTaxFilterParamModel { SummaryFormCode = 5, PageNo = 1 }));
            Assert.Equal("5", _host.PayrollSent("FROM V_Hd_WageRecipt as wr", "WHERE CodeSummery = @SummaryFormCode").PayrollArg("@SummaryFormCode"));
        }

        [Fact]
        public async Task GetInsuranceFileRaisesWhenTheFileIsNotAZip()
        {
            // GetInsuranceFile is synchronous, so it runs inside the lambda and its throw reaches
            // Assert.ThrowsAsync before Task.FromResult is ever built.
            var message = await Raised(() => Task.FromResult(_host.Create<SalaryApi>().GetInsuranceFile(new FileBase64ParamModel { File = "bm90IGEgemlw" })));
            // The message is the translated text plus "©", with no description.
            Assert.Equal(Translate.GetValue("خطا در خواندن فایل. لطفا فایل را به صورت زیپ ارسال نمایید") + "©", message);
        }

        [Fact]
        public async Task CreateInsuranceFileReadsTheFormRowsAndRaisesWhenTheFormHasNone()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().CreateInsuranceFile(new CreateFileInsuranceParamModel { SummaryFormCode = 5, ListNo = "01" }));
            // Three reads are made, all by @SummaryFormCode: the receipts, the workshop DSK row
            // and the personnel rows. All of them are recorded before the job fails on the empty
            // result.
            Assert.Equal("5", _host.PayrollSent("FROM V_Hd_WageRecipt VW", "WHERE CodeSummery = @SummaryFormCode").PayrollArg("@SummaryFormCode"));
            Assert.Equal("5", _host.PayrollSent("SELECT DSK_BIC", "WHERE CodeSummery = @SummaryFormCode").PayrollArg("@SummaryFormCode"));
            Assert.Equal("5", _host.PayrollSent("DSW_SEX = (CASE WHEN P.Sexuality = 2 THEN").PayrollArg("@SummaryFormCode"));
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorPerformingOperation, NullReference), message);
        }

        [Fact]
        public async Task GetInsuranceDiskInfoReadsTheFormRowsAndRaisesWhenTheFormHasNone()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().GetInsuranceDiskInfo(new CodeParamModel { Code = 6 }));
            // Only the workshop DSK read is required here, with code 6.
            Assert.Equal("6", _host.PayrollSent("SELECT DSK_BIC").PayrollArg("@SummaryFormCode"));
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorPerformingOperation, NullReference), message);
        }

        [Fact]
        public async Task GetSummaryFormBankDiskGivesTheBankHeaderRow()
        {
            var rows = await _host.Create<SalaryApi>().GetSummaryFormBankDisk(new SummaryFormBankDiskParamModel { SummaryFormCode = 5, BankCode = (long)EnumManager.BankCode.Pasargad });
            Assert.Equal("5", _host.PayrollSent("FROM V_Hd_WageRecipt W", "WHERE CodeSummery = @SummaryFormCode").PayrollArg("@SummaryFormCode"));
            // With no receipts the file is just the header: a count padded to 10 digits and a sum
            // padded to 15, all zeros.
            Assert.Equal(new[] { "0000000000000000000000000" }, rows);
        }

        [Fact]
        public async Task CreateSummaryFormBankDiskWritesTheBankFile()
        {
            var result = await _host.Create<SalaryApi>().CreateSummaryFormBankDisk(new SummaryFormBankDiskParamModel { SummaryFormCode = 5, BankCode = (long)EnumManager.BankCode.ShahreKord, AccountNo = "777" });
            // The returned path points at FormtBank.txt, while the file itself is read from
            // ConstManager.BankDiskFilePhysicallyAddress.
            Assert.EndsWith("temp_attachment/Bank/123456/FormtBank.txt", result.Path);
            Assert.Equal(0, result.RecordCount);
            // The given AccountNo starts the header, followed by a five-digit count and a
            // twenty-digit sum, both zero.
            Assert.Equal(new[] { "777,00000,00000000000000000000" }, File.ReadAllLines(Path.Combine(ConstManager.BankDiskFilePhysicallyAddress, "FormtBank.txt")));
        }
    }
}
