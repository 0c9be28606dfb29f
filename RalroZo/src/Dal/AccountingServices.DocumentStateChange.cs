/*
 * Validates accounting document rows and account groups, saves document attachments, and moves
 * selected documents between numbered states through the caller's SqlConnection. Each state change
 * first runs COUNT(*) queries limited to one SalMali and the selected codes. When the counts do
 * not fit the transition, it returns an error in a ResultModel before writing anything. The
 * changes into and out of CodeSanadState 1 load each document and resave it through
 * ChangedDocumentServicesAsync one at a time. The Gatee changes flip a flag with one UPDATE that
 * carries a log insert in the same batch, and only these two catch database exceptions.
 */
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using RalroZo.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using RalroZo.Utils;
using System.Globalization;
using Utils;
using System.Threading.Tasks;
using System.Security;
using System.Data;

namespace RalroZo.Dal
{
    public partial class AccountingServices : BaseService
    {
        /// <summary>
        /// Checks a document's rows and collects every problem found, without stopping at the first
        /// one. Each problem adds the 1-based row number to ErrorCode and a matching message to
        /// ErrorMessage, so index 0 is reported as row 1, and a row with three problems appears
        /// three times. Result is not assigned here, so callers must read the error lists.
        /// </summary>
        private static async Task<ResultModel> CheckValidDataArtikleAsync(SqlConnection connection, List<HsArtikle> Artikle)
        {
            ResultModel returnValue = new ResultModel();

            // With fewer than two rows only this message is returned: no row number goes into
            // ErrorCode and no per-row check runs.
            if (Artikle.Count < 2)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EachDoubleDocumentMustContainAtLeastTwoArtikle.Message);
                return returnValue;
            }

            // SetChildAsync runs on every row's Moain, but on Tafsil, CostCenter and Project only
            // when an Id or Code is given, and a false result marks that code invalid. The Tafsil
            // tracking flags and the Moain link flags read further down are read after these
            // calls.
            for (int i = 0; i < Artikle.Count; i++)
            {

                // Check valid moain
                if ((await Artikle[i].Moain.SetChildAsync(connection)).Not())
                {
                    returnValue.ErrorCode.Add(i + 1);
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_MoinCode_Invalid.Message, i + 1));
                }

                // Check valid artikle summery
                if (Artikle[i].Summery.IsEmpty())
                {
                    returnValue.ErrorCode.Add(i + 1);
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_ArtikleSummeryNotEntered.Message, i + 1));
                }

                // Check valid Bedehkar and berdehkar
                if (Artikle[i].Badahkar <= 0 && Artikle[i].Bastankar <= 0)
                {
                    // A row is rejected only when both amounts are zero or negative, so a row with
                    // both Badahkar and Bastankar positive passes this check.
                    returnValue.ErrorCode.Add(i + 1);
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_DebtorCreditorAmountNotEnteredCorrectly.Message, i + 1));
                }

                // Check valid Tafsil
                if (Artikle[i].Tafsil.Id > 0 || Artikle[i].Tafsil.Code > 0)
                    if (!(await Artikle[i].Tafsil.SetChildAsync(connection)))
                    {
                        returnValue.ErrorCode.Add(i + 1);
                        returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_Row_TafsilCode_Invalid.Message, i + 1));
                    }

                // Check valid CostCenter
                if (Artikle[i].CostCenter.Id > 0 || Artikle[i].CostCenter.Code > 0)
                    if (!(await Artikle[i].CostCenter.SetChildAsync(connection)))
                    {
                        returnValue.ErrorCode.Add(i + 1);
                        returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_Row_CostCeterCode_Invalid.Message, i + 1));
                    }

                // Check valid Project
                if (Artikle[i].Project.Id > 0 || Artikle[i].Project.Code > 0)
                    if (!(await Artikle[i].Project.SetChildAsync(connection)))
                    {
                        returnValue.ErrorCode.Add(i + 1);
                        returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_Row_ProjectCode_Invalid.Message, i + 1));
                    }

                // For Tafsil
                if (Artikle[i].Tafsil.Code > 0)
                {
                    // Tracking fields are required only when the row has a Tafsil code and that
                    // Tafsil's HasTrackingDate or HasTracking flag is set. With no Tafsil code
                    // both checks are skipped.
                    if (Artikle[i].Tafsil.HasTrackingDate && Artikle[i].DateTracking.IsEmpty())
                    {
                        returnValue.ErrorCode.Add(i + 1);
                        returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_Row_TrakingDateNotEnteredCorrectly.Message, i + 1));
                    }

                    if (Artikle[i].Tafsil.HasTracking && Artikle[i].CodeTracking.IsEmpty())
                    {
                        returnValue.ErrorCode.Add(i + 1);
                        returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_Row_TrakingCodeNotEnteredCorrectly.Message, i + 1));
                    }
                }

                // When the Moain has a Tafsil link, a blank Tafsil code is an error and a given
                // code must pass the link query below. When it has no link, any Tafsil code is an
                // error. The cost-center and project blocks repeat this pattern.
                if (Artikle[i].Moain.HaslinkTafsil)
                {

                    if (Artikle[i].Tafsil.Code <= 0)
                    {
                        returnValue.ErrorCode.Add(i + 1);
                        returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_Row_ForMoin_InsertBlankTafsilNotPossible.Message, i + 1, Artikle[i].Moain.Name, Artikle[i].Moain.Code));
                    }
                    else
                    {

                        // Counts TblMoainShenavar links from this Moain code to linked codes whose
                        // VTblMoain row has Ko_State 21 and that own a Tbltafzili row with the
                        // given Tafsil code. Both codes are formatted straight into the SQL text.
                        string sqlCommand = String.Format(@" 
                                        SELECT COUNT(*) 
                                        FROM TblMoainShenavar Li 
                                        INNER JOIN VTblMoain Mo ON Mo.Code = Li.CodeShenavar AND Mo.Ko_State = 21 
                                        INNER JOIN Tbltafzili Tf ON Tf.Codemoain = Li.CodeShenavar 
                                        WHERE Li.CodeMoain = {0}
                                        AND Tf.Code = {1}", Artikle[i].Moain.Code, Artikle[i].Tafsil.Code);

                        var countSanad = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToStringEmpty();

                        // Only a result read as exactly zero adds the error. -1L is passed to
                        // ToLong as its fallback, and that value differs from zero.
                        if (countSanad.ToLong(-1L) == 0L)
                        {
                            returnValue.ErrorCode.Add(i + 1);
                            returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_Row_ForMoin_InsertTafsil_NotPossible.Message, (i + 1), Artikle[i].Tafsil.Name, Artikle[i].Tafsil.Id, Artikle[i].Moain.Name, Artikle[i].Moain.Code));
                        }


                    }
                }
                else if (Artikle[i].Tafsil.Code > 0)
                {
                    // A Tafsil code on a row whose Moain has no Tafsil link gets the same message
                    // as a failed link query.
                    returnValue.ErrorCode.Add(i + 1);
                    returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_Row_ForMoin_InsertTafsil_NotPossible.Message, (i + 1), Artikle[i].Tafsil.Name, Artikle[i].Tafsil.Id, Artikle[i].Moain.Name, Artikle[i].Moain.Code));
                }

                if (Artikle[i].Moain.HaslinkCostCenter)
                {
                    if (Artikle[i].CostCenter.Code <= 0)
                    {
                        returnValue.ErrorCode.Add(i + 1);
                        returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_Row_ForMoin_InsertBlankCostCenterNotPossible.Message, (i + 1), Artikle[i].Moain.Name, Artikle[i].Moain.Code));
                    }
                    else
                    {

                        // Same link query with Ko_State 20. The cost-center code is also matched
                        // against Tbltafzili.Code, so it is looked up in the same table as Tafsil
                        // codes.
                        string sqlCommand = String.Format(@" 
                                        SELECT COUNT(*) 
                                        FROM TblMoainShenavar Li 
                                        INNER JOIN VTblMoain Mo ON Mo.Code = Li.CodeShenavar AND Mo.Ko_State = 20 
                                        INNER JOIN Tbltafzili Tf ON Tf.codemoain = Li.CodeShenavar 
                                        WHERE Li.CodeMoain = {0}
                                        AND Tf.Code = {1}", Artikle[i].Moain.Code, Artikle[i].CostCenter.Code);

                        var countSanad = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToStringEmpty();

                        if (countSanad.ToLong(-1L) == 0L)
                        {
                            returnValue.ErrorCode.Add(i + 1);
                            returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_Row_ForMoin_InsertCostCenter_NotPossible.Message, (i + 1), Artikle[i].CostCenter.Name, Artikle[i].CostCenter.Id, Artikle[i].Moain.Name, Artikle[i].Moain.Code));
                        }


                    }
                }
                else if (Artikle[i].CostCenter.Code  > 0)
                {
                    returnValue.ErrorCode.Add(i + 1);
                    returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_Row_ForMoin_InsertCostCenter_NotPossible.Message, (i + 1), Artikle[i].CostCenter.Name, Artikle[i].CostCenter.Id, Artikle[i].Moain.Name, Artikle[i].Moain.Code));
                }

                if (Artikle[i].Moain.HaslinkProject)
                {
                    if (Artikle[i].Project.Code <= 0)
                    {
                        returnValue.ErrorCode.Add(i + 1);
                        returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_Row_ForMoin_InsertBlankProjectNotPossible.Message, (i + 1), Artikle[i].Moain.Name, Artikle[i].Moain.Code));
                    }
                    else
                    {

                        // Project variant with Ko_State 22, again matched against Tbltafzili.Code.
                        string sqlCommand = String.Format(@" 
                                        SELECT COUNT(*) 
                                        FROM TblMoainShenavar Li 
                                        INNER JOIN VTblMoain Mo ON Mo.Code = Li.CodeShenavar AND Mo.Ko_State = 22 
                                        INNER JOIN Tbltafzili Tf ON Tf.CodeMoain = Li.CodeShenavar 
                                        WHERE Li.CodeMoain = {0}
                                        AND Tf.Code = {1}", Artikle[i].Moain.Code, Artikle[i].Project.Code);

                        var countSanad = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToStringEmpty();

                        if (countSanad.ToLong(-1L) == 0L)
                        {
                            returnValue.ErrorCode.Add(i + 1);
                            returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_Row_ForMoin_InsertProject_NotPossible.Message, (i + 1), Artikle[i].Project.Name, Artikle[i].Project.Id, Artikle[i].Moain.Name, Artikle[i].Moain.Code));
                        }

                    }
                }
                else if (Artikle[i].Project.Code > 0)
                {
                    returnValue.ErrorCode.Add(i + 1);
                    returnValue.ErrorMessage.Add(String.Format(ErrorManager.GetInstance().Format_Row_ForMoin_InsertProject_NotPossible.Message, (i + 1), Artikle[i].Project.Name, Artikle[i].Project.Id, Artikle[i].Moain.Name, Artikle[i].Moain.Code));
                }

            }

            // Reached only after every row is checked; an empty ErrorMessage list means all rows
            // passed.
            return returnValue;

        }

        /// <summary>
        /// Moves documents out of notesanad into CodeSanadState 2 with SystemSanad 'Hesab'. The
        /// count must equal the list length. IN matches each row once, so a code repeated in the
        /// list raises the length but not the count, and the check fails. Documents are then loaded
        /// and saved in list order.
        /// </summary>
        private static async Task<ResultModel> ChangeState1to2Async(SqlConnection connection, List<string> codeDocument, long salmali, long documentState)
        {
            ResultModel returnValue = new ResultModel();

            // Each code is converted with ToLong before it is joined into the IN list.
            string sqlcommand = " SELECT COUNT(*) FROM notesanad WITH(NOLOCK) WHERE SalMali = " + salmali + "  AND CODE IN (" + String.Join(",", codeDocument.Select(code => code.ToLong())).NullIf("null") + ") ";
            var resultSql = await DataAccess.GetSqlResultAsync(connection, sqlcommand);

            if (resultSql.ToLong() != codeDocument.Count)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NotAllSelectedDocumentsAreInNoteStatus.Message);
                return returnValue;
            }

            for (int i = 0; i < codeDocument.Count; i++)
            {
                // The third argument is true when documentState equals the Note enum value, whose
                // integer is found by parsing the enum from its own name.
                var document = await LoadDocumentAsync(codeDocument[i].ToLong(), salmali, documentState == ((int)Enum.Parse(typeof(EnumManager.AccDocumentStateCode), EnumManager.AccDocumentStateCode.Note.ToString())), true, connection);
                document.CodeSanadState = 2;
                document.SystemSanad = "Hesab";
                // returnValue is replaced on each pass, so the method returns the result of the
                // last document or of the first failure. Documents saved before a failure are not
                // undone here.
                returnValue = await ChangedDocumentServicesAsync(document, connection, "", document.SystemSanad);
                if (returnValue.Result.Not())
                    break;
            }

            return returnValue;
        }

        private static async Task<ResultModel> ChangeState2to1Async(SqlConnection connection, List<string> codeDocument, long salmali, long documentState)
        {
            ResultModel returnValue = new ResultModel();

            // A single selected document whose SystemSanad is not 'Hesab' blocks the whole batch.
            string sqlcommand = " SELECT COUNT(*) FROM TblSanad  WITH(NOLOCK) WHERE SystemSanad<>N'Hesab' AND SalMali = " + salmali + " AND Code IN (" + String.Join(",", codeDocument.Select(code => code.ToLong())).NullIf("null") + ")";
            var resultSql = await DataAccess.GetSqlResultAsync(connection, sqlcommand);

            if (resultSql.ToLong() > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ImpossibleConvertDocumentFromSystemsOtherThanAccountingToNote.Message);
                return returnValue;
            }

            // Every selected code must have Gatee 0 and IsSanadUpdated null or 0. A count below
            // the list length means one is outside that state or missing.
            sqlcommand = " SELECT COUNT(*) FROM TblSanad WITH(NOLOCK) WHERE SalMali = " + salmali + " AND Gatee = 0  AND ISNULL(IsSanadUpdated,0) = 0  AND Code IN (" + String.Join(",", codeDocument.Select(code => code.ToLong())).NullIf("null") + ") ";
            resultSql = await DataAccess.GetSqlResultAsync(connection, sqlcommand);

            if (resultSql.ToLong() != codeDocument.Count)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NotAllSelectedDocumentsAreInTemporaryStatus.Message);
                return returnValue;
            }

            for (int i = 0; i < codeDocument.Count; i++)
            {
                // The stored SystemSanad is kept here, and the first check has limited it to
                // 'Hesab'. The Note test converts the enum with ToLong instead of parsing it.
                var document = await LoadDocumentAsync(codeDocument[i].ToLong(), salmali, (documentState == EnumManager.AccDocumentStateCode.Note.ToLong()), true, connection);
                document.CodeSanadState = 1;
                returnValue =await ChangedDocumentServicesAsync(document, connection, "", document.SystemSanad);
                if (returnValue.Result.Not())
                    break;
            }

            return returnValue;
        }

        public static async Task<ResultModel> ChangeState2to3Async(SqlConnection connection, List<string> codeDocument, long salmali)
        {
            ResultModel returnValue = new ResultModel();

            Dictionary<string, object> sqlParam = AppTools.GetDictionary(new { SalMali = salmali });

            string sqlcommand = @" 
                SELECT 
                    COUNT(*) 
                FROM TblSanad WITH(NOLOCK) 
                WHERE 
                    SalMali = @SalMali 
                AND Gatee = 0 
                AND ISNULL(IsSanadUpdated,0)= 0 
                AND Code IN(" + String.Join(",", codeDocument.Select(code => code.ToLong())).NullIf("null") + ") ";

            var resultSql = await DataAccess.GetSqlResultAsync(connection, sqlcommand, sqlParam);

            if (resultSql.ToLong() != codeDocument.Count)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NotAllSelectedDocumentsAreInTemporaryStatus.Message);
                return returnValue;
            }

            try
            {
                // Builds the log SQL for this edit. Its key is the joined codes cut to 150
                // characters, then ';' and SalMali, so codes 12 and 15 with SalMali 3 give
                // '12,15;3'. It is appended to the UPDATE so both run in one command with the same
                // parameters.
                var sqlLoq = GeneralQuery.InsertLogSql("TblSanad", "SalMali;Code", "", "Edit", TextManager.GetInstance().ConvertTemporaryToDefinitiveDocument, ("" + String.Join(",", codeDocument.Select(code => code.ToLong())).NullIf("null").Left(150) + ";" + salmali).QuotedNullIf("null"), sqlParam, null);

                sqlcommand = " UPDATE TblSanad SET Gatee = 1 WHERE SalMali = @SalMali AND Code IN (" + String.Join(",", codeDocument.Select(code => code.ToLong())) + ") " + sqlLoq;
                await DataAccess.ExecuteCommandAsync(connection, sqlcommand, sqlParam);
                returnValue.FinalMessage.Add(TextManager.GetInstance().ConvertTemporaryToDefinitiveDocumentOperationWasSuccessful);
                returnValue.Result = true;
            }
            catch (Exception ex)
            {
                // A database error becomes Result false, with the exception text in
                // ErrorDescription and a fixed message in ErrorMessage.
                returnValue.Result = false;
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorConvertDocumentToDefinitive.Message);
                return returnValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns documents from Gatee 1 to Gatee 0 after three checks, and each check stops
        /// before any write. No document may have IsSanadUpdated 1, all must have Gatee 1 with
        /// IsSanadUpdated null or 0, and none may have a CodeSanadMarja.
        /// </summary>
        private static async Task<ResultModel> ChangeState3to2Async(SqlConnection connection, List<string> codeDocument, long salmali)
        {
            ResultModel returnValue = new ResultModel();

            Dictionary<string, object> sqlParam = AppTools.GetDictionary(new { SalMali = salmali });

            string sqlCommand = " SELECT COUNT(*) FROM TblSanad WITH(NOLOCK) WHERE SalMali = @SalMali AND Gatee = 1  AND ISNULL(IsSanadUpdated,0)= 1  AND Code IN (" + String.Join(",", codeDocument.Select(code => code.ToLong())).NullIf("null") + ") ";
            var resultSql = await DataAccess.GetSqlResultAsync(connection, sqlCommand, sqlParam);
            if (resultSql.ToLong() > 0)
            {
                returnValue.Result = false;
                // The message is formatted with the raw count, e.g. 2 when two selected documents
                // are blocked.
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_NumberOf_DocumentsFinalized_ReturnOfDefinitiveImpossible.Message, resultSql));
                return returnValue;
            }

            sqlCommand = " SELECT COUNT(*) FROM TblSanad WITH(NOLOCK) WHERE SalMali = @SalMali AND Gatee = 1  AND ISNULL(IsSanadUpdated,0)= 0  AND Code IN (" + String.Join(",", codeDocument.Select(code => code.ToLong())).NullIf("null") + ") ";
            resultSql = await DataAccess.GetSqlResultAsync(connection, sqlCommand, sqlParam);

            if (resultSql.ToLong() != codeDocument.Count)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NotAllSelectedDocumentsAreInDefinitiveStatus.Message);
                return returnValue;
            }

            // Unlike the two queries above, this one reads TblSanad without NOLOCK.
            sqlCommand = "SELECT COUNT(*) FROM TblSanad WHERE SalMali = @SalMali AND Gatee = 1 AND CodeSanadMarja IS NOT NULL AND Code IN (" + String.Join(",", codeDocument.Select(code => code.ToLong())).NullIf("null") + ") ";
            resultSql = await DataAccess.GetSqlResultAsync(connection, sqlCommand, sqlParam);

            if (resultSql.ToLong() > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_NumberOf_DocumentsUsedInReferenceDocuments_ReturnOfDefinitiveImpossible.Message, resultSql));
                return returnValue;
            }

            try
            {
                string sqlLog = GeneralQuery.InsertLogSql("TblSanad", "SalMali;Code", "", "Edit", TextManager.GetInstance().ConvertDefinitiveToTemporaryDocument, ("" + String.Join(",", codeDocument.Select(code => code.ToLong())).NullIf("null").Left(150) + ";" + salmali).QuotedNullIf("null"), sqlParam, null);

                // The log insert built above is appended so that it runs in the same command as
                // this UPDATE.
                sqlCommand = " UPDATE TblSanad SET Gatee = 0 WHERE SalMali = @SalMali AND Code IN (" + String.Join(",", codeDocument.Select(code => code.ToLong())).NullIf("null") + ") ";
                sqlCommand += sqlLog;
                await DataAccess.ExecuteCommandAsync(connection, sqlCommand, sqlParam);
                returnValue.FinalMessage.Add(TextManager.GetInstance().ConvertDefinitiveToTemporaryDocumentOperationWasSuccessful);
                returnValue.Result = true;
            }
            catch (Exception ex)
            {
                returnValue.Result = false;
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorConvertDocumentToTemporary.Message);
                return returnValue;
            }
            return returnValue;
        }


        /// <summary>
        /// Returns the first and last day of the month that contains date, in the calendar selected
        /// by the shared ConstManager.LoginInfo.DateTimeType.
        /// </summary>
        private static (DateTime FromDate, DateTime ToDate) GetRangeDate(DateTime date)
        {
            DateTime fromDate, toDate;
            if (ConstManager.LoginInfo.DateTimeType == DateTimeType.Shamsi)
            {
                PersianCalendar pc = new PersianCalendar();
                // Builds a yyyy/MM/dd Persian date string; the fixed Substring offsets below
                // assume a four-digit year.
                string perActionsOpenDate = pc.GetYear(date).ToStringEmpty() + "/" + pc.GetMonth(date).ToStringEmpty().PadLeft(2, '0') + "/" + pc.GetDayOfMonth(date).ToStringEmpty().PadLeft(2, '0');
                // yearFarsi takes the two characters at index 5, which in this format are the
                // month digits.
                int yearFarsi = perActionsOpenDate.Substring(5, 2).ToInt();
                // Months 1–6 have 31 days and months 7–11 have 30. Month 12 has 30 days in a
                // leap year and 29 otherwise.
                int daysOfMonthFarsi = pc.IsLeapYear(pc.GetYear(date)) ? 30 : 29;
                // Substring(0, 8) keeps 'yyyy/MM/', so appending '01' gives the first day of the
                // month.
                fromDate = (perActionsOpenDate.Substring(0, 8) + "01").GetDateTime().Value;
                if (yearFarsi <= 6) daysOfMonthFarsi = 31;
                else if (yearFarsi < 12) daysOfMonthFarsi = 30;
                // Take day 15 of month 12 in a year where IsLeapYear is false: yearFarsi is 12 and
                // daysOfMonthFarsi stays 29, so the range runs from day 01 to day 29. In month 7
                // the range would end on day 30.
                toDate = (perActionsOpenDate.Substring(0, 8) + daysOfMonthFarsi).GetDateTime().Value;
            }
            else
            {
                // Gregorian case: the end date is the first of the month plus one month minus one
                // day, so 14 February gives 1 to 28 February in a non-leap year.
                fromDate = new DateTime(date.Year, date.Month, 1);
                toDate = fromDate.AddMonths(1).AddDays(-1);
            }

            return (fromDate, toDate);
        }

        /// <summary>
        /// Applies pending attachment changes. A positive FileId marked deleted removes that
        /// Gn_Attachs row, and a negative FileId with non-empty bytes inserts a new row. Other
        /// entries are left alone. It returns true when the loop ends; a failing command throws to
        /// the caller.
        /// </summary>
        private static async Task<bool> SaveAtchSanadsAsync(SqlConnection connection, HsDocument document)
        {
            for (int i = 0; i < document.AttchFile.Count; i++)
            {
                if (document.AttchFile[i].FileId > 0 && document.AttchFile[i].FileDeleted)
                    await DataAccess.ExecuteCommandAsync(connection, " DELETE Gn_Attachs WHERE Id=" + document.AttchFile[i].FileId);
                else if (document.AttchFile[i].FileId < 0 && document.AttchFile[i].FileAttchs != null && document.AttchFile[i].FileAttchs.Length != 0)
                {
                    // GroupName is 'HesabNote' for CodeSanadState 1 and 'Hesab' otherwise.
                    // SanadKey is Code;SalMali, e.g. '12;3'. The file bytes, name and caption are
                    // passed as parameters.
                    string sqlCommand = @" 
                        INSERT INTO Gn_Attachs(
                            GroupName,
                            SanadKey,
                            DateAttach,
                            Caption,
                            FileName,
                            AttachData)
                        VALUES( 
                            " + (document.CodeSanadState == 1 ? "'HesabNote'" : "'Hesab'") + @",
                            '" + document.Code + ";" + document.SalMali + @"',
                            GETDATE(),
                            @FileCaption,
                            @FileName,
                            @AttachData)
                    ";

                    var sqlParam = new { AttachData = document.AttchFile[i].FileAttchs, FileName = document.AttchFile[i].FileName, FileCaption = document.AttchFile[i].FileCaption };
                    await DataAccess.ExecuteCommandAsync(connection, sqlCommand, sqlParam);
                }
            }
            return true;
        }

        /// <summary>
        /// Validates an account group and returns on the first failed check, in this order: the
        /// name, then a code from 1 to 9, then, in Insert mode only, that no Hesab_Groups row has
        /// that code. The duplicate query runs on the connection that GetConnection(null) returns.
        /// On success the fresh ResultModel is returned unchanged.
        /// </summary>
        private static async Task<ResultModel> ValidationGroupAsync(CodeNameModel group, EnumManager.OperationMode mode)
        {
            ResultModel returnValue = new ResultModel();

            if (group.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().AccountNameNotEntered.Message);
                returnValue.Result = false;
                return returnValue;
            }
            else if (group.Code <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().AccountNumberNotEntered.Message);
                returnValue.Result = false;
                return returnValue;
            }
            else if (group.Code > 9)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().AccountNumberMustBeSingleDigit.Message);
                returnValue.Result = false;
                return returnValue;
            }

            string sqlCommand = @"SELECT COUNT(*) FROM Hesab_Groups WHERE Code = @Code";
            var sqlParam = new { Code = group.Code };

            if (mode == EnumManager.OperationMode.Insert && (await DataAccess.GetSqlResultAsync(GetConnection(null), sqlCommand, sqlParam)).ToLong() > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_AccountNumber_AlreadyRegistered.Message, group.Code));
                returnValue.Result = false;
                return returnValue;
            }

            return returnValue;
        }
    }
}
