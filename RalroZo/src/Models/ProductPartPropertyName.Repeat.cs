using System.Collections.Generic;
using Utils;

namespace RalroZo.Models
{
    /// <summary>
    /// Holds up to five property names for a product and the part rows that use them. When all
    /// names are empty, saving removes the names and does not add parts.
    /// </summary>
    public class ProductPartPropertyName
    {
        public ProductPartPropertyName()
        {
            ProductPartProperty = new List<ProductPartProperty>();
        }

        public string NameProperty01 { get; set; }
        public string NameProperty02 { get; set; }
        public string NameProperty03 { get; set; }
        public string NameProperty04 { get; set; }
        public string NameProperty05 { get; set; }
        public List<ProductPartProperty> ProductPartProperty { get; set; }

    }
    public class ProductPartProperty
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public string Barcode { get; set; }
        public int Property01 { get; set; }
        public int Property02 { get; set; }
        public int Property03 { get; set; }
        public int Property04 { get; set; }
        public int Property05 { get; set; }
        public int? Color01 { get; set; }
        public int? Color02 { get; set; }
        public int? Color03 { get; set; }
        public int? Color04 { get; set; }
        public int? Color05 { get; set; }
        public double? SalePrice { get; set; }

    }

}
