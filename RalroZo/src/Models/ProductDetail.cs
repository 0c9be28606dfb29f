/*
 * Shop-facing product details built by inheritance. ProductShopDetailModel extends PriceStatModel
 * with stock, last price, thumbnail and unit name. ProductShopDetail2Model extends PriceStat2Model
 * the same way, but uses LastPriceDetailModel objects for prices and adds UnitCode.
 */
using System;

namespace RalroZo.Models
{
    public class ProductShopDetailModel : PriceStatModel
    {
        public decimal StoreStock { get; set; }
        public decimal LastFi { get; set; }
        public string PicThumb { get; set; }
        public String UnitName { get; set; }

    }
    public class ProductShopDetail2Model : PriceStat2Model
    {
        public decimal StoreStock { get; set; }
        public LastPriceDetailModel LastFi { get; set; }
        public LastPriceDetailModel  LastPriceCustomer { get; set; }
        public string PicThumb { get; set; }
        public String UnitName { get; set; }
        public long UnitCode { get; set; }

    }
}
