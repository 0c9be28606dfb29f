/*
 * Builds T-SQL text for product records: one group of methods writes a product, its secondary
 * units and its parts, or deletes it, and another reads product lists, barcodes, taxes, discounts,
 * unit prices and stock. Every method is static and only returns a string; the caller runs it and
 * must bind every named parameter the text uses, including index-suffixed ones such as @Name0 or
 * @Ratio1. Optional filters are added as text according to the arguments. A few methods also write
 * values into the text when it is built, taken from ConstManager.LoginInfo (fiscal year, branch
 * code) or TextManager (labels).
 */
using RalroZo.Models;
using RalroZo.Utils;
using System;
using System.Collections.Generic;
using System.Text;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleQuery
    {
            public static string InsertProductUnitSql(long secondUnitCount)
            {
                StringBuilder sql = new StringBuilder();
                // With a count of 2, this gives blocks for @SecondUnitCode0/@Ratio0 and
                // @SecondUnitCode1/@Ratio1.
                for (int i = 0; i < secondUnitCount; i++)
                {
                    // The T-SQL IF has no BEGIN/END, so it guards only the LinkKala_Unit insert.
                    // The DELETE and INSERT on An_SecondarykalaUnits always run, which replaces an
                    // existing row for the same product and unit instead of adding a duplicate.
                    // IsMakus is always written as 1 and CanChangeZarib as 0.
                    sql.Append($@" 
                    IF (
                        SELECT COUNT(*) 
                          FROM LinkKala_Unit 
                         WHERE CodeKala = @Code 
                           AND CodeUnit = @SecondUnitCode{i} 
                       ) = 0 
                       INSERT INTO LinkKala_Unit 
                                  (CodeKala
                                  ,CodeUnit) 
                            VALUES 
                                  (@Code
                                  ,@SecondUnitCode{i})  
                       DELETE FROM An_SecondarykalaUnits 
                             WHERE CodeKala = @Code 
                               AND CodeUnit = @SecondUnitCode{i}
                       INSERT INTO An_SecondarykalaUnits
                                  (CodeKala
                                  ,CodeBaseUnit
                                  ,CodeUnit
                                  ,IsMakus
                                  ,Zarib_User
                                  ,CanChangeZarib)
                            VALUES
                                  (@Code
                                  ,@UnitCode
                                  ,@SecondUnitCode{i}
                                  ,1
                                  ,@Ratio{i}
                                  ,0)
                ");
                }
                return sql.ToString();
            }

            public static string InsertProductPartPropertySql(ProductPartPropertyName productPartPropertyName)
            {
                StringBuilder sql = new StringBuilder();
                // @PropertyNameList must hold the codes of the parts to keep. Price rows are
                // deleted before the parts, because the price delete finds its rows through the
                // part table. Parts referenced in RizFactor are kept in both deletes. With an
                // empty part list, the NOT IN is left out, so every unreferenced part of the
                // product is removed. @CodePart is declared once here so each insert block below
                // can reuse it.
                sql.Append(@" 
                DECLARE @CodePart bigint 
                DELETE Li   
                  FROM An_PartProperty Pr 
                 INNER JOIN Sl_PriceList Li ON Li.CodePartProperty = Pr.Code  
                  LEFT JOIN RizFactor Rz ON Rz.CodePartProperty = Pr.Code 
                 WHERE Pr.Codekala = @Code
                      " + (productPartPropertyName.ProductPartProperty.Count > 0 ? @"AND Pr.Code NOT IN @PropertyNameList " : "") + @"
                   AND Rz.CodePartProperty IS NULL 
                DELETE Pr 
                  FROM An_PartProperty Pr 
                  LEFT JOIN RizFactor Rz ON Rz.CodePartProperty = Pr.Code 
                 WHERE Pr.Codekala = @Code 
                      " + (productPartPropertyName.ProductPartProperty.Count > 0 ? @"AND Pr.Code NOT IN @PropertyNameList " : "") + @" 
                   AND Rz.CodePartProperty IS NULL 
            ");

                // When all five names are empty, only the delete runs, so existing part rows are
                // kept and nothing is added.
                if (productPartPropertyName.NameProperty01.IsEmpty() && productPartPropertyName.NameProperty02.IsEmpty() && productPartPropertyName.NameProperty03.IsEmpty() && 
                     productPartPropertyName.NameProperty04.IsEmpty() && productPartPropertyName.NameProperty05.IsEmpty())
                    return sql.ToString();

                // With parts present, the names row is updated if one exists for the product and
                // inserted if not. With no parts, any names row is deleted, even when names were
                // supplied.
                if (productPartPropertyName.ProductPartProperty.Count > 0)
                {
                    sql.Append($@" 
                    IF (
                        SELECT COUNT(*) 
                          FROM An_PartPropertyName 
                         WHERE CodeKala = @Code 
                       ) > 0 
                       UPDATE An_PartPropertyName 
                          SET NameProperty01= @NameProperty01
                             ,NameProperty02= @NameProperty02
                             ,NameProperty03= @NameProperty03
                             ,NameProperty04= @NameProperty04
                             ,NameProperty05= @NameProperty05
                        WHERE CodeKala= @Code 
                    ELSE 
                        INSERT INTO An_PartPropertyName 
                                   (CodeKala
                                   ,NameProperty01
                                   ,NameProperty02
                                   ,NameProperty03
                                   ,NameProperty04
                                   ,NameProperty05)
                             VALUES
                                   (@Code
                                   ,@NameProperty01
                                   ,@NameProperty02
                                   ,@NameProperty03
                                   ,@NameProperty04
                                   ,@NameProperty05)
                ");
                }
                else
                {
                    // Reached only when at least one name is non-empty but the part list is empty.
                    sql.Append(@"
                    DELETE FROM An_PartPropertyName 
                          WHERE CodeKala = @Code 
                ");
                }

                // A positive Code updates the existing part and its price. Zero or less inserts a
                // new part, and SCOPE_IDENTITY links a new price row to it. Parameters are
                // suffixed with the index i, for example @Name0 and @Name1.
                for (int i = 0; i < productPartPropertyName.ProductPartProperty.Count; i++)
                {
                    // A Code of 0 means the part is new and will be inserted.
                    if (productPartPropertyName.ProductPartProperty[i].Code > 0)
                        sql.Append($@" 
                        UPDATE An_PartProperty 
                           SET Name =@Name{i}
                              ,Codekala = @Code
                              ,BarcodePart= @BarcodePart{i}
                              ,Property01 = @Property01{i}
                              ,Property02 = @Property02{i}
                              ,Property03 = @Property03{i}
                              ,Property04 = @Property04{i}
                              ,Property05 = @Property05{i}
                              ,Color01 = @Color01{i}
                              ,Color02 = @Color02{i}
                              ,Color03 = @Color03{i}
                              ,Color04 = @Color04{i}
                              ,Color05 = @Color05{i}
                         WHERE Code = @Code{i}
                        UPDATE Sl_PriceList 
                           SET Price0= @SalePrice{i} 
                         WHERE CodePartProperty=@Code{i}
                    ");
                    else
                        sql.Append($@" 
                        INSERT INTO An_PartProperty
                                   (Name
                                   ,Codekala
                                   ,BarcodePart
                                   ,Property01
                                   ,Property02
                                   ,Property03
                                   ,Property04
                                   ,Property05
                                   ,Color01
                                   ,Color02
                                   ,Color03
                                   ,Color04
                                   ,Color05)
                             VALUES
                                   (@Name{i}
                                   ,@Code
                                   ,@BarcodePart{i}
                                   ,@Property01{i}
                                   ,@Property02{i}
                                   ,@Property03{i}
                                   ,@Property04{i}
                                   ,@Property05{i}
                                   ,@Color01{i}
                                   ,@Color02{i}
                                   ,@Color03{i}
                                   ,@Color04{i}
                                   ,@Color05{i})
                        SET @CodePart=SCOPE_IDENTITY() 
                        INSERT INTO Sl_PriceList
                                   (CodeKala
                                   ,CodeUnit
                                   ,Price0
                                   ,Price1
                                   ,Price2
                                   ,Price3
                                   ,Price4
                                   ,Price5
                                   ,Price6
                                   ,CodePartProperty)
                             VALUES
                                   (@Code
                                   ,@UnitCode
                                   ,@SalePrice{i}
                                   ,0,0,0,0,0,0
                                   ,@CodePart) 
                    ");
                }

                // Each part at index i needs @Code{i}, @Name{i}, @BarcodePart{i}, @Property01{i}
                // to @Property05{i}, @Color01{i} to @Color05{i} and @SalePrice{i} bound by the
                // caller.
                return sql.ToString();
            }

            /// <summary>
            /// An empty id sets Shenaseh to one more than the largest numeric Shenaseh. For
            /// example, 41 becomes 42, and with no numeric values it becomes 1. When hasPicThumb is
            /// false, PicThumb is set to NULL rather than left unchanged.
            /// </summary>
            public static string UpdateProductSql(string id, bool hasPicThumb)
            {
                // In the generated Shenaseh, the CASE keeps only values made entirely of digits,
                // so MAX skips mixed values such as 'A12', and ISNULL turns an empty result into 0
                // before the +1. The subquery reads Kala inside the same UPDATE. Every other
                // column is always overwritten from its parameter, so the caller must supply all
                // of them.
                string sql = @" 
                UPDATE KALA 
                   SET Shenaseh= " + (id.IsEmpty() ? @" (SELECT ISNULL(MAX(CAST(CASE WHEN Shenaseh NOT LIKE '%[^0-9]%' THEN Shenaseh END As bigint)),0)+1 FROM Kala WHERE ISNUMERIC(Shenaseh)=1 ) " : "@Id") +@"
                      ,ParentCode= @CodeGroup
                      ,Name= @Name
                      ,Made= @Made
                      ,CanSale= @CanSale
                      ,Model= @Model
                      ,Sefaresh_Min = @OrderCountDefault
                      ,Sefaresh_Max = @OrderCountMax
                      ,Sefaresh_Sagf= @OrderCountAlarm
                      ,BuyPrice = @BuyPrice
                      ,Unit= @UnitCode
                      ,Tozihat= @Summery
                      ,IsServices= @IsServices
                      ,BarcodeType = @BarcodeType
                      ,State_Serialkala= @StateSerial
                      ,Gafaseh = @Shelf
                      ,TaxType = @TaxTypeCode
                      ,CodeMoein = @MoainCode
                      ,CodeTafsili= @TafsilCode
                      ,CodeProject = @ProjectCode
                      ,CodeMHazineh= @CostCenterCode
                      ,IsInEshop= @IsInEShop
                      ,TaxInPrice= @TaxInPrice
                      ,PicThumb=" + (hasPicThumb ? "@PicThumb" : "NULL") + @"
                      ,FinanceGroup =  @FinanceGroup
                      ,CanReturn = @CanReturn
                 WHERE Code= @Code
            ";
                // hasPicThumb decides whether @PicThumb has to be bound.
                return sql;
            }

            public static string DeleteProductSql()
            {
                // Rows that point to the product are deleted before the Kala row. An_PartProperty
                // is deleted after Sl_PriceList, whose rows may refer to parts. Every statement is
                // keyed only by @Code.
                string sql = @" 
                DELETE FROM LinkKala_Unit         
                      WHERE CodeKala = @Code
                DELETE FROM An_BarCodeKala
                      WHERE CodeKala = @Code 
                DELETE FROM Sl_PriceList          
                      WHERE CodeKala = @Code 
                DELETE FROM An_MarketKalaList
                      WHERE CodeKala = @Code 
                DELETE FROM An_linkKalaAnbar      
                      WHERE codekala = @Code 
                DELETE FROM An_SecondarykalaUnits 
                      WHERE CodeKala = @Code 
                DELETE FROM An_PartPropertyName 
                      WHERE CodeKala = @Code 
                DELETE FROM An_PartProperty 
                      WHERE CodeKala = @Code 
                DELETE FROM Kala             
                      WHERE Code = @Code 
            ";
                // The text has no check on other tables such as invoice rows.
                return sql;
            }

            /// <summary>
            /// The left join gives one row per part, or one row with a null CodePart when the
            /// product has no parts. For parts, Id gets a dash and the part code appended, for
            /// example 1005-7.
            /// </summary>
            public static string GetProductGroupedByPropertyListSql(long productGroupCode)
            {
                // The inner joins drop products whose group or base unit row is missing. A part's
                // name is used when present; otherwise the product name is used, trimmed on both
                // sides. WHERE (1 = 1) lets the optional group filter be appended with AND. A
                // productGroupCode of 0 or less lists products of every group.
                var sqlList = $@" 
                SELECT Ka.[Code]
                      ,Id = Shenaseh + ISNULL('-'+CAST(PR.Code as varchar),'')
                      ,Name = LTRIM(RTRIM(ISNULL(PR.Name, KA.Name)))
                      ,CodePart = Pr.Code
                      ,GroupCode = G.Code
                      ,GroupName = G.Name
                      ,UnitCode = Ka.Unit
                      ,UnitName = Un.Name
                  FROM Kala Ka 
                 INNER JOIN Kala_Grp G ON G.Code = Ka.ParentCode 
                 INNER JOIN Kala_Unit Un ON Ka.Unit = Un.Code
                  LEFT JOIN An_PartProperty Pr ON Pr.Codekala = Ka.Code 
                 WHERE (1 = 1) 
                   AND shenaseh IS NOT NULL  
                   " + (productGroupCode > 0 ? "AND Ka.ParentCode = @ProductGroupCode": "") + @"
            ";
                // @ProductGroupCode is needed only when productGroupCode is positive.
                return sqlList;
            }

            /// <summary>
            /// UNION removes duplicate rows. Part barcodes use the same Shenaseh-partCode id form.
            /// </summary>
            public static string GetBarcodeListSql()
            {
                // The first branch lists product barcodes and the second lists part barcodes, with
                // parts whose BarcodePart is NULL skipped. Both branches inner join Kala_Grp, so
                // products without a group row give no barcodes.
                string sqlList = @" 
                SELECT ProductCode = CodeKala
                      ,Barcode = Barcode
                      ,ProductId = Shenaseh 
                  FROM An_BarCodeKala T1 
                 INNER JOIN Kala T2 ON T1.CodeKala = T2.Code 
                 INNER JOIN Kala_Grp Kg ON Kg.Code = T2.ParentCode
                 UNION 
                SELECT ProductCode = CodeKala
                      ,Barcode = BarcodePart
                      ,ProductId = Shenaseh + '-' + CAST(T1.Code as nvarchar) 
                  FROM An_PartProperty T1 
                 INNER JOIN Kala T2 ON T1.CodeKala = T2.Code 
                 INNER JOIN Kala_Grp Kg ON Kg.Code = T2.ParentCode
                 WHERE NOT BarcodePart IS NULL 
            ";
                return sqlList;
            }

            public static string GetProductTaxSql(long? documentTypeCode = null, DateTime? date = null)
            {
                // The fiscal year is written into the text at {4} and {6}, not bound as a
                // parameter.
                var year = ConstManager.LoginInfo.CurrentYear;

                // For each product, Tax and Toll come from the detail tax of its tax type (El)
                // when one matches. Otherwise they come from Am, which joins only products with
                // TaxType 2. With a date, {0} keeps details starting on or before @Date, and {1}
                // keeps rank 1, which is the latest FromDate, with ties going to the highest code.
                // Without a date, every detail row joins, so a product can appear several times.
                // In Am, the '%' is stripped from Qty before the cast, so '9%' gives 9. CodeAmel 1
                // feeds Avarez and 2 feeds Maleyat, and a missing value becomes 0. The descending
                // ORDER BY puts NULL last in SQL Server, so rows for the given document type and
                // year win over general ones.
                var sqlList = string.Format(@"
                SELECT ProductCode = Ka.Code
                      ,ProductName=Ka.Name
                      ,TaxTypeCode=Ka.TaxType
                      ,ProductId= Ka.Shenaseh
                      ,Tax = ISNULL(El.TaxValue, Am.Maleyat)
                      ,Toll = ISNULL(El.TollValue, Am.Avarez)
                      ,El.CodeFactorType
	                  ,El.FromDate
                  FROM Kala Ka 
                  LEFT JOIN (
                             SELECT Tx.Name
                                   ,Codekala = ka.Code
                                   ,Dt.TaxValue
                                   ,Dt.TollValue
                                   ,Dt.CodeSl_Tax
                                   ,Li.CodeFactorType
									,FromDate
                               FROM Kala Ka 
                              INNER JOIN Sl_Tax Tx ON Ka.TaxType = Tx.Code 
                              INNER JOIN(
                                         SELECT C = RANK() OVER(PARTITION BY CodeSl_Tax ORDER BY FromDate DESC, code DESC)
                                               ,TaxValue
                                               ,TollValue
                                               ,CodeSl_Tax
                                               ,FromDate
                                           FROM Sl_DetailTax 
                                          WHERE 1=1
                                                {0}
                                        )Dt ON Dt.CodeSl_Tax = Tx.Code 
                                               {1} 
                              INNER JOIN Sl_LinkTaxFacorType Li ON Li.CodeSl_Tax = Tx.Code 
                                                                   {2}
                            )El ON El.codekala = Ka.Code 
                  LEFT JOIN (
                             SELECT codetaxType = 2
                                   ,Avarez = ISNULL((
                                                     SELECT TOP 1 CAST(REPLACE(Qty, '%', SPACE(0)) as float) 
                                                       FROM Sl_DefaultElements 
                                                      WHERE 1=1
                                                            {3} 
                                                        AND (SalMali = {4} OR salmali IS NULL) 
                                                        AND CodeAmel = 1 
                                                      ORDER BY CodeSanadType DESC, SalMali DESC 
                                                   ),0)
                                   ,Maleyat = ISNULL((
                                                      SELECT TOP 1 CAST(REPLACE(Qty, '%', Space(0)) as float) 
                                                        FROM Sl_DefaultElements 
                                                       WHERE 1=1
                                                             {5} 
                                                         AND (SalMali = {6} OR salmali IS NULL) 
                                                         AND CodeAmel = 2 
                                                       ORDER BY CodeSanadType DESC, SalMali DESC 
                                                    ),0) 
                            ) Am ON Am.codetaxType = Ka.TaxType 
            ", date == null ? "" : " AND CAST(FromDate as Date) <= @Date ", date == null ? "" : " AND C = 1 ", 
                     documentTypeCode.ToLong() <= 0 ? "" : " AND Li.CodeFactorType = @DocumentTypeCode ",
                     documentTypeCode.ToLong() <= 0 ? "" : " AND (CodeSanadType = @DocumentTypeCode or CodeSanadType IS NULL) ",
                     year,
                     documentTypeCode.ToLong() <= 0 ? "" : " AND (CodeSanadType = @DocumentTypeCode OR CodeSanadType IS NULL) ",
                     year);

                // documentTypeCode.ToLong() of 0 or less leaves out {2}, {3} and {5}, so taxes of
                // every document type join.
                return sqlList;
            }

            public static string GetProductTakhfifSql(long priceListCode)
            {
                // Lists active discount rows whose window covers @Date, comparing at date
                // precision and including both ends. A NULL IsActive counts as inactive. A
                // negative priceListCode drops the price list type filter, while 0 or more is
                // matched as a substring of PriceListType. ProductName uses the part name when the
                // row names a part. Rows are ordered by start date, then by Priority.
                var sqlList = @" 
                SELECT CodePart = Rz.CodePartProperty
                      ,Name= Tf.Name
                      ,Tf.Code
                      ,FromDate = Tf.AzDateM
                      ,ToDate = Tf.TaDateM
                      ,IsRequired = Tf.IsElzam
                      ,ProductCode = Rz.CodeKala
                      ,ProductName = LTRIM(RTRIM(ISNULL(Pr.Name, Ka.Name)))
                      ,Discount = Rz.TakhfifAmount
                      ,DiscountType = Rz.TakhfifType 
                  FROM Sl_KalaList Rz 
                 INNER JOIN Sl_TakhfifList Tf ON Tf.Code = Rz.CodeListTakhfif 
                 INNER JOIN Kala Ka ON Ka.Code = Rz.CodeKala
                  LEFT JOIN An_PartProperty Pr ON Pr.Code = Rz.CodePartProperty 
                 WHERE ISNULL(Tf.IsActive,0) = 1 
                       " + (priceListCode >= 0 ? "AND Tf.PriceListType LIKE '%" + priceListCode + "%'" : "") + @"
                   AND CAST(Tf.AzDateM as date) <= @Date 
                   AND CAST(Tf.TaDateM as date) >= @Date 
                 ORDER BY Tf.AzDateM , Tf.Priority 
            ";
                // @Date must always be bound.
                return sqlList;
            }

            /// <summary>
            /// A negative price list code becomes 0, so the column read is Price0. For input
            /// documents the buy price is used instead of a price column.
            /// </summary>
            public static string GetProductUnitPriceListSql(long priceListCode, bool isInput, long productCode)
            {

                // After this step, only codes of 0 or more reach the column name below.
                if (priceListCode < 0) priceListCode = 0;

                // The price column name is built from the code: 3 reads P.Price3 and -1 reads
                // P.Price0. Prices are joined on product and unit only, so a unit with several
                // price rows, one per part, gives one row each. A unit with no price row gives a
                // NULL Price on output documents. Ratio is the unit's conversion factor from
                // An_SecondarykalaUnits. A productCode of 0 or less lists units of all products.
                var sqlList = @" 
                SELECT ProductCode = K.CodeKala
                      ,UnitCode = K.CodeUnit
                      ,UnitName = U.[Name]
                      ,CodePart = P.CodePartProperty
                      ,Ratio = K.ZaribTabdil
                      ,Price = " + (isInput ? "Ka.BuyPrice" : "P.Price" + priceListCode.ToString()) + @"
                      ,UnitDecimalCount = U.DecimalCount
                  FROM AN_SecondaryKalaUnits K  
                 INNER JOIN Kala_Unit U ON U.Code = K.CodeUnit  
                  LEFT JOIN Sl_PriceList P ON P.CodeKala = K.CodeKala AND K.CodeUnit = P.CodeUnit 
                 INNER JOIN kala Ka ON Ka.Code = K.CodeKala 
                 " + (productCode > 0 ? "WHERE K.CodeKala = @ProductCode" : "") + @"
            ";

                return sqlList;
            }

            /// <summary>
            /// Stock is the sum of quantity times NoeeGardesh per serial number. A missing quantity
            /// counts as 0.
            /// </summary>
            public static string GetProductInventoryByIdSql(string productId, long partCode)
            {
                // @Year, @StoreCode and @StateSerial are always needed. @ProductId is needed when
                // productId is not empty, and @PartCode when partCode is positive. Grouping by
                // serial number and part gives one row per serial per part. For example, two
                // movements of quantity 1 with NoeeGardesh 1 and -1 sum to 0.
                var sqlList = @" 
                SELECT SerialNumber = SerialNo
                      ,ProductId = Ka.shenaseh + ISNULL('-' + CAST(Se.CodePartProperty as varchar),'')
                      ,Count = SUM(ISNULL(Qty,0) * NoeeGardesh) 
                  FROM V_An_SerialKala Se 
                 INNER JOIN Kala Ka ON Ka.Code = Se.Code_kala 
                 WHERE SalMali = @Year
                   AND StateMojodi = 1 
                   AND Code_Anbar = @StoreCode
                   AND State_Serialkala = @StateSerial
                   " + (productId.IsNotEmpty() ? "AND Ka.Shenaseh = @ProductId" : "") + @"
                   " + (partCode > 0 ? " AND Se.CodePartProperty = @PartCode" : "") + @"
                 GROUP BY SerialNo,Ka.shenaseh,Se.CodePartProperty
            ";

                return sqlList;
            }

            /// <summary>
            /// The fiscal year is written into the text from the login info, not passed as a
            /// parameter.
            /// </summary>
            public static string GetProductInventoryBySerialSql()
            {
                var year = ConstManager.LoginInfo.CurrentYear;
                // Sums movements of one serial number in @storeCode for the current year, giving
                // one row per product Shenaseh that carries it. Unlike the id-based query above,
                // this result is not split by part.
                var sqlList = string.Format(@" 
                SELECT ProductId = Ka.Shenaseh
                      ,Count = SUM(ISNULL(Qty,0) * NoeeGardesh) 
                  FROM V_An_SerialKala Se 
                 INNER JOIN Kala Ka ON Ka.Code = Se.Code_kala
                 WHERE SalMali = {0}
                   AND StateMojodi = 1 
                   AND Se.SerialNo = @SerialNumber 
                   AND Code_Anbar = @storeCode
                 GROUP BY Ka.Shenaseh 
            ", year);
                return sqlList;
            }

            /// <summary>
            /// fields is put into the select list verbatim. With a positive branch code, only
            /// products linked to a store of that branch are kept. Label texts come from
            /// TextManager at build time.
            /// </summary>
            public static string GetProductListSql(bool picThumb = false, string fields = "*")
            {
                // Read when the text is built, so the branch filter follows the login that is
                // current then.
                var branchCode = ConstManager.LoginInfo.BranchCode;
                // Selecting from the derived table T lets fields use the aliased names, such as Id
                // or SalePrice, and lets the branch filter below refer to Code. SalePrice and
                // Price both come from the price row for the product's base unit that has no part.
                // BarcodeString joins each barcode followed by a comma through FOR XML PATH(''),
                // so barcodes A and B give 'A,B,', and no barcodes give NULL. TextManager labels
                // are placed inside N'...' literals. K.PicThumb is added only when picThumb is
                // true.
                var sqlList = @" 
                SELECT " + fields + @" 
                  FROM (
                        SELECT K.Code
                              ,CodeGroup = K.ParentCode
                              ,K.Name
                              ,UnitCode = K.Unit
                              ,K.Made
                              ,K.Model
                              ,Shelf = K.Gafaseh
                              ,OrderCountAlarm = K.Sefaresh_Sagf
                              ,OrderCountDefault = K.Sefaresh_Min
                              ,OrderCountMax = K.Sefaresh_Max
                              ,Summery = K.Tozihat
                              ,K.CanSale
                              ,CanReturn = ISNULL(K.CanReturn,1)
                              ,IsInEShop = K.IsInEshop
                              ,K.BarcodeType
                              ,Id = K.Shenaseh
                              ,BuyPrice = ISNULL(K.BuyPrice,0)
                              ,SalePrice = PR.Price0
                              ,K.IsServices
                              ,StateSerial = State_Serialkala
                              ,StateSerialName = CASE 
                                                    WHEN State_Serialkala = 1 THEN N'" + TextManager.GetInstance().Serial + @"' 
                                                    ELSE N'" + TextManager.GetInstance().NoTracking + @"' 
                                                 END
                              ,MoainCode = K.CodeMoein
                              ,TafsilCode = K.CodeTafsili
                              ,ProjectCode = K.CodeProject
                              ,CostCenterCode = K.CodeMHazineh
                              ,TaxTypeCode = K.TaxType
                              ,TaxInPrice = K.TaxInPrice
                              ,UnitName = U.Name
                              ,UnitDecimalCount = U.DecimalCount
                              ,NameGroup = G.FullNamePath
                              ,Price = Price0
                              ,BarcodeString = (SELECT BarCode + CHAR(44) From An_BarCodeKala WHERE CodeKala = K.Code for xml path(''))
                              ,HasPicThumb = CASE WHEN K.PicThumb IS NULL THEN 0 ELSE 1 END
                              ,FinanceGroup
                              ,TaxTypeName = CASE 
                                                WHEN K.TaxType = 1 THEN N'" + TextManager.GetInstance().NoAddedValue + @"'  
                                                WHEN K.TaxType = 2 THEN N'" + TextManager.GetInstance().HasAddedValue + @"' 
                                                ELSE Tx.Name 
                                             END
                              ,BarcodeTypeName = CASE 
                                                    WHEN BarcodeType = 1 THEN N'" + TextManager.GetInstance().WeightBarcode + @"'
                                                    WHEN BarcodeType = 2 THEN N'" + TextManager.GetInstance().NumberBarcode + @"'
                                                    ELSE N'" + TextManager.GetInstance().InActive + @"' 
                                                 END
                              " + (picThumb ? ",K.PicThumb" : "") + @"
                          FROM Kala K 
                         INNER JOIN Kala_Unit U ON U.Code = K.Unit 
                          LEFT JOIN Kala_Grp G on G.Code = K.ParentCode 
                          LEFT JOIN Sl_PriceList Pr ON Pr.CodeKala = K.Code AND Pr.CodeUnit = K.Unit AND Pr.CodePartProperty IS NULL  
                          LEFT JOIN Sl_Tax Tx ON Tx.Code = K.TaxType
                         WHERE Shenaseh IS NOT NULL 
                      )T
                ";

                // branchCode is nullable, so it is checked for null before the positive test.
                if (branchCode != null && branchCode > 0)
                {
                    // Appended after the closing T, so this WHERE filters the outer query.
                    sqlList += @" 
                    WHERE Code IN (
                                   SELECT L.Codekala 
                                     FROM An_linkKalaAnbar L 
                                    INNER JOIN Anbar A ON A.Code = L.CodeAnbar  
                                    WHERE A.CodeShobeh= @BranchCode
                                  )
                ";
                }

                // @BranchCode is needed only when the login has a positive branch code.
                return sqlList;
            }

            /// <summary>
            /// When storeCode is given, a product also passes if the store has IsAllKalacredit set.
            /// Services are excluded unless service is true.
            /// </summary>
            public static string GetProductItemsSql(
                long productGroupCode,
                bool service,
                long? storeCode)
            {
                var branchCode = ConstManager.LoginInfo.BranchCode;
                // Builds the text in steps: the base SELECT and group join, then the optional
                // store joins, then the WHERE, then an optional branch filter.
                var sqlList = @" 
                SELECT K.Code
                      ,K.Name
                      ,Id = K.shenaseh
                      ,GroupCode = K.ParentCode
                      ,GroupName = G.name 
                  FROM Kala K 
                  LEFT JOIN Kala_Grp G On G.Code = K.ParentCode
            ";
                // The store is joined with INNER JOIN on @StoreCode, so an unknown store code
                // returns no rows. The link table is LEFT joined so unlinked products can still
                // pass through IsAllKalacredit.
                if (storeCode != null)
                {
                    // Any non-null storeCode, including 0, adds these joins and requires
                    // @StoreCode.
                    sqlList += @" 
                    INNER JOIN Anbar An ON 1=1 AND An.Code = @StoreCode
                    LEFT JOIN An_linkKalaAnbar Li ON Li.Codekala = K.Code AND Li.CodeAnbar = An.Code 
                ";
                }
                // This WHERE must come after the optional store joins, and the branch filter below
                // is appended to it with AND.
                sqlList += @" 
                    WHERE K.shenaseh IS NOT NULL 
                          " + (storeCode != null ? "AND (Li.CodeAnbar = @StoreCode OR ISNULL(An.IsAllKalacredit,0) = 1  )" : "") + @"
                          " + (!service ? "AND ISNULL(K.IsServices,0) = 0" : "") + @"
                          " + (productGroupCode > 0 ? "AND K.ParentCode = @ProductGroupCode" : "") + @"
            ";
                // The login branch filter is applied on top of the store filter.
                if (branchCode != null && branchCode > 0)
                {
                    // This only narrows the rows, since it starts with AND after the WHERE above.
                    sqlList += @" 
                    AND K.Code IN (
                                    SELECT L.Codekala 
                                      FROM An_linkKalaAnbar L 
                                     INNER JOIN Anbar A On A.Code = L.CodeAnbar  
                                     WHERE A.CodeShobeh = @BranchCode
                                  )
                ";
                }

                return sqlList;
            }

            public static string GetProductStockSql(long partCode)
            {
                // DATEADD puts InsertTime on DateM's day. When that pair is not a valid date,
                // 23:59:59 is used, so the movement counts at the end of its day. Cancelled rows
                // (IsEbtal) are skipped. @Year, @StoreCode and @ProductCode are always needed, and
                // @PartCode only when partCode is positive.
                var sqlList = @" 
                SELECT CAST(Mojodi/Se.ZaribTabdil as decimal(25,10)) 
                  FROM (
                        SELECT Code_kala
                              ,Mojodi = SUM(QtyMain) 
                          FROM v_RizFactorLight Rz
                          LEFT JOIN An_PartProperty Pr ON Pr.Codekala = Rz.Code_kala AND Pr.Code = Rz.CodePartProperty 
                         WHERE StateMojodi = 1 
                           AND ISNULL(IsEbtal,0) = 0 
                           AND Code_Anbar = @StoreCode
                           AND SalMali = @Year
                           AND Code_kala = @ProductCode
                           " + (partCode > 0 ? "AND Pr.code = @PartCode" : "") + @"
                           AND DATEADD(day,DATEDIFF(day, 0, DateM),(CASE 
                                                                        WHEN ISDATE(CAST(CAST(datem as date) as varchar(10)) + ' ' + InsertTime) = 0 THEN '23:59:59' 
                                                                        ELSE InsertTime 
                                                                    END)) <= @toDateEn
                         GROUP BY Code_kala
                       )T 
                 INNER JOIN V_An_KalaUnitsZarib Se ON Se.CodeKala = T.Code_kala AND Se.CodeUnit = @UnitCode
            ";

                return sqlList;
            }
            /// <summary>
            /// Sums QtyMain per store for the year. isEffective chooses between rows with
            /// StateMojodi = 1 and rows with CodeMoadel = 20. Amount stays in the main unit, and
            /// UnitCode and UnitName are the product's base unit.
            /// </summary>
            public static string GetProductStockGrpStoreSql(long productCode, long partCode, bool isEffective, List<CodeNameModel> propertyList)
            {
                int i = 0;
                var sqlList = new StringBuilder();
                // The pattern binds as propertyList is (null or { Count: 0 }), so @PartCode
                // filters only when partCode is positive and no property list is given. If
                // productCode is 0 or less while a list is given, neither part filter is applied.
                sqlList.Append(@"
                SELECT ProductCode = Rz.Code_kala
                      ,ProductId = Ka.Shenaseh
                      ,StoreCode = Rz.Code_Anbar
                      ,StoreName = An.Name
                      ,Amount = SUM(QtyMain)
                      ,UnitCode = Un.Code
                      ,UnitName = Un.Name 
                  FROM v_RizFactorLight Rz 
                 INNER JOIN Kala Ka ON Ka.Code = Rz.Code_kala 
                 INNER JOIN Kala_Grp Kg ON Kg.Code = Ka.ParentCode
                 INNER JOIN Kala_Unit Un ON Un.Code = Ka.Unit 
                 INNER JOIN Anbar An ON An.Code = Rz.Code_Anbar 
                 WHERE ISNULL(IsEbtal,0) = 0 
                   AND SalMali = @Year
                   " + (isEffective ? "AND StateMojodi=1 " : " AND CodeMoadel=20") + @"
                   " + (productCode > 0 ? "AND Code_kala = @ProductCode" : "") + @"
                   " + ((partCode > 0 && propertyList is null or { Count: 0 }) ? "AND Rz.CodePartProperty = @PartCode" : "") + @"
            ");

                // The property list is used only with a positive productCode. The subquery does
                // not limit parts to that product by itself.
                if (productCode > 0 && propertyList?.Count > 0)
                {
                    // Keeps only parts whose property columns equal the given values. The subquery
                    // itself does not restrict parts to @ProductCode; that comes from the
                    // Code_kala filter above.
                    sqlList.Append(@" 
                    AND Rz.CodePartProperty IN (
                                                SELECT Code FROM An_PartProperty WHERE 1=1 
                ");

                    // i counts list positions, so parameter names follow the order of the list and
                    // not the item codes.
                    foreach(var item in propertyList)
                    {
                        // The column name comes from item.Code and the parameter from the
                        // position. Items with codes 2 and 5 give Property02 = @Property00 and
                        // Property05 = @Property01.
                        sqlList.Append($" AND Property0{item.Code} = @Property0{i}");
                        i++;
                    }
                    // Closes the IN subquery, which was opened only in this branch.
                    sqlList.Append(@")");
                }

                // Grouping by store, product and unit gives one row per store.
                sqlList.Append(@" GROUP BY SalMali,Code_Anbar,Ka.Shenaseh,Code_kala,Un.Name,An.Name,Un.Code ");
                return sqlList.ToString();
            }
    }
}
