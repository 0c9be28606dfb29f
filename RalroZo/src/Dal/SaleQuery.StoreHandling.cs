using System.Collections.Generic;
using System.Globalization;
using System.Text;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleQuery
    {
        /// <summary>
        /// One stock count period of the current year by @Code, with the columns of
        /// GetStoreHandlingListSql.
        /// </summary>
        public static string GetStoreHandlingSql()
        {
            string sql = GetStoreHandlingListSql() + " AND Dr.Code = @Code ";

            return sql;
        }

        /// <summary>
        /// Updates period @Code and rewrites its tags from the product list, as
        /// InsertStoreHandlingSql writes them; the products are read from @ProductCode{i} and
        /// @PartCode{i}, as UpdateStoreHandlingParam gives them. Returns @Code.
        /// </summary>
        public static string UpdateStoreHandlingSql(List<ProductCodeModel> productList)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(@"
                UPDATE An_DoreAnbargardani 
                   SET Name = @Name
                      ,CodeAnbar = @StoreCode
                      ,CodeMasool = @HandlingUserCode
                      ,DateStartM = @StartDate
                      ,EmptyTag = @EmptyTagCount
                      ,DateEndM = @EndDate
                 WHERE Code = @Code
                DELETE FROM An_Tag 
                      WHERE CodeDore = @Code
            ");

            // Each product becomes one An_Tag insert, numbered within the period, the same way
            // the insert script does.
            for (int i = 0; i < productList.Count; i++)
            {
                sb.Append(string.Format(
                    @"
                    INSERT INTO An_Tag 
                               (CodeKala
                               ,CodePartProperty
                               ,CodeDore
                               ,TagId)
                         VALUES
                               (@ProductCode{0}
                               ,@PartCode{0}
                               ,@Code
                               ,(SELECT ISNULL(MAX(TagId),0)+1 FROM An_Tag WHERE CodeDore = @Code))
                ",
                    i
                ));
            }

            sb.Append("SELECT @Code");

            return sb.ToString();
        }

        /// <summary>
        /// The values of UpdateStoreHandlingSql: @ProductCode{i} and @PartCode{i} of the i-th
        /// product; a product without a part has a NULL part.
        /// </summary>
        public static Dictionary<string, object> UpdateStoreHandlingParam(List<ProductCodeModel> productList)
        {
            var sqlParam = new Dictionary<string, object>();

            for (int i = 0; i < productList.Count; i++)
            {
                sqlParam.Add("ProductCode" + i, productList[i].ProductCode);
                sqlParam.Add("PartCode" + i, productList[i].PartCode);
            }

            return sqlParam;
        }

        /// <summary>
        /// Deletes period @Code together with its tags.
        /// </summary>
        public static string DeleteStoreHandingSql()
        {
            string sql = @" 
                DELETE FROM An_Tag 
                      WHERE CodeDore = @Code
                DELETE FROM An_DoreAnbargardani 
                      WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// Tags of period @Code with their product and barcodes. noCountingOnly keeps the tags that
        /// have neither a first nor a second count.
        /// </summary>
        public static string GetTagListSql(bool noCountingOnly)
        {
            string sql = @" 
                SELECT Tg.TagId
                      ,ProductCode = Tg.CodeKala
                      ,ProductName = ISNULL(Pr.Name, Ka.Name)
                      ,UnitName = Un.Name
                      ,ProductId = Ka.Shenaseh + ISNULL('-' + CAST(Pr.Code AS varchar),'')
                      ,StoreHandlingCode = Tg.CodeDore
                      ,FirstCounting = Tg.FirstCount
                      ,SecondCounting = Tg.SecondCount
                      ,PartCode = Tg.CodePartProperty
                      ,Barcodes = ISNULL(Pr.BarcodePart + ',', '') 
                                + ISNULL((SELECT BarCode + ',' FROM An_BarCodeKala Bc WHERE Bc.CodeKala = Tg.CodeKala FOR XML PATH('')), '')
                  FROM An_Tag Tg 
                 INNER JOIN Kala Ka ON Ka.Code = Tg.CodeKala 
                 INNER JOIN Kala_Unit Un ON Un.Code = Ka.Unit 
                  LEFT JOIN An_PartProperty Pr ON Pr.Code = Tg.CodePartProperty 
                 WHERE Tg.CodeDore = @Code 
                   " + (noCountingOnly ? "AND Tg.FirstCount IS NULL AND Tg.SecondCount IS NULL" : "") + @"
                 ORDER BY Tg.TagId 
            ";

            return sql;
        }

        /// <summary>
        /// Writes the first and second counts of the tags of period @Code. Tag numbers run within a
        /// period, so each update is limited to @Code. The counts and tags are read from
        /// @FirstCount{i}, @SecondCount{i} and @TagId{i}, as SaveTagCountingParam gives them; a
        /// null count is stored as NULL.
        /// </summary>
        public static string SaveTagCountingSql(List<TagCountingParamModel> tagCountingList)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < tagCountingList.Count; i++)
            {
                sb.Append(string.Format(
                    @" 
                    UPDATE An_Tag 
                       SET FirstCount = @FirstCount{0}
                          ,SecondCount = @SecondCount{0}
                     WHERE CodeDore = @Code 
                       AND TagId = @TagId{0}
                ",
                    i
                ));
            }

            return sb.ToString();
        }

        /// <summary>
        /// The values of SaveTagCountingSql: @FirstCount{i}, @SecondCount{i} and @TagId{i} of the
        /// i-th tag.
        /// </summary>
        public static Dictionary<string, object> SaveTagCountingParam(List<TagCountingParamModel> tagCountingList)
        {
            var sqlParam = new Dictionary<string, object>();

            for (int i = 0; i < tagCountingList.Count; i++)
            {
                sqlParam.Add("FirstCount" + i, tagCountingList[i].FirstCounting);
                sqlParam.Add("SecondCount" + i, tagCountingList[i].SecondCounting);
                sqlParam.Add("TagId" + i, tagCountingList[i].TagId);
            }

            return sqlParam;
        }

        /// <summary>
        /// Lines of the surplus document of period @Code: each product whose count is above its
        /// stock in the period's store on @InventoryDate, with the difference as the amount.
        /// </summary>
        public static string GetAddedStoreDocumentSql()
        {
            return GetStoreConflictDocumentSql(" Cn.Counted - ISNULL(Mj.Inventory,0) ");
        }

        /// <summary>
        /// Lines of the shortage document of period @Code: each product whose stock in the
        /// period's store on @InventoryDate is above its count, with the difference as the amount.
        /// </summary>
        public static string GetReducedStoreDocumentSql()
        {
            return GetStoreConflictDocumentSql(" ISNULL(Mj.Inventory,0) - Cn.Counted ");
        }

        /// <summary>
        /// Count against stock for one period, as in GetStoreHandlingDetailSql: the count of a tag
        /// is its second count, else its first count, else 0; stock is the period year's movement
        /// up to @InventoryDate. Only positive differences become lines; the currency decimal count
        /// is @CurrencyDecimalCount. difference is the expression of the amount, chosen by the caller.
        /// </summary>
        private static string GetStoreConflictDocumentSql(string difference)
        {
            string sql = string.Format(
                @" 
                SELECT * 
                  FROM (
                        SELECT [Index] = ROW_NUMBER() OVER (ORDER BY Cn.CodeKala, Cn.CodePartProperty)
                              ,CurrencyDecimalCount = @CurrencyDecimalCount
                              ,StoreCode = Dr.CodeAnbar
                              ,ProductCode = Cn.CodeKala
                              ,ProductId = Ka.Shenaseh + ISNULL('-' + CAST(Pr.Code AS varchar),'')
                              ,ProductName = ISNULL(Pr.Name, Ka.Name)
                              ,ProductTaxTypeCode = Ka.TaxType
                              ,ProductStateSerialCode = Ka.State_Serialkala
                              ,UnitCode = Ka.Unit
                              ,UnitName = Un.Name
                              ,UnitDecimalCount = Un.DecimalCount
                              ,Amount = {0}
                              ,Summery = Dr.Name
                          FROM An_DoreAnbargardani Dr 
                         INNER JOIN (
                                     SELECT CodeDore
                                           ,CodeKala
                                           ,CodePartProperty
                                           ,Counted = SUM(COALESCE(SecondCount, FirstCount, 0))
                                       FROM An_Tag 
                                      WHERE CodeDore = @Code 
                                      GROUP BY CodeDore, CodeKala, CodePartProperty
                                    ) Cn ON Cn.CodeDore = Dr.Code 
                         INNER JOIN Kala Ka ON Ka.Code = Cn.CodeKala 
                         INNER JOIN Kala_Unit Un ON Un.Code = Ka.Unit 
                          LEFT JOIN An_PartProperty Pr ON Pr.Code = Cn.CodePartProperty 
                          LEFT JOIN (
                                     SELECT Rz.SalMali
                                           ,Rz.Code_Anbar
                                           ,Rz.Code_Kala
                                           ,Rz.CodePartProperty
                                           ,Inventory = ROUND(SUM(Rz.QtyMain),4)
                                       FROM v_RizFactorLight Rz 
                                      WHERE Rz.StateMojodi = 1 
                                        AND ISNULL(Rz.IsEbtal,0) = 0 
                                        AND CAST(Rz.DateM AS date) <= @InventoryDate 
                                      GROUP BY Rz.SalMali, Rz.Code_Anbar, Rz.Code_Kala, Rz.CodePartProperty
                                    ) Mj ON Mj.SalMali = Dr.SalMali 
                                        AND Mj.Code_Anbar = Dr.CodeAnbar 
                                        AND Mj.Code_Kala = Cn.CodeKala 
                                        AND ISNULL(Mj.CodePartProperty,-1) = ISNULL(Cn.CodePartProperty,-1) 
                         WHERE Dr.Code = @Code 
                       )T 
                 WHERE Amount > 0 
                 ORDER BY [Index] 
            ",
                difference
            );

            return sql;
        }
    }
}
