/*
 * Filter for cheque detail lists on FilterMultiSelectParamModel. It adds a direction flag, a list
 * of operation types, a string date range, and optional customer and currency codes.
 */
using System.Collections.Generic;
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class ChequeDetailFilterParamModel : FilterMultiSelectParamModel
    {
        public bool IsChequeIn { get; set; }
        public List<TrsOperationType> OperationType { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }        
        public long? CustomerCode { get; set; }
        public long? CurrencyCode { get; set; }
    }
}
