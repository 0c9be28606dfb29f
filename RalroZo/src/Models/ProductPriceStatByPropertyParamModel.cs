/*
 * Adds a required unit code to the inherited product id and property list.
 */
namespace RalroZo.Models
{
    public class  ProductPriceStatByPropertyParamModel : ProductByPropertyParamModel
    {

      public  long UnitCode { get; set; }

    }
}
