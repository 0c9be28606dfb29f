/*
 * Product group records. The parameter class holds a code, name, optional parent and Id, and
 * ProductGroupModel adds child and product counts and a full name path. The other classes carry
 * linked product rows, a tree request by depth and parent, and a single optional group code.
 */
using RalroZo.Utils;
using System.Net.Http;

namespace RalroZo.Models
{
    public class ProductGroupParamModel
    {
        public long? Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nullable, so a group can exist without a parent.
        /// </summary>
        public long? ParentCode { get; set; }
        public string Id { get; set; }
    }

    public class ProductGroupModel: ProductGroupParamModel
    {
        
        public long ChildCount { get; set; }
        public long ProductCount { get; set; }
        public string FullNamePath { get; set; }
        public long __RC { get; set; }
    }

    public class ProductLinkedGroupModel
    {
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public string GroupName { get; set; }
        public string GroupCode { get; set; }
    }
    public class ProductLinkedGroupParamModel: FilterParamModel
    {

        public long Code { get; set; }
    }
    public class ProductGroupTreeParamModel
    {
        public int Depth { get; set; }
        public long? ParentCode { get; set; }
    }
    public class ProductGroupCodeParamModel
    {
        public long? ProductGroupCode { get; set; }
        
    }
}
