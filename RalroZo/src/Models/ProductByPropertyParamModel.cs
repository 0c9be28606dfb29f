/*
 * A product id with its chosen properties, given as code-name pairs.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class  ProductByPropertyParamModel
    {
      public  string ProductId { get; set; }
      public List<CodeNameModel>PropertyList { get; set; }
    }
}
