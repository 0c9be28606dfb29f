/*
 * Serves the accounting pages. Most actions just render their view by convention. A few read
 * query-string values through GetQuery, load lists or headers from AccountingServices and
 * GeneralServices, and pass them to the view as a model or through ViewBag. Query values are read
 * per request and never stored, so each action depends only on its own query string, plus
 * LoginInfo.CurrentYear in InvoiceSave. The query helpers come from BaseController.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Dal;
using RalroZo.Models;
using static RalroZo.Models.ViewModels;
using Microsoft.AspNetCore.Mvc;
using ObvoMex.Models;
using Utils;

namespace RalroZo.Controllers
{
    public class AccountingController : BaseController
    {
        #region StandardDescription

        public IActionResult StandardDescriptionList()
        {
            return View();
        }

        public async Task<IActionResult> StandardDescriptionSave()
        {
            var standard = new StandardSummeryViewModel();
            // Without a code the view gets an empty StandardSummeryViewModel. With one, the value
            // is converted by ToLong and concatenated into the filter clause, so code=42 gives
            // "WHERE Code = 42". If no row matches, FirstOrDefault yields null and the view
            // receives a null model.
            if (GetQuery("code").IsNotEmpty())
                standard = (await AccountingServices.GetStandardSummeryListAsync(null, -1,
                    "WHERE Code = " + GetQuery("code").ToLong(), null)).FirstOrDefault();

            return View(standard);
        }

        #endregion

        #region Headings

        public IActionResult HeadingsList()
        {
            return View();
        }

        #endregion

        #region Group

        public IActionResult GroupSave()
        {
            return View();
        }

        #endregion

        #region Kol

        public IActionResult KolSave()
        {
            return View();
        }

        #endregion

        #region Moain

        public IActionResult MoainSave()
        {
            return View();
        }

        #endregion

        #region TafsilGroup

        public IActionResult TafsilGroupList()
        {
            return View();
        }

        public IActionResult TafsilGroupSave()
        {
            return View();
        }

        #endregion

        #region CurrencyConquest

        public IActionResult CurrencyConquest()
        {
            return View();
        }

        #endregion

        #region Invoice

        public IActionResult InvoiceList()
        {
            return View();
        }

        public async Task<IActionResult> InvoiceSave()
        {
            // Maps the type query value to the document type number the view uses: start gives 2,
            // close 3 and end 4. Any other value, including a missing type, falls to the default
            // branch and gives 1 with its own translated label.
            switch (GetQuery("type"))
            {
                case "start":
                    ViewBag.DocumentTypeName = Translate.GetValue("افتتاحیه");
                    ViewBag.DocumentType = 2;
                    break;
                case "close":
                    ViewBag.DocumentTypeName = Translate.GetValue("بستن حساب");
                    ViewBag.DocumentType = 3;
                    break;
                case "end":
                    ViewBag.DocumentTypeName = Translate.GetValue("اختتامیه");
                    ViewBag.DocumentType = 4;
                    break;
                default:
                    ViewBag.DocumentTypeName = Translate.GetValue("سند عادی");
                    ViewBag.DocumentType = 1;
                    break;
            }

            // Each flag is "1" when its parameter is present with any non-empty value, so
            // ?taseer=0 still yields "1". Only an absent or empty parameter gives "0".
            ViewBag.RefManager = GetQuery("refmanager").IsEmpty() ? "0" : "1";
            ViewBag.CurrencyConquest = GetQuery("taseer").IsEmpty() ? "0" : "1";
            // The moain list is requested with LoginInfo.CurrentYear, so the choices follow the
            // year held in the login info. The full currency list is loaded alongside it.
            var moainList = await AccountingServices.GetMoainListAsync(-1, true,
                BaseController.LoginInfo.CurrentYear, null);
            var currencyList = await GeneralServices.GetCurrencyListAsync();
            var result = new InvoiceSaveViewModel {MoainList = moainList, CurrencyList = currencyList};
            return View(result);
        }

        #endregion

        #region BankConflict

        public IActionResult ConflictBankList()
        {
            return View();
        }

        public async Task<IActionResult> ConflictBankSave()
        {
            var bankHeader = new BankConflictHeaderModel();
            // Templates are loaded on every call. The header is fetched by code and date only when
            // a code is given; otherwise the view gets a blank BankConflictHeaderModel.
            var templateList = await AccountingServices.GetBankConflictTemplateListAsync();

            if (GetQuery("code").IsNotEmpty())
                bankHeader = await AccountingServices.GetBankConflictHeaderAsync(GetQuery("code").ToLong(),
                    GetQuery("date"));

            // The key-value lookup result reaches the view only through ViewBag.BankGroup, not
            // through the view model.
            var BankGroup = await GeneralServices.GetKeyValueAsync("LinkHesab", "Bankha_Group");
            ViewBag.BankGroup = BankGroup;

            var result = new ConflictBankSaveViewModel {BankHeader = bankHeader, TemplateList = templateList};
            return View(result);
        }

        public async Task<IActionResult> ConflictBankRecordManual()
        {
            // Unlike ConflictBankSave and ConflictSolve, this action loads the header without
            // first checking for a code. It also echoes the date into ViewBag.Date for the view.
            var fromDate = GetQuery("date");
            ViewBag.Date = fromDate;
            var result =
                await AccountingServices.GetBankConflictHeaderAsync(GetQuery("code").ToLong(), fromDate);
            return View(result);
        }

        public IActionResult ConflictBankRemove()
        {
            return View();
        }
        public async Task<IActionResult> ConflictSolve()
        {
            var result = new BankConflictHeaderModel();

            if (GetQuery("code").IsNotEmpty())
                result = await AccountingServices.GetBankConflictHeaderAsync(GetQuery("code").ToLong(),
                    GetQuery("date"));

            return View(result);
        }

        #endregion

        #region InvoiceManager

        public IActionResult InvoiceManager()
        {
            return View();
        }

        #endregion

        #region Report

        public async Task<IActionResult> ReportHybridBrowsing()
        {
            var yearList = await GeneralServices.GetYearListAsync();
            return View(yearList);
        }
        public IActionResult ReportSteppingBrowsing()
        {
            return View();
        }
        public IActionResult FinancialYearClose()
        {
            return View();
        }
        public IActionResult ChooseAccount()
        {
            return View();
        }

        #endregion

        #region ReferenceDocument

        public IActionResult ReferenceDocumentList()
        {
            return View();
        }

        public IActionResult ReferenceDocumentSave()
        {
            return View();
        }

        #endregion

        #region AccountTransfer

        public IActionResult AccountTransfer()
        {
            return View();
        }

        #endregion

        #region ReportTurnover

        public IActionResult ReportTurnover()
        {
            // Passes a bool as the model, true only when isMod is exactly "1"; ?isMod=true or a
            // missing value gives false.
            return View("ReportTurnover", GetQuery("isMod") == "1");
        }
        public IActionResult InvoiceFinalize()
        {
            return View();
        }

        #endregion

        #region ReportAccounting

        public IActionResult ReportAccounting()
        {
            return View();
        }

        #endregion
    }
}
