/*
 * Grid filter, sort and page request from FilterParamModel, with an optional currency code added.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

using Microsoft.Extensions.WebEncoders;
using System.Data.Common;
namespace RalroZo.Models
{
    public class ChequeFilterParamModel : FilterParamModel
    {
        public long? CurrencyCode { get; set; }
    }
}
