/*
 * Base controller for JSON API actions routed by controller and action name. Before an action
 * runs, it clears grid filter strings that lack a '^' and sort strings that are not plain column
 * lists, so the action falls back to no filter or the default order. Derived controllers use it to
 * read the current login info and open SQL connections through shared managers. They also use it
 * to turn error models into exceptions whose message joins text and description with '©', to map
 * exceptions to error codes, and to send SMS through a web API call.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Utils;
using RalroZo.Models;
using RalroZo.Utils;
using ObvoMex.Utils;
using Newtonsoft.Json.Linq;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.Mvc.Filters;
using System.Text.RegularExpressions;

namespace RalroZo.Services
{
    [Produces("application/json")]
    [Route("[controller]/[action]")]
    [ApiController]
    public class BaseApi : ControllerBase, IActionFilter
    {
        /// <summary>
        /// فیلتر و ترتیب گرید که کاربر می فرستد، پیش از اجرای متد: فیلتر فقط در قالب گرید (^) شرط می شود و ترتیب
        /// فقط نام ستون ها با ASC یا DESC است؛ جز آن، بدون فیلتر و با ترتیب پیش فرض
        /// </summary>
        [NonAction]
        public void OnActionExecuting(ActionExecutingContext context)
        {
            foreach (var argument in context.ActionArguments.Values)
            {
                // Filter parameter models get both checks; product price models have only their
                // sort checked.
                if (argument is FilterParamModel model)
                {
                    if (model.Filter.IsNotEmpty() && !model.Filter.Contains('^')) model.Filter = null;
                    if (!IsGridSort(model.Sort)) model.Sort = null;
                }
                else if (argument is ProductPricesParamModel prices && !IsGridSort(prices.Sort))
                    prices.Sort = null;
            }
        }

        [NonAction]
        public void OnActionExecuted(ActionExecutedContext context) { }

        /// <summary>
        /// Passes an empty value, or a comma-separated list of names made of word characters and
        /// dots, each optionally bracketed and followed by ASC or DESC in any case. For example,
        /// "[Name] desc, Code" passes, while "Name; x" fails on the semicolon.
        /// </summary>
        private static bool IsGridSort(string sort) =>
            sort.IsEmpty() || Regex.IsMatch(sort, @"^\s*\[?[\w.]+\]?(\s+(asc|desc))?(\s*,\s*\[?[\w.]+\]?(\s+(asc|desc))?)*\s*$", RegexOptions.IgnoreCase);

        protected static TGn_LoginInfo LoginInfo
        {
            get { return ConstManager.LoginInfo; }
        }
       
        public static SqlConnection GetConnection(int? serverIndex, string lockSerial = null)
        {
            return ConnectionManager.GetConnection(null, false, serverIndex, lockSerial);
        }
        protected T RaiseError<T>(ErrorApiModel errorApi, string description = null)
        {

            if (description.IsNotEmpty())
                errorApi.Description = description;

            // For 50000, "Stock low. Transaction ended." loses its dots to become "Stock low
            // Transaction ended". Since "transaction" sits at index 10, the message becomes the
            // lowercased "stock low ". A match at index 0 keeps the whole description.
            if (errorApi.ErrorCode == "50000")
            {
                errorApi.Description = errorApi.Description.Replace(":", "").Replace(".", "");
                if (errorApi.Description.ToLower().IndexOf("transaction") > 0)
                    errorApi.Message = errorApi.Description.ToLower().Substring(0, errorApi.Description.ToLower().IndexOf("transaction"));
                else
                    errorApi.Message = errorApi.Description;
                errorApi.Message = Translate.GetValue(errorApi.Message);
                errorApi.Description = string.Empty;
            }
            else if (errorApi.ErrorCode == "4000")
            {
                errorApi.Message = errorApi.Description;
                errorApi.Description = string.Empty;
            }

            // This method always throws, so the generic return type lets any action write "return
            // RaiseError<T>(...)".
            throw new Exception(errorApi.Message + "©" + errorApi.Description);
        }
        /// <summary>
        /// The same error for an action whose result is a ResultModel.
        /// </summary>
        protected ResultModel RaiseError(ErrorApiModel errorApi)
        {
            return RaiseError<ResultModel>(errorApi);
        }
        protected string GetErrorNumber(Exception ex)
        {
            // SQL exceptions give their server error number and invalid casts give "4000", which
            // RaiseError treats as message-only. Other exceptions give an empty string.
            string errorCode = "";
            var sqlException = ex as SqlException;
            if (sqlException != null)
            {
                errorCode = sqlException.Number.ToString();
            }
            else if (ex is System.InvalidCastException)
            {
                errorCode = "4000";
            }
            return errorCode;
        }
        protected async Task SmsSenderAsync(string mobileNo, string pattern, object[] parameter)
        {
            var codeSmsService = StaticManager.ApplicationConfig.Configuration.CodeSmsService;

            // A new GUID plus the current time makes each request key distinct before it is
            // encoded.
            var key = (Guid.NewGuid().ToString() + DateTime.Now.GetFullTime()).CodeStringDotNet();
            await Tools.ExecuteWebApiAsync<bool>(ConfigurationManager.Config.ApiAddress + "/SmsSender",
                                                                                   new { mobileNo, pattern, key, parameter, codeSmsService });
        }
    }
}
