namespace RalroZo.Dal
{
    public partial class SaleQuery
    {
        /// <summary>
        /// Product groups with their subgroup and product counts. A null parentCode lists every
        /// group, zero or less lists the top-level groups and a positive code lists the children of
        /// @ParentCode. noChild keeps only the groups that have no subgroup, the ones products can
        /// be put in.
        /// </summary>
        public static string GetProductGroupListSql(long? parentCode, bool noChild)
        {
            string sql = @" 
                SELECT Gr.Code
                      ,Gr.Name
                      ,Gr.ParentCode
                      ,Gr.Id
                      ,Gr.FullNamePath
                      ,ChildCount = (SELECT COUNT(*) FROM Kala_Grp Ch WHERE Ch.ParentCode = Gr.Code)
                      ,ProductCount = (SELECT COUNT(*) FROM Kala Ka WHERE Ka.ParentCode = Gr.Code)
                  FROM Kala_Grp Gr 
                 WHERE (1=1) 
                   " + (parentCode == null ? "" : parentCode <= 0 ? "AND Gr.ParentCode IS NULL" : "AND Gr.ParentCode = @ParentCode") + @"
                   " + (noChild ? "AND NOT EXISTS (SELECT 1 FROM Kala_Grp Ch WHERE Ch.ParentCode = Gr.Code)" : "") + @"
            ";

            return sql;
        }

        /// <summary>
        /// Inserts a group and returns its code in @MaxCode: the code sent in @Code when code is
        /// positive, otherwise the next code.
        /// </summary>
        public static string InsertProductGroupSql(long code)
        {
            string sql = @" 
                DECLARE @MaxCode bigint 
                " + (code > 0 ? "SET @MaxCode = @Code" : "SET @MaxCode = (SELECT ISNULL(MAX(Code),0)+1 FROM Kala_Grp)") + @"
                INSERT INTO Kala_Grp
                           (Code
                           ,Name
                           ,ParentCode
                           ,Id)
                     VALUES
                           (@MaxCode
                           ,@Name
                           ,@ParentCode
                           ,@Id)
                SELECT @MaxCode 
            ";

            return sql;
        }

        public static string UpdateProductGroupSql()
        {
            string sql = @" 
                UPDATE Kala_Grp 
                   SET Name = @Name
                      ,ParentCode = @ParentCode
                      ,Id = @Id
                 WHERE Code = @Code
            ";

            return sql;
        }

        public static string DeleteProductGroupSql()
        {
            string sql = @" 
                DELETE FROM Kala_Grp 
                      WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// Products of group @Code and of its direct subgroups, with the group each one is in.
        /// </summary>
        public static string GetProductLinkedGroupSql()
        {
            string sql = @" 
                SELECT ProductId = Ka.Shenaseh
                      ,ProductName = Ka.Name
                      ,GroupName = Gr.Name
                      ,GroupCode = CAST(Gr.Code AS varchar)
                  FROM Kala Ka 
                 INNER JOIN Kala_Grp Gr ON Gr.Code = Ka.ParentCode 
                 WHERE (Gr.Code = @Code OR Gr.ParentCode = @Code) 
            ";

            return sql;
        }
    }
}
