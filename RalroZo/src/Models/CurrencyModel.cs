/*
 * Plain currency record: code, name, base-currency flag, Summery text and an int DecimalCount.
 */
using Utils;

namespace RalroZo.Models
{
    public class CurrencyModel
    {
        public long Code { get; set; }
        public string? Name { get; set; }
        public bool IsBaseCurrency { get; set; }
        public string? Summery { get; set; }
        public int DecimalCount { get; set; }
    }
}
