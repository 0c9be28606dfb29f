/*
 * Loads a sale factor's article rows with money fields rounded and a per-unit main price worked
 * out. It also runs shop document insert and edit inside an ambient transaction.
 * DoInsertShopSanadAsync opens one connection inside a TransactionScope and calls
 * InsertShopSanadServisecAsync. That method validates the factor and its settlements, saves the
 * document through AnFactorSaveServicesAsync, then replaces the document's Sl_PayInfo rows with
 * one row per settlement. The scope completes only when the returned result succeeds; otherwise
 * disposing it rolls everything back. DoEditAnSanadAsync wraps EditAnSanadServisecAsync the same
 * way.
 */
using global::RalroZo.Models;
using global::RalroZo.Utils;
using global::System;
using global::System.Collections.Generic;
using global::System.Data.SqlClient;
using global::System.Linq;
using global::System.Threading.Tasks;
using global::Utils;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// Returns the paged, filtered and sorted article rows of one factor in one year, then
        /// fills product fields and derived prices on each row in memory.
        /// </summary>
        public static async Task<List<SaleArticleViewModel>> GetArticleListAsync
            (long factorSerial, long year, SqlConnection connection = null, bool top = false, string filter = null, string sort = null, int pageNo = -1, bool isAll = false, bool isSaleDocument = false)
        {
            // Divisor that turns a percentage rate into a fraction of SumPrice in the tax-in-price
            // branch below.
            int MoneyDigit = 100;
            filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
            sort = AppTools.GetGridSort(sort, defaultSort: "Code");
            string sqlCommand = SaleQuery.GetArticleListSql(top, isAll, isSaleDocument);
            // When isSaleDocument is false the predicate is true for every document type, so all
            // parent codes are passed; when true, only types flagged IsSaleDocument are passed.
            var sqlParam = new { Year = year, FactorSerial = factorSerial, ParentCodeList = ConstManager.DocumentTypeParentList().Where(x => x.IsSaleDocument || !isSaleDocument).Select(x => x.Code).ToList() };
            var result = await DataAccess.GetTempDataSetAsync<SaleArticleViewModel>(GetConnection(connection), sqlCommand, pageNo, sort, filter, param: sqlParam);
            // Loads every product's code, barcode type and tax-in-price flag once per call, so
            // each row can be matched in memory instead of by a query per row.
            var productList = await DataAccess.GetTempDataSetAsync<ProductParamModel>(GetConnection(connection), @"SELECT Code,BarcodeType,TaxInPrice FROM kala", param: null);
            var baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
            foreach (var item in result)
            {
                var product = productList.FirstOrDefault(x => x.Code == item.ProductCode);
                // Each money field is rounded to the decimal count of the row's own currency, so
                // the values derived below are computed from rounded figures.
                item.Price = Math.Round(item.Price.ToDecimal(), item.CurrencyDecimalCount);
                item.SumPrice = Math.Round(item.SumPrice.ToDecimal(), item.CurrencyDecimalCount);
                item.Tax = Math.Round(item.Tax.ToDecimal(), item.CurrencyDecimalCount);
                item.Toll = Math.Round(item.Toll.ToDecimal(), item.CurrencyDecimalCount);
                item.Discount = Math.Round(item.Discount.ToDecimal(), item.CurrencyDecimalCount);
                item.ValueAdded = Math.Round(item.ValueAdded.ToDecimal(), item.CurrencyDecimalCount);
                item.ProductBarcodeType = product.BarcodeType;
                item.ProductTaxInPrice = product.TaxInPrice;
                // Net price is the discounted sum plus value added, all using the values rounded
                // above.
                item.NetPrice = (item.SumPrice - item.Discount) + item.ValueAdded;
                // Amount is made non-negative here because it is used as the per-unit divisor in
                // the tax-in-price branch.
                item.Amount = Math.Abs(item.Amount);
                if (item.ProductTaxInPrice)
                {
                    // Example: SumPrice 1000, ProductTax 9, ProductToll 0 and Amount 2 give acc
                    // 10, valueAdded 90 and MainPrice (90 + 1000) / 2 = 545.
                    decimal? acc = item.SumPrice / MoneyDigit;
                    var valueAdded = acc * (item.ProductTax + item.ProductToll);
                    item.MainPrice = Math.Round((valueAdded + item.SumPrice).ToDecimal() / item.Amount, item.CurrencyDecimalCount);
                }
                else
                {
                    // Without tax-in-price, the main price is the already rounded unit Price.
                    item.MainPrice = item.Price;
                }
            }
            return result;
        }
        public static async Task<ResultModel> DoInsertShopSanadAsync(AnDocument Ansanad, List<ShopSettleModel> ShopSettle)
        {
            ResultModel returnValue = new ResultModel();
            // A required scope with a one-hour timeout; async flow is enabled so the ambient
            // transaction follows the awaits, and the connection opened inside it takes part in
            // it.
            using (System.Transactions.TransactionScope transaction = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Required, new TimeSpan(1, 0, 0), System.Transactions.TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connection = GetConnection(null))
                {
                    await connection.OpenAsync();
                    returnValue = await InsertShopSanadServisecAsync(connection, Ansanad, ShopSettle);
                }
                // Complete is called only on success and only after the connection is disposed;
                // leaving the scope without it rolls back the document and payment writes.
                if (returnValue.Result) transaction.Complete();
            }
            return returnValue;
        }
        public static async Task<ResultModel> InsertShopSanadServisecAsync(SqlConnection connection, AnDocument Ansanad, List<ShopSettleModel> ShopSettle)
        {
            ResultModel returnValue = new ResultModel();
            // The result starts as the factor validation result, so any messages it holds are
            // counted together with the settlement checks below.
            returnValue = await ValidateFactorAsync(Ansanad, EnumManager.OperationMode.Insert, connection);
            // A document with no settlement rows is rejected at once, before any settlement is
            // checked.
            if (ShopSettle.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SettlementTypeNotSpecified.Message);
                return returnValue;
            }
            // Every settlement is checked and all errors are collected rather than stopping at the
            // first. Valid payment codes are 1 to 4. Code 3 needs a positive POS bank, and code 2
            // needs both a tracking date and a tracking code.
            ShopSettle.ForEach(item =>
            {
                if (item.CodePayment != 1 && item.CodePayment != 2 && item.CodePayment != 3 && item.CodePayment != 4) returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PeymentTypeCodeInvalid.Message);
                if (item.CodePayment == 3 && !(item.CodeBankPos > 0)) returnValue.ErrorMessage.Add(ErrorManager.GetInstance().BankNotSelectedCorrectly.Message);
                if (item.Mablagh <= 0) returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PriceNotEnteredCorrectly.Message);
                if (item.CodePayment == 2 && !(item.TrackingDateEn.HasValue)) returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CheckDateNotEnteredCorrectly.Message);
                if (item.CodePayment == 2 && item.TrackingCode.IsEmpty()) returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CheckNumberNotEnteredCorrectly.Message);
            });
            if (returnValue.ErrorMessage.Count > 0)
            {
                returnValue.Result = false;
                return returnValue;
            }
            // Each related reference on the document is prepared with the shared connection before
            // the document is saved.
            await Ansanad.Customer.SetChildAsync(connection);
            await Ansanad.SlCenter.SetChildAsync(connection);
            await Ansanad.Customer2.SetChildAsync(connection);
            await Ansanad.Vaseteh.SetChildAsync(connection);
            await Ansanad.Anbar.SetChildAsync(connection);
            await Ansanad.AnbarMoghabel.SetChildAsync(connection);
            await Ansanad.SanadType.SetChildAsync(connection);
            List<RalroZo.Models.HsArtikle> accArticleList = new List<RalroZo.Models.HsArtikle>();
            // The document is saved with an empty accounting article list; if the save fails, its
            // result is returned as is and no payment rows are written.
            var anReturnValue = await AnFactorSaveServicesAsync(connection, Ansanad, null, 0, accArticleList);
            if (!anReturnValue.Result) return anReturnValue;
            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Document_WithNumber_InsertSuccessfully, Ansanad.SanadType.Name, Ansanad.Id));
            returnValue.ReturnValue = Ansanad.Code.ToString();
            // Existing payment rows for this document code and fiscal year are deleted so that the
            // loop below writes a complete fresh set.
            string sqlcommand = $@" Delete FROM Sl_PayInfo WHERE CodeSanad = {Ansanad.Code} AND SalMali = {Ansanad.Salmali}";
            // One timestamp is taken so that every payment row of this save gets the same
            // registration date.
            var regDate = DateTime.Now;
            try
            {
                await DataAccess.ExecuteCommandAsync(connection, sqlcommand, param: new { RegDate = regDate });
                foreach (var item in ShopSettle)
                {
                    // The payment label follows the code: 4 is debt, 1 is cash, 2 is cheque, and
                    // any other code, which after validation is 3, is card reader.
                    string NoePardakht = "";
                    if (item.CodePayment == 4)
                        NoePardakht = TextManager.GetInstance().Debt;
                    else
                        NoePardakht = item.CodePayment == 1 ? TextManager.GetInstance().ReceiveCash : item.CodePayment == 2 ? TextManager.GetInstance().ReceivedCheck : TextManager.GetInstance().CardReader;
                    // The row key is MAX(code)+1 read inside the insert itself, so the rows are
                    // numbered in the order the loop inserts them. A missing tracking date is
                    // written as SQL NULL.
                    string insertCommand = $@"  
                                 Insert Into Sl_PayInfo 
                                            (Code
                                            ,CodeSanad
                                            ,SalMali
                                            ,CodeNoeePardakht
                                            ,NoePardakht
                                            ,RegDateM
                                            ,CodeBank
                                            ,TrackingDate
                                            ,Mablagh
                                            ,CodePeigiri
                                            ,Tozihat)  
                                      Values 
                                            ((Select ISNULL(MAX(code),0)+1 FROM Sl_PayInfo)
                                            ,{Ansanad.Code.NullIf("null")}
                                            ,{Ansanad.Salmali.NullIf("null")}
                                            ,{item.CodePayment}
                                            ,@NoePardakht
                                            ,@RegDate
                                            ,{item.CodeBankPos.NullIf("null")}
                                            ,{(item.TrackingDateEn == null ? "NULL" : item.TrackingDateEn.GetSystemDateToSql())}
                                            ,{item.Mablagh}
                                            ,@TrackingCode
                                            ,@Summery)";
                    // Empty label, tracking code or summary strings are passed as null parameters,
                    // so the columns store NULL rather than empty text.
                    await DataAccess.ExecuteCommandAsync(connection, insertCommand, param: new
                    {
                        RegDate = regDate,
                        NoePardakht = NoePardakht.IsEmpty() ? null : NoePardakht,
                        TrackingCode = item.TrackingCode.IsEmpty() ? null : item.TrackingCode,
                        Summery = item.Summery.IsEmpty() ? null : item.Summery
                    });
                }
            }
            catch (Exception ex)
            {
                // A failure while writing payments is not rethrown; it is recorded in the result,
                // which keeps the outer scope from completing.
                returnValue.Result = false;
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorRegisterSaleSettlement.Message);
            }
            // The final outcome is recomputed from the collected error messages, and the document
            // code is returned only on success.
            returnValue.Result = returnValue.ErrorMessage.Count == 0;
            if (returnValue.Result) returnValue.ReturnValue = Ansanad.Code.ToString();
            return returnValue;
        }
        /// <summary>
        /// Edits a document, its article rows and its payment parts in one transaction, using the
        /// same open, call and complete-on-success sequence as the insert path.
        /// </summary>
        public static async Task<ResultModel> DoEditAnSanadAsync(AnDocument Ansanad, List<TrsDocumentArtiklDto> trsRizSanad, List<PaymentPartDetailModel> paymentPartList, decimal RoundsanadValue)
        {
            var returnValue = new ResultModel();
            using (System.Transactions.TransactionScope transaction = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Required, new TimeSpan(1, 0, 0), System.Transactions.TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connection = GetConnection(null))
                {
                    await connection.OpenAsync();
                    returnValue = await EditAnSanadServisecAsync(connection, Ansanad, trsRizSanad, paymentPartList, RoundsanadValue, "");
                }
                if (returnValue.Result) transaction.Complete();
            }
            return returnValue;
        }
    }
}
