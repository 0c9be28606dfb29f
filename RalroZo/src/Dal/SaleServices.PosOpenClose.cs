/*
 * Runs each user's point-of-sale cash session through opening, closing and reversing a close, and
 * also inserts, edits, deletes and lists stores (Anbar). Opening adds a Sl_PosSystemOpenClose row
 * for the logged-in user. Closing posts sale and return-sale documents through
 * SavePosSystemSaleAsync and SavePosSystemReturnSaleAsync, then marks the row closed and stamps
 * the new accounting document codes on the session's invoices. Reversing a close clears those
 * links and deletes the treasury and accounting documents again. Closing and reversing each run
 * inside one TransactionScope. The current user, fiscal year and fiscal bounds come from
 * ConstManager.LoginInfo, and failures come back as a ResultModel with Result false and messages
 * rather than as exceptions.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        #region User cash service

        /// <summary>
        /// سرویس برگشت آخرین بستن صندوق فروش برای کاربر
        /// </summary>
        /// <param name="posSystemCode">کد سیستم فروشگاهی</param>
        public async static Task<ResultModel> ReturnLastClosePosSystemForUserAsync(long posSystemCode)
        {
            ResultModel returnValue = new ResultModel();

            // A code of zero or less is rejected before any query runs.
            if (posSystemCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CashDeskCodeNotEntered.Message);
                return returnValue;
            }

            // Loads the fiscal year, user and start time of the session to reverse. The code is a
            // long, so the interpolated text is always a number.
            string sqlcommand = $@" 
                SELECT SalMali
                      ,CodeLUser
                      ,StartDate
                      ,UserName = Us.UserName 
                  FROM Sl_PosSystemOpenClose P 
                 INNER JOIN LUsers Us ON Us.UserCode = P.CodeLUser 
                 WHERE P.code = {posSystemCode}
            ";
            List<object> dataset = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlcommand);
            // Only row 0 of the result is read, and its three values drive the two checks that
            // follow.
            DateTime? dates = DataAccess.GetFieldValue(dataset, "StartDate", 0).ToDateTime();
            long userCode = DataAccess.GetFieldValue(dataset, "CodeLUser", 0).ToLong(-1);
            long year = DataAccess.GetFieldValue(dataset, "SalMali", 0).ToLong(-1);

            // Refuses the reversal while the same user has any session in that fiscal year whose
            // IsClosed is 0 or null. Reopening this one would otherwise leave the user with two
            // open sessions.
            sqlcommand = @"
                SELECT COUNT(*) 
                  FROM Sl_PosSystemOpenClose 
                 WHERE CodeLUser = @UserCode 
                   AND ISNULL(IsClosed,0) = 0 
                   AND SalMali = @Year 
            ";
            long count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlcommand, new { Year = year, UserCode = userCode })).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                // The user name from the first query is formatted into the message so the blocking
                // user is named.
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_User_HasOpenCashRegister_CloseCashRegisterImpossible.Message, DataAccess.GetFieldValue(dataset, "UserName", 0).ToStringEmpty()));
                return returnValue;
            }

            // Only the user's latest session may be reopened, in any fiscal year. For example, if
            // sessions started at 08:00 and 14:00 and the 08:00 one is chosen, the count is 1 and
            // the reversal stops here.
            sqlcommand = $@" 
                SELECT COUNT(*) 
                  FROM Sl_PosSystemOpenClose 
                 WHERE CodeLUser = @UserCode
                   AND StartDate > @Date 
            ";
            count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlcommand, new { Date = dates, UserCode = userCode })).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().AfterSelectedCashDeskAnotherCashDeskRegistered.Message);
                return returnValue;
            }

            // SetChildAsync fills CashInfo from the stored session. Its IdTrsSanad, IdTRsSanadOut
            // and Salmali values are needed below, and a false result is reported as an invalid
            // cash desk code.
            PosSystemDto CashInfo = new PosSystemDto { Code = posSystemCode };
                bool ChildResult = await CashInfo.SetChildAsync(null);
                if (!ChildResult)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SelectedCashDeskCodeInvalidInSystem.Message);
                    return returnValue;
                }

            // One-hour scope with async flow, so awaited commands on the connection opened inside
            // it join the transaction. Every early return skips Complete, so disposal rolls back
            // the reopen and any deletes already done.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connection = GetConnection())
                {
                    await connection.OpenAsync();

                    // Reopens the session first, clearing its document links, finish date, cash
                    // desk and counted cash. If a later delete fails, the scope rolls this back.
                    sqlcommand = $@" 
                        UPDATE Sl_PosSystemOpenClose 
                           SET Id_TrsSanad = NULL
                              ,Id_TrsSanadRet = NULL 
                              ,FinishDate = NULL 
                              ,Trs_Sandogh = NULL 
                              ,Naghd_Inclose = NULL 
                              ,IsClosed = 0  
                         WHERE code = {CashInfo.Code}
                    ";
                    await DataAccess.ExecuteCommandAsync(connection, sqlcommand);

                    // Collects the sale and return-sale treasury document ids that are above zero.
                    // A value of zero or less means no document was posted for that side.
                    List<long> deleteTrslist = new List<long>();
                    if (CashInfo.IdTrsSanad > 0)
                        deleteTrslist.Add(CashInfo.IdTrsSanad);
                    if (CashInfo.IdTRsSanadOut > 0)
                        deleteTrslist.Add(CashInfo.IdTRsSanadOut);
                    if (deleteTrslist.Count > 0)
                    {
                        // Detaches the accounting document from these treasury documents before
                        // they are deleted. The ids are longs joined with commas; for example, 15
                        // and 16 give IN (15,16).
                        sqlcommand = " UPDATE Trs_SanadS SET CodeHs_Sanad = NULL WHERE Code IN (" + deleteTrslist.Join(",") + ")";
                        await DataAccess.ExecuteCommandAsync(connection, sqlcommand);

                        // returnValue is replaced by the delete service's result. On failure the
                        // extra message is appended and the scope is left uncompleted.
                        returnValue = await TrsServices.DeleteTrsDocumentServiceAsync(connection, deleteTrslist, true, "Anbar");
                        if (returnValue.Result.Not())
                        {
                            returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorDeleteDocumentReceivePayment.Message);
                            return returnValue;
                        }
                    }

                    // Finds the session's accounting documents through the invoices linked to it
                    // in its fiscal year. DISTINCT is used because many invoices can share one
                    // document.
                    sqlcommand = $" SELECT DISTINCT CodeHsSanad FROM Factor WHERE CodePosSystem = {CashInfo.Code} AND salmali = {CashInfo.Salmali}";
                    List<string> deleteHslist = await DataAccess.GetTempDataSetAsync<string>(connection, sqlcommand);
                    if (deleteHslist.Count > 0)
                    {
                        // Passes along an UPDATE that clears CodeHsSanad on every invoice of this
                        // session.
                        returnValue = 
                            await AccountingServices.DeleteDocumentServicesAsync
                                (connection, deleteHslist, CashInfo.Salmali, false, true,
                                $"UPDATE Factor SET CodeHsSanad = NULL WHERE CodePosSystem = {CashInfo.Code}", 
                                "Anbar", true);

                        if (returnValue.Result.Not())
                        {
                            returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorDeleteAccountingDocument.Message);
                            return returnValue;
                        }
                    }
                }

                // The commit depends on Result, which here is either the initial ResultModel's
                // value or the last delete service's result, whichever was assigned last.
                if (returnValue.Result)
                {
                    returnValue.FinalMessage.Add(TextManager.GetInstance().ReturnOperationOfClosingCashDeskWasSuccessful);
                    transaction.Complete();
                }
            }

            return returnValue;
        }

        /// <summary>
        /// سرویس باز کردن صندوق فروش برای کاربر
        /// </summary>
        /// <param name="description">شرح</param>
        /// <param name="storeCode">کد فروشگاه</param>
        /// <param name="startBalance">موجودی اولیه نقد صندوق</param>
        /// <param name="shoppingCenterCode">کد مرکز فروش</param>
        public async static Task<ResultModel> OpenPosSystemForUserAsync(string description, long storeCode, decimal startBalance, long? shoppingCenterCode = null)
        {
            ResultModel returnValue = new ResultModel();

            // The session always opens at the caller's current local time, so the caller cannot
            // choose another start date.
            string userCode = ConstManager.LoginInfo.UserCode;
            long year = ConstManager.LoginInfo.CurrentYear;
            DateTime startDate = DateTime.Now;

            if (storeCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().StoreNotSelected.Message);
                return returnValue;
            }

            // A user may have only one session with no FinishDate per fiscal year. The same user's
            // earlier sessions that are still unfinished block a new one.
            string sqlCommand = $@" 
                SELECT COUNT(*) 
                  FROM Sl_PosSystemOpenClose WITH(NOLOCK) 
                 WHERE SalMali = {year}
                   AND FinishDate IS NULL 
                   AND CodeLUser = @UserCode
            ";
            long count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { UserCode = userCode })).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ForCurrentUserOpeningCashDeskRegisteredInSystem.Message);
                return returnValue;
            }

            // The chosen store must exist in Anbar.
            sqlCommand = $@"
                SELECT COUNT(*) 
                  FROM Anbar 
                 WHERE Code = {storeCode}
            ";
            count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToLong(-1);
            if (count <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SelectedStoreCodeInvalid.Message);
                return returnValue;
            }

            // The start time must fall inside the fiscal year. The end bound is pushed to 23:59:59
            // of EndSalMali so that the whole last day counts. If EndSalMali is null, the lifted
            // comparison is false and only the start bound applies.
            if (startDate < ConstManager.LoginInfo.StartSalMali || startDate > ConstManager.LoginInfo.EndSalMali?.AddHours(23).AddMinutes(59).AddSeconds(59))
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().OpeningCashDeskDateNotInFiscalYear.Message);
                return returnValue;
            }

            var sqlParam = new { StartDate = startDate, Description = description, StoreCode = storeCode, StartBalance = startBalance, ShoppingCenterCode = shoppingCenterCode, UserCode = userCode };
            // Inserts the session with IsClosed 0 and reads the new identity with SCOPE_IDENTITY
            // in the same batch.
            sqlCommand = $@" 
                INSERT INTO Sl_PosSystemOpenClose
                           (CodeLUser
                           ,StartDate
                           ,StartBalance
                           ,CodeAnbar
                           ,SalMali
                           ,CodeSaleCenter
                           ,Description
                           ,IsClosed) 
                     VALUES
                           (@UserCode
                           ,@StartDate
                           ,@StartBalance
                           ,@StoreCode
                           ,{year}
                           ,@ShoppingCenterCode
                           ,@Description
                           ,0)  
                SELECT C = SCOPE_IDENTITY()
            ";
            long code = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);

            // Success means only that a positive identity came back. The new code itself is not
            // handed to the caller.
            returnValue.Result = code > 0;
            return returnValue;
        }

        /// <summary>
        /// سرویس بستن صندوق فروش برای کاربر
        /// </summary>
        /// <param name="posSystemCode">کد سیستم های فروشگاهی</param>
        /// <param name="cashDeskCode">کد تفصیلی صندوق برای واریز وجوه</param>
        /// <param name="closePrice">مبلغ موجودی شمارش شده</param>
        /// <param name="closeDate">تاریخ بستن صندوق</param>
        public async static Task<ResultModel> ClosePosSystemForUserAsync(long posSystemCode, long cashDeskCode, decimal closePrice, string closeDate)
        {
            ResultModel returnValue = new ResultModel();

            PosSystemDto Possystem = new PosSystemDto();
            Possystem.Code = posSystemCode;

            // An empty closeDate means now. Otherwise the current hour and minute are appended
            // before conversion; for example, at 14:30 the text becomes closeDate plus " 14:30".
            DateTime? closeDateEn;
            if (closeDate.IsEmpty())
                closeDateEn = DateTime.Now;
            else
                closeDateEn = (closeDate.Trim() + " " + DateTime.Now.ToString("HH:mm")).GetSystemDate();

            // Both codes must be above zero before the session is loaded.
            if (posSystemCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CashDeskCodeNotSelectedCorrectly.Message);
                return returnValue;
            }

            if (cashDeskCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TreasuryCashDeskNotSelectedCorrectlyForSettlement.Message);
                return returnValue;
            }

            // Loads the session, including its user, status and start date, which the checks below
            // read.
            bool ChildResult = await Possystem.SetChildAsync(null);
            if (!ChildResult)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CashDeskCodeInvalid.Message);
                return returnValue;
            }

            // Closing is refused when the session's user has no account party code above zero.
            if (Possystem.Userinfo.Tarafhesab.Code <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().UserCashDeskNotHaveAccountSideInUserDefinitionSelectAccountSide.Message);
                return returnValue;
            }

            // A session already marked closed cannot be closed again.
            if (Possystem.IsClose == true)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CashDeskAlreadyClosed.Message);
                return returnValue;
            }

            // The close time may not be earlier than the start time. The message shows the start
            // date in display form.
            if (closeDateEn < Possystem.StartDate)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ClosingCashDeskDateNotBeSmallerThanOpeningCashDeskDate.Message + " : " + Possystem.StartDate.Value.GetSystemDate());
                return returnValue;
            }
            
            // Both document postings and the final UPDATE share this scope. An early return after
            // the sale posting rolls that posting back as well.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connection = GetConnection())
                {
                    await connection.OpenAsync();

                    //----- دریافت فاکتورهای فروش/ برگشت از فروش خرد
                    var accDocumentSale = new HsDocument();
                    // These objects are passed in to be filled. Their Code values are written into
                    // the UPDATE below.
                    var trsDocumentSale = new TrsDocument();
                    returnValue = await SavePosSystemSaleAsync(connection, Possystem, cashDeskCode, closePrice, closeDateEn.Value, trsDocumentSale, accDocumentSale);
                    if (returnValue.Result.Not())
                        return returnValue;

                    // The return-sale pair follows the same pattern as the sale pair, on the same
                    // connection and transaction.
                    var accDocumentReturnSale = new HsDocument();
                    var trsDocumentReturnSale = new TrsDocument();
                    returnValue = await SavePosSystemReturnSaleAsync(connection, Possystem, cashDeskCode, closePrice, closeDateEn.Value, trsDocumentReturnSale, accDocumentReturnSale);
                    if (returnValue.Result.Not())
                        return returnValue;

                    // These parameters are shared by the UPDATE and by the log SQL that
                    // InsertLogSql appends to it.
                    var sqlParam = new Dictionary<string, object> { { "CloseDate", closeDateEn }, { "Code", Possystem.Code }, { "ClosePrice", closePrice }, { "CashDeskCode", cashDeskCode } };
                    string sqlLog = GeneralQuery.InsertLogSql("Sl_PosSystemOpenClose", "Code", null, "Edit", TextManager.GetInstance().ClosingCashDesk, "@Code", sqlParam);
                    // The first statement closes the session and stores the treasury document
                    // codes, close time, cash desk and counted cash. The second sets each
                    // invoice's accounting document by the model of its type: CodeMoadel 1 gets
                    // the sale document, 10 gets the return-sale document, and any other model
                    // keeps its value. The log statement then runs in the same batch.
                    string sqlCommand = $@" 
                        UPDATE Sl_PosSystemOpenClose 
                           SET Id_TrsSanad = {trsDocumentSale.Code.NullIf("null")}
                              ,Id_TrsSanadRet = {trsDocumentReturnSale.Code.NullIf("null")}
                              ,IsClosed = 1  
                              ,FinishDate = @CloseDate 
                              ,Trs_Sandogh = @CashDeskCode
                              ,Naghd_Inclose = @ClosePrice
                         WHERE Code = @Code

                         UPDATE Fc 
                           SET CodeHsSanad = CASE 
                                               WHEN Ty.CodeMoadel = 1 THEN {accDocumentSale.Code.NullIf("null")} 
                                               WHEN Ty.CodeMoadel = 10 THEN {accDocumentReturnSale.Code.NullIf("null")} 
                                               ELSE CodeHsSanad 
                                             END
                          FROM Factor Fc 
                         INNER JOIN FactorTypes Ty ON Ty.Code = Fc.State 
                         WHERE Fc.CodePosSystem = @Code
                         {sqlLog}   
                    ";

                    // Any exception from the batch becomes a failed result, with its text kept in
                    // ErrorDescription. Because Result is then false, Complete is skipped.
                    try
                    {
                        await DataAccess.ExecuteCommandAsync(connection, sqlCommand, sqlParam);
                        returnValue.FinalMessage.Add(TextManager.GetInstance().ClosingCashDeskWasSuccessful);
                    }
                    catch (Exception ex)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorDescription.Add(ex.Message);
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorPerformingOperation.Message);
                    }
                }

                // The commit happens only when the postings and the UPDATE all succeeded.
                if (returnValue.Result)
                    transaction.Complete();
            }
            return returnValue;
        }

        /// <summary>
        /// سرویس دریافت لیست باز و بسته کردن صندوق برای کالربر
        /// </summary>
        /// <param name="userCodes">کد کاربران</param>
        /// <param name="fromDate">از تاریخ</param>
        /// <param name="toDate">تا تاریخ</param>
        /// <param name="filter">where کوئری</param>
        /// <param name="sort">order by کوئری</param>
        /// <param name="pageNo">شماره صفحه</param>
        public async static Task<List<PosOpenClose>> GetAllPosOpenCloseListAsync(List<long> userCodes, string fromDate, string toDate, string filter, string sort, int pageNo)
        {
            // Date strings are widened to whole days: fromDate gets 00:00:00 and toDate gets
            // 23:59:59. An empty date passes an empty string to GetSystemDate.
            var sqlParam = new
            {
                FromDate = (fromDate.IsNotEmpty() ? fromDate + " 00:00:00" : "").GetSystemDate(),
                ToDate = (toDate.IsNotEmpty() ? toDate + " 23:59:59" : "").GetSystemDate(),
                Year = ConstManager.LoginInfo.CurrentYear,
                UserCodeList = userCodes
            };

            // The SQL text is shaped by the user list and which dates were given, and the values
            // are bound through sqlParam.
            string sqlcommand = SaleQuery.GetAllPosOpenCloseListSql(userCodes, fromDate, toDate);
            List<PosOpenClose> result = await DataAccess.GetTempDataSetAsync<PosOpenClose>(GetConnection(), sqlcommand, pageNo, sort, filter, "", sqlParam);

            foreach (var item in result)
            {
                // StartDate and FinishDate arrive as strings. They are parsed with DateTime.Parse
                // and converted to display form, and a null FinishDate gives empty text.
                item.StartDatePersian = DateTime.Parse(item.StartDate).GetSystemDate();
                item.FinishDatePersian = (item.FinishDate != null ? DateTime.Parse(item.FinishDate).GetSystemDate() : "");
                // A value of -1 in these amounts is treated as zero before the totals are
                // computed.
                item.NaghdFrosh = item.NaghdFrosh != -1 ? item.NaghdFrosh : 0;
                item.StartBalance = item.StartBalance != -1 ? item.StartBalance : 0;
                item.VarizFrosh = item.VarizFrosh != -1 ? item.VarizFrosh : 0;
                item.ChequFrosh = item.ChequFrosh != -1 ? item.ChequFrosh : 0;
                // Expected amount is start balance plus cash, deposit and cheque sales plus
                // SumDebit, minus returns. For example, 100 + 500 + 200 + 0 + 0 − 50 = 750.
                item.MoredeEntezar = item.StartBalance + item.NaghdFrosh + item.VarizFrosh + item.ChequFrosh + item.SumDebit - (decimal)item.SumRetFrosh;
                // Counted amount is the cash counted at close plus deposit and cheque sales plus
                // BedBs. Continuing the example, 540 + 200 + 0 + 0 = 740.
                item.ShomareshShode = item.Naghd_Inclose + item.VarizFrosh + item.ChequFrosh + item.BedBs;
                // The difference is counted minus expected, so a negative value is a shortfall:
                // 740 − 750 = −10.
                item.Ekhtelaf = item.ShomareshShode - item.MoredeEntezar;
            }

            return result;
        }

        /// <summary>
        /// سرویس دریافت وضعیت فروش کاربر
        /// </summary>
        public async static Task<PosOpenCloseInfo> GetUserPosSystemStateAsync()
        {
            // Reads the logged-in user's session state for the current fiscal year. FirstOrDefault
            // gives null when no row matches.
            string sqlCommand = SaleQuery.GetUserPosSystemStateSql();
            var sqlParam = new { Year = ConstManager.LoginInfo.CurrentYear, UserCode = ConstManager.LoginInfo.UserCode };
            PosOpenCloseInfo result = 
                (await DataAccess.GetTempDataSetAsync<PosOpenCloseInfo>(GetConnection(), sqlCommand, sqlParam)).FirstOrDefault();

            return result;
        }

        /// <summary>
        /// سرویس دریافت لیست سند مالی فروش
        /// </summary>
        /// <param name="posSystemCode">کد سیستم فروشگاهی</param>
        /// <param name="filter">کوئری فیلتر</param>
        /// <param name="sort">کوئری مرتب سازی</param>
        /// <param name="pageNo">شماره صفحه</param>
        public async static Task<List<MyPayment>> GetPosPaymentListAsync(long posSystemCode, string filter = null, string sort = null, int pageNo = -1)
        {
            // The default pageNo of -1 is passed through to the paged query together with the sort
            // and filter.
            string sqlcommand = SaleQuery.GetPosPaymentListSql(posSystemCode);
            var sqlParam = new { PosSystemCode = posSystemCode, UserCode = ConstManager.LoginInfo.UserCode };
            List<MyPayment> result = await DataAccess.GetTempDataSetAsync<MyPayment>(GetConnection(), sqlcommand, pageNo, sort, filter, "*", sqlParam);

            foreach (var item in result)
                item.RegDateLocal = item.RegDateM?.GetSystemDate();

            return result;
        }

        /// <summary>
        /// سرویس درج انبار
        /// </summary>
        /// <param name="store">مدل انبار</param>
        public async static Task<ResultModel> InsertStoreAsync(StoreParamModel store)
        {
            // Validation runs first, and its ResultModel is reused for the success message.
            ResultModel returnValue = await ValidationStoreAsync(store);
            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = store.GetDictionary();
            // Each selected user becomes a parameter UserCode0, UserCode1 and so on. The same
            // count goes to InsertStoreSql, so the names and the SQL line up.
            for (int i = 0; i < store.Users.Count; i++)
                sqlParam.Add("UserCode" + i, store.Users[i]);
            
            // The insert's log entry is keyed by @MaxCode, not @Code.
            string sqlLog = 
                GeneralQuery.InsertLogSql("Anbar", "Code", null, "Ins", 
                TextManager.GetInstance().InsertStore, "@MaxCode", sqlParam);
            string sqlCommand = SaleQuery.InsertStoreSql(store.Code, store.Users.Count) + sqlLog;

            // The insert and its log run together in one call, and the returned value becomes
            // ReturnValue as text.
            string code = (await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand, sqlParam)).ToStringEmpty();

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Store_InsertSuccessfully, store.Name));
            returnValue.ReturnValue = code;
            return returnValue;
        }

        /// <summary>
        /// سرویس ویرایش انبار
        /// </summary>
        /// <param name="store">مدل انبار</param>
        public async static Task<ResultModel> UpdateStoreAsync(StoreParamModel store)
        {
            ResultModel returnValue = await ValidationStoreAsync(store);
            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = store.GetDictionary();
            for (int i = 0; i < store.Users.Count; i++)
                sqlParam.Add("UserCode" + i, store.Users[i]);
         
            // The edit log is keyed by @Code, the existing store's code.
            string sqlLog = 
                GeneralQuery.InsertLogSql
                ("Anbar", "Code", null, "Edit", 
                TextManager.GetInstance().EditStore, "@Code", sqlParam, null, default);
            // The user parameters are added the same way as in the insert, and their count shapes
            // UpdateStoreSql.
            string sqlCommand = SaleQuery.UpdateStoreSql(store.Users.Count) + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Store_EditSuccessfully, store.Name));
            returnValue.ReturnValue = store.Code.ToString();
            return returnValue;
        }

        /// <summary>
        /// سرویس حذف انبار
        /// </summary>
        /// <param name="storeCode">کد انبار</param>
        public async static Task<ResultModel> DeleteStoreAsync(long storeCode)
        {
            // Branch validation gates the delete before any lookup.
            ResultModel returnValue = GeneralServices.ValidationBranch();
            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = new Dictionary<string, object> { { "Code", storeCode } };
            // The name lookup doubles as an existence check: an empty name means no such store.
            string sqlCommand = "SELECT Name FROM Anbar WITH(NOLOCK) WHERE Code = @Code";
            string storeName = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToStringEmpty();
            if (storeName.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorNotFoundStore.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // A store used in any invoice line cannot be deleted.
            sqlCommand = "SELECT COUNT(*) FROM RizFactor WHERE Code_Anbar = @Code";
            long result = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);
            if (result > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Store_HasDocument_DeleteImpossible.Message, storeName));
                returnValue.Result = false;
                return returnValue;
            }

            // A store still linked to products cannot be deleted.
            sqlCommand = "SELECT COUNT(*) FROM An_linkKalaAnbar WHERE CodeAnbar = @Code";
            result = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);
            if (result > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Store_HasProduct_DeleteImpossible.Message, storeName));
                returnValue.Result = false;
                return returnValue;
            }

            // A store whose AnbarType is 2 is refused with the message that the system must keep
            // one store.
            sqlCommand = "SELECT COUNT(*) FROM Anbar WHERE AnbarType = 2 AND Code = @Code";
            result = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);
            if (result == 1)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SystemMustHaveOneStore_DeleteImpossible.Message);
                returnValue.Result = false;
                return returnValue;
            }

            string sqlLog =
                GeneralQuery.InsertLogSql("Anbar", "Code", null, "Del", 
                TextManager.GetInstance().DeleteStore, "@Code", sqlParam);
            // The delete and its log entry are run together in one call.
            sqlCommand = SaleQuery.DeleteStoreSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Store_DeleteSuccessfully, storeName));
            returnValue.ReturnValue = storeCode.ToString();
            return returnValue;
        }

        /// <summary>
        /// سرویس دریافت لیست انبار ها
        /// </summary>
        /// <param name="creditType">0-همه انبار ها/1-فقط انبار هاییکه همه کالا ها را پشتیبانی می کنند/2-فقط انبار هاییکه همه کالا ها را پشتیبانی نمی کنند</param>
        /// <param name="storeType">انبار فروشگاه</param>
        /// <param name="filter">فیلتر where</param>
        /// <param name="sort">مرتب سازی</param>
        /// <param name="pageNo">شماره صفحه</param>
        /// <param name="search">جستجو</param>
        /// <param name="selectedCode">کد انتخاب شده</param>
        public async static Task<List<StoreModel>> GetStoreListAsync(EnumManager.StoreCreditType creditType = EnumManager.StoreCreditType.All, EnumManager.StoreType? storeType = null, string filter = null, string sort = null, int pageNo = -1, string search = null, string selectedCode = null)
        {
            // Sort and filter are first normalized from the grid inputs and the search text.
            sort = AppTools.GetGridSort(sort, "Code", selectedCode);
            filter = AppTools.GetCriteriaFromGrid(filter, search, null, null, "Code");

            // The credit type narrows the list to stores with or without IsAllProductCredit, and
            // All adds nothing.
            if (creditType == EnumManager.StoreCreditType.NotAllProduct)
                filter += " AND ISNULL(IsAllProductCredit,0) = 0";
            if (creditType == EnumManager.StoreCreditType.AllProduct)
                filter += " AND ISNULL(IsAllProductCredit,0) = 1";
            // The store type filter applies only when its integer value is above zero.
            if (storeType != null && storeType.ToInt(-1) > 0)
                filter += string.Format(" AND StoreType = {0}", storeType.ToInt(-1));
            // The selected code is appended with OR so that store is listed alongside the other
            // results. Single quotes are doubled; for example, 5 adds OR Code = N'5'.
            if (selectedCode.IsNotEmpty())
                filter += @" OR Code = N'" + selectedCode.Replace("'", "''") + @"'";

            string sqlcommand = SaleQuery.GetStoreListSql();
            List<StoreModel> result = await DataAccess.GetTempDataSetAsync<StoreModel>(GetConnection(), sqlcommand, pageNo, sort, filter, "*");
            return result;
        }

        #endregion
    }
}
