/*
 * Supplies shared request helpers for the site's controllers: reading query values, reading a
 * pipe-separated post payload from a single form field named result, and posting data onward by
 * writing an auto-submitting HTML form. RedirectWithPostData builds its payload in the same
 * key=value|key=value shape that GetAllPostData and GetPostParameters read back, so a page reached
 * through it can recover the values.
 */
using System.Text;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Utils;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using NUglify.Helpers;
using ObvoMex.Utils;
using System.Linq;
using System.Web;
using Utils;

namespace RalroZo.Controllers
{
    public class BaseController : Controller
    {
        /// <summary>
        /// Static, so it is resolved through ConstManager on each access rather than taken from the
        /// controller instance.
        /// </summary>
        protected static TGn_LoginInfo LoginInfo => ConstManager.LoginInfo;

        protected RouteValueDictionary GetAllQueryString()
        {
            if (Request.QueryString.Value.IsEmpty())
                return new RouteValueDictionary();

            var result = new RouteValueDictionary();
            Request.Query.Keys.ForEach(key => { result.Add(key, Request.Query[key]); });
            return result;
        }
        protected RouteValueDictionary GetAllPostData()
        {
            if (!Request.HasFormContentType)
                return new RouteValueDictionary();

            string result = Request.Form["result"];
            var data = Tools.Unescape(result);
            // After unescaping, "a=1|b=x=y||c" splits into three entries for a, b and c, because
            // the empty segment between the pipes is dropped.
            var parameters = data.ToStringEmpty().Split("|", System.StringSplitOptions.RemoveEmptyEntries);
            var postData = new RouteValueDictionary();
            // Each pair is split on the first "="; a pair with no "=" gets an empty value, and a
            // repeated key throws on Add.
            parameters.ForEach(key => { var pair = key.Split("=", 2); postData.Add(pair[0], pair.Length > 1 ? pair[1] : string.Empty); });
            return postData;
        }

        protected string GetQuery(string param)
        {
            return Request.Query[param].ToStringEmpty();
        }

        protected string GetPostParameters()
        {
            if (!Request.HasFormContentType)
                return string.Empty;

            string result = Request.Form["result"];
            return Tools.Unescape(result);
        }

        protected async Task<IActionResult> RedirectWithPostData(string url,
            RouteValueDictionary query = null, RouteValueDictionary postData = null)
        {
            // Pairs are joined as key=value, query pairs with "&" and post pairs with "|". For url
            // "/a?x=1" and query {id=5} the target becomes "/a?x=1&id=5".
            var queryString = (query?.Select(x => x.Key + "=" + x.Value).Join("&")).ToStringEmpty();
            var postString = (postData?.Select(x => x.Key + "=" + x.Value).Join("|")).ToStringEmpty();
            if (queryString.IsNotEmpty())
                url += (url.Contains("?") ? "&" : "?") + queryString;

            // The body is cleared and the form is written directly, so the returned EmptyResult
            // adds nothing. The browser submits the form on load, which turns the redirect into a
            // POST carrying the result field.
            Response.Clear();

            var htmlBuilder = new StringBuilder();

            htmlBuilder.Append("<html>");
            htmlBuilder.AppendFormat("<body onload='document.forms[\"form\"].submit()'>");
            htmlBuilder.AppendFormat("<form name='form' action='{0}' method='post'>", url);
            if (postData.IsNotEmpty())
                htmlBuilder.Append("<input type='hidden' name='result' value='" + postString + "' />");

            htmlBuilder.Append("</form></body></html>");

            await Response.WriteAsync(htmlBuilder.ToString());
            return new EmptyResult();
        }
    }
}
