/*
 * Builds the T-SQL text for the salary module's tables. Each static method returns SQL and never
 * runs it, so callers bind the named parameters and execute the string. Most inserts get a new
 * Code in one of three ways: the batch computes MAX(Code)+1, the caller supplies the code, or
 * SCOPE_IDENTITY() returns the generated one. Inserts that end with a SELECT hand that code back
 * as a scalar. List queries append optional filters in C# according to which arguments carry
 * values. Summary forms group wage receipts through Hd_SummeryDetail, and every report query near
 * the end selects receipts by a summary form's code through those detail rows.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;

namespace RalroZo.Dal
{
    /// <summary>
    /// Stateless holder of SQL builders. Nothing is cached, so each call rebuilds its string,
    /// including any text taken from TextManager at that moment.
    /// </summary>
    public class SalaryQuery
    {
        /// <summary>
        /// The new code is ISNULL(MAX(Code),0)+1, so an empty table starts at 1 and a table whose
        /// highest code is 7 gets 8. The caller binds every column except Code, and the closing
        /// SELECT returns the computed code so a scalar read gives the caller the new key.
        /// </summary>
        public static string InsertContractTypeSql()
        {
            var sql = @"
                DECLARE @MaxCode Bigint  
                SET @MaxCode = (SELECT ISNULL(MAX(Code),0)+1 FROM Hd_ContractTypes) 
                INSERT INTO Hd_ContractTypes
                           (Code
                           ,Name
                           ,HasPersonelInsur
                           ,HasEmployerInsur
                           ,HasUnemploymentInsur
                           ,HasTaxRate
                           ,TaxPercentOfTotal
                           ,Description)
                     VALUES
                           (@MaxCode
                           ,@Name
                           ,@HasPersonelInsur
                           ,@HasEmployerInsur
                           ,@HasUnemploymentInsur
                           ,@HasTaxRate
                           ,@TaxPercentOfTotal
                           ,@Description)
                SELECT @MaxCode
            ";

            return sql;
        }

        public static string UpdateContractTypeSql()
        {
            var sql = @"
                UPDATE Hd_ContractTypes 
                   SET Name = @Name
                      ,HasPersonelInsur = @HasPersonelInsur
                      ,HasEmployerInsur = @HasEmployerInsur
                      ,HasUnemploymentInsur = @HasUnemploymentInsur
                      ,HasTaxRate = @HasTaxRate
                      ,TaxPercentOfTotal = @TaxPercentOfTotal
                      ,Description = @Description
                 WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// Removes only the Hd_ContractTypes row. Hd_WageRuling rows whose ContractType holds this
        /// code are not touched by this statement, and the ruling queries below join them with LEFT
        /// JOIN or INNER JOIN depending on the query.
        /// </summary>
        public static string DeleteContractTypeSql()
        {
            var sql = @"
                DELETE FROM Hd_ContractTypes 
                      WHERE Code = @Code
            ";

            return sql;
        }
        
        /// <summary>
        /// SELECT * returns the raw column names of Hd_ContractTypes. Unlike the aliased getters in
        /// this class, the names reaching the caller follow the table schema directly, so a column
        /// rename there changes the result shape.
        /// </summary>
        public static string GetContractTypesSql()
        {
            var sql = @"
                SELECT * 
                  FROM Hd_ContractTypes
            ";

            return sql;
        }

        /// <summary>
        /// Gives the job a new internal Code by MAX(Code)+1 and keeps CodeInsur as a separate
        /// value. CodeInsur is the value GetDskWorSql later reports as DSW_JOB, while Code is what
        /// wage rulings store in CodeJob.
        /// </summary>
        public static string InsertInsuranceJobSql() 
        {
            var sql = @"
                DECLARE @MaxCode Bigint  
                SET @MaxCode = (SELECT ISNULL(MAX(Code),0)+1 FROM Hd_InsurJobs)
                INSERT INTO Hd_InsurJobs
                           (Code
                           ,Name
                           ,CodeInsur) 
                     VALUES 
                           (@MaxCode
                           ,@Name
                           ,@CodeInsur)
                SELECT @MaxCode
            ";

            return sql;
        }

        public static string UpdateInsuranceJobSql() 
        {
            var sql = @"
                UPDATE Hd_InsurJobs
                   SET Name = @Name
                      ,CodeInsur = @CodeInsur
                 WHERE Code = @Code
                SELECT @Code
            ";

            return sql;
        }

        /// <summary>
        /// Deletes one insurance job by code. Rulings that store this code in CodeJob are not
        /// changed, and GetDskWorSql inner-joins on it, so receipts for such rulings drop out of
        /// that report.
        /// </summary>
        public static string DeleteInsuranceJobSql() 
        {
            var sql = @"
                DELETE FROM Hd_InsurJobs 
                      WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// TaxCode values 1 through 7 map to fixed Unicode labels in TaxName. Because the CASE has
        /// no ELSE branch, any other TaxCode, including NULL, yields a NULL TaxName. A new level
        /// therefore needs a new WHEN branch here.
        /// </summary>
        public static string GetEducationSql()
        {
            var sql = @"
                SELECT Code
                      ,Name
                      ,TaxCode
                      ,CASE WHEN TaxCode = 1 THEN N'زیر دیپلم'  
                            WHEN TaxCode = 2 THEN N'دیپلم'
                            WHEN TaxCode = 3 THEN N'فوق دیپلم'
                            WHEN TaxCode = 4 THEN N'کارشناس'
                            WHEN TaxCode = 5 THEN N'کارشناس ارشد'
                            WHEN TaxCode = 6 THEN N'دکتر'
                            WHEN TaxCode = 7 THEN N'فوق دکتر' 
                       END TaxName 
                FROM HD_Education
            ";

            return sql;
        }

        /// <summary>
        /// Same MAX(Code)+1 pattern as the other generated-code inserts: with codes 1, 2 and 5
        /// present the new row gets 6, since gaps are not reused. The closing SELECT returns it.
        /// </summary>
        public static string InsertEducationSql()
        {
            var sql = @"
                DECLARE @MaxCode Bigint  
                SET @MaxCode = (SELECT ISNULL(MAX(Code),0)+1 FROM HD_Education)
                INSERT INTO HD_Education
                           (Code
                           ,Name
                           ,TaxCode) 
                     VALUES 
                           (@MaxCode
                           ,@Name
                           ,@TaxCode)
                SELECT @MaxCode
            ";

            return sql;
        }

        public static string UpdateEducationSql()
        {
            var sql = @"
                UPDATE HD_Education
                   SET Name = @Name
                      ,TaxCode = @TaxCode
                 WHERE Code = @Code
                SELECT @Code
            ";

            return sql;
        }

        /// <summary>
        /// Deletes one education row by code. The summary personnel report inner-joins rulings to
        /// HD_Education, so rulings still pointing at this code vanish from that report.
        /// </summary>
        public static string DeleteEducationSql()
        {
            var sql = @"
                DELETE FROM HD_Education 
                      WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// All four joins are INNER, so a workshop appears only when its account tafsil, insurance
        /// company tafsil, insurance company moain and responsible person all resolve. Tbltafzili
        /// is joined twice under different aliases, once for the workshop's own account and once
        /// for the insurance company. The aliases match the parameter names used by
        /// InsertWorkshopSql and UpdateWorkshopSql, such as ResponsibleCode and
        /// InsureCompanyTasfsilCode, so a row read here carries the names those writes expect.
        /// </summary>
        public static string GetWorkshopsSql() 
        {
            var sql = @"
                SELECT W.Code
                      ,W.Name
                      ,W.TelNo
                      ,W.Address
                      ,InsureCompanyTasfsilCode = W.CodeTasfzilCompanyInsure
                      ,InsureCompanyTasfsilName = C_Tf.Name
                      ,InsureCompanyMoainCode =  W.CodeMoainCompanyInsure
                      ,InsureCompanyMoainName = C_Mo.Name
                      ,W.InsurBranch
                      ,W.AccDlCode
                      ,AccDlName = Tf.Name
                      ,ResponsibleCode = W.Responsible
                      ,Th.Name ResponsibleName
                      ,W.Description
                      ,W.CityCode
                  FROM HD_Workshop W
                 INNER JOIN Tbltafzili Tf ON W.AccDlCode = Tf.Code
                 INNER JOIN Tbltafzili C_Tf ON W.CodeTasfzilCompanyInsure = C_Tf.Code
                 INNER JOIN TblMoain C_Mo ON W.CodeMoainCompanyInsure = C_Mo.Code
                 INNER JOIN TarafH Th ON W.Responsible = Th.Code
            ";

            return sql;
        }

        public static string InsertWorkshopSql() 
        {
            var sql = @"
                INSERT INTO HD_Workshop
                           (Code
                           ,Name
                           ,TelNo
                           ,Address
                           ,InsurBranch
                           ,AccDlCode
                           ,Responsible
                           ,CityCode
                           ,Description
                           ,CodeMoainCompanyInsure
                           ,CodeTasfzilCompanyInsure) 
                     VALUES 
                           (@Code
                           ,@Name
                           ,@TelNo
                           ,@Address
                           ,@InsurBranch
                           ,@AccDlCode
                           ,@ResponsibleCode
                           ,@CityCode
                           ,@Description
                           ,@InsureCompanyMoainCode
                           ,@InsureCompanyTasfsilCode) 
                SELECT @Code
            ";

            return sql;
        }

        public static string UpdateWorkshopSql() 
        {
            var sql = @"
                UPDATE HD_Workshop
                   SET Name = @Name
                      ,TelNo = @TelNo
                      ,Address = @Address
                      ,InsurBranch = @InsurBranch
                      ,AccDlCode = @AccDlCode
                      ,Responsible = @ResponsibleCode
                      ,CityCode = @CityCode
                      ,Description = @Description
                      ,CodeMoainCompanyInsure = @InsureCompanyMoainCode
                      ,CodeTasfzilCompanyInsure = @InsureCompanyTasfsilCode
                 WHERE Code = @Code
                SELECT @Code
            ";

            return sql;
        }

        /// <summary>
        /// Deletes one workshop by code. Rulings, receipts and revenues that store this workshop
        /// code are not touched by this statement.
        /// </summary>
        public static string DeleteWorkshopSql() 
        {
            var sql = @"
                DELETE FROM HD_Workshop 
                      WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// Every join is LEFT, so a cost center with no city or no tafsil still appears, with NULL
        /// lookup names. The city row comes from Gn_Shahr in another database through a three-part
        /// name whose empty schema part means the default schema. The province fields are read from
        /// that same city row. The moain is reached indirectly through the tafsil row's codemoain,
        /// so a missing tafsil also leaves the moain columns NULL.
        /// </summary>
        public static string GetCostCenterSql()
        {
            var sql = @"
                SELECT C.Code
                      ,C.Name
                      ,C.Id
	                  ,MoainCode = Mo.Code
	                  ,MoainName = Mo.Name
                      ,TafsilCode = C.CodeTafzil
	                  ,TafsilName = Tf.Name
	                  ,ProvinceCode = Ci.OstanCode
	                  ,ProvinceName = Ci.Ostan
                      ,CityCode = C.CityId 
	                  ,CityName = Ci.Shahr
                  FROM HD_CostCenter C
                  LEFT JOIN ValtelixPlusExtDbApp..Gn_Shahr Ci ON C.CityId=Ci.ShahrCode
                  LEFT JOIN Tbltafzili Tf ON C.CodeTafzil = Tf.Code
                  LEFT JOIN VTblMoain Mo ON Tf.codemoain = Mo.Code
            ";

            return sql;
        }

        public static string InsertCostCenterSql() 
        {
            var sql = @"
                INSERT INTO HD_CostCenter
                           (Code
                           ,Name
                           ,CodeTafzil
                           ,Id
                           ,CityId)
                     VALUES 
                           (@Code
                           ,@Name
                           ,@TafsilCode
                           ,@Id
                           ,@CityCode)
                SELECT @Code
            ";

            return sql;
        }
        /// <summary>
        /// Id is not in the SET list, so it keeps the value given at insert. There is no trailing
        /// SELECT, unlike InsertCostCenterSql.
        /// </summary>
        public static string UpdateCostCenterSql()
        {
            var sql = @"
                UPDATE HD_CostCenter
                   SET Name = @Name
                      ,CodeTafzil = @TafsilCode
                      ,CityId = @CityCode
                 WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// Deletes one cost center by code. Rulings referencing it are left as they are, and the
        /// summary personnel report's INNER JOIN on HD_CostCenter then excludes their receipts.
        /// </summary>
        public static string DeleteCostCenterSql()
        {
            var sql = @"
                DELETE FROM HD_CostCenter 
                      WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// Ed_Personel and TarafH share the same Code, and the INNER JOIN lists only people present
        /// in both tables. The aliases reuse the parameter names of InsertPersonnelSql and
        /// UpdatePersonnelSql, for example CorrespondenceCode for P.Code. NationalCode,
        /// BirthDateLocal, MobileNo, Tel, Email, PostalCode and FullName come from TarafH, which
        /// neither write method touches, so those fields are read-only through this class.
        /// </summary>
        public static string GetPersonnelsSql()
        {
            var sql = @" 
                SELECT CorrespondenceCode = P.Code
                      ,EquivalentCode = DocumentNo
                      ,AccountNo
                      ,EmployeeStateCode = EmployeeState
	                  ,FatherName = FtName
	                  ,InsureNo
                      ,StartDateLocal = StartDate
                      ,RegDateLocal = RegDate
	                  ,BirthPlace
	                  ,PassRegPlace
	                  ,P.PassNo
	                  ,MarriedState = P.MaridState
                      ,PersonnelNumber = CodeMoadelPer
	                  ,GenderCode = Sexuality
	                  ,Description = P.Description
                      ,BankCode = P.CodeBank
                      ,NationalCode = H.CodeMelli
                      ,BirthDateLocal = H.BirthDate
                      ,MobileNo
                      ,Tel = TelPhone
                      ,Email
                      ,PostalCode = CodePosti
                      ,FullName = H.Name
                  FROM Ed_Personel P
                 INNER JOIN TarafH H ON H.Code = P.Code
            ";

            return sql;
        }

        public static string InsertPersonnelSql()
        {
            var sql = @"
                INSERT INTO Ed_Personel
                           (Code
                           ,CodeMoadelPer
                           ,RegDate
                           ,FtName
                           ,Description
                           ,InsureNo
                           ,MaridState
                           ,Sexuality
                           ,EmployeeState
                           ,BirthPlace
                           ,PassRegPlace
                           ,PassNo
                           ,StartDate
                           ,AccountNo
                           ,CodeBank
                           ,DocumentNo)
                     VALUES
                           (@CorrespondenceCode
                           ,@PersonnelNumber
                           ,@RegDateLocal
                           ,@FatherName
                           ,@Description
                           ,@InsureNo
                           ,@MarriedState
                           ,@GenderCode
                           ,@EmployeeStateCode
                           ,@BirthPlace
                           ,@PassRegPlace
                           ,@PassNo
                           ,@StartDateLocal
                           ,@AccountNo
                           ,@BankCode
                           ,@EquivalentCode)
                SELECT @CorrespondenceCode
            ";

            return sql;
        }

        public static string UpdatePersonnelSql()
        {
            var sql = @"
                UPDATE Ed_Personel
                   SET CodeMoadelPer = @PersonnelNumber
                      ,RegDate = @RegDateLocal
                      ,FtName = @FatherName
                      ,Description = @Description
                      ,InsureNo = @InsureNo
                      ,MaridState = @MarriedState
                      ,Sexuality = @GenderCode
                      ,EmployeeState = @EmployeeStateCode
                      ,BirthPlace = @BirthPlace
                      ,PassRegPlace = @PassRegPlace
                      ,PassNo = @PassNo
                      ,StartDate = @StartDateLocal
                      ,AccountNo = @AccountNo
                      ,CodeBank = @BankCode
                      ,DocumentNo = @EquivalentCode
                 WHERE Code = @CorrespondenceCode
            ";

            return sql;
        }

        public static string DeletePersonnelSql()
        {
            var sql = @"
                DELETE FROM Ed_Personel 
                      WHERE Code= @Code
            ";

            return sql;
        }

        public static string UpdateSalaryFactorSql()
        {
            var sql = @"
                UPDATE HD_RevenueTypes
                   SET Name = @Name
                      ,CodeMoain = @CodeMoain
                      ,State = @State
                      ,Priority = @Priority
                      ,HasExtWork = @HasExtWork
                      ,HasInsur = @HasInsur
                      ,HasTax = @HasTax
                      ,HasMonthRate = @HasMonthRate
                      ,Description = @Description
                      ,HasImpactOfDays  = @HasImpactOfDays
                      ,IsBasePercentage = @IsBasePercentage
                      ,HasNewYearReward = @HasNewYearReward
                      ,IsInReciptPrint  = @IsInReciptPrint
                      ,IsAmount = @IsAmount
                      ,IsDec = @IsDec
                      ,IsActive = @IsActive
                      ,IsMinute = @IsMinute
                      ,IsHour = @IsHour
                      ,IsDay = @IsDay
                 WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// Uses the same ISNULL(MAX(Code),0)+1 numbering as the other generated-code inserts and
        /// returns the new code. Quantities in minutes, hours and days and the amount are stored as
        /// given. Nothing here computes them.
        /// </summary>
        public static string InsertRevenueSql() 
        {
            var sql = @"
                DECLARE @MaxCode bigint  
                SET @MaxCode = (SELECT ISNULL(MAX(Code),0)+1 From HD_Revenue)
                INSERT INTO HD_Revenue
                           (Code
                           ,CodePersonel
                           ,CodeType
                           ,YearMonth
                           ,MinuteQty
                           ,HourQty
                           ,DayQty
                           ,Amount
                           ,CodeWorkShop)
                     VALUES
                           (@MaxCode
                           ,@CodePersonel 
                           ,@CodeType
                           ,@YearMonth
                           ,@MinuteQty
                           ,@HourQty 
                           ,@DayQty
                           ,@Amount
                           ,@CodeWorkShop)
                SELECT @MaxCode
            ";

            return sql;
        }

        /// <summary>
        /// Overwrites all revenue columns for one code, including the personnel, type, period and
        /// workshop, so a revenue row can be moved to another person or month by this statement.
        /// </summary>
        public static string UpdateRevenueSql()
        {
            var sql = @"
                UPDATE HD_Revenue
                   SET CodePersonel = @CodePersonel
                      ,CodeType = @CodeType
                      ,YearMonth = @YearMonth
                      ,MinuteQty = @MinuteQty
                      ,HourQty = @HourQty
                      ,DayQty = @DayQty
                      ,Amount = @Amount
                      ,CodeWorkShop = @CodeWorkShop
                 WHERE Code = @Code 
            ";

            return sql;
        }

        /// <summary>
        /// SELECT * exposes the raw Hd_TaxRates column names, such as StartYearMonth and
        /// EndYearMonth, to the caller.
        /// </summary>
        public static string GetTaxRatesSql()
        {
            var sql = @" 
                SELECT * FROM Hd_TaxRates";

            return sql;
        }

        /// <summary>
        /// The caller supplies Code and RegDate. There is no trailing SELECT, so nothing comes
        /// back. The detail rows inserted by InsertTaxRateDetailSql point to this header through
        /// CodeTaxRate, which must equal the Code used here.
        /// </summary>
        public static string InsertTaxRateSql()
        {
            var sql = @" 
                INSERT INTO Hd_TaxRates 
                           (Code
                           ,RegDate
                           ,StartYearMonth
                           ,EndYearMonth
                           ,Description) 
                     VALUES 
                           (@Code
                           ,@RegDate
                           ,@StartYearMonth
                           ,@EndYearMonth
                           ,@Description)
                ";

            return sql;
        }

        /// <summary>
        /// RegDate is absent from the SET list, so the registration date set at insert is kept.
        /// Only the period bounds and the description change.
        /// </summary>
        public static string UpdateTaxRateSql()
        {
            var sql = @"
                UPDATE Hd_TaxRates 
                   SET StartYearMonth = @StartYearMonth
                      ,EndYearMonth = @EndYearMonth
                      ,Description = @Description 
                 WHERE Code = @Code 
            ";

            return sql;
        }

        public static string DeleteTaxRateSql()
        {
            var sql = @" 
                DELETE FROM HD_TaxRates 
                      WHERE Code = @Code 
            ";

            return sql;
        }

        /// <summary>
        /// Unlike the other builders, this one embeds the values directly into the SQL text instead
        /// of using parameters. Each field of the item passes through NullIf("null"), and whatever
        /// text comes out lands between the commas. The statement therefore needs no bound
        /// parameters, but each call yields SQL for exactly one detail row, so n rows need n
        /// strings.
        /// </summary>
        public static string InsertTaxRateDetailSql(TaxRateDetail item)
        {
            var sql = @"
                INSERT INTO Hd_TaxRatesDetail 
                           (Code
                           ,FromAmount
                           ,ToAmount
                           ,Rate
                           ,CodeTaxRate) 
                    VALUES 
                           ("+item.Code.NullIf("null")+@"
                           ,"+item.FromAmount.NullIf("null")+@"
                           ,"+item.ToAmount.NullIf("null")+@"
                           ,"+item.Rate.NullIf("null")+@"
                           ,"+item.CodeTaxRate.NullIf("null")+@")
            ";

            return sql;
        }

        public static string DeleteTaxRateDetailSql()
        {
            var sql = @" 
                DELETE FROM Hd_TaxRatesDetail
                      WHERE CodeTaxRate = @Code
            ";

            return sql;
        }

        public static string GetInsuranceRatesSql(long? insurRateCode = null, long? contractTypeCode = null) 
        {
            var sql = @" 
                SELECT Code
                      ,RegDate
                      ,StartYearMonth
                      ,EndYearMonth
                      ,QtyHour
                      ,PersonelRate
                      ,EmployerRate
                      ,UnemploymentRate
                      ,QtyChild
                      ,MaxInsurAmount
                      ,MaxInsurRewardAmount = MaxInsurRewrdAmount
                      ,Description
                      ,PercentOfTotal
                      ,TabulatedTax
                      ,ContractTypeCode = CodeContractTypes
                      ,PremiumTaxExemption
                      ,ExemptionPart
                      ,ExemptionTotal  
                  FROM HD_InsurRates
                 WHERE 1 = 1
                "+(insurRateCode.ToLong(-1) > 0 ? "AND Code = @InsurRateCode" : "")+@"
                "+(contractTypeCode.ToLong(-1) > 0 ? "AND CodeContractTypes = @CodeContractTypes" : "")+@"
            ";

            return sql;
        }

        public static string InsertInsurRateSql() 
        {
            var sql = @"
                INSERT INTO HD_InsurRates
                           (RegDate
                           ,StartYearMonth
                           ,EndYearMonth
                           ,QtyHour
                           ,PersonelRate
                           ,EmployerRate
                           ,UnemploymentRate
                           ,QtyChild
                           ,MaxInsurAmount
                           ,MaxInsurRewrdAmount
                           ,Description
                           ,PercentOfTotal
                           ,TabulatedTax
                           ,CodeContractTypes
                           ,PremiumTaxExemption
                           ,ExemptionPart
                           ,ExemptionTotal) 
                     VALUES 
                           (@RegDate
                           ,@StartYearMonth
                           ,@EndYearMonth
                           ,@QtyHour
                           ,@PersonelRate
                           ,@EmployerRate
                           ,@UnemploymentRate
                           ,@QtyChild
                           ,@MaxInsurAmount
                           ,@MaxInsurRewardAmount
                           ,@Description
                           ,@PercentOfTotal
                           ,@TabulatedTax
                           ,@ContractTypeCode
                           ,@PremiumTaxExemption
                           ,@ExemptionPart
                           ,@ExemptionTotal)
                SELECT Code = SCOPE_IDENTITY()
            ";

            return sql;
        }

        public static string UpdateInsurRateSql() 
        {
            var sql = @"
                UPDATE HD_InsurRates
                   SET RegDate = @RegDate
                      ,StartYearMonth = @StartYearMonth
                      ,EndYearMonth = @EndYearMonth
                      ,QtyHour = @QtyHour
                      ,PersonelRate = @PersonelRate
                      ,EmployerRate = @EmployerRate
                      ,UnemploymentRate = @UnemploymentRate
                      ,QtyChild = @QtyChild
                      ,MaxInsurAmount = @MaxInsurAmount
                      ,MaxInsurRewrdAmount = @MaxInsurRewardAmount
                      ,Description = @Description
                      ,PercentOfTotal = @PercentOfTotal
                      ,TabulatedTax = @TabulatedTax
                      ,CodeContractTypes = @ContractTypeCode
                      ,PremiumTaxExemption = @PremiumTaxExemption
                      ,ExemptionPart = @ExemptionPart
                      ,ExemptionTotal = @ExemptionTotal
                 WHERE Code = @Code
                SELECT @Code
            ";

            return sql;
        }

        /// <summary>
        /// Deletes one insurance rate row by its code.
        /// </summary>
        public static string DeleteInsurRateSql() 
        {
            var sql = @"
                DELETE FROM HD_InsurRates 
                      WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// Returns only the code and name of each organizational position. Wage rulings store this
        /// code in Position.
        /// </summary>
        public static string GetOrganizationPositionSql()
        {
            var sql = @"
                SELECT Code
                      ,Name
                FROM HD_OrganizationalPosition
            ";

            return sql;
        }

        /// <summary>
        /// The caller chooses the position code, and the SELECT echoes it back. No code is
        /// generated here.
        /// </summary>
        public static string InsertOrganizationPositionSql()
        {
            var sql = @"
                INSERT INTO HD_OrganizationalPosition
                           (Code
                           ,Name)
                     VALUES 
                           (@Code
                           ,@Name)
                SELECT @Code
            ";

            return sql;
        }

        /// <summary>
        /// Only Name is editable. The code stays as inserted.
        /// </summary>
        public static string UpdateOrganizationPositionSql()
        {
            var sql = @"
                UPDATE HD_OrganizationalPosition
                   SET Name = @Name
                 WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// Deletes one position by code. The summary personnel report LEFT JOINs positions, so
        /// rulings still pointing at this code stay in that report with a NULL position name.
        /// </summary>
        public static string DeleteOrganizationPositionSql()
        {
            var sql = @"
                DELETE FROM HD_OrganizationalPosition 
                      WHERE Code = @Code
            ";

            return sql;
        }

        public static string InsertWageRulingSql()
        {
            var sql = @"
                INSERT INTO Hd_WageRuling
                           (CodePersonel
                           ,RulingNo
                           ,RegDate
                           ,ContractType
                           ,ActiveDate
                           ,FinishDate
                           ,IsUpdated
                           ,MarridState
                           ,Education
                           ,Position
                           ,CodeJob
                           ,QtyChildren
                           ,WorkShop
                           ,CostCenter
                           ,BaseAmount
                           ,BaseYearsAmount
                           ,ChildrensAmount
                           ,CouponAmount
                           ,HousingAmount
                           ,TransferAmount
                           ,BadWeatherAmount
                           ,WorkPlaceExtAmount
                           ,BadWorkConditionAmount
                           ,AbsorbAmount
                           ,EtcExtAmount1
                           ,EtcExtAmount2
                           ,EtcExtAmount3
                           ,EtcExtAmount4
                           ,EtcExtAmount5
                           ,EtcExtAmount6
                           ,EtcExtAmount7
                           ,EtcExtAmount8
                           ,Description
                           ,FieldOfStudy
                           ,CodeTypeRuling)
                     VALUES
                           (@PersonnelCode
                           ,@RulingNo
                           ,@RegDateLocal
                           ,@ContractTypeCode
                           ,@ActiveDateLocal
                           ,@FinishDateLocal
                           ,0
                           ,@MarriedState
                           ,@EducationCode
                           ,@PositionCode
                           ,@JobCode
                           ,@QtyChildren
                           ,@WorkshopCode
                           ,@CostCenterCode
                           ,@BaseAmount
                           ,@BaseYearsAmount
                           ,@ChildrensAmount
                           ,@CouponAmount
                           ,@HousingAmount
                           ,@TransferAmount
                           ,@BadWeatherAmount
                           ,@WorkPlaceExtAmount
                           ,@BadWorkConditionAmount
                           ,@AbsorbAmount
                           ,@EtcExtAmount1
                           ,@EtcExtAmount2
                           ,@EtcExtAmount3
                           ,@EtcExtAmount4
                           ,@EtcExtAmount5
                           ,@EtcExtAmount6
                           ,@EtcExtAmount7
                           ,@EtcExtAmount8
                           ,@Description
                           ,@FieldOfStudy
                           ,@WageTypeCode)
                SELECT Code = SCOPE_IDENTITY()
            ";

            return sql;
        }

        /// <summary>
        /// CodePersonel, RegDate and IsUpdated are not in the SET list. An update therefore never
        /// moves a ruling to another person, never changes its registration date and leaves its
        /// confirmation flag as it was.
        /// </summary>
        public static string UpdateWageRulingSql()
        {
            var sql = @"
                UPDATE Hd_WageRuling
                   SET RulingNo = @RulingNo
                      ,ContractType = @ContractTypeCode
                      ,ActiveDate = @ActiveDateLocal
                      ,FinishDate = @FinishDateLocal
                      ,MarridState = @MarriedState
                      ,Education = @EducationCode
                      ,Position = @PositionCode
                      ,CodeJob = @JobCode
                      ,QtyChildren = @QtyChildren
                      ,WorkShop = @WorkshopCode
                      ,CostCenter = @CostCenterCode
                      ,BaseAmount = @BaseAmount
                      ,BaseYearsAmount = @BaseYearsAmount
                      ,ChildrensAmount = @ChildrensAmount
                      ,CouponAmount = @CouponAmount
                      ,HousingAmount = @HousingAmount
                      ,TransferAmount = @TransferAmount
                      ,BadWeatherAmount = @BadWeatherAmount
                      ,WorkPlaceExtAmount = @WorkPlaceExtAmount
                      ,BadWorkConditionAmount = @BadWorkConditionAmount
                      ,AbsorbAmount = @AbsorbAmount
                      ,EtcExtAmount1 = @EtcExtAmount1
                      ,EtcExtAmount2 = @EtcExtAmount2
                      ,EtcExtAmount3 = @EtcExtAmount3
                      ,EtcExtAmount4 = @EtcExtAmount4
                      ,EtcExtAmount5 = @EtcExtAmount5
                      ,EtcExtAmount6 = @EtcExtAmount6
                      ,EtcExtAmount7 = @EtcExtAmount7
                      ,EtcExtAmount8 = @EtcExtAmount8
                      ,Description = @Description
                      ,FieldOfStudy = @FieldOfStudy
                      ,CodeTypeRuling = @WageTypeCode
                 WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// Deletes one ruling by code. Receipts in Hd_WageRecipt that refer to it through
        /// RulingCode are not removed by this statement.
        /// </summary>
        public static string DeleteWageRulingSql()
        {
            var sql = @"
                DELETE FROM Hd_WageRuling 
                      WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// SumRuling adds eleven columns: base, base-years, children, coupon, housing, transfer and
        /// EtcExtAmount1 through 5. BadWeather, WorkPlaceExt, BadWorkCondition, Absorb and
        /// EtcExtAmount6 through 8 are not part of it. With plain +, a single NULL among the eleven
        /// makes the whole sum NULL. With base 100, housing 20 and the rest 0, the sum is 120. Both
        /// joins are LEFT, so a ruling without a type or workshop still lists with NULL names, and
        /// the newest codes come first.
        /// </summary>
        public static string GetWageRulingListSql()
        {
            var sql = @"
                SELECT WorkshopName = Ws.Name
                      ,PersonnelCode = Wr.CodePersonel
                      ,ActiveDateLocal = Wr.ActiveDate
                      ,RulingCode = Wr.code
                      ,Wr.RulingNo
                      ,IsConfirm = Wr.IsUpdated
                      ,Wr.Description
                      ,SumRuling = (Wr.BaseAmount + Wr.BaseYearsAmount + Wr.ChildrensAmount + Wr.CouponAmount + Wr.HousingAmount + Wr.TransferAmount + Wr.EtcExtAmount1 + Wr.EtcExtAmount2 + Wr.EtcExtAmount3 + Wr.EtcExtAmount4 + Wr.EtcExtAmount5)
                      ,WageTypeName = Tr.Description
                  FROM Hd_WageRuling Wr
                  LEFT JOIN Hd_TypesRuling Tr ON Wr.CodeTypeRuling = Tr.Code  
                  LEFT JOIN HD_Workshop Ws on Ws.Code = Wr.WorkShop
                 WHERE Wr.CodePersonel = @PersonnelCode
                 ORDER BY Wr.Code DESC
            ";

            return sql;
        }

        public static string GetWageRulingSql() 
        {
            var sql = @"
                SELECT TOP 1 Code = Wr.Code
	                  ,PersonnelCode = P.Code
	                  ,RegDateLocal = Wr.RegDate
	                  ,RulingNo
	                  ,ContractTypeCode = ContractType
                      ,ContractTypeName = Ct.Name
	                  ,ActiveDateLocal = ActiveDate
	                  ,FinishDateLocal = FinishDate
	                  ,MarriedState = MarridState
	                  ,EducationCode = Education
                      ,EducationName = Ed.Name
	                  ,PositionCode = Position
                      ,PositionName = Po.Name
	                  ,JobCode = CodeJob
                      ,JobName = Jb.Name
	                  ,QtyChildren
	                  ,WorkshopCode = WorkShop
                      ,WorkshopName = Ws.Name
	                  ,CostCenterCode = CostCenter
                      ,CostCenterName = Cc.Name
	                  ,BaseAmount
	                  ,BaseYearsAmount
	                  ,ChildrensAmount
	                  ,CouponAmount
	                  ,HousingAmount
	                  ,TransferAmount
	                  ,BadWeatherAmount
                      ,WorkPlaceExtAmount
                      ,BadWorkConditionAmount
                      ,AbsorbAmount
                      ,EtcExtAmount1
                      ,EtcExtAmount2
                      ,EtcExtAmount3
                      ,EtcExtAmount4
                      ,EtcExtAmount5
                      ,EtcExtAmount6
                      ,EtcExtAmount7
                      ,EtcExtAmount8
	                  ,NationalCode = Tf.CodeMelli
                      ,BirthDate = Tf.BirthDate
                      ,PersonnelName = Tf.Name
	                  ,BirthPlace = P.BirthPlace
                      ,FatherName = P.FtName
	                  ,CASE WHEN Tf.PassNo = -1 THEN '' END AS PassNo
                      ,P.PassRegPlace
                      ,P.PassNo
	                  ,Gender = CASE WHEN P.Sexuality = 1 THEN N'" + TextManager.GetInstance().Sir + @"'
                                     WHEN P.Sexuality = 2 THEN N'" + TextManager.GetInstance().Lady + @"'
                                END
                      ,FieldOfStudy
                      ,Wr.Description
                      ,PersonnelNumber = P.CodeMoadelPer
                      ,WageTypeCode = Wr.CodeTypeRuling
                  FROM TarafH Tf 
                  LEFT JOIN Ed_Personel P ON Tf.Code = P.Code  
                  LEFT JOIN Gn_Shahr Ci ON Tf.CityCode = Ci.CodeMoadel
                  LEFT JOIN Hd_WageRuling Wr ON P.Code = Wr.CodePersonel
                  LEFT JOIN HD_Education Ed ON Ed.Code = Wr.Education
                  LEFT JOIN Hd_InsurJobs Jb ON Jb.Code = Wr.CodeJob
                  LEFT JOIN HD_OrganizationalPosition Po ON Po.Code = Position
                  LEFT JOIN HD_CostCenter Cc ON Cc.Code = Wr.CostCenter
                  LEFT JOIN Hd_ContractTypes Ct ON Ct.Code = Wr.ContractType
                  LEFT JOIN HD_Workshop Ws ON Ws.Code = WorkShop
                 WHERE P.Code = @PersonelCode 
                   AND Wr.Code = @WageRulingCode
                 ORDER BY Wr.Code DESC
            ";

            return sql;
        }

        /// <summary>
        /// Picks the ruling with the highest Code for the person. When wageRulingCode is above
        /// zero, only codes below it qualify, which gives the ruling just before the given one. For
        /// rulings 3, 8 and 12, passing 12 returns 8 and passing null returns 12, since a lifted
        /// comparison with null is false and omits the filter. A person with no rulings returns one
        /// all-NULL amount row without the filter and no row with it, because NULL &lt; x is not
        /// true.
        /// </summary>
        public static string GetWageRulingLastAmountSql(long? wageRulingCode)
        {
            var sql = @"
                SELECT TOP 1 Code = Wr.Code
	                  ,BaseAmount
	                  ,BaseYearsAmount
	                  ,ChildrensAmount
	                  ,CouponAmount
	                  ,HousingAmount
	                  ,TransferAmount
	                  ,BadWeatherAmount
                      ,WorkPlaceExtAmount
                      ,BadWorkConditionAmount
                      ,AbsorbAmount
                      ,EtcExtAmount1
                      ,EtcExtAmount2
                      ,EtcExtAmount3
                      ,EtcExtAmount4
                      ,EtcExtAmount5
                      ,EtcExtAmount6
                      ,EtcExtAmount7
                      ,EtcExtAmount8
                  FROM TarafH Tf 
                  LEFT JOIN Hd_WageRuling Wr ON Tf.Code = Wr.CodePersonel
                 WHERE Tf.Code = @PersonelCode 
                 " + (wageRulingCode > 0 ? "AND Wr.Code < @WageRulingCode" : "") + @"
                 ORDER BY Wr.Code DESC
            ";

            return sql;
        }

        public static string GetWageRulingPersonnelInfoSql() 
        {
            var sql = @"
                SELECT TOP 1 PersonnelCode = P.Code
	                  ,NationalCode = Tf.CodeMelli
                      ,BirthDate = Tf.BirthDate
                      ,PersonnelName = Tf.Name 
	                  ,BirthPlace = P.BirthPlace
                      ,FatherName = P.FtName 
	                  ,CASE WHEN Tf.PassNo = -1 THEN '' END AS PassNo
                      ,P.PassRegPlace
                      ,P.PassNo
	                  ,Gender = CASE WHEN P.Sexuality = 1 THEN N'" + TextManager.GetInstance().Sir + @"'
                                     WHEN P.Sexuality = 2 THEN N'" + TextManager.GetInstance().Lady + @"'
                                END
                      ,PersonnelNumber = P.CodeMoadelPer
                  FROM TarafH Tf 
                  LEFT JOIN Ed_Personel P ON Tf.Code = P.Code  
                 WHERE P.Code = @PersonelCode 
            ";

            return sql;
        }

        /// <summary>
        /// The receipt calculation happens entirely inside Sp_Hd_CalculateFish. This batch only
        /// passes ruling, period, workshop, receipt type and rounding to it. The arguments are
        /// positional, so their order here must match the procedure's parameter order, and
        /// reordering them would silently feed values to the wrong parameters.
        /// </summary>
        public static string InsertWageReceiptSql()
        {
            var sql = @"
                EXECUTE Sp_Hd_CalculateFish 
                        @RulingCode
                       ,@YearMonth
                       ,@WorkshopCode
                       ,@ReceiptTypeCode
                       ,@Round
            ";

            return sql;
        }

        /// <summary>
        /// Deletion also goes through a stored procedure rather than a DELETE statement, so
        /// whatever cleanup it performs happens in the database.
        /// </summary>
        public static string DeleteWageReceiptSql()
        {
            var sql = @"EXECUTE Sp_Hd_DeleteFish @Code";

            return sql;
        }

        public static string GetWageReceiptListSql(long? costCenterCode, long? workshopCode, int? year, int? month)
        {
            var sql = @"
                SELECT R.Code
                      ,PersonnelName = P.Name
                      ,PersonnelCode = CodePersonel
                      ,CostCenterCode = CostCenter
                      ,CostCenterName = NameCostCenter
                      ,WorkshopCode = WorkShop
                      ,WorkshopName = NameWorkShop
                      ,TotalAmount
                      ,BaseAmount
                      ,BaseYearsAmount
                      ,ChildrensAmount
                      ,CouponAmount
                      ,HousingAmount
                      ,TransferAmount
                      ,BadWeatherAmount
                      ,BadWorkConditionAmount
                      ,WorkPlaceExtAmount
                      ,ExtWorkAmount
                      ,AbsorbAmount
                      ,AssistAmount
                      ,DeductionsAmount
                      ,AbsencePenaltyAmount
                      ,QtyDayWork
                      ,YearMonth
                      ,InsureAmountWork
                      ,InsureAmountPer
                      ,TaxAssignedAmount
                      ,TaxAmount
                      ,InsurAssignedAmount
                      ,EtcExtAmount1
                      ,EtcExtAmount2
                      ,EtcExtAmount3
                      ,EtcExtAmount4
                      ,EtcExtAmount5
                      ,EtcExtAmount6
                      ,EtcExtAmount7
                      ,EtcExtAmount8
                      ,EtcExtAmount11
                      ,EtcExtAmount12
                      ,RewardAmount
                      ,ShiftWorkAmount
                      ,UnemploymentInsureAmount
                      ,HousingPayment
                      ,QtySickLeave
                      ,RoundAmount
                      ,LastMonthRoundAmount
                      ,CreditorAmount
                      ,TripAmount
                      ,LoanInstallment
                      ,MissionAmount
                      ,AbsenceDays
                      ,InsureMoainCode = CodeMoainCompanyInsure
                      ,InsureTafsilCode = CodeTasfzilCompanyInsure
                      ,PersonnelTafsilCode = R.Hesab_No
                      ,WorkshopTafsilCode = AccDlCode
                      ,CostCenterTafsilCode = CodeTafzil
                  FROM V_Hd_WageRecipt R
                 INNER JOIN TarafH P On P.Code=R.CodePersonel 
                 WHERE 1=1
                 "+(costCenterCode.HasValue ? "AND CostCenter = @CostCenterCode" :"")+@"
                 "+(workshopCode.HasValue ? "AND WorkShop = @WorkShopCode" :"")+@"
                 "+(year.HasValue && !month.HasValue ? "AND SubString(cast(YearMonth as nvarchar),1,4) = @Year" :"")+@"
                 "+(!year.HasValue && month.HasValue ? "AND SubString(cast(YearMonth as nvarchar),5,2) = @Month" :"")+@"
                 "+(year.HasValue && month.HasValue ? "AND YearMonth = @YearMonth" :"")+@"
            ";

            return sql;
        }

        /// <summary>
        /// RANK() numbers each person's rulings by latest ActiveDate, with the higher Code breaking
        /// ties, and only rank 1 survives, which leaves one current ruling per person. Of two
        /// rulings with the same active date, codes 5 and 7, code 7 is kept. With yearMonth set,
        /// rulings that already have a receipt in Hd_WageRecipt for that month are excluded,
        /// leaving the people still to be paid. The outer Code comes from R.*, so it is the ruling
        /// code.
        /// </summary>
        public static string GetPersonnelByWageRulingListSql(int? yearMonth, long? costCenterCode, long? workshopCode) 
        {
            var sql = @"
                SELECT * 
                  FROM 
				  ( 
				    SELECT R.*
                          ,RankA = RANK() OVER(PARTITION BY r.CodePersonel ORDER BY R.activedate DESC, R.Code DESC)
                          ,RulingCode = R.Code
                          ,PersonnelName = P.Name
                          ,PersonnelCode = CodePersonel
                          ,CostCenterName = NameCostCenter
                          ,CostCenterCode = CostCenter
                          ,WorkshopName = NameWorkshop
                          ,WorkshopCode = WorkShop
				      FROM V_Hd_WageRuling R 
                      INNER JOIN TarafH P On P.Code=R.CodePersonel
                  )T 
	             WHERE RankA = 1
	             "+(yearMonth.HasValue ? "AND Code NOT IN (SELECT RulingCode FROM Hd_WageRecipt WHERE YearMonth = @YearMonth)" :"")+@"
                 "+(costCenterCode.HasValue ? "AND CostCenter = @CostCenterCode" :"")+@"
                 "+(workshopCode.HasValue ? "AND WorkShop = @WorkShopCode" :"");

            return sql;
        }

        public static string InsertSummaryFormSql(int detailsCount)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(@"
                DECLARE @MaxCode bigint
                INSERT INTO Hd_Summery
                           (Name
                           ,YearMonth
                           ,State
                           ,[Description]
                           ,SummeryType)
                     VALUES
                           (@Name
                           ,@YearMonth
                           ,1
                           ,@Description
                           ,@Type)
                SET @MaxCode = SCOPE_IDENTITY()
            ");

            // Each detail uses index-suffixed parameters, so detailsCount 3 expects @ReceiptCode0
            // to @ReceiptCode2 plus matching TotalAmount, PersonnelName and WorkshopCode
            // parameters: twelve in all, besides @Name, @YearMonth, @Description and @Type. A
            // count of zero or less runs no iteration and inserts only the header.
            for (int i = 0; i < detailsCount; i++)
            {
                sql.Append($@"
                    INSERT INTO Hd_SummeryDetail
                               (CodeSummery
                               ,CodeRecipt
                               ,TotalPayment
                               ,Name
                               ,CodeWorkShop)
                         VALUES
                               (@MaxCode
                               ,@ReceiptCode{i}
                               ,@TotalAmount{i}
                               ,@PersonnelName{i}
                               ,@WorkshopCode{i})
                ");
            }

            // The leading space keeps SELECT apart from the preceding text. The batch's final
            // result is the new summary code.
            sql.Append(" SELECT @MaxCode");
            return sql.ToString();
        }

        public static string UpdateSummaryFormSql(int detailsCount)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(@"
                UPDATE Hd_Summery
                   SET Name = @Name
                      ,YearMonth = @YearMonth
                      ,[Description] = @Description
                      ,SummeryType = @Type
                 WHERE Code = @Code
                DELETE FROM Hd_SummeryDetail 
                      WHERE CodeSummery = @Code 
            ");

            // The parent key here is the bound @Code of the existing summary rather than a
            // generated value.
            for (int i = 0; i < detailsCount; i++)
            {
                sql.Append($@"
                    INSERT INTO Hd_SummeryDetail
                               (CodeSummery
                               ,CodeRecipt
                               ,TotalPayment
                               ,Name
                               ,CodeWorkShop)
                         VALUES
                              (@Code
                              ,@ReceiptCode{i}
                              ,@TotalAmount{i}
                              ,@PersonnelName{i}
                              ,@WorkshopCode{i})
                ");
            }

            return sql.ToString();
        }

        public static string DeleteSummaryFormSql()
        {
            var sql = @"
                DELETE FROM Hd_SummeryDetail 
                      WHERE CodeSummery = @SummaryFormCode
                DELETE FROM Hd_Summery 
                      WHERE Code = @SummaryFormCode
            ";

            return sql;
        }

        /// <summary>
        /// Splits YearMonth into text parts: characters 1 to 4 become Year and characters 5 and 6
        /// become Month. 123456 gives '1234' and '56', returned as strings, not numbers.
        /// </summary>
        public static string GetSummaryFormSql() 
        {
            var sql = @"
                SELECT Code
                      ,Name
                      ,Year = SUBSTRING(cast(YearMonth as nvarchar),1,4)
                      ,Month = SUBSTRING(cast(YearMonth as nvarchar),5,2)
                      ,Description
                      ,Type = SummeryType
                  FROM Hd_Summery
                 WHERE Code = @Code
            ";

            return sql;
        }

        /// <summary>
        /// The aliases ReceiptCode, TotalAmount, PersonnelName and WorkshopCode match the parameter
        /// stems that InsertSummaryFormSql and UpdateSummaryFormSql index, so a caller can map the
        /// rows straight back into those parameters.
        /// </summary>
        public static string GetSummaryFormDetailsSql()
        {
            var sql = @"
                SELECT Code
                      ,ReceiptCode = CodeRecipt
                      ,TotalAmount = TotalPayment
                      ,PersonnelName = Name
                      ,WorkshopCode = CodeWorkshop
                  FROM Hd_SummeryDetail
                 WHERE CodeSummery = @Code
            ";

            return sql;
        }

        /// <summary>
        /// The INNER JOIN with the grouped count means a summary with no detail rows does not
        /// appear in this list. A summary with three detail rows shows ReceiptCount 3. SummeryType
        /// 1 and 2 map to fixed labels, and any other value gives ''. CodeAccDoc and SalMali are
        /// read here but written by no statement in this class.
        /// </summary>
        public static string GetSummaryFormListSql()
        {
            var sql = @"
                SELECT S.Code
                      ,S.Name
                      ,YearMonth
                      ,Description
                      ,AccDocumentCode = CodeAccDoc
                      ,FinancialYear = SalMali
                      ,Type = SummeryType
                      ,ReceiptCount = Dt.ReceiptCount
                      ,TypeName = CASE 
                                      WHEN SummeryType = 1 THEN N'بیمه'
                                      WHEN SummeryType = 2 THEN N'مالیات'
                                      ELSE ''
                                  END  
                  FROM Hd_Summery S
                 INNER JOIN (
                             SELECT CodeSummery
                                   ,ReceiptCount = COUNT(*)
                               FROM Hd_SummeryDetail
                              GROUP By CodeSummery
                            ) Dt ON Dt.CodeSummery = S.Code
            ";

            return sql;
        }

        /// <summary>
        /// Reads the receipts listed in the summary's details from V_Hd_WageRecipt. PaymentType,
        /// both currency columns and CurrencyExchangeAmount are fixed constants on every row.
        /// StartWorker appends '01' to the YearMonth text, so 123456 becomes '12345601'.
        /// </summary>
        public static string GetSummaryFormTaxListSql()
        {
            var sql = @"
                SELECT PersonnelState = wr.EmployeeState
                      ,ReceiptCode = wr.Code
                      ,EndWorker = wr.FinishDate
                      ,NationalCode = t.CodeMelli
                      ,wr.QtyDayWork
                      ,PaymentType = 1
                      ,CurrencyType1 = 85
                      ,TypeCourreny1 = 85
                      ,StartWorker = CONVERT(varchar(10),wr.YearMonth) + '01'
                      ,wr.TotalAmount
                      ,wr.TotalPrice
                      ,wr.HousingAmount
                      ,wr.ExtWorkAmount
                      ,wr.TotalIncPrice
                      ,wr.TotalDecPrice
                      ,wr.RewardAmount
                      ,wr.TaxAmount
                      ,CurrencyExchangeAmount = 1
                  FROM V_Hd_WageRecipt Wr
                 INNER JOIN TarafH T ON Wr.CodePersonel = T.code
                 WHERE Wr.Code IN(
                                  SELECT CodeRecipt 
                                    FROM Hd_SummeryDetail 
                                   WHERE CodeSummery = @SummaryFormCode
                                 )
            ";

            return sql;
        }

        /// <summary>
        /// The INNER JOINs require the receipt's ruling, Ed_Personel record, ruling type, contract
        /// type, cost center and education to exist. A receipt missing any of them drops out. City
        /// and position are LEFT JOINed and may come back NULL. Nationality, DataType and Country
        /// are constant columns, and CostCenterState is the same TextManager text on every row.
        /// </summary>
        public static string GetSummaryFormPersonnelListSql()
        {
            var sql = @"
                SELECT Nationality = 1
                      ,DataType = 1
                      ,NationalCode = T.CodeMelli
                      ,t.Name
                      ,Country = 103
                      ,EducationName = Ed.Name
                      ,EducationCode = wru.Education
                      ,PositionName = Op.Name
                      ,P.InsureNo
                      ,PostalCode = T.CodePosti
                      ,t.Address
                      ,StartDateLocal =wru.ActiveDate
                      ,CostCenterCityName = s.Name
                      ,ContractTypeName = Ct.Name 
                      ,MobileNo = T.MobileNo
                      ,ContractTypeCode = wru.ContractType
                      ,PersonnelStateCode = wr.EmployeeState
                      ,CostCenterState = N'" + TextManager.GetInstance().Normal + @"'
                      ,RulingDescription = Ty.Description
                  FROM V_Hd_WageRecipt as wr
                 INNER JOIN [dbo].[TarafH] as t on wr.CodePersonel = t.code
                 INNER JOIN Hd_WageRuling as wru on wr.RulingCode = wru.Code
                 INNER JOIN Ed_Personel as p on p.Code = wr.CodePersonel
                 INNER JOIN Hd_TypesRuling as ty on ty.Code = wru.CodeTypeRuling
                 INNER JOIN Hd_ContractTypes as ct on ct.Code = wru.ContractType
                 INNER JOIN HD_CostCenter as c on c.Code = wru.CostCenter
                 INNER JOIN HD_Education Ed ON Ed.Code = wru.Education
                  LEFT JOIN Gn_Shahr as s on s.Code = c.CityId
                  LEFT JOIN HD_OrganizationalPosition as Op on Op.Code = wru.Position
                 WHERE Wr.Code IN(
                                  SELECT CodeRecipt 
                                    FROM Hd_SummeryDetail 
                                   WHERE CodeSummery = @SummaryFormCode
                                 )
            ";

            return sql;
        }

        /// <summary>
        /// DSW_YY and DSW_MM use SUBSTRING from position 0 with length 5, which yields the first
        /// four characters, and then from position 5. So 123456 gives '1234' and '56'. DSW_FNAME
        /// falls back to T.Name when Fname is NULL. DSW_ROOZ returns 0 when either the amount or
        /// the day count is 0, which avoids a division by zero, so 3000 over 30 days gives 100.
        /// </summary>
        public static string GetDskWorSql()
        {
            // Sexuality 2 maps to the Female text, and any other value, including null, maps to
            // Male. This differs from the wage-ruling queries, where 1 maps to Sir, 2 maps to
            // Lady, and anything else gives null.
            var sql = @" 
                SELECT DSW_SEX = (CASE WHEN P.Sexuality = 2 THEN N'" + TextManager.GetInstance().Female + @"' ELSE N'" + TextManager.GetInstance().Male + @"' END) 
                      ,DSW_FNAME = ISNULL(T.Fname,T.Name)
                      ,DSW_LNAME = T.Famil 
                      ,DSW_DNAME = p.FtName
                      ,DSW_ID = vW.WorkShop
                      ,DSW_YY = SUBSTRING(CAST(YearMonth as varchar(10)),0,5)
                      ,DSW_MM = SUBSTRING(CAST(YearMonth as varchar(10)),5,4)
                      ,DSW_IDNO = P.PassNo
                      ,DSW_IDPLC = P.PassRegPlace 
                      ,DSW_BDATE = T.BirthDate
                      ,DSW_NAT = N'" + TextManager.GetInstance().Irani + @"' 
                      ,DSW_DD = vw.QtyDayWork
                      ,DSW_ROOZ = (CASE WHEN TotalAmount=0 THEN 0 WHEN QtyDayWork = 0 THEN 0 ELSE(TotalAmount/QtyDayWork) END)
                      ,DSW_MASH = Vw.TotalPrice 
                      ,PER_NATCOD = T.CodeMelli
                      ,DSW_ID1 = P.InsureNo
                      ,DSW_JOB = J.CodeInsur
                      ,DSW_OCP = J.Name
                  FROM V_Hd_WageRecipt VW 
                 INNER JOIN Ed_Personel P ON VW.CodePersonel = P.Code  
                 INNER JOIN TarafH T ON P.Code = T.Code
                 INNER JOIN Hd_WageRuling R ON Vw.RulingCode = R.Code
                 INNER JOIN Hd_InsurJobs J ON J.Code = R.CodeJob
                 WHERE VW.Code IN (
                                   SELECT CodeRecipt 
                                     FROM Hd_SummeryDetail 
                                    WHERE CodeSummery = @SummaryFormCode
                                  )
            ";

            return sql;
        }

        /// <summary>
        /// Produces one row per workshop, responsible person, address and YearMonth among the
        /// summary's receipts. DSK_TROOZ sums each receipt's daily rate, where NULLIF turns zero
        /// days into NULL and COALESCE turns the resulting NULL into 0. Receipts of 3000 over 30
        /// days and 2000 over 0 days give 100 + 0 = 100, with DSK_TMAH 5000 and DSK_NUM 2. DSK_RATE
        /// and DSK_PRATE are constant columns.
        /// </summary>
        public static string GetDskKarSql()
        {
            var sql = @" 
                SELECT DSK_BIC = SUM(UnemploymentInsureAmount)
                      ,DSK_TKOSO = SUM(InsureAmountWork)
                      ,DSK_TBIME = SUM(InsureAmountPer)
                      ,DSK_ID = WorkShop 
                      ,DSK_NAME = NameWorkShop
                      ,DSK_FARM = P.Name
                      ,DSK_TDD = SUM(QtyDayWork) 
                      ,DSK_YY = SUBSTRING(CAST(YearMonth as varchar(10)),0,5)
                      ,DSK_MM = SUBSTRING(CAST(YearMonth as varchar(10)),5,4)
                      ,DSK_ADRS = R.address
                      ,DSK_TROOZ = SUM((CASE WHEN TotalAmount=0 THEN 0 ELSE(COALESCE(TotalAmount / NULLIF(QtyDayWork,0), 0)) END))
                      ,DSK_TMAH = SUM((CASE WHEN TotalAmount=0 THEN 0 ELSE(TotalAmount) END))
                      ,DSK_NUM = COUNT(R.Code)
                      ,DSK_RATE = 23
                      ,DSK_PRATE = 0
                  FROM V_Hd_WageRecipt R
                 INNER JOIN HD_Workshop W ON W.Code= R.WorkShop
                 INNER JOIN TarafH P ON P.Code=W.Responsible 
                 WHERE R.Code IN (
                                SELECT CodeRecipt 
                                  FROM Hd_SummeryDetail 
                                 WHERE CodeSummery = @SummaryFormCode
                               ) 
                 GROUP BY NameWorkShop,P.Name,R.address,YearMonth,WorkShop
            ";

            return sql;
        }
        
        /// <summary>
        /// Returns one row per receipt in the summary, with its amount and the person's AccountNo
        /// from Ed_Personel. The INNER JOIN drops receipts whose person has no Ed_Personel record.
        /// </summary>
        public static string GetSummaryFormBankDiskSql()
        {
            var sql = @"
                SELECT w.TotalAmount
                      ,p.AccountNo 
                      ,ReceiptCode = w.Code
                      ,PersonnelCode = w.CodePersonel 
                  FROM V_Hd_WageRecipt W 
                 INNER JOIN Ed_Personel P ON P.Code = W.CodePersonel 
                 WHERE W.Code IN (
                                  SELECT CodeRecipt 
                                    FROM Hd_SummeryDetail 
                                   WHERE CodeSummery = @SummaryFormCode
                                 )
            ";

            return sql;
        }

        /// <summary>
        /// Exposes Description as Name. Hd_TypesRuling is the table the ruling queries join as Tr
        /// or ty through CodeTypeRuling.
        /// </summary>
        public static string GetWageTypeListSql()
        {
            var sql = @"
                SELECT Code
                      ,Name = Description 
                  FROM Hd_TypesRuling
            ";

            return sql;
        }
    }
}
