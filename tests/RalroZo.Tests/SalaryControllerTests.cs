using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using RalroZo.Controllers;
using RalroZo.Models;
using Xunit;
using static RalroZo.Models.ViewModels;
using static RalroZo.Tests.SalaryTestKit;

namespace RalroZo.Tests
{
    /// <summary>
    /// The payroll screens: each SalaryController action and the view and model it opens.
    /// </summary>
    [Collection("Program")]
    public class SalaryControllerTests
    {
        private readonly ProgramHost _host;

        public SalaryControllerTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Fails the test unless the action gave a ViewResult whose model is exactly of type T, and
        /// returns that model.
        /// </summary>
        private static T ModelOf<T>(IActionResult result) => Assert.IsType<T>(Assert.IsType<ViewResult>(result).Model);

        /// <summary>
        /// Each name must be a public, parameterless SalaryController action with a single
        /// overload, since GetMethod by name throws AmbiguousMatchException on overloads and Invoke
        /// passes no arguments.
        /// </summary>
        [Theory]
        [InlineData(nameof(SalaryController.AccountingConnectionList))]
        [InlineData(nameof(SalaryController.ContractList))]
        [InlineData(nameof(SalaryController.ContractSave))]
        [InlineData(nameof(SalaryController.CoefficientContract))]
        [InlineData(nameof(SalaryController.CoefficientInsuSave))]
        [InlineData(nameof(SalaryController.CoefficientTaxList))]
        [InlineData(nameof(SalaryController.InsuranceJobList))]
        [InlineData(nameof(SalaryController.WorkshopList))]
        [InlineData(nameof(SalaryController.WorkshopSave))]
        [InlineData(nameof(SalaryController.EducationList))]
        [InlineData(nameof(SalaryController.CostCenterList))]
        [InlineData(nameof(SalaryController.CostCenterSave))]
        [InlineData(nameof(SalaryController.EmployeList))]
        [InlineData(nameof(SalaryController.EmployeSave))]
        [InlineData(nameof(SalaryController.FactorsList))]
        [InlineData(nameof(SalaryController.FactorFunctionalSave))]
        [InlineData(nameof(SalaryController.FactorRuleSave))]
        [InlineData(nameof(SalaryController.CoefficientList))]
        [InlineData(nameof(SalaryController.OrganizationalPositionList))]
        [InlineData(nameof(SalaryController.RulingsList))]
        [InlineData(nameof(SalaryController.FunctionAutoSave))]
        [InlineData(nameof(SalaryController.FunctionInputFile))]
        [InlineData(nameof(SalaryController.SummaryFormList))]
        [InlineData(nameof(SalaryController.SummaryFormBank))]
        [InlineData(nameof(SalaryController.SummaryFormInsurance))]
        [InlineData(nameof(SalaryController.SummaryFormTax))]
        [InlineData(nameof(SalaryController.ManageFunctionList))]
        [InlineData(nameof(SalaryController.ManageFunctionSave))]
        [InlineData(nameof(SalaryController.LoanList))]
        [InlineData(nameof(SalaryController.LoanSave))]
        [InlineData(nameof(SalaryController.LoanTypeList))]
        [InlineData(nameof(SalaryController.LoanTypeSave))]
        public void ScreenWithoutModelOpensItsViewWithoutAskingTheDatabase(string action)
        {
            var controller = _host.Create<SalaryController>();
            var view = Assert.IsType<ViewResult>(typeof(SalaryController).GetMethod(action).Invoke(controller, null));
            // A null ViewName means the action renders the view named after itself.
            Assert.Null(view.ViewName);
            Assert.Null(view.Model);
            // Create cleared the log, so any statement found here could only have come from the
            // action.
            Assert.Empty(_host.Database.Received);
        }

        [Fact]
        public async Task CoefficientTaxSaveLoadsTheRateOfTheCode()
        {
            // The code is read from the request's query string, not from a method parameter, and
            // reaches the SQL as the literal "Code = 12".
            var result = await _host.Create<SalaryController>(query: "?code=12").CoefficientTaxSave();
            _host.PayrollSent("FROM Hd_TaxRates", "WHERE Code = 12");
            Assert.Null(Assert.IsType<ViewResult>(result).Model);
        }

        [Fact]
        public async Task InsuranceJobSaveLoadsTheJobOfTheCode()
        {
            var result = await _host.Create<SalaryController>(query: "?code=21").InsuranceJobSave();
            _host.PayrollSent("FROM Hd_InsurJobs", "WHERE Code = 21");
            Assert.Null(Assert.IsType<ViewResult>(result).Model);
        }

        [Fact]
        public async Task EducationSaveWithoutCodeOpensANewEducation()
        {
            var result = await _host.Create<SalaryController>().EducationSave();
            // With no code in the query, the action gives a blank model with Code 0 and makes no
            // database call.
            Assert.Equal(0, ModelOf<EducationModel>(result).Code);
            Assert.Empty(_host.Database.Received);
        }

        [Fact]
        public async Task OrganizationalPositionSaveSeedsTheNextCode()
        {
            var result = await _host.Create<SalaryController>().OrganizationalPositionSave();
            _host.PayrollSent("MAX(", "FROM HD_OrganizationalPosition");
            Assert.Equal(-1, ModelOf<OrganizationalPosition>(result).Code);
        }

        [Fact]
        public async Task RulingsSaveLoadsTheRulingItsLastAmountAndTheRuleFactors()
        {
            // personnel=9 and ruling=4 drive several reads: the ruling itself by @WageRulingCode
            // 4, a ruling of the same person with a lower code through Wr.Code < @WageRulingCode
            // with @PersonelCode 9, the active rule factors with Priority, and the ruling types.
            var model = ModelOf<RulingSaveViewModel>(await _host.Create<SalaryController>(query: "?personnel=9&ruling=4").RulingsSave());
            _host.PayrollSent("FROM HD_RevenueTypes R", "IsActive=1 AND [State] = 1", "Priority");
            Assert.Equal("4", _host.PayrollSent("AND Wr.Code = @WageRulingCode").PayrollArg("@WageRulingCode"));
            Assert.Equal("9", _host.PayrollSent("AND Wr.Code < @WageRulingCode").PayrollArg("@PersonelCode"));
            _host.PayrollSent("FROM Hd_TypesRuling");
            Assert.Null(model.WageRuling);
            Assert.Empty(model.WageFactor);
        }

        [Fact]
        public async Task ClockDeviceListOpensTheFunctionListsWithTheDefaultMonth()
        {
            var model = ModelOf<FunctionListModel>(await _host.Create<SalaryController>().ClockDeviceList());
            _host.PayrollSent("FROM HD_Workshop W");
            // The factor list is asked for state 2.
            Assert.Equal("2", _host.PayrollSent("FROM HD_RevenueTypes R", "And R.State = @State").PayrollArg("@State"));
            Assert.Equal(12, model.Months.Count);
            // The model offers twelve months and a default month two characters long.
            Assert.Equal(2, model.DefMonth.Length);
        }

        [Fact]
        public async Task ClockDeviceInputFileOpensTheFunctionLists()
        {
            var model = ModelOf<FunctionListModel>(await _host.Create<SalaryController>().ClockDeviceInputFile());
            _host.PayrollSent("FROM HD_Workshop W");
            Assert.Equal(5, model.Years.Count);
            // Five years are offered, and the default year is the last of them, compared as text.
            Assert.Equal(model.Years.Last().Code, model.DefYear.ToString());
        }

        [Fact]
        public async Task FunctionListOpensTheFunctionLists()
        {
            var model = ModelOf<FunctionListModel>(await _host.Create<SalaryController>().FunctionList());
            _host.PayrollSent("FROM HD_RevenueTypes R");
            Assert.Empty(model.WorkShops);
            Assert.Empty(model.Types);
        }

        [Fact]
        public async Task FunctionManualSaveLoadsTheFunctionOfTheCodeAndTodaysMonth()
        {
            var result = await _host.Create<SalaryController>(query: "?Code=7").FunctionManualSave();
            _host.PayrollSent("FROM V_HD_Revenue R", "Where Code=7");
            Assert.Null(ModelOf<FunctionListModel>(result).Revenue);
            // CurrentMonth is today's month in the Persian calendar, as PersianCalendar.GetMonth
            // gives it.
            Assert.Equal(new PersianCalendar().GetMonth(DateTime.Now), (int)((ViewResult)result).ViewData["CurrentMonth"]);
        }

        [Fact]
        public async Task SalaryReceiptInfoLoadsTheReceiptAndItsFactors()
        {
            var model = ModelOf<SalaryReceiptInfoViewModel>(await _host.Create<SalaryController>(query: "?code=8").SalaryReceiptInfo());
            _host.PayrollSent("FROM V_Hd_WageRecipt R", "WHERE Code=8");
            // The receipt's factors are read for states 2, 1 and 3.
            _host.PayrollSent("FROM HD_RevenueTypes R", "[State] = 2 OR [State] = 1 OR [State] = 3");
            Assert.Null(model.WageReceipt);
            Assert.Empty(model.WageFactor3);
        }

        [Fact]
        public async Task SalaryReceiptListOffersWorkshopsAndCentresWithoutAnAllEntry()
        {
            var model = ModelOf<SalaryReceiptExportViewModel>(await _host.Create<SalaryController>().SalaryReceiptList());
            _host.PayrollSent("FROM HD_CostCenter C");
            Assert.Empty(model.WorkshopList);
            Assert.Empty(model.CostCenterList);
            Assert.Equal(12, model.MonthList.Count);
        }

        [Fact]
        public async Task SalaryReceiptExportAddsTheAllEntriesLast()
        {
            var result = await _host.Create<SalaryController>().SalaryReceiptExport();
            var model = ModelOf<SalaryReceiptExportViewModel>(result);
            // The export screen appends an entry with code "-1" at the end of both the workshop
            // and cost-centre lists, so they hold an entry even when the database gives nothing.
            Assert.Equal("-1", model.WorkshopList.Last().Code);
            Assert.Equal("-1", model.CostCenterList.Last().Code);
            // CurrentYear is today's year in the Persian calendar.
            Assert.Equal(new PersianCalendar().GetYear(DateTime.Now), (int)((ViewResult)result).ViewData["CurrentYear"]);
        }

        [Fact]
        public async Task SummaryFormSaveWithoutCodeSeedsTheNextCodeAndThisMonth()
        {
            var model = ModelOf<SummaryFormSaveViewModel>(await _host.Create<SalaryController>().SummaryFormSave());
            _host.PayrollSent("MAX(", "FROM Hd_Summery");
            Assert.Equal(-1, model.SummaryForm.Code);
            Assert.InRange(model.SummaryForm.Month, 1, 12);
            // A new form gets code -1, a month from 1 to 12 and the last offered year.
            Assert.Equal(model.YearList.Last().Code, model.SummaryForm.Year.ToString());
        }

        [Fact]
        public async Task SummaryFormSaveOfAnUnknownCodeFailsOnTheMissingForm()
        {
            var controller = _host.Create<SalaryController>(query: "?code=5");
            // For code 5 the action is expected to throw NullReferenceException, and the form
            // lookup with @Code 5 has still been sent.
            await Assert.ThrowsAsync<NullReferenceException>(() => controller.SummaryFormSave());
            Assert.Equal("5", _host.PayrollSent("FROM Hd_Summery").PayrollArg("@Code"));
        }
    }
}
