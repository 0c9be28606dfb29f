using RalroZo.Models;
using RalroZo.Utils;
using Newtonsoft.Json.Linq;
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
    public partial class AccountingServices : BaseService
    {
        #region ReferenceDocument Delete and Fix

        public async static Task<ResultModel> DeleteReferenceDocumentAsync(List<long> codeList)
        {
            var returnValue = new ResultModel();
            // An empty selection returns an error without touching the database.
            if (codeList.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoDocumentSelectedForOperation.Message);
                return returnValue;
            }

            //check reference doc confirm
            var sqlCommand = $@" SELECT COUNT(*) FROM Hs_sanadMarja WITH(NOLOCK) WHERE Code IN ({codeList.Join(",")}) AND IssanadUpdated = 1 ";
            // The delete is refused when any selected reference document is already confirmed
            // (IssanadUpdated = 1). The count is shown in the error message.
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, null)).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_NumberOf_ReferenceDocumentsConfirm_DeleteImpossible.Message, count));
                return returnValue;
            }

            var salMali = ConstManager.LoginInfo.CurrentYear;

            // Vouchers are detached before the reference rows are deleted, so no TblSanad row is
            // left pointing at a deleted code. Both statements and the log run in one transaction.
            sqlCommand = string.Format
                         (@" 
                            UPDATE TblSanad SET CodeSanadMarja = NULL WHERE CodeSanadMarja IN ({0}) AND SalMali = {1}
                            DELETE Hs_sanadMarja WHERE CODE IN ({2}) AND Salmali = {3}", codeList.Join(","), salMali, codeList.Join(","), salMali);

            var sqlParam = new Dictionary<string, Object>();
            // The log key is the fiscal year followed by the comma-joined codes, written as one
            // row for the whole batch.
            var sqlLog = GeneralQuery.InsertLogSql("Hs_sanadMarja", "SalMali;Code", null, "Del", TextManager.GetInstance().DeleteReferenceDocument, $"{salMali};{codeList.Join(",")}".QuotedNullIf("null"), sqlParam);
            sqlCommand += sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteReferenceDocumentWasSuccessful);

            return returnValue;
        }

        public async static Task<ResultModel> ConfirmReferenceDocumentAsync(List<long> codeList, bool state)
        {
            var returnValue = new ResultModel();
            if (codeList.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoDocumentSelectedForOperation.Message);
                return returnValue;
            }

            // The same statement is used for both confirming and unconfirming. The state parameter
            // becomes the IssanadUpdated value.
            var sqlCommand = string.Format(@" UPDATE Hs_sanadMarja SET IssanadUpdated = @IssanadUpdated WHERE Code IN ({0}) AND SalMali = {1} ", codeList.Join(","), ConstManager.LoginInfo.CurrentYear);
            var sqlParam = new { IssanadUpdated = state }.GetDictionary();

            var sqlLog = GeneralQuery.InsertLogSql("Hs_sanadMarja", "IssanadUpdated;SalMali;Code", "", "Edit", TextManager.GetInstance().CofirmReferenceDocument, $"{state.ToInt(-1)};{ConstManager.LoginInfo.CurrentYear};{codeList.Join(",")}".QuotedNullIf("null"), sqlParam);
            sqlCommand += sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(state ? TextManager.GetInstance().Format_ReferenceDocumentWithNumbers_ConfirmSuccessfully :
                TextManager.GetInstance().Format_ReferenceDocumentWithNumbers_ReturnConfirmSuccessfully, codeList.Join(",")));
            return returnValue;
        }

        #endregion ReferenceDocument Delete and Fix

        #region CreateNewReferenceDocument

        public async static Task<ResultModel> SaveReferenceDocumentAsync(List<long> documentCodeList, EnumManager.ReferenceDocSaveType saveType, EnumManager.ReferenceDocDateType autoDateType,
                                                                         string? documentDate, string? summery)
        {
            var returnValue = new ResultModel();
            if (documentCodeList == null || documentCodeList.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoDocumentSelected.Message);
                return returnValue;
            }

            string sqlCommand;
            List<object> dataset;
            DateTime? referenceDate;
            HsDocument document;
            switch (saveType)
            {
                case EnumManager.ReferenceDocSaveType.AllInOne:

                    // FirstDoc and LastDoc take the MIN or MAX Doc_DateM among the selected, still
                    // unattached documents in the current year. Any other date type uses the
                    // documentDate supplied by the caller.
                    if (autoDateType == EnumManager.ReferenceDocDateType.FirstDoc || autoDateType == EnumManager.ReferenceDocDateType.LastDoc)
                    {
                        sqlCommand = $@" 
                                        SELECT DateA = {
                                             (autoDateType == EnumManager.ReferenceDocDateType.FirstDoc ? "MIN" : "MAX")
                                        }(Doc_DateM) 
                                        FROM TblSanad 
                                        WHERE SalMali = {ConstManager.LoginInfo.CurrentYear}
                                        AND CodeSanadMarja IS NULL 
                                        AND Code IN({documentCodeList.Join(",")})";

                        // If every selected document is already attached, the aggregate returns
                        // NULL. That leaves referenceDate null, which falls back to DateTime.MinValue
                        // below and is rejected by the save service.
                        referenceDate = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, null)).ToDateTime();
                    }
                    else
                    {
                        referenceDate = documentDate.GetSystemDate();
                    }

                    //Add New Reference Document
                    document = new HsDocument()
                    {
                        Summery = summery,
                        Doc_DateM = referenceDate ?? DateTime.MinValue,
                        SystemSanad = "Hesab"
                    };

                    // The whole selection becomes a single reference document. A failure here
                    // returns at once, before the success message is added.
                    returnValue = await SaveReferenceDocumentServiceAsync(document, documentCodeList);
                    if (returnValue.Result.Not()) return returnValue;

                    break;

                case EnumManager.ReferenceDocSaveType.OneInDay:

                    // Documents are grouped by type and exact Doc_DateM, so one reference document
                    // is produced for each distinct type and date pair. Only documents not yet
                    // attached to a reference document (CodeSanadMarja IS NULL) form groups.
                    sqlCommand = $@" 
                                    SELECT CodeSanadType, 
                                           Doc_DateM, 
                                           DateA = {(autoDateType == EnumManager.ReferenceDocDateType.FirstDoc ? "MIN" : "MAX")}(Doc_DateM) 
                                     FROM TblSanad 
                                     WHERE SalMali = {ConstManager.LoginInfo.CurrentYear}
                                     AND CodeSanadMarja IS NULL 
                                     AND Code IN({documentCodeList.Join(",")})
                                     GROUP BY CodeSanadType, Doc_DateM ";

                    dataset = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand, null);
                    for (int i = 0; i < dataset.Count; i++)
                    {
                        //get selected document
                        sqlCommand = $@" 
                                        SELECT Code 
                                        FROM TblSanad 
                                        WHERE SalMali = {ConstManager.LoginInfo.CurrentYear}
                                        AND CodeSanadType = {DataAccess.GetFieldValue(dataset, "CodeSanadType", i).ToLong(-1)}
                                        AND Doc_DateM = {DataAccess.GetFieldValue(dataset, "Doc_DateM", i).ToDateTime().GetSystemDateToSql()}
                                        AND CodeSanadMarja IS NULL
                                        AND Code IN({documentCodeList.Join(",")}) ";

                        var selectedDocumentCode = await DataAccess.GetTempDataSetAsync<long>(GetConnection(), sqlCommand, null);

                        //Add New Reference Document
                        document = new HsDocument()
                        {
                            Summery = summery,
                            Doc_DateM = DataAccess.GetFieldValue(dataset, "Doc_DateM", i).ToDateTime().Value,
                            SystemSanad = "Hesab"
                        };

                        // Each group is saved in its own transaction. If a later group fails, the
                        // reference documents already created for earlier groups stay in place.
                        returnValue = await SaveReferenceDocumentServiceAsync(document, selectedDocumentCode);
                        if (returnValue.Result.Not()) return returnValue;
                    }

                    break;

                case EnumManager.ReferenceDocSaveType.OneInMonth:

                    // The month key is the first 7 characters of dbo.GN_FN_FarsiDate(Doc_DateM).
                    // The same expression must be used in the per-group lookup below, or the codes
                    // will not match their group.
                    sqlCommand = $@" 
                                    SELECT CodeSanadType, 
                                           Mon = LEFT(dbo.GN_FN_FarsiDate(Doc_DateM),7), 
                                           DateA = {(autoDateType == EnumManager.ReferenceDocDateType.FirstDoc ? "MIN" : "MAX")}(Doc_DateM) 
                                    FROM TblSanad 
                                    WHERE SalMali = {ConstManager.LoginInfo.CurrentYear}
                                    AND CodeSanadMarja IS NULL 
                                    AND Code IN({documentCodeList.Join(",")})
                                    GROUP BY CodeSanadType, LEFT(dbo.GN_FN_FarsiDate(Doc_DateM),7)";

                    dataset = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand, null);
                    for (int i = 0; i < dataset.Count; i++)
                    {
                        //get selected document
                        sqlCommand = $@" 
                                        SELECT Code 
                                        FROM TblSanad 
                                        WHERE SalMali = {ConstManager.LoginInfo.CurrentYear}
                                        AND CodeSanadType = {DataAccess.GetFieldValue(dataset, "CodeSanadType", i).ToLong(-1)}
                                        AND LEFT(dbo.GN_FN_FarsiDate(Doc_DateM),7) = {DataAccess.GetFieldValue(dataset, "Mon", i).ToStringEmpty().QuotedNullIf("null")}
                                        AND CodeSanadMarja IS NULL
                                        AND Code IN({documentCodeList.Join(",")})";

                        var selectedDocumentCode = await DataAccess.GetTempDataSetAsync<long>(GetConnection(), sqlCommand, null);

                        //Add New Reference Document
                        document = new HsDocument()
                        {
                            Summery = summery,
                            Doc_DateM = DataAccess.GetFieldValue(dataset, "DateA", i).ToDateTime().Value,
                            SystemSanad = "Hesab"
                        };

                        returnValue = await SaveReferenceDocumentServiceAsync(document, selectedDocumentCode);
                        if (returnValue.Result.Not()) return returnValue;
                    }
                    break;
                default:
                    break;
            }
            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertReferenceDocumentWasSuccessful);
            return returnValue;
        }

        private async static Task<ResultModel> SaveReferenceDocumentServiceAsync(HsDocument document, List<long> selectedDocumentCode)
        {
            var returnValue = new ResultModel();

            // A date of DateTime.MinValue means no usable reference date was resolved, so nothing
            // is inserted.
            if (document.Doc_DateM == DateTime.MinValue)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentRegistrationDateNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // The end of the fiscal year is widened to 23:59:59 of its last day, so documents
            // timed later that day still pass. For example, with an EndSalMali of midnight on the
            // last day, 18:30 on that day is accepted.
            if (document.Doc_DateM < ConstManager.LoginInfo.StartSalMali || document.Doc_DateM > ConstManager.LoginInfo.EndSalMali!.Value.AddHours(23).AddMinutes(59).AddSeconds(59))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentDateNotInFiscalYear.Message);
                returnValue.Result = false;
                return returnValue;
            }

            var sqlCommand = new System.Text.StringBuilder();

            // Code, CodeSanad and DailyCode are each computed as MAX + 1 within this batch.
            // DailyCode restarts at 1 for every calendar date in the fiscal year, while Code and
            // CodeSanad run across the whole year. For example, if the year already holds codes up
            // to 41 and two reference documents exist on the target date, the new row gets Code 42
            // and DailyCode 3.
            sqlCommand.Append(@" 
                                 DECLARE @MaxCode bigint 
                                 DECLARE @KeyValueNew nvarchar(100) 
                                 DECLARE @MaxCodeSanad bigint 
                                 DECLARE @MaxDailyCode bigint 
                                 SET @MaxDailyCode = (SELECT ISNULL(MAX(Dailycode),0) +1 FROM Hs_sanadMarja WHERE SalMali = @SalMali AND CAST(Doc_DateM as date) = @DocumentDate)
                                 SET @MaxCode = (SELECT ISNULL(MAX(Code),0)+1 FROM Hs_sanadMarja WHERE Salmali = @SalMali) 
                                 SET @MaxCodeSanad = (SELECT ISNULL(MAX(CodeSanad),0) +1 FROM Hs_sanadMarja WHERE Salmali = @SalMali)
                                 INSERT INTO Hs_sanadMarja
                                            (Code,
                                             CodeSanad,
                                             Summery,
                                             Salmali,
                                             Doc_date,
                                             Reg_date,
                                             Doc_datem,
                                             Reg_datem,
                                             CodeSanadType,
                                             DailyCode,
                                             IsSanadUpdated,
                                             SystemSanad)
                                       VALUES     
                                            (@MaxCode,
                                             @MaxCodeSanad,
                                             @Summery,
                                             @SalMali,
                                             @DocumentDateLocal,
                                             @RegDateLocal,
                                             @DocumentDate,
                                             @RegDate,
                                             1,
                                             @MaxDailyCode,
                                             0,
                                             'Hesab')
                                 SET @KeyValueNew = CAST(@SalMali AS nvarchar) + ';' + CAST(@MaxCode AS nvarchar)
                                 SELECT Code = @MaxCode");

            //Update Document Code
            foreach (var item in selectedDocumentCode)
                sqlCommand.Append($" UPDATE TblSanad SET CodeSanadMarja = @MaxCode WHERE SalMali = @SalMali AND Code = {item} AND CodeSanadMarja IS NULL");

            //آماده سازی پارامتر
            var sqlParam = new
            {
                document.SalMali,
                DocumentDate = document.Doc_DateM,
                DocumentDateLocal = document.Doc_DateM.GetSystemDate().Right(8),
                document.Summery,
                RegDate = document.Reg_DateM,
                RegDateLocal = document.Reg_DateM.GetSystemDate().Right(8)
            }.GetDictionary();

            //log event
            var sqlLog = GeneralQuery.InsertLogSql("Hs_sanadMarja", "SalMali;Code", "", "Ins", TextManager.GetInstance().InsertNewReferenceDocument, "@KeyValueNew", sqlParam);
            sqlCommand.Append(sqlLog);

            //اجرای دستور
            document.Code = (await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand.ToString(), sqlParam)).ToLong(-1);
            returnValue.ReturnValue = document.Code.ToString();
            return returnValue;
        }

        #endregion CreateNewReferenceDocument

        public static void SetPriceHsArtikl2(HsArtikle? article, decimal currencyAmount, decimal MablaghBed, decimal MablaghBes)
        {
            var BaseCurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode;
            var decimals = ConstManager.LoginInfo.BaseCurrencyDecimalCount;

            // A missing or non-positive CodeArz falls back to the base currency before the branch
            // below, so an unset line is treated as base currency.
            if (!(article!.CodeArz > 0)) article.CodeArz = BaseCurrencyCode;

            if (article.CodeArz != BaseCurrencyCode)
            {
                // Only the side that carries a positive base amount receives the foreign amount.
                // For example, debit 500 with credit 0 and currencyAmount 20 gives DebitCurrency
                // 20 and CreditCurrency 0.
                article.DebitCurrency = (MablaghBed > 0 ? currencyAmount : 0);
                article.CreditCurrency = (MablaghBes > 0 ? currencyAmount : 0);
                // Base amounts are rounded to the base currency's decimal count. With 2 decimals,
                // 10.456 becomes 10.46.
                article.Badahkar = Math.Round(MablaghBed, decimals);
                article.Bastankar = Math.Round(MablaghBes, decimals);
            }
            else
            {
                article.CurrencyRate = 1;
                article.DebitCurrency = 0;
                article.CreditCurrency = 0;
                article.Badahkar = Math.Round(MablaghBed, decimals);
                article.Bastankar = Math.Round(MablaghBes, decimals);
            }
        }

        public static void SetPriceHsArtikl(HsArtikle Artikle, long currencyCode, decimal currencyAmount, decimal MablaghBed, decimal MablaghBes)
        {
            var BaseCurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode;
            var decimals = ConstManager.LoginInfo.BaseCurrencyDecimalCount;

            // A foreign currency applies only when the line has a detail account (Tafsil.Code > 0)
            // and a positive currencyCode. Otherwise the line is forced to the base currency.
            if (Artikle.Tafsil.Code > 0)
            {
                if (currencyCode > 0)
                {
                    Artikle.CodeArz = currencyCode;
                    Artikle.DebitCurrency = (MablaghBed > 0 ? currencyAmount : 0);
                    Artikle.CreditCurrency = (MablaghBes > 0 ? currencyAmount : 0);
                    Artikle.Badahkar = Math.Round(MablaghBed, decimals);
                    Artikle.Bastankar = Math.Round(MablaghBes, decimals);
                }
                else
                {
                    Artikle.CodeArz = BaseCurrencyCode;
                    Artikle.CurrencyRate = 1;
                    Artikle.DebitCurrency = 0;
                    Artikle.CreditCurrency = 0;
                    Artikle.Badahkar = Math.Round(MablaghBed, decimals);
                    Artikle.Bastankar = Math.Round(MablaghBes, decimals);
                }
            }
            else
            {
                // This branch leaves CurrencyRate unchanged, unlike the base-currency branch
                // above, which sets it to 1.
                Artikle.CodeArz = BaseCurrencyCode;
                Artikle.DebitCurrency = 0;
                Artikle.CreditCurrency = 0;
                Artikle.Badahkar = Math.Round(MablaghBed, decimals);
                Artikle.Bastankar = Math.Round(MablaghBes, decimals);
            }
        }

        public static async Task<long> GetCodeOfIdAccountAsync(long Id, SqlConnection? connection = null)
        {
            // A null Id becomes the SQL literal null. WHERE ID = null matches no row, so the
            // result falls back to -1.
            var sqlcommand = $" SELECT Code FROM Tbltafzili WITH(NOLOCK) WHERE ID = {Id.NullIf("null")}";
            var result = (await DataAccess.GetSqlResultAsync(GetConnection(connection), sqlcommand, null)).ToLong(-1);
            return result;
        }

        private async static Task<ResultModel> AddDocumentAsync2(HsDocument document, SqlConnection? ConnA, string BeforSqlExec)
        {
            var returnValue = new ResultModel();
            returnValue.Result = false;

            var sqlcommand = BeforSqlExec + AccountingQuery.GenerateInsertSanadSql(document);

            var documentParam = new
            {
                document.Code,
                document.Summery,
                Year = document.SalMali,
                DocumentDate = document.Doc_DateM,
                RegDate = document.Reg_DateM
            }.GetDictionary();

            // Line parameters are suffixed with the line index, such as Debit0 and Debit1. They
            // must line up with the names produced by GenerateInsertSanadSql for the same index.
            for (int i = 0; i < document.Artikle.Count; i++)
            {
                // Empty text fields and non-positive account codes are sent as NULL rather than as
                // empty strings or zero.
                documentParam.Add("Summary" + i, document.Artikle[i].Summery.IsEmpty() ? null : document.Artikle[i].Summery);
                documentParam.Add("TrackingDate" + i, document.Artikle[i].DateTracking.IsEmpty() ? null : document.Artikle[i].DateTracking);
                documentParam.Add("TrackingCode" + i, document.Artikle[i].CodeTracking.IsEmpty() ? null : document.Artikle[i].CodeTracking);
                documentParam.Add("MoainCode" + i, document.Artikle[i].Moain.Code > 0 ? document.Artikle[i].Moain.Code : null);
                documentParam.Add("TafsilCode" + i, document.Artikle[i].Tafsil.Code > 0 ? document.Artikle[i].Tafsil.Code : null);
                documentParam.Add("CostCenterCode" + i, document.Artikle[i].CostCenter.Code > 0 ? document.Artikle[i].CostCenter.Code : null);
                documentParam.Add("ProjectCode" + i, document.Artikle[i].Project.Code > 0 ? document.Artikle[i].Project.Code : null);
                documentParam.Add("Debit" + i, document.Artikle[i].Badahkar);
                documentParam.Add("Credit" + i, document.Artikle[i].Bastankar);
                documentParam.Add("ReferenceTbl" + i, document.Artikle[i].ReferenceTbl);
                documentParam.Add("ReferenceKey" + i, document.Artikle[i].ReferenceKey);
                documentParam.Add("CurrencyCode" + i, document.Artikle[i].CodeArz);
                documentParam.Add("DebitCurrency" + i, document.Artikle[i].DebitCurrency);
                documentParam.Add("CreditCurrency" + i, document.Artikle[i].CreditCurrency);
            }

            try
            {
                // BeforSqlExec runs in the same batch, ahead of the insert. The batch's scalar
                // result is taken as the new document code.
                var codeSanad = (await DataAccess.GetSqlResultAsync(ConnA, sqlcommand, documentParam)).ToLong(-1);
                document.Code = codeSanad;

                // Checks run in order: Moain credit, then Tafsil credit, then attachment saving.
                // Each step runs only if the previous one succeeded, and the log is written only
                // after all three pass.
                returnValue = await CheckCreditMoainSanadAsync(ConnA, document);
                if (returnValue.Result)
                {
                    returnValue = await CheckCredittafsilsanadAsync(ConnA, document);
                    if (returnValue.Result)
                    {
                        returnValue.Result = await SaveAtchSanadsAsync(ConnA, document);
                        if (returnValue.Result)
                        {
                            //log event
                            var sqlParam = new Dictionary<string, Object?>();
                            // Documents with CodeSanadState 1 are logged under NoteSanad, and all
                            // others under TblSanad.
                            var sqlLog = GeneralQuery.InsertLogSql(document.CodeSanadState == 1 ? "NoteSanad" : "TblSanad",
                                "SalMali;Code", "", "Ins", TextManager.GetInstance().InsertNewAccountingDocument,
                                $"{document.SalMali};{document.Code}".QuotedNullIf("null"), sqlParam);
                            await DataAccess.ExecuteCommandAsync(ConnA, sqlLog, sqlParam);

                            returnValue.Result = true;
                            returnValue.ReturnValue = codeSanad.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception, Result stays false, which was set at the start, and both the
                // raw message and a generic insert error are returned.
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsertAccountingDocument.Message);
            }

            return returnValue;
        }
    }
}
