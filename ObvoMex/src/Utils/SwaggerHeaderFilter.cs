/*
 * A Swashbuckle operation filter that adds a required x-user-token header parameter to every
 * operation whose filters include no NoAuthorized attribute. This is the header that
 * ContextManager.UserToken reads.
 */
using System.Linq;
using Utils;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace ObvoMex.Utils
{
    public class SwaggerHeaderFilter : IOperationFilter
    {
        public void Apply(OpenApiOperation operation, OperationFilterContext context)
        {
            var filterPipeline = context.ApiDescription.ActionDescriptor.FilterDescriptors;
            // The filter descriptors cover global, controller and action scopes. isAuthorized is
            // true when NoAuthorized appears at any of these levels, and in that case no header is
            // added.
            var isAuthorized = filterPipeline.Select(filterInfo => filterInfo.Filter).Any(filter => filter is NoAuthorized);
            if (isAuthorized.Not())
            {
                // Parameters can be null for an operation with no parameters, so the list is
                // created before Add.
                if (operation.Parameters == null)
                    operation.Parameters = new System.Collections.Generic.List<OpenApiParameter>();
                operation.Parameters.Add(new OpenApiParameter
                {
                    Name = "x-user-token",
                    In = ParameterLocation.Header,
                    Description = "SessionId",
                    Required = true
                });
            }
        }
    }
}
