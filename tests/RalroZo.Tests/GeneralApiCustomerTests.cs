/*
 * Drives GeneralApi's customer and customer-group actions on the shared ProgramHost, checking the
 * SQL and parameters each action sends and what it returns or throws. Lists and single reads come
 * back empty, so read tests check the filter, search or code written into the query text. Writes
 * and deletes are checked through named parameters compared as text. Scalar reads of the host's
 * database answer -1, which shows up as the inserted group's ReturnValue and as the customer's
 * tafsil code. Refusals are checked by their message plus the © separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Utils;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// Customers (TarafH) and customer groups (Th_TarafHGroups) through GeneralApi.
    /// </summary>
    [Collection("Program")]
    public class GeneralApiCustomerTests
    {
        private readonly ProgramHost _host;

        public GeneralApiCustomerTests(ProgramHost host) => _host = host;

        [Fact]
        public async Task GetCustomerGroupListSendsTheGridFilter()
        {
            var api = _host.Create<GeneralApi>();
            // The grid filter "Name^grp^contains" (field, value, operator) becomes an inline like
            // clause with an N prefix for Unicode text.
            Assert.Empty(await api.GetCustomerGroupList(new FilterParamModel { Filter = "Name^grp^contains", PageNo = 1 }));
            Assert.Contains("like N'%grp%'", _host.Database.Issued("FROM Th_TarafHGroups").Sql);
        }

        [Fact]
        public async Task GetCustomerGroupReadsTheGroupByCode()
        {
            var api = _host.Create<GeneralApi>();
            Assert.Null(await api.GetCustomerGroup(new CodeParamModel { Code = 12 }));
            Assert.Contains("where Code=12", _host.Database.Issued("FROM Th_TarafHGroups").Sql);
        }

        [Fact]
        public async Task InsertCustomerGroupInsertsTheGivenValues()
        {
            var api = _host.Create<GeneralApi>();
            var result = await api.InsertCustomerGroup(new CustomerGroupModel { Code = 12, Name = "grp", Summery = "note" });
            Assert.True(result.Result);
            // ReturnValue carries the database's -1 answer rather than the given Code 12, while
            // Result is still true.
            Assert.Equal("-1", result.ReturnValue);
            var statement = _host.Database.Issued("INSERT INTO Th_TarafHGroups");
            Assert.Equal(new[] { "12", "grp", "note" }, new[] { "@Code", "@Name", "@Summery" }.Select(statement.ArgText));
        }

        [Fact]
        public async Task UpdateCustomerGroupUpdatesTheGroup()
        {
            var api = _host.Create<GeneralApi>();
            var result = await api.UpdateCustomerGroup(new CustomerGroupModel { Code = 12, Name = "grp", Summery = "note" });
            Assert.Equal("12", result.ReturnValue);
            var statement = _host.Database.Issued("UPDATE Th_TarafHGroups");
            Assert.Equal(new[] { "12", "grp", "note" }, new[] { "@Code", "@Name", "@Summery" }.Select(statement.ArgText));
        }

        [Fact]
        public async Task DeleteCustomerGroupChecksItsUseAndDeletesIt()
        {
            var api = _host.Create<GeneralApi>();
            var result = await api.DeleteCustomerGroup(new CodeParamModel { Code = 12 });
            Assert.True(result.Result);
            // Before deleting, the action looks for customers whose CodeGrp is the group. None are
            // found, so the DELETE goes ahead.
            Assert.Equal("12", _host.Database.Issued("FROM TarafH WHERE CodeGrp = @Code").ArgText("@Code"));
            Assert.Equal("12", _host.Database.Issued("DELETE Th_TarafHGroups").ArgText("@Code"));
        }

        [Fact]
        public async Task GetCustomerListSendsTheSearchAndType()
        {
            var api = _host.Create<GeneralApi>();
            // Type Supplier adds an IsSupplier condition next to the search's like clause.
            Assert.Empty(await api.GetCustomerList(new CustomerTypeModel { Search = "ali", PageNo = 1, Type = EnumManager.CustomerType.Supplier }));
            var sql = _host.Database.Issued("FROM TarafH").Sql;
            Assert.Contains("like N'%ali%'", sql);
            Assert.Contains("AND IsSupplier = 1", sql);
        }

        [Fact]
        public async Task GetCustomerPriceListReadsTheCustomersPriceLists()
        {
            var api = _host.Create<GeneralApi>();
            Assert.Empty(await api.GetCustomerPriceList(new CustomerPriceParamModel { CustomerCode = 33, PageNo = 1 }));
            // The customer's price lists are read with the customer code inlined as T.Code.
            Assert.Contains("WHERE T.Code = 33", _host.Database.Issued("HasPriceList1").Sql);
        }

        [Fact]
        public async Task GetCustomerReadsTheCustomerByCodeAndMapsAnEmptyAnswer()
        {
            var api = _host.Create<GeneralApi>();
            // Even with no row, GetCustomer returns a model that carries the asked code and has
            // HasPicThumb false, instead of null.
            var result = await api.GetCustomer(new CodeParamModel { Code = 33 });
            Assert.Equal(33, result.Code);
            Assert.False(result.HasPicThumb);
            Assert.Contains("WHERE code = 33", _host.Database.Issued("FROM TarafH Th").Sql);
        }

        [Fact]
        public async Task InsertCustomerInsertsTheCustomerOnItsTafsilAccount()
        {
            var api = _host.Create<GeneralApi>();
            // The insert writes the TafsilCode and the name into the statement text itself, not
            // only as parameters.
            var result = await api.InsertCustomer(new CustomerParamModel { Code = 33, Name = "ali", FamilyName = "rezaei", IsRealCustomer = true, IsCustomer = true, TafsilCode = 5001 });
            Assert.True(result.Result);
            var sql = _host.Database.Issued("INSERT INTO TarafH").Sql;
            Assert.Contains("5001", sql);
            Assert.Contains("ali", sql);
        }

        [Fact]
        public async Task CustomerWithoutANameOrGroupWithoutANameIsRefusedWithItsMessage()
        {
            // A customer with no name and a group with no name are each caught before any
            // statement is sent, so nothing is recorded.
            var noName = await Assert.ThrowsAsync<Exception>(() => _host.Create<GeneralApi>().InsertCustomer(new CustomerParamModel { Code = 33, TafsilCode = 5001 }));
            Assert.Equal(ErrorManager.GetInstance().PleaseEnterCustomerNameCorrectly.Message + "©", noName.Message);
            var noGroupName = await Assert.ThrowsAsync<Exception>(() => _host.Create<GeneralApi>().InsertCustomerGroup(new CustomerGroupModel { Code = 12 }));
            Assert.Equal(ErrorManager.GetInstance().EnterCustomerGroupName.Message + "©", noGroupName.Message);
            Assert.Empty(_host.Database.Issued());
        }

        [Fact]
        public async Task UpdateCustomerIsRefusedForAGroupThatDoesNotExist()
        {
            var api = _host.Create<GeneralApi>();
            // The group lookup finds no group 2, so the update is refused. The lookup carries both
            // the group code and the customer's own code.
            var error = await Assert.ThrowsAsync<Exception>(() => api.UpdateCustomer(new CustomerParamModel { Code = 33, Name = "ali", TafsilCode = 5001, CustomerGroupCode = 2 }));
            Assert.Equal(ErrorManager.GetInstance().EnteredCustomerCodeNotExistInCustomerGroupList.Message + "©", error.Message);
            var statement = _host.Database.Issued("FROM Th_TarafHGroups WHERE Code = @CustomerGroupCode");
            Assert.Equal(new[] { "2", "33" }, new[] { "@CustomerGroupCode", "@Code" }.Select(statement.ArgText));
        }

        [Fact]
        public async Task DeleteCustomerChecksEveryUseAndDeletesTheCustomer()
        {
            var api = _host.Create<GeneralApi>();
            // The delete first checks whether invoices (Factor) use the customer, then deletes it
            // and hands the code back as ReturnValue.
            var result = await api.DeleteCustomer(new CodeParamModel { Code = 33 });
            Assert.Equal("33", result.ReturnValue);
            Assert.Equal("33", _host.Database.Issued("FROM Factor WHERE Code_Tarafh = @CustomerCode").ArgText("@CustomerCode"));
            Assert.Equal("33", _host.Database.Issued("DELETE Tarafh").ArgText("@CustomerCode"));
        }

        [Fact]
        public async Task GetCustomerTurnoverReadsTheCustomersTafsilAndFailsOnAnEmptyTurnover()
        {
            var api = _host.Create<GeneralApi>();
            // The customer's Hesab_No read answers -1, and that becomes @TafsilCode of the
            // turnover query. The empty turnover then raises a NullReferenceException, which the
            // action wraps into its general error, with the exception text after ©.
            var error = await Assert.ThrowsAsync<Exception>(() => api.GetCustomerTurnover(new CustomerTurnoverParamModel { CustomerCode = 33, FromDate = "1403/01/01", ToDate = "1403/12/29", MoainCodeList = new List<long> { 101 } }));
            Assert.Equal(ErrorManager.GetInstance().ErrorPerformingOperation.Message + "©" + new NullReferenceException().Message, error.Message);
            Assert.Equal("33", _host.Database.Issued("SELECT Hesab_No FROM TarafH").ArgText("@Code"));
            Assert.Equal("-1", _host.Database.Issued("Is_bedehkar").ArgText("@TafsilCode"));
        }

        [Fact]
        public async Task GetCustomerTurnoverDetailReadsInvoicesAndTreasuryOfTheYear()
        {
            var api = _host.Create<GeneralApi>();
            // The invoice query takes the financial year as text, the tafsil -1 from the customer
            // lookup, and FromDate converted from Shamsi to a Gregorian DateTime. The treasury
            // query takes the same year.
            var result = await api.GetCustomerTurnoverDetail(new CustomerTurnoverParamModel { CustomerCode = 33, FromDate = "1403/01/01", ToDate = "1403/12/29" });
            Assert.Empty(result.FactorTurnover);
            Assert.Empty(result.TrsTurnover);
            var factor = _host.Database.Issued("FROM Full_Factor_RizFactor");
            Assert.Equal(new[] { "1403", "-1" }, new[] { "@Year", "@TafsilCode" }.Select(factor.ArgText));
            Assert.Equal(new DateTime(2024, 3, 20), factor.Parameters["@FromDate"]);
            Assert.Equal("1403", _host.Database.Issued("FROM v_Trs_sanadRelation").ArgText("@Year"));
        }

        [Fact]
        public async Task GetMaxCustomerCodeAsksTheNextNumericCode()
        {
            var api = _host.Create<GeneralApi>();
            // The next code is computed over numeric codes only, and the database's -1 answer
            // comes back as text.
            Assert.Equal("-1", await api.GetMaxCustomerCode());
            Assert.Matches(@"FROM TarafH\s+WHERE ISNUMERIC\(Code\) = 1", _host.Database.Issued("dbo.GetNumeric(Code)").Sql);
        }

        [Fact]
        public async Task GetCustomerByTafsilCodeFiltersOnTheTafsil()
        {
            var api = _host.Create<GeneralApi>();
            // With no matching row the action returns null. The tafsil code is inlined into the
            // WHERE text.
            Assert.Null(await api.GetCustomerByTafsilCode(new CodeParamModel { Code = 5001 }));
            Assert.Contains("WHERE TafsilCode = 5001", _host.Database.Issued("FROM TarafH").Sql);
        }

        [Fact]
        public async Task CheckingDuplicateCustomerComparesTheTrimmedValuesWithOtherCustomers()
        {
            var api = _host.Create<GeneralApi>();
            // The name " ali " is trimmed before it is sent, and an empty MobileNo stays empty.
            // Code is sent too, so the customer itself is left out of the duplicate counts.
            var result = await api.CheckingDuplicateCustomer(new DuplicateCustomer { Name = " ali ", NationalCode = "0012345678", MobileNo = "", Code = 33 });
            Assert.True(result.Result);
            var statement = _host.Database.Issued("NationalCodeCount");
            Assert.Equal(new[] { "ali", "0012345678", "", "33" }, new[] { "@Name", "@NationalCode", "@MobileNo", "@Code" }.Select(statement.ArgText));
        }
    }
}
