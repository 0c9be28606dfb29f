/*
 * Posts treasury documents for cheque operations, keeps cost/income records, and records cash and
 * bank transfer requests together with their treasury documents. Cheque posting builds a
 * one-article TrsDocument whose destination account depends on the operation type, then hands it
 * to InsertTrsDocumentAsync. Cost/income and transfer writes open a TransactionScope and a
 * connection inside it, so every command, log insert and nested service call on that connection
 * commits or rolls back together. Transfers are first turned into a TrsDocument by
 * GetTransferTrsArticleAsync, then the request row and the document are written and linked through
 * Id_SanadTrs. All methods read the current year, user, branch and base currency from
 * ConstManager.LoginInfo.
 */
namespace RalroZo.Dal
{
    #region "using  "

    using RalroZo.Models;
    using RalroZo.Utils;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Threading.Tasks;
    using System.Transactions;
    using global::Utils;

    #endregion

    public partial class TrsServices : BaseService
    {
        #region Account Post

        #region Cheque Opening

        /// <summary>
        /// Posts a single treasury article for a cheque operation. Only the destination account is
        /// filled per operation type; the source account gets just the currency fields. Any
        /// operation type not handled by the switch leaves the destination account at its defaults
        /// and still goes on to be posted.
        /// </summary>
        public static async Task<ResultModel> InsertChequeOperationAsync (EnumManager.TrsOperationType operationType ,
            long? customerCode , long? cashDeskCode , long? bankCode , long? moainCode , long? costCenterCode ,
            long? projectCode , string summery , string date , long code , bool isReturn)
        {
            ResultModel returnValue = new ResultModel ();

            CorrespondentDto customerDto = new CorrespondentDto ();

            AccountHs fromAccount = new AccountHs ();
            AccountHs toAccount = new AccountHs ();
            List<TrsDocumentArtiklDto> trsArtiklesDto = new List<TrsDocumentArtiklDto> ();
            TrsDocumentArtiklDto trsArtikleDto = new TrsDocumentArtiklDto ();

            switch (operationType)
            {
                case EnumManager.TrsOperationType.ChequeToCashDeskBack:
                    // A null cashDeskCode becomes -1 through ToLong. The lookup must return a cash
                    // desk with a positive Code, otherwise the method stops with the cash-desk
                    // error and nothing is posted.
                    CashDeskParamModel cashDesk = await GetCashDeskAsync (cashDeskCode.ToLong (-1));
                    if (cashDesk == null || cashDesk.Code <= 0)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add (ErrorManager.GetInstance ().CashDeskNotEnteredCorrectly.Message);
                        return returnValue;
                    }

                    toAccount.AccountType = EnumManager.AccountType.CASH_DESK;
                    toAccount.Code = cashDeskCode .ToLong (-1);
                    // The return case takes the cash desk's CashDeskMoainCode, while the direct
                    // case below takes CashMoainCode; this is the only difference in how the two
                    // cases build the account.
                    toAccount.Moain.Code = cashDesk.CashDeskMoainCode.ToLong (-1);
                    toAccount.Tafsil.Code = cashDesk.TafsilCode.ToLong (-1);

                    // CheckIn.CheckType is set only in this case: 2 when isReturn is true,
                    // otherwise 1. The other cases leave CheckIn untouched.
                    trsArtikleDto.CheckIn.CheckType = isReturn ? 2 : 1;
                    break;
                case EnumManager.TrsOperationType.ChequeToCashDeskDirect:
                    CashDeskParamModel cashDeskDirect = await GetCashDeskAsync (cashDeskCode.ToLong (-1));
                    if (cashDeskDirect == null || cashDeskDirect.Code <= 0)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add (ErrorManager.GetInstance ().CashDeskNotEnteredCorrectly.Message);
                        return returnValue;
                    }

                    toAccount.AccountType = EnumManager.AccountType.CASH_DESK;
                    toAccount.Code = cashDeskCode .ToLong (-1);
                    toAccount.Moain.Code = cashDeskDirect.CashMoainCode.ToLong (-1);
                    toAccount.Tafsil.Code = cashDeskDirect.TafsilCode.ToLong (-1);
                    break;
                // For a customer, the moain, cost center and project come straight from the
                // caller. Only the tafsil code is looked up, through the correspondent DTO.
                case EnumManager.TrsOperationType.ChequeToCustomer:
                    toAccount.AccountType = EnumManager.AccountType.CUSTOMER;
                    toAccount.Code = customerCode .ToLong (-1);
                    toAccount.Moain.Code = moainCode.ToLong (-1);
                    toAccount.CostCenter.Code = costCenterCode.ToLong (-1);
                    toAccount.Project.Code = projectCode.ToLong (-1);

                    customerDto.Code = toAccount.Code;

                    // SetChildAsync loads the correspondent for customerDto.Code. A false result
                    // stops the method with the TarafHesab error before any document is built.
                    if (!await customerDto.SetChildAsync (null))
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add (ErrorManager.GetInstance ().TarafHesabNotEnteredCorrectly.Message);
                        return returnValue;
                    }
                    toAccount.Tafsil.Code = customerDto.TafsilInfo.Code;
                    break;
                case EnumManager.TrsOperationType.ChequeToBankDirect:
                    BankModel bankdirect = await GetBankAccountAsync (bankCode.ToLong (-1));
                    if (bankdirect == null || bankdirect.Code <= 0)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add (ErrorManager.GetInstance ().BankNotEnteredCorrectly.Message);
                        return returnValue;
                    }
                    toAccount.AccountType = EnumManager.AccountType.BANK;
                    toAccount.Code = bankCode .ToLong (-1);
                    toAccount.Tafsil.Code = bankdirect.TafsilCode.ToLong (-1);
                    // A direct bank deposit posts to the bank's CashMoainCode. The transfer case
                    // below posts to DuringChequeMoainCode instead.
                    toAccount.Moain.Code = bankdirect.CashMoainCode.ToLong (-1);
                    break;

                case EnumManager.TrsOperationType.ChequeToBankTransfer:
                    BankModel bankTransfer = await GetBankAccountAsync (bankCode.ToLong (-1));
                    if (bankTransfer == null || bankTransfer.Code <= 0)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add (ErrorManager.GetInstance ().BankNotEnteredCorrectly.Message);
                        return returnValue;
                    }

                    toAccount.AccountType = EnumManager.AccountType.BANK;
                    toAccount.Code = bankCode .ToLong (-1);
                    toAccount.Tafsil.Code = bankTransfer.TafsilCode.ToLong (-1);
                    toAccount.Moain.Code = bankTransfer.DuringChequeMoainCode.ToLong (-1);
                    break;
            }
            // Both sides are fixed to the login's base currency at a rate of one, so the document
            // carries base-currency amounts whatever the account.
            fromAccount.CurrencyRate = toAccount.CurrencyRate = decimal.One;
            fromAccount.CurrencyCode = toAccount.CurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode;

            trsArtikleDto.FromAccountHs = fromAccount;
            trsArtikleDto.ToAccountHs = toAccount;
            trsArtikleDto.NoeAmaliyat = operationType;
            trsArtikleDto.Trs_Type = 2;
            // CodemabnaRiz takes the caller's code, tying the article to the record the cheque
            // operation came from.
            trsArtikleDto.CodemabnaRiz = code;
            trsArtiklesDto.Add (trsArtikleDto);


            // The fiscal year comes from the login, and the date string is converted with
            // GetSystemDate before it is stored on the document.
            TrsDocument trsDocument = new TrsDocument
            {
                Salmali = ConstManager.LoginInfo.CurrentYear ,
                Summery = summery ,
                DocDate = date.GetSystemDate () ,
                TrsDetail = trsArtiklesDto
            };

            trsDocument.UserInfo.Code = ConstManager.LoginInfo.UserCode.ToLong (-1);
            // Set to -1 here. UpdateTransferCashBankAsync, by contrast, copies the existing
            // CodeAtfSanad into the new document it builds.
            trsDocument.CodeAtfSanad = -1;

            // The insert result replaces returnValue entirely, so any messages come from
            // InsertTrsDocumentAsync. The success text is added only when Result is true.
            returnValue = await InsertTrsDocumentAsync (trsDocument);

            if (returnValue.Result)
                returnValue.FinalMessage.Add (TextManager.GetInstance ().CheckOperationWasSuccessful);

            return returnValue;
        }

        /// <summary>
        /// Returns the highest Code among Trs_SanadS rows with sanadType 2 in the current year. The
        /// -1 passed to ToLong is the fallback when the scalar can't be read as a number.
        /// </summary>
        public static async Task<long> GetChequeOpeningDocumentCode ()
        {
            string sqlCommand = string.Format (
                    "SELECT DISTINCT TOP 1 Code " +
                    "FROM Trs_SanadS " +
                    "WHERE sanadType=2 And salmali = {0} ORDER BY Code DESC ",
                    ConstManager.LoginInfo.CurrentYear);

            long trsCode = (await GetConnection ().GetSqlResultAsync (sqlCommand , null)).ToLong (-1);
            return trsCode;
        }

        #endregion

        #region Cost Income

        /// <summary>
        /// Turns the raw grid filter and sort into SQL criteria, then fetches one page of
        /// cost/income rows for the given type through GetTempDataSetAsync.
        /// </summary>
        public static async Task<List<CostIncomeModel>> GetCostIncomeListAsync (int type , string filter ,
            string sort , int pageNo)
        {
            filter = AppTools.GetCriteriaFromGrid (filter , fieldId: "Code");
            sort = AppTools.GetGridSort (sort , null , null);
            string sqlCommand = TrsQuery.GetCostIncomeListSql ();

            { var sqlParam = new { Type = type };
                List<CostIncomeModel> result = await GetConnection ().GetTempDataSetAsync<CostIncomeModel> (sqlCommand , pageNo , sort , filter , "" , sqlParam);

                return result;
            }
        }

        /// <summary>
        /// Validates the model, rejects an explicit Id that already exists, fills in a missing Code
        /// or Id, then inserts the row and its log entry inside one transaction.
        /// </summary>
        public static async Task<ResultModel> InsertCostIncomeAsync (CostIncomeParamModel costIncome , int type)
        {
            ResultModel returnValue = await ValidationCostIncomeAsync (costIncome);
            if (!returnValue.Result)
                return returnValue;

            if (costIncome.Id > 0)
            {
                // Checked only when the caller supplies an Id. With Id <= 0 a new Id is generated
                // below instead.
                string sqlCommand = string.Format ("SELECT COUNT(*) FROM Trs_Hazineh_Daramad WHERE Id = {0}" ,
                        costIncome.Id);

                long count = (await GetConnection ().GetSqlResultAsync (sqlCommand , null)).ToLong (-1);
                if (count > 0)
                {
                    returnValue.ErrorMessage.Add (ErrorManager.GetInstance ().IdDuplicate.Message);
                    returnValue.Result = false;
                    return returnValue;
                }
            }

            // Code and ID are generated separately by GetMaxCodeAsync on the same table. Both are
            // generated before the transaction opens.
            if (costIncome.Code <= 0)
                costIncome.Code = await GeneralServices.GetMaxCodeAsync ("Trs_Hazineh_Daramad", "Code", "");
            if (costIncome.Id <= 0)
                costIncome.Id = await GeneralServices.GetMaxCodeAsync ("Trs_Hazineh_Daramad", "ID", "");

            // The scope allows one hour and, with async flow enabled, follows the awaits below.
            // The connection is opened inside the scope so it enlists. An early return skips
            // Complete, so disposing the scope rolls back everything done on the connection.
            using (var transaction = new TransactionScope (TransactionScopeOption.Required , TimeSpan.FromHours (1) , TransactionScopeAsyncFlowOption.Enabled))
            using (SqlConnection connection = GetConnection ())
            {
                await connection.OpenAsync ();

                // When no moain is linked, a new one is created under the record's KolCode, with a
                // code taken from dbo.newfield and the record's name. Its code is then stored on
                // the model. If creating it fails, the method returns that failure and the scope
                // rolls back.
                if (costIncome.MoainCode.ToLong (-1) <= 0)
                {
                    MoainModel moain = new MoainModel
                    {
                        Code = (await connection.GetSqlResultAsync (
                            string.Format ("SELECT Code = dbo.newfield('TblMoain', 0, {0})" , costIncome.KolCode) ,
                            null)).ToLong (-1) ,
                        Name = costIncome.Name ,
                        RemainedState = EnumManager.AccRemainedState.None
                    };

                    returnValue = await AccountingServices.InsertMoainServiceAsync (moain , connection);
                    if (returnValue.Result)
                        costIncome.MoainCode = moain.Code;
                    else
                        return returnValue;
                }

                // The parameter dictionary is built after the moain step so that a newly created
                // MoainCode is included. Type is added here because it is not a field of the
                // model.
                var sqlParam = costIncome.GetDictionary ();
                sqlParam.Add ("Type" , type);

                string sqlLog = GeneralQuery.InsertLogSql ("Trs_Hazineh_Daramad" , "Code" , null , "Ins" ,
                        TextManager.GetInstance ().InsertCostIncome , "@Code" , sqlParam);

                // The log SQL is appended to the insert, so the row and its log entry are sent as
                // one batch. The log refers to the row through the @Code parameter.
                string sqlCommand = TrsQuery.InsertCostIncomeSql () + sqlLog;

                await connection.ExecuteCommandAsync (sqlCommand , sqlParam);

                // The generated or supplied Code is returned as text so the caller can select the
                // new row.
                returnValue.ReturnValue = costIncome.Code.ToString ();
                returnValue.FinalMessage.Add (TextManager.GetInstance ().RegisterOperationWasSuccessful);
                transaction.Complete ();
            }

            return returnValue;
        }

        /// <summary>
        /// Same flow as the insert, but Code must already be positive. No duplicate-Id check is
        /// made and no Type parameter is added.
        /// </summary>
        public static async Task<ResultModel> UpdateCostIncomeAsync (CostIncomeParamModel costIncome)
        {
            ResultModel returnValue = await ValidationCostIncomeAsync (costIncome);
            if (!returnValue.Result)
                return returnValue;

            if (costIncome.Code <= 0)
            {
                returnValue.ErrorMessage.Add (ErrorManager.GetInstance ().CodeNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }
            // A missing Id is still generated here, exactly as in the insert path.
            if (costIncome.Id <= 0)
                costIncome.Id = await GeneralServices.GetMaxCodeAsync ("Trs_Hazineh_Daramad", "ID", "");

            using (var transaction = new TransactionScope (TransactionScopeOption.Required , TimeSpan.FromHours (1) , TransactionScopeAsyncFlowOption.Enabled))
            using (SqlConnection connection = GetConnection ())
            {
                await connection.OpenAsync ();

                // Compares MoainCode directly, where the insert compares MoainCode.ToLong(-1).
                // Otherwise the moain creation is identical.
                if (costIncome.MoainCode <= 0)
                {
                    MoainModel moain = new MoainModel
                    {
                        Code = (await connection.GetSqlResultAsync (
                            string.Format ("SELECT Code = dbo.newfield('TblMoain', 0, {0})" , costIncome.KolCode) ,
                            null)).ToLong (-1) ,
                        Name = costIncome.Name ,
                        RemainedState = EnumManager.AccRemainedState.None
                    };

                    returnValue = await AccountingServices.InsertMoainServiceAsync (moain , connection);
                    if (returnValue.Result)
                        costIncome.MoainCode = moain.Code;
                    else
                        return returnValue;
                }

                var sqlParam = costIncome.GetDictionary ();

                string sqlLog = GeneralQuery.InsertLogSql ("Trs_Hazineh_Daramad" , "Code" , null , "Edit" ,
                        TextManager.GetInstance ().EditCostIncome , "@Code" , sqlParam);

                string sqlCommand = TrsQuery.UpdateCostIncomeSql () + sqlLog;

                await connection.ExecuteCommandAsync (sqlCommand , sqlParam);

                returnValue.ReturnValue = costIncome.Code.ToString ();
                returnValue.FinalMessage.Add (TextManager.GetInstance ().EditOperationWasSuccessful);
                transaction.Complete ();
            }

            return returnValue;
        }

        /// <summary>
        /// Refuses to delete while any Trs_Rizsanad row references the code through
        /// CodeHazinehDaramad. Otherwise it deletes the row and writes its log entry in one batch
        /// run by ExecuteCommandWithTranAsync.
        /// </summary>
        public static async Task<ResultModel> DeleteCostIncomeAsync (long code)
        {
            ResultModel returnValue = new ResultModel ();

            string sqlCommand = string.Format ("SELECT COUNT(*) FROM Trs_Rizsanad WHERE CodeHazinehDaramad = {0}" ,
                code);
            if ((await GetConnection ().GetSqlResultAsync (sqlCommand , null)).ToLong (-1) > 0)
            {
                returnValue.ErrorMessage.Add (ErrorManager.GetInstance ()
                    .IncomeType_CostInRecordingIncome_Cost_Used_DeleteImpossible.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // The dictionary supplies @Code to both the DELETE and the appended log SQL.
            var sqlParam = new { Code = code }.GetDictionary ();

            string sqlLog = GeneralQuery.InsertLogSql ("Trs_Hazineh_Daramad" , "Code" , null , "Del" ,
                    TextManager.GetInstance ().DeleteCostIncome , "@Code" , sqlParam);
            sqlCommand = " \r\n" +
                         "                            DELETE FROM Trs_Hazineh_Daramad WHERE Code = @Code \r\n" +
                         "                            " + sqlLog;

            await GetConnection ().ExecuteCommandWithTranAsync (sqlCommand , sqlParam);
            returnValue.FinalMessage.Add (TextManager.GetInstance ().DeleteOperationWasSuccessful);

            return returnValue;
        }

        public static async Task<List<CostIncomeTypeModel>> GetCostIncomeTypeListAsync (bool isReceive , string filter ,
                string sort , int pageNo)
        {
            filter = AppTools.GetCriteriaFromGrid (filter , fieldId: "Code");
            sort = AppTools.GetGridSort (sort , null , null);
            string sqlcommand = TrsQuery.GetPayReceiveTypeListSql (isReceive);

            { var sqlParam = new { Year = ConstManager.LoginInfo.CurrentYear };
                List<CostIncomeTypeModel> result =
                    await
                        GetConnection ().GetTempDataSetAsync<CostIncomeTypeModel> (sqlcommand , pageNo , sort , filter , "*",
                            sqlParam);
                return result;
            }
        }

        #endregion

        #region Transfer

        /// <summary>
        /// Lists transfer requests for the current year and branch. The transfer type narrows rows
        /// to the matching source/target pair of cash desk or bank codes.
        /// </summary>
        public static async Task<List<TransferDocumentModel>> GetTransferDocumentListAsync (
            EnumManager.TransferType type , string filter , string sort , int pageNo ,
            string selectionCriteria = null)
        {
            sort = AppTools.GetGridSort (sort , null , null);
            filter = AppTools.GetCriteriaFromGrid (filter , fieldId: "Code" ,
                selectionCriteria: selectionCriteria);

            int baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;

            // Each direction requires both of its endpoint columns to be non-null. For example,
            // BankToTreasury keeps only rows with FromBankCode and ToCashDeskCode set. Any other
            // enum value adds no clause.
            filter += type switch
            {
                EnumManager.TransferType.TreasuryToTreasury => $" AND FromCashDeskCode IS NOT NULL AND ToCashDeskCode IS NOT NULL",
                EnumManager.TransferType.TreasuryToBank => $" AND FromCashDeskCode IS NOT NULL AND ToBankCode IS NOT NULL",
                EnumManager.TransferType.BankToBank => $" AND FromBankCode IS NOT NULL AND ToBankCode IS NOT NULL",
                EnumManager.TransferType.BankToTreasury => $" AND FromBankCode IS NOT NULL AND ToCashDeskCode IS NOT NULL",
                _ => ""
            };

            string sqlCommand = TrsQuery.GetTransferDocumentSql ();

            var sqlParam = new { Year = ConstManager.LoginInfo.CurrentYear , BranchCode = ConstManager.LoginInfo.BranchCode };
            List<TransferDocumentModel> result =
                await GetConnection ().GetTempDataSetAsync<TransferDocumentModel> (sqlCommand , pageNo , sort , filter , "*" , sqlParam);

            foreach (TransferDocumentModel item in result)
            {
                // Both dates are nullable, and the null-conditional leaves their local forms null
                // when the source date is missing.
                item.RequestDateLocal = item.RequestDate?.GetSystemDate ();
                item.TrsDocumentDateLocal = item.TrsDocumentDate?.GetSystemDate ();
                // CurrencyPrice is converted with the row's own CurrencyDecimalCount, and only
                // afterwards is that count overwritten with the base currency's. Swapping these
                // two lines would format prices with the base precision instead.
                item.CurrencyPrice = item.CurrencyPrice.ToNumber (item.CurrencyDecimalCount);
                item.CurrencyDecimalCount = baseDecimalCount;
            }

            return result;
        }

        /// <summary>
        /// Deletes transfer requests by code together with the treasury documents linked to them.
        /// Only requests whose State is not 1 are affected.
        /// </summary>
        public static async Task<ResultModel> DeleteTransferDocumentAsync (List<long> codeList)
        {
            ResultModel returnValue = new ResultModel ();
            // An empty list is rejected up front, before the IN clause could end up with no
            // values.
            if (codeList.Count == 0)
            {
                returnValue.ErrorMessage.Add (ErrorManager.GetInstance ().DdocumetCodeNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // The linked document ids are read before the delete, because the request rows holding
            // Id_SanadTrs are gone afterwards. The read uses NOLOCK and runs outside the
            // transaction.
            string sqlCommand = "SELECT Id_SanadTrs FROM Trs_DarkhastEnteghal WITH(NOLOCK) WHERE State <> 1 AND Code IN (" + codeList.Join (",") + ")";

            List<long> dataset = await GetConnection ().GetTempDataSetAsync<long> (sqlCommand , null);

            using (var transaction = new TransactionScope (TransactionScopeOption.Required , TimeSpan.FromHours (1) , TransactionScopeAsyncFlowOption.Enabled))
            using (SqlConnection connection = GetConnection ())
            {
                // Carries the same State <> 1 condition as the read, so the documents deleted
                // below match the requests removed here. Codes in State 1 are left in place
                // without an error.
                sqlCommand = "DELETE Trs_DarkhastEnteghal WHERE State<>1 AND Code IN (" + codeList.Join (",") + ")";
                await connection.OpenAsync ();
                await connection.ExecuteCommandAsync (sqlCommand , null);

                // Linked documents are deleted on the same connection, so a failed document delete
                // returns before Complete and the request rows are restored.
                if (dataset != null && dataset.Count > 0)
                    returnValue = await DeleteTrsDocumentServiceAsync (connection , dataset , true , "Trs");

                if (!returnValue.Result) return returnValue;
                transaction.Complete ();
            }

            return returnValue;
        }

        /// <summary>
        /// Builds the treasury document from the transfer first; a failure there returns before any
        /// database write. It then inserts the request, inserts the document, and links the two in
        /// one transaction.
        /// </summary>
        public static async Task<ResultModel> InsertTransferCashBankAsync (
            TransferDocumentParamModel transfer)
        {
            TrsDocument trsDocument = new TrsDocument ();

            ResultModel returnValue = await GetTransferTrsArticleAsync (transfer , trsDocument);
            if (!returnValue.Result) return returnValue;

            using (var transaction = new TransactionScope (TransactionScopeOption.Required , TimeSpan.FromHours (1) , TransactionScopeAsyncFlowOption.Enabled))
            using (SqlConnection connection = GetConnection ())
            {
                await connection.OpenAsync ();

                // RequestDate is stored both as the server time and in its GetSystemDate local
                // form, alongside the current user code.
                var sqlParam = transfer.GetDictionary ();
                sqlParam.Add ("UserCode" , ConstManager.LoginInfo.UserCode);
                sqlParam.Add ("RequestDate" , DateTime.Now);
                sqlParam.Add ("RequestDateLocal" , DateTime.Now.GetSystemDate ());

                string sqlCommand = TrsQuery.InsertTransferCashBankSql ();
                // The insert SQL returns the new request code as a scalar, which is used later to
                // link the document and to write the log.
                long code = (await connection.GetSqlResultAsync (sqlCommand , sqlParam)).ToLong (-1);

                // The request row already exists at this point, but a failed document insert
                // returns without Complete, so the request insert is rolled back as well.
                returnValue = await InsertTrsDocumentServiceAsync (connection , trsDocument , "Trs");
                if (!returnValue.Result) return returnValue;

                // Pairs the new document code with the request code. The same dictionary feeds
                // both the UPDATE and the log SQL appended to it.
                var sqlParamLog = new { TrsCode = trsDocument.Code , Code = code }.GetDictionary ();

                string sqlLog = GeneralQuery.InsertLogSql ("Trs_DarkhastEnteghal" , "Code" , null , "Ins" , TextManager
                        .GetInstance ().CashTransfer , "@Code" , sqlParamLog);

                sqlCommand = "\r\n" +
                             "                                    UPDATE Trs_DarkhastEnteghal SET Id_SanadTrs = @TrsCode WHERE Code = @Code\r\n" +
                             "                                    " + sqlLog;
                await connection.ExecuteCommandAsync (sqlCommand , sqlParamLog);

                returnValue.FinalMessage.Add (TextManager.GetInstance ().CashTransferOperationWasSuccessful);

                transaction.Complete ();
            }

            return returnValue;
        }

        /// <summary>
        /// Rebuilds the transfer's document rather than editing it in place. It removes the old
        /// document, inserts a freshly built one with the same CodeAtfSanad, and re-links it to the
        /// request.
        /// </summary>
        public static async Task<ResultModel> UpdateTransferCashBankAsync (
            TransferDocumentParamModel transfer)
        {
            TrsDocument trsDocument = new TrsDocument ();

            ResultModel returnValue = await GetTransferTrsArticleAsync (transfer , trsDocument);
            if (!returnValue.Result) return returnValue;

            string sqlCommand = " \r\n" +
                                "                                SELECT trsCode = Id_SanadTrs,trsNumber = SN.CodeAtfSanad \r\n" +
                                "                                FROM Trs_DarkhastEnteghal RE WITH(NOLOCK) \r\n" +
                                "                                INNER JOIN Trs_SanadS SN ON SN.Code = RE.Id_SanadTrs \r\n" +
                                "                                WHERE RE.Code = @Code";

            // Reads the current document id and its CodeAtfSanad before the transaction opens. If
            // there is no usable value, the -1 fallbacks make the later delete skip and leave
            // CodeAtfSanad at -1.
            List<object> dataSet = await GetConnection ().GetTempDataSetAsync (sqlCommand , new { transfer.Code });

            long trsCode = dataSet.GetFieldValue ("trsCode").ToLong (-1);
            long trsNumber = dataSet.GetFieldValue ("trsNumber").ToLong (-1);

            // Carrying the old CodeAtfSanad over keeps the document's number when the replacement
            // is inserted.
            trsDocument.CodeAtfSanad = trsNumber;

            using (var transaction = new TransactionScope (TransactionScopeOption.Required , TimeSpan.FromHours (1) , TransactionScopeAsyncFlowOption.Enabled))
            using (SqlConnection connection = GetConnection ())
            {
                await connection.OpenAsync ();

                var sqlParam = transfer.GetDictionary ();
                sqlParam.Add ("UserCode" , ConstManager.LoginInfo.UserCode);
                sqlParam.Add ("RequestDate" , DateTime.Now);
                sqlParam.Add ("RequestDateLocal" , DateTime.Now.GetSystemDate ());

                // The link is cleared before the old document is deleted, so the request row no
                // longer points at it. The request update SQL runs in the same batch.
                sqlCommand = "UPDATE Trs_DarkhastEnteghal SET Id_SanadTrs = NULL WHERE Code = @Code";
                sqlCommand += TrsQuery.UpdateTransferCashBankSql ();
                await connection.ExecuteCommandAsync (sqlCommand , sqlParam);

                if (trsCode > 0)
                {
                    // Deletes the previous document on the same connection. If this fails, the
                    // method returns without Complete and the request changes above roll back.
                    returnValue = await DeleteTrsDocumentServiceAsync (connection , new List<long> { trsCode } , true , "Trs");
                    if (!returnValue.Result) return returnValue;
                }

                returnValue = await InsertTrsDocumentServiceAsync (connection , trsDocument , "Trs");
                if (!returnValue.Result) return returnValue;

                // Links the replacement document to the request and logs the change as an edit, in
                // the same way the insert path does.
                var sqlParamLog = new { TrsCode = trsDocument.Code , transfer.Code }.GetDictionary ();

                string sqlLog = GeneralQuery.InsertLogSql ("Trs_DarkhastEnteghal" , "Code" , null , "Edit" ,
                        TextManager.GetInstance ().CashTransfer , "@Code" , sqlParamLog);

                sqlCommand = "\r\n" +
                             "                                    UPDATE Trs_DarkhastEnteghal SET Id_SanadTrs = @TrsCode WHERE Code = @Code\r\n" +
                             "                                    " + sqlLog;
                await connection.ExecuteCommandAsync (sqlCommand , sqlParamLog);

                returnValue.FinalMessage.Add (TextManager.GetInstance ().EditCashTransferOperationWasSuccessful);

                transaction.Complete ();
            }

            return returnValue;
        }

        #endregion

        #endregion
    }
}
