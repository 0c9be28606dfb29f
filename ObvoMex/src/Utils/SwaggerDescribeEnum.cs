/*
 * A Swashbuckle schema filter that adds an HTML list to each enum schema's description. The list
 * pairs each documented member's numeric value with its summary from the XML documentation given
 * to the constructor. Schemas for other types are left unchanged.
 */
using System.Text;
using Utils;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;
using System.Xml.Linq;
using System.Xml.XPath;

namespace ObvoMex.Utils
{
    public class SwaggerDescribeEnum : ISchemaFilter
    {
        private readonly XDocument mXmlComments;

        public SwaggerDescribeEnum(XDocument argXmlComments)
        {
            mXmlComments = argXmlComments;
        }

        public void Apply(OpenApiSchema argSchema, SchemaFilterContext argContext)
        {
            var type = argContext.Type;

            if (!type.IsEnum)
                return;

            var stringBuilder = new StringBuilder(argSchema.Description);
            stringBuilder.AppendLine("<ul>");

            var enumValues = System.Enum.GetValues(type);
            var enumNames = System.Enum.GetNames(type);

            for (var i = 0; i < enumNames.Length; i++)
            {
                // XML doc ids use the "F:" prefix and dots for nested types, while FullName uses
                // "+". So nested Outer+Status member Active becomes F:Ns.Outer.Status.Active.
                var propertyNode = $"F:{type.FullName.Replace("+", ".")}.{enumNames[i]}";
                // normalize-space turns a multi-line summary into one line, and it returns an
                // empty string when no such member node exists.
                var value = mXmlComments.XPathEvaluate($"normalize-space(//member[@name = '{propertyNode}']/summary/text())") as string;
                if (value.IsEmpty())
                    continue; // Not documented - missing ///-comments

                // GetValues and GetNames return members in the same order, so index i refers to
                // one member in both. The number shown is the underlying integer value.
                stringBuilder.AppendLine($"<li><b>{System.Convert.ChangeType(enumValues.GetValue(i), System.Enum.GetUnderlyingType(type))}</b>: {value}</li>");
            }

            stringBuilder.AppendLine("</ul>");

            argSchema.Description = stringBuilder.ToString();
        }
    }
}
