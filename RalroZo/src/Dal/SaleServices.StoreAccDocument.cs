/*
 * Turns selected warehouse and sales article rows into one accounting document with paired
 * articles, links those rows to it, and can delete that document and clear the links again. It
 * also stores, lists, reads and deletes reservations, looks up currency rates, last prices and
 * product group ids, and maps or splits sale data without touching the database. The accounting
 * insert reads turnover rows, builds a Badahkar/Bastankar pair per row, then inside one
 * TransactionScope sets tafsil levels, inserts the document and writes its code into
 * RizFactor.Code_Hs_SanadAn; the delete undoes those steps in the same kind of scope. SQL text
 * comes from SaleQuery or inline strings and runs through DataAccess on connections from
 * GetConnection. Login state in ConstManager.LoginInfo (current year, user, branch, base currency)
 * feeds several methods.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utils;
using Dapper;
using static RalroZo.Models.AllEnums;
using static RalroZo.Utils.ConstManager;
using static RalroZo.Utils.EnumManager;
using static Utils.DateExtensions;
using static Utils.TextExtensions;
using Directory = System.IO.Directory;
using System.Transactions;
using System.Data.SqlClient;

namespace RalroZo.Dal
{
    public partial class SaleServices: BaseService
    {
        // ساخت سند حسابداری جدید برای مستندات انبار/فروش
        public static async Task<ResultModel> InsertStoreAccDocumentAsync(List<long> factorArticleCodeList, string documentDate, string summery)
        {
            // On success the returned ResultModel is the one produced by
            // InsertDocumentServisecAsync, with ReturnValue set to the new document code as text;
            // on a validation or insert failure it carries Result false and the error messages.
            ResultModel returnValue = new ResultModel();
            // Both checks run before any database access, so an empty article list or an empty
            // date returns at once with Result false and one message.
            if (factorArticleCodeList.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoArticleSelected.Message);
                return returnValue;
            }
            if (documentDate.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentDateInvalid.Message);
                return returnValue;
            }

            //ایجاد شمای سند حسابداری
            HsDocument hsdocumend = new HsDocument();
            // Header fields come from the logged-in session; SystemSanad "Anbar" is the same
            // system name DeleteStoreAccDocumentAsync passes when deleting these documents.
            hsdocumend.SalMali = ConstManager.LoginInfo.CurrentYear;
            hsdocumend.SystemSanad = "Anbar";
            hsdocumend.SaderKonandeh = ConstManager.LoginInfo.UserName;
            hsdocumend.CodeSanadType = 1;
            hsdocumend.Doc_DateM = documentDate.GetSystemDate().Value;
            hsdocumend.Summery = summery + " " + TextManager.GetInstance().IssuedFromStoreSystem;
            // A branch code that converts to zero or less is stored as -1; for example "0" gives
            // -1 and "12" gives 12.
            hsdocumend.CodeOwnerShobeh = ConstManager.LoginInfo.BranchCode.ToLong() <= 0 ? -1 : ConstManager.LoginInfo.BranchCode.ToLong();

            //دریافت اطلاعات مورد نیاز برای اسناد حسابداری
            string sqlCommand = $"SELECT * FROM ({SaleQuery.GetProductTurnoverListSql()})T WHERE ArticleCode IN @ArticleCode";

            //ایجاد تب های سند برای فاکتور
            List<ProductTurnoverAccountModel> detailDataset = await DataAccess.GetTempDataSetAsync<ProductTurnoverAccountModel>(GetConnection(),
                                                                                                                               sqlCommand,
                                                                                                                               new
                                                                                                                               {
                                                                                                                                   ArticleCode = factorArticleCodeList
                                                                                                                               });
            // Each turnover row handled by the switch adds two articles, hsArticle then
            // hsArticleInverse, carrying the same amount: one as Badahkar with Bastankar 0 and the
            // other the reverse, so every pair balances and the document balances as a whole.
            List<HsArtikle> hsArticleList = new List<HsArtikle>();
            foreach (var item in detailDataset)
            {
                var hsArticle = new HsArtikle();
                var hsArticleInverse = new HsArtikle();

                // The summary combines the document type name, the factor serial and the product
                // name; the inverse article copies it, so both halves of a pair read the same.
                hsArticle.Summery = string.Format(TextManager.GetInstance().Format_DocumentType_Serial_ProductName_ForCalculatingCostPrice, item.DocumentTypeName, item.FactorSerial, item.ProductName);

                // Four tafsil entries are added in a fixed order (customer, stock, shopping
                // center, second customer), and the inverse article gets the same four in the same
                // order.
                hsArticle.Tafsils.Add(new HsTafsil()
                {
                    Code = item.CustomerTafsilCode.ToLong()
                });
                hsArticle.Tafsils.Add(new HsTafsil()
                {
                    Code = item.StockTafsilCode.ToLong()
                });
                hsArticle.Tafsils.Add(new HsTafsil()
                {
                    Code = item.ShoppingCenterTafsilCode.ToLong()
                });
                hsArticle.Tafsils.Add(new HsTafsil()
                {
                    Code = item.CustomerTafsilCode2.ToLong()
                });

                hsArticleInverse.Summery = hsArticle.Summery;

                hsArticleInverse.Tafsils.Add(new HsTafsil()
                {
                    Code = item.CustomerTafsilCode.ToLong()
                });
                hsArticleInverse.Tafsils.Add(new HsTafsil()
                {
                    Code = item.StockTafsilCode.ToLong()
                });
                hsArticleInverse.Tafsils.Add(new HsTafsil()
                {
                    Code = item.ShoppingCenterTafsilCode.ToLong()
                });
                hsArticleInverse.Tafsils.Add(new HsTafsil()
                {
                    Code = item.CustomerTafsilCode2.ToLong()
                });

                // The row's DocumentTypeParentCode selects which Moain and Tafsil codes each half
                // uses and whether PriceOut or PriceIn is the amount; PriceIn is used by
                // MostaradKala, SanadTakhsisHazineh and TakhsisHazineh, and PriceOut by every
                // other handled group.
                switch (item.DocumentTypeParentCode)
                {
                    case (long)Erp_DocumentTypeGroup.FactureFroosh:
                    case (long)Erp_DocumentTypeGroup.AvalieFroosheKala:
                    case (long)Erp_DocumentTypeGroup.BargheshtFroosheKala:
                    case (long)Erp_DocumentTypeGroup.EslahieDaramadFroosh:

                        #region تحریر سند فروش   

                        // The four sales groups share one branch: FinalPrice codes take the
                        // Badahkar side and the stock Moain takes the Bastankar side.
                        hsArticle.Moain.Code = item.FinalPriceMoainCode.ToLong();
                        hsArticle.Tafsil.Code = item.FinalPriceTafsilCode.ToLong();
                        hsArticle.Badahkar = item.PriceOut;
                        hsArticle.Bastankar = 0;
                        hsArticleList.Add(hsArticle);

                        //معکوس سند فروش
                        hsArticleInverse.Moain.Code = item.StockMoainCode.ToLong();

                        // Runs once for each row in these groups, on its own connection and before
                        // the transaction scope opens, to check whether the stock tafsil is listed
                        // under the stock Moain in VTblTafziliShenaverLInGrpMoian with the
                        // CodeShenavar prefix condition.
                        sqlCommand = $@"
                            SELECT COUNT(*) 
                              FROM [dbo].[VTblTafziliShenaverLInGrpMoian] 
                             WHERE CodeMoain = @StockMoainCode
                               AND Code = @StockTafsilCode
                               AND LEFT(CodeShenavar,3) = 992 
                        ";
                        long count = (await DataAccess.GetSqlResultAsync(GetConnection(),
                                                                         sqlCommand,
                                                                         new
                                                                         {
                                                                             StockTafsilCode = item.StockTafsilCode,
                                                                             StockMoainCode = item.StockMoainCode
                                                                         })).ToLong(-1);
                        // Only a positive count attaches the stock tafsil to the inverse article;
                        // a null or unconvertible result becomes -1 through ToLong(-1), so in that
                        // case Tafsil.Code keeps the value it already had.
                        if (count > 0)
                        {
                            hsArticleInverse.Tafsil.Code = item.StockTafsilCode.ToLong();
                        }

                        hsArticleInverse.Badahkar = 0;
                        hsArticleInverse.Bastankar = item.PriceOut;
                        hsArticleList.Add(hsArticleInverse);

                        #endregion

                        break;
                    // The stock side is the Badahkar half here and InOut codes take the Bastankar
                    // half, with PriceIn as the amount.
                    case (long)Erp_DocumentTypeGroup.MostaradKala:

                        #region تحریر سند دریافت

                        hsArticle.Moain.Code = item.StockMoainCode.ToLong();
                        hsArticle.Tafsil.Code = item.StockTafsilCode.ToLong();
                        hsArticle.Badahkar = item.PriceIn;
                        hsArticle.Bastankar = 0;
                        hsArticleList.Add(hsArticle);

                        //معکوس سند دریافت
                        hsArticleInverse.Moain.Code = item.InOutMoainCode.ToLong();
                        hsArticleInverse.Tafsil.Code = item.InOutTafsilCode.ToLong();
                        hsArticleInverse.Badahkar = 0;
                        hsArticleInverse.Bastankar = item.PriceIn;
                        hsArticleList.Add(hsArticleInverse);

                        #endregion

                        break;
                    case (long)Erp_DocumentTypeGroup.AvalieKala:

                        #region تحریر سند خرید

                        // Only the customer Moain is set on the Badahkar half in this group; no
                        // Tafsil code is assigned to it.
                        hsArticle.Moain.Code = item.CustomerMoainCode.ToLong();
                        hsArticle.Badahkar = item.PriceOut;
                        hsArticle.Bastankar = 0;
                        hsArticleList.Add(hsArticle);

                        //معکوس سند خرید
                        hsArticleInverse.Moain.Code = item.StockMoainCode.ToLong();
                        hsArticleInverse.Tafsil.Code = item.StockTafsilCode.ToLong();
                        hsArticleInverse.Badahkar = 0;
                        hsArticleInverse.Bastankar = item.PriceOut;
                        hsArticleList.Add(hsArticleInverse);

                        #endregion

                        break;
                    case (long)Erp_DocumentTypeGroup.SanadTakhsisHazineh:

                        #region تحریر سند هزینه کالا

                        hsArticle.Moain.Code = item.StockMoainCode.ToLong();
                        hsArticle.Tafsil.Code = item.StockTafsilCode.ToLong();
                        hsArticle.Badahkar = item.PriceIn;
                        hsArticle.Bastankar = 0;
                        hsArticleList.Add(hsArticle);

                        //معکوس سند هزینه کالا
                        hsArticleInverse.Moain.Code = item.FinalPriceMoainCode.ToLong();
                        hsArticleInverse.Tafsil.Code = item.FinalPriceTafsilCode.ToLong();
                        hsArticleInverse.Badahkar = 0;
                        hsArticleInverse.Bastankar = item.PriceIn;
                        hsArticleList.Add(hsArticleInverse);

                        #endregion

                        break;
                    case (long)Erp_DocumentTypeGroup.FactureKharid:

                        #region تحریر سند خرید

                        hsArticle.Moain.Code = item.FinalPriceMoainCode.ToLong();
                        hsArticle.Tafsil.Code = item.FinalPriceTafsilCode.ToLong();
                        hsArticle.Badahkar = item.PriceOut;
                        hsArticle.Bastankar = 0;
                        hsArticleList.Add(hsArticle);

                        //معکوس سند خرید
                        hsArticleInverse.Moain.Code = item.StockMoainCode.ToLong();
                        hsArticleInverse.Tafsil.Code = item.StockTafsilCode.ToLong();
                        hsArticleInverse.Badahkar = 0;
                        hsArticleInverse.Bastankar = item.PriceOut;
                        hsArticleList.Add(hsArticleInverse);

                        #endregion

                        break;
                    case (long)Erp_DocumentTypeGroup.TakhsisHazineh:

                        #region تحریر سند تخصیص هزینه

                        hsArticle.Moain.Code = item.StockMoainCode.ToLong();
                        hsArticle.Tafsil.Code = item.StockTafsilCode.ToLong();
                        hsArticle.Badahkar = item.PriceIn;
                        hsArticle.Bastankar = 0;
                        hsArticleList.Add(hsArticle);

                        //معکوس سند تخصیص هزینه
                        hsArticleInverse.Moain.Code = item.InOutMoainCode.ToLong();
                        hsArticleInverse.Tafsil.Code = item.InOutTafsilCode.ToLong();
                        hsArticleInverse.Badahkar = 0;
                        hsArticleInverse.Bastankar = item.PriceIn;
                        hsArticleList.Add(hsArticleInverse);

                        #endregion

                        break;
                    case (long)Erp_DocumentTypeGroup.SanadMostaradKala:

                        #region تحریر سند مصرف

                        hsArticle.Moain.Code = item.InOutMoainCode.ToLong();
                        hsArticle.Tafsil.Code = item.InOutTafsilCode.ToLong();
                        hsArticle.Badahkar = item.PriceOut;
                        hsArticle.Bastankar = 0;
                        hsArticleList.Add(hsArticle);

                        //معکوس سند مصرف
                        hsArticleInverse.Moain.Code = item.StockMoainCode.ToLong();
                        hsArticleInverse.Tafsil.Code = item.StockTafsilCode.ToLong();
                        hsArticleInverse.Badahkar = 0;
                        hsArticleInverse.Bastankar = item.PriceOut;
                        hsArticleList.Add(hsArticleInverse);

                        #endregion

                        break;
                    // Rows of any other group add no articles; continue moves on to the next row
                    // and leaves both prepared articles unused.
                    default:
                        continue;
                }
            }

            // ایجاد سند حسابداری
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required,
                                                                       new TimeSpan(1, 0, 0), //Timeout of transaction
                                                                       TransactionScopeAsyncFlowOption.Enabled))
            {
                // The enclosing scope has a one-hour timeout and async flow enabled, so the scope
                // stays ambient across the awaits below; returning before Complete disposes it
                // uncommitted, which rolls back any work enlisted in it.
                using (SqlConnection connection = GetConnection())
                {
                    await connection.OpenAsync();

                    //تنظیم سطح تفضیل برای جزئیات سند حسابداری
                    await AccountingServices.SetSanadDetailSTafsillevelAsync(connection, hsArticleList);

                    // The article list is attached only after SetSanadDetailSTafsillevelAsync has
                    // processed it. If every row was skipped or the query returned nothing, the
                    // list is empty and the insert still runs.
                    hsdocumend.Artikle = hsArticleList;
                    // returnValue is replaced by the insert's own result, so a failure message
                    // from the insert reaches the caller and the method returns before RizFactor
                    // is touched.
                    returnValue = await AccountingServices.InsertDocumentServisecAsync(connection, hsdocumend);

                    //ثبت در دادهای سند حسابداری در تب های مستندات فروش

                    if (returnValue.Result.Not())
                        return returnValue;

                    // The update uses the whole factorArticleCodeList, so every requested row is
                    // linked to the document, including rows whose group the switch skipped;
                    // hsdocumend.Code is read as it stands after the insert call.
                    sqlCommand = $" UPDATE RizFactor SET Code_Hs_SanadAn = @AccCode WHERE Code IN @ArticleCode";

                    await DataAccess.ExecuteCommandAsync(connection,
                                                         sqlCommand,
                                                         new
                                                         {
                                                             ArticleCode = factorArticleCodeList,
                                                             AccCode = hsdocumend.Code
                                                         });
                    // The caller receives the document code as text in ReturnValue.
                    returnValue.ReturnValue = hsdocumend.Code.ToString();
                }
                // Only this call commits, so the document insert and the RizFactor link are kept
                // together or discarded together.
                transaction.Complete();
            }


            return returnValue;

        }

        // حذف سند حسابداری جدید برای مستندات انبار/فروش
        public static async Task<ResultModel> DeleteStoreAccDocumentAsync(long accDocumentCode)
        {
            // The delete service takes a list of codes as strings, so the single document code is
            // wrapped in a one-item list.
            ResultModel returnValue = new ResultModel();
            List<string> deleteList = new List<string>();
            deleteList.Add(accDocumentCode.ToString());

            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required,
                                                                       new TimeSpan(1, 0, 0), //Timeout of transaction
                                                                       TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connection = GetConnection())
                {
                    await connection.OpenAsync();

                    // The deletion is scoped to the current fiscal year and the "Anbar" system,
                    // matching how InsertStoreAccDocumentAsync creates these documents.
                    returnValue = await AccountingServices.DeleteDocumentServicesAsync(connection,
                                                                                       deleteList,
                                                                                       ConstManager.LoginInfo.CurrentYear,
                                                                                       false,
                                                                                       false,
                                                                                       "",
                                                                                       "Anbar",
                                                                                       false);
                    // On failure a general delete error message is added after any messages from
                    // the service, and the early return leaves the scope uncompleted, so nothing
                    // is committed.
                    if (returnValue.Result.Not())
                    {
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorDeleteAccountingDocument.Message);
                        return returnValue;
                    }

                    //حذف پیوند سند حسابداری در تب های فروش
                    string sqlCommand = $" UPDATE RizFactor SET Code_Hs_SanadAn = NULL WHERE Code_Hs_SanadAn = @AccCode";

                    // The link is cleared by matching Code_Hs_SanadAn against the document code,
                    // not by a list of rows, so every RizFactor row pointing at this document is
                    // unlinked.
                    await DataAccess.ExecuteCommandAsync(connection,
                                                         sqlCommand,
                                                         new
                                                         {
                                                             AccCode = accDocumentCode
                                                         });
                }
                // Deleting the document and clearing the links commit together, or neither does.
                transaction.Complete();
            }
            return returnValue;
        }

        // مستندات رزرو
        public static async Task<ResultModel> InsertReserveListAsync(ReserveParamModel model)
        {
            // Only ReturnValue is set on the result, holding the scalar returned by the insert SQL
            // as text.
            ResultModel result = new ResultModel();

            // Parameters start from the model's own properties and are then extended with one
            // numbered set per detail row.
            var sqlParam = TeamTools.GetDictionary(model);
            // Each detail row i becomes nine parameters suffixed with its index, such as
            // ProductId0 and Price0 for the first row; InsertReserveListSql is built for the same
            // count, so the names in the SQL and these keys have to stay in step.
            for (int i = 0; i < model.Details.Count; i++)
            {
                sqlParam.Add($"ProductId{i}", model.Details[i].ProductId);
                sqlParam.Add($"UnitCode{i}", model.Details[i].UnitCode);
                sqlParam.Add($"Price{i}", model.Details[i].Price);
                sqlParam.Add($"Amount{i}", model.Details[i].Amount);
                sqlParam.Add($"Tax{i}", model.Details[i].Tax);
                sqlParam.Add($"Toll{i}", model.Details[i].Toll);
                sqlParam.Add($"Discount{i}", model.Details[i].Discount);
                sqlParam.Add($"NetPrice{i}", model.Details[i].NetPrice);
                sqlParam.Add($"SerialNumber{i}", model.Details[i].SerialNumber);
            }

            // The user code and the current date in system form are added after the row
            // parameters.
            sqlParam.Add($"UserCode", ConstManager.LoginInfo.UserCode);
            sqlParam.Add($"DateLocal", DateTime.Now.GetSystemDate());

            string sqlCommand = SaleQuery.InsertReserveListSql(model.Details.Count);

            var reserveCode = (await DataAccess.GetSqlResultAsync(GetConnection(),
                                                                  sqlCommand,
                                                                  sqlParam)).ToString();

            result.ReturnValue = reserveCode;
            return result;
        }

        // دریافت سیاهه رزروها
        public static async Task<List<ReserveHeaderModel>> GetReserveListAsync(long saleSystemCode,
                                                                                string customerDesc,
                                                                                long? reserveCode)
        {
            // GetReserveListSql builds the filters from customerDesc and reserveCode, while
            // saleSystemCode and ReserveCode are passed as parameters; ReserveCode is passed even
            // when it is null.
            string sqlCommand = SaleQuery.GetReserveListSql(customerDesc, reserveCode);

            var sqlParam = new
            {
                saleSystemCode = saleSystemCode,
                ReserveCode = reserveCode
            };

            var result = await DataAccess.GetTempDataSetAsync<ReserveHeaderModel>(GetConnection(),
                                                                                  sqlCommand,
                                                                                  sqlParam);

            // Amounts are rounded to the base currency's decimal count from the login info before
            // the list is returned.
            var baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;

            foreach (var item in result)
            {
                item.Amount = Math.Round(item.Amount, baseDecimalCount);
            }

            return result;
        }

        // دریافت جزئیات مستند
        public static async Task<ReserveModel> GetReserveDetailsAsync(long reserveCode, long saleSystemCode)
        {
            // Details and header are read by two separate queries that share one parameter object.
            string sqlCommand = SaleQuery.GetReserveDetailsSql();

            var sqlParam = new
            {
                ReserveCode = reserveCode,
                SaleSystemCode = saleSystemCode
            };

            var details = await DataAccess.GetTempDataSetAsync<ReserveDetailParamModel>(GetConnection(),
                                                                                        sqlCommand,
                                                                                        sqlParam);

            // The header reuses the list query filtered by reserve code alone, with no customer
            // filter; FirstOrDefault leaves Header null when no row comes back.
            sqlCommand = SaleQuery.GetReserveListSql(null, reserveCode);
            var header = (await DataAccess.GetTempDataSetAsync<ReserveHeaderModel>(GetConnection(),
                                                                                    sqlCommand,
                                                                                    sqlParam)).FirstOrDefault();
            ReserveModel result = new ReserveModel
            {
                Details = details,
                Header = header,
            };

            return result;
        }

        // حذف مستند رزرو
        public static async Task<bool> DeleteReserveListAsync(long reserveCode, long saleSystemCode)
        {
            // The method returns true whenever the awaited delete command completes without
            // throwing; the number of affected rows is not checked.
            string sqlCommand = SaleQuery.DeleteReserveListSql();

            await DataAccess.ExecuteCommandAsync(GetConnection(),
                                    sqlCommand,
                                    new
                                    {
                                        Code = reserveCode,
                                        SaleSystemCode = saleSystemCode
                                    });

            return true;
        }

        // دریافت مشخصات ارز در یک تاریخ خاص
        public static async Task<CurrencyRateModel> GetCurrencyRateAsync(long currencyCode, string date)
        {
            CurrencyPriceModel currencyPriceModel = new CurrencyPriceModel();
            CurrencyRateModel result = new CurrencyRateModel();
            // The base currency needs no lookup: its rate is 1 and its decimal count comes from
            // the login info. Any other currency is read from GeneralServices for the given date.
            if (currencyCode != ConstManager.LoginInfo.BaseCurrencyCode)
            {
                currencyPriceModel = await GeneralServices.GetArzPriceToDateAsync(currencyCode.ToLong(-1), date.GetSystemDate());
            }
            else
            {
                currencyPriceModel.Price = 1;
                currencyPriceModel.DecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
            }
            // PriceInReal and DecimalCount are copied as they are from the price model, with no
            // rounding here.
            result.PriceInReal = currencyPriceModel.Price;
            result.DecimalCount = currencyPriceModel.DecimalCount;
            return result;
        }

        // دریافت آخرین قیمت کالا
        public static async Task<LastPriceDetailModel> GetLastPriceAsync(long productCode,
                                                                         long unitCode,
                                                                         long partCode,
                                                                         int stateInOut,
                                                                         List<CodeNameModel> propertyList,
                                                                         long? customerCode)
        {
            // Each property becomes a parameter named "Property0" followed by its code, so code 7
            // gives "Property07"; GetLastPriceSql receives the same propertyList so it can refer
            // to those names. Duplicate codes make Dictionary.Add throw ArgumentException.
            Dictionary<string, object> parametersSql = new Dictionary<string, object>();
            foreach (var item in propertyList)
            {
                parametersSql.Add("Property0" + item.Code, item.Name);
            }
            parametersSql.Add("UnitCode", unitCode);
            parametersSql.Add("ProductCode", productCode);
            parametersSql.Add("PartCode", partCode);

            // partCode, stateInOut and customerCode go into building the SQL text; partCode is
            // also passed as a parameter.
            string sqlCommand = SaleQuery.GetLastPriceSql(partCode,
                                                          stateInOut,
                                                          propertyList,
                                                          customerCode);

            var result = (await DataAccess.GetTempDataSetAsync<LastPriceDetailModel>(GetConnection(),
                                                                                     sqlCommand,
                                                                                     parametersSql)).FirstOrDefault();
            // When no price row exists, an empty model is returned rather than null.
            if (result == null) return new LastPriceDetailModel();

            // Fi is rounded to the decimal count carried on the same row.
            result.Fi = Math.Round(result.Fi, result.DecimalCount);
            // A null Date makes the first operand null, which string concatenation treats as
            // empty, so DateLocal becomes a space followed by Time.
            result.DateLocal = result.Date?.GetSystemDate() + " " + result.Time;
            return result;
        }

        // تغییر مدل دو طرفه
        public static List<SaleDocumentArtiklDto> MappingFactorArticleList(List<SaleArticleViewModel> artikles,
                                                                            bool isBase)
        {
            // Converts each view row into a DTO field by field; text fields are parsed with
            // fallbacks, -1 for codes and 0 for amounts, so unparsable input never throws here.
            List<SaleDocumentArtiklDto> resultList = new List<SaleDocumentArtiklDto>();
            foreach (var item in artikles)
            {
                var result = new SaleDocumentArtiklDto();
                result.Code = item.Code.ToLong(-1);
                // ProductId may carry a part suffix after a dash: "120-35" gives Product.Id "120"
                // and CodePartProperty 35, while "120" gives Product.Id "120" and CodePartProperty
                // -1. Only the first two dash-separated pieces are read.
                result.Product.Id = item.ProductId.Contains('-') ? item.ProductId.Split('-')[0] : item.ProductId;
                result.Unit.Code = item.UnitCode.ToLong(-1);
                result.CodePartProperty = item.ProductId.Contains('-') ? item.ProductId.Split('-')[1].ToLong(-1) : -1;
                result.Takhfif = item.Discount.ToDecimal(0);
                result.SumPrice = item.SumPrice.ToDecimal(0);
                result.Tax = item.Tax.ToDecimal(0);
                result.Toll = item.Toll.ToDecimal(0);
                result.Qty = item.Amount.ToDecimal(0);
                result.Currency.Code = item.CurrencyCode;
                result.CurrenctRate = item.CurrencyRate;
                result.ProductSerialNumber = item.ProductSerialNumber;
                result.Summery = item.Summery;
                result.CurrenctRate = item.CurrencyRate;
                result.TrackingCode = item.TrackingCode;
                result.TrackingDate = item.TrackingDate;

                //در صورتی که مبنا باشد فیلد کد مبنا
                result.CodeMabnaDetail = item.ArticleBaseCode.ToLong(-1);

                // When isBase is true, the ArticleBaseCode set just above is overwritten: the
                // row's own code moves into CodeMabnaDetail and Code becomes -1, the same value an
                // unparsable code gets.
                if (isBase)
                {
                    result.CodeMabnaDetail = result.Code; // در اینجا در واقع کد سطر جاری درج می شود
                    result.Code = -1;
                }

                resultList.Add(result);
            }
            return resultList;
        }

        /// <summary>
        /// Returns the product group's Id prefixed by its parent's and grandparent's Ids, so three
        /// levels are joined at most.
        /// </summary>
        public static async Task<string> GetProductGroupIdAsync(long code)
        {
            // ISNULL turns a missing parent or grandparent into an empty string; for example Ids
            // "1", "02" and "005" from grandparent to group give "102005", and a top-level group
            // "7" gives "7".
            string sqlCommand = $@"
                SELECT ISNULL(T3.Id,'') + ISNULL(T2.Id,'') + ISNULL(T1.Id,'') 
                  FROM Kala_Grp T1 
                  LEFT JOIN Kala_Grp T2 ON T2.Code = T1.ParentCode
                  LEFT JOIN Kala_Grp T3 ON T3.Code = T2.ParentCode
                 WHERE T1.Code = {code}
            ";

            string result = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToString();

            return result;
        }        

        /// <summary>
        /// Maps trs_Type to a payment type code: 0 gives 1, 1 gives 3, 2 gives 2 and 5 gives 4. Any
        /// other value, including 3 and 4, falls through and returns 0.
        /// </summary>
        public static long GetPaymentType(long trs_Type)
        {
            // جدول گزینه های نوع دریافت در عقودم
            //1	نقدی 
            //2	 چک شخصی 
            //3	حواله بانکی 
            //4	چک بانکی 

            long paymentType = 0;
            if (trs_Type == 0)
            {
                paymentType = 1; //نقدی
            }
            else if (trs_Type == 1)
            {
                paymentType = 3; //حواله بانکی
            }
            else if (trs_Type == 2)
            {
                paymentType = 2; //چک شخصی
            }
            else if (trs_Type == 5)
            {
                paymentType = 4; //چک بانکی
            }
            return paymentType;
        }

        /// <summary>
        /// Splits totalAmount into partCount installments dated partDuration days or months apart,
        /// starting on firstPartDate. partCount has to be positive, because zero makes the decimal
        /// division throw DivideByZeroException.
        /// </summary>
        public static List<PaymentPartDetailModel> GetPaymentPartDetail(string firstPartDate,
                                                                         int partCount,
                                                                         int partDuration,
                                                                         PaymentPartDurationType durationType,
                                                                         decimal totalAmount,
                                                                         decimal? roundAmount,
                                                                         PaymentPartRemainType remainType)
        {
            // این متد جزئیات پرداخت های اقساطی را محاسبه می کند
            List<PaymentPartDetailModel> list = new List<PaymentPartDetailModel>();

            var trackingDay = firstPartDate.GetSystemDate();
            // Each part's base is the floor of the even share minus roundAmount, and remainAmount
            // collects the leftover, so partAmount times partCount plus remainAmount equals
            // totalAmount. For 1000 over 3 parts with roundAmount 3, partAmount is 330 and
            // remainAmount is 1 + 9 = 10.
            decimal partAmount = Math.Floor(totalAmount / partCount) - roundAmount.ToDecimal(0);
            decimal remainAmount = (totalAmount % partCount) + (partCount * roundAmount.ToDecimal(0));

            // The first part keeps the caller's date string as TrackingDateLocal. Each later part
            // adds partDuration to the previous tracking date, so the steps accumulate, and the
            // date string is regenerated from that date. A null tracking date stays null through
            // the null-conditional calls.
            for (int i = 0; i < partCount; i++)
            {
                if (i > 0)
                {
                    if (durationType == PaymentPartDurationType.Day)
                        trackingDay = trackingDay?.AddDays(partDuration);
                    else
                        trackingDay = trackingDay?.AddMonths(partDuration);
                    firstPartDate = trackingDay?.GetSystemDate();
                }

                decimal amount = partAmount;
                // The whole remainder goes to either the first or the last part; in the example
                // above, Last gives 330, 330 and 340. With any other remainType value no part
                // receives it.
                if ((remainType == PaymentPartRemainType.Last && i == partCount - 1) ||
                    (remainType == PaymentPartRemainType.First && i == 0))
                    amount += remainAmount;

                list.Add(new PaymentPartDetailModel()
                {
                    TrackingDate = trackingDay,
                    TrackingDateLocal = firstPartDate,
                    Amount = amount
                });
            }
            return list;
        }
    }

}
