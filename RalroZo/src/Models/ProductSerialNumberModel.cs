/*
 * Holds two unrelated shapes. The first is the serial inventory of one store, kept as a list of
 * ProductInventoryModel. The second is AllProductModel, a wide product row that carries its stock
 * as StockModel entries. Neither list is initialized, so each is null until assigned.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class ProductStoreSerialsInventoryModel
    {
        public long StoreCode { get; set; }
        public List<ProductInventoryModel> Inventory { get; set; }
    }
    public class AllProductModel
    {
        public List<StockModel> Stock { get; set; }
        public long Code { get; set; }
        public long ParentCode { get; set; }
        public string Name { get; set; }
        public string L_Name { get; set; }
        public long Code_grp { get; set; }
        public long Unit { get; set; }
        public string Made { get; set; }
        public string Model { get; set; }
        public string Gafaseh { get; set; }
        /// <summary>
        /// The three Sefaresh values are ints, so only whole counts fit.
        /// </summary>
        public int Sefaresh_Sagf { get; set; }
        public int Sefaresh_Min { get; set; }
        public int Sefaresh_Max { get; set; }
        public string Tozihat { get; set; }
        public string Name_Basteh { get; set; }
        public bool CanSale { get; set; }
        public string Shenaseh { get; set; }
        /// <summary>
        /// BuyPrice and Price are strings here, unlike the decimal Price in ProductUnitPriceModel,
        /// so callers must parse them before calculating.
        /// </summary>
        public string BuyPrice { get; set; }
        public bool IsServices { get; set; }
        public string NameUnit { get; set; }
        public string NameGrp { get; set; }
        public string Price { get; set; }
        public string BarCodeNo { get; set; }
        public string PicThumb { get; set; }
        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }

   
}
