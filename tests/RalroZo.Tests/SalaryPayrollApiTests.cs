using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Utils;
using Xunit;
using static RalroZo.Tests.SalaryTestKit;

namespace RalroZo.Tests
{
    /// <summary>
    /// Employees, salary factors, monthly functions, rulings and salary receipts through SalaryApi.
    /// </summary>
    [Collection("Program")]
    public class SalaryPayrollApiTests
    {
        private readonly ProgramHost _host;

        public SalaryPayrollApiTests(ProgramHost host) => _host = host;

        /// <summary>
        /// One function row for personnel 9, factor type 4 and workshop 3 in year-month 140302,
        /// with two days; code 0 serves inserts, and a real code serves updates.
        /// </summary>
        private static HD_Revenue Revenue(long code = 0) => new HD_Revenue { Code = code, YearMonth = 140302, CodePersonel = 9, CodeType = 4, CodeWorkShop = 3, DayQty = 2 };

        [Fact]
        public async Task GetPersonnelsSendsTheGridFilterAndGivesAnEmptyList()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetPersonnels(new FilterComboParamModel { Filter = "FullName^ali^contains", PageNo = 1 }));
            // The contains filter on "ali" must reach the SQL as like N'%ali%'.
            _host.PayrollSent("FROM Ed_Personel P", "like N'%ali%'");
        }

        [Fact]
        public async Task GetPersonnelLooksTheCorrespondenceCodeUpAndGivesNull()
        {
            Assert.Null(await _host.Create<SalaryApi>().GetPersonnel(new CodeParamModel { Code = 7 }));
            // The personnel is looked up by CorrespondenceCode, written into the SQL as the
            // literal 7.
            _host.PayrollSent("FROM Ed_Personel P", "WHERE CorrespondenceCode = 7");
        }

        [Fact]
        public async Task InsertPersonnelChecksTheNumberInsertsAndRaisesWhenNoCodeComesBack()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().InsertPersonnel(new PersonnelParamModel { CorrespondenceCode = 7, PersonnelNumber = "100" }));
            // Before inserting, the personnel number "100" is checked against CodeMoadelPer; the
            // insert then carries correspondence code 7.
            Assert.Equal("100", _host.PayrollSent("FROM Ed_Personel", "WHERE CodeMoadelPer = @PersonnelNumber").PayrollArg("@PersonnelNumber"));
            Assert.Equal("7", _host.PayrollSent("INSERT INTO Ed_Personel").PayrollArg("@CorrespondenceCode"));
            // The failure must match ErrorIsertPersonnel paired with NullReference, as Error
            // builds the expected text.
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorIsertPersonnel, NullReference), message);
        }

        [Fact]
        public async Task UpdatePersonnelChecksTheNumberAgainstOthersAndUpdates()
        {
            var result = await _host.Create<SalaryApi>().UpdatePersonnel(new PersonnelParamModel { CorrespondenceCode = 7, InsureNo = "555" });
            // The insurance number "555" is checked only against other records, with Code <>
            // @CorrespondenceCode leaving out personnel 7 itself.
            Assert.Equal("555", _host.PayrollSent("WHERE InsureNo = @InsureNo", "AND Code <> @CorrespondenceCode").PayrollArg("@InsureNo"));
            Assert.Equal("7", _host.PayrollSent("UPDATE Ed_Personel").PayrollArg("@CorrespondenceCode"));
            Assert.True(result.Result);
            // ReturnValue carries the correspondence code as text.
            Assert.Equal("7", result.ReturnValue);
        }

        [Fact]
        public async Task DeletePersonnelDeletesTheCode()
        {
            var result = await _host.Create<SalaryApi>().DeletePersonnel(new CodeParamModel { Code = 7 });
            Assert.Equal("7", _host.PayrollSent("DELETE FROM Ed_Personel").PayrollArg("@Code"));
            Assert.True(result.Result);
        }

        [Fact]
        public async Task GetSalaryFactorsFiltersByStateAndAmount()
        {
            var model = new SalaryFactorTypeParamModel { SalaryFactorType = EnumManager.SalaryFactorType.Functional, IsAmount = true, PageNo = 1 };
            Assert.Empty(await _host.Create<SalaryApi>().GetSalaryFactors(model));
            var select = _host.PayrollSent("FROM HD_RevenueTypes R", "And R.State = @State AND IsAmount = @IsAmount");
            // The Functional factor type goes out as state 2, and IsAmount goes out as "True".
            Assert.Equal("2", select.PayrollArg("@State"));
            Assert.Equal("True", select.PayrollArg("@IsAmount"));
        }

        [Fact]
        public async Task GetSalaryFactorLooksTheCodeUpAndGivesNull()
        {
            Assert.Null(await _host.Create<SalaryApi>().GetSalaryFactor(new CodeIdParamModel { Code = 15 }));
            Assert.Equal("15", _host.PayrollSent("FROM HD_RevenueTypes R", "And R.Code = @Code").PayrollArg("@Code"));
        }

        [Fact]
        public async Task UpdateSalaryFactorSendsTheFactorAndReportsSuccess()
        {
            var result = await _host.Create<SalaryApi>().UpdateSalaryFactor(new HD_RevenueTypes { Code = 15, Name = "Overtime", HasTax = true });
            var update = _host.PayrollSent("UPDATE HD_RevenueTypes");
            Assert.Equal("Overtime", update.PayrollArg("@Name"));
            Assert.Equal("True", update.PayrollArg("@HasTax"));
            // On success ReturnValue is the factor code 15 as text.
            Assert.Equal("15", result.ReturnValue);
        }

        [Fact]
        public async Task GetRevenueListFiltersByWorkshopTypeAndYearMonth()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetRevenueList(new FilterParamModelRevenue { WorkshopCode = 3, TypeCode = 4, Year = 1403, Month = 2, PageNo = 1 }));
            var select = _host.PayrollSent("FROM V_HD_Revenue R", "CodeWorkShop= @WorkshopCode", "CodeType= @TypeCode", "AND YearMonth = @YearMonth");
            // Year 1403 and month 2 are joined into YearMonth 1403 × 100 + 2 = 140302, sent
            // alongside the workshop and type filters.
            Assert.Equal("140302", select.PayrollArg("@YearMonth"));
            Assert.Equal("4", select.PayrollArg("@TypeCode"));
        }

        [Fact]
        public async Task DeleteRevenueDeletesTheCode()
        {
            // DeleteRevenue takes the code itself rather than a parameter model.
            var result = await _host.Create<SalaryApi>().DeleteRevenue(5);
            Assert.Equal("5", _host.PayrollSent("DELETE FROM HD_Revenue").PayrollArg("@Code"));
            Assert.Contains(TextManager.GetInstance().DeleteRevenueWasSuccessful, result.FinalMessage);
        }

        [Fact]
        public async Task InsertRevenueChecksForTheSameFunctionInsertsAndRaisesWhenNoCodeComesBack()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().InsertRevenue(Revenue()));
            // A COUNT(*) over HD_Revenue for the same year-month 140302 is sent alongside the
            // insert, and the insert carries the two days.
            Assert.Equal("140302", _host.PayrollSent("SELECT COUNT(*)", "FROM HD_Revenue").PayrollArg("@YearMonth"));
            Assert.Equal("2", _host.PayrollSent("INSERT INTO HD_Revenue").PayrollArg("@DayQty"));
            // A failed function insert reports ErrorInsertRuling, the same entry the ruling insert
            // uses.
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorInsertRuling, NullReference), message);
        }

        [Fact]
        public async Task UpdateRevenueSendsTheFunction()
        {
            var result = await _host.Create<SalaryApi>().UpdateRevenue(Revenue(5));
            var update = _host.PayrollSent("UPDATE HD_Revenue");
            Assert.Equal("5", update.PayrollArg("@Code"));
            Assert.Equal("2", update.PayrollArg("@DayQty"));
            Assert.True(result.Result);
        }

        [Fact]
        public async Task ImportRevenueListLoadsPersonnelAndFactorsThenRaisesOnAnEmptyFile()
        {
            // An empty file text still loads the personnel from TarafH and the factor types before
            // the call fails.
            var message = await Raised(() => _host.Create<SalaryApi>().ImportRevenueList(""));
            _host.PayrollSent("FROM TarafH", "WHERE IsPersonel =1");
            _host.PayrollSent("FROM HD_RevenueTypes R");
            // Only the start of the message is checked: the ErrorInsertRuling text followed by
            // "©"; the rest is not compared.
            Assert.StartsWith(ErrorManager.GetInstance().ErrorInsertRuling.Message + "©", message);
        }

        [Fact]
        public async Task SaveRevenueListLooksForTheLastFunctionAndInsertsEachRow()
        {
            var result = await _host.Create<SalaryApi>().SaveRevenueList(new SaveRevenueModel { Revenues = new List<HD_Revenue> { Revenue() }, IgnoreLast = false });
            // With IgnoreLast false, a function of the same person, year-month and factor type is
            // sought with TOP 1, the values written into the SQL as literals 9, 140302 and 4.
            _host.PayrollSent("SELECT TOP 1 Code", "WHERE CodePersonel=9", "AND YearMonth=140302", "AND CodeType=4");
            var insert = _host.PayrollSent("INSERT INTO HD_Revenue");
            // The row is then inserted with its workshop 3, and the call reports success.
            Assert.Equal("3", insert.PayrollArg("@CodeWorkShop"));
            Assert.True(result.Result);
        }

        [Fact]
        public async Task GetRevenueSampleFileReadsThePersonnelAndRaisesWhenNoColumnsComeBack()
        {
            // Asking for a sample file for factor 4 reads the personnel who have a number,
            // LEN(CodeMoadelPer)>0, and then fails with the ErrorInsertRuling text.
            var message = await Raised(() => _host.Create<SalaryApi>().GetRevenueSampleFile(new SampleFileParamModel { WageFactors = new List<long> { 4 } }));
            _host.PayrollSent("FROM Ed_Personel WHERE LEN(CodeMoadelPer)>0");
            Assert.StartsWith(ErrorManager.GetInstance().ErrorInsertRuling.Message + "©", message);
        }

        [Fact]
        public async Task GetWageRulingListSendsThePersonnel()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetWageRulingList(new CodeParamModel { Code = 9 }));
            // Rulings are listed by personnel, with code 9 sent as @PersonnelCode.
            Assert.Equal("9", _host.PayrollSent("FROM Hd_WageRuling Wr", "WHERE Wr.CodePersonel = @PersonnelCode").PayrollArg("@PersonnelCode"));
        }

        [Fact]
        public async Task InsertWageRulingSendsTheWageItemsAndRaisesWhenNoCodeComesBack()
        {
            var ruling = new WageRulingParamModel { PersonnelCode = 9, BaseAmount = 1000, BaseYearsAmount = 50, ChildrensAmount = 70, HousingAmount = 200, EtcExtAmount8 = 8 };
            var message = await Raised(() => _host.Create<SalaryApi>().InsertWageRuling(ruling));
            var insert = _host.PayrollSent("INSERT INTO Hd_WageRuling");
            // Each wage item is read back in the order of the names, so 9 pairs with
            // @PersonnelCode and 8 with @EtcExtAmount8; Select passes each name to PayrollArg.
            Assert.Equal(new[] { "9", "1000", "50", "70", "200", "8" }, new[] { "@PersonnelCode", "@BaseAmount", "@BaseYearsAmount", "@ChildrensAmount", "@HousingAmount", "@EtcExtAmount8" }.Select(insert.PayrollArg));
            // The local registration date is compared with today's GetSystemDate value, taken
            // after the call.
            Assert.Equal(DateTime.Now.GetSystemDate(), insert.PayrollArg("@RegDateLocal"));
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorInsertRuling, NullReference), message);
        }

        [Fact]
        public async Task UpdateWageRulingSendsTheWageItems()
        {
            var result = await _host.Create<SalaryApi>().UpdateWageRuling(new WageRulingParamModel { Code = 4, BaseAmount = 1000 });
            var update = _host.PayrollSent("UPDATE Hd_WageRuling");
            Assert.Equal("4", update.PayrollArg("@Code"));
            Assert.Equal("1000", update.PayrollArg("@BaseAmount"));
            // ReturnValue carries the ruling code 4 as text.
            Assert.Equal("4", result.ReturnValue);
        }

        [Fact]
        public async Task DeleteWageRulingChecksItsReceiptsThenDeletes()
        {
            var result = await _host.Create<SalaryApi>().DeleteWageRuling(new CodeParamModel { Code = 4 });
            // The receipts of ruling 4 in Hd_WageRecipt are checked through @RulingCode, and the
            // delete of the ruling with @Code 4 is also sent.
            Assert.Equal("4", _host.PayrollSent("FROM Hd_WageRecipt WHERE RulingCode = @RulingCode").PayrollArg("@RulingCode"));
            Assert.Equal("4", _host.PayrollSent("DELETE FROM Hd_WageRuling").PayrollArg("@Code"));
            Assert.True(result.Result);
        }

        [Fact]
        public async Task GetWageRulingLooksThePersonAndRulingUp()
        {
            Assert.Null(await _host.Create<SalaryApi>().GetWageRuling(new WageRulingDetailParamModel { PersonelCode = 9, WageRulingCode = 4 }));
            // One statement filters by both the person 9 and the ruling 4.
            var select = _host.PayrollSent("WHERE P.Code = @PersonelCode", "AND Wr.Code = @WageRulingCode");
            Assert.Equal("9", select.PayrollArg("@PersonelCode"));
            Assert.Equal("4", select.PayrollArg("@WageRulingCode"));
        }

        [Fact]
        public async Task GetVTblMoainsAppendsTheFilter()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetVTblMoains(new FilterParamModel { Filter = "WHERE Ko_State = 2" }));
            // The filter text is carried into the statement as given, here WHERE Ko_State = 2
            // after FROM VTblMoain.
            _host.PayrollSent("FROM VTblMoain", "WHERE Ko_State = 2");
        }

        [Fact]
        public async Task GetTasfzilCompanyInsureSendsTheMoain()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetTasfzilCompanyInsure(new CodeParamModel { Code = 6 }));
            // The breakdown is read by moain code 6, sent as @CodeMoain.
            Assert.Equal("6", _host.PayrollSent("FROM TblMoainShenavar Li", "WHERE Li.CodeMoain = @CodeMoain").PayrollArg("@CodeMoain"));
        }

        [Fact]
        public async Task InsertWageReceiptRunsTheReceiptCalculation()
        {
            var result = await _host.Create<SalaryApi>().InsertWageReceipt(new WageReceiptParamModel { RulingCode = 4, YearMonth = 140302, WorkshopCode = 3, ReceiptTypeCode = 1 });
            // Adding a receipt runs Sp_Hd_CalculateFish with ruling 4, year-month 140302 and
            // workshop 3, and the call reports success.
            var exec = _host.PayrollSent("EXECUTE Sp_Hd_CalculateFish");
            Assert.Equal("4", exec.PayrollArg("@RulingCode"));
            Assert.Equal("140302", exec.PayrollArg("@YearMonth"));
            Assert.Equal("3", exec.PayrollArg("@WorkshopCode"));
            Assert.True(result.Result);
        }

        [Fact]
        public async Task DeleteWageReceiptRunsTheDeleteProcedure()
        {
            var result = await _host.Create<SalaryApi>().DeleteWageReceipt(new CodeParamModel { Code = 8 });
            // Deleting a receipt runs Sp_Hd_DeleteFish with @Code 8.
            Assert.Equal("8", _host.PayrollSent("EXECUTE Sp_Hd_DeleteFish @Code").PayrollArg("@Code"));
            Assert.True(result.Result);
        }

        [Fact]
        public async Task GetWageReceiptListFiltersByCentreWorkshopAndYearMonth()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetWageReceiptList(new WageReceiptFilterParamModel { CostCenterCode = 2, WorkshopCode = 3, Year = 1403, Month = 2, PageNo = 1 }));
            // The receipt list adds cost-centre and year-month filters, with 1403 and 2 becoming
            // 140302.
            var select = _host.PayrollSent("FROM V_Hd_WageRecipt R", "AND CostCenter = @CostCenterCode", "AND YearMonth = @YearMonth");
            Assert.Equal("140302", select.PayrollArg("@YearMonth"));
            Assert.Equal("2", select.PayrollArg("@CostCenterCode"));
        }

        [Fact]
        public async Task GetPersonnelByWageRulingListLeavesOutRulingsWithAReceiptThatMonth()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetPersonnelByWageRulingList(new WageReceiptFilterParamModel { WorkshopCode = 3, Year = 1403, Month = 2, PageNo = 1 }));
            // The subquery leaves out rulings that already have a receipt in Hd_WageRecipt for
            // YearMonth 140302, and the workshop filter is added.
            var select = _host.PayrollSent("FROM V_Hd_WageRuling R", "SELECT RulingCode FROM Hd_WageRecipt WHERE YearMonth = @YearMonth", "AND WorkShop = @WorkShopCode");
            Assert.Equal("140302", select.PayrollArg("@YearMonth"));
            // CostCenterCode is left unset here, and the cost-centre filter stays out of the SQL.
            Assert.DoesNotContain("AND CostCenter = @CostCenterCode", select.Sql);
        }
    }
}
