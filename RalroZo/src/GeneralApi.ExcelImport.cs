/*
 * Turns an uploaded spreadsheet, sent as Base64 text, into rows of a DataTable, then into model
 * objects chosen by the first dash-separated part of the request key. Most kinds only parse and
 * check the rows, then send them back as a JSON string for the caller to use. The product and
 * customer kinds instead validate every row first and then store the whole list in one service
 * call. Each kind reads cells by fixed column positions, and the first row that fails a check ends
 * the request with an error naming that row, so a partly bad sheet yields no result and stores
 * nothing. Reference lists such as units, stores, prices and groups are loaded once before the row
 * loop and matched in memory.
 */
using RalroZo.Dal;
using static RalroZo.Dal.GeneralServices;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using NUglify.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Utils;

namespace RalroZo
{
    public partial class GeneralApi : BaseApi
    {
        /// <summary>
        /// Single entry point for every spreadsheet kind. The key's first part picks the branch and
        /// its later parts carry branch parameters, so a kind that reads key[1] to key[3] needs
        /// that many parts or the indexing throws IndexOutOfRangeException.
        /// </summary>
        [HttpPost]
        public async Task<JsonResultModel> ImportExcelAsync(ImportExcelParamModel model)
        {
            // Read once here and used only by the discount-list and bank branches, to cap how many
            // fractional digits an imported amount may have.
            var baseCurrencyDecimalCount = BaseApi.LoginInfo.BaseCurrencyDecimalCount;
            // Every branch below reads this table by fixed column index, so each uploaded
            // template's column layout must match the indices used in its branch.
            var dataTable = TeamTools.ImportExcel(model.Base64.FromBase64());
            var key = model.Key.Split('-');

            #region کالا و خدمات                

            // Product rows are validated and collected one by one, and the list is inserted only
            // after every row passes, so one bad row stops the import before anything is saved.
            if (key[0] == "Product")
            {

                var productList = new List<ProductParamModel>();
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // A row with no name in column 1 is treated as blank and skipped without
                    // error.
                    if (dataTable.Rows[i][1].IsEmpty()) continue;

                    var product = new ProductParamModel();
                    product.Id = dataTable.Rows[i][0].ToStringEmpty();

                    product.Name = dataTable.Rows[i][1].ToStringEmpty();
                    if (dataTable.Rows[i][2].IsNotEmpty())
                    {
                        // Column 2 may hold several barcodes separated by commas, so "111,222"
                        // adds two barcode entries. Having any barcode sets the type to Barcode;
                        // otherwise the type is None.
                        dataTable.Rows[i][2].ToStringEmpty().Split(',').ForEach(x => product.Barcodes.Add(new BarcodeModel { Barcode = x }));
                        product.BarcodeType = (long)Enums.BarcodeType.Barcode;
                    }
                    else product.BarcodeType = (long)Enums.BarcodeType.None;

                    product.CodeGroup = dataTable.Rows[i][3].ToLong();
                    product.UnitCode = dataTable.Rows[i][4].ToLong();
                    product.TaxTypeCode = dataTable.Rows[i][5].ToLong();
                    // Column 6 is split on commas in the same way, giving one addition-percentage
                    // entry per part.
                    if (dataTable.Rows[i][6].IsNotEmpty())
                        dataTable.Rows[i][6].ToStringEmpty().Split(',').ForEach(x => product.AdditionPercentage.Add(x.ToStringEmpty()));
                    product.BuyPrice = dataTable.Rows[i][7].ToDecimal();
                    product.SalePrice = dataTable.Rows[i][8].ToDecimal();
                    product.OrderCountAlarm = dataTable.Rows[i][9].ToLong();
                    product.OrderCountDefault = dataTable.Rows[i][10].ToLong();
                    product.Shelf = dataTable.Rows[i][11].ToStringEmpty();
                    product.Made = dataTable.Rows[i][12].ToStringEmpty();
                    product.Model = dataTable.Rows[i][13].ToStringEmpty();
                    product.Summery = dataTable.Rows[i][14].ToStringEmpty();
                    // Services get default settings from the sale service, while goods have their
                    // four accounting codes cleared to null.
                    if (product.IsServices)
                        await SaleServices.SetServiceDefaultSettingAsync(product);
                    else product.MoainCode = product.TafsilCode = product.CostCenterCode = product.ProjectCode = null;

                    // Each row is validated in insert mode before it joins the list.
                    var validationProduct = await SaleServices.ValidationProductAsync(product, EnumManager.OperationMode.Insert);
                    if (!validationProduct.Result)
                    {
                        // Each message gets a prefix: the translated value of a fixed key, then
                        // the one-based row number. A failure in the first table row is therefore
                        // reported with 1.
                        for (int j = 0; j < validationProduct.ErrorMessage.Count; j++)
                            validationProduct.ErrorMessage[j] = Translate.GetValue("ردیف") + " " + (i + 1).ToString() + " " + validationProduct.ErrorMessage[j];
                        // Messages and descriptions are joined with HTML line breaks, so the
                        // client shows one per line.
                        return RaiseError<JsonResultModel>(new ErrorApiModel
                        {
                            Message = validationProduct.ErrorMessage.Join("<br />"),
                            Description = validationProduct.ErrorDescription.Join("<br />")
                        });
                    }

                    productList.Add(product);
                }
                // The whole validated list goes to the sale service in one call, with true as the
                // second argument.
                var bres = await SaleServices.InsertProductListAsync(productList, true);
                // On success this branch falls through to the final OK result, which carries no
                // payload.
                if (!bres.Result) return RaiseError<JsonResultModel>(new ErrorApiModel
                {
                    Message = bres.ErrorMessage.Join("<br />"),
                    Description = bres.ErrorDescription.Join("<br />")
                });
            }

            #endregion

            #region ورود و خروج اظلاعات

            else if (key[0] == "SaleArticle")
            {
                // Units are loaded once and matched by trimmed name for every row.
                var allUnitList = await SaleServices.GetUnitListAsync();
                // Tax rows depend on the date in key[2] and the number in key[1]. Together with
                // key[3], the currency decimal count, this kind needs a key of at least four
                // parts.
                var productTaxes = await SaleServices.GetProductTaxAsync(key[2].GetSystemDate().Value, key[1].ToLong());

                var articleList = new List<SaleArticleViewModel>();
                var currencyDecimalCount = key[3].ToLong();
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    if (dataTable.Rows[i][1].IsEmpty()) continue;
                    // Reading starts at column 1 and advances one column per field, so column 0 is
                    // never read. Without serials the order is id 1, name 2, unit 3, amount 4,
                    // price 5, sum 6, discount 7, tracking code 8, tracking date 9, summary 10.
                    // With serials, the serial takes column 3 and every later field moves right by
                    // one.
                    var column = 1;
                    var artikl = new SaleArticleViewModel();
                    // Index is the one-based position in the table, counting skipped rows, so the
                    // returned indices can have gaps.
                    artikl.Index = i + 1;
                    artikl.ProductId = dataTable.Rows[i][column++].ToString();
                    artikl.ProductName = dataTable.Rows[i][column++].ToString();
                    // The serial column exists only when the login has serial state turned on, and
                    // its presence shifts every later column.
                    if (BaseApi.LoginInfo.HasSerialState)
                        artikl.ProductSerialNumber = dataTable.Rows[i][column++].ToString();
                    artikl.UnitName = dataTable.Rows[i][column++].ToString();
                    // Unit names must match exactly after trimming, so case and inner spacing must
                    // agree with the stored name.
                    var unitData = allUnitList.FirstOrDefault(p => p.Name.Trim() == artikl.UnitName.Trim());
                    // The tax row is matched by product id; productTaxes holds a row for every
                    // product, so a product id with no row is refused as a row error.
                    var productTax = productTaxes.FirstOrDefault(p => p.ProductId.Trim() == artikl.ProductId.Trim());
                    // The unit check runs before the tax check, so a row with both an unknown unit
                    // and an unknown product reports the unit error.
                    if (unitData == null)
                        return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_UnitNameNotValid.Message, i) });
                    if (productTax == null)
                        return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_ProductIdNotEnteredCorrectly.Message, i) });
                    artikl.UnitCode = unitData.Code;

                    artikl.Amount = dataTable.Rows[i][column++].ToDecimal();
                    // Price and MainPrice start out equal to the price cell.
                    artikl.Price = artikl.MainPrice = dataTable.Rows[i][column++].ToDecimal();
                    artikl.SumPrice = dataTable.Rows[i][column++].ToDecimal();
                    // When the sum cell reads as zero, the sum is computed: amount 3 at price 2500
                    // gives 7500. A nonzero sum is kept as typed, even if it differs from price
                    // times amount.
                    if (artikl.SumPrice == 0)
                        artikl.SumPrice = artikl.Price * artikl.Amount;

                    artikl.Discount = dataTable.Rows[i][column++].ToDecimal();

                    artikl.TrackingCode = dataTable.Rows[i][column++].ToString();
                    artikl.TrackingDate = dataTable.Rows[i][column++].ToString();
                    artikl.Summery = dataTable.Rows[i][column++].ToString();
                    // Tax and toll come from the matched tax row, not from the sheet.
                    artikl.ProductTax = productTax.Tax.ToDecimal();
                    artikl.ProductToll = productTax.Toll.ToDecimal();

                    artikl.CurrencyDecimalCount = currencyDecimalCount.ToInt();
                    articleList.Add(artikl);
                }
                // The articles are only serialized and returned; this branch stores nothing.
                return new JsonResultModel
                {
                    status = (int)ErrorManager.StatusCode.OK,
                    result = Newtonsoft.Json.JsonConvert.SerializeObject(articleList)
                };
            }

            else if (key[0] == "StoreInputArticle")
            {
                var allUnitList = await SaleServices.GetUnitListAsync();
                var articleList = new List<SaleArticleViewModel>();
                // Here key[1] is the currency decimal count, read with 0 as the fallback argument
                // to ToLong.
                var currencyDecimalCount = key[1].ToLong(0);
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    if (dataTable.Rows[i][1].IsEmpty()) continue;
                    // Same column walk as the sale branch, but with no discount column and no tax
                    // lookup. Without serials: id 1, name 2, unit 3, amount 4, price 5, sum 6,
                    // tracking code 7, tracking date 8, summary 9.
                    var column = 1;
                    var artikl = new SaleArticleViewModel();
                    artikl.Index = i + 1;
                    artikl.ProductId = dataTable.Rows[i][column++].ToString();
                    artikl.ProductName = dataTable.Rows[i][column++].ToString();
                    if (BaseApi.LoginInfo.HasSerialState)
                        artikl.ProductSerialNumber = dataTable.Rows[i][column++].ToString();
                    artikl.UnitName = dataTable.Rows[i][column++].ToString();
                    var unitData = allUnitList.FirstOrDefault(p => p.Name.Trim() == artikl.UnitName.Trim());
                    if (unitData == null)
                        return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_UnitNameNotValid.Message, i) });
                    artikl.UnitCode = unitData.Code;

                    artikl.Amount = dataTable.Rows[i][column++].ToDecimal();
                    artikl.Price = artikl.MainPrice = dataTable.Rows[i][column++].ToDecimal();
                    artikl.SumPrice = dataTable.Rows[i][column++].ToDecimal();
                    // The same zero-sum fallback as for sales applies: a zero sum becomes price
                    // times amount.
                    if (artikl.SumPrice == 0)
                        artikl.SumPrice = artikl.Price * artikl.Amount;

                    artikl.TrackingCode = dataTable.Rows[i][column++].ToString();
                    artikl.TrackingDate = dataTable.Rows[i][column++].ToString();
                    artikl.Summery = dataTable.Rows[i][column++].ToString();

                    artikl.CurrencyDecimalCount = currencyDecimalCount.ToInt();
                    articleList.Add(artikl);
                }
                return new JsonResultModel
                {
                    status = (int)ErrorManager.StatusCode.OK,
                    result = Newtonsoft.Json.JsonConvert.SerializeObject(articleList)
                };
            }

            else if (key[0] == "StoreOutputArticle")
            {
                // Output articles carry no price, sum or currency fields; only units are loaded
                // for matching.
                var allUnitList = await SaleServices.GetUnitListAsync();

                var articleList = new List<SaleArticleViewModel>();
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    if (dataTable.Rows[i][1].IsEmpty()) continue;
                    // Column walk without serials: id 1, name 2, unit 3, amount 4, tracking code
                    // 5, tracking date 6, summary 7. A serial column again shifts the fields after
                    // the name.
                    var column = 1;
                    var articleOut = new SaleArticleViewModel();
                    articleOut.Index = i + 1;
                    articleOut.ProductId = dataTable.Rows[i][column++].ToString();
                    articleOut.ProductName = dataTable.Rows[i][column++].ToString();
                    if (BaseApi.LoginInfo.HasSerialState)
                        articleOut.ProductSerialNumber = dataTable.Rows[i][column++].ToString();
                    articleOut.UnitName = dataTable.Rows[i][column++].ToString();
                    var unitData = allUnitList.FirstOrDefault(p => p.Name.Trim() == articleOut.UnitName.Trim());
                    if (unitData == null)
                        return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_UnitNameNotValid.Message, i) });
                    // The unit code is set only after the unit name matched, and the amount is the
                    // next column after the unit.
                    articleOut.UnitCode = unitData.Code; articleOut.Amount = dataTable.Rows[i][column++].ToDecimal();
                    articleOut.TrackingCode = dataTable.Rows[i][column++].ToString();
                    articleOut.TrackingDate = dataTable.Rows[i][column++].ToString();
                    articleOut.Summery = dataTable.Rows[i][column++].ToString();
                    articleList.Add(articleOut);
                }
                return new JsonResultModel
                {
                    status = (int)ErrorManager.StatusCode.OK,
                    result = Newtonsoft.Json.JsonConvert.SerializeObject(articleList)
                };
            }

            #endregion

            #region لیست قیمت

            else if (key[0] == "PriceList")
            {
                // Price-list rows are never skipped, so a fully empty row fails on the product
                // code check.
                var priceList = new List<PriceModel>();
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    var price = new PriceModel();
                    // Required cells are checked in order: product code in column 0, id in column
                    // 1, unit code in column 4. Name in column 2 and unit name in column 3 are
                    // optional, and column 5 is not read.
                    if (dataTable.Rows[i][0].IsEmpty())
                        return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_ProductCodeNotEntered.Message, i + 1) });
                    if (dataTable.Rows[i][1].IsEmpty())
                        return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_IdNotEntered.Message, i + 1) });
                    if (dataTable.Rows[i][4].IsEmpty())
                        return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_UnitCodeNotEntered.Message, i + 1) });

                    price.ProductCode = dataTable.Rows[i][0].ToLong();
                    price.ProductId = dataTable.Rows[i][1].ToStringEmpty();
                    price.UnitName = dataTable.Rows[i][3].ToStringEmpty();
                    price.ProductName = dataTable.Rows[i][2].ToStringEmpty();
                    price.UnitCode = dataTable.Rows[i][4].ToLong();
                    // Columns 6 to 12 fill Price0 to Price6. Each passes through ToLong first, so
                    // only a whole-number value reaches the decimal field.
                    price.Price0 = (decimal)dataTable.Rows[i][6].ToLong();
                    price.Price1 = (decimal)dataTable.Rows[i][7].ToLong();
                    price.Price2 = (decimal)dataTable.Rows[i][8].ToLong();
                    price.Price3 = (decimal)dataTable.Rows[i][9].ToLong();
                    price.Price4 = (decimal)dataTable.Rows[i][10].ToLong();
                    price.Price5 = (decimal)dataTable.Rows[i][11].ToLong();
                    price.Price6 = (decimal)dataTable.Rows[i][12].ToLong();
                    priceList.Add(price);
                }
                return new JsonResultModel
                {
                    status = (int)ErrorManager.StatusCode.OK,
                    result = Newtonsoft.Json.JsonConvert.SerializeObject(priceList)
                };
            }

            #endregion

            #region حسابداری                

            else if (key[0] == "AccountingArticle")
            {
                // Accounting rows are built for the caller and returned, not stored here.
                var result = new List<ArticleViewModel>();
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // Rows with an empty column 1, the moain code, are skipped.
                    if (dataTable.Rows[i][1].IsEmpty()) continue;
                    var data = new ArticleViewModel();
                    data.Index = i + 1;
                    data.MoainCode = dataTable.Rows[i][1].ToLong();
                    // Tafsil, cost center and project ids are set only from non-empty cells, so
                    // empty cells leave the model's defaults.
                    if (dataTable.Rows[i][2].IsNotEmpty())
                        data.TafsilId = dataTable.Rows[i][2].ToLong();
                    if (dataTable.Rows[i][3].IsNotEmpty())
                        data.CostCenterId = dataTable.Rows[i][3].ToLong();
                    if (dataTable.Rows[i][4].IsNotEmpty())
                        data.ProjectId = dataTable.Rows[i][4].ToLong();
                    data.Summary = dataTable.Rows[i][5].ToString();
                    // Columns 6 and 7 hold base-currency debit and credit. Foreign-currency rows
                    // in multiple mode replace them below.
                    data.Debit = dataTable.Rows[i][6].ToDecimal();
                    data.Credit = dataTable.Rows[i][7].ToDecimal();

                    // key[1] selects the article mode, and only Multiple reads currency columns.
                    // The modes also place tracking code and date differently: columns 12 and 13
                    // in multiple mode, 8 and 9 otherwise.
                    if (key[1].ToLong() == (int)EnumManager.ArticleMode.Multiple)
                    {
                        if (data.TafsilId != null)
                        {
                            // The tafsil is fetched once per row that names one, and each lookup
                            // is awaited before the next row.
                            var tafsilData = await AccountingServices.GetTafsilInfoAsync(data.TafsilId.ToLong());
                            // A returned code of zero or less counts as an unknown tafsil, and the
                            // error names the one-based row.
                            if (tafsilData.Code <= 0)
                            {
                                return RaiseError<JsonResultModel>(new ErrorApiModel
                                {
                                    Message = string.Format(ErrorManager.GetInstance().Format_Row_TafsilNameNotValid.Message,
                                    i + 1)
                                });
                            }
                            // With a tafsil, the row's currency comes from the tafsil instead of
                            // the sheet.
                            data.CurrencyCode = tafsilData.CodeArz;
                            data.CurrencyName = tafsilData.CurrencyName;
                            data.CurrencyDecimalCount = tafsilData.DecimalCount.ToInt();
                        }
                        else
                        {
                            data.CurrencyCode = BaseApi.LoginInfo.BaseCurrencyCode;
                            data.CurrencyName = BaseApi.LoginInfo.BaseCurrencyName;
                            data.CurrencyDecimalCount = BaseApi.LoginInfo.BaseCurrencyDecimalCount;
                        }
                        // Column 9 is the rate, with 1 as fallback; column 8 is not read in this
                        // mode.
                        data.CurrencyRate = dataTable.Rows[i][9].ToDecimal(1);
                        // For a foreign currency, debit and credit are recomputed as columns 10
                        // and 11 times the rate, replacing columns 6 and 7. A currency debit of
                        // 100 at rate 4.5 gives 450. Base-currency rows keep columns 6 and 7.
                        if (data.CurrencyCode != BaseApi.LoginInfo.BaseCurrencyCode)
                        {
                            data.CurrencyDebit = dataTable.Rows[i][10].ToStringEmpty();
                            data.CurrencyCredit = dataTable.Rows[i][11].ToStringEmpty();
                            data.Debit = data.CurrencyDebit.ToDecimal() * data.CurrencyRate.ToDecimal(1);
                            data.Credit = data.CurrencyCredit.ToDecimal() * data.CurrencyRate.ToDecimal(1);

                        }
                        data.TrackingCode = dataTable.Rows[i][12].ToStringEmpty();
                        data.TrackingDate = dataTable.Rows[i][13].ToStringEmpty();
                    }
                    else
                    {
                        // Outside multiple mode, every row is in the base currency at rate 1.
                        data.CurrencyCode = BaseApi.LoginInfo.BaseCurrencyCode;
                        data.CurrencyName = BaseApi.LoginInfo.BaseCurrencyName;
                        data.CurrencyRate = 1;
                        data.TrackingCode = dataTable.Rows[i][8].ToStringEmpty();
                        data.TrackingDate = dataTable.Rows[i][9].ToStringEmpty();
                    }
                    // This runs after both modes, so every returned row carries the base
                    // currency's decimal count, including rows that first took a count from their
                    // tafsil.
                    data.CurrencyDecimalCount = BaseApi.LoginInfo.BaseCurrencyDecimalCount;
                    result.Add(data);
                }
                return new JsonResultModel
                {
                    status = (int)ErrorManager.StatusCode.OK,
                    result = Newtonsoft.Json.JsonConvert.SerializeObject(result)
                };
            }

            #endregion

            #region سریال

            else if (key[0] == "SerialNumber")
            {
                // Serial import reads only column 0 and skips rows where it is empty.
                var result = new List<ProductInventoryModel>();
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    if (dataTable.Rows[i][0].IsEmpty()) continue;
                    var serial = new ProductInventoryModel();
                    serial.SerialNumber = dataTable.Rows[i][0].ToStringEmpty();
                    result.Add(serial);
                }
                return new JsonResultModel
                {
                    status = (int)ErrorManager.StatusCode.OK,
                    result = Newtonsoft.Json.JsonConvert.SerializeObject(result)
                };
            }

            #endregion

            #region مالیات

            else if (key[0] == "TaxDetail")
            {
                // Tax-detail rows are neither skipped nor checked, so even a blank row becomes an
                // entry. Columns 0 to 3 are start date text, tax, toll and description.
                var TaxDetailList = new List<TaxDetailModel>();
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    var taxDetail = new TaxDetailModel();
                    taxDetail.FromDateLocal = dataTable.Rows[i][0].ToStringEmpty();
                    taxDetail.TaxValue = dataTable.Rows[i][1].ToDecimal();
                    taxDetail.TollValue = dataTable.Rows[i][2].ToDecimal();
                    taxDetail.Description = dataTable.Rows[i][3].ToStringEmpty();
                    TaxDetailList.Add(taxDetail);
                }
                return new JsonResultModel
                {
                    status = (int)ErrorManager.StatusCode.OK,
                    result = Newtonsoft.Json.JsonConvert.SerializeObject(TaxDetailList)
                };
            }

            #endregion

            #region اشخاص

            else if (key[0] == "Customer")
            {
                var customerList = new List<CorrespondentDto>();

                // The four reference lists are loaded once, and the group, tafsil group, province
                // and city codes of each row are then checked against them in memory.
                var customerGroupList = await GetCustomerGroupListAsync();
                var tafsilGroupList = await AccountingServices.GetTafsilGroupListAsync(EnumManager.TafsilLevelEnum.None);
                var provinceList = await GetProvinceListAsync();
                var cityList = await GetCityListAsync();

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    var customer = new CorrespondentDto();
                    // Code -1 marks each customer as a new record.
                    customer.Code = -1;
                    // Any content in column 1 marks the person as a real customer.
                    customer.IsRealCustomer = dataTable.Rows[i][1].IsNotEmpty();
                    // A row is skipped only when every cell is empty. A row with any filled cell
                    // must pass every check below.
                    var isNull = true;
                    for (var x = 0; x < dataTable.Rows[i].ItemArray.Length; x++)
                        if (dataTable.Rows[i][x].IsNotEmpty())
                            isNull = false;
                    if (isNull) continue;

                    // The name in column 2 is required.
                    if (dataTable.Rows[i][2].IsEmpty())
                        return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_PersonNameNotEntered.Message, i + 1) });
                    customer.Name = dataTable.Rows[i][2].ToStringEmpty();

                    if (dataTable.Rows[i][3].IsEmpty())
                        return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_PeopleGroupCodeNotEntered.Message, i + 1) });
                    // The group code in column 3 is required and must match a loaded customer
                    // group.
                    var hasCustomerGroup = customerGroupList.Any(x => x.Code == dataTable.Rows[i][3].ToLong());
                    if (!hasCustomerGroup)
                        return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_PeopleGroupCodeIncorrect.Message, i + 1) });
                    customer.CustomerGroup.Code = dataTable.Rows[i][3].ToLong();

                    if (dataTable.Rows[i][4].IsEmpty())
                        return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_TafsilGroupCodeNotEntered.Message, i + 1) });
                    // The tafsil group code in column 4 must likewise match a loaded tafsil group.
                    var hastafsilGroup = tafsilGroupList.Any(x => x.Code == dataTable.Rows[i][4].ToLong());
                    if (!hastafsilGroup)
                        return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_TafsilGroupCodeIncorrect.Message, i + 1) });
                    customer.TafsilInfo.CodeTafsilGroup = dataTable.Rows[i][4].ToLong();

                    // Column 5 is optional: empty or "-1" leaves the tafsil code at -1. Any other
                    // value is an id, which the service converts to a code, and a result of -1
                    // means the id is unknown.
                    if (dataTable.Rows[i][5].IsNotEmpty() && dataTable.Rows[i][5].ToString() != "-1")
                    {
                        var tafsilId = await AccountingServices.GetCodeOfIdAccountAsync(dataTable.Rows[i][5].ToLong());
                        if (tafsilId == -1)
                            return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_TafsilIdIncorrect.Message, i + 1) });
                        customer.TafsilInfo.Code = tafsilId;
                    }
                    else
                        customer.TafsilInfo.Code = -1;

                    customer.NationalCode = dataTable.Rows[i][6].ToStringEmpty();
                    // National codes shorter than ten characters are left-padded with zeros, so
                    // "12345678" becomes "0012345678"; longer codes are kept as typed.
                    if (customer.NationalCode.IsNotEmpty() && customer.NationalCode.Length < 10) customer.NationalCode = customer.NationalCode.PadLeft(10, '0');
                    customer.EconomicCode = dataTable.Rows[i][7].ToStringEmpty();
                    customer.MobileNo = dataTable.Rows[i][8].ToStringEmpty();
                    customer.Tel = dataTable.Rows[i][9].ToStringEmpty();
                    customer.Email = dataTable.Rows[i][10].ToStringEmpty();
                    customer.PostalCode = dataTable.Rows[i][11].ToStringEmpty();
                    // Province and city are each checked only against their own list; the city is
                    // not checked against the chosen province.
                    if (dataTable.Rows[i][12].IsNotEmpty())
                    {
                        if (!provinceList.Any(x => x.Code == dataTable.Rows[i][12].ToLong()))
                            return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_ProvinceCodeIncorrect.Message, i + 1) });
                        customer.ProvinceCode = dataTable.Rows[i][12].ToLong();
                    }
                    if (dataTable.Rows[i][13].IsNotEmpty())
                    {
                        if (!cityList.Any(x => x.Code == dataTable.Rows[i][13].ToLong()))
                            return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_CityCodeIncorrect.Message, i + 1) });
                        customer.CityCode = dataTable.Rows[i][13].ToLong();
                    }
                    customer.Address = dataTable.Rows[i][14].ToStringEmpty();
                    // These role flags, like the price-list flags in columns 21 to 26, are true
                    // for any non-empty cell, whatever it contains.
                    customer.IsCustomer = dataTable.Rows[i][15].IsNotEmpty();
                    customer.IsSupplier = dataTable.Rows[i][16].IsNotEmpty();
                    customer.IsPersonnel = dataTable.Rows[i][17].IsNotEmpty();
                    customer.IsMarketer = dataTable.Rows[i][18].IsNotEmpty();
                    // Maximum debit is read from column 19 only when filled, with -1 as the parse
                    // fallback.
                    if (dataTable.Rows[i][19].IsNotEmpty())
                        customer.TafsilInfo.MaxDebit = dataTable.Rows[i][19].ToDecimal(-1);
                    customer.CustomerBankNo = dataTable.Rows[i][20].ToStringEmpty();
                    customer.HasPriceList1 = dataTable.Rows[i][21].IsNotEmpty();
                    customer.HasPriceList2 = dataTable.Rows[i][22].IsNotEmpty();
                    customer.HasPriceList3 = dataTable.Rows[i][23].IsNotEmpty();
                    customer.HasPriceList4 = dataTable.Rows[i][24].IsNotEmpty();
                    customer.HasPriceList5 = dataTable.Rows[i][25].IsNotEmpty();
                    customer.HasPriceList6 = dataTable.Rows[i][26].IsNotEmpty();
                    customer.Summery = dataTable.Rows[i][27].ToStringEmpty();
                    // The currency in column 28 is read only when the currency system is on, and a
                    // blank cell falls back to the base currency.
                    if (BaseApi.LoginInfo.HasCurrencySystem)
                        customer.TafsilInfo.CodeArz = dataTable.Rows[i][28].IsNotEmpty() ? dataTable.Rows[i][28].ToLong() : BaseApi.LoginInfo.BaseCurrencyCode;

                    customerList.Add(customer);
                }
                // All customers are inserted in one call after every row passes. On success the
                // branch falls through to the final OK result without a payload.
                var response = await GeneralServices.InsertCustomerAsync(customerList);
                if (!response.Result)
                    return RaiseError<JsonResultModel>(new ErrorApiModel
                    {
                        Message = response.ErrorMessage.Join("<br />"),
                        Description = response.ErrorDescription.Join("<br />")
                    });
            }

            #endregion

            #region تنزیل

            else if (key[0] == "DiscountList")
            {
                // The price list is loaded once, and products are then looked up in it by id.
                var prices = await SaleServices.GetPriceListAsync();
                var list = new List<DiscountListProductModel>();
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // A row is skipped only when id, percent amount and type are all empty. A
                    // partly filled row fails at the first missing cell, checked in the order 1,
                    // 4, 5. Columns 2 and 3 are not read.
                    if (dataTable.Rows[i][1].IsEmpty() && dataTable.Rows[i][4].IsEmpty() && dataTable.Rows[i][5].IsEmpty()) continue;

                    #region بررسی تنظیمات اولیه

                    if (dataTable.Rows[i][1].IsEmpty())
                    {
                        var err = new ErrorApiModel
                        {
                            Message = string.Format(ErrorManager.GetInstance().Format_Row_ProductIdNotEnteredCorrectly.Message, i + 1)
                        };

                        return RaiseError<JsonResultModel>(err);
                    }

                    if (dataTable.Rows[i][4].IsEmpty())
                    {
                        var err = new ErrorApiModel
                        {
                            Message = string.Format(ErrorManager.GetInstance().PercentAmountNotEntered.Message, i + 1)
                        };

                        return RaiseError<JsonResultModel>(err);
                    }

                    if (dataTable.Rows[i][5].IsEmpty())
                    {
                        var err = new ErrorApiModel
                        {
                            Message = string.Format(ErrorManager.GetInstance().DiscountTypeNotEntered.Message, i + 1)
                        };

                        return RaiseError<JsonResultModel>(err);
                    }
                    #endregion

                    var productId = dataTable.Rows[i][1].ToString();
                    var percentAmount = dataTable.Rows[i][4].ToString();
                    var discountType = dataTable.Rows[i][5].ToString();

                    var discountTypeEnum = -1;

                    #region بررسی درست بودن مقادیر وارد شده

                    // The id must match exactly, without trimming.
                    var product = prices.Find(x => x.ProductId == productId);
                    if (product == null)
                    {
                        var err = new ErrorApiModel
                        {
                            Message = string.Format(ErrorManager.GetInstance().ProductIdInvalid.Message, i + 1)
                        };

                        return RaiseError<JsonResultModel>(err);
                    }
                    // The digits after the dot are parsed as a number, and that number's digit
                    // count is compared with the base currency decimal count. With a count of 2,
                    // "12.345" gives 345, three digits, and is rejected, while "12.5" passes.
                    if (percentAmount.Contains('.'))
                    {
                        var decimalCount = percentAmount.Split('.')[1].ToLong(-1);
                        if (decimalCount > 0 && baseCurrencyDecimalCount < decimalCount.ToString().Length)
                        {
                            var err = new ErrorApiModel
                            {
                                Message = string.Format(ErrorManager.GetInstance().PercentAmountInvalidDecimal.Message, i + 1)
                            };

                            return RaiseError<JsonResultModel>(err);
                        }
                    }


                    // The type cell is compared with the translated values of two fixed keys: the
                    // first maps to 1, the second to 0. Anything else stays -1 and is rejected.
                    if (discountType == Translate.GetValue("درصد"))
                        discountTypeEnum = 1;
                    if (discountType == Translate.GetValue("مبلغ"))
                        discountTypeEnum = 0;
                    if (discountTypeEnum == -1)
                    {
                        var err = new ErrorApiModel
                        {
                            Message = string.Format(ErrorManager.GetInstance().DiscountTypeInvalid.Message, i + 1)
                        };

                        return RaiseError<JsonResultModel>(err);
                    }

                    #endregion

                    // The entry stores the product code and part code from the price list, not the
                    // id text, and parses the amount with -1 as fallback.
                    list.Add(
                        new DiscountListProductModel
                        {
                            ProductCode = product.ProductCode,
                            CodePart = product.CodePart,
                            PercentAmount = percentAmount.ToDecimal(-1),
                            DiscountType = discountTypeEnum
                        }
                    );
                }
                return new JsonResultModel
                {
                    status = (int)ErrorManager.StatusCode.OK,
                    result = Newtonsoft.Json.JsonConvert.SerializeObject(list)
                };
            }

            #endregion

            #region اختلاف بانک

            else if (key[0] == "BankConflict")
            {
                // Bank rows are never skipped, so every row needs a date and exactly one amount.
                var list = new List<ManualBankTurnoverModel>();
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // The date in column 1 is kept as the raw cell. Credit is column 2, debit
                    // column 3 and remaining balance column 7.
                    var date = dataTable.Rows[i][1];
                    var credit = dataTable.Rows[i][2].ToDecimal();
                    var debit = dataTable.Rows[i][3].ToDecimal();
                    var remained = dataTable.Rows[i][7].ToDecimal();

                    #region بررسی تنظیمات اولیه

                    if (date.IsEmpty())
                    {
                        var err = new ErrorApiModel
                        {
                            Message = string.Format(ErrorManager.GetInstance().ErrorTrackingDateNotEntered.Message, i + 1)
                        };

                        return RaiseError<JsonResultModel>(err);
                    }

                    // Both amounts zero or negative gives the not-entered error, and both positive
                    // gives the only-one error, so exactly one of the two must be positive.
                    if (credit <= 0 && debit <= 0)
                    {
                        var err = new ErrorApiModel
                        {
                            Message = string.Format(ErrorManager.GetInstance().ErrorDebitOrCreditNotEntered.Message, i + 1)
                        };

                        return RaiseError<JsonResultModel>(err);
                    }
                    if (credit > 0 && debit > 0)
                    {
                        var err = new ErrorApiModel
                        {
                            Message = string.Format(ErrorManager.GetInstance().ErrorOnlyDebitOrCreditEntered.Message, i + 1)
                        };

                        return RaiseError<JsonResultModel>(err);
                    }
                    // Parsing the date only serves as a check: any exception reports an invalid
                    // date. The parsed value is discarded, and the raw text is returned as
                    // TrackingDateLocal.
                    try
                    {
                        var dateTime = date.ToString().GetSystemDate();
                    }
                    catch
                    {
                        var err = new ErrorApiModel
                        {
                            Message = string.Format(ErrorManager.GetInstance().ErrorTrackingDateInvalid.Message, i + 1)
                        };

                        return RaiseError<JsonResultModel>(err);
                    }
                    // The same fractional-digit cap as the discount list, applied to the decimal's
                    // string form: 1500.125 with a count of 2 gives 125, three digits, and is
                    // rejected.
                    if (credit > 0 && credit.ToString().Contains('.'))
                    {
                        var decimalCount = credit.ToString().Split('.')[1].ToLong(-1);
                        if (decimalCount > 0 && baseCurrencyDecimalCount < decimalCount.ToString().Length)
                        {
                            var err = new ErrorApiModel
                            {
                                Message = string.Format(ErrorManager.GetInstance().ErrorCreditInvalidDecimalCount.Message, i + 1)
                            };

                            return RaiseError<JsonResultModel>(err);
                        }
                    }
                    if (debit > 0 && debit.ToString().Contains('.'))
                    {
                        var decimalCount = debit.ToString().Split('.')[1].ToLong(-1);
                        if (decimalCount > 0 && baseCurrencyDecimalCount < decimalCount.ToString().Length)
                        {
                            var err = new ErrorApiModel
                            {
                                Message = string.Format(ErrorManager.GetInstance().ErrorCreditInvalidDecimalCount.Message, i + 1)
                            };

                            return RaiseError<JsonResultModel>(err);
                        }
                    }
                    #endregion

                    // Index is the one-based row number. Summary, tracking code and description
                    // come from columns 4, 5 and 6.
                    list.Add(
                        new ManualBankTurnoverModel
                        {
                            Index = i + 1,
                            TrackingDateLocal = date.ToString(),
                            Credit = credit,
                            Debit = debit,
                            Summery = dataTable.Rows[i][4].ToStringEmpty(),
                            TrackingCode = dataTable.Rows[i][5].ToStringEmpty(),
                            Description = dataTable.Rows[i][6].ToStringEmpty(),
                            Remained = remained
                        });
                }
                return new JsonResultModel
                {
                    status = (int)ErrorManager.StatusCode.OK,
                    result = Newtonsoft.Json.JsonConvert.SerializeObject(list)
                };
            }

            #endregion

            #region موجودی اولیه                

            else if (key[0] == "ProductFirstInventory")
            {
                var list = new List<ProductFirstInventoryModel>();
                var allUnitList = await SaleServices.GetUnitListAsync();
                // Stores of every credit type are loaded once, together with the units, for name
                // matching.
                var allStoreList = await SaleServices.GetStoreListAsync(EnumManager.StoreCreditType.All);

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    var item = new ProductFirstInventoryModel();
                    // Store name in column 0, quantity in column 1 and unit name in column 2 are
                    // required, checked in that order. Price in column 3 and summary in column 4
                    // are optional.
                    if (dataTable.Rows[i][0].IsEmpty())
                    {
                        var err = new ErrorApiModel
                        {
                            Message = string.Format(ErrorManager.GetInstance().StoreNotEnteredRow.Message, i + 1)
                        };

                        return RaiseError<JsonResultModel>(err);
                    }

                    if (dataTable.Rows[i][1].IsEmpty())
                    {
                        var err = new ErrorApiModel
                        {
                            Message = string.Format(ErrorManager.GetInstance().QtyNotEnteredRow.Message, i + 1)
                        };

                        return RaiseError<JsonResultModel>(err);
                    }

                    if (dataTable.Rows[i][2].IsEmpty())
                    {
                        var err = new ErrorApiModel
                        {
                            Message = string.Format(ErrorManager.GetInstance().UnitNotEnteredRow.Message, i + 1)
                        };

                        return RaiseError<JsonResultModel>(err);
                    }

                    // Store and unit are matched by trimmed name. Returned items carry both codes
                    // and the names exactly as typed in the sheet.
                    var storeInfo = allStoreList.FirstOrDefault(p => p.Name.Trim() == dataTable.Rows[i][0].ToString().Trim());
                    if (storeInfo == null)
                    {
                        var err = new ErrorApiModel
                        {
                            Message = string.Format(ErrorManager.GetInstance().StoreNotValidRow.Message, i)
                        };

                        return RaiseError<JsonResultModel>(err);
                    }

                    var unitInfo = allUnitList.FirstOrDefault(p => p.Name.Trim() == dataTable.Rows[i][2].ToString().Trim());
                    if (unitInfo == null)
                        return RaiseError<JsonResultModel>(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Row_UnitNameNotValid.Message, i) });

                    item.UnitCode = unitInfo.Code;
                    item.StoreCode = storeInfo.Code;
                    item.StoreName = dataTable.Rows[i][0].ToStringEmpty();
                    item.UnitName = dataTable.Rows[i][2].ToStringEmpty();
                    item.Amount = dataTable.Rows[i][1].ToDecimal();
                    item.Price = dataTable.Rows[i][3].ToDecimal();
                    item.Summery = dataTable.Rows[i][4].ToStringEmpty();

                    list.Add(item);
                }
                return new JsonResultModel
                {
                    status = (int)ErrorManager.StatusCode.OK,
                    result = Newtonsoft.Json.JsonConvert.SerializeObject(list)
                };
            }

            #endregion

            // Reached after a successful product or customer insert, and also when key[0] matches
            // no branch, so an unknown kind returns OK with no result.
            return new JsonResultModel
            {
                status = (int)ErrorManager.StatusCode.OK
            };
        }

    }
}
