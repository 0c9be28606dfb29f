/*
 * Exposes HTTP POST endpoints for sale invoices: creating, editing, deleting and returning them,
 * saving and reading a product's first inventory, previewing pre-invoices and listing invoices and
 * basis documents. Most actions hand their request model to SaleServices, TrsServices or
 * GeneralServices and return the result. Failures are turned into an ErrorApiModel and passed to
 * RaiseError, either from a caught exception or from a ResultModel whose Result is false. The edit
 * and return paths rebuild header, article and payment rows before saving. The list endpoints
 * first turn the grid filter into SQL criteria and then append extra SQL conditions.
 */
using RalroZo.Dal;
using RalroZo.Models;
using ObvoMex.Utils;
using Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalroZo.Utils;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Microsoft.Extensions.Configuration;
using static RalroZo.Utils.EnumManager;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.Extensions.Primitives;

namespace RalroZo.Services
{
    public partial class SaleApi : BaseApi
    {
        #region Public

        [HttpPost]
        public async Task<ShopSaveResult> InsertFactor([FromBody] FactorInsertParamModel model)
        {
            // Passes the header, articles, payment rows, zero-price flag, rounding value and
            // payment parts on unchanged; there is no try/catch here, so any exception from
            // InsertFactorAsync leaves this action unhandled.
            var result = await InsertFactorAsync(model.Header, model.Artikles, model.TrsArtikles, model.IsAllowZeroPrice, model.RoundValue, model.PaymentPartList);
            return result;
        }


        [HttpPost]
        public async Task<ShopSaveResult> UpdateFactor([FromBody] FactorParamModel model)
        {
            // Both lists start empty; trsArtiklesDto stays empty when NumberingSave is set, so the
            // edit then gets no payment rows.
            var trsArtiklesDto = new List<TrsDocumentArtiklDto>();
            var articles = new List<SaleDocumentArtiklDto>();
            // Starts as a fresh ResultModel so the error block after the try always has a non-null
            // result to read, even when mapping fails.
            ResultModel result = new ResultModel();
            try
            {
                // ToLong(-1) gives -1 for a missing or unparsable code, so "" or "0" is replaced
                // by the login's base currency before anything is mapped.
                if(model.Header.CurrencyCode.ToLong(-1)<=0) model.Header.CurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode;   

                
                    AnDocument documentHeaderDto = await SaleServices.MappingFactorHeaderAsync(model.Header);
                    // Fills the articles list from the request rows using the header's currency
                    // code and rate; if Result is false, control skips to the error block after
                    // the try.
                    result = await MappingFactorArtiklesAsync(model.Artikles, articles, model.Header.CurrencyCode.ToLong(-1), model.Header.CurrencyRate);
                    if (result.Result)
                    {
                        documentHeaderDto.Details = articles;

                        // Payment and receipt rows are rebuilt only for a full save, not for a
                        // numbering-only save.
                        if (model.Header.NumberingSave.Not())
                        {
                            var payReceiveArticle = model.TrsArtikles.MappingModelList<PayReceiveArticleParamModel>();
                            // The document type is read by its code because its StateInOut and
                            // CustomerMoainCode decide the direction of each payment row below.
                            var documentType = (await SaleServices.GetDocumentTypeListAsync(null, $"WHERE Code = {model.Header.DocumentTypeCode.ToLong(-1)}")).FirstOrDefault();

                            foreach (var item in payReceiveArticle)
                            {
                                // Every payment row takes the header's customer, currency and
                                // rate, so these can't differ from the invoice.
                                item.CustomerCode = model.Header.CustomerCode.ToLong(-1);
                                item.CurrencyCode = (long?)(model.Header.CurrencyCode!=null ? model.Header.CurrencyCode.ToLong(-1) : ConstManager.LoginInfo.BaseCurrencyCode);
                                item.CurrencyRate = model.Header.CurrencyRate;
                                // An incoming document makes each row a Payment with the customer
                                // account as its destination (ToMoainCode); any other makes it a
                                // Receive with that account as its source (FromMoainCode).
                                item.TrsOperationType = documentType.StateInOut == StateInOut.In? TrsOperationType.Payment: TrsOperationType.Receive;
                                if(item.TrsOperationType==TrsOperationType.Payment) item.ToMoainCode = documentType.CustomerMoainCode;else item.FromMoainCode = documentType.CustomerMoainCode;
                            }
                            
                            trsArtiklesDto = await TrsServices.MappingTrsArtikles(payReceiveArticle);
                        }

                        // The edited header, its articles, the payment rows and the payment parts
                        // are saved together; the rounding value is cast to decimal here.
                        result = await SaleServices.DoEditAnSanadAsync(documentHeaderDto, trsArtiklesDto,model.PaymentPartList, (decimal)model.RoundValue);
                        if (result.Result)
                        {
                            // For POS and Shop sales, the bank code of the first row with TrsType
                            // 1 is kept in the "code_bank_shop" cookie.
                            if (model.Header.SaleSystemCode==SaleSystem.POS.ToInt(-1)|| model.Header.SaleSystemCode == SaleSystem.Shop.ToInt(-1))
                            {
                                var bankRow = model.TrsArtikles.Where(x => x.TrsType == 1).ToList();
                                if (bankRow.Count > 0) CookieManager.SetValue("code_bank_shop", bankRow[0].BankCode.ToString());
                            }
                            // The first key holds the print-after-save flag and the second the
                            // default report for this document type. For example, type 5 with
                            // language "fa" gives "PrintAfterSave_5" and
                            // "DefultreportPrintAfterSavefa_5".
                            var dataList = new List<string>() { "PrintAfterSave_" + model.Header.DocumentTypeCode, "DefultreportPrintAfterSave" + ConstManager.LoginInfo.Language + "_" + model.Header.DocumentTypeCode };
                            var data = await GeneralServices.GetConfigArrayAsync(dataList);
                            var print = data[0].Value;
                            var reportId = data[1].Value;
                            // If this document type has no print flag of its own, both values are
                            // reread from the general keys, so the report id comes from the
                            // general key as well.
                            if (print.IsEmpty())
                            {
                                data = await GeneralServices.GetConfigArrayAsync(new List<string>() { "PrintAfterSave", "DefultreportPrintAfterSave" + ConstManager.LoginInfo.Language});
                                print = data[0].Value;
                                reportId = data[1].Value;
                            }
                            // PrintAfterSave is true only for the string "1". FactorPrice and
                            // PaidPrice are summed from the request's article and payment rows,
                            // not from the mapped records.
                            return new ShopSaveResult()
                            {
                                Message = result.FinalMessage.Join("<br />"),
                                Code = result.ReturnValue.ToLong(-1),
                                FactorNumber = documentHeaderDto.Id,
                                PrintAfterSave = print== "1",
                                CurrentYear = ConstManager.LoginInfo.CurrentYear,
                                FactorPrice = model.Artikles.Sum(x => x.SumPrice).ToDecimal(),
                                PaidPrice = model.TrsArtikles.Sum(x => x.Price).ToDecimal(),
                                DefaultReportId = reportId
                            };
                        }
                    }
                
                
            }
            catch (Exception ex)
            {
                // Any exception is reported with the generic operation-failed message, and the
                // exception text goes into Description.
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ShopSaveResult>(errorApi);
            }

            // Reached when article mapping or the edit returns Result false. All messages are
            // joined with "<br />", and only the first error code is sent, or "" if there is none.
            var errorResult = new ErrorApiModel()
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
                ErrorCode = result.ErrorCode.Count > 0 ? result.ErrorCode[0].ToString() : ""
            };
            return RaiseError<ShopSaveResult>(errorResult);
        }

        [HttpPost]
        public async Task<ResultModel> DeleteFactor([FromBody] FactorSerialListParamModel model)
        {
            ResultModel result;
            try
            {
                // Deletes every serial in the list in one call; the second argument is passed as
                // an empty string.
                result = await SaleServices.DoDeleteAnSanadAsync(model.FactorSerials, "");
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteFactor.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            // Unlike the other actions, this error result carries no ErrorCode.
            var errorResult = new ErrorApiModel()
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />")
            };
            return RaiseError<ResultModel>(errorResult);
        }

        [HttpPost]
        public async Task<ResultModel> SaveProductFirstInventory([FromBody] ProductFirstInventoryListParamModel model)
        {
            ResultModel result;
            try
            {
                // Saves the given inventory rows for the product id; a false Result falls through
                // to the error block after the try.
                result = await SaleServices.SaveProductFirstInventory(model.ProductInventory, model.ProductId);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorProductFirstInventory.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel()
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
                ErrorCode = result.ErrorCode.Count > 0 ? result.ErrorCode[0].ToString() : ""
            };
            return RaiseError<ResultModel>(errorResult);
        }

        [HttpPost]
        public async Task<List<ProductFirstInventoryModel>> GetProductFirstInventory([FromBody] CodeParamModel model)
        {
            try
            {
                // Returns the stored first-inventory rows for the given code; exceptions are
                // reported with the first-inventory error message.
                var result = await SaleServices.GetProductFirstInventory(model.Code);
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorProductFirstInventory.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<ProductFirstInventoryModel>>(errorApi);
            }
        }

        [HttpPost]
        public async Task<ShopSaveResult> InsertReturnFactor([FromBody] ReturnFactorParamModel model)
        {
            var articles = new List<SaleDocumentArticleModel>();
            var header = new SaleDocumentHeaderParamModel();
            var trs = new TrsDocumentArticleParamModel();
            var trsList = new List<TrsDocumentArticleParamModel>();

            // The original invoice is loaded for the current fiscal year, and prices are
            // recalculated for only the products being returned.
            var factor = await SaleServices.GetFactorAsync(model.FactorSerial, ConstManager.LoginInfo.CurrentYear);
            var priceModel = await CalculateFactorPriceAsync(model.FactorSerial, model.ReturnProduct);

            var openPOS = await SaleServices.GetUserPosSystemStateAsync();
            // A return needs an open POS session: no state, a non-positive code or a set finish
            // date all stop the action before anything is built.
            if (openPOS == null || openPOS.Code <= 0 || openPOS.FinishDate.IsNotEmpty())
            {
                var errorResult = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().NoOpenPOS.Message,
                    Description = "",
                };
                return RaiseError<ShopSaveResult>(errorResult);
            }

            // Each recalculated row becomes one return article. Amounts, discount, tax and toll
            // come from the calculation; product, serial, tracking and unit data are copied from
            // the original article whose Code matches ArticleCode.
            foreach (var item in priceModel)
            {
                var article = new SaleDocumentArticleModel();
                var articleView = factor.Artikles.Where(x => x.Code == item.ArticleCode).FirstOrDefault();

                article.ArticleBaseCode = item.ArticleCode;
                article.Amount = item.Amount;
                article.SumPrice = item.SumPrice;
                article.Discount = item.Discount;
                article.ProductCode = articleView.ProductCode;
                article.ProductId = articleView.ProductId;
                article.ProductSerialNumber = articleView.ProductSerialNumber;
                article.Summery = articleView.Summery;
                article.Tax = item.Tax;
                article.Toll = item.Toll;
                article.TrackingCode = articleView.TrackingCode;
                article.TrackingDate = articleView.TrackingDate;
                article.UnitCode = articleView.UnitCode;

                articles.Add(article);
            }

            // One payment row with TrsType 0 covers the whole return. For example, SumPrice 100,
            // Tax 9, Toll 0 and Discount 10 give a price of 99.
            trs.TrsType = 0;
            trs.TrsOperationType = TrsOperationType.Payment;
            trs.Price = articles.Sum(x => x.SumPrice + x.Tax + x.Toll - x.Discount);
            trsList.Add(trs);

            // A FactorSerial of -1 marks a new invoice. The store and POS come from the open
            // session, and the customer data is copied from the original invoice.
            header.FactorSerial = -1;
            header.PosSystemCode = openPOS.Code;
            header.StoreCode = openPOS.CodeAnbar;
            header.CustomerCode = factor.Header.CustomerCode;
            header.CustomerDesc = factor.Header.CustomerDesc;
            header.EtcTel = factor.Header.EtcTel;
            header.DocumentTypeCode = model.DocumentTypeCode;
            header.Summery = model.Summery;
            header.SaleSystemCode = SaleSystem.POS.ToInt(-1);

            // Only the header, articles and single payment row are passed, so the zero-price,
            // rounding and payment-part arguments of the insert path are not set here.
            var result = await InsertFactorAsync(header, articles, trsList);

            return result;
        }

        [HttpPost]
        public async Task<List<CalculateFactorPriceViewModel>> CalculateFactorPrice([FromBody] CalculateFactorPriceParamModel model)
        {
            // Thin wrapper that returns the recalculated prices of the returned products without
            // saving anything.
            var result = await CalculateFactorPriceAsync(model.FactorSerial, model.ReturnProduct);

            return result;
        }

        [HttpPost]
        public async Task<List<SaleArticleViewModel>> GetPreInvoice([FromBody] PreInvoiceParamModel model)
        {
            string filter = "";

            if (model.JsonCodeRiz.IsNotEmpty())
            {
                // JsonCodeRiz holds a JSON list of combo items. Only active items are kept, and
                // each code becomes a long; for example, active codes "3" and "7" give "and
                // RZ_Code IN(3,7)", and a non-numeric code becomes -1.
                var rizItems = JsonConvert.DeserializeObject<List<ComboItem>>(model.JsonCodeRiz);
                filter = $"and RZ_Code IN({rizItems.Where(c => c.IsActive).Select(c => c.Code.ToLong(-1)).Join(",")})";
            }
            // With no JsonCodeRiz the filter stays empty; an unparsable FactorId becomes -1.
            var result = await SaleServices.GetPreInvoiceAsync(model.FactorId.ToLong(-1), filter);

            return result;
        }

        [HttpPost]
        public async Task<List<SaleDocumentLite>> GetBasisDocumentList([FromBody] BasisDocumentListParamModel model)
        {
            // Under the Jalali setting, dates are searched through dbo.FarsiDate so the text
            // matched follows that calendar; otherwise the raw FactorDate is cast to text.
            var dateFilter = ConstManager.LoginInfo.DateTimeType == DateTimeType.Jalali ? "CAST(dbo.FarsiDate([FactorDate]) AS nvarchar(max))" : "CAST([FactorDate] AS nvarchar(max))";
            var filter = model.Filter;
            // With no sort given, the newest factor numbers come first.
            var sort = model.Sort.IsEmpty() ? "FactorNo DESC" : model.Sort;

            // An empty filter or one containing "^" is grid-encoded and is turned into SQL
            // criteria, using "Code" as the key column.
            if (filter.IsEmpty() || filter.Contains("^"))
            {
                filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
            }

            // Narrows the list to one invoice when a positive FactorSerial is given.
            if (model.FactorSerial.ToLong(-1) > 0) filter += $" AND FactorSerial = {model.FactorSerial.ToLong(-1)}";
            
            if (model.Search.IsNotEmpty())
            {
                // Single quotes are doubled so the search text can sit inside the N'...' literals
                // below.
                var search = model.Search.Replace("'", "''");
                // The search text is matched anywhere in the factor number, customer name, total
                // price text or date text.
                filter += " AND (FactorNo LIKE N'%" + search + "%' OR CustomerName LIKE N'%" + search + "%' OR CAST(TotalPrice AS nvarchar(max)) LIKE N'%" + search + "%' OR " + dateFilter + " LIKE N'%" + search + "%' )";
            }

            // Any code that is missing or unparsable is passed as -1.
            var result = await SaleServices.GetBasisDocumentListAsync(model.DocumentTypeParentCode.ToLong(-1), model.DocumentTypeCode.ToLong(-1), model.StoreCode.ToLong(-1), model.CustomerCode.ToLong(-1), model.CurrencyCode.ToLong(-1), model.HasRemained, filter, sort, model.PageNo);

            return result;
        }

        [HttpPost]
        public async Task<long> GetMaxFactorNumber([FromBody] DocumentTypeCodeParamModel model)
        {
            // Returns the largest Id in the Factor table for the current fiscal year (SalMali)
            // where State equals the requested document type.
            var maxCode = await GeneralServices.GetMaxCodeAsync("Factor", "Id", $" SalMali = {ConstManager.LoginInfo.CurrentYear} AND State = {model.DocumentTypeCode.ToLong(-1)}");
            return maxCode;
        }

        [HttpPost]
        public async Task<List<SaleDocumentDetailModel>> GetFactorList([FromBody] FactorListParamModel model)
        {
            try
            {
                var filter = model.Filter;
                var sort = model.Sort.IsEmpty() ? "FactorSerial DESC" : model.Sort;

                if (filter.IsEmpty() || filter.Contains("^"))
                {
                    filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
                }

                // StoreOut filters on StateInOut -1 and StoreIn on 1. Shop keeps only rows with a
                // positive PosSystemCode, and SaleStoreNoShop only rows whose code is null or 0.
                if (model.DocumentMode == DocumentMode.StoreIn || model.DocumentMode == DocumentMode.StoreOut) filter += $" AND StateInOut = {(model.DocumentMode==DocumentMode.StoreOut ? "-1" : "1")}";
                else if (model.DocumentMode == DocumentMode.Shop) filter += " AND ISNULL(PosSystemCode,0) > 0";
                else if (model.DocumentMode == DocumentMode.SaleStoreNoShop) filter += " AND ISNULL(PosSystemCode,0) = 0";

                // A positive cash-desk code narrows the list further to that one POS system.
                if (model.ShopCashDeskCode.ToLong(-1) > 0) { filter += $" AND PosSystemCode = {model.ShopCashDeskCode.ToLong(-1)}"; }

                // A sort on FactorDatePersian is rewritten to sort on FactorDate, keeping the
                // direction.
                if (sort.Contains("FactorDatePersian")) sort = sort.Replace("Persian", "");

                var documentTypeCodeList = new List<long>();

                // The type list stays empty unless a positive document type code is given.
                if (model.DocumentTypeCode.ToLong(-1) > 0)
                {
                    documentTypeCodeList.Add(model.DocumentTypeCode.ToLong(-1));
                }

                // The three -1 arguments are passed as fixed values; dates, filter, sort and page
                // come from the request.
                var list = await SaleServices.GetFactorListAsync(model.DocumentMode, documentTypeCodeList, model.FromDate, model.ToDate, -1, -1, -1, filter, sort, model.PageNo);

                return list;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                // Exceptions are reported with the generic operation-failed message instead of the
                // list.
                return RaiseError<List<SaleDocumentDetailModel>>(errorApi);
            }
        }
        #endregion
    }
}
