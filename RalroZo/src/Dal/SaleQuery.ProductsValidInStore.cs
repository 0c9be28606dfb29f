using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalroZo.Dal
{
    public partial class SaleQuery
    {
        /// <summary>
        /// Products linked to store @StoreCode (isValid) or not linked to it.
        /// </summary>
        public static string GetProductsValidInStoreSql(bool isValid)
        {
            string sql = @" 
                SELECT K.Code
                      ,CodeGroup = K.ParentCode
                      ,K.Name
                      ,UnitCode = K.Unit
                      ,UnitName = U.Name
                      ,K.Made
                      ,K.Model
                      ,Summery = K.Tozihat
                      ,K.CanSale
                      ,StateSerial = ISNULL(K.State_Serialkala,0)
                      ,K.BarcodeType
                      ,Id = K.Shenaseh
                      ,K.IsServices
                  FROM Kala K 
                 INNER JOIN Kala_Unit U ON U.Code = K.Unit 
                 WHERE K.Shenaseh IS NOT NULL 
                   AND " + (isValid ? "" : "NOT ") + @"EXISTS (
                                  SELECT 1 
                                    FROM An_linkKalaAnbar Li 
                                   WHERE Li.Codekala = K.Code 
                                     AND Li.CodeAnbar = @StoreCode
                                 )
            ";

            return sql;
        }

        /// <summary>
        /// Links the products to store @StoreCode; a product already linked is skipped. The products
        /// are read from @ProductCode0, @ProductCode1 and so on, one per list item.
        /// </summary>
        public static string InsertProductsValidInStoreSql(List<long> productCodes)
        {
            var sb = new StringBuilder();

            for (int i = 0; i < productCodes.Count; i++)
            {
                sb.Append(string.Format(@" 
                    IF NOT EXISTS (SELECT 1 FROM An_linkKalaAnbar WHERE Codekala = @ProductCode{0} AND CodeAnbar = @StoreCode)
                        INSERT INTO An_linkKalaAnbar 
                                   (Codekala
                                   ,CodeAnbar) 
                             VALUES
                                   (@ProductCode{0}
                                   ,@StoreCode) 
                ", i));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Removes the links of the products from store @StoreCode; the products are read from
        /// @ProductCode0, @ProductCode1 and so on, one per list item.
        /// </summary>
        public static string DeleteProductsValidInStoreSql(List<long> productCodes)
        {
            string sql = @" 
                DELETE FROM An_linkKalaAnbar 
                      WHERE CodeAnbar = @StoreCode 
                        AND Codekala IN (" + string.Join(",", productCodes.Select((code, i) => "@ProductCode" + i)) + @")
            ";

            return sql;
        }
    }
}
