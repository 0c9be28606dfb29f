using System.Collections.Generic;

namespace RalroZo.Models
{
    /// <summary>
    /// Holds up to five property captions shared by the part rows in ProductPartProperty; the list
    /// starts empty rather than null, so callers can add or enumerate without a null check. When
    /// all names are empty, saving removes the names and does not add parts.
    /// </summary>
    public class ProductPartPropertyName
    {
        public string NameProperty01 { get; set; }
        public string NameProperty02 { get; set; }
        public string NameProperty03 { get; set; }
        public string NameProperty04 { get; set; }
        public string NameProperty05 { get; set; }
        /// <summary>
        /// Initialised to an empty list, so a serialized instance with no parts still carries an
        /// empty array.
        /// </summary>
        public List<ProductPartProperty> ProductPartProperty { get; set; } = new List<ProductPartProperty>();
    }
}
