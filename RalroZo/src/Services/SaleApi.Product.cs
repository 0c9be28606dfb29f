/*
 * Exposes the product endpoints of the SaleApi controller, each passing its request model to a
 * SaleServices call. Every endpoint catches exceptions and turns them into an ErrorApiModel, which
 * carries an ErrorManager message, the exception text and a GetErrorNumber code, and is handed to
 * RaiseError. DeleteProduct also edits the product-group JSON file and removes the product's
 * image, but only after the service reports success. GetProductPrices loads price, tax, discount,
 * barcode and serial lists once and groups them into dictionaries. It then uses those dictionaries
 * to fill in each price row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System.IO;
using Utils;
using RalroZo.Utils;
using RalroZo.Models;
using RalroZo.Dal;

namespace RalroZo.Services
{
    public partial class SaleApi : BaseApi
    {
        /// <summary>
        /// A successful service result is returned as is. A result with Result false drops out of
        /// the try block and is turned into an error built from its own message lists.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateProduct([FromBody]ProductParamModel model)
        {
            // Declared outside the try block so that the code after the catch can read the error
            // lists of a failed result.
            ResultModel result;
            try
            {
                result = await SaleServices.UpdateProductAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditProduct.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            // Joins the message lists with HTML line breaks, so messages "A" and "B" become "A<br
            // />B".
            var errorResult = new ErrorApiModel {Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />") };
            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// When the service delete succeeds, its ReturnValue is taken as the product code. That
        /// code is removed from every product group in the group file, and the product's image file
        /// is deleted.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteProduct([FromBody]StrIdParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.DeleteProductAsync(model.Id);
                if (result.Result)
                {
                    var jsonText = "";
                    var json = "";
                    // This one number is used both as the value removed from the groups and as the
                    // image file name.
                    var productCode = result.ReturnValue.ToLong(-1);

                    // The file is read after the service delete has already succeeded. If the read
                    // or later file work throws, the catch still reports ErrorDeleteProduct.
                    jsonText = await System.IO.File.ReadAllTextAsync(ConstManager.ProductGroupFilePhysicallyAddress);
                    if (jsonText.IsNotEmpty())
                    {
                        // Remove is called once on each group's Products collection, so groups
                        // that do not contain the code are left unchanged.
                        var lstGroupProduct = JsonConvert.DeserializeObject<List<LocalProductGroupModel>>(jsonText).ToList();

                        foreach (var list in lstGroupProduct.Select(x => x.Products))
                            list.Remove(productCode);

                        json = JsonConvert.SerializeObject(lstGroupProduct);
                    }

                    // The file is rewritten only when its text was not empty, so an empty group
                    // file is left as it is.
                    if (jsonText.IsNotEmpty())
                        System.IO.File.WriteAllText(ConstManager.ProductGroupFilePhysicallyAddress, json);

                    // The path is built as folder + "\\" + code + ".jpg"; for example, code 1205
                    // gives "...\1205.jpg". File.Delete does not throw when that file is absent.
                    System.IO.File.Delete(ConstManager.ProductImageFolderPhysicallyAddress + "\\" + productCode+".jpg");

                    return result;
                }

            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteProduct.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />") };
            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Passes Code, Id and the GetImage flag through and returns the service result without
        /// checking it.
        /// </summary>
        [HttpPost]
        public async Task<ProductModel> GetProduct([FromBody]GetProductParamModel model)
        {
            try
            {
                var result = await SaleServices.GetProductAsync(model.Code, model.Id, model.GetImage);
                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };
                return RaiseError<ProductModel>(errorApi);
            }
        }

        /// <summary>
        /// Returns the service value as a string without converting it.
        /// </summary>
        [HttpPost]
        public async Task<string> GetMaxProductId([FromBody]ProductGroupCodeParamModel model)
        {
            try
            {
                var maxCode = await SaleServices.GetMaxProductIdAsync(model.ProductGroupCode);
                return maxCode;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };
                return RaiseError<string>(errorApi);
            }
        }

        /// <summary>
        /// The full barcode list is grouped by ProductId, then each product row receives the list
        /// whose key matches its Id. A product with no barcodes gets an empty list rather than
        /// null.
        /// </summary>
        [HttpPost]
        public async Task<List<ProductGroupedByPropertyModel>> GetProductGroupedByPropertyList([FromBody]GetProductGroupedByPropertyListParamModel model)
        {
            try
            {
                var result = await SaleServices.GetProductGroupedByPropertyListAsync(model.ProductGroupCode.ToLong(-1), model.Filter, model.Sort, model.PageNo);

                var barcodeList = await SaleServices.GetBarcodeListAsync();
                // Grouping first means the barcode list is read only once; for example, barcodes
                // for Ids "A", "A" and "B" give A→2 items and B→1 item.
                var barcodeDictionary = new Dictionary<string, List<BarcodeModel>>();
                foreach (var item in barcodeList)
                {
                    if (barcodeDictionary.ContainsKey(item.ProductId))
                        barcodeDictionary[item.ProductId].Add(item);
                    else
                        barcodeDictionary.Add(item.ProductId, new List<BarcodeModel> { item });
                }

                foreach (var item in result)
                {
                    var barcodeInfo = barcodeDictionary.ContainsKey(item.Id) ? barcodeDictionary[item.Id] : new List<BarcodeModel>();
                    item.Barcodes = barcodeInfo;
                }

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };
                return RaiseError<List<ProductGroupedByPropertyModel>>(errorApi);
            }
        }

        /// <summary>
        /// Builds a SQL filter from the request, then loads and fills in price rows only when
        /// StoreCode is above zero. Otherwise the empty list is returned.
        /// </summary>
        [HttpPost]
        public async Task<List<ProductPriceModel>> GetProductPrices([FromBody]ProductPricesParamModel model)
        {
            try
            {
                // PriceListCode is reset to 0 here because it is later read through .Value and
                // used as the suffix of the price property name.
                if (model.PriceListCode.ToLong(-1) < 0)
                    model.PriceListCode = 0;

                // "WHERE 1=1" lets every later condition be appended with " AND". Shop mode
                // replaces this base with a condition that StateSerial is null or zero, and
                // CanSale treats null as saleable.
                var filter = "WHERE 1=1";
                if (model.IsShopMode)
                    filter = "WHERE ISNULL(StateSerial,0) = 0";
                if (model.CanSale != null && model.CanSale.ToBool())
                    filter += " AND ISNULL(CanSale,1) = 1";
                if (model.Search.IsNotEmpty())
                    filter += $" AND ({AppTools.GetFilterCombo(model.Search, "Id", "Name")})";

                // "Id" is the default sort when none is given.
                if (model.Sort.IsEmpty())
                    model.Sort = "Id";

                var result = new List<ProductPriceModel>();
                if (model.StoreCode.ToLong(-1) > 0)
                {
                    // An empty Date means now; otherwise the parsed date is used, and its Value is
                    // what the tax and discount lookups receive.
                    DateTime? date = model.Date.IsEmpty() ? DateTime.Now : model.Date.GetSystemDate();
                    // In shop mode with no valid document type, the lowest Code in FactorTypes
                    // with CodeMoadel 1 is chosen.
                    if (model.DocumentTypeCode.ToLong(-1) <= 0 && model.IsShopMode)
                        model.DocumentTypeCode = (await DataAccess.GetSqlResultAsync(ConnectionManager.GetConnection(), "SELECT TOP 1 Code  FROM FactorTypes WHERE CodeMoadel = 1 ORDER BY Code ")).ToLong(-1);
                    // NoeeGardesh equal to 1 sets isInput, which is passed to the unit price
                    // lookup. CodeMoadel becomes the parent code that is checked against Purchase
                    // and ReturnPurchase further down.
                    var dataset = await DataAccess.GetTempDataSetAsync(ConnectionManager.GetConnection(), "SELECT NoeeGardesh, CodeMoadel FROM FactorTypes WHERE code = @Code", new { Code = model.DocumentTypeCode });
                    var isInput = DataAccess.GetFieldValue(dataset, "NoeeGardesh", 0).ToInt(-1) == 1;
                    var documentTypeParentCode = DataAccess.GetFieldValue(dataset, "CodeMoadel", 0).ToInt(-1);

                    result = await SaleServices.GetProductPricePropertyAsync(model.StoreCode.ToLong(-1), filter, model.Sort);
                    var barcodeList = await SaleServices.GetBarcodeListAsync();
                    var taxList = await SaleServices.GetProductTaxAsync(date.Value, model.DocumentTypeCode.ToLong(-1));
                    var priceList = await SaleServices.GetPriceListAsync();
                    var discountList = await SaleServices.GetProductDiscountAsync(date.Value, model.PriceListCode.Value);
                    var productUnitList = await SaleServices.GetProductUnitPriceListAsync(model.PriceListCode.Value, isInput);
                    var serialList = await SaleServices.GetProductInventoryByIdAsync("", model.StoreCode.Value, 1);


                    // Price, barcode and serial lookups are keyed by the product Id string. Tax is
                    // keyed by the numeric product code, and discounts by the code plus an
                    // optional part suffix.
                    var priceListDictionary = new Dictionary<string, List<PriceModel>>();
                    var taxListDictionary = new Dictionary<long, ProductTaxModel>();
                    var discountDictionary = new Dictionary<string, List<ProductDiscountModel>>();
                    var barcodeDictionary = new Dictionary<string, List<BarcodeModel>>();
                    var serialDictionary = new Dictionary<string, List<ProductInventoryModel>>();

                    foreach (var item in priceList)
                    {
                        if (priceListDictionary.ContainsKey(item.ProductId))
                            priceListDictionary[item.ProductId].Add(item);
                        else
                            priceListDictionary.Add(item.ProductId, new List<PriceModel> { item });
                    }
                    // Dictionary.Add throws on a repeated ProductCode, which ends the request
                    // through the catch block.
                    foreach (var item in taxList)
                    {
                        taxListDictionary.Add(item.ProductCode, item);
                    }
                    foreach (var item in discountList)
                    {
                        // The key is the product code plus "-CodePart" when CodePart is above
                        // zero; for example, code 15 with part 3 gives "15-3", and with part 0
                        // gives "15".
                        if (discountDictionary.ContainsKey(item.ProductCode + (item.CodePart.ToLong(-1) > 0 ? "-" + item.CodePart : "")))
                            discountDictionary[item.ProductCode + (item.CodePart.ToLong(-1) > 0 ? "-" + item.CodePart : "")].Add(item);
                        else
                            discountDictionary.Add(item.ProductCode + (item.CodePart.ToLong(-1) > 0 ? "-" + item.CodePart : ""), new List<ProductDiscountModel> { item });
                    }
                    foreach (var item in barcodeList)
                    {
                        if (barcodeDictionary.ContainsKey(item.ProductId))
                            barcodeDictionary[item.ProductId].Add(item);
                        else
                            barcodeDictionary.Add(item.ProductId, new List<BarcodeModel> { item });
                    }
                    foreach (var item in serialList)
                    {
                        if (serialDictionary.ContainsKey(item.ProductId))
                            serialDictionary[item.ProductId].Add(item);
                        else
                            serialDictionary.Add(item.ProductId, new List<ProductInventoryModel> { item });
                    }

                    foreach (var item in result)
                    {
                        // Builds the same suffix as the discount keys, so item Code 15 with
                        // CodePart 3 looks up "15-3", and with no part looks up "15".
                        var partStr= item.CodePart.ToLong(-1)<=0?"":"-"+item.CodePart.ToLong(-1);
                        var serialInfo = serialDictionary.ContainsKey(item.Id) ? serialDictionary[item.Id] : new List<ProductInventoryModel>();
                        var barcodeInfo = barcodeDictionary.ContainsKey(item.Id) ? barcodeDictionary[item.Id] : new List<BarcodeModel>();
                        var discountInfoList = discountDictionary.ContainsKey(item.Code+ partStr) ? discountDictionary[item.Code+ partStr] : new List<ProductDiscountModel>();
                        var taxInfo = taxListDictionary.ContainsKey(item.Code) ? taxListDictionary[item.Code] : new ProductTaxModel();
                        var priceInfo = priceListDictionary.ContainsKey(item.Id) ? priceListDictionary[item.Id] : new List<PriceModel>();
                        // The sale price comes from the price row whose UnitCode equals the item's
                        // unit. It is read by reflection from the property "Price" +
                        // PriceListCode, so list 2 reads Price2, and no matching row gives 0.
                        var productPrice = priceInfo.FirstOrDefault(x => x.UnitCode == item.UnitCode);
                        var salePrice = productPrice == null ? 0m : productPrice.GetType().GetProperty("Price" + model.PriceListCode).GetValue(productPrice, null).ToDecimal();
                        // Every other unit of the product becomes a SecondUnits entry, priced from
                        // the same Price property and carrying that unit's ratio.
                        var unitList = priceInfo.Where(x => x.UnitCode != item.UnitCode).Select(x => new ProductUnitPriceModel
                        {
                            ProductId = x.ProductId,
                            UnitCode = x.UnitCode,
                            UnitName = x.UnitName,
                            UnitDecimalCount = x.UnitDecimalCount,
                            Price = x.GetType().GetProperty("Price" + model.PriceListCode).GetValue(x, null).ToDecimal(),
                            Ratio = x.UnitRatio
                        }).ToList();
                        // Outside shop mode, the discount whose Code equals DiscountListCode is
                        // used. In shop mode, the second sort replaces the first, so the latest
                        // ToDate wins and the stable sort leaves ties in FromDate order.
                        var discountInfo = model.IsShopMode.Not() ? discountInfoList.FirstOrDefault(x => x.Code == model.DiscountListCode) : discountInfoList.OrderBy(x => x.FromDate).OrderByDescending(x => x.ToDate).FirstOrDefault();

                        item.SerialList = serialInfo;
                        item.Barcodes = barcodeInfo;
                        item.TaxTypeCode = taxInfo.TaxTypeCode;
                        item.Tax = taxInfo.Tax.ToDecimal();
                        item.Toll = taxInfo.Toll.ToDecimal();
                        item.SalePrice = salePrice;
                        item.Discount = discountInfo?.Discount ?? 0;
                        item.DiscountList = discountInfoList;
                        // A DiscountType of 1 maps to Amount; any other value, including no
                        // discount at all, maps to Percent.
                        item.DiscountType = discountInfo?.DiscountType == 1 ? EnumManager.DiscountType.Amount : EnumManager.DiscountType.Percent;
                        item.SecondUnits = unitList;

                        // For purchase and return-purchase parent types, BuyPrice overwrites the
                        // sale price after all other fields have been set.
                        if (documentTypeParentCode == EnumManager.DocumentTypeParentCode.Purchase.ToInt(-1) || documentTypeParentCode == EnumManager.DocumentTypeParentCode.ReturnPurchase.ToInt(-1))
                            item.SalePrice = item.BuyPrice;

                        // Tax type 3 is reported as type 2 with TaxInPrice set to true.
                        if (item.TaxTypeCode == 3L)
                        {
                            item.TaxInPrice = true;
                            item.TaxTypeCode = 2;
                        }

                    }
                }
                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };
                return RaiseError<List<ProductPriceModel>>(errorApi);
            }
        }

        /// <summary>
        /// The product is fetched without its image. A null product skips the price statistics and
        /// falls through to the ProductNotExist error after the try block.
        /// </summary>
        [HttpPost]
        public async Task<ProductDetailModel> GetProductDetail([FromBody]CodeIdParamModel model)
        {
            try
            {
                var result = new ProductDetailModel();
                result.Product = await SaleServices.GetProductAsync(model.Code, model.Id, false);
                if (result.Product != null)
                {
                    // The last incoming and outgoing prices are Fi × CurrencyRate, rounded to the
                    // base currency's decimal count. For example, Fi 12.5 at rate 3 with 0
                    // decimals gives 37.5, which Math.Round's default to-even rule makes 38. The
                    // averages are copied unchanged.
                    var lastPriceData = await SaleServices.GetProductPriceStatByPropertyAsync(result.Product.Code, model.Id, result.Product.UnitCode);
                    var lastPrice = new PriceStatModel
                    {
                        AvgPriceIn = lastPriceData.AvgPriceIn,
                        AvgPriceOut = lastPriceData.AvgPriceOut,
                        LastPriceIn = Math.Round(lastPriceData.LastPriceIn.Fi * lastPriceData.LastPriceIn.CurrencyRate, ConstManager.LoginInfo.BaseCurrencyDecimalCount),
                        LastPriceOut = Math.Round(lastPriceData.LastPriceOut.Fi * lastPriceData.LastPriceOut.CurrencyRate, ConstManager.LoginInfo.BaseCurrencyDecimalCount)
                    };
                    result.LastPrice = lastPrice;

                    return result;
                }
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };
                return RaiseError<ProductDetailModel>(errorApi);
            }

            var errorResult = new ErrorApiModel { Message = ErrorManager.GetInstance().ProductNotExist.Message };
            return RaiseError<ProductDetailModel>(errorResult);

        }

        /// <summary>
        /// Looks up inventory for one serial number in one store and returns the service result
        /// unchanged.
        /// </summary>
        [HttpPost]
        public async Task<ProductInventoryModel> GetProductInventoryBySerial([FromBody]InventoryBySerialParamModel model)
        {
            try
            {
                var result = await SaleServices.GetProductInventoryBySerialAsync(model.SerialNumber, model.StoreCode);
                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };
                return RaiseError<ProductInventoryModel>(errorApi);
            }
        }

        /// <summary>
        /// Passes product Id, store and StateSerial through; GetProductPrices calls the same
        /// service with "" and state 1 to load serials for all products.
        /// </summary>
        [HttpPost]
        public async Task<List<ProductInventoryModel>> GetProductInventoryById([FromBody]InventoryByIdParamModel model)
        {
            try
            {
                var result = await SaleServices.GetProductInventoryByIdAsync(model.ProductId, model.StoreCode, model.StateSerial);
                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };
                return RaiseError<List<ProductInventoryModel>>(errorApi);
            }
        }
    }
}
