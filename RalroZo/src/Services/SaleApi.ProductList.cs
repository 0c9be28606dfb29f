/*
 * Partial-class endpoints that serve product lists, product detail, stock, unit prices, product
 * images and barcode templates, each accepting a POST body and delegating the data work to
 * SaleServices. The list endpoints share one pattern: a grid filter (empty or containing "^") is
 * turned into criteria, an optional search term is appended as an extra condition, and a default
 * sort is used when none is given. Product detail calls SaveProductImage first so the thumbnail
 * URL can point at a cached file, or at a placeholder when no picture exists. Every endpoint
 * catches any exception and hands an ErrorApiModel to RaiseError instead of letting it propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
using Microsoft.AspNetCore.Mvc;
using Utils;

namespace RalroZo.Services
{
    public partial class SaleApi : BaseApi
    {
        /// <summary>
        /// Returns one page of products. A filter that is empty or contains "^" is grid syntax and
        /// is rebuilt through GetCriteriaFromGrid with "Code" as the key column; any other filter
        /// text is passed on as written. A search term is appended in parentheses as an AND
        /// condition over Id and Name. The sort falls back to "Id DESC".
        /// </summary>
        [HttpPost]
        public async Task<List<ProductModel>> GetProductList([FromBody]FilterComboParamModel model)
        {
            try
            {
                var filter = model.Filter;
                if (filter.IsEmpty() || filter.Contains("^"))
                    filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
                if (model.Search.IsNotEmpty())
                    filter += " AND (" + AppTools.GetFilterCombo(model.Search, "Id", "Name") + ")";
                var sort = model.Sort.IsEmpty()
                    ? "Id DESC"
                    : model.Sort;
                var result = await SaleServices.GetProductListAsync(filter, sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                // The generic operation-failed message goes in Message and the exception's own
                // text in Description. The same error shape is repeated in every catch below.
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<ProductModel>>(errorApi, null);
            }
        }

        /// <summary>
        /// Returns a page of lightweight products, each with all of its barcodes attached. A
        /// selected code is forced into the result and sorted to the top, so a combo box can still
        /// show its current value when that row falls outside the filter or the page.
        /// </summary>
        [HttpPost]
        public async Task<List<ProductLiteWithBarcodeModel>> GetProductLiteList([FromBody]GetProductLiteListParamModel model)
        {
            try
            {
                var filter = model.Filter;
                var sort = model.Sort.IsEmpty()
                    ? "Code DESC"
                    : model.Sort;
                if (filter.IsEmpty() || filter.Contains("^"))
                    filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
                if (model.Search.IsNotEmpty())
                    filter += " and (" + AppTools.GetFilterCombo(model.Search, "Id", "Name") + ")";
                // Single quotes are doubled so the code stays inside the N'...' literal built
                // below; for example O'1 becomes O''1.
                var selectedCode = model.SelectedCode.IsNotEmpty() ? model.SelectedCode.Replace("'", "''") : model.SelectedCode;
                // The clause is appended with OR after the AND search clause, and AND binds
                // tighter, so it reads as (filter AND search) OR Code = selected. The selected row
                // therefore matches whatever the filter says.
                if (model.SelectedCode.IsNotEmpty())
                    filter += " or Code = N'" + selectedCode + "'";
                // Prepends a CASE key that ranks the selected row 0 and every other row 1. With
                // SelectedCode "12" and no sort given, the sort becomes "(CASE WHEN code = N'12'
                // THEN 0 ELSE 1 END),Code DESC".
                sort = model.SelectedCode.IsNotEmpty() ? "(CASE WHEN code = N'" + selectedCode + "' THEN 0 ELSE 1 END)," + sort : sort;

                var result = await SaleServices.GetProductItemListAsync(model.ProductGroupCode.ToLong(), model.Service,
                    model.StoreCode, filter, sort, model.PageNo);

                // The full barcode list is loaded once and grouped by product code. This replaces
                // a separate lookup for each product.
                var barcodeList = await SaleServices.GetBarcodeListAsync();
                var barcodeDictionary = new Dictionary<long, List<BarcodeModel>>();
                // A product code that does not parse becomes -1, so all such barcodes collect
                // under the key -1.
                foreach (var item in barcodeList)
                    if (barcodeDictionary.ContainsKey(item.ProductCode.ToLong(-1)))
                        barcodeDictionary[item.ProductCode.ToLong(-1)].Add(item);
                    else
                        barcodeDictionary.Add(item.ProductCode.ToLong(-1), new List<BarcodeModel> { item });
                // Products without barcodes get an empty list instead of null, so callers can
                // iterate Barcodes without a check.
                foreach (var item in result)
                {
                    var barcodeInfo = barcodeDictionary.ContainsKey(item.Code)
                        ? barcodeDictionary[item.Code]
                        : new List<BarcodeModel>();
                    item.Barcodes = barcodeInfo;
                }
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<ProductLiteWithBarcodeModel>>(errorApi, null);
            }
        }

        /// <summary>
        /// Makes sure the product's picture exists as a .jpg in the image folder and returns the id
        /// used for the file name. It returns an empty string when the service has no picture. The
        /// detail endpoints rely on that empty result to choose the placeholder image.
        /// </summary>
        [HttpPost]
        public async Task<string> SaveProductImage([FromBody]ProductIdParamModel model)
        {
            try
            {
                var productId = model.ProductId;
                // Only the part before the first dash names the file. "1052-3" and "1052-7"
                // therefore share 1052.jpg.
                if (productId.Contains("-"))
                    productId = productId.Split('-')[0];
                var pathName = ConstManager.ProductImageFolderPhysicallyAddress + "\\" + productId + ".jpg";

                // A file already on disk is reused, so the database picture is fetched only the
                // first time.
                if (System.IO.File.Exists(pathName))
                    return productId;

                var byteImage = await SaleServices.GetProductPictureAsync(productId);
                if (byteImage != null)
                {
                    System.IO.File.WriteAllBytes(pathName, byteImage);
                    return productId;
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<string>(errorApi, null);
            }
        }

        /// <summary>
        /// Lists the units and their prices for one product from the given price list. An empty
        /// ProductId returns an empty list without calling the service.
        /// </summary>
        [HttpPost]
        public async Task<List<KalaPriceModel>> GetProductUnitList([FromBody]GetProductUnitListParamModel model)
        {
            try
            {
                var kalaList = new List<KalaPriceModel>();
                if (model.ProductId.IsNotEmpty())
                {
                    var documentType = new DocumentTypeDto {Code = model.DocumentTypeCode.ToLong()};
                    // SetChildAsync is awaited before StateInOut is read, because the document
                    // type is built from its code alone. A StateInOut of 1 selects input prices.
                    await documentType.SetChildAsync();
                    var isInput = documentType.StateInOut == 1;
                    var result =
                        await SaleServices.GetProductUnitPriceListAsync(model.PriceListCode.ToLong(), isInput,
                            model.ProductId);
                    foreach (var item in result)
                    {
                        // Each unit row is copied into KalaPriceModel: Ratio goes to ZaribTabdil,
                        // and the price is passed as text through ToString().
                        var kalaModel = new KalaPriceModel()
                        {
                            Name = item.UnitName,
                            Code = item.UnitCode,
                            ZaribTabdil = item.Ratio,
                            DecimalCount = item.UnitDecimalCount,
                            NewPrice = item.Price.ToString()
                        };
                        kalaList.Add(kalaModel);
                    }
                }
                return kalaList;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<KalaPriceModel>>(errorApi, null);
            }
        }

        /// <summary>
        /// Builds the shop detail for one product: average and last prices, stock in the given
        /// store, unit name and thumbnail URL. An empty ProductId returns an empty model.
        /// </summary>
        [HttpPost]
        public async Task<ProductShopDetailModel> GetProductShopDetail([FromBody]GetProductShopDetailParamModel model)
        {
            try
            {
                var productId = model.ProductId;
                var result = new ProductShopDetailModel();
                if (productId.IsNotEmpty())
                {
                    // In shop mode, a missing or non-positive document type is replaced with the
                    // one from GetTopDocumentTypeAsync. That choice then decides whether input or
                    // output figures are used.
                    if (model.DocumentTypeCode.ToLong() <= 0L && model.IsShopMode)
                        model.DocumentTypeCode = await SaleServices.GetTopDocumentTypeAsync();

                    var documentType = new DocumentTypeDto() { Code = model.DocumentTypeCode.ToLong() };
                    await documentType.SetChildAsync();

                    var data = await SaleServices.GetProductShopDetailAsync(productId, model.StoreCode.ToLong(),
                        documentType.StateInOut == 1);

                    // Calling SaveProductImage here caches the picture on disk before the URL is
                    // built. An empty return selects img/product.png under the root URL.
                    var productIdImage = await SaveProductImage(new ProductIdParamModel { ProductId = productId });
                    result.PicThumb = ObvoMex.Utils.ContextManager.GetRootUrl + (
                        productIdImage.IsEmpty()
                        ? "img/product.png"
                        : ConstManager.ProductImageFolderPath + "/" + (productId.Contains("-") ? productId.Split('-')[0] : productId) + ".jpg"
                        );
                    result.AvgPriceIn = data.AvgPriceIn;
                    result.AvgPriceOut = data.AvgPriceOut;
                    // Only the Fi part of each last-price record is copied, so this model gets no
                    // currency rate.
                    result.LastFi = data.LastFi.Fi;
                    result.LastPriceIn = data.LastPriceIn.Fi;
                    result.LastPriceOut = data.LastPriceOut.Fi;
                    result.StoreStock = data.StoreStock;
                    result.UnitName = data.UnitName;
                }
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel {Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex)};
                return RaiseError<ProductShopDetailModel>(errorApi, null);
            }
        }

        /// <summary>
        /// Variant of the shop detail whose model comes straight from the service, and which also
        /// takes customer and unit codes. Unlike GetProductShopDetail, it loads the document type
        /// only when its code is positive; otherwise StateInOut is taken from the request as sent.
        /// </summary>
        [HttpPost]
        public async Task<ProductShopDetail2Model> GetProductShopDetailCurrency([FromBody]GetProductShopDetailParamModel model)
        {
            try
            {
                var productId = model.ProductId;
                var result = new ProductShopDetail2Model();
                if (productId.IsNotEmpty())
                {
                    if (model.DocumentTypeCode.ToLong() <= 0L && model.IsShopMode)
                        model.DocumentTypeCode = await SaleServices.GetTopDocumentTypeAsync();

                    if (model.DocumentTypeCode.ToLong() > 0)
                    {
                        var documentType = new DocumentTypeDto() { Code = model.DocumentTypeCode.ToLong() };
                        await documentType.SetChildAsync();
                        model.StateInOut = documentType.StateInOut;
                    }

                    // This call replaces the empty model created above. The thumbnail is set on
                    // the returned object afterwards.
                    result = await SaleServices.GetProductShopDetailAsync(productId, model.StoreCode.ToLong(), model.StateInOut == 1, model.CustomerCode, model.UnitCode);

                    var productIdImage = await SaveProductImage(new ProductIdParamModel { ProductId = productId });
                    result.PicThumb = ObvoMex.Utils.ContextManager.GetRootUrl + (
                        productIdImage.IsEmpty()
                        ? "img/product.png"
                        : ConstManager.ProductImageFolderPath + "/" + (productId.Contains("-") ? productId.Split('-')[0] : productId) + ".jpg"
                        );
                }
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ProductShopDetail2Model>(errorApi, null);
            }
        }

        /// <summary>
        /// Returns average and last prices for a product, unit and property combination. The last
        /// prices are converted to base currency by multiplying Fi by CurrencyRate.
        /// </summary>
        [HttpPost]
        public async Task<PriceStatModel> GetProductPriceStatByProperty([FromBody]ProductPriceStatByPropertyParamModel model)
        {
            try
            {
                var data = await SaleServices.GetProductPriceStatByPropertyAsync(null, model.ProductId, model.UnitCode, model.PropertyList);
                var result = new PriceStatModel();
                result.AvgPriceIn = data.AvgPriceIn;
                result.AvgPriceOut = data.AvgPriceOut;
                // The product is rounded to the base currency's decimal count: Fi 12.34 at rate 2
                // with one decimal gives 24.68, which rounds to 24.7.
                result.LastPriceIn = Math.Round(
                    data.LastPriceIn.Fi * data.LastPriceIn.CurrencyRate,
                    ConstManager.LoginInfo.BaseCurrencyDecimalCount);
                result.LastPriceOut = Math.Round(
                    data.LastPriceOut.Fi * data.LastPriceOut.CurrencyRate,
                    ConstManager.LoginInfo.BaseCurrencyDecimalCount);
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<PriceStatModel>(errorApi, null);
            }
        }

        /// <summary>
        /// Merges two stock queries per store that differ only in the final flag. Amounts from the
        /// false query become PreInvoiceAmount on the matching store row from the true query.
        /// </summary>
        [HttpPost]
        public async Task<List<ProductStockGrpStore>> GetStoreStockByProperty([FromBody]ProductByPropertyParamModel model)
        {
            try
            {
                var invoiceData = await SaleServices.GetProductStockGrpStoreAsync(null, model.ProductId,
                    ConstManager.LoginInfo.CurrentYear, "", "", -1, model.PropertyList, true);
                var preInvoiceData = await SaleServices.GetProductStockGrpStoreAsync(null, model.ProductId,
                    ConstManager.LoginInfo.CurrentYear, "", "", -1, model.PropertyList, false);
                // Each second-query row is matched by StoreCode, and when several rows match only
                // the first is updated. The amount is stored as an absolute value, so -3 becomes
                // 3.
                foreach (var item in preInvoiceData)
                {
                    var invoiceItem = invoiceData.Where(x => x.StoreCode == item.StoreCode).ToList();
                    if (invoiceItem.Count > 0)
                        invoiceItem[0].PreInvoiceAmount = Math.Abs(item.Amount);
                    else
                    {
                        // A store found only in the second query is added with Amount 0. For
                        // example, store 5 with Amount -3 is appended as Amount 0 and
                        // PreInvoiceAmount 3.
                        item.PreInvoiceAmount = Math.Abs(item.Amount);
                        item.Amount = 0;
                        invoiceData.Add(item);
                    }
                }

                return invoiceData;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<ProductStockGrpStore>>(errorApi, null);
            }
        }

        /// <summary>
        /// Returns one page of per-store stock for a product, mapped field by field into
        /// StockModel. The default sort is "ProductId".
        /// </summary>
        [HttpPost]
        public async Task<List<StockModel>> GetStoreStock([FromBody]GetStoreStockParamModel model)
        {
            try
            {
                var filter = model.Filter;
                var sort = model.Sort.IsEmpty()
                    ? "ProductId"
                    : model.Sort;
                if (filter.IsEmpty() || filter.Contains("^"))
                    filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");

                // A missing or non-positive Year falls back to the login's current year. An empty
                // property list is passed, and the last flag is true.
                var data = await SaleServices.GetProductStockGrpStoreAsync(null, model.ProductId,
                    model.Year.ToLong(-1) <= 0L ? ConstManager.LoginInfo.CurrentYear : model.Year.ToLong(-1), filter, sort, model.PageNo, new List<CodeNameModel>(), true);
                var result = new List<StockModel>();
                foreach (var dataItem in data)
                {

                    var item = new StockModel();
                    item.AnbarCode = dataItem.StoreCode;
                    item.AnbarName = dataItem.StoreName;
                    // ProductCode is narrowed to an int for Code_Kala. The __RC and __RowNo_
                    // paging fields are carried over unchanged.
                    item.Code_Kala = dataItem.ProductCode.ToInt();
                    item.Count = dataItem.Amount;
                    item.Shenaseh = dataItem.ProductId;
                    item.UnitName = dataItem.UnitName;
                    item.CodePart = dataItem.CodePart;
                    item.__RC = dataItem.__RC;
                    item.__RowNo_ = dataItem.__RowNo_;
                    result.Add(item);
                }

                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<StockModel>>(errorApi, null);
            }
        }

        /// <summary>
        /// Returns a page of products with stock for a store and date. Filter and sort handling is
        /// the same as in GetStoreStock, but this endpoint has no search term.
        /// </summary>
        [HttpPost]
        public async Task<List<ProductWithStockModel>> GetProductListWithStock([FromBody]GetProductListWithStockParamModel model)
        {
            try
            {
                var filter = model.Filter;
                var sort = model.Sort.IsEmpty()
                    ? "ProductId"
                    : model.Sort;
                if (filter.IsEmpty() || filter.Contains("^"))
                    filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
                var result = await SaleServices.GetProductListWithStockAsync(model.StoreCode, model.Date, filter, sort,
                    model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<ProductWithStockModel>>(errorApi, null);
            }
        }

        /// <summary>
        /// Passes the price list, the discount list and the products to be printed through to the
        /// service, and returns its result unchanged.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertTempBarcode([FromBody]PrintBarcodeParamModel model)
        {
            try
            {
                var result = await SaleServices.InsertTempBarcodeAsync(model.PriceListCode, model.DiscountListCode, model.Product);
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi, null);
            }
        }

        /// <summary>
        /// Returns the product groups from GetFinanceProductGroupListAsync as code/name pairs, with
        /// no filtering.
        /// </summary>
        [HttpPost]
        public async Task<List<CodeNameModel>> GetTaxProductGroup()
        {
            try
            {
                var result = await SaleServices.GetFinanceProductGroupListAsync();
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<CodeNameModel>>(errorApi, null);
            }
        }

        /// <summary>
        /// Inserts a barcode template and returns the service result only on success. A result
        /// whose Result is false leaves the try block and is reported through RaiseError below.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertBarcodeTemplate([FromBody]BarcodeTemplateModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.InsertBarcodeTemplateAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi, null);
            }
            // Reached only when the service returned Result false without throwing. Its message
            // and description lists are each joined with "<br />" for display as HTML.
            var errorResult = new ErrorApiModel { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />") };
            return RaiseError<ResultModel>(errorResult, null);
        }
        /// <summary>
        /// Same flow as InsertBarcodeTemplate, except that it updates an existing template. A false
        /// Result is turned into an error with the joined messages.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateBarcodeTemplate([FromBody]BarcodeTemplateModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.UpdateBarcodeTemplateAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi, null);
            }
            var errorResult = new ErrorApiModel { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />") };
            return RaiseError<ResultModel>(errorResult, null);
        }
        /// <summary>
        /// Loads one template by code. Convert.ToInt64 throws on non-numeric text, which the catch
        /// turns into an error response, and an unknown code returns null through FirstOrDefault.
        /// </summary>
        [HttpPost]
        public async Task<BarcodeTemplateModel> GetBarcodeTemplate([FromBody]CodeParamModel model)
        {
            try
            {
                var result = (await SaleServices.GetBarcodeTemplateListAsync("WHERE Code =" + Convert.ToInt64(model.Code))).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<BarcodeTemplateModel>(errorApi, null);
            }
        }
        /// <summary>
        /// Returns every barcode template, since no WHERE clause is passed here.
        /// </summary>
        [HttpPost]
        public async Task<List<BarcodeTemplateModel>> GetBarcodeTemplateList()
        {
            try
            {
                var result = await SaleServices.GetBarcodeTemplateListAsync();
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<BarcodeTemplateModel>>(errorApi, null);
            }
        }

        /// <summary>
        /// Deletes a template by its code and returns the service result as it comes back, with no
        /// check of its Result flag.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteBarcodeTemplate([FromBody]CodeParamModel model)
        {
            try
            {
                var result = await SaleServices.DeleteBarcodeTemplateAsync(model.Code);
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi, null);
            }
        }
    }
}
