/*
 * Request for a cash-desk combo list that adds a currency code and an optional cash-desk type to
 * the combo search.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class CashDeskListParamModel : FilterComboParamModel
    {
        public string CurrencyCode { get; set; }
        public int? CashDeskType { get; set; }
    }
}
