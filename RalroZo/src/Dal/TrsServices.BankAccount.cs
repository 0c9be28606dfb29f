/*
 * Data-access operations for cash desks, bank accounts and card readers, POS logs and funders. A
 * bank row with a positive ParentCode is treated as a card reader, and that choice selects the
 * messages used. Each write method follows the same path. It validates its input and returns a
 * ResultModel with Result set to false and one error message at the first failed check. It then
 * counts referencing rows where needed. Finally it builds a parameter dictionary and appends the
 * audit-log SQL from GeneralQuery.InsertLogSql to the main statement from TrsQuery, so both run as
 * one batch. Bank insert and delete open a TransactionScope on a single connection, so the
 * detail-ledger (tafsil) work done through AccountingServices commits or rolls back together with
 * the bank row.
 */
using RalroZo.Models;
using RalroZo.Utils;
using Utils;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Utils.DataAccess;
using static Utils.TextExtensions;
using static Utils.TeamTools;

namespace RalroZo.Dal
{
    public partial class TrsServices : BaseService 
    {
        #region Cashdesk

        /// <summary>
        /// Deletion is refused when the code is not positive or when any Trs_Rizsanad row refers to
        /// this cash desk through CodeSandog. Otherwise the delete and its log entry run together
        /// through ExecuteCommandWithTranAsync.
        /// </summary>
        public static async Task<ResultModel> DeleteCashDeskAsync(long code)
        {
            var returnValue = new ResultModel();
            if (code <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CashDeskCodeNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }
            // The code is bound as the @Code parameter; it is not spliced into the SQL text.
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), $"SELECT COUNT(*) FROM Trs_Rizsanad WHERE CodeSandog = @Code", new { Code = code }))
                .ToLong(-1);
            if (count > 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ForCashDesk_IssuedReceivePaymentDocument_DeleteImpossible.Message);
                returnValue.Result = false;
                return returnValue;
            }
            // One dictionary serves both the delete statement and the log SQL, so the "@Code"
            // named in the log call resolves to the same value that is deleted.
            var sqlParam = new { Code = code }.GetDictionary();
            var sqlLog = GeneralQuery.InsertLogSql("Khz_Sandogh", "Code", null, "Del", TextManager.GetInstance().DeleteCashDesk, "@Code", sqlParam);
            // The log SQL is concatenated after the delete, so both execute in one command inside
            // the method's transaction.
            var sqlCommand = TrsQuery.DeleteCashDeskSql() + sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand: sqlCommand, param: sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteOperationWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// currencyCode goes both into the SQL builder and into the parameters. The branch and user
        /// codes come from ConstManager.LoginInfo, so the result depends on the logged-in session.
        /// A pageNo of -1 is the default passed when no page is requested.
        /// </summary>
        public static async Task<List<CashDeskModel>> GetCashDeskListAsync(long currencyCode, string filter = null, string sort = null, int pageNo = -1)
        {
            string sqlcommand = TrsQuery.GetCashDeskListSql(currencyCode);
            var sqlParam = new { BranchCode = ConstManager.LoginInfo.BranchCode, CurrencyCode = currencyCode, UserCode = ConstManager.LoginInfo.UserCode };
            var result = await DataAccess.GetTempDataSetAsync<CashDeskModel>(GetConnection(), sqlCommand: sqlcommand, filter: filter, sort: sort, pageNo: pageNo, fields: "*", param: sqlParam);
            return result;
        }

        public static async Task<CashDeskParamModel> GetCashDeskAsync(long code)
        {
            string sqlCommand = TrsQuery.GetCashDeskSql();
            // Only the first matching row is used; when there is none, the method returns null.
            var result = (await DataAccess.GetTempDataSetAsync<CashDeskParamModel>(GetConnection(),
                sqlCommand: sqlCommand,
                param: new { Code = code })).FirstOrDefault();
            return result;
        }
        #endregion

        #region Bank

        /// <summary>
        /// Handles both bank accounts and card readers. The checks run in this order: duplicate
        /// code, name, ledger or currency (bank accounts only), and the parent requirement for
        /// PosType 1. A Code of 0 or less skips the duplicate lookup. bank.Code is still passed to
        /// InsertBankAccountSql, which builds the statement from it.
        /// </summary>
        public static async Task<ResultModel> InsertBankAccountAsync(BankParamModel bank)
        {
            var returnValue = new ResultModel();
            // The duplicate lookup runs only when the caller supplies an explicit positive code.
            if (bank.Code > 0)
            {
                var count = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM Bank WHERE Code = @Code", new { Code = bank.Code }))
                    .ToLong(-1);
                if (count > 0)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnteredCodeIsDuplicate.Message);
                    return returnValue;
                }
            }

            if (bank.Name.IsEmpty())
            {
                returnValue.Result = false;
                // The ParentCode test picks between the card-reader and the bank-account wording
                // of the same error.
                returnValue.ErrorMessage.Add(bank.ParentCode.ToLong(-1) > 0 ?
                    ErrorManager.GetInstance().EnteredCardReaderName.Message : ErrorManager.GetInstance().EnterBankAccountNameCorrectly.Message);
                return returnValue;
            }

            // Applies only to bank accounts (no parent), which need a positive TafsilCode or
            // TafsilCurrencyCode. For example, ParentCode 0, TafsilCode 0 and TafsilCurrencyCode 0
            // fails here. With TafsilCurrencyCode 2 the check passes, and a ledger account in
            // currency 2 is created below.
            if (bank.ParentCode.ToLong(-1) <= 0 && bank.TafsilCode <= 0 && bank.TafsilCurrencyCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterCurrencyTypeCorrectly.Message);
                return returnValue;
            }

            // A PosType of 1 needs a parent bank. The same rule is repeated in
            // UpdateBankAccountAsync.
            if (bank.PosType == 1 && bank.ParentCode.ToLong(-1) <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseSelectBankAndBranchCurrently.Message);
                return returnValue;
            }
            // Async flow is enabled so the awaited calls below stay inside the ambient
            // transaction. The ledger insert and the bank insert share the one opened connection,
            // and the scope has a one-hour timeout.
            using (var transaction = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Required, System.TimeSpan.FromHours(1), System.Transactions.TransactionScopeAsyncFlowOption.Enabled))
            using (var connection = GetConnection())
            {
                await connection.OpenAsync();

                //ید حساب تفصیل
                if (bank.ParentCode.ToLong(-1) <= 0 && bank.TafsilCode.ToLong(-1) <= 0)
                {
                    // Runs only for a bank account that has no ledger account yet. The group comes
                    // from TafsilGroupCode, and the name is the bank's name. When
                    // TafsilCurrencyCode is not positive, the currency falls back to the login's
                    // base currency.
                    var tafsil = new HsTafsil
                    {
                        CodeTafsilGroup = bank.TafsilGroupCode.ToLong(-1),
                        CodeArz = bank.TafsilCurrencyCode.ToLong(-1) <= 0 ? ConstManager.LoginInfo.BaseCurrencyCode : bank.TafsilCurrencyCode.ToLong(-1),
                        Name = bank.Name,
                    };

                    // The ledger account's new code is copied into bank.TafsilCode before the
                    // parameter dictionary is built at the next step, so the bank row stores it.
                    var tafsilReturnValue = await AccountingServices.InsertTafsilServiceAsync(tafsil, connection);
                    // On failure the method returns without calling Complete, so disposing the
                    // scope rolls the ledger insert back; the ledger insert's result, with its
                    // messages, is returned.
                    if (tafsilReturnValue.Result)
                        bank.TafsilCode = tafsil.Code;
                    else
                        return tafsilReturnValue;
                }
                // The dictionary must be built after TafsilCode is assigned above; built earlier,
                // the bank row would not receive the new ledger code.
                var sqlParam = AppTools.GetDictionary(bank);
                // The log entry for this insert is keyed by @MaxCode, whereas the update and
                // delete logs use @Code.
                var sqlLog = GeneralQuery.InsertLogSql("Bank", "Code", null, "Ins", TextManager.GetInstance().IsertBank, "@MaxCode", sqlParam);
                var sqlCommand = TrsQuery.InsertBankAccountSql(bank.Code) + sqlLog;
                // The batch is run for a scalar result, which the method hands back as ReturnValue
                // in string form.
                var code = await DataAccess.GetSqlResultAsync(connection, sqlCommand: sqlCommand, param: sqlParam);
                returnValue.FinalMessage.Add(string.Format(bank.ParentCode.ToLong(-1) > 0 ?
                    TextManager.GetInstance().Format_CardReader_InsertSuccessfully : TextManager.GetInstance().Format_Bank_InsertSuccessfully, bank.Name));
                returnValue.ReturnValue = code.ToString();
                // Complete is reached only when every step succeeded. An exception before this
                // point disposes the scope uncompleted, which undoes both the ledger insert and
                // the bank insert.
                transaction.Complete();
            }
            return returnValue;
        }
        /// <summary>
        /// Validates the code, the name and the PosType-1 parent rule, then runs the update and its
        /// log in one transactional batch. There is no currency check and no ledger change here.
        /// The caller's code is returned as ReturnValue.
        /// </summary>
        public static async Task<ResultModel> UpdateBankAccountAsync(BankParamModel bank)
        {
            ResultModel returnValue = new ResultModel();
            if (bank.Code <= 0)
            {
                returnValue.Result = false;
                // A code of 0 or less cannot identify a row to edit; the error wording depends on
                // whether a parent is set.
                returnValue.ErrorMessage.Add(bank.ParentCode.ToLong(-1) > 0 ?
                    ErrorManager.GetInstance().CardReaderCodeNotEnteredForEdit.Message : ErrorManager.GetInstance().BankCodeNotEnteredForEdit.Message);
                return returnValue;
            }

            if (bank.Name.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(bank.ParentCode.ToLong(-1) > 0 ?
                    ErrorManager.GetInstance().EnteredCardReaderNameCorrectly.Message : ErrorManager.GetInstance().EnteredBankAccountNameCorrectly.Message);
                return returnValue;
            }

            if (bank.PosType == 1 && bank.ParentCode.ToLong(-1) <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseSelectBankAndBranchCurrently.Message);
                return returnValue;
            }
            var sqlParam = AppTools.GetDictionary(bank);
            var sqlLog = GeneralQuery.InsertLogSql("Bank", "Code", null, "Edit", TextManager.GetInstance().EditBank, "@Code", sqlParam);
            var sqlCommand = TrsQuery.UpdateBankAccountSql() + sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            returnValue.FinalMessage.Add(string.Format(bank.ParentCode.ToLong(-1) > 0 ?
                    TextManager.GetInstance().Format_CardReader_EditSuccessfully : TextManager.GetInstance().Format_Bank_EditSuccessfully, bank.Name));
            returnValue.ReturnValue = bank.Code.ToString();
            return returnValue;
        }

        /// <summary>
        /// Deletion is blocked, in this order, by: a non-positive code, any card reader whose
        /// parent is this bank, no such row, use in Trs_Rizsanad through Codebank, and cheque books
        /// in DASTACHAK. Only after all checks pass are the bank row and its ledger account deleted
        /// together.
        /// </summary>
        public static async Task<ResultModel> DeleteBankAccountAsync(long bankCode)
        {
            var returnValue = new ResultModel();
            if (bankCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().BankCodeNotEnteredCorrectly.Message);
                return returnValue;
            }

            //---بررسی عدم استفاده کارتخوان توسط بانک
            string sqlcommand = @"
                                SELECT ka.Name 
                                FROM BANK Bn 
                                INNER JOIN BANK ka ON ka.ParentCode = Bn.Code 
                                WHERE Bn.Code = @Code";
            // posName holds the single value GetSqlResultAsync returns for the join. Any non-empty
            // value blocks deletion, and that name is placed into the message.
            var posName = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlcommand, new { Code = bankCode })).ToStringEmpty();
            if (posName.IsNotEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(
                    ErrorManager.GetInstance().Format_ForAccountDefineCardReader_DeleteImpossible.Message, posName));
                return returnValue;
            }

            //---دریافت پارامترها
            var data = await DataAccess.GetTempDataSetAsync(GetConnection(),
                "SELECT ParentCode, Name, TafsilCode=HesabNaghdi FROM Bank WHERE Code = @Code", param: new { Code = bankCode });

            // A null or empty result both mean no row has this code.
            if ((data?.Count ?? 0) == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().BankOrCardReaderNotExist.Message);
                return returnValue;
            }

            //بررسی عدم استفاده بانک در اسناد دریافت و پرداخت
            sqlcommand = "SELECT COUNT(*) FROM Trs_Rizsanad WHERE Codebank = @Code";
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlcommand, new { Code = bankCode })).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().BankAccountHasBeenUsedInPaymentReceiptDocuments_DeleteImpossible.Message);
                return returnValue;
            }

            //بررسی عدم استفاده بانک در دسته چک
            sqlcommand = "SELECT COUNT(*) FROM DASTACHAK WHERE Code_bank = @Code";
            count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlcommand, new { Code = bankCode })).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().BankAccountChequeBook_DeleteImpossible.Message);
                return returnValue;
            }
            // The checks above run outside this scope; only the two deletions are transactional.
            using (var transaction = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Required, System.TimeSpan.FromHours(1), System.Transactions.TransactionScopeAsyncFlowOption.Enabled))
            using (var connection = GetConnection())
            {
                await connection.OpenAsync();
                // The values come from the first row of the data read earlier. TafsilCode is the
                // alias for the HesabNaghdi column, so the stored ledger account is the one
                // deleted.
                var parentCode = DataAccess.GetFieldValue(data, "ParentCode", 0).ToLong(-1);
                var tafsilCode = DataAccess.GetFieldValue(data, "TafsilCode", 0).ToLong(-1);
                var bankName = DataAccess.GetFieldValue(data, "Name", 0).ToStringEmpty();

                //----حذف بانک
                var sqlParam = new { Code = bankCode }.GetDictionary();
                var sqlLog = GeneralQuery.InsertLogSql("Bank", "Code", null, "Del", TextManager.GetInstance().DeleteBank, "@Code", sqlParam);
                sqlcommand = @" 
                                    DELETE BANK WHERE Code = @Code 
                                    " + sqlLog;
                // The bank row is removed before its ledger account, on the same connection, so
                // both fall under the one scope.
                await DataAccess.ExecuteCommandAsync(connection, sqlCommand: sqlcommand, param: sqlParam);

                //حذف حساب تفصیل
                var returnValueTafsil = await AccountingServices.DeleteTafsilAsync(tafsilCode, connection: connection);
                // The ledger deletion's messages are added only when it reports success.
                if (returnValueTafsil.Result)
                    returnValue.FinalMessage.AddRange(returnValueTafsil.FinalMessage);
                // The success message uses parentCode from the stored row, not from caller input,
                // to choose the card-reader or bank wording.
                returnValue.FinalMessage.Add(string.Format(parentCode > 0
                    ? TextManager.GetInstance().Format_CardReader_DeleteSuccessfully : TextManager.GetInstance().Format_Bank_DeleteSuccessfully, bankName));
                returnValue.ReturnValue = bankCode.ToString();

                transaction.Complete();
            }
            return returnValue;
        }

        /// <summary>
        /// The nullable bank flag is handed to GetBankAccountListAsync's SQL builder. After
        /// loading, PosKey is set for each card reader with PosType 3 or higher. PosType 3 joins
        /// LockSerial and ServerIp with '|'; for example, ServerIp "x" gives "LockSerial|x" before
        /// CodeStringDotNet is applied. PosType 4 also appends SerialNo, AcceptorId, TerminalId and
        /// PosIpAddress, and any other type gets an empty string.
        /// </summary>
        public static async Task<List<BankModel>> GetBankAccountListAsync(bool? bank, string filter = null, string sort = null, int pageNo = -1)
        {
            string sqlcommand = TrsQuery.GetBankAccountListSql(bank);
            var result = await DataAccess.GetTempDataSetAsync<BankModel>(GetConnection(),
                sqlCommand: sqlcommand, filter: filter, sort: sort, pageNo: pageNo, fields: "*");

            //---گزینه الزام در پذیرنده های پاسارگاد
            result.Where(x => x.ParentCode > 0 && x.PosType >= 3).ToList().ForEach(x =>
            {
                // This switch must stay in step with the one in GetBankAccountAsync so that list
                // and detail produce the same key.
                x.PosKey = x.PosType switch
                {
                    3 => $"{ConstManager.LoginInfo.LockSerial}|{x.ServerIp}".CodeStringDotNet(),
                    4 => $"{ConstManager.LoginInfo.LockSerial}|{x.ServerIp}|{x.SerialNo}|{x.AcceptorId}|{x.TerminalId}|{x.PosIpAddress}".CodeStringDotNet(),
                    _ => ""
                };
            });

            return result;
        }

        /// <summary>
        /// Runs with no parameters or paging and returns code/name pairs.
        /// </summary>
        public static async Task<List<CodeNameViewModel>> GetBankCashDeskListAsync()
        {
            string sqlCommand = TrsQuery.GetBankCashDeskListSql();
            var result = await DataAccess.GetTempDataSetAsync<CodeNameViewModel>(GetConnection(),
                sqlCommand: sqlCommand);
            return result;
        }

        /// <summary>
        /// Returns null when no row matches. For a row whose ParentCode is non-null, it fills
        /// PosTypeName from ConstManager.PosTypeList by matching PosType and computes PosKey. The
        /// test here is non-null, whereas the list method requires ParentCode &gt; 0.
        /// </summary>
        public static async Task<BankModel> GetBankAccountAsync(long code)
        {
            string sqlCommand = TrsQuery.GetBankAccountSql();
            var queryResult = await DataAccess.GetTempDataSetAsync<BankModel>(GetConnection(),
                sqlCommand: sqlCommand,
                param: new { Code = code });
            // Null when no row matches the code.
            var result = queryResult.FirstOrDefault();

            if (result?.ParentCode != null)
            {
                var typeList = ConstManager.PosTypeList();
                result.PosTypeName = typeList.Find(x => x.Code == result.PosType).Name;

                // Builds the same key format as in GetBankAccountListAsync: LockSerial and the POS
                // fields joined by '|' and passed to CodeStringDotNet.
                result.PosKey = result.PosType switch
                {
                    3 => $"{ConstManager.LoginInfo.LockSerial}|{result.ServerIp}".CodeStringDotNet(),
                    4 => $"{ConstManager.LoginInfo.LockSerial}|{result.ServerIp}|{result.SerialNo}|{result.AcceptorId}|{result.TerminalId}|{result.PosIpAddress}".CodeStringDotNet(),
                    _ => ""
                };
            }
            return result;
        }
        #endregion

        #region PosLog
        public static async Task<List<PosLogModel>> GetPosLogListAsync(long posCode, string filter, string sort, int pageNo)
        {
            // The incoming filter string is replaced by the converted criteria before it reaches
            // GetTempDataSetAsync.
            filter = AppTools.GetCriteriaFromGrid(filter, fieldId: "Code");
            string sqlCommand = TrsQuery.GetPosLogListSql();
            var result = await DataAccess.GetTempDataSetAsync<PosLogModel>(GetConnection(),
                sqlCommand: sqlCommand, filter: filter, sort: sort, pageNo: pageNo, fields: "*", param: new { PosCode = posCode });
            return result;
        }
        #endregion

        #region Fund
        /// <summary>
        /// Requires a name, a positive CustomerCode and a positive MoainCode. The code is checked
        /// for duplicates only when it is supplied as a positive value. Users are bound as numbered
        /// parameters, and the new code is returned as ReturnValue.
        /// </summary>
        public static async Task<ResultModel> InsertFunderAsync(FunderParamModel funder)
        {
            var returnValue = new ResultModel();
            if (funder.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FunderNameNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (funder.CustomerCode <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FunderTarafHesabNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (funder.MoainCode <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FunderMoainNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }

            if (funder.Code > 0)
            {
                var count = (await DataAccess.GetSqlResultAsync(GetConnection(), $"SELECT COUNT(*) FROM KHZ_Tankhahdar WHERE code = @Code", new { Code = funder.Code }))
                    .ToLong(-1);
                if (count > 0)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FunderCodeIsDuplicate.Message);
                    returnValue.Result = false;
                    return returnValue;
                }
            }
            var sqlParam = AppTools.GetDictionary(funder);
            // Each user becomes UserCode0, UserCode1 and so on. For example, Users [7, 9] adds
            // UserCode0=7 and UserCode1=9, and the SQL is built with count 2 so its references
            // match. An empty list adds nothing and passes 0.
            for (int i = 0; i < funder.Users.Count; i++)
            {
                sqlParam.Add("UserCode" + i, funder.Users[i]);
            }

            var sqlLog = GeneralQuery.InsertLogSql("KHZ_Tankhahdar", "Code", null, "Ins", TextManager.GetInstance().InsertFunder, "@Code", sqlParam);
            // InsertFunderSql receives both the explicit code and the user count, so the generated
            // SQL must refer to exactly the UserCode names added above.
            var sqlCommand = TrsQuery.InsertFunderSql(funder.Code, funder.Users.Count) + sqlLog;
            // The scalar result becomes ReturnValue, converted with ToStringEmpty.
            var code = await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand: sqlCommand, param: sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().RegisterOperationWasSuccessful);
            returnValue.ReturnValue = code.ToStringEmpty();
            return returnValue;
        }
        
        /// <summary>
        /// Applies the insert checks plus a required positive code; there is no duplicate check.
        /// Users are rebound with the same numbered-parameter scheme, and UpdateFunderSql receives
        /// their count so the SQL matches.
        /// </summary>
        public static async Task<ResultModel> UpdateFunderAsync(FunderParamModel funder)
        {
            ResultModel returnValue = new ResultModel();
            if (funder.Code <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FunderCodeNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (funder.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FunderNameNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (funder.CustomerCode <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FunderTarafHesabNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (funder.MoainCode <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FunderMoainNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }
            var sqlParam = AppTools.GetDictionary(funder);
            // Parameter names must follow the same UserCode-plus-index pattern as in
            // InsertFunderAsync, because UpdateFunderSql builds its references from the count
            // alone.
            for (int i = 0; i < funder.Users.Count; i++)
            {
                sqlParam.Add("UserCode" + i, funder.Users[i]);
            }

            var sqlLog = GeneralQuery.InsertLogSql("KHZ_Tankhahdar", "Code", null, "Edit", TextManager.GetInstance().EditFunder, "@Code", sqlParam);
            var sqlCommand = TrsQuery.UpdateFunderSql(funder.Users.Count) + sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand: sqlCommand, param: sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().EditOperationWasSuccessful);
            returnValue.ReturnValue = funder.Code.ToString();
            return returnValue;
        }

        /// <summary>
        /// Deletion is blocked when any KHZ_SanadTankhah row refers to this funder through
        /// Code_Tankhah, and the code is placed into the message. Otherwise the delete and its log
        /// run as one transactional batch.
        /// </summary>
        public static async Task<ResultModel> DeleteFunderAsync(long code)
        {
            ResultModel returnValue = new ResultModel();
            if (code <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FunderCodeNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }

            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), $"SELECT COUNT(*) FROM KHZ_SanadTankhah WHERE Code_Tankhah = @Code", new { Code = code }))
                .ToLong(-1);
            if (count > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_FundCode_HasDocument_DeleteImpossible.Message, code));
                returnValue.Result = false;
                return returnValue;
            }

            // The delete statement and the log SQL share this dictionary, so the "@Code" in the
            // log resolves to the deleted funder's code.
            var sqlParam = new { Code = code }.GetDictionary();
            var sqlLog = GeneralQuery.InsertLogSql("KHZ_Tankhahdar", "Code", null, "Del", TextManager.GetInstance().DeleteFunder, "@Code", sqlParam);
            var sqlCommand = TrsQuery.DeleteFunderSql() + sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand: sqlCommand, param: sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteOperationWasSuccessful);
            return returnValue;
        }
        
        /// <summary>
        /// The list is limited by the login's current year and user code, taken from
        /// ConstManager.LoginInfo, together with the caller's filter, sort and page.
        /// </summary>
        public static async Task<List<FunderModel>> GetFunderListAsync(string filter, string sort, int pageNo)
        {
            string sqlCommand = TrsQuery.GetFunderListSql();
            var sqlParam = new { Year = ConstManager.LoginInfo.CurrentYear, UserCode = ConstManager.LoginInfo.UserCode };
            var result = await DataAccess.GetTempDataSetAsync<FunderModel>(GetConnection(), sqlCommand: sqlCommand, filter: filter, sort: sort, pageNo: pageNo, fields: "*", param: sqlParam);
            return result;
        }

        public static async Task<List<CodeNameViewModel>> GetFunderUserListAsync(long funderCode)
        {
            string sqlCommand = TrsQuery.GetFunderUserListSql();
            var result = await DataAccess.GetTempDataSetAsync<CodeNameViewModel>(GetConnection(), sqlCommand: sqlCommand, param: new { Code = funderCode });
            return result;
        }
        #endregion
    }
}
