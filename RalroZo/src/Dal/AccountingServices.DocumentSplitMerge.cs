/*
 * Validates and performs operations on accounting documents (TblSanad headers and their TblDetail
 * rows). It moves selected rows from one document into a new document, merges several documents
 * into one, reports counts of documents by state, finalizes documents in a date range, and counts
 * detail rows for an account combination. The split, merge and finalize methods run scalar checks
 * through DataAccess and return a ResultModel carrying the first failed check's message before
 * anything is written. Their writes are batched with a log insert from GeneralQuery.InsertLogSql
 * so the log row commits or rolls back with the change. Fiscal year and branch filters come from
 * arguments or ConstManager.LoginInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;
using RalroZo.Models;
using RalroZo.Utils;

using Utils;

namespace RalroZo.Dal
{
    public partial class AccountingServices : BaseService
    {
        /// <summary>
        /// Takes TblDetail row codes and a fiscal year and moves those rows into a new document.
        /// The order of checks is: at least two rows; every row belongs to a 'Hesab' document; none
        /// is final; the rows balance; they come from a single document; and that document keeps at
        /// least two rows afterwards. Only then is the document loaded, restricted to the selected
        /// rows, and written as a new document in one transaction.
        /// </summary>
        public static async Task<ResultModel> SplitDocumentAsync(List<long> codeRizDocument, long salmali)
        {
            ResultModel returnValue = new ResultModel();
            if (codeRizDocument.Count == 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoRecordSelectedForSplit.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (codeRizDocument.Count == 1)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ForSplitDocumentAtLeast2RowsMustSelected.Message);
                returnValue.Result = false;
                return returnValue;
            }
            // Counts selected rows whose document's SystemSanad is anything other than 'Hesab'.
            // Any such row stops the split. The join matches on both Code and SalMali, so a row is
            // paired only with its document in the same fiscal year.
            string sqlcommand = @" 
                                SELECT COUNT(*) 
                                FROM TblDetail Dt 
                                INNER JOIN TblSanad Sn ON Sn.Code = Dt.Sanad_No AND Sn.SalMali = Dt.SalMali 
                                WHERE Dt.Code IN(" + codeRizDocument.Join(",").NullIf("null") + @") 
                                AND Sn.SystemSanad <> 'Hesab' ";
            object resultSql = await DataAccess.GetSqlResultAsync(GetConnection(), sqlcommand);

            if (resultSql.ToLong() > 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().OnlyDocumentsRelatedToAccountingSystemCanSplit.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // A nonzero count means at least one selected row sits in a document whose Gatee flag
            // is 1. NULL Gatee is treated as 0.
            sqlcommand =
                @"
                            SELECT COUNT(*) 
                            FROM TblDetail Dt 
                            INNER JOIN TblSanad Sn ON Sn.Code = Dt.Sanad_No And Sn.SalMali = Dt.SalMali 
                            where Dt.Code IN(" + codeRizDocument.Join(",").NullIf("null") + @") 
                            And ISNULL(Sn.Gatee,0) = 1 ";
            resultSql = await DataAccess.GetSqlResultAsync(GetConnection(), sqlcommand);
            if (resultSql.ToLong(-1) > 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentIsInFinalCondition_ChangeImpossible.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Taraz is total debit minus total credit of the selected rows, and it must be zero.
            // For example, rows of 500 debit plus 300 and 200 credit give 0 and pass. Rows of 500
            // debit and 300 credit give 200 and are rejected.
            sqlcommand =
                @"
                            SELECT Taraz = SUM(Badahkar) - SUM(Bastankar)  
                            FROM TblDetail Dt 
                            INNER JOIN TblSanad Sn ON Sn.Code = Dt.Sanad_No AND Sn.SalMali = Dt.SalMali
                            WHERE Dt.Code IN (" + codeRizDocument.Join(",").NullIf("null") + ") ";
            resultSql = await DataAccess.GetSqlResultAsync(GetConnection(), sqlcommand);
            if (resultSql.ToLong() != 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SelectedArtikleAreNotAligned.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Produces one row per document that owns any of the selected rows, with Qty being how
            // many selected rows it holds. More than one result row means the selection spans
            // documents.
            sqlcommand = @" 
                            SELECT Sn.code, Qty = Count(*)
                            FROM TblDetail Dt 
                            INNER JOIN TblSanad Sn ON Sn.Code = Dt.Sanad_No AND Sn.SalMali = Dt.SalMali 
                            WHERE Dt.Code IN("+ codeRizDocument.Join(",") + @") 
                            GROUP BY Sn.Code, Sn.salmali";
            List<object> Dataset = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlcommand);
            // Read from the first group only. These values are used only after the single-document
            // check below passes.
            long codesanad = DataAccess.GetFieldValue(Dataset, "code", 0).ToLong(-1);
            long Qty = DataAccess.GetFieldValue(Dataset, "Qty", 0).ToLong(-1);
            if (Dataset.Count > 1)
            {
                returnValue.ErrorMessage.Add(Translate.GetValue("آرتیکل های انتخاب شده باید مربوط به یک سند باشند"));
                returnValue.Result = false;
                return returnValue;
            }

            // Rows that would remain in the original document are its total rows minus the
            // selected Qty. For example, 5 rows with 3 selected leaves 2, which is allowed.
            // Selecting 4 of them leaves 1, which is rejected.
            sqlcommand = $" SELECT COUNT(*) - {Qty} FROM TblDetail WHERE Sanad_No = {codesanad} AND SalMali = {salmali}";
            resultSql = await DataAccess.GetSqlResultAsync(GetConnection(), sqlcommand);
            if (resultSql.ToLong(-1) < 2)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().AfterSplitDocumentOriginalDocumentMustHaveAtLeast2Articles.Message);
                returnValue.Result = false;
                return returnValue;
            }

            HsDocument document = new HsDocument();
            document.Code = codesanad;
            document.SalMali = salmali;
            // The extra filter limits the loaded document's rows to the selected codes, so the
            // returned document carries only the rows being split off. It replaces the object
            // built on the lines above.
            document = await LoadDocumentAsync(codesanad, salmali, false, true, null, " AND T1.code IN(" + codeRizDocument.Join(",") + ") ");
            // The loaded header is written with Code -1. The log entry below reads document.Code
            // as it stands after the insert.
            document.Code = -1;

            // The async-flow option lets the awaited calls on the connection opened inside this
            // scope take part in the ambient transaction. The timeout is one hour.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connectinoservice = GetConnection())
                {
                    await connectinoservice.OpenAsync();
                    // The DELETE is handed to InsertDocumentServisecAsync as a preceding
                    // statement. The rows therefore leave the original document within the same
                    // transaction that writes the new one.
                    string beforsql = " DELETE TblDetail WHERE code IN(" + codeRizDocument.Join(",") + ") ";
                    returnValue = await InsertDocumentServisecAsync(connectinoservice, document, beforsql);

                    var sqlParam = new Dictionary<string, object>();
                    // Logs an Edit on the original document, naming the new document's code in the
                    // message text.
                    string sqlLog = GeneralQuery.InsertLogSql("TblSanad", "SalMali;Code", codesanad + ";" + salmali, "Edit", TextManager.GetInstance().SplitDocumentWithNumber + ": " + document.Code, (document.Code + ";" + document.SalMali).QuotedNullIf("null"), sqlParam);
                    await DataAccess.ExecuteCommandAsync(connectinoservice, sqlLog, sqlParam);

                    if (returnValue.Result)
                        returnValue.FinalMessage.Add(TextManager.GetInstance().SplitDocumentOperationWasSuccessful);


                }
                // The scope is completed only when the insert reported success. Otherwise
                // disposing it rolls back the delete, the insert and the log row together.
                if (returnValue.Result)
                    transaction.Complete();
            }
            return returnValue;
        }

        /// <summary>
        /// Merges whole documents of one fiscal year into the first code in the list. It requires
        /// at least two codes, all temporary, sharing one Doc_date and a 'hesab' SystemSanad. Then
        /// it moves every detail row to the first code, deletes the other headers and runs the
        /// renumbering procedure.
        /// </summary>
        public static async Task<ResultModel> MergeDocumentAsync(List<long> codeDocument, long salmali)
        {
            ResultModel returnValue = new ResultModel();
            if (codeDocument.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoDocumentSelectedToCombine.Message);
                return returnValue;
            }
            if (codeDocument.Count == 1)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().AtLeastDocumentSelectedToCombineTheDocumentMustBe2Items.Message);
                return returnValue;
            }



            // Counts how many of the listed codes exist in this year with Gatee and IsSanadUpdated
            // both 0 (NULL counts as 0). The count must equal the list length. A code listed twice
            // is counted once by IN, so such a list also fails.
            string sqlCommand = $@" 
                                SELECT COUNT(*) FROM TblSanad
                                WHERE Code IN ({codeDocument.Join(",").NullIf("null")})
                                AND SalMali = {salmali}
                                AND ISNULL(Gatee,0) = 0  
                                AND ISNULL(IsSanadUpdated,0) = 0";

            object resultSql = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand);
            if (!(resultSql.ToLong(-1) == codeDocument.Count))
            {
                returnValue.Result = false;
                // The number in the message is the list size minus the qualifying count. For
                // example, 4 selected with 3 qualifying reports 1.
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_NumberOf_SelectedDocumentsNotInTemporaryStatus_DeleteImpossible.Message, (codeDocument.Count - resultSql.ToInt(-1)).ToString()));
                return returnValue;
            }
            // DISTINCT pairs of date and system across the selection. A second row means the
            // documents differ in date or in accounting system.
            sqlCommand = $@" 
                            SELECT DISTINCT Doc_date, SystemSanad 
                            FROM TblSanad 
                            WHERE SalMali = {salmali}
                            AND Code IN ({codeDocument.Join(",")})";

            List<object> dataSet = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand);
            if (dataSet.Count > 1)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().AllDocumentsMustHaveSameStatusDateAndAccountingSystem.Message);
                returnValue.Result = false;
                return returnValue;
            }
            // The comparison ignores case. Both this check and the one above use the same message.
            if (DataAccess.GetFieldValue(dataSet, "SystemSanad", 0).ToString().ToLower() != "hesab")
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().AllDocumentsMustHaveSameStatusDateAndAccountingSystem.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // SanadNo is the surviving document, the first code in the list. The whole list is
            // bound as @CodeDocument for the IN clauses below.
            var sqlParam = AppTools.GetDictionary(new { SanadNo = codeDocument[0], SalMali = salmali });
            sqlParam.Add("@CodeDocument", codeDocument);
            // Both the key list and the message text are cut with Left, to 150 and 400 characters
            // respectively.
            string sqlLog = GeneralQuery.InsertLogSql("TblSanad", "SalMali;Code", codeDocument.Join(",").NullIf("null").Left(150) + ";" + salmali, "Edit", TextManager.GetInstance().CombineDocuments + ": " + codeDocument.Join(",").NullIf("null").Left(400), codeDocument[0].ToString().QuotedNullIf("null"), sqlParam);
            // Order matters. Detail rows are repointed to @SanadNo before the other headers are
            // deleted, so no row is left without a header. The stored procedure then runs on the
            // year's documents.
            sqlCommand = @" 
                           UPDATE TblDetail SET Sanad_no = @SanadNo WHERE Sanad_No IN @CodeDocument AND SalMali = @SalMali 
                           DELETE FROM TblSanad WHERE Code In @CodeDocument AND code <> @SanadNo AND  SalMali = @SalMali 
                           EXECUTE dbo.Sp_Hs_SetHsSanadAutoCode @SalMali";
            // Appending the log to the same batch means it runs inside the same transactional
            // execution as the merge.
            sqlCommand += sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);


            returnValue.FinalMessage.Add(TextManager.GetInstance().CombineDocumentOperationWasSuccessful);

            return returnValue;
        }

        /// <summary>
        /// Builds a shared WHERE clause for the current fiscal year and, when the login has a
        /// branch, that branch. It then runs a series of independent scalar queries to fill
        /// DocumentsStateInfoModel. The date-bounded counts run from the earliest not-yet-finalized
        /// document date up to toDate.
        /// </summary>
        public static async Task<DocumentsStateInfoModel> GetDocumentsStateInfoAsync(string toDate)
        {
            DocumentsStateInfoModel result = new DocumentsStateInfoModel();
            // {0} takes the year and {1} takes the optional branch condition. Every query below
            // appends further AND conditions after this clause.
            const string sqlCommandWhere = @" 
                                     WHERE Salmali = {0}
                                     {1}";
            string sqlCommandBranch = "";
            // A BranchCode of zero or less leaves the branch condition empty, so documents of all
            // branches are counted.
            if (ConstManager.LoginInfo.BranchCode > 0)
                sqlCommandBranch = "AND CodeOwnerShobeh = " + ConstManager.LoginInfo.BranchCode;
            string sqlCommand = String.Format(sqlCommandWhere, ConstManager.LoginInfo.CurrentYear, sqlCommandBranch);


            long allDocumentsCount = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM TblSanad " + sqlCommand)).ToLong();
            long notFinilizeDocumentsCount = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM TblSanad " + sqlCommand + " AND IsSanadUpdated = 0")).ToLong();
            long finilizeDocumentsCount = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM TblSanad " + sqlCommand + " AND IsSanadUpdated = 1")).ToLong();
            // The lowest and highest codes among finalized documents; the next query takes them in
            // descending order.
            long finilizeFromCode = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT TOP 1 code FROM TblSanad " + sqlCommand + " AND IsSanadUpdated = 1 ORDER BY code")).ToLong();
            long finilizeToCode = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT TOP 1 code FROM TblSanad " + sqlCommand + " AND IsSanadUpdated = 1 ORDER BY code DESC")).ToLong();
            // Despite its name, this is the earliest Doc_dateM among documents with IsSanadUpdated
            // = 0. It becomes the lower bound of every date range below and is returned as
            // FinalizedFromDateLocal.
            DateTime? finilizeFromDate = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT TOP 1 Doc_dateM FROM TblSanad " + sqlCommand + " AND IsSanadUpdated = 0 ORDER BY Doc_dateM")).ToDateTime();

            // Temporary documents in the range are those not finalized and with Gatee = 0.
            long tempDocumentsCountByDate = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM TblSanad " + sqlCommand + " AND Doc_dateM >= " + finilizeFromDate.GetSystemDateToSql()
                + @" AND Doc_dateM <= " + toDate.GetSystemDate().GetSystemDateToSql() + " AND IsSanadUpdated = 0 AND Gatee = 0 ")).ToLong();

            // NoteSanad uses the same year, branch and date filter as TblSanad.
            long noteDocumentsCountByDate = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM NoteSanad " + sqlCommand + " AND Doc_dateM >= " + finilizeFromDate.GetSystemDateToSql()
                + @" AND Doc_dateM <= " + toDate.GetSystemDate().GetSystemDateToSql())).ToLong();

            // Certain documents are those not finalized but with Gatee = 1, the complement of the
            // temporary count within not-finalized documents.
            long certainDocumentsCountByDate = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM TblSanad " + sqlCommand + " AND Doc_dateM >= " + finilizeFromDate.GetSystemDateToSql()
                + @" AND Doc_dateM <= " + toDate.GetSystemDate().GetSystemDateToSql() + " AND IsSanadUpdated = 0 AND Gatee = 1 ")).ToLong();

            // Every document in the date range regardless of either flag.
            long documentsCountByDate = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM TblSanad " + sqlCommand + " AND Doc_dateM >= " + finilizeFromDate.GetSystemDateToSql()
                + @" AND Doc_dateM <= " + toDate.GetSystemDate().GetSystemDateToSql())).ToLong();

            result.FinalizedFromDateLocal = finilizeFromDate?.GetSystemDate();
            result.AllDocumentsCount = allDocumentsCount;
            result.NotFinalizedDocumentsCount = notFinilizeDocumentsCount;
            result.FinalizedDocumentsCount = finilizeDocumentsCount;
            result.FinalizedFromCode = finilizeFromCode;
            result.FinalizedToCode = finilizeToCode;
            result.TempDocumentsCountByDate = tempDocumentsCountByDate;
            result.NoteDocumentsCountByDate = noteDocumentsCountByDate;
            result.CertainDocumentsCountByDate = certainDocumentsCountByDate;
            result.DocumentsCountByDate = documentsCountByDate;
            return result;
        }

        /// <summary>
        /// Finalizes documents of the given year dated from the login's fiscal-year start date
        /// through toDate. It rejects the run if earlier unfinalized documents or any NoteSanad in
        /// the range exist. Inside one transaction it can first promote Gatee 0 documents via
        /// ChangeState2to3Async, then requires none with Gatee 0 in the range. It then marks every
        /// unfinalized document in the range with IsSanadUpdated = 1 and the current user as
        /// TaiidKonandeh.
        /// </summary>
        public static async Task<ResultModel> FinilizeDocumentAsync(string toDate, bool autoCertain, int year)
        {
            ResultModel returnValue = new ResultModel();
            string fromDate = ConstManager.LoginInfo.CurrentYearFromDate;
            string sqlWhereBranch = ConstManager.LoginInfo.BranchCode > 0 ? " AND CodeOwnerShobeh = " + ConstManager.LoginInfo.BranchCode : "";

            // Any document still unfinalized that is dated before the fiscal-year start blocks
            // finalizing this range. This query uses bound parameters, while the later ones format
            // values into the text.
            const string sqlCommandCountDoc1 = @"
                SELECT COUNT(*) 
                FROM TblSanad WITH(NOLOCK)
                WHERE 
                    IsSanadUpdated = 0 
                AND SalMali = @Year  {0}
                AND Doc_dateM < @FromDate
            ";
            var sqlParam1 = new { Year = year, FromDate = fromDate.GetSystemDate() };
            string sqlCommand = string.Format(sqlCommandCountDoc1, sqlWhereBranch);
            long noFinalizedDocCount = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam1)).ToLong(-1);
            if (noFinalizedDocCount > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ANumberOfDocumentsImportedBeforeRangeHaveNotBeenFinalized.Message);
                return returnValue;
            }

            const string sqlCommandCountDoc2 = @" 
                            SELECT COUNT(*) 
                            FROM NoteSanad With(nolock)  
                            WHERE SalMali = {0}  {1}
                            AND Doc_dateM >= {2}
                            AND Doc_dateM <= {3}";

            // The range is CurrentYearFromDate through toDate inclusive, converted to SQL date
            // literals.
            sqlCommand = string.Format(sqlCommandCountDoc2, year, sqlWhereBranch, fromDate.GetSystemDate().GetSystemDateToSql(), toDate.GetSystemDate().GetSystemDateToSql());
            long rahganCount = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToLong(-1);
            if (rahganCount != 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ThereIsNoteDocumentInSelectedRange_FinalizeImpossible.Message);
                return returnValue;
            }

            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connection = GetConnection())
                {
                    await connection.OpenAsync();

                    // precertain to certain
                    if (autoCertain)
                    {
                        // The selection has no lower date bound, so every Gatee 0 document up to
                        // toDate in the year and branch is passed on for promotion.
                        const string sqlCommandPrecertain = @" SELECT Code From TblSanad With(nolock) WHERE SalMali = {0}  {1} AND Gatee = 0 AND Doc_dateM <= {2}";
                        sqlCommand = string.Format(sqlCommandPrecertain, year, sqlWhereBranch, toDate.GetSystemDate().GetSystemDateToSql());
                        List<string> codeList = await DataAccess.GetTempDataSetAsync<string>(connection, sqlCommand);
                        if (codeList.Count > 0)
                        {
                            returnValue = await ChangeState2to3Async(connection, codeList, year);
                            // Returning here leaves the scope without Complete, so any promotion
                            // already made is rolled back.
                            if (returnValue.Result.Not()) return returnValue;
                        }
                    }
                    const string sqlCommandChek = @" 
                                    SELECT COUNT(*) 
                                    FROM TblSanad WITH(NOLOCK) 
                                    WHERE Gatee = 0 
                                    AND SalMali = {0} {1}
                                    AND Doc_dateM >= {2}
                                    AND Doc_dateM <= {3}";
                    sqlCommand = String.Format(sqlCommandChek, year, sqlWhereBranch, fromDate.GetSystemDate().GetSystemDateToSql(), toDate.GetSystemDate().GetSystemDateToSql());
                    // After an optional promotion, any Gatee 0 document still in the range stops
                    // finalization. The error lists their codes, comma-joined.
                    if ((await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong(-1) != 0)
                    {
                        const string sqlCommandError = @"
                                        SELECT Code 
                                        FROM TblSanad WITH(NOLOCK)  
                                        WHERE Gatee = 0 
                                        AND SalMali = {0} {1} 
                                        AND Doc_dateM >= {2}
                                        AND Doc_dateM <= {3}";
                        sqlCommand = string.Format(sqlCommandError, year, sqlWhereBranch, fromDate.GetSystemDate().GetSystemDateToSql(), toDate.GetSystemDate().GetSystemDateToSql());
                        List<string> codeList = await DataAccess.GetTempDataSetAsync<string>(connection, sqlCommand);
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_DocumentsNumber_NotFinalized.Message, codeList.Join(",")));
                        return returnValue;
                    }

                    // Ordered by date and then code, so the UPDATE batches below follow that
                    // order.
                    const string sqlCommand2 = @" 
                                    SELECT Code 
                                    FROM TblSanad With(nolock) 
                                    WHERE IsSanadUpdated = 0
                                    AND SalMali = {0}  {1}
                                    AND Doc_dateM >= {2}
                                    AND Doc_dateM <= {3}
                                    ORDER BY Doc_Date, Code ";
                    sqlCommand = String.Format(sqlCommand2, year, sqlWhereBranch, fromDate.GetSystemDate().GetSystemDateToSql(), toDate.GetSystemDate().GetSystemDateToSql());
                    List<long> dataset = await DataAccess.GetTempDataSetAsync<long>(connection, sqlCommand);
                    if (dataset.Count == 0)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ThereIsNoDocumentForFinalizeInThisRangeDate.Message);
                        return returnValue;
                    }

                    var strBuilder = new System.Text.StringBuilder();
                    string codes = "";
                    string finalizeUserName = ConstManager.LoginInfo.UserName;
                    // Codes are accumulated into a comma list and flushed into an UPDATE whenever
                    // i is a multiple of 5000 or at the last index. For 12001 codes (i 0 to
                    // 12000), the flushes happen at i = 0 with 1 code, at 5000 with codes 1 to
                    // 5000, at 10000 with the next 5000, and at 12000 with the remaining 2000.
                    for (int i = 0; i < dataset.Count; i++)
                    {
                        codes += (codes.IsNotEmpty() ? "," : "") + dataset[i];
                        if (i % 5000 == 0 || i == dataset.Count - 1)
                        {
                            strBuilder.Append($@" 
                                UPDATE TblSanad 
                                SET IsSanadUpdated = 1 ,
                                    TaiidKonandeh = @FinalizeUserName
                                WHERE Code IN ({codes}) AND SalMali = {year} ");
                            codes = "";
                        }
                    }
                    // One @FinalizeUserName parameter serves every UPDATE in the batch as well as
                    // the log statement.
                    var sqlParam = new Dictionary<string, object>();
                    sqlParam.Add("@FinalizeUserName", finalizeUserName);
                    string sqlLog = GeneralQuery.InsertLogSql("TblSanad", "SalMali;Code", "", "Update", TextManager.GetInstance().FinalizeDocuments + " " + toDate, (year + ";" + toDate).QuotedNullIf("null"), sqlParam);
                    strBuilder.Append(sqlLog);
                    // All UPDATEs and the log run as one command on the connection enlisted in the
                    // scope. The success message is added afterwards.
                    await DataAccess.ExecuteCommandWithTranAsync(connection, strBuilder.ToString(), sqlParam);

                    returnValue.FinalMessage.Add(TextManager.GetInstance().FinalizeDocumentWasSuccessful);
                }
                // The scope is completed only if Result is still true. The early returns above
                // leave it uncompleted.
                if (returnValue.Result)
                    transaction.Complete();
            }
            return returnValue;
        }

        /// <summary>
        /// Counts TblDetail rows for a moain code, optionally narrowed by tafsil, cost center and
        /// project. Each of those is given as an id and turned into a code through
        /// GetCodeOfIdAccountAsync. An id of zero or less, or a resolved code of zero or less,
        /// drops that filter. A moainCode of zero or less returns 0 without querying, and no
        /// fiscal-year filter is applied.
        /// </summary>
        public static async Task<long> GetArticleCountAsync(long moainCode, long tafsilId, long costCenterId, long projectId)
        {
            long articleCount = 0;

            if (moainCode > 0)
            {
                long tafsilCode = tafsilId > 0 ? await GetCodeOfIdAccountAsync(tafsilId) : -1;
                long costCenterCode = costCenterId > 0 ? await GetCodeOfIdAccountAsync(costCenterId) : -1;
                long projectCode = projectId > 0 ? await GetCodeOfIdAccountAsync(projectId) : -1;
                string sqlCommand = $@" 
                                       SELECT Count(*) 
                                       FROM TblDetail 
                                       WHERE Moain_No = {moainCode}
                                       {(tafsilCode > 0 ? "AND Hasab_No = " + tafsilCode : "")}
                                       {(costCenterCode > 0 ? "AND MHazineh_No = " + costCenterCode : "")}
                                       {(projectCode > 0 ? "AND Project_No = " + projectCode : "")}";
                articleCount = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToLong(-1);

            }
            return articleCount;
        } 
    }
}
