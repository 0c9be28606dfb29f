using RalroZo.Models;
using RalroZo.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Dal
{
    public partial class AccountingServices : BaseService
    {
        #region OpeningClosingDocument

        /// <summary>
        /// ردیف های سند افتتاحیه: ردیف های سند اختتامیه سال مالی مبدا (سال قبل از سال داده شده) با
        /// جابجایی بدهکار و بستانکار
        /// </summary>
        /// <param name="year">سال مالی سند افتتاحیه</param>
        /// <returns>لیست خالی وقتی سال مبدا یا سند اختتامیه آن نباشد</returns>
        public static async Task<List<ArticleViewModel>> GetOpeningAccDocumentAsync(long year)
        {
            long sourceYear = (await DataAccess.GetSqlResultAsync(GetConnection(),
                " SELECT TOP 1 Code FROM HS_SalMali WHERE Code < @Year ORDER BY Code DESC ", new { Year = year })).ToLong(-1);

            if (sourceYear <= 0)
                return new List<ArticleViewModel>();

            string sqlCommand = AccountingQuery.GetOpeningAccDocumentSql();
            var result = await DataAccess.GetTempDataSetAsync<ArticleViewModel>(GetConnection(), sqlCommand, new
            {
                Year = sourceYear,
                BranchCode = ConstManager.LoginInfo.BranchCode
            });

            return SetArticleCurrency(result);
        }

        /// <summary>
        /// ردیف های سند بستن حساب های موقت سال مالی
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        public static async Task<List<ArticleViewModel>> GetClosingAccDocumentAsync(long year)
        {
            string sqlCommand = AccountingQuery.GetClosingAccDocumentSql();
            var result = await DataAccess.GetTempDataSetAsync<ArticleViewModel>(GetConnection(), sqlCommand, new
            {
                Year = year,
                BranchCode = ConstManager.LoginInfo.BranchCode
            });

            return SetArticleCurrency(result);
        }

        /// <summary>
        /// ردیف های سند اختتامیه (بستن حساب های دائم) سال مالی با مانده بدهکار و بستانکار
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        public static async Task<List<ArticleRemainedViewModel>> GetCloseAccountDocumentAsync(long year)
        {
            string sqlCommand = AccountingQuery.GetCloseAccountDocumentSql(ConstManager.LoginInfo.BaseCurrencyDecimalCount);
            var result = await DataAccess.GetTempDataSetAsync<ArticleRemainedViewModel>(GetConnection(), sqlCommand, new
            {
                Year = year,
                BranchCode = ConstManager.LoginInfo.BranchCode
            });

            return SetArticleCurrency(result);
        }

        /// <summary>
        /// Currency amounts are shown with the decimals of their own currency; the row then carries
        /// the base currency's decimals for the rial amounts.
        /// </summary>
        private static List<T> SetArticleCurrency<T>(List<T> articleList) where T : ArticleViewModel
        {
            int baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;

            foreach (var item in articleList)
            {
                item.CurrencyDebit = item.CurrencyDebit.ToNumber(item.CurrencyDecimalCount);
                item.CurrencyCredit = item.CurrencyCredit.ToNumber(item.CurrencyDecimalCount);
                item.CurrencyDecimalCount = baseDecimalCount;
            }

            return articleList;
        }

        #endregion
    }
}
