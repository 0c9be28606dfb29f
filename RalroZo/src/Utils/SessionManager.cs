/*
 * Typed accessors over the current request's ASP.NET Core session, each keyed by a fixed string.
 * Dictionary and object values are stored as Newtonsoft JSON through the two ISession extension
 * methods defined here, while counters and flags are stored as plain strings. Most accessors use
 * null-conditional access, so when there is no current HttpContext, reads fall back to an empty
 * dictionary, 0 or false and writes do nothing.
 */
using System.Collections.Generic;
using RalroZo.Models;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using ObvoMex.Utils;
using Utils;

namespace RalroZo.Utils
{
    public static class SessionManager
    {
        /// <summary>
        /// The getter returns a freshly deserialized copy, so changes to the returned dictionary
        /// are lost unless it is assigned back through the setter.
        /// </summary>
        public static Dictionary<string, TGn_LoginInfo> TempMultiSerialLogin
        {
            get => ContextManager.HttpContextAccessor?.HttpContext?.Session.GetObjectFromJson<Dictionary<string, TGn_LoginInfo>>("TempMultiSerialLogin")
                   ?? new Dictionary<string, TGn_LoginInfo>();
            set => ContextManager.HttpContextAccessor?.HttpContext?.Session.SetObjectAsJson("TempMultiSerialLogin", value);
        }
        /// <summary>
        /// Same copy semantics as TempMultiSerialLogin; the dictionary keys are integers, which
        /// survive the JSON round trip as strings converted back to int.
        /// </summary>
        public static Dictionary<int, ForgetListUser> TempForgetListUser
        {
            get => ContextManager.HttpContextAccessor?.HttpContext?.Session.GetObjectFromJson<Dictionary<int, ForgetListUser>>("TempForgetListUser")
                   ?? new Dictionary<int, ForgetListUser>();
            set => ContextManager.HttpContextAccessor?.HttpContext?.Session.SetObjectAsJson("TempForgetListUser", value);
        }
        public static TempLoginInfo TempLogin
        {
            get => ContextManager.HttpContextAccessor?.HttpContext.Session.GetObjectFromJson<TempLoginInfo>("TempLogin")
                   ?? default!;
            set => ContextManager.HttpContextAccessor?.HttpContext.Session.SetObjectAsJson("TempLogin", value);
        }

        public static int TryLoginCount
        {
            // Only a string is stored, so incrementing takes a read and a write, for example
            // TryLoginCount = TryLoginCount + 1.
            get => ContextManager.HttpContextAccessor?.HttpContext?.Session.GetString("TryLoginCount").ToInt() ?? 0;
            set => ContextManager.HttpContextAccessor?.HttpContext?.Session.SetString("TryLoginCount", value.ToString());
        }
        public static bool TempHasChange
        {
            get => ContextManager.HttpContextAccessor?.HttpContext?.Session.GetString("TempHasChange").ToBool() ?? false;
            // Stored as "1" or "0" and read back through ToBool.
            set => ContextManager.HttpContextAccessor?.HttpContext?.Session.SetString("TempHasChange", value ? "1" : "0");
        }
        public static int TempSecAuthCode
        {
            get => ContextManager.HttpContextAccessor?.HttpContext?.Session.GetString("TempSecAuthCode").ToInt() ?? 0;
            set => ContextManager.HttpContextAccessor?.HttpContext?.Session.SetString("TempSecAuthCode", value.ToString());
        }
        public static T? GetObjectFromJson<T>(this ISession session, string key)
        {
            var value = session.GetString(key);
            // A missing key returns default(T), which is null for the reference types above and
            // triggers their ?? fallbacks.
            return value == null ? default : JsonConvert.DeserializeObject<T>(value);
        }

        public static void SetObjectAsJson(this ISession session, string key, object value)
        {
            session.SetString(key, JsonConvert.SerializeObject(value));
        }
        public static void Remove(string session)
        {
            ContextManager.HttpContextAccessor?.HttpContext?.Session.Remove(session);
        }
        public static void Clear()
        {
            ContextManager.HttpContextAccessor?.HttpContext?.Session.Clear();
        }
    }
}
