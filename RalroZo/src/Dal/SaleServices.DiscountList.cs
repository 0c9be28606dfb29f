/*
 * Reads discount lists as a paged grid, saves one list together with its product rows, and deletes
 * one. Reading converts stored dates to local form and splits the stored comma-separated price
 * list ids into a list. Saving validates the name, both dates and the product rows, then flattens
 * the rows into numbered parameters. The save SQL is built for that same row count, and the log
 * and the save run in one transaction. The code the batch returns becomes ReturnValue.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// لیست تخفیف ها
        /// </summary>
        /// <param name="date">فقط لیست هایی که این تاریخ در بازه آنهاست؛ خالی یعنی همه</param>
        /// <param name="priceListCode">فقط لیست های این لیست قیمت؛ منفی یعنی همه</param>
        /// <param name="filter"></param>
        /// <param name="sort"></param>
        /// <param name="pageNo"></param>
        /// <param name="selectedCode"></param>
        /// <param name="search"></param>
        /// <returns></returns>
        public static async Task<List<DiscountListViewModel>> GetDiscountListAsync(string date, long priceListCode, string filter, string sort, int pageNo, string selectedCode, string search)
        {
            // The grid filter is merged with the search text and selectedCode on the Code field,
            // and the sort falls back to Code.
            filter = AppTools.GetCriteriaFromGrid(filter, search, selectedCode, null, "Code");
            sort = AppTools.GetGridSort(sort, "Code", selectedCode);

            // The date condition is added only when a date is given, while the price list code
            // goes to the SQL builder whatever its value.
            var sqlCommand = SaleQuery.GetDiscountListSql(date.IsNotEmpty(), priceListCode);
            var sqlParam = new
            {
                Date = date.GetSystemDate(),
                PriceListCode = priceListCode
            };

            var result = await DataAccess.GetTempDataSetAsync<DiscountListViewModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);

            foreach (var item in result)
            {
                // A null stored date stays null through ?. rather than being converted.
                item.FromDateLocal = item.FromDate?.GetSystemDate();
                item.ToDateLocal = item.ToDate?.GetSystemDate();
                // The comma-separated price list ids become ints, as in GetDiscountListSearch.
                item.PriceList = item.PriceListString?.Split(',').Select(x => x.ToInt()).ToList();
            }

            return result;
        }

        /// <summary>
        /// ثبت یا ویرایش لیست تخفیف با کالاهای آن؛ کد صفر یا منفی یعنی لیست جدید
        /// </summary>
        /// <param name="discountList"></param>
        /// <returns></returns>
        public static async Task<ResultModel> InsertDiscountListAsync(DiscountListModel discountList)
        {
            var returnValue = new ResultModel();

            if (discountList.Name.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterTheName.Message);
                return returnValue;
            }

            // A missing or unconvertible local date gives null, which stops the save before any
            // row checks.
            var fromDate = discountList.FromDateLocal.GetSystemDate();
            if (fromDate == null)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterStartDate.Message);
                return returnValue;
            }

            var toDate = discountList.ToDateLocal.GetSystemDate();
            if (toDate == null)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterEndDate.Message);
                return returnValue;
            }

            if (discountList.DiscountListProduct == null || discountList.DiscountListProduct.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DiscountListNotEntered.Message);
                return returnValue;
            }

            for (int i = 0; i < discountList.DiscountListProduct.Count; i++)
            {
                // The negated test rejects zero and negative percents alike. The message gets the
                // 1-based row number, so an invalid third row is reported as 3.
                if (!(discountList.DiscountListProduct[i].PercentAmount > 0))
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().PercentAmountInvalid.Message, i + 1));
                    return returnValue;
                }
            }

            // A code of zero or less marks a new list, and this flag selects both the SQL form and
            // the "Ins" or "Edit" log type.
            bool isInsert = discountList.Code <= 0;

            // A null PriceList leaves PriceListString null instead of an empty string.
            var sqlParam = new
            {
                discountList.Code,
                discountList.Name,
                FromDate = fromDate,
                ToDate = toDate,
                discountList.IsRequire,
                discountList.IsActive,
                PriceListString = discountList.PriceList?.Join(",")
            }.GetDictionary();

            // Rows are numbered from 0, so two rows give ProductCode0, CodePart0, PercentAmount0,
            // DiscountType0, then the same names ending in 1. The same count goes to
            // SaveDiscountListSql so the names line up.
            for (int i = 0; i < discountList.DiscountListProduct.Count; i++)
            {
                sqlParam.Add("ProductCode" + i, discountList.DiscountListProduct[i].ProductCode);
                sqlParam.Add("CodePart" + i, discountList.DiscountListProduct[i].CodePart);
                sqlParam.Add("PercentAmount" + i, discountList.DiscountListProduct[i].PercentAmount);
                sqlParam.Add("DiscountType" + i, discountList.DiscountListProduct[i].DiscountType);
            }

            // The log key is passed as the parameter name "@Code" rather than a literal value.
            var sqlLog = GeneralQuery.InsertLogSql("Sl_TakhfifList", "Code", null, isInsert ? "Ins" : "Edit",
                isInsert ? TextManager.GetInstance().InsertDiscountList : TextManager.GetInstance().EditDiscountList, "@Code", sqlParam);
            var sqlCommand = SaleQuery.SaveDiscountListSql(isInsert, discountList.DiscountListProduct.Count) + sqlLog;

            // The code is read as the scalar result of the transactional batch, with -1 as the
            // ToLong fallback.
            var code = (await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);

            returnValue.ReturnValue = code.ToStringEmpty();
            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertDiscountListWasSuccessful);

            return returnValue;
        }

        /// <summary>
        /// حذف لیست تخفیف با کالاهای آن
        /// </summary>
        /// <param name="discountCode"></param>
        /// <returns></returns>
        public static async Task<ResultModel> DeleteDiscountListAsync(long discountCode)
        {
            var returnValue = new ResultModel();

            // The single Code parameter serves both DeleteDiscountListSql and the "Del" log insert
            // appended to it.
            var sqlParam = new { Code = discountCode }.GetDictionary();

            var sqlLog = GeneralQuery.InsertLogSql("Sl_TakhfifList", "Code", null, "Del", TextManager.GetInstance().DeleteDiscountList, "@Code", sqlParam);
            var sqlCommand = SaleQuery.DeleteDiscountListSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            // The success message echoes the discountCode that was passed in.
            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_DiscountListCode_DeleteSuccessfully, discountCode));

            return returnValue;
        }
    }
}
