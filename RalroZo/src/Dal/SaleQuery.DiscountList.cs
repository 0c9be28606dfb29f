using System.Text;

namespace RalroZo.Dal
{
    public partial class SaleQuery
    {
        /// <summary>
        /// Discount lists. With hasDate only the lists whose range holds @Date are kept; a price
        /// list code of zero or more keeps the lists offered on @PriceListCode.
        /// </summary>
        public static string GetDiscountListSql(bool hasDate, long priceListCode)
        {
            string sql = @" 
                SELECT Tf.Code
                      ,Tf.Name
                      ,IsRequire = ISNULL(Tf.IsElzam,0)
                      ,IsActive = ISNULL(Tf.IsActive,0)
                      ,FromDate = Tf.AzDateM
                      ,ToDate = Tf.TaDateM
                      ,PriceListString = Tf.PriceListType
                  FROM Sl_TakhfifList Tf 
                 WHERE (1=1) 
                   " + (hasDate ? "AND CAST(Tf.AzDateM as date) <= @Date AND CAST(Tf.TaDateM as date) >= @Date" : "") + @"
                   " + (priceListCode >= 0 ? "AND Tf.PriceListType LIKE '%' + CAST(@PriceListCode AS varchar(20)) + '%'" : "") + @"
            ";

            return sql;
        }

        /// <summary>
        /// Header of discount list @P1.
        /// </summary>
        public static string GetDiscountListDetailSql()
        {
            string sql = @" 
                SELECT Tf.Code
                      ,Tf.Name
                      ,IsRequire = ISNULL(Tf.IsElzam,0)
                      ,IsActive = ISNULL(Tf.IsActive,0)
                      ,FromDate = Tf.AzDateM
                      ,ToDate = Tf.TaDateM
                      ,PriceListString = Tf.PriceListType
                  FROM Sl_TakhfifList Tf 
                 WHERE Tf.Code = @P1
            ";

            return sql;
        }

        /// <summary>
        /// Products of discount list @P1 with their discount.
        /// </summary>
        public static string GetDiscountListDetailProductSql()
        {
            string sql = @" 
                SELECT ProductCode = Rz.CodeKala
                      ,DiscountType = Rz.TakhfifType
                      ,PercentAmount = Rz.TakhfifAmount
                      ,CodePart = Rz.CodePartProperty
                  FROM Sl_KalaList Rz 
                 WHERE Rz.CodeListTakhfif = @P1
            ";

            return sql;
        }

        /// <summary>
        /// Saves discount list @Code with its products; a code of zero or less inserts a new list
        /// under the next code. The products are replaced by @ProductCode{i}, @CodePart{i},
        /// @PercentAmount{i} and @DiscountType{i}, one set per product. Returns the list code.
        /// </summary>
        public static string SaveDiscountListSql(bool isInsert, int productCount)
        {
            var sb = new StringBuilder();

            if (isInsert)
                sb.Append(@" 
                SET @Code = (SELECT ISNULL(MAX(Code),0)+1 FROM Sl_TakhfifList) 
                INSERT INTO Sl_TakhfifList
                           (Code
                           ,Name
                           ,AzDateM
                           ,TaDateM
                           ,IsElzam
                           ,IsActive
                           ,PriceListType)
                     VALUES
                           (@Code
                           ,@Name
                           ,@FromDate
                           ,@ToDate
                           ,@IsRequire
                           ,@IsActive
                           ,@PriceListString)
                ");
            else
                sb.Append(@" 
                UPDATE Sl_TakhfifList 
                   SET Name = @Name
                      ,AzDateM = @FromDate
                      ,TaDateM = @ToDate
                      ,IsElzam = @IsRequire
                      ,IsActive = @IsActive
                      ,PriceListType = @PriceListString
                 WHERE Code = @Code
                ");

            sb.Append(@" 
                DELETE FROM Sl_KalaList 
                      WHERE CodeListTakhfif = @Code 
            ");

            for (int i = 0; i < productCount; i++)
            {
                sb.Append(string.Format(@" 
                    INSERT INTO Sl_KalaList 
                               (CodeListTakhfif
                               ,CodeKala
                               ,CodePartProperty
                               ,TakhfifAmount
                               ,TakhfifType) 
                         VALUES 
                               (@Code
                               ,@ProductCode{0}
                               ,@CodePart{0}
                               ,@PercentAmount{0}
                               ,@DiscountType{0}) 
                ", i));
            }

            sb.Append(" SELECT @Code ");

            return sb.ToString();
        }

        /// <summary>
        /// Deletes discount list @Code and its products.
        /// </summary>
        public static string DeleteDiscountListSql()
        {
            string sql = @" 
                DELETE FROM Sl_KalaList 
                      WHERE CodeListTakhfif = @Code 
                DELETE FROM Sl_TakhfifList 
                      WHERE Code = @Code 
            ";

            return sql;
        }
    }
}
