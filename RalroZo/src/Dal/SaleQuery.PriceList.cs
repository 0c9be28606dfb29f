using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using RalroZo.Models;
using RalroZo.Utils;

namespace RalroZo.Dal
{
    public partial class SaleQuery
    {
        /// <summary>
        /// Price rows: one per product, part and unit of the product, with the seven price
        /// columns of Sl_PriceList (0 when there is no price row). Zero or less for a code means no
        /// filter on it. hasLastPriceIn adds the unit price of the last purchase line of the
        /// product, part and unit, with its currency.
        /// </summary>
        public static string GetPriceListSql(long productCode, long productGroupCode, long unitCode, long partCode, bool hasLastPriceIn)
        {
            string sql = @" 
                SELECT ProductId = Ka.Shenaseh + ISNULL('-' + CAST(Pr.Code AS varchar),'')
                      ,CodePart = Pr.Code
                      ,ProductGroupCode = Ka.ParentCode
                      ,ProductGroupName = Gr.Name
                      ,ProductCode = Ka.Code
                      ,ProductName = LTRIM(RTRIM(ISNULL(Pr.Name, Ka.Name)))
                      ,UnitCode = Li.CodeUnit
                      ,UnitName = Un.Name
                      ,UnitDecimalCount = ISNULL(Un.DecimalCount,0)
                      ,MainUnitCode = Ka.Unit
                      ,UnitRatio = ISNULL(Se.ZaribTabdil,1)
                      ,Price0 = ISNULL(Pl.Price0,0)
                      ,Price1 = ISNULL(Pl.Price1,0)
                      ,Price2 = ISNULL(Pl.Price2,0)
                      ,Price3 = ISNULL(Pl.Price3,0)
                      ,Price4 = ISNULL(Pl.Price4,0)
                      ,Price5 = ISNULL(Pl.Price5,0)
                      ,Price6 = ISNULL(Pl.Price6,0)
                      " + (hasLastPriceIn ? @",LastPriceIn = ISNULL(Lp.RZ_Fi,0)
                      ,LastPriceInCurrencyCode = Lp.Rz_CodeArz
                      ,LastPriceInCurrencyRate = ISNULL(Lp.Rz_Zarib_Arz,1)" : "") + @"
                  FROM Kala Ka 
                 INNER JOIN Kala_Grp Gr ON Gr.Code = Ka.ParentCode 
                 INNER JOIN LinkKala_Unit Li ON Li.CodeKala = Ka.Code 
                 INNER JOIN Kala_Unit Un ON Un.Code = Li.CodeUnit 
                  LEFT JOIN An_PartProperty Pr ON Pr.Codekala = Ka.Code 
                  LEFT JOIN V_An_KalaUnitsZarib Se ON Se.CodeKala = Ka.Code AND Se.CodeUnit = Li.CodeUnit 
                  LEFT JOIN Sl_PriceList Pl ON Pl.CodeKala = Ka.Code 
                                           AND Pl.CodeUnit = Li.CodeUnit 
                                           AND ISNULL(Pl.CodePartProperty,-1) = ISNULL(Pr.Code,-1) 
                  " + (hasLastPriceIn ? @"OUTER APPLY (
                               SELECT TOP 1 Rz.RZ_Fi
                                     ,Rz.Rz_CodeArz
                                     ,Rz.Rz_Zarib_Arz
                                 FROM Full_Factor_RizFactor Rz 
                                WHERE Rz.RZ_Code_kala = Ka.Code 
                                  AND Rz.RZ_Code_Unit = Li.CodeUnit 
                                  AND ISNULL(Rz.Rz_CodePartProperty,-1) = ISNULL(Pr.Code,-1) 
                                  AND Rz.FT_CodeMoadel = " + (int)EnumManager.DocumentTypeParentCode.Purchase + @" 
                                ORDER BY Rz.Fc_DateM DESC, Rz.FC_InsertTime DESC, Rz.FC_Code DESC
                              ) Lp " : "") + @"
                 WHERE Ka.Shenaseh IS NOT NULL 
                   " + (productCode > 0 ? "AND Ka.Code = @ProductCode" : "") + @"
                   " + (productGroupCode > 0 ? "AND Ka.ParentCode = @ProductGroupCode" : "") + @"
                   " + (unitCode > 0 ? "AND Li.CodeUnit = @UnitCode" : "") + @"
                   " + (partCode > 0 ? "AND Pr.Code = @PartCode" : "") + @"
            ";

            return sql;
        }

        /// <summary>
        /// Writes the seven prices of each product, part and unit: an existing price row is
        /// updated, otherwise one is inserted. The values are read from @ProductCode{i},
        /// @UnitCode{i}, @CodePart{i} and @Price0_{i} .. @Price6_{i}, one set per price, as
        /// SavePriceListParam gives them; a missing part is NULL.
        /// </summary>
        public static string SavePriceListSql(List<PriceParamModel> priceList)
        {
            var sb = new StringBuilder();

            for (int i = 0; i < priceList.Count; i++)
            {
                sb.Append(string.Format(@" 
                    IF EXISTS (
                               SELECT 1 
                                 FROM Sl_PriceList 
                                WHERE CodeKala = @ProductCode{0} 
                                  AND CodeUnit = @UnitCode{0} 
                                  AND ISNULL(CodePartProperty,-1) = ISNULL(@CodePart{0},-1)
                              ) 
                        UPDATE Sl_PriceList 
                           SET Price0 = @Price0_{0}
                              ,Price1 = @Price1_{0}
                              ,Price2 = @Price2_{0}
                              ,Price3 = @Price3_{0}
                              ,Price4 = @Price4_{0}
                              ,Price5 = @Price5_{0}
                              ,Price6 = @Price6_{0}
                         WHERE CodeKala = @ProductCode{0} 
                           AND CodeUnit = @UnitCode{0} 
                           AND ISNULL(CodePartProperty,-1) = ISNULL(@CodePart{0},-1)
                    ELSE 
                        INSERT INTO Sl_PriceList 
                                   (CodeKala
                                   ,CodeUnit
                                   ,CodePartProperty
                                   ,Price0
                                   ,Price1
                                   ,Price2
                                   ,Price3
                                   ,Price4
                                   ,Price5
                                   ,Price6) 
                             VALUES 
                                   (@ProductCode{0}
                                   ,@UnitCode{0}
                                   ,@CodePart{0}
                                   ,@Price0_{0}
                                   ,@Price1_{0}
                                   ,@Price2_{0}
                                   ,@Price3_{0}
                                   ,@Price4_{0}
                                   ,@Price5_{0}
                                   ,@Price6_{0}) 
                ", i));
            }

            return sb.ToString();
        }

        /// <summary>
        /// The values of SavePriceListSql: @ProductCode{i}, @UnitCode{i}, @CodePart{i} and
        /// @Price0_{i} .. @Price6_{i} of the i-th price.
        /// </summary>
        public static Dictionary<string, object> SavePriceListParam(List<PriceParamModel> priceList)
        {
            var sqlParam = new Dictionary<string, object>();

            for (int i = 0; i < priceList.Count; i++)
            {
                var price = priceList[i];
                sqlParam.Add("ProductCode" + i, price.ProductCode);
                sqlParam.Add("UnitCode" + i, price.UnitCode);
                sqlParam.Add("CodePart" + i, price.CodePart);
                sqlParam.Add("Price0_" + i, price.Price0);
                sqlParam.Add("Price1_" + i, price.Price1);
                sqlParam.Add("Price2_" + i, price.Price2);
                sqlParam.Add("Price3_" + i, price.Price3);
                sqlParam.Add("Price4_" + i, price.Price4);
                sqlParam.Add("Price5_" + i, price.Price5);
                sqlParam.Add("Price6_" + i, price.Price6);
            }

            return sqlParam;
        }

        /// <summary>
        /// Copies price column Price{fromPriceList} into Price{toPriceList}, changed by @Value
        /// percent (isPercent) or by @Value as an amount, rounded to @DecimalCount decimals. A
        /// positive product or group code limits the rows to @ProductCode or @GroupCode. The two
        /// list numbers must be 0 to 6; they name the columns.
        /// </summary>
        public static string CopyPriceListSql(int fromPriceList, int toPriceList, bool isPercent, long productCode, long groupCode)
        {
            string source = "ISNULL(Pl.Price" + fromPriceList + ",0)";

            string sql = @" 
                UPDATE Pl 
                   SET Price" + toPriceList + @" = ROUND(" + (isPercent ? source + " + " + source + " * @Value / 100" : source + " + @Value") + @", @DecimalCount) 
                  FROM Sl_PriceList Pl 
                 INNER JOIN Kala Ka ON Ka.Code = Pl.CodeKala 
                 WHERE (1=1) 
                   " + (productCode > 0 ? "AND Pl.CodeKala = @ProductCode" : "") + @"
                   " + (groupCode > 0 ? "AND Ka.ParentCode = @GroupCode" : "") + @"
            ";

            return sql;
        }
    }
}
