using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace ObvoMex.Interfaces
{
    /// <summary>
    /// Decides for every request whether it goes on; false stops it without calling the next middleware.
    /// </summary>
    public interface IAuthenticate
    {
        Task<bool> AuthenticateMethodAsync(HttpContext context, bool noAuthorized, bool autoLogin);
    }
}
