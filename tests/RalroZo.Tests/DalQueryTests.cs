/*
 * Checks the SQL text built for grid criteria and sorting, products, sale discounts, store
 * documents, treasury lists, accounting reference documents and payroll wage receipts. Most
 * builders read the signed-in user, so tests first create a GeneralApi with a chosen user, which
 * makes that user current. Some tests assert on the returned SQL string. Others find the statement
 * the host's database received and check its text and parameters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Dal;
using RalroZo.Utils;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// The SQL builders' rules that the sale, store, treasury, accounting and payroll jobs rest on: grid filter, sort
    /// and paging, and the branch and year conditions.
    /// </summary>
    [Collection("Program")]
    public class DalQueryTests
    {
        private readonly ProgramHost _host;

        public DalQueryTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Creating a GeneralApi is how the current user is set. A null branch leaves the branch
        /// condition out, while a code adds it, as the store test shows.
        /// </summary>
        private void SignIn(long? branchCode = null)
        {
            var user = _host.User();
            user.BranchCode = branchCode;
            _host.Create<GeneralApi>(user);
        }

        [Fact]
        public void GridFilterSearchAndSelectedCodeBecomeCriteriaAndSort()
        {
            // The filter, the search text and the selected code combine in this order. The search
            // "12" becomes like terms over Code and Name joined by OR, and these are ANDed after
            // the filter. The selected code is ORed on last, which keeps that row in the result.
            Assert.Equal("where ((cast([Name] as nvarchar(max)) like N'%ali%')) AND ((cast([Code] as nvarchar(max)) like N'%12%' OR cast([Name] as nvarchar(max)) like N'%12%')) OR [Code] = N'5'",
                AppTools.GetCriteriaFromGrid("Name^ali^contains", "12", "5", null, "Code"));
            // A comma list selection is split, N-quoted and matched against the fieldId column.
            Assert.Equal("where 1=1 And (cast([Code] as nvarchar(max)) in (N'1',N'2'))", AppTools.GetCriteriaFromGrid("", selectionCriteria: "1,2", fieldId: "Code"));
            // The selected code sorts first through the CASE, followed by the default sort.
            Assert.Equal("(CASE WHEN Code = N'5' THEN 0 ELSE 1 END),Code DESC", AppTools.GetGridSort("", "Code DESC", "5"));
            // An explicit sort replaces the default, and no CASE is added without a selected code.
            Assert.Equal("Name", AppTools.GetGridSort("Name", "Code DESC"));
        }

        [Fact]
        public async Task AValidatedProductIsInsertedWithItsBarcodeAndItsPartBarcodeApart()
        {
            var user = _host.User();
            user.RegistrationSystem = new Models.DeviceDetailsModel();
            _host.Create<GeneralApi>(user);
            // The product has one main barcode and one part property with its own barcode, so both
            // kinds reach the same insert.
            var product = new Models.ProductParamModel { Name = "Pen", Id = "P31", CodeGroup = 4, UnitCode = 5, TaxTypeCode = 1 };
            product.Barcodes.Add(new Models.BarcodeModel { Barcode = "111" });
            product.ProductPartPropertyName.NameProperty01 = "Colour";
            product.ProductPartPropertyName.ProductPartProperty.Add(new Models.ProductPartProperty { Name = "Red", Barcode = "222" });
            // The stand-in answers the insert with no code, so the job ends there.
            await Assert.ThrowsAsync<System.NullReferenceException>(() => SaleServices.InsertProductAsync(product, true));
            // The main barcode must go as @Barcode0 and the part's barcode as @BarcodePart0. Both
            // must be in the An_PartProperty statement, compared ordinally.
            Assert.True(_host.SentMatching("INSERT INTO An_PartProperty", System.StringComparison.Ordinal, new (string, object)[] { ("@Barcode0", "111"), ("@BarcodePart0", "222") }));
        }

        [Fact]
        public async Task SaleDiscountListIsFilteredSortedAndPaged()
        {
            SignIn();
            await SaleServices.GetDiscountListAsync("1403/01/01", 2, "Name^x^contains", "", 1, "5", "");
            // Single also asserts that exactly one received statement touches Sl_TakhfifList.
            var sent = _host.Database.Received.Single(x => x.Sql.Contains("Sl_TakhfifList"));
            Assert.Contains("CAST(Tf.AzDateM as date) <= @Date", sent.Sql);
            Assert.Contains("Tf.PriceListType LIKE", sent.Sql);
            Assert.Contains("like N'%x%'", sent.Sql);
            // The selected code "5" sorts first. "__RowNo_" marks the paging wrapper.
            Assert.Contains("(CASE WHEN Code = N'5' THEN 0 ELSE 1 END),Code", sent.Sql);
            Assert.Contains("__RowNo_", sent.Sql);
            // The price list code is expected as a long parameter, not inline text.
            Assert.Equal(2L, sent.Parameters["@PriceListCode"]);
        }

        [Fact]
        public void StoreDocumentsKeepToTheYearAndTheUsersBranch()
        {
            SignIn();
            // With both flags true the year and date conditions are present. The user signed in
            // with no branch gets no @BranchCode.
            var sql = SaleQuery.GetStoreDocumentCountSql(true, true);
            Assert.Contains("Rz.SalMali = @Year", sql);
            Assert.DoesNotContain("@BranchCode", sql);
            Assert.Contains("Rz.DateM >= @Date", sql);
            SignIn(3);
            // After signing in with branch 3, the same builder adds the owner-branch condition
            // even with both flags false.
            Assert.Contains("Rz.CodeOwnerShobeh = @BranchCode", SaleQuery.GetStoreDocumentCountSql(false, false));
        }

        [Fact]
        public void TreasuryPayReceiveListAddsOnlyTheConditionsGiven()
        {
            SignIn(3);
            // Only the from code and from date are given, so the matching "to" conditions must be
            // absent. The type list and the certain flag each add their own condition.
            var sql = TrsQuery.GetPayReceiveListSql("1403/01/01", "", true, new List<string> { "1" }, 10, 0, false);
            Assert.Contains("T.SalMali= @Year", sql);
            Assert.Contains("CodeOwnerShobeh= @BranchCode", sql);
            Assert.Contains("CodeAtfSanad >= @FromCode", sql);
            Assert.DoesNotContain("@ToCode", sql);
            Assert.Contains("DateM >= @FromDate", sql);
            Assert.DoesNotContain("@ToDate", sql);
            Assert.Contains("CodeNoeAmaliyat IN @TrsType", sql);
            Assert.Contains("IsUpdated=@IsCertain", sql);
        }

        [Fact]
        public void AccountingReferenceDocumentsFollowTheConfirmState()
        {
            SignIn();
            // true gives "= 1", false gives "<> 1", and null leaves the condition out, as the last
            // assertion checks.
            Assert.EndsWith(" AND IssanadUpdated = 1 ", AccountingQuery.GetReferenceDocumentListSql(null, null, true));
            Assert.EndsWith(" AND IssanadUpdated <> 1 ", AccountingQuery.GetReferenceDocumentListSql(null, null, false));
            var all = AccountingQuery.GetReferenceDocumentListSql("1403/01/01", null, null);
            Assert.Contains("Ma.SalMali = @Year", all);
            Assert.Contains("Doc_dateM >= @FromDate", all);
            Assert.DoesNotContain(" AND IssanadUpdated", all);
        }

        [Fact]
        public void PayrollWageReceiptsFilterByYearMonthOrEither()
        {
            // With both year and month, YearMonth is matched whole. With the year only, its first
            // four characters are compared. With the month only, the two characters from position
            // 5 are compared.
            Assert.Contains("AND YearMonth = @YearMonth", SalaryQuery.GetWageReceiptListSql(null, null, 1403, 2));
            Assert.Contains("SubString(cast(YearMonth as nvarchar),1,4) = @Year", SalaryQuery.GetWageReceiptListSql(null, null, 1403, null));
            Assert.Contains("SubString(cast(YearMonth as nvarchar),5,2) = @Month", SalaryQuery.GetWageReceiptListSql(null, 4, null, 2));
            // The second argument adds the workshop condition. No cost center condition appears,
            // since that argument is null.
            Assert.Contains("AND WorkShop = @WorkShopCode", SalaryQuery.GetWageReceiptListSql(null, 4, null, 2));
            Assert.DoesNotContain("CostCenter = @", SalaryQuery.GetWageReceiptListSql(null, 4, null, 2));
        }
    }
}
