/*
 * Builds SQL text for sale documents (factors), their articles, payments and transactions, and for
 * products and their barcodes, store links and prices. Each static method only returns a string
 * and runs nothing, so the caller must bind the named parameters (@Year, @FactorSerial, @Code and
 * others) and execute it. Read queries rename raw columns to property-style aliases, and several
 * are assembled from optional clauses chosen by the arguments. The article and pre-invoice queries
 * embed GetProductTaxSql as a subquery to pick the newest tax and toll rates. The product write
 * scripts all key on the same @Code, which InsertProductSql can generate and returns.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System.Collections.Generic;
using Utils;

namespace RalroZo.Dal
{
   
    public partial class SaleQuery
    {
        public static string GetFactorPaymentPartSql()
        {
            // Amount takes Badahkar unless it is zero, then Bastankar; for example Badahkar 0 and
            // Bastankar 500 gives 500, and Badahkar 300 gives 300. Rows without an ActiveDate are
            // dropped, and so are rows whose ChkNo matches a Chk_No in CHAK; a null ChkNo is
            // compared as an empty string.
            string retSql = @"
                SELECT Amount= CASE 
                                   WHEN Badahkar = 0 THEN Bastankar 
                                   ELSE Badahkar 
                               END
                      ,TrackingDateLocal=ActiveDate
                      ,TrackingCode = chkNo  
                  FROM TblDetail T1
                 INNER JOIN Factor T2 ON T2.CodeHsSanad = T1.Sanad_No 
                                     AND T2.SalMali = T1.SalMali
                 WHERE T2.Code = @FactorSerial 
                   AND T2.Salmali= @Year 
                   AND NOT T1.ActiveDate IS NULL
                   AND ISNULL(T1.ChkNo,'') NOT IN (SELECT CAST(Chk_No as varchar) FROM CHAK)
            ";

            return retSql;
        }
       
        public static string GetFactorTrsSql()
        {
            // The inner join to Trs_Rizsanad on CodeRiz supplies the currency code and rate, so a
            // view row with no matching Trs_Rizsanad article is left out of the result.
            string retSql = @"
                SELECT FactorSerial=Factor_No
                      ,TrsType=Trs_Type
                      ,TrsTypeName=TypeDesc
                      ,CashDeskCode=F.CodeSandog
                      ,CashDeskName=SandoghName
                      ,BankCode=F.CodeBank
                      ,BankName
                      ,Price=F.Mablagh
                      ,TrackingCode=F.Code_Paygri
                      ,TrackingDateEn=F.Date_PaygriM
                      ,TrsArticleSummery=F.Sumery
                      ,TelEtc=TelCheck
                      ,TrsArticleCode=F.CodeRiz
                      ,Summery=ChkTozihat
                      ,ChequeBookName=ChkBank
                      ,TrsDocumentCode=F.CodeSanads
                      ,ChequeBookCode=Code_Dastachak
                      ,CustomerCode=CodeTh
                      ,TrsOperationType=F.CodeNoeAmaliyat
                      ,MoainCode=F.CodeMoain
                      ,TafsilCode=Tf4
                      ,CostCenterCode=MHazineh
                      ,ProjectCode=F.Project
                      ,ChequeCode=CODERIZKHARJCHEK
                      ,CurrencyPrice=F.Currency
                      ,CurrencyCode = T.CodeArz
                      ,CurrencyRate = T.ZaribArz
                  FROM V_Factor_TasvehTrs F
                 INNER JOIN Trs_Rizsanad T ON T.CodeRiz = F.CodeRiz 
                 WHERE Factor_No = @FactorSerial AND Factor_Salmali= @Year 
            ";

            return retSql;
        }      
      
        /// <summary>
        /// Builds the article (line item) query for factors of one year; the three flags each
        /// switch one part of the text, and no other input changes it.
        /// </summary>
        public static string GetArticleListSql(bool top, bool isAll, bool isSaleDocument)
        {
            // top adds TOP 1 so at most one row comes back. isAll false adds the filter on
            // @FactorSerial. isAll and isSaleDocument together add the FT_CodeMoadel IN
            // @ParentCodeList filter instead. For example (false, false, true) gives all articles
            // of one factor, and (false, true, false) gives every article of @Year with no further
            // filter. [Index] numbers rows by rz_code starting at 1.
            string retSql = " \r\n                SELECT " + (top ? "TOP 1" : "") + @" [Index]=Row_number() OVER(ORDER BY rz_code)
                      ,Code = rz_code
                      ,DocumentCode = rz_factor_no
                      ,ProductCode = rz_code_kala 
                      ,ProductName = ka_name
                      ,ProductId = ka_shenaseh + ISNULL('-' + CAST(rz_codepartproperty as varchar), '')
                      ,ProductStateSerialCode = ka_state_serialkala
                      ,ProductSerialNumber = serialno
                      ,ProductIsServices = ka_isServices
                      ,ProductTaxTypeCode = Ka_TaxType
                      ,UnitName = un_name
                      ,UnitCode = rz_code_unit
                      ,UnitDecimalCount = un_decimalcount
                      ,CurrencyCode = rz_codearz
                      ,CurrencyRate = F.rz_zarib_arz
                      ,CurrencyDecimalCount = ar.decimalcount
                      ,Tax = rz_maliyat
                      ,Toll = rz_avarez
                      ,ValueAdded = rz_maliyat + rz_avarez
                      ,Discount = rz_takhfif_riz
                      ,Amount = rz_qty
                      ,Summery = rz_tozihat
                      ,TrackingCode = rz_active_no
                      ,TrackingDate = rz_active_date
                      ,ArticleBaseCode = coderizmabna
                      ,RemainAmount = mandeh
                      ,AccDocumentCode = rz_code_hs_sanadan
                      ,SumPrice = rz_summablagh
                      ,Price = rz_fi
                      ,StoreCode = rz_code_anbar
                      ,FixedPrice = Rz_GeymatTamamShodeh
                      ,ProductTax = ISNULL(Tx.Tax,0)
                      ,ProductToll = ISNULL(Tx.Toll,0)
                      ,ProductCanReturn = ISNULL(K.CanReturn,1)
                  FROM v_an_rizsanadmandeh F
                 INNER JOIN hs_arzha Ar ON Ar.Code = F.rz_codearz 
                 INNER JOIN Factor Fc ON Fc.Code = F.RZ_Factor_No 
                                     AND Fc.SalMali = F.Rz_SalMali
                 INNER JOIN Kala K ON K.Code = rz_code_kala 
                 OUTER APPLY (
                                SELECT TOP 1 * 
                                  FROM (" + GetProductTaxSql() + @") Tx
                                 WHERE ISNULL(Tx.CodeFactorType,0) = F.FC_State
                                   AND Tx.ProductCode = F.RZ_Code_kala 
                                   AND Tx.FromDate <= Fc.DateM
                                   AND Tx.TaxTypeCode = Ka_TaxType
                                 ORDER BY FromDate DESC
                             ) Tx
                 WHERE rz_salmali = @Year 
                " + (isAll.Not() ? " AND rz_factor_no = @FactorSerial" : "") + @"
                " + (isAll && isSaleDocument ? " AND FT_CodeMoadel IN @ParentCodeList" : "") + @"
            ";

            return retSql;
        }
        
        public static string GetFactorSql()
        {
            // A null salesystemcode is treated as 1, both in the selected SaleSystemCode and in
            // the join to salesystem, so the two always agree. NumberingSave is 1 while the factor
            // has no accounting document yet (codehssanad null or at most 0) and 0 once it has
            // one, for example 42. Since every join is inner, a factor whose user, customer, sale
            // system or type row is missing returns no row.
            string retSql = @" 
                SELECT SaleSystemParentCode = Sp.code
                      ,SaleSystemCode = ISNULL(F.salesystemcode, 1)
                      ,UserNameInsertDocument = L.username
                      ,DeviceName = RegistrationSystem
                      ,IsCertain = Gatee
                      ,PosSystemCode = F.codepossystem
                      ,EtcTel = F.etctel
                      ,ShoppingCenterCode = Code_Sl_Centers
                      ,CustomerDesc = F.customerdesc
                      ,ToStoreCode = CodeAnbarMoghabel
                      ,FactorTime = F.inserttime
                      ,MarketerCode = Bazaryab
                      ,FactorSerial = F.code
                      ,Year = SalMali
                      ,FactorNumber = F.id
                      ,DocumentTypeCode = F.state
                      ,FactorDate = F.datem
                      ,NumberingSave = CASE WHEN ISNULL(F.codehssanad, 0) <= 0 THEN 1 ELSE 0 END
                      ,CustomerCode = Code_Tarafh
                      ,Customer2Code = Code_Tarafh2
                      ,Summery = F.tozihat
                      ,ProductDeliveryAddress = F.AddressTahvilKala
                      ,CustomerName = Tf.Name
                      ,DocumentTypeName = Fc.Name
                      ,CodeAtf = F.CodeAtf
                  FROM Factor F 
                 INNER JOIN lusers L ON L.usercode = F.codeuserinsert 
                 INNER JOIN salesystem S ON S.code = ISNULL(F.salesystemcode, 1) 
                 INNER JOIN salesystemparent Sp ON Sp.code = S.parentcode 
                 INNER JOIN tarafH Tf ON Tf.code = F.code_tarafh
                 INNER JOIN FactorTypes Fc ON F.state = Fc.Code
                 WHERE salmali = @Year 
                   AND F.code = @FactorSerial 
            ";

            return retSql;
        }
       
        public static string GetPreInvoiceListSql(string filter)
        {
            // The inner query renames columns and resolves the tax rates, and the outer query adds
            // derived totals and passes every inner column on through *. Total is SumPrice -
            // Discount + Toll + Tax with nulls as 0, for example 1000 - 100 + 20 + 90 = 1010, and
            // ValueAdded is 20 + 90 = 110. Amount takes RZ_Qty_In when it is positive and
            // RZ_Qty_Out otherwise.
            string sql = " \r\n                SELECT Total = (ISNULL(SumPrice,0) - ISNULL(Discount,0) + ISNULL(Toll,0) + ISNULL(Tax,0)) \r\n                      ,ValueAdded = ISNULL(Toll,0) + ISNULL(Tax , 0)\r\n                      ,ProductTaxTypeCode = Ka_TaxType \r\n                      ,* \r\n                  FROM \r\n                     (\r\n                      SELECT StoreName = AN_Name\r\n                            ,RemainAmount = Mandeh\r\n                            ,SumPrice = Rz_SumMablagh\r\n                            ,Discount = Rz_Takhfif_Riz\r\n                            ,Tax = Rz_maliyat\r\n                            ,Toll = Rz_Avarez\r\n                            ,ArticleBaseCode = Rz_Code\r\n                            ,Code = Rz_Code\r\n                            ,Price = RZ_Fi\r\n                            ,TrackingDate = RZ_Active_Date\r\n                            ,TrackingCode = RZ_Active_No\r\n                            ,Summery = Rz_Tozihat\r\n                            ,UnitName = UN_Name\r\n                            ,UnitDecimalCount = Un_DecimalCount\r\n                            ,UnitCode = RZ_Code_Unit\r\n                            ,ProductName = KA_Name\r\n                            ,ProductId = Ka_Shenaseh + ISNULL('-' + cast(Rz_CodePartProperty as varchar), '')\r\n                            ,CurrencyDecimalCount = ISNULL(Az.DecimalCount,0)\r\n                            ,Amount = CASE WHEN RZ_Qty_In > 0 THEN RZ_Qty_In ELSE RZ_Qty_Out END\r\n                            ,Ka_TaxType\r\n                            ,NumberingSave = CASE WHEN ISNULL(Fc_CodeHsSanad, 0) <= 0 THEN 1 ELSE 0 END\r\n                            ,DocumentTypeParentCode = Ft_CodeMoadel\r\n                            ,ProductTax = ISNULL(Tx.Tax,0)\r\n                            ,ProductToll = ISNULL(Tx.Toll,0)\r\n                            ,ProductTaxInPrice = K.TaxInPrice\r\n                        FROM V_An_RizSanadMandeh Rz \r\n                       INNER JOIN Factor F ON F.Code = Rz.RZ_Factor_No and F.SalMali = Rz.Rz_SalMali\r\n                       INNER JOIN Kala K ON K.Code = Rz.RZ_Code_kala\r\n                        LEFT JOIN Hs_Arzha Az ON Az.Code = Rz.Rz_CodeArz \r\n                       OUTER APPLY (\r\n                                    SELECT TOP 1 * \r\n                                      FROM (" + GetProductTaxSql() + @") Tx
                                     WHERE ISNULL(Tx.CodeFactorType,0) = Rz.FC_State
                                       AND Tx.ProductCode = Rz.RZ_Code_kala 
                                       AND Tx.FromDate <= F.DateM
                                       AND Tx.TaxTypeCode = Ka_TaxType
                                     ORDER BY FromDate DESC
                                   ) Tx
                       WHERE Rz_Factor_No = @FactorSerial " + filter + @" 
                         AND Rz_SalMali = @Year
                         AND ISNULL(Rz_CanBeMabna,1) = 1 
                     )Tmp1  
            ";

            return sql;
        }

        public static string GetFactorListSql(EnumManager.DocumentMode DocumentMode, List<long> documentTypeCodeList, string fromDate, string toDate,
                                              long customerCode, long storeCode, long currencyCode, List<CodeNameModel> documentTypeBuySale)
        {
            // The Rz subquery collapses a factor's RizFactor rows to one row, holding the smallest
            // Code_Anbar and CodeRizMabna. For example, a factor with articles in stores 3 and 7
            // lists StoreCode 3, and filtering on @StoreCode = 7 leaves it out. The attachment
            // count is joined on a SanadKey built as the factor code, a semicolon, then the year.
            string sql = " \r\n                SELECT FactorSerial = Fc.FC_Code\r\n                      ,FactorNumber = Fc.FC_ID\r\n                      ,FactorDatePersian = Fc.FC_DateF\r\n                      ,FactorDate = Fc.Fc_DateM\r\n                      ,FactorTime = Fc.FC_InsertTime\r\n                      ,[Year] = Fc.SalMali\r\n                      ,CurrencyCode = Fc.CodeArz\r\n                      ,CurrencyRate = Fc.ZaribArz\r\n                      ,CurrencyName = Fc.NameArz\r\n                      ,CurrencyDecimalCount = Fc.DecimalCount\r\n                      ,IsBaseCurrency = Fc.IsBase_currency\r\n                      ,AccDocumentCode = Fc.Fc_CodeHsSanad\r\n                      ,StoreCode = Rz.RZ_Code_Anbar \r\n                      ,StoreName = An.Name\r\n                      ,DeviceName = Factor.registrationSystem\r\n                      ,CountDetail = Fc.CountRiz\r\n                      ,SumTaxDetail = Fc.SumMaliyatRiz\r\n                      ,SumTollDetail = Fc.SumAvarezRiz \r\n                      ,SumValueAdded = SumMaliyatRiz + SumAvarezRiz\r\n                      ,SumDiscountDetail = Fc.SumTakhfifRiz\r\n                      ,SumPriceIn = Fc.Rz_Qty_Fi_In\r\n                      ,SumPriceOut = Fc.Rz_Qty_Fi_Out\r\n                      ,SumPriceInOut = Fc.Rz_Qty_Fi_In + Fc.Rz_Qty_Fi_Out\r\n                      ,TotalPrice = Fc.TotalPrice\r\n                      ,TotalPriceIn = Fc.TotalPriceIn\r\n                      ,TotalPriceOut = Fc.TotalPriceOut\r\n                      ,SaleSystemCode = ISNULL(Factor.SaleSystemCode,1) \r\n                      ,SaleSystemName = S.Name\r\n                      ,SaleSystemParentCode = S.ParentCode\r\n                      ,SaleSystemParentName = Sp.Name\r\n                      ,CustomerName = Fc.TH_Name\r\n                      ,CustomerCode = Fc.FC_Code_Tarafh\r\n                      ,CustomerTypeName = Fc.Th_Noetarafh_Name\r\n                      ,CustomerDesc = Fc.CustomerDesc\r\n                      ,CustomerMobile = Fc.Th_MobileNo\r\n                      ,CustomerEmail = Fc.Th_Email\r\n                      ,CustomerAddress = Fc.Th_Address\r\n                      ,CustomerNationalCode = Th.CodeMelli\r\n                      ,CustomerGroupName = Tg.Name\r\n                      ,CustomerNameWithDesc = Fc.TH_Name + CASE \r\n                                                               WHEN Fc.CustomerDesc <> Fc.TH_Name THEN ' - ' + FC.CustomerDesc \r\n                                                               ELSE '' \r\n                                                           END\r\n                      ,Customer2Code = Fc.Fc_Code_Tarafh2\r\n                      ,Customer2Name = Fc.FC_NameTarafh2\r\n                      ,CustomerMoainCode = Fc.TH_Moain_No\r\n                      ,CustomerTafsilCode = Fc.TH_Hesab_No\r\n                      ,MarketerCode = Fc.FC_BazarYab\r\n                      ,MarketerName = Fc.FC_BazaryabName\r\n                      ,PosSystemCode = Fc.CodePosSystem\r\n                      ,IsCertain = Fc.FC_Gatee\r\n                      ,ShoppingCenterCode = Fc.Code_SL_Centers\r\n                      ,ShoppingCenterName = Fc.Fc_Namesl_center\r\n                      ,Summery = Fc.FC_Tozihat\r\n                      ,ProductDeliveryAddress = Fc.FC_AddressTahvilKala\r\n                      ,FactorDeliveryAddress = Fc.FC_AddressTahvilFactor\r\n                      ,FactorRegDate = Fc.Fc_date_regm\r\n                      ,FactorRegDateLocal = Fc.FC_Date_Reg\r\n                      ,FactorEditDate = Fc.Fc_Date_EditM\r\n                      ,FactorEditDateLocal = Fc.FC_Date_Edit\r\n                      ,FactorEditTime = Fc.Fc_EditTime\r\n                      ,BranchCode = Fc.CodeOwnerShobeh\r\n                      ,IsShop = CASE \r\n                                    WHEN Fc.CodePosSystem IS NULL THEN 0 \r\n                                    ELSE 1 \r\n                                END\r\n                      ,DocumentTypeName = Fc.FT_Name\r\n                      ,IsSaleDocument = CASE \r\n                                            WHEN Fc.FT_CodeMoadel IN @SaleParentList THEN 1 \r\n                                            ELSE 0 \r\n                                        END\r\n                      ,IsEffectInventory = Fc.FT_StateMojodi\r\n                      ,CanSubmitDocument = Fc.FT_SabtSanad\r\n                      ,StateInOut = Fc.FT_NoeeGardesh\r\n                      ,DocumentTypeSummery = Fc.FT_Tozihat\r\n                      ,BaseRequire = ISNULL(Ft.BaseRequire,0)\r\n                      ,CountNoRial = Fc.CountNoRial\r\n                      ,FixedPrice = Fc.GeymatTamamShodeh\r\n                      ,FactorState = Fc.FC_State\r\n                      ,UserNameInsertDocument = Fc.UserNameInserSanad\r\n                      ,FactorTypeParentCode = Fc.FT_CodeMoadel\r\n                      ,isConfirm = Fc.Fc_IsSanadUpdated\r\n                      ,GhT_In = ROUND(\r\n                                       CASE \r\n                                           WHEN FT_NoeeGardesh > 0 THEN Rz_Qty_Fi_In \r\n                                           ELSE 0 \r\n                                       END,FC.DecimalCount\r\n                                     )\r\n                      ,GhT_Out = ROUND(\r\n                                       CASE \r\n                                           WHEN FT_NoeeGardesh > 0 THEN 0 \r\n                                           ELSE Fc.GeymatTamamShodeh \r\n                                       END, Fc.DecimalCount\r\n                                      )\r\n                      ,StateName = CASE \r\n                                       WHEN fc_Gatee = 1 THEN N'" + TextManager.GetInstance().Definitive + @"' 
                                       ELSE N'" + TextManager.GetInstance().InDefinite + @"' 
                                   END
                      ,ConfirmStateName = CASE 
                                            WHEN Fc_IsSanadUpdated = 1 THEN N'" + TextManager.GetInstance().ConfirmationOfNumericalControl + @"' 
                                            ELSE N'" + TextManager.GetInstance().NotApproved + @"' 
                                          END
                      ,BaseDocumentCode = Mb.Factor_No
                      ,CustomerComment = Th.Tozihat
                  FROM V_An_SanadPrice Fc 
                 INNER JOIN Factor ON Factor.Code = Fc.FC_Code AND factor.SalMali = Fc.SalMali  
                 INNER JOIN SaleSystem S ON ISNULL(Factor.SaleSystemCode,1) = S.Code
                 INNER JOIN SaleSystemParent Sp ON S.ParentCode = Sp.Code
                 INNER JOIN TarafH Th ON Th.Code = Fc.FC_Code_Tarafh  
                  LEFT JOIN Th_TarafHGroups Tg ON Tg.Code = Th.CodeGrp
                 INNER JOIN (
                             SELECT Factor_No
                                   ,SalMali
                                   ,RZ_Code_Anbar = MIN(Code_Anbar)
                                   ,Rz_CodeRizMabna = MIN(CodeRizMabna)
                               FROM RizFactor Rz 
                              GROUP BY Factor_No, SalMali 
                            )Rz ON Rz.Factor_No = Fc.FC_Code AND Rz.SalMali = Fc.Fc_SalMali 
                 INNER JOIN Anbar An ON An.Code = Rz.RZ_Code_Anbar 
                 INNER JOIN FactorTypes Ft ON Ft.Code = Fc.FC_State
                  LEFT JOIN RizFactor Mb ON Mb.Code = Rz.Rz_CodeRizMabna
                  LEFT JOIN (
                             SELECT CountAtcc = COUNT(ID)
                                   ,SanadKey 
                               FROM Gn_Attachs 
                              WHERE GroupName = 'Sale' 
                              GROUP BY SanadKey 
                            )At ON At.SanadKey = CAST(Fc.FC_Code AS varchar) + ';' + CAST(Fc_SalMali as varchar) 
                 WHERE Fc.SalMali = @Year
                       " + (currencyCode > 0 ? "AND Fc.CodeArz = @CurrencyCode" : "") + @"
                       " + (customerCode > 0 ? "AND Fc.FC_Code_Tarafh = @CustomerCode" : "") + @"
                       " + (storeCode > 0 ? "AND Rz.RZ_Code_Anbar = @StoreCode" : "") + @"
                       " + (documentTypeCodeList.Count > 0 ? "AND FC_State IN @DocumentTypeCodeList" : "") + @"
                       " + (fromDate.IsNotEmpty() ? "AND CAST(Fc_DateM AS date) >= @FromDate " : "") + @"
                       " + (toDate.IsNotEmpty() ? "AND CAST(Fc_DateM AS date) <= @ToDate " : "") + @"
                       " + (ConstManager.LoginInfo.BranchCode > 0 ? " AND CodeOwnerShobeh = @BranchCode" : "") + @"
            ";

            // The mode clause is appended after the last WHERE condition, so it is ANDed with the
            // filters above. In Sale mode an empty documentTypeBuySale adds 1=2, which returns no
            // rows at all rather than every row. StoreIn and StoreOut exclude sale parent types,
            // and opening and closing each need their own type-code parameter. Any other mode adds
            // nothing.
            if (DocumentMode == EnumManager.DocumentMode.Sale)
                sql += documentTypeBuySale.Count > 0 ? " AND FT_CodeMoadel IN @UserSaleTypeList" : " AND 1=2 ";
            else if (DocumentMode == EnumManager.DocumentMode.StoreIn || DocumentMode == EnumManager.DocumentMode.StoreOut)
                sql += " AND FT_CodeMoadel NOT IN @SaleParentList";
            else if (DocumentMode == EnumManager.DocumentMode.StoreOpening)
                sql += " AND FT_CodeMoadel = @StoreOpeningTypeCode";
            else if (DocumentMode == EnumManager.DocumentMode.StoreClosing)
                sql += " AND FT_CodeMoadel = @StoreClosingTypeCode";

            return sql;
        }
        
        public static string GetBaseFactorSerialSql()
        {
            string sql = " \r\n                SELECT FactorSerial = Factor_No\r\n                      ,Year = SalMali \r\n                  FROM RizFactor \r\n                 WHERE Code = @ArticleCode \r\n            ";

            return sql;
        }

        
        public static string GetProductSql()
        {
            // SalePrice comes from the Sl_PriceList row for the product's own unit with a null
            // CodePartProperty, the row that InsertProductPriceListSql writes. It is null when no
            // such row exists. The unit join is inner, so a product whose Unit has no Kala_Unit
            // row returns nothing. Tbltafzili is joined three times, once each for the tafsil,
            // project and cost-center names.
            string sql = " \r\n                SELECT Code = K.Code\r\n                      ,Name = K.Name\r\n                      ,Id = K.Shenaseh\r\n                      ,CodeGroup = K.ParentCode\r\n                      ,NameGroup = G.FullNamePath\r\n                      ,UnitCode = K.Unit\r\n                      ,UnitName = U.Name\r\n                      ,UnitDecimalCount = ISNULL(U.DecimalCount,0)\r\n                      ,Made = K.Made\r\n                      ,Model = K.Model\r\n                      ,Shelf = K.Gafaseh\r\n                      ,Summery = K.Tozihat\r\n                      ,OrderCountAlarm = K.Sefaresh_Sagf\r\n                      ,OrderCountDefault = K.Sefaresh_Min\r\n                      ,OrderCountMax = K.Sefaresh_Max\r\n                      ,CanSale = K.CanSale\r\n                      ,IsServices = K.IsServices\r\n                      ,MoainCode = K.CodeMoein\r\n                      ,TafsilCode = K.CodeTafsili\r\n                      ,CostCenterCode = K.CodeMHazineh\r\n                      ,ProjectCode = K.CodeProject\r\n                      ,IsInEShop = K.IsInEshop\r\n                      ,PicThumb = K.PicThumb\r\n                      ,BarcodeType = ISNULL(K.BarcodeType,0)\r\n                      ,StateSerial = ISNULL(K.State_Serialkala,0)" + @"
                      ,TaxTypeCode = K.TaxType
                      ,TaxTypeName = CASE 
                                         WHEN K.TaxType=1 THEN N'" + TextManager.GetInstance().NoAddedValue + @"' 
                                         WHEN K.TaxType = 2 THEN N'" + TextManager.GetInstance().HasAddedValue + @"' 
                                         ELSE Tx.Name 
                                     END
                      ,TaxInPrice = K.TaxInPrice
                      ,BuyPrice = K.BuyPrice
                      ,SalePrice = S.Price0
                      ,MoainName = Mo.Name
                      ,TafsilName = Tf.Name
                      ,ProjectName = Pr.Name
                      ,CostCenterName = Cs.Name
                      ,FinanceGroup
                      ,CanReturn = ISNULL(CanReturn,1)
                      ,GroupId = G.Id
                  FROM Kala K 
                  LEFT JOIN Sl_PriceList S on K.Code = S.CodeKala AND K.Unit = S.CodeUnit  And S.CodePartProperty is null 
                 INNER JOIN Kala_Unit U On U.Code=K.Unit  
                  LEFT JOIN Kala_Grp G on G.code = K.ParentCode 
                  LEFT JOIN Sl_Tax Tx ON Tx.Code = K.TaxType 
                  LEFT JOIN Tblmoain Mo ON Mo.Code = K.CodeMoein
                  LEFT JOIN Tbltafzili Tf ON Tf.Code = K.CodeTafsili
                  LEFT JOIN Tbltafzili Pr ON Pr.Code = K.CodeProject
                  LEFT JOIN Tbltafzili Cs ON Cs.Code = K.CodeMHazineh
                 WHERE K.Code = @Code
            ";

            return sql;
        }

        
        public static string InsertProductSql(long code, string id, bool hasPicthumb)
        {
            // When id is empty, @Id becomes the largest all-digit Shenaseh plus 1. The LIKE test
            // turns any value with a non-digit into null before the cast, so it is ignored; for
            // example '10', 'A5' and '12' give 13. When hasPicthumb is false a NULL literal is
            // written, so @PicThumb need not be bound.
            string retSql = @"
                " + (code <= 0 ? " SET @Code = (SELECT ISNULL(MAX(code),0)+1 FROM kala ) " : "") + @"
                " + (id.IsEmpty() ? " SET @Id = (SELECT ISNULL(MAX(CAST(CASE WHEN Shenaseh NOT LIKE '%[^0-9]%' THEN Shenaseh END AS bigint)),0)+1 FROM Kala WHERE ISNUMERIC(Shenaseh)=1 )" : "") + @"
                INSERT INTO Kala
                           (Code
                           ,Shenaseh
                           ,ParentCode
                           ,Name
                           ,Made
                           ,CanSale
                           ,Model
                           ,Sefaresh_Min
                           ,Sefaresh_Max
                           ,Sefaresh_Sagf
                           ,BuyPrice
                           ,Unit
                           ,Tozihat
                           ,IsServices
                           ,BarcodeType
                           ,State_Serialkala
                           ,Gafaseh
                           ,TaxType
                           ,CodeMoein
                           ,CodeTafsili
                           ,CodeProject
                           ,CodeMHazineh
                           ,IsInEshop
                           ,TaxInPrice
                           ,PicThumb
                           ,FinanceGroup
                           ,CanReturn) 
                     VALUES
                           (@Code
                           ,@Id
                           ,@CodeGroup
                           ,@Name
                           ,@Made
                           ,@CanSale
                           ,@Model
                           ,@OrderCountDefault
                           ,@OrderCountMax
                           ,@OrderCountAlarm
                           ,@BuyPrice
                           ,@UnitCode
                           ,@Summery
                           ,@IsServices
                           ,@BarcodeType
                           ,@StateSerial
                           ,@Shelf
                           ,@TaxTypeCode
                           ,@MoainCode
                           ,@TafsilCode
                           ,@ProjectCode
                           ,@CostCenterCode
                           ,@IsInEShop
                           ,@TaxInPrice
                           ," + (hasPicthumb ? "@PicThumb" : "NULL") + @"
                           ,@FinanceGroup
                           ,@CanReturn)
                SELECT @Code  
            ";

            return retSql;
        }

        
        public static string InsertBarcodeSql(long count)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(@" 
                DELETE FROM An_BarCodeKala 
                      WHERE CodeKala = @Code 
            ");

            // Each pass adds one INSERT whose parameter name carries the loop index, so the caller
            // must bind exactly those names.
            for (int i = 0; i < count; i++)
            {
                sb.Append(string.Format(@" 
                    INSERT INTO An_BarCodeKala 
                               (CodeKala
                               ,BarCode) 
                         VALUES 
                               (@Code
                               ,@Barcode{0}) 
                ", i));
            }

            return sb.ToString();
        }

        
        public static string InsertProductLinkStoreSql(long count)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(@" 
                DELETE FROM An_linkKalaAnbar 
                      WHERE Codekala= @Code 
            ");

            for (int i = 0; i < count; i++)
            {
                sb.Append(string.Format(@" 
                    INSERT INTO An_linkKalaAnbar 
                               (Codekala
                               ,CodeAnbar) 
                         VALUES
                               (@Code
                               ,@StoreCode{0}) 
                ", i));
            }

            return sb.ToString();
        }

        
        public static string InsertProductPriceListSql()
        {
            // The existence check and the update match only the row where CodePartProperty is
            // null, the same row that GetProductSql reads.
            string retSql = @" 
                IF (
                    SELECT COUNT(*) 
                      FROM Sl_PriceList 
                     WHERE CodeUnit = @UnitCode 
                       AND CodeKala = @Code
                       AND CodePartProperty IS NULL
                   ) = 0 
                   INSERT INTO Sl_PriceList 
                              (CodeKala
                              ,CodeUnit
                              ,Price0
                              ,Price1
                              ,Price2
                              ,Price3
                              ,Price4
                              ,Price5
                              ,Price6) 
                        VALUES 
                              (@Code
                              ,@UnitCode
                              ,@SalePrice
                              ,0,0,0,0,0,0)  
                ELSE 
                    UPDATE Sl_PriceList 
                       SET Price0 = @SalePrice 
                     WHERE CodeKala = @Code 
                       AND CodeUnit = @UnitCode 
                       AND CodePartProperty IS NULL
            ";

            return retSql;
        }

    }


}
