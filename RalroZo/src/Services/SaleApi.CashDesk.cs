/*
 * Exposes point-of-sale cash-desk sessions as HTTP POST actions: reopening the user's last closed
 * session, opening a session with a starting amount, closing one into a treasury desk, listing
 * session history and reporting the current user's session. Each action delegates to SaleServices
 * and turns failures into an ErrorApiModel passed to RaiseError. A thrown exception gets a fixed
 * ErrorManager message, the exception text and the GetErrorNumber code. A ResultModel whose Result
 * is false gets its error messages joined with HTML line breaks.
 */
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Services
{
    public partial class SaleApi : BaseApi
    {
        #region cashier
        [HttpPost]
        public async Task<ResultModel> OpenLastPosSystem([FromBody] CodeParamModel model)
        {
            // Declared outside the try so the code after the catch can build an error from a
            // failed result, which only happens when the service returned normally with Result
            // false.
            ResultModel result;
            try
            {
                result = await SaleServices.ReturnLastClosePosSystemForUserAsync(model.Code);

                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorReturnClosingCashDesk.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi);
            }


            // Unlike the open and close actions, this error also carries the joined
            // ErrorDescription list.
            var errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />") };
            return RaiseError<ResultModel>(errorResult);
        }

        [HttpPost]
        public async Task<ResultModel> OpenCashDesk([FromBody] OpenCashDeskParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.OpenPosSystemForUserAsync(model.Description, model.StoreCode, (decimal)model.Price);
                if (result.Result) return result;

            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi);
            }


            var errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />") };

            return RaiseError<ResultModel>(errorResult);
        }

        [HttpPost]
        public async Task<ResultModel> ClosePos([FromBody] ClosePosParamModel model)
        {
            ResultModel result;
            try
            {
                // Both the shop desk and the treasury desk codes are passed, along with the
                // counted cash sum and the finish date.
                result = await SaleServices.ClosePosSystemForUserAsync(model.ShopCashDeskCode, model.TreasuryCashDeskCode, (decimal)model.CashSum, model.FinishDate);
                if (result.Result) return result;

            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorClosingStoreCashDesk.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi);
            }
            var errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />") };
            return RaiseError<ResultModel>(errorResult);
        }

        [HttpPost]
        public async Task<List<PosOpenClose>> GetCashDeskDetails([FromBody] GetCashDeskDetailsParamModel model)
        {
            try
            {
                var filter = model.Filter;
                // An empty filter, or one containing a caret, is rebuilt by
                // AppTools.GetCriteriaFromGrid with "Code" as the key column. Any other filter is
                // passed to the service unchanged.
                if (filter.IsEmpty() || filter.Contains("^"))
                    filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");

                // Without a requested sort, rows come in descending Code order.
                var sort = model.Sort.IsEmpty() ? "Code DESC" : model.Sort;
                // A sort on a Persian date column is mapped to its base column, so
                // "StartDatePersian ASC" becomes "StartDate ASC". This applies only when both
                // "Date" and "Persian" appear.
                if (sort.Contains("Date") && sort.Contains("Persian"))
                    sort = sort.Replace("Persian", "");

                var userList = new List<long>();
                // A UserCode of -1 leaves the list empty, so no user restriction is passed to the
                // service.
                if (model.UserCode != -1)
                    userList.Add(model.UserCode);



                var result = await SaleServices.GetAllPosOpenCloseListAsync(userList, model.FromDate, model.ToDate, filter, sort, model.PageNo);

                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<PosOpenClose>>(errorApi);
            }
        }

        [HttpPost]
        public async Task<PosOpenCloseInfo> IsOpenCashDesk()
        {
            try
            {
                var result = await SaleServices.GetUserPosSystemStateAsync();

                if (result != null)
                {
                    // A session counts as open only when it has a positive Code and no FinishDate.
                    if (result.Code.HasValue && result.Code > 0 && result.FinishDate.IsEmpty())
                    {
                        var userList = new List<long>();
                        // ToLong is given -1 as its fallback when converting the logged-in user's
                        // code.
                        userList.Add(ConstManager.LoginInfo.UserCode.ToLong(-1));
                        // Fetches page 1 filtered to this session's Code and keeps the first row.
                        var posOpenClose = (await SaleServices.GetAllPosOpenCloseListAsync(userList, "", "", $"WHERE Code = {result.Code}", "StartDate  Desc", 1)).FirstOrDefault();
                        if (posOpenClose != null)
                        {
                            var date = result.StartDate.ToDateTime();
                            // If the start date does not convert, both null-conditional parts are
                            // null and the text becomes a single space.
                            result.StartDateLocal = date?.GetSystemDate() + " " + date?.GetFullTime();
                            result.PosOpenClose = posOpenClose;
                            return result;
                        }

                    }
                    // A closed session, or an open one with no matching history row, is returned
                    // without StartDateLocal or PosOpenClose set.
                    return result;

                }
                // A null state from the service yields an empty object rather than an error.
                return new PosOpenCloseInfo();
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<PosOpenCloseInfo>(errorApi);
            }
        }
        #endregion cashier

    }
}
