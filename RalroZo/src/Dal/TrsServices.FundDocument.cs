/*
 * Handles persistence for funder types and fund documents. Each write method first checks its
 * input and returns a ResultModel with Result false and an error message at the first failure.
 * Otherwise it builds one SQL batch: the data statement followed by a log statement from
 * GeneralQuery.InsertLogSql, with one parameter set shared by both. List methods pass a base query
 * to DataAccess.GetTempDataSetAsync for filtering, sorting and paging, then fill local-date fields
 * on each row. Fiscal-year scoping and the inserting user come from ConstManager.LoginInfo.
 * Removing accounting links runs the update and the accounting deletion on one connection inside a
 * TransactionScope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;
using System.Data.Common;
using System.Data.SqlClient;
using System.Transactions;
using static Utils.DateExtensions;
using static Utils.TeamTools;
using static Utils.DataAccess;
using static Utils.TextExtensions;
using static RalroZo.Utils.ConstManager;
using static RalroZo.Utils.AppTools;
using static RalroZo.Dal.GeneralServices;

namespace RalroZo.Dal
{
    public partial class TrsServices : BaseService
    {
        #region FunderType

        /// <summary>
        /// Adds a funder type. The insert SQL from TrsQuery and the log statement run as one batch,
        /// and the scalar that batch returns becomes ReturnValue as a string.
        /// </summary>
        public static async Task<ResultModel> InsertFunderTypeAsync(CodeNameModel funderType)
        {
            ResultModel returnValue = new ResultModel();
            // An empty name stops here with Result false, before any SQL is built or run.
            if (funderType.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FunderTypeNameNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // One dictionary built from the model feeds both the insert and the log statement. The
            // log refers to @Code, so that name must be among these parameters.
            var sqlParam = GetDictionary(funderType);

            string sqlLog = GeneralQuery.InsertLogSql(
                tblname: "KHZ_Noee_Tankhahdar",
                keyname: "Code", keyValueOld: null,
                operationName: "Ins",
                description: TextManager.GetInstance().InsertFunderType,
                keyValueNew: "@Code",
                parameters: sqlParam
                );

            // The log text is appended after the insert, so both run in the same batch and the log
            // comes after the insert.
            string sqlCommand = TrsQuery.InsertFunderTypeSql(funderType.Code) + sqlLog;

            // The scalar produced by the batch is the inserted row's key. It goes through
            // ToStringEmpty before being stored as ReturnValue.
            var code = await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().RegisterOperationWasSuccessful);
            returnValue.ReturnValue = code.ToStringEmpty();
            return returnValue;
        }

        /// <summary>
        /// Updates a funder type. The code must be positive and the name non-empty, and they are
        /// checked in that order. A model that fails both reports only the code error.
        /// </summary>
        public static async Task<ResultModel> UpdateFunderTypeAsync(CodeNameModel funderType)
        {
            ResultModel returnValue = new ResultModel();
            if (funderType.Code <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FunderTypeCodeNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (funderType.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FunderTypeNameNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }


            var sqlParam = GetDictionary(funderType);

            string sqlLog = GeneralQuery.InsertLogSql(
                tblname: "KHZ_Noee_Tankhahdar",
                keyname: "Code", keyValueOld: null,
                operationName: "Edit",
                description: TextManager.GetInstance().EditFunderType,
                keyValueNew: "@Code",
                parameters: sqlParam
                );

            // The update and the log row run as one batch through the transactional helper. No
            // scalar is read back.
            string sqlCommand = TrsQuery.UpdateFunderTypeSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().RegisterOperationWasSuccessful);
            // ReturnValue echoes the caller's code, because the update returns no new key.
            returnValue.ReturnValue = funderType.Code.ToString();
            return returnValue;
        }

        /// <summary>
        /// Deletes a funder type only if no KHZ_Tankhahdar row refers to it through Code_Noee.
        /// </summary>
        public static async Task<ResultModel> DeleteFunderTypeAsync(long code)
        {
            ResultModel returnValue = new ResultModel();
            if (code <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FunderTypeCodeNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // ToLong(-1) turns a null or non-numeric count into -1. That value fails the count > 0
            // test, so the delete goes ahead. For example, a count of 3 blocks the delete, and the
            // message names the type code.
            long count = (await DataAccess.GetSqlResultAsync(GetConnection(), $"SELECT COUNT(*) FROM KHZ_Tankhahdar WHERE Code_Noee = {code}",null) ).ToLong(-1);
            if (count > 0)
            {
                returnValue.ErrorMessage.Add(
                    string.Format(ErrorManager.GetInstance().Format_FundTypeCode_HasFunder_DeleteImpossible.Message, code)
                    );
                returnValue.Result = false;
                return returnValue;
            }


            // The code is wrapped in an anonymous object so the DELETE and the log share a single
            // @Code parameter.
            var sqlParam = GetDictionary(new { Code = code});

            string sqlLog = GeneralQuery.InsertLogSql(
                tblname: "KHZ_Noee_Tankhahdar",
                keyname: "Code", keyValueOld: null,
                operationName: "Del",
                description: TextManager.GetInstance().DeleteFunderType,
                keyValueNew: "@Code",
                parameters: sqlParam
                );

            // The DELETE and its log row are sent as one batch through
            // ExecuteCommandWithTranAsync.
            string sqlCommand = @" 
                                DELETE KHZ_Noee_Tankhahdar WHERE Code = @Code
                                " + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteOperationWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// Reads the whole KHZ_Noee_Tankhahdar table as the base query. Filter, sort and page
        /// number are handed to GetTempDataSetAsync, and no default sort is supplied here.
        /// </summary>
        public static async Task<List<CodeNameViewModel>> GetFunderTypeListAsync(string filter, string sort, int pageNo)
        {
            string sqlCommand = " SELECT * FROM KHZ_Noee_Tankhahdar";

            List<CodeNameViewModel> result = await DataAccess.GetTempDataSetAsync<CodeNameViewModel>(GetConnection(), sqlCommand,
                pageNo: pageNo, sort: sort, filter: filter, fields: "*");

            return result;

        }

        #endregion

        #region FundDocument

        /// <summary>
        /// Lists fund document headers for the current year. The query text is shaped by the serial
        /// range, date range, funder and confirmation arguments, and the grid's filter, sort and
        /// paging are applied on top.
        /// </summary>
        public static async Task<List<FundDocumentHeaderModel>> GetFundDocumentListAsync(long fromDocumentNo,
            long toDocumentNo, string fromDate, string toDate, long funderCode, bool? isConfirm, string filter,
            string sort, int pageNo, string selectionCriteria)
        {

            // "DocumentDate desc" is passed to GetGridSort as the fallback sort.
            sort = AppTools.GetGridSort(sort, "DocumentDate desc");
            // Grid selection criteria are resolved against the DocumentSerial field.
            filter = AppTools.GetCriteriaFromGrid(filter, selectionCriteria: selectionCriteria, fieldId: "DocumentSerial");

            string sqlCommand = TrsQuery.GetFundDocumentListSql(fromDocumentNo,toDocumentNo,fromDate,toDate,funderCode,isConfirm);

            // Every possible parameter is always bound, even when the query text built from the
            // same arguments does not use it. Dates go through GetSystemDate before binding, and
            // Salmali is taken from the logged-in user's current year.
            var sqlParam = new
            {
                FromDate = fromDate.GetSystemDate(),
                ToDate = toDate.GetSystemDate(),
                isConfirm = isConfirm,
                Salmali = ConstManager.LoginInfo.CurrentYear,
                FunderCode = funderCode,
                FromDocumentSerial = fromDocumentNo,
                ToDocumentSerial = toDocumentNo
            };

            List<FundDocumentHeaderModel> result = await DataAccess.GetTempDataSetAsync<FundDocumentHeaderModel>(GetConnection(), sqlCommand,
                pageNo: pageNo, sort: sort, filter: filter, fields: "*", param: sqlParam);

            // Rows come back with DocumentDate only, so DocumentDateLocal is filled here. The
            // null-conditional leaves it null for rows without a date.
            foreach (var item in result)
            {
                item.DocumentDateLocal = item.DocumentDate?.GetSystemDate();
            }

            return result;
        }

        /// <summary>
        /// Lists article rows for one document serial in the current year. A null serial is passed
        /// as-is to both the query builder and the parameters.
        /// </summary>
        public static async Task<List<FundDocumentArticleModel>> GetFundArticleListAsync(long? documentSerial,string filter, string sort, int pageNo, string selectionCriteria)
        {
            sort = AppTools.GetGridSort(sort);
            // Selection criteria here are keyed on the Code field, not on DocumentSerial.
            filter = AppTools.GetCriteriaFromGrid(filter, selectionCriteria: selectionCriteria, fieldId: "Code");

            string sqlCommand = TrsQuery.GetFundArticleListSql(documentSerial);

            var sqlParam = new
            {
                Salmali = ConstManager.LoginInfo.CurrentYear,
                DocumentSerial = documentSerial
            };


            List<FundDocumentArticleModel> result = await DataAccess.GetTempDataSetAsync<FundDocumentArticleModel>(GetConnection(), sqlCommand,
                pageNo: pageNo, sort: sort, filter: filter, fields: "*",param: sqlParam);

            foreach (var item in result)
            {
                // TrackingDateLocal is derived per row the same way as the header's local date; a
                // null TrackingDate stays null.
                item.TrackingDateLocal = item.TrackingDate?.GetSystemDate();
            }

            return result;
        }

        /// <summary>
        /// Sets the State flag on every listed document at once. True and false choose between the
        /// confirm and return-confirm success messages. An empty list is rejected before any
        /// database call.
        /// </summary>
        public static async Task<ResultModel> ChangeFundDocumentStateAsync(List<long> documentSerial,bool state)
        {
            ResultModel returnValue = new ResultModel();

            if (documentSerial.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoDocumentSelectedForOperation.Message);
                return returnValue;
            }


            // Only un-confirming is guarded. Documents that already have an accounting document
            // (CodeHs_Sanad not null) block it, while confirming skips the check. For example, if
            // 5 serials are sent and 2 are linked, the message reports 2 and nothing is updated.
            if (state.Not())
            {
                string sql = $@" 
                                SELECT COUNT(*) 
                                FROM KHZ_SanadTankhah WITH(NOLOCK) 
                                WHERE Code IN ({documentSerial.Join(",")}) 
                                AND CodeHs_Sanad IS NOT NULL ";

                // ToLong(-1) on a missing result yields -1, which lets the update proceed.
                long count = (await DataAccess.GetSqlResultAsync(GetConnection(), sql, null)).ToLong(-1);

                if (count > 0)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(
                        string.Format(ErrorManager.GetInstance().Format_NumberOf_FundDocumentsHaveAccountDocument_ReturnConfirmImpossible.Message, count)
                        );
                    return returnValue;
                }
            }


            // Only the new state is a parameter; the serials are written into the IN list as text,
            // so [12, 15] becomes IN (12,15).
            var sqlParam = GetDictionary(new { State = state });

            // The log row records @State as the new value, and the description carries the joined
            // serial list, since the key itself is not a single row code.
            string sqlLog = GeneralQuery.InsertLogSql(
                tblname: "KHZ_SanadTankhah",
                keyname: "State", keyValueOld: null,
                operationName: "Edit",
                description: TextManager.GetInstance().ChangeFundDocumentState + ": "+documentSerial.Join(","),
                keyValueNew: "@State",
                parameters: sqlParam
                );

            var sqlCommand = $@" 
                            UPDATE KHZ_SanadTankhah SET State = @State WHERE Code IN ({documentSerial.Join(",")})
                            " + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            // The success text is formatted with the same comma-joined serial list used in the
            // UPDATE.
            returnValue.FinalMessage.Add(
                string.Format(
                    state?TextManager.GetInstance().Format_DocumentsWithSerials_ConfirmSuccessfully:TextManager.GetInstance().Format_DocumentsWithSerials_ReturnConfirmSuccessfully
                ,documentSerial.Join(",")
                ));
            return returnValue;
        }

        /// <summary>
        /// Deletes whole fund documents, articles first and then headers. It refuses if any
        /// selected document is linked to an accounting document or is confirmed.
        /// </summary>
        public static async Task<ResultModel> DeleteFundDocumentAsync(List<long> documentSerial)
        {
            ResultModel returnValue = new ResultModel();
            if (documentSerial.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SerialDocumentNotEnteredCorrectly.Message);
                return returnValue;
            }

            string sqlCommand = $@" 
                                SELECT Code, State, AccDocumentCode = CodeHs_Sanad 
                                FROM Khz_SanadTankhah WITH(NOLOCK) 
                                WHERE Code IN ({documentSerial.Join(",")})";

            // Serials that match no row produce no dataset row, so they pass the checks silently
            // and the later DELETE simply removes nothing for them.
            var dataset = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand,null);
            // Rows are checked in dataset order. The first row that fails stops the method, and
            // its Code is put in the message.
            for (int i = 0; i < dataset.Count; i++)
            {
                // Within a row, the accounting link is tested before the State flag. A null
                // CodeHs_Sanad becomes -1 and passes this test.
                if (DataAccess.GetFieldValue(dataset,"AccDocumentCode",i).ToLong(-1)>0)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(
                        string.Format(ErrorManager.GetInstance().Format_FundDocumentNumber_HaseAccountDocument_DeleteImpossible.Message, DataAccess.GetFieldValue(dataset, "Code", i).ToLong(-1))
                        );
                    return returnValue;
                }

                // ToBool(false) treats a null or unreadable State as unconfirmed, so such a row is
                // not blocked.
                if (DataAccess.GetFieldValue(dataset,"State",i).ToBool(false) == true)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(
                        string.Format(ErrorManager.GetInstance().Format_FundDocumentNumber_Confirmed_DeleteImpossible.Message, DataAccess.GetFieldValue(dataset, "Code", i).ToLong(-1))
                        );
                    return returnValue;
                }
            }


            // The parameter dictionary stays empty because the serials are inlined. The log
            // therefore gets the joined list, passed through QuotedNullIf, as its key value
            // instead of a parameter name.
            var sqlParam = new Dictionary<string, object>();

            string sqlLog = GeneralQuery.InsertLogSql(
                tblname: "KHZ_SanadTankhah",
                keyname: "Code", keyValueOld: null,
                operationName: "Del",
                description: TextManager.GetInstance().DeleteFundDocument + ": " + documentSerial.Join(","),
                keyValueNew: documentSerial.Join(",").ToString().QuotedNullIf("null"),
                parameters: sqlParam
                );

            // Article rows in KHZ_Riz_SanadTankhah are removed before their headers. The two
            // DELETEs and the log row go as one batch through the transactional helper.
            sqlCommand = $@" 
                            DELETE FROM KHZ_Riz_SanadTankhah WHERE Code_Sanad IN ({documentSerial.Join(",")})
                            DELETE FROM KHZ_SanadTankhah WHERE Code IN ({documentSerial.Join(",")})
                            " + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteFundDocumentWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// Detaches selected fund documents from their accounting documents, then deletes those
        /// accounting documents through AccountingServices, all under one ambient transaction.
        /// </summary>
        public static async Task<ResultModel> DeleteAccFundDocumentAsync(List<long> documentSerialList)
        {
            ResultModel returnValue = new ResultModel();
            if (documentSerialList.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SerialDocumentNotEnteredCorrectly.Message);
                return returnValue;
            }

            // Only current-year rows with a non-null CodeHs_sanad are returned; selected serials
            // without a link drop out here.
            string sqlCommand = $@" 
                                SELECT AccDocumentCode = CodeHs_sanad 
                                FROM KHZ_SanadTankhah 
                                WHERE not CodeHs_sanad IS NULL 
                                AND SalMali = {ConstManager.LoginInfo.CurrentYear} 
                                AND Code IN({documentSerialList.Join(",")})";

            var dataset = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand, null);

            // If none of the selected documents is linked, an error is returned and no transaction
            // is opened.
            if ((dataset?.Count ?? 0) == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnteredSerialDocumentNotHaveAccountDocument.Message);
                return returnValue;
            }

            // The accounting codes come back as one comma-separated string. It is inlined into the
            // IN clause below and split on commas for the accounting call.
            var hsCodes = DataAccess.GetAllDataOfColumn(dataset, "AccDocumentCode");

            // TransactionScopeAsyncFlowOption.Enabled lets the ambient transaction follow the
            // awaits, and the timeout is one hour. If the scope is disposed without Complete, the
            // cleared links are rolled back together with the accounting deletion.
            using (var transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (var connection = GetConnection())
                {
                    // The connection is opened inside the scope so it enlists in the ambient
                    // transaction. The same open connection is then passed to the accounting
                    // service.
                    await connection.OpenAsync();


                    var sqlParam = new Dictionary<string, object>();


                    string sqlLog = GeneralQuery.InsertLogSql(
                    tblname: "KHZ_SanadTankhah",
                    keyname: "CodeHs_Sanad", keyValueOld: null,
                    operationName: "Edit",
                    description: TextManager.GetInstance().DeleteAccountFundDocument + " " + documentSerialList.Join(","),
                    keyValueNew: "Null",
                    parameters: sqlParam
                    );

                    // The UPDATE matches on the accounting codes, not on the selected serials. Any
                    // current-year fund document holding one of those codes has its link cleared.
                    sqlCommand = $@" 
                                    UPDATE KHZ_SanadTankhah 
                                    SET CodeHs_Sanad = NULL 
                                    WHERE Salmali = {ConstManager.LoginInfo.CurrentYear}
                                    AND CodeHs_Sanad IN({hsCodes})";


                    await DataAccess.ExecuteCommandAsync(connection, sqlCommand, sqlParam);

                    // returnValue is replaced by the accounting service's own result, so its
                    // messages and Result flag are what the caller sees.
                    returnValue = await AccountingServices.DeleteDocumentServicesAsync(connection, 
                        hsCodes.Split(',').ToList(),
                        ConstManager.LoginInfo.CurrentYear,
                        false,
                        true,
                        "", "Trs");

                    // A failed accounting deletion returns straight from inside the using blocks.
                    // Complete is never reached, so the link clearing is undone.
                    if (returnValue.Result)
                        returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteAccountFundDocumentWasSuccessful);
                    else
                        return returnValue;
                }
                // Complete is reached only after a successful accounting deletion. The commit
                // happens when the scope is disposed.
                transaction.Complete();
            }

            return returnValue;
        }

        public static async Task<ResultModel> SaveFundDocumentAsync(FundDocumentHeaderParamModel header,
            List<FundDocumentArticleParamModel> articles)
        {
            ResultModel returnValue = new ResultModel();
            string sqlCommand = "";

            // Header checks run in a fixed order: funder, then date, then description. Only the
            // first failure is reported.
            if (header.FunderCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FunderNotEnteredCorrectly.Message);
                return returnValue;
            }

            if (header.DocumentDateLocal.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentDateNotEnteredCorrectly.Message);
                return returnValue;
            }

            if (header.Summery.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentDescriptionNotEnteredCorrectly.Message);
                return returnValue;
            }

            // Articles are checked in list order, and messages use 1-based row numbers. An empty
            // article list passes and saves a header with no articles.
            for (var i = 0; i < articles.Count; i++)
            {
                if (articles[i].Summery.IsEmpty())
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(
                       string.Format(ErrorManager.GetInstance().Format_Row_DescriptionNotEntered.Message, i + 1)
                        );
                    return returnValue;
                }

                if (articles[i].TrackingDateLocal.IsEmpty())
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(
                        string.Format(ErrorManager.GetInstance().Format_Row_TrackingDateNotEntered.Message, i + 1)
                        );
                    return returnValue;
                }
            }


            // A non-positive document number is filled from GetMaxCodeAsync on CodeUser, limited
            // to this funder and the current year. A number the caller supplies is kept unchanged.
            if (header.DocumentNumber <= 0)
                header.DocumentNumber = await GeneralServices.GetMaxCodeAsync
                    ("KHZ_SanadTankhah", "CodeUser", "Code_Tankhah=" + header.FunderCode + " and SalMali=" + ConstManager.LoginInfo.CurrentYear);


            // The header dictionary is built before the extra entries below are added.
            var sqlParam = GetDictionary(header);

            string sqlLog = GeneralQuery.InsertLogSql(tblname: "Khz_SanadTankhah",
                keyname: "Code", keyValueOld: null,
                operationName: "Ins",
                description: TextManager.GetInstance().InsertFundDocument,
                keyValueNew: "@NewDocumentSerial",
                parameters: sqlParam
                );

            // These three values are not on the header model, so they are added by hand. The date
            // is converted with GetSystemDate, and the user code and year come from the login.
            sqlParam.Add("DocumentDate", header.DocumentDateLocal.GetSystemDate());
            sqlParam.Add("InsertedUserCode", ConstManager.LoginInfo.UserCode);
            sqlParam.Add("Year", ConstManager.LoginInfo.CurrentYear);

            // Deleting first lets one method serve both new and edited documents. When no row has
            // @DocumentSerial, both DELETEs affect nothing.
            sqlCommand = @" 
                           DELETE Khz_Riz_SanadTankhah WHERE Code_Sanad = @DocumentSerial 
                           DELETE Khz_SanadTankhah WHERE Code = @DocumentSerial ";

            sqlCommand += TrsQuery.InsertFundDocument();
            for (var i = 0; i < articles.Count; i++)
            {
                // Article parameters get a 1-based suffix: the first article binds Index1, Price1
                // and so on. InsertFundDocumentArticleSql(strId) must refer to the same suffixed
                // names.
                long nextId = i + 1;
                string strId = nextId.ToString();

                // Each of the three ids is looked up through its own awaited call. A missing id
                // becomes -1 before the lookup.
                long tafsilCode = await AccountingServices.GetCodeOfIdAccountAsync(articles[i].TafsilId.ToLong(-1));
                long projectCode = await AccountingServices.GetCodeOfIdAccountAsync(articles[i].ProjectId.ToLong(-1));
                long costCenterCode = await AccountingServices.GetCodeOfIdAccountAsync(articles[i].CostCenterId.ToLong(-1));

                // An id that was supplied (greater than 0) but maps to no code (0 or less) fails
                // the row. An absent id skips this check.
                if (articles[i].TafsilId.ToLong(-1) > 0 && tafsilCode <= 0)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(
                        string.Format(ErrorManager.GetInstance().Format_Row_TafsilIdIncorrect.Message, i + 1)
                        );
                    return returnValue;
                }

                if (articles[i].ProjectId.ToLong(-1) > 0 && projectCode <= 0)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(
                        string.Format(ErrorManager.GetInstance().Format_Row_ProjectIdIncorrect.Message, i + 1)
                        );
                    return returnValue;
                }

                if (articles[i].CostCenterId.ToLong(-1) > 0 && costCenterCode <= 0)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(
                        string.Format(ErrorManager.GetInstance().Format_Row_CostCenterIdIncorrect.Message, i + 1)
                        );
                    return returnValue;
                }

                // A positive Moain code must match an active TblMoain row. Each such row runs its
                // own query, and any failure returns before the main batch is sent.
                if (articles[i].MoainCode.ToLong(-1) > 0)
                {
                    long isValidMoain = (await DataAccess.GetSqlResultAsync(GetConnection(),
                        "SELECT COUNT(*) FROM TblMoain WHERE IsActive = 1 AND Code = @MoainCode",
                        new { MoainCode = articles[i].MoainCode })).ToLong(-1);

                    if (isValidMoain <= 0)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_MoinCode_Invalid.Message, i + 1));
                        return returnValue;
                    }
                }



                // Row-level values are added under the suffixed names. Dates are converted with
                // GetSystemDate, and the looked-up codes go through Iff(-1, null).
                sqlParam.Add("Index" + strId, i + 1);
                sqlParam.Add("Price" + strId, articles[i].Price);
                sqlParam.Add("Summery" + strId, articles[i].Summery);
                sqlParam.Add("TrackingCode" + strId, articles[i].TrackingCode);
                sqlParam.Add("TrackingDate" + strId, articles[i].TrackingDateLocal.GetSystemDate());
                sqlParam.Add("MoainCode" + strId, articles[i].MoainCode);
                sqlParam.Add("TafsilCode" + strId, tafsilCode.Iff(-1,null));
                sqlParam.Add("ProjectCode" + strId, projectCode.Iff(-1, null));
                sqlParam.Add("CostCenterCode" + strId, costCenterCode.Iff(-1, null));

                sqlCommand += TrsQuery.InsertFundDocumentArticleSql(strId);
            }

            // The batch's scalar result is @NewDocumentSerial, which the inserted header SQL must
            // declare and set. The log runs after that SELECT.
            sqlCommand += @" 
                             SELECT @NewDocumentSerial
                             " + sqlLog;

            // The whole batch, including the deletes and all inserts, is sent in one call, and its
            // scalar becomes ReturnValue.
            object code =
                await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.ReturnValue = code.ToString();
            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertFundDocumentWasSuccessful);
            return returnValue;
        }


        #endregion
    }
}
