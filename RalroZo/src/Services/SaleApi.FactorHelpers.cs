/*
 * Helpers on the SaleApi partial class for sale documents (factors). A POST action returns, for
 * each product serial number, the store-turnover rows of the current fiscal year, grouped by
 * serial. The private helpers cover several steps. InsertFactorAsync checks and maps article rows
 * through MappingFactorArtiklesAsync, turns the payment lines into shop settlement rows or
 * treasury pay/receive rows, saves through SaleServices, then reads the print-after-save config.
 * The others build a blank header with the next factor number, price returned lines with a
 * prorated discount and tax, pick a free group name, and render HTML into a PDF file in the
 * attachment folder. Year, dates and currency come from LoginInfo.
 */
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using SelectPdf;
using ObvoMex.Models;
using ObvoMex.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Utils;
using static RalroZo.Utils.EnumManager;
using static Utils.TextExtensions;
using static ObvoMex.Utils.CookieManager;
using static RalroZo.Utils.ConstManager;
using static ObvoMex.Utils.ContextManager;

namespace RalroZo.Services
{
    public partial class SaleApi : BaseApi
    {
        /// <summary>
        /// Runs one GetStoreTurnoverAsync query per serial number, with -1 in every numeric filter
        /// slot, the serial as the only specific filter, and the login's current year as both year
        /// arguments. Output order follows input order. A serial with no rows still yields an entry
        /// with an empty FactorList, and a serial sent twice is queried and returned twice.
        /// </summary>
        [HttpPost]
        public async Task<List<FactorBySerialModel>> GetFactorsBySerialNumber([FromBody] SerialNumbersParamModel model)
        {
            try
            {
                var result = new List<FactorBySerialModel>();
                var year = LoginInfo.CurrentYear;
                // The year bounds get time parts so the first and last days are covered in full; a
                // to-date D becomes "D 23:59:59".
                var fromDate = LoginInfo.CurrentYearFromDate + " 00:00:00";
                var toDate = LoginInfo.CurrentYearToDate + " 23:59:59";


                // A null SerialNumbers list throws here and is reported through the catch block
                // below.
                foreach (var serialNumber in model.SerialNumbers)
                {
                    var factorBySerial = new FactorBySerialModel();
                    var resultData = new List<FactorLiteModel>();
                    var data = await SaleServices.GetStoreTurnoverAsync(year, year, fromDate, toDate, -1, -1, -1, -1, -1, -1, -1, serialNumber, -1, "Code", "WHERE 1=1");

                    foreach (var item in data)
                    {
                        // Only document, customer, store, factor and product fields are copied;
                        // any other turnover columns are dropped.
                        FactorLiteModel factor = new FactorLiteModel
                        {
                            FactorTypeName = item.DocumentTypeName,
                            FactorTypeCode = item.DocumentTypeCode,
                            CustomerCode = item.CustomerCode,
                            CustomerName = item.CustomerName,
                            StoreName = item.StoreName,
                            StoreCode = item.StoreCode,
                            FactorSerial = item.FactorSerial,
                            FactorNumber = item.FactorNumber,
                            FactorDate = item.FactorDate,
                            FactorDateLocal = item.FactorDateLocal,
                            ProductId = item.ProductId,
                            ProductName = item.ProductName
                        };
                        resultData.Add(factor);
                    }

                    factorBySerial.FactorList = resultData;
                    factorBySerial.ProductSerialNumber = serialNumber;
                    result.Add(factorBySerial);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the service call, is reported with the generic
                // operation-failed message, the exception text as description and a code from
                // GetErrorNumber.
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<FactorBySerialModel>>(errorApi);
            }
        }
        /// <summary>
        /// Maps and saves a sale document, then builds the client response. Header and article rows
        /// go through the mapping helpers. Payment rows become shop settlements or treasury
        /// articles, and SaleServices saves the result. On success it returns totals, the saved id
        /// and print settings. A failed article check, a failed save or any exception is returned
        /// through RaiseError instead.
        /// </summary>
        private async Task<ShopSaveResult> InsertFactorAsync(SaleDocumentHeaderParamModel Header, List<SaleDocumentArticleModel> Artikles, List<TrsDocumentArticleParamModel> TrsArtikles, bool? IsAllowZeroPrice = null, long RoundValue = 0, List<PaymentPartDetailModel> paymentPartList = null)
        {
            List<TrsDocumentArtiklDto> trsArtiklesDto = new List<TrsDocumentArtiklDto>();
            List<SaleDocumentArtiklDto> articles = new List<SaleDocumentArtiklDto>();
            ResultModel result;
            try
            {
                // A missing or non-positive currency falls back to the base currency. This changes
                // the caller's Header, so the header mapping and every later step see the base
                // currency.
                if (Header.CurrencyCode.ToLong() <= 0)
                    Header.CurrencyCode = LoginInfo.BaseCurrencyCode;
                var documentHeaderDto = await SaleServices.MappingFactorHeaderAsync(Header);
                // Fills articles in place. If any row fails the checks, result.Result is false and
                // control falls through to the error at the end of the method.
                result = await MappingFactorArtiklesAsync(Artikles, articles, Header.CurrencyCode?.ToLong() ?? -1, Header.CurrencyRate);
                if (result.Result)
                {
                    documentHeaderDto.Details = articles;
                    // Treasury rows are only built when NumberingSave is false; otherwise
                    // trsArtiklesDto stays an empty list for the insert call.
                    if (Header.NumberingSave.Not())
                    {
                        var payReceiveArticle = TeamTools.MappingModelList<PayReceiveArticleParamModel>(TrsArtikles);
                        // If no document type matches the code, documentType is null and the loop
                        // throws as soon as there is a payment row; the catch block reports it.
                        var documentType = (await SaleServices.GetDocumentTypeListAsync(null, "WHERE Code=" + Header.DocumentTypeCode.ToLong(), "", 1)).FirstOrDefault();
                        foreach (var item in payReceiveArticle)
                        {
                            item.CustomerCode = Header.CustomerCode.ToLong();
                            item.CurrencyCode = Header.CurrencyCode?.ToLong() ?? LoginInfo.BaseCurrencyCode;
                            item.CurrencyRate = Header.CurrencyRate;
                            // An incoming (StateInOut.In) document receives money, so the
                            // customer's moain code goes on the From side. Any other document is a
                            // payment with the code on the To side.
                            item.TrsOperationType = documentType.StateInOut == StateInOut.In ?
                                TrsOperationType.Receive : TrsOperationType.Payment;

                            if (item.TrsOperationType == TrsOperationType.Payment)
                                item.ToMoainCode = documentType.CustomerMoainCode;
                            else
                                item.FromMoainCode = documentType.CustomerMoainCode;

                        }
                        trsArtiklesDto = await TrsServices.MappingTrsArtikles(payReceiveArticle);
                    }

                    // A positive Possytem code takes the shop path. There each TrsArtikles row
                    // becomes a ShopSettleModel, and the treasury DTOs built above are not used.
                    // Any other code uses the standard insert with treasury rows, payment parts,
                    // the zero-price flag and RoundValue.
                    if (documentHeaderDto.Possytem.Code > 0)
                    {
                        var shopSettles = new List<ShopSettleModel>();
                        foreach (var item in TrsArtikles)
                        {
                            var shopSettle = new ShopSettleModel();
                            shopSettle.Mablagh = (item.Price).ToDecimal();
                            shopSettle.Summery = item.Summery;
                            shopSettle.CodePayment = SaleServices.GetPaymentType(item.TrsType.ToLong()).ToInt();
                            // TrsType 2 carries a tracking code, a tracking date converted with
                            // GetSystemDate and a cheque bank name. TrsType 1 carries a tracking
                            // code and the POS bank code. Any other type keeps only the amount,
                            // summary and payment code.
                            switch (item.TrsType)
                            {
                                case 2:
                                    shopSettle.TrackingCode = item.TrackingCode;
                                    shopSettle.TrackingDateEn = item.TrackingDate.GetSystemDate();
                                    shopSettle.ChequeBankName = item.ChequeBankName;
                                    break;
                                case 1:
                                    shopSettle.TrackingCode = item.TrackingCode;
                                    shopSettle.CodeBankPos = item.BankCode.ToLong();
                                    break;
                            }
                            shopSettles.Add(shopSettle);
                        }
                        result = await SaleServices.DoInsertShopSanadAsync(documentHeaderDto, shopSettles);
                    }
                    else
                    {
                        result = await SaleServices.DoInsertAnSanadAsync(documentHeaderDto, trsArtiklesDto, paymentPartList, IsAllowZeroPrice, RoundValue);
                    }
                    if (result.Result)
                    {
                        // For POS and Shop sales, the bank code of the first TrsType 1 row is
                        // stored through CookieManager's SetValue under "code_bank_shop"; with no
                        // such row nothing is stored.
                        if (Header.SaleSystemCode == ((int)SaleSystem.POS) || Header.SaleSystemCode == ((int)SaleSystem.Shop))
                        {
                            var bankRow = TrsArtikles.Where(x => x.TrsType == 1).ToList();
                            if (bankRow.Count > 0)
                            {
                                SetValue("code_bank_shop", bankRow[0].BankCode.ToString());
                            }
                        }
                        // Looks up the per-document-type keys first. For type 5 these are
                        // "PrintAfterSave_5" and "DefultreportPrintAfterSave" plus the language
                        // plus "_5". The code reads data[0] and data[1] as values in the order the
                        // keys were requested.
                        var result1 = new List<string> { "PrintAfterSave_" + Header.DocumentTypeCode, "DefultreportPrintAfterSave" + LoginInfo.Language + "_" + Header.DocumentTypeCode };
                        var data = await GeneralServices.GetConfigArrayAsync(result1);
                        var print = data[0].Value;
                        var reportId = data[1].Value;
                        if (print.IsEmpty())
                        {
                            // If the per-type print flag is empty, both values are reloaded from
                            // the generic keys, so the report id also comes from the generic key.
                            data = await GeneralServices.GetConfigArrayAsync(new List<string> { "PrintAfterSave", "DefultreportPrintAfterSave" + LoginInfo.Language });
                            print = data[0].Value;
                            reportId = data[1].Value;
                        }

                        // PrintAfterSave is true only for the exact value "1". FactorPrice and
                        // PaidPrice are sums of the request rows, and FactorNumber is the header
                        // DTO's Id after the insert.
                        return new ShopSaveResult
                        {
                            Message = result.FinalMessage.Join("<br />"),
                            Code = result.ReturnValue.ToLong(),
                            FactorNumber = documentHeaderDto.Id,
                            PrintAfterSave = print == "1",
                            CurrentYear = LoginInfo.CurrentYear,
                            FactorPrice = Artikles.Sum(x => x.SumPrice).ToDecimal(),
                            PaidPrice = TrsArtikles.Sum(x => x.Price).ToDecimal(),
                            DefaultReportId = reportId
                        };
                    }
                    // The save failed: messages and descriptions are joined with "<br />", and the
                    // code is the first error code or empty.
                    var x1 = new ErrorApiModel { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />"), ErrorCode = result.ErrorCode.Count > 0 ? result.ErrorCode[0].ToString() : string.Empty };
                    return RaiseError<ShopSaveResult>(x1);

                }

            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ShopSaveResult>(errorApi);
            }
            // Reached only when MappingFactorArtiklesAsync rejected a row, so this reports that
            // check's message.
            var x = new ErrorApiModel { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />"), ErrorCode = result.ErrorCode.Count > 0 ? result.ErrorCode[0].ToString() : string.Empty };
            return RaiseError<ShopSaveResult>(x);

        }

        /// <summary>
        /// Sets the allowed decimal places to the base currency's count, or to the count of the
        /// given currency when it differs and is found. Then it checks and maps each row in order,
        /// stopping at the first bad one. Rows are appended to the caller's artiklesDto, so rows
        /// mapped before a failure stay in that list. On success the ResultModel is returned as
        /// created.
        /// </summary>
        private static async Task<ResultModel> MappingFactorArtiklesAsync(List<SaleDocumentArticleModel> artikles, List<SaleDocumentArtiklDto> artiklesDto, long currencyCode, decimal currencyRate)
        {
            var returnValue = new ResultModel();

            var decimalCount = LoginInfo.BaseCurrencyDecimalCount;
            if (currencyCode != LoginInfo.BaseCurrencyCode)
            {
                var currency = (await GeneralServices.GetCurrencyListAsync("WHERE Code=" + currencyCode, "", 1))?.FirstOrDefault();
                if (currency != null)
                    decimalCount = currency.DecimalCount;
            }
            var i = 1;
            foreach (var item in artikles)
            {
                // An empty ProductId stops mapping with a message carrying the 1-based row number
                // i.
                if (item.ProductId.IsEmpty())
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_ProductIdNotEnteredCorrectly.Message, i));
                    return returnValue;
                }

                long floatNumber;

                // Takes the digits after the dot as a long and rejects a positive value with more
                // digits than decimalCount. With decimalCount 2, "12.345" gives 345 (3 digits) and
                // fails, while "12.00" gives 0 and passes.
                if (item.Discount.ToStringEmpty().Contains('.'))
                {
                    floatNumber = item.Discount.ToStringEmpty().Split('.')[1].ToLong();
                    if (floatNumber > 0 && decimalCount < floatNumber.ToString().Length)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_DiscountIRowOfProduct_Incorrect.Message, item.ProductId));
                        return returnValue;
                    }

                }

                // The same decimal check is applied to SumPrice, then Tax and Toll, each with its
                // own message naming the product id.
                if (item.SumPrice.ToStringEmpty().Contains('.'))
                {
                    floatNumber = item.SumPrice.ToStringEmpty().Split('.')[1].ToLong();
                    if (floatNumber > 0 && decimalCount < floatNumber.ToString().Length)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_SumPriceInRowOfProduct_Incorrect.Message, item.ProductId));
                        return returnValue;
                    }
                }

                if (item.Tax.ToStringEmpty().Contains('.'))
                {
                    floatNumber = item.Tax.ToStringEmpty().Split('.')[1].ToLong();
                    if (floatNumber > 0 && decimalCount < floatNumber.ToString().Length)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_TaxInRowOfProduct_Incorrect.Message, item.ProductId));
                        return returnValue;
                    }
                }

                if (item.Toll.ToStringEmpty().Contains('.'))
                {
                    floatNumber = item.Toll.ToStringEmpty().Split('.')[1].ToLong();
                    if (floatNumber > 0 && decimalCount < floatNumber.ToString().Length)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_TollInRowOfProduct_Incorrect.Message, item.ProductId));
                        return returnValue;
                    }
                }

                var artikleDto = new SaleDocumentArtiklDto();
                artikleDto.Code = item.Code.ToLong();
                // A ProductId with a hyphen is split: "P100-7" gives Product.Id "P100" and
                // CodePartProperty 7. Without a hyphen the whole id is used and CodePartProperty
                // is -1. Only the first two parts are read.
                artikleDto.Product.Id = item.ProductId.Contains("-") ? item.ProductId.Split('-')[0] : item.ProductId;
                artikleDto.Unit.Code = item.UnitCode.ToLong();
                artikleDto.CodePartProperty = item.ProductId.Contains("-") ? item.ProductId.Split('-')[1].ToLong() : -1;
                artikleDto.Takhfif = item.Discount.ToDecimal();
                artikleDto.SumPrice = item.SumPrice.ToDecimal();
                artikleDto.Tax = item.Tax.ToDecimal();
                artikleDto.Toll = item.Toll.ToDecimal();
                artikleDto.Qty = item.Amount.ToDecimal();
                // The currency code -1, passed when the header had no currency, is stored as the
                // base currency.
                artikleDto.Currency.Code = currencyCode == -1 ? LoginInfo.BaseCurrencyCode : currencyCode;
                artikleDto.ProductSerialNumber = item.ProductSerialNumber;
                artikleDto.Summery = item.Summery;
                artikleDto.CurrenctRate = currencyRate;
                artikleDto.TrackingCode = item.TrackingCode;
                artikleDto.TrackingDate = item.TrackingDate;
                artikleDto.CodeMabnaDetail = item.ArticleBaseCode.ToLong();
                artiklesDto.Add(artikleDto);
                i++;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns item unchanged when no group in modelLocal has that exact name. Otherwise it
        /// appends "_" and the counter and retries with the counter one higher. The suffixes build
        /// on each other: if "A" and "A_1" are both taken, the result is "A_1_2".
        /// </summary>
        private string NewNameGroup(string item, List<LocalProductGroupModel> modelLocal, int _counter = 1)
        {
            if (modelLocal.Any(c => c.GroupName == item))
            {
                item += '_' + _counter.ToString();
                _counter++;
                return NewNameGroup(item, modelLocal, _counter);
            }
            else
                return item;
        }

        /// <summary>
        /// Renders fileBody to an A4 portrait PDF with SelectPdf, with 20-unit margins, resolving
        /// relative resources against BaseUrlAddress. A non-empty header or footer is wrapped in a
        /// right-to-left div 100mm high and switched on. The bytes are written under a new GUID
        /// name in AttachmentFolderPhysicallyAddress, and the file's URL under temp_attachment is
        /// returned.
        /// </summary>
        private static async Task<string> ConvertToPDfAsnc(string fileHeader, string fileBody, string fileFooter)
        {
            var htmlToPdf = new HtmlToPdf();
            var baseUrl = ContextManager.BaseUrlAddress;
            htmlToPdf.Options.PdfPageSize = PdfPageSize.A4;
            htmlToPdf.Options.PdfPageOrientation = PdfPageOrientation.Portrait;
            htmlToPdf.Options.MarginTop = 20;
            htmlToPdf.Options.MarginBottom = 20;
            htmlToPdf.Options.MarginLeft = 20;
            htmlToPdf.Options.MarginRight = 20;
            var strFormat = "<div style='text-align:right; direction:rtl;height:100mm;'>{0}</div>";
            if (fileHeader.IsNotEmpty())
            {
                fileHeader = string.Format(strFormat, fileHeader);
                // The quote replacement runs on the whole wrapped string, so double quotes in the
                // caller's HTML become single quotes too.
                fileHeader = fileHeader.Replace("\"", "'");
                htmlToPdf.Options.DisplayHeader = true;
                htmlToPdf.Header.Add(new PdfHtmlSection(fileHeader, baseUrl));
            }

            if (fileFooter.IsNotEmpty())
            {
                fileFooter = string.Format(strFormat, fileFooter);
                fileFooter = fileFooter.Replace("\"", "'");
                htmlToPdf.Options.DisplayFooter = true;
                htmlToPdf.Footer.Add(new PdfHtmlSection(fileFooter, baseUrl));
            }
            var pdfDocument = htmlToPdf.ConvertHtmlString(fileBody, baseUrl);

            byte[] pdfBytes = pdfDocument.Save();
            // A fresh GUID name keeps concurrent conversions from overwriting each other's files.
            string filename = Guid.NewGuid().ToString() + ".pdf";
            await System.IO.File.WriteAllBytesAsync(System.IO.Path.Combine(AttachmentFolderPhysicallyAddress, filename), pdfBytes);
            return GetRootUrl + "temp_attachment/" + filename;
        }

        /// <summary>
        /// تابع ایجاد سند فروش جدید
        /// </summary>
        /// <param name="documentTypeCode">مقدار کد نوع سند</param>
        /// <returns>سند فروش جدید</returns>

        private static async Task<SaleDocumentHeaderModel> GetNewFactorAsync(long documentTypeCode)
        {
            var result = new SaleDocumentHeaderModel();
            var year = LoginInfo.CurrentYear;
            var date = DateTime.Now;
            result.Year = year;
            // The next factor number comes from GetMaxCodeAsync over Factor.Id, limited to the
            // current year (SalMali) and to State equal to the document type code.
            result.FactorNumber = await GeneralServices.GetMaxCodeAsync("Factor", "Id", " SalMali = " + year + " and State = " + documentTypeCode);
            // The same DateTime.Now value fills the local date string, the date and the time, so
            // all three agree.
            result.FactorDatePersian = date.GetSystemDate();
            result.FactorDate = date;
            result.FactorTime = date.GetFullTime();
            result.CurrencyCode = LoginInfo.BaseCurrencyCode;
            result.DecimalCount = LoginInfo.BaseCurrencyDecimalCount;
            return result;
        }

        /// <summary>
        ///متد محاسبه مبلغ قیمتی که به صورت پایه پولی ثبت شده است
        /// </summary>
        private static async Task<List<CalculateFactorPriceViewModel>> CalculateFactorPriceAsync(long factorSerial, List<CalculateFactorPriceModel> returnProduct)
        {
            // Divisor that turns the ProductTax and ProductToll percentages into fractions.
            int cmd = 100;

            var result = new List<CalculateFactorPriceViewModel>();
            // Each returned line is matched to a stored article by ArticleCode. A code missing
            // from the factor leaves articleView null, and the method throws because it has no
            // catch.
            var factor = await SaleServices.GetFactorAsync(factorSerial, LoginInfo.CurrentYear, true);
            foreach (var item in returnProduct)
            {
                var returnProductPriceModel = new CalculateFactorPriceViewModel();

                var articleView = factor.Artikles.Where(x => x.Code == item.ArticleCode).FirstOrDefault();
                // The original discount is prorated by returned quantity and rounded to the
                // currency's decimals; a discount of 200 on 20 units, with 10 returned, gives 100.
                var discount = Math.Round(((articleView.Discount * item.Amount) / articleView.Amount).ToDecimal(-1), articleView.CurrencyDecimalCount);
                decimal price, sumPrice, tax, toll;
                // Price and sum come from the request's Price, not from the stored article.
                price = item.Price;
                sumPrice = item.Price * item.Amount;
                tax = 0;
                toll = 0;
                // Only tax type codes above 1 are taxed; otherwise tax and toll stay 0 and the net
                // price is sumPrice minus discount.
                if (articleView.ProductTaxTypeCode > 1)
                {
                    var sum = sumPrice - discount;
                    // Example: Price 100 and Amount 10 give sumPrice 1000. With a discount of 100,
                    // sum is 900. With ProductTax 9 and ProductToll 1, valueAdded is 900 * 10 /
                    // 100 = 90.
                    var valueAdded = Math.Round(((sum * (articleView.ProductTax + articleView.ProductToll)) / cmd).ToDecimal(-1), articleView.CurrencyDecimalCount);
                    // Tax is taken as a ProductTax percentage of the net sum.
                    // With the numbers above, 9 * 900 / 100 gives 81.
                    tax = Math.Round(((articleView.ProductTax * sum) / cmd).ToDecimal(-1), articleView.CurrencyDecimalCount);
                    // Toll is whatever remains of valueAdded after tax, so tax + toll always
                    // equals valueAdded. With the numbers above, 90 - 81 gives 9.
                    toll = (valueAdded - tax).ToDecimal(-1);
                }

                returnProductPriceModel.ArticleCode = item.ArticleCode;
                returnProductPriceModel.ProductName = articleView.ProductName;
                returnProductPriceModel.ProductId = articleView.ProductId;
                returnProductPriceModel.UnitName = articleView.UnitName;
                returnProductPriceModel.Amount = item.Amount;
                returnProductPriceModel.Discount = discount;
                returnProductPriceModel.Price = price;
                returnProductPriceModel.SumPrice = sumPrice;
                returnProductPriceModel.Tax = tax;
                returnProductPriceModel.Toll = toll;
                // The net price adds tax and toll back onto the discounted sum. With the numbers
                // above, 1000 - 100 + 81 + 9 gives 990.
                returnProductPriceModel.NetPrice = sumPrice - discount + tax + toll;
                result.Add(returnProductPriceModel);
            }
            return result;
        }
    }
}
