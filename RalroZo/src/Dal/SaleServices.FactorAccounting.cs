/*
 * Turns a buy/sale warehouse document (AnDocument) into database rows and accounting articles, and
 * reads a sale document back with its header fields. UpdateFactorRowAsync rewrites the header
 * through Sp_An_UpdateSanad and then inserts each detail row through Sp_An_InsertRizSanad on the
 * caller's connection. The two GetAnDocumentHsArtikls methods check the document type's account
 * settings and fill or clear the stock and sale tafsil codes on the shared SanadType. They then
 * call the article builders in a fixed order, passing the caller's accArticleList to each, and
 * finish with one balancing article when debits and credits differ. GetFactorAsync loads a header
 * by serial and year and takes its currency, store and base-document fields from the first
 * article.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utils;
using System.Data.SqlClient;
using System;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// Writes the header and then every detail row of AnSanad as separate commands on the given
        /// connection. No transaction is opened here, so whether the header and rows succeed or
        /// fail together depends on the caller. Errors are caught and reported through the returned
        /// ResultModel instead of being thrown.
        /// </summary>
        public static async Task<ResultModel> UpdateFactorRowAsync(SqlConnection connection, AnDocument AnSanad)
        {
            ResultModel returnValue = new ResultModel();
            var BaseCurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode;
            string sqlCommand = "";
            try
            {
                // Numeric codes are interpolated into the command text, while the free-text
                // values, the date and the user name go through the parameter object on the next
                // line. The branch code is sent only when the logged-in user has a positive
                // BranchCode, and CodeAtf only when it converts to a positive number; otherwise
                // NULL is sent. The register text passed depends on SaveTedadi.
                sqlCommand = $" \r\n                    DECLARE @FNo bigint, @CodeRiz bigint,@RegDateM smalldatetime \r\n                    SET @FNo = {AnSanad.Code}\r\n                    SET @RegDateM = GETDATE() \r\n                    EXEC Sp_An_UpdateSanad \r\n                         @FNo Out\r\n                        ,{AnSanad.Customer.Code}\r\n                        ,@Date\r\n                        ,{AnSanad.Id.NullIf("null")}\r\n                        ,@RegDateM\r\n                        ,{(!AnSanad.SaveTedadi).ToInt(-1)}\r\n                        ,{AnSanad.SanadType.Code}\r\n                        ,{AnSanad.Vaseteh.Code.NullIf("null")}\r\n                        ,0\r\n                        ,@Summary\r\n                        ,NULL\r\n                        ,0\r\n                        ,@UserName\r\n                        ,@InsertTime\r\n                        ,{ConstManager.LoginInfo.UserCode}\r\n                        ,{(AnSanad.SaveTedadi ? TextManager.GetInstance().RegisterNumeral : TextManager.GetInstance().RegisterWithSettlement).QuotedNullIf("null")}\r\n                        ,NULL\r\n                        ,@ProductDeliveryAddress\r\n                        ,NULL\r\n                        ,NULL\r\n                        ,{AnSanad.Salmali}\r\n                        ,{AnSanad.AnbarMoghabel.Code.NullIf("null")}\r\n                        ,@CustomerDesc\r\n                        ,{(ConstManager.LoginInfo.BranchCode > 0 ? $"{AnSanad.Branch.Code}" : "NULL")}\r\n                        ,{AnSanad.Customer2.Code.NullIf("null")}\r\n                        ,{AnSanad.SlCenter.Code.NullIf("null")}\r\n                        ,@EtcTel\r\n                        ,{AnSanad.WebUserCode.NullIf("null")}\r\n                        ,{(AnSanad.CodeAtf.ToLong(-1) > 0 ? AnSanad.CodeAtf.ToLong(-1).ToString() : "NULL")}\r\n                ";

                // These property names must match the @ placeholders in the command. @FNo and
                // @RegDateM are declared inside the batch itself, and @FNo is seeded with
                // AnSanad.Code before it is passed as an output argument.
                var sqlParam = new { Summary = AnSanad.Summery, CustomerDesc = AnSanad.CustomerDesc, Date = AnSanad.Date, EtcTel = AnSanad.EtcTel, ProductDeliveryAddress = AnSanad.AddressTahvilKala, InsertTime = AnSanad.InsertTime, UserName = ConstManager.LoginInfo.UserName };
                await DataAccess.ExecuteCommandAsync(connection, sqlCommand, sqlParam);
                // One command is sent per detail, in list order. An empty Details list leaves only
                // the header update.
                for (int i = 0; i <= AnSanad.Details.Count - 1; i++)
                {
                    var item = AnSanad.Details[i];

                    // Qty is multiplied by the document type's StateInOut, so the direction of the
                    // document sets the quantity's sign. SumPrice is repeated in the later column
                    // only when StateInOut is 1; otherwise 0 is sent there. When the item's
                    // currency code is not positive, the base currency is used. The rate is 1 when
                    // the item's currency equals the base currency or its rate is not positive.
                    // For example, currency 3 with rate 0 sends 3 and 1, and currency 0 with rate
                    // 2 sends the base code and 2.
                    sqlCommand = $" \r\n                        Exec Sp_An_InsertRizSanad \r\n                             {AnSanad.Code}\r\n                            ,{AnSanad.Anbar.Code}\r\n                            ,{item.Product.Code}\r\n                            ,{item.Unit.Code}\r\n                            ,{(decimal)AnSanad.SanadType.StateInOut * item.Qty}\r\n                            ,{item.SumPrice}\r\n                            ,NULL\r\n                            ,@Summary\r\n                            ,@TrackingCode\r\n                            ,@TrackingDate\r\n                            ,NULL\r\n                            ,{item.Takhfif}\r\n                            ,{item.Tax}\r\n                            ,{item.Toll}\r\n                            ,{(AnSanad.SanadType.StateInOut == 1 ? item.SumPrice : 0)}\r\n                            ,{AnSanad.Salmali}\r\n                            ,{item.CodeMabnaDetail.Iff(0, -1).NullIf("null")}\r\n                            ,NULL\r\n                            ,@ProductSerialNumber\r\n                            ,{(item.Currency.Code > 0 ? item.Currency.Code : BaseCurrencyCode)}\r\n                            ,{(item.Currency.Code == BaseCurrencyCode ? 1 : item.CurrenctRate > 0 ? item.CurrenctRate : 1)}\r\n                            ,NULL\r\n                            ,NULL\r\n                            ,NULL\r\n                            ,NULL\r\n                            ,NULL\r\n                            ,NULL\r\n                            ,NULL\r\n                            ,NULL\r\n                            ,NULL\r\n                            ,NULL\r\n                            ,{item.CodePartProperty.NullIf("null")}\r\n                    ";

                    // Each row has its own parameter object for its tracking and text values,
                    // separate from the header's parameter object.
                    var sqlParamItem = new { TrackingDate = item.TrackingDate, TrackingCode = item.TrackingCode, ProductSerialNumber = item.ProductSerialNumber, Summary = item.Summery };

                    await DataAccess.ExecuteCommandAsync(connection, sqlCommand, sqlParamItem);
                }
            }
            catch (Exception ex)
            {
                // Only SQL Server errors add a numeric error code. Every exception adds the
                // generic operation message and its own text, and the method returns a failed
                // result instead of rethrowing.
                if (ex is SqlException)
                    returnValue.ErrorCode.Add((ex as SqlException).Number);
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorOperation.Message);
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.Result = false;
                return returnValue;
            }
            // On success the ResultModel is returned as it was constructed, with no messages
            // added.
            return returnValue;
        }

        /// <summary>
        /// Builds the accounting articles for a registered document into accArticleList. Unlike the
        /// shop-mode variant, it first requires a positive document code and a matching Factor row
        /// for the fiscal year. It stops at the first configuration error and can also add
        /// payment-part articles.
        /// </summary>
        public static async Task<ResultModel> GetAnDocumentHsArtiklsAsync(SqlConnection connection, AnDocument AnSanad, decimal RoundValue, List<PaymentPartDetailModel> paymentPartList, List<HsArtikle> accArticleList)
        {
            ResultModel returnValue = new ResultModel();
            // Checked before any query, because the queries that follow select rows by this code.
            if (AnSanad.Code <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentNumberBuyAndSellWarehouseNotEnteredCorrectly.Message);
                return returnValue;
            }
            // The -1 fallback from ToLong fails the check below the same way a zero count does.
            long count = (await DataAccess.GetSqlResultAsync(connection, $"SELECT COUNT(*) FROM Factor WHERE salmali = {AnSanad.Salmali} AND code = {AnSanad.Code}")).ToLong(-1);
            if (count <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentBuyAndSellWarehouseNotRegisteredInSystem.Message);
                return returnValue;
            }
            if (AnSanad.SanadType.CustomerMoain.Code <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_CustomerMoainForDocumentType_NotDefinedDefineItInSetting.Message, AnSanad.SanadType.Name));
                return returnValue;
            }
            // The inventory account is required only when StateInOut is 1. Other directions skip
            // this check.
            if (AnSanad.SanadType.StateInOut == 1 && AnSanad.SanadType.AccountStock.Moain.Code <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_MoainInventoryForDocumentType_NotDefinedDefineItInSetting.Message, AnSanad.SanadType.Name));
                return returnValue;
            }
            // These branches change the shared SanadType. If the stock account links to a tafsil
            // but has none, it takes the warehouse's codetafsil, or -1 when none is read. If it
            // has one but no link, it is cleared to -1. The sale account is handled the same way
            // but takes the customer's tafsil. Any caller that reuses the same SanadType sees
            // these changes.
            if (AnSanad.SanadType.AccountStock.Tafsil.Code <= 0 && AnSanad.SanadType.AccountStock.HasTafsilLink)
            {
                var TafsilAnbar = (await DataAccess.GetSqlResultAsync(connection, $"SELECT codetafsil FROM Anbar WITH(NOLOCK) WHERE code = {AnSanad.Anbar.Code}")).ToLong(-1);
                AnSanad.SanadType.AccountStock.Tafsil.Code = TafsilAnbar;
            }
            else if (AnSanad.SanadType.AccountStock.Tafsil.Code > 0 && !AnSanad.SanadType.AccountStock.HasTafsilLink)
                AnSanad.SanadType.AccountStock.Tafsil.Code = -1;
            if (AnSanad.SanadType.AccountSale.Tafsil.Code <= 0 && AnSanad.SanadType.AccountSale.HasTafsilLink)
                AnSanad.SanadType.AccountSale.Tafsil.Code = AnSanad.Customer.TafsilInfo.Code;
            else if (AnSanad.SanadType.AccountSale.Tafsil.Code > 0 && !AnSanad.SanadType.AccountSale.HasTafsilLink)
                AnSanad.SanadType.AccountSale.Tafsil.Code = -1;

            // Sums the amounts of rows whose product is flagged as a service, each scaled by the
            // row's currency multiplier (1 when null). For example, rows of 100 at multiplier 1
            // and 50 at multiplier 3 give 250.
            string sqlcommand = $@" 
                                SELECT ISNULL(SUM(SumMablagh * ISNULL(Rz.Zarib_Arz,1)),0)  
                                FROM RizFactor Rz With(nolock) 
                                INNER JOIN Kala ka  With(nolock) ON ka.Code = Rz.Code_kala 
                                WHERE Rz.SalMali = {AnSanad.Salmali}
                                AND Rz.Factor_No = {AnSanad.Code}
                                AND ISNULL(ka.IsServices,0) = 1 ";
            decimal MablaghkhadamatKala = (await DataAccess.GetSqlResultAsync(connection, sqlcommand)).ToDecimal();
            // The service article is skipped when this sum is zero, but the sum is still passed to
            // AddBuySaleAnbarArtikls below.
            if (MablaghkhadamatKala > 0)
            {
                returnValue = await AddKhadamatArtiklAsync(connection, AnSanad, MablaghkhadamatKala, accArticleList);
                if (!returnValue.Result) return returnValue;
            }
            // Each builder runs only if the previous one succeeded, and the first failing
            // ResultModel is returned as is. On success, returnValue holds the last builder's
            // result.
            returnValue = AddBuySaleAnbarArtikls(connection, AnSanad, MablaghkhadamatKala, accArticleList);
            if (!returnValue.Result) return returnValue;
            returnValue = await AddTakhfifArtiklsAsync(connection, AnSanad, accArticleList);
            if (!returnValue.Result) return returnValue;
            returnValue = await AddMaliyatAsync(connection, AnSanad, accArticleList);
            if (!returnValue.Result) return returnValue;
            returnValue = await AddAvarezAsync(connection, AnSanad, accArticleList);
            if (!returnValue.Result) return returnValue;
            // Rounding and payment-part articles are optional. A non-positive RoundValue, or a
            // null or empty paymentPartList, skips them.
            if (RoundValue > 0)
            {
                returnValue = await AddRoundsanadAsync(connection, AnSanad, RoundValue, accArticleList);
                if (!returnValue.Result) return returnValue;
            }
            if ((paymentPartList?.Count ?? 0) > 0)
            {
                returnValue = await AddPaymentPartArticleAsync(connection, AnSanad, paymentPartList, accArticleList);
                if (!returnValue.Result) return returnValue;
            }
            // The balance covers every entry in accArticleList, including any the caller added
            // before this call. For example, debits of 1000 and credits of 950 give Mandeh 50, and
            // one balancing article is requested for it together with the currency difference.
            decimal SunBadahkar = accArticleList.Sum(X => X.Badahkar);
            decimal SumBastankar = accArticleList.Sum(X => X.Bastankar);
            decimal Mandeh = SunBadahkar - SumBastankar;
            decimal SunBadahkarArz = accArticleList.Sum(X => X.DebitCurrency.ToDecimal());
            decimal SumBastankarArz = accArticleList.Sum(X => X.CreditCurrency.ToDecimal());
            decimal MandehArz = SunBadahkarArz - SumBastankarArz;
            // Only the base-amount difference triggers the balancing article. A currency-only
            // difference with Mandeh at 0 adds nothing.
            if (Mandeh != 0)
            {
                returnValue = await AddBedBesArtiklAsync(connection, AnSanad, Mandeh, MandehArz, accArticleList);
                if (!returnValue.Result) return returnValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Shop-mode variant of the article builder. It checks neither the document code nor its
        /// Factor row, and it collects both configuration messages before failing so that both can
        /// be reported together. It has no payment-part step; otherwise the builder sequence and
        /// the balancing are the same.
        /// </summary>
        public static async Task<ResultModel> GetAnDocumentHsArtiklsShopModeAsync(SqlConnection connection, AnDocument AnSanad, decimal RoundValue, List<HsArtikle> accArticleList)
        {
            ResultModel returnValue = new ResultModel();
            if (AnSanad.SanadType.CustomerMoain.Code <= 0) returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_CustomerMoainForDocumentType_NotDefinedDefineItInSetting.Message, AnSanad.SanadType.Name));
            if (AnSanad.SanadType.StateInOut == 1 && AnSanad.SanadType.AccountStock.Moain.Code <= 0) returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_MoainInventoryForDocumentType_NotDefinedDefineItInSetting.Message, AnSanad.SanadType.Name));
            if (returnValue.ErrorMessage.Count > 0)
            {
                returnValue.Result = false;
                return returnValue;
            }
            // Fills or clears the tafsil codes the same way as GetAnDocumentHsArtiklsAsync, also
            // changing the shared SanadType.
            if (AnSanad.SanadType.AccountStock.Tafsil.Code <= 0 && AnSanad.SanadType.AccountStock.HasTafsilLink)
            {
                var TafsilAnbar = (await DataAccess.GetSqlResultAsync(connection, $"SELECT codetafsil FROM Anbar WITH(NOLOCK) WHERE code = {AnSanad.Anbar.Code}")).ToLong(-1);
                AnSanad.SanadType.AccountStock.Tafsil.Code = TafsilAnbar;
            }
            else if (AnSanad.SanadType.AccountStock.Tafsil.Code > 0 && !AnSanad.SanadType.AccountStock.HasTafsilLink)
                AnSanad.SanadType.AccountStock.Tafsil.Code = -1;
            if (AnSanad.SanadType.AccountSale.Tafsil.Code <= 0 && AnSanad.SanadType.AccountSale.HasTafsilLink)
                AnSanad.SanadType.AccountSale.Tafsil.Code = AnSanad.Customer.TafsilInfo.Code;
            else if (AnSanad.SanadType.AccountSale.Tafsil.Code > 0 && !AnSanad.SanadType.AccountSale.HasTafsilLink)
                AnSanad.SanadType.AccountSale.Tafsil.Code = -1;

            string sqlcommand = $@" 
                                SELECT ISNULL(SUM(SumMablagh * ISNULL(Rz.Zarib_Arz,1)),0)  
                                FROM RizFactor Rz WITH(NOLOCK) 
                                INNER JOIN Kala Ka WITH(NOLOCK) ON Ka.Code = Rz.Code_kala 
                                WHERE Rz.SalMali = {AnSanad.Salmali}
                                AND Rz.Factor_No = {AnSanad.Code}
                                AND ISNULL(Ka.IsServices,0) = 1 ";
            decimal MablaghkhadamatKala = (await DataAccess.GetSqlResultAsync(connection, sqlcommand)).ToDecimal();
            // As in the non-shop variant, the service sum is passed to AddBuySaleAnbarArtikls even
            // when no service article is added.
            if (MablaghkhadamatKala > 0)
            {
                returnValue = await AddKhadamatArtiklAsync(connection, AnSanad, MablaghkhadamatKala, accArticleList);
                if (!returnValue.Result) return returnValue;
            }
            returnValue = AddBuySaleAnbarArtikls(connection, AnSanad, MablaghkhadamatKala, accArticleList);
            if (!returnValue.Result) return returnValue;
            returnValue = await AddTakhfifArtiklsAsync(connection, AnSanad, accArticleList);
            if (!returnValue.Result) return returnValue;
            returnValue = await AddMaliyatAsync(connection, AnSanad, accArticleList);
            if (!returnValue.Result) return returnValue;
            returnValue = await AddAvarezAsync(connection, AnSanad, accArticleList);
            if (!returnValue.Result) return returnValue;
            if (RoundValue > 0)
            {
                returnValue = await AddRoundsanadAsync(connection, AnSanad, RoundValue, accArticleList);
                if (!returnValue.Result) return returnValue;
            }

            // Balances over the whole list, as in the non-shop variant.
            decimal SunBadahkar = accArticleList.Sum(X => X.Badahkar);
            decimal SumBastankar = accArticleList.Sum(X => X.Bastankar);
            decimal Mandeh = SunBadahkar - SumBastankar;
            decimal SunBadahkarArz = accArticleList.Sum(X => X.DebitCurrency.ToDecimal());
            decimal SumBastankarArz = accArticleList.Sum(X => X.CreditCurrency.ToDecimal());
            decimal MandehArz = SunBadahkarArz - SumBastankarArz;
            if (Mandeh != 0)
            {
                returnValue = await AddBedBesArtiklAsync(connection, AnSanad, Mandeh, MandehArz, accArticleList);
                if (!returnValue.Result) return returnValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Loads a sale document's header by serial and year. Its articles and totals are returned
        /// only when loadArticle is set. Otherwise the articles are still fetched to fill header
        /// fields and are then cleared, so Artikles comes back empty.
        /// </summary>
        public static async Task<SaleDocumentModel> GetFactorAsync(
             long factorSerial
            , long year
            , bool loadArticle = false
            , SqlConnection connection = null
            , string filter = null
            , string sort = null
            , int pageNo = -1)
        {
            // The grid filter is turned into SQL criteria keyed on Code before it reaches the
            // article query.
            if (filter.IsNotEmpty())
                filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
            SaleDocumentModel result = new SaleDocumentModel();
            // A non-positive serial returns the new, unfilled model without running any query.
            if (factorSerial <= 0)
                return result;
            string sqlCommand = SaleQuery.GetFactorSql();
            // Uses the given connection, or GetConnection(null) when none is passed. Only the
            // first matching header row is kept, and when there is none the null Header is
            // returned for the caller to check.
            result.Header = (await DataAccess.GetTempDataSetAsync<SaleDocumentHeaderModel>((connection == null ? GetConnection(null) : connection), sqlCommand, new { Year = year, FactorSerial = factorSerial })).FirstOrDefault();
            if (result.Header == null)
                return result;
            if (result.Header.FactorSerial > 0)
            {
                // The DefaultCustomer setting decides the description shown. For the default
                // customer the stored CustomerDesc is kept; for any other customer it is replaced
                // by CustomerName.
                var defaultCustomer = await GeneralServices.GetConfigArrayAsync(new List<string>() { "DefaultCustomer" }, connection: connection);
                long defaultCustomerCode = defaultCustomer[0].Value.ToLong(-1);
                result.Header.FactorDatePersian = result.Header.FactorDate?.GetSystemDate();
                result.Header.CustomerDesc = (result.Header.CustomerCode == defaultCustomerCode ? result.Header.CustomerDesc : result.Header.CustomerName);
                // The fourth argument is the negation of loadArticle. Filter, sort and page number
                // are passed through unchanged.
                result.Artikles = await GetArticleListAsync(factorSerial, year, connection, loadArticle ? false : true, filter, sort, pageNo, false, false);
                if (result.Artikles.Count > 0)
                {
                    // Currency, rate, decimal count and store come from the first article only, so
                    // that row stands for the whole document.
                    result.Header.CurrencyCode = result.Artikles[0].CurrencyCode;
                    result.Header.CurrencyRate = result.Artikles[0].CurrencyRate;
                    result.Header.DecimalCount = result.Artikles[0].CurrencyDecimalCount;
                    result.Header.StoreCode = result.Artikles[0].StoreCode;
                    if(loadArticle)
                    {
                        // Totals are recomputed from the articles only when they are kept;
                        // otherwise the header values are left as loaded.
                        result.Header.SumPrice = result.Artikles.Sum(x => x.SumPrice.ToDecimal());
                        result.Header.SumDiscount = result.Artikles.Sum(x => x.Discount.ToDecimal());
                        result.Header.SumValueAdded = result.Artikles.Sum(x => x.ValueAdded.ToDecimal());
                        result.Header.SumNetPrice = result.Artikles.Sum(x => x.NetPrice.ToDecimal());
                    }
                    // When the first article points to a base article, the base document's factor
                    // number and its State are looked up in the header's year. If the lookup finds
                    // nothing, both fields get -1 through ToLong(-1).
                    if (result.Artikles[0].ArticleBaseCode.ToLong(-1) > 0)
                    {
                        sqlCommand = @" 
                            SELECT FactorSerial = T1.Factor_No
                                  ,DocumentTypeCode = T2.State 
                              FROM RizFactor T1
                             INNER JOIN Factor T2 ON T1.Factor_No = T2.Code AND T1.SalMali = T2.SalMali 
                             WHERE T1.Code = @ArticleCode 
                               AND T1.SalMali = @Year
                        ";
                        var baseFactorData = await DataAccess.GetTempDataSetAsync(GetConnection(connection), sqlCommand, new { ArticleCode = result.Artikles[0].ArticleBaseCode, Year = result.Header.Year });
                        result.Header.BaseDocumentCode = DataAccess.GetFieldValue(baseFactorData, "FactorSerial").ToLong(-1);
                        result.Header.BaseDocumentTypeCode = DataAccess.GetFieldValue(baseFactorData, "DocumentTypeCode").ToLong(-1);
                    }
                    // The articles were loaded only to fill the header fields above, so they are
                    // dropped when the caller did not ask for them.
                    if (loadArticle.Not())
                    {
                        result.Artikles.Clear();
                    }
                }
            }
            return result;
        }
    }
}
