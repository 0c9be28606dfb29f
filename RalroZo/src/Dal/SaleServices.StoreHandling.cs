/*
 * Provides the data access for stores, stock-count periods, their tags and units. It loads a store
 * with its linked users and builds unsaved documents: opening and closing store documents, and the
 * added and reduced documents derived from a period's counts. It also reads, inserts, updates and
 * deletes periods, saves tag counts, and manages which products a store accepts. Every method
 * opens its own connection through GetConnection() and mostly takes its SQL from SaleQuery. The
 * write methods that log append GeneralQuery.InsertLogSql to their command, so the change and its
 * log entry run in one transaction. The added and reduced builders first call
 * GetStoreHandlingAsync for the period's store code and start date.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// Returns the store row merged with the codes of its linked users. A missing store gives a
        /// blank model, never null.
        /// </summary>
        public static async Task<StoreModel> GetStoreAsync(long storeCode)
        {
            var sqlcommand = SaleQuery.GetStoreSql();
            // The `?? new StoreModel()` fallback keeps the Users assignment below from hitting
            // null when no row matches storeCode. The user query still runs in that case.
            var result = (await DataAccess.GetTempDataSetAsync<StoreModel>(GetConnection(), sqlcommand, new { Code = storeCode })).FirstOrDefault() ?? new StoreModel();
            // UserCode is aliased to Code so each row maps onto CodeNameViewModel. Only that
            // column is selected, so its other fields keep their defaults.
            sqlcommand = " SELECT Code = UserCode FROM An_linkUserAnbar WHERE CodeAnbar = @Code";
            var resultUser = await
              DataAccess.GetTempDataSetAsync<CodeNameViewModel>(GetConnection(), sqlcommand, new { Code = storeCode });
            result.Users = resultUser;
            return result;
        }

        /// <summary>
        /// Builds, but does not save, an opening document for a store. The header comes from the
        /// login info and the given date and time. The articles come from the opening query run
        /// against sourceYear and storeCode.
        /// </summary>
        public static async Task<SaleDocumentModel> GetOpeningStoreDocumentAsync(long sourceYear, long storeCode, string date, string time)
        {
            // The document type is the first FactorTypes row whose CodeMoadel is 8. -1 is passed
            // to ToLong as its fallback.
            var documentTypeCode = (await DataAccess.GetSqlResultAsync(GetConnection(),
                                                                       "SELECT TOP 1 Code FROM FactorTypes WHERE CodeMoadel = 8"))
                                   .ToLong(-1);
            // The number comes from GetMaxCodeAsync over Factor.Id, limited to the current year
            // and this type. For year 5 and type 12, the filter text is " SalMali = 5 AND State =
            // 12".
            var factorNumber = (await GeneralServices.GetMaxCodeAsync("Factor", "Id"
                                       , $" SalMali = {ConstManager.LoginInfo.CurrentYear} AND State = {documentTypeCode}"))
                              .ToLong(-1);
            // `Header = { ... }` is a nested initializer. It sets properties on the Header object
            // the constructor already made rather than assigning a new one. The date and time
            // strings are stored exactly as passed.
            var saleDocument = new SaleDocumentModel
            {
                Header =
                {
                    Year = ConstManager.LoginInfo.CurrentYear
                    ,DocumentTypeCode = documentTypeCode
                    ,NumberingSave = false
                    ,StoreCode = storeCode
                    ,FactorNumber = factorNumber
                    ,FactorDatePersian = date
                    ,FactorTime = time
                    ,CurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode
                    ,DecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount
                }
            };
            var sqlCommand = SaleQuery.GetOpeningStoreDocumentSql();
            saleDocument.Artikles = await DataAccess.GetTempDataSetAsync<SaleArticleViewModel>(GetConnection(), sqlCommand, new { SourceYear = sourceYear, StoreCode = storeCode });

            return saleDocument;
        }

        /// <summary>
        /// Builds, but does not save, a closing document. It takes the type with CodeMoadel 6 and
        /// adds the closing summary text. checkNegativeRemained selects the variant of the closing
        /// query.
        /// </summary>
        public static async Task<SaleDocumentModel> GetClosingStoreDocumentAsync(long sourceYear, long storeCode, string date, string time, bool checkNegativeRemained)
        {
            var documentTypeCode = (await DataAccess.GetSqlResultAsync(GetConnection(),
                                                                       "SELECT TOP 1 Code FROM FactorTypes WHERE CodeMoadel = 6"))
                                   .ToLong(-1);
            var factorNumber = (await GeneralServices.GetMaxCodeAsync("Factor", "Id"
                                       , $" SalMali = {ConstManager.LoginInfo.CurrentYear} AND State = {documentTypeCode}"))
                              .ToLong(-1);
            var saleDocument = new SaleDocumentModel
            {
                Header =
                {
                    Year = ConstManager.LoginInfo.CurrentYear
                    ,DocumentTypeCode = documentTypeCode
                    ,NumberingSave = false
                    ,StoreCode = storeCode
                    ,Summery = TextManager.GetInstance().ForClosingFinancialCourse
                    ,FactorNumber = factorNumber
                    ,FactorDatePersian = date
                    ,FactorTime = time
                    ,CurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode
                    ,DecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount
                }
            };
            // The query receives the date converted by GetSystemDate, while the header keeps the
            // caller's original string.
            var sqlCommand = SaleQuery.GetClosingStoreDocumentSql(checkNegativeRemained);
            saleDocument.Artikles = await DataAccess.GetTempDataSetAsync<SaleArticleViewModel>(GetConnection(), sqlCommand, new
            {
                StoreCode = storeCode
                ,
                Date = date.GetSystemDate()
                ,
                sourceYear = sourceYear
            });
            // Quantities are made positive after loading. A remaining amount of -3 appears in the
            // document as 3.
            foreach (var item in saleDocument.Artikles)
                item.Amount = System.Math.Abs(item.Amount);
            return saleDocument;
        }

        /// <summary>
        /// Returns one page of periods. The grid filter is turned into SQL criteria with Code as
        /// the key field, and the grid sort is converted the same way.
        /// </summary>
        public static async Task<List<StoreHandlingModel>> GetStoreHandlingListAsync(
              string filter
            , string sort
            , int pageNo)
        {
            filter = filter.GetCriteriaFromGrid(null, null, null, "Code");
            sort = sort.GetGridSort();
            var sqlCommand = SaleQuery.GetStoreHandlingListSql();
            var result = await DataAccess.GetTempDataSetAsync<StoreHandlingModel>(GetConnection(), sqlCommand, pageNo, sort: sort, filter: filter);
            // A null StartDate or EndDate leaves its Local counterpart null through the ?.
            // operator. Only non-null dates are converted.
            foreach (var item in result)
            {
                item.StartDateLocal = item.StartDate?.GetSystemDate();
                item.EndDateLocal = item.EndDate?.GetSystemDate();
            }
            return result;
        }

        /// <summary>
        /// Returns one page of a period's detail rows as of the given date. Filter and sort are
        /// passed as received, without the grid conversions the list method applies.
        /// </summary>
        public static async Task<List<StoreHandlingDetailModel>> GetStoreHandlingDetailAsync(
              long code
            , string date
            , string filter
            , string sort
            , int pageNo)
        {
            var sqlCommand = SaleQuery.GetStoreHandlingDetailSql();
            var result = await DataAccess.GetTempDataSetAsync<StoreHandlingDetailModel>(GetConnection(), sqlCommand, pageNo, sort: sort, filter: filter
                , param: new { Code = code, Date = date.GetSystemDate() });

            return result;
        }

        /// <summary>
        /// Inserts a period and its product tags after validation. The new code comes back in
        /// ReturnValue; on a validation failure the validation result is returned unchanged.
        /// </summary>
        public static async Task<ResultModel> InsertStoreHandlingAsync(StoreHandlingParamModel model)
        {
            var returnValue = ValidationStoreHandling(model);
            if (returnValue.Result.Not())
                return returnValue;
            var sqlParam = model.GetDictionary();
            var sqlCommand = SaleQuery.InsertStoreHandlingSql(model.ProductList);
            // The log SQL is built from the dictionary before the converted start and end dates
            // are added to it. It refers to the new row through @Code.
            var sqlLog = GeneralQuery.InsertLogSql("An_DoreAnbargardani", "Code"
                , null, "Ins", TextManager.GetInstance().InsertStoreHandling, "@Code", sqlParam);
            sqlParam.Add("StartDate", model.StartDateLocal.GetSystemDate());
            sqlParam.Add("EndDate", model.EndDateLocal.GetSystemDate());
            // Insert and log run as one transaction. The scalar it returns is taken as the new
            // period's code.
            var code = await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand + sqlLog, sqlParam);
            returnValue.ReturnValue = code.ToString();
            returnValue.FinalMessage.Add(TextManager.GetInstance().SuccessfullSaveStoreHandling);

            return returnValue;
        }

        /// <summary>
        /// Updates a period and its product list. This passes only when validation succeeds, the
        /// code is positive and no tag of the period has been counted yet.
        /// </summary>
        public static async Task<ResultModel> UpdateStoreHandlingAsync(StoreHandlingParamModel model)
        {
            var returnValue = ValidationStoreHandling(model);

            if (returnValue.Result.Not())
                return returnValue;

            // A code of zero or below means there is no stored period to update, so the update is
            // refused.
            if (!(model.Code > 0))
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EmptyStoreHandlingCode.Message);
                return returnValue;
            }

            // A tag counts as counted when FirstCount plus SecondCount, with nulls read as 0, is
            // above 0. For example, 0 and 2 gives 2, which blocks the update with the same message
            // as a delete.
            var sqlCommand = @"SELECT COUNT(*) FROM An_Tag WHERE CodeDore=@Code AND ISNULL(FirstCount,0)+ISNULL(SecondCount,0)>0 ";
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { Code = model.Code })).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CantDeleteStoreHandling.Message);
                return returnValue;
            }
            var sqlParam = model.GetDictionary();
            sqlCommand = SaleQuery.UpdateStoreHandlingSql(model.ProductList);
            var sqlLog = GeneralQuery.InsertLogSql("An_DoreAnbargardani", "Code"
                , null, "Edit", TextManager.GetInstance().UpdateStoreHandling, "@Code", sqlParam);
            sqlParam.Add("StartDate", model.StartDateLocal.GetSystemDate());
            sqlParam.Add("EndDate", model.EndDateLocal.GetSystemDate());
            // Product-list parameters from SaleQuery.UpdateStoreHandlingParam are merged into the
            // same dictionary. This lets the SQL from UpdateStoreHandlingSql, built from that same
            // list, bind them.
            foreach (var item in SaleQuery.UpdateStoreHandlingParam(model.ProductList)) sqlParam.Add(item.Key, item.Value);

            var code = await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand + sqlLog, sqlParam);
            returnValue.ReturnValue = code.ToString();
            returnValue.FinalMessage.Add(TextManager.GetInstance().SuccessfullSaveStoreHandling);

            return returnValue;
        }

        /// <summary>
        /// Loads one period with its product and part pairs from An_Tag. Its start, end and
        /// registration dates are converted to local strings, with each null date left null.
        /// </summary>
        public static async Task<StoreHandlingModel> GetStoreHandlingAsync(long code)
        {
            var sqlCommand = SaleQuery.GetStoreHandlingSql();
            var result = (await DataAccess.GetTempDataSetAsync<StoreHandlingModel>(GetConnection(), sqlCommand, new { Code = code })).FirstOrDefault();
            sqlCommand = @"SELECT ProductCode = CodeKala,PartCode = CodePartProperty FROM An_Tag WHERE CodeDore = @Code ";
            result.ProductList = await DataAccess.GetTempDataSetAsync<ProductCodeModel>(GetConnection(), sqlCommand, new { Code = code });
            result.StartDateLocal = result.StartDate?.GetSystemDate();
            result.EndDateLocal = result.EndDate?.GetSystemDate();
            result.RegDateLocal = result.RegDate?.GetSystemDate();
            return result;
        }

        /// <summary>
        /// Deletes a period unless any of its tags has a positive count. The delete and its log run
        /// in one transaction.
        /// </summary>
        public static async Task<ResultModel> DeleteStoreHandlingAsync(long code)
        {
            var returnValue = new ResultModel();
            var sqlParam = new { Code = code }.GetDictionary();
            var sqlCommand = @"SELECT COUNT(*) FROM An_Tag WHERE CodeDore=@Code AND ISNULL(FirstCount,0)+ISNULL(SecondCount,0)>0 ";
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CantDeleteStoreHandling.Message);
                return returnValue;
            }
            sqlCommand = SaleQuery.DeleteStoreHandingSql();
            var sqlLog = GeneralQuery.InsertLogSql("An_DoreAnbargardani", "Code"
                , null, "Del", TextManager.GetInstance().DeleteStoreHandling, "@Code", sqlParam);
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand + sqlLog, sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().SuccessfullDeleteStoreHandling);

            return returnValue;
        }

        /// <summary>
        /// noCountingOnly selects which variant of the tag query runs for the period.
        /// </summary>
        public static async Task<List<TagModel>> GetTagListAsync(long storeHandlingCode, bool noCountingOnly)
        {
            var sqlCommand = SaleQuery.GetTagListSql(noCountingOnly);
            var result = await DataAccess.GetTempDataSetAsync<TagModel>(GetConnection(), sqlCommand, new { Code = storeHandlingCode });

            return result;
        }

        /// <summary>
        /// Saves counted quantities for a period's tags. It refuses when the period already has an
        /// added or reduced document recorded.
        /// </summary>
        public static async Task<ResultModel> SaveTagCountingAsync(List<TagCountingParamModel> tagCountingList, long storeHandlingCode)
        {
            var returnValue = new ResultModel();
            // The period code is written into the SQL text as a long. The check sums CodeSanadKasr
            // and CodeSanadEzafi with nulls read as 0, so 0 and 17 gives 17 and blocks the save.
            var sqlCommand = $"SELECT COUNT(*) FROM An_DoreAnbargardani WHERE Code={storeHandlingCode} AND ISNULL(CodeSanadKasr,0)+ISNULL(CodeSanadEzafi,0)>0 ";
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ConflictStoreDocumentExists.Message);
                return returnValue;
            }
            // The statement and its parameters are both built from tagCountingList so their names
            // match. The period is added as @Code, and the whole batch runs in one transaction.
            sqlCommand = SaleQuery.SaveTagCountingSql(tagCountingList);
            var sqlParam = SaleQuery.SaveTagCountingParam(tagCountingList);
            sqlParam.Add("Code", storeHandlingCode);
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            return returnValue;
        }

        /// <summary>
        /// Builds the added document for a period from its counts. It returns a ResultModel and the
        /// document together; on failure the document stays a blank SaleDocumentModel.
        /// </summary>
        public static async Task<CalculateStoreConflictDocumentModel> GetAddedStoreDocumentAsync(long storeHandlingCode)
        {
            var result = new ResultModel();
            var saleDocument = new SaleDocumentModel();
            var storeHandling = await GetStoreHandlingAsync(storeHandlingCode);
            // The query is given the period's start date as the inventory date, plus the base
            // currency's decimal count.
            var sqlCommand = SaleQuery.GetAddedStoreDocumentSql();
            var articles = await
                               DataAccess.GetTempDataSetAsync<SaleArticleViewModel>(
                                                                            GetConnection(),
                                                                            sqlCommand,
                                                                            new
                                                                            {
                                                                                Code = storeHandlingCode,
                                                                                InventoryDate = storeHandling.StartDateLocal.GetSystemDate(),
                                                                                CurrencyDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount
                                                                            });
            // No rows means there is nothing to add, so it stops with an error before the
            // document-type setting is read.
            if (articles.Count == 0)
            {
                result.Result = false;
                result.ErrorMessage.Add(ErrorManager.GetInstance().NoRecordForAddedStoreDocument.Message);
                return new CalculateStoreConflictDocumentModel { Result = result, Document = saleDocument };
            }
            // The document type is read from the AnbarSanadMoadelEzafiAnbar setting. A value that
            // is not above 0 is treated as unset.
            var documentTypeCode = ((object)await GeneralServices.GetKeyValueAsync("AnbarSanadMoadelEzafiAnbar"))
                                        .ToLong(-1);
            if (!(documentTypeCode > 0))
            {
                result.Result = false;
                result.ErrorMessage.Add(ErrorManager.GetInstance().NoStoreAddedParentCode.Message);
                return new CalculateStoreConflictDocumentModel { Result = result, Document = saleDocument };
            }
            var factorNumber = (await GeneralServices.GetMaxCodeAsync("Factor", "Id"
                                       , $" SalMali = {ConstManager.LoginInfo.CurrentYear} AND State = {documentTypeCode}"))
                              .ToLong(-1);
            saleDocument.Header.Year = ConstManager.LoginInfo.CurrentYear;
            saleDocument.Header.DocumentTypeCode = documentTypeCode;
            saleDocument.Header.NumberingSave = false;
            saleDocument.Header.StoreCode = storeHandling.StoreCode;
            saleDocument.Header.FactorNumber = factorNumber;
            // The document is dated on the period's start date but stamped with the current time.
            saleDocument.Header.FactorDatePersian = storeHandling.StartDateLocal;
            saleDocument.Header.FactorTime = System.DateTime.Now.GetFullTime();
            saleDocument.Header.CurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode;
            saleDocument.Header.DecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
            saleDocument.Artikles = articles;

            return new CalculateStoreConflictDocumentModel { Result = result, Document = saleDocument };
        }

        /// <summary>
        /// Builds the reduced document in the same steps as GetAddedStoreDocumentAsync. It uses the
        /// reduced query, the AnbarSanadMoadelKasrAnbar setting and the matching error messages.
        /// </summary>
        public static async Task<CalculateStoreConflictDocumentModel> GetReducedDocumentAsync(long storeHandlingCode)
        {
            var result = new ResultModel();
            var saleDocument = new SaleDocumentModel();
            var storeHandling = await GetStoreHandlingAsync(storeHandlingCode);
            var sqlCommand = SaleQuery.GetReducedStoreDocumentSql();
            var articles = await
                               DataAccess.GetTempDataSetAsync<SaleArticleViewModel>(
                                                                            GetConnection(),
                                                                            sqlCommand,
                                                                            new
                                                                            {
                                                                                Code = storeHandlingCode,
                                                                                InventoryDate = storeHandling.StartDateLocal.GetSystemDate(),
                                                                                CurrencyDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount
                                                                            });
            // With no rows there is nothing to reduce, so the error returns the blank document.
            if (articles.Count == 0)
            {
                result.Result = false;
                result.ErrorMessage.Add(ErrorManager.GetInstance().NoRecordForReducedStoreDocument.Message);
                return new CalculateStoreConflictDocumentModel { Result = result, Document = saleDocument };
            }
            var documentTypeCode = ((object)await GeneralServices.GetKeyValueAsync("AnbarSanadMoadelKasrAnbar"))
                                        .ToLong(-1);
            if (!(documentTypeCode > 0))
            {
                result.Result = false;
                result.ErrorMessage.Add(ErrorManager.GetInstance().NoStoreReducedParentCode.Message);
                return new CalculateStoreConflictDocumentModel { Result = result, Document = saleDocument };
            }
            var factorNumber = (await GeneralServices.GetMaxCodeAsync("Factor", "Id"
                                       , $" SalMali = {ConstManager.LoginInfo.CurrentYear} AND State = {documentTypeCode}"))
                              .ToLong(-1);
            saleDocument.Header.Year = ConstManager.LoginInfo.CurrentYear;
            saleDocument.Header.DocumentTypeCode = documentTypeCode;
            saleDocument.Header.NumberingSave = false;
            saleDocument.Header.StoreCode = storeHandling.StoreCode;
            saleDocument.Header.FactorNumber = factorNumber;
            saleDocument.Header.FactorDatePersian = storeHandling.StartDateLocal;
            saleDocument.Header.FactorTime = System.DateTime.Now.GetFullTime();
            saleDocument.Header.CurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode;
            saleDocument.Header.DecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
            saleDocument.Artikles = articles;

            return new CalculateStoreConflictDocumentModel { Result = result, Document = saleDocument };
        }

        /// <summary>
        /// isValid selects which product query runs. Paging, sort and filter are passed through
        /// with an empty fields argument.
        /// </summary>
        public static async Task<List<ProductLiteModel>> GetProductsValidInStoreAsync(long storeCode, bool isValid, string filter, string sort, int pageNo)
        {
            var sqlcommand = SaleQuery.GetProductsValidInStoreSql(isValid);
            var sqlParam = new
            {
                StoreCode = storeCode
            };
            var result = await DataAccess.GetTempDataSetAsync<ProductLiteModel>(GetConnection(), sqlcommand, pageNo, sort: sort, filter: filter, fields: "", param: sqlParam);
            return result;
        }

        /// <summary>
        /// Links the given products to a store after validation. The log text names every code, so
        /// [4, 9] is logged as ": 4,9".
        /// </summary>
        public static async Task<ResultModel> InsertProductsValidInStoreAsync(long storeCode, List<long> productCodes)
        {
            var returnValue = ValidationProductsValidInStore(storeCode, productCodes);
            if (returnValue.Result.Not())
                return returnValue;

            // The store code and each product code, ProductCode0, ProductCode1 and so on, are passed
            // as parameters, as in DeleteProductsValidInStoreAsync.
            var sqlParam = new
            {
                StoreCode = storeCode
            }.GetDictionary();
            for (var i = 0; i < productCodes.Count; i++)
                sqlParam.Add($"ProductCode{i}", productCodes[i]);
            var sqlLog = GeneralQuery.InsertLogSql("An_linkKalaAnbar", "CodeAnbar"
                , null, "Ins", TextManager.GetInstance().InsertProductCreditInStore + " : " + productCodes.Join(","), "@StoreCode", sqlParam);
            // The SQL is built from the same list, so it refers to ProductCode0 through
            // ProductCode{n-1} in the order of the codes.
            var sqlcommand = SaleQuery.InsertProductsValidInStoreSql(productCodes) + sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlcommand, sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertProductCreditInStoreWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// Removes the given products from a store. It uses the same validation, indexed parameters
        /// and log pattern as the insert.
        /// </summary>
        public static async Task<ResultModel> DeleteProductsValidInStoreAsync(long storeCode, List<long> productCodes)
        {
            var returnValue = ValidationProductsValidInStore(storeCode, productCodes);
            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = new
            {
                StoreCode = storeCode
            }.GetDictionary();
            for (var i = 0; i < productCodes.Count; i++)
            {
                sqlParam.Add($"ProductCode{i}", productCodes[i]);
            }

            var sqlLog = GeneralQuery.InsertLogSql("An_linkKalaAnbar", "CodeAnbar"
                , null, "Del", TextManager.GetInstance().DeleteProductCreditInStore + " : " + productCodes.Join(","), "@StoreCode", sqlParam);
            var sqlcommand = SaleQuery.DeleteProductsValidInStoreSql(productCodes) + sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlcommand, sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteProductCreditInStoreWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// Inserts a unit after the asynchronous validation. The scalar returned by the insert
        /// becomes ReturnValue as a string.
        /// </summary>
        public static async Task<ResultModel> InsertUnitAsync(UnitParamModel unit)
        {
            var returnValue = await ValidationUnitAsync(unit);
            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = unit.GetDictionary();
            var sqlLog = GeneralQuery.InsertLogSql("Kala_Unit", "Code"
                , null, "Ins", TextManager.GetInstance().InsertUnit, "@Code", sqlParam);
            // The insert SQL is chosen using unit.Code, and the log is appended so both run in one
            // transaction.
            var sqlCommand = SaleQuery.InsertUnitSql(unit.Code) + sqlLog;
            var code = ((object)(await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand, sqlParam)))
                .ToStringEmpty();
            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Unit_InsertSuccessfully, unit.Name));
            returnValue.ReturnValue = code;

            return returnValue;
        }

        /// <summary>
        /// Updates a unit in one transaction with its log. ReturnValue is the unit's own Code,
        /// since the update returns no value.
        /// </summary>
        public static async Task<ResultModel> UpdateUnitAsync(UnitParamModel unit)
        {
            var returnValue = await ValidationUnitAsync(unit);
            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = unit.GetDictionary();
            var sqlLog = GeneralQuery.InsertLogSql("Kala_Unit", "Code"
                , null, "Edit", TextManager.GetInstance().EditUnit, "@Code", sqlParam);
            var sqlCommand = SaleQuery.UpdateUnitSql() + sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Unit_EditSuccessfully,unit.Name));
            returnValue.ReturnValue = unit.Code.ToString();

            return returnValue;
        }
    }
}
