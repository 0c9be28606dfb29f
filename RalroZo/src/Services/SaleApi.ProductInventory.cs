/*
 * Exposes POST actions of the sale API for tax updates, product turnover, store accounting
 * documents, rounding settings, currency rates, factor settlements, import sample spreadsheets,
 * product listings with stock, and serial-number inventories. Each action forwards request fields
 * to SaleServices or GeneralServices and reshapes the returned rows into response models, often
 * copying fields one by one. Failures follow one pattern: an exception becomes an ErrorApiModel
 * built from an ErrorManager message plus the exception text, and a ResultModel with Result false
 * becomes one built by joining its message, description and code lists. Both kinds of error model
 * are returned through RaiseError. The serial actions take the year and its date range from
 * ConstManager.LoginInfo instead of the request.
 */
using RalroZo.Models;
using RalroZo.Utils;
using RalroZo.Dal;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObvoMex.Utils;
using System.Data;
using Utils;
using System.Linq;

namespace RalroZo.Services
{
    public partial class SaleApi : BaseApi
    {
        /// <summary>
        /// updated a  Tax by sale code
        /// </summary>
        /// <param name="model">Tax model</param>
        /// <returns>ResultModel</returns>
        [HttpPost]
        public async Task<ResultModel> UpdateTax([FromBody] TaxViewModel model)
        {
            // Declared outside the try so the failure branch after the catch can read the
            // service's error lists; it is definitely assigned there because the catch always
            // returns.
            ResultModel result;
            try
            {
                result = await SaleServices.UpdateTaxAsync(model);
                // Only a successful result is returned directly; a false Result falls through and
                // is converted into an error response below.
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                // Any exception from the service becomes an ErrorApiModel whose message is the
                // tax-edit error text from ErrorManager and whose description is the exception
                // message.
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorEditValueAdded.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            // Several service errors are merged into one: messages and descriptions are joined
            // with HTML line breaks and codes with commas, so messages A and B become "A<br />B".
            var errorResult = new ErrorApiModel()
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
                ErrorCode = result.ErrorCode.Join(",")
            };
            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Gets the product turnover list
        /// </summary>
        /// <param name="model">ProductTurnoverParamModel</param>
        /// <returns>List of ProductTurnoverModel</returns>
        [HttpPost]
        public async Task<List<ProductTurnoverModel>> GetProductTurnoverList(
            [FromBody] ProductTurnoverParamModel model)
        {
            try
            {
                var filter = model.Filter;
                var sort = model.Sort;
                // An empty filter, or one containing '^', is converted by
                // AppTools.GetCriteriaFromGrid with "Code" as its last argument; any other filter
                // is passed to the service unchanged.
                if (filter.IsEmpty() || filter.Contains("^"))
                    filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
                // When the sort mentions both Date and Local, every "Local" is removed, so
                // "DateLocal DESC" becomes "Date DESC"; other sort strings pass through untouched.
                if (sort.IsNotEmpty() && sort.Contains("Date") && sort.Contains("Local"))
                    sort = sort.Replace("Local", "");
                // Date range, product group, document flags, the adjusted filter and sort, and the
                // page number go straight to the service, and its list is returned as is.
                var result =
                    await SaleServices.GetProductTurnoverListAsync(
                        model.FromDate, model.ToDate, model.ProductGroupCode, model.HaveDocument,
                        model.AccDocumnetCode, filter, sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                // Exceptions here use the general ErrorPerformingOperation message rather than an
                // action-specific one.
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<ProductTurnoverModel>>(errorApi);
            }
        }

        /// <summary>
        /// Insert Store AccDocument For Factors
        /// </summary>
        /// <param name="model">InsertStoreAccDocumentParamModel</param>
        /// <returns>ResultModel</returns>
        [HttpPost]
        public async Task<ResultModel> InsertStoreAccDocument(
            [FromBody] InsertStoreAccDocumentParamModel model)
        {
            ResultModel result;
            try
            {
                // The selected factor article codes, the document date and the summary text are
                // handed to InsertStoreAccDocumentAsync as three separate arguments.
                result =
                    await SaleServices.InsertStoreAccDocumentAsync(
                        model.FactorArticleCodeList, model.DocumentDate, model.Summery);
                // A successful result is returned directly; a false Result drops through to the
                // joined-error response below.
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                // Exceptions are reported with the insert-store-document error message from
                // ErrorManager.
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorInsertStoreDocument.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            // Service-reported errors are merged the same way as in UpdateTax: line breaks between
            // messages and descriptions, commas between codes.
            var errorResult = new ErrorApiModel()
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
                ErrorCode = result.ErrorCode.Join(",")
            };
            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Delete Store AccDocument For AccDocumentCode
        /// </summary>
        /// <param name="model">AccDocumentCodeParamModel</param>
        /// <returns>ResultModel</returns>
        [HttpPost]
        public async Task<ResultModel> DeleteStoreAccDocument(
            [FromBody] AccDocumentCodeParamModel model)
        {
            ResultModel result;
            try
            {
                // Only the accounting document code is sent; success returns the service result
                // directly, and failure falls through to the joined-error response.
                result = await SaleServices.DeleteStoreAccDocumentAsync(model.AccDocumentCode);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                // Exceptions are reported with the delete-store-document error message from
                // ErrorManager.
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteStoreDocument.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel()
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
                ErrorCode = result.ErrorCode.Join(",")
            };
            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Gets a  Round
        /// </summary>
        /// <returns>RoundModel</returns>
        [HttpPost]
        public async Task<RoundModel> GetRound()
        {
            try
            {
                // Both settings are read by key with "Public", false and null as the remaining
                // arguments.
                var valueRound = await GeneralServices.GetKeyValueAsync(
                    "RoundingLimit", "Public", false, null);
                var statusRound = await GeneralServices.GetKeyValueAsync(
                    "AllowRoundingLimit", "Public", false, null);
                var result = new RoundModel();
                // RoundValue keeps the stored text unchanged.
                result.RoundValue = valueRound;
                // RoundStatus is true only when the stored value is exactly "1"; "0", empty, null
                // or "true" all give false.
                result.RoundStatus = statusRound == "1";
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<RoundModel>(errorApi);
            }
        }

        /// <summary>
        /// Gets a  currency rate
        /// </summary>
        /// <param name="model">GetCurrencyRateParamModel</param>
        /// <returns>CurrencyRateModel</returns>
        [HttpPost]
        public async Task<CurrencyRateModel> GetCurrencyRate(
            [FromBody] GetCurrencyRateParamModel model)
        {
            try
            {
                // The currency code and date go straight to the service, and its model is returned
                // without change.
                var result =
                    await SaleServices.GetCurrencyRateAsync(model.CurrencyCode, model.Date);
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<CurrencyRateModel>(errorApi);
            }
        }

        /// <summary>
        /// Gets a  List of SettlementModel
        /// </summary>
        /// <param name="model">CodeParamModel factorCode</param>
        /// <returns>List of SettlementModel</returns>
        [HttpPost]
        public async Task<List<SettlementModel>> GetFactorSettlement([FromBody] CodeParamModel model)
        {
            try
            {
                // get local settlement for an factor
                var list = await SaleServices.GetFactorTrsAsync(model.Code, null);
                var result = new List<SettlementModel>();
                // Each transaction row returned for the factor code becomes one SettlementModel,
                // kept in the same order; an empty list gives an empty result.
                foreach (var t in list)
                {
                    SettlementModel fs = new SettlementModel();
                    // Numeric fields are converted with -1 passed to ToLong or ToInt as the
                    // default, and the price with 0 passed to ToDecimal; text fields such as
                    // MoainCode are copied as they are.
                    fs.Trs_Type = t.TrsType.ToLong(-1);
                    fs.MHazineh = t.CostCenterCode.ToLong(-1);
                    fs.Project = t.ProjectCode.ToLong(-1);
                    fs.CodeMoain = t.MoainCode;
                    // CodeRiz and codelinkRiz both receive TrsArticleCode.
                    fs.CodeRiz = t.TrsArticleCode;
                    fs.codelinkRiz = t.TrsArticleCode;
                    fs.SandoghName = t.CashDeskName;
                    fs.Sumery = t.TrsArticleSummery;
                    fs.CodeNoeAmaliyat = t.TrsOperationType.ToInt(-1);
                    fs.Mablagh = t.Price.ToDecimal(0);
                    fs.CodeSandog = t.CashDeskCode.ToLong(-1);
                    fs.Tf4 = t.TafsilCode.ToLong(-1);
                    fs.Code_Paygri = t.TrackingCode;
                    fs.Date_Paygri = t.TrackingDate;
                    // Date_PaygriM goes through ToStringEmpty, unlike Date_Paygri, which is copied
                    // directly.
                    fs.Date_PaygriM = t.TrackingDateEn.ToStringEmpty();
                    fs.Code_Dastachak = t.ChequeBookCode.ToLong(-1);
                    fs.BankName = t.BankName;
                    fs.ChkBank = t.ChequeBookName;
                    fs.ChkTozihat = t.Summery;
                    fs.TelCheck = t.TelEtc;
                    fs.CodeBank = t.BankCode.ToLong(-1);
                    fs.CodeTh = t.CustomerCode;
                    fs.CODERIZKHARJCHEK = t.ChequeCode.ToLong(-1);
                    fs.TypeDesc = t.TrsTypeName;
                    // CodeAtfSanad and CodeSanads both receive TrsDocumentCode.
                    fs.CodeAtfSanad = t.TrsDocumentCode;
                    fs.CodeSanads = t.TrsDocumentCode;
                    fs.Factor_No = t.FactorSerial;
                    fs.Factor_Salmali = t.Year;
                    result.Add(fs);
                }

                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<SettlementModel>>(errorApi);
            }
        }

        /// <summary>
        /// sample  a file from key and download it .
        /// </summary>
        /// <param name="model">KeyParamModel with Key = Product / Customer</param>
        /// <returns>url of the sample file</returns>
        [HttpPost]
        public async Task<string> ExportFileSample([FromBody] KeyParamModel model)
        {
            // Key is compared case-sensitively. "Product" and "Customer" build header-only tables,
            // and any other key returns null without writing a file.
            if (model.Key == "Product")
            {
                // The table holds only column headers taken from TextManager, so the header texts
                // follow its current wording; the order of the Add calls is the column order in
                // the spreadsheet.
                var dt = new DataTable();
                dt.Columns.Add(TextManager.GetInstance().ProductId);
                dt.Columns.Add(TextManager.GetInstance().ProductName);
                dt.Columns.Add(TextManager.GetInstance().ProductBarcode);
                dt.Columns.Add(TextManager.GetInstance().ProductGroupCode);
                dt.Columns.Add(TextManager.GetInstance().ProductUnit);
                dt.Columns.Add(TextManager.GetInstance().ValueAdded);
                dt.Columns.Add(TextManager.GetInstance().Warehouse);
                dt.Columns.Add(TextManager.GetInstance().PurchasePrice);
                dt.Columns.Add(TextManager.GetInstance().SalePrice);
                dt.Columns.Add(TextManager.GetInstance().OrderPoint);
                dt.Columns.Add(TextManager.GetInstance().OrderAmount);
                dt.Columns.Add(TextManager.GetInstance().Shelf);
                dt.Columns.Add(TextManager.GetInstance().Manufacturer);
                dt.Columns.Add(TextManager.GetInstance().Model);
                dt.Columns.Add(TextManager.GetInstance().Description);
                // Both branches write the same sample.xlsx in the attachment folder, so each call
                // overwrites the previous sample.
                var outFile = System.IO.Path.Combine(ConstManager.AttachmentFolderPhysicallyAddress, "sample.xlsx");
                TeamTools.ExportExcel(dt, outFile);
                // The URL is the root URL plus temp_attachment/sample.xlsx, matching the file name
                // written above.
                return ContextManager.GetRootUrl + "temp_attachment/sample.xlsx";
            }

            if (model.Key == "Customer")
            {
                var dt = new DataTable();
                // The price list is fetched with -1 and empty strings for every argument; its
                // entry names become price columns placed after the fixed person columns.
                var priceList = await GeneralServices.GetCustomerPriceListAsync(-1, "", "", "", -1, "");
                dt.Columns.Add(TextManager.GetInstance().Row);
                dt.Columns.Add(TextManager.GetInstance()._True);
                dt.Columns.Add(TextManager.GetInstance().PersonName);
                dt.Columns.Add(TextManager.GetInstance().PersonGroupCode);
                dt.Columns.Add(TextManager.GetInstance().TafsilGroupCode);
                dt.Columns.Add(TextManager.GetInstance().TafsilId);
                dt.Columns.Add(TextManager.GetInstance().NationalCode);
                dt.Columns.Add(TextManager.GetInstance().EconomicCode);
                dt.Columns.Add(TextManager.GetInstance().Model);
                dt.Columns.Add(TextManager.GetInstance().Tel);
                dt.Columns.Add(TextManager.GetInstance().Email);
                dt.Columns.Add(TextManager.GetInstance().PostalCode);
                dt.Columns.Add(TextManager.GetInstance().ProvinceCode);
                dt.Columns.Add(TextManager.GetInstance().CityCode);
                dt.Columns.Add(TextManager.GetInstance().Address);
                dt.Columns.Add(TextManager.GetInstance().Customer);
                dt.Columns.Add(TextManager.GetInstance().Supplier);
                dt.Columns.Add(TextManager.GetInstance().Staff);
                dt.Columns.Add(TextManager.GetInstance().Intermediary);
                dt.Columns.Add(TextManager.GetInstance().DebtCeiling);
                dt.Columns.Add(TextManager.GetInstance().BankAccountNumber);

                // Entries 1 to 6 are used and entry 0 is skipped, so the list must hold at least
                // seven items.
                dt.Columns.Add(priceList[1].Name);
                dt.Columns.Add(priceList[2].Name);
                dt.Columns.Add(priceList[3].Name);
                dt.Columns.Add(priceList[4].Name);
                dt.Columns.Add(priceList[5].Name);
                dt.Columns.Add(priceList[6].Name);
                dt.Columns.Add(TextManager.GetInstance().Description);
                
                // A Currency column is appended last, after Description, only when the login info
                // reports a currency system.
                if (BaseApi.LoginInfo.HasCurrencySystem) 
                { 
                  dt.Columns.Add(TextManager.GetInstance().Currency); 
                }
                
                var outFile = System.IO.Path.Combine(ConstManager.AttachmentFolderPhysicallyAddress, "sample.xlsx");
                TeamTools.ExportExcel(dt, outFile);
                return ContextManager.GetRootUrl + "temp_attachment/sample.xlsx";
            }

            return null;
        }

        /// <summary>
        /// Gets All Products with Filter , Sort , Pagination
        /// </summary>
        /// <param name="model">GetAllProductParamModel</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<List<AllProductModel>> GetAllProduct(
            [FromBody] GetAllProductParamModel model)
        {
            try
            {
                var result = new List<AllProductModel>();
                var productList = await SaleServices.GetProductListAsync(model.Filter, model.Sort, model.PageNo);
                // An empty page returns an empty list before any stock query is made.
                if (!productList.Any()) return result;

                // Builds an IN clause from the page's product Ids, quoting each one and doubling
                // any single quotes inside it. Ids P1 and O'K give " WHERE ProductId IN
                // ('P1','O''K')", and a null Id becomes ''.
                var filter = " WHERE ProductId IN (" +
                             productList.Select(x => "'" + x.Id?.Replace("'", "''") + "'").Join(",") +
                             ")";
                // Stock is requested for the request's Year when Year.ToLong(-1) is positive;
                // otherwise the login's current year is used. For example, Year "0" falls back.
                var listStock = await SaleServices.GetProductStockGrpStoreAsync(null, "",
                    model.Year.ToLong(-1) <= 0L ? ConstManager.LoginInfo.CurrentYear : model.Year.ToLong(-1),
                    filter, "", -1, new List<CodeNameModel>(), true);
                foreach (var item in productList)
                {
                    var productModel = new AllProductModel();
                    productModel.__RowNo_ = item.__RowNo_;
                    productModel.__RC = item.__RC;

                    productModel.Unit = item.UnitCode;
                    productModel.Tozihat = item.Summery;
                    productModel.Shenaseh = item.Id;
                    productModel.Sefaresh_Min = item.OrderCountDefault.ToInt(-1);
                    productModel.Sefaresh_Max = item.OrderCountMax.ToInt(-1);
                    productModel.Code = item.Code;
                    productModel.Code_grp = item.CodeGroup;
                    productModel.NameGrp = item.NameGroup;
                    productModel.NameUnit = item.UnitName;
                    // ParentCode repeats CodeGroup, the same value assigned to Code_grp.
                    productModel.ParentCode = item.CodeGroup;
                    productModel.IsServices = item.IsServices;
                    productModel.CanSale = item.CanSale;
                    productModel.Name = item.Name;
                    productModel.BuyPrice = item.BuyPrice.ToStringEmpty();
                    productModel.Gafaseh = item.Shelf;
                    productModel.Made = item.Made;
                    productModel.Model = item.Model;
                    // Price is normalized through ToDecimal(0) before formatting, while BuyPrice
                    // is copied as text with ToStringEmpty.
                    productModel.Price = item.SalePrice.ToDecimal(0).ToString();

                    productModel.PicThumb = item.PicThumb.ToStringEmpty();

                    // Stock rows are matched to the product by converting ProductCode to a number
                    // and comparing it with Code; this scans the whole stock list once per
                    // product.
                    var listStockFilter = listStock.FindAll(x => x.ProductCode.ToLong(-1) == productModel.Code);
                    var stockList = new List<StockModel>();
                    foreach (var stock in listStockFilter)
                    {
                        var anbarInventory = new StockModel();
                        anbarInventory.Count = stock.Amount;
                        anbarInventory.AnbarName = stock.StoreName;
                        anbarInventory.AnbarCode = stock.StoreCode;
                        anbarInventory.Code_Kala = stock.ProductCode.ToInt(-1);
                        anbarInventory.Shenaseh = stock.ProductId;
                        stockList.Add(anbarInventory);
                    }

                    // A product with no stock rows gets an empty Stock list, not null.
                    productModel.Stock = stockList;
                    result.Add(productModel);
                }

                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<AllProductModel>>(errorApi);
            }
        }

        /// <summary>
        /// Gets a  Inventory Serial by Products
        /// </summary>
        /// <param name="model">GetSerialByProductIdParamModel</param>
        /// <returns>List of ProductStoreSerialsInventoryModel</returns>
        [HttpPost]
        public async Task<List<ProductStoreSerialsInventoryModel>>
            GetSerialByProductId([FromBody] GetSerialByProductIdParamModel model)
        {
            try
            {
                var result = new List<ProductStoreSerialsInventoryModel>();
                // The from date starts at 00:00:00 and the to date ends at 23:59:59, so the whole
                // last day of the login year is included.
                var year = ConstManager.LoginInfo.CurrentYear;
                var fromDate = ConstManager.LoginInfo.CurrentYearFromDate + " 00:00:00";
                var toDate = ConstManager.LoginInfo.CurrentYearToDate + " 23:59:59";
                foreach (var storeCode in model.StoreCodes)
                {
                    // One report call is made per store, with 7 as the first argument and the
                    // store code; its rows are then split by product.
                    var serialResult = await SaleServices.GetStoreReportHybridBrowsingAsync(7, year, year, fromDate, toDate, storeCode,
                        -1, -1, -1, -1, -1, "", false, "WHERE 1=1", "Code", -1, null);
                    var inventories = new List<ProductInventoryModel>();
                    var storeInventory = new ProductStoreSerialsInventoryModel();
                    // Products are processed in request order; a duplicated ProductId adds its
                    // serials twice.
                    foreach (var productId in model.ProductIds)
                    {
                        var serials = serialResult.Where(x => x.ProductId == productId).ToList();
                        foreach (var serial in serials)
                        {
                            var inventory = new ProductInventoryModel();
                            // Rows with no serial number are skipped; Remained is converted with
                            // -1 as the default count.
                            if (serial.ProductSerialNumber.IsNotEmpty())
                            {
                                inventory.SerialNumber = serial.ProductSerialNumber;
                                inventory.ProductId = productId;
                                inventory.Count = serial.Remained.ToInt(-1);
                                inventories.Add(inventory);
                            }
                        }
                    }
                    // Every requested store gets an entry, even when its Inventory list is empty.
                    storeInventory.StoreCode = storeCode;
                    storeInventory.Inventory = inventories;

                    result.Add(storeInventory);
                }

                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<ProductStoreSerialsInventoryModel>>(errorApi);
            }
        }

        /// <summary>
        /// Gets a  Serials by Customer
        /// </summary>
        /// <param name="model">GetSerialByCustomerParamModel</param>
        /// <returns>List of CustomerSerialsModel</returns>
        [HttpPost]
        public async Task<List<CustomerSerialsModel>>
            GetSerialByCustomer([FromBody] GetSerialByCustomerParamModel model)
        {
            try
            {
                var result = new List<CustomerSerialsModel>();
                var year = ConstManager.LoginInfo.CurrentYear;
                long? branchCode = ConstManager.LoginInfo.BranchCode;
                var fromDate = ConstManager.LoginInfo.CurrentYearFromDate + " 00:00:00";
                var toDate = ConstManager.LoginInfo.CurrentYearToDate + " 23:59:59";
                // A first report call with 1 as the first argument and store code -1 yields rows
                // whose Code and Name are used as the store code and name for this customer and
                // document type.
                var resultStore = await SaleServices.GetStoreReportHybridBrowsingAsync(1, year, year, fromDate, toDate,
                    -1, -1, model.DocumentTypeCode, model.CustomerCode, -1, -1, "", false, "where 1=1", "Code", -1, null);

                foreach (var item in resultStore)
                {
                    var storeInventory = new CustomerSerialsModel();
                    var storeCode = item.Code;
                    var storeName = item.Name;
                    // For each store row, a second call with 7 as the first argument lists serial
                    // rows, so the number of service calls grows with the number of stores.
                    var resultSerial = await SaleServices.GetStoreReportHybridBrowsingAsync(7, year, year, fromDate,
                        toDate, storeCode, -1, model.DocumentTypeCode, model.CustomerCode, -1, -1, "", false,
                        "where 1=1", "Code", -1, null);
                    // Stores without serial rows are left out of the result.
                    if (resultSerial.Count > 0)
                    {
                        var inventories = new List<string>();
                        foreach (var serial in resultSerial)
                        {
                            // Serial numbers are added as they come, including empty ones, unlike
                            // GetSerialByProductId, which skips them.
                            inventories.Add(serial.ProductSerialNumber);
                        }

                        storeInventory.StoreCode = storeCode;
                        storeInventory.StoreName = storeName;
                        storeInventory.Serials = inventories;

                        result.Add(storeInventory);
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<CustomerSerialsModel>>(errorApi);
            }
        }
    }
}
