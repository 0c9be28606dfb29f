/*
 * Moves ledger articles from one moain, tafsil, cost-center and project combination to another,
 * and lists turnover with an opening-balance row, per-article running balances, a year's articles
 * for document-style printing, and bank conflict headers and manual bank turnover rows. Every
 * method builds SQL, either inline or from AccountingQuery, and runs it through DataAccess on
 * GetConnection(). It then post-processes the rows in memory, mostly converting stored dates to
 * local form and rescaling currency amounts. Missing years and dates fall back to the fiscal year
 * held in ConstManager.LoginInfo. The transfer needs a fixed order: every validation query must
 * pass before the single combined update-and-log batch runs.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Dal
{
    public partial class AccountingServices: BaseService
    {


        #region ConflictingBanksTurn
        /// <summary>
        /// انتقال حساب‌ها
        /// </summary>
        /// <returns></returns>
        public static async Task<ResultModel> TransferAccountAsync(long fromMoainCode, long fromTafsilId, long fromCostCenterId, long fromProjectId
           , long toMoainCode, long toTafsilId, long toCostCenterId, long toProjectId)
        {
            // Each failure path below sets Result to false, adds one error message and returns at
            // once, so a call reports at most one error and changes nothing.
            ResultModel returnValue = new ResultModel();
            // Origin and destination moain codes are the only inputs checked up front; the tafsil,
            // cost center and project levels are optional and depend on the codes resolved from
            // their ids below.
            if (fromMoainCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseSpecifyOriginMoain.Message);
                return returnValue;
            }
            if (toMoainCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseSpecifyDestinationMoain.Message);
                return returnValue;
            }
            // از کد بر روی اکانت واقعی استفاده کنیم
            long fromTafsilCode = await GetCodeOfIdAccountAsync(fromTafsilId);
            long fromCostCenterCode = await GetCodeOfIdAccountAsync(fromCostCenterId);
            long fromProjectCode = await GetCodeOfIdAccountAsync(fromProjectId);
            long toTafsilCode = await GetCodeOfIdAccountAsync(toTafsilId);
            long toCostCenterCode = await GetCodeOfIdAccountAsync(toCostCenterId);
            // Ids are turned into stored codes here because every query below, the final updates
            // included, compares code columns of TblDetail and Trs_Rizsanad. A destination code
            // that is not positive switches its level off in the filters and in the SET list
            // alike.
            long toProjectCode = await GetCodeOfIdAccountAsync(toProjectId);
            //خط تایید شده یک سند و قطعی باشد
            string sqlCommand = $@" 
                                SELECT COUNT(*) 
                                FROM TblDetail Dt 
                                LEFT JOIN TblSanad Sn ON Sn.Code = Dt.Sanad_No AND Sn.SalMali = Dt.SalMali  
                                WHERE Moain_No = {fromMoainCode}
                                {(toTafsilCode > 0 ? "AND Hasab_No = " + fromTafsilCode : "")}
                                {(toCostCenterCode> 0 ? "AND MHazineh_No = " + fromCostCenterCode : "")}
                                {(toProjectCode > 0 ? "AND Project_No  = " + fromProjectCode: "" )}
                                AND (ISNULL(IsSanadUpdated,0) > 0 OR Gatee = 1) ";
            // The count covers rows of the origin moain that belong to a document with
            // IsSanadUpdated above zero or Gatee equal to 1. For each level whose destination code
            // is positive, it also matches that level's origin code. Any result other than zero
            // aborts before anything is written.
            if (((await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToLong(-1)) != 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ANumberOfSelectedAccountDocumentsHaveCertainOrFinalized_TransferImpossible.Message);
                return returnValue;
            }

            // When neither side has a tafsil code, the moved articles keep their Hasab_No. Each
            // distinct first-six-character prefix of the origin moain's Hasab_No values starting
            // with 992 must then already be linked to the destination moain in TblMoainShenavar.
            // The LEFT JOIN leaves CodeMoain null for an unlinked prefix. Example: Hasab_No
            // 992001005 and 992002007 give prefixes 992001 and 992002; if only 992001 has a row
            // for the destination moain, the count is 1 and the transfer stops.
            if (toTafsilCode <= 0 && fromTafsilCode <= 0)
            {
                sqlCommand = $@" 
                                SELECT COUNT(Dt.Codeshenavar)
                                FROM (SELECT Codeshenavar = LEFT(Hasab_No,6), Moain_No 
                                      FROM TblDetail Dt 
                                      WHERE Moain_No = {fromMoainCode}
                                      AND LEFT(Hasab_No,3) = 992 
                                      GROUP BY LEFT(Hasab_No,6), Moain_No 
                                     )Dt 
                                LEFT JOIN TblMoainShenavar Li on Li.CodeShenavar = Dt.Codeshenavar AND Li.CodeMoain = {toMoainCode}
                                WHERE Li.CodeMoain IS NULL ";
                if ((await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToLong(-1) > 0)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().OriginAndDestinationMoainMustHaveSimilarLinkFromTafsil.Message);
                    return returnValue;
                }
            }
           
            // Same link check as above, but for Hasab_No values starting with 991, run only when
            // neither cost center code is positive; it reports the same error message as the
            // tafsil check.
            if (toCostCenterCode <= 0 && fromCostCenterCode <= 0)
            {
                sqlCommand = $@" 
                                SELECT COUNT(Dt.Codeshenavar) 
                                FROM (SELECT Codeshenavar = LEFT(Hasab_No,6), Moain_No 
                                      FROM TblDetail Dt
                                      WHERE Moain_No = {fromMoainCode} AND LEFT(Hasab_No,3) = 991 
                                      GROUP BY LEFT(Hasab_No,6), Moain_No 
                                     )Dt 
                                LEFT JOIN TblMoainShenavar Li ON Li.CodeShenavar = Dt.Codeshenavar AND Li.CodeMoain = {toMoainCode}
                                WHERE Li.CodeMoain IS NULL ";
                if ((await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToLong(-1) > 0)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().OriginAndDestinationMoainMustHaveSimilarLinkFromTafsil.Message);
                    return returnValue;
                }
            }                     
            // Same check again for prefix 990 when neither project code is positive. The three
            // checks run in sequence and the first failing one returns, so later checks are
            // skipped.
            if (toProjectCode <= 0 && fromProjectCode <= 0)
            {
                sqlCommand = $@"  
                                SELECT COUNT(Dt.Codeshenavar) 
                                FROM (SELECT Codeshenavar = LEFT(Hasab_No,6), Moain_No 
                                      FROM TblDetail Dt 
                                      Where Moain_No = {fromMoainCode} AND LEFT(Hasab_No,3) = 990 
                                      GROUP BY LEFT(Hasab_No,6), Moain_No 
                                     )Dt 
                                LEFT JOIN TblMoainShenavar Li ON Li.CodeShenavar = Dt.Codeshenavar AND Li.CodeMoain = {toMoainCode}
                                WHERE Li.CodeMoain IS NULL ";
                if ((await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToLong(-1) > 0)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().OriginAndDestinationMoainMustHaveSimilarLinkFromTafsil.Message);
                    return returnValue;
                }
            }


            // One batch holds two UPDATE statements that apply the same rewrite to TblDetail and
            // Trs_Rizsanad. Each level with a positive destination code is added to both the SET
            // list and the WHERE clause. Example: moving moain 1101 to 1205 with origin tafsil
            // code 40 and destination tafsil code 50 turns rows with Moain_No 1101 and Hasab_No 40
            // into Moain_No 1205 and Hasab_No 50, leaving cost center and project columns as they
            // were. With no level codes, every row of moain 1101 moves.
            sqlCommand = $@" 
                            UPDATE TblDetail 
                               SET Moain_No = {toMoainCode}
                                  {(toTafsilCode > 0 ? ",Hasab_No = " + toTafsilCode : "")}
                                  {(toCostCenterCode > 0 ? ",MHazineh_No = " + toCostCenterCode : "")}
                                  {(toProjectCode > 0 ? ",Project_No  = " + toProjectCode : "")}
                            WHERE Moain_No = {fromMoainCode}
                            {(toTafsilCode > 0 ? "AND Hasab_No = " + fromTafsilCode : "")}
                            {(toCostCenterCode > 0 ? "AND MHazineh_No  = " + fromCostCenterCode : "")}
                            {(toProjectCode > 0 ? "AND Project_No = " + fromProjectCode: "" )}
                            UPDATE Trs_Rizsanad 
                               SET Codemoain = {toMoainCode}
                                  {(toTafsilCode > 0 ? ",CodeTafsil = " + toTafsilCode : "")}
                                  {(toCostCenterCode > 0 ? ",CodeMarkazHazineh = " + toCostCenterCode : "")}
                                  {(toProjectCode > 0 ? ",CodeProject = " + toProjectCode : "")}
                            WHERE Codemoain = {fromMoainCode}
                            {(toTafsilCode > 0 ? "AND CodeTafsil = " + fromTafsilCode : "")}
                            {(toCostCenterCode > 0 ? "AND CodeMarkazHazineh = " + fromCostCenterCode : "")}
                            {(toProjectCode > 0 ? "AND CodeProject = " + fromProjectCode : "")}";

            // One dictionary is shared by the log SQL builder and the execute call, so whatever
            // the builder puts in it is bound when the combined batch runs.
            var sqlParam = new Dictionary<string, object>();
            //ثبت در لاگ
            var sqlLog =
                GeneralQuery.InsertLogSql("TblDetail", "Moain_No", "", "Edit", TextManager.GetInstance().TransferAccounts, toMoainCode.ToString(), sqlParam);
            // The log insert is appended to the update text, so the two updates and their log
            // entry go to the database in a single ExecuteCommandWithTranAsync call.
            sqlCommand += sqlLog;
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            // The success message is added only after the execute call returns. Nothing here
            // catches an exception from that call, so a failure propagates to the caller instead
            // of producing a result.
            returnValue.FinalMessage.Add(TextManager.GetInstance().TransferAccountsWasSuccessful);
            return returnValue;
        }
        /// <summary>
        /// لیست دفتر کل
        /// </summary>
        /// <param name="CodeGrp"></param>
        /// <param name="CodeKol"></param>
        /// <param name="CodeMoain"></param>
        /// <param name="CodeTafsil"></param>
        /// <param name="CodeProjects"></param>
        /// <param name="CodeMHazineh"></param>
        /// <param name="AzDate"></param>
        /// <param name="TaDate"></param>
        /// <param name="AzSal"></param>
        /// <param name="TaSal"></param>
        /// <param name="AzNo"></param>
        /// <param name="TaNo"></param>
        /// <param name="isCertain"></param>
        /// <param name="finalizedState"></param>
        /// <param name="HasFirst"></param>
        /// <param name="HasNormal"></param>
        /// <param name="HasClose"></param>
        /// <param name="HasEnd"></param>
        /// <param name="filter"></param>
        /// <param name="sort"></param>
        /// <param name="pageNo"></param>
        /// <param name="Currency"></param>
        /// <returns></returns>
        public static async Task<List<ArticleDetailViewModel>> GetTurnoverAsync(
                                    long? CodeGrp, long? CodeKol, long? CodeMoain, long? CodeTafsil,
                                    long? CodeProjects, long? CodeMHazineh, string AzDate, string TaDate,
                                    long AzSal, long TaSal, long AzNo, long TaNo,
                                    bool? isCertain, bool? finalizedState, bool HasFirst,
                                    bool HasNormal, bool HasClose, bool HasEnd, string filter,
                                    string sort, int pageNo, long? Currency = null
                                   )
        {
            //فیلتر درنظر گرفتن زیرشاخه
            filter = AppTools.GetCriteriaFromGrid(filter,
                                 fieldId: "Code");
            // The grid filter has just been converted with Code as its id field; an empty sort
            // falls back to ordering by Code.
            sort = sort.IsEmpty() ? "Code" : sort;
            // Both date strings are converted first; the blocks below may overwrite these values.
            DateTime? fromDateEn = AzDate.GetSystemDate();
            DateTime? toDateEn = TaDate.GetSystemDate();
            // A missing start or end year means the logged-in current year. The matching date is
            // then replaced by the fiscal start or end from login info, even when a date string
            // was supplied.
            if (AzSal <= 0)
            {
                AzSal = ConstManager.LoginInfo.CurrentYear;
                fromDateEn = ConstManager.LoginInfo.StartSalMali;
            }
            if (TaSal <= 0)
            {
                TaSal = ConstManager.LoginInfo.CurrentYear;
                toDateEn = ConstManager.LoginInfo.EndSalMali;
            }
            // An empty date string takes priority over the login fallback, and the year list is
            // fetched only in that case. The date then comes from the list entry whose Code equals
            // the chosen year. Example: AzSal 0 with an empty AzDate sets AzSal to the current
            // year, and fromDateEn ends up as that year's FromDate from the list rather than
            // StartSalMali.
            if (AzDate.IsEmpty() || TaDate.IsEmpty())
            {
                var yearList = await GeneralServices.GetYearListAsync();
                if (TaDate.IsEmpty())
                    toDateEn = yearList.Find(x => x.Code == TaSal).ToDate.ToDateTime();
                if (AzDate.IsEmpty())
                    fromDateEn = yearList.Find(x => x.Code == AzSal).FromDate.ToDateTime();
            }
            // The same arguments build two filter strings: the period filter here, with the flag
            // before Currency set to false, and the opening-balance filter below, with it set to
            // true.
            string filtersql = AccountingQuery.GetTurnoverFilterSql(CodeGrp.ToLong(-1),
                                    CodeKol.ToLong(-1), CodeMoain.ToLong(-1), CodeTafsil.ToLong(-1),
                                    CodeProjects.ToLong(-1), CodeMHazineh.ToLong(-1), fromDateEn, toDateEn,
                                    AzSal, TaSal, AzNo, TaNo, isCertain, finalizedState,
                                    HasFirst, HasNormal, HasClose, HasEnd, false, Currency);

            string mandehGhablFilter = AccountingQuery.Get_Gardesh_HesabFilterSql(
                                    CodeGrp.ToLong(-1), CodeKol.ToLong(-1), CodeMoain.ToLong(-1), CodeTafsil.ToLong(-1),
                                    CodeProjects.ToLong(-1), CodeMHazineh.ToLong(-1), fromDateEn, toDateEn,
                                    AzSal, TaSal, AzNo, TaNo, isCertain, finalizedState,
                                    HasFirst, HasNormal, HasClose, HasEnd, true, Currency);

            // The opening-balance query and the period query are joined with UNION ALL, so both
            // must return the same columns in the same order; paging, sort and filter then apply
            // to the combined rows.
            string sqlcommand = AccountingQuery.Gardesh_GetSqlMandhGhablSql("", mandehGhablFilter)
                                        + " Union All "
                                        + AccountingQuery.Gardesh_GetSql("", filtersql);
            var resultt = await DataAccess.GetTempDataSetAsync<ArticleDetailViewModel>(GetConnection(), sqlcommand, pageNo, sort, filter);
            int baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;

            foreach (var item in resultt)
            {
                // Currency amounts are rescaled with the row's own currency decimal count before
                // the next line overwrites that count with the base currency's. Swapping the order
                // would scale with the wrong precision.
                item.CurrencyDebit = item.CurrencyDebit.ToNumber(item.CurrencyDecimalCount);
                item.CurrencyCredit = item.CurrencyCredit.ToNumber(item.CurrencyDecimalCount);
                item.CurrencyDecimalCount = baseDecimalCount;
                item.DocumentDateLocal = item.DocumentDate?.GetSystemDate();
            }
            return resultt;
        }
        /// <summary>
        /// لیست گردش معین
        /// </summary>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <param name="tafsilCode"></param>
        /// <param name="moainCodeList"></param>
        /// <returns></returns>
        public static async Task<List<AccArticleTurnoverModel>> GetArticleTurnOverAsync(
                                   string fromDate, string toDate, long tafsilCode, List<long> moainCodeList)
        {
            string sqlCommand = AccountingQuery.GetArticleTurnOverSql(); ;
            // Empty date strings fall back to the fiscal start and end from login info; Year is
            // always the logged-in current year, whatever dates are passed.
            var sqlParam = AppTools.GetDictionary(new
            {
                FromDate = fromDate.IsEmpty() ? ConstManager.LoginInfo.StartSalMali : fromDate.GetSystemDate(),
                ToDate = toDate.IsEmpty() ? ConstManager.LoginInfo.EndSalMali : toDate.GetSystemDate(),
                Year = ConstManager.LoginInfo.CurrentYear,
                TafsilCode = tafsilCode
            });
            // The moain list is added after GetDictionary has built the other parameters from the
            // anonymous object, and is passed as one value named MoainCodeList.
            sqlParam.Add("MoainCodeList", moainCodeList);
            var result = await DataAccess.GetTempDataSetAsync<AccArticleTurnoverModel>(GetConnection(), sqlCommand, sqlParam);
            decimal remained = 0; decimal currencyRemained = 0;
            // The row with DocumentCode 0 is labelled by the sign of its own debit minus credit; a
            // zero balance leaves its RemainedState as the query returned it.
            var prevRemained = result.Find(x => x.DocumentCode == 0);
            if (prevRemained.Debit - prevRemained.Credit > 0)
            {
                prevRemained.RemainedState = TextManager.GetInstance().Debtor;
            }
            else if (prevRemained.Debit - prevRemained.Credit < 0)
            {
                prevRemained.RemainedState = TextManager.GetInstance().Creditor;
            }

            // Running balances follow the row order the query returns. Each row adds its debit
            // minus credit to the total, and its state comes from the total's sign, so every row,
            // the DocumentCode 0 row included, gets RemainedState set here. Example: rows (debit
            // 500, credit 0) then (debit 0, credit 800) give Remained 500 Debtor, then -300
            // Creditor; a total of 0 gives an empty state.
            result.ForEach(c =>
            {
                remained += c.Debit - c.Credit;
                c.Remained = remained;
                c.RemainedState = c.Remained > 0 ? TextManager.GetInstance().Debtor : c.Remained < 0 ? TextManager.GetInstance().Creditor : "";
                c.DocumentDateLocal = c.DocumentDate?.GetSystemDate();
                c.RegDateLocal = c.RegDate?.GetSystemDate();
                // The currency balance accumulates separately from the base amounts, from the raw
                // CurrencyDebit and CurrencyCredit values, and gets no state label.
                currencyRemained += c.CurrencyDebit - c.CurrencyCredit;
                c.CurrencyRemained = currencyRemained;
            });
            return result;
        }

        /// <summary>
        /// چاپ به صورت سند حسابداری
        /// </summary>
        /// <param name="SalMali"></param>
        /// <param name="Codesanad"></param>
        /// <param name="IsNote"> (0) Sanad - (1) IsNote </param>
        /// <param name="FilterSt"></param>
        /// <param name="SortSt"></param>
        /// <param name="PageNo"></param>
        /// <returns></returns>
        public static async Task<List<ArticleDetailViewModel>> GetRizSanadListAsync(
                                            long SalMali, long Codesanad, bool IsNote,
                                            string FilterSt, string SortSt, int PageNo)
        {
            // UNION ALL stacks articles from VTblDetail (IsNote 0) and V_NoteDetail joined to
            // NoteSanad (IsNote 1). Column names come from the first branch only, so the second
            // branch must list its columns in the same order even where its aliases differ;
            // BedehkarArz, for instance, is read as CurrencyDebit. Note rows carry IsFinalized 0
            // and an empty FinalizedUserName. Both branches are limited to the SalMali year and,
            // when the login branch code is positive, to that branch.
            string sqlcommand = $@" 
                                SELECT * 
                                FROM (SELECT S.*, 
                                             DocumentTypeName = T.Name,
                                             MoainName = MO.Name, 
                                             ChkNo_Serial = ISNULL(CAST(CK.ChkNo AS varchar),CAST(CKP.Chk_No AS varchar)), 
                                             DateSarResid_Serial = ISNULL(CK.DateSarResid,ckp.Date_Vosul),
                                             TafsilId = TF.ID, 
                                             ProjectId = TFP.ID,
                                             CostCenterId = TFM.ID, 
                                             TafsilName = TF.Name,
                                             CostCenterName = TFM.Name,
                                             ProjectName = tfP.Name,
                                             KolCode = CodeKol,
                                             KolName = Ko.Name,
                                             GroupName = GR.Name,
                                             GroupCode = Gr.Code
                                      FROM (SELECT D.Code, 
                                                   TafsilCode = D.Hasab_No, 
                                                   MoainCode = D.Moain_No, 
                                                   CostCenterCode = D.Mhazineh_NO,
                                                   ProjectCode = D.Project_No, 
                                                   DocumentCode = D.Sanad_No, 
                                                   D.Detail_name, 
                                                   Credit = Bastankar, 
                                                   Debit = Badahkar,
                                                   CurrencyDebit = Bedehkar_Arz,
                                                   CurrencyCredit = Bestankar_Arz, 
                                                   Summary = D.Summery, 
                                                   TrackingCode = D.ChkNo, 
                                                   TrackingDate = D.ActiveDate, 
                                                   D.TempField1, 
                                                   D.TempField2, 
                                                   D.TempField3, 
                                                   [Index] = D.Radif, 
                                                   D.SerialCheque, 
                                                   Year = D.SalMali,
                                                   CurrencyCode = D.CodeArz, 
                                                   CurrencyRate = D.ZaribArz, 
                                                   AutoCode, 
                                                   DailyCode, 
                                                   DocumentDateLocal = Doc_date, 
                                                   AtfCode,       
                                                   FariiCode,
                                                   IsCertain = Gatee,
                                                   IsFinalized = IsSanadUpdated, 
                                                   FinalizedUserName = TaiidKonandeh, 
                                                   ExporterUserName = SaderKonandeh, 
                                                   DocumentSummary = Doc_name,
                                                   IsNote = 0, 
                                                   ExporterSystemName = SystemSanad, 
                                                   DocumentTypeCode = CodeSanadType,
                                                   ReferenceDocumentCode = CodeSanadMarja,          
                                                   ExporterBranchCode = CodeOwnerShobeh,
                                                   CurrencyDecimalCount = Az.DecimalCount,
                                                   CurrencyName = Az.Name  
                                            FROM VTblDetail D                                                      
                                            LEFT JOIN HS_Arzha AZ ON AZ.Code = D.CodeArz  
                                            WHERE D.SalMali = {SalMali.NullIf("null")}
                                            {(ConstManager.LoginInfo.BranchCode > 0 ? "AND D.CodeOwnerShobeh = " + ConstManager.LoginInfo.BranchCode : "")}
                                            UNION ALL                                                                 
                                            SELECT D.Code, 
                                                   D.Hasab_No, 
                                                   D.Moain_No, 
                                                   D.Mhazineh_NO, 
                                                   D.Project_No, 
                                                   DocumentCode = D.Sanad_No, 
                                                   D.Detail_name, 
                                                   Credit = Bastankar, 
                                                   Debit = Badahkar,
                                                   BedehkarArz = Bedehkar_Arz,
                                                   BestankarArz = Bestankar_Arz, 
                                                   Summary = D.Summery, 
                                                   D.ChkNo, 
                                                   D.ActiveDate,
                                                   D.TempField1, 
                                                   D.TempField2, 
                                                   D.TempField3, 
                                                   D.Radif, 
                                                   D.SerialCheque, 
                                                   Year = D.SalMali, 
                                                   D.CodeArz, 
                                                   D.ZaribArz, 
                                                   AutoCode, 
                                                   DailyCode, 
                                                   DocumentDateLocal = Doc_date, 
                                                   AtfCode,       
                                                   FariiCode,
                                                   IsCertain = Gatee, 
                                                   IsFinalized = 0,   
                                                   FinalizedUserName = '',  
                                                   ExporterUserName = SaderKonandeh,
                                                   DocumentSummary = Doc_name,
                                                   IsNote = 1, 
                                                   ExporterSystem =SystemSanad, 
                                                   DocumentTypeCode = CodeSanadType,
                                                   ReferenceDocumentCode = CodeSanadMarja,          
                                                   ExporterBranchCode = D.CodeOwnerShobeh,
                                                   CurrencyDecimalCount = Az.DecimalCount,
                                                   CurrencyName=Az.Name                              
                                            FROM V_NoteDetail D                                                    
                                            LEFT JOIN HS_Arzha AZ ON AZ.Code =D.CodeArz  
                                            INNER JOIN NoteSanad S ON S .Code = D.Sanad_no AND D.SalMali = S.SalMali 
                                            LEFT JOIN Tbltafzili TF ON TF.Code = D.Hasab_No                         
                                            WHERE D.SalMali = {SalMali.NullIf("null")}
                                            {(ConstManager.LoginInfo.BranchCode > 0 ? "AND D.CodeOwnerShobeh = " + ConstManager.LoginInfo.BranchCode : "")}
                                           )S 
                                      LEFT JOIN Tblmoain MO ON MO.Code = S.MoainCode    
                                      LEFT JOIN Tblkol KO ON KO.Code =MO.CodeKol 
                                      LEFT JOIN Hesab_Groups GR ON GR.Code = KO.Code_Group 
                                      LEFT JOIN Tbltafzili TF ON TF.Code = S.TafsilCode    
                                      LEFT JOIN Tbltafzili TFM ON TFM.Code = S.CostCenterCode 
                                      LEFT JOIN Tbltafzili TFP ON TFP.Code = S.ProjectCode  
                                      LEFT JOIN Hs_SanadTypes T On T.Code = S.DocumentTypeCode 
                                      LEFT JOIN HS_ChequeProps CK ON CK.Code = S.SerialCheque 
                                      LEFT JOIN chak CKP ON CKP.Code= S.SerialCheque 
                                     )T 
                                WHERE (1=1) 
                                {(Codesanad > 0 ? $"AND DocumentCode = {Codesanad} AND IsNote ={IsNote.ToInt(-1)}" : "")}";
            // With Codesanad above zero, only that document's articles from the source selected by
            // IsNote are returned; otherwise the page comes from every article of the year. Cheque
            // number and due date are read from HS_ChequeProps first and from chak when it has
            // none, both matched on SerialCheque.
            var resultt = await DataAccess.GetTempDataSetAsync<ArticleDetailViewModel>(GetConnection(), sqlcommand, PageNo, SortSt, FilterSt);
            int baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;

            foreach (var item in resultt)
            {
                // The exchange rate is rounded to the base currency's decimal places. Currency
                // amounts are then rescaled with the row's own precision before the count is
                // replaced by the base one, the same order as in GetTurnoverAsync.
                item.CurrencyRate = Math.Round(item.CurrencyRate.ToDecimal(1), baseDecimalCount);
                item.CurrencyDebit = item.CurrencyDebit.ToNumber(item.CurrencyDecimalCount);
                item.CurrencyCredit = item.CurrencyCredit.ToNumber(item.CurrencyDecimalCount);
                item.CurrencyDecimalCount = baseDecimalCount;
            }

            return resultt;
        }

        /// <summary>
        /// لیست مغایرت های بانکی ثبت شده
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="sort"></param>
        /// <param name="pageNo"></param>
        /// <returns></returns>
        public static async Task<List<BankConflictHeaderModel>> GetBankConflictListAsync(string filter, string sort, int pageNo)
        {
            // Only an empty filter or one containing ^ goes through GetCriteriaFromGrid; any other
            // filter string reaches the query unchanged.
            if (filter.IsEmpty() || filter.Contains("^"))
                filter = AppTools.GetCriteriaFromGrid(filter, fieldId: "Code");

            sort = AppTools.GetGridSort(sort);
            string sqlCommand = AccountingQuery.GetBankConflictListSql();
            var result = await DataAccess.GetTempDataSetAsync<BankConflictHeaderModel>(GetConnection(), sqlCommand, pageNo, sort, filter);

            foreach (var item in result)
            {
                // The null-conditional calls leave each local date null when its stored date is
                // null.
                item.StartDateLocal = item.StartDate?.GetSystemDate();
                item.RegDateLocal = item.RegDate?.GetSystemDate();
                item.LastDateLocal = item.LastDate?.GetSystemDate();
            }

            return result;
        }

        /// <summary>
        /// لیست مانده سند رفع مغایرت بانکی
        /// </summary>
        /// <param name="conflictBankCode"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <param name="passState"></param>
        /// <returns></returns>
        public static async Task<List<ManualBankTurnoverViewModel>> GetManualBankTurnoverListAsync(
                                            long conflictBankCode, string fromDate, string toDate, bool? passState)
        {
            // Missing bounds default to the current year's from and to date strings, so both paths
            // go through the same GetSystemDate conversion below.
            if (fromDate.IsEmpty())
                fromDate = ConstManager.LoginInfo.CurrentYearFromDate;
            if (toDate.IsEmpty())
                toDate = ConstManager.LoginInfo.CurrentYearToDate;
            // passState shapes the SQL text itself, while the conflict bank code and the two
            // converted dates are passed as values in the anonymous object.
            string sqlCommand = AccountingQuery.GetManualBankTurnoverListSql(passState);

            var result = await DataAccess.GetTempDataSetAsync<ManualBankTurnoverViewModel>(GetConnection(), sqlCommand,
                new
                {
                    ConflictBankCode = conflictBankCode,
                    toDate = toDate.GetSystemDate(),
                    fromDate = fromDate.GetSystemDate()
                });

            foreach (var item in result)
            {
                item.TrackingDateLocal = item.TrackingDate?.GetSystemDate();
            }

            return result;
        }
        #endregion
    }
}
