using System;
using System.Collections.Generic;
using System.Text;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Dal
{
    public class AccountingQuery
    {
        public static string GetDashBoardDataSql()
        {
            // GetValueOrDefault treats a missing branch as 0, which leaves the filter out.
            var filterByBranch = ConstManager.LoginInfo.BranchCode.GetValueOrDefault() > 0 ? " AND CodeOwnerShobeh = @BranchCode " : "";


            // @NewVal uses bigint division, so the percent is truncated: last 600 over this 800
            // gives 75, and 799 over 800 gives 99. With no sales this period @ThisVal is NULL, the
            // CASE falls to ELSE with a NULL result, and ISNULL turns it into 0; an exact 0 takes
            // the first branch and also gives 0. ABS shows a negative sum as positive. Each bank
            // or cash value and its date come from two separate TOP 1 queries, which must keep
            // identical WHERE and ORDER BY so both describe the same row. The value is that single
            // row's bastankar - badahkar, not a running sum. It stays NULL when no row matches,
            // because those four outputs have no ISNULL.
            string sql=
                $@" 
                DECLARE @ThisVal bigint
                       ,@LastVal bigint
                       ,@LastValBank bigint
                       ,@LastDateBank datetime
                       ,@NewVal bigint
                       ,@LastValSandogh bigint
                       ,@LastDateSandogh datetime
                SELECT @ThisVal = CAST(ABS(SUM(SumMablagh)) as bigint) 
                  FROM kala KA 
                 INNER JOIN RizFactor Rz ON Rz.Code_kala = Ka.Code 
                 INNER JOIN Factor Fc ON Fc.Code = Rz.Factor_No AND Fc.SalMali = Rz.SalMali 
                 INNER JOIN FactorTypes TY ON TY.Code = FC.State 
                 WHERE Ty.CodeMoadel = 1 
                       {filterByBranch}
                   AND Fc.DateM >= @FromDateCurrent 
                   AND Fc.DateM <= @ToDateCurrent 
                SELECT @LastVal = CAST(ABS(SUM(SumMablagh)) as bigint) 
                  FROM Kala Ka 
                 INNER JOIN RizFactor Rz ON Rz.Code_Kala = Ka.Code 
                 INNER JOIN Factor Fc ON Fc.Code = Rz.Factor_No AND Fc.SalMali = Rz.SalMali 
                 INNER JOIN FactorTypes Ty ON Ty.Code = Fc.State 
                 WHERE Ty.CodeMoadel = 1 
                       {filterByBranch}
                   AND Fc.DateM >= @FromDateLast 
                   AND Fc.DateM <= @ToDateLast 
                SELECT TOP 1 @LastValBank = bastankar - badahkar 
                  FROM vtbldetail 
                 WHERE SalMali = @Year
                       {filterByBranch}
                   AND LEFT(Hasab_No, 6) = @BankGroup
                 ORDER BY Doc_Date DESC, Dailycode DESC 
                SELECT TOP 1 @LastDateBank = Doc_DateM 
                  FROM vtbldetail 
                 WHERE SalMali = @Year
                       {filterByBranch}
                   AND LEFT(Hasab_No, 6) = @BankGroup
                 ORDER BY Doc_Date DESC, Dailycode DESC 
                SELECT TOP 1 @LastValSandogh = bastankar - badahkar 
                  FROM vtbldetail 
                 WHERE SalMali = @Year
                       {filterByBranch}
                   AND LEFT(Hasab_No, 6) = @CashGroup
                 ORDER BY Doc_Date DESC, Dailycode DESC 
                SELECT TOP 1 @LastDateSandogh = Doc_DateM 
                  FROM vtbldetail 
                 WHERE SalMali = @Year
                       {filterByBranch}
                   AND LEFT(Hasab_No, 6) = @CashGroup
                 ORDER BY Doc_Date DESC, Dailycode DESC 
                SET @NewVal = 
                    (SELECT CASE 
                                WHEN @ThisVal = 0 THEN 0 
                                ELSE @LastVal * 100 / @ThisVal 
                            END
                    ) 
                SELECT ThisMonthSale = ISNULL(@ThisVal,0)
                      ,LastMonthSalePercent = ISNULL(@NewVal,0)
                      ,LastBankValue = @LastValBank
                      ,LastBankDate = @LastDateBank
                      ,LastCashValue = @LastValSandogh
                      ,LastCashDate = @LastDateSandogh 
            ";
            return sql;
        }

        public static string GetAccBrowsingTafsilLevelSql()
        {
            // Mondeh_Bed and Mondeh_Bes split the net balance d = Badahkar - Bastankar without a
            // CASE. NULLIF(ABS(d), -d) is NULL only when d is negative, and NULLIF(ABS(d), d) is
            // NULL only when d is positive, so each side gets |d| or 0. Example: debits 700 and
            // credits 250 give d = 450, so Mondeh_Bed is 450 and Mondeh_Bes is 0; with the sides
            // reversed, Mondeh_Bes is 450. A zero balance gives 0 on both sides, and so does an
            // account with no lines, where the LEFT JOIN leaves the sums NULL.
            string sql = @" 
                SELECT * 
                  FROM 
                     (
                        SELECT Rz.Code
                              ,Rz.Name
                              ,Rz.Id
                              ,Rz.CodeArz
                              ,Rz.CodeMoain
                              ,Gr_Badahkar = ISNULL(Badahkar, 0)
                              ,Gr_Bestankar = ISNULL(Bastankar, 0)
                              ,Mondeh_Bed = ISNULL(NULLIF(ABS(Badahkar - Bastankar), - (Badahkar - Bastankar)), 0)
                              ,Mondeh_Bes = ISNULL(NullIf(Abs(Badahkar - Bastankar), Badahkar - Bastankar), 0)
                              ,CurrencyDecimalCount = Az.DecimalCount 
                          FROM VTblTafzili RZ 
                          LEFT JOIN 
                                  (
                                    SELECT Hasab_No 
                                          ,Badahkar = SUM(Badahkar)
                                          ,Bastankar = SUM(Bastankar)
                                          ,BedArz = SUM(Bedehkar_Arz)
                                          ,BesArz = SUM(Bestankar_Arz) 
                                      FROM VTblDetail 
                                     WHERE (1 = 1)  
                                           @@@VArtikl 
                                     GROUP BY Hasab_No 
                                  )T ON T.Hasab_No = Rz.Code 
                          LEFT JOIN Hs_Arzha Az ON Az.Code = Rz.CodeArz 
                         WHERE Kol_State NOT IN (20, 22) 
                     )T 
                 WHERE Code IN(
                                SELECT Code 
                                  FROM VTblTafzili_MoainLink 
                                 WHERE (Moain_No IN(@@CodeMoain) OR @@CodeMoain IN(-1))
                              ) 
            ";

            return sql;
        }

        public static string GetStandardSummeryListSql(long? moainCode)
        {
            string sql = $@" 
                SELECT St.*
                      ,MoainCode = St.CodeMoein
                      ,MoainName = Mo.Name 
                  FROM Hs_StdSummery St 
                  LEFT JOIN Tblmoain Mo ON Mo.Code = St.CodeMoein 
                 WHERE (1=1) 
                       {(moainCode != null ? " AND (St.CodeMoein IS NULL OR St.CodeMoein = @MoainCode)" : "")}
            ";
            return sql;
        }

        public static string InsertStandardSummerySql()
        {
            string sql = @" 
                INSERT INTO Hs_StdSummery
                           (Summery
                           ,CodeMoein) 
                     VALUES
                           (@Summery
                           ,@MoainCode)
            ";
            return sql;
        }

        public static string UpdateStandardSummerySql()
        {
            string sql = @" 
                UPDATE Hs_StdSummery 
                   SET Summery = @Summery
                      ,CodeMoein = @MoainCode
                 WHERE Code = @Code";
            return sql;
        }
        public static string DeleteStandardSummerySql()
        {
            string sql = @" 
                DELETE Hs_StdSummery 
                 WHERE Code = @Code
            ";
            return sql;
        }

        public static string GetMoainListSql(long kolCode, bool isActive)
        {
            string sql = $@" 
                SELECT Code = Mo.Code
                      ,Name = Kl.Name + '/' + Mo.Name
                      ,ChildCount = ( 
                                        SELECT COUNT(*) 
                                          FROM TblMoainShenavar 
                                         WHERE LEFT(CodeShenavar,3) = 992 
                                           AND CodeMoain = Mo.Code 
                                    )
                      ,ChildCountP = ( 
                                        SELECT COUNT(*) 
                                          FROM TblMoainShenavar 
                                         WHERE LEFT(CodeShenavar,3) = 990 
                                           AND CodeMoain = Mo.Code 
                                     )
                      ,ChildCountM = ( 
                                        SELECT COUNT(*) 
                                          FROM TblMoainShenavar 
                                         WHERE LEFT(CodeShenavar,3) = 991 
                                           AND CodeMoain = Mo.Code 
                                     ) 
                  FROM TblMoain Mo  
                 INNER JOIN TblKol Kl ON Kl.Code = Mo.CodeKol
                 WHERE 1=1
                   AND Kl.State < 20  
                   {(isActive ? "AND Mo.IsActive = 1 AND ISNULL(DeActiveSalMali,999999) > @Year " : "")}
                   {(kolCode > 0 ? "AND Mo.CodeKol = @KolCode" : "")}
            ";
            return sql;
        }

        public static string InsertMoainSql(List<long> tafsilGroupCodeList)
        {
            System.Text.StringBuilder sqlStr = new System.Text.StringBuilder();

            sqlStr.Append($@" 
                INSERT INTO Tblmoain
                           (Code
                           ,CodeKol
                           ,Name
                           ,State
                           ,StateMandehHesab
                           ,DeActiveSalMali
                           ,IsActive)
                     VALUES 
                           (@Code
                           ,@KolCode
                           ,@Name
                           ,0
                           ,@RemainedState
                           ,@DeActiveYear
                           ,@IsActive) 
            ");

            for (int i = 0; i < tafsilGroupCodeList.Count; i++)
                sqlStr.Append($@" 
                    INSERT INTO TblMoainShenavar
                               (CodeMoain
                               ,CodeShenavar)
                         VALUES
                               (@Code
                               ,@TafsilGroup{i+1})
                ");

            string sql = sqlStr.ToString();
            return sql;
        }

        public static string UpdateMoainSql(List<long> tafsilGroupCodeList)
        {

            StringBuilder sqlStr = new StringBuilder();
            sqlStr.Append($@" 
                UPDATE Tblmoain 
                   SET Name = @Name
                      ,StateMandehHesab = @RemainedState
                      ,DeActiveSalMali = @DeActiveYear
                      ,IsActive = @IsActive
                 WHERE Code = @Code

                DELETE TblMoainShenavar 
                 WHERE CodeMoain = @Code 
                   AND CodeShenavar IN @DeleteList
            ");

            for (int i = 0; i < tafsilGroupCodeList.Count; i++)
            {
                sqlStr.Append($@" 
                    IF (
                            SELECT COUNT(*) 
                              FROM TblMoainShenavar 
                             WHERE CodeMoain = @Code 
                               AND CodeShenavar = @TafsilGroup{ i + 1}
                       ) = 0 
                       INSERT INTO TblMoainShenavar 
                                  (CodeMoain
                                  ,CodeShenavar) 
                            VALUES
                                  (@Code
                                  ,@TafsilGroup{ i + 1})
                ");
            }

            string sql = sqlStr.ToString();
            return sql;
        }

        public static string GetGroupListSql()
        {
            string sql = @" 
                SELECT Code
                      ,Name
                      ,ChildCount=(
                                    SELECT COUNT(*) 
                                      FROM TblKol 
                                     WHERE Code_Group = G.Code
                                  ) 
                  FROM Hesab_Groups G 
                 WHERE Code <> 999
            ";
            return sql;
        }

        /// <summary>
        /// State is always 0 for a new group.
        /// </summary>
        public static string InsertGroupSql()
        {
            string sql = @" 
                INSERT INTO Hesab_Groups 
                           (Code
                           ,Name
                           ,State) 
                     VALUES
                           (@Code
                           ,@Name
                           ,0) 
            ";
            return sql;
        }

        public static string UpdateGroupSql()
        {
            string sql = @" 
                UPDATE Hesab_Groups 
                   SET Name = @Name 
                 WHERE Code = @Code
            ";
            return sql;
        }

        public static string GetKolListSql(long groupCode)
        {
            string sql = @" 
                SELECT Code
                      ,Name
                      ,State
                      ,GroupCode = Code_Group
                      ,FinancialStatementCode = Code_SoratMali
                      ,ChildCount = (
                                        SELECT COUNT(*) 
                                          FROM TblMoain 
                                         WHERE CodeKol = K.Code
                                    ) 
                  FROM TblKol K 
                  " + (groupCode > 0 ? "WHERE Code_Group = @GroupCode" : "");
            return sql;
        }

        public static string InsertKolSql()
        {
            string sql = @" 
                INSERT INTO Tblkol 
                           (Code
                           ,Name
                           ,Code_Group
                           ,State
                           ,Code_SoratMali) 
                     VALUES
                           (@Code
                           ,@Name
                           ,@GroupCode
                           ,@State
                           ,@FinancialStatementCode) 
            ";
            return sql;
        }

        /// <summary>
        /// Code and Code_Group are not changed by this update.
        /// </summary>
        public static string UpdateKolSql()
        {
            string sql = @" 
                UPDATE Tblkol 
                   SET Name = @Name
                      ,State = @State
                      ,Code_SoratMali = @FinancialStatementCode
                 WHERE Code = @Code 
            ";
            return sql;
        }

        public static string GetTafsilGroupListSql(TafsilLevelEnum level)
        {
            string sql = @" 
                SELECT Code
                      ,Name
                      ,Level = Ko_State   
                  FROM VTblMoain 
                 WHERE Ko_State IN(20,21,22)  
                       " + (level != TafsilLevelEnum.None ? "AND Ko_State = @Level" : "") + @"
            ";
            return sql;
        }

        public static string InsertTafsilSql()
        {
            string sql = @" 
                DECLARE @TafsilCode bigint 
                SET @TafsilCode = (SELECT Code = dbo.newfield('VTafzili3',0,@CodeTafsilGroup)) 
                DECLARE @TafsilId bigint 
                SET @TafsilId = @Id
                IF @TafsilId <= 0 OR @TafsilId IS NULL 
                    SET @TafsilId = (SELECT Code = dbo.newfield('TblTafzili',0,@CodeTafsilGroup)) 
                ELSE 
                BEGIN 
                    IF (
                            SELECT COUNT(*) 
                              FROM Tbltafzili 
                             WHERE ID = @TafsilId
                       ) > 0   
                       SET @TafsilId = (
                                            SELECT ISNULL(MAX(Id),0)+1 
                                              FROM Tbltafzili 
                                       )   
                End  
                INSERT INTO TblTafzili 
                           (Code
                           ,ID
                           ,Name
                           ,Comment
                           ,State
                           ,CodeMoain
                           ,IsPeyGiri
                           ,HasDatePeyGiri
                           ,HasSerialCheque
                           ,CodeShobeh
                           ,EtebarBD
                           ,EtebarBs
                           ,CodeArz)
                     VALUES
                           (@TafsilCode
                           ,@TafsilId
                           ,@Name
                           ,@Tozihat
                           ,0
                           ,@CodeTafsilGroup
                           ,@HasTracking
                           ,@HasTrackingDate
                           ,0
                           ,@BranchCode
                           ,@MaxDebit
                           ,@MaxCredit
                           ,@CodeArz)
                SELECT @TafsilId
            ";
            return sql;
        }

        /// <summary>
        /// State and HasSerialCheque are set to 0 on every update, as on insert. Code is both the
        /// key and a set value, so it stays the same.
        /// </summary>
        public static string UpdateTafsilSql()
        {
            string sql = @" 
                UPDATE TblTafzili 
                   SET Code = @Code
                      ,ID = @Id
                      ,Name = @Name
                      ,Comment = @Tozihat
                      ,State = 0
                      ,CodeMoain = @CodeTafsilGroup
                      ,IsPeyGiri = @HasTracking
                      ,HasDatePeyGiri = @HasTrackingDate
                      ,HasSerialCheque= 0
                      ,EtebarBD = @MaxDebit
                      ,EtebarBs = @MaxCredit
                      ,CodeArz = @CodeArz
                 WHERE Code = @Code
            ";
            return sql;
        }

        public static string GetCurrencyAccountBalanceSql()
        {
            string sql = @" 
                SELECT TM.*
                      ,DebitCurrencyRemained = CASE WHEN Isbed > 0 THEN MandeArz ELSE 0 END
                      ,CreditCurrencyRemained = CASE WHEN Isbed = 0 THEN ABS(MandeArz) ELSE 0 END
                      ,Debit = CASE 
                                    WHEN Isbed=1 AND Mandeh_Taseir >= 0 THEN Mandeh_Taseir 
                                    WHEN Isbed=1 AND Mandeh_Taseir < 0 THEN 0 
                            	    WHEN Isbed=0 AND Mandeh_Taseir >= 0 THEN Mandeh_Taseir 
                                	WHEN Isbed=0 AND Mandeh_Taseir <= 0 THEN 0 
                                	ELSE 0 
                                END 
                      ,Credit = CASE 
                                    WHEN Isbed=1 AND Mandeh_Taseir >= 0 THEN 0 
                                    WHEN Isbed=1 AND Mandeh_Taseir < 0 THEN ABS(Mandeh_Taseir) 
                                    WHEN Isbed=0 AND Mandeh_Taseir >= 0 THEN 0 
                                    WHEN Isbed=0 AND Mandeh_Taseir <= 0 THEN ABS(Mandeh_Taseir) 
                                	ELSE 0 
                                END                                                        
                  FROM (
                            SELECT T.* 
                                  ,TafsilId = Tf4.ID
                                  ,ProjectId = PR.ID
                                  ,CostCenterId = MH.Id
                                  ,CurrencyName = AZ.Name
                                  ,CurrencyDecimalCount = AZ.DecimalCount
                                  ,Mandeh_Taseir = ROUND((T.MandeArz* @CurrencyRate)-T.Remained,@BaseCurrencyCode)
                                  ,MoainName = MO.Name
                                  ,TafsilName = TF4.Name
                                  ,ProjectName = PR.Name
                                  ,CostCenterName = MH.Name 
                              FROM (
                                        SELECT MoainCode = Moain_No
                                              ,TafsilCode = Hasab_No
                                              ,CurrencyCode = CodeArz
                                              ,CostCenterCode= Mhazineh_NO
                                              ,ProjectCode =Project_No
                                              ,Remained = SUM(Badahkar) - SUM(Bastankar)
                                   	          ,Isbed = CASE WHEN SUM(Badahkar) - SUM(Bastankar)>=0 THEN 1 ELSE 0 END
                                              ,MandeArz = SUM(ISNULL(DebitCurrency,0)) - SUM(ISNULL(CreditCurrency,0)) 
                                          FROM V_HS_ArtiklLight 
                                         WHERE CodeArz = @CurrencyCode
                                           AND SalMali = @Year
                                           AND Doc_DateM <= @ToDate
                                         GROUP BY Moain_No, Hasab_No,CodeArz, Mhazineh_NO, Project_No
                                   )T 
                             INNER JOIN TblMoain MO ON MO.Code = T.MoainCode  
                              LEFT JOIN Tbltafzili TF4 ON TF4.Code =T.TafsilCode 
                              LEFT JOIN Tbltafzili PR ON PR.Code = T.ProjectCode  
                              LEFT JOIN Tbltafzili MH ON MH.Code = T.CostCenterCode 
                              LEFT JOIN HS_Arzha AZ ON AZ.Code = T.CurrencyCode 
                       )Tm 
                 WHERE ABS(Mandeh_Taseir) > 0  
            ";
            return sql;
        }

        /// <summary>
        /// sqlWhere is appended to the outer WHERE (1=1) over alias T, so it must start with AND
        /// and use the output names, such as DocumentCode, Year and IsFinalized, as
        /// GetTurnoverFilterSql builds them, not the V_Hs_Artikl column names. Caption is inserted
        /// as quoted text through QuotedNullIf. Each VTblTafzili join is limited by Kol_state, so a
        /// code on a line picks up a name only from the matching level.
        /// </summary>
        public static string Gardesh_GetSql(string Caption, string sqlWhere)
        {
            string sql = @" 
                SELECT * 
                  FROM (
                            SELECT Ar.Code
                                  ,GroupCode = Ar.Code_Group
                                  ,GroupName = Gr.Name
                                  ,KolCode = Ar.CodeKol
                                  ,KolName = Ar.NameKol
                                  ,MoainCode = Ar.Moain_No
                                  ,MoainName = Ar.NameMoain
                                  ,TafsilCode = Ar.Hasab_No
                                  ,TafsilName = Tf4.Name
                                  ,TafsilId = Tf4.ID
                                  ,ProjectCode = Ar.Project_No
                                  ,ProjectName = Tf6.Name
                                  ,ProjectId = Tf6.ID
                                  ,CostCenterCode = Ar.Mhazineh_NO
                                  ,CostCenterName = Tf5.Name
                                  ,CostCenterId = Tf5.ID
                                  ,Summary = Ar.Summery 
                                  ,TrackingCode = Ar.ChkNo
                                  ,TrackingDate = ActiveDate
                                  ,DocumentCode = Ar.Sanad_No
                                  ,DocumentDate = Ar.Doc_dateM
                                  ,DocumentDateLocal = Ar.Doc_date
                                  ,Credit = Ar.Bastankar
                                  ,Debit = Ar.Badahkar
                                  ,CurrencyCredit = ISNULL(Bestankar_Arz,0)
                                  ,CurrencyDebit = ISNULL(Bedehkar_Arz,0)
                                  ,CurrencyCode = Ar.CodeArz
                                  ,CurrencyName = Az.name
                                  ,CurrencyRate = ZaribArz
                                  ,[Index] = Ar.Radif
                                  ,DocumentTypeCode = Ar.CodeSanadType
                                  ,DocumentTypeName = Ty.Name
                                  ,DocumentSummary = Ar.Doc_name
                                  ,ReferenceDocumentCode = Ar.CodeSanadMarja
                                  ,Ar.AutoCode
                                  ,Ar.DailyCode
                                  ,Ar.AtfCode
                                  ,IsFinalized = Ar.IsSanadUpdated
                                  ,IsCertain = Ar.Gatee
                                  ,IsNote = 0
                                  ,FinalizedUserName =Ar.TaiidKonandeh
                                  ,ExporterUserName = Ar.SaderKonandeh
                                  ,ExporterBranchCode = Ar.CodeOwnerShobeh
                                  ,ExporterSystemName = Ar.SystemSanad
                                  ,Year = Ar.SalMali
                                  ,RegDate = Ar.Reg_date
                                  ,Ar.Is_bedehkar
                                  ,NameBankCheque = ISNULL(Cp.NameBank ,Ck.NameBank)
                                  ,Ar.SerialCheque
                                  ,LevelCaption = " + Caption.QuotedNullIf() + @"
                                  ,CurrencyDecimalCount = Az.DecimalCount 
                              FROM V_Hs_Artikl Ar 
                             INNER JOIN TblMoain Mo ON Mo.Code = Ar.Moain_No 
                             INNER JOIN TblKol Ko ON Ko.Code = Mo.CodeKol 
                             INNER JOIN Hesab_Groups Gr ON Gr.Code = Ko.Code_Group 
                             INNER JOIN HS_SanadTypes Ty ON Ty.Code = Ar.CodeSanadType 
                              LEFT JOIN HS_Arzha Az ON Az.Code = Ar.CodeArz            
                              LEFT JOIN VTblTafzili Tf4 ON Tf4.Code = Ar.Hasab_No AND Tf4.Kol_state NOT IN (20,22) 
                              LEFT JOIN VTblTafzili Tf5 ON Tf5.Code = Ar.Mhazineh_No AND Tf5.Kol_state = 20 
                              LEFT JOIN VTblTafzili Tf6 ON Tf6.Code = Ar.Project_No AND Tf6.Kol_state = 22
                              LEFT JOIN HS_ChequeProps Cp ON Cp.Code = ISNULL(Ar.SerialCheque,0) 
                              LEFT JOIN V_Cheque Ck ON Ck.Code = ISNULL(Ar.SerialCheque,0) 
                       )T 
                 WHERE (1=1) 
                       " + sqlWhere + @"
            ";
            return sql;
        }

        /// <summary>
        /// Builds an AND-prefixed filter over V_Hs_Artikl column names, for places where the raw
        /// columns are in scope, as in Gardesh_GetSqlMandhGhablSql. Codes and numbers of 0 or less
        /// add no condition.
        /// </summary>
        public static string Get_Gardesh_HesabFilterSql(
            long CodeGrp, long CodeKol, long CodeMoain,
            long CodeTafsil, long CodeProjects, long CodeMHazineh,
            DateTime? AzDate, DateTime? TaDate, long AzSal,
            long TaSal, long AzNo, long TaNo, bool? isCertain, bool? finalizedState,
            bool HasFirst, bool HasNormal, bool HasClose, bool HasEnd, bool mandeGhabl = false, long? Currency = null)
        {
            string sqlWhere = "";
            if (AzNo > 0) sqlWhere += @" AND Sanad_No >= " + AzNo;
            if (TaNo > 0) sqlWhere += @" AND Sanad_No <= " + TaNo;

            if (finalizedState != null)
            {
                sqlWhere += ((bool) finalizedState) ? " AND IssanadUpdated = 1 " : " AND IssanadUpdated <> 1 ";
            }
            // With mandeGhabl, only lines before AzDate are kept and TaDate is ignored, so the
            // result totals what came before the period. Without it, AzDate and TaDate bound the
            // period, both inclusive.
            if (AzDate != null && !mandeGhabl) sqlWhere = sqlWhere + @" AND Doc_DateM >= " + AzDate.GetSystemDateToSql();
            if (TaDate != null && !mandeGhabl) sqlWhere = sqlWhere + @" AND Doc_DateM <=  " + TaDate.GetSystemDateToSql();
            if (AzDate != null && mandeGhabl) sqlWhere = sqlWhere + @" AND Doc_DateM <  " + AzDate.GetSystemDateToSql();

            // Equal positive years become a single equality. Otherwise each positive bound is
            // added on its own, so AzSal 5 with TaSal 0 keeps year 5 and later.
            if (AzSal == TaSal && AzSal.ToLong(-1) > 0) sqlWhere = sqlWhere + @" AND SalMali = " + AzSal;
            else
            {
                if (AzSal.ToLong(-1) > 0) sqlWhere = sqlWhere + @" AND SalMali >= " + AzSal;
                if (TaSal.ToLong(-1) > 0) sqlWhere = sqlWhere + @" AND SalMali <= " + TaSal;
            }

            if (isCertain != null)
            {
                sqlWhere += ((bool) isCertain) ? " AND Gatee = 1  " : " AND Gatee = 0 ";
            }


            // The list starts with -1 and uses -1 for every included type, so NOT IN is never
            // empty and only the unchecked types are excluded. HasNormal maps to 1, HasFirst to 2,
            // HasClose to 3 and HasEnd to 4. Example: with only HasFirst false the clause is NOT
            // IN (-1,-1,2,-1,-1). With all four true, no condition is added.
            var filterSanad = new List<long>
                {-1, !HasEnd ? 4 : -1, !HasFirst ? 2 : -1, !HasClose ? 3 : -1, !HasNormal ? 1 : -1};
            if (!(HasEnd && HasFirst && HasNormal && HasClose))
                sqlWhere = sqlWhere + @" AND CodeSanadType NOT IN (" + filterSanad.Join(",") + ")";
            // A logged-in branch narrows the result whatever the arguments say.
            if (ConstManager.LoginInfo.BranchCode > 0)
                sqlWhere = sqlWhere + @" AND CodeOwnerShobeh = " + ConstManager.LoginInfo.BranchCode;

            // In mandeGhabl mode the filter runs inside the joined query, where TblKol also has
            // Code_Group, TblMoain has CodeKol and VTblTafzili has CodeArz. Those three columns
            // therefore get the ar. prefix to stay unambiguous.
            if (CodeGrp > 0)
                if(mandeGhabl)
                sqlWhere = sqlWhere + @" AND ar.Code_Group = " + CodeGrp;
                else
                    sqlWhere = sqlWhere + @" AND Code_Group = " + CodeGrp;

            if (CodeKol > 0)
            {
                if (mandeGhabl)
                    sqlWhere = sqlWhere + @" AND ar.CodeKol = " + CodeKol;
                else
                    sqlWhere = sqlWhere + @" AND CodeKol = " + CodeKol;
            }

            if (CodeMoain > 0) sqlWhere = sqlWhere + @" AND Moain_No = " + CodeMoain;
            if (CodeTafsil > 0) sqlWhere = sqlWhere + @" AND hasab_no = " + CodeTafsil;
            if (CodeMHazineh > 0) sqlWhere = sqlWhere + @" AND Mhazineh_No = " + CodeMHazineh;
            if (CodeProjects > 0) sqlWhere = sqlWhere + @" AND Project_No = " + CodeProjects;
            // The ar. prefix is used here for the same reason as with Code_Group above.
            if (Currency.ToLong(-1) > 0)
            {
                if(mandeGhabl)
                    sqlWhere = sqlWhere + @" AND ar.CodeArz = " + Currency;
                else
                    sqlWhere = sqlWhere + @" AND CodeArz = " + Currency;
            }
               

            return sqlWhere;
        }

        /// <summary>
        /// Follows the same rules as Get_Gardesh_HesabFilterSql, but is written against the output
        /// names of Gardesh_GetSql (DocumentCode, Year, GroupCode and the rest), so the text fits
        /// that query's outer WHERE. No ar. prefix is needed there, because T is the only source.
        /// </summary>
        public static string GetTurnoverFilterSql(
            long CodeGrp, long CodeKol, long CodeMoain,
            long CodeTafsil, long CodeProjects, long CodeMHazineh,
            DateTime? AzDate, DateTime? TaDate, long AzSal,
            long TaSal, long AzNo, long TaNo, bool? isCertain, bool? finalizedState,
            bool HasFirst, bool HasNormal, bool HasClose, bool HasEnd, bool mandeGhabl = false,
            long? Currency = null)
        {
            string sqlWhere = "";
            if (AzNo > 0) sqlWhere += @" AND DocumentCode >= " + AzNo;
            if (TaNo > 0) sqlWhere += @" AND DocumentCode <=  " + TaNo;

            if (finalizedState != null)
            {
                sqlWhere += ((bool) finalizedState) ? " AND IsFinalized = 1 " : " AND IsFinalized <> 1 ";
            }
            // Dates are compared after CAST(... as date), so the time part of DocumentDate does
            // not push a document on TaDate out of range.
            if (AzDate != null && !mandeGhabl) sqlWhere = sqlWhere + @" AND CAST(DocumentDate as date) >= " + AzDate.GetSystemDateToSql();
            if (TaDate != null && !mandeGhabl) sqlWhere = sqlWhere + @" AND CAST(DocumentDate as date) <=  " + TaDate.GetSystemDateToSql();
            if (AzDate != null && mandeGhabl) sqlWhere = sqlWhere + @" AND CAST(DocumentDate as date) <  " + AzDate.GetSystemDateToSql();

            if (AzSal == TaSal && AzSal.ToLong(-1) > 0) sqlWhere = sqlWhere + @" AND Year = " + AzSal;
            else
            {
                if (AzSal.ToLong(-1) > 0) sqlWhere = sqlWhere + @" AND Year >= " + AzSal;
                if (TaSal.ToLong(-1) > 0) sqlWhere = sqlWhere + @" AND Year <= " + TaSal;
            }

            if (isCertain != null)
            {
                sqlWhere += ((bool) isCertain) ? " AND IsCertain = 1  " : " AND IsCertain = 0 ";
            }


            // Same type list as in Get_Gardesh_HesabFilterSql, here matched against
            // DocumentTypeCode.
            var filterSanad = new List<long>
                {-1, !HasEnd ? 4 : -1, !HasFirst ? 2 : -1, !HasClose ? 3 : -1, !HasNormal ? 1 : -1};
            if (!(HasEnd && HasFirst && HasNormal && HasClose))
                sqlWhere = sqlWhere + @" AND DocumentTypeCode NOT IN (" + filterSanad.Join(",") + ")";
            if (ConstManager.LoginInfo.BranchCode > 0)
                sqlWhere = sqlWhere + @" AND ExporterBranchCode = " + ConstManager.LoginInfo.BranchCode;

            if (CodeGrp > 0)  sqlWhere = sqlWhere + @" AND GroupCode = " + CodeGrp;

            if (CodeKol > 0) sqlWhere = sqlWhere + @" AND KolCode = " + CodeKol;

            if (CodeMoain > 0) sqlWhere = sqlWhere + @" AND MoainCode = " + CodeMoain;
            if (CodeTafsil > 0) sqlWhere = sqlWhere + @" AND TafsilCode = " + CodeTafsil;
            if (CodeMHazineh > 0) sqlWhere = sqlWhere + @" AND CostCenterCode = " + CodeMHazineh;
            if (CodeProjects > 0) sqlWhere = sqlWhere + @" AND ProjectCode = " + CodeProjects;
            if (Currency.ToLong(-1) > 0) sqlWhere = sqlWhere + @" AND CurrencyCode = " + Currency;

            return sqlWhere;
        }

        /// <summary>
        /// Returns one opening row. With no GROUP BY the aggregate always yields exactly one row;
        /// when nothing matches, the sums are NULL and ISNULL makes them 0. SqlWhere ({3}) is
        /// placed inside, against the V_Hs_Artikl columns, so it takes the text built by
        /// Get_Gardesh_HesabFilterSql rather than GetTurnoverFilterSql. Column names and order
        /// follow Gardesh_GetSql, so both produce rows of the same shape.
        /// </summary>
        public static string Gardesh_GetSqlMandhGhablSql(string Caption,string SqlWhere)
        {
            string sql = string.Format(@" 
                SELECT * 
                  FROM (
                        SELECT Code = NULL
                              ,GroupCode = NULL
                              ,GroupName = NULL
                              ,KolCode = NULL
                              ,KolName = NULL
                              ,MoainCode = NULL
                              ,MoainName = Null
                              ,TafsilCode = NULL
                              ,TafsilName = Null
                              ,TafsilId = NULL
                              ,ProjectCode = NULL
                              ,ProjectName = Null
                              ,ProjectId = NULL 
                              ,CostCenterCode = NULL
                              ,CostCenterName = Null
                              ,CostCenterId = null
                              ,Summary = N'{0}'
                              ,TrackingCode = NULL
                              ,TrackingDate = NULL
                              ,DocumentCode = NULL
                              ,DocumentDate = NULL
                              ,DocumentDateLocal =NULL
                              ,Credit = ISNULL(SUM(Bastankar),0)
                              ,Debit = ISNULL(SUM(Badahkar),0)
                              ,CurrencyCredit = ISNULL(SUM(Bestankar_Arz),0)
                              ,CurrencyDebit = ISNULL(SUM(Bedehkar_Arz),0)
                              ,CurrencyCode = NULL
                              ,CurrencyName = NULL
                              ,CurrencyRate = NULL
                              ,[Index] = 0
                              ,DocumentTypeCode = NULL
                              ,DocumentTypeName = NULL
                              ,DocumentSummary = NULL
                              ,ReferenceDocumentCode = NULL
                              ,AutoCode = NULL
                              ,DailyCode = NULL
                              ,AtfCode = NULL
                              ,IsFinalized = NULL
                              ,IsCertain = Null
                              ,IsNote = 0
                              ,FinalizedUserName = NULL
                              ,ExporterUserName = NULL
                              ,ExporterBranchCode = NULL
                              ,ExporterSystemName = Null
                              ,Year = Null
                              ,RegDate = Null
                              ,Is_bedehkar = MAX(Is_bedehkar)
                              ,NameBankCheque = NULL
                              ,SerialCheque = Null
                              ,LevelCaption = {1}
                              ,CurrencyDecimalCount = {2}
                          FROM V_Hs_Artikl Ar  
                         INNER JOIN TblMoain Mo ON Mo.Code = Ar.Moain_No                          
                         INNER JOIN TblKol Ko ON Ko.Code = Mo.CodeKol                              
                         INNER JOIN Hesab_Groups Gr ON Gr.Code = ko.Code_Group                     
                         INNER JOIN HS_SanadTypes Ty ON Ty.Code = Ar.CodeSanadType                 
                          LEFT JOIN HS_Arzha Az ON Az.Code = Ar.CodeArz                             
                          LEFT JOIN VTblTafzili TF4 ON Tf4.Code = Ar.Hasab_No 
                                                   AND Tf4.kol_state NOT IN(20,22)
                          LEFT JOIN VTblTafzili TF5 ON Tf5.Code = Ar.Mhazineh_No 
                                                   AND Tf5.kol_state = 20 
                          LEFT JOIN VTblTafzili TF6 ON Tf6.Code = Ar.Project_No 
                                                   AND Tf6.kol_state = 22  
                         WHERE (1=1) 
                           {3}
                       )T
            ",
                RalroZo.Utils.TextManager.GetInstance().RemainingBefor,
                Caption.QuotedNullIf(),
                ConstManager.LoginInfo.BaseCurrencyDecimalCount,
                SqlWhere);
            return sql;
        }

        public static string GetArticleTurnOverSql()
        {
            string sql = @" 
                SELECT * 
                  FROM (
                        SELECT ArticleCode = NULL
                              ,[Index] = 0 
                              ,GroupCode = NULL 
                              ,KolCode = NULL 
                              ,MoainCode = NULL 
                              ,TafsilCode = NULL 
                              ,ProjectCode = NULL 
                              ,CostCenterCode = NULL 
                              ,DocumentCode = NULL 
                              ,DocumentDate = NULL 
                              ,DailyCode = NULL 
                              ,SecondaryCode = NULL 
                              ,AtfCode = NULL 
                              ,AutoCode = NULL 
                              ,RegDate = NULL 
                              ,Debit = ISNULL(SUM(Badahkar), 0) 
                              ,Credit = ISNULL(SUM(Bastankar), 0) 
                              ,CurrencyDebit = ISNULL(SUM(Bedehkar_Arz), 0) 
                              ,CurrencyCredit = ISNULL(SUM(Bestankar_Arz), 0) 
                              ,Summery = N'" + TextManager.GetInstance().RemainingBefor + @"'
                              ,CurrencyCode = NULL 
                              ,CurrencyName = NULL 
                              ,CurrencyRate = NULL 
                              ,IsCertain = NULL 
                              ,IsConfirm = NULL 
                              ,ReferenceDocumentCode = NULL 
                              ,IsDebtor = MAX(Is_bedehkar) 
                              ,TrackingCode = NULL 
                              ,TrackingDate = NULL 
                              ,ChequeSerial = NULL 
                              ,[Year] = NULL 
                              ,GroupName = NULL 
                              ,KolName = NULL 
                              ,MoainName = NULL 
                              ,TafsilName = NULL 
                              ,CostCenterName = NULL 
                              ,ProjectName = NULL 
                              ,ExporterUsername = NULL 
                              ,ExporterSystemName = NULL 
                              ,DocumentSummery = NULL 
                              ,ProjectId = NULL 
                              ,CostCenterId = NULL 
                              ,TafsilId = NULL 
                              ,MahalSanad = NULL 
                              ,CodeSanadType = NULL 
                              ,NameTafsil = NULL 
                              ,LevelCaption = N'" + TextManager.GetInstance().AccountTurnover + @"' 
                              ,ReferenceTbl = NULL
                              ,ReferenceKey = NULL
                          FROM V_Hs_Artikl Ar 
                         INNER JOIN TblMoain Mo ON Mo.Code = Ar.Moain_No 
                         INNER JOIN TblKol Ko ON Ko.Code = Mo.CodeKol 
                         INNER JOIN Hesab_Groups Gr ON Gr.Code = Ko.Code_Group 
                         INNER JOIN HS_SanadTypes Ty ON Ty.Code = Ar.CodeSanadType 
                          LEFT JOIN HS_Arzha Az ON Az.Code = Ar.CodeArz 
                          LEFT JOIN VTblTafzili Tf4 ON Tf4.Code = Ar.Hasab_No AND Tf4.kol_state NOT IN(20, 22) 
                          LEFT JOIN VTblTafzili Tf5 ON Tf5.Code = Ar.Mhazineh_No AND Tf5.kol_state = 20 
                          LEFT JOIN VTblTafzili Tf6 ON Tf6.Code = Ar.Project_No AND Tf6.kol_state = 22 
                         WHERE Ar.SalMali = @Year 
                           AND Ar.Doc_DateM < @FromDate 
                           AND Ar.Hasab_No = @TafsilCode 
                           AND Ar.Moain_No IN @MoainCodeList 
                         UNION ALL 
                        SELECT ArticleCode = Ar.Code 
                              ,[Index] = Ar.Radif 
                              ,GroupCode = Ar.Code_Group 
                              ,KolCode = Ar.CodeKol 
                              ,MoainCode = Ar.Moain_No 
                              ,TafsilCode = Ar.Hasab_No 
                              ,ProjectCode = Ar.Project_no 
                              ,CostCenterCode = Ar.Mhazineh_NO 
                              ,DocumentCode = Ar.Sanad_No 
                              ,DocumentDate = Ar.Doc_dateM 
                              ,Ar.DailyCode 
                              ,SecondaryCode = Ar.FariiCode 
                              ,Ar.AtfCode 
                              ,Ar.AutoCode 
                              ,RegDate = Ar.Reg_dateM 
                              ,Debit = Ar.Badahkar 
                              ,Credit = Ar.Bastankar 
                              ,CurrencyDebit = ISNULL(Bedehkar_Arz, 0) 
                              ,CurrencyCredit = ISNULL(Bestankar_Arz, 0) 
                              ,Ar.Summery 
                              ,CurrencyCode = Ar.CodeArz 
                              ,CurrencyName = Az.name 
                              ,CurrencyRate = ZaribArz
                              ,IsCertain = Ar.Gatee 
                              ,IsConfirm = Ar.IsSanadUpdated 
                              ,ReferenceDocumentCode = Ar.CodeSanadMarja 
                              ,IsDebtor = Ar.Is_bedehkar 
                              ,TrackingCode = Ar.ChkNo
                              ,TrackingDate = ActiveDate
                              ,ChequeSerial = Ar.SerialCheque 
                              ,[Year] = Ar.SalMali 
                              ,GroupName = Gr.Name 
                              ,KolName = Ar.NameKol 
                              ,MoainName = Ar.NameMoain 
                              ,TafsilName = Tf4.Name 
                              ,CostCenterName = Tf5.Name 
                              ,ProjectName = Tf6.Name 
                              ,ExporterUsername = Ar.SaderKonandeh 
                              ,ExporterSystemName = Ar.SystemSanad 
                              ,DocumentSummery = Ar.Doc_name 
                              ,ProjectId = Tf6.ID 
                              ,CostCenterId = Tf5.ID 
                              ,TafsilId = Tf4.ID 
                              ,Ar.MahalSanad 
                              ,Ar.CodeSanadType 
                              ,Ar.NameTafsil 
                              ,LevelCaption = N'" + TextManager.GetInstance().AccountTurnover + @"' 
                              ,ReferenceTbl = Ar.TempField1 
                              ,ReferenceKey = Ar.TempField2 
                          FROM V_Hs_Artikl Ar 
                         INNER JOIN TblMoain Mo ON Mo.Code = Ar.Moain_No 
                         INNER JOIN TblKol Ko ON Ko.Code = Mo.CodeKol 
                         INNER JOIN Hesab_Groups Gr ON Gr.Code = Ko.Code_Group 
                         INNER JOIN HS_SanadTypes Ty ON Ty.Code = Ar.CodeSanadType 
                          LEFT JOIN HS_Arzha Az ON Az.Code = Ar.CodeArz 
                          LEFT JOIN VTblTafzili Tf4 ON Tf4.Code = Ar.Hasab_No 
                                                   AND Tf4.kol_state NOT IN(20, 22) 
                          LEFT JOIN VTblTafzili Tf5 ON Tf5.Code = Ar.Mhazineh_No 
                                                   AND Tf5.kol_state = 20 
                          LEFT JOIN VTblTafzili Tf6 ON Tf6.Code = Ar.Project_No 
                                                   AND Tf6.kol_state = 22 
                         WHERE Ar.SalMali = @Year 
                           AND Ar.Doc_DateM >= @FromDate 
                           AND Ar.Doc_DateM <= @ToDate 
                           AND Ar.Hasab_No = @TafsilCode 
                           AND Ar.Moain_No IN @MoainCodeList 
                    )T 
               ORDER BY DocumentDate, DailyCode, ArticleCode 
            ";

            return sql;
        }

        /// <summary>
        /// Code is MAX(Code)+1, taken in the same statement, and 1 when the bin is empty.
        /// RecycleDateM is the server's time. The branch code is inlined through NullIf rather than
        /// bound as a parameter.
        /// </summary>
        public static string DoRecycleDocumentSql()
        {
            string sql = @" 
                INSERT INTO Gn_Recycle_Bin
                           (Code
                           ,GroupName
                           ,RecycleDateM
                           ,KeyValues
                           ,UserName
                           ,DocumentDate
                           ,Codeshobeh
                           ,ImageL1)
                     VALUES
                           ((SELECT ISNULL(MAX(Code),0)+1 FROM Gn_Recycle_Bin)
                           ,@SanadName
                           ,GETDATE()
                           ,@SanadKey
                           ,@UserName
                           ,@SanadDocDate
                           ," + ConstManager.LoginInfo.BranchCode.NullIf() + @"
                           ,@Image)
            ";
            return sql;
        }

        public static string InsertDocumentHeaderSql(HsDocument document)
        {
            string sql =
                $@"
                SET @Code = (CASE 
                                WHEN @code <= 0 THEN (
                                                      SELECT ISNULL(MAX(code),0)+1 
                                                        FROM { (document.CodeSanadState == 1 ? "NoteSanad" : "Tblsanad ")} 
                                                       WHERE SalMali = @Year
                                                     ) 
                                ELSE @Code 
                             END)  
                EXEC Sp_Hs_InsertSanad 
                     @Code
                    ,@Year
                    ,@Summery
                    ,@DocumentDate
                    ,@RegDate
                    ,{( document.CodeSanadState == 2 ? "0":"1")}
                    ,{document.SecondaryCode.NullIf()}
                    ,{document.AtfCode.NullIf()}
                    ,{document.SaderKonandeh.QuotedNullIf()}
                    ,{document.TaiidKonandeh.QuotedNullIf()}
                    ,N''
                    ,{document.SystemSanad.QuotedNullIf()}
                    ,{document.DailyCode.NullIf()}
                    ,{document.CodeSanadType.NullIf()}
                    ,{(ConstManager.LoginInfo.BranchCode > 0 ? ConstManager.LoginInfo.BranchCode : -1).NullIf()}
                    ,{(document.CodeSanadState == 1 ? "'NoteSanad'" : "'TblSanad' ")}
                SELECT @Code
            ";
            return sql;
        }

        public static string InsertDocumentArticleSql(bool isNote, int i)
        {
            string sql =
                $@"
                EXEC Sp_Hs_InsertNew{(isNote ? "NoteDetail " : "TblDetail ")}
                         @Year
                        ,{i + 1}
                        ,@MoainCode{i}
                        ,@TafsilCode{i}
                        ,@CostCenterCode{i}
                        ,@ProjectCode{i}
                        ,@DocumentCode
                        ,@Summary{i}
                        ,@Debit{i}
                        ,@Credit{i}
                        ,@TrackingCode{i}
                        ,@TrackingDate{i}
                        ,''
                        ,@ReferenceTbl{i}
                        ,@ReferenceKey{i}
                        ,''
                        ,NULL
                        ,NULL
                        ,@CurrencyCode{i}
                        ,@DebitCurrency{i}
                        ,@CreditCurrency{i}
            ";
            return sql;
        }

        public static string GenerateInsertSanadSql(HsDocument document)
        {
            System.Text.StringBuilder sqlStr = new System.Text.StringBuilder();
            sqlStr.Append(
                $@"
                SET @Code = (CASE 
                                WHEN @code <= 0 THEN (
                                                      SELECT ISNULL(MAX(code),0)+1 
                                                        FROM { (document.CodeSanadState == 1 ? "NoteSanad" : "Tblsanad ")} 
                                                       WHERE SalMali = @Year
                                                     ) 
                                ELSE @Code 
                             END)  
                EXEC Sp_Hs_InsertSanad 
                     @Code
                    ,@Year
                    ,@Summery
                    ,@DocumentDate
                    ,@RegDate
                    ,{( document.CodeSanadState == 2 ? "0":"1")}
                    ,{document.SecondaryCode.NullIf()}
                    ,{document.AtfCode.NullIf()}
                    ,{document.SaderKonandeh.QuotedNullIf()}
                    ,{document.TaiidKonandeh.QuotedNullIf()}
                    ,N''
                    ,{document.SystemSanad.QuotedNullIf()}
                    ,{document.DailyCode.NullIf()}
                    ,{document.CodeSanadType.NullIf()}
                    ,{(ConstManager.LoginInfo.BranchCode > 0 ? ConstManager.LoginInfo.BranchCode : -1).NullIf()}
                    ,{(document.CodeSanadState == 1 ? "'NoteSanad'" : "'TblSanad' ")}
            ");

            // Parameter suffixes are zero-based while the row number is one-based: article 0
            // becomes row 1 and reads @MoainCode0, @Debit0 and so on.
            for (int i = 0; i < document.Artikle.Count; i++)
            {
                sqlStr.Append(
                    $@" 
                    EXEC Sp_Hs_InsertNew{(document.CodeSanadState == 1 ? "NoteDetail " : "TblDetail ")}
                         @Year
                        ,{i + 1}
                        ,@MoainCode{i}
                        ,@TafsilCode{i}
                        ,@CostCenterCode{i}
                        ,@ProjectCode{i}
                        ,@Code
                        ,@Summary{i}
                        ,@Debit{i}
                        ,@Credit{i}
                        ,@TrackingCode{i}
                        ,@TrackingDate{i}
                        ,''
                        ,@ReferenceTbl{i}
                        ,@ReferenceKey{i}
                        ,''
                        ,NULL
                        ,NULL
                        ,@CurrencyCode{i}
                        ,@DebitCurrency{i}
                        ,@CreditCurrency{i}
                ");
            }

            var sql = sqlStr.Append(" SELECT @Code ").ToString();
            return sql;
        }

        /// <summary>
        /// {0} is the base decimal count and {1} the branch filter on the bank account's
        /// CodeShobeh. RecordCount is NULL rather than 0 for a bank with no detail rows, because it
        /// comes from a LEFT JOIN.
        /// </summary>
        public static string GetBankConflictListSql()
        {
            string sql = string.Format(
                @" 
                SELECT IsDescOrder = Co.OrderDesc
                      ,EnterOnlyFromFile = Co.IsOnlyFile
                      ,Co.PatternCode
                      ,Co.Code
                      ,LastRemained = Co.Mandeh_last
                      ,StartDate = Start_DateM
                      ,RegDate = Reg_DateM
                      ,LastDate= (SELECT MAX(DatePeigiriM) FROM Hs_confilict_Riz WHERE Confilictbank_ref = Co.Code)
                      ,RecordCount
                      ,MoainName=M.Name
                      ,TafsilName=Tf.Name
                      ,CurrencyDecimalCount={0}
                      ,WebServiceUrl = webservices_url
                      ,TafsilCode = Tafsil_bank
                      ,MoainCode = Code_Moain
                  FROM Hs_ConfilictBank Co 
                 INNER JOIN Tbltafzili Tf ON Tf.Code=Co.Tafsil_bank 
                 INNER JOIN Tblmoain M ON M.Code=Co.Code_Moain 
                  LEFT JOIN (
                                SELECT Confilictbank_ref
                                      ,RecordCount=COUNT(*) 
                                  FROM Hs_confilict_Riz 
                                 GROUP BY Confilictbank_ref 
                            ) Rz ON Rz.Confilictbank_ref=Co.Code 
                 WHERE (1=1) 
                       {1}
            ",
                ConstManager.LoginInfo.BaseCurrencyDecimalCount,
                ConstManager.LoginInfo.BranchCode > 0 ? "AND Tf.CodeShobeh = " + ConstManager.LoginInfo.BranchCode : ""
            );
            return sql;
        }

        public static string GetBankConflictLastRemainedSql()
        {
            string sql = @" 
                SELECT TOP 1 LastRemained = Mandeh
                      ,StartDate = DatePeigiriM 
                  FROM Hs_confilict_Riz Rz WITH(NOLOCK) 
                 WHERE Confilictbank_ref = @Code 
                   AND DatePeigiriM < @FromDate
                 ORDER BY Radif DESC 
            ";
            return sql;
        }

        /// <summary>
        /// A null passState lists all rows; true keeps rows that have a link, and false keeps rows
        /// without one. Both date bounds are inclusive. ORDER BY is added after the optional filter
        /// and must stay last.
        /// </summary>
        public static string GetManualBankTurnoverListSql(bool? passState)
        {
            string sql = $@"
                SELECT Code = Rz.CodeRiz
                      ,ConflictBankCode = Rz.Confilictbank_ref
                      ,[Index] = Rz.Radif
                      ,Rz.Summery
                      ,Debit
                      ,Credit
                      ,Remained = Mandeh
                      ,LinkCode = Li.CodeLink
                      ,TrackingCode = CodePeigiri
                      ,Description
                      ,TrackingDate = DatePeigiriM  
                  FROM Hs_confilict_Riz Rz 
                  LEFT JOIN Hs_LinkConfilict Li ON Li.Link_list = Rz.CodeRiz 
                 WHERE Confilictbank_ref = @ConflictBankCode
                   AND DatePeigiriM <= @ToDate
                   AND DatePeigiriM >= @FromDate
            ";

            if(passState != null)
            {
                sql += ((bool)passState) ? " AND Li.Link_list IS NOT NULL "
                            : " AND Li.Link_list IS NULL";
            }
            sql += " ORDER BY radif ";

            return sql;
        }

        /// <summary>
        /// PatternName is NULL when PatternCode has no pattern row. A bank account or moain missing
        /// from its table drops the header row entirely, through the inner joins.
        /// </summary>
        public static string GetBankConflictHeaderSql()
        {
            string sql = @" 
                SELECT IsDescOrder = Co.OrderDesc
                      ,EnterOnlyFromFile = Co.IsOnlyFile
                      ,PatternCode
                      ,PatternName = P.Name
                      ,Co.Code
                      ,LastRemained = Co.Mandeh_last
                      ,StartDate = Co.Start_DateM
                      ,RegDate = Co.Reg_DateM
                      ,MoainName = M.Name
                      ,TafsilName = Tf.Name
                      ,TafsilCode = Tafsil_bank
                      ,MoainCode = Code_Moain  
                  FROM Hs_ConfilictBank Co 
                 INNER JOIN Tbltafzili Tf ON Tf.Code = Co.Tafsil_bank 
                 INNER JOIN Tblmoain M ON M.Code = Co.Code_Moain 
                  LEFT JOIN Hs_ConfilictBank_Patern P ON P.Code = Co.PatternCode
                 WHERE Co.Code = @Code";

            return sql;
        }

        public static string InsertBankConflictHeaderSql()
        {
            // The IF/ELSE has no BEGIN/END, so the ELSE covers only SET @MaxCode = @Code, and the
            // INSERT below runs in both cases despite its indent. A null or non-positive @Code
            // gets MAX(Code)+1: 41 when the highest code is 40, and 1 when the table is empty. Any
            // other @Code is used as given.
            string sql = @" 
                DECLARE @MaxCode bigint 
                IF @Code <= 0 OR @Code IS NULL 
                    SET @MaxCode = (
                                    SELECT ISNULL(MAX(Code),0)+1 
                                      FROM Hs_ConfilictBank 
                                   ) 
                ELSE 
                    SET @MaxCode=@Code 
                    INSERT INTO Hs_ConfilictBank
                               (Code
                               ,Tafsil_bank
                               ,Code_Moain
                               ,Start_DateM
                               ,Reg_DateM
                               ,Mandeh_Last
                               ,IsOnlyFile
                               ,OrderDesc
                               ,PatternCode
                               ,Webservices_Url)
                         VALUES
                               (@MaxCode
                               ,@TafsilCode
                               ,@MoainCode
                               ,@StartDate
                               ,getdate()
                               ,@LastRemained
                               ,@EnterOnlyFromFile
                               ,@IsDescOrder
                               ,@PatternCode
                               ,@WebServiceUrl)
            ";
            return sql;
        }

        /// <summary>
        /// Reg_DateM is left out, so it keeps its value from the insert.
        /// </summary>
        public static string UpdateBankConflictHeaderSql()
        {
            string sql = @" 
                UPDATE Hs_ConfilictBank
                   SET Tafsil_bank = @TafsilCode
                      ,Code_Moain = @MoainCode
                      ,Start_DateM = @StartDate
                      ,Mandeh_Last = @LastRemained
                      ,IsOnlyFile = @EnterOnlyFromFile
                      ,OrderDesc = @IsDescOrder
                      ,PatternCode = @PatternCode
                      ,Webservices_Url = @WebServiceUrl
                 WHERE Code = @Code
            ";
            return sql;
        }

        public static string GetArticleBankTurnoverListSql(bool? passState)
        {
            string sql = @" 
                DECLARE @BankMoainCode as bigint
                       ,@BankTafsilCode as bigint
                SELECT @BankMoainCode = Code_moain
                      ,@BankTafsilCode = Tafsil_Bank 
                  FROM Hs_ConfilictBank 
                 WHERE Code = @ConflictBankCode
                SELECT * 
                  FROM (
                        SELECT Code
                              ,DocumentCode = NULL
                              ,Summery
                              ,Debit
                              ,Credit
                              ,TrackingCode = CodePeigiri
                              ,TrackingDate = DatePeigiriM
                              ,Year = NULL
                              ,State=1
                              ,LinkCode = Li.CodeLink  
                          FROM Hs_confilict_Beforecourse Rz 
                          LEFT JOIN Hs_LinkConfilict Li ON Li.Link_Beforecourse = Rz.Code 
                         WHERE Confilictbank_ref = @ConflictBankCode
                               " +
                (passState != null ? (((bool)passState) ? "AND Li.Link_Beforecourse IS NOT NULL " : "AND Li.Link_Beforecourse IS NULL ") : "") +
                           @"
                         UNION ALL 
                        SELECT Dt.Code
                              ,DocumentCode = Sanad_No
                              ,Summery
                              ,Debit = Badahkar
                              ,Credit = Bastankar
                              ,TrackingCode = Code_Arjae
                              ,TrackingDate = Sn.Doc_DateM
                              ,Year = Dt.SalMali
                              ,State = 0 
                              ,LinkCode = Li.CodeLink 
                          FROM TblDetail Dt 
                         INNER JOIN TblSanad Sn ON Sn.Code = Dt.Sanad_No AND Dt.SalMali = Sn.SalMali 
                          LEFT JOIN Hs_LinkConfilict Li ON Li.Link_Daftar = Dt.Code 
                         WHERE Dt.Moain_No = @BankMoainCode
                           AND Dt.Hasab_No = @BankTafsilCode
                           AND Sn.Doc_dateM >= @FromDate
                           AND Sn.Doc_dateM <= @ToDate
                           " + (ConstManager.LoginInfo.BranchCode > 0 ? "AND Sn.codeownerShobeh = " + ConstManager.LoginInfo.BranchCode : "") + @"
                       )T
                 WHERE (1=1) 
                       " +
                (passState != null ? (((bool)passState) ? "AND T.LinkCode IS NOT NULL " : "AND T.LinkCode IS NULL ") : "") +
                           @"
                 ORDER BY TrackingDate
            ";

            return sql;
        }

        public static string GetQueryMoroorSql(int Level)
        {
            string sql = "";
            switch (Level)
            {
                case 1:
                    // Lists groups with State 0 that have at least one moain account. Such a group
                    // still appears with zero totals when it has no lines, because the sums come
                    // from a LEFT JOIN.
                    sql = string.Format(@" 
                    SELECT Gr.Code
                          ,Gr.Name
                          ,Gr_Badahkar = ISNULL(Gr_Badahkar ,0)
                          ,Gr_Bestankar = ISNULL(Gr_Bestankar,0)
                          ,Mondeh_Bed = ISNULL(NULLIF(ABS(Gr_Badahkar - Gr_Bestankar), -(Gr_Badahkar - Gr_Bestankar)), 0)
                          ,Mondeh_Bes = IsNull(NullIf(Abs(Gr_Badahkar - Gr_Bestankar), (Gr_Badahkar - Gr_Bestankar)), 0)
                          ,CurrencyDecimalCount = {0}
                      FROM Hesab_Groups Gr 
                      LEFT JOIN (
                                    SELECT Code_Group
                                          ,Gr_Badahkar = SUM(Badahkar)
                                          ,Gr_Bestankar = SUM(Bastankar) 
                                      FROM V_Hs_Artikl 
                                     WHERE (1 = 1) 
                                           @@@VArtikl 
                                     GROUP BY Code_Group 
                                )Tmp ON Tmp.Code_Group = Gr.Code 
                     WHERE Gr.Code IN (
                                        SELECT DISTINCT Gr.Code 
                                          FROM Tblmoain Mo 
                                         INNER JOIN Tblkol Ko ON Ko.Code = Mo.CodeKol 
                                         INNER JOIN Hesab_Groups Gr ON Gr.Code = Ko.Code_Group 
                                         WHERE Gr.State = 0  
                                               @@WhereSt 
                                      )
                ", ConstManager.LoginInfo.BaseCurrencyDecimalCount);
                    break;
                case 2:
                    sql = string.Format(@" 
                    SELECT KO.Code
                          ,KO.Name
                          ,GroupCode = Code_Group
                          ,GroupName = HG.Name
                          ,Gr_Badahkar = ISNULL(Gr_Badahkar, 0)
                          ,Gr_Bestankar = ISNULL(Gr_Bestankar, 0)
                          ,Mondeh_Bed = ISNULL(NULLIF(ABS(Gr_Badahkar - Gr_Bestankar), -(Gr_Badahkar - Gr_Bestankar)), 0)
                          ,Mondeh_Bes = ISNULL(NULLIF(ABS(Gr_Badahkar - Gr_Bestankar), (Gr_Badahkar - Gr_Bestankar)), 0)
                          ,CurrencyDecimalCount = {0}
                      FROM Tblkol KO 
                      LEFT JOIN (
                                    SELECT CodeKol 
                                          ,Gr_Badahkar = SUM(Badahkar)
                                          ,Gr_Bestankar = SUM(Bastankar) 
                                      FROM V_Hs_Artikl 
                                     WHERE (1 = 1) 
                                           @@@VArtikl 
                                     GROUP BY CodeKol 
                                )Tmp On Ko.Code = Tmp.CodeKol 
                      INNER JOIN Hesab_Groups Hg ON Hg.Code = Ko.Code_Group 
                      WHERE Ko.Code IN (
                                            SELECT DISTINCT Ko.Code 
                                              FROM Tblmoain Mo 
                                             INNER JOIN Tblkol Ko ON Ko.Code = Mo.CodeKol 
                                             WHERE Ko.State <= 2 
                                                   @@WhereSt 
                                       )
                ", ConstManager.LoginInfo.BaseCurrencyDecimalCount);
                    break;
                case 3:
                    sql = string.Format(@" 
                    SELECT Code
                          ,Name
                          ,GroupCode = Code_Group
                          ,GroupName = Name_Grouh
                          ,KolCode = CodeKol
                          ,KolName = Ko_Name
                          ,Gr_Badahkar = ISNULL(Tmp.Badahkar, 0)
                          ,Gr_Bestankar = ISNULL(Tmp.Bestankar, 0)
                          ,Mondeh_Bed = ISNULL(NULLIF(ABS(Badahkar - Bestankar), -(Badahkar - Bestankar)), 0)
                          ,Mondeh_Bes = ISNULL(NULLIF(ABS(Badahkar - Bestankar), Badahkar - Bestankar), 0)
                          ,CurrencyDecimalCount = {0}
                      FROM VTblMoain MO 
                      LEFT JOIN (
                                    SELECT Moain_No
                                          ,Badahkar = SUM(Badahkar)
                                          ,Bestankar = SUM(Bastankar) 
                                      FROM V_Hs_Artikl 
                                     WHERE (1 = 1)  @@@VArtikl 
                                     GROUP BY Moain_No 
                                )Tmp ON Mo.Code = Tmp.Moain_No 
                     WHERE Mo.Code IN(
                                        SELECT DISTINCT Code 
                                          FROM Tblmoain 
                                         WHERE Mo.Ko_State<= 2 
                                               @@WhereSt 
                                     )
                ", ConstManager.LoginInfo.BaseCurrencyDecimalCount);
                    break;
                case 4:
                    sql = GetAccBrowsingTafsilLevelSql();
                    break;
                case 5:
                    sql = string.Format(@" 
                    SELECT Name
                          ,Code
                          ,Gr_Badahkar = ISNULL(Badahkar, 0)
                          ,Gr_Bestankar = ISNULL(Bastankar, 0)
                          ,Mondeh_Bed = ISNULL(NULLIF(ABS(Badahkar - Bastankar), -(Badahkar - Bastankar)), 0)
                          ,Mondeh_Bes = ISNULL(NULLIF(ABS(Badahkar - Bastankar), Badahkar - Bastankar), 0)
                          ,Id
                          ,CurrencyDecimalCount = {0}  
                      FROM VTblTafzili Rz 
                      LEFT JOIN (
                                    SELECT Mhazineh_no
                                          ,Badahkar = SUM(Badahkar)
                                          ,Bastankar = SUM(Bastankar) 
                                      FROM V_Hs_Artikl 
                                     WHERE (1 = 1) 
                                           @@@VArtikl 
                                     GROUP BY Mhazineh_no 
                                )T ON T.Mhazineh_no = Rz.Code 
                     WHERE kol_state>= 20 AND Rz.CodeKol = 991
                ", ConstManager.LoginInfo.BaseCurrencyDecimalCount);
                    break;
                case 6:
                    sql = string.Format(@" 
                    SELECT Name
                          ,Code
                          ,Gr_Badahkar = ISNULL(Badahkar, 0)
                          ,Gr_Bestankar = ISNULL(Bastankar, 0)
                          ,Mondeh_Bed = ISNULL(NULLIF(ABS(Badahkar - Bastankar), -(Badahkar - Bastankar)), 0)
                          ,Mondeh_Bes = ISNULL(NULLIF(ABS(Badahkar - Bastankar), Badahkar - Bastankar), 0)
                          ,Id
                          ,CurrencyDecimalCount = {0}                 
                      FROM VTblTafzili Rz 
                      LEFT JOIN (
                                    SELECT Project_No
                                          ,Badahkar = SUM(Badahkar)
                                          ,Bastankar = SUM(Bastankar) 
                                      FROM V_Hs_Artikl 
                                     WHERE (1 = 1) 
                                           @@@VArtikl 
                                     GROUP BY Project_No 
                                )T ON T.Project_No = Rz.Code 
                     WHERE kol_state >= 20 
                       AND Rz.CodeKol = 990 
                ", ConstManager.LoginInfo.BaseCurrencyDecimalCount);
                    break;
            }
            return sql;
        }

        public static string GetTafsilTurnoverSql(long moainCode, string fromDate, string toDate,long fromDoc,long toDoc, bool hasTurnover)
        {
            var baseDecCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
            var filterBranch = ConstManager.LoginInfo.BranchCode;
            string sqlJoin = @" 
                SELECT TafsilId = Tf4.Id
                      ,ProjectId = Tf5.Id
                      ,CostCenterId = Tf6.id
                      ,TafsilCode = Hasab_No
                      ,ProjectCode = Project_no
                      ,CostCenterCode = Mhazineh_NO
                      ,TafsilName = Tf4.Name
                      ,ProjectName = Tf5.Name
                      ,CostCenterName = Tf6.Name
                      ,GroupCode = G.Code
                      ,KolCode = K.Code
                      ,MoainCode = Rz.Code
                      ,GroupName = G.Name
                      ,KolName = K.Name
                      ,MoainName = Rz.name
                      ,Debit = ISNULL(Badahkar, 0)
                      ,Credit = ISNULL(Bastankar, 0)
                      ,DebitRemain = ISNULL(NULLIF(ABS(Badahkar - Bastankar), -(Badahkar - Bastankar)), 0)
                      ,CreditRemain = ISNULL(NULLIF(ABS(Badahkar - Bastankar), Badahkar - Bastankar), 0)
                      ,CurrencyDecimalCount = {0}
                  FROM Tblmoain Rz 
                 INNER JOIN Tblkol K ON K.Code = Rz.CodeKol 
                 INNER JOIN Hesab_Groups G on G.Code = K.Code_Group 
                 INNER JOIN (
                                SELECT Moain_No
                                      ,Hasab_No
                                      ,Project_No
                                      ,Mhazineh_NO
                                      ,Badahkar = SUM(Badahkar)
                                      ,Bastankar = SUM(Bastankar) 
                                  FROM VTblDetail 
                                 WHERE (1 = 1) 
                                   AND SalMali = @Year
                                   {1}
                                   {2}
                                   {3}
                                   {4}
                                   {5}
                                   {6}
                                   {7}
                                 GROUP BY Moain_No,Hasab_No,Project_No ,Mhazineh_NO 
                            )T ON T.Moain_No = Rz.Code 
                  LEFT JOIN Tbltafzili Tf4 ON Tf4.Code = T.Hasab_No 
                  LEFT JOIN Tbltafzili Tf5 ON Tf5.Code = T.Project_no 
                  LEFT JOIN Tbltafzili Tf6 ON Tf6.Code = T.Mhazineh_NO 
                  LEFT JOIN Hs_ArzHa Az ON Az.Code = Tf4.CodeArz 
            ";

            string sql =
                 string.Format(sqlJoin, baseDecCount
                    , moainCode > 0 ? "AND Moain_No = @MoainCode" : ""
                    , fromDate.IsNotEmpty() ? "AND CAST(Doc_DateM as date) >= @FromDate" : ""
                    , toDate.IsNotEmpty() ? "AND CAST(Doc_DateM as date) <= @ToDate" : ""
                    , fromDoc > 0 ? "AND Sanad_no >= @FromNo" : ""
                    , toDoc > 0 ? "AND Sanad_no <= @ToNo" : ""
                    , filterBranch > 0 ? "AND CodeOwnerShobeh = @BranchCode" : ""
                    , hasTurnover ? "AND ISNULL(Badahkar,0) + ISNULL(Bastankar,0) > 0  " : ""
                );

            return sql;
        }

        /// <summary>
        /// The branch filter starts with WHERE because it is the only condition in the TblSanad
        /// subquery. The inner join drops reference documents that have no TblSanad rows, or none
        /// in the branch. confirmState is appended at the very end, after the date clauses. Each
        /// side is cast to bigint before it is summed.
        /// </summary>
        public static string GetReferenceDocumentListSql(string fromDate, string toDate, bool? confirmState)
        {
            string filterBranch = ConstManager.LoginInfo.BranchCode> 0 ? "WHERE CodeOwnerShobeh = " + ConstManager.LoginInfo.BranchCode  : "";

            string sql=@" 
                SELECT ExporterSystemName = dbo.Fn_Gn_GetSystemSanadName(SystemSanad)
                      ,Code = MA.Code
                      ,DocumentCode = CodeSanad
                      ,isConfirm = IsSanadUpdated
                      ,DocumentDate = Doc_dateM
                      ,RegDate = Reg_dateM
                      ,Summary = Summery
                      ,DocumentTypeCode = CodeSanadType
                      ,DailyCode
                      ,SumDebit = SBD
                      ,SumCredit = SBS
                      ,DocumentTypeName = ST.Name
                      ,DocumentCount = Qty
                      ,DocumentStateName = CASE WHEN IssanadUpdated = 1 THEN N'" + TextManager.GetInstance().Confirmed + @"' ELSE N'" + TextManager.GetInstance().NotConfirmed + @"' END
                      ,Year = MA.SalMali
                  FROM Hs_sanadMarja MA 
                 INNER JOIN (
                                SELECT CodeSanadMarja
                                      ,SalMali
                                      ,SBD = SUM(CAST(Badahkar as bigint))
                                      ,SBS = SUM(CAST(Bastankar as bigint)) 
                                  FROM VTblDetail  
                                 GROUP BY CodeSanadMarja,SalMali 
                            )Rz ON Rz.CodeSanadMarja = Ma.Code AND Rz.SalMali = Ma.SalMali 
                 INNER JOIN (
                                SELECT CodeSanadMarja
                                      ,Qty = COUNT(*) 
                                  FROM TblSanad
                                  " + filterBranch + @"
                                 GROUP BY CodeSanadMarja
                            )Sn ON Sn.CodeSanadMarja = Ma.Code 
                 INNER JOIN HS_SanadTypes St ON St.Code = Ma.CodeSanadType 
                 WHERE Ma.SalMali = @Year
                 " + (fromDate.IsNotEmpty() ? "AND Doc_dateM >= @FromDate " : "") + @"
                 " + (toDate.IsNotEmpty() ? "AND Doc_dateM <= @ToDate" : "") + @"
            ";

            if (confirmState != null)
                sql += ((bool)confirmState) ? " AND IssanadUpdated = 1 " : " AND IssanadUpdated <> 1 ";
            return sql;
        }

        public static string GetReferenceDocumentDetailListSql(long code)
        {
            string filterBranch = ConstManager.LoginInfo.BranchCode > 0 ? "AND ExporterBranchCode = @BranchCode" : "";

            string sql=@" 
                SELECT S.*
                      ,DocumentTypeName = T.Name
                      ,CostCenterName = Mh.Name
                      ,MoainName = Mo.Name
                      ,ProjectName = Pr.Name
                      ,TafsilName = Tf.Name
                      ,KolCode = CodeKol
                      ,TafsilId = Tf.Id
                      ,CostCenterId = Mh.Id
                      ,ProjectId = Pr.Id
                      ,KolName = K.Name
                      ,GroupName = Gr.Name
                      ,GroupCode = Gr.Code 
                  FROM (
                            SELECT D.Code,
                                   Year = D.SalMali,
                                   CurrencyCode = CodeArz,
                                   CurrencyName = A.Name,
                                   CurrencyDecimalCount = DecimalCount,
                                   CurrencyRate= CASE 
                                                    WHEN ISNULL(D.CreditCurrency,0)+ISNULL(D.DebitCurrency,0)>0 
                                                    THEN (D.Badahkar+D.Bastankar) / (ISNULL(D.CreditCurrency,0)+ISNULL(D.DebitCurrency,0)) 
                                                 ELSE 1 END,
                                   TafsilCode = D.Hasab_No,
                                   MoainCode = Moain_No,
                                   CostCenterCode = Mhazineh_NO,
                                   ProjectCode = Project_No,
                                   Debit = D.Badahkar,
                                   Credit = D.Bastankar,
                                   Summary = D.Summery,
                                   DocumentCode = D.Sanad_No,
                                   CurrencyDebit = DebitCurrency,
                                   CurrencyCredit = CreditCurrency, 
                                   AutoCode, 
                                   DailyCode, 
                                   DocumentDate = Doc_dateM, 
                                   AtfCode,       
                                   SecondaryCode = FariiCode,
                                   IsCertain = Gatee,
                                   IsFinalized = S.IsSanadUpdated,
                                   FinalizedUserName = TaiidKonandeh,
                                   ExporterUsername = SaderKonandeh, 
                                   DocumentSummary = Doc_name,
                                   IsNote = 0, 
                                   TaiidKonandeh,
                                   ExporterSystemName = SystemSanad, 
                                   DocumentTypeCode = CodeSanadType,
                                   ReferenceDocumentCode = CodeSanadMarja,          
                                   ExporterBranchCode = CodeOwnerShobeh,
                                   TrackingCode = D.ChkNo,
                                   TrackingDate = D.ActiveDate,
                                   [Index] = D.Radif
                              FROM TblDetail D                                                       
                             INNER JOIN TblSanad S ON S.Code = D.Sanad_no And D.SalMali = S.SalMali   
                             INNER JOIN HS_Arzha A ON A.Code = D.CodeArz
                             UNION                                                                  
                            SELECT D.Code,
                                   Year = D.SalMali,
                                   CurrencyCode = CodeArz,
                                   CurrencyName = A.Name,
                                   CurrencyDecimalCount = DecimalCount,
                                   CurrencyRate= CASE 
                                                    WHEN ISNULL(D.CreditCurrency,0)+ISNULL(D.DebitCurrency,0)>0 
                                                    THEN (D.Badahkar+D.Bastankar) / (ISNULL(D.CreditCurrency,0)+ISNULL(D.DebitCurrency,0)) 
                                                    ELSE 1 
                                                 END,
                                   TafsilCode = D.Hasab_No,
                                   MoainCode = Moain_No,
                                   CostCenterCode = Mhazineh_NO,
                                   ProjectCode = Project_No,
                                   Debit = D.Badahkar,
                                   Credit = D.Bastankar,
                                   D.Summery,
                                   DocumentCode = D.Sanad_No,
                                   CurrencyDebit = DebitCurrency,
                                   CurrencyCredit = CreditCurrency,  
                                   AutoCode, 
                                   DailyCode, 
                                   DocumentDate = Doc_dateM, 
                                   AtfCode,       
                                   SecondaryCode = FariiCode,
                                   IsCertain = Gatee, 
                                   IsFinalized = 0,
                                   FinalizedUserName = TaiidKonandeh,
                                   ExporterUsername = SaderKonandeh,
                                   DocumentSummary = Doc_name,
                                   IsNote = 1, 
                                   TaiidKonandeh,
                                   ExporterSystemName = SystemSanad, 
                                   DocumentTypeCode = CodeSanadType,
                                   ReferenceDocumentCode = CodeSanadMarja,          
                                   ExporterBranchCode = CodeOwnerShobeh,
                                   TrackingCode = D.ChkNo,
                                   TrackingDate = D.ActiveDate,
                                   [Index] = D.Radif
                              FROM NoteDetail D                                                      
                             INNER JOIN NoteSanad S ON S.Code = D.Sanad_no AND D.SalMali = S.SalMali 
                             INNER JOIN HS_Arzha A ON A.Code = D.CodeArz
                       )S 
                 INNER JOIN Tblmoain Mo ON Mo.Code = S.MoainCode 
                  LEFT JOIN Hs_SanadTypes T ON T.Code = S.DocumentTypeCode 
                  LEFT JOIN Tbltafzili Tf ON Tf.Code = S.TafsilCode  
                  LEFT JOIN Tbltafzili Mh ON Mh.Code = S.CostCenterCode   
                  LEFT JOIN Tbltafzili Pr ON Pr.Code = S.ProjectCode 
                 INNER JOIN Tblkol K ON K.Code = Mo.CodeKol
                 INNER JOIN Hesab_Groups Gr ON Gr.Code = K.Code_Group 
                 WHERE Year = @Year
                 " + filterBranch + @"
                 " + (code >= 0 ? "AND ReferenceDocumentCode = @ReferenceDocumentCode" : "") + @"
            ";
            return sql;
        }

        public static string GetNoneReferenceDocumentListSql()
        {
            string sql = @" 
                SELECT ExporterSystemName = dbo.Fn_Gn_GetSystemSanadName(SystemSanad)
                      ,tmp1.*
                      ,DocumentTypeName = St.Name
                      ,DocumentStateCode = CASE 
                                               WHEN IsFinalized = 1 THEN 4 
                                               WHEN IsNote = 1 THEN 1 
                                               WHEN IsCertain = 1 THEN 3 
                                               ELSE 2 
                                           END
                      ,DocumentStateName = CASE 
                                               WHEN IsFinalized = 1 THEN N'" + TextManager.GetInstance().Finalized + @"'
                                               WHEN IsNote = 1 THEN N'" + TextManager.GetInstance().Note + @"'
                                               WHEN IsCertain = 1 THEN N'" + TextManager.GetInstance().Definitive + @"' 
                                               ELSE N'" + TextManager.GetInstance().Temporary + @"' 
                                           END 
                  FROM (
                        SELECT Code
                              ,ReferenceDocumentCode = CodeSanadMarja
                              ,Summary = Doc_name
                              ,DocumentDate = Doc_dateM
                              ,RegDate = Reg_dateM
                              ,IsCertain = Gatee 
                              ,ExporterUserName = SaderKonandeh
                              ,SystemSanad
                              ,DocumentTypeCode = CodeSanadType
                              ,AutoCode
                              ,DailyCode
                              ,IsFinalized = IsSanadUpdated
                              ,SumDebit
                              ,SumCredit
                              ,Year = SalMali
                              ,SecondaryCode = FariiCode
                              ,AtfCode
                              ,IsNote = CAST(0 AS bit)
                          FROM TblSanad                                                   
                          LEFT JOIN (
                                     SELECT Sanad_No
                                           ,SumDebit = SUM(CAST(Badahkar AS bigint))
                                           ,SumCredit = SUM(CAST(Bastankar AS bigint))    
                                       FROM VTblDetail 
                                      WHERE SalMali = @Year
                                      GROUP BY Sanad_No
                                    )Tmp1 ON TblSanad.Code = Tmp1.Sanad_No
                         WHERE TblSanad.SalMali = @Year
                       )Tmp1                                                             
                 INNER JOIN HS_SanadTypes ST ON ST.Code = Tmp1.DocumentTypeCode            
                 WHERE IsCertain = 1 
                   AND ReferenceDocumentCode IS NULL 
            ";
            return sql;
        }

        public static string GetClosingAccDocumentSql()
        {
            string sql = @" 
                SELECT __RowNo_= ROW_NUMBER() OVER (ORDER BY MoainCode)
                      ,* 
                  FROM (
                        SELECT GroupName = Gr.Name
                              ,GroupCode = Gr.Code
                              ,KolName = KO.Name 
                              ,KolCode = MO.CodeKol
                              ,MoainName = MO.Name
                              ,MoainCode = T.Moain_No
                              ,TafsilName = TF4.Name
                              ,TafsilCode = T.Hasab_No
                              ,TafsilId = TF4.id
                              ,ProjectName = TF5.Name
                              ,ProjectCode = T.Project_No
                              ,ProjectId = TF5.id
                              ,CostCenterName = TF6.Name
                              ,CostCenterCode = T.Mhazineh_NO
                              ,CostCenterId = TF6.id
                              ,Debit = T.Badahkar
                              ,Credit = T.Bastankar
                              ,CurrencyDebit = T.Badahkar_Arz
                              ,CurrencyCredit = T.Bastankar_Arz
                              ,CurrencyName = Az.Name
                              ,CurrencyDecimalCount = AZ.DecimalCount
                              ,CurrencyCode = T.CodeArz
                              ,CurrencyRate = CASE WHEN (Bastankar_Arz+Badahkar_Arz) = 0 THEN 1 ELSE (T.Badahkar+T.Bastankar)/(Bastankar_Arz+Badahkar_Arz) END
                              ,Summary = N'" + TextManager.GetInstance().ForClosingPermanentAccount + @"' + SPACE(1) + Mo.Name + SPACE(4) + ISNULL(Tf4.Name,'') + SPACE(4) + ISNULL(Tf5.Name,'') + SPACE(4) + ISNULL(Tf6.Name,'')
                              ,Year
                          FROM (
                                SELECT Year = SN.SalMali
                                      ,Moain_No
                                      ,Hasab_No
                                      ,Project_No
                                      ,Mhazineh_NO
                                      ,CodeArz
                                      ,Bastankar = CASE WHEN SUM(Badahkar)-SUM(Bastankar) > 0 THEN SUM(Badahkar)-SUM(Bastankar) ELSE 0 END
                                      ,Badahkar = CASE WHEN SUM(Badahkar)-SUM(Bastankar) < 0  THEN SUM(Bastankar)-SUM(Badahkar) ELSE 0 END
                                      ,Bastankar_Arz = CASE WHEN SUM(DT.DebitCurrency )-SUM(DT.CreditCurrency) > 0 THEN SUM(DT.DebitCurrency)-SUM(DT.CreditCurrency) ELSE 0 END
                                      ,Badahkar_Arz = CASE WHEN SUM(DT.DebitCurrency)-SUM(DT.CreditCurrency) < 0 THEN SUM(DT.CreditCurrency)-SUM(DT.DebitCurrency) ELSE 0 END  
                                  FROM TblDetail DT
                                 INNER JOIN TblSanad SN ON SN.Code = DT.Sanad_no AND SN.Salmali = DT.Salmali 
                                 INNER JOIN Tblmoain MO ON MO.Code = DT.Moain_No 
                                 INNER JOIN Tblkol KO ON KO.Code = MO.CodeKol 
                                 WHERE KO.State IN (0) 
                                   AND SN.SalMali = @Year
                                   " + (ConstManager.LoginInfo.BranchCode > 0 ? "AND SN.CodeOwnerShobeh = @BranchCode" : "") + @"
                                 GROUP BY SN.SalMali,CodeKol,Moain_No,Hasab_No,CodeArz,Project_No,Mhazineh_NO 
                                HAVING SUM(Bastankar) <> SUM(Badahkar) 
                               )T 
                         INNER JOIN Tblmoain MO ON MO.Code = T.Moain_No 
                         INNER JOIN Tblkol KO ON KO.Code = MO.CodeKol 
                         INNER JOIN Hesab_Groups GR ON GR.Code = KO.Code_Group 
                         INNER JOIN HS_Arzha AZ ON AZ.Code = T.CodeArz
                          LEFT JOIN Tbltafzili TF4 ON TF4.Code = T.Hasab_No 
                          LEFT JOIN Tbltafzili TF5 ON TF5.Code = T.Project_No 
                          LEFT JOIN Tbltafzili TF6 ON TF6.Code = T.Mhazineh_NO 
                       )T
            ";
            return sql;
        }

        /// <summary>
        /// Covers kol State 1 and 2. Unlike GetClosingAccDocumentSql, Debit and Credit here are the
        /// summed totals, and the net balance is split into DebitRemained and CreditRemained:
        /// debits 500 and credits 200 give 300 and 0. Combinations with a zero balance are left out
        /// by HAVING. baseDecimalCount fills the scale of NUMERIC(19, n), so it must lie between 0
        /// and 19 or the statement fails.
        /// </summary>
        public static string GetCloseAccountDocumentSql(long baseDecimalCount)
        {
            string sql = @" 
                SELECT __RowNo_= ROW_NUMBER() OVER (ORDER BY MoainCode)
                      ,*  
                  FROM (
                        SELECT GroupName = Gr.Name
                              ,GroupCode = Gr.Code
                              ,KolName = KO.Name 
                              ,KolCode = MO.CodeKol
                              ,MoainName = MO.Name
                              ,MoainCode = T.Moain_No
                              ,TafsilName = TF4.Name
                              ,TafsilCode = T.Hasab_No
                              ,TafsilId = TF4.ID
                              ,ProjectName = TF5.Name
                              ,ProjectCode = T.Project_No
                              ,ProjectId = TF5.ID
                              ,CostCenterName=TF6.Name
                              ,CostCenterCode = T.Mhazineh_NO
                              ,CostCenterId = TF6.ID
                              ,Debit = CAST(T.Badahkar AS NUMERIC(19,{0}))
                              ,Credit = CAST(T.Bastankar AS NUMERIC(19,{1}))
                              ,CurrencyDebit = T.CurrencyDebit
                              ,CurrencyCredit = T.CurrencyCredit
                              ,CurrencyName = Az.Name
                              ,CurrencyDecimalCount = Az.DecimalCount
                              ,CurrencyCode = T.CodeArz
                              ,DebitRemained = CAST(T.MandehBed AS NUMERIC(19,{2}))
                              ,CreditRemained = CAST(T.MandehBes AS NUMERIC(19,{3}))
                              ,CurrencyRate = CASE 
                                                WHEN (CurrencyCredit+CurrencyDebit) = 0 THEN 1 
                                                ELSE (T.Badahkar+T.Bastankar)/(CurrencyCredit+CurrencyDebit) 
                                              END
                              ,Summary = N'{4}' + SPACE(1) + Mo.Name+Space(4) + ISNULL(TF4.Name,'') + SPACE(4) + ISNULL(TF5.Name,'') + SPACE(4) + ISNULL(TF6.Name,'')
                              ,Year
                          FROM (
                                SELECT Year = DT.SalMali
                                      ,Moain_No
                                      ,Hasab_No
                                      ,Project_No
                                      ,Mhazineh_NO
                                      ,Badahkar = SUM(Badahkar)
                                      ,Bastankar = SUM(Bastankar)
                                      ,CurrencyDebit = SUM(DebitCurrency)
                                      ,CurrencyCredit = SUM(CreditCurrency)
                                      ,MegdarArz = SUM(CASE WHEN Badahkar > Bastankar THEN Badahkar-Bastankar ELSE ABS(Badahkar-Bastankar)END)
                                      ,MandehBed = CASE 
                                                       WHEN SUM(Badahkar)-SUM(Bastankar) > 0 THEN SUM(Badahkar)-SUM(Bastankar) 
                                                       ELSE 0 
                                                   END
                                      ,MandehBes = CASE 
                                                       WHEN SUM(Badahkar)-SUM(Bastankar) < 0 THEN SUM(Bastankar)-SUM(Badahkar) 
                                                       ELSE 0 
                                                   END
                                      ,CodeArz 
                                  FROM TblDetail DT
                                 INNER JOIN TblSanad SN ON SN.Code = DT.sanad_no AND SN.SalMali = DT.SalMali 
                                 INNER JOIN Tblmoain MO ON MO.Code = DT.Moain_No 
                                 INNER JOIN Tblkol KO ON KO.Code = MO.CodeKol 
                                 WHERE KO.State IN (1,2) 
                                   AND DT.SalMali =@Year
                                   {5}
                                 GROUP BY DT.SalMali,CodeKol,Moain_No,Hasab_No,Project_No,Mhazineh_NO,CodeArz 
                                HAVING SUM(Bastankar ) <> SUM(Badahkar ) 
                               )T 
                         INNER JOIN Tblmoain MO ON MO.Code = T.Moain_No 
                         INNER JOIN Tblkol KO ON KO.Code = MO.CodeKol 
                         INNER JOIN Hesab_Groups GR ON GR.Code = KO.Code_Group 
                         INNER JOIN HS_Arzha AZ ON AZ.Code = T.CodeArz
                          LEFT JOIN Tbltafzili TF4 ON TF4.Code = T.Hasab_No 
                          LEFT JOIN Tbltafzili TF5 ON TF5.Code = T.Project_No 
                          LEFT JOIN Tbltafzili TF6 ON TF6.Code = T.Mhazineh_NO 
                       )T
            ";
            // Slots 0 to 3 all take the same decimal count, {4} is the summary text and {5} the
            // branch filter, which needs @BranchCode when present.
            sql = string.Format(sql,
                baseDecimalCount,
                baseDecimalCount,
                baseDecimalCount,
                baseDecimalCount,
                TextManager.GetInstance().ForClosingAccount,
                ConstManager.LoginInfo.BranchCode > 0 ? "AND SN.CodeOwnerShobeh = @BranchCode " : "");

            return sql;
        }

        public static string GetOpeningAccDocumentSql()
        {
            string sql = @" 
                SELECT __RowNo_= ROW_NUMBER() OVER (ORDER By MoainCode)
                       ,*  
                  FROM (
                        SELECT Dt.Code
                              ,GroupName = Gr.Name
                              ,GroupCode = Gr.Code
                              ,KolName = Ko.Name
                              ,KolCode = Mo.CodeKol
                              ,MoainName = Mo.Name
                              ,MoainCode = Moain_No
                              ,TafsilName = Tf4.Name
                              ,TafsilCode = Hasab_No
                              ,TafsilId = Tf4.ID
                              ,ProjectName = Tf5.Name
                              ,ProjectCode = project_no
                              ,ProjectId = Tf5.ID
                              ,CostCenterName = Tf6.Name
                              ,CostCenterCode = Mhazineh_NO
                              ,CostCenterId = Tf6.ID
                              ,Debit=Bastankar
                              ,Credit=Badahkar
                              ,CurrencyDebit = Dt.CreditCurrency
                              ,CurrencyCredit = Dt.DebitCurrency
                              ,CurrencyName = Az.Name
                  	          ,CurrencyDecimalCount = Az.DecimalCount
                              ,CurrencyCode = Dt.CodeArz
                              ,CurrencyRate = CASE 
                                                  WHEN (Dt.CreditCurrency+Dt.DebitCurrency) = 0 THEN 1 
                                                  ELSE (Dt.Badahkar + Dt.Bastankar)/(Dt.CreditCurrency + Dt.DebitCurrency) 
                                              END
                              ,Summary = N'" + TextManager.GetInstance().ForOpeningAccount+@"' + Space(1) + Mo.Name + Space(4) + ISNULL(Tf4.Name,'') + Space(4) + ISNULL(Tf5.Name,'') + Space(4) + ISNULL(Tf6.Name,'') 
                          FROM TblSanad  Sn 
                         INNER JOIN TblDetail Dt ON Dt.Sanad_No= Sn.Code AND Dt.SalMali=Sn.SalMali 
                         INNER JOIN Tblmoain Mo ON Mo.Code = Dt.Moain_No 
                         INNER JOIN Tblkol Ko ON Ko.Code = Mo.CodeKol
                         INNER JOIN Hesab_Groups Gr ON Gr.Code = Ko.Code_Group 
                         INNER JOIN HS_Arzha Az ON Az.Code = Dt.CodeArz
                          LEFT JOIN Tbltafzili Tf4 ON Tf4.Code = Dt.Hasab_No 
                          LEFT JOIN Tbltafzili Tf5 ON Tf5.Code = Dt.Project_No 
                          LEFT JOIN Tbltafzili Tf6 ON Tf6.Code = Dt.Mhazineh_NO 
                         WHERE CodeSanadType = 4 
                           AND SystemSanad = N'Hesab' 
                           AND SN.SalMali = @Year
                           " + (ConstManager.LoginInfo.BranchCode > 0 ? "AND SN.CodeOwnerShobeh = @BranchCode" : "") + @"
                       )T
            ";
            return sql;
        }

    }
}
