/*
 * A static, process-wide store for the site root paths, captcha and policy settings and memory
 * cache assigned at startup. It also offers accessors that read the current request through
 * IHttpContextAccessor. Request-bound members look up HttpContext each time they are called, so
 * their values belong to whichever request is running. The cache helpers depend on MemoryCache
 * being assigned first.
 */
using System.Collections.Generic;
using System.Text;
using Utils;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Memory;
using ObvoMex.Models;

namespace ObvoMex.Utils
{
    public class ContextManager
    {
        /// <summary>
        /// آیا محیط سایت از طریق پروتکل امن هست؟
        /// </summary>
        public static bool IsHttps { get; set; }
        public static IMemoryCache MemoryCache { get; set; }

        public static IHttpContextAccessor HttpContextAccessor { get; set; }

        /// <summary>
        /// This is null when no accessor is set or when the code runs outside a request.
        /// </summary>
        public static HttpContext HttpContext => HttpContextAccessor?.HttpContext;

        /// <summary>
        /// مسیر فایل های استاتیک
        /// </summary>
        public static string WebRootPath { get; set; }

        /// <summary>
        /// مسیر - فولدر سایت
        /// </summary>
        public static string ContentRootPath { get; set; }

        public static CaptchaType CaptchaType { get; set; }
        public static PasswordPolicyModel PasswordPolicy { get; set; }
        public static UploadFilePolicyModel UploadFilePolicy { get; set; }
        public static string CaptchaImageText(string id)
        {
            // Each captcha id has its own session key, "CaptchaImageText" plus the id. Reading
            // Session requires session middleware to be configured.
            return HttpContext?.Session.GetString("CaptchaImageText" + id);
        }

        public static string UserToken
        {
            get
            {
                // Header lookup ignores case, so the "x-user-token" header documented by
                // SwaggerHeaderFilter matches. A missing or empty header gives null rather than an
                // empty string.
                if (HttpContextAccessor?.HttpContext?.Request.Headers != null && HttpContextAccessor.HttpContext.Request.Headers.ContainsKey("X-User-Token")
                    && HttpContextAccessor.HttpContext.Request.Headers["X-User-Token"].IsNotEmpty()) 
                    return HttpContextAccessor.HttpContext.Request.Headers["X-User-Token"].ToStringEmpty();

                return null;
            }
        }
        public static void RemoveUserToken()
        {
            var token = UserToken;
            if (token.IsNotEmpty())
            {
                // This changes only the server-side copy of the current request's headers. Later
                // reads of UserToken in the same request return null, and the client is not
                // affected.
                HttpContextAccessor?.HttpContext?.Request.Headers.Remove("X-User-Token");
            }
        }

        /// <summary>
        /// آدرس جاری کاربر
        /// </summary>
        public static string CurrentUrl
        {
            get
            {
                var request = HttpContextAccessor.HttpContext?.Request;
                return request.Path.ToStringEmpty();
            }
        }
        /// <summary>
        /// آدرس اصلی سایت
        /// </summary>
        public static string BaseUrlAddress
        {
            get
            {
                var request = HttpContextAccessor.HttpContext?.Request;
                var res = request?.Scheme.ToStringEmpty() + "://" + request?.Host.Value + request?.PathBase.ToStringEmpty();

                return res;
            }
        }


        public static string GetRootUrl
        {
            get
            {
                var res = HttpContextAccessor.HttpContext?.Request.PathBase.Value.ToStringEmpty() ?? "";
                // The result always ends with a slash: an empty PathBase gives "/", and "/app"
                // gives "/app/".
                if (!res.EndsWith("/")) res += "/";
                return res;
            }
        }

        /// <summary>
        /// گرفتن مقدار Query string
        /// </summary>
        public static string GetQuery(string param)
        {
            return HttpContext?.Request.Query[param].ToStringEmpty();
        }

        public static StringBuilder ScriptBuilder
        {
            get
            {
                // The builder is created lazily and kept in HttpContext.Items. Script fragments
                // therefore build up over one request and are never shared between requests.
                if (HttpContextAccessor.HttpContext?.Items["ScriptBuilder"] == null)
                    HttpContextAccessor.HttpContext?.Items.Add("ScriptBuilder", new StringBuilder());
                return (StringBuilder)HttpContextAccessor?.HttpContext?.Items["ScriptBuilder"];
            }
            // Assigning a value replaces the current request's builder, for example to discard
            // what has been collected so far.
            set => HttpContextAccessor.HttpContext.Items["ScriptBuilder"] = value;
        }

        /// <summary>
        /// گرفتن مقدار در حافظه کش سرور
        /// </summary>
        public static string GetCacheValue(string key)
        {
            // A missing key gives null. So does an entry whose value is not a string, because the
            // typed TryGetValue rejects it.
            if (MemoryCache.TryGetValue(key, out string value))
                return value;
            return null;
        }

        /// <summary>
        /// ذخیره مقدار در حافظه کش سرور
        /// </summary>
        public static void SetCacheValue(string key, string value, int expirationMinute = 20)
        {
            // Entries expire at a fixed time, 20 minutes by default, counted from when they are
            // set. NeverRemove keeps them through memory-pressure compaction, so they leave only
            // on expiry or removal. Setting an existing key overwrites it and restarts its expiry.
            var cacheEntryOptions = new MemoryCacheEntryOptions().SetAbsoluteExpiration(System.TimeSpan.FromMinutes(expirationMinute))
                .SetPriority(CacheItemPriority.NeverRemove);

            MemoryCache.Set(key, value, cacheEntryOptions);
        }

        /// <summary>
        /// حذف یک مورد از کش
        /// </summary>
        public static void RemoveCache(string key)
        {
            MemoryCache.Remove(key);
        }
    }
}
