/*
 * Validates, deletes and reads treasury documents (Trs_SanadS headers with Trs_Rizsanad detail
 * rows), reads pay/receive lists and their articles, and inserts or updates cash desks. Write
 * methods share one pattern. An outer method opens a TransactionScope and a connection. It runs
 * the work, and it calls Complete only when the ResultModel still reports success, so an early
 * return or exception rolls back every statement on that connection. DeleteTrsDocumentServiceAsync
 * takes an already-open connection so other callers can run it inside their own transaction. The
 * IsUpdated flag set by ChangePayReceiveStateAsync is what CheckValidDataTrsDocumentAsync later
 * reads to refuse edits.
 */
using RalroZo.Models;
using RalroZo.Utils;
using Newtonsoft.Json;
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
    public partial class TrsServices : BaseService
    {
        #region " TrsDocument "

        /// <summary>
        /// Runs checks in a fixed order and returns on the first failure, so at most one of these
        /// messages is added per call. The cheap field checks come first, and the two database
        /// queries run only when those pass.
        /// </summary>
        public static async Task<ResultModel> CheckValidDataTrsDocumentAsync(SqlConnection connection, TrsDocument document)
        {
            ResultModel returnValue = new ResultModel();
            // Moves the fiscal year end to 23:59:59 of its last day, so a document dated after
            // midnight on that day still passes the range check below. When EndSalMali is null,
            // endYear is null, and the lifted comparison with null is false, so no upper bound is
            // applied.
            DateTime? endYear = ConstManager.LoginInfo.EndSalMali == null ? (DateTime?)null : ((DateTime)ConstManager.LoginInfo.EndSalMali).AddHours(23).AddMinutes(59).AddSeconds(59);
            if (document.Salmali <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FiscalYearInvalid.Message);
                returnValue.Result = false;
                return returnValue;
            }
            // The document must belong to the year the user is logged into, not just any valid
            // year.
            if (document.Salmali != ConstManager.LoginInfo.CurrentYear)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentFiscalYearInconsistentWithSystemFiscalYear.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (document.DocDate == DateTime.MinValue)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentDateInvalid.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (document.DocDate < ConstManager.LoginInfo.StartSalMali || document.DocDate > endYear)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentDateNotInFiscalYear.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (document.CodeAtfSanad > 0)
            {
                // Counts other documents of the same year that carry the same CodeAtfSanad.
                // Excluding Code keeps a document being edited from counting itself as a
                // duplicate.
                string sqlCommand = $@" 
                                   SELECT COUNT(*) 
                                   FROM Trs_SanadS WITH(NOLOCK) 
                                   WHERE CodeAtfSanad = @ReferenceCode
                                   AND SalMali = @Year 
                                   AND Code <> @Serial ";
                long documentCount = (await global::Utils.DataAccess.GetSqlResultAsync(connection, sqlCommand,
                    new
                    {
                        ReferenceCode = document.CodeAtfSanad,
                        Year = document.Salmali,
                        Serial = document.Code,
                    })).ToLong(-1);
                // Any positive count is a duplicate. A count that does not convert to a positive
                // number lets the check pass.
                if (documentCount > 0)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentNumberIsDuplicate.Message);
                    returnValue.Result = false;
                    return returnValue;
                }
            }
            // A document with no detail rows is rejected before the lock check.
            if (document.TrsDetail.Count == 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TreasuryDetailsNotEntered.Message);
                returnValue.Result = false;
                return returnValue;
            }
            // Only an existing document (positive Code) is checked for IsUpdated = 1. That flag is
            // set when ChangePayReceiveStateAsync is called with state true, and once set it
            // blocks further edits here.
            if (document.Code > 0)
            {
                long count = (await global::Utils.DataAccess.GetSqlResultAsync(connection, "SELECT COUNT(*) FROM Trs_Sanads WITH(NOLOCK) WHERE Code = @Code AND IsUpdated = 1",
                    new
                    {
                        Code = document.Code
                    })).ToLong(-1);
                if (count > 0)
                {
                    returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_TreasuryDocumentNumber_Verified_EditImpossible.Message, document.CodeAtfSanad));
                    returnValue.Result = false;
                    return returnValue;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Public entry point for deleting a batch of documents. With deleteLastOperation passed
        /// through, the validation step can treat the request accordingly.
        /// </summary>
        public static async Task<ResultModel> DeleteTrsDocumentAsync(List<long> trsCodeList, bool deleteLastOperation = false)
        {
            ResultModel returnValue = new ResultModel();
            // The async flow option lets the ambient transaction follow the awaits below. The
            // one-hour timeout allows large batches. The connection opened inside the scope
            // enlists in it.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connection = GetConnection())
                {
                    await connection.OpenAsync();
                    // Passes true for DeleteAtach and "Trs" as the requester, so validation and
                    // the accounting-side delete know the request comes from this module.
                    returnValue = await DeleteTrsDocumentServiceAsync(connection, trsCodeList, true, "Trs", deleteLastOperation: deleteLastOperation);

                    if (returnValue.Result)
                    {
                        // Runs only after a successful delete and receives the same result object.
                        // The Complete check below is made after it.
                        await CheckTrsAccLinkAsync(connection, returnValue);
                    }
                }

                // If Result is false, the scope is disposed without Complete, so every delete done
                // above is rolled back.
                if (returnValue.Result) transaction.Complete();
            }
            return returnValue;
        }

        /// <summary>
        /// Expects an open connection and creates no transaction of its own, so the caller's
        /// transaction decides whether the work is kept. DeleteAtach and beforeSql are only
        /// forwarded to DeleteTrsAccDocumentAsync.
        /// </summary>
        public static async Task<ResultModel> DeleteTrsDocumentServiceAsync(SqlConnection connection, List<long> CodeTrsDelete, bool DeleteAtach, string requesterSystem, List<HsDocument> DeleteHsDocument = null, bool deleteLastOperation = false, string beforeSql = null)
        {
            // Validation and the accounting-document delete each stop the method on failure,
            // before any treasury row is touched.
            ResultModel returnValue = await ValidateTrsDocument(CodeTrsDelete, requesterSystem, EnumManager.OperationMode.Delete, deleteLastOperation, connection);
            if (returnValue.Result.Not()) return returnValue;
            returnValue = await DeleteTrsAccDocumentAsync(connection, CodeTrsDelete, DeleteAtach, requesterSystem, beforeSql);
            if (returnValue.Result.Not()) return returnValue;

            List<long> ChequePardakht = new List<long>();
            List<long> ChequeDaryaft = new List<long>();

            // Cheque codes must be read before the UPDATE below clears them from the detail rows.
            // Otherwise there would be nothing left to decide which cheques to delete.
            var chequeDataset = await global::Utils.DataAccess.GetTempDataSetAsync(connection, "SELECT Code_Check_Par,Code_Check_dar FROM Trs_Rizsanad WHERE CodesanadS IN @TrsCodeList",
                new { TrsCodeList = CodeTrsDelete });
            if (chequeDataset != null)
            {
                // Each detail row adds one entry to both lists, so the two lists stay the same
                // length and index-aligned with the rows.
                for (int i = 0; i < chequeDataset.Count; i++)
                {
                    ChequePardakht.Add(global::Utils.DataAccess.GetFieldValue(chequeDataset, "Code_Check_Par", i).ToLong(-1));
                    ChequeDaryaft.Add(global::Utils.DataAccess.GetFieldValue(chequeDataset, "Code_Check_dar", i).ToLong(-1));
                }
            }

            // Errors from the statements below are turned into a failed result, with the exception
            // text in ErrorDescription, rather than thrown. A caller like DeleteTrsDocumentAsync
            // then skips Complete and rolls back.
            try
            {
                Dictionary<string, object> sqlParam = new Dictionary<string, object>();
                sqlParam.Add("TrsCodeList", CodeTrsDelete);
                sqlParam.Add("PaidChequeCode", ChequePardakht);
                sqlParam.Add("ReceiveChequeCode", ChequeDaryaft);

                // Clearing the cheque links on this document's rows first means the counts below
                // see only references from other documents.
                string sqlCommand = "UPDATE Trs_Rizsanad SET Code_Check_Par = NULL ,Code_Check_dar = NULL WHERE CodesanadS IN @TrsCodeList ";
                await global::Utils.DataAccess.ExecuteCommandAsync(connection, sqlCommand, sqlParam);
                long countPaid = 0;
                long countRec = 0;
                // A positive count means some cheque in the list is still used elsewhere. For
                // example, if paid cheque 7 also appears on another document, countPaid is 1 and
                // no paid cheque in this batch is deleted. The count covers the whole list, not
                // each cheque.
                if (ChequePardakht.Count > 0) countPaid = (await global::Utils.DataAccess.GetSqlResultAsync(connection, "SELECT COUNT(*) FROM Trs_Rizsanad WITH(nolock) WHERE Code_Check_Par IN @PaidChequeCode", sqlParam)).ToLong(-1);
                if (ChequeDaryaft.Count > 0) countRec = (await global::Utils.DataAccess.GetSqlResultAsync(connection, "SELECT COUNT(*) FROM Trs_Rizsanad WITH(nolock) WHERE Code_Check_dar IN @ReceiveChequeCode", sqlParam)).ToLong(-1);

                // The log statement is built now from the code list and appended to the end of the
                // batch, so it runs in the same command as the deletes.
                string sqlLog = GeneralQuery.InsertLogSql("Trs_SanadS", "Code", null, "Del", TextManager.GetInstance().DeleteTreasuryDocument, CodeTrsDelete.Join(",").QuotedNullIf("null"), sqlParam);

                sqlCommand = "";
                // Cheque rows are deleted only when their list is non-empty and nothing else
                // references them.
                if (ChequePardakht.Count > 0 && countPaid == 0) sqlCommand += " DELETE CHAK WHERE Code IN @PaidChequeCode ";
                if (ChequeDaryaft.Count > 0 && countRec == 0) sqlCommand += " DELETE HS_ChequeProps WHERE Code IN @ReceiveChequeCode ";

                // Transfer requests pointing at these documents are unlinked rather than deleted.
                // Detail rows are removed before their header rows.
                sqlCommand += $@" 
                                 UPDATE Trs_DarkhastEnteghal
                                 SET Id_SanadTrs = NULL 
                                 WHERE Id_SanadTrs IN @TrsCodeList 
                                 DELETE FROM Trs_Rizsanad WHERE CodesanadS IN @TrsCodeList
                                 DELETE FROM [Trs_sanadS] WHERE Code IN @TrsCodeList 
                                 {sqlLog}";
                await global::Utils.DataAccess.ExecuteCommandAsync(connection, sqlCommand, sqlParam);
            }
            catch (Exception ex)
            {
                returnValue.Result = false;
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorDeleteTreasuryDocument.Message);
                return returnValue;
            }
            return returnValue;
        }
        #endregion

        #region " PayReceive "

        /// <summary>
        /// Returns an empty model for a non-positive code or when no header row is found. Articles
        /// are loaded only when the header has a positive Code.
        /// </summary>
        public static async Task<PayReceiveModel> GetPayReceiveAsync(long code, SqlConnection connection = null)
        {
            PayReceiveModel result = new PayReceiveModel();
            if (code <= 0) return result;
            //------------------------Header
            string sqlCommand = TrsQuery.GetPayReceivedHeaderSql();
            var header = (await global::Utils.DataAccess.GetTempDataSetAsync<PayReceiveHeaderViewModel>(GetConnection(connection), sqlCommand, new { Code = code })).FirstOrDefault();
            if (header == null) return result;

            if (header.Code > 0)
            {
                // Adds display-format copies of the stored dates, leaving the original values in
                // place.
                header.DateLocal = header.Date?.GetSystemDate();
                header.RegDateLocal = header.RegDate?.GetSystemDate();
                //------------------------Article
                result.Articles = await GetPayReceivedArticleListAsync(code, connection);
                result.Header = header;
            }
            // Articles are numbered from 1 in the order the query returned them.
            int Id = 1;
            foreach (var item in result.Articles)
            {
                item.Index = Id++;
                // A cheque type that converts to 0 is shown as type 1. Any other value is kept as
                // its numeric form.
                item.ChequeType = item.ChequeType.ToLong(0) == 0 ? 1 : item.ChequeType.ToLong(-1);

                // Formats the price with the article's own currency decimal count.
                item.CurrencyPrice = item.CurrencyPrice.ToNumber(item.CurrencyDecimalCount);

                // For the three payment operation types, all from/to pairs are swapped: moain,
                // tafsil, cost center and project, both codes and names. Payment articles are
                // therefore shown with their sides reversed relative to how they are stored.
                // Receive types are left as read.
                if (item.TrsOperationType == EnumManager.TrsOperationType.Payment || item.TrsOperationType == EnumManager.TrsOperationType.PaymentChequeCashDeclaration || item.TrsOperationType == EnumManager.TrsOperationType.PaymentChequeCanceled)
                {
                    var tempFromMoainCode = item.FromMoainCode;
                    var tempFromTafsilCode = item.FromTafsilCode;
                    var tempFromCostCenterCode = item.FromCostCenterCode;
                    var tempFromProjectCode = item.FromProjectCode;
                    var tempFromMoainName = item.FromMoainName;
                    var tempFromTafsilName = item.FromTafsilName;
                    var tempFromCostCenterName = item.FromCostCenterName;
                    var tempFromProjectName = item.FromProjectName;
                    item.FromMoainCode = item.ToMoainCode;
                    item.ToMoainCode = tempFromMoainCode;
                    item.FromTafsilCode = item.ToTafsilCode;
                    item.ToTafsilCode = tempFromTafsilCode;
                    item.FromCostCenterCode = item.ToCostCenterCode;
                    item.ToCostCenterCode = tempFromCostCenterCode;
                    item.FromProjectCode = item.ToProjectCode;
                    item.ToProjectCode = tempFromProjectCode;
                    item.FromMoainName = item.ToMoainName;
                    item.ToMoainName = tempFromMoainName;
                    item.FromTafsilName = item.ToTafsilName;
                    item.ToTafsilName = tempFromTafsilName;
                    item.FromCostCenterName = item.ToCostCenterName;
                    item.ToCostCenterName = tempFromCostCenterName;
                    item.FromProjectName = item.ToProjectName;
                    item.ToProjectName = tempFromProjectName;

                }
            }
            return result;

        }

        public static async Task<List<PayReceiveArticleModel>> GetPayReceivedArticleListAsync(long trsDocumentCode, SqlConnection connection = null)
        {
            string sqlCommand = TrsQuery.GetPayReceivedArticleListSql();
            var result = await global::Utils.DataAccess.GetTempDataSetAsync<PayReceiveArticleModel>(GetConnection(connection), sqlCommand, new { Code = trsDocumentCode });

            return result;
        }

        /// <summary>
        /// Paged, sorted and filtered by the data layer using pageNo, sort and filter, with the
        /// document code as the only query parameter.
        /// </summary>
        public static async Task<List<PayReceiveArticleLiteModel>> GetPayReceivedArticleLiteListAsync(long trsDocumentCode, string filter, string sort, int pageNo)
        {
            string sqlCommand = TrsQuery.GetPayReceivedArticleLiteListSql();
            var list = await global::Utils.DataAccess.GetTempDataSetAsync<PayReceiveArticleLiteModel>
                        (GetConnection(), sqlCommand, pageNo, sort, filter, "*", new { Code = trsDocumentCode });

            foreach (PayReceiveArticleLiteModel item in list)
            {
                item.TrackingDateLocal = item.TrackingDate?.GetSystemDate();
                // The price is formatted with the article's own decimal count before that count is
                // overwritten with the base currency's on the next line. Reversing the two lines
                // would format with the base count.
                item.CurrencyPrice = item.CurrencyPrice.ToNumber(item.CurrencyDecimalCount);
                item.CurrencyDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
            }
            return list;
        }

        /// <summary>
        /// Both the SQL text and the parameters are built from the same filters. The year and
        /// branch always come from the logged-in user, so the list never crosses branches or years.
        /// </summary>
        public static async Task<List<PayReceiveDetailsModel>> GetPayReceiveListAsync(string fromDate, string toDate, bool? isCertain, string trsType, long fromCode, long toCode, bool showOnlyTrs, string filter, string sort, int pageNo)
        {
            List<string> trsTypeList = new List<string>();
            // An empty trsType or "-1" means all types (empty list). Otherwise it is split on
            // commas, for example "1,3" becomes ["1","3"].
            if (trsType.IsNotEmpty() && trsType != "-1") trsTypeList = trsType.Split(",").ToList();
            var sqlcommand = TrsQuery.GetPayReceiveListSql(fromDate, toDate, isCertain, trsTypeList, fromCode, toCode, showOnlyTrs);
            var sqlparam = new
            {
                FromDate = fromDate.GetSystemDate(),
                ToDate = toDate.GetSystemDate(),
                IsCertain = isCertain,
                Year = ConstManager.LoginInfo.CurrentYear,
                BranchCode = ConstManager.LoginInfo.BranchCode,
                FromCode = fromCode,
                ToCode = toCode,
                TrsType = trsTypeList
            };
            var list = await global::Utils.DataAccess.GetTempDataSetAsync<PayReceiveDetailsModel>(GetConnection(), sqlcommand, pageNo, sort, filter, "*", sqlparam);

            int baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;

            foreach (PayReceiveDetailsModel item in list)
            {
                item.DateLocal = item.Date?.GetSystemDate();
                item.RegDateLocal = item.RegDate?.GetSystemDate();
                // The type name is translated before Description is built, so the description uses
                // the translated text.
                item.TrsTypeName = Translate.GetValue(item.TrsTypeName);
                item.CurrencyDecimalCount = baseDecimalCount;
                // The description reads operation, type, then "from" and "to" parties. Tracking
                // number and date are appended only when present, each with its label and a colon.
                item.Description = item.TrsOperationName + " " + item.TrsTypeName + " " + TextManager.GetInstance().From + " " + item.From + " " + TextManager.GetInstance().To + " " + item.To;
                if (item.TrackingCode.IsNotEmpty()) item.Description += " " + TextManager.GetInstance().Number + ":" + item.TrackingCode;
                if (item.TrackingDate.IsNotEmpty()) item.Description += " " + TextManager.GetInstance().Date + ":" + item.TrackingDate;
                item.StateName = Translate.GetValue(item.StateName);
            }

            return list;
        }

        /// <summary>
        /// Sets or clears the IsUpdated flag on the selected documents. Setting it makes
        /// CheckValidDataTrsDocumentAsync reject later edits of those documents.
        /// </summary>
        public static async Task<ResultModel> ChangePayReceiveStateAsync(List<long> codeList, bool state)
        {
            ResultModel returnValue = new ResultModel();
            // An empty selection fails without touching the database.
            if (codeList.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoDocumentSelectedForOperation.Message);
                return returnValue;
            }
            Dictionary<string, object> sqlParam = global::Utils.TeamTools.GetDictionary(new { State = state });
            // The log entry records the code list in its text and uses @State as the logged value.
            string sqlLog = GeneralQuery.InsertLogSql("Trs_SanadS", "IsUpdated", null, "Edit", TextManager.GetInstance().ChangeStateTrsDocument + " : " + codeList.Join(","), "@State", sqlParam);
            string sqlcommand = $@"
                                UPDATE Trs_SanadS 
                                SET IsUpdated = @State 
                                WHERE Code IN({codeList.Join(",")}) 
                                {sqlLog}";
            await global::Utils.DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlcommand, sqlParam);
            // The success message differs for setting and clearing the flag, and lists the
            // affected codes.
            returnValue.FinalMessage.Add(String.Format(state ? TextManager.GetInstance().Format_DocumentsWithCodes_ConfirmSuccessfully : TextManager.GetInstance().Format_DocumentsWithCodes_ReturnConfirmSuccessfully, codeList.Join(",")));
            return returnValue;
        }

        #endregion

        #region " Cash Desk "
        /// <summary>
        /// Requires a name. Everything else runs in one transaction, so a new tafsil created here
        /// is rolled back if the cash desk insert fails.
        /// </summary>
        public static async Task<ResultModel> InsertCashDeskAsync(CashDeskParamModel cashDesk)
        {
            ResultModel returnValue = new ResultModel();
            if (cashDesk.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseEntereCashDeskName.Message);
                returnValue.Result = false;
                return returnValue;
            }
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connection = GetConnection())
                {
                    await connection.OpenAsync();
                    // When no positive tafsil code is given, a new tafsil record named after the
                    // cash desk is created first, and its code is stored on the model before the
                    // insert. If TafsilCurrencyCode is not positive, the base currency of the
                    // login is used.
                    if (!(cashDesk.TafsilCode.ToLong(-1) > 0))
                    {
                        HsTafsil tafsil = new HsTafsil
                        {
                            CodeTafsilGroup = cashDesk.TafsilGroupCode.ToLong(-1),
                            CodeArz = cashDesk.TafsilCurrencyCode.ToLong(-1) <= 0 ? ConstManager.LoginInfo.BaseCurrencyCode : cashDesk.TafsilCurrencyCode.ToLong(-1),
                            Name = cashDesk.Name
                        };
                        var tafsilReturnValue = await AccountingServices.InsertTafsilServiceAsync(tafsil, connection);
                        // A failed tafsil insert returns its own result without Complete, so the
                        // transaction rolls back.
                        if (tafsilReturnValue.Result) cashDesk.TafsilCode = tafsil.Code; else return tafsilReturnValue;
                    }
                    // A cash desk type that does not convert to a positive number defaults to 1.
                    if (!(cashDesk.CashDeskType.ToLong(-1) > 0)) cashDesk.CashDeskType = 1;

                    Dictionary<string, object> sqlParam = AppTools.GetDictionary(cashDesk);
                    // Only the user codes are passed, as a list parameter named Users, for the
                    // insert SQL to use.
                    sqlParam.Add("Users", cashDesk.Users.Select(x => x.Code).ToList());
                    string sqlLog = GeneralQuery.InsertLogSql("Khz_Sandogh", "Code", null, "Ins", TextManager.GetInstance().InsertCashDesk, "@MaxCode", sqlParam);
                    string sqlCommand = TrsQuery.InsertCashDeskSql(cashDesk.Code) + sqlLog;
                    // The value returned by the insert batch becomes the result's ReturnValue.
                    var code = await global::Utils.DataAccess.GetSqlResultAsync(connection, sqlCommand, sqlParam);
                    returnValue.FinalMessage.Add(TextManager.GetInstance().RegisterOperationWasSuccessful);
                    returnValue.ReturnValue = code.ToString();
                }
                transaction.Complete();
            }
            return returnValue;
        }

        /// <summary>
        /// Requires a positive Code and a name. Like the insert, it creates a tafsil when none is
        /// linked, and it defaults the type to 1 before updating.
        /// </summary>
        public static async Task<ResultModel> UpdateCashDeskAsync(CashDeskParamModel cashDesk)
        {
            ResultModel returnValue = new ResultModel();
            if (cashDesk.Code <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseEntereCashDeskCode.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (cashDesk.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseEntereCashDeskName.Message);
                returnValue.Result = false;
                return returnValue;
            }

            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connection = GetConnection())
                {
                    await connection.OpenAsync();
                    if (!(cashDesk.TafsilCode.ToLong(-1) > 0))
                    {
                        HsTafsil tafsil = new HsTafsil
                        {
                            CodeTafsilGroup = cashDesk.TafsilGroupCode.ToLong(-1),
                            CodeArz = cashDesk.TafsilCurrencyCode.ToLong(-1) <= 0 ? ConstManager.LoginInfo.BaseCurrencyCode : cashDesk.TafsilCurrencyCode.ToLong(-1),
                            Name = cashDesk.Name
                        };
                        var tafsilReturnValue = await AccountingServices.InsertTafsilServiceAsync(tafsil, connection);
                        // A failed tafsil insert returns here, before Complete, so nothing from
                        // this call is kept.
                        if (tafsilReturnValue.Result) cashDesk.TafsilCode = tafsil.Code; else return tafsilReturnValue;
                    }

                    if (!(cashDesk.CashDeskType.ToLong(-1) > 0)) cashDesk.CashDeskType = 1;

                    Dictionary<string, object> sqlParam = AppTools.GetDictionary(cashDesk);
                    sqlParam.Add("Users", cashDesk.Users.Select(x => x.Code).ToList());
                    // The log entry is keyed by @Code, the existing cash desk code from the model.
                    string sqlLog = GeneralQuery.InsertLogSql("Khz_Sandogh", "Code", null, "Edit", TextManager.GetInstance().EditCashDesk, "@Code", sqlParam);
                    string sqlCommand = TrsQuery.UpdateCashDeskSql() + sqlLog;
                    await global::Utils.DataAccess.ExecuteCommandAsync(connection, sqlCommand, sqlParam);
                    returnValue.FinalMessage.Add(TextManager.GetInstance().EditOperationWasSuccessful);
                    returnValue.ReturnValue = cashDesk.Code.ToString();
                    // Complete is reached only after the update command finishes without throwing.
                    transaction.Complete();
                }
            }
            return returnValue;
        }
        #endregion
    }
}
