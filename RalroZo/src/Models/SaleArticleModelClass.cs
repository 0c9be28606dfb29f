/*
 * Shapes for sale document lines. SaleDocumentArticleModel is one line with every field nullable,
 * and SaleArticleProduct is a minimal product reference. CalculateFactorPriceModel is the amount
 * and price input, and its view-model subclass adds totals and display names.
 */
namespace RalroZo.Models
{
    public class SaleDocumentArticleModel
    {
        /// <summary>
        /// Every field is nullable, so consumers must handle null separately for each one,
        /// including Amount and SumPrice, before any arithmetic.
        /// </summary>
        public long? Index { get; set; }
        public long? Code { get; set; }
        public decimal? Tax { get; set; }
        public decimal? Toll { get; set; }
        public long? ProductCode { get; set; }
        public string ProductId { get; set; }
        public long? UnitCode { get; set; }
        public decimal? Discount { get; set; }
        public decimal? SumPrice { get; set; }
        public decimal? Amount { get; set; }
        public string ProductSerialNumber { get; set; }
        public string Summery { get; set; }
        public string TrackingCode { get; set; }
        public string TrackingDate { get; set; }
        /// <summary>
        /// ArticleBaseCode is nullable, and null means no base line is set.
        /// </summary>
        public long? ArticleBaseCode { get; set; }
    }

    public class SaleArticleProduct
    {
        public string ProductId { get; set; }
        public long UnitCode { get; set; }
        public string ProductName { get; set; }
        public string ProductSerialNumber { get; set; }
    }

    public class CalculateFactorPriceModel
    {
        public long ArticleCode { get; set; }
        public decimal Amount { get; set; }
        public decimal Price { get; set; }
    }

    public class CalculateFactorPriceViewModel : CalculateFactorPriceModel
    {
        /// <summary>
        /// SumPrice, Tax, Toll, Discount and NetPrice are plain fields, and nothing here derives
        /// NetPrice from the others or from the inherited Amount and Price.
        /// </summary>
        public decimal SumPrice { get; set; }
        public decimal Tax { get; set; }
        public decimal Toll { get; set; }
        public decimal Discount { get; set; }
        public decimal NetPrice { get; set; }
        public string ProductName { get; set; }
        public string ProductId { get; set; }
        public string UnitName { get; set; }
    }
}
