/*
 * Handles the data access for an accounting chart: a dashboard summary, standard descriptions, and
 * the Group, Kol, Moain and Tafsil levels. Reads build SQL text through AccountingQuery and bind
 * values from anonymous objects or dictionaries. They then map rows with
 * DataAccess.GetTempDataSetAsync or read one scalar with GetSqlResultAsync. Each write first
 * validates and returns a ResultModel with Result false and an error message on the first failed
 * check; otherwise it appends the text from GeneralQuery.InsertLogSql to its change statement and
 * sends both in one ExecuteCommandWithTranAsync call. Fiscal year, branch and user come from
 * ConstManager.LoginInfo, and every database call takes its connection from GetConnection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Utils;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Utils;
using Microsoft.Extensions.Logging;

namespace RalroZo.Dal
{
    public partial class AccountingServices : BaseService
    {
        #region dashboard
        /// <summary>
        /// Computes the bank and cash balances with a wrapped balance query, then reads one
        /// dashboard row and copies both balances and local forms of the last bank and cash dates
        /// onto it.
        /// </summary>
        public static async Task<DashBoardDataModel> GetDashBoardDataAsync()
        {
            long year = ConstManager.LoginInfo.CurrentYear;
            // The two group codes come from the LinkHesab settings. Each is bound as @MoainCode in
            // the balance query and again as BankGroup or CashGroup in the dashboard query, so
            // both queries filter on the same codes.
            string bankGroup = await GeneralServices.GetKeyValueAsync("LinkHesab", "Bankha_Group", false);
            string cashGroup = await GeneralServices.GetKeyValueAsync("LinkHesab", "Sandoog_Group", false);

            string sqlCommand = AccountingQuery.GetAccBrowsingTafsilLevelSql();
            // The placeholders are plain text markers, so they must be replaced before the text is
            // wrapped below. @@CodeMoain becomes -1, and @@@VArtikl becomes a year filter whose
            // @Year value is bound at execution.
            sqlCommand = sqlCommand.Replace("@@CodeMoain", "-1")
                                   .Replace("@@@VArtikl", " AND SalMali = @Year ");

            // The detail query becomes derived table T, and the outer query returns the sum of
            // Mondeh_Bed minus the sum of Mondeh_Bes, with NULLs counted as 0, for rows whose
            // CodeMoain matches. Example: rows with Mondeh_Bed 500 and 0 and Mondeh_Bes 0 and 200
            // give 500 − 200 = 300. When no row matches, SQL SUM yields NULL.
            sqlCommand = $@" 
                SELECT SUM(ISNULL(Mondeh_Bed,0))-SUM(ISNULL(Mondeh_Bes,0)) 
                  FROM (
                        {sqlCommand}
                       )T 
                 WHERE CodeMoain = @MoainCode 
            ";

            // The same text runs twice and only @MoainCode differs. The raw scalars are kept as
            // object and converted with ToDecimal only after the dashboard row has been read.
            object bankRemained = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { Year = year, MoainCode = bankGroup });
            object cashRemained = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { Year = year, MoainCode = cashGroup });
            

            sqlCommand = AccountingQuery.GetDashBoardDataSql();

            // One range is taken from GetRangeDate for the current moment and one for a moment one
            // month earlier. AddMonths clamps to the month's last day, so calling it on the 31st
            // lands on the 30th or the 28th/29th of the previous month.
            var (fromDateCurrent, toDateCurrent) = GetRangeDate(DateTime.Now);
            var (fromDateLast, toDateLast) = GetRangeDate(DateTime.Now.AddMonths(-1));
            
            var sqlParam = new
            {
                Year = year,
                FromDateCurrent = fromDateCurrent,
                ToDateCurrent = toDateCurrent,
                FromDateLast = fromDateLast,
                ToDateLast = toDateLast,
                BankGroup = bankGroup,
                CashGroup = cashGroup,
                BranchCode = ConstManager.LoginInfo.BranchCode,
                CheckUserCode = ConstManager.LoginInfo.UserCode
            };

            // Only the first row of the result is used; the balances and local dates below are
            // written onto that row after the query.
            var result = (await DataAccess.GetTempDataSetAsync<DashBoardDataModel>(
                GetConnection(), sqlCommand, sqlParam)).FirstOrDefault();

            // The conversion runs only when the source date is present; otherwise the local field
            // stays null through the ?. operator.
            result.LastBankDateLocal = result.LastBankDate?.GetSystemDate();
            result.LastCashDateLocal = result.LastCashDate?.GetSystemDate();
            result.BankRemained = bankRemained.ToDecimal();
            result.CashRemained = cashRemained.ToDecimal();
                                    
            return result;
        }
        #endregion
        #region standard_summery

        /// <summary>
        /// Returns the next free code for a level, either under a parent code refCode or, for
        /// groups, across the table. The number is computed in SQL as a maximum plus one or by the
        /// dbo.newfield function.
        /// </summary>
        public static async Task<long> GetNewCodeAsync(EnumManager.AccountingLevels level, long refCode)
        {
            // Group: highest Code below 900 plus one, so codes of 900 and above never drive
            // numbering, and an empty range gives 1. Kol: refCode is followed by "00" for the
            // lower bound and refCode+1 by "00" for the upper one, both cut to three characters.
            // For refCode 1 that is 100 < Code < 200, giving 101 when empty or 106 after 105.
            // Hazine and Project share the VTafzili4 source. refCode is placed into the text, not
            // bound.
            var sqlCommand = level switch
            {
                EnumManager.AccountingLevels.Group => @" 
                    SELECT ISNULL(MAX(Code),0)+1 
                      FROM HESAB_GROUPS 
                     WHERE Code < 900 
                ",

                EnumManager.AccountingLevels.Kol => $@" 
                    SELECT Code = ISNULL(MAX(Code),{refCode.ToString()}{"00".Left(3)})+1 
                      FROM TblKol 
                     WHERE Code > {refCode.ToString()}{"00".Left(3)} 
                       AND Code < {((refCode+1).ToString()+"00").Left(3)}
                ",

                EnumManager.AccountingLevels.Moain => $@" 
                    SELECT Code=dbo.newfield ('TblMoain',0,{refCode}) 
                ",

                EnumManager.AccountingLevels.Tafsil => $@" 
                    SELECT Code=dbo.newfield ('VTafzili3',0,{refCode}) 
                ",

                EnumManager.AccountingLevels.Hazine or EnumManager.AccountingLevels.Project => $@" 
                    SELECT Code=dbo.newfield ('VTafzili4',0,{refCode}) 
                ",

                _ => "-1"
            };

            // The query returns one scalar, which ToLong(-1) converts to the long that is
            // returned.
            long result = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToLong(-1);

            return result;
        }

        /// <summary>
        /// Pages the standard descriptions, optionally for one Moain. Grid filter and sort are
        /// translated first, and the sort defaults to Code DESC.
        /// </summary>
        public static async Task<List<StandardSummeryViewModel>> GetStandardSummeryListAsync(long? moainCode, int pageNo, string filter, string sort)
        {
            filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
            sort = AppTools.GetGridSort(sort, "Code DESC", null);
            string sqlCommand = AccountingQuery.GetStandardSummeryListSql(moainCode);
            var result = await DataAccess.GetTempDataSetAsync<StandardSummeryViewModel>(GetConnection(),
                                                        sqlCommand, pageNo, sort, filter, "*", new { MoainCode = moainCode });
            // Rows stored without a MoainCode get the AllMoains text as their MoainName, so the
            // grid shows a label instead of an empty cell.
            result.Where(item => item.MoainCode == null).ToList().ForEach(item => item.MoainName = TextManager.GetInstance().AllMoains);
            return result;
        }

        public static async Task<ResultModel> InsertStandardSummeryAsync(long? moainCode, string summery)
        {
            var returnValue = new ResultModel();
            // An empty description is rejected before any SQL is built, and nothing is written.
            if (summery.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseEnterDescription.Message);
                return returnValue;
            }

            var sqlParam = new
            {
                Summery = summery,
                MoainCode = moainCode
            };

            // The log key is the text -1 when moainCode is null, because null has no string form
            // to record.
            string sqlLog = GeneralQuery.InsertLogSql("Hs_StdSummery", "CodeMoein", "",
                                                       "Ins", TextManager.GetInstance().InsertStandardSummery,
                                                       moainCode == null ? "-1" : moainCode.ToString());
            // The insert and its log text form one command string, so they are sent in a single
            // transactional call.
            string sqlCommand = AccountingQuery.InsertStandardSummerySql();
            sqlCommand += sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertStandardSummeryWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// Checks the code first and then the text, so a request with both a bad code and an empty
        /// text reports only the code error.
        /// </summary>
        public static async Task<ResultModel> UpdateStandardSummeryAsync(long code, long? moainCode, string summery)
        {
            var returnValue = new ResultModel();
            if (code <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DescriptionCodeIncorrect.Message);
                return returnValue;
            }

            if (summery.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseEnterDescription.Message);
                return returnValue;
            }

            // A dictionary is built here because the same values go both to InsertLogSql and to
            // the update command.
            var sqlParam = AppTools.GetDictionary(new
            {
                Summery = summery,
                MoainCode = moainCode,
                Code = code
            });

            // A null moainCode is logged as -1 through the ?? fallback, the same value the insert
            // path records.
            string sqlLog = GeneralQuery.InsertLogSql("Hs_StdSummery", "CodeMoein", "",
                                                     "Edit", TextManager.GetInstance().EditStandardSummery,
                                                     (moainCode ?? -1).ToString(), sqlParam);
            string sqlCommand = AccountingQuery.UpdateStandardSummerySql();
            sqlCommand += sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().EditStandardSummeryWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// Rejects a non-positive code, then deletes the description and logs it by its own Code
        /// instead of by Moain.
        /// </summary>
        public static async Task<ResultModel> DeleteStandardSummeryAsync(long code)
        {
            var returnValue = new ResultModel();
            if (code <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DescriptionCodeIncorrect.Message);
                return returnValue;
            }

            var sqlParam = new { Code = code }.GetDictionary();

            string sqlLog = GeneralQuery.InsertLogSql("Hs_StdSummery", "Code", "",
                                                       "Del", TextManager.GetInstance().DeleteStandardSummery,
                                                       code.ToString(), sqlParam);
            string sqlCommand = AccountingQuery.DeleteStandardSummerySql();
            sqlCommand += sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteStandardSummeryWasSuccessful);
            return returnValue;
        }


        #endregion
        #region acc_group

        /// <summary>
        /// ValidationGroupAsync runs in Insert mode, and its ResultModel is returned unchanged when
        /// Result is false. On success, the same object receives the final message and ReturnValue.
        /// </summary>
        public static async Task<ResultModel> InsertGroupAsync(CodeNameModel group)
        {
            var returnValue = await ValidationGroupAsync(group, EnumManager.OperationMode.Insert);
            if (returnValue.Result.Not()) return returnValue;
            
            var sqlParam = group.GetDictionary();
            // Passes the parameter name @Code as the log key rather than a literal, so the key
            // takes the value bound from sqlParam.
            string sqlLog = GeneralQuery.InsertLogSql("Hesab_Groups", "Code", "",
                                                       "Ins", TextManager.GetInstance().InsertAccountGroup,
                                                       "@Code", sqlParam);
            string sqlCommand = AccountingQuery.InsertGroupSql();
            sqlCommand += sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_AccountGroup_InsertSuccessfully, group.Name));
            // ReturnValue is "code|name", for example "3|name", for the caller to split on the
            // bar.
            returnValue.ReturnValue = group.Code.ToString() + "|" + group.Name;
            return returnValue;
        }

        /// <summary>
        /// Same sequence as InsertGroupAsync, but with Update-mode validation, the update statement
        /// and an Edit log entry.
        /// </summary>
        public static async Task<ResultModel> UpdateGroupAsync(CodeNameModel group)
        {
            var returnValue = await ValidationGroupAsync(group, EnumManager.OperationMode.Update);
            if (returnValue.Result.Not()) return returnValue;

            var sqlParam = group.GetDictionary();
            string sqlLog = GeneralQuery.InsertLogSql("Hesab_Groups", "Code", "",
                                                       "Edit", TextManager.GetInstance().EditAccountGroup,
                                                       "@Code", sqlParam);
            string sqlCommand = AccountingQuery.UpdateGroupSql();
            sqlCommand += sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_AccountGroup_EditSuccessfully, group.Name));
            returnValue.ReturnValue = group.Code.ToString() + "|" + group.Name;
            return returnValue;
        }

        /// <summary>
        /// Deletes a group only when the code is positive and no Kol row references it. The
        /// parameter dictionary is built before the code check, but it is used only after the
        /// check.
        /// </summary>
        public static async Task<ResultModel> DeleteGroupAsync(long code)
        {
            var returnValue = new ResultModel();
            var sqlParam = new { Code = code }.GetDictionary();
            if (code <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().AccountNumberNotEntered.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Any Tblkol row with this Code_Group blocks the delete, and the error message
            // includes the group code.
            var existing = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM Tblkol WHERE Code_Group = @Code", sqlParam)).ToLong(-1);
            if (existing > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Group_HasTotalAccount_DeleteImpossible.Message, code));
                returnValue.Result = false;
                return returnValue;
            }

            string sqlLog = GeneralQuery.InsertLogSql("Hesab_Groups", "Code", "",
                                                       "Del", TextManager.GetInstance().DeleteAccountGroup,
                                                       "@Code", sqlParam);
            string sqlCommand = @" DELETE Hesab_Groups WHERE Code = @Code ";
            sqlCommand += sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_AccountGroup_DeleteSuccessfully, code));
            return returnValue;
        }

        #endregion
        #region acc_total

        public static async Task<List<KolViewModel>> GetKolListAsync(long groupCode, string filter, string sort, int pageNo, string selectedCode, string search)
        {
            filter = AppTools.GetCriteriaFromGrid(filter, search, selectedCode, null, "Code");
            sort = AppTools.GetGridSort(sort, "Code", selectedCode);
            string sqlCommand = AccountingQuery.GetKolListSql(groupCode);

            var result = await DataAccess.GetTempDataSetAsync<KolViewModel>(GetConnection(),
                                                                sqlCommand, pageNo, sort, filter, "*", new { GroupCode = groupCode });
            return result;
        }

        /// <summary>
        /// Checks the name, then a positive code, then a code of exactly three digits, and stops at
        /// the first failure. Database checks run only when mode equals "insert" exactly. Any other
        /// value, such as "update", skips them.
        /// </summary>
        public static async Task<ResultModel> ValidationKolAsync(KolModel kol, string mode)
        {
            var returnValue = new ResultModel();
            if (kol.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TotalAccountNameNotEntered.Message);
                returnValue.Result = false;
                return returnValue;
            }

            if (kol.Code <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TotalAccountCodeNotEntered.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // A negative code never reaches this check because of the test above. 99 (two digits)
            // and 1234 (four) both fail here.
            if (kol.Code.ToString().Length != 3)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TotalAccountCodeMustBeThreeDigitAndStartWithYourGroupCode.Message);
                returnValue.Result = false;
                return returnValue;
            }

            if (mode == "insert")
            {
                // The group is the code's first digit: for 215 the query looks for group 2.
                var groupExists = (await DataAccess.GetSqlResultAsync(GetConnection(), @"SELECT COUNT(*) FROM Hesab_Groups WHERE Code = @GroupCode",
                new { GroupCode = kol.Code.ToString().Left(1) })).ToLong(-1);
                if (groupExists <= 0)
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().AccountGroupCodeInvalid.Message, kol.Code));
                    returnValue.Result = false;
                    return returnValue;
                }

                // Rejects a code already present in Tblkol, so an insert cannot duplicate a Kol
                // code.
                var existingCode = (await DataAccess.GetSqlResultAsync(GetConnection(), @"SELECT COUNT(*) FROM Tblkol WHERE Code = @Code",
                                                                         new { Code = kol.Code })).ToLong(-1);
                if (existingCode > 0)
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_TotalCode_AlreadyRegistered.Message, kol.Code));
                    returnValue.Result = false;
                    return returnValue;
                }
            }

            return returnValue;
        }

        public static async Task<ResultModel> InsertKolAsync(KolModel kol)
        {
            var returnValue = await ValidationKolAsync(kol, "insert");
            if (returnValue.Result.Not()) return returnValue;

            var sqlParam = kol.GetDictionary();
            // GroupCode is added from the code's first digit, the same digit the validation
            // checked, so the stored group agrees with the code. Update adds no such entry.
            sqlParam.Add("GroupCode", kol.Code.ToString().Left(1));

            string sqlLog = GeneralQuery.InsertLogSql("Tblkol", "Code", "",
                                                       "Ins", TextManager.GetInstance().InsertTotalAccount,
                                                       "@Code", sqlParam);
            string sqlCommand = AccountingQuery.InsertKolSql();
            sqlCommand += sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_TotalAccount_InsertSuccessfully, kol.Name));
            returnValue.ReturnValue = kol.Code.ToString() + "|" + kol.Name;
            return returnValue;
        }

        /// <summary>
        /// Validation runs in "update" mode, so only the name and three-digit checks apply. The
        /// group-existence and duplicate-code checks are skipped.
        /// </summary>
        public async static Task<ResultModel> UpdateKolAsync(KolModel kol)
        {
            var returnValue = await ValidationKolAsync(kol, "update");
            if (returnValue.Result.Not()) return returnValue;

            var sqlParam = kol.GetDictionary();

            string sqlLog = GeneralQuery.InsertLogSql("Tblkol", "Code", "",
                                                       "Edit", TextManager.GetInstance().EditTotalAccount,
                                                       "@Code", sqlParam);
            string sqlCommand = AccountingQuery.UpdateKolSql();
            sqlCommand += sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_TotalAccount_EditSuccessfully, kol.Name));
            returnValue.ReturnValue = kol.Code.ToString() + "|" + kol.Name;
            return returnValue;
        }

        /// <summary>
        /// Deletes a Kol only when the code is positive and no Moain row points to it through
        /// CodeKol. Otherwise the ResultModel names the blocking code.
        /// </summary>
        public async static Task<ResultModel> DeleteKolAsync(long code)
        {
            var returnValue = new ResultModel();
            var sqlParam = AppTools.GetDictionary(new { Code = code });
            if (code <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TotalAccountCodeNotEntered.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Any Tblmoain row with this CodeKol blocks the delete.
            var existing = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM Tblmoain WHERE CodeKol = @Code", sqlParam)).ToLong(-1);
            if (existing > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_TotalAccount_HasMoainAccount_DeleteImpossible.Message, code));
                returnValue.Result = false;
                return returnValue;
            }

            string sqlLog = GeneralQuery.InsertLogSql("Tblkol", "Code", "",
                                                     "Del", TextManager.GetInstance().DeleteTotalAccount,
                                                     "@Code", sqlParam);
            string sqlCommand = @" DELETE Tblkol WHERE Code = @Code ";
            sqlCommand += sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_TotalAccount_DeleteSuccessfully, code));
            return returnValue;
        }	
        #endregion
        #region acc_moain

        /// <summary>
        /// Pages the Moain rows of one Kol. checkActive shapes the SQL text, while year and kolCode
        /// are bound as parameters. No grid filter translation is applied, so filter is passed
        /// through as given.
        /// </summary>
        public static async Task<List<MoainLiteModel>> GetMoainListAsync(long kolCode, bool checkActive, long year, string filter, int pageNo = -1, string selectedCode = null)
        {
            string sort = "Code";
            // The sort always starts as Code, and GetGridSort receives selectedCode as well, so
            // the selected row can affect ordering.
            sort = AppTools.GetGridSort(sort, "Code", selectedCode);
            string sqlCommand = AccountingQuery.GetMoainListSql(kolCode, checkActive);

            // An empty field list is passed here, where the other list methods pass "*".
            var result = await DataAccess.GetTempDataSetAsync<MoainLiteModel>(GetConnection(),
                                                                sqlCommand, pageNo, sort, filter, "", new { Year = year, KolCode = kolCode });
            return result;
        }
        #endregion
        #region acc_tafsil
        /// <summary>
        /// Returns all group rows in one query, with no paging, filter, sort or parameters.
        /// </summary>
        public static async Task<List<GroupViewModel>> GetGroupListAsync()
        {
            string sqlCommand = AccountingQuery.GetGroupListSql();
            var result = await DataAccess.GetTempDataSetAsync<GroupViewModel>(GetConnection(), sqlCommand);
            return result;
        }
        #endregion
    }
}
