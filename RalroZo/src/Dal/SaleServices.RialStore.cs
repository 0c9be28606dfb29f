using RalroZo.Models;
using RalroZo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// شمارش ردیف های ریالی و غیر ریالی، تایید شده و تایید نشده تا تاریخ
        /// </summary>
        /// <param name="toDate"></param>
        /// <param name="productGroupCodeList">خالی یا null یعنی همه گروه ها</param>
        /// <param name="productCodeList">خالی یا null یعنی همه کالاها</param>
        /// <returns></returns>
        public static async Task<RialStoreInfoModel> GetRialStoreInfoAsync(string toDate, List<long> productGroupCodeList, List<long> productCodeList)
        {
            bool hasProductGroup = productGroupCodeList != null && productGroupCodeList.Count > 0;
            bool hasProduct = productCodeList != null && productCodeList.Count > 0;

            // The date runs to 23:59:59 so that the whole closing day is included, as in the rial
            // pass itself.
            var sqlParam = new
            {
                Year = ConstManager.LoginInfo.CurrentYear,
                BranchCode = ConstManager.LoginInfo.BranchCode,
                Date = DateExtensions.GetSystemDate(toDate.IsNotEmpty() ? $"{toDate} 23:59:59" : ""),
                ProductGroupCodeList = productGroupCodeList ?? new List<long>(),
                ProductCodeList = productCodeList ?? new List<long>()
            };

            var result = (await DataAccess.GetTempDataSetAsync<RialStoreInfoModel>(GetConnection(),
                SaleQuery.GetRialStoreInfoSql(hasProductGroup, hasProduct), sqlParam)).FirstOrDefault() ?? new RialStoreInfoModel();

            return result;
        }

        /// <summary>
        /// ردیف های اسناد انبار سال جاری که در ریالی کردن قیمت گذاری می شوند
        /// </summary>
        /// <param name="productGroupCode"></param>
        /// <param name="productCode"></param>
        /// <param name="rialState">true ردیف های ریالی شده، false ردیف های ریالی نشده</param>
        /// <param name="controlState">null همه، true تایید شده، false تایید نشده</param>
        /// <param name="filter"></param>
        /// <param name="sort"></param>
        /// <param name="pageNo"></param>
        /// <returns></returns>
        public static async Task<List<ProductTurnoverModel>> GetRialProductTurnoverAsync(long? productGroupCode, long? productCode, bool rialState, bool? controlState, string filter, string sort, int pageNo)
        {
            filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "ArticleCode");
            sort = AppTools.GetGridSort(sort, "FactorDate,FactorTime");

            var baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
            var sqlParam = new
            {
                Year = ConstManager.LoginInfo.CurrentYear,
                BranchCode = ConstManager.LoginInfo.BranchCode,
                ProductGroupCode = productGroupCode,
                ProductCode = productCode
            };

            var sqlCommand = SaleQuery.GetRialProductTurnoverSql(productGroupCode, productCode, rialState, controlState);
            var result = await DataAccess.GetTempDataSetAsync<ProductTurnoverModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "", sqlParam);

            foreach (var item in result)
            {
                item.CurrencyDecimalCount = baseDecimalCount;
                item.AmountIn = Math.Round(item.AmountIn, item.UnitDecimalCount);
                item.AmountOut = Math.Round(item.AmountOut, item.UnitDecimalCount);
                item.Amount = Math.Round(item.Amount, item.UnitDecimalCount);
                item.FactorDateLocal = item.FactorDate?.GetSystemDate();
            }

            return result;
        }
    }
}
