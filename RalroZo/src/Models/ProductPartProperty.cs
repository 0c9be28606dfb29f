/*
 * One part row of a product, with five property slots, five colour slots, a colour code and an
 * optional sale price. ProductPartPropertyName lists these rows under its captions.
 */
namespace RalroZo.Models
{
    public class ProductPartProperty
    {
        public System.Int64 Code { get; set; }
        public string Name { get; set; }
        public string Barcode { get; set; }
        public string Property01 { get; set; }
        public string Property02 { get; set; }
        public string Property03 { get; set; }
        public string Property04 { get; set; }
        public string Property05 { get; set; }
        public string Color01 { get; set; }
        public string Color02 { get; set; }
        public string Color03 { get; set; }
        public string Color04 { get; set; }
        public string Color05 { get; set; }
        /// <summary>
        /// SalePrice is nullable, so null stays distinct from zero.
        /// </summary>
        public decimal? SalePrice { get; set; }
        public string ColorCode { get; set; }
    }
}
