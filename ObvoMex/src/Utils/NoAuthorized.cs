/*
 * A marker filter that stops SwaggerHeaderFilter from documenting the token header.
 */
using Microsoft.AspNetCore.Mvc.Filters;

namespace ObvoMex.Utils
{
    public class NoAuthorized : ActionFilterAttribute
    {
        public bool AutoLogin { get; set; } = true;
    }
}
