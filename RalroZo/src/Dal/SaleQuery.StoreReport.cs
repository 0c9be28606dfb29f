/*
 * Builds the SQL text of the store reports over the stock lines of Full_Factor_RizFactor: a browse
 * report at one of eight levels, a rial review by product, store or line, and the list of lines
 * seen by the rial pass. Each method returns text only, and the caller binds every @ parameter the
 * text names. Optional filters are decided while the text is built: a code above 0 adds its
 * condition, and 0, a negative value or null adds nothing. The branch filter reads
 * ConstManager.LoginInfo.BranchCode at build time, so the login must be set before these methods
 * run.
 */
using RalroZo.Utils;
using Utils;
using E = RalroZo.Utils.EnumManager;

namespace RalroZo.Dal
{
    public partial class SaleQuery
    {
        /// <summary>
        /// Store browse report at one level: 1 store, 2 product, 3 document type, 4 customer, 5
        /// product group, 6 product part, 7 serial number, 8 second customer. As in
        /// GetSaleReportHybridBrowsingSql, the query is wrapped in SELECT * FROM (...) T and the
        /// movement subquery holds the @@WhereSt marker right after its store-document condition;
        /// the marker must be replaced by conditions that begin with AND (or by nothing) on
        /// Full_Factor_RizFactor columns, aliased Rz. Every row of the level is listed, with NULL
        /// sums when it has no movement, except at the serial level, which lists the movements
        /// only.
        /// </summary>
        public static string GetStoreReportHybridBrowsingSql(int level)
        {
            // Each level except 7 starts from its own table and left-joins the movement subquery
            // grouped on that table's key, so a row with no movement keeps NULL sums. Level 2
            // takes MIN(BarCode) per product so that a product with several barcodes still gives
            // one row, and it drops products with IsServices set. Level 3 keeps only FactorTypes
            // with StateMojodi other than 0. Levels 4 and 8 differ only in the joined column,
            // FC_Code_Tarafh against FC_Code_Tarafh2. Level 7 starts from the movement, grouped by
            // product and SerialNo with empty serials removed, so only products that have serial
            // movement appear. At level 6, Shenaseh "A1" with part 7 gives ProductId "A1-7".
            string sql = level switch
            {
                1 => @" 
                        SELECT * FROM (SELECT 
                            An.Code, 
                            An.Name, 
                            An.CodeShobeh, 
                            Summary = An.Tozih, 
                            " + StoreReportColumns + @" 
                        FROM Anbar An 
                        LEFT JOIN (" + GetStoreReportMovementSql("Rz.RZ_Code_Anbar") + @"
                                  )Rz ON Rz.RZ_Code_Anbar = An.Code ) T
                ",
                2 => @" 
                        SELECT * FROM (SELECT 
                            Ka.Code, 
                            Ka.Name, 
                            ProductId = Ka.Shenaseh, 
                            UnitName = Un.Name, 
                            UnitDecimalCount = ISNULL(Un.DecimalCount,0), 
                            ProductGroupCode = Gr.Code, 
                            ProductGroupName = Gr.Name, 
                            ProductBarcode = Br.BarCode, 
                            Summary = Ka.Tozihat, 
                            " + StoreReportColumns + @" 
                        FROM Kala Ka 
                        INNER JOIN Kala_Unit Un ON Un.Code = Ka.Unit 
                        LEFT JOIN Kala_Grp Gr ON Gr.Code = Ka.ParentCode 
                        LEFT JOIN (
                                    SELECT 
                                        CodeKala,
                                        BarCode = MIN(BarCode)  
                                    FROM An_BarCodeKala 
                                    GROUP BY CodeKala 
                                  )Br ON Br.CodeKala = Ka.Code 
                        LEFT JOIN (" + GetStoreReportMovementSql("Rz.RZ_Code_kala") + @"
                                  )Rz ON Rz.RZ_Code_kala = Ka.Code 
                        WHERE ISNULL(Ka.IsServices,0) = 0 ) T
                ",
                3 => @" 
                        SELECT * FROM (SELECT 
                            Ft.Code, 
                            Ft.Name, 
                            Summary = Ft.Tozihat, 
                            " + StoreReportColumns + @" 
                        FROM FactorTypes Ft 
                        LEFT JOIN (" + GetStoreReportMovementSql("Rz.FC_State") + @"
                                  )Rz ON Rz.FC_State = Ft.Code 
                        WHERE Ft.StateMojodi <> 0 ) T
                ",
                4 => @" 
                        SELECT * FROM (SELECT 
                            Th.Code, 
                            Th.Name, 
                            Summary = Th.Tozihat, 
                            " + StoreReportColumns + @" 
                        FROM TarafH Th 
                        LEFT JOIN (" + GetStoreReportMovementSql("Rz.FC_Code_Tarafh") + @"
                                  )Rz ON Rz.FC_Code_Tarafh = Th.Code ) T
                ",
                5 => @" 
                        SELECT * FROM (SELECT 
                            Gr.Code, 
                            Gr.Name, 
                            ProductGroupCode = Gr.Code, 
                            ProductGroupName = Gr.Name, 
                            " + StoreReportColumns + @" 
                        FROM Kala_Grp Gr 
                        LEFT JOIN (" + GetStoreReportMovementSql("Rz.KA_Code_grp") + @"
                                  )Rz ON Rz.KA_Code_grp = Gr.Code ) T
                ",
                6 => @" 
                        SELECT * FROM (SELECT 
                            Pr.Code, 
                            Pr.Name, 
                            PartCode = Pr.Code, 
                            ProductId = Ka.Shenaseh + '-' + CAST(Pr.Code AS varchar), 
                            UnitName = Un.Name, 
                            UnitDecimalCount = ISNULL(Un.DecimalCount,0), 
                            ProductGroupCode = Gr.Code, 
                            ProductGroupName = Gr.Name, 
                            ProductBarcode = Pr.BarcodePart, 
                            " + StoreReportColumns + @" 
                        FROM An_PartProperty Pr 
                        INNER JOIN Kala Ka ON Ka.Code = Pr.Codekala 
                        INNER JOIN Kala_Unit Un ON Un.Code = Ka.Unit 
                        LEFT JOIN Kala_Grp Gr ON Gr.Code = Ka.ParentCode 
                        LEFT JOIN (" + GetStoreReportMovementSql("Rz.Rz_CodePartProperty") + @"
                                  )Rz ON Rz.Rz_CodePartProperty = Pr.Code ) T
                ",
                7 => @" 
                        SELECT * FROM (SELECT 
                            Ka.Code, 
                            Ka.Name, 
                            ProductId = Ka.Shenaseh, 
                            ProductSerialNumber = Rz.SerialNo, 
                            UnitName = Un.Name, 
                            UnitDecimalCount = ISNULL(Un.DecimalCount,0), 
                            ProductGroupCode = Gr.Code, 
                            ProductGroupName = Gr.Name, 
                            " + StoreReportColumns + @" 
                        FROM (" + GetStoreReportMovementSql("Rz.RZ_Code_kala, Rz.SerialNo", " AND ISNULL(Rz.SerialNo,'') <> '' ") + @"
                             )Rz 
                        INNER JOIN Kala Ka ON Ka.Code = Rz.RZ_Code_kala 
                        INNER JOIN Kala_Unit Un ON Un.Code = Ka.Unit 
                        LEFT JOIN Kala_Grp Gr ON Gr.Code = Ka.ParentCode ) T
                ",
                8 => @" 
                        SELECT * FROM (SELECT 
                            Th.Code, 
                            Th.Name, 
                            Summary = Th.Tozihat, 
                            " + StoreReportColumns + @" 
                        FROM TarafH Th 
                        LEFT JOIN (" + GetStoreReportMovementSql("Rz.FC_Code_Tarafh2") + @"
                                  )Rz ON Rz.FC_Code_Tarafh2 = Th.Code ) T
                ",
                _ => "",
            };

            // Any level outside 1 to 8 falls to the default arm, so the result is an empty string.
            return sql;
        }

        /// <summary>
        /// The sums each level of the store browse report shows, read from the Rz subquery.
        /// </summary>
        private const string StoreReportColumns = @"DocumentCount = Rz.DocumentCount, 
                            [RowCount] = Rz.[RowCount], 
                            RialRowCount = Rz.RialRowCount, 
                            NoRialRowCount = Rz.NoRialRowCount, 
                            AmountIn = Rz.AmountIn, 
                            AmountOut = Rz.AmountOut, 
                            Remained = Rz.Remained, 
                            PriceIn = Rz.PriceIn, 
                            PriceOut = Rz.PriceOut, 
                            RialBalance = ISNULL(Rz.PriceIn,0) - ISNULL(Rz.PriceOut,0)";

        /// <summary>
        /// Stock movement of store documents summed by the given Full_Factor_RizFactor columns.
        /// Quantities are signed by the document type, so Remained is in minus out; a line with a
        /// positive rial value counts as a rial line.
        /// </summary>
        private static string GetStoreReportMovementSql(string groupColumns, string condition = "")
        {
            // groupColumns appears in both the SELECT and the GROUP BY, so it must be a plain
            // column list that is valid in both places, such as "Rz.RZ_Code_kala, Rz.SerialNo".
            // The condition follows FT_StateMojodi <> 0 and must begin with AND, and @@WhereSt
            // comes after it, before the GROUP BY. For an in line of 10 and an out line of -4,
            // AmountIn is 10, AmountOut is 4 and Remained is 6. A line whose FT_NoeeGardesh is 0
            // adds to Remained and to the row counts but to neither AmountIn nor AmountOut. A NULL
            // value counts as a no-rial line, so RialRowCount plus NoRialRowCount equals RowCount.
            return @"
                                    SELECT 
                                        " + groupColumns + @", 
                                        DocumentCount = COUNT(DISTINCT Rz.FC_Code), 
                                        [RowCount] = COUNT(*), 
                                        RialRowCount = SUM(CASE WHEN ISNULL(Rz.Rz_GeymatTamamShodeh,0) > 0 THEN 1 ELSE 0 END), 
                                        NoRialRowCount = SUM(CASE WHEN ISNULL(Rz.Rz_GeymatTamamShodeh,0) > 0 THEN 0 ELSE 1 END), 
                                        AmountIn = SUM(CASE WHEN Rz.FT_NoeeGardesh > 0 THEN Rz.Rz_QtyMain ELSE 0 END), 
                                        AmountOut = SUM(CASE WHEN Rz.FT_NoeeGardesh < 0 THEN ABS(Rz.Rz_QtyMain) ELSE 0 END), 
                                        Remained = SUM(Rz.Rz_QtyMain), 
                                        PriceIn = SUM(CASE WHEN Rz.FT_NoeeGardesh > 0 THEN ISNULL(Rz.Rz_GeymatTamamShodeh,0) ELSE 0 END), 
                                        PriceOut = SUM(CASE WHEN Rz.FT_NoeeGardesh < 0 THEN ISNULL(Rz.Rz_GeymatTamamShodeh,0) ELSE 0 END) 
                                    FROM Full_Factor_RizFactor Rz 
                                    WHERE (1 = 1) 
                                    AND Rz.FT_StateMojodi <> 0 " + condition + @"
                                    @@WhereSt 
                                    GROUP BY " + groupColumns;
        }

        /// <summary>
        /// Rial review of store lines of the current year up to @Date: by product (and part), by
        /// store for one product, or line by line. Positive product, part and store codes narrow
        /// the lines to @ProductCode, @CodePart and @StoreCode; the year is @Year. Lines of other
        /// branches than @BranchCode are left out when a branch is set.
        /// </summary>
        public static string GetRialiBrowsingSql(E.StoreRialBrowsingLevel level, string toDate, long productCode, long codePart, long storeCode)
        {
            // branchCode is nullable, and a lifted comparison such as null > 0 is false, so a
            // missing branch adds no branch condition, just as 0 does.
            long? branchCode = ConstManager.LoginInfo.BranchCode;

            // This one condition is shared by all three levels, so a change here changes every
            // level. The service test uses NOT EXISTS, so a line whose product has no row in Kala
            // is kept, and only products marked as services are removed. A code of 0 or below
            // leaves that filter out entirely. The date test is inclusive, so lines dated exactly
            // on @Date are counted.
            string where = $@" 
                                 WHERE Rz.Rz_Salmali = @Year 
                                   AND Rz.FT_StateMojodi <> 0 
                                   AND NOT EXISTS (SELECT 1 FROM Kala Ks WHERE Ks.Code = Rz.RZ_Code_kala AND ISNULL(Ks.IsServices,0) = 1) 
                                   AND Rz.Fc_DateM <= @Date 
                                   {(branchCode > 0 ? "AND Rz.CodeOwnerShobeh = @BranchCode" : "")}
                                   {(productCode > 0 ? "AND Rz.RZ_Code_kala = @ProductCode" : "")}
                                   {(codePart > 0 ? "AND Rz.Rz_CodePartProperty = @CodePart" : "")}
                                   {(storeCode > 0 ? "AND Rz.RZ_Code_Anbar = @StoreCode" : "")}";

            // These sums are appended straight after the group columns and begin with a comma, so
            // each SELECT that uses them must end its own column list without one. LastRialDate
            // takes MAX over the dates of valued lines only; since MAX ignores the NULLs from the
            // CASE, a group that has no valued line gets NULL. Unlike the browse report, there is
            // no DocumentCount here.
            string sums = @"
                                      ,[RowCount] = COUNT(*)
                                      ,RialRowCount = SUM(CASE WHEN ISNULL(Rz.Rz_GeymatTamamShodeh,0) > 0 THEN 1 ELSE 0 END)
                                      ,NoRialRowCount = SUM(CASE WHEN ISNULL(Rz.Rz_GeymatTamamShodeh,0) > 0 THEN 0 ELSE 1 END)
                                      ,AmountIn = SUM(CASE WHEN Rz.FT_NoeeGardesh > 0 THEN Rz.Rz_QtyMain ELSE 0 END)
                                      ,AmountOut = SUM(CASE WHEN Rz.FT_NoeeGardesh < 0 THEN ABS(Rz.Rz_QtyMain) ELSE 0 END)
                                      ,Remained = SUM(Rz.Rz_QtyMain)
                                      ,PriceIn = SUM(CASE WHEN Rz.FT_NoeeGardesh > 0 THEN ISNULL(Rz.Rz_GeymatTamamShodeh,0) ELSE 0 END)
                                      ,PriceOut = SUM(CASE WHEN Rz.FT_NoeeGardesh < 0 THEN ISNULL(Rz.Rz_GeymatTamamShodeh,0) ELSE 0 END)
                                      ,LastRialDate = MAX(CASE WHEN ISNULL(Rz.Rz_GeymatTamamShodeh,0) > 0 THEN Rz.Fc_DateM END)";

            // The Store level joins Anbar with an inner join after grouping, so stores without
            // matching lines do not appear, and UnitDecimalCount is the largest decimal count
            // among the units of that store's lines. Any level other than Store and Document uses
            // the product arm, which groups by product and part; lines with a NULL part form one
            // group per product. At the Document level, Remained and RialBalance are running
            // totals ordered by date, insert time and line code. For example, a line of +10 valued
            // 500 followed by a line of -4 valued 200 gives Remained 10 then 6, and RialBalance
            // 500 then 300.
            string sql = level switch
            {
                E.StoreRialBrowsingLevel.Store => $@" 
                SELECT StoreCode = An.Code
                      ,StoreName = An.Name
                      ,T.[RowCount]
                      ,T.RialRowCount
                      ,T.NoRialRowCount
                      ,T.AmountIn
                      ,T.AmountOut
                      ,T.Remained
                      ,T.PriceIn
                      ,T.PriceOut
                      ,RialBalance = ISNULL(T.PriceIn,0) - ISNULL(T.PriceOut,0)
                      ,T.LastRialDate
                      ,T.UnitDecimalCount
                  FROM (
                                SELECT Rz.RZ_Code_Anbar
                                      ,UnitDecimalCount = MAX(ISNULL(Rz.Un_DecimalCount,0)){sums}
                                  FROM Full_Factor_RizFactor Rz {where}
                                 GROUP BY Rz.RZ_Code_Anbar
                       )T 
                 INNER JOIN Anbar An ON An.Code = T.RZ_Code_Anbar 
                ",
                E.StoreRialBrowsingLevel.Document => $@" 
                SELECT FactorSerial = Rz.FC_Code
                      ,FactorNumber = Rz.FC_ID
                      ,FactorDate = Rz.Fc_DateM
                      ,FactorTime = Rz.FC_InsertTime
                      ,DocumentTypeName = Rz.FT_Name
                      ,CustomerCode = Rz.FC_Code_Tarafh
                      ,CustomerName = Rz.TH_Name
                      ,StoreCode = Rz.RZ_Code_Anbar
                      ,StoreName = Rz.AN_Name
                      ,ProductCode = Rz.RZ_Code_kala
                      ,PartCode = Rz.Rz_CodePartProperty
                      ,ProductId = Rz.Ka_Shenaseh + ISNULL('-' + CAST(Rz.Rz_CodePartProperty AS varchar),'')
                      ,ProductName = ISNULL(Pr.Name, Rz.KA_Name)
                      ,UnitName = Rz.Ka_Name_unit_base
                      ,UnitDecimalCount = ISNULL(Rz.Un_DecimalCount,0)
                      ,ArticleCode = Rz.Code
                      ,Summary = Rz.Rz_Tozihat
                      ,TrackingCode = Rz.RZ_Active_No
                      ,TrackingDate = Rz.RZ_Active_Date
                      ,AmountIn = CASE WHEN Rz.FT_NoeeGardesh > 0 THEN Rz.Rz_QtyMain ELSE 0 END
                      ,AmountOut = CASE WHEN Rz.FT_NoeeGardesh < 0 THEN ABS(Rz.Rz_QtyMain) ELSE 0 END
                      ,Remained = SUM(Rz.Rz_QtyMain) OVER (ORDER BY Rz.Fc_DateM, Rz.FC_InsertTime, Rz.Code ROWS UNBOUNDED PRECEDING)
                      ,PriceIn = CASE WHEN Rz.FT_NoeeGardesh > 0 THEN Rz.Rz_GeymatTamamShodeh ELSE 0 END
                      ,PriceOut = CASE WHEN Rz.FT_NoeeGardesh < 0 THEN Rz.Rz_GeymatTamamShodeh ELSE 0 END
                      ,RialBalance = SUM(CASE WHEN Rz.FT_NoeeGardesh > 0 THEN 1 ELSE -1 END * ISNULL(Rz.Rz_GeymatTamamShodeh,0)) OVER (ORDER BY Rz.Fc_DateM, Rz.FC_InsertTime, Rz.Code ROWS UNBOUNDED PRECEDING)
                      ,[RowCount] = 1
                      ,RialRowCount = CASE WHEN ISNULL(Rz.Rz_GeymatTamamShodeh,0) > 0 THEN 1 ELSE 0 END
                      ,NoRialRowCount = CASE WHEN ISNULL(Rz.Rz_GeymatTamamShodeh,0) > 0 THEN 0 ELSE 1 END
                  FROM Full_Factor_RizFactor Rz 
                  LEFT JOIN An_PartProperty Pr ON Pr.Code = Rz.Rz_CodePartProperty {where}
                ",
                _ => $@" 
                SELECT ProductCode = Ka.Code
                      ,PartCode = T.Rz_CodePartProperty
                      ,ProductId = Ka.Shenaseh + ISNULL('-' + CAST(T.Rz_CodePartProperty AS varchar),'')
                      ,ProductName = ISNULL(Pr.Name, Ka.Name)
                      ,ProductGroupCode = Gr.Code
                      ,ProductGroupName = Gr.Name
                      ,UnitName = Un.Name
                      ,UnitDecimalCount = ISNULL(Un.DecimalCount,0)
                      ,T.[RowCount]
                      ,T.RialRowCount
                      ,T.NoRialRowCount
                      ,T.AmountIn
                      ,T.AmountOut
                      ,T.Remained
                      ,T.PriceIn
                      ,T.PriceOut
                      ,RialBalance = ISNULL(T.PriceIn,0) - ISNULL(T.PriceOut,0)
                      ,T.LastRialDate
                  FROM (
                                SELECT Rz.RZ_Code_kala
                                      ,Rz.Rz_CodePartProperty{sums}
                                  FROM Full_Factor_RizFactor Rz {where}
                                 GROUP BY Rz.RZ_Code_kala, Rz.Rz_CodePartProperty
                       )T 
                 INNER JOIN Kala Ka ON Ka.Code = T.RZ_Code_kala 
                 INNER JOIN Kala_Unit Un ON Un.Code = Ka.Unit 
                  LEFT JOIN Kala_Grp Gr ON Gr.Code = Ka.ParentCode 
                  LEFT JOIN An_PartProperty Pr ON Pr.Code = T.Rz_CodePartProperty 
                ",
            };

            // Only the condition text depends on the codes, so the caller must still bind @Year
            // and @Date, and also @BranchCode, @ProductCode, @CodePart or @StoreCode whenever the
            // matching condition was added.
            return sql;
        }

        /// <summary>
        /// Lines of the current year's store documents whose type is valued by the rial pass:
        /// with a value (rialState) or without one, and, when controlState is given, confirmed or
        /// not. Positive @ProductGroupCode and @ProductCode narrow the lines; a branch set on the
        /// login keeps that branch's lines.
        /// </summary>
        public static string GetRialProductTurnoverSql(long? productGroupCode, long? productCode, bool rialState, bool? controlState)
        {
            // Read at build time, as in GetRialiBrowsingSql. A null or 0 branch adds no condition,
            // and the nullable group and product codes behave the same way, since null > 0 is
            // false.
            long? branchCode = ConstManager.LoginInfo.BranchCode;

            // Only lines whose FT_CodeMoadel appears in v_MoadelBaFactorTypes with
            // HasManualRialAnbar = 0 and StateMojodi = 1 are kept. With rialState false, both
            // lines with a NULL value and lines with a value of 0 or below are selected, because
            // ISNULL turns NULL into 0. When controlState is null, confirmation is not tested;
            // otherwise a NULL Fc_IsSanadUpdated counts as unconfirmed. Unlike the browse queries,
            // PriceIn and PriceOut test for exactly 1 and -1, so a line with any other
            // FT_NoeeGardesh shows 0 in both columns while Price and Amount still carry its
            // values.
            string sql = $@" 
                SELECT AccDocumnetCode = Rz.CodeHsSanad
                      ,ArticleCode = Rz.Code
                      ,Summery = Rz.Rz_Tozihat
                      ,FactorSerial = Rz.FC_Code
                      ,FactorNumber = Rz.FC_ID
                      ,FactorDate = Rz.Fc_DateM
                      ,FactorTime = Rz.FC_InsertTime
                      ,Year = Rz.Fc_SalMali
                      ,IsCertain = Rz.FC_Gatee
                      ,IsConfirm = ISNULL(Rz.Fc_IsSanadUpdated,0)
                      ,UnitName = Rz.Ka_Name_unit_base
                      ,UnitCode = Rz.RZ_Code_Unit
                      ,UnitDecimalCount = Rz.Un_DecimalCount
                      ,ProductName = Rz.KA_Name
                      ,ProductId = Rz.Ka_Shenaseh
                      ,ProductCode = Rz.RZ_Code_kala
                      ,PartCode = Rz.Rz_CodePartProperty
                      ,ProductGroupCode = Rz.KA_Code_grp
                      ,StoreName = Rz.AN_Name
                      ,StoreCode = Rz.RZ_Code_Anbar
                      ,DocumentTypeName = Rz.FT_Name
                      ,DocumentTypeCode = Rz.FC_State
                      ,IsEffectInventory = Rz.FT_StateMojodi
                      ,StateInOut = Rz.FT_NoeeGardesh
                      ,DocumentTypeParentCode = Rz.FT_CodeMoadel
                      ,ShoppingCenterCode = Rz.Fc_Code_SL_Centers
                      ,TrackingCode = Rz.RZ_Active_No
                      ,TrackingDate = Rz.RZ_Active_Date
                      ,CurrencyCode = Rz.Rz_CodeArz
                      ,CustomerName = Rz.TH_Name
                      ,CustomerCode = Rz.FC_Code_Tarafh
                      ,Customer2Code = Rz.FC_Code_Tarafh2
                      ,PriceIn = CASE WHEN Rz.FT_NoeeGardesh = 1 THEN ISNULL(Rz.Rz_GeymatTamamShodeh,0) ELSE 0 END
                      ,PriceOut = CASE WHEN Rz.FT_NoeeGardesh = -1 THEN ISNULL(Rz.Rz_GeymatTamamShodeh,0) ELSE 0 END
                      ,Price = ISNULL(Rz.Rz_GeymatTamamShodeh,0)
                      ,AmountIn = CASE WHEN Rz.FT_NoeeGardesh = 1 THEN Rz.Rz_QtyMain ELSE 0 END
                      ,AmountOut = CASE WHEN Rz.FT_NoeeGardesh = -1 THEN ABS(Rz.Rz_QtyMain) ELSE 0 END
                      ,Amount = Rz.Rz_QtyMain
                  FROM Full_Factor_RizFactor Rz 
                 WHERE Rz.Rz_Salmali = @Year 
                   AND Rz.FT_StateMojodi <> 0 
                   AND NOT EXISTS (SELECT 1 FROM Kala Ks WHERE Ks.Code = Rz.RZ_Code_kala AND ISNULL(Ks.IsServices,0) = 1) 
                   AND Rz.FT_CodeMoadel IN (
                                            SELECT Code 
                                              FROM v_MoadelBaFactorTypes 
                                             WHERE HasManualRialAnbar = 0 
                                               AND StateMojodi = 1 
                                           ) 
                   {(rialState ? "AND ISNULL(Rz.Rz_GeymatTamamShodeh,0) > 0" : "AND ISNULL(Rz.Rz_GeymatTamamShodeh,0) <= 0")}
                   {(controlState == null ? "" : controlState == true ? "AND ISNULL(Rz.Fc_IsSanadUpdated,0) = 1" : "AND ISNULL(Rz.Fc_IsSanadUpdated,0) = 0")}
                   {(productGroupCode > 0 ? "AND Rz.KA_Code_grp = @ProductGroupCode" : "")}
                   {(productCode > 0 ? "AND Rz.RZ_Code_kala = @ProductCode" : "")}
                   {(branchCode > 0 ? "AND Rz.CodeOwnerShobeh = @BranchCode" : "")}
            ";

            // @Year must always be bound. @ProductGroupCode, @ProductCode and @BranchCode are
            // needed only when their condition was added to the text.
            return sql;
        }
    }
}
