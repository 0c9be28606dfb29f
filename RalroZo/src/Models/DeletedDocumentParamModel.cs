/*
 * Extends FilterParamModel with one nullable SystemName string.
 */
using System.Linq.Expressions;
using Utils;

namespace RalroZo.Models
{
    public class DeletedDocumentParamModel : FilterParamModel
    {
        public string? SystemName { get; set; }
    }
}
