/*
 * Builds T-SQL command text for the Anbar, barcode template, POS open/close and
 * An_DoreAnbargardani tables. Each method only returns a string and runs nothing, so the caller
 * must bind every @-named parameter the text uses. GetProductStoreSql is the shared building
 * block: GetProductListWithStockSql and GetClosingStoreDocumentSql wrap its text as a derived
 * table and read its renamed columns (Id, CodePart, UnitName, UnitDecimalCount, StateSerial,
 * TaxType), so those aliases must keep their names. Several texts embed values read from
 * ConstManager.LoginInfo and TextManager at build time, so the result depends on the login context
 * at the moment of the call.
 */
using System.Collections.Generic;
using System.Text;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;

namespace RalroZo.Dal 
{
  public partial class SaleQuery 
  {
    public static string GetProductListWithStockSql()
    {
      // The base text is wrapped as derived table T. It already depends on @StoreCode, which is
      // used again in the stock join below.
      string baseSql = GetProductStoreSql();

      // This text goes through string.Format, so any literal brace added to the SQL must be
      // doubled. ProductId joins the Id and the part code: Id 'A12' with CodePart 3 gives 'A12-3'.
      // With a NULL CodePart, '-' + NULL is NULL and ISNULL gives '', so the result is just 'A12'.
      // The stock join maps NULL parts on both sides to -1, so a product without parts matches
      // movements whose CodePartProperty is NULL.
      string sql = string.Format(
        @" 
                SELECT ProductId = T.Id + ISNULL('-' + CAST(T.CodePart as varchar),'')
                      ,T.Name
                      ,GroupName = Gr.Name
                      ,Stock = ISNULL(Mo.Mojodi,0)
                      ,Pr.Property01
                      ,Pr.Property02
                      ,Pr.Property03
                      ,Pr.Property04
                      ,Pr.Property05
                      ,Description = T.Tozihat 
                 FROM ({0})T 
                 LEFT JOIN Kala_Grp Gr ON Gr.Code = T.ParentCode 
                 LEFT JOIN (
                            SELECT SalMali
                                  ,Code_Anbar
                                  ,Code_kala
                                  ,Mojodi = SUM(QtyMain)
                                  ,UnitName = Un.Name
                                  ,CodePartProperty     
                              FROM v_RizFactorLight Rz 
                             INNER JOIN Kala Ka ON Ka.Code = Rz.Code_kala 
                             INNER JOIN Kala_Unit Un ON Un.Code = Ka.Unit 
                             WHERE StateMojodi = 1 
                               AND ISNULL(IsEbtal,0) = 0 
                	           AND Rz.SalMali = @Year
                       	       AND ISNULL(Ka.Isservices,0) = 0 
                               AND DateM <= @Date 
                             GROUP BY SalMali, Code_Anbar, Code_kala, UN.Name , CodePartProperty   
                           )Mo ON Mo.Code_kala = T.Code AND Mo.Code_Anbar = @StoreCode AND ISNULL(Mo.CodePartProperty,-1) = ISNULL(T.CodePart ,-1) 
                 LEFT JOIN An_PartProperty Pr ON Pr.Code = T.CodePart 
                WHERE (1=1) 
            ", baseSql
      );

      return sql;
    }

    /// <summary>
    /// Returns Code and Name pairs from Gn_TaxKalaType in the ValtelixPlusExtDbApp database. ID is
    /// cast to varchar, so Code comes back as text, not as a number.
    /// </summary>
    public static string GetFinanceProductGroupListSql()
    {
      string sql = @"
                SELECT Code= CAST(ID as varchar)
                      ,Name=Title 
                  FROM ValtelixPlusExtDbApp..Gn_TaxKalaType
            ";
      return sql;
    }

    public static string InsertBarcodeTemplateSql()
    {
      string sql = @"
                SET @Code = (SELECT ISNULL(MAX(Code),0)+1 FROM BarcodeTemplateTbl)
                INSERT INTO BarcodeTemplateTbl
                           (Code
                           ,Name
                           ,MarginTop
                           ,MarginBottom
                           ,MarginRight
                           ,MarginLeft
                           ,LabelWidth
                           ,LabelHeight
                           ,StandardCode
                           ,PaperTypeCode)
                     VALUES
                           (@Code
                           ,@Name
                           ,@MarginTop
                           ,@MarginBottom
                           ,@MarginRight
                           ,@MarginLeft
                           ,@LabelWidth
                           ,@LabelHeight
                           ,@StandardCode
                           ,@PaperTypeCode)
                SELECT @Code 
            ";
      return sql;
    }

    public static string UpdateBarcodeTemplateSql()
    {
      string sql = @"
                UPDATE BarcodeTemplateTbl 
                   SET Name = @Name
                      ,MarginTop = @MarginTop
                      ,MarginBottom = @MarginBottom
                      ,MarginRight = @MarginRight
                      ,MarginLeft = @MarginLeft
                      ,LabelWidth = @LabelWidth
                      ,LabelHeight = @LabelHeight
                      ,StandardCode = @StandardCode
                      ,PaperTypeCode = @PaperTypeCode
                 WHERE Code = @Code
            ";
      return sql;
    }

    /// <summary>
    /// Returns every column of every template, with no filter and no ORDER BY, so the row order is
    /// not fixed.
    /// </summary>
    public static string GetBarcodeTemplateListSql()
    {
      string sql = $@"SELECT * FROM BarcodeTemplateTbl";
      return sql;
    }

    public static string DeleteBarcodeTemplateSql()
    {
      string sql = @"
                DELETE FROM BarcodeTemplateTbl 
                      WHERE Code = @Code
            ";
      return sql;
    }


    public static string GetAllPosOpenCloseListSql(List<long> Usercode, string FromDate, string ToDate)
    {
      // The time columns cast to time(0) and keep five characters, so 14:37:52 becomes '14:37'.
      // Inside T, the alias P names Sl_PayInfo and hides the outer session alias P. Its sums count
      // Sl_PayInfo rows, not factors: CodeMoadel 1 feeds the ...Frosh columns and 10 the
      // ...RetFrosh columns, and CodeNoeePardakht 1 to 4 split them further. Sessions with no
      // payments get NULL totals from the LEFT JOIN. An empty Usercode list adds no user filter,
      // and an empty FromDate or ToDate drops that bound. The date bounds compare only the date
      // part of StartDate.
      string sql = $@" 
                SELECT P.*
                      ,T.*
                      ,NameAnbar = An.name
                      ,NameSandogh = Sn.NameMasul
                      ,L.UserName
                      ,NameState = CASE 
                                     WHEN IsClosed = 1 THEN N'{TextManager.GetInstance().Close}' 
                                     ELSE N'{TextManager.GetInstance().Open}' 
                                   END
                      ,TimeStartDate = LEFT(CAST(p.StartDate as time(0)),5)
                      ,TimeFinishDate = LEFT(CAST(p.FinishDate as time(0)),5)
                      ,CanReturn = CAST((CASE WHEN (M.code IS NOT NULL AND p.IsClosed=1) THEN 1 ELSE 0 END) AS bit ) 
                  FROM Sl_PosSystemOpenClose p 
                  LEFT JOIN (SELECT Code, [Rank] = Rank() OVER (PARTITION BY CodeLUser ORDER BY StartDate DESC) 
                            FROM Sl_PosSystemOpenClose 
                            )M ON M.Code = P.Code AND [Rank] = 1 
                LEFT JOIN Anbar An ON An.Code = P.CodeAnbar 
                LEFT JOIN Khz_Sandogh Sn ON Sn.Code = P.Trs_Sandogh 
                INNER JOIN LUsers L ON L.UserCode = P.CodeLUser 
                LEFT JOIN (
                           SELECT F.CodePosSystem            
                                 ,CountFrosh      = SUM(CASE WHEN FT.CodeMoadel=1 THEN 1 ELSE 0 END)
                                 ,CountRetFrosh   = SUM(CASE WHEN FT.CodeMoadel=10 THEN 1 ELSE 0 END)
                                 ,SumFrosh        = SUM(CASE WHEN FT.CodeMoadel=1 THEN P.Mablagh ELSE 0 END)
                                 ,SumRetFrosh     = SUM(CASE WHEN FT.CodeMoadel=10 THEN P.Mablagh ELSE 0 END)
                                 ,CountNaghdFrosh = SUM(CASE WHEN FT.CodeMoadel=1 AND P.CodeNoeePardakht=1 THEN 1 ELSE 0 END)
                                 ,NaghdFrosh      = SUM(CASE WHEN FT.CodeMoadel=1 AND P.CodeNoeePardakht=1 THEN Mablagh ELSE 0 END)
                                 ,NaghdRetFrosh   = SUM(CASE WHEN FT.CodeMoadel=10 AND P.CodeNoeePardakht=1 THEN Mablagh ELSE 0 END)
                                 ,ChequFrosh      = SUM(CASE WHEN FT.CodeMoadel=1 AND P.CodeNoeePardakht=2 THEN Mablagh ELSE 0 END) 
                                 ,CountChequFrosh = SUM(CASE WHEN FT.CodeMoadel=1 AND P.CodeNoeePardakht=2 THEN 1       ELSE 0 END)
                                 ,VarizFrosh      = SUM(CASE WHEN FT.CodeMoadel=1 AND P.CodeNoeePardakht=3 THEN Mablagh ELSE 0 END)
                                 ,CountVarizFrosh = SUM(CASE WHEN FT.CodeMoadel=1 AND P.CodeNoeePardakht=3 THEN 1       ELSE 0 END)
                                 ,SumDebit        = SUM(CASE WHEN FT.CodeMoadel=1 AND P.CodeNoeePardakht=4 THEN Mablagh ELSE 0 END)
                             FROM Sl_PayInfo P 
                            INNER JOIN Factor F ON F.SalMali = P.SalMali AND F.Code = P.CodeSanad 
                            INNER JOIN FactorTypes FT ON FT.Code = F.State 
                            WHERE CodePosSystem IS NOT NULL 
                              AND P.SalMali = @Year
                            GROUP BY CodePosSystem 
                          )T ON T.CodePosSystem = P.Code 
                WHERE P.SalMali = @Year
                {(Usercode.Count > 0 ? "AND L.UserCode IN @UserCodeList" : "")}
                {( TextExtensions.IsNotEmpty(FromDate) ? "AND CAST(StartDate AS date) >= @FromDate " : "")}
                {( TextExtensions.IsNotEmpty(ToDate) ? "AND CAST(StartDate AS date) <= @ToDate" : "")}";

      return sql;
    }

    public static string GetUserPosSystemStateSql()
    {
      string sql = $@" 
                                SELECT TOP 1 *,
                                       CodeSanadSale = (SELECT TOP 1 Code FROM FactorTypes WHERE CodeMoadel = 1 ORDER BY Code),
                                       CodeSanadSaleRet = (SELECT TOP 1 Code FROM FactorTypes WHERE CodeMoadel = 10 ORDER BY Code)
                                FROM Sl_PosSystemOpenClose 
                                WHERE CodeLUser = @UserCode
                                AND Salmali = @Year
                                ORDER BY IsClosed, StartDate DESC, Code DESC ";

      return sql;

    }

    /// <summary>
    /// Lists payment rows whose CodeNoeePardakht is not 4, each with its factor total, its type-4
    /// total, its bank name, its factor's CodeMoadel and its session's StartBalance. FactorAmount
    /// sums RizFactor lines as SumMablagh - Takhfif_Riz + MablaghAvarez + MablaghMaliyat: 1000 -
    /// 100 + 30 + 60 gives 990. DebitAmount is the sum of the same factor's CodeNoeePardakht 4
    /// rows, and it is NULL when there are none. NameTarafH is Name plus a space plus Famil, except
    /// for TarafH code 3, which takes the factor's CustomerDesc.
    /// </summary>
    public static string GetPosPaymentListSql(long posSystemCode)
    {
      string sql = $@" 
                                SELECT M.FactorAmount
                                      ,N.DebitAmount
                                      ,P.*
                                      ,NameBank = Bn.name
                                      ,MoadelBa = T.CodeMoadel
                                      ,O.StartBalance
                                      ,NameTarafH = CASE WHEN H.Code <> 3 THEN H.Name + SPACE(1) + H.Famil ELSE S.CustomerDesc END 
                                  FROM Sl_PayInfo P 
                                 INNER JOIN Factor S ON S.SalMali = P.SalMali AND S.Code = P.CodeSanad 
                                 INNER JOIN FactorTypes T ON T.Code = S.State 
                                 INNER JOIN TarafH H ON H.Code = S.Code_Tarafh 
                                 INNER JOIN Sl_PosSystemOpenClose O ON O.Code = S.CodePosSystem
                                 INNER JOIN (
										     SELECT FactorAmount = SUM(SumMablagh - Takhfif_Riz + MablaghAvarez + MablaghMaliyat) 
										 	       ,Factor_No
												   ,SalMali
											   FROM RizFactor
											  GROUP BY Factor_No, SalMali
									    ) M ON M.Factor_No = S.Code AND M.SalMali = S.SalMali
                                  LEFT JOIN (
                                             SELECT DebitAmount = SUM(Mablagh) 
                                                   ,CodeSanad
												   ,SalMali 
                                               FROM Sl_PayInfo
                                              WHERE CodeNoeePardakht = 4
                                              GROUP BY CodeSanad,SalMali
                                            )N ON N.SalMali = P.SalMali AND N.CodeSanad = P.CodeSanad 
                                LEFT JOIN BANK Bn ON Bn.Code = P.CodeBank
                                WHERE 1=1 
                                  AND CodeNoeePardakht <> 4
            ";

                                // posSystemCode only chooses which filter is added; its value is
                                // never placed in the text. When it is positive, the caller binds
                                // @PosSystemCode. Otherwise the caller binds @UserCode, and every
                                // non-closed session of that user is included. IsClosed <> 1 also
                                // leaves out rows whose IsClosed is NULL.
                                if(posSystemCode > 0)
                                  sql += @" 
                                AND O.Code = @PosSystemCode";
                                else
                                  sql +=
                                     @"
                                AND O.CodeLUser = @UserCode 
                                AND O.IsClosed <> 1 ";

                                // ORDER BY is appended last, so any further filter must be added
                                // before this line or the SQL becomes invalid.
                                sql += " ORDER BY RegDateM , Code ";
                        
      return sql;
    }

    public static string InsertStoreSql(long code, long userCount)
    {
      StringBuilder sb = new StringBuilder();

        sb.Append(
          $@" 
                DECLARE @MaxCode bigint 
                {(code > 0 ? $"SET @MaxCode = {code}" : "SET @MaxCode = (SELECT ISNULL(MAX(code),0)+1 FROM Anbar ) ")}
                INSERT INTO Anbar
                           (Code
                           ,Name
                           ,Tozih
                           ,AnbarType
                           ,codetafsil
                           ,IsAllKalacredit
                           ,IsAllUsercredit
                           ,CodeShobeh)
                     VALUES
                           (@MaxCode
                           ,@Name
                           ,@Summery
                           ,@StoreType
                           ,@TafsilCode
                           ,@IsAllProductCredit
                           ,@IsAllUserCredit
                           ,@BranchCode)
                DELETE FROM An_linkUserAnbar 
                      WHERE CodeAnbar= @MaxCode 
            "
        );

        // Each pass adds one link statement whose parameter name carries the index: userCount 2
        // produces @UserCode0 and @UserCode1. With userCount 0 the store gets no user links.
        for(int i = 0; i < userCount; i++)
          sb.Append(string.Format(
            @" 
                    INSERT INTO An_linkUserAnbar
                               (UserCode
                               ,CodeAnbar)
                         VALUES
                               (@UserCode{0}
                               ,@MaxCode) 
                ", i));

        // Returns @MaxCode, so the caller can read the key even when it was computed inside the
        // batch.
        sb.Append("SELECT @MaxCode");

      string sql = sb.ToString();
      
      return sql;
    }

    public static string UpdateStoreSql(long userCount)
    {
      StringBuilder sb = new StringBuilder();

      sb.Append(
        @" 
                UPDATE Anbar 
                   SET name = @Name
                      ,Tozih = @Summery
                      ,AnbarType = @StoreType
                      ,codetafsil = @TafsilCode
                      ,IsAllKalacredit = @IsAllProductCredit
                      ,IsAllUsercredit = @IsAllUserCredit
                      ,CodeShobeh = @BranchCode
                 WHERE Code = @Code 
                DELETE FROM An_linkUserAnbar 
                      WHERE CodeAnbar = @Code 
            "
      );

      for(int i = 0; i < userCount; i++)
        sb.Append(string.Format(
          @" 
                    INSERT INTO An_linkUserAnbar
                               (UserCode
                               ,CodeAnbar) 
                         VALUES
                               (@UserCode{0}
                               ,@Code)
                ", i));

      string sql = sb.ToString();

      return sql;
    }

    public static string DeleteStoreSql()
    {
      string sql = @" 
                DELETE An_linkKalaAnbar WHERE CodeAnbar = @Code 
                DELETE An_linkUserAnbar WHERE CodeAnbar = @Code 
                DELETE Anbar WHERE Code = @Code ";

      return sql;
    }

    /// <summary>
    /// Lists Anbar rows with their Tbltafzili and GN_Shobeh names, filtered by the current login.
    /// LoginInfo is read at every call. For a non-admin user, that user's code is written into the
    /// join, and a row is kept only if the user is linked to it or its IsAllUsercredit is 1. For
    /// example, non-admin user 7 sees the stores linked to 7 plus every store flagged for all
    /// users. A BranchCode above 0 limits the list to that branch.
    /// </summary>
    public static string GetStoreListSql()
    {
      string sql =
        $@" 
                SELECT 
                    An.Code, 
                    An.Name,
                    Summery = Tozih,
                    StoreType = AnbarType,
                    TafsilCode = An.codetafsil,
                    TafsilName = Tf.Name,
                    IsAllProductCredit = IsAllKalacredit,
                    IsAllUserCredit = IsAllUsercredit,
                    BranchCode = An.CodeShobeh,
                    BranchName = Sh.Name
                FROM Anbar An 
                LEFT JOIN Tbltafzili Tf ON An.codetafsil = Tf.Code
                LEFT JOIN GN_Shobeh Sh ON An.CodeShobeh = Sh.Code
                {(ConstManager.LoginInfo.IsAdminUser.Not() ? "LEFT JOIN An_linkUserAnbar Li ON Li.CodeAnbar = An.code AND Li.UserCode = " + ConstManager.LoginInfo.UserCode : "")}
                WHERE (1=1) 
                {(ConstManager.LoginInfo.BranchCode > 0 ? "AND An.CodeShobeh = " + ConstManager.LoginInfo.BranchCode.NullIf("null") : "")}
                {(ConstManager.LoginInfo.IsAdminUser.Not() ? "AND (Li.CodeAnbar IS NOT NULL OR ISNULL(An.IsAllUsercredit,0) = 1) " : "")}";

      return sql;
    }


    public static string GetStoreSql()
    {
      string sql = $@" 
                SELECT 
                    T1.Code,
                    T1.Name,
                    StoreType = AnbarType,
                    TafsilCode = T1.codetafsil,
                    TafsilName = T2.Name,
                    Summery = Tozih,
                    IsAllProductCredit = IsAllKalacredit,
                    IsAllUserCredit = IsAllUsercredit,
                    BranchCode = T1.CodeShobeh,
                    BranchName = T3.Name
                FROM Anbar T1 WITH(NOLOCK)
                LEFT JOIN Tbltafzili T2 ON T1.codetafsil = T2.Code
                LEFT JOIN GN_Shobeh T3 ON T1.CodeShobeh = T3.Code
                WHERE T1.Code = @Code";

      return sql;

    }

    public static string GetOpeningStoreDocumentSql()
    {
      string sql = string.Format(
        @" 
                SELECT [Index] = ROW_NUMBER() OVER (ORDER BY RZ_Code_kala)
                       ,CodeAnbar = Rz_Code_Anbar
                       ,ProductCode = RZ_Code_kala
                       ,ProductId = Ka_Shenaseh + ISNULL('-' + CAST(Rz.Rz_CodePartProperty AS varchar),'')
                       ,CurrencyDecimalCount = {0}
                       ,ProductName = KA_Name
                       ,ProductTaxTypeCode = Ka_TaxType
                       ,UnitCode = KA_Unit
                       ,UnitName = UN_Name
                       ,UnitDecimalCount = Un_DecimalCount
                       ,Amount = ABS(RZ_Qty_Out)
                       ,Summery = N'{1}'
                       ,Price = CASE WHEN ISNULL(RZ_Qty_Out,0) = 0 THEN 0 ELSE Rz_GeymatTamamShodeh/RZ_Qty_Out END
                       ,SumPrice = Rz_GeymatTamamShodeh
                       ,ProductStateSerialCode = Ka_State_Serialkala
                       ,ProductSerialNumber = Rz.SerialNo   
                   FROM Full_Factor_RizFactor Rz 
                  WHERE FT_CodeMoadel = 6 
                    AND Rz_SalMali = @SourceYear 
                    AND RZ_Code_Anbar= @StoreCode 
            ",
        ConstManager.LoginInfo.BaseCurrencyDecimalCount,
        TextManager.GetInstance().ForInventoryOfFirstCourse
      );

      return sql;
    }

    public static string GetClosingStoreDocumentSql(bool checkNegativeRemained)
    {

      // Placeholders {0} to {3} are filled in the order of the arguments below. Index is numbered
      // inside T, before the Amount filter runs, so the returned Index values can have gaps.
      string sql = string.Format(
        @" 
                SELECT * 
                  FROM (
                        SELECT [Index] = ROW_NUMBER() OVER (ORDER BY Ka.Code)
                               ,CurrencyDecimalCount = {0}
                               ,CodeAnbar = @StoreCode
                               ,Ka.UnitCode
                               ,ProductTaxTypeCode = Ka.TaxType
                               ,ProductCode = Ka.Code
                               ,ProductName = Ka.Name
                               ,Ka.UnitName
                               ,Ka.UnitDecimalCount
                               ,Amount = MandehQty
                               ,Summery = N'{1}'
                               ,ZaribTabdil = 1
                               ,ProductId = Ka.Id + ISNULL('-' + CAST(Rz.CodePartProperty AS VARCHAR),'')
                               ,ProductStateSerialCode = Ka.StateSerial
                               ,ProductSerialNumber = Rz.An_SerialKala 
                          FROM (
                                SELECT Rz.Code_kala
                                      ,QtyGr = COUNT(*)
                                      ,An_SerialKala = ISNULL(Rz.SerialNo,'')
                                      ,Rz.CodePartProperty
                                      ,MandehQty = SUM(QtyMain) 
                                  FROM v_RizFactorLight Rz 
                                 INNER JOIN FactorTypes Ft ON Ft.code = Rz.State 
                                 WHERE Rz.SalMali = @SourceYear 
                                   AND ISNULL(Rz.IsEbtal,0) = 0 
                                   AND Ft.StateMojodi <> 0        
                                   AND ISNULL(IsServices,0) = 0 
                                   AND Rz.Code_Anbar = @StoreCode 
                             	   AND Rz.DateM <= @Date 
                                 GROUP BY Rz.CodePartProperty, Rz.Code_kala , ISNULL(Rz.SerialNo,'') 
                               )Rz
                         INNER JOIN ({2}) Ka ON Ka.code = Rz.Code_kala AND ISNULL(Ka.CodePart,-1) = ISNULL(Rz.CodePartProperty,-1) 
                          LEFT JOIN kala_grp Gr ON Gr.Code = Ka.ParentCode 
                       )T 
                 WHERE (1=1) 
                   AND {3}
            ",
        ConstManager.LoginInfo.BaseCurrencyDecimalCount,
        TextManager.GetInstance().ForClosingFinancialCourse,
        GetProductStoreSql(),
        checkNegativeRemained ? " Amount < 0 " : " Amount > 0 "
      );

      return sql;
    }

    public static string GetProductStoreSql()
    {
      string sql =
        $@" 
                SELECT Ka.[Code]
                      ,Ka.[ParentCode]
                      ,Ka.[L_Name]
                      ,Ka.[Code_grp]
                      ,UnitCode = Ka.[Unit]
                      ,Ka.[Made]
                      ,Ka.[Model]
                      ,Ka.[Gafaseh]
                      ,Ka.[Sefaresh_Sagf]
                      ,Ka.[Sefaresh_Min] 
                      ,Ka.[Sefaresh_Max]
                      ,Ka.[Tozihat]
                      ,Ka.[Name_Basteh]
                      ,Ka.[PPC_Kh]
                      ,Ka.[CanSale]
                      ,CanReturn = ISNULL(Ka.[CanReturn],1)
                      ,Ka.[IsInEshop]
                      ,Ka.[EshopPrice]
                      ,Ka.[VahedVazn]
                      ,Ka.[VahedHajm]
                      ,Ka.[Cover_Price]
                      ,Ka.[Mashmol_Avarez]
                      ,Ka.[mashmol_Maleyat]
                      ,Id = Ka.[Shenaseh]
                      ,Ka.[BuyPrice]
                      ,Ka.[IsServices]
                      ,Ka.[HasPourcent]
                      ,Ka.[TypeSrv]
                      ,Ka.[CodeMoein]
                      ,Ka.[CodeTafsili]
                      ,Ka.[CodeProject]
                      ,Ka.[CodeMHazineh]
                      ,Ka.[TaxType]
                      ,Ka.[IdEShop]
                      ,StateSerial = Ka.[State_Serialkala]
                      ,Ka.[BarcodeType]
                      ,Ka.[TaxInPrice]
                      ,UnitName = Un.Name
                      ,UnitDecimalCount = Un.DecimalCount
                      ,Name = LTRIM(RTRIM(ISNULL(Pr.Name,Ka.Name)))
                      ,CodePart = Pr.Code
                      ,Uq.UnitCount  
                  FROM Kala Ka 
                 INNER JOIN Kala_Unit Un ON Un.Code = Ka.Unit 
                 INNER JOIN (SELECT CodeKala, UnitCount = COUNT(*) FROM LinkKala_Unit GROUP BY CodeKala) uq ON Uq.CodeKala = Ka.code  
                 INNER JOIN Anbar An ON 1=1 AND An.code = @StoreCode 
                 INNER JOIN Kala_Grp Kg ON Ka.ParentCode = Kg.Code
                  LEFT JOIN An_linkKalaAnbar Li ON Li.Codekala = Ka.Code AND Li.CodeAnbar = An.Code 
                  LEFT JOIN An_PartProperty pr ON Pr.Codekala = Ka.Code 
                 WHERE (1=1) 
                   AND shenaseh IS NOT NULL 
                   AND (Li.CodeAnbar = @StoreCode OR Isnull(An.IsAllKalacredit,0) = 1  ) 
            ";

      return sql;
    }

    /// <summary>
    /// Lists the An_DoreAnbargardani periods of the login's CurrentYear, which is embedded as a
    /// literal when the method is called. The inner joins leave out any period whose Anbar row or
    /// CodeMasool in TarafHV does not exist.
    /// </summary>
    public static string GetStoreHandlingListSql()
    {
      string sql = string.Format(
        @"
                SELECT 
                    Dr.Code,
                    Dr.Name,
                    StoreCode = CodeAnbar,
                    StoreName = An.Name,
                    HandlingUserCode = CodeMasool,
                    HandlingUserName = Th.Name,
                    ReducedDocumentSerial = CodeSanadKasr,
                    AddedDocumentSerial = CodeSanadEzafi,
                    Year = SalMali,
                    EmptyTagCount = EmptyTag,
                    StartDate = DateStartM,
                    RegDate = RegDateM,
                    EndDate = DateEndM
                FROM An_DoreAnbargardani Dr
                INNER JOIN Anbar An ON An.Code = Dr.CodeAnbar
                INNER JOIN TarafHV Th ON Th.Code = Dr.CodeMasool
                WHERE SalMAli = {0}
            ",
        ConstManager.LoginInfo.CurrentYear
      );

      return sql;
    }

    public static string GetStoreHandlingDetailSql()
    {
      string sql = string.Format(
        @"
                SELECT 
                    ProductName = ISNULL(Pr.Name,Ka.Name),
                    ProductId = ka.Shenaseh + ISNULL('-' + CAST(Pr.Code AS varchar),''),
                    UnitCode = Ka.Unit,
                    UnitName = Un.Name,
                    Inventory = ISNULL(Inventory,0),
                    SecondCounting = Tg.SecondCount, 
                    FirstCounting = Tg.FirstCount,
                    Difference = (COALESCE(SecondCount,FirstCount,0))-ISNULL(Inventory, 0), 
                    StoreName = An.Name,
                    HandlingUserName = Th.Name,
                    HandlingCode = Dr.Code,
                    Year = Dr.SalMali
                FROM An_Tag Tg
                INNER JOIN An_DoreAnbargardani Dr ON Dr.Code = Tg.CodeDore
                INNER JOIN Kala Ka ON Ka.Code = Tg.CodeKala
                INNER JOIN Kala_Grp Kg ON Kg.Code = Ka.ParentCode
                INNER JOIN Kala_Unit Un ON Un.Code = Ka.Unit
                INNER JOIN Anbar An ON An.Code = Dr.CodeAnbar
                INNER JOIN TarafHV Th ON Th.Code = Dr.CodeMasool
                LEFT  JOIN An_PartProperty Pr ON Pr.Code=Tg.CodePartProperty
                LEFT JOIN (
                            SELECT
                                Inventory = ROUND(S_Qty_In - S_Qty_Out,4),
				                T.*
                            FROM (
                                    SELECT 
                                        Code_Anbar,
                                        Code_Kala,
                                        CodePartProperty,
                                        S_QTY_IN = ABS(SUM(CASE WHEN NoeeGardesh > 0 THEN QtyMain ELSE 0 END)),
						                S_Qty_Out = ABS(SUM(CASE WHEN NoeeGardesh < 0 THEN QtyMain ELSE 0 END))
                                    FROM v_RizFactorLight Rz
                                    WHERE 
                                        SalMali = {0}
                                    AND StateMojodi = 1 
                                    AND ISNULL(IsEbtal, 0) = 0  
                                    AND CAST(DateM As date) <= @Date
                                    GROUP BY Code_Anbar,Code_Kala,CodePartProperty
                                 ) T
                          ) Mj ON Mj.Code_kala = Ka.Code AND Mj.Code_Anbar = An.Code AND ISNULL(Mj.CodePartProperty,-1)=ISNULL(tg.CodePartProperty,-1)
                WHERE Dr.Code = @Code
            ",
        ConstManager.LoginInfo.CurrentYear
      );

      return sql;
    }

    public static string InsertStoreHandlingSql(List<ProductCodeModel> productList)
    {
      StringBuilder sb = new StringBuilder();

      sb.Append(string.Format(
        @"
                SET @Code = (SELECT ISNULL(MAX(CAST(Code as bigint)),0)+1 FROM An_DoreAnbargardani WITH(NOLOCK))
                INSERT INTO An_DoreAnbargardani
                           (Code
                           ,Name
                           ,CodeAnbar
                           ,CodeMasool
                           ,DateStartM
                           ,RegDateM
                           ,SalMali
                           ,EmptyTag
                           ,DateEndM)
                     VALUES
                           (@Code
                           ,@Name
                           ,@StoreCode
                           ,@HandlingUserCode
                           ,@StartDate
                           ,GETDATE()
                           ,{0}
                           ,@EmptyTagCount
                           ,@EndDate)
            ",
        ConstManager.LoginInfo.CurrentYear
      ));

      // ProductCode and PartCode are written into the text as literals, not as parameters. Each
      // TagId is worked out when its own statement runs, as that period's MAX(TagId)+1, so the
      // tags of a new period are numbered 1, 2, 3 in list order.
      foreach(var product in productList)
      {
        sb.Append(string.Format(
          @"
                    INSERT INTO An_Tag 
                               (CodeKala
                               ,CodePartProperty
                               ,CodeDore
                               ,TagId)
                         VALUES
                               ({0}
                               ,{1}
                               ,@Code
                               ,(SELECT ISNULL(MAX(TagId),0)+1 FROM An_Tag WHERE CodeDore = @Code))
                ",
          product.ProductCode,
          product.PartCode.NullIf("null")
        ));
      }

      // Returns the period code computed at the start of the batch, so the caller can read it
      // back.
      sb.Append("SELECT @Code");

      return sb.ToString();
    }
  }
}
