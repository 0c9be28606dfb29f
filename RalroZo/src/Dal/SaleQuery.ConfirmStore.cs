using RalroZo.Utils;

namespace RalroZo.Dal
{
    public partial class SaleQuery
    {
        /// <summary>
        /// Lines of the store documents (types with StateMojodi set) of year @Year; with a branch
        /// on the login, only the lines of branch @BranchCode.
        /// </summary>
        private static string GetStoreDocumentCriteria()
        {
            return @"
                  FROM v_RizFactorLight Rz WITH(NOLOCK) 
                 INNER JOIN FactorTypes Ft ON Ft.Code = Rz.State 
                 WHERE Rz.SalMali = @Year 
                   AND Ft.StateMojodi <> 0 
                   " + (ConstManager.LoginInfo.BranchCode > 0 ? "AND Rz.CodeOwnerShobeh = @BranchCode" : "") + @"
            ";
        }

        /// <summary>
        /// Number of store documents that are confirmed (isConfirmed) or not, dated from @Date on
        /// (isFromDate) or up to @Date.
        /// </summary>
        public static string GetStoreDocumentCountSql(bool isConfirmed, bool isFromDate)
        {
            string sql = @" 
                SELECT COUNT(DISTINCT Rz.Factor_No) " + GetStoreDocumentCriteria() + @"
                   AND ISNULL(Rz.IsSanadUpdated,0) = " + (isConfirmed ? "1" : "0") + @"
                   AND Rz.DateM " + (isFromDate ? ">=" : "<=") + @" @Date 
            ";

            return sql;
        }

        /// <summary>
        /// Number of store documents not confirmed, dated before @Date and not in
        /// @FactorSerialList.
        /// </summary>
        public static string GetNotConfirmedBeforeStoreDocumentCountSql()
        {
            string sql = @" 
                SELECT COUNT(DISTINCT Rz.Factor_No) " + GetStoreDocumentCriteria() + @"
                   AND ISNULL(Rz.IsSanadUpdated,0) = 0 
                   AND Rz.DateM < @Date 
                   AND Rz.Factor_No NOT IN @FactorSerialList 
            ";

            return sql;
        }

        /// <summary>
        /// Not confirmed store documents up to @Date, one row per document, in date and time order.
        /// </summary>
        public static string GetStoreDocumentForConfirmSql()
        {
            string sql = @" 
                SELECT FactorSerial = Rz.Factor_No
                      ,FactorNo = MAX(Fc.Id)
                      ,StateInOut = MAX(Ft.NoeeGardesh)
                      ,FactorDate = MAX(Rz.DateF)
                      ,FactorTypeName = MAX(Ft.Name)
                      ,InsertTime = MAX(Rz.InsertTime) " + GetStoreDocumentCriteria().Replace(
                "INNER JOIN FactorTypes Ft ON Ft.Code = Rz.State",
                "INNER JOIN FactorTypes Ft ON Ft.Code = Rz.State \r\n                 INNER JOIN Factor Fc ON Fc.Code = Rz.Factor_No AND Fc.SalMali = Rz.SalMali") + @"
                   AND ISNULL(Rz.IsSanadUpdated,0) = 0 
                   AND Rz.DateM <= @Date 
                 GROUP BY Rz.Factor_No 
                 ORDER BY MAX(Rz.DateM), MAX(Rz.InsertTime), Rz.Factor_No 
            ";

            return sql;
        }

        /// <summary>
        /// Earliest line at which the stock of a product (and part) in a store goes below zero,
        /// reading the year's stock movement up to @Date in date, time and line order. Returns no
        /// row when the stock never goes negative.
        /// </summary>
        public static string GetNegativeRemainedStoreDocumentSql()
        {
            string sql = @" 
                SELECT TOP 1 FactorSerial = T.Factor_No
                      ,FactorNumber = Fc.Id
                      ,DocumentTypeName = Ft.Name
                      ,ProductName = ISNULL(Pr.Name, Ka.Name)
                      ,StoreName = An.Name
                      ,Remained = ROUND(T.Remained,4)
                      ,FactorDate = T.DateF
                  FROM (
                        SELECT Rz.Factor_No
                              ,Rz.State
                              ,Rz.Code_kala
                              ,Rz.CodePartProperty
                              ,Rz.Code_Anbar
                              ,Rz.DateM
                              ,Rz.DateF
                              ,Rz.InsertTime
                              ,Rz.Code
                              ,Remained = SUM(Rz.QtyMain) OVER (PARTITION BY Rz.Code_Anbar, Rz.Code_kala, Rz.CodePartProperty 
                                                                ORDER BY Rz.DateM, Rz.InsertTime, Rz.Code ROWS UNBOUNDED PRECEDING)
                          FROM v_RizFactorLight Rz WITH(NOLOCK) 
                         WHERE Rz.SalMali = @Year 
                           AND Rz.StateMojodi = 1 
                           AND ISNULL(Rz.IsEbtal,0) = 0 
                           AND ISNULL(Rz.IsServices,0) = 0 
                           AND Rz.DateM <= @Date 
                       )T 
                 INNER JOIN Factor Fc ON Fc.Code = T.Factor_No AND Fc.SalMali = @Year 
                 INNER JOIN FactorTypes Ft ON Ft.Code = T.State 
                 INNER JOIN Kala Ka ON Ka.Code = T.Code_kala 
                 INNER JOIN Anbar An ON An.Code = T.Code_Anbar 
                  LEFT JOIN An_PartProperty Pr ON Pr.Code = T.CodePartProperty 
                 WHERE ROUND(T.Remained,4) < 0 
                 ORDER BY T.DateM, T.InsertTime, T.Code 
            ";

            return sql;
        }

        /// <summary>
        /// Sets the numerical control flag (IsSanadUpdated) of year @Year's store documents: state
        /// true confirms the not confirmed ones up to @Date, or only those in @FactorSerialList
        /// (bySerial); state false returns the confirmed ones from @Date on.
        /// </summary>
        public static string ConfirmStoreDocumentSql(bool state, bool bySerial)
        {
            string sql = @" 
                UPDATE Fc 
                   SET IsSanadUpdated = " + (state ? "1" : "0") + @" 
                  FROM Factor Fc 
                 WHERE Fc.SalMali = @Year 
                   AND Fc.Code IN (
                                   SELECT Rz.Factor_No " + GetStoreDocumentCriteria() + @"
                                      AND ISNULL(Rz.IsSanadUpdated,0) = " + (state ? "0" : "1") + @"
                                      " + (state ? (bySerial ? "AND Rz.Factor_No IN @FactorSerialList" : "AND Rz.DateM <= @Date") : "AND Rz.DateM >= @Date") + @"
                                  ) 
            ";

            return sql;
        }

        /// <summary>
        /// Number of lines dated from @Date on that the rial pass has valued: lines with a value
        /// whose type is priced by the pass, not by hand.
        /// </summary>
        public static string GetRialStoreDocumentCountSql()
        {
            string sql = @" 
                SELECT COUNT(*) " + GetStoreDocumentCriteria() + @"
                   AND Rz.DateM >= @Date 
                   AND ISNULL(Rz.GeymatTamamShodeh,0) > 0 
                   AND Ft.CodeMoadel IN (
                                         SELECT Code 
                                           FROM v_MoadelBaFactorTypes 
                                          WHERE HasManualRialAnbar = 0 
                                            AND StateMojodi = 1 
                                        ) 
            ";

            return sql;
        }

        /// <summary>
        /// Counts of the year's store documents: all, confirmed, void and not confirmed, with the
        /// date range of all of them and of the confirmed ones.
        /// </summary>
        public static string GetConfirmStoreInfoSql()
        {
            string sql = @" 
                SELECT AllDocumentCount = COUNT(*)
                      ,ControledDocumentCount = ISNULL(SUM(T.IsConfirm),0)
                      ,InvalidDocumentCount = ISNULL(SUM(T.IsInvalid),0)
                      ,NoControledDocumentCount = ISNULL(SUM(1 - T.IsConfirm),0)
                      ,FromDate = MIN(T.DateM)
                      ,ToDate = MAX(T.DateM)
                      ,ControledFromDate = MIN(CASE WHEN T.IsConfirm = 1 THEN T.DateM END)
                      ,ControledToDate = MAX(CASE WHEN T.IsConfirm = 1 THEN T.DateM END)
                  FROM (
                        SELECT Rz.Factor_No
                              ,IsConfirm = MAX(CAST(ISNULL(Rz.IsSanadUpdated,0) AS int))
                              ,IsInvalid = MAX(CAST(ISNULL(Rz.IsEbtal,0) AS int))
                              ,DateM = MIN(Rz.DateM) " + GetStoreDocumentCriteria() + @"
                         GROUP BY Rz.Factor_No 
                       )T 
            ";

            return sql;
        }

        /// <summary>
        /// Counts of the lines the rial pass works on up to @Date (the year's store lines with no
        /// accounting document, of types priced by the pass): with and without a value, confirmed
        /// and not confirmed. Non-empty @ProductGroupCodeList and @ProductCodeList narrow the lines.
        /// </summary>
        public static string GetRialStoreInfoSql(bool hasProductGroup, bool hasProduct)
        {
            string sql = @" 
                SELECT RialCount = ISNULL(SUM(CASE WHEN ISNULL(Rz.GeymatTamamShodeh,0) > 0 THEN 1 ELSE 0 END),0)
                      ,NoRialCount = ISNULL(SUM(CASE WHEN ISNULL(Rz.GeymatTamamShodeh,0) > 0 THEN 0 ELSE 1 END),0)
                      ,ConfirmCount = ISNULL(SUM(CASE WHEN ISNULL(Rz.IsSanadUpdated,0) = 1 THEN 1 ELSE 0 END),0)
                      ,NoConfirmCount = ISNULL(SUM(CASE WHEN ISNULL(Rz.IsSanadUpdated,0) = 1 THEN 0 ELSE 1 END),0) " + GetStoreDocumentCriteria() + @"
                   AND Rz.DateM <= @Date 
                   AND Rz.Code_Hs_SanadAn IS NULL 
                   AND ISNULL(Rz.IsServices,0) = 0 
                   AND Ft.CodeMoadel IN (
                                         SELECT Code 
                                           FROM v_MoadelBaFactorTypes 
                                          WHERE HasManualRialAnbar = 0 
                                            AND StateMojodi = 1 
                                        ) 
                   " + (hasProductGroup ? "AND Rz.ParentCode IN @ProductGroupCodeList" : "") + @"
                   " + (hasProduct ? "AND Rz.Code_kala IN @ProductCodeList" : "") + @"
            ";

            return sql;
        }
    }
}
