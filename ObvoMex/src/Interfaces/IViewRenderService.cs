using System.Threading.Tasks;

namespace ObvoMex.Interfaces
{
    /// <summary>
    /// Renders a Razor view with its model to a string, e.g. for mail bodies or PDF pages.
    /// </summary>
    public interface IViewRenderService
    {
        Task<string> RenderToStringAsync(string viewName, object model);
    }
}
