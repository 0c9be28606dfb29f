/*
 * Reads and writes cookies for the current request through ContextManager.HttpContextAccessor.
 * Values pass through ToEncodingBase64String when written and FromEncodingBase64String when read.
 * Cookies are HttpOnly and SameSite Lax, and they are Secure only when ContextManager.IsHttps is
 * set.
 */
using System;
using Utils;
using Microsoft.AspNetCore.Http;

namespace ObvoMex.Utils
{
    public class CookieManager
    {
        public static string GetValue(string name)
        {
            if (ContextManager.HttpContextAccessor.HttpContext == null || !ContextManager.HttpContextAccessor.HttpContext.Request.Cookies.ContainsKey(name))
                return null;
            return ContextManager.HttpContextAccessor.HttpContext.Request.Cookies[name].FromEncodingBase64String();
        }

        public static void SetValue(string name, string value, DateTime? exp = null)
        {
            // Without an argument, the cookie expires 30 days from now in local time. Passing
            // DateTime.MinValue leaves Expires unset, which makes a session cookie that the
            // browser drops when it closes.
            var expirationDate = exp ?? DateTime.Now.AddDays(30);
            var option = new CookieOptions
            {
                Expires = expirationDate != DateTime.MinValue ? expirationDate : null,
                Secure = ContextManager.IsHttps,
                HttpOnly = true,
                SameSite = SameSiteMode.Lax
            };

            ContextManager.HttpContextAccessor.HttpContext?.Response.Cookies.Append(name, value.ToEncodingBase64String(), option);
        }

        public static void Remove(string name)
        {
            if (ContextManager.HttpContextAccessor.HttpContext != null)
            {
                // Delete sends an already-expired cookie in the response. The value stays readable
                // through GetValue for the rest of this request.
                ContextManager.HttpContextAccessor.HttpContext.Response.Cookies.Delete(name);
            }
        }
    }
}
