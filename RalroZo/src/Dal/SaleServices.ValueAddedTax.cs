/*
 * Data-access methods for sales reports and value-added tax settings: a sales turnover query built
 * from optional filters, a product card report, a report list, older toll and tax defaults in
 * Sl_DefaultElements, newer Sl_tax records with dated detail rows and linked factor types, and a
 * product turnover list. Each method builds SQL inline or takes it from SaleQuery, then runs it
 * through DataAccess on a connection from GetConnection, passing an anonymous object or a
 * dictionary of parameters. Most read methods then rework the rows, mainly turning stored dates
 * into the local display form. Write methods check their input first, then add a log statement
 * from GeneralQuery.InsertLogSql to the same command text. The combined batch runs in one call to
 * a WithTran method of DataAccess, and the outcome comes back in a ResultModel.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
       #region :::::::::::::::::::[ گردش فروش]:::::::::::::::::::

        /// <summary>
        /// Returns one page of sales turnover rows from Full_Factor_RizFactor, joined only to
        /// document types with IsAnbar = 0. Each filter adds a WHERE clause only when it is
        /// positive, and a null code counts as absent because ToLong is applied first. The two
        /// dates go in as SQL parameters, while the other filter values are written straight into
        /// the text.
        /// </summary>
        public static async Task<List<SaleTurnoverModel>> GetSaleTurnoverAsync(long monthCode, long? productCode, long? customerCode, long? customer2Code, long? productGroupCode, long? shoppingCenterCode, long? marketerCode, long? documentTypeCode, string fromDate, string toDate, long fromYear, long toYear, string sort, string filter, int pageNo)
        {
            // The branch comes from the login; a code of zero or less adds no branch condition.
            var branchCode = ConstManager.LoginInfo.BranchCode;
            // QtyIn takes Rz_QtyMain when FT_NoeeGardesh is 1, and QtyOut takes its absolute value
            // when it is -1; any other value gives 0 to both. Equal years give a single equality,
            // while fromYear 1401 and toYear 1403 give an inclusive range from 1401 to 1403. The
            // month filter cuts FC_DateF to its first seven characters and compares the last two
            // of those with monthCode.
            string sqlCommand = $@" 
                SELECT UnitDecimalCount = Un_DecimalCount
                      ,Rz.*
                      ,Arzeshafzodeh = Rz.Rz_Avarez + Rz.Rz_maliyat
                      ,Arzeshafzodeh_ArzBase = Rz.Rz_Avarez_ArzBase + Rz.Rz_maliyat_ArzBase
                      ,QtyIn = CASE WHEN FT_NoeeGardesh = 1 THEN Rz_QtyMain ELSE 0 END
                      ,QtyOut = CASE WHEN FT_NoeeGardesh = -1 THEN ABS(Rz_QtyMain) ELSE 0 END
                  FROM Full_Factor_RizFactor Rz  
                 INNER JOIN v_MoadelBaFactorTypes Ty ON ty.Code = Rz.FT_CodeMoadel AND Ty.IsAnbar=0 
                 WHERE (1=1) 
                 {(fromYear == toYear ? $"AND Rz_Salmali = {fromYear}" : $"AND Rz_Salmali >= {fromYear} AND Rz_Salmali <= {toYear}")}
                 {(branchCode > 0 ? $"AND CodeOwnerShobeh = {branchCode}" : "")}
                 {(fromDate.IsNotEmpty() ? "AND FC_DateM >= @FromDate " : "")}
                 {(toDate.IsNotEmpty() ? "AND FC_DateM <= @ToDate " : "")}
                 {(documentTypeCode.ToLong() > 0 ? $"AND Fc_State = {documentTypeCode}" : "")}
                 {(productCode.ToLong() > 0 ? $"AND Rz_Code_Kala = {productCode}" : "")}
                 {(productGroupCode.ToLong() > 0 ? $"AND KA_Code_grp = {productGroupCode}" : "")}
                 {(customerCode.ToLong() > 0 ? $"AND FC_Code_Tarafh = {customerCode}" : "")}
                 {(customer2Code.ToLong() > 0 ? $"AND FC_Code_Tarafh2 = {customer2Code}" : "")}
                 {(marketerCode.ToLong() > 0 ? $"AND FC_BazarYab = {marketerCode}" : "")}
                 {(monthCode > 0 ? $"AND Right(Left(FC_DateF,7),2) = {monthCode}" : "")}
                 {(shoppingCenterCode.ToLong() > 0 ? $"AND Fc_Code_SL_Centers = {shoppingCenterCode}" : "")}
            ";

            // Non-admin users only see rows whose Rz_Code_Anbar is open to all users
            // (IsAllUsercredit = 1) or is linked to their user code. The clause starts with AND,
            // so it must be appended after the WHERE built above.
            if (ConstManager.LoginInfo.IsAdminUser.Not())
                sqlCommand += @"
                    AND Rz_Code_Anbar IN (
                                          SELECT An.Code 
                                            FROM Anbar An 
                                            LEFT JOIN An_linkUserAnbar Li ON Li.CodeAnbar = An.Code AND Li.UserCode = " + ConstManager.LoginInfo.UserCode + @"
                                           WHERE (ISNULL(An.IsAllUsercredit,0) = 1 OR Li.CodeAnbar IS NOT NULL)
                                         )
                ";
            // Both parameters are always sent, even when the date clauses are left out. The end
            // date is set to 23:59:59 so rows from the whole last day pass FC_DateM <= @ToDate.
            var sqlParam = new
            {
                FromDate = fromDate.GetSystemDate(),
                ToDate = toDate.GetSystemDate("23:59:59")
            };

            // Paging, sorting and the caller's extra filter are handed to DataAccess along with
            // the page number.
            var datalist = await DataAccess.GetTempDataSetAsync<SaleTurnoverModel>(GetConnection(), sqlCommand, pageNo, sort, filter, param: sqlParam);

            foreach (var item in datalist)
            {
                // Quantities are rounded to the row's unit precision and stored back as text; for
                // example, 2.34567 with UnitDecimalCount 2 becomes "2.35".
                item.RZ_Qty_In = Math.Round(item.RZ_Qty_In.ToDecimal(-1), item.UnitDecimalCount).ToString();
                item.RZ_Qty_Out = Math.Round(item.RZ_Qty_Out.ToDecimal(-1), item.UnitDecimalCount).ToString();
                item.QtyIn = Math.Round(item.QtyIn.ToDecimal(-1), item.UnitDecimalCount).ToString();
                item.QtyOut = Math.Round(item.QtyOut.ToDecimal(-1), item.UnitDecimalCount).ToString();
                // A null FC_DateM leaves DateSanadF null because of the ?. operator.
                item.DateSanadF = item.FC_DateM.ToDateTime()?.GetSystemDate();
                item.TH_FullNameFamil = item.TH_Name;
            };
            return datalist;
        }
        /// <summary>
        /// Builds a product card over a date range and optional store and unit. The optional
        /// connection is passed to every GetConnection call, so a caller can run all the queries on
        /// its own connection.
        /// </summary>
        public static async Task<List<ProductTurnoverRemainedModel>> GetProductCardexAsync(string productId, long unitCode, long storeCode, string fromDate, string toDate, long fromYear, long toYear, long partCode, System.Data.SqlClient.SqlConnection connection = null)
        {
            DateTime? fromDateEn;
            // With no start date, the start of the fiscal year is read from HS_SalMali. A fromYear
            // of zero or less falls back to the logged-in user's current year.
            if (fromDate.IsEmpty())
            {
                if (fromYear <= 0)
                    fromYear = ConstManager.LoginInfo.CurrentYear;

                fromDateEn = (await DataAccess.GetSqlResultAsync(GetConnection(connection), $"SELECT Start_DateM FROM HS_SalMali WHERE Code = {fromYear}")).ToDateTime();
            }
            else
                fromDateEn = (fromDate + " 00:00:00").GetSystemDate();

            DateTime? toDateEn;
            // The end date follows the same rule using End_DateM. Because the stored end date is
            // at the start of its day, 23:59:59 is added so the last day is fully included.
            if (toDate.IsEmpty())
            {
                if (toYear <= 0)
                    toYear = ConstManager.LoginInfo.CurrentYear;
                toDateEn = (await DataAccess.GetSqlResultAsync(GetConnection(connection), $"SELECT End_DateM FROM HS_SalMali WHERE Code = {toYear}")).ToDateTime()?.AddHours(23).AddMinutes(59).AddSeconds(59);
            }
            else
                toDateEn = (toDate + " 23:59:59").GetSystemDate();

            // The SQL text depends on partCode. All the filters then go in as named parameters.
            var sqlCommand = SaleQuery.GetProductCardexSql(partCode);
            var sqlParam = new
            {
                FromDate = fromDateEn,
                ToDate = toDateEn,
                ProductId = productId,
                StoreCode = storeCode,
                UnitCode = unitCode
            };

            var result = await DataAccess.GetTempDataSetAsync<ProductTurnoverRemainedModel>(GetConnection(connection), sqlCommand, sqlParam);
            foreach (var item in result)
                item.FactorDateLocal = item.FactorDate?.GetSystemDate();

            // Only the first row is checked: if its CustomerName equals the fixed caption in the
            // condition, it is swapped for the translated text of that caption.
            var productTurn = result.FirstOrDefault();
            if (productTurn.IsNotEmpty() && productTurn.CustomerName == "مانده از قبل")
                productTurn.CustomerName = Translate.GetValue(productTurn.CustomerName);

            return result;
        }

        #endregion

        #region :::::::::::::::::::[گزارش های فروش]:::::::::::::::::::

        /// <summary>
        /// Lists the sale reports, with the login language passed as the Lang parameter.
        /// </summary>
        public static async Task<List<ReportParamTypeModel>> GetSaleReportListAsync()
        {
            var sqlCommand = SaleQuery.GetSaleReportListSql();
            var result = await DataAccess.GetTempDataSetAsync<ReportParamTypeModel>(GetConnection(), sqlCommand,new {Lang= ConstManager.LoginInfo.Language });
            return result;
        }

        #endregion

        #region :::::::::::::::::::[ارزش افزوده قدیمی]:::::::::::::::::::

        /// <summary>
        /// Runs two separate scalar queries with the same document type parameter, one for Toll and
        /// one for Tax, and returns both in one model.
        /// </summary>
        public static async Task<TollTaxOldModel> GetValueAddedAsync(long documentTypeCode)
        {
            var sqlCommand = SaleQuery.GetTollOldSql();
            var toll = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { documentTypeCode })).ToLong(0);
            sqlCommand = SaleQuery.GetTaxOldSql();
            var tax = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { documentTypeCode })).ToLong(0);

            TollTaxOldModel result = new TollTaxOldModel();
            result.Toll = toll;
            result.Tax = tax;
            return result;
        }
        public static async Task<List<ValueAddedViewModel>> GetValueAddedListAsync()
        {
            var sqlCommand = SaleQuery.GetValueAddedListOldSql();
            var result = await DataAccess.GetTempDataSetAsync<ValueAddedViewModel>(GetConnection(), sqlCommand) ;
            return result;
        }
        /// <summary>
        /// Saves an older default element. The checks run in order and stop at the first failure:
        /// an Amount must be given, a Name must be given, and Type must be 1 or 2.
        /// </summary>
        public static async Task<ResultModel> SaveValueAddedAsync(ValueAddedModel valueAdded)
        {
            var returnValue = new ResultModel();
            if (valueAdded.Amount.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterTheValue.Message);
                return returnValue;
            }
            if (valueAdded.Name.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterTheTitle.Message);
                return returnValue;
            }
            if (valueAdded.Type != 1 && valueAdded.Type != 2)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TitleCodeNotCorrect.Message);
                return returnValue;
            }
            // Counts other rows (CodeRiz differs) with the same CodeAmel whose document type
            // matches, or whose type is NULL. A DocumentTypeCode of -1 matches every row. For
            // example, saving Type 1 for document type 5 is rejected if another Type 1 row has
            // type 5 or NULL.
            var sqlCommand = $@" 
                SELECT count(*) 
                  FROM Sl_DefaultElements 
                 WHERE CodeRiz <> {valueAdded.Code} 
                   AND CodeAmel = {valueAdded.Type}
                   AND (CodeSanadType = {valueAdded.DocumentTypeCode} OR {valueAdded.DocumentTypeCode} = -1 OR CodeSanadType IS NULL)
            ";
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentTypeCodeIsDuplicate.Message);
                return returnValue;
            }

            // The same dictionary of model properties feeds both the insert or update and the log
            // entry.
            var sqlParam = AppTools.GetDictionary(valueAdded);

            // A Code greater than zero means an edit. The same test picks both the log action and
            // the update SQL instead of the insert SQL.
            var sqlLog = GeneralQuery.InsertLogSql("Sl_DefaultElements", "Code", null, valueAdded.Code > 0 ? "Edit" : "Ins", valueAdded.Code > 0 ? TextManager.GetInstance().EditValueAdded : TextManager.GetInstance().InsertValueAdded, "@Code", sqlParam);
            sqlCommand = valueAdded.Code.ToLong() > 0 ? SaleQuery.UpdateValueAddedSql() : SaleQuery.InsertValueAddedSql();
            sqlCommand += sqlLog;
            // The scalar from the batch is returned to the caller as ReturnValue.
            var code = await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertValueAddedWasSuccessful);
            returnValue.ReturnValue = code.ToString();
            return returnValue;
        }
        /// <summary>
        /// Deletes a default element by code and writes a log row in the same batch. No existence
        /// or validity check is made first.
        /// </summary>
        public static async Task<ResultModel> DeleteValueAddedAsync(long valueAddedCode)
        {
            var returnValue = new ResultModel();
            var sqlParam = new
            {
                Code = valueAddedCode
            }.GetDictionary();
            var sqlLog = GeneralQuery.InsertLogSql("Sl_DefaultElements", "Code", null, "Del", TextManager.GetInstance().DeleteValueAdded, "@Code", sqlParam);
            var sqlCommand = SaleQuery.DeleteValueAddedSql() + sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteValueAddedWasSuccessful);
            return returnValue;
        }
        #endregion

        #region :::::::::::::::::::[ارزش افزوده جدید]:::::::::::::::::::

        /// <summary>
        /// Returns one page of tax records; paging, sorting and filtering are handed to DataAccess.
        /// </summary>
        public static async Task<List<TaxModel>> GetTaxListAsync(string filter, string sort, int pageNo)
        {
            var sqlCommand = SaleQuery.GetTaxListSql();
            var result = await DataAccess.GetTempDataSetAsync<TaxModel>(GetConnection(), sqlCommand, pageNo, sort, filter);

            return result;
        }

        /// <summary>
        /// Loads a tax record, its detail rows and its linked factor type codes, all with the same
        /// Code parameter.
        /// </summary>
        public static async Task<TaxViewModel> GetTaxAsync(long code)
        {
            var sqlParam = new
            {
                Code = code
            };
            // The header is found through GetTaxListAsync with a text filter on Code. If no record
            // matches, Tax is null, but the details and factor types are still queried.
            var tax = (await GetTaxListAsync("where Code = " + code, null, 0)).FirstOrDefault();
            var sqlCommand = SaleQuery.GetTaxDetailSql();
            var taxDetailList = await DataAccess.GetTempDataSetAsync<TaxDetailModel>(GetConnection(), sqlCommand, sqlParam);
            for (int i = 0; i < taxDetailList.Count; i++)
                taxDetailList[i].FromDateLocal = taxDetailList[i].FromDate?.GetSystemDate();

            sqlCommand = SaleQuery.GetTaxFacorTypeSql();
            var factorType = await DataAccess.GetTempDataSetAsync<long>(GetConnection(), sqlCommand, sqlParam);

            return new TaxViewModel() { Tax = tax, TaxFactorCodeList = factorType, TaxDetailList = taxDetailList };
        }
        public static async Task<ResultModel> DeleteTaxAsync(long code)
        {
            var returnValue = new ResultModel();
            // A code of zero or less is rejected before any SQL runs.
            if (code <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ValueAddedCodeNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }
            var sqlParam = new
            {
                Code = code
            }.GetDictionary();
            var sqlLog = GeneralQuery.InsertLogSql("Sl_tax", "Code", null, "Del", TextManager.GetInstance().DeleteValueAdded, "@Code", sqlParam);
            var sqlCommand = SaleQuery.DeleteTaxListSql(code) + sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteValueAddedWasSuccessful);
            return returnValue;
        }
        /// <summary>
        /// Inserts a tax record and its detail rows. The ResultModel from ValidationTax becomes the
        /// return value, so the success message is added to it.
        /// </summary>
        public static async Task<ResultModel> InsertTaxAsync(TaxViewModel tax)
        {
            var returnValue = ValidationTax(tax);
            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = new
            {
                Name = tax.Tax.Name,
                Description = tax.Tax.Description
            }.GetDictionary();

            // Detail rows are flattened into indexed parameters, so two rows give TaxValue0,
            // TollValue0, Description0, FromDate0, TaxValue1 and so on. The row count goes to the
            // SQL builder so that the generated statements use the same indexes.
            for (int i = 0; i < tax.TaxDetailList.Count; i++)
            {
                sqlParam.Add("TaxValue" + i, tax.TaxDetailList[i].TaxValue);
                sqlParam.Add("TollValue" + i, tax.TaxDetailList[i].TollValue);
                sqlParam.Add("Description" + i, tax.TaxDetailList[i].Description);
                // The local date the user entered is converted back to the system date before it
                // is stored.
                sqlParam.Add("FromDate" + i, tax.TaxDetailList[i].FromDateLocal.GetSystemDate());
            }

            // The log receives the full dictionary, detail parameters included.
            var sqlLog = GeneralQuery.InsertLogSql("Sl_tax", "Code", null, "Ins", TextManager.GetInstance().InsertValueAdded, "@Code", sqlParam);
            var sqlCommand = SaleQuery.GetInsertTaxListSql(tax.TaxFactorCodeList, tax.TaxDetailList.Count) + sqlLog;
            var code = await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertValueAddedWasSuccessful);
            returnValue.ReturnValue = code.ToString();
            return returnValue;
        }

        /// <summary>
        /// Works like InsertTaxAsync but also sends Code and regenerates the detail and factor type
        /// SQL for an update. It runs without reading a returned code.
        /// </summary>
        public static async Task<ResultModel> UpdateTaxAsync(TaxViewModel tax)
        {
            var returnValue = ValidationTax(tax);
            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = new
            {
                Code = tax.Tax.Code,
                Name = tax.Tax.Name,
                Description = tax.Tax.Description
            }.GetDictionary();

            for (int i = 0; i < tax.TaxDetailList.Count; i++)
            {
                sqlParam.Add("TaxValue" + i, tax.TaxDetailList[i].TaxValue);
                sqlParam.Add("TollValue" + i, tax.TaxDetailList[i].TollValue);
                sqlParam.Add("Description" + i, tax.TaxDetailList[i].Description);
                sqlParam.Add("FromDate" + i, tax.TaxDetailList[i].FromDateLocal.GetSystemDate());
            }

            var sqlLog = GeneralQuery.InsertLogSql("Sl_tax", "Code", null, "Edit", TextManager.GetInstance().EditValueAdded, "@Code", sqlParam);
            var sqlCommand = SaleQuery.GetUpdateTaxListSql(tax.TaxFactorCodeList, tax.TaxDetailList.Count) + sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().EditValueAddedWasSuccessful);
            return returnValue;
        }
        #endregion

        #region :::::::::::::::::::[گردش کالا]:::::::::::::::::::

        /// <summary>
        /// Returns one page of product turnover rows. The SQL is built from the date, group,
        /// document-flag and accounting document arguments, and the two codes are also passed as
        /// parameters.
        /// </summary>
        public static async Task<List<ProductTurnoverModel>> GetProductTurnoverListAsync(string fromDate, string toDate, long productGroupCode, bool? haveDocument, long? accDocumnetCode, string filter, string sort, int pageNo)
        {
            var sqlCommand = SaleQuery.GetProductTurnoverListSql(fromDate, toDate, productGroupCode, haveDocument, accDocumnetCode);
            var sqlParam = new
            {
                AccDocumentCode  = accDocumnetCode,
                ProductGroupCode = productGroupCode
            };
            var result = await DataAccess.GetTempDataSetAsync<ProductTurnoverModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);
            
            // The base currency precision is read once from the login and copied onto every row,
            // together with the local date.
            var baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
            foreach (var item in result)
            {
                item.FactorDateLocal = item.FactorDate?.GetSystemDate();
                item.CurrencyDecimalCount = baseDecimalCount;
            }
            return result;
        }

        #endregion
    }
}
