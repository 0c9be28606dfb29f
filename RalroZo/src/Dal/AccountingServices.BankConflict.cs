/*
 * Data access for bank reconciliation. A header row in Hs_ConfilictBank holds the bank account and
 * the start date, and manual bank statement rows in Hs_confilict_Riz are entered from a date
 * onward. Ledger rows are listed for matching, and relations in Hs_LinkConfilict tie statement and
 * ledger rows together under a shared link code. Each write first validates and reports failures
 * as a ResultModel with Result false and a message instead of throwing. It then sends a single SQL
 * batch with a log statement from GeneralQuery.InsertLogSql appended, through DataAccess's
 * WithTran calls. Rows already in a relation block replacing statement rows from their date
 * onward.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ObvoMex.Models;
using Utils;

namespace RalroZo.Dal
{
    public partial class AccountingServices : BaseService
    {
        #region BankConflict

        /// <summary>
        /// سرفصل مغایرت بانکی
        /// </summary>
        /// <param name="code"></param>
        /// <param name="fromDate">با تاریخ، مانده و تاریخ شروع از آخرین ردیف قبل از آن تاریخ خوانده می شود</param>
        /// <returns></returns>
        public static async Task<BankConflictHeaderModel> GetBankConflictHeaderAsync(long code, string fromDate)
        {
            // The header is read by its code, and FirstOrDefault leaves result null when no header
            // has that code, so callers get null rather than an empty model.
            string sqlCommand = AccountingQuery.GetBankConflictHeaderSql();
            var result = (await DataAccess.GetTempDataSetAsync<BankConflictHeaderModel>(GetConnection(), sqlCommand, new { Code = code })).FirstOrDefault();

            if (result == null)
                return null;

            // With a date, the balance and start date are carried from the last bank row before
            // that date, so entry goes on from where the previous rows ended.
            if (fromDate.IsNotEmpty())
            {
                sqlCommand = AccountingQuery.GetBankConflictLastRemainedSql();
                // When the query finds no earlier row, the count is zero and the header keeps its
                // own stored balance and start date.
                var dataSet = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand, new { Code = code, FromDate = fromDate.GetSystemDate() });
                if (dataSet.Count > 0)
                {
                    // Only the first row of the data set is read; LastRemained becomes the opening
                    // balance for rows entered from fromDate.
                    result.LastRemained = DataAccess.GetFieldValue(dataSet, "LastRemained", 0).ToDecimal();
                    result.StartDate = DataAccess.GetFieldValue(dataSet, "StartDate", 0).ToDateTime();
                }
            }

            // These are computed after any carried-over StartDate has replaced the stored one, so
            // the local start date shown matches the balance above it.
            result.StartDateLocal = result.StartDate?.GetSystemDate();
            result.RegDateLocal = result.RegDate?.GetSystemDate();
            // The decimal count comes from the logged-in user's base currency and tells the client
            // how many decimals to show amounts with.
            result.CurrencyDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;

            return result;
        }

        /// <summary>
        /// ثبت سرفصل مغایرت بانکی
        /// </summary>
        /// <param name="bankConflictHeader"></param>
        /// <returns></returns>
        public static async Task<ResultModel> InsertBankConflictHeaderAsync(BankConflictHeaderParamModel bankConflictHeader)
        {
            // Validation stops at the first failing rule, so a header missing several fields
            // reports only one message at a time.
            ResultModel returnValue = ValidationBankConflictHeader(bankConflictHeader);
            if (returnValue.Result.Not())
                return returnValue;

            // The start date is stored from StartDateLocal converted to a system date; validation
            // has already rejected a value that does not convert.
            var sqlParam = bankConflictHeader.GetDictionary();
            sqlParam.Add("StartDate", bankConflictHeader.StartDateLocal.GetSystemDate());

            // The insert script declares @MaxCode; the log and the returned code both read it.
            string sqlLog = GeneralQuery.InsertLogSql("Hs_ConfilictBank", "Code", null, "Ins", TextManager.GetInstance().InsertBankConflict, "@MaxCode", sqlParam);
            string sqlCommand = AccountingQuery.InsertBankConflictHeaderSql() + sqlLog + " SELECT @MaxCode ";

            // If the batch returns nothing convertible, ToLong gives -1, and ReturnValue then
            // carries "-1" while the success message is still added.
            var code = (await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);

            returnValue.ReturnValue = code.ToStringEmpty();
            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertBankConflictWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// ویرایش سرفصل مغایرت بانکی
        /// </summary>
        /// <param name="bankConflictHeader"></param>
        /// <returns></returns>
        public static async Task<ResultModel> UpdateBankConflictHeaderAsync(BankConflictHeaderParamModel bankConflictHeader)
        {
            ResultModel returnValue = ValidationBankConflictHeader(bankConflictHeader);
            if (returnValue.Result.Not())
                return returnValue;

            // The code check comes after the field validation, so field messages are reported
            // before a missing code.
            if (bankConflictHeader.Code <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().BankConflictCodeNotEnteredCorrectly.Message);
                return returnValue;
            }

            var sqlParam = bankConflictHeader.GetDictionary();
            sqlParam.Add("StartDate", bankConflictHeader.StartDateLocal.GetSystemDate());

            // The log entry is tied to the edited header through the @Code parameter, which
            // GetDictionary supplies from the model.
            string sqlLog = GeneralQuery.InsertLogSql("Hs_ConfilictBank", "Code", null, "Edit", TextManager.GetInstance().EditBankConflict, "@Code", sqlParam);
            string sqlCommand = AccountingQuery.UpdateBankConflictHeaderSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            // An update returns the code it was given, so insert and update both hand the header
            // code back in ReturnValue.
            returnValue.ReturnValue = bankConflictHeader.Code.ToStringEmpty();
            returnValue.FinalMessage.Add(TextManager.GetInstance().EditBankConflictWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// حذف سرفصل مغایرت بانکی
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static async Task<ResultModel> DeleteBankConflictHeaderAsync(long code)
        {
            ResultModel returnValue = new ResultModel();

            // Codes of zero or below are rejected before any database call.
            if (code <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().BankConflictCodeNotEnteredCorrectly.Message);
                return returnValue;
            }

            var sqlParam = new { Code = code }.GetDictionary();

            // A header that already holds bank rows, entered by hand or carried from the previous
            // course, is kept.
            string sqlCommand = @" 
                SELECT (SELECT COUNT(*) FROM Hs_confilict_Riz WHERE Confilictbank_ref = @Code)
                     + (SELECT COUNT(*) FROM Hs_confilict_Beforecourse WHERE Confilictbank_ref = @Code) 
            ";
            // The count adds statement rows and rows carried from the previous course; a single
            // row of either kind blocks the delete.
            long count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SelectedRecordHasBankTurnover_DeleteImpossible.Message);
                return returnValue;
            }

            string sqlLog = GeneralQuery.InsertLogSql("Hs_ConfilictBank", "Code", null, "Del", TextManager.GetInstance().DeleteBankConflict, "@Code", sqlParam);
            // The log statement runs in the same batch after the delete and records the removed
            // code from @Code.
            sqlCommand = " DELETE FROM Hs_ConfilictBank WHERE Code = @Code " + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteBankConflictWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// لیست الگوهای فایل مغایرت بانکی
        /// </summary>
        /// <returns></returns>
        public static async Task<List<ComboItemSharedModel>> GetBankConflictTemplateListAsync()
        {
            // Each template's code is returned as text for the combo items, together with its
            // name.
            string sqlCommand = " SELECT Code = CAST(Code AS varchar), Name FROM Hs_ConfilictBank_Patern ORDER BY Code ";
            var result = await DataAccess.GetTempDataSetAsync<ComboItemSharedModel>(GetConnection(), sqlCommand);
            return result;
        }

        /// <summary>
        /// ثبت گردش دستی بانک (صورتحساب بانک) از یک تاریخ به بعد
        /// </summary>
        /// <param name="manualBankTurnoverList"></param>
        /// <param name="fromDate">ردیف های از این تاریخ به بعد با لیست جایگزین می شوند</param>
        /// <param name="conflictBankCode"></param>
        /// <returns></returns>
        public static async Task<ResultModel> SaveManualBankTurnoverListAsync(List<ManualBankTurnoverModel> manualBankTurnoverList, string fromDate, long conflictBankCode)
        {
            ResultModel returnValue = new ResultModel();

            // The header code is checked first, because the start date below is read from that
            // header.
            if (conflictBankCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().BankConflictCodeNotEnteredCorrectly.Message);
                return returnValue;
            }

            // A fromDate that does not convert to a system date is rejected before any query runs.
            DateTime? fromDateEn = fromDate.GetSystemDate();
            if (fromDateEn == null)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ConflictDateNotValid.Message);
                return returnValue;
            }

            // A missing header and a header without a start date both give null here and share the
            // same message.
            DateTime? startDate = (await DataAccess.GetSqlResultAsync(GetConnection(),
                " SELECT Start_DateM FROM Hs_ConfilictBank WHERE Code = @Code", new { Code = conflictBankCode })).ToDateTime();
            if (startDate == null)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().StartConflictDateNotEnteredCorrectlyInBankDefinition.Message);
                return returnValue;
            }

            // Only the date parts are compared, so a fromDate on the same day as the start of
            // reconciliation is accepted, while any earlier day is rejected.
            if (fromDateEn.Value.Date < startDate.Value.Date)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ConflictDateNotValid.Message);
                return returnValue;
            }

            // This dictionary serves the check queries and the final batch; each row's parameters
            // are added to it inside the loop.
            var sqlParam = new Dictionary<string, object>
            {
                { "ConflictBankCode", conflictBankCode },
                { "FromDate", fromDateEn }
            };

            // Rows from the date onward are replaced, so none of them may already take part in a
            // reconciliation.
            string sqlCommand = @" 
                SELECT COUNT(*) 
                  FROM Hs_confilict_Riz Rz 
                 INNER JOIN Hs_LinkConfilict Li ON Li.Link_list = Rz.CodeRiz 
                 WHERE Rz.Confilictbank_ref = @ConflictBankCode 
                   AND Rz.DatePeigiriM >= @FromDate 
            ";
            // ToLong(-1) turns an unreadable count into -1, which is not above zero, so the save
            // goes on.
            long count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_NumberOf_SelectedRecordParticipatedInConflict_EditImpossible.Message, count));
                return returnValue;
            }

            // Row numbers go on from the last row kept before the date.
            long lastIndex = (await DataAccess.GetSqlResultAsync(GetConnection(),
                " SELECT ISNULL(MAX(Radif),0) FROM Hs_confilict_Riz WHERE Confilictbank_ref = @ConflictBankCode AND DatePeigiriM < @FromDate", sqlParam)).ToLong(0);

            // Nothing is executed while the batch is built: a bad row date returns before the
            // delete is ever sent, and the table stays as it was.
            var sb = new StringBuilder();
            sb.Append(@" 
                DELETE FROM Hs_confilict_Riz 
                      WHERE Confilictbank_ref = @ConflictBankCode 
                        AND DatePeigiriM >= @FromDate 
            ");

            // previousDate starts at the header's start date, so the first row is checked against
            // it and against fromDate, and each later row against the row above.
            DateTime previousDate = startDate.Value.Date;
            for (int i = 0; i < manualBankTurnoverList.Count; i++)
            {
                var item = manualBankTurnoverList[i];
                // The local date of each row is converted on its own; a row whose date does not
                // convert fails the check below with its place in the list.
                DateTime? trackingDate = item.TrackingDateLocal.GetSystemDate();

                // Each row's date must not fall before the row above it or before the start of
                // reconciliation; the message names the row by its place in the list.
                if (trackingDate == null || trackingDate.Value.Date < previousDate || trackingDate.Value.Date < fromDateEn.Value.Date)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_RowDate_CannotBeSmallerThanPreviousRowOrStartOfConflict.Message, i + 1));
                    return returnValue;
                }
                // Rows dated on the same day as the row above pass, because only an earlier date
                // is rejected.
                previousDate = trackingDate.Value.Date;

                // Every parameter name carries the row index, for example @Summery0 and @Summery1,
                // so all rows can share one batch and one dictionary.
                sb.Append($@" 
                    INSERT INTO Hs_confilict_Riz
                               (Confilictbank_ref
                               ,Radif
                               ,Summery
                               ,Debit
                               ,Credit
                               ,Mandeh
                               ,CodePeigiri
                               ,DatePeigiriM
                               ,Description)
                         VALUES
                               (@ConflictBankCode
                               ,@Index{i}
                               ,@Summery{i}
                               ,@Debit{i}
                               ,@Credit{i}
                               ,@Remained{i}
                               ,@TrackingCode{i}
                               ,@TrackingDate{i}
                               ,@Description{i})
                ");

                // Row numbers continue from the last kept row: if rows before fromDate end at
                // Radif 7, a list of three rows is numbered 8, 9 and 10. With no earlier rows,
                // ISNULL gives 0 and numbering starts at 1.
                sqlParam.Add("Index" + i, lastIndex + i + 1);
                sqlParam.Add("Summery" + i, item.Summery);
                sqlParam.Add("Debit" + i, item.Debit);
                sqlParam.Add("Credit" + i, item.Credit);
                // The balance is stored as the caller sent it; nothing here recomputes it from
                // Debit and Credit.
                sqlParam.Add("Remained" + i, item.Remained);
                sqlParam.Add("TrackingCode" + i, item.TrackingCode);
                sqlParam.Add("TrackingDate" + i, trackingDate);
                sqlParam.Add("Description" + i, item.Description);
            }

            // The log entry is tied to the header code, and fromDate is added to its text so the
            // entry shows where the replaced range began.
            string sqlLog = GeneralQuery.InsertLogSql("Hs_confilict_Riz", "Confilictbank_ref", null, "Ins",
                TextManager.GetInstance().InsertBankTurnoverList + " : " + fromDate, "@ConflictBankCode", sqlParam);

            // An empty list still runs the delete, so it clears every statement row from fromDate
            // onward and inserts none.
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sb.ToString() + sqlLog, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertBankTurnoverListWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// لیست گردش دفتر بانک (اقلام سند و اقلام باز دوره قبل)
        /// </summary>
        /// <param name="conflictBankCode"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <param name="passState">null همه، true فقط ردیف های دارای رابطه، false فقط ردیف های بدون رابطه</param>
        /// <returns></returns>
        public static async Task<List<ArticleBankTurnoverModel>> GetArticleBankTurnoverListAsync(
                                            long conflictBankCode, string fromDate, string toDate, bool? passState)
        {
            // Empty dates fall back to the bounds of the logged-in user's current fiscal year, so
            // an open range lists the whole year.
            if (fromDate.IsEmpty())
                fromDate = ConstManager.LoginInfo.CurrentYearFromDate;
            if (toDate.IsEmpty())
                toDate = ConstManager.LoginInfo.CurrentYearToDate;
            // passState picks the SQL variant: all rows, only rows already in a relation, or only
            // rows without one.
            string sqlCommand = AccountingQuery.GetArticleBankTurnoverListSql(passState);

            var result = await DataAccess.GetTempDataSetAsync<ArticleBankTurnoverModel>(GetConnection(), sqlCommand,
                new
                {
                    ConflictBankCode = conflictBankCode,
                    ToDate = toDate.GetSystemDate(),
                    FromDate = fromDate.GetSystemDate()
                });

            // Each row gets its local tracking date for display, and a row with no tracking date
            // keeps null.
            foreach (var item in result)
            {
                item.TrackingDateLocal = item.TrackingDate?.GetSystemDate();
            }

            return result;
        }

        /// <summary>
        /// ایجاد رابطه مغایرت بانکی بین ردیف های صورتحساب بانک و ردیف های دفتر
        /// </summary>
        /// <param name="manualBankTurnoverCodeList">ردیف های صورتحساب بانک</param>
        /// <param name="articleBankTurnoverCodeList">ردیف های دفتر</param>
        /// <param name="isOneWay">رابطه یک طرفه: ردیف های هر طرف بدون طرف دیگر با هم تسویه می شوند</param>
        /// <returns></returns>
        public static async Task<ResultModel> SaveBankConflictRelationAsync(List<long> manualBankTurnoverCodeList, List<long> articleBankTurnoverCodeList, bool isOneWay)
        {
            ResultModel returnValue = new ResultModel();
            // Null lists are treated as empty, so only the total count decides whether anything
            // was selected.
            manualBankTurnoverCodeList ??= new List<long>();
            articleBankTurnoverCodeList ??= new List<long>();

            if (manualBankTurnoverCodeList.Count + articleBankTurnoverCodeList.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoDocumentSelectedForOperation.Message);
                return returnValue;
            }

            // A one-way relation settles rows of one table among themselves.
            if (isOneWay && manualBankTurnoverCodeList.Count > 0 && articleBankTurnoverCodeList.Count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InsertOnewayRelationshipAtTheSameTimeATableMustBeSelected.Message);
                return returnValue;
            }

            // An empty side is sent as a single -1 so its IN clause always receives one value; the
            // real, possibly empty lists are still used for the inserts below.
            var sqlParam = new Dictionary<string, object>
            {
                { "ManualCodeList", manualBankTurnoverCodeList.Count > 0 ? manualBankTurnoverCodeList : new List<long> { -1 } },
                { "ArticleCodeList", articleBankTurnoverCodeList.Count > 0 ? articleBankTurnoverCodeList : new List<long> { -1 } }
            };

            // A row already taken into another relation cannot be taken again.
            string sqlCommand = @" 
                SELECT COUNT(*) 
                  FROM Hs_LinkConfilict 
                 WHERE Link_list IN @ManualCodeList 
                    OR Link_Daftar IN @ArticleCodeList 
            ";
            // The count covers both sides at once, so one statement row or ledger row that is
            // already linked rejects the whole relation.
            long count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_NumberOf_SelectedRecordParticipatedInConflict_EditImpossible.Message, count));
                return returnValue;
            }

            sqlCommand = @" 
                SELECT Debit = ISNULL(SUM(Debit),0)
                      ,Credit = ISNULL(SUM(Credit),0) 
                  FROM Hs_confilict_Riz 
                 WHERE CodeRiz IN @ManualCodeList 
            ";
            // ISNULL returns zero sums when no rows match, so a side with nothing selected counts
            // as 0 debit and 0 credit.
            var listSum = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand, sqlParam);
            decimal listDebit = DataAccess.GetFieldValue(listSum, "Debit", 0).ToDecimal();
            decimal listCredit = DataAccess.GetFieldValue(listSum, "Credit", 0).ToDecimal();

            sqlCommand = @" 
                SELECT Debit = ISNULL(SUM(Badahkar),0)
                      ,Credit = ISNULL(SUM(Bastankar),0) 
                  FROM TblDetail 
                 WHERE Code IN @ArticleCodeList 
            ";
            // Ledger amounts come from Badahkar and Bastankar of TblDetail, matched by the
            // selected ledger row codes.
            var officeSum = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand, sqlParam);
            decimal officeDebit = DataAccess.GetFieldValue(officeSum, "Debit", 0).ToDecimal();
            decimal officeCredit = DataAccess.GetFieldValue(officeSum, "Credit", 0).ToDecimal();

            // One-way example: statement rows with debits totalling 300 and credits totalling 300
            // pass, because the unselected ledger side is 0 against 0. Two-way example: statement
            // credits of 1000 need ledger debits of 1000, and statement debits of 0 need ledger
            // credits of 0.
            if (isOneWay)
            {
                // One-way: the rows chosen on each side must settle among themselves.
                if (listDebit != listCredit)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SumOfCreditorAndDebtorAmountOfListNotEqual.Message);
                    return returnValue;
                }
                if (officeDebit != officeCredit)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SumOfCreditorAndDebtorAmountOfOfficeNotEqual.Message);
                    return returnValue;
                }
            }
            else
            {
                // Two-way: a deposit in the bank statement (credit of the list) is a debit of the
                // bank account in the ledger, and the other way round.
                if (listCredit != officeDebit)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SumOfCreditorListAndDebtorOfficeAreNotEqual.Message);
                    return returnValue;
                }
                if (listDebit != officeCredit)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SumOfDebtorListAndCreditorOfficeAreNotEqual.Message);
                    return returnValue;
                }
            }

            // All rows of one relation share one link code.
            var sb = new StringBuilder();
            // The link code is computed inside the same batch as the inserts: with an existing
            // maximum of 41 the new relation gets 42, and an empty table gives 1.
            sb.Append(" DECLARE @LinkCode bigint = (SELECT ISNULL(MAX(CodeLink),0)+1 FROM Hs_LinkConfilict) ");
            for (int i = 0; i < manualBankTurnoverCodeList.Count; i++)
            {
                // Each selected row gets its own link row under the shared code; statement rows
                // fill Link_list and ledger rows fill Link_Daftar, which is what the earlier
                // checks search.
                sb.Append($" INSERT INTO Hs_LinkConfilict (CodeLink, Link_list) VALUES (@LinkCode, @ManualCode{i}) ");
                sqlParam.Add("ManualCode" + i, manualBankTurnoverCodeList[i]);
            }
            for (int i = 0; i < articleBankTurnoverCodeList.Count; i++)
            {
                sb.Append($" INSERT INTO Hs_LinkConfilict (CodeLink, Link_Daftar) VALUES (@LinkCode, @ArticleCode{i}) ");
                sqlParam.Add("ArticleCode" + i, articleBankTurnoverCodeList[i]);
            }

            string sqlLog = GeneralQuery.InsertLogSql("Hs_LinkConfilict", "CodeLink", null, "Ins", TextManager.GetInstance().InsertBankConflictRelation, "@LinkCode", sqlParam);
            sb.Append(sqlLog);
            // The final SELECT makes the new link code the batch's result, and it is returned to
            // the caller in ReturnValue.
            sb.Append(" SELECT @LinkCode ");

            var linkCode = await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sb.ToString(), sqlParam);

            returnValue.ReturnValue = linkCode.ToStringEmpty();
            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertBankConflicRelationtWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// حذف رابطه های مغایرت بانکی
        /// </summary>
        /// <param name="linkCodeList"></param>
        /// <returns></returns>
        public static async Task<ResultModel> DeleteBankConflictRelationAsync(List<long> linkCodeList)
        {
            ResultModel returnValue = new ResultModel();

            // A null or empty list is rejected before any SQL is built.
            if (linkCodeList == null || linkCodeList.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoDocumentSelectedForOperation.Message);
                return returnValue;
            }

            var sqlParam = new Dictionary<string, object>
            {
                { "LinkCodeList", linkCodeList }
            };

            // Many links can go in one call, so the log has no single record to point at; it gets
            // "-1", and the codes are joined into its text, for example ": 4,9".
            string sqlLog = GeneralQuery.InsertLogSql("Hs_LinkConfilict", "CodeLink", null, "Del",
                TextManager.GetInstance().DeleteBankConflictRelation + " : " + linkCodeList.Join(","), "-1", sqlParam);
            // All rows of each listed link are removed, on both sides, which frees those statement
            // and ledger rows for new relations and lets statement rows from their date onward be
            // replaced again.
            string sqlCommand = " DELETE FROM Hs_LinkConfilict WHERE CodeLink IN @LinkCodeList " + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteRelationtWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// Checks run in a fixed order (MoainCode, TafsilCode, then the start date) and stop at the
        /// first failure. When all pass, the fresh ResultModel is returned unchanged for the caller
        /// to fill in.
        /// </summary>
        private static ResultModel ValidationBankConflictHeader(BankConflictHeaderParamModel bankConflictHeader)
        {
            ResultModel returnValue = new ResultModel();

            if (bankConflictHeader.MoainCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().MoainBankCodeNotSelected.Message);
                return returnValue;
            }

            if (bankConflictHeader.TafsilCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TafsilBankCodeNotSelected.Message);
                return returnValue;
            }

            if (bankConflictHeader.StartDateLocal.GetSystemDate() == null)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().StartConflictDateNotEnteredCorrectly.Message);
                return returnValue;
            }

            return returnValue;
        }

        #endregion
    }
}
