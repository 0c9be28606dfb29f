/*
 * Builds the SQL text for document types, which are stored in FactorTypes, and for the parent
 * systems they are defined under. The two type lists take the same sale or store filter from
 * GetDocumentTypeStateCriteria, appended after WHERE (1=1), and reach the parent system through
 * v_MoadelBaFactorTypes. The insert, update and delete texts take their values from parameters
 * named like the list's column aliases, so a row read by the full list supplies the same names on
 * save. Nothing here runs a query; the caller executes each string with its parameters.
 */
using RalroZo.Utils;

namespace RalroZo.Dal
{
    public partial class SaleQuery
    {
        /// <summary>
        /// Document types with their parent system and the names of their linked accounts. A sale
        /// state keeps the types whose parent is not a store system (IsAnbar = 0), a store state
        /// the others, and null keeps all.
        /// </summary>
        public static string GetDocumentTypeListSql(EnumManager.DocumentTypeState? state)
        {
            // The INNER JOIN drops any type whose CodeMoadel has no row in v_MoadelBaFactorTypes.
            // The account LEFT JOINs leave a name NULL when its code is unset. IsSaleDocument
            // applies the same IsAnbar test as the Sale filter, so every row under that filter has
            // it set to 1. HasTurnover is 1 as soon as any Factor row has this type's code in
            // State.
            string sql = @" 
                SELECT Ft.Code
                      ,Ft.Name
                      ,IsEffectInventory = Ft.StateMojodi
                      ,StateInOut = Ft.NoeeGardesh
                      ,ParentCode = Ft.CodeMoadel
                      ,ParentName = Ma.Name
                      ,CanSubmitDocument = Ft.SabtSanad
                      ,BaseDocumentTypeCode = Ft.CodeSanadMabna
                      ,BaseDocumentTypeName = Ft2.Name
                      ,BaseDocumentParentCode = Ft2.CodeMoadel
                      ,BaseRequire = ISNULL(Ft.BaseRequire,0)
                      ,Summery = Ft.Tozihat
                      ,IsSaleDocument = CAST(CASE WHEN ISNULL(Ma.IsAnbar,0) = 0 THEN 1 ELSE 0 END AS bit)
                      ,HasTurnover = CAST(CASE WHEN EXISTS (SELECT 1 FROM Factor Fc WHERE Fc.State = Ft.Code) THEN 1 ELSE 0 END AS bit)
                      ,CustomerMoainCode = Ft.Moain_No_TarafH
                      ,CustomerMoainName = MoTh.Name
                      ,StockMoainCode = Ft.Moain_no_In
                      ,StockMoainName = MoIn.Name
                      ,StockTafsilCode = Ft.Hesab_No_In
                      ,StockTafsilName = TfIn.Name
                      ,InOutMoainCode = Ft.Moain_no_Out
                      ,InOutMoainName = MoOut.Name
                      ,InOutTafsilCode = Ft.Hesab_No_Out
                      ,InOutTafsilName = TfOut.Name
                      ,FinalPriceMoainCode = Ft.Moain_No_Tamam
                      ,FinalPriceMoainName = MoTm.Name
                      ,FinalPriceTafsilCode = Ft.Hesab_No_Tamam
                      ,FinalPriceTafsilName = TfTm.Name
                  FROM FactorTypes Ft 
                 INNER JOIN v_MoadelBaFactorTypes Ma ON Ma.Code = Ft.CodeMoadel 
                  LEFT JOIN FactorTypes Ft2 ON Ft2.Code = Ft.CodeSanadMabna 
                  LEFT JOIN Tblmoain MoTh ON MoTh.Code = Ft.Moain_No_TarafH 
                  LEFT JOIN Tblmoain MoIn ON MoIn.Code = Ft.Moain_no_In 
                  LEFT JOIN Tbltafzili TfIn ON TfIn.Code = Ft.Hesab_No_In 
                  LEFT JOIN Tblmoain MoOut ON MoOut.Code = Ft.Moain_no_Out 
                  LEFT JOIN Tbltafzili TfOut ON TfOut.Code = Ft.Hesab_No_Out 
                  LEFT JOIN Tblmoain MoTm ON MoTm.Code = Ft.Moain_No_Tamam 
                  LEFT JOIN Tbltafzili TfTm ON TfTm.Code = Ft.Hesab_No_Tamam 
                 WHERE (1=1) 
                   " + GetDocumentTypeStateCriteria(state) + @"
            ";

            return sql;
        }

        /// <summary>
        /// Code and name of the document types, filtered by state as in GetDocumentTypeListSql.
        /// </summary>
        public static string GetDocumentTypeLiteListSql(EnumManager.DocumentTypeState? state)
        {
            // The join to v_MoadelBaFactorTypes stays even though no parent column is selected,
            // because the state criterion refers to the Ma alias. For the same state, this list
            // returns the same types as the full list.
            string sql = @" 
                SELECT Ft.Code
                      ,Ft.Name
                  FROM FactorTypes Ft 
                 INNER JOIN v_MoadelBaFactorTypes Ma ON Ma.Code = Ft.CodeMoadel 
                 WHERE (1=1) 
                   " + GetDocumentTypeStateCriteria(state) + @"
            ";

            return sql;
        }

        /// <summary>
        /// The parent systems a document type can be defined under, for sale documents or for
        /// store documents.
        /// </summary>
        public static string GetDocumentTypeParentListSql(bool isSaleDocument)
        {
            // This query repeats the IsAnbar test directly instead of calling the criteria helper.
            // Here there is no null "all" case, and the condition follows WHERE with no leading
            // AND.
            string sql = @" 
                SELECT Ma.Code
                      ,Ma.Name
                      ,StateInOut = Ma.NoeeGardesh
                      ,CanSubmitDocument = Ma.SabtSanad
                  FROM v_MoadelBaFactorTypes Ma 
                 WHERE " + (isSaleDocument ? "ISNULL(Ma.IsAnbar,0) = 0" : "ISNULL(Ma.IsAnbar,0) <> 0") + @"
                 ORDER BY Ma.Code 
            ";

            return sql;
        }

        /// <summary>
        /// Inserts a document type under the code sent in @Code.
        /// </summary>
        public static string InsertDocumentTypeSql()
        {
            // The code is not generated here: @Code must come from the caller, and no existing row
            // is checked first. The name columns of the list, such as ParentName, are not written.
            string sql = @" 
                INSERT INTO FactorTypes
                           (Code
                           ,Name
                           ,StateMojodi
                           ,NoeeGardesh
                           ,CodeMoadel
                           ,SabtSanad
                           ,CodeSanadMabna
                           ,BaseRequire
                           ,Tozihat
                           ,Moain_No_TarafH
                           ,Moain_no_In
                           ,Hesab_No_In
                           ,Moain_no_Out
                           ,Hesab_No_Out
                           ,Moain_No_Tamam
                           ,Hesab_No_Tamam)
                     VALUES
                           (@Code
                           ,@Name
                           ,@IsEffectInventory
                           ,@StateInOut
                           ,@ParentCode
                           ,@CanSubmitDocument
                           ,@BaseDocumentTypeCode
                           ,@BaseRequire
                           ,@Summery
                           ,@CustomerMoainCode
                           ,@StockMoainCode
                           ,@StockTafsilCode
                           ,@InOutMoainCode
                           ,@InOutTafsilCode
                           ,@FinalPriceMoainCode
                           ,@FinalPriceTafsilCode)
            ";

            return sql;
        }

        public static string UpdateDocumentTypeSql()
        {
            string sql = @" 
                UPDATE FactorTypes 
                   SET Name = @Name
                      ,StateMojodi = @IsEffectInventory
                      ,NoeeGardesh = @StateInOut
                      ,CodeMoadel = @ParentCode
                      ,SabtSanad = @CanSubmitDocument
                      ,CodeSanadMabna = @BaseDocumentTypeCode
                      ,BaseRequire = @BaseRequire
                      ,Tozihat = @Summery
                      ,Moain_No_TarafH = @CustomerMoainCode
                      ,Moain_no_In = @StockMoainCode
                      ,Hesab_No_In = @StockTafsilCode
                      ,Moain_no_Out = @InOutMoainCode
                      ,Hesab_No_Out = @InOutTafsilCode
                      ,Moain_No_Tamam = @FinalPriceMoainCode
                      ,Hesab_No_Tamam = @FinalPriceTafsilCode
                 WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// Removes only the FactorTypes row. Factor rows whose State holds this code are left as
        /// they are, and HasTurnover in the list shows whether any exist.
        /// </summary>
        public static string DeleteDocumentTypeSql()
        {
            string sql = @" 
                DELETE FROM FactorTypes 
                      WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// Returns a fragment that starts with AND so it can follow WHERE (1=1). Null, or any value
        /// other than Sale or Store, yields an empty string and no filter. A NULL IsAnbar counts as
        /// 0, so for example Store gives "AND ISNULL(Ma.IsAnbar,0) &lt;&gt; 0" and excludes parents
        /// whose IsAnbar is NULL.
        /// </summary>
        private static string GetDocumentTypeStateCriteria(EnumManager.DocumentTypeState? state)
        {
            return state switch
            {
                EnumManager.DocumentTypeState.Sale => "AND ISNULL(Ma.IsAnbar,0) = 0",
                EnumManager.DocumentTypeState.Store => "AND ISNULL(Ma.IsAnbar,0) <> 0",
                _ => ""
            };
        }
    }
}
