/*
 * A currency code together with the string date whose rate is wanted.
 */
namespace RalroZo.Models
{
    public  class GetCurrencyRateParamModel
    {
        public long CurrencyCode { get; set; }
        public string Date { get; set; }
    }
}
