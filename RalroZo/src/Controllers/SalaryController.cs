/*
 * Serves the salary module's MVC pages. Most actions only render their view, while the Save, Info,
 * List and Export actions first load records or lookup lists through SalaryServices and
 * GeneralServices and pass them to the view as its model. Edit pages read a code from the query
 * string with GetQuery, convert it with ToLong(-1), append it to a "WHERE Code = " filter and show
 * the first matching row; with no code they show a new, empty model instead. GetFunctionList
 * builds the workshop, factor, year and month lists that the function and clock-device pages
 * share, and several actions put default years and months in ViewBag or on the model.
 */
namespace RalroZo.Controllers
{
    using RalroZo.Dal;
    using RalroZo.Models;
    using static RalroZo.Models.ViewModels;
    using RalroZo.Utils;
    using Microsoft.AspNetCore.Mvc;
    using ObvoMex.Models;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using global::Utils;

    public class SalaryController : BaseController
    {
        #region Accounting
        /// <summary>
        /// Actions that only call View() pass no model, so these pages get none of their data from
        /// this controller.
        /// </summary>
        public IActionResult AccountingConnectionList()
        {
            return View();
        }


      
        #endregion

        #region Contract
        public IActionResult ContractList()
        {
            return View();
        }

        public IActionResult ContractSave()
        {
            return View();
        }
        #endregion

        #region Contribution
        public IActionResult CoefficientContract()
        {
            return View();
        }

        public IActionResult CoefficientInsuSave()
        {
            return View();
        }
        #endregion

        #region CoefficientTax
        public IActionResult CoefficientTaxList()
        {
            return View();
        }

        /// <summary>
        /// With no code in the query the view gets a new, empty TaxRateModel. With a code such as
        /// "12", the filter becomes "WHERE Code = 12" and the first row returned is used. If
        /// nothing matches, FirstOrDefault's default value replaces the empty model created above.
        /// </summary>
        public async Task<IActionResult> CoefficientTaxSave()
        {
            var code = GetQuery("code");
            TaxRateModel item = new TaxRateModel();
            if (code.IsNotEmpty())
            {
                item = (await SalaryServices.GetTaxRatesAsync("WHERE Code = " + code.ToLong(-1))).FirstOrDefault();
            }
            return View(item);
        }
        #endregion

        #region InsurenceJob
        public IActionResult InsuranceJobList()
        {
            return View();
        }

        /// <summary>
        /// This follows the same load-or-new pattern as CoefficientTaxSave, passing "" and -1 as
        /// the other two arguments to GetInsuranceJobsAsync.
        /// </summary>
        public async Task<IActionResult> InsuranceJobSave()
        {
            var code = GetQuery("code");
            InsurJobModel job = new InsurJobModel();
            if (code.IsNotEmpty())
                job = (await SalaryServices.GetInsuranceJobsAsync("WHERE Code = " + code.ToLong(-1), "", -1)).FirstOrDefault();

            return View(job);
        }
        #endregion

        #region Workshop         
        public IActionResult WorkshopList()
        {
            return View();
        }

        public IActionResult WorkshopSave()
        {
            return View();
        }
        #endregion

        #region Education
        public IActionResult EducationList()
        {
            return View();
        }

        /// <summary>
        /// This matches InsuranceJobSave, except that the last argument passed to
        /// GetEducationsAsync is 1 rather than -1.
        /// </summary>
        public async Task<IActionResult> EducationSave()
        {
            var code = GetQuery("code");
            EducationModel education = new EducationModel();
            if (code.IsNotEmpty())
                education = (await SalaryServices.GetEducationsAsync("WHERE Code = " + code.ToLong(-1), "", 1)).FirstOrDefault();

            return View(education);
        }
        #endregion

        #region CostCenter
        public IActionResult CostCenterList()
        {
            return View();
        }

        public IActionResult CostCenterSave()
        {
            return View();
        }
        #endregion

        #region EmployeSaving
        public IActionResult EmployeList()
        {
            return View();
        }
        public IActionResult EmployeSave()
        {
            return View();
        }
        #endregion

        #region Factor
        public IActionResult FactorsList()
        {
            return View();
        }

        public IActionResult FactorFunctionalSave()
        {
            return View();
        }

        public IActionResult FactorRuleSave()
        {
            return View();
        }
        #endregion

        #region FactorCoefficient
        public IActionResult CoefficientList()
        {
            return View();
        }
        #endregion

        #region OrganizationalPosition
        public IActionResult OrganizationalPositionList()
        {
            return View();
        }

        /// <summary>
        /// An existing position is loaded by its code. A new one has its Code filled in before the
        /// form is shown, using GetMaxCodeAsync over the Code column of HD_OrganizationalPosition,
        /// converted with ToInt(-1).
        /// </summary>
        public async Task<IActionResult> OrganizationalPositionSave()
        {
            string code = GetQuery("code");
            OrganizationalPosition position = new OrganizationalPosition();
            if (code.IsNotEmpty())
                position = (await SalaryServices.GetOrganizationPositionsAsync("WHERE Code = " + code.ToLong(-1), "", 1)).FirstOrDefault();
            else
            {
                int maxCode = (await GeneralServices.GetMaxCodeAsync("HD_OrganizationalPosition", "Code", "", null)).ToInt(-1);
                position.Code = maxCode;
            }
            return View(position);
        }
        #endregion

        #region Ruling
        public IActionResult RulingsList()
        {
            return View();
        }

        public async Task<IActionResult> RulingsSave()
        {
            // The factor list is limited to rows where IsActive is 1 and State is 1, and is sorted
            // by Priority so the view lists the factors in that order.
            List<HD_RevenueTypes> wageFactor = await SalaryServices.GetSalaryFactorsAsync(null, null,false, "WHERE IsActive=1 AND [State] = 1", sort: "Priority");

            var personnelCode = GetQuery("personnel").ToLong(-1);
            var wageRulingCode = GetQuery("ruling").ToLong(-1);

            // Both the ruling and its last amount are looked up by the personnel and ruling codes
            // pair, so the two always describe the same ruling.
            WageRulingModel wageRuling = await SalaryServices.GetWageRulingAsync(personnelCode, wageRulingCode);
            WageRulingAmount wageRulingLastAmount = await SalaryServices.GetWageRulingLastAmountAsync(personnelCode, wageRulingCode);
            var wageTypeList = await SalaryServices.GetWageTypeListAsync();

            // A ruling code of zero or below counts as a new ruling, so its registration date is
            // set to the current system date instead of a stored one.
            if (wageRulingCode <= 0) wageRuling.RegDateLocal = DateTime.Now.GetSystemDate();

            RulingSaveViewModel model = new RulingSaveViewModel
            {
                WageFactor = wageFactor,
                WageRuling = wageRuling,
                WageRulingLastAmount = wageRulingLastAmount,
                WageTypeList = wageTypeList
            };
            return View(model);
        }
        #endregion

        #region ClockDevice  
        public async Task<IActionResult> ClockDeviceList()
        {
            FunctionListModel model = await GetFunctionList();

            List<HD_RevenueTypes> alltypes = (await SalaryServices.GetSalaryFactorsAsync(EnumManager.SalaryFactorType.Functional)).ToList();
            // Only functional factors measured in minutes or hours, or with IsDec exactly true,
            // are kept. IsDec is compared with "== true" because it can also be null, as the
            // three-way split in SalaryReceiptInfo shows, so a factor with IsDec null and neither
            // time flag set is dropped.
            model.Types = model.Types.Where(x => x.IsMinute || x.IsHour || x.IsDec == true).ToList();

            return View(model);
        }
        public async Task<IActionResult> ClockDeviceInputFile()
        {
            return View(await GetFunctionList());
        }
        #endregion

        #region Function
        /// <summary>
        /// This helper returns the model itself rather than a page, so ClockDeviceList,
        /// ClockDeviceInputFile, FunctionList and FunctionManualSave can each start from it and
        /// then adjust it. Types holds every salary factor with no filter, and the two time lists
        /// come straight from SalaryServices.
        /// </summary>
        public async Task<FunctionListModel> GetFunctionList()
        {
            var model = new FunctionListModel
            {
                WorkShops = (await SalaryServices.GetWorkshopsAsync("", "", -1)).ToList(),
                Types = (await SalaryServices.GetSalaryFactorsAsync(null, null, false, "", "", 0)).ToList(),

                Years = SalaryServices.GetYearList(),
                Months = SalaryServices.GetMonthList()
            };

            // GetSystemDate returns a string with a four-digit year first, one separator
            // character, and then the two-digit month. Characters 5–6 become DefMonth, which stays
            // a string and keeps a leading zero such as "07". Characters 0–3 are parsed into the
            // integer DefYear.
            model.DefMonth = DateTime.Now.GetSystemDate().Substring(5, 2);
            model.DefYear = DateTime.Now.GetSystemDate().Substring(0, 4).ToInt(-1);

            return model;
        }
        public async Task<IActionResult> FunctionList()
        {
            return View(await GetFunctionList());
        }

        public async Task<IActionResult> FunctionManualSave()
        {
            // The key here is "Code" with a capital C, unlike the "code" key the other edit
            // actions read.
            string Code = GetQuery("Code");

            FunctionListModel model = await GetFunctionList();
            model.Revenue = new HD_Revenue();

            // Revenue starts as an empty HD_Revenue and is replaced only when the query code
            // converts to a positive number. The lookup sorts by "Code Desc" and takes the first
            // row.
            if (Code.ToLong(-1) > 0)
            {
                model.Revenue = (await SalaryServices.GetRevenueListAsync(-1, -1, -1, -1, "Where Code=" + Code.ToLong(-1), "Code Desc", 0)).FirstOrDefault();
            }

            // The Persian calendar gives a Solar Hijri year and a month from 1 to 12 for the
            // current local time. The view receives these through ViewBag rather than on the
            // model.
            var persianCalendar = new PersianCalendar();
            var currentMonth = persianCalendar.GetMonth(DateTime.Now);
            var currentYear = persianCalendar.GetYear(DateTime.Now);

            ViewBag.CurrentYear = currentYear;
            ViewBag.CurrentMonth = currentMonth;


            return View(model);
        }

        public IActionResult FunctionAutoSave()
        {
            return View();
        }

        public IActionResult FunctionInputFile()
        {
            return View();
        }
        #endregion

        #region Receipt
        public async Task<IActionResult> SalaryReceiptInfo()
        {
            string receiptCode = GetQuery("code");
            // The receipt is looked up by the query code, and the six null or -1 arguments leave
            // the other filters unset.
            WageReceiptModel receipt = (await SalaryServices.GetWageReceiptListAsync(null, null, null, null, null, "WHERE Code=" + receiptCode.ToLong(-1), -1)).FirstOrDefault();
            // Factors in states 1, 2 or 3 are loaded, and because IsDec is a nullable flag, each
            // factor falls into exactly one of the three lists below: false, true or null.
            IList<HD_RevenueTypes> wageFactor = await SalaryServices.GetSalaryFactorsAsync(null, null, false, "WHERE IsActive=1 AND ([State] = 2 OR [State] = 1 OR [State] = 3)");

            SalaryReceiptInfoViewModel model = new SalaryReceiptInfoViewModel
            {
                WageReceipt = receipt,
                WageFactor1 = wageFactor.Where(x => x.IsDec == false).ToList(),
                WageFactor2 = wageFactor.Where(x => x.IsDec == true).ToList(),
                WageFactor3 = wageFactor.Where(x => x.IsDec == null).ToList()
            };

            return View(model);
        }

        public async Task<IActionResult> SalaryReceiptList()
        {
            var yearList = SalaryServices.GetYearList();
            var monthList = SalaryServices.GetMonthList();
            // Workshops and cost centers are turned into combo items whose numeric Code is
            // converted to a string, which is the form the shared combo model expects.
            var workshopList = (await SalaryServices.GetWorkshopsAsync()).Select(x => new ComboItemSharedModel { Code = x.Code.ToString(), Name = x.Name }).ToList();
            var costCenterList = (await SalaryServices.GetCostCentersAsync()).Select(x => new ComboItemSharedModel { Code = x.Code.ToString(), Name = x.Name }).ToList();

            SalaryReceiptExportViewModel model = new SalaryReceiptExportViewModel
            {
                YearList = yearList,
                MonthList = monthList,
                WorkshopList = workshopList,
                CostCenterList = costCenterList
            };

            return View(model);
        }

        public async Task<IActionResult> SalaryReceiptExport()
        {
            var persianCalendar = new PersianCalendar();
            var yearList = SalaryServices.GetYearList();
            var monthList = SalaryServices.GetMonthList();
            var workshopList = (await SalaryServices.GetWorkshopsAsync()).Select(x => new ComboItemSharedModel { Code = x.Code.ToString(), Name = x.Name }).ToList();
            var costCenterList = (await SalaryServices.GetCostCentersAsync()).Select(x => new ComboItemSharedModel { Code = x.Code.ToString(), Name = x.Name }).ToList();
            var currentMonth = persianCalendar.GetMonth(DateTime.Now);
            var currentYear = persianCalendar.GetYear(DateTime.Now);
            // Each combo list gets one extra item with Code "-1" and a label passed through
            // Translate.GetValue. It is added after the loaded items, so it appears last in both
            // lists.
            workshopList.Add(new ComboItemSharedModel { Code = "-1", Name = Translate.GetValue("همه کارگاه ها") });
            costCenterList.Add(new ComboItemSharedModel { Code = "-1", Name = Translate.GetValue("همه مراکز") });
            SalaryReceiptExportViewModel model = new SalaryReceiptExportViewModel
            {
                YearList = yearList,
                MonthList = monthList,
                WorkshopList = workshopList,
                CostCenterList = costCenterList
            };

            // The current Persian year and month go into ViewBag, in the same way as in
            // FunctionManualSave, so the view can preselect them.
            ViewBag.CurrentYear = currentYear;
            ViewBag.CurrentMonth = currentMonth;

            return View(model);
        }
        #endregion

        #region SummaryForm
        public IActionResult SummaryFormList()
        {
            return View();
        }

        public IActionResult SummaryFormBank()
        {
            return View();
        }

        public IActionResult SummaryFormInsurance()
        {
            return View();
        }

        public IActionResult SummaryFormTax()
        {
            return View();
        }

        public async Task<IActionResult> SummaryFormSave()
        {
            var code = GetQuery("code");

            SummaryFormParamModel summaryForm = new SummaryFormParamModel();
            if (code.IsNotEmpty())
            {
                // An existing summary form is loaded in full through GetSummaryFormDetailsAsync,
                // keyed by the converted query code.
                summaryForm = await SalaryServices.GetSummaryFormDetailsAsync(code.ToLong(-1));
            }
            else
            {
                var dateLocal = DateTime.Now.GetSystemDate();
                // For a new form, Code comes from GetMaxCodeAsync over the Code column of
                // Hd_Summery. Month and year are cut from the system date string at the same
                // positions as in GetFunctionList, but here the month is also parsed to an
                // integer.
                summaryForm.Code = await GeneralServices.GetMaxCodeAsync("Hd_Summery", "Code");
                summaryForm.Month = dateLocal.Substring(5, 2).ToInt(-1);
                summaryForm.Year = dateLocal.Substring(0, 4).ToInt(-1);
            }

            var yearList = SalaryServices.GetYearList();
            var monthList = SalaryServices.GetMonthList();

            SummaryFormSaveViewModel model = new SummaryFormSaveViewModel
            {
                YearList = yearList,
                MonthList = monthList,
                SummaryForm = summaryForm
            };

            return View(model);
        }

        /// <summary>
        /// These management and loan pages under the SummaryForm region render their views without
        /// a model.
        /// </summary>
        public IActionResult ManageFunctionList()
        {
            return View();
        }

        public IActionResult ManageFunctionSave()
        {
            return View();
        }

        public IActionResult LoanList()
        {
            return View();
        }

        public IActionResult LoanSave()
        {
            return View();
        }


        public IActionResult LoanTypeList()
        {
            return View();
        }

        public IActionResult LoanTypeSave()
        {
            return View();
        }
        #endregion
    }
}
