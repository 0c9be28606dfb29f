/*
 * Checks payroll rules through SalaryApi, SalaryController and two private SalaryServices
 * converters. The rules covered are refused tax, insurance and summary-form input, the numbering
 * of tax brackets, and the exact text of bank, tax-disk and insurance rows. Most tests call a job
 * and then search the statements recorded in _host.Database.Received. Where input is refused,
 * several tests also require that nothing touched the table. The converters are found by
 * reflection by name, so renaming them or changing their parameters breaks these tests only at run
 * time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using RalroZo.Controllers;
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Utils;
using Xunit;
using static RalroZo.Tests.SalaryTestKit;

namespace RalroZo.Tests
{
    /// <summary>
    /// The rules the payroll jobs rest on: the tax and insurance coefficients, a ruling's wage items and
    /// the bank, insurance and tax file rows of a summary form.
    /// </summary>
    [Collection("Program")]
    public class SalaryRuleTests
    {
        private readonly ProgramHost _host;

        public SalaryRuleTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Strips every whitespace character, so the row checks below hold however the SQL is
        /// spaced or broken across lines; the expected texts are therefore written with no spaces.
        /// </summary>
        private static string Squeezed(string sql) => Regex.Replace(sql, @"\s", "");

        /// <summary>
        /// 14030 has five digits, so the first row fails on the start; 140301 passes but the end
        /// 1403120 has seven digits, so the second row fails on the end. Either way the year and
        /// month messages come back together, joined by "&lt;br /&gt;" and closed by "©" with an
        /// empty description.
        /// </summary>
        [Theory]
        [InlineData(14030, 140312, true)]
        [InlineData(140301, 1403120, false)]
        public async Task TaxRateNeedsSixDigitStartAndEndYearMonths(int start, int end, bool startWrong)
        {
            var model = new TaxRateParamModel { TaxRate = new TaxRateModel { StartYearMonth = start, EndYearMonth = end }, TaxRateDetails = new List<TaxRateDetail>() };
            var message = await Raised(() => _host.Create<SalaryApi>().InsertTaxRate(model));
            var errors = ErrorManager.GetInstance();
            Assert.Equal(startWrong ? errors.TaxStartYearNotEnteredCorrectly.Message + "<br />" + errors.TaxStartMonthNotEnteredCorrectly.Message + "©"
                                    : errors.TaxEndYearNotEnteredCorrectly.Message + "<br />" + errors.TaxEndMonthNotEnteredCorrectly.Message + "©", message);
            // The check runs before any SQL, so refused input may leave no recorded statement
            // naming Hd_TaxRates.
            Assert.DoesNotContain(_host.Database.Received, x => x.Sql.Contains("Hd_TaxRates"));
        }

        [Fact]
        public async Task TaxRateUpdateNeedsItsCode()
        {
            // The year-months are valid here, so only Code, left at 0, can raise
            // TaxCodeNotEnteredCorrectly.
            var model = new TaxRateParamModel { TaxRate = new TaxRateModel { StartYearMonth = 140301, EndYearMonth = 140312 }, TaxRateDetails = new List<TaxRateDetail>() };
            Assert.Equal(Error(ErrorManager.GetInstance().TaxCodeNotEnteredCorrectly), await Raised(() => _host.Create<SalaryApi>().UpdateTaxRate(model)));
        }

        [Fact]
        public async Task InsertTaxRateNumbersTheBracketsOnFromTheNextCodeAndTiesThemToTheRate()
        {
            // The second bracket leaves ToAmount unset, which must reach the database as null.
            var details = new List<TaxRateDetail> { new TaxRateDetail { FromAmount = 0, ToAmount = 100, Rate = 10 }, new TaxRateDetail { FromAmount = 100, Rate = 20 } };
            var result = await _host.Create<SalaryApi>().InsertTaxRate(new TaxRateParamModel { TaxRate = new TaxRateModel { StartYearMonth = 140301, EndYearMonth = 140312, Description = "1403" }, TaxRateDetails = details });
            Assert.Contains(TextManager.GetInstance().InsertTaxRateWasSuccessful, result.FinalMessage);
            var sql = Squeezed(_host.PayrollSent("INSERT INTO Hd_TaxRatesDetail").Sql);
            // Each row reads as code, FromAmount, ToAmount, Rate, then the rate's code. With
            // nothing read back, the first bracket gets -1 and the next gets 0, one more each
            // time, and every row ends with the same -1 that ties it to the rate.
            Assert.Contains("VALUES(-1,0,100,10,-1)", sql);
            Assert.Contains("VALUES(0,100,null,20,-1)", sql);
            // The codes put into the SQL are also written back to the caller's detail objects, in
            // list order.
            Assert.Equal(new[] { -1L, 0L }, details.Select(x => x.Code));
        }

        /// <summary>
        /// Row by row the faults are a five-digit start, a four-digit end, start month 13 and end
        /// month 13, and each gives its own single error.
        /// </summary>
        [Theory]
        [InlineData(14031, 140312, "InsurRateStartYearMonthNotEnteredCorrectly")]
        [InlineData(140301, 1403, "InsurRateEndYearMonthNotEnteredCorrectly")]
        [InlineData(140313, 140312, "InsurRateStartMonthNotEnteredCorrectly")]
        [InlineData(140301, 140313, "InsurRateEndMonthNotEnteredCorrectly")]
        public async Task InsuranceRateNeedsValidYearMonths(int start, int end, string error)
        {
            var message = await Raised(() => _host.Create<SalaryApi>().InsertInsuranceRate(new InsuranceRateModel { StartYearMonth = start, EndYearMonth = end }));
            // The error is looked up by property name through reflection, so a misspelt name fails
            // with a NullReferenceException rather than an assertion.
            var expected = (ErrorApiModel)typeof(ErrorManager).GetProperty(error).GetValue(ErrorManager.GetInstance());
            Assert.Equal(Error(expected), message);
            Assert.DoesNotContain(_host.Database.Received, x => x.Sql.Contains("HD_InsurRates"));
        }

        [Fact]
        public async Task NewRulingScreenReadsThePersonAndTheLastRulingAndFailsWhenThePersonIsMissing()
        {
            var controller = _host.Create<SalaryController>(query: "?personnel=9");
            // With no person row read back, the action ends in a NullReferenceException.
            await Assert.ThrowsAsync<NullReferenceException>(() => controller.RulingsSave());
            var person = _host.PayrollSent("WHERE P.Code = @PersonelCode");
            Assert.DoesNotContain("AND Wr.Code = @WageRulingCode", person.Sql);
            // No earlier-ruling read is recorded, so the failure comes before that step.
            Assert.DoesNotContain(_host.Database.Received, x => x.Sql.Contains("AND Wr.Code < @WageRulingCode"));
        }

        /// <summary>
        /// Receipts of 1000 and 500 give every header a count of 2 and a sum of 1500, each in its
        /// own layout. The first row also turns 1403/02/31 into 030231 and numbers the receipt rows
        /// 00001 and 00002. The second pads accounts to 10 digits and amounts to 15. The third uses
        /// comma-separated fields and starts its header with the fourth argument, 999.
        /// </summary>
        [Theory]
        [InlineData(EnumManager.BankCode.Mellat, "O 030231 000000001500 00002 0 999 0", "00001 0000000000000123 000000001000 0", "00002 0000000000004567 000000000500 0")]
        [InlineData(EnumManager.BankCode.Pasargad, "0000000002000000000001500", "0000000123000000000001000", "0000004567000000000000500")]
        [InlineData(EnumManager.BankCode.ShahreKord, "999,00002,00000000000000001500", "0000000000123,000000000001000", "0000000004567,000000000000500")]
        public void BankFileHasAHeaderRowThenOneRowPerReceipt(EnumManager.BankCode bank, string header, string first, string second)
        {
            var receipts = new List<SummaryFromBankModel> { new SummaryFromBankModel { AccountNo = "123", TotalAmount = 1000 }, new SummaryFromBankModel { AccountNo = "4567", TotalAmount = 500 } };
            var convert = typeof(SalaryServices).GetMethod("ConvertToBankFormat", BindingFlags.NonPublic | BindingFlags.Static);
            var rows = (List<string>)convert.Invoke(null, new object[] { receipts, (long)bank, "1403/02/31", "999" });
            Assert.Equal(new[] { header, first, second }, rows);
        }

        [Fact]
        public async Task CreateSummaryFormTaxDiskWritesThePaymentRowAndEmptyPersonnelFilesForAFormWithoutReceipts()
        {
            var model = new SummaryFormTaxDiskParamModel { SummaryFormCode = 5, YearMonth = "140302", CurrentYearTaxDebt = "10", LastMonthTaxDebt = "20", RegDate = "1403/02/31", PayType = "1", ChequeSerial = "S1", ChequeDate = "1403/02/30", BankCode = "12", BranchName = "Central", AccountNo = "777", Amount = "5000" };
            var result = await _host.Create<SalaryApi>().CreateSummaryFormTaxDisk(model);
            // Both receipt reads, the tax rows and the personnel rows, are filtered by the form
            // code; the second is only required to exist.
            Assert.Equal("5", _host.PayrollSent("FROM V_Hd_WageRecipt Wr", "WHERE CodeSummery = @SummaryFormCode").PayrollArg("@SummaryFormCode"));
            _host.PayrollSent("FROM V_Hd_WageRecipt as wr", "WHERE CodeSummery = @SummaryFormCode");
            Assert.EndsWith("temp_attachment/TTMS/123456/140302/TTMS140302.zip", result.ReturnValue);
            var folder = Path.Combine(ConstManager.TaxDiskFilePhysicallyAddress, "140302");
            // The single WK row is YearMonth split into 1403 and 02, then the debts, dates, pay
            // type, cheque and bank fields in model order, comma-separated and unpadded.
            Assert.Equal(new[] { "1403,02,10,20,1403/02/31,1,S1,1403/02/30,12,Central,777,5000" }, File.ReadAllLines(Path.Combine(folder, "WK140302.txt")));
            // With no receipts, the WH and WP files are still written, but empty.
            Assert.Empty(File.ReadAllLines(Path.Combine(folder, "WH140302.txt")));
            Assert.Empty(File.ReadAllLines(Path.Combine(folder, "WP140302.txt")));
        }

        [Fact]
        public void InsuranceWorkshopRowIsListedFieldByFieldWithItsPersianCaption()
        {
            var convert = typeof(SalaryServices).GetMethod("ConvertDskKeyValueModel", BindingFlags.NonPublic | BindingFlags.Static);
            var rows = (List<DSKKARKeyValue>)convert.Invoke(null, new object[] { new DSKKAR { DSK_ID = "123", DSK_YY = 3 } });
            var workshop = rows.Single(x => x.KeyEn == "DSK_ID");
            Assert.Equal("123", workshop.Value);
            Assert.Equal("کد کارگاه", workshop.KeyFa);
            // Non-string fields come back as text, so the int 3 is given as "3".
            Assert.Equal("3", rows.Single(x => x.KeyEn == "DSK_YY").Value);
        }

        [Theory]
        [InlineData("", 1403, 2, 1, "SummaryListNameNotEntered")]
        [InlineData("Farvardin", 1403, 2, 0, "SummaryListReceiptNotEntered")]
        [InlineData("Farvardin", 0, 2, 1, "SummaryListYearNotEntered")]
        [InlineData("Farvardin", 1403, 13, 1, "SummaryListMonthNotEntered")]
        public async Task SummaryFormNeedsANameReceiptsAndAValidMonth(string name, int year, int month, int receipts, string error)
        {
            // Each row breaks only one rule: empty name, no receipts, year 0 or month 13.
            // Enumerable.Range(1, 0) is empty, so receipts 0 gives a form with no details;
            // otherwise receipt codes run from 1 to n.
            var form = new SummaryFormParamModel { Name = name, Year = year, Month = month, Details = Enumerable.Range(1, receipts).Select(x => new SummaryFormDetailParamModel { ReceiptCode = x }).ToList() };
            var result = await _host.Create<SalaryApi>().InsertSummaryForm(form);
            var expected = (ErrorApiModel)typeof(ErrorManager).GetProperty(error).GetValue(ErrorManager.GetInstance());
            // Unlike most jobs here, a refused summary form is returned rather than raised, with
            // Result false and exactly one message.
            Assert.False(result.Result);
            Assert.Equal(new[] { expected.Message }, result.ErrorMessage);
        }

        [Fact]
        public async Task SummaryFormUpdateNeedsItsCode()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().UpdateSummaryForm(new SummaryFormParamModel { Code = 0, Name = "Farvardin" }));
            Assert.Equal(Error(ErrorManager.GetInstance().SummaryListCodeNotEntered), message);
            // Code 0 counts as no code and is refused before any SQL reaches Hd_Summery.
            Assert.DoesNotContain(_host.Database.Received, x => x.Sql.Contains("Hd_Summery"));
        }
    }
}
