/*
 * Builds SQL text for sale and stock reports and returns it without running it. Each static method
 * returns one query string. The caller binds the @ parameters and, for the hybrid report, replaces
 * the @@WhereSt marker before execution. GetProductCardexSql and GetTollOldSql read
 * ConstManager.LoginInfo while building the text and splice branch, currency-precision and year
 * values in as literals. The returned text therefore reflects the login state at the moment of the
 * call. GetSaleReportHybridBrowsingSql and GetSaleReportListSql return text that depends only on
 * their input.
 */
using RalroZo.Utils;
using Utils;
using E = RalroZo.Utils.EnumManager;

namespace RalroZo.Dal
{
    public partial class SaleQuery
    {
        /// <summary>
        /// Picks one aggregate query per SaleLevels value, and any unlisted value yields an empty
        /// string. Every amount is scaled by Rz_Zarib_Arz, which defaults to 1 when NULL. In
        /// SanadType, the net is price plus levies minus discount. For example, Rz_SumMablagh 1000,
        /// Rz_Zarib_Arz 2, Rz_Avarez 10, Rz_maliyat 20 and Rz_Takhfif_Riz 50 give SumPrice 2000,
        /// SumValueAdded 60, SumDiscount 100 and SumNetPrice 1960. The other levels split
        /// KhalesSanad by FT_CodeMoadel: 1 feeds SumPriceSale, 2 SumPricePurchase, 10
        /// SumPriceSaleRet, 13 SumPricePurchaseRet and 20 SumPricePreInvoice. A row with any other
        /// code still counts toward DocumentCount but adds 0 to every sum.
        /// </summary>
        public static string GetSaleReportHybridBrowsingSql(E.SaleLevels level)
        {
            // Every branch except the default wraps its query in SELECT * FROM (...) T, so the
            // caller can add outer filters or sorting on the English aliases instead of the raw
            // column names. Each query also contains the @@WhereSt marker immediately after WHERE
            // (1 = 1). That marker must be replaced before execution. Whatever replaces it should
            // begin with AND, or be empty, because it follows the always-true condition directly.
            // The filter sits inside the aggregate subquery, so it narrows the invoice rows being
            // summed. It never removes master rows: the LEFT JOIN keeps every type, product,
            // group, party, store, month or centre, and leaves its sums and counts NULL when
            // nothing matches. Because the subquery uses GROUP BY, a filter there must name raw
            // Full_Factor_RizFactor columns, not the outer aliases.
            string sql = level switch
            {
                E.SaleLevels.SanadType => @" 
                        SELECT * FROM (SELECT 
                            Ft.Code, 
                            Ft.Name , 
                            SumPrice = Rz.Rz_SumMablagh , 
                            SumDiscount = Rz.Takhfif_Riz , 
                            SumValueAdded = Rz.ArzehAfzode,
                            SumNetPrice = Rz. KhalesSanad, 
                            DocumentCount = Rz.CountSanad 
                        FROM FactorTypes Ft 
                        INNER JOIN v_MoadelBaFactorTypes Ty ON Ty.Code = Ft.CodeMoadel AND Ty.IsAnbar = 0 
                        LEFT JOIN (
                                    SELECT 
                                        FC_State, 
                                        Rz_SumMablagh = SUM(Rz_SumMablagh * ISNULL(Rz.Rz_Zarib_Arz, 1)), 
                                        ArzehAfzode = SUM((ISNULL(Rz_Avarez, 0) + ISNULL(Rz_maliyat, 0)) * ISNULL(Rz.Rz_Zarib_Arz, 1)), 
                                        Takhfif_Riz = SUM(Rz_Takhfif_Riz * ISNULL(Rz.Rz_Zarib_Arz, 1)), 
                                        countSanad = COUNT(DISTINCT FC_Code), 
                                        KhalesSanad = SUM(Rz_SumMablagh * ISNULL(Rz.Rz_Zarib_Arz, 1)) + SUM((ISNULL(Rz_Avarez, 0) + ISNULL(Rz_maliyat, 0)) * ISNULL(Rz.Rz_Zarib_Arz, 1)) - SUM(Rz_Takhfif_Riz * ISNULL(Rz.Rz_Zarib_Arz, 1)) 
                                    FROM Full_Factor_RizFactor Rz 
                                    WHERE (1 = 1) 
                                    @@WhereSt 
                                    GROUP BY FC_State 
                                  )Rz ON Rz.FC_State = Ft.Code ) T
                ",
                E.SaleLevels.Kala => @" 
                        SELECT * FROM ( SELECT 
                            ProductGroupCode = Gr.Code, 
                            ProductGroupName = Gr.Name, 
                            Code = Ka.Code, 
                            Ka.Name, 
                            ProductId = Shenaseh, 
                            ProductCode = Ka.Code,
                            UnitName = Un.Name,  
                            UnitDecimalCount = Un.DecimalCount,
                            DocumentCount = Rz.CountSanad,
                            SumPricePurchase = Rz.KhalesSanad_Bay,
                            SumPricePreInvoice = Rz.KhalesSanad_Pishsale,
                            SumPricePurchaseRet = Rz.KhalesSanad_RetBay,
                            SumPriceSaleRet = Rz.KhalesSanad_Retsale,
                            SumPriceSale = Rz.KhalesSanad_Sale,
                            ProductBarcode = Br.BarCode, 
                            Summary = Ka.Tozihat 
                        FROM kala Ka 
                        LEFT JOIN (
                                    SELECT 
                                        CodeKala,
                                        BarCode = MIN(BarCode)  
                                    FROM An_BarCodeKala 
                                    GROUP BY CodeKala 
                                  )Br ON Br.CodeKala = Ka.Code 
                        LEFT JOIN (
                                    SELECT 
                                        RZ_Code_kala, 
                                        countSanad = COUNT(DISTINCT FC_Code), 
                                        KhalesSanad_Sale = SUM(CASE WHEN rz.FT_CodeMoadel = 1 THEN Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_Bay = SUM(CASE WHEN rz.FT_CodeMoadel = 2 THEN Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_Retsale = SUM(CASE WHEN rz.FT_CodeMoadel = 10 THEN Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_RetBay = SUM(CASE WHEN rz.FT_CodeMoadel = 13 THEN Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_Pishsale = SUM(CASE WHEN rz.FT_CodeMoadel = 20 Then Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1) ELSE 0 END) 
                                    FROM Full_Factor_RizFactor Rz 
                                    INNER JOIN v_MoadelBaFactorTypes Ty ON Ty.Code = Rz.FT_CodeMoadel AND Ty.IsAnbar = 0 
                                    WHERE(1 = 1) 
                                    @@WhereSt 
                                    GROUP BY RZ_Code_kala 
                                  )Rz ON Rz.RZ_Code_kala = Ka.code 
                        INNER JOIN Kala_Unit Un ON Un.code = Ka.Unit 
                        LEFT JOIN Kala_Grp Gr on Gr.code = Ka.ParentCode ) T
                ",
                E.SaleLevels.GroupKala => @" 
                        SELECT * FROM ( SELECT 
                            Code = Gr.Code, 
                            Name = Gr.Name,  
                            ProductGroupCode = Gr.Code,
                            ProductGroupName = Gr.Name,
                            DocumentCount = RZ.CountSanad,
                            SumPricePurchase = RZ.KhalesSanad_Bay,
                            SumPricePreInvoice = RZ.KhalesSanad_Pishsale,
                            SumPricePurchaseRet = RZ.KhalesSanad_RetBay,
                            SumPriceSaleRet = RZ.KhalesSanad_Retsale,
                            SumPriceSale = RZ.KhalesSanad_Sale 
                        FROM Kala_Grp Gr 
                        LEFT JOIN (
                                    SELECT 
                                        KA_Code_grp, 
                                        countSanad = COUNT(DISTINCT FC_Code), 
                                        KhalesSanad_Sale = SUM(CASE WHEN Rz.FT_CodeMoadel = 1 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_Bay = SUM(CASE WHEN Rz.FT_CodeMoadel = 2 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_Retsale = SUM(CASE WHEN Rz.FT_CodeMoadel = 10 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_RetBay = SUM(CASE WHEN Rz.FT_CodeMoadel = 13 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_Pishsale = SUM(CASE WHEN Rz.FT_CodeMoadel = 20 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END) 
                                    FROM Full_Factor_RizFactor Rz 
                                    INNER JOIN v_MoadelBaFactorTypes Ty ON Ty.Code = Rz.FT_CodeMoadel AND Ty.IsAnbar = 0 
                                    where(1 = 1) 
                                    @@WhereSt 
                                    GROUP BY KA_Code_grp 
                                  )Rz ON Rz.KA_Code_grp = Gr.Code ) T
                ",
                E.SaleLevels.Account => @" 
                    SELECT * FROM (
                        SELECT Th.Code
                              ,Name = Th.Name
                              ,DocumentCount = RZ.CountSanad
                              ,SumPricePurchase = RZ.KhalesSanad_Bay
                              ,SumPricePreInvoice = RZ.KhalesSanad_Pishsale
                              ,SumPricePurchaseRet = RZ.KhalesSanad_RetBay
                              ,SumPriceSaleRet = RZ.KhalesSanad_Retsale
                              ,SumPriceSale = RZ.KhalesSanad_Sale
                              ,Summary = Th.Tozihat
                              ,CustomerGroupName = Thg.Name
                              ,NationalCode = Th.CodeMelli
                          FROM TarafH Th 
                          LEFT JOIN (
                                    SELECT 
                                        FC_Code_Tarafh, 
                                        countSanad = COUNT(DISTINCT FC_Code), 
                                        KhalesSanad_Sale = SUM(CASE WHEN Rz.FT_CodeMoadel = 1 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_Bay = SUM(CASE WHEN Rz.FT_CodeMoadel = 2 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1)  ELSE 0 END), 
                                        KhalesSanad_Retsale = SUM(CASE WHEN Rz.FT_CodeMoadel = 10 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_RetBay = SUM(CASE WHEN Rz.FT_CodeMoadel = 13 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_Pishsale = SUM(CASE WHEN Rz.FT_CodeMoadel = 20 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END) 
                                    FROM Full_Factor_RizFactor Rz 
                                    INNER JOIN v_MoadelBaFactorTypes Ty ON Ty.Code = Rz.FT_CodeMoadel AND Ty.IsAnbar = 0 
                                    WHERE(1 = 1) 
                                    @@WhereSt 
                                    GROUP BY FC_Code_Tarafh 
                                  )Rz ON Rz.FC_Code_Tarafh = Th.Code 
                          LEFT JOIN Th_TarafHGroups Thg ON Thg.Code = Th.CodeGrp
                        ) T
                ",
                E.SaleLevels.BazarYab => @" 
                        SELECT * FROM (SELECT 
                            VS.Code, 
                            Name = ISNULL(VS.Name,Space(0))+Space(1)+ISNULL(VS.Famil,Space(0)), 
                            DocumentCount = RZ.CountSanad,
                            SumPricePurchase = RZ.KhalesSanad_Bay,
                            SumPricePreInvoice = RZ.KhalesSanad_Pishsale,
                            SumPricePurchaseRet = RZ.KhalesSanad_RetBay,
                            SumPriceSaleRet = RZ.KhalesSanad_Retsale,
                            SumPriceSale = RZ.KhalesSanad_Sale, 
                            Rz.Mablagh_bazaryab 
                        FROM (
                                SELECT 
                                    Th.* 
                                FROM TarafH Th
                                INNER JOIN (SELECT DISTINCT BazarYab FROM Factor WHERE BazarYab IS NOT NULL) T ON T.BazarYab = TH.Code) VS 
                                LEFT JOIN (
                                            SELECT 
                                                FC_BazarYab, 
                                                countSanad = COUNT(DISTINCT FC_Code), 
                                                KhalesSanad_Sale = SUM(CASE WHEN rz.FT_CodeMoadel = 1 THEN Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1) ELSE 0 END ), 
                                                KhalesSanad_Bay = SUM(CASE WHEN rz.FT_CodeMoadel = 2 THEN Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1)  ELSE 0 END ), 
                                                KhalesSanad_Retsale = SUM(CASE WHEN rz.FT_CodeMoadel = 10 THEN Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                                KhalesSanad_RetBay = SUM(CASE WHEN rz.FT_CodeMoadel = 13 THEN Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1)  ELSE 0 END), 
                                                KhalesSanad_Pishsale = SUM(CASE WHEN rz.FT_CodeMoadel = 20 THEN Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                                Mablagh_bazaryab = SUM(FC_MablagBazarYab) 
                                            FROM Full_Factor_RizFactor Rz 
                                            INNER JOIN v_MoadelBaFactorTypes Ty ON ty.Code = Rz.FT_CodeMoadel AND ty.IsAnbar = 0 
                                            WHERE(1 = 1) 
                                            @@WhereSt 
                                            GROUP BY FC_BazarYab 
                                          )RZ ON RZ.FC_BazarYab = VS.Code ) T
                ",
                E.SaleLevels.Anbar => @" 
                        SELECT * FROM (SELECT 
                            An.Code, 
                            An.Name , 
                            DocumentCount = Rz.CountSanad,
                            SumPricePurchase = Rz.KhalesSanad_Bay,
                            SumPricePreInvoice = Rz.KhalesSanad_Pishsale,
                            SumPricePurchaseRet = Rz.KhalesSanad_RetBay,
                            SumPriceSaleRet = Rz.KhalesSanad_Retsale,
                            SumPriceSale = Rz.KhalesSanad_Sale ,
                            Summary =Tozih
                        FROM Anbar An 
                        LEFT JOIN (
                                    SELECT 
                                        RZ_Code_Anbar, 
                                        countSanad = COUNT(DISTINCT FC_Code), 
                                        KhalesSanad_Sale = SUM(CASE WHEN Rz.FT_CodeMoadel = 1 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_Bay = SUM(CASE WHEN Rz.FT_CodeMoadel = 2 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1)  ELSE 0 END), 
                                        KhalesSanad_Retsale = SUM(CASE WHEN Rz.FT_CodeMoadel = 10 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_RetBay = SUM(CASE WHEN Rz.FT_CodeMoadel = 13 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1)  ELSE 0 END), 
                                        KhalesSanad_Pishsale = SUM(CASE WHEN Rz.FT_CodeMoadel = 20 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1)  ELSE 0 END) 
                                    FROM Full_Factor_RizFactor Rz 
                                    INNER JOIN v_MoadelBaFactorTypes Ty ON Ty.Code = Rz.FT_CodeMoadel AND Ty.IsAnbar = 0 
                                    WHERE(1 = 1) 
                                    @@WhereSt 
                                    GROUP BY RZ_Code_Anbar 
                                  )Rz ON Rz.RZ_Code_Anbar = An.Code) T
                ",
                E.SaleLevels.Year => @" 
                        SELECT * FROM (SELECT 
                            Mo.Code, 
                            Mo.Name , 
                            DocumentCount = Rz.CountSanad,
                            SumPricePurchase = Rz.KhalesSanad_Bay,
                            SumPricePreInvoice = Rz.KhalesSanad_Pishsale,
                            SumPricePurchaseRet = Rz.KhalesSanad_RetBay,
                            SumPriceSaleRet = Rz.KhalesSanad_Retsale,
                            SumPriceSale = Rz.KhalesSanad_Sale 
                        FROM v_Gn_Month Mo 
                        LEFT JOIN (
                                    SELECT 
                                        Salmah = SUBSTRING(FC_DateF,6,2), 
                                        countSanad = COUNT(DISTINCT FC_Code), 
                                        KhalesSanad_Sale = SUM(CASE WHEN Rz.FT_CodeMoadel = 1 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_Bay = SUM(CASE WHEN Rz.FT_CodeMoadel = 2 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1)  ELSE 0 END), 
                                        KhalesSanad_Retsale = SUM(CASE WHEN Rz.FT_CodeMoadel = 10 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_RetBay = SUM(CASE WHEN Rz.FT_CodeMoadel = 13 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1)  ELSE 0 END), 
                                        KhalesSanad_Pishsale = SUM(CASE WHEN Rz.FT_CodeMoadel = 20 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END) 
                                    FROM Full_Factor_RizFactor Rz 
                                    INNER JOIN v_MoadelBaFactorTypes Ty ON Ty.Code = Rz.FT_CodeMoadel AND Ty.IsAnbar = 0 
                                    WHERE(1 = 1) 
                                    @@WhereSt 
                                    GROUP BY SUBSTRING(FC_DateF,6,2) 
                                  )Rz ON Rz.Salmah = Mo.Code ) T
                ",
                E.SaleLevels.Account2 => @" 
                        SELECT * FROM (SELECT 
                            Th.Code, 
                            Name = Th.Name, 
                            DocumentCount = Rz.CountSanad,
                            SumPricePurchase = Rz.KhalesSanad_Bay,
                            SumPricePreInvoice = Rz.KhalesSanad_Pishsale,
                            SumPricePurchaseRet = Rz.KhalesSanad_RetBay,
                            SumPriceSaleRet = Rz.KhalesSanad_Retsale,
                            SumPriceSale = Rz.KhalesSanad_Sale 
                        FROM TarafH Th 
                        LEFT JOIN (
                                    SELECT 
                                        FC_Code_Tarafh2, 
                                        CountSanad= COUNT(DISTINCT FC_Code), 
                                        KhalesSanad_Sale= SUM(CASE WHEN Rz.FT_CodeMoadel = 1 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END ), 
                                        KhalesSanad_Bay = SUM(CASE WHEN Rz.FT_CodeMoadel = 2 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END ), 
                                        KhalesSanad_Retsale = SUM(CASE WHEN Rz.FT_CodeMoadel = 10 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END ), 
                                        KhalesSanad_RetBay = SUM(CASE WHEN Rz.FT_CodeMoadel = 13 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END ), 
                                        KhalesSanad_Pishsale = SUM(CASE WHEN Rz.FT_CodeMoadel = 20 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END ) 
                                    FROM Full_Factor_RizFactor Rz 
                                    INNER JOIN v_MoadelBaFactorTypes Ty ON Ty.Code = Rz.FT_CodeMoadel AND Ty.IsAnbar = 0 
                                    WHERE(1 = 1) 
                                    @@WhereSt 
                                    GROUP BY FC_Code_Tarafh2 
                                  )Rz ON Rz.FC_Code_Tarafh2 = Th.Code) T
                ",
                E.SaleLevels.SaleCenter => @" 
                        SELECT * FROM (SELECT 
                            Mo.Code, 
                            Mo.Name,
                            DocumentCount = Rz.CountSanad,
                            SumPricePurchase = Rz.KhalesSanad_Bay,
                            SumPricePreInvoice = Rz.KhalesSanad_Pishsale,
                            SumPricePurchaseRet = Rz.KhalesSanad_RetBay,
                            SumPriceSaleRet = Rz.KhalesSanad_Retsale,
                            SumPriceSale = Rz.KhalesSanad_Sale 
                        FROM SL_Centers Mo
                        LEFT JOIN (
                                    SELECT 
                                        Fc_Code_SL_Centers, 
                                        CountSanad = COUNT(DISTINCT FC_Code), 
                                        KhalesSanad_Sale= SUM(CASE WHEN Rz.FT_CodeMoadel = 1 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_Bay = SUM(CASE WHEN Rz.FT_CodeMoadel = 2 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END),
                                        KhalesSanad_Retsale = SUM(CASE WHEN Rz.FT_CodeMoadel = 10 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END),
                                        KhalesSanad_RetBay = SUM(CASE WHEN Rz.FT_CodeMoadel = 13 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END),
                                        KhalesSanad_Pishsale = SUM(CASE WHEN Rz.FT_CodeMoadel = 20 THEN Rz.KhalesSanad * ISNULL(Rz.Rz_Zarib_Arz,1) ELSE 0 END)
                                    FROM Full_Factor_RizFactor Rz 
                                    INNER JOIN v_MoadelBaFactorTypes Ty ON Ty.Code = Rz.FT_CodeMoadel AND Ty.IsAnbar = 0 
                                    WHERE(1 = 1) 
                                    @@WhereSt 
                                    GROUP BY Fc_Code_SL_Centers 
                                  )Rz ON Rz.Fc_Code_SL_Centers = Mo.Code ) T
                ",
                E.SaleLevels.Part => @" 
		                SELECT * FROM (SELECT 
			                ProductGroupCode = Gr.Code, 
                            ProductGroupName = Gr.Name, 
                            Code = Pr.Code, 
                            Pr.Name, 
                            ProductId = Rz.Ka_Shenaseh + ISNULL('-' + CAST(Pr.Code as varchar), ''), 
                            UnitName = Un.Name,
                            UnitDecimalCount = Un.DecimalCount,
                            DocumentCount = Rz.CountSanad,
                            SumPricePurchase = Rz.KhalesSanad_Bay,
                            SumPricePreInvoice = Rz.KhalesSanad_Pishsale,
                            SumPricePurchaseRet = Rz.KhalesSanad_RetBay,
                            SumPriceSaleRet = Rz.KhalesSanad_Retsale,
                            SumPriceSale = Rz.KhalesSanad_Sale,
                            ProductBarcode = Pr.BarcodePart,
			                ProductCode = Rz.RZ_Code_kala
                        FROM An_PartProperty Pr 
                        LEFT JOIN (
				                    SELECT 
					                    Ka_Shenaseh,
					                    KA_Code_grp,
					                    KA_Unit,
					                    RZ_Code_kala, 
					                    Rz_CodePartProperty,
                                        countSanad = COUNT(DISTINCT FC_Code), 
                                        KhalesSanad_Sale = SUM(CASE WHEN rz.FT_CodeMoadel = 1 THEN Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_Bay = SUM(CASE WHEN rz.FT_CodeMoadel = 2 THEN Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_Retsale = SUM(CASE WHEN rz.FT_CodeMoadel = 10 THEN Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_RetBay = SUM(CASE WHEN rz.FT_CodeMoadel = 13 THEN Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1) ELSE 0 END), 
                                        KhalesSanad_Pishsale = SUM(CASE WHEN rz.FT_CodeMoadel = 20 Then Rz.KhalesSanad * ISNULL(rz.Rz_Zarib_Arz,1) ELSE 0 END) 
                                    FROM Full_Factor_RizFactor Rz 
                                    INNER JOIN v_MoadelBaFactorTypes Ty ON Ty.Code = Rz.FT_CodeMoadel AND Ty.IsAnbar = 0 
                                    WHERE(1 = 1) 
                                    @@WhereSt 
                                    GROUP BY Rz_CodePartProperty,Ka_Shenaseh,KA_Code_grp,KA_Unit,RZ_Code_kala  
                                  )Rz ON Rz.Rz_CodePartProperty = Pr.Code 
                        INNER JOIN Kala_Unit Un ON Un.Code = Rz.KA_Unit 
                        LEFT JOIN Kala_Grp Gr on Gr.code = Rz.KA_Code_grp ) T
                ",
                _ => "",
            };

            // An empty string comes back for a level with no branch, so the caller must check for
            // it before executing. The levels differ in which rows they keep. Kala uses INNER JOIN
            // on Kala_Unit, so a product without a matching unit is dropped, and MIN(BarCode)
            // picks a single barcode per product. BazarYab lists only TarafH rows whose code
            // appears as a non-null Factor.BazarYab, and builds Name as first and last name with
            // NULL parts turned empty. Year groups on characters 6–7 of FC_DateF, so '1402/05/10'
            // maps to month code '05'. Part joins units through the subquery's KA_Unit, so a part
            // with no matching invoice rows has no unit and does not appear.
            return sql;
        }

        /// <summary>
        /// Returns the stock ledger query for one product, optionally narrowed to a single part.
        /// The branch and year settings come from ConstManager.LoginInfo at the moment of the call.
        /// </summary>
        public static string GetProductCardexSql(long partCode)
        {
            // A null BranchCode compares as false against 0, so it takes the -1 path below.
            long? branchCode = ConstManager.LoginInfo.BranchCode;

            // The @@WhereSt marker appears in every query from GetSaleReportHybridBrowsingSql and
            // never in this one, so any caller-side text replacement has nothing to act on here.
            // The five @ parameters (@ProductId, @StoreCode, @FromDate, @ToDate and @UnitCode)
            // must be bound by the caller. The branch code and part code are spliced into the text
            // instead. A missing or non-positive branch code becomes -1, so a null BranchCode
            // still yields a numeric literal. For example, a BranchCode of 3 gives 3, while null
            // or 0 gives -1. partCode is passed through NullIf("null"), so a value matching its
            // null case is written as the SQL keyword null rather than a number. Rows are ordered
            // by the function's own Radif column under the alias __RowNo_, so the running balance
            // columns (Mandeh, MandehIn and MandehOut) are read in the order the function produced
            // them.
            string sql = $@" 
                SELECT 
                    __RowNo_= Radif,
                    StoreCode = Code_Anbar,
                    StoreName = NameAnbar,
                    ProductCode = Code_kala,
                    ProductName = NameKala,
                    ProductId = Shenaseh,
                    FactorSerial = Factor_No,
                    FactorNumber = Fc_Id,
                    FactorTime = InsertTime,
                    FactorDate = DateM,
                    IsCertain = Gatee,
                    DocumentTypeCode = [State],
                    UnitName = NameUnit,
                    UnitCode = Code_Unit, 
                    AmountIn = QtyIn,
                    AmountOut = QtyOut,
                    Amount = QtyMain,
                    DocumentTypeName = NameType,
                    DocumentTypeParentCode = CodeMoadel,
                    StateInOut = NoeeGardesh,
                    IsEffectInventory = StateMojodi,
                    Summery = Tozihat,
                    CustomerCode = Code_Tarafh,
                    CustomerName = NameTarafh,
                    [Year] = SalMali,
                    PriceIn,
                    PriceOut,
                    RemainedIn = MandehIn,
                    RemainedOut = MandehOut,
                    Remained = Mandeh,
                    TurnoverIn = GardeshIn,
                    TurnoverOut = GardeshOut,
                    CurrencyDecimalCount = {ConstManager.LoginInfo.BaseCurrencyDecimalCount}
                FROM Dbo.Fn_An_GetKardexKala(@ProductId,@StoreCode,@FromDate,@ToDate,@UnitCode,
                {(branchCode > 0 ? branchCode : -1)},{partCode.NullIf("null")})
                ORDER BY __RowNo_ ";

            // The text already contains BaseCurrencyDecimalCount, the branch literal and the part
            // literal, fixed when the method ran. If LoginInfo changes later, an earlier string is
            // not updated, so call the method again. CurrencyDecimalCount is a constant column
            // repeated on every row. It is not read from the function's output.
            return sql;
        }

        /// <summary>
        /// Lists the available report definitions for one language group.
        /// </summary>
        public static string GetSaleReportListSql()
        {
            // The first half reads from the external database and keeps its numeric codes. The
            // second half reads local tblReports rows with ISNew = 1 and appends '-1' to each
            // code. That suffix lets a caller tell which source a row came from, even when the
            // numeric codes collide. UNION ALL keeps duplicate names. Both halves must bind the
            // same @Lang value.
            string sql = @" 
                SELECT 
                    Code = CAST(Code AS varchar), 
                    Name = RepName 
                FROM [ValtelixPlusExtDbApp].dbo.Gn_tblReports 
                WHERE 
                    RepGrp IN (N'An_SanadN') 
                AND Lang = @Lang
                UNION ALL 
                SELECT 
                    Code = CAST(Code AS varchar) + N'-1', 
                    Name = RepName
                FROM tblReports 
                WHERE 
                    RepGrp In (N'An_SanadN') 
                AND Lang = @Lang
                AND ISNew = 1 ";

            // Both halves cast Code to varchar so the UNION ALL column types match, and so that
            // N'-1' can be concatenated in the second half. For example, code 12 from the external
            // table comes back as '12', while a local code 12 comes back as '12-1'. A caller that
            // parses the code must strip the suffix before treating it as a number.
            return sql;
        }

        /// <summary>
        /// Reads the default rate row for a document type, falling back to rows whose type or year
        /// is NULL.
        /// </summary>
        public static string GetTollOldSql()
        {
            // Only the first row is taken, with TOP 1 and no ORDER BY. When both a type-specific
            // row and a NULL-type row match, or both a year row and a NULL-year row match, either
            // one may be returned. The percent sign is stripped from qty. CurrentYear is spliced
            // into the text, while @DocumentTypeCode must be bound by the caller. Only rows with
            // CodeAmel = 1 are considered.
            string sql = $@" 
                SELECT TOP 1 
                    Qty = REPLACE(qty,'%',SPACE(0))  
                FROM Sl_DefaultElements 
                WHERE 
                    (CodeSanadType = @DocumentTypeCode OR CodeSanadType IS NULL) 
                AND (SalMali = {ConstManager.LoginInfo.CurrentYear} OR salmali IS NULL ) 
                AND CodeAmel = 1 ";

            // The result is one text column named Qty, since REPLACE returns a string even when
            // the stored value looks numeric. For example, a qty of '9%' comes back as '9'. When
            // no row matches the type, year and CodeAmel conditions, the query returns no rows at
            // all rather than a NULL value. CurrentYear is spliced in as written, so it reflects
            // the login state at the time of the call.
            return sql;
        }

    }
}
