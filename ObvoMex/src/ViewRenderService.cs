/*
 * Renders a Razor view to a string outside any controller action. It takes the current request's
 * HttpContext from ContextManager, or builds a DefaultHttpContext tied to the injected service
 * provider when none is available. It wraps that context in an ActionContext, asks the Razor view
 * engine for the view by name and then by path, and renders it into a StringWriter. The view
 * receives a fresh ViewDataDictionary carrying only the model, and temp data goes through the
 * injected provider.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using ObvoMex.Interfaces;
using ObvoMex.Utils;

namespace ObvoMex
{
    /// <summary>
    /// Renders a view outside a controller action. The view is looked up by name as a controller
    /// would ("Index") or by path ("~/Views/Home/Index.cshtml"); inside a request that request's
    /// context is used, so tag helpers share its Items.
    /// </summary>
    public class ViewRenderService : IViewRenderService
    {
        private readonly IRazorViewEngine _razorViewEngine;
        private readonly ITempDataProvider _tempDataProvider;
        private readonly IServiceProvider _serviceProvider;

        public ViewRenderService(IRazorViewEngine razorViewEngine, ITempDataProvider tempDataProvider, IServiceProvider serviceProvider)
        {
            _razorViewEngine = razorViewEngine;
            _tempDataProvider = tempDataProvider;
            _serviceProvider = serviceProvider;
        }

        public async Task<string> RenderToStringAsync(string viewName, object model)
        {
            // A background caller with no request gets a bare context; its RequestServices must be
            // set so views and tag helpers can resolve services.
            var httpContext = ContextManager.HttpContext ?? new DefaultHttpContext { RequestServices = _serviceProvider };
            var actionContext = new ActionContext(httpContext, httpContext.GetRouteData() ?? new RouteData(), new ActionDescriptor());

            // isMainPage is false, so _ViewStart files are not run and no layout is applied unless
            // the view sets one itself.
            var viewResult = _razorViewEngine.FindView(actionContext, viewName, false);
            // GetView with no executing path resolves only app-relative paths such as
            // "~/Views/Home/Index.cshtml", so it is tried after the name lookup fails.
            if (!viewResult.Success)
                viewResult = _razorViewEngine.GetView(null, viewName, false);
            if (!viewResult.Success)
                throw new InvalidOperationException("View '" + viewName + "' was not found.");

            await using var writer = new StringWriter();
            var viewData = new ViewDataDictionary(new EmptyModelMetadataProvider(), new ModelStateDictionary()) { Model = model };
            var viewContext = new ViewContext(actionContext, viewResult.View, viewData,
                new TempDataDictionary(httpContext, _tempDataProvider), writer, new HtmlHelperOptions());

            // The rendered output is written into the writer, and only after this await does
            // ToString hold the complete HTML.
            await viewResult.View.RenderAsync(viewContext);
            return writer.ToString();
        }
    }
}
