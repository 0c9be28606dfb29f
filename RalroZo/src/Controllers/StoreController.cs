/*
 * Serves the store and inventory pages. Most actions render their view with no data. A few load
 * lists or records through GeneralServices or SaleServices and wrap them in view models. The edit
 * pages start from an empty model and replace it with a stored record when a "code" query value is
 * present. TagCount passes query values straight through to its view.
 */
using RalroZo.Dal;
using static RalroZo.Models.ViewModels;
using RalroZo.Utils;
using Microsoft.AspNetCore.Mvc;
using ObvoMex.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Controllers
{
    public class StoreController : BaseController
    {

        #region Backup

        public IActionResult StoreList()
        {
            return View();
        }

        /// <summary>
        /// The user list is always loaded. The store starts as a new blank StoreModel and is
        /// replaced by the fetched record only when "code" is non-empty, so the same view serves
        /// both create and edit.
        /// </summary>
        public async Task<IActionResult> StoreSave()
        {
            var userList = await GeneralServices.GetUserListAsync();
            var store = new RalroZo.Models.StoreModel();
            if (GetQuery("code").IsNotEmpty())
                store = await SaleServices.GetStoreAsync(GetQuery("code").ToLong());
            var result = new StoreViewModel { UserList = userList, Store = store };
            return View(result);
        }

        public IActionResult StoreCredit()
        {
            return View();
        }

        public IActionResult InOutList()
        {
            return View();
        }

        public async Task<IActionResult> InOutSave()
        {
            #region For Dynamic

            // When no DefaultCustomer value is stored, the literal "3" is used instead, so the
            // view always receives a non-empty default.
            string defaultCustomer = await GeneralServices.GetKeyValueAsync("DefaultCustomer");
            if (defaultCustomer.IsEmpty())
                defaultCustomer = "3";

            ViewBag.DefaultCustomer = defaultCustomer;
            #endregion
            return View();
        }

        public async Task<IActionResult> StorManager()
        {
            // Every document type, with no state filter, is projected into combo items. The
            // numeric Code is turned into a string for the dropdown.
            List<ComboItemSharedModel> documentTypeList = (await SaleServices.GetDocumentTypeListAsync()).Select(x => new ComboItemSharedModel { Code = x.Code.ToString(), Name = x.Name }).ToList();
            return View(documentTypeList);
        }

        public IActionResult RialControls()
        {
            return View();
        }

        public IActionResult OpeningDocumentSave()
        {
            return View();
        }

        public IActionResult ClosingDocumentSave()
        {
            return View();
        }

        public IActionResult ReportRialiBrowsing()
        {
            return View();
        }


        public async Task<IActionResult> ReportHybridBrowsing()
        {
            // The year list becomes the view model directly, with no wrapping view model.
            var yearList = await GeneralServices.GetYearListAsync();
            return View(yearList);
        }

        public IActionResult ReportStore()
        {
            return View();
        }



        public IActionResult ReportTurnover()
        {
            return View();
        }

        public IActionResult DepotRial()
        {
            return View();
        }

        public IActionResult DepotRialRemove()
        {
            return View();
        }

        public IActionResult AccountingStoreList()
        {
            return View();
        }

        public IActionResult AccountingStoreDelete()
        {
            return View();
        }

        public IActionResult ProductKardex()
        {
            return View();
        }

        public IActionResult StoreHandlingList()
        {
            return View();
        }
        /// <summary>
        /// Grouped products are always loaded. As with StoreSave, a blank StoreHandlingModel stands
        /// for a new record unless "code" points to an existing one.
        /// </summary>
        public async Task<IActionResult> StoreHandlingSave()
        {
            var productList = await SaleServices.GetProductGroupedByPropertyListAsync();
            var storeHandling = new RalroZo.Models.StoreHandlingModel();
            if (GetQuery("code").IsNotEmpty())
            {
                storeHandling = await SaleServices.GetStoreHandlingAsync(GetQuery("code").ToLong());
            }

            var result = new StoreHandlingSaveViewModel { AllProduct = productList, StoreHandling = storeHandling };
            return View(result);
        }

        public IActionResult TagCount()
        {
            #region For Dynamic

            // The short query keys st, un, d and name are copied as-is into ViewBag entries with
            // fuller names. The view shows whatever the calling link supplied.
            ViewBag.StoreName = GetQuery("st");
            ViewBag.UserName = GetQuery("un");
            ViewBag.StartDateLocal = GetQuery("d");
            ViewBag.Name = GetQuery("name");
            #endregion
            return View();
        }


        #endregion

    }
}
