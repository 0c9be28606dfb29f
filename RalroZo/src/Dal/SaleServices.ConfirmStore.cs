/*
 * Validates and changes the confirmed state of the current year's store documents for the
 * logged-in branch: all documents up to a date, a chosen set of serials, or a return of
 * confirmation from a date onward. It also lists unconfirmed documents and reads summary counts
 * for the confirmation page. Each changing method builds one parameter dictionary from the login
 * year, the branch and a date, and reuses it for every count, check and the final command. The
 * order is to count eligible documents, run the checks, then append a log insert to the update SQL
 * and run both in one transaction. The first failed check returns Result false with one error
 * message.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Dal
{
    /// <summary>
    /// Numerical control of store documents: the IsSanadUpdated flag of the current year's store
    /// documents, which the rial pass requires on every line it values.
    /// </summary>
    public partial class SaleServices : BaseService
    {
        //تایید اسناد انبار

        /// <summary>
        /// تایید همه اسناد انبار تایید نشده تا تاریخ
        /// </summary>
        /// <param name="toDate"></param>
        /// <returns></returns>
        public static async Task<ResultModel> ConfirmStoreDocumentAsync(string toDate)
        {
            var returnValue = new ResultModel();

            // The date runs to 23:59:59 so that the whole day is included.
            DateTime? date = toDate.IsNotEmpty() ? $"{toDate} 23:59:59".GetSystemDate() : null;
            if (date == null)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterToDate.Message);
                return returnValue;
            }

            var sqlParam = new
            {
                Year = ConstManager.LoginInfo.CurrentYear,
                BranchCode = ConstManager.LoginInfo.BranchCode,
                Date = date
            }.GetDictionary();

            // The count uses GetStoreDocumentCountSql(false, false), while the return path uses
            // (true, true). Because -1 is the fallback given to ToLong, a result that becomes -1
            // also falls into the count <= 0 branch.
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), SaleQuery.GetStoreDocumentCountSql(false, false), sqlParam)).ToLong(-1);
            if (count <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ThereIsNoValidDocumentToConfirm.Message);
                return returnValue;
            }

            // returnValue is replaced by the check's own result, so on success the final message
            // is added to the object the check returned.
            returnValue = await CheckNegativeRemainedStoreDocumentAsync(sqlParam);
            if (returnValue.Result.Not())
                return returnValue;

            // The log value "1" records the flag being set, against "0" in
            // ConfirmReturnStoreDocumentAsync. The log is appended after the update so both run in
            // the same transaction.
            var sqlLog = GeneralQuery.InsertLogSql("Factor", "IsSanadUpdated", null, "Edit", TextManager.GetInstance().ConfirmStoreDocument + " : " + toDate, "1", sqlParam);
            var sqlCommand = SaleQuery.ConfirmStoreDocumentSql(true, false) + sqlLog;

            // Nothing is read back; success is assumed once the transactional call completes.
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().ConfirmStoreDocumentWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// تایید اسناد انبار انتخاب شده
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<ResultModel> ConfirmStoreDocumentBySerialAsync(List<StoreControlDatasetModel> data)
        {
            var returnValue = new ResultModel();

            // A null list is treated as empty. Distinct drops repeated serials, so rows with
            // serials 5, 5 and 7 give [5, 7], and the logged and reported serial text reads "5,7".
            var factorSerialList = (data ?? new List<StoreControlDatasetModel>()).Select(x => x.FactorSerial).Distinct().ToList();
            if (factorSerialList.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ThereIsNoValidDocumentToConfirm.Message);
                return returnValue;
            }

            long year = ConstManager.LoginInfo.CurrentYear;
            // MIN and MAX of DateM over the selected serials give the date window of the
            // selection. Only the current year (SalMali = @Year) is searched.
            var dataSet = await DataAccess.GetTempDataSetAsync(GetConnection(),
                " SELECT FromDate = MIN(DateM), ToDate = MAX(DateM) FROM v_RizFactorLight WITH(NOLOCK) WHERE SalMali = @Year AND Factor_No IN @FactorSerialList ",
                new { Year = year, FactorSerialList = factorSerialList });
            DateTime? fromDate = DataAccess.GetFieldValue(dataSet, "FromDate", 0).ToDateTime();
            DateTime? toDate = DataAccess.GetFieldValue(dataSet, "ToDate", 0).ToDateTime();
            // MIN over no matching rows is NULL, so a null fromDate means none of the serials
            // exist in the current year. toDate is not checked separately.
            if (fromDate == null)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ThereIsNoValidDocumentToConfirm.Message);
                return returnValue;
            }

            var sqlParam = new
            {
                Year = year,
                BranchCode = ConstManager.LoginInfo.BranchCode,
                Date = fromDate
            }.GetDictionary();
            // The serial list is added after GetDictionary, so the serial-bound queries that
            // follow receive it under the name FactorSerialList.
            sqlParam.Add("FactorSerialList", factorSerialList);

            // Documents are confirmed in date order, so none dated before the selection may be
            // left unconfirmed.
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), SaleQuery.GetNotConfirmedBeforeStoreDocumentCountSql(), sqlParam)).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_NumberOf_DocumentsHaveNotBeenConfirmedBeforTheseDocument.Message, count));
                return returnValue;
            }

            // The same dictionary is reused with Date moved from the earliest to the latest
            // selected date. For a selection dated the 3rd and the 10th, the earlier-unconfirmed
            // count looks before the 3rd, and the negative-stock check runs through the 10th.
            sqlParam["Date"] = toDate;
            returnValue = await CheckNegativeRemainedStoreDocumentAsync(sqlParam);
            if (returnValue.Result.Not())
                return returnValue;

            var sqlLog = GeneralQuery.InsertLogSql("Factor", "IsSanadUpdated", null, "Edit",
                TextManager.GetInstance().ConfirmStoreDocument + " : " + factorSerialList.Join(","), "1", sqlParam);
            // The second argument is true here, unlike the date-based call, and @FactorSerialList
            // is present in the parameters.
            var sqlCommand = SaleQuery.ConfirmStoreDocumentSql(true, true) + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_DocumentsWithSerials_ConfirmSuccessfully, factorSerialList.Join(",")));
            return returnValue;
        }

        /// <summary>
        /// برگشت از تایید اسناد انبار از تاریخ به بعد
        /// </summary>
        /// <param name="fromDate"></param>
        /// <returns></returns>
        public static async Task<ResultModel> ConfirmReturnStoreDocumentAsync(string fromDate)
        {
            var returnValue = new ResultModel();

            // The day starts at 00:00:00 so that documents dated on fromDate itself are included
            // in the return.
            DateTime? date = fromDate.IsNotEmpty() ? $"{fromDate} 00:00:00".GetSystemDate() : null;
            if (date == null)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterFromDate.Message);
                return returnValue;
            }

            var sqlParam = new
            {
                Year = ConstManager.LoginInfo.CurrentYear,
                BranchCode = ConstManager.LoginInfo.BranchCode,
                Date = date
            }.GetDictionary();

            // The return path counts with (true, true), and the error text differs from the
            // confirm path, so zero eligible documents gives its own message.
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), SaleQuery.GetStoreDocumentCountSql(true, true), sqlParam)).ToLong(-1);
            if (count <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ThereIsNoValidDocumentToReturnConfirm.Message);
                return returnValue;
            }

            // Values the rial pass wrote rest on the confirmation, so they must be deleted first.
            count = (await DataAccess.GetSqlResultAsync(GetConnection(), SaleQuery.GetRialStoreDocumentCountSql(), sqlParam)).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().OneOrNumeberOfSelectedDocumentAreInRials.Message);
                return returnValue;
            }

            // The log value is "0", and ConfirmStoreDocumentSql(false, false) is the non-serial,
            // unset form of the command used for confirming.
            var sqlLog = GeneralQuery.InsertLogSql("Factor", "IsSanadUpdated", null, "Edit", TextManager.GetInstance().ReturnOfConfirmStoreDocument + " : " + fromDate, "0", sqlParam);
            var sqlCommand = SaleQuery.ConfirmStoreDocumentSql(false, false) + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().ReturnOfConfirmStoreDocumentWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// اسناد انبار تایید نشده تا تاریخ
        /// </summary>
        /// <param name="toDate"></param>
        /// <returns></returns>
        public static async Task<ControlStoreDataSet> GetStoreDocumentForConfirmAsync(string toDate)
        {
            // The result travels beside the data: an empty list sets Result false but still
            // returns the empty list in Data.
            var result = new ResultModel();

            // With no date given, the window runs to ConstManager.LoginInfo.EndSalMali. These
            // parameters are an anonymous object, not a dictionary as in the changing methods.
            var sqlParam = new
            {
                Year = ConstManager.LoginInfo.CurrentYear,
                BranchCode = ConstManager.LoginInfo.BranchCode,
                Date = toDate.IsNotEmpty() ? $"{toDate} 23:59:59".GetSystemDate() : ConstManager.LoginInfo.EndSalMali
            };

            var data = await DataAccess.GetTempDataSetAsync<StoreControlDatasetModel>(GetConnection(), SaleQuery.GetStoreDocumentForConfirmSql(), sqlParam);
            if (data.Count == 0)
            {
                result.Result = false;
                result.ErrorMessage.Add(ErrorManager.GetInstance().ThereIsNoValidDocumentToConfirm.Message);
            }

            return new ControlStoreDataSet { Result = result, Data = data };
        }

        /// <summary>
        /// آمار اسناد انبار سال جاری برای صفحه تایید
        /// </summary>
        /// <returns></returns>
        public static async Task<ConfirmStoreInfoModel> GetConfirmStoreInfoAsync()
        {
            var sqlParam = new
            {
                Year = ConstManager.LoginInfo.CurrentYear,
                BranchCode = ConstManager.LoginInfo.BranchCode
            };

            var dataSet = await DataAccess.GetTempDataSetAsync(GetConnection(), SaleQuery.GetConfirmStoreInfoSql(), sqlParam);

            // Every field is read from row 0 of the single-row result. The ?. keeps a NULL date as
            // null instead of converting it to a local date.
            var result = new ConfirmStoreInfoModel
            {
                AllDocumentCount = DataAccess.GetFieldValue(dataSet, "AllDocumentCount", 0).ToLong(),
                ControledDocumentCount = DataAccess.GetFieldValue(dataSet, "ControledDocumentCount", 0).ToLong(),
                InvalidDocumentCount = DataAccess.GetFieldValue(dataSet, "InvalidDocumentCount", 0).ToLong(),
                NoControledDocumentCount = DataAccess.GetFieldValue(dataSet, "NoControledDocumentCount", 0).ToLong(),
                FromDateLocal = DataAccess.GetFieldValue(dataSet, "FromDate", 0).ToDateTime()?.GetSystemDate(),
                ToDateLocal = DataAccess.GetFieldValue(dataSet, "ToDate", 0).ToDateTime()?.GetSystemDate(),
                ControledFromDateLocal = DataAccess.GetFieldValue(dataSet, "ControledFromDate", 0).ToDateTime()?.GetSystemDate(),
                ControledToDateLocal = DataAccess.GetFieldValue(dataSet, "ControledToDate", 0).ToDateTime()?.GetSystemDate()
            };

            return result;
        }

        /// <summary>
        /// Stock may not go below zero up to @Date unless the AnbarAllowNegative setting is on; the
        /// first line where it does is reported.
        /// </summary>
        private static async Task<ResultModel> CheckNegativeRemainedStoreDocumentAsync(Dictionary<string, object> sqlParam)
        {
            var returnValue = new ResultModel();

            // The setting is read under "Public" with false as its default. When it is on, a fresh
            // ResultModel is returned without running the stock query.
            bool isNegativeStore = (await GeneralServices.GetKeyValueAsync("AnbarAllowNegative", "Public", false)).ToBool(false);
            if (isNegativeStore)
                return returnValue;

            var dataSet = await DataAccess.GetTempDataSetAsync(GetConnection(), SaleQuery.GetNegativeRemainedStoreDocumentSql(), sqlParam);
            // Only row 0 is formatted into the message, even when several rows go negative.
            if (dataSet.Count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_CantConfirmDocNegativeBalance.Message,
                    DataAccess.GetFieldValue(dataSet, "FactorNumber", 0),
                    DataAccess.GetFieldValue(dataSet, "DocumentTypeName", 0),
                    DataAccess.GetFieldValue(dataSet, "ProductName", 0),
                    DataAccess.GetFieldValue(dataSet, "StoreName", 0),
                    DataAccess.GetFieldValue(dataSet, "Remained", 0),
                    DataAccess.GetFieldValue(dataSet, "FactorSerial", 0),
                    DataAccess.GetFieldValue(dataSet, "FactorDate", 0)));
            }

            return returnValue;
        }
    }
}
