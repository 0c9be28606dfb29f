/*
 * Maintains currencies and their exchange rates. List methods pass the grid's filter and sort
 * through the shared criteria helpers before paging the query. Each insert, update and delete
 * validates first and returns early on failure. Otherwise it builds one SQL batch, with the log
 * statement appended after the data statement, and runs it in a single transaction, so the change
 * and its log entry are saved together. Currency validation checks the model's fields first and
 * only then reads counts from the database. Rate parameters gain a combined date-time value before
 * they reach the rate SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;

namespace RalroZo.Dal
{
    public static partial class GeneralServices
    {
        #region Currency

        /// <summary>
        /// بدست آوردن لیست واحد های پولی (کمبو)
        /// </summary>
        /// <param name="search">جستجو روی کد و نام</param>
        /// <param name="filter">فیلتر</param>
        /// <param name="sort">مرتب سازی</param>
        /// <param name="pageNo">شماره صفحه</param>
        /// <param name="selectedCode">کد انتخاب شده</param>
        public static async Task<List<CurrencyModel>> GetCurrencyListAsync(string search, string filter, string sort, int pageNo, string selectedCode)
        {
            // The same selectedCode goes to both the filter and the sort helpers, and "Code"
            // serves as the key field for the criteria and as the default sort column.
            filter = AppTools.GetCriteriaFromGrid(filter, search, selectedCode, null, "Code");
            sort = AppTools.GetGridSort(sort, "Code", selectedCode);
            string sqlCommand = GeneralQuery.GetCurrencyListSql();

            var result = await DataAccess.GetTempDataSetAsync<CurrencyModel>(BaseService.GetConnection(), sqlCommand, pageNo, sort, filter);

            return result;
        }

        /// <summary>
        /// بدست آوردن لیست واحد های پولی
        /// </summary>
        /// <param name="filter">فیلتر</param>
        /// <param name="sort">مرتب سازی</param>
        /// <param name="pageNo">شماره صفحه</param>
        public static async Task<List<CurrencyModel>> GetCurrencyListAsync(string filter = "", string sort = "", int pageNo = -1)
        {
            // This overload passes null for both search and selectedCode, so only the grid filter,
            // sort and page number shape the result.
            return await GetCurrencyListAsync(null, filter, sort, pageNo, null);
        }

        /// <summary>
        /// افزودن واحد پولی جدید
        /// </summary>
        /// <param name="currency">واحد پولی</param>
        /// <returns>کد واحد پولی جدید در ReturnValue</returns>
        public static async Task<ResultModel> InsertCurrencyAsync(CurrencyModel currency)
        {
            // Validation runs before any SQL is built; a failing result is returned as it is,
            // carrying its error message, and nothing is written.
            var returnValue = await ValidationCurrencyAsync(currency, EnumManager.OperationMode.Insert);
            if (returnValue.Result.Not())
                return returnValue;

            // The one dictionary is shared by the insert statement and the log statement, so both
            // read the same parameter values inside the batch.
            var sqlParam = currency.GetDictionary();

            // The log entry is keyed by @MaxCode rather than @Code, the key that the edit and
            // delete logs use.
            var sqlLog = GeneralQuery.InsertLogSql("HS_Arzha", "Code", null, "Ins",
                TextManager.GetInstance().InsertCurrency + ": " + currency.Name, "@MaxCode", sqlParam);

            // A new base currency takes the flag from the previous one, as UpdateCurrencySql does on
            // edit, so the system keeps a single base currency.
            var sqlCommand = (currency.IsBaseCurrency ? " UPDATE [HS_Arzha] SET [IsBase_currency] = 0 " : "") +
                             GeneralQuery.InsertCurrencySql() + sqlLog;

            // The scalar the batch returns becomes the new code; ToLong(-1) turns a value that
            // cannot be converted into -1, and that number is what ReturnValue then carries as
            // text.
            var code = (await DataAccess.GetSqlResultWithTranAsync(BaseService.GetConnection(), sqlCommand, sqlParam)).ToLong(-1);

            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertCurrencyWasSuccessful);
            returnValue.ReturnValue = code.ToString();

            return returnValue;
        }

        /// <summary>
        /// ویرایش واحد پولی
        /// </summary>
        /// <param name="currency">واحد پولی</param>
        public static async Task<ResultModel> UpdateCurrencyAsync(CurrencyModel currency)
        {
            // The same validation as insert runs, but in Update mode it also requires a positive
            // Code and compares the row's stored base flag and decimals.
            var returnValue = await ValidationCurrencyAsync(currency, EnumManager.OperationMode.Update);
            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = currency.GetDictionary();

            var sqlLog = GeneralQuery.InsertLogSql("HS_Arzha", "Code", null, "Edit",
                TextManager.GetInstance().EditCurrency + ": " + currency.Name, "@Code", sqlParam);

            // The base flag chooses which form of the update SQL is built, and the log is appended
            // so that it runs in the same transaction.
            var sqlCommand = GeneralQuery.UpdateCurrencySql(currency.IsBaseCurrency) + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(BaseService.GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().EditCurrencyWasSuccessful);
            // The caller's own code is echoed back, because an update creates no new key.
            returnValue.ReturnValue = currency.Code.ToString();

            return returnValue;
        }

        /// <summary>
        /// حذف واحد پولی
        /// </summary>
        /// <param name="currencyCode">کد واحد پولی</param>
        public static async Task<ResultModel> DeleteCurrencyAsync(long currencyCode)
        {
            var returnValue = new ResultModel();
            var sqlParam = new { Code = currencyCode }.GetDictionary();

            // The four counts come back as one row in one round trip, and all four are read before
            // any rule is checked.
            string sqlCommand = @" 
                SELECT IsBaseCurrency = (SELECT COUNT(*) FROM HS_Arzha WHERE Code = @Code AND IsBase_currency = 1)
                      ,CurrencyCount = (SELECT COUNT(*) FROM HS_Arzha)
                      ,RateCount = (SELECT COUNT(*) FROM HS_ArzPrices WHERE CodeArz = @Code)
                      ,TafsilCount = (SELECT COUNT(*) FROM TblTafzili WHERE CodeArz = @Code)
            ";
            var data = await DataAccess.GetTempDataSetAsync(BaseService.GetConnection(), sqlCommand, sqlParam);

            // The base currency, the last currency and a currency still used by rates or accounts
            // stay; the first rule that applies is reported.
            if (DataAccess.GetFieldValue(data, "IsBaseCurrency").ToLong() > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SystemMustHaveOneBaseCurrency.Message);
                return returnValue;
            }

            // CurrencyCount includes the row being deleted, so a count of 1 means the delete would
            // leave no currency at all.
            if (DataAccess.GetFieldValue(data, "CurrencyCount").ToLong() <= 1)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SystemMustHaveAtLeastOneCurrency.Message);
                return returnValue;
            }

            if (DataAccess.GetFieldValue(data, "RateCount").ToLong() > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ForThisCurrencyExchangeRateDefined_DeleteImpossible.Message);
                return returnValue;
            }

            if (DataAccess.GetFieldValue(data, "TafsilCount").ToLong() > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ForThisCurrencyTafsilDefined_DeleteImpossible.Message);
                return returnValue;
            }

            // The log statement is built from the same parameters and placed after the DELETE in
            // one batch, so a failed delete also leaves no log row.
            var sqlLog = GeneralQuery.InsertLogSql("HS_Arzha", "Code", null, "Del",
                TextManager.GetInstance().DeleteCurrency, "@Code", sqlParam);

            sqlCommand = " DELETE HS_Arzha WHERE Code = @Code " + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(BaseService.GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteCurrencyWasSuccessful);
            returnValue.ReturnValue = currencyCode.ToString();

            return returnValue;
        }

        /// <summary>
        /// بررسی اطلاعات واحد پولی پیش از ثبت
        /// </summary>
        private static async Task<ResultModel> ValidationCurrencyAsync(CurrencyModel currency, EnumManager.OperationMode mode)
        {
            var returnValue = new ResultModel();

            // A positive code is required only on update, and on insert the model's Code is not
            // checked.
            if (mode == EnumManager.OperationMode.Update && currency.Code <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CodeNotEnteredCorrectly.Message);
                return returnValue;
            }

            if (currency.Name.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseEnterCurrencyNameCorrectly.Message);
                return returnValue;
            }

            // Zero decimals is accepted, and only a negative count is rejected.
            if (currency.DecimalCount < 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseEnterDecimalCountCurrencyCorrectly.Message);
                return returnValue;
            }

            // On insert @Code is -1, so IsBaseCurrency falls back to 0 through ISNULL and
            // DecimalCount is NULL. BaseCount and DocumentCount always cover whole tables, and
            // DocumentCount adds the TblSanad rows to the Factor rows.
            string sqlCommand = @" 
                SELECT IsBaseCurrency = ISNULL((SELECT CAST(IsBase_currency AS int) FROM HS_Arzha WHERE Code = @Code), 0)
                      ,DecimalCount = (SELECT DecimalCount FROM HS_Arzha WHERE Code = @Code)
                      ,BaseCount = (SELECT COUNT(*) FROM HS_Arzha WHERE IsBase_currency = 1)
                      ,DocumentCount = (SELECT COUNT(*) FROM TblSanad) + (SELECT COUNT(*) FROM Factor)
            ";
            var data = await DataAccess.GetTempDataSetAsync(BaseService.GetConnection(), sqlCommand, new { Code = mode == EnumManager.OperationMode.Update ? currency.Code : -1 });

            // This is the flag as stored in the database before the change, not the one on the
            // incoming model.
            bool wasBaseCurrency = DataAccess.GetFieldValue(data, "IsBaseCurrency").ToLong() > 0;

            // Taking the base flag from the base currency would leave the system without one.
            if (wasBaseCurrency && currency.IsBaseCurrency.Not())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SystemMustHaveOneBaseCurrency.Message);
                return returnValue;
            }

            // Choosing another base currency, or changing the decimals of the base one, changes the
            // meaning of every amount already saved, so it is allowed only before any document.
            bool changesBaseCurrency = (currency.IsBaseCurrency && wasBaseCurrency.Not() && DataAccess.GetFieldValue(data, "BaseCount").ToLong() > 0) ||
                                       (wasBaseCurrency && DataAccess.GetFieldValue(data, "DecimalCount").ToInt(-1) != currency.DecimalCount);
            // For example, inserting a new base currency while one base exists gives true, false
            // and 1, so the first clause holds. Editing the base currency from 2 to 3 decimals
            // makes the second clause hold. Either one is refused once DocumentCount is above 0.
            // Marking a currency as base when no base exists gives BaseCount 0, so it passes.
            if (changesBaseCurrency && DataAccess.GetFieldValue(data, "DocumentCount").ToLong() > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InCaseOfEditBaseCurrencyOrSelectAnotherCurrencyAsBaseCurrencySystemShouldNotHaveDocument.Message);
                return returnValue;
            }

            // Reaching this line means every check passed, and the result is returned exactly as
            // it was created.
            return returnValue;
        }

        #endregion

        #region CurrencyRate

        /// <summary>
        /// بدست آوردن لیست نرخ های ارز
        /// </summary>
        /// <param name="filter">فیلتر</param>
        /// <param name="sort">مرتب سازی</param>
        /// <param name="pageNo">شماره صفحه</param>
        public static async Task<List<CurrencyPriceModel>> GetCurrencyRateListAsync(string filter, string sort = "", int pageNo = -1)
        {
            // Only the grid filter is passed on, and the default sort puts the newest FromDate
            // first.
            filter = AppTools.GetCriteriaFromGrid(filter);
            sort = AppTools.GetGridSort(sort, "FromDate DESC");
            string sqlCommand = GeneralQuery.GetCurrencyRateList();

            var result = await DataAccess.GetTempDataSetAsync<CurrencyPriceModel>(BaseService.GetConnection(), sqlCommand, pageNo, sort, filter);

            // The local date is derived from FromDate for display, and a null FromDate leaves it
            // null.
            foreach (var item in result)
                item.FromDateLocal = item.FromDate?.GetSystemDate();

            return result;
        }

        /// <summary>
        /// بدست آوردن آخرین نرخ یک ارز تا یک تاریخ
        /// </summary>
        /// <param name="currencyCode">کد ارز</param>
        /// <param name="date">تاریخ؛ بدون تاریخ آخرین نرخ ثبت شده</param>
        /// <returns>آخرین نرخ؛ بدون نرخ ثبت شده مدل خالی (نرخ صفر)</returns>
        public static async Task<CurrencyPriceModel> GetArzPriceToDateAsync(long currencyCode, DateTime? date)
        {
            // The rate list query is wrapped as a subquery and filtered down to one currency. A
            // null @Date keeps every row, so the newest rate wins. For example, with rates from
            // the 1st and the 15th and a date of the 10th, the rate from the 1st is returned.
            string sqlCommand = $@" 
                SELECT TOP 1 * 
                  FROM ({GeneralQuery.GetCurrencyRateList()})R 
                 WHERE R.CurrencyCode = @CurrencyCode 
                   AND (@Date IS NULL OR R.FromDate <= @Date) 
                 ORDER BY R.FromDate DESC 
            ";

            var result = (await DataAccess.GetTempDataSetAsync<CurrencyPriceModel>(BaseService.GetConnection(), sqlCommand,
                new { CurrencyCode = currencyCode, Date = date })).FirstOrDefault();

            // When no rate matches, the method returns a model with only CurrencyCode set and
            // every other field at its default, instead of returning null.
            if (result == null)
                return new CurrencyPriceModel { CurrencyCode = currencyCode };

            result.FromDateLocal = result.FromDate?.GetSystemDate();
            return result;
        }

        /// <summary>
        /// ثبت نرخ ارز جدید
        /// </summary>
        /// <param name="currencyRate">نرخ ارز</param>
        public static async Task<ResultModel> InsertCurrencyRateAsync(CurrencyPriceParamModel currencyRate)
        {
            // Rate validation is synchronous and reads nothing from the database.
            var returnValue = ValidationCurrencyRate(currencyRate, EnumManager.OperationMode.Insert);
            if (returnValue.Result.Not())
                return returnValue;

            // The parameters gain FromDateTime in addition to the model's own fields, and both the
            // insert SQL and the log read them.
            var sqlParam = GetCurrencyRateParam(currencyRate);

            // The insert is logged against the currency (CodeArz and @CurrencyCode), while edit
            // and delete are logged against the rate's Id through @Code.
            var sqlLog = GeneralQuery.InsertLogSql("HS_ArzPrices", "CodeArz", null, "Ins",
                TextManager.GetInstance().InsertCurrencyRate, "@CurrencyCode", sqlParam);

            var sqlCommand = GeneralQuery.InsertCurrencyRateSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(BaseService.GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertCurrencyRateWasSuccessful);

            return returnValue;
        }

        /// <summary>
        /// ویرایش نرخ ارز
        /// </summary>
        /// <param name="currencyRate">نرخ ارز</param>
        public static async Task<ResultModel> UpdateCurrencyRateAsync(CurrencyPriceParamModel currencyRate)
        {
            var returnValue = ValidationCurrencyRate(currencyRate, EnumManager.OperationMode.Update);
            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = GetCurrencyRateParam(currencyRate);

            var sqlLog = GeneralQuery.InsertLogSql("HS_ArzPrices", "Id", null, "Edit",
                TextManager.GetInstance().EditCurrencyRate, "@Code", sqlParam);

            var sqlCommand = GeneralQuery.UpdateCurrencyRateSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(BaseService.GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().EditCurrencyRateWasSuccessful);
            // The rate's own code is returned, not the code of its currency.
            returnValue.ReturnValue = currencyRate.Code.ToString();

            return returnValue;
        }

        /// <summary>
        /// حذف نرخ ارز
        /// </summary>
        /// <param name="currencyRateCode">کد (Id) نرخ ارز</param>
        public static async Task<ResultModel> DeleteCurrencyRateAsync(long currencyRateCode)
        {
            var returnValue = new ResultModel();

            // Only the sign of the code is checked, and no usage or existence count is read before
            // the delete.
            if (currencyRateCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CodeNotEnteredCorrectly.Message);
                return returnValue;
            }

            var sqlParam = new { Code = currencyRateCode }.GetDictionary();

            var sqlLog = GeneralQuery.InsertLogSql("HS_ArzPrices", "Id", null, "Del",
                TextManager.GetInstance().DeleteCurrencyRate, "@Code", sqlParam);

            // The rate row is matched on Id, and the parameter is named Code so that the log
            // statement can reuse it.
            var sqlCommand = " DELETE HS_ArzPrices WHERE Id = @Code " + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(BaseService.GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteCurrencyRateWasSuccessful);
            returnValue.ReturnValue = currencyRateCode.ToString();

            return returnValue;
        }

        /// <summary>
        /// بررسی اطلاعات نرخ ارز پیش از ثبت
        /// </summary>
        private static ResultModel ValidationCurrencyRate(CurrencyPriceParamModel currencyRate, EnumManager.OperationMode mode)
        {
            var returnValue = new ResultModel();

            // On update the rate's Code is required, because it selects the row to change.
            if (mode == EnumManager.OperationMode.Update && currencyRate.Code <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CodeNotEnteredCorrectly.Message);
                return returnValue;
            }

            // Every rate must name a currency, and no other field of the rate is checked here.
            if (currencyRate.CurrencyCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterCurrencyTypeCorrectly.Message);
                return returnValue;
            }

            return returnValue;
        }

        /// <summary>
        /// The rate's local date and time (FromDateLocal, FromTime) are joined into the DateTime the
        /// rate queries keep in AzDateTime.
        /// </summary>
        private static Dictionary<string, object> GetCurrencyRateParam(CurrencyPriceParamModel currencyRate)
        {
            var sqlParam = currencyRate.GetDictionary();
            // GetSystemDate joins the local date string with FromTime. Add, unlike the indexer,
            // throws if the dictionary already holds a FromDateTime key.
            sqlParam.Add("FromDateTime", currencyRate.FromDateLocal.GetSystemDate(currencyRate.FromTime));
            return sqlParam;
        }

        #endregion
    }
}
