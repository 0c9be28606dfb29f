/*
 * Simple product listing row. Stock is a long, so only whole quantities fit, unlike the decimal
 * stock counts elsewhere.
 */
using System;

namespace RalroZo.Models
{
    public class ProductWithStockModel
    {
        public String ProductId { get; set; }
        public String Name { get; set; }
        public String GroupName { get; set; }
        public long Stock { get; set; }
        public String Description { get; set; }
    }
}
