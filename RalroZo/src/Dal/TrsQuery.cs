/*
 * Builds SQL Server command text as strings for Trs_sanads documents and their Trs_Rizsanad rows,
 * received and paid cheques, Khz_Sandogh and BANK records, KHZ_Tankhahdar records with their
 * documents, Trs_DarkhastEnteghal requests and Trs_Hazineh_Daramad entries; nothing here opens a
 * connection or runs a query. Every method is static and returns a string: most leave values as
 * @-parameters for the caller to bind, while some splice codes, flags and TextManager labels
 * straight into the text and add WHERE clauses only for filters that are set. New keys are mostly
 * taken as MAX+1 inside the batch. Some strings are pieces of one batch: InsertTrsDocumentSql
 * declares the variables the Trs_Rizsanad row inserts use, and InsertFundDocument declares
 * @NewDocumentSerial for the article inserts. ConstManager.LoginInfo supplies branch, admin flag
 * and base currency when a string is built.
 */
using RalroZo.Utils;
using Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalroZo.Dal
{
    /// <summary>
    /// Holds no fields, so the only inputs shared between calls are the arguments and the
    /// ConstManager.LoginInfo and TextManager values read while a string is built; the same call
    /// can therefore give different SQL for different logins or branches.
    /// </summary>
    public class TrsQuery
    {
        public static string GetGenerateSqlInsertTrsRizSanad(Models.TrsDocumentArtiklDto trsRizsanad, bool IsFromArtikl, bool isFirstRow)
        {
            // Placeholder {0} sits before the SET of @MaxCodeRiz so that, when it runs,
            // @MaxCodeRiz still holds the key of the row inserted just before. {4} follows
            // @MoainCode with no comma because the fragment it receives starts with its own commas
            // and fills three columns at once.
            string format = @"
                {0}
                SET @MaxCodeRiz = (SELECT Isnull(MAX(coderiz),0)+1 FROM Trs_Rizsanad With(NOLOCK)) 
                INSERT INTO Trs_Rizsanad(
                    CodeRiz,
                    CodeSanads,
                    CodeLinkRiz,
                    CodeBank,
                    CodeSandog,
                    CodeTarafHesab,
                    CodeMoain,
                    CodeTafsil,
                    CodeMarkazHazineh,
                    CodeProject,
                    CodeHazinehDaramad,
                    Mablagh,
                    Date_Paygri,
                    Code_Paygri,
                    Sumery,
                    Code_Check_Dar,
                    Code_Check_Par,
                    CodemabnaRiz,
                    CodeNoeAmaliyat,
                    StateCheque,
                    codeArz,
                    Currency)
                VALUES(
                    @MaxCodeRiz,
                    @MaxCodeTrs_sanads,
                    @CodeLinkRiz, 
                    {1},
                    {2},
                    {3},
                    @MoainCode
                            {4}

                            ,{5}
                            ,@Price
                            ,@TrackingDate
                            ,@TrackingCode
                            ,@Summery
                            ,{6}
                            ,{7}
                            ,{8}
                            ,{9}
                            ,{10}
                            ,{11}
                            ,@CurrencyPrice
                            )";

            // Twelve slots match {0} to {11} in the format; string.Format throws FormatException
            // when the template names an index past the array, so the template and this array have
            // to grow together.
            object[] par = new object[12];
            // First row: the link is NULL, which makes it the head row. Later rows: the link takes
            // the previous @MaxCodeRiz. Example: the head row is inserted as CodeRiz 900; the next
            // row runs SET @CodeLinkRiz=@MaxCodeRiz while @MaxCodeRiz is still 900, then takes
            // MAX+1, 901 if nothing else was added, with CodeLinkRiz 900.
            par[0] = !isFirstRow ? "SET @CodeLinkRiz=@MaxCodeRiz" : "SET @CodeLinkRiz = NULL ";
            // Bank, Khz_Sandogh and counterparty codes pass through NullIf with the text "null",
            // and the result is dropped into the SQL unquoted, so it has to read as a number or
            // the word null.
            par[1] = trsRizsanad.Bakninfo.Code.NullIf("null");
            par[2] = trsRizsanad.CashInfo.Code.NullIf("null");
            par[3] = trsRizsanad.TarafHesab.Code.NullIf("null");

            // Picks which side fills the Tafsil, cost centre and project columns: the From account
            // when IsFromArtikl, the To account otherwise. A code of zero or less is written NULL.
            // Example: Tafsil 15, CostCenter 0 and Project 7 give ",15 ,NULL ,7" right after
            // @MoainCode.
            par[4] = IsFromArtikl ?
                            @"
                            ," + (trsRizsanad.FromAccountHs.Tafsil.Code > 0 ? trsRizsanad.FromAccountHs.Tafsil.Code.ToString() : "NULL") + @"
                            ," + (trsRizsanad.FromAccountHs.CostCenter.Code > 0 ? trsRizsanad.FromAccountHs.CostCenter.Code.ToString() : "NULL") + @"
                            ," + (trsRizsanad.FromAccountHs.Project.Code > 0 ? trsRizsanad.FromAccountHs.Project.Code.ToString() : "NULL")
                            :
                            @"
                            ," + (trsRizsanad.ToAccountHs.Tafsil.Code > 0 ? trsRizsanad.ToAccountHs.Tafsil.Code.ToString() : "NULL") + @"
                            ," + (trsRizsanad.ToAccountHs.CostCenter.Code > 0 ? trsRizsanad.ToAccountHs.CostCenter.Code.ToString() : "NULL") + @"
                            ," + (trsRizsanad.ToAccountHs.Project.Code > 0 ? trsRizsanad.ToAccountHs.Project.Code.ToString() : "NULL");
            // The cost/income code and both cheque codes below use the same NullIf rendering as
            // the account codes above.
            par[5] = trsRizsanad.CostIncome.Code.NullIf("null");
            par[6] = trsRizsanad.CheckIn.Code.NullIf("null");
            par[7] = trsRizsanad.CheckOut.Code.NullIf("null");
            var kol = 8;
            // When CodemabnaRiz, read with ToLong(-1), is zero or less and the operation is
            // ChequeToCustomer or ChequeToOwner, the column takes @CodeLinkRiz, the key this row
            // links to; in every other case CodemabnaRiz itself (or null) is written. Example: a
            // ChequeToOwner row with no CodemabnaRiz that links to row 900 stores 900 in
            // CodemabnaRiz.
            par[kol] = (trsRizsanad.CodemabnaRiz.ToLong(-1) <= 0
                        && (trsRizsanad.NoeAmaliyat == Utils.EnumManager.TrsOperationType.ChequeToCustomer
                            || trsRizsanad.NoeAmaliyat == Utils.EnumManager.TrsOperationType.ChequeToOwner)) ?
                                    "@CodeLinkRiz" : trsRizsanad.CodemabnaRiz.NullIf("null");
            par[9] = trsRizsanad.NoeAmaliyat.ToInt(-1);
            // StateCheque comes from the paid cheque when its code is positive and from the
            // received cheque otherwise, so a row carrying both cheques takes the paid cheque's
            // type.
            par[10] = trsRizsanad.CheckOut.Code > 0 ? trsRizsanad.CheckOut.CheckType : trsRizsanad.CheckIn.CheckType;
            // A currency code of zero or less falls back to the login's base currency, so an unset
            // currency is stored as the base currency.
            par[11] = trsRizsanad.Currency.Code <= 0 ? ConstManager.LoginInfo.BaseCurrencyCode : (long)trsRizsanad.Currency.Code;

            string result = string.Format(format, par);
            return result;
        }

        /// <summary>
        /// Returns an UPDATE for one row or a group of linked Trs_Rizsanad rows. Unlike the insert,
        /// every value is spliced in as a literal, text fields included; those pass through
        /// EscapeSqlText before QuotedNullIf wraps them. The moain comes from the chosen From or To
        /// side instead of a parameter. CodeLinkRiz, CodemabnaRiz and CodeNoeAmaliyat are not in
        /// the SET list, so the links and operation type made at insert stay as they were.
        /// </summary>
        public static string GetGenerateSqlUpdateTrsRizSanad(Models.TrsDocumentArtiklDto trsRizsanad, bool IsFromArtikl, long code, bool isFirstRow, long trsCode)
        {
            // {15} gets the currency code (base currency when zero or less), {16} gets
            // CurrencyMablagh, and {17} moves the row under document trsCode. With isFirstRow the
            // WHERE matches the row's own CodeRiz; otherwise it matches every row whose
            // CodeLinkRiz equals code. Example: code 500 with isFirstRow false gives WHERE
            // CodeLinkRiz = 500 and updates all rows linked to head 500.
            string result = string.Format(@"
                UPDATE Trs_Rizsanad 
                SET CodeBank = {0},
                    CodeSandog = {1},
                    CodeTarafHesab = {2},
                    CodeMoain = {3},
                    CodeTafsil = {4},
                    CodeMarkazHazineh = {5},
                    CodeProject = {6},
                    CodeHazinehDaramad = {7},
                    Mablagh = {8},
                    Date_Paygri = {9},
                    Code_Paygri = {10},
                    Sumery = {11},
                    Code_Check_Dar = {12},
                    Code_Check_Par = {13},
                    StateCheque = {14},
                    codeArz ={15},
                    Currency={16},
                    CodeSanadS = {17} 
                WHERE  {18} = {19}"
                , trsRizsanad.Bakninfo.Code.NullIf("null")
                , trsRizsanad.CashInfo.Code.NullIf("null")
                , trsRizsanad.TarafHesab.Code.NullIf("null")
                , IsFromArtikl ? trsRizsanad.FromAccountHs.Moain.Code.NullIf("null") : trsRizsanad.ToAccountHs.Moain.Code.NullIf("null")
                , IsFromArtikl ? (trsRizsanad.FromAccountHs.Tafsil.Code <= 0 ? "null" : trsRizsanad.FromAccountHs.Tafsil.Code.ToString()) : (trsRizsanad.ToAccountHs.Tafsil.Code <= 0 ? "null" : trsRizsanad.ToAccountHs.Tafsil.Code.ToString())
                , IsFromArtikl ? (trsRizsanad.FromAccountHs.CostCenter.Code <= 0 ? "null" : trsRizsanad.FromAccountHs.CostCenter.Code.ToString()) : (trsRizsanad.ToAccountHs.CostCenter.Code <= 0 ? "null" : trsRizsanad.ToAccountHs.CostCenter.Code.ToString())
                , IsFromArtikl ? (trsRizsanad.FromAccountHs.Project.Code <= 0 ? "null" : trsRizsanad.FromAccountHs.Project.Code.ToString()) : (trsRizsanad.ToAccountHs.Project.Code <= 0 ? "null" : trsRizsanad.ToAccountHs.Project.Code.ToString())
                , trsRizsanad.CostIncome.Code.NullIf("null")
                , trsRizsanad.Mablagh
                , EscapeSqlText(trsRizsanad.DateTracking).QuotedNullIf("null")
                , EscapeSqlText(trsRizsanad.CodeTracking).QuotedNullIf("null")
                , EscapeSqlText(trsRizsanad.Summery).QuotedNullIf("null")
                , trsRizsanad.CheckIn.Code.NullIf("null")
                , trsRizsanad.CheckOut.Code.NullIf("null")
                , trsRizsanad.CheckOut.Code > 0 ? trsRizsanad.CheckOut.CheckType : trsRizsanad.CheckIn.CheckType
                , trsRizsanad.Currency.Code <= 0 ? ConstManager.LoginInfo.BaseCurrencyCode : trsRizsanad.Currency.Code
                , trsRizsanad.CurrencyMablagh
                , trsCode
                , isFirstRow ? "CodeRiz" : "CodeLinkRiz"
                , code
            );
            return result;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: it's becomes
        /// it''s. A null input returns null, leaving QuotedNullIf to decide how a missing value is
        /// written.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        public static string InsertTrsDocumentSql(long code, long codeAtfSanad)
        {
            // A null or non-positive branch writes NULL into CodeOwnerShobeh and leaves
            // @BranchCode unused; a positive one puts @BranchCode in the text, and the caller has
            // to bind it.
            long? branchCode = ConstManager.LoginInfo.BranchCode;
            // @MaxCodeRiz and @CodeLinkRiz are declared but not set here; the text from
            // GetGenerateSqlInsertTrsRizSanad sets them for each row, and @MaxCodeTrs_sanads
            // carries the new document key into each row's CodeSanads.
            string sql = " \r\n                DECLARE @MaxCodeRiz bigint \r\n                DECLARE @CodeLinkRiz bigint \r\n                DECLARE @MaxCodeTrs_sanads bigint \r\n                DECLARE @MaxCodeTrs_Atf bigint \r\n                "
                + (code == -1 ? " SET @MaxCodeTrs_sanads=(SELECT ISNULL(MAX(Code),0)+1 FROM Trs_Sanads WITH(NOLOCK))" : " SET @MaxCodeTrs_sanads=" + code.ToString())
                + @"
                "
                + (codeAtfSanad <= 0 ? " SET @MaxCodeTrs_Atf=(SELECT ISNULL(MAX(CodeAtfSanad),0)+1 FROM Trs_SanadS WITH(NOLOCK) WHERE Salmali=@Salmali)" : " SET @MaxCodeTrs_Atf=" + codeAtfSanad.ToString())
                + @"
                INSERT INTO Trs_sanads(
                    Code,                   
                    CodeAtfSanad,
                    SalMali,
                    DateM,
                    IsUpdated,
                    RegDateM,
                    UserCode,
                    Summery,             
                    SanadType,
                    CodeOwnerShobeh,
                    Date,
                    RegDate)
                VALUES(                  
                    @MaxCodeTrs_sanads,
                    @MaxCodeTrs_Atf,
                    @Salmali,
                    @DocDate,
                    @Confirm,
                    @DateNow,
                    @UserCode,
                    @Summery,
                    @SanadType,
                    "
                    + ((branchCode ?? 0) > 0 ? "@BranchCode" : "NULL")
                    + @",
                    @DocDateLocal,
                    @DateNowLocal)";

            return sql;
        }

        public static string UpdateTrsDocumentSql()
        {
            string sql = @"
                UPDATE Trs_sanads 
                   SET Summery = @Summery
                      ,DateM = @DocDate
                      ,Date = @DocDateLocal
                 WHERE Code = @Code 
                   AND SalMali = @Year
            ";
            return sql;
        }

        public static string InsertTrsChequeInSql()
        {
            string sql = @" 
                DECLARE @MaxCode as bigint
                SET @MaxCode = (SELECT ISNULL(MAX(Code),0)+1 FROM HS_ChequeProps) 
                INSERT INTO HS_ChequeProps
                           (Code
                           ,NameTarafhEtc
                           ,LastState
                           ,ChkNo
                           ,CodeTarafH
                           ,SerialMadrakEtc
                           ,TelEtc
                           ,AddressEtc
                           ,Tozihat
                           ,NameBank
                           ,NameShobeh
                           ,Mablagh
                           ,DateSabtM
                           ,DateSarResidM
                           ,DateVosolM
                           ,CheckType)
                     VALUES
                           (@MaxCode
                           ,@NameTarafhEtc
                           ,@LastState
                           ,@CheckNo
                           ,@CustomerCode
                           ,NULL
                           ,@TelEtc
                           ,@AddressEtc
                           ,@Summery
                           ,@NameBankCheck
                           ,NULL
                           ,@Mablagh
                           ,GETDATE()
                           ,@DateSarResid
                           ,@DateVsol
                           ,@CheckType)
                SELECT @MaxCode
            ";
            return sql;
        }

        public static string InsertTrsChequeOutSql()
        {
            string sql = @" 
                DECLARE @MaxCode as bigint 
                SET @MaxCode = (SELECT ISNULL(MAX(code),0)+1 FROM CHAK) 
                INSERT INTO Chak 
                      (Code
                      ,Code_Dastachak
                      ,Code_TarafH
                      ,Mablagh
                      ,Date_VosulM
                      ,Chk_No
                      ,HavalaKard
                      ,State
                      ,Summery
                      ,Tozihat
                      ,Date_Sodor
                      ,Date_Sabt) 
                VALUES 
                      (@MaxCode
                      ,@ChequeBookCode
                      ,@CustomerCode
                      ,@Mablagh
                      ,@DateVsol
                      ,@CheckNo
                      ,@HavalehKard
                      ,@CheckType
                      ,@Summery
                      ,@SummeryCheck
                      ,@DateNow
                      ,@DateNow)
                SELECT @MaxCode
            ";
            return sql;
        }

        public static string GetPayReceivedHeaderSql()
        {
            string sql = @" 
                SELECT AccDocumentCode=CodeHs_Sanad
                      ,Code
                      ,Date=DateM
                      ,IsCertain=IsUpdated
                      ,ReferenceCode=CodeAtfSanad
                      ,RegDate=RegDateM
                      ,Summery
                      ,Year=SalMali
                      ,UserCodeInsert=UserCode
                  FROM Trs_SanadS 
                 WHERE Code=@Code
            ";
            return sql;
        }

        public static string GetPayReceivedArticleListSql()
        {
            // BankName takes NameBank_Mo only when CodeNoeAmaliyat is 1 and Trs_Type is 2, and
            // NameHesabBank_Mo otherwise. ChequeBookName joins book and bank names with a slash
            // when a cheque book is set and is an empty string otherwise. ChequeCode prefers the
            // received cheque code and falls back to the paid one.
            string sql = @"
                SELECT TrsOperationType=CodeNoeAmaliyat
                      ,TrsOperationName = Ty.Name
                      ,TrsType=Trs_Type
                      ,FromMoainCode=Rz.CodeMoain
                      ,FromMoainName=NameMoein
                      ,FromTafsilCode=CodeTafsil
                      ,FromTafsilName=NameTafsili
                      ,FromCostCenterCode=CodeMarkazHazineh
                      ,FromCostCenterName=NameMHazineh
                      ,FromProjectCode=CodeProject
                      ,FromProjectName=NameProject
                      ,ToMoainCode=CodeMoain_Mo
                      ,ToMoainName=NameMoein_Mo
                      ,ToTafsilCode=CodeTafsil_Mo
                      ,ToTafsilName=NameTafsili_Mo
                      ,ToCostCenterCode=CodeMarkazHazineh_Mo
                      ,ToCostCenterName=NameMHazineh_Mo
                      ,ToProjectCode=CodeProject_Mo
                      ,ToProjectName=NameProject_Mo
                      ,CurrencyCode=CodeArz
                      ,CurrencyName=Cu.Name
                      ,CurrencyRate=ZaribArz
                      ,CurrencyDecimalCount = Cu.DecimalCount
                      ,CurrencyPrice=Currency
                      ,TelEtc=TelNo
                      ,Summery=Sumery
                      ,Price=Price
                      ,TrackingCode=Code_Paygri_Mo
                      ,TrackingDate=Date_Paygri_Mo
                      ,CustomerCode=CodeTarafHesab
                      ,CustomerName=NameTarafH
                      ,CostIncomeCode=Id
                      ,CostIncomeName=Hz.Name
                      ,CashDeskCode=CodeSandog_Mo
                      ,CashDeskName=NameSandogh_Mo
                      ,BankCode=CodeBank_Mo
                      ,BankName= CASE 
                                     WHEN CodeNoeAmaliyat=1 AND Trs_Type=2 THEN NameBank_Mo 
                                     ELSE NameHesabBank_Mo 
                                 END
                      ,ChequeBookCode=CodeDasteCheck_Mo
                      ,ChequeBookName= CASE 
                                           WHEN NOT CodeDasteCheck_Mo IS NULL THEN NameDasteCheck_Mo + '/' + NameBank_Mo 
                                           ELSE '' 
                                       END
                      ,ChequeType=StateCheque
                      ,ChequeCode = ISNULL(Code_Check_Dar_Mo,Code_Check_Par_Mo)
                      ,ChequeBankName = NameHesabBank_Mo
                      ,Code = Rz.CodeRiz
                  FROM v_Trs_RizSanadFull Rz 
                  LEFT JOIN Trs_Hazineh_Daramad Hz ON Hz.Code = Rz.CodeHazinehDaramad 
                 INNER JOIN HS_Arzha Cu ON Cu.Code = Rz.CodeArz
                 INNER JOIN Trs_NoeAmaliyat Ty ON Ty.Code = Rz.CodeNoeAmaliyat
                 WHERE CodeSanads=@Code
            ";
            return sql;
        }

        public static string GetPayReceivedArticleLiteListSql()
        {
            // FromTo labels each row with the TextManager From or To text, embedded as N''
            // literals when the string is built. A head row (CodeLinkRiz null) is From when
            // IsPardakht is 0 and To otherwise; a linked row is the reverse, From when IsPardakht
            // is 1. Example: with IsPardakht 1 the head row shows To and its linked row shows
            // From.
            string sql = @"      
                SELECT FromTo= CASE 
                                   WHEN CodeLinkRiz IS NULL THEN CASE WHEN IsPardakht=0 THEN N'" + TextManager.GetInstance().From
                                                                  + @"' ELSE N'" + TextManager.GetInstance().To + @"' END 
                                   ELSE CASE 
                                            WHEN IsPardakht=1 THEN N'" + TextManager.GetInstance().From + @"' 
                                            ELSE N'" + TextManager.GetInstance().To + @"' 
                                        END 
                               END
                      ,AccountName = ISNULL(NameTarafHesab,NameTafsil)
                      ,TrackingCode = ISNULL(Nz.ChkNo, CAST(Ch.Chk_No as varchar))
                      ,TrackingDate = ISNULL(Ch.Date_VosulM, Nz.DateSarResidM)
                      ,ChequeBookCode = Ch.Code_Dastachak
                      ,CashDeskName = Sn.NameMasul
                      ,CustomerName = Th.Name + ' ' + ISNULL(Th.Famil, '')
                      ,MoainName = Mo.Name
                      ,TafsilName = Tf.Name
                      ,CostCenterName = Mh.Name
                      ,ProjectName = Pr.Name
                      ,ChequeBookName = Ds.Name
                      ,ChequeType = ISNULL(Nz.CheckType, Ch.State)
                      ,Price =Rz.Mablagh
                      ,CurrencyPrice = Rz.Currency
                      ,CurrencyRate = Rz.ZaribArz
                      ,CurrencyDecimalCount = Az.DecimalCount
                      ,CurrencyCode = Rz.CodeArz
                      ,CurrencyName = Az.Name
                      ,AccountNameFull = Rz.NameHesab
                      ,TrsArticleCode = Rz.CodeRiz
                      ,TrsOperationTypeName = Rz.NameNoeAmaliyat
                      ,Summery = Rz.Sumery
                  FROM v_Trs_Rizsanad Rz 
                  LEFT JOIN Tblmoain Mo ON Mo.Code = Rz.CodeMoain 
                  LEFT JOIN Tbltafzili Tf ON Tf.Code = Rz.CodeTafsil 
                  LEFT JOIN Tbltafzili Mh ON Mh.Code = Rz.CodeMarkazHazineh 
                  LEFT JOIN Tbltafzili Pr ON Pr.Code = Rz.CodeProject 
                  LEFT JOIN Khz_Sandogh Sn ON Sn.Code = Rz.CodeSandog 
                  LEFT JOIN TarafH Th ON Th.Code = Rz.CodeTarafHesab 
                  LEFT JOIN HS_ChequeProps Nz ON Nz.Code = Rz.Code_Check_Dar 
                  LEFT JOIN CHAK Ch ON Ch.Code = Rz.Code_Check_Par 
                  LEFT JOIN DASTACHAK Ds ON Ds.Code = Ch.Code_Dastachak 
                  LEFT JOIN HS_Arzha Az ON Az.Code = Rz.CodeArz 
                  LEFT JOIN Trs_NoeAmaliyat Tp ON Tp.Code = CodeNoeAmaliyat 
                 WHERE CodeSanads = @Code
            ";
            return sql;
        }

        public static string GetPayReceiveListSql(string fromDate, string toDate, bool? isCertain, List<string> trsType, long fromCode, long toCode, bool showOnlyTrs)
        {
            // The inner query gives CurrencyCode the document's single CodeArz when all its rows
            // share one currency, and 0 otherwise: rows in currencies 1 and 3 count 2 distinct
            // codes and give 0, and a document with no rows also gives 0. The outer left join then
            // adds the currency name, and when no HS_Arzha row matches, the Translate.GetValue
            // text is shown instead.
            string sql = @"
                SELECT CurrencyName = ISNULL(Cu.Name,N'" + Translate.GetValue("چند ارزی")
                          + @"')
                      ,T.*
                  FROM (
                        SELECT Code=T.Code
                              ,Year=SalMali
                              ,[Description]
                              ,[Date]=DateM
                              ,[From]=Az
                              ,[To]=Be
                              ,RegDate=RegDateM
                              ,TrsOperationCode=CodeNoeAmaliyat
                              ,AccReferenceCode=CodeAtfSanad
                              ,AccDocumentCode=CodeHs_Sanad
                              ,ReceivedChequeCode=Code_check_Dar
                              ,PaidChequeCode=Code_check_Par
                              ,IsCertain=IsUpdated
                              ,Price=Mablagh_Sanad
                              ,TrsOperationName=NameAmaliyat
                              ,CurrencyCode = CASE 
							          		      WHEN (SELECT COUNT(DISTINCT CodeArz) FROM Trs_Rizsanad WHERE CodeSanads = T.Code)= 1 THEN 
							          					   (SELECT TOP 1 CodeArz FROM Trs_Rizsanad WHERE CodeSanads = T.Code)
							          				      ELSE 0 
                                              END
                              ,ExporterName=NameSaderKonandeh
                              ,StateName=NameState
                              ,Summery=Sumery_sanad
                              ,FactorSerial=Ft.Factor_No
                              ,ExporterCode=UserCode
                              ,FromCashDeskCode=RzAz_CodeSandog
                              ,FromBankCode=RzAz_CodeBank
                              ,ToCashDeskCode=RzBe_CodeSandog
                              ,ToBankCode=RzBe_CodeBank
                              ,TransferCode=Tr.Code
                              ,TrsTypeName=TypeSanad
                              ,TrackingCode=Code_Paygri
                              ,TrackingDate=Date_Paygri
                          FROM v_Trs_sanadSFull T
                          LEFT JOIN Factor_TasvehTrs Ft ON Ft.Id_SanadTrs=T.Code
                          LEFT JOIN trs_darkhastenteghal Tr ON Tr.Id_SanadTrs=T.Code
                         WHERE T.SalMali= @Year
                            " + (ConstManager.LoginInfo.BranchCode > 0 ? " AND CodeOwnerShobeh= @BranchCode" : "") + @"
                            " + (fromCode > 0 ? " AND CodeAtfSanad >= @FromCode" : "") + @"
                            " + (toCode > 0 ? " AND CodeAtfSanad <= @ToCode" : "") + @"
                            " + (fromDate.IsNotEmpty() ? " AND DateM >= @FromDate" : "") + @"
                            " + (toDate.IsNotEmpty() ? " AND DateM <= @ToDate" : "") + @"
                            " + (showOnlyTrs ? " AND T.Code NOT IN (SELECT Id_SanadTrs FROM Factor_TasvehTrs) " : "") + @"
                            " + (trsType.Count > 0 ? " AND CodeNoeAmaliyat IN @TrsType" : "") + @"
                            " + (isCertain != null ? " AND IsUpdated=@IsCertain" : "") + @"
                       ) T
                LEFT JOIN HS_Arzha Cu ON Cu.Code = T.CurrencyCode 
            ";
            return sql;
        }

        public static string InsertCashDeskSql(long code)
        {
            // The DELETE before the user insert clears any Trs_SandoghUsers rows already carrying
            // the new key. INSERT ... SELECT has no column list, so values are matched by
            // position: the user code has to be the table's first column and the desk key its
            // second; the alias CodeSandosgh plays no part.
            string sql = @" 
                DECLARE @MaxCode bigint 
                " + (code <= 0 ? " SET @MaxCode=(SELECT ISNULL(MAX(Code),0)+1 FROM Khz_Sandogh WITH(NOLOCK))" : " SET @MaxCode=" + code.ToString())
                + @" 
                INSERT INTO Khz_Sandogh(
                    Code,
                    HesabNo,
                    NameMasul,
                    Tozihat,
                    Moain_Nagd,
                    Moain_ChekNz,
                    Moain_Tazmin,
                    IsActive,
                    CashDeskType,
                    IsAllUserCredit) 
                VALUES( 
                    @MaxCode,
                    @TafsilCode,
                    @Name,
                    @Summery,
                    @CashMoainCode,
                    @CashDeskMoainCode,
                    @GuaranteeMoainCode,
                    @Active,
                    @CashDeskType,
                    @IsAllUserCredit)
                            
                DELETE FROM Trs_SandoghUsers WHERE CodeSandogh =@MaxCode 
                INSERT INTO Trs_SandoghUsers 
                SELECT 
                    Us.UserCode,
                    CodeSandosgh= @MaxCode 
                FROM LUsers Us 
                WHERE  
                    UserCode IN @Users
                SELECT @MaxCode ";
            return sql;
        }

        public static string UpdateCashDeskSql()
        {
            string sql = @" 
                UPDATE Khz_Sandogh 
                SET    
                    HesabNo=@TafsilCode, 
                    NameMasul=@Name, 
                    Tozihat=@Summery, 
                    HesabChkNz=NULL,
                    HesabChkBr=NULL,
                    Moain_Nagd=@CashMoainCode,
                    Moain_ChekNz=@CashDeskMoainCode,
                    Moain_Tazmin=@GuaranteeMoainCode, 
                    IsActive=@Active,
                    CashDeskType=@CashDeskType,
                    IsAllUserCredit = @IsAllUserCredit 
                WHERE 
                    Code=@Code

                DELETE FROM Trs_SandoghUsers WHERE CodeSandogh= @Code
                INSERT INTO Trs_SandoghUsers 
                SELECT 
                    Us.UserCode,
                    CodeSandosgh= @Code 
                FROM LUsers Us
                WHERE 
                    UserCode IN @Users ";
            return sql;
        }

        /// <summary>
        /// Removes the user links first and the Khz_Sandogh row second, so no Trs_SandoghUsers row
        /// is left pointing at the deleted code.
        /// </summary>
        public static string DeleteCashDeskSql()
        {
            string sql = @" 
                DELETE Trs_SandoghUsers WHERE CodeSandogh=@Code
                DELETE Khz_Sandogh WHERE Code=@Code";
            return sql;
        }

        /// <summary>
        /// Lists Khz_Sandogh rows with their Tbltafzili account, currency and group names. The left
        /// join to Trs_SandoghUsers yields one copy per linked user; no user column is selected, so
        /// DISTINCT folds those copies back to one row per desk. Inner joins drop desks whose
        /// HesabNo or account currency has no match.
        /// </summary>
        public static string GetCashDeskListSql(long currencyCode)
        {
            long? branchCode = ConstManager.LoginInfo.BranchCode;

            // Filters follow WHERE (1=1): a currencyCode above zero keeps that account currency;
            // non-admin logins see only desks linked to @UserCode through CodeUser or marked
            // IsAllUserCredit; a positive branch keeps accounts with that Tf.CodeShobeh.
            // CashDeskType reads as 1 when stored null.
            string sql = @" 
                SELECT DISTINCT 
                    Code=Sn.Code,
                    Name=Sn.NameMasul,
                    TafsilCode=Sn.HesabNo,
                    Summery=Sn.Tozihat,
                    Active=Sn.IsActive,
                    CashDeskMoainCode=Sn.Moain_ChekNz,
                    CashMoainCode=Sn.Moain_Nagd,
                    TafsilName=Tf.Name,
                    CurrencyCode=Tf.CodeArz,
                    TafsilCurrencyCode=Tf.CodeArz,
                    CurrencyName=Az.Name,
                    TafsilCurrencyName=Az.Name,
                    GuaranteeMoainCode=Sn.Moain_Tazmin,
                    CashDeskType=ISNULL(CashDeskType,1),
                    IsAllUserCredit,
                    TafsilGroupCode = Tf.CodeMoain,
                    TafsilGroupName = M1.Name
                FROM Khz_Sandogh Sn 
                INNER JOIN Tbltafzili Tf ON Tf.Code=Sn.HesabNo 
                INNER JOIN HS_Arzha Az ON Az.Code=Tf.CodeArz 
                LEFT JOIN Tblmoain M1 ON M1.Code = Tf.CodeMoain
                LEFT JOIN Trs_SandoghUsers Su ON Su.CodeSandogh=Sn.Code 
                WHERE (1=1)
                " + (currencyCode > 0 ? " AND Tf.CodeArz= @CurrencyCode" : "") + @"
                " + (ConstManager.LoginInfo.IsAdminUser ? "" : " AND (CodeUser= @UserCode OR ISNULL(IsAllUserCredit,0) = 1)") + @"
                " + ((branchCode ?? 0) > 0 ? " AND Tf.CodeShobeh= @BranchCode" : "");
            return sql;
        }

        public static string GetCashDeskSql()
        {
            string sql = @" 
                SELECT 
                    Code,
                    TafsilCode=HesabNo, 
                    Name=NameMasul, 
                    Summery=Tozihat,
                    Active=IsActive, 
                    CashDeskMoainCode=Moain_ChekNz, 
                    CashMoainCode=Moain_Nagd, 
                    GuaranteeMoainCode=Moain_Tazmin,
                    CashDeskType=ISNULL(CashDeskType,1) ,
                    IsAllUserCredit 
                FROM Khz_Sandogh  
                WHERE Code=@Code";
            return sql;
        }

        public static string InsertBankAccountSql(long code)
        {
            string sql = string.Format(@" 
                DECLARE @MaxCode bigint 
                {0}
                INSERT INTO BANK (
                    Code,
                    Name,
                    Tozihat,
                    Address,
                    HesabNaghdi,
                    Moain_nagdi,
                    Moain_Darjaryan,
                    Moain_Pardakhtani,
                    Moain_Tazmin,
                    PosType,
                    PortName,
                    PortSpeed,
                    ParentCode,
                    SerialNo,
                    TerminalID,
                    AcceptorID,
                    ServerIP)
                VALUES(            
                    @MaxCode,
                    @Name,
                    @Summery,
                    @Address,
                    @TafsilCode,
                    @CashMoainCode,
                    @DuringChequeMoainCode,
                    @PayableMoainCode,
                    @GuaranteeMoainCode,
                    @PosType,
                    CASE WHEN @PosType = {1} THEN @PosIpAddress ELSE @PortName END,
                    @PortSpeed,
                    @ParentCode,
                    @SerialNo,
                    @TerminalId,
                    @AcceptorId,
                    @ServerIp)
                SELECT @MaxCode ", code <= 0 ? " SET @MaxCode=(SELECT ISNULL(MAX(Code),0)+1 FROM BANK WITH(NOLOCK))" : " SET @MaxCode=" + code.ToString(), 4);
            return sql;
        }

        public static string UpdateBankAccountSql()
        {
            string sql = string.Format(@"  
                UPDATE BANK 
                SET    
                    Name=@Name,
                    Tozihat=@Summery,
                    Address=@Address,
                    HesabNaghdi=@TafsilCode,
                    Moain_nagdi=@CashMoainCode,
                    Moain_Darjaryan=@DuringChequeMoainCode,
                    Moain_Pardakhtani=@PayableMoainCode,
                    Moain_Tazmin=@GuaranteeMoainCode,
                    PosType=@PosType,
                    PortName= CASE WHEN @PosType={0} THEN @PosIpAddress ELSE @PortName END,
                    PortSpeed=@PortSpeed,
                    ParentCode=@ParentCode,
                    ServerIp = @ServerIp,
                    AcceptorId = @AcceptorId,
                    TerminalId = @TerminalId,
                    SerialNo = @SerialNo
                WHERE Code=@Code", 4);
            return sql;
        }

        /// <summary>
        /// Lists BANK rows, taking each moain code from the row itself and, when that is null, from
        /// its parent through the self-join on ParentCode. {0} is the TextManager label shown as
        /// PosTypeName for PosType 1, {1} is 4, for which PosIpAddress reads back the address the
        /// insert stored in PortName, and {2} is an optional ParentCode filter.
        /// </summary>
        public static string GetBankAccountListSql(bool? bank)
        {
            // A null bank adds no ParentCode filter. Otherwise NOT is inserted when
            // bank.ToBool(false).Not() is true, giving ParentCode IS NOT NULL, and left out when
            // it is false, giving ParentCode IS NULL.
            string sql = string.Format(@" 
                SELECT DISTINCT 
                    Bn.Code, 
                    Bn.Name, 
                    Bn.Address, 
                    Summery=Bn.Tozihat, 
                    TafsilCode=Bn.HesabNaghdi, 
                    DuringChequeMoainCode=ISNULL(Bn.Moain_Darjaryan,Bn2.Moain_Darjaryan), 
                    DuringChequeMoainName = M2.Name,
                    PayableMoainCode=ISNULL(Bn.Moain_Pardakhtani,Bn2.Moain_Pardakhtani), 
                    PayableMoainName = M3.Name,
                    CashMoainCode=ISNULL(Bn.Moain_Nagdi,Bn2.Moain_Nagdi),
                    CashMoainName = M5.Name,
                    GuaranteeMoainCode=ISNULL(Bn.Moain_Tazmin,Bn2.Moain_Tazmin), 
                    GuaranteeMoainName = M4.Name,
                    TafsilName=Tf.Name, 
                    TafsilCurrencyCode=Tf.CodeArz ,
                    TafsilCurrencyName=Az.Name, 
                    CurrencyName=Az.Name , 
                    TafsilGroupCode=Tf.CodeMoain,
                    TafsilGroupName = M1.Name,
                    PosTypeName=CASE 
                                    WHEN Bn.PosType=1 THEN N'{0}' 
                                    ELSE '' 
                                END,
                    Bn.PortName,
                    Bn.PortSpeed,
                    Bn.PosType,
                    Bn.ParentCode,
                    Bn.ServerIp,
                    Bn.SerialNo,
                    Bn.TerminalId,
                    Bn.AcceptorId,
                    PosIpAddress = CASE WHEN Bn.PosType ={1} THEN Bn.PortName ELSE NULL END
                FROM Bank Bn
                LEFT JOIN BANK Bn2 ON Bn.ParentCode=Bn2.Code 
                INNER JOIN Tbltafzili Tf ON Tf.Code=Bn.HesabNaghdi 
                INNER JOIN HS_Arzha Az ON Az.Code=Tf.CodeArz 
                LEFT JOIN Tblmoain M1 ON M1.Code = Tf.CodeMoain
                LEFT JOIN Tblmoain M3 ON M3.Code = ISNULL(Bn.Moain_Pardakhtani,Bn2.Moain_Pardakhtani)
                LEFT JOIN Tblmoain M4 ON M4.Code = ISNULL(Bn.Moain_Tazmin,Bn2.Moain_Tazmin)
                LEFT JOIN Tblmoain M5 ON M5.Code = ISNULL(Bn.Moain_Nagdi,Bn2.Moain_Nagdi)
                LEFT JOIN Tblmoain M2 ON M2.Code = ISNULL(Bn.Moain_Darjaryan,Bn2.Moain_Darjaryan)
                WHERE 1=1
                {2}", TextManager.GetInstance().MellatPos, 4
                , bank != null ? " AND Bn.ParentCode IS " + (bank.ToBool(false).Not() ? "NOT" : "") + " NULL" : "");
            return sql;
        }

        /// <summary>
        /// Lists Tblmoain codes and names that any BANK row uses as Moain_nagdi or any khz_sandogh
        /// row uses as Moain_Nagd; UNION removes duplicates, so a code used by both appears once in
        /// the set.
        /// </summary>
        public static string GetBankCashDeskListSql()
        {
            string sql = @" 
                SELECT 
                    Mo.Code, 
                    Mo.Name
                FROM Tblmoain Mo 
                INNER JOIN ( 
                            SELECT DISTINCT Code=Moain_nagdi FROM bank WHERE Moain_nagdi IS NOT NULL 
                            UNION 
                            SELECT DISTINCT Code=Moain_Nagd FROM khz_sandogh WHERE Moain_Nagd IS NOT NULL 
                            ) T ON Mo.Code = T.Code ";
            return sql;
        }

        public static string GetBankAccountSql()
        {
            // Tbltafzili, HS_Arzha and the M1, M2, M3 and M5 moain joins are inner joins, so the
            // query returns nothing when any of those codes is missing; only M4 is a left join.
            // PosIpAddress is PortName whatever the PosType.
            string sql = @" 
                SELECT 
                    Code=B1.code,
                    Name=B1.Name,
                    ParentCode=B1.ParentCode,
                    Address=B1.Address,  
                    Summery=B1.Tozihat,
                    TafsilCode=ISNULL(B2.HesabNaghdi,B1.HesabNaghdi),  
                    TafsilName = Tf.Name,
                    TafsilGroupCode = Tf.CodeMoain,
                    TafsilGroupName = M5.Name,
                    PosType=B1.PosType, 
                    PortName=B1.PortName,
                    PortSpeed=B1.PortSpeed, 
                    ServerIp = B1.ServerIp,
                    SerialNo = B1.SerialNo,
                    TerminalId = B1.TerminalId,
                    AcceptorId = B1.AcceptorId,
                    PosIpAddress = B1.PortName,
                    CashMoainCode=ISNULL(B2.Moain_nagdi,B1.Moain_nagdi), 
                    DuringChequeMoainCode=ISNULL(B2.Moain_Darjaryan,B1.Moain_Darjaryan), 
                    PayableMoainCode=ISNULL(B2.Moain_Pardakhtani,B1.Moain_Pardakhtani), 
                    GuaranteeMoainCode=ISNULL(B1.Moain_Tazmin,B2.Moain_Tazmin),
                    CashMoainName = M1.Name,
                    DuringChequeMoainName = M2.Name,
                    PayableMoainName = M3.Name,
                    GuaranteeMoainName = M4.Name,
                    TafsilCurrencyCode = Tf.CodeArz,
                    TafsilCurrencyName = Az.Name,
                    PosTypeName = CASE WHEN B1.PosType = 1 THEN N'" + TextManager.GetInstance().MellatPos + @"' ELSE '' END,
                    ParentName = B2.Name
                FROM BANK B1 
                LEFT JOIN BANK B2 ON B1.ParentCode=B2.Code 
                INNER JOIN Tbltafzili Tf ON Tf.Code = ISNULL(B2.HesabNaghdi,B1.HesabNaghdi)
                INNER JOIN Tblmoain M5 ON M5.Code = Tf.CodeMoain
                INNER JOIN HS_Arzha Az ON Az.Code = Tf.CodeArz
                INNER JOIN Tblmoain M1 ON M1.Code = ISNULL(B2.Moain_nagdi,B1.Moain_nagdi)
                INNER JOIN Tblmoain M2 ON M2.Code = ISNULL(B2.Moain_Darjaryan,B1.Moain_Darjaryan)
                INNER JOIN Tblmoain M3 ON M3.Code = ISNULL(B2.Moain_Pardakhtani,B1.Moain_Pardakhtani)
                LEFT JOIN Tblmoain M4 ON M4.Code = ISNULL(B1.Moain_Tazmin,B2.Moain_Tazmin)
                WHERE B1.Code=@Code";
            return sql;
        }

        public static string GetPosLogListSql()
        {
            string sql = @"
                SELECT 
                    Code,
                    TransferDateTimeLocal = TransferDateTime,
                    Approve,
                    PAN,
                    Amount = TransAmount,
                    ReferenceNo = TransRefNum,
                    TerminalId,
                    ErrorDescription,
                    PosCode = CodePos
                FROM Gn_PosLog
                WHERE CodePos = @PosCode
            ";
            return sql;
        }

        public static string InsertFunderSql(long code, int count)
        {
            string sql = " DELETE Khz_TankhahUser WHERE CodeTankhahdar=@Code";
            // count fixes how many @UserCodeN parameters the caller must bind: count 3 yields
            // @UserCode0, @UserCode1 and @UserCode2. Zero or a negative count leaves only the
            // DELETE, so the funder ends up with no users.
            for (int i = 0; i < count; i++)
            {
                sql += string.Format(@" 
                    INSERT INTO Khz_TankhahUser(CodeUser,CodeTankhahdar) 
                    VALUES(@UserCode{0},@Code) ", i);
            }

            // The order matters: the key is set first, the header row inserted, then the user
            // block runs against that key, and the final SELECT returns it.
            var result = @"
                " + (code <= 0 ? " SET @Code=(SELECT ISNULL(MAX(Code),0)+1 FROM KHZ_Tankhahdar ) " : " SET @Code= " + code.ToString()) + @" 
                INSERT INTO KHZ_Tankhahdar (Code,Code_TarafH,Code_Noee,Name,CodeMoain,CodeTafsil5,CodeTafsil6,IsActive,Tozihat) 
                VALUES (@Code,@CustomerCode,@FunderTypeCode,@Name,@MoainCode,@ProjectCode,@CostCenterCode,1,@Summery)
                " + sql + @"
                SELECT @Code ";
            return result;
        }

        public static string UpdateFunderSql(int count)
        {
            string sql = " DELETE Khz_TankhahUser WHERE CodeTankhahdar = @Code ";
            for (int i = 0; i < count; i++)
            {
                sql += string.Format(@" 
                    INSERT INTO Khz_TankhahUser(CodeUser,CodeTankhahdar) 
                    VALUES(@UserCode{0},@Code) ", i);
            }

            var result = @" 
                UPDATE KHZ_Tankhahdar  
                SET    
                    Code_TarafH=@CustomerCode, 
                    Code_Noee=@FunderTypeCode,
                    Name=@Name, 
                    CodeMoain=@MoainCode,
                    CodeTafsil5=@ProjectCode,
                    CodeTafsil6=@CostCenterCode,
                    Tozihat=@Summery
                WHERE Code= @Code
                " + sql;

            return result;
        }

        public static string DeleteFunderSql()
        {
            string sql = @" DELETE Khz_TankhahUser WHERE CodeTankhahdar = @Code
                                 DELETE KHZ_Tankhahdar WHERE Code = @Code";
            return sql;
        }

        /// <summary>
        /// Lists funders from V_Khz_TankhahDar with names, UsersStr and Remained. Inner joins to
        /// TarafHv and Khz_Noee_Tankhahdar drop funders whose customer or type has no match.
        /// UsersStr appends each linked user code followed by CHAR(44) through FOR XML PATH, so the
        /// string ends with that separator.
        /// </summary>
        public static string GetFunderListSql()
        {
            // Remained sums Badahkar minus Bastankar from TblDetail for year @Year per Hasab_No
            // and Moain_No, then matches the funder's customer account and moain: 500 in Badahkar
            // and 200 in Bastankar show 300, and no matching detail shows 0.
            string sql = @" 
                SELECT 
                    Td.Code, 
                    Td.Name,
                    CustomerCode=Td.Code_TarafH, 
                    FunderTypeCode=Td.Code_Noee,
                    Summery=Td.Tozihat,
                    MoainCode=Td.CodeMoain,
                    ProjectCode=Td.CodeTafsil5, 
                    CostCenterCode=Td.CodeTafsil6,
                    MoainName=Mo.Name,
                    ProjectName=T5.Name,
                    CostCenterName=T6.Name,
                    Remained=ISNULL(Mn.Mandeh,0), 
                    FunderTypeName=Tn.Name,
                    CustomerName=Sn.FullNameFamil,  
                    UsersStr = ( 
                                SELECT CAST(CodeUser as varchar)+Char(44) FROM dbo.Khz_TankhahUser WHERE CodeTankhahdar=Td.Code FOR XML PATH ('') 
                               ),
                    TafsilCode = Sn.Hesab_No
                FROM   V_Khz_TankhahDar TD WITH(NOLOCK) 
                INNER JOIN TarafHv Sn ON Td.Code_Tarafh = Sn.Code 
                INNER JOIN Khz_Noee_Tankhahdar Tn ON Td.Code_Noee = Tn.Code 
                LEFT JOIN TblMoain Mo ON Td.CodeMoain = Mo.Code 
                LEFT JOIN TblTafzili T5 ON Td.CodeTafsil5 = T5.Code 
                LEFT JOIN TblTafzili T6 ON Td.CodeTafsil6 = T6.Code 
                LEFT JOIN (
                            SELECT 
                                CodeTafsil4=Hasab_No,
                                CodeMoain=Moain_No,   
                                Mandeh=SUM(Badahkar-Bastankar) 
                            FROM TblDetail WITH(NOLOCK) 
                            WHERE 
                                SalMali = @Year
                            GROUP BY Hasab_No,Moain_No  
                            ) Mn ON Mn.CodeTafsil4 = Sn.Hesab_No AND Mn.CodeMoain = Td.CodeMoain ";

            // The base text ends with no WHERE clause, so the non-admin filter can be appended as
            // a whole WHERE that keeps only funders linked to @UserCode in Khz_TankhahUser; admins
            // get every funder.
            if (ConstManager.LoginInfo.IsAdminUser.Not())
            {
                sql += " WHERE Td.Code IN (SELECT CodeTankhahdar FROM Khz_TankhahUser WHERE CodeUser=@UserCode)";
            }
            return sql;
        }

        public static string GetFunderUserListSql()
        {
            string sql = @" 
                SELECT 
                    Code = Gu.UserCode,
                    Name = Gu.UserName 
                FROM LUsers Gu 
                INNER JOIN ( 
                        SELECT 
                            CodeUser,
                            CodeTankhahdar 
                        FROM dbo.Khz_TankhahUser Tu 
                        WHERE 
                            Tu.CodeTankhahdar = @Code
                        )Tmp ON Tmp.CodeUser = Gu.UserCode 
                WHERE State = 1  ";
            return sql;
        }

        public static string InsertFunderTypeSql(long code)
        {
            var result = @"
                " + (code <= 0 ? " SET @Code = (SELECT ISNULL(MAX(Code),0)+1 FROM KHZ_Noee_Tankhahdar ) " : " SET @Code= " + code.ToString()) + @"
                INSERT INTO KHZ_Noee_Tankhahdar(Code,Name) VALUES (@Code,@Name)
                SELECT @Code";
            return result;
        }

        public static string UpdateFunderTypeSql()
        {
            string sql = " UPDATE KHZ_Noee_Tankhahdar SET Name = @Name WHERE Code = @Code";
            return sql;
        }

        public static string GetFundDocumentListSql(long fromDocumentNo, long toDocumentNo, string fromDate, string toDate, long funderCode, bool? isConfirm)
        {
            string sql = @"
                SELECT 
                    FunderCode=CodeTankhahDar,
                    DocumentSerial=Code,
                    DocumentNumber=CodeUser,
                    Summery=Tozihat,
                    AccDocumentCode=CodeHs_Sanad, 
                    DocumentDate = Date_SanadM,
                    FunderName =[Name], 
                    IsConfirm =[State],
                    [Year] = SalMali, 
                    FunderMoainCode = MoainTankhah,
                    FunderTafsilId = IdTf4,
                    FunderProjectId = IDTf5,
                    FunderCostCenterId = IDTf6, 
                    FunderTafsilCode = Hesab_No,
                    FunderProjectCode = Tafsil5Tankhah,
                    FunderCostCenterCode = Tafsil6Tankhah, 
                    FunderMoainName = NameMoainTankhah,
                    FunderTafsilName = Namef4,
                    FunderProjectName = Namef5,
                    FunderCostCenterName = Namef6, 
                    SumPrice = Sum_Mablagh,
                    StateName= CASE WHEN [State] = 1 THEN N'" + TextManager.GetInstance().Confirmed + @"' ELSE N'" + TextManager.GetInstance().NotConfirmed + @"' END
                FROM v_KHZ_SanadTankhah 
                WHERE 
                    SalMali= @Salmali
                " + (fromDocumentNo > 0 ? " AND Code >= @FromDocumentSerial " : "") + @" 
                " + (toDocumentNo > 0 ? " AND Code <= @ToDocumentSerial" : "") + @"
                " + (fromDate.IsNotEmpty() ? " AND Date_SanadM >= @FromDate " : "") + @"
                " + (toDate.IsNotEmpty() ? " AND Date_SanadM <= @ToDate " : "") + @"
                " + (funderCode > 0 ? " AND CodeTankhahDar = @FunderCode" : "") + @"
                " + (isConfirm != null ? " AND State = @IsConfirm " : "");

            return sql;
        }

        public static string GetFundArticleListSql(long? documentSerial)
        {
            string sql = @" 
                SELECT 
                    Rz.Code,
                    DocumentSerial=Rz.Code_Sanad,
                    Price=Rz.Mablagh,
                    MoainCode=Rz.CodeMoain,
                    TafsilCode=Rz.CodeTafsil4,
                    ProjectCode = Rz.CodeProject,
                    CostCenterCode = Rz.CodeMHazineh,
                    TrackingDate = Rz.DatePeyGiriM, 
                    Rz.Summery,
                    TrackingCode = Rz.CodePeyGiri,
                    [Index]= Rz.Radif,
                    TafsilId=Tf4.ID,
                    ProjectId=TfPr.ID, 
                    CostCenterId=TfMh.ID, 
                    MoainName=Mo.Name,
                    TafsilName=Tf4.Name,
                    ProjectName=TfPr.Name,
                    CostCenterName=TfMh.Name 
                FROM Khz_Riz_SanadTankhah Rz 
                INNER JOIN Khz_SanadTankhah Sn ON Sn.Code = Rz.Code_Sanad 
                LEFT JOIN Tblmoain Mo ON Mo.Code = Rz.CodeMoain 
                LEFT JOIN Tbltafzili Tf4 ON tf4.Code = Rz.CodeTafsil4 
                LEFT JOIN Tbltafzili TfPr ON tfPr.Code = Rz.CodeProject 
                LEFT JOIN Tbltafzili TfMh ON tfMh.Code = Rz.CodeMHazineh 
                WHERE 
                    SalMali = @Salmali
                " + (documentSerial.ToLong(-1) > 0 ? " AND Code_Sanad= @DocumentSerial" : "");

            return sql;
        }

        public static string InsertFundDocumentArticleSql(string i)
        {
            // The key is computed inside VALUES as MAX(code)+1 when each INSERT runs, so
            // successive inserts in one batch see the rows added before them and take the next key
            // each time. CodeAmel is always written NULL.
            string sql = @" 
                INSERT INTO Khz_Riz_SanadTankhah( 
                    Code,
                    Code_Sanad,
                    Mablagh,           
                    CodeMoain,
                    CodeTafsil4,
                    Summery,
                    DatePeyGiriM,
                    CodePeyGiri,
                    Radif,
                    CodeProject,
                    CodeMHazineh,
                    CodeAmel) 
                VALUES(                           
                    (SELECT ISNULL(MAX(code),0)+1  FROM Khz_Riz_SanadTankhah WITH(NOLOCK)),
                    @NewDocumentSerial,
                    @Price" + i + @",
                    @MoainCode" + i + @",
                    @TafsilCode" + i + @",
                    @Summery" + i + @",
                    @TrackingDate" + i + @",
                    @TrackingCode" + i + @",
                    @Index" + i + @",
                    @ProjectCode" + i + @",
                    @CostCenterCode" + i + @",
                    NULL) ";
            return sql;
        }

        public static string InsertFundDocument()
        {
            string sql = @" 
                DECLARE @NewDocumentSerial as bigint 
                SET @NewDocumentSerial = (SELECT ISNULL(MAX(Code),0)+1 FROM KHZ_SanadTankhah ) 
                INSERT INTO KHZ_SanadTankhah(    
                    Code,           
                    Code_Tankhah,
                    Date_SanadM,
                    Tozihat,
                    User_Id,
                    State,
                    SalMali,
                    CodeUser,
                    attcodes,
                    Hs_SanadRezerv) 
                VALUES(                          
                    @NewDocumentSerial,
                    @FunderCode,
                    @DocumentDate,
                    @Summery,
                    @InsertedUserCode,
                    @IsConfirm,
                    @Year,
                    @DocumentNumber,
                    NULL,
                    NULL) ";
            return sql;
        }

        public static string GetFundDocumentSql()
        {
            string sql = @" 
                SELECT 
                    FunderCode=Code_Tankhah,
                    Summery=Tozihat, 
                    IsConfirm=State, 
                    Year=SalMali, 
                    AccDocumentCode=CodeHs_Sanad, 
                    DocumentSerial=Code, 
                    DocumentNumber=CodeUser, 
                    DocumentDate=Date_SanadM 
                FROM KHZ_SanadTankhah WITH(NOLOCK) 
                WHERE  
                    Code=@Code";
            return sql;
        }

        public static string GetFundDocumentArticleSql()
        {
            string sql = @" 
                SELECT 
                    [Index]=Radif,
                    MoainCode=CodeMoain, 
                    TafsilCode=CodeTafsil4, 
                    ProjectCode=CodeProject, 
                    CostCenterCode=CodeMHazineh, 
                    TrackingCode=CodePeyGiri, 
                    TrackingDate=DatePeyGiriM, 
                    Summery=Summery, 
                    Price=Mablagh, 
                    Code, 
                    DocumentSerial=Code_Sanad 
                FROM Khz_Riz_SanadTankhah WITH(NOLOCK)
                WHERE  
                    Code_Sanad = @Code";
            return sql;
        }

        /// <summary>
        /// Lists the turnover rows of one cheque. The suffix chosen here is pasted into both the
        /// view name and the cheque column: isChequeIn true reads v_Trs_GhardeshChek_Dar filtered
        /// on Code_Check_Dar, false reads the _Par view and column.
        /// </summary>
        public static string GetChequeTurnoverSql(bool isChequeIn)
        {
            string chequeType = isChequeIn ? "Dar" : "Par";

            // CustomerName is Name, a space and CompanyName, with an empty string for a null
            // company; DocumentCode is cast to int. Bank, desk and customer are left joins, so a
            // missing one leaves its name null.
            string sql = @" 
                SELECT 
                    DocumentDate = Ch.DateSanadM,
                    DocumentCode = CAST(Ch.CodeSanad as int),
                    ArticleCode = Ch.CodeRiz,
                    ArticleLinkCode = Ch.CodeLinkRiz,
                    AccDocumentCode = Ch.CodeHs_Sanad,
                    ReferenceCode = Ch.CodeAtfSanad,
                    OperationTypeCode = Ch.CodeNoeAmaliyat,
                    OperationName = Ch.Name_SanadType,
                    ChequeCode = Ch.Code_Check_" + chequeType + @", 
                    BankCode = Ch.CodeBank,
                    CashDeskCode = Ch.CodeSandog,
                    CustomerCode = Ch.CodeTarafH,
                    AccountName = Ch.NameHesab,
                    Price = Ch.Mablagh_sanad, 
                    BankName = Ba.Name, 
                    CashDeskName = So.NameMasul,
                    RegDate = Ch.RegDateM, 
                    CustomerName = Th.Name+ SPACE(1)+ISNULL(Th.CompanyName, SPACE(0)) 
                FROM   v_Trs_GhardeshChek_" + chequeType + @" Ch WITH(NOLOCK)  
                LEFT JOIN TarafH Th ON Th.Code = Ch.CodeTarafH 
                LEFT JOIN Khz_Sandogh So ON So.Code = Ch.CodeSandog 
                LEFT JOIN BANK Ba ON Ba.Code = Ch.codeBank  
                WHERE  Ch.Code_Check_" + chequeType + @"= @ChequeCode ";
            return sql;
        }

        public static string GetChequeLiteListSql(string fromDate, string toDate)
        {
            // StateName is NotIssued when no CHAK row matched the number and Issued otherwise. The
            // date filters test Date_Vosulm after the left join, so when either date is given,
            // numbers without a CHAK row drop out because their date is null.
            string sql = @" 
                SELECT 
                    StateName=CASE WHEN Chk_No IS NULL THEN N'" + TextManager.GetInstance().NotIssued
                          + @"' ELSE N'" + TextManager.GetInstance().Issued + @"' END,
                    Dchk.*, 
                    ChequeBookName=Dc.Name, 
                    BankName=Bn.Name, 
                    CustomerName=Th.Name, 
                    BankCode=Dc.Code_Bank, 
                    ChequeBookCode=Chk.Code_Dastachak, 
                    CustomerCode=Chk.Code_TarafH, 
                    Price=Chk.Mablagh , 
                    ReceiptDate=Chk.Date_VosulM, 
                    Summery=Chk.Tozihat,
                    Dc.PrintForm 
                FROM (
                        SELECT 
                            ChequeNumber=ROW_NUMBER()OVER(ORDER BY txt_value) + (SELECT AzNo - 1 FROM dastachak WHERE Code = @ChequeBookCode) 
                        FROM dbo.Fn_ParseText2Table(REPLICATE(',', (SELECT tano - AzNo FROM dastachak WHERE code = @ChequeBookCode) ),',') 
                     ) Dchk 
                LEFT JOIN CHAK Chk ON Chk.Chk_No = Dchk.ChequeNumber AND Chk.Code_Dastachak = @ChequeBookCode 
                LEFT JOIN v_Trs_GhardeshChek_Par Tr ON Chk.Code = Tr.Code_Check_Par AND CodeNoeAmaliyat = 2 
                LEFT JOIN DASTACHAK Dc ON Dc.Code = Chk.Code_Dastachak 
                LEFT JOIN bank Bn ON Bn.Code = Dc.Code_Bank 
                LEFT JOIN TarafH Th ON Chk.Code_TarafH = Th.Code
                WHERE (1 = 1) 
                " + (fromDate.IsNotEmpty() ? " AND Date_Vosulm >= @FromDate " : "") + @"
                " + (toDate.IsNotEmpty() ? " AND Date_Vosulm <= @ToDate " : "");
            return sql;
        }

        /// <summary>
        /// Lists received (isChequeIn true) or paid cheque rows with their latest state, from two
        /// halves joined by UNION ALL; both halves run and the outer chek_in filter keeps one. Each
        /// article needs a linked Trs_Rizsanad row (S2) and a currency, since both are inner joins;
        /// OtherMoainCode is the linked row's moain.
        /// </summary>
        public static string GetChequeDetailListSql(bool isChequeIn, List<EnumManager.TrsOperationType> operationType, string fromDate, string toDate, long? customerCode)
        {

            // Enum values become their integers and are spliced as a comma list into IN(...), so
            // operationType must not be null and needs at least one value for the list to have
            // contents.
            int[] operationIntList = Array.ConvertAll(operationType.ToArray(), new Converter<EnumManager.TrsOperationType, int>(value => (int)value));
            string where;
            // If any of Receive, ChequeToCashDeskBack, Payment or ChequeToBankTransfer is
            // requested, both halves keep every row dated up to @EndYear across years; otherwise
            // they keep only year @Year. Example: a list holding only Payment needs @EndYear
            // bound, while one holding only ChequeToCustomer needs @Year.
            if (operationType.Contains(EnumManager.TrsOperationType.Receive)
                || operationType.Contains(EnumManager.TrsOperationType.ChequeToCashDeskBack)
                || operationType.Contains(EnumManager.TrsOperationType.Payment)
                || operationType.Contains(EnumManager.TrsOperationType.ChequeToBankTransfer)
            )
                where = " WHERE DateM <= @EndYear";
            else
                where = " WHERE SalMali = @Year";

            long? branchCode = ConstManager.LoginInfo.BranchCode;

            // UNION ALL takes column names from the first SELECT and matches columns by position,
            // so in the paid half Co.CodeBank fills BankCashDeskCode, NameMahal fills
            // BankCashDeskName and Co.NameMahal fills BankName. The outer filters test
            // TrackingDate, CustomerCode and, for a positive branch, the document's
            // CodeOwnerShobeh in Trs_sanads.
            string sql = @" 
                SELECT T.*
                      ,CustomerName = FullNameFamil
                      ,Ts.Factor_No
                      ,Ts.Factor_Salmali 
                 FROM (  
                       SELECT DocumentDate = C.DateM
                             ,TrackingDate = C.Date_PaygriM
                             ,ArticleCode = C.CodeRiz
                             ,ReferenceCode = C.CodeAtfSanad
                             ,DocumentCode = C.codesanad
                             ,OperationTypeCode = C.CodeNoeAmaliyat
                             ,OperationName = C.nameAmaliyat
                             ,Price = C.Mablagh
                             ,RegDateLocal = RegDate
                             ,C.Summery
                             ,ChequeCode = C.Code_Check_Dar
                             ,ChequeNumber = CAST(C.ChkNo as nvarchar)
                             ,AccDocumentCode = C.CodeHs_Sanad
                             ,ArticleLinkCode = C.CodeLinkRiz
                             ,ArticleSummery = C.Tozihat
                             ,CustomerCode = C.Codetarafh
                             ,CurrencyPrice=S.Currency
                             ,CurrencyCode=S.CodeArz
                             ,CurrencyName = Ar.Name
                             ,CurrencyRate=S.ZaribArz
                             ,CurrencyDecimalCount = Ar.DecimalCount
                             ,chek_in = 1
                             ,BankCashDeskCode = C.CodeBank
                             ,BankCashDeskName = C.NameMahal
                             ,BankName = C.NameBank
                             ,ChequeStateCode = C.CodeStateCheque
                             ,ChequeStateName = C.NameStateCheque
                             ,ChequeType = C.CheckType
                             ,OtherMoainCode = S2.CodeMoain
                         FROM v_Trs_LastState_ChekNz C WITH(NOLOCK) 
                        INNER JOIN Trs_Rizsanad S ON S.CodeRiz = C.CodeRiz
                        INNER JOIN Trs_Rizsanad S2 ON S2.CodeRiz = S.CodeLinkRiz
                        INNER JOIN HS_Arzha Ar ON Ar.Code= S.CodeArz 
                        "
                        + where + @"
                        UNION ALL 
                        SELECT DocumentDate = Co.DateM
                              ,TrackingDate = Co.Date_PaygriM
                              ,ArticleCode = Co.CodeRiz
                              ,ReferenceCode = Co.CodeAtfSanad
                              ,DocumentCode = Co.codesanad
                              ,OperationTypeCode = Co.CodeNoeAmaliyat
                              ,OperationName = nameAmaliyat
                              ,Price = Co.Mablagh
                              ,RegDateLocal = RegDate
                              ,Co.Summery
                              ,ChequeCode = Co.Code_Check_Par
                              ,ChequeNumber = CAST(Co.ChkNo as nvarchar)
                              ,AccDocumentCode = Co.CodeHs_Sanad
                              ,ArticleLinkCode = Co.CodeLinkRiz
                              ,ArticleSummery = Co.Summery
                              ,CustomerCode = Co.Codetarafh
                              ,CurrencyPrice=S.Currency
                              ,CurrencyCode=S.CodeArz
                              ,CurrencyName = Ar.Name
                              ,CurrencyRate=S.ZaribArz
                              ,CurrencyDecimalCount = Ar.DecimalCount
                              ,chek_in=0
                              ,Co.CodeBank
                              ,BankCashDeskName = NameMahal
                              ,Co.NameMahal
                              ,ChequeStateCode = Co.CodeStateCheque
                              ,ChequeStateName = Co.NameStateCheque
                              ,ChequeType = Co.CheckType
                              ,OtherMoainCode = S2.CodeMoain
                          FROM v_Trs_LastState_Chek_Out Co  WITH(NOLOCK) 
                         INNER JOIN Trs_Rizsanad S ON S.CodeRiz = Co.CodeRiz
                         INNER JOIN Trs_Rizsanad S2 ON S2.CodeRiz = S.CodeLinkRiz
                         INNER JOIN HS_Arzha Ar ON Ar.Code= S.CodeArz "
                         + where + @" 
                     )T 
                    LEFT JOIN TarafHV TH ON TH.Code = T.CustomerCode	
                    LEFT JOIN Factor_TasvehTrs TS ON TS.id_sanadTrs = T.DocumentCode
                    WHERE 1=1 
                    AND chek_in = " + (isChequeIn ? "1" : "0") + @" 
                    AND OperationTypeCode IN(" + operationIntList.Join(",") + @") 
                    " + (fromDate.IsNotEmpty() ? " AND TrackingDate >= @FromDate" : "") + @"
                    " + (toDate.IsNotEmpty() ? " AND TrackingDate <= @ToDate " : "") + @" 
                    " + (customerCode.ToLong(-1) > 0 ? " AND CustomerCode = @CustomerCode" : "") + @"
                    " + ((branchCode ?? 0) > 0 ? " AND T.DocumentCode IN (SELECT Code FROM Trs_sanads WHERE CodeOwnerShobeh = @BranchCode)" : "");
            return sql;
        }

        public static string GetChequeNumbersSql()
        {
            string sql = @" 
                DECLARE @TmpTbl1 TABLE (ChkNo bigint) 
                DECLARE @azno bigint,@tano bigint          
                SET @azno = (SELECT azno FROM DastaChak WHERE code = @ChequeBookCode)
                SET @tano = (SELECT tano FROM dastachak WHERE code = @ChequeBookCode)
                IF  @azno IS NULL SET @azno=0  
                IF  @tano IS NULL SET @tano=-1 
                WHILE @tano >= @azno  
                BEGIN 
                    IF (SELECT COUNT(*) FROM Chak WHERE Chk_No = @azNo AND Code_DastaChak = @ChequeBookCode)=0   
                    INSERT INTO @TmpTbl1 (ChkNo) VALUES (@azno) 
                    SET @azno = @azno+1                         
                END                                           
                SELECT 
                    Code = ChkNo,
                    Name= ChkNo 
                FROM @TmpTbl1 
                WHERE ChkNo NOT IN (SELECT Chk_No FROM Chak WHERE Code_DastaChak=@ChequeBookCode) ";
            return sql;
        }

        /// <summary>
        /// Reads one article (T1) together with the row it links to (T2); the inner join means a
        /// head row, whose CodeLinkRiz is null, returns nothing. For CodeNoeAmaliyat 2, 20 or 21
        /// the To columns come from T2 and the From columns from T1; for any other code the sides
        /// swap. Customer code and name always come from T2, while amounts, currency, cheque and
        /// tracking data come from T1.
        /// </summary>
        public static string GetLastTrsOperationSql()
        {
            var sql = @" 
                SELECT Code = T1.CodeRiz
                      ,BankCode = T1.CodeBank
                      ,CashDeskCode = T1.CodeSandog
                      ,CustomerCode = T2.CodeTarafHesab
                      ,ToMoainCode = CASE WHEN T1.CodeNoeAmaliyat IN (2,20,21) THEN T2.CodeMoain ELSE T1.CodeMoain END
                      ,ToTafsilCode = CASE WHEN T1.CodeNoeAmaliyat IN (2,20,21) THEN T2.CodeTafsil ELSE T1.CodeTafsil END
                      ,ToCostCenterCode = CASE WHEN T1.CodeNoeAmaliyat IN (2,20,21) THEN T2.CodeMarkazHazineh ELSE T1.CodeMarkazHazineh END
                      ,ToProjectCode = CASE WHEN T1.CodeNoeAmaliyat IN (2,20,21) THEN T2.CodeProject ELSE T1.CodeProject END
                      ,CurrencyPrice = T1.Currency
                      ,CurrencyRate = T1.ZaribArz
                      ,ChequeCode = ISNULL(T1.Code_Check_Dar,T1.Code_Check_Par)
                      ,Price = T1.Mablagh
                      ,TrackingCode = T1.Code_Paygri
                      ,TrackingDate = T1.Date_paygri
                      ,Summery = T1.Sumery
                      ,CurrencyCode = T1.CodeArz
                      ,CustomerName = T3.Name
                      ,FromMoainCode = CASE WHEN T1.CodeNoeAmaliyat IN (2,20,21) THEN T1.CodeMoain ELSE T2.CodeMoain END
                      ,FromTafsilCode = CASE WHEN T1.CodeNoeAmaliyat IN (2,20,21) THEN T1.CodeTafsil ELSE T2.CodeTafsil END
                      ,FromCostCenterCode = CASE WHEN T1.CodeNoeAmaliyat IN (2,20,21) THEN T1.CodeMarkazHazineh ELSE T2.CodeMarkazHazineh END
                      ,FromProjectCode = CASE WHEN T1.CodeNoeAmaliyat IN (2,20,21) THEN T1.CodeProject ELSE T2.CodeProject END 
                  FROM Trs_Rizsanad T1 
                 INNER JOIN Trs_Rizsanad T2 ON T1.CodeLinkRiz = T2.CodeRiz 
                  LEFT JOIN TarafH T3 ON T2.CodeTarafHesab = T3.Code 
                 WHERE T1.CodeRiz = @ArticleCode
            ";
            return sql;
        }

        public static string GetCostIncomeListSql()
        {
            var sql = @" 
                SELECT HD.Code
                      ,HD.Id
                      ,MoainCode = HD.CodeMoain
                      ,HD.Name
                      ,MoainName = MO.Name
                      ,KolName = KO.Name
                      ,KolCode = MO.CodeKol 
                  FROM Trs_Hazineh_Daramad HD  
                 INNER JOIN Tblmoain MO ON MO.Code = HD.CodeMoain 
                 INNER JOIN Tblkol KO ON KO.Code = MO.CodeKol 
                 WHERE Type = @Type
            ";
            return sql;
        }

        /// <summary>
        /// Inserts an entry without a Code value, so the key comes from whatever the table does for
        /// that column; the caller supplies Id, Name, MoainCode and Type.
        /// </summary>
        public static string InsertCostIncomeSql()
        {
            var sql = @" 
                INSERT INTO Trs_Hazineh_Daramad (Id, Name, CodeMoain, Type) 
                VALUES (@Id,@Name,@MoainCode,@Type)
            ";
            return sql;
        }

        public static string UpdateCostIncomeSql()
        {
            var sql = @" 
                UPDATE Trs_Hazineh_Daramad 
                   SET Id = @Id
                      ,Name = @Name
                      ,CodeMoain = @MoainCode
                 WHERE Code = @Code
            ";
            return sql;
        }

        public static string GetPayReceiveTypeListSql(bool isReceive)
        {
            var sql = @" 
                SELECT Code = CAST(HD.ID as varchar)+'/'+CAST(HD.CodeMoain as varchar)
                      ,HD.name
                      ,MoainCode = HD.CodeMoain 
                  FROM Tblmoain MO 
                 INNER JOIN Trs_Hazineh_Daramad HD ON HD.CodeMoain = MO.Code And HD.Type=" + (isReceive ? "2" : "1") + @"
                 WHERE MO.IsActive = 1 
                   AND ISNULL(DeActiveSalMali,999999) > @Year
                   AND LEFT(codekol,2)<>99 
            ";
            return sql;
        }

        public static string GetTransferDocumentSql()
        {
            long? branchCode = ConstManager.LoginInfo.BranchCode;

            string query = @" 
                SELECT * 
                FROM  
                (
                    SELECT Code = Dr.code,                      
                        FromCashDeskCode = Dr.az_sandog,     
                        ToCashDeskCode = Dr.be_sandog,       
                        FromCashDeskName = Sn1.namemasul,    
                        ToCashDeskName = Sn2.namemasul,      
                        FromBankCode = Dr.az_bank,           
                        ToBankCode = Dr.be_bank,             
                        FromBankName = Bn1.NAME,             
                        ToBankName = Bn2.NAME,               
                        RequestDate = Dr.daterequestm,       
                        Summery = Dr.summeryrequest,        
                        Price = Rz.mablagh,                
                        TrsDocumentDate = Tr.datem,          
                        TrsDocumentNumber = Tr.codeatfsanad, 
                        TrsDocumentCode = Dr.id_sanadtrs,
                        CurrencyCode = Rz.CodeArz,
                        CurrencyRate = ZaribArzBase,
                        CurrencyName = Cu.Name,
                        CurrencyPrice = Rz.Currency,
                        CurrencyDecimalCount = Cu.DecimalCount
                    FROM trs_darkhastenteghal Dr 
                    INNER JOIN trs_sanads Tr ON Tr.Code = Dr.id_sanadtrs 
                    LEFT JOIN khz_sandogh Sn1 ON Sn1.Code = Dr.az_sandog 
                    LEFT JOIN khz_sandogh Sn2 ON Sn2.code = Dr.be_sandog 
                    LEFT JOIN bank Bn1 ON Bn1.code = Dr.az_bank 
                    LEFT JOIN bank Bn2 ON Bn2.code = Dr.be_bank 
                    LEFT JOIN lusers Us3 ON Us3.UserCode = Dr.CodeUserRequest
                    LEFT JOIN Trs_RizSanad Rz ON Rz.CodeSanadS = Dr.id_sanadtrs AND Rz.CodeLinkRiz IS NULL
                    INNER JOIN HS_Arzha Cu ON Cu.Code = Rz.CodeArz
                    WHERE  
                        Dr.State <> 1 
                    AND Tr.SalMali = @Year
                    "
                + ((branchCode ?? 0) > 0 ? " AND Tr.Codeownershobeh= @BranchCode" : "") + @"
                )T ";
            return query;
        }

        public static string InsertTransferCashBankSql()
        {
            string sql = @" 
                DECLARE @MaxCode bigint 
                IF @Code > 0 
                    SET @MaxCode = @Code 
                ELSE 
                    SET @MaxCode = (SELECT ISNULL(MAX(Code),0)+1 FROM Trs_DarkhastEnteghal WITH(NOLOCK) ) 
                INSERT INTO Trs_DarkhastEnteghal (
                    Code, 
                    State, 
                    Az_Sandog, 
                    Az_Bank, 
                    Be_sandog, 
                    Be_bank, 
                    DateRequest, 
                    DateRequestM, 
                    SummeryRequest, 
                    Mablagh,
                    Mablagh_Be, 
                    CodeUserRequest,
                    ZaribArzBase)
                VALUES ( 
                    @MaxCode, 
                    0,
                    @FromCashDeskCode,
                    @FromBankCode,
                    @ToCashDeskCode,
                    @ToBankCode,
                    @RequestDateLocal,
                    @RequestDate,
                    @Summery,
                    @Price,
                    @Price,
                    @UserCode,
                    @CurrencyRate) 
                SELECT Code=@MaxCode  ";
            return sql;
        }

        public static string UpdateTransferCashBankSql()
        {
            string sql = @" 
                UPDATE Trs_DarkhastEnteghal 
                SET    
                    Az_Sandog = @FromCashDeskCode, 
                    Be_sandog = @ToCashDeskCode,
                    Az_Bank = @FromBankCode,
                    Be_Bank = @ToBankCode,
                    DateRequest = @RequestDateLocal,
                    DateRequestM = @RequestDate,
                    SummeryRequest = @Summery,
                    Mablagh = @Price,
                    Mablagh_Be = @Price,
                    ZaribArzBase = @CurrencyRate
                WHERE  
                    Code = @Code";
            return sql;
        }

        public static string GetRemainderSql()
        {
            string sql = "SELECT ISNULL(dbo.Hs_GetMandehHesab(@Year,@MoainCode,@TafsilCode,@CostCenterCode,@ProjectCode),0) AS Remainder";
            return sql;
        }

        /// <summary>
        /// Returns every column and row of V_Bank, with no filter.
        /// </summary>
        public static string GetBankListSql()
        {
            string sql = "SELECT * FROM V_Bank";
            return sql;
        }

        /// <summary>
        /// Lists customer accounts under a moain: one row per TblMoainShenavar link whose
        /// Tbltafzili account belongs to a TarafH record. Code joins moain and customer code with a
        /// slash, and Name joins moain name, customer name and company name. The three child counts
        /// tally the moain's links by the first three characters of CodeShenavar.
        /// </summary>
        public static string GetCustomerMoainListSql()
        {
            long? branchCode = ConstManager.LoginInfo.BranchCode;
            // Level maps prefix 992 to 21, 991 to 20 and 990 to 22, and anything else to -1;
            // because the WHERE keeps only prefix 992, every returned row gets 21. A positive
            // branch keeps accounts of that branch or with no branch, and the year test treats a
            // null DeActiveSalMali as 999999.
            string sql = @" 
                SELECT 
                    Code = CAST(Mo.Code as varchar)+'/'+CAST(Th.Code as varchar),
                    MoainCode = Mo.Code,
                    Name = Mo.Name+' / '+ Th.Name+SPACE(1)+ISNULL(Th.CompanyName,SPACE(0)), 
                    CurrencyCode = Tf.CodeArz, 
                    CurrencyName = Az.Name,
                    CurrencyDecimalCount = Az.DecimalCount, 
                    ChildCountTafsil = ( 
                                        SELECT COUNT(*) FROM TblMoainShenavar                    
                                        WHERE LEFT(CodeShenavar,3)=992 AND CodeMoain=Mo.Code 
                                        ), 
                    ChildCountProject = ( 
                                        SELECT COUNT(*) FROM TblMoainShenavar                  
                                        WHERE LEFT(CodeShenavar,3)=990 AND CodeMoain=Mo.Code 
                                        ),
                    ChildCountCostCenter = ( 
                                        SELECT COUNT(*) FROM TblMoainShenavar                   
                                        WHERE LEFT(CodeShenavar,3)=991 AND CodeMoain=Mo.Code 
                                        ),
                    [Level] = 
                            CASE 
                                WHEN LEFT(CodeShenavar,3)=992 THEN 21
                                WHEN LEFT(CodeShenavar,3)=991 THEN 20
                                WHEN LEFT(CodeShenavar,3)=990 THEN 22
                                ELSE -1
                            END,
                    TafsilCode = Th.Hesab_No
                FROM   TblMoainShenavar Ms
                INNER JOIN Tbltafzili Tf ON Tf.CodeMoain = Ms.CodeShenavar 
                LEFT JOIN HS_Arzha Az ON Az.Code=Tf.CodeArz 
                INNER JOIN TarafH Th ON Th.Hesab_No=Tf.Code 
                INNER JOIN Tblmoain Mo ON Mo.Code=Ms.CodeMoain 
                WHERE 
                    Mo.IsActive=1 
                AND ISNULL(DeActiveSalMali,999999)>@Year
                AND LEFT(CodeShenavar,3)=992
                " + ((branchCode ?? 0) > 0 ? " AND (Tf.CodeShobeh IS NULL OR Tf.CodeShobeh= @BranchCode)" : "");
            return sql;
        }
    }
}
