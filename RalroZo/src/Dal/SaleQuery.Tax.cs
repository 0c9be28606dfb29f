/*
 * Builds SQL text for the tax, value-added default element, tax definition, product turnover,
 * reservation, last and average price, and payment-info queries of the partial SaleQuery class.
 * Each static method only returns a string, and the caller runs it and binds every named @
 * parameter it references. Some values are written into the text directly instead of bound: the
 * current year from ConstManager.LoginInfo, factor type codes, converted dates, customer codes and
 * property codes. The batch builders write one statement group per list item or index, so the
 * indexed parameters the caller binds must match the count it passes in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Utils;
using RalroZo.Models;
using RalroZo.Utils;

namespace RalroZo.Dal
{
    public partial class SaleQuery
    {
        public static string GetTaxOldSql()
        {
            var sql = $@" 
                SELECT TOP 1 
                    Qty = REPLACE(qty,'%',SPACE(0)) 
                FROM Sl_DefaultElements 
                WHERE 
                    (CodeSanadType = @DocumentTypeCode OR CodeSanadType IS NULL) 
                AND (SalMali = {ConstManager.LoginInfo.CurrentYear} OR salmali IS NULL ) 
                AND CodeAmel = 2";

            return sql;
        }

        /// <summary>
        /// Lists every Sl_DefaultElements row under model-style aliases. A NULL CodeSanadType or
        /// SalMali is returned as -1, and DocumentTypeName falls back to TextManager's All text.
        /// The LEFT JOIN keeps rows that have no FactorTypes match, and those rows get the same
        /// fallback name.
        /// </summary>
        public static string GetValueAddedListOldSql()
        {
            var sql = $@" 
                SELECT Code = S.CodeRiz,
                        Name = S.TypeName,
                        Type = S.CodeAmel,
                        Amount = S.Qty,
                        DocumentTypeCode = ISNULL(S.CodeSanadType,-1),
                        Year = ISNULL(S.SalMali,-1),
                        Summery = S.Tozihat, 
                        DocumentTypeName = ISNULL(F.Name,N'{TextManager.GetInstance().All}') 
                FROM Sl_DefaultElements S 
                LEFT JOIN FactorTypes F ON F.Code = S.CodeSanadType ";

            return sql;
        }

        public static string UpdateValueAddedSql()
        {
            var sql = $@" 
                UPDATE Sl_DefaultElements 
                    SET TypeName = @Name
                        ,CodeAmel = @Type
                        ,Qty = @Amount
                        ,CodeSanadType = @DocumentTypeCode
                        ,Tozihat = @Summery
                        ,SalMali = @Year
                WHERE CodeRiz = @Code
                SELECT @Code";

            return sql;
        }

        public static string InsertValueAddedSql()
        {
            var sql = $@" 
                SET @Code = (SELECT ISNULL(MAX(CodeRiz),0)+1 FROM Sl_DefaultElements) 
                INSERT INTO Sl_DefaultElements(
                    CodeRiz,
                    Radif,
                    TypeName,
                    CodeAmel,
                    Qty,
                    CodeSanadType,
                    Tozihat,
                    StateSabt,
                    SalMali) 
                VALUES( 
                    @Code,
                    (SELECT ISNULL(MAX(Radif),0)+1 FROM Sl_DefaultElements WITH(NOLOCK)),
                    @Name,
                    @Type,
                    @Amount,
                    @DocumentTypeCode,
                    @Summery,
                    1,
                    @Year)
                SELECT @Code";

            return sql;
        }

        public static string DeleteValueAddedSql()
        {
            var sql = $@" DELETE FROM Sl_DefaultElements WHERE CodeRiz = @Code ";

            return sql;
        }

        /// <summary>
        /// Returns every Sl_Tax header row with all of its columns.
        /// </summary>
        public static string GetTaxListSql()
        {
            var sql = $@" SELECT * FROM Sl_Tax ";

            return sql;
        }

        public static string GetTaxDetailSql()
        {
            var sql = $@" SELECT * FROM Sl_DetailTax WHERE CodeSl_Tax = @Code ";

            return sql;
        }

        public static string GetTaxFacorTypeSql()
        {
            var sql = $@" SELECT Code = CodeFactorType FROM Sl_LinkTaxFacorType WHERE CodeSl_Tax = @Code ";

            return sql;
        }

        public static string DeleteTaxListSql(long code)
        {
            var sql = $@" 
                DELETE FROM Sl_DetailTax WHERE CodeSl_Tax = @Code
                DELETE FROM Sl_LinkTaxFacorType WHERE CodeSl_Tax = @Code
                DELETE FROM Sl_Tax WHERE Code = @Code";

            return sql;
        }

        public static string GetInsertTaxListSql(List<long> factorTypeCodes, int count)
        {
            var sb = new StringBuilder();
            sb.Append($@"
                                DECLARE @Code bigint 
                                SET @Code = (SELECT ISNULL(MAX(Code),4)+1 FROM Sl_Tax) 
                                INSERT INTO Sl_tax(Code,Name,Description) VALUES(@Code,@Name,@Description)");

            foreach (var item in factorTypeCodes)
                sb.Append($@"
                                INSERT INTO Sl_LinkTaxFacorType(CodeSl_Tax,CodeFactorType) VALUES(@Code,{item})");

            for (var i = 0; i < count; i++)
                sb.Append($@"
                    INSERT INTO Sl_DetailTax(
                        FromDate,
                        CodeSl_Tax,
                        TaxValue,
                        TollValue,
                        Description
                    ) 
                    VALUES (
                        @FromDate{i},
                        @Code,
                        @TaxValue{i},
                        @TollValue{i},
                        @Description{i})");
            // Appended right after the last VALUES ')' with no separator, which T-SQL still parses
            // as a separate statement.
            sb.Append("SELECT @Code");

            var sql = sb.ToString();

            return sql;
        }

        public static string GetUpdateTaxListSql(List<long> factorTypeCodes, int count)
        {
            var sb = new StringBuilder();
            sb.Append($@" 
                UPDATE Sl_tax 
                SET 
                    Name = @Name,
                    Description = @Description
                WHERE Code = @Code
                DELETE Sl_LinkTaxFacorType WHERE CodeSl_Tax = @Code
                DELETE Sl_DetailTax WHERE CodeSl_Tax = @Code");

            foreach (var item in factorTypeCodes)
                sb.Append($@" 
                    INSERT INTO Sl_LinkTaxFacorType (CodeSl_Tax,CodeFactorType) VALUES(@Code,{item})");

            for (var i = 0; i < count; i++)
                sb.Append($@" 
                    INSERT INTO Sl_DetailTax (
                        FromDate,
                        CodeSl_Tax,
                        TaxValue,
                        TollValue,
                        Description
                    ) 
                    VALUES (
                        @FromDate{i},
                        @Code,
                        @TaxValue{i},
                        @TollValue{i},
                        @Description{i})");
            var sql = sb.ToString();

            return sql;
        }

        /// <summary>
        /// Selects current-year turnover rows from v_RizFactorLight that have a positive price,
        /// Gatee = 1 and IsSanadUpdated = 1, belong to factor types with a non-zero StateMojodi and
        /// a listed CodeMoadel, and whose kala is not marked IsServices (NULL counts as 0). The
        /// sign of QtyMain decides in or out: QtyMain -3 at price 1200.4 gives AmountOut 3,
        /// PriceOut 1200, AmountIn 0 and PriceIn 0. ProductId is Shenaseh followed by '-' and the
        /// part code. When CodePartProperty is NULL, '-' + NULL is NULL, so ISNULL leaves just
        /// Shenaseh. The optional document, date and group filters are added only when given, and
        /// dates are converted and written in as literals.
        /// </summary>
        public static string GetProductTurnoverListSql(string fromDate = null, string toDate = null, long? productGroupCode = null, bool? haveDocument = null, long? accDocumnetCode = null)
        {
            string sql = $@" 
                SELECT * 
                  FROM (
                        SELECT AccDocumnetCode = Code_Hs_SanadAn
                              ,ArticleCode =rz.Code
                              ,Summery = Rz.Tozihat
                              ,FactorSerial = rz.Factor_No
                              ,FactorNumber = Rz.ID
                              ,FactorDate = Rz.datem 
                              ,FactorTime = ISNULL(EditTime,InsertTime)
                              ,Year = Rz.SalMali
                              ,IsCertain = Rz.Gatee
                              ,IsConfirm = IsSanadUpdated
                              ,UnitName = Un.Name
                              ,UnitCode = Un.Code
                              ,UnitDecimalCount = Un.DecimalCount
                              ,ProductName = ISNULL(Pr.Name,NameKala)
                              ,ProductId=ka.Shenaseh + ISNULL('-' + CAST(rz.CodePartProperty AS varchar), '')
                              ,ProductCode = Code_kala
                              ,PartCode = Rz.CodePartProperty
                              ,ProductGroupCode = Ka.ParentCode
                              ,StoreName = An.Name
                              ,StoreCode = rz.Code_Anbar
                              ,DocumentTypeName = Ft.name
                              ,DocumentTypeCode = Rz.State
                              ,IsEffectInventory = Ft.StateMojodi
                              ,StateInOut = Ft.NoeeGardesh
                              ,DocumentTypeParentCode = Ft.CodeMoadel
                              ,ShoppingCenterCode = Fc_Code_SL_Centers
                              ,TrackingCode = Rz.Active_No
                              ,TrackingDate = Rz.Active_Date
                              ,CurrencyCode = Rz.CodeArz
                              ,CustomerName = Th.Name
                              ,CustomerCode = Rz.FC_Code_Tarafh
                              ,Customer2Code = Rz.FC_Code_Tarafh2
                              ,PriceIn = ROUND(CASE WHEN Rz.QtyMain > 0 THEN Rz.GeymatTamamShodeh ELSE 0 END ,0)
                              ,PriceOut = ROUND(CASE WHEN Rz.QtyMain <= 0 THEN Rz.GeymatTamamShodeh ELSE 0 END ,0)
                              ,AmountIn  = (CASE WHEN rz.QtyMain > 0 THEN rz.QtyMain ELSE 0 END )
                              ,AmountOut = (CASE WHEN rz.QtyMain <= 0 THEN ABS(rz.QtyMain) ELSE 0 END )
                              ,Amount = Rz.QtyMain
                              ,Price = rz.GeymatTamamShodeh
                              ,StockMoainCode = Ft.Moain_no_In
                              ,StockTafsilCode = An.codetafsil
                              ,InOutMoainCode = Ft.Moain_no_Out
                              ,InOutTafsilCode = Ft.Hesab_No_Out
                              ,FinalPriceMoainCode = Ft.Moain_No_Tamam
                              ,FinalPriceTafsilCode = Ft.Hesab_No_Tamam
                              ,CustomerMoainCode = Ft.Moain_No_TarafH
                              ,CustomerTafsilCode =Th.Hesab_No
                              ,CustomerTafsilCode2=Th2.Hesab_No
                              ,ShoppingCenterTafsilCode=Cn.HesabNo
                          FROM v_RizFactorLight Rz 
                         INNER JOIN TarafH Th on th.Code = Rz.FC_Code_Tarafh
                         INNER JOIN FactorTypes Ft on Ft.code = Rz.State 
                         INNER JOIN Kala_Unit Un on Un.Code = Rz.Unit 
                         INNER JOIN Anbar An on an.Code = Rz.Code_Anbar 
                          LEFT JOIN kala ka on ka.code = Rz.Code_kala 
                          LEFT JOIN TarafH Th2 on th2.Code = Rz.FC_Code_Tarafh2 
                          LEFT JOIN SL_Centers Cn on Cn.code = Rz.Fc_Code_SL_Centers 
                          LEFT JOIN An_PartProperty Pr on Pr.Code = Rz.CodePartProperty 
                         WHERE Rz.SalMali = {ConstManager.LoginInfo.CurrentYear}
                           AND ISNULL(rz.GeymatTamamShodeh,0) > 0 
                           AND Rz.Gatee = 1 
                           AND Rz.IsSanadUpdated = 1 
                           AND Ft.StateMojodi <> 0 
                           AND ISNULL(ka.IsServices,0) = 0 
                           AND Ft.CodeMoadel IN (1,6,7,10,13,14,15,18,19) 
                           {(accDocumnetCode.ToLong(-1) > 0 ? "AND Code_Hs_SanadAn = @AccDocumentCode" : "")}
                           {(fromDate.IsNotEmpty() ? "AND Rz.datem >= " + (fromDate.GetSystemDate().GetSystemDateToSql()) : "")}
                           {(toDate.IsNotEmpty() ? "AND Rz.datem <= " + (toDate.GetSystemDate().GetSystemDateToSql()) : "")}
                           {(productGroupCode.ToLong(-1) > 0 ? "AND Ka.ParentCode = @productGroupCode" : "")}
            ";

            // A null haveDocument adds no filter, true keeps rows that have a Code_Hs_SanadAn, and
            // false keeps rows without one. It is appended before the wrapper is closed, so it
            // extends the inner WHERE.
            if (haveDocument != null)
            {
                sql += haveDocument.ToBool(false) ? " AND Code_Hs_SanadAn IS NOT NULL " : " AND Code_Hs_SanadAn IS NULL ";
            }

            // Closes the derived table Tmp1. Anything appended after this point would apply to the
            // outer SELECT * instead of the inner filters.
            sql += " )Tmp1 ";

            return sql;
        }

        public static string InsertReserveListSql(int productCount)
        {
            var sb = new StringBuilder();
            sb.Append($@"
                DECLARE @Code bigint
                INSERT INTO ReserveHeader
                           (SaleSystemCode
                           ,CustomerCode
                           ,CustomerDesc
                           ,Description
                           ,DateLocal
                           ,UserCode)
                     VALUES
                           (@SaleSystemCode
                           ,@CustomerCode
                           ,@CustomerDesc
                           ,@Description
                           ,@DateLocal 
                           ,@UserCode)
                SET @Code = SCOPE_IDENTITY()
            ");

            for (int i = 0; i < productCount; i++)
            {
                sb.Append($@"
                    INSERT INTO ReserveDetails
                               (ReserveCode
                               ,ProductId
                               ,UnitCode
                               ,Amount
                               ,SerialNumber
                               ,NetPrice
                               ,Discount
                               ,Tax
                               ,Toll
                               ,Price)
                         VALUES
                               (@Code
                               ,@ProductId{i}
                               ,@UnitCode{i}
                               ,@Amount{i}
                               ,@SerialNumber{i}
                               ,@NetPrice{i}
                               ,@Discount{i}
                               ,@Tax{i}
                               ,@Toll{i}
                               ,@Price{i})
                ");
            }

            sb.Append(" SELECT @Code");

            return sb.ToString();
        }

        public static string GetReserveListSql(string customerDesc, long? reserveCode)
        {
            var sql = @"
                SELECT Code
                      ,SaleSystemCode
                      ,CustomerCode
                      ,CustomerDesc
                      ,Description
                      ,UserCode
                      ,Amount = T.Amount 
                      ,DateLocal
                  FROM ReserveHeader R
                 INNER JOIN (
                              SELECT Amount = SUM(NetPrice)
                                    ,ReserveCode
                                FROM ReserveDetails
                               GROUP BY ReserveCode 
                            ) T ON T.ReserveCode = R.Code
                 WHERE SaleSystemCode = @SaleSystemCode
                 " + (customerDesc.IsNotEmpty() ? " AND CustomerDesc LIKE N'%" + customerDesc.Replace("'", "''") + "%'" : "") + @"
                 " + (reserveCode.ToLong(-1) > 0 ? " AND Code = @ReserveCode" : "") + @"
            ";

            return sql;
        }

        public static string GetReserveDetailsSql()
        {
            var sql = @"
                SELECT ProductId
                      ,UnitCode
                      ,Amount
                      ,SerialNumber
                      ,NetPrice
                      ,Discount
                      ,Tax
                      ,Toll
                      ,Price
                  FROM ReserveDetails D
                 INNER JOIN ReserveHeader H ON D.ReserveCode = H.Code AND H.SaleSystemCode = @SaleSystemCode
                 WHERE ReserveCode = @ReserveCode
            ";

            return sql;
        }

        public static string DeleteReserveListSql()
        {
            var sql = @"
                DELETE FROM ReserveDetails
                      WHERE ReserveCode = @Code 
                        AND ReserveCode IN (SELECT Code FROM ReserveHeader WHERE SaleSystemCode = @SaleSystemCode)
                DELETE FROM ReserveHeader 
                      WHERE Code = @Code 
                        AND SaleSystemCode = @SaleSystemCode
            ";

            return sql;
        }

        /// <summary>
        /// Adds a select list to the shared FROM/WHERE text, customer filter included, and takes
        /// the newest row by DateM. Fi is cast to numeric(19,6) and made positive with ABS.
        /// </summary>
        public static string GetLastPriceSql(long partCode, int stateInOut, List<CodeNameModel> propertyList, long? customerCode)
        {
            var subSql = GetLastAvgPriceSql(partCode, stateInOut, propertyList, customerCode);

            var sql = $@" 
                SELECT TOP 1 Fi = ABS(CAST(Fi as numeric(19,6)))
                      ,CurrencyCode=CodeArz
                      ,CurrencyName=Cu.Name
                      ,CurrencyRate =Zarib_Arz
                      ,Cu.DecimalCount
                      ,Date = F.DateM
                      ,Time = F.InsertTime
                      ,CustomerName = T.Name
                      ,CustomerCode = F.Code_Tarafh
                " + subSql + @"
                ORDER BY F.DateM DESC 
            ";

            return sql;
        }

        /// <summary>
        /// Computes a quantity-weighted average in base currency, SUM(Fi*Zarib_Arz*Qty)/SUM(Qty),
        /// rounded to 6 places and made positive. For 2 units at 100 and 3 units at 200, both at
        /// rate 1, the result is (200+600)/5 = 160. No customer filter is applied here.
        /// </summary>
        public static string GetAvgPriceSql(long partCode, int stateInOut, List<CodeNameModel> propertyList)
        {
            var subSql = GetLastAvgPriceSql(partCode, stateInOut, propertyList, null);

            var sql = $@" 
                SELECT ABS(ROUND(SUM(Fi*Zarib_Arz*QTY)/SUM(Qty),6))
                " + subSql + @"
            ";

            return sql;
        }

        public static string GetLastAvgPriceSql(long partCode, int stateInOut, List<CodeNameModel> propertyList, long? customerCode)
        {
            var count = 0;

            var sb = new StringBuilder();
            sb.Append(string.Format(@" 
                FROM Rizfactor R 
                INNER JOIN Factor F ON F.Code = R.Factor_no 
                                   AND F.salmali = R.salmali 
                                   {0}
                INNER JOIN Factortypes FT ON F.State = FT.Code 
                INNER JOIN HS_Arzha Cu ON Cu.Code = R.CodeArz
                INNER JOIN TarafH T ON T.Code = F.Code_Tarafh
                WHERE R.Code_Kala = @ProductCode 
                  AND {1}
                  AND Code_Unit = @UnitCode
                  AND R.salmali = {2}
                  {3}
            ",
                customerCode.ToLong(-1) > 0 ? string.Format(@" AND F.Code_Tarafh = {0}", customerCode) : "",
                stateInOut == EnumManager.StateInOut.In.ToInt(-1) ? @"FT.CodeMoadel IN (2, 8, 10, 11, 12) " : @"FT.CodeMoadel = 1 ",
                ConstManager.LoginInfo.CurrentYear,
                partCode > 0 && propertyList != null && propertyList.Count == 0 ? @"AND R.CodePartProperty = @PartCode" : "")
            );

            // A non-empty list limits CodePartProperty to An_PartProperty rows that match every
            // property. Codes 3 and 5 produce "Property03 = @Property03 AND Property05 =
            // @Property05". count exists only so that AND is placed before every term except the
            // first.
            if (propertyList?.Count > 0)
            {
                sb.Append(@" AND R.CodePartProperty IN (SELECT Code FROM An_PartProperty WHERE ");

                foreach (var item in propertyList)
                {
                    sb.Append($@"{(count > 0 ? " AND " : "")} Property0{item.Code} = @Property0{item.Code}");
                    count++;
                }

                sb.Append(')');
            }

            return sb.ToString();
        }

        public static string GetFactorTrsPosSql()
        {
            var sql = $@"
                SELECT Code = F.Code
	                  ,FactorSerial=F.CodeSanad
	                  ,Summery = F.Tozihat
	                  ,F.Mablagh
	                  ,TrackingCode= F.CodePeigiri
                      ,TrackingDateEn= F.TrackingDate
                      ,CodePayment = CASE 
							             WHEN CodeNoeePardakht = 1 THEN 0
							             WHEN CodeNoeePardakht = 3 THEN 1
							             WHEN CodeNoeePardakht = 4 THEN 5
							             ELSE CodeNoeePardakht
                                     END
                      ,PaymentName=NoePardakht
                      ,CodeBankPos=F.CodeBank
                      ,BankName = B.Name
                      ,CustomerCode=Fc.Code_Tarafh
                      ,TrsOperationType= case when Ft.CodeMoadel = 1 then 1 else 2 end
                  FROM Sl_PayInfo F
                 INNER JOIN Factor Fc ON Fc.SalMali = F.SalMali AND Fc.Code = F.CodeSanad 
                 INNER JOIN FactorTypes FT ON FT.Code = Fc.State 
                  LEFT JOIN Bank B on B.Code = F.CodeBank
                 WHERE F.CodeSanad = @FactorSerial 
                   AND F.SalMali= @Year
            ";

            return sql;
        }
    }
}
