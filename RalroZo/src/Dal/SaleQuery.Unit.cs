namespace RalroZo.Dal
{
    public partial class SaleQuery
    {
        /// <summary>
        /// All units, for the paged unit list.
        /// </summary>
        public static string GetUnitListSql()
        {
            string sql = @" 
                SELECT Code
                      ,Name
                      ,DecimalCount
                      ,Summery = Tozihat
                  FROM Kala_Unit 
            ";

            return sql;
        }

        /// <summary>
        /// One unit by @Code.
        /// </summary>
        public static string GetUnitSql()
        {
            string sql = @" 
                SELECT Code
                      ,Name
                      ,DecimalCount
                      ,Summery = Tozihat
                  FROM Kala_Unit 
                 WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// Inserts a unit and returns its code. A code of zero or less takes the next code (MAX +
        /// 1, or 1 on an empty table) into @Code; a positive code is kept as sent in @Code.
        /// </summary>
        public static string InsertUnitSql(long code)
        {
            string sql = @" 
                " + (code <= 0 ? "SET @Code = (SELECT ISNULL(MAX(Code),0)+1 FROM Kala_Unit) " : "") + @"
                INSERT INTO Kala_Unit
                           (Code
                           ,Name
                           ,DecimalCount
                           ,Tozihat)
                     VALUES
                           (@Code
                           ,@Name
                           ,@DecimalCount
                           ,@Summery)
                SELECT @Code 
            ";

            return sql;
        }

        public static string UpdateUnitSql()
        {
            string sql = @" 
                UPDATE Kala_Unit 
                   SET Name = @Name
                      ,DecimalCount = @DecimalCount
                      ,Tozihat = @Summery
                 WHERE Code = @Code
            ";

            return sql;
        }

        public static string DeleteUnitSql()
        {
            string sql = @" 
                DELETE FROM Kala_Unit 
                      WHERE Code = @Code
            ";

            return sql;
        }
    }
}
