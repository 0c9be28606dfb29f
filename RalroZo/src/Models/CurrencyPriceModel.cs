/*
 * Currency request and result shapes: a wrapper holding one CurrencyModel, a rate row, and a price
 * request that CurrencyPriceModel extends with display values.
 */
using System;

namespace RalroZo.Models
{
    public class GnCurrencyParamModel
    {
        public CurrencyModel Currency { get; set; }
    }

    public class CurrencyRateModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string AzDateTime { get; set; }

        public string AzTime { get; set; }

        public decimal PriceInReal { get; set; }

        public string Tozihat { get; set; }
        
        /// <summary>
        /// An int, so it reads 0 when not set; CurrencyPriceModel declares its own DecimalCount of
        /// the same type.
        /// </summary>
        public int DecimalCount { get; set; }

    }

    public class CurrencyPriceParamModel
    {
        public long Code { get; set; }

        public long CurrencyCode { get; set; }

        public decimal Price { get; set; }

        public string Summery { get; set; }

        /// <summary>
        /// The start is sent as two strings, FromDateLocal and FromTime; CurrencyPriceModel adds
        /// FromDate as a DateTime? beside them, and nothing here keeps the two forms in agreement.
        /// </summary>
        public string FromDateLocal { get; set; }

        public string FromTime { get; set; }
    }

    /// <summary>
    /// Inherits every request member, so a returned price row can be passed wherever a
    /// CurrencyPriceParamModel is expected.
    /// </summary>
    public class CurrencyPriceModel : CurrencyPriceParamModel
    {

        public string CurrencyName { get; set; }

        public int DecimalCount { get; set; }

        public DateTime? FromDate { get; set; }
    }
}
