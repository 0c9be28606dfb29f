/*
 * Serves the sales area's MVC pages: most actions just return their view, while the rest load
 * lookup data through the SaleServices, GeneralServices, TrsServices and AccountingServices
 * helpers and pass it as a model or through ViewBag. Query-string values read with GetQuery often
 * choose between editing a stored record (a "code" is present) and preparing a new one, which for
 * some entities is pre-numbered from a table's maximum code. Shop is the most involved: it picks a
 * cash desk, checks whether the current user's POS session is still open and only then loads
 * customers and the default customer. ProductSave2 combines lock-based feature flags, accounting
 * defaults and copy handling into one product form model, and Barcode returns a generated image
 * instead of a view.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using ObvoMex.Utils;
using System.Threading.Tasks;
using RalroZo.Dal;
using RalroZo.Models;
using static RalroZo.Models.ViewModels;
using RalroZo.Utils;
using ObvoMex.Models;
using Utils;

namespace RalroZo.Controllers
{
    public class SaleController : BaseController
    {
        #region Factors             

        public IActionResult ShoppingCenterList()
        {
            return View();
        }

        /// <summary>
        /// With a "code" query value the stored shopping center is loaded for editing; otherwise a
        /// blank model gets the value GetMaxCodeAsync returns for the Code column of sl_centers and
        /// the None state, so the form opens as a new record.
        /// </summary>
        public async Task<IActionResult> ShoppingCenterSave()
        {
            ShoppingCenterModel shoppingCenter = new ShoppingCenterModel();
            if (GetQuery("code").IsNotEmpty())
                shoppingCenter = await SaleServices.GetShoppingCenterAsync(GetQuery("code").ToLong());
            else
            {
                long maxCode = (await GeneralServices.GetMaxCodeAsync("sl_centers", "Code")).ToLong();
                shoppingCenter.Code = maxCode;
                shoppingCenter.State = EnumManager.ShoppingCenterState.None;
            }

            return View(shoppingCenter);
        }

        public IActionResult FactorList()
        {
            return View();
        }
        
        /// <summary>
        /// The public DefaultCustomer setting is passed to the view, and when that setting is empty
        /// the view receives the literal fallback "3" instead.
        /// </summary>
        public async Task<IActionResult> FactorSave()
        {
            string defaultCustomer = await GeneralServices.GetKeyValueAsync("DefaultCustomer", "Public");
            if (defaultCustomer.IsEmpty())
                defaultCustomer = "3";

            ViewBag.DefaultCustomer = defaultCustomer;
            return View();
        }

        public async Task<IActionResult> FactorManager()
        {
            // Each sale document type becomes a combo item, with its numeric Code turned into a
            // string, so the view gets code and name pairs.
            List<ComboItemSharedModel> documentTypeList = (await SaleServices.GetDocumentTypeListAsync(EnumManager.DocumentTypeState.Sale))
                                                                         .Select(x => new ComboItemSharedModel() { Code = x.Code.ToString(), Name = x.Name }).ToList();
            return View(documentTypeList);
        }
        #endregion Factors

        #region Report

        public async Task<IActionResult> ReportHybridBrowsing()
        {
            List<YearModel> yearList = await GeneralServices.GetYearListAsync();
            return View(yearList);
        }

        public IActionResult ReportTurnover()
        {
            return View();
        }
        #endregion Report

        #region Shop

        public IActionResult ShopContainer()
        {
            return View();
        }

        public IActionResult ShopDocumentList()
        {
            return View();
        }

        public IActionResult SaleReport()
        {
            return View();
        }

        /// <summary>
        /// Builds the POS screen state. The cash desk is chosen independently of the POS session,
        /// so the view may get a cash desk code even when no session is open, while the customer
        /// list and default customer stay empty in that case.
        /// </summary>
        public async Task<IActionResult> Shop()
        {
            ShopViewModel result = new ShopViewModel();

            List<CashDeskModel> cashdeskList = await TrsServices.GetCashDeskListAsync(LoginInfo.BaseCurrencyCode);
            long cashDeskCode = 0;
            // The first desk with CashDeskType 2 wins; failing that, the first desk in the list;
            // an empty list leaves the code at 0. For example, types [1, 2, 2] pick the first
            // type-2 desk, and types [1, 3] pick the type-1 desk.
            if (cashdeskList.Any(x => x.CashDeskType == 2)) //کیف وجهی پیش فرض
                cashDeskCode = cashdeskList.Find(x => x.CashDeskType == 2).Code;
            else if (cashdeskList.Count > 0)
                cashDeskCode = cashdeskList[0].Code;
            
            // Only the exact query value "1" marks a return sale; any other value or a missing ret
            // parameter means a normal sale.
            bool isReturned = GetQuery("ret") == "1";

            PosOpenCloseInfo posInfo = new PosOpenCloseInfo();
            
            List<CustomerParamModel> customerList = new List<CustomerParamModel>();
            string defaultCustomer = "";
            // The PosOpenCloseInfo created above is replaced here, so posInfo is null whenever the
            // service returns null, which is why both blocks that use it check for null first.
            posInfo = await SaleServices.GetUserPosSystemStateAsync();
            if (posInfo != null)
            {
                PosOpenClose posOpenClose = new PosOpenClose();
                // A session counts as open only when it has a positive Code and an empty
                // FinishDate; closed or never-opened sessions skip loading the session record,
                // customers and default customer.
                if (posInfo.Code > 0 && posInfo.FinishDate.IsEmpty())
                {
                    List<long> userList = new List<long>();
                    userList.Add(LoginInfo.UserCode.ToLong());
                    // Re-reads this session for the current user by its code, newest StartDate
                    // first, asking for one row; FirstOrDefault yields null when nothing matches,
                    // and then nothing below is filled in.
                    posOpenClose = (await SaleServices.GetAllPosOpenCloseListAsync(userList, "", "", $"WHERE Code = {posInfo.Code}", "StartDate  Desc", 1)).FirstOrDefault();

                    if (posOpenClose != null)
                    {
                        DateTime? date = posInfo.StartDate.ToDateTime();
                        // The local start text joins the system-format date and the full time with
                        // a space; when the date conversion gives null, both null-conditional
                        // parts add nothing and the result is a single space.
                        posInfo.StartDateLocal = date?.GetSystemDate() + " " + date?.GetFullTime();
                        posInfo.PosOpenClose = posOpenClose;

                        // Return sales skip loading the customer list and the default customer, so
                        // the view gets an empty list and an empty DefaultCustomer.
                        if (isReturned.Not())
                        {
                            customerList = await GeneralServices.GetCustomerListAsync(null, null, -1, null, null,  EnumManager.CustomerType.Customer);
                            defaultCustomer = await GeneralServices.GetKeyValueAsync("DefaultCustomer", "Public");
                        }

                    }
                }
            }

            result.PosInfo = posInfo;
            result.CustomerList = customerList;

            ViewBag.CashDeskCode = cashDeskCode;
            ViewBag.DefaultCustomer = defaultCustomer;

            if (posInfo != null)
            {
                // Return mode selects the session's CodeSanadSaleRet document type instead of
                // CodeSanadSale, while the store code is taken from CodeAnbar in both modes. Both
                // are set whenever posInfo is non-null, even for a closed session.
                ViewBag.DocumentTypeCode = isReturned? posInfo.CodeSanadSaleRet : posInfo.CodeSanadSale;
                ViewBag.StoreCode = posInfo.CodeAnbar;
            }
            
            return View(result);
        }

        public IActionResult Shop2()
        {            
            return View();
        }

        public async Task<IActionResult> Pony()
        {
            List<BankModel> bankList = await TrsServices.GetBankAccountListAsync(false);
            PosViewModel result = new PosViewModel()
            {
                BankList = bankList
            };

            // The currencyName query value is forwarded unchanged and may be empty; PonyCheque
            // below falls back to the base currency instead.
            ViewBag.CurrencyName = GetQuery("currencyName");

            return View(result);
        }

        public IActionResult ShopReserveList()
        {
            return View();
        }

        public IActionResult ShopCategeryProduct()
        {
            return View();
        }

        public IActionResult ShopProduct()
        {
            // The model is a plain string: the current fiscal year's start and end dates joined by
            // a comma.
            return View("ShopProduct", LoginInfo.CurrentYearFromDate + "," + LoginInfo.CurrentYearToDate);
        }

        public IActionResult ShopPrintList()
        {
            return View();
        }

        public IActionResult ShopCashOpenClose()
        {
            return View();
        }

        public IActionResult ShopCloseDocument()
        {
            return View();
        }

        public IActionResult ShopFeatureSelection()
        {
            return View();
        }

        public IActionResult ShopSerialSelection()
        {
            return View();
        }

        public IActionResult ShopProductInventory()
        {
            return View();
        }

        public IActionResult ShopReport()
        {
            return View();
        }
        #endregion

        public IActionResult UnitList()
        {
            return View();
        }

        public async Task<IActionResult> UnitSave()
        {
            UnitModel unit = new UnitModel();
            // Without a code query value the view gets an empty UnitModel; unlike shopping centers
            // and product groups, no code is pre-assigned.
            if (GetQuery("code").IsNotEmpty())
                unit = await SaleServices.GetUnitAsync(GetQuery("code").ToLong());

            return View(unit);
        }

        public IActionResult FindProduct()
        {
            return View();
        }

        public IActionResult FindCustomer()
        {
            return View();
        }

        public IActionResult GeneralDiscount()
        {
            return View();
        }

        public IActionResult BarcodePrint()
        {
            return View();
        }

        public IActionResult BaseFactorSelection()
        {
            return View();
        }

        public IActionResult EntrySerial()
        {
            return View();
        }

        public IActionResult ProductGroupList()
        {
            return View();
        }

        public IActionResult ProductGroupList2()
        {
            return View();
        }

        public async Task<IActionResult> ProductGroupSave()
        {
            ProductGroupModel productGroup = new ProductGroupModel();
            if (GetQuery("code").IsNotEmpty())
            {
                // The filter is a WHERE clause built from the code after conversion to long;
                // FirstOrDefault leaves productGroup null when no group matches.
                string condition = " WHERE Code = " + GetQuery("code").ToLong();
                productGroup = (await SaleServices.GetProductGroupListAsync(filter: condition)).FirstOrDefault();
            }
            else
            {
                long maxCode = await GeneralServices.GetMaxCodeAsync("Kala_Grp", "Code");
                productGroup.Code = maxCode;
            }

            ProductGroupSaveViewModel result = new ProductGroupSaveViewModel
            {
                ProductGroup = productGroup
            };
            return View(result);
        }

        public IActionResult PonyCheque()
        {
            string currencyName = GetQuery("currencyName");
            // An empty currencyName query value falls back to the login's base currency name.
            if (currencyName.IsEmpty())
            {
                currencyName = LoginInfo.BaseCurrencyName;
            }
            
            ViewBag.CurrencyName = currencyName;
            return View();
        }

        public IActionResult PreInvoiceSelection()
        {
            return View();
        }

        public async Task<IActionResult> ProductList()
        {
            List<PriceHeader> priceListCaption = await GeneralServices.GetCustomerPriceListAsync();
            return View(priceListCaption);
        }

        public IActionResult ProductSave()
        {
            return View();
        }

        /// <summary>
        /// A code of zero or less prepares a new product, prefilled with the Name query value and,
        /// when trade access is present, with accounting defaults; a positive code loads the stored
        /// product, optionally turned into a copy.
        /// </summary>
        public async Task<IActionResult> ProductSave2()
        {
            List<LockDetailModel> lockDetail = await GeneralServices.GetLockDetailAsync(LoginInfo.LockSerial);
            // Both flags come from the lock detail entries for the login's lock serial, and each
            // flag is true when any entry carries the matching code.
            bool serviceAccess = lockDetail.Any(x => x.Code == "415"); //سرویس
            bool tradeAccess = lockDetail.Any(x => x.Code == "392"); //بازرگانی

            List<StoreModel> storeList = await SaleServices.GetStoreListAsync();
            List<CodeNameModel> financeProductGroupList = await SaleServices.GetFinanceProductGroupListAsync();

            ProductModel product = new ProductModel();
            string productGroupId = "";
            long code = GetQuery("code").ToLong();
            List<ProductGroupModel> productGroupList = await SaleServices.GetProductGroupListAsync(sort: "FullNamePath");
            // Each group's Name is overwritten with its FullNamePath, so the list, already sorted
            // by that path, shows the full path text.
            foreach (ProductGroupModel item in  productGroupList)
            {
                item.Name = item.FullNamePath;
            }
            
            if (code <= 0)
            {
                if (tradeAccess)
                {
                    List<string> nameList = new List<string> { "MoainService", "TafsilService", "CostCenterService", "ProjectService" };
                    // The four service-account parameters are read in one call; each is then found
                    // by its Param name and converted with ToLong, and the name lookups below run
                    // only for codes above zero.
                    List<ConfigParamModel> accountConfig = await GeneralServices.GetConfigArrayAsync(nameList, false);
                    product.MoainCode = accountConfig.Find(x => x.Param == "MoainService").Value.ToLong();
                    product.TafsilCode = accountConfig.Find(x => x.Param == "TafsilService").Value.ToLong();
                    product.CostCenterCode = accountConfig.Find(x => x.Param == "CostCenterService").Value.ToLong();
                    product.ProjectCode = accountConfig.Find(x => x.Param == "ProjectService").Value.ToLong();
                    if (product.MoainCode > 0)
                    {
                        List<MoainLiteModel> moainList = await AccountingServices.GetMoainListAsync(-1, false, LoginInfo.CurrentYear, $"WHERE Code ={product.MoainCode}");
                        // An empty moain result leaves MoainName unset.
                        if (moainList.Count > 0)
                            product.MoainName = moainList[0].Name;
                    }

                    if (product.TafsilCode > 0 || product.CostCenterCode > 0 || product.ProjectCode > 0)
                    {
                        // One tafsil list fetch serves all three name lookups, because the tafsil,
                        // cost center and project codes are all matched against this same list.
                        List<TafsilViewModel> tafsilList = await AccountingServices.GetTafsilListAsync();
                        if (product.TafsilCode > 0)
                            product.TafsilName = tafsilList.Find(x => x.Code == product.TafsilCode).Name;
                        if (product.CostCenterCode > 0)
                            product.CostCenterName = tafsilList.Find(x => x.Code == product.CostCenterCode).Name;
                        if (product.ProjectCode > 0)
                            product.ProjectName = tafsilList.Find(x => x.Code == product.ProjectCode).Name;
                    }
                }

                product.Name = GetQuery("Name");
            }
            else
            {
                product = await SaleServices.GetProductAsync(code, null,false);
                // The group id is looked up from the loaded product's CodeGroup and is passed to
                // the view separately from the product.
                productGroupId = await SaleServices.GetProductGroupIdAsync(product.CodeGroup);
                // Copy mode keeps the loaded fields, takes a new Id from GetMaxProductIdAsync for
                // the same group, appends a translated marker in parentheses to the name and sets
                // Code to -1.
                if (GetQuery("isCopy").ToInt() == 1)
                {
                    product.Id = await SaleServices.GetMaxProductIdAsync(product.CodeGroup);
                    product.Name = product.Name + "(" + Translate.GetValue("کپی") + ")";
                    product.Code = -1;
                }
            }
            
            ProductViewModel result = new ProductViewModel()
            {
                TradeAccess = tradeAccess,
                ServiceAccess = serviceAccess,
                StoreList = storeList,
                Product = product,
                FinanceGroupList = financeProductGroupList,
                ProductGroupId = productGroupId,
                ProductGroupList = productGroupList,
            };
            return View(result);
        }
        
        public async Task<IActionResult> ProductFirstInventory()
        {
            // The store and unit lists are the only data the first-inventory form receives.
            List<StoreModel> storeList = await SaleServices.GetStoreListAsync();
            List<UnitModel> unitList = await SaleServices.GetUnitListAsync();

            ProductFirstInventoryViewModel result = new ProductFirstInventoryViewModel()
            {
                StoreList = storeList,
                UnitList = unitList
            };
            return View(result);
        }
        
        [NoAuthorized]
        public IActionResult Barcode(string code)
        {
            // The code value is rendered as a 142 by 78 barcode image, and the bytes are returned
            // directly with the image/jpeg content type rather than through a view.
            byte[] barcodeImage = global::Utils.Barcode.BarcodeGenerate(code, 142, 78);
            return new FileContentResult(barcodeImage, "image/jpeg");
        }
    }
}
