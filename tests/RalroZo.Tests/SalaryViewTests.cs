/*
 * Renders each payroll view under /Views/Salary through a real ViewResult and checks that the page
 * carries the <title> listed for it in Titles. Views supplies the cases: screens that render with
 * no model get null, and the others get a small model built from the helpers Items, Functions and
 * Factors. Each case uses the MVC services reached through a host-built controller's HttpContext.
 * It writes into a memory stream that is then read back as UTF-8 text. A view added to Views needs
 * a matching entry in Titles.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.IO;
using System.Text;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using ObvoMex.Models;
using RalroZo.Controllers;
using RalroZo.Models;
using Xunit;
using static RalroZo.Models.ViewModels;

namespace RalroZo.Tests
{
    /// <summary>
    /// Every payroll screen renders with the model its action gives it.
    /// </summary>
    [Collection("Program")]
    public class SalaryViewTests
    {
        private readonly ProgramHost _host;

        public SalaryViewTests(ProgramHost host) => _host = host;

        /// <summary>
        /// A single combo entry, enough for any dropdown to render; each call builds a new list.
        /// </summary>
        private static List<ComboItemSharedModel> Items() => new List<ComboItemSharedModel> { new ComboItemSharedModel { Code = "1", Name = "One" } };

        /// <summary>
        /// Shared by the four clock-device and monthly-function screens in Views, with one
        /// workshop, one revenue type and one combo entry in each list.
        /// </summary>
        private static FunctionListModel Functions() => new FunctionListModel
        {
            WorkShops = new List<WorkShopModel> { new WorkShopModel { Code = 3, Name = "North" } },
            Types = new List<HD_RevenueTypes> { new HD_RevenueTypes { Code = 4, Name = "Overtime", LatinName = "ExtWork" } },
            Years = Items(), Months = Items(), DefYear = 1403, DefMonth = "02", Revenue = new HD_Revenue { Code = 7 }
        };

        /// <summary>
        /// One static list reused by the RulingsSave and SalaryReceiptInfo cases, so both see the
        /// same object.
        /// </summary>
        private static readonly List<HD_RevenueTypes> Factors = new List<HD_RevenueTypes> { new HD_RevenueTypes { Code = 1, Name = "Base", LatinName = "BaseAmount" } };

        /// <summary>
        /// Expected title text per view name, compared after the normalisation in
        /// ViewRendersItsTitle. A view in Views with no key here fails with KeyNotFoundException
        /// rather than an assertion.
        /// </summary>
        private static readonly Dictionary<string, string> Titles = new Dictionary<string, string>
        {
            ["AccountingConnectionList"] = "ارتباط با حسابداری",
            ["ClockDeviceInputFile"] = "فایل دستگاه حضور و غیاب",
            ["ClockDeviceList"] = "دستگاه حضور و غیاب",
            ["CoefficientContract"] = "ضرایب بیمه",
            ["CoefficientInsuSave"] = "ضریب بیمه",
            ["CoefficientList"] = "ضرایب",
            ["CoefficientTaxList"] = "ضرایب مالیات",
            ["CoefficientTaxSave"] = "ضریب مالیات",
            ["ContractList"] = "انواع قرارداد",
            ["ContractSave"] = "نوع قرارداد",
            ["CostCenterList"] = "مراکز هزینه",
            ["CostCenterSave"] = "مرکز هزینه",
            ["EducationList"] = "تحصیلات",
            ["EducationSave"] = "تحصیلات",
            ["EmployeList"] = "کارکنان",
            ["EmployeSave"] = "کارمند",
            ["FactorFunctionalSave"] = "عامل کارکردی",
            ["FactorRuleSave"] = "عامل حکمی",
            ["FactorsList"] = "عوامل حقوق",
            ["FunctionList"] = "کارکرد ماهانه",
            ["FunctionManualSave"] = "ثبت دستی کارکرد",
            ["InsuranceJobList"] = "مشاغل بیمه",
            ["InsuranceJobSave"] = "شغل بیمه",
            ["LoanList"] = "وام ها",
            ["LoanSave"] = "وام",
            ["LoanTypeList"] = "انواع وام",
            ["LoanTypeSave"] = "نوع وام",
            ["ManageFunctionList"] = "مدیریت کارکرد",
            ["ManageFunctionSave"] = "مدیریت کارکرد",
            ["OrganizationalPositionList"] = "پست های سازمانی",
            ["OrganizationalPositionSave"] = "پست سازمانی",
            ["RulingsList"] = "احکام",
            ["RulingsSave"] = "حکم",
            ["SalaryReceiptExport"] = "صدور فیش حقوقی",
            ["SalaryReceiptInfo"] = "فیش حقوقی",
            ["SalaryReceiptList"] = "فیش های حقوقی",
            ["SummaryFormBank"] = "دیسکت بانک",
            ["SummaryFormInsurance"] = "دیسکت بیمه",
            ["SummaryFormList"] = "فرم های خلاصه",
            ["SummaryFormSave"] = "فرم خلاصه",
            ["SummaryFormTax"] = "دیسکت مالیات",
            ["WorkshopList"] = "کارگاه ها",
            ["WorkshopSave"] = "کارگاه",
        };

        /// <summary>
        /// xUnit reads these through MemberData, and each array is one call of ViewRendersItsTitle
        /// as view name and model.
        /// </summary>
        public static IEnumerable<object[]> Views()
        {
            // These screens must render with a null model.
            foreach (var view in new[] { "AccountingConnectionList", "ContractList", "ContractSave", "CoefficientContract", "CoefficientInsuSave", "CoefficientTaxList",
                                         "InsuranceJobList", "WorkshopList", "WorkshopSave", "EducationList", "CostCenterList", "CostCenterSave", "EmployeList", "EmployeSave",
                                         "FactorsList", "FactorFunctionalSave", "FactorRuleSave", "CoefficientList", "OrganizationalPositionList", "RulingsList",
                                         "SummaryFormList", "SummaryFormBank", "SummaryFormInsurance", "SummaryFormTax", "ManageFunctionList", "ManageFunctionSave",
                                         "LoanList", "LoanSave", "LoanTypeList", "LoanTypeSave" })
                yield return new object[] { view, null };
            // From here on each screen gets a model with only a few properties filled in.
            yield return new object[] { "CoefficientTaxSave", new TaxRateModel { Code = 3, StartYearMonth = 140301 } };
            yield return new object[] { "InsuranceJobSave", new InsurJobModel { Code = 21, Name = "Welder" } };
            yield return new object[] { "EducationSave", new EducationModel { Code = 2, Name = "Diploma" } };
            yield return new object[] { "OrganizationalPositionSave", new OrganizationalPosition { Code = 51, Name = "Manager" } };
            // RulingsSave gets its factor and wage-type lists and a ruling carrying a personnel
            // name.
            yield return new object[] { "RulingsSave", new RulingSaveViewModel { WageFactor = Factors, WageTypeList = Items(), WageRuling = new WageRulingModel { PersonnelName = "Ali" } } };
            yield return new object[] { "ClockDeviceList", Functions() };
            yield return new object[] { "ClockDeviceInputFile", Functions() };
            yield return new object[] { "FunctionList", Functions() };
            yield return new object[] { "FunctionManualSave", Functions() };
            // All three factor lists are set, two of them empty.
            yield return new object[] { "SalaryReceiptInfo", new SalaryReceiptInfoViewModel { WageReceipt = new WageReceiptModel { PersonnelName = "Ali" }, WageFactor1 = Factors, WageFactor2 = new List<HD_RevenueTypes>(), WageFactor3 = new List<HD_RevenueTypes>() } };
            // The receipt list and export screens share one view model type.
            yield return new object[] { "SalaryReceiptList", new SalaryReceiptExportViewModel { YearList = Items(), MonthList = Items(), WorkshopList = Items(), CostCenterList = Items() } };
            yield return new object[] { "SalaryReceiptExport", new SalaryReceiptExportViewModel { YearList = Items(), MonthList = Items(), WorkshopList = Items(), CostCenterList = Items() } };
            yield return new object[] { "SummaryFormSave", new SummaryFormSaveViewModel { YearList = Items(), MonthList = Items(), SummaryForm = new SummaryFormParamModel { Code = 5, Name = "Farvardin" } } };
        }

        /// <summary>
        /// IViewRenderService renders a view without _ViewStart, so no layout and no title; the view is
        /// rendered here as the program serves an action's ViewResult, inside _Layout with its title.
        /// </summary>
        [Theory]
        [MemberData(nameof(Views))]
        public async Task ViewRendersItsTitle(string view, object model)
        {
            // ViewResult finds its executor and view engine through HttpContext.RequestServices,
            // so the context is taken from a controller built by the host.
            var context = _host.Create<SalaryController>().ControllerContext.HttpContext;
            // The body is swapped for a MemoryStream so the rendered page can be read back; the
            // cast further down relies on it.
            context.Response.Body = new MemoryStream();
            // A full path starting with / is used as given, so the empty RouteData and
            // ActionDescriptor passed next are enough to find the view.
            var result = new ViewResult { ViewName = "/Views/Salary/" + view + ".cshtml", ViewData = new ViewDataDictionary(new EmptyModelMetadataProvider(), new ModelStateDictionary()) { Model = model } };
            await result.ExecuteResultAsync(new ActionContext(context, new RouteData(), new ActionDescriptor()));
            var html = Encoding.UTF8.GetString(((MemoryStream)context.Response.Body).ToArray());
            // Entities are decoded and Arabic yeh and kaf are turned into their Persian forms, so
            // the title matches Titles whichever letters or escapes the page emits.
            Assert.Contains("<title>" + Titles[view] + "</title>", WebUtility.HtmlDecode(html).Replace('ي', 'ی').Replace('ك', 'ک'));
        }
    }
}
