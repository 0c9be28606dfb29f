/*
 * Builds the SQL text for shopping centres in SL_Centers: reading one centre or all of them,
 * inserting under the next code, updating and deleting by @Code. Both insert and update turn a
 * tafsil code of zero or less into NULL.
 */
using RalroZo.Utils;

namespace RalroZo.Dal
{
    public partial class SaleQuery
    {
        /// <summary>
        /// Shopping centres with their tafsil account and its group. isList lists them all;
        /// otherwise only the centre @Code is read.
        /// </summary>
        public static string GetShoppingCenterSql(bool isList)
        {
            // The state names come from TextManager and are placed in the SQL as N'' literals,
            // with the enum values cast to int. Any state other than Buy or Sale, including NULL,
            // falls to the BuyAndSell text. The LEFT JOINs keep centres that have no tafsil
            // account.
            string sql = @" 
                SELECT Sc.Code
                      ,Sc.Name
                      ,TafsilCode = Sc.HesabNo
                      ,TafsilName = Tf.Name
                      ,TafsilGroupCode = Tf.CodeMoain
                      ,TafsilGroupName = Mo.Name
                      ,Sc.State
                      ,StateName = CASE Sc.State 
                                       WHEN " + (int)EnumManager.ShoppingCenterState.Buy + @" THEN N'" + TextManager.GetInstance().Buy + @"' 
                                       WHEN " + (int)EnumManager.ShoppingCenterState.Sale + @" THEN N'" + TextManager.GetInstance().Sale + @"' 
                                       ELSE N'" + TextManager.GetInstance().BuyAndSell + @"' 
                                   END
                      ,Summery = Sc.Tozihat
                  FROM SL_Centers Sc 
                  LEFT JOIN Tbltafzili Tf ON Tf.Code = Sc.HesabNo 
                  LEFT JOIN Tblmoain Mo ON Mo.Code = Tf.CodeMoain 
                 " + (isList ? "" : "WHERE Sc.Code = @Code") + @"
            ";

            return sql;
        }

        /// <summary>
        /// Inserts a centre under the next code and returns that code in @MaxCode. A tafsil code
        /// of zero or less is stored as NULL.
        /// </summary>
        public static string InsertShoppingCenterSql()
        {
            // The next code is MAX(Code)+1, or 1 when the table is empty; for example, existing
            // codes 1, 2 and 5 give 6. The final SELECT returns that code.
            string sql = @" 
                DECLARE @MaxCode bigint 
                SET @MaxCode = (SELECT ISNULL(MAX(Code),0)+1 FROM SL_Centers) 
                INSERT INTO SL_Centers
                           (Code
                           ,Name
                           ,HesabNo
                           ,State
                           ,Tozihat)
                     VALUES
                           (@MaxCode
                           ,@Name
                           ,CASE WHEN @TafsilCode > 0 THEN @TafsilCode END
                           ,@State
                           ,@Summery)
                SELECT @MaxCode 
            ";

            return sql;
        }

        public static string UpdateShoppingCenterSql()
        {
            // Uses the same CASE as the insert: because the CASE has no ELSE, a @TafsilCode of 0
            // clears HesabNo to NULL.
            string sql = @" 
                UPDATE SL_Centers 
                   SET Name = @Name
                      ,HesabNo = CASE WHEN @TafsilCode > 0 THEN @TafsilCode END
                      ,State = @State
                      ,Tozihat = @Summery
                 WHERE Code = @Code
            ";

            return sql;
        }

        public static string DeleteShoppingCenterSql()
        {
            string sql = @" 
                DELETE FROM SL_Centers 
                      WHERE Code = @Code
            ";

            return sql;
        }
    }
}
