/*
 * Configures the web app by passing bundle, endpoint and authentication strategies to the
 * ObvoMex.Startup base class. MainMethod loads the configuration and the word dictionary, records
 * the server CPU id, creates a temporary attachment folder and starts the scheduler.
 * Authentication runs per request. It finds a token in a header, a fallback header, the hub query
 * string or a form field, and buffers the body into HttpContext.Items. It then loads the login and
 * replaces the raw token header with the serialized login info. The method returns whether the
 * request should continue, or throws for expired API calls.
 */
namespace RalroZo
{
    #region References

    using Utils;
    using global::Utils;
    using System;
    using ObvoMex;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Http;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Routing;
    using Microsoft.AspNetCore.Builder;
    using RalroZo.Models;
    using WebOptimizer;
    using RalroZo.Dal;
    using System.IO;
    using Newtonsoft.Json;
    using System.Text;
    using ObvoMex.Utils;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.AspNetCore.SignalR;
    using ObvoMex.Interfaces;

    #endregion

    public class Startup : ObvoMex.Startup
    {
        /// <summary>
        /// Passes the bundle, endpoint and authentication implementations declared below to the
        /// base constructor.
        /// </summary>
        public Startup(IWebHostEnvironment environment) : base(environment, new BundleFileMethod(), new EndpointMethod(), new AuthenticateMethod())
        {
        }

        public class MainMethod : IMain
        {
            public async Task MethodAsync()
            {
                // The configuration list is loaded into StaticManager.ApplicationConfig before the
                // dictionary, CPU id, folder and scheduler steps run.
                StaticManager.ApplicationConfig = await ConfigManager.GetConfigInfoListAsync<ConfigModel>();

                // بارگذاری واژگان برنامه
                await Translate.LoadDictionaryAsync();

                // بارگذاری شماره سخت افزاری سرور
                StaticManager.ServerCpuId = AppTools.GetCpuId();

                // ساخت پوشه موقت
                string tempPath = Path.Combine(ContextManager.WebRootPath, "temp_attachment");
                // The folder is created only when missing, so later starts reuse the existing one.
                if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);

                // The scheduler starts last, after every other startup step has completed.
                await SchedulerManager.Start();
            }
        }

        public class BundleFileMethod : IBundleFile
        {            
            public void WebOptimizer(IAssetPipeline pipeline, bool isDevelopment)
            {
                // Both branches bundle the same file list, so a change to one list must be made to
                // the other. In development the files are only concatenated; AddJavaScriptBundle
                // in production also minifies them.
                if (isDevelopment)
                {
                    // Index.js
                    pipeline.AddBundle("/js/index.js", "text/javascript; charset=UTF-8", new[] {
                        "js/lottie.js",
                        "js/signalr.min.js",
                        "js/valtelix.master.page.js",
                        "js/highstock.js",
                        "js/grouped-categories.js",
                        "js/highcharts-more.js",
                        "js/intro.js"
                    }).Concatenate();
                }
                else
                {
                    pipeline.AddJavaScriptBundle("/js/index.js",
                        "js/lottie.js",
                        "js/signalr.min.js",
                        "js/valtelix.master.page.js",
                        "js/highstock.js",
                        "js/grouped-categories.js",
                        "js/highcharts-more.js",
                        "js/intro.js"
                    );
                }
                
                    // Main.js
                    if (isDevelopment)
                {
                    pipeline.AddBundle("/js/main.js", "text/javascript; charset=UTF-8", new[] {
                        "js/lookup.js",
                        "js/common.js"
                    }).Concatenate();
                }
                else
                {
                    pipeline.AddJavaScriptBundle("/js/main.js",
                        "js/lookup.js",
                        "js/common.js"
                    );
                }
            }
        }

        public class EndpointMethod : IEndpoint
        {
            public void Endpoints(IEndpointRouteBuilder endpoints)
            {
                // Maps the SignalR notification hub and short routes for login, error pages and
                // the cloud invitation, all served by the Home controller.
                endpoints.MapHub<NotificationHub>("/notificationHub");
                endpoints.MapControllerRoute(name: "login", pattern: "login", defaults: new { controller = "Home", action = "Login" });
                endpoints.MapControllerRoute(name: "error", pattern: "error", defaults: new { controller = "Home", action = "Error" });
                endpoints.MapControllerRoute(name: "error404", pattern: "error404", defaults: new { controller = "Home", action = "Error404" });
                endpoints.MapControllerRoute(name: "invitetocloud", pattern: "invitetocloud", defaults: new { controller = "Home", action = "InviteToCloud" });
            }
        }

        public class AuthenticateMethod : IAuthenticate
        {
            public async Task<bool> AuthenticateMethodAsync(HttpContext context, bool noAuthorized, bool autoLogin)
            {
                // The token is looked up in X-User-Token first, then in the "token" header with
                // the text "null" removed. If the part before the first ':' is empty the token is
                // cleared, so "null:abc" becomes ":abc" and then "".
                var token = context.Request.Headers["X-User-Token"].ToStringEmpty();
                if (token.IsEmpty())
                {
                    token = context.Request.Headers["token"].ToStringEmpty().Replace("null", "");
                    if (token.Split(":")[0].IsEmpty()) token = "";
                }

                // The path is lower-cased, so every comparison below uses lower-cased literals.
                string methodPath = context.Request.Path.Value.ToStringEmpty().ToLower();

                var rootAddress = ContextManager.BaseUrlAddress;
                
                // Hub connections carry their token in the query string. A valid POS key is
                // accepted at once, skipping body buffering and the login lookup. Otherwise the
                // query value replaces the token and the normal checks continue.
                if (methodPath.StartsWith("/NotificationHub".ToLower()))
                {
                    token = context.Request.Query["token"].ToStringEmpty();
                    bool isValidPoskey = GeneralServices.IsValidPosKey(token);
                    if (isValidPoskey) return true;
                }

                // Read body as text
                var memoryStream = new MemoryStream();
                // Copies the body into memory, reads it as UTF-8 without closing the stream, then
                // rewinds it. The stream becomes the new request body, so later readers still see
                // the full content, and the text is also stored under Items["Body"].
                await context.Request.Body.CopyToAsync(memoryStream);
                memoryStream.Seek(0, SeekOrigin.Begin);
                var body = "";
                using (var reader = new StreamReader(memoryStream, Encoding.UTF8, false, 8192, true))
                {
                    body = await reader.ReadToEndAsync();
                }
                memoryStream.Seek(0, SeekOrigin.Begin);
                context.Request.Body = memoryStream;
                context.Items.Add("Body", body);


                var isNextInvoke = true;

                // The request counts as an API call when its first path segment ends with "api",
                // for example "/saleapi/getunit" → "saleapi" → true.
                var isRequestApi = methodPath.Split("/")[1].EndsWith("api");

                // در صورتی که پارامتر بصورت فرم ارسال شده باشد
                if (token.IsEmpty() && context.Request.HasFormContentType && context.Request.Form.ContainsKey("result"))
                {
                    // Form posts can carry the token inside an escaped "result" field. It is used
                    // only when no header token was found.
                    string formParams = context.Request.Form["result"].ToString().Unescape();
                    if(formParams.IsNotEmpty()) token = TeamTools.GetParameterValue(formParams, "X-User-Token");
                }

                // بارگیری اطلاعات لاگین کاربر
                TGn_LoginInfo loginInfo = null;
                if (token.IsNotEmpty())
                    loginInfo = await GeneralServices.GetLoginInfoAsync(token);
                if (loginInfo == null)
                {
                    // بدون لاگین، سرآیند کاربر از درخواست حذف می شود تا اطلاعات اتصال فرستاده شده به جای لاگین خوانده نشود
                    context.Request.Headers.Remove("X-User-Token");
                    // Endpoints marked noAuthorized continue even without a login.
                    if (noAuthorized) return true;
                    if (isRequestApi)
                    {
                        // The session id is the part of the token before ':'. Its document locks
                        // are cleared before the expiry exception is thrown.
                        var sessionId = token.Split(":")[0];
                        StaticManager.DocumentManager.ClearLocks(sessionId);

                        throw new Exception("مدت زمان کارکرد آنلاین شما به پایان رسیده است. بایستی مجددا وارد سیستم شوید");
                    }
                    // Page requests other than the login page are redirected to /login#clear and
                    // stop there. The login page itself continues.
                    if (methodPath != "/Login".ToLower() && methodPath != "/Home/Login".ToLower())
                    {
                        isNextInvoke = false;
                        context.Response.Redirect(rootAddress + "/login#clear");
                    }
                }
                else
                {
                    // For a valid login, the request time is refreshed and X-User-Token is
                    // overwritten with the login info as JSON. DateTimeType defaults to -1 when it
                    // cannot be converted. The updated login is then saved through
                    // UpdateTokenAsync.
                    loginInfo.LastRqTime = DateTime.Now;
                    var loginInfoJson = Newtonsoft.Json.JsonConvert.SerializeObject(loginInfo);
                    context.Request.Headers["X-User-Token"] = loginInfoJson;
                    context.Request.Headers["X-DateTime-Type"] = loginInfo.DateTimeType.ToInt(-1).ToString();
                    context.Request.Headers["X-DateTime-Zone"] = loginInfo.UserTimeZone;
                    await GeneralServices.UpdateTokenAsync(loginInfo);
                }

                // The result is false only after the login redirect; every other path that reaches
                // here returns true.
                return isNextInvoke;
            }
        }
    }
}
