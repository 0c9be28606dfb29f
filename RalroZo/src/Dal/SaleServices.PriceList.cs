using RalroZo.Models;
using RalroZo.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// لیست قیمت کالاها در همه واحدها
        /// </summary>
        /// <param name="productCode">صفر یا منفی یعنی همه</param>
        /// <param name="productGroupCode">صفر یا منفی یعنی همه</param>
        /// <param name="unitCode">صفر یا منفی یعنی همه</param>
        /// <param name="partCode">صفر یا منفی یعنی همه</param>
        /// <param name="filter"></param>
        /// <param name="sort"></param>
        /// <param name="pageNo"></param>
        /// <param name="search">جستجو در شناسه و نام کالا</param>
        /// <param name="hasLastPriceIn">با قیمت آخرین خرید</param>
        /// <returns></returns>
        public static async Task<List<PriceModel>> GetPriceListAsync(long productCode = 0, long productGroupCode = 0, long unitCode = 0, long partCode = 0,
                                                                     string filter = "", string sort = "", int pageNo = -1, string search = null, bool hasLastPriceIn = false)
        {
            filter = AppTools.GetCriteriaFromGrid(filter, fieldId: "ProductId");
            if (search.IsNotEmpty())
                filter += " AND (" + AppTools.GetFilterCombo(search, "ProductId", "ProductName") + ")";
            sort = AppTools.GetGridSort(sort, "ProductId");

            var sqlCommand = SaleQuery.GetPriceListSql(productCode, productGroupCode, unitCode, partCode, hasLastPriceIn);
            var sqlParam = new
            {
                ProductCode = productCode,
                ProductGroupCode = productGroupCode,
                UnitCode = unitCode,
                PartCode = partCode
            };

            var result = await DataAccess.GetTempDataSetAsync<PriceModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);

            return result;
        }

        /// <summary>
        /// کپی لیست قیمت مبدا در لیست قیمت مقصد با افزایش یا کاهش درصدی یا مبلغی
        /// </summary>
        /// <param name="changeType">نحوه محاسبه: درصد یا مبلغ (EnumManager.DiscountType)</param>
        /// <param name="value">درصد یا مبلغ تغییر؛ منفی یعنی کاهش</param>
        /// <param name="priceListA">لیست قیمت مبدا (0 تا 6)</param>
        /// <param name="priceListB">لیست قیمت مقصد (0 تا 6)</param>
        /// <param name="productCode">صفر یا منفی یعنی همه کالاها</param>
        /// <param name="groupCode">صفر یا منفی یعنی همه گروه ها</param>
        /// <returns></returns>
        public static async Task<ResultModel> CopyPriceListAsync(int changeType, decimal value, int priceListA, int priceListB, long productCode, long groupCode)
        {
            var returnValue = new ResultModel();

            if (priceListA < 0 || priceListA > 6)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ReferencePriceListInvalid.Message);
                return returnValue;
            }

            if (priceListB < 0 || priceListB > 6 || priceListB == priceListA)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DestinationPriceListInvalid.Message);
                return returnValue;
            }

            bool isPercent = changeType == EnumManager.DiscountType.Percent.ToInt();
            if (isPercent.Not() && changeType != EnumManager.DiscountType.Amount.ToInt())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CalculationMethodNotEnteredCorrectly.Message);
                return returnValue;
            }

            // A decrease of more than the whole price would leave a negative price.
            if (isPercent && value < -100)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PercentOrRialNotEnteredCorrectly.Message);
                return returnValue;
            }

            var sqlParam = new
            {
                Value = value,
                DecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount,
                ProductCode = productCode,
                GroupCode = groupCode
            }.GetDictionary();

            var sqlLog = GeneralQuery.InsertLogSql("Sl_PriceList", "Price" + priceListB, null, "Edit",
                TextManager.GetInstance().CopyList + " : " + priceListA + " - " + priceListB, "-1", sqlParam);
            var sqlCommand = SaleQuery.CopyPriceListSql(priceListA, priceListB, isPercent, productCode, groupCode) + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertPriceListWasSuccessful);

            return returnValue;
        }

        /// <summary>
        /// ثبت عنوان و اجباری بودن لیست های قیمت
        /// </summary>
        /// <param name="priceHeaderList"></param>
        /// <returns></returns>
        public static async Task<ResultModel> SavePriceListHeaderAsync(List<PriceHeader> priceHeaderList)
        {
            var returnValue = new ResultModel();

            if (priceHeaderList == null || priceHeaderList.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterPriceList.Message);
                return returnValue;
            }

            foreach (var priceHeader in priceHeaderList)
            {
                if (priceHeader.Code < 0 || priceHeader.Code > 6)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DestinationPriceListInvalid.Message);
                    return returnValue;
                }
            }

            // The caption and the required flag of list n are the PriceListName{n} and
            // PriceListRequire{n} settings that GeneralServices.GetCustomerPriceListAsync reads.
            foreach (var priceHeader in priceHeaderList)
            {
                await GeneralServices.SetKeyValueAsync("PriceListName" + priceHeader.Code, priceHeader.Name.ToStringEmpty(), "Public");
                await GeneralServices.SetKeyValueAsync("PriceListRequire" + priceHeader.Code, priceHeader.IsRequire ? "1" : "0", "Public");
            }

            returnValue.FinalMessage.Add(TextManager.GetInstance().RenamePriceListWasSuccessful);

            return returnValue;
        }
    }
}
