using RalroZo.Models;
using RalroZo.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Dal
{
    public partial class AccountingServices : BaseService
    {
        #region MororLevelData

        /// <summary>
        /// مرور حساب ها در یک سطح: گروه (1)، کل (2)، معین (3)، تفصیل (4)، مرکز هزینه (5)، پروژه (6)
        /// </summary>
        /// <param name="level"></param>
        /// <param name="groupCode"></param>
        /// <param name="kolCode"></param>
        /// <param name="moainCode"></param>
        /// <param name="tafsilCode"></param>
        /// <param name="projectCode"></param>
        /// <param name="costCenterCode"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <param name="fromYear"></param>
        /// <param name="toYear"></param>
        /// <param name="fromNo"></param>
        /// <param name="toNo"></param>
        /// <param name="isCertain"></param>
        /// <param name="finalizedState"></param>
        /// <param name="hasFirst"></param>
        /// <param name="hasNormal"></param>
        /// <param name="hasClose"></param>
        /// <param name="hasEnd"></param>
        /// <param name="hasTurnover">فقط حساب های دارای گردش</param>
        /// <param name="filter"></param>
        /// <param name="sort"></param>
        /// <param name="pageNo"></param>
        /// <returns></returns>
        public static async Task<List<ReportHybridBrowsingModel>> GetMororLevelDataAsync(
                                    int level, long groupCode, long kolCode, long moainCode,
                                    long tafsilCode, long projectCode, long costCenterCode,
                                    string fromDate, string toDate, long fromYear, long toYear,
                                    long fromNo, long toNo, bool? isCertain, bool? finalizedState,
                                    bool hasFirst, bool hasNormal, bool hasClose, bool hasEnd, bool hasTurnover,
                                    string filter, string sort, int pageNo)
        {
            filter = AppTools.GetCriteriaFromGrid(filter, fieldId: "Code");
            sort = AppTools.GetGridSort(sort, "Code");

            // The date range falls back to the bounds of the years, as in the turnover report.
            DateTime? fromDateEn = fromDate.GetSystemDate();
            DateTime? toDateEn = toDate.GetSystemDate();
            if (fromYear <= 0)
            {
                fromYear = ConstManager.LoginInfo.CurrentYear;
                fromDateEn = ConstManager.LoginInfo.StartSalMali;
            }
            if (toYear <= 0)
            {
                toYear = ConstManager.LoginInfo.CurrentYear;
                toDateEn = ConstManager.LoginInfo.EndSalMali;
            }
            if (fromDate.IsEmpty() || toDate.IsEmpty())
            {
                var yearList = await GeneralServices.GetYearListAsync();
                if (toDate.IsEmpty())
                    toDateEn = yearList.Find(x => x.Code == toYear)?.ToDate;
                if (fromDate.IsEmpty())
                    fromDateEn = yearList.Find(x => x.Code == fromYear)?.FromDate;
            }

            // The tafsil level reads VTblDetail, which holds no group or kol column; there the
            // moain is given through @@CodeMoain instead.
            bool isTafsilLevel = level == 4;
            string articleFilter = AccountingQuery.Get_Gardesh_HesabFilterSql(
                                    isTafsilLevel ? -1 : groupCode, isTafsilLevel ? -1 : kolCode, isTafsilLevel ? -1 : moainCode,
                                    tafsilCode, projectCode, costCenterCode, fromDateEn, toDateEn,
                                    fromYear, toYear, fromNo, toNo, isCertain, finalizedState,
                                    hasFirst, hasNormal, hasClose, hasEnd);

            // Accounts outside the chosen group, kol or moain are left out of the list.
            string accountFilter = "";
            if (groupCode > 0) accountFilter += " AND Mo.CodeKol IN (SELECT Code FROM Tblkol WHERE Code_Group = @GroupCode) ";
            if (kolCode > 0) accountFilter += " AND Mo.CodeKol = @KolCode ";
            if (moainCode > 0) accountFilter += " AND Mo.Code = @MoainCode ";

            string levelSql = AccountingQuery.GetQueryMoroorSql(level)
                                             .Replace("@@@VArtikl", articleFilter)
                                             .Replace("@@WhereSt", accountFilter)
                                             .Replace("@@CodeMoain", "@MoainCode");

            string sqlCommand = $@" 
                SELECT Code
                      ,Name
                      ,Debit = Gr_Badahkar
                      ,Credit = Gr_Bestankar
                      ,DebitRemain = Mondeh_Bed
                      ,CreditRemain = Mondeh_Bes
                      ,CurrencyDecimalCount
                  FROM (
                        {levelSql}
                       )Mr 
            ";

            if (hasTurnover)
                filter += " AND (Debit <> 0 OR Credit <> 0) ";

            var sqlParam = new
            {
                GroupCode = groupCode,
                KolCode = kolCode,
                MoainCode = moainCode > 0 ? moainCode : -1
            };

            var result = await DataAccess.GetTempDataSetAsync<ReportHybridBrowsingModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);

            return result;
        }

        #endregion

        #region MandehHesab

        /// <summary>
        /// مانده حساب (بدهکار منهای بستانکار) در یک سال مالی تا پیش از تاریخ داده شده
        /// </summary>
        /// <param name="date">اسناد پیش از این تاریخ حساب می شوند</param>
        /// <param name="year"></param>
        /// <param name="moainCode"></param>
        /// <param name="tafsilCode">صفر یا منفی یعنی همه</param>
        /// <param name="projectCode">صفر یا منفی یعنی همه</param>
        /// <param name="costCenterCode">صفر یا منفی یعنی همه</param>
        /// <returns></returns>
        public static async Task<decimal> GetMandehHesabAsync(DateTime date, long year, long moainCode, long tafsilCode, long projectCode, long costCenterCode)
        {
            long? branchCode = ConstManager.LoginInfo.BranchCode;

            string sqlCommand = $@" 
                SELECT ISNULL(SUM(Dt.Badahkar),0) - ISNULL(SUM(Dt.Bastankar),0) 
                  FROM TblDetail Dt 
                 INNER JOIN TblSanad Sn ON Sn.Code = Dt.Sanad_No AND Sn.SalMali = Dt.SalMali 
                 WHERE Dt.SalMali = @Year 
                   AND Dt.Moain_No = @MoainCode 
                   AND Sn.Doc_DateM < @Date 
                   {(tafsilCode > 0 ? "AND Dt.Hasab_No = @TafsilCode" : "")}
                   {(projectCode > 0 ? "AND Dt.Project_No = @ProjectCode" : "")}
                   {(costCenterCode > 0 ? "AND Dt.Mhazineh_No = @CostCenterCode" : "")}
                   {(branchCode > 0 ? "AND Sn.CodeOwnerShobeh = @BranchCode" : "")}
            ";

            var sqlParam = new
            {
                Date = date,
                Year = year,
                MoainCode = moainCode,
                TafsilCode = tafsilCode,
                ProjectCode = projectCode,
                CostCenterCode = costCenterCode,
                BranchCode = branchCode
            };

            decimal result = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToDecimal();

            return result;
        }

        #endregion
    }
}
