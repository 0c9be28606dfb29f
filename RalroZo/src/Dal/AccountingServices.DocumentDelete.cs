/*
 * Handles the data side of accounting documents (sanad): next-number queries, insert, edit, delete
 * and state change. The public entry methods open a connection inside a TransactionScope and
 * complete it only when the returned ResultModel reports success, so a failed step rolls back
 * every command on that connection. The Services/Model methods take an already open connection and
 * do the validation and SQL. Deletion flows from DeleteDocumentAsync through
 * DeleteDocumentServicesAsync, which loads each document, to DeleteDocumentModel2Async. That
 * method validates the whole list, recycles and logs each document, then deletes in batches and
 * calls a stored procedure for the year.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Transactions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Utils;
using RalroZo.Models;
using RalroZo.Utils;

namespace RalroZo.Dal
{
    public partial class AccountingServices : BaseService
    {
        /// <summary>
        /// Daily numbers restart per calendar day within a fiscal year. Only the date part is
        /// compared, because the parameter drops the time and the column is cast to date.
        /// </summary>
        public static async Task<long> GetNewDocumentDailyCodeAsync(long year, DateTime date)
        {
            // ISNULL turns an empty day into 0, so the first document of a day gets 1. Example:
            // daily codes 1–4 already on that date give 5.
            var sqlCommand = " SELECT ISNULL(MAX(Dailycode),0) + 1  FROM TblSanad WHERE SalMali = @Year AND CAST(Doc_DateM AS date) = @DocDate";

            // -1 is the fallback passed to ToLong.
            var result = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { Year = year, DocDate = date.Date })).ToLong(-1);

            return result;
        }

        /// <summary>
        /// Same MAX+1 rule as the daily code, but over the whole fiscal year and the Atfcode
        /// column.
        /// </summary>
        public static async Task<long> GetNewDocumentAtfCodeAsync(long year)
        {
            var sqlCommand = " SELECT ISNULL(MAX(Atfcode),0) + 1  FROM TblSanad WHERE SalMali = @Year";

            var result = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { Year = year })).ToLong(-1);

            return result;
        }

        /// <summary>
        /// Same MAX+1 rule over the year's main code column. Example: codes 1–7 in year 5 give 8.
        /// </summary>
        public static async Task<long> GetNewDocumentCodeAsync(long year)
        {
            var sqlCommand = " SELECT ISNULL(MAX(code),0) + 1  FROM TblSanad WHERE SalMali = @Year";

            var result = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { Year = year })).ToLong(-1);

            return result;
        }

        /// <summary>
        /// The one-hour scope timeout allows long inserts. Async flow is enabled so the awaited
        /// calls stay inside the ambient transaction, and the connection opened within the scope
        /// enlists in it.
        /// </summary>
        public static async Task<ResultModel> InsertDocumentAsync(HsDocument document, string BeforSqlExec = "")
        {
            var returnValue = new ResultModel();
            using (var transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (var connectinoservice = GetConnection())
                {
                    await connectinoservice.OpenAsync();
                    returnValue = await InsertDocumentServisecAsync(connectinoservice, document, BeforSqlExec);
                }
                // When Complete is not called, disposing the scope rolls back everything
                // InsertDocumentServisecAsync ran.
                if (returnValue.Result)
                    transaction.Complete();
            }

            return returnValue;
        }
        /// <summary>
        /// Runs on the caller's open connection and transaction. It does not commit anything
        /// itself.
        /// </summary>
        public static async Task<ResultModel> InsertDocumentServisecAsync(SqlConnection connection, HsDocument document, string BeforSqlExec = "")
        {
            // An invalid result returns early only when it carries error messages. A failure
            // without messages falls through, and the insert is skipped because Result is false.
            var returnValue = await CheckValidDataAsync(connection, document);
            if (returnValue.Result.Not() && returnValue.ErrorMessage.Count > 0)
                return returnValue;
            // Only states 1, 2 and 3 are inserted. Any other state returns the validation result
            // unchanged.
            if (returnValue.Result && (document.CodeSanadState == 1 || document.CodeSanadState == 2 || document.CodeSanadState == 3))
            {
                returnValue = await AddDocumentAsync(document, connection, BeforSqlExec);
                if (returnValue.Result)
                {
                    // The success text depends on the state (1 note, 2 temporary, 3 definitive)
                    // and uses document.Code as it stands after AddDocumentAsync.
                    if (document.CodeSanadState == 1)
                        returnValue.FinalMessage.Add($"{TextManager.GetInstance().InsertDocumentAsNoteWasSuccessful} {TextManager.GetInstance().DocumentNumber}: {document.Code}");
                    else if (document.CodeSanadState == 2)
                        returnValue.FinalMessage.Add($"{TextManager.GetInstance().InsertDocumentAsTemporaryWasSuccessful} {TextManager.GetInstance().DocumentNumber}: {document.Code}");
                    else if (document.CodeSanadState == 3)
                        returnValue.FinalMessage.Add($"{TextManager.GetInstance().InsertDocumentAsDefinitiveWasSuccessful} {TextManager.GetInstance().DocumentNumber}: {document.Code}");
                }

            }

            return returnValue;
        }

        /// <summary>
        /// The same scope pattern as insert. The change is committed only when
        /// ChangedDocumentServicesAsync reports success.
        /// </summary>
        public static async Task<ResultModel> EditDocumentAsync(HsDocument document, string requesterSystem , int toState, string BeforSqlExec = "")
        {
            var returnValue = new ResultModel();
            using (var transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (var connectinoservice = GetConnection())
                {
                    await connectinoservice.OpenAsync();
                    returnValue = await ChangedDocumentServicesAsync(document, connectinoservice, BeforSqlExec,requesterSystem);
                }
                if (returnValue.Result)
                    transaction.Complete();
            }

            return returnValue;
        }

        /// <summary>
        /// Always deletes with recycle = true, so each document is stored through the recycle SQL
        /// before removal.
        /// </summary>
        public static async Task<ResultModel> DeleteDocumentAsync(List<string> codesanad, long salmali, bool isnote, bool deleteAtach, string requesterSystem, string BeforSqlExec = "")
        {
            var returnValue = new ResultModel();
            using (var transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (var connectinoservice = GetConnection())
                {
                    await connectinoservice.OpenAsync();
                    returnValue = await DeleteDocumentServicesAsync(connectinoservice, codesanad, salmali, isnote, deleteAtach, BeforSqlExec, requesterSystem,true);
                }
                if (returnValue.Result)
                    transaction.Complete();
            }

            return returnValue;
        }

        /// <summary>
        /// Runs on the caller's connection. It checks its arguments, loads every document, and only
        /// then hands the list to the delete step.
        /// </summary>
        public static async Task<ResultModel> DeleteDocumentServicesAsync(SqlConnection connection ,List<string> codesanad, long salmali, bool isnote, bool deleteAtach, string BeforSqlExec,string servicesnameRequest, bool recycle = false)
        {
            var returnValue = new ResultModel();
            var documentList = new List<AccDocumentViewModel>();
            // Each check returns right away with Result false: no codes, a fiscal year not above
            // zero, or an empty requester name.
            if (!(codesanad.Count > 0))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentNotSelectedForDelete.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (!(salmali > 0))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentFiscalYearNotSelectedCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (servicesnameRequest == "")
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().RequestingSystemInvalid.Message);
                returnValue.Result = false;
                return returnValue;
            }
            // Codes are parsed with ToLong(-1). If any document cannot be loaded (null Header),
            // the whole request stops before anything is deleted.
            foreach (var item in codesanad)
            {
                var document = await LoadDocument2Async(item.ToLong(-1), salmali, isnote,deleteAtach,connection,"");
                if (document.Header == null)
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_ErrorInFetchingDocument_FromDatabase.Message, item));
                    returnValue.Result = false;
                    return returnValue;
                }
                documentList.Add(document);
            }
            // An exception from the delete step becomes a generic delete error, with the exception
            // message as its description.
            try
            {
                returnValue = await DeleteDocumentModel2Async(connection,documentList, deleteAtach, BeforSqlExec, servicesnameRequest, recycle);
            }
            catch (Exception ex)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorDeleteAccountingDocument.Message);
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.Result = false;
            }
            return returnValue;
        }

        /// <summary>
        /// The first document decides the year and the note versus regular tables for the whole
        /// list, so every document must share that year and state. All documents are checked first,
        /// so the caller sees every problem at once; nothing is deleted if any check fails.
        /// </summary>
        public static async Task<ResultModel> DeleteDocumentModel2Async(SqlConnection connection , List<AccDocumentViewModel> documentList, bool deleteAtach, string sqlCommandBefore,string servicesnameRequest, bool recycle = false)
        {
            var returnValue = new ResultModel();
            var sqlCommand = string.Empty;

            if (!(documentList.Count > 0))
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentNotSelectedForDelete.Message);
                return returnValue;
            }

            if (servicesnameRequest == "")
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().RequestingSystemInvalid.Message);
                return returnValue;
            }

            var year = documentList[0].Header.Year;
            // State code 1 means note documents, stored in NoteSanad/NoteDetail with attachment
            // group HesabNote. Every other state uses TblSanad/TblDetail and group Hesab.
            var tblName = (documentList[0].Header.DocumentStateCode == 1) ? "NoteSanad" : "TblSanad";
            var childTblName = (documentList[0].Header.DocumentStateCode == 1) ? "NoteDetail" : "TblDetail";
            var groupName = (documentList[0].Header.DocumentStateCode == 1) ? "HesabNote" : "Hesab";

            foreach (var item in documentList)
            {
                // "anbar" and "sale" both count as Anbar, and the comparison ignores case.
                // Example: requester "Sale" with a document from "ANBAR" normalizes both to Anbar,
                // so the delete is allowed.
                servicesnameRequest = (servicesnameRequest.ToLower() == "anbar" || servicesnameRequest.ToLower() == "sale" )? "Anbar" : servicesnameRequest;
                item.Header.ExporterSystemName = (item.Header.ExporterSystemName.ToLower() == "anbar" || item.Header.ExporterSystemName.ToLower() == "sale") ? "Anbar" : item.Header.ExporterSystemName;
                if (servicesnameRequest.ToLower() != item.Header.ExporterSystemName.ToLower())
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_AccountingDocumentNumber_BelongsToAnotherSystem_DeleteOrEditImpossibleFromThisSection.Message, item.Header.Code));

                // A definitive (certain) document can be deleted only when it is a note.
                if (item.Header.IsCertain && !(item.Header.DocumentStateCode == 1))
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_AccountingDocumentNumber_IsDefinitive_DeleteOrEditImpossible.Message, item.Header.Code));

                // A document with a reference document code above 0 cannot be deleted.
                var s = item.Header.ReferenceDocumentCode;
                long x = 0;
                if (s > x)
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_DocumentNumber_UsedInReferenceDocuments_EditOrDeleteImpossible.Message, item.Header.Code));
                // An end-of-year document blocks the whole request, with an immediate return, when
                // the fiscal year found below already holds a document with CodeSanadType 2.
                if (item.Header.DocumentTypeCode == EnumManager.AccDocumentType.End.ToInt(-1))
                {
                    // Looks at fiscal years starting on or after the login's end date. TOP 1 with
                    // ORDER BY Start_DateM DESC takes the latest-starting one.
                    sqlCommand = @"
                        SELECT TOP 1 
                            Code 
                        FROM hs_SalMali
                        WHERE Start_DateM >= " + ConstManager.LoginInfo.EndSalMali.GetSystemDateToSql() + @"
                        ORDER BY Start_DateM DESC";

                    var nextYear = (await DataAccess.GetSqlResultAsync(connection, sqlCommand, null)).ToLong(-1);
                    if (nextYear > 0)
                    {
                        sqlCommand = string.Format("SELECT COUNT(*) FROM TblSanad WHERE CodeSanadType = 2 AND SalMali = {0}", nextYear);
                        var count = (await DataAccess.GetSqlResultAsync(connection, sqlCommand, null)).ToLong(-1);
                        if (count > 0)
                        {
                            returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().CantDeleteEndDocument.Message, item.Header.Code));
                            returnValue.Result = false;
                            return returnValue;
                        }
                    }
                }

            }
            // Any collected error stops the call here, before any recycle, log or delete SQL runs.
            if (returnValue.ErrorMessage.Count > 0)
            {
                returnValue.Result = false;
                return returnValue;
            }
            foreach (var item in documentList)
            {
                sqlCommand = "";
                var sqlParam = new Dictionary<string, object>();
                // With recycle set, the whole document view model is serialized to JSON, and its
                // UTF-8 bytes are passed as the Image parameter. The recycle SQL and the log share
                // these parameters.
                if (recycle)
                {
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(item);
                    byte[] image = Encoding.UTF8.GetBytes(json);
                    var u = (item.Header.DocumentStateCode == 1) ? "Notesanad" : "Hesab";
                    var codesanad = item.Header.Code;
                    // The recycle key is "code;year". Example: code 42 in year 5 gives "42;5".
                    sqlParam = AppTools.GetDictionary(
                            new
                            {
                                SanadName = u,
                                SanadKey= codesanad +";"+year,
                                UserName = ConstManager.LoginInfo.UserName,
                                SanadDocDate = item.Header.DocumentDate,
                                Image = image
                            }
                        );
                    sqlCommand = AccountingQuery.DoRecycleDocumentSql();
                }
                // The delete log is written for every document, with or without recycling. It is
                // appended to any recycle SQL so both run in one command.
                sqlCommand += GeneralQuery.InsertLogSql(
                        tblname: tblName,
                        keyname: "SalMali;Code",
                        keyValueOld: "",
                        operationName: "Del",
                        description: TextManager.GetInstance().DeleteAccountingDocument,
                        keyValueNew: (year + ";" + item.Header.Code).QuotedNullIf("null"),
                        parameters: sqlParam
                        );
                await DataAccess.ExecuteCommandWithTranAsync(connection, sqlCommand, sqlParam);
            }

            // Recycle and log commands have already run on this connection. If this step fails,
            // Result becomes false, and the entry method then skips Complete, so they roll back
            // with the deletes.
            try
            {
                var codes = ""; //یک بار صدا زدن اس پی و حذف اطلاعات
                var keys = "";
                StringBuilder sqlbuilder = new StringBuilder();
                sqlbuilder.Append(sqlCommandBefore);
                for (int i = 0; i < documentList.Count; i++)
                {
                    // Codes and quoted "code;year" keys build up until a flush writes DELETE
                    // statements for them and clears both lists. A flush happens when i is a
                    // multiple of 5000 or at the last item. Example with codes 10, 11, 12: i=0
                    // flushes "10", and i=2 flushes "11,12".
                    codes += (codes.IsNotEmpty() ? "," : "") + documentList[i].Header.Code;
                    keys += (keys.IsNotEmpty() ? "," : "") + (documentList[i].Header.Code + ";" + year).QuotedNullIf("null");
                    if (i % 5000 == 0 || i == documentList.Count - 1)
                    {
                        if (deleteAtach)
                        {
                            // Attachments are removed only when asked, matched on the group name
                            // and the same "code;year" keys.
                            sqlbuilder.Append("DELETE Gn_Attachs WHERE GroupName = N'" + groupName + "' AND SanadKey IN (" + keys + ")");
                        }
                        sqlbuilder.Append(@" 
                                DELETE " + tblName + @" WHERE SalMali = @Year AND Code IN (" + codes + @") 
                                DELETE " + childTblName + " WHERE SalMali = @Year AND Sanad_No IN (" + codes + ")");

                        codes = "";
                        keys = "";
                    }
                }
                // The stored procedure runs once, after all deletes, in the same batch and with
                // the same @Year parameter.
                sqlbuilder.Append(" EXECUTE dbo.Sp_Hs_SetHsSanadAutoCode @Year ");
                await DataAccess.ExecuteCommandWithTranAsync(connection, sqlbuilder.ToString(), new { Year = year });
                returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_DocumentNumber_DeleteSuccessfully, documentList.Select(c => c.Header.Code).Join(",")));
            }
            catch (Exception ex)
            {
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorDeleteAccountingDocument.Message);
                returnValue.Result = false;
            }
            return returnValue;
        }

        /// <summary>
        /// A variant for HsDocument lists. It checks each document's requester system and
        /// definitive state, taking tables and keys from each document's *Main fields. Every
        /// document has its own recycle and log command and its own DELETE statements, and the
        /// recycle SQL runs whatever the recycle flag.
        /// </summary>
        public static async Task<ResultModel> DeleteDocumentModelAsync(SqlConnection connection ,List<HsDocument> Document , bool deleteAtach, string BeforSqlExec,String servicesnameRequest, bool recycle = false)
        {
            var returnValue = new ResultModel();
            var sqlCommand = String.Empty;

            if (!(Document.Count > 0))
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentNotSelectedForDelete.Message);
                return returnValue;
            }

            if (servicesnameRequest == "")
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().RequestingSystemInvalid.Message);
                return returnValue;
            }

            // The recycle and log command runs inside this same loop, for each document, as soon
            // as that document has been checked.
            foreach (var item in Document)
            {
                servicesnameRequest = (servicesnameRequest.ToLower() == "anbar" || servicesnameRequest.ToLower() == "sale") ? "Anbar" : servicesnameRequest;
                item.SystemSanad = (item.SystemSanad.ToLower() == "anbar" || item.SystemSanad.ToLower() == "sale") ? "Anbar" : item.SystemSanad;
                if (servicesnameRequest.ToLower() != item.SystemSanad.ToLower())
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_AccountingDocumentNumber_BelongsToAnotherSystem_DeleteOrEditImpossibleFromThisSection.Message, item.Code));

                // Certain (Gatee) documents can be deleted only when their main state is 1 (note).
                if (item.Gatee && !(item.CodeSanadStateMain == 1))
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_AccountingDocumentNumber_IsDefinitive_DeleteOrEditImpossible.Message , item.Code));

                var json = Newtonsoft.Json.JsonConvert.SerializeObject(item);
                byte[] image = System.Text.Encoding.UTF8.GetBytes(json);
                var sqlParam = AppTools.GetDictionary(
                    new
                    {
                        SanadName = (item.CodeSanadState == 1) ? "Notesanad" : "Hesab",
                        SanadKey = item.Code + ";" + item.SalMali,
                        UserName = ConstManager.LoginInfo.UserName,
                        SanadDocDate = item.Doc_DateM,
                        Image = image
                    }
                );

                var sqlLog = GeneralQuery.InsertLogSql(
                    tblname: (item.CodeSanadStateMain == 1) ? "NoteSanad" : "TblSanad",
                    keyname: "SalMali;Code",
                    keyValueOld: "",
                    operationName: "Del",
                    description: TextManager.GetInstance().DeleteAccountingDocument,
                    keyValueNew: (item.SalMaliMain + ";" + item.CodeSanadMain).QuotedNullIf("null"),
                    parameters: sqlParam
                );

                sqlCommand = AccountingQuery.DoRecycleDocumentSql();

                sqlCommand += sqlLog;
                await DataAccess.ExecuteCommandWithTranAsync(connection, sqlCommand, sqlParam);
            }

            // Returns with Result false when any document failed a check.
            if (returnValue.ErrorMessage.Count > 0)
            {
                returnValue.Result = false;
                return returnValue;
            }

            try
            {
                var sqlResult = new StringBuilder();

                sqlResult.Append(BeforSqlExec);

                foreach (var item in Document)
                {
                    if(deleteAtach)
                        sqlResult.Append(@" 
                                            DELETE FROM Gn_Attachs 
                                            WHERE GroupName = N"+((item.CodeSanadStateMain == 1) ? "'HesabNote'" : "'Hesab'")+@" 
                                            AND SanadKey = "+(item.CodeSanadMain+";"+item.SalMaliMain).QuotedNullIf("null")+" ");
                    // Detail rows are deleted before the header row, for the same fiscal year and
                    // main code.
                    sqlResult.Append(
                        string.Format($@" 
                                        DELETE FROM {((item.CodeSanadStateMain == 1) ? "NoteDetail" : "TblDetail")} 
                                        WHERE SalMali = {item.SalMaliMain} 
                                        AND Sanad_No = {item.CodeSanadMain.NullIf("null")} 
                                        DELETE FROM {((item.CodeSanadStateMain == 1) ? "NoteSanad" : "TblSanad")} 
                                        WHERE SalMali = {item.SalMaliMain} 
                                        AND Code = {item.CodeSanadMain.NullIf("null")} ")
                    );
                }

                // The stored procedure is called once, with the first document's SalMali.
                sqlResult.Append(string.Format(" EXECUTE dbo.Sp_Hs_SetHsSanadAutoCode {0} ", Document[0].SalMali));
                sqlCommand = sqlResult.ToString();
                await DataAccess.ExecuteCommandWithTranAsync(connection, sqlCommand, null);
            }
            catch (Exception ex)
            {
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorDeleteAccountingDocument.Message);
                return returnValue;
            }

            // Result follows whether any error message was recorded. The success text lists each
            // document's main code.
            returnValue.Result = returnValue.ErrorMessage.Count == 0;
            if (returnValue.Result)
                returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_DocumentNumber_DeleteSuccessfully, Document.Select(c => c.CodeSanadMain).Join(",")));

            return returnValue;
        }

        /// <summary>
        /// Chooses the transition method from toState, with fromState also used when the target is
        /// 2. The scope is completed only when the chosen method reports success.
        /// </summary>
        public static async Task<ResultModel> ChangeStateDocumentAsync(List<string> codeDocument, long salmali, long fromState, long toState)
        {
            var returnValue = new ResultModel();

            // An empty list returns an error without opening a connection.
            if (codeDocument.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoDocumentSelectedForConversion.Message);
                return returnValue;
            }

            using (var transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (var connectinoservice = GetConnection())
                {
                    await connectinoservice.OpenAsync();
                    // Targets 1 and 3 each have one handler. A toState outside 1–3 matches no
                    // case, and the ResultModel is returned as created.
                    switch (toState)
                    {
                        case 1:
                            returnValue = await ChangeState2to1Async(connectinoservice, codeDocument, salmali, fromState);
                            break;
                        // Moving to state 2 uses ChangeState1to2Async when coming from 1, and
                        // ChangeState3to2Async for any other fromState.
                        case 2:
                            if (fromState == 1)
                            {
                                returnValue = await ChangeState1to2Async(connectinoservice, codeDocument, salmali, fromState);
                            }
                            else
                            {
                                returnValue = await ChangeState3to2Async(connectinoservice, codeDocument, salmali);
                            }
                            break;
                        case 3:
                            returnValue = await ChangeState2to3Async(connectinoservice, codeDocument, salmali);
                            break;
                    }
                }

                if(returnValue.Result)
                    transaction.Complete();
            }

            return returnValue;
        }
    }
}
