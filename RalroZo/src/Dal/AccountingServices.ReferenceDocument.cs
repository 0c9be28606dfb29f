using RalroZo.Models;
using RalroZo.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Dal
{
    public partial class AccountingServices : BaseService
    {
        #region ReferenceDocument List

        /// <summary>
        /// لیست اسناد مرجع سال جاری
        /// </summary>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <param name="confirmState">null همه، true تایید شده، false تایید نشده</param>
        /// <param name="filter"></param>
        /// <param name="sort"></param>
        /// <param name="pageNo"></param>
        /// <param name="selectionCriteria"></param>
        /// <returns></returns>
        public static async Task<List<AccReferenceDocumentModel>> GetReferenceDocumentListAsync(
                                            string fromDate, string toDate, bool? confirmState,
                                            string filter, string sort, int pageNo, string selectionCriteria)
        {
            filter = AppTools.GetCriteriaFromGrid(filter, selectionCriteria: selectionCriteria, fieldId: "Code");
            sort = AppTools.GetGridSort(sort, "Code");

            string sqlCommand = AccountingQuery.GetReferenceDocumentListSql(fromDate, toDate, confirmState);
            var sqlParam = new
            {
                Year = ConstManager.LoginInfo.CurrentYear,
                FromDate = fromDate.GetSystemDate(),
                ToDate = toDate.GetSystemDate()
            };

            var result = await DataAccess.GetTempDataSetAsync<AccReferenceDocumentModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);
            int baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;

            foreach (var item in result)
            {
                item.DocumentDateLocal = item.DocumentDate?.GetSystemDate();
                item.RegDateLocal = item.RegDate?.GetSystemDate();
                item.CurrencyDecimalCount = baseDecimalCount;
            }

            return result;
        }

        /// <summary>
        /// ردیف های اسناد یک سند مرجع
        /// </summary>
        /// <param name="code">کد سند مرجع؛ منفی یعنی همه</param>
        /// <param name="filter"></param>
        /// <param name="sort"></param>
        /// <param name="pageNo"></param>
        /// <returns></returns>
        public static async Task<List<ArticleDetailViewModel>> GetReferenceDocumentDetailListAsync(long code, string filter, string sort, int pageNo)
        {
            filter = AppTools.GetCriteriaFromGrid(filter, fieldId: "Code");
            sort = AppTools.GetGridSort(sort, "DocumentCode,[Index]");

            string sqlCommand = AccountingQuery.GetReferenceDocumentDetailListSql(code);
            var sqlParam = new
            {
                Year = ConstManager.LoginInfo.CurrentYear,
                BranchCode = ConstManager.LoginInfo.BranchCode,
                ReferenceDocumentCode = code
            };

            var result = await DataAccess.GetTempDataSetAsync<ArticleDetailViewModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);
            int baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;

            foreach (var item in result)
            {
                item.CurrencyDebit = item.CurrencyDebit.ToNumber(item.CurrencyDecimalCount);
                item.CurrencyCredit = item.CurrencyCredit.ToNumber(item.CurrencyDecimalCount);
                item.CurrencyDecimalCount = baseDecimalCount;
                item.DocumentDateLocal = item.DocumentDate?.GetSystemDate();
            }

            return result;
        }

        /// <summary>
        /// اسناد قطعی سال جاری که هنوز در سند مرجع نیامده اند
        /// </summary>
        /// <param name="isSelected">true فقط اسناد لیست، false اسناد غیر از لیست</param>
        /// <param name="codeList">اسناد انتخاب شده</param>
        /// <param name="filter"></param>
        /// <param name="sort"></param>
        /// <param name="pageNo"></param>
        /// <param name="selectionCriteria"></param>
        /// <returns></returns>
        public static async Task<List<DocumentHeaderViewModel>> GetNoneReferenceDocumentListAsync(
                                            bool isSelected, List<long> codeList,
                                            string filter, string sort, int pageNo, string selectionCriteria)
        {
            filter = AppTools.GetCriteriaFromGrid(filter, selectionCriteria: selectionCriteria, fieldId: "Code");
            sort = AppTools.GetGridSort(sort, "Code");
            codeList ??= new List<long>();

            string sqlCommand = AccountingQuery.GetNoneReferenceDocumentListSql();

            // The selected documents and the remaining ones are shown in two grids; an empty
            // selection leaves the first grid empty and the second one whole.
            if (isSelected)
                sqlCommand += codeList.Count > 0 ? " AND Tmp1.Code IN @CodeList " : " AND 1 = 0 ";
            else if (codeList.Count > 0)
                sqlCommand += " AND Tmp1.Code NOT IN @CodeList ";

            var sqlParam = new
            {
                Year = ConstManager.LoginInfo.CurrentYear,
                CodeList = codeList
            };

            var result = await DataAccess.GetTempDataSetAsync<DocumentHeaderViewModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);
            int baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;

            foreach (var item in result)
            {
                item.DocumentDateLocal = item.DocumentDate?.GetSystemDate();
                item.RegDateLocal = item.RegDate?.GetSystemDate();
                item.CurrencyDecimalCount = baseDecimalCount;
            }

            return result;
        }

        #endregion
    }
}
