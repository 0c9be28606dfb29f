/*
 * Data shapes for products: a light product with its barcodes, a subclass that adds part and row
 * fields, and records for discount, unit price, serial inventory, tax and price statistics.
 * PriceStatModel and PriceStat2Model carry the same two averages. PriceStat2Model replaces the two
 * last-price decimals with LastPriceDetailModel objects, which add currency, date and customer
 * fields. None of the types holds logic, and no list is initialized, so each is null until
 * assigned.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class ProductLiteWithBarcodeModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public string Id { get; set; }
        public long GroupCode { get; set; }
        public string GroupName { get; set; }
        public long UnitCode { get; set; }
        public string UnitName { get; set; }
        /// <summary>
        /// Barcodes has no initializer, so check it for null before enumerating on a new instance.
        /// </summary>
        public List<BarcodeModel> Barcodes { get; set; }
    }

    /// <summary>
    /// Adds a nullable CodePart and the __RowNo_ and __RC fields to every inherited lite-product
    /// member, including Barcodes.
    /// </summary>
    public class
        ProductGroupedByPropertyModel : ProductLiteWithBarcodeModel
    {
        public long? CodePart { get; set; }
        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }

    public class BarcodeModel
    {
        /// <summary>
        /// Id and ProductCode are nullable while ProductId is a string, so a barcode can name its
        /// product by either key or leave the numeric ones unset.
        /// </summary>
        public long? Id { get; set; }
        public long? ProductCode { get; set; }
        public string ProductId { get; set; }
        public string Barcode { get; set; }
    }

    public class ProductDiscountModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public long ProductCode { get; set; }
        public string ProductName { get; set; }
        public long? CodePart { get; set; }
        /// <summary>
        /// Discount holds whole numbers only, and how it is read against DiscountType is left to
        /// the code that uses this type.
        /// </summary>
        public long Discount { get; set; }
        public int DiscountType { get; set; }
        public bool IsRequired { get; set; }
        /// <summary>
        /// Each date bound has a nullable DateTime and a separate local string, and nothing here
        /// keeps the two in step.
        /// </summary>
        public System.DateTime? FromDate { get; set; }
        public string FromDateLocal { get; set; }
        public System.DateTime? ToDate { get; set; }
        public string ToDateLocal { get; set; }
    }

    public class ProductUnitPriceModel
    {
        public string ProductId { get; set; }
        public string UnitName { get; set; }
        public long UnitCode { get; set; }
        public int UnitDecimalCount { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// Ratio is a plain decimal, and this type never applies it to Price.
        /// </summary>
        public decimal Ratio { get; set; }
    }

    public class ProductInventoryModel
    {
        public string SerialNumber { get; set; }
        public int Count { get; set; }
        public string ProductId { get; set; }
    }
    public class ProductTaxModel
    {
        public long ProductCode { get; set; }
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public long TaxTypeCode { get; set; }
        /// <summary>
        /// Tax and Toll are nullable, so a null value stays distinct from zero.
        /// </summary>
        public decimal? Tax { get; set; }
        public decimal? Toll { get; set; }
    }

    public class ProductDetailModel
    {
        public ProductModel Product { get; set; }
        public PriceStatModel LastPrice { get; set; }
    }

    public class PriceStatModel
    {
        public decimal LastPriceOut { get; set; }
        public decimal LastPriceIn { get; set; }
        public decimal AvgPriceIn { get; set; }
        public decimal AvgPriceOut { get; set; }

    }
    public class PriceStat2Model
    {
        public LastPriceDetailModel LastPriceOut { get; set; }
        public LastPriceDetailModel LastPriceIn { get; set; }
        public decimal AvgPriceIn { get; set; }
        public decimal AvgPriceOut { get; set; }

    }

    public class LastPriceDetailModel
    {
        public decimal Fi { get; set; }
        public long CurrencyCode { get; set; }
        public string CurrencyName { get; set; }
        public decimal CurrencyRate { get; set; }
        public int DecimalCount { get; set; }
        public string DateLocal { get; set; }
        /// <summary>
        /// Date is nullable, and DateLocal and Time are separate strings that are not derived from
        /// it.
        /// </summary>
        public System.DateTime? Date { get; set; }
        public string Time { get; set; }
        public long CustomerCode { get; set; }
        public string CustomerName { get; set; }
    }
}
