/*
 * Shapes for reserves. ReserveParamModel carries detail lines with a customer, a description and a
 * sale system code. ReserveModel pairs a ReserveHeaderModel with the same kind of detail lines.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public  class ReserveParamModel 
    {
        public List<ReserveDetailParamModel> Details { get; set; }
        public string Description { get; set; }
        public long CustomerCode { get; set; }
        public string CustomerDesc { get; set; }
        public long SaleSystemCode { get; set; }
    }
    /// <summary>
    /// One reserve line: product id and Price are required, while unit, amount, tax, toll,
    /// discount, net price and serial may be absent. Nullable decimals keep an unset value apart
    /// from an explicit zero.
    /// </summary>
    public class ReserveDetailParamModel
    {
        public string ProductId  { get; set; }
        public long? UnitCode { get; set; }
        public decimal Price { get; set; }
        public decimal? Amount { get; set; }
        public decimal? Tax { get; set; }
        public decimal? Toll { get; set; }
        public decimal? Discount { get; set; }
        public decimal? NetPrice { get; set; }
        public string SerialNumber { get; set; }
    }
    /// <summary>
    /// Header of a stored reserve: its code, a string local date, the customer, a description and a
    /// total Amount.
    /// </summary>
    public class ReserveHeaderModel
    {
        public long Code { get; set; }
        public string DateLocal { get; set; }
        public string CustomerDesc { get; set; }
        public long CustomerCode { get; set; }
        public string Description { get; set; }
        public decimal Amount { get; set; }
    }

    public class ReserveModel
    {
        public ReserveHeaderModel Header { get; set; }
        public List<ReserveDetailParamModel> Details { get; set; }
    }
}
