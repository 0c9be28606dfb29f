/*
 * Combo-style request for cheque numbers: a Code, the typed search text, and the selected code as
 * a string.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class ChequeNumbersFilterParamModel
    {
        public long Code { get; set; }
        public string Search { get; set; }
        public string SelectedCode { get; set; }
    }
}
