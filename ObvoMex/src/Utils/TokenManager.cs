/*
 * Turns the current request's token header into a T when the header starts with "{"; otherwise the
 * result is null.
 */
using Utils;
using Newtonsoft.Json;

namespace ObvoMex.Utils
{
    public class TokenManager<T> where T : class
    {
        public static T LoginInfo
        {
            get
            {
                var value = ContextManager.UserToken;
                if (value.IsNotEmpty() && value.StartsWith("{")) return JsonConvert.DeserializeObject<T>(value);
                return null;
            }
        }
    }
}
