using Microsoft.AspNetCore.Routing;

namespace ObvoMex.Interfaces
{
    /// <summary>
    /// Maps the application's own routes and hubs after the default controller route.
    /// </summary>
    public interface IEndpoint
    {
        void Endpoints(IEndpointRouteBuilder endpoints);
    }
}
