/*
 * Builds T-SQL command text for the user, role, alarm, backup, customer, currency, report, branch
 * and log screens. Every method only returns a string and never runs it. Many statements name
 * parameters such as @Code or @UserCode, which the caller must bind when it executes the text.
 * Other values, such as the current year, branch and user code, are read from
 * ConstManager.LoginInfo and written straight into the text, so those methods need a login in
 * place before they are called. Methods that emit numbered parameters in loops fix an index scheme
 * that the caller has to mirror, and ChangeYearSql appends the text from GetKeyValueSql.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;

namespace RalroZo.Dal
{
    /// <summary>
    /// Holds no fields. The only outside inputs are the arguments, ConstManager.LoginInfo,
    /// TextManager labels and the application clock, so building the same text twice with the same
    /// inputs gives the same string.
    /// </summary>
    public static class GeneralQuery
    {
        #region Get_List

        /// <summary>
        /// The shData text is placed raw inside IN(...), so the caller must pass a comma-separated
        /// list that is already valid SQL. The systemType value is passed through CodeStringDotNet
        /// and QuotedNullIf three times, which makes the S55, S2 and M joins all filter on the same
        /// type. The webOnly flag picks one of two fixed S1.C pairs. The sqlWhere text is appended
        /// right after that condition, so it must be empty or start with its own AND/OR.
        /// </summary>
        public static string GetSystemTaskSql(string shData, string systemType, bool webOnly, string sqlWhere = "")
        {
            // The joins form two inner-join chains: S4 to S55 to S2 to S1, and S4 to M (on EA) to
            // Gr to Sy. A task row is dropped whenever any link in either chain is missing or its
            // type value does not match.
            string sql = @"
                SELECT CodeSystem=S1.C
                      ,S1_D = S1.D
                      ,L1_Code = Gr.G
                      ,L1_Name = Sy.A
                      ,L2_Name = Gr.A
                      ,Task_Ename = M.EA
                      ,Task_Fname = M.FA
                      ,L2_code = Gr.c
                      ,Order_task = M.D
                      ,m.Code_S5
                      ,M_Ea = M.EA
                      ,M_FA = M.FA
                      ,M_Z = M.Z
                      ,S2_K = S2.k
                      ,S2_c = S2.c
                      ,S2_M = S2.M
                      ,S2_A = S2.A
                      ,S2_T = S2.T
                      ,S2_Z = S2.Z
                      ,S4_d = S4.D 
                 FROM [ValtelixPlusExtDbApp]..Gn_Sys4 S4 
                 INNER JOIN [ValtelixPlusExtDbApp]..Gn_Sys5 S55 ON S55.G = S4.AG 
                                                             AND S4.G = S55.C 
                                                             AND S55.T = " + systemType.CodeStringDotNet().QuotedNullIf("null") + @" 
                 INNER JOIN [ValtelixPlusExtDbApp]..Gn_Sys2 S2 ON S2.c = S55.G 
                                                            AND S2.T = " + systemType.CodeStringDotNet().QuotedNullIf("null") + @" 
                 INNER JOIN [ValtelixPlusExtDbApp]..Gn_Sys1 S1 ON S1.c = S2.M 
                 INNER JOIN [ValtelixPlusExtDbApp]..Gn_Task_M M ON M.EA = S4.EA 
                                                             AND M.T = " + systemType.CodeStringDotNet().QuotedNullIf("null") + @" 
                 INNER JOIN [ValtelixPlusExtDbApp]..Gn_Sys5 Gr ON Gr.C = M.Code_S5 
                 INNER JOIN [ValtelixPlusExtDbApp]..Gn_Sys2 Sy ON Sy.c = Gr.G 
                 WHERE Ag IN (" + shData + @")
                   " + (webOnly ? "AND  S1.C IN(300,400) " : "AND S1.C IN(200,500) ") + sqlWhere + @"
            ";

            // Placing the ORDER BY outside a derived table means it always follows whatever
            // sqlWhere appended to the inner text. Rows come sorted by S1_D, then S2_K, then S4_d.
            sql = " SELECT * FROM (" + sql + ")T ORDER BY S1_D, S2_K, S4_d";

            return sql;
        }

        public static string GetUserAccessFormNameSql()
        {
            string sql = @"  
                SELECT DISTINCT Li.FormName 
                  FROM Gn_Rols Ro 
                 INNER JOIN Gn_RolsUsers Ru ON Ru.CodeRols = Ro.Code 
                 INNER JOIN Gn_RolLimits Li ON Li.coderol = Ro.Code 
                                           AND Li.TypeCode = 1 
                 INNER JOIN Gn_Rols Rs ON Rs.Code = Li.CodeRol 
                 WHERE ISNULL(Rs.IsWebRol,0) = 1 
                   AND Ru.CodeUser = @UserCode 
            ";

            return sql;
        }

        /// <summary>
        /// بدست آوردن مبلغ خرید و فروش به تفکیک ماه جاری برای نمایش در نمودار خلاصه گزارشات در صفحه تاییدیه ها
        /// </summary>
        /// <param name="isPersianDate">تاریخ شمسی یا میلادی</param>
        /// <returns></returns>
        public static string GetSqlChartMain(bool isPersianDate = true)
        {
            // Both values come from the login object without a null check, so this method needs an
            // active login.
            long currentYear = ConstManager.LoginInfo.CurrentYear;
            // The branch code is nullable. In all three subqueries below, the @BranchCode filter
            // is emitted only when the code is positive, and then the caller must bind
            // @BranchCode.
            long? branchCode = ConstManager.LoginInfo.BranchCode;
            // Fn_ParseText2Table turns the twelve month codes into rows, so every month appears
            // even with no data, and the LEFT JOINs plus ISNULL turn missing months into zeros. In
            // the Shamsi branch the month key is the two characters at position 6 of the stored
            // date text. The Gregorian branch pads DATEPART(m) with RIGHT('0'+...,2), so month 3
            // becomes '03' and matches the codes. Hs sums ledger debit and credit for the current
            // year. Tmp gives monthly sales, where CodeMoadel 10 is subtracted, and cost as item
            // average purchase price times quantity sold.
            string sql = $@" 
                SELECT [{TextManager.GetInstance().Month}] = {(isPersianDate ? "[dbo].[FN_GN_MonthNoToMonthNameShamsi](M.txt_value)" : " [dbo].[FN_GN_MonthNoToMonthNameMiladi](M.txt_value) ")}, 
                        CodeMonth = M.txt_value, 
                        [{TextManager.GetInstance().Income}] = (ISNULL(MablaghOut, 0) + ISNULL(MablaghbesHs, 0)) / 1000000 , 
                        [{TextManager.GetInstance().Cost}] = (ISNULL(Mablaghin, 0) + ISNULL(MablaghbedHs, 0)) / 1000000 ,          
                        mandeh = ((ISNULL(MablaghOut, 0) + ISNULL(MablaghbesHs, 0)) - (ISNULL(Mablaghin, 0) + ISNULL(MablaghbedHs, 0))) / 1000000 
                FROM dbo.Fn_ParseText2Table('01,02,03,04,05,06,07,08,09,10,11,12', ',') M 
                LEFT JOIN (SELECT mah = {(isPersianDate ? "SUBSTRING(Doc_Date, 6, 2)" : "RIGHT('0' + CAST(DATEPART(m, Doc_DateM) AS varchar), 2) ")},
                                    MablaghbedHs = ISNULL(SUM(Badahkar), 0),
                                    MablaghbesHs = ISNULL(SUM(Bastankar), 0)             
                            FROM TblDetail Dt             
                            INNER JOIN TblSanad Sn ON Sn.code = Dt.Sanad_No AND Sn.SalMali = Dt.SalMali             
                            INNER JOIN Tblmoain Mo ON Mo.Code = Dt.Moain_No            
                            INNER JOIN Tblkol Ko ON Ko.Code = Mo.CodeKol            
                            WHERE Dt.salmali = {currentYear} 
                            AND Ko.State IN(1, 2) 
                            AND Sn.SystemSanad NOT IN('Sale', 'Anbar') 
                            AND Sn.CodeSanadType IN(1, 2)
                            {(branchCode > 0 && branchCode != null ? "AND Sn.CodeOwnerShobeh = @BranchCode" : "")}
                            GROUP BY {(isPersianDate ? "SUBSTRING(Doc_Date, 6, 2)" : " RIGHT('0' + CAST(DATEPART(m ,Doc_DateM) AS varchar), 2) ")}
                            ) Hs ON Hs.mah = M.txt_value  
                LEFT JOIN (SELECT CodeMonth = KOut.codemah, 
                                    Mablaghin = ROUND(SUM(ISNULL(Ain.AvgPriceKh, 0) * KOut.QtyOut), 0), 
                                    MablaghOut = ROUND(SUM(KOut.SumFrosh), 0), 
                                    AvgPriceKh = SUM(Ain.AvgPriceKh) 
                            FROM (SELECT code_kala, 
                                        CodeMah = {(isPersianDate ? "SUBSTRING(datef, 6, 2) " : " RIGHT('0' + CAST( DATEPART(m, datem) AS varchar), 2) ")},
                                        SumFrosh = SUM(CASE WHEN Rz.CodeMoadel = 10 THEN -1 ELSE 1 END * (PriceRiz - PriceAmelDec + PriceAmelInc) * Zarib_Arz),  
                                        QtyOut = SUM(QtyMain)*-1  
                                    FROM v_RizFactorLight Rz 
                                    WHERE SalMali = {currentYear} AND Rz.CodeMoadel IN(1, 10) AND StateMojodi = 1 
                                    {(branchCode > 0 && branchCode != null ? "AND CodeOwnerShobeh = @BranchCode" : "")}
                                    GROUP BY code_kala,{(isPersianDate ? " SUBSTRING(datef, 6, 2)" : " RIGHT('0' + CAST( DATEPART(m ,datem) AS varchar), 2) ")}
                                ) KOut 
                            LEFT JOIN (SELECT code_kala, 
                                                AvgPriceKh = CASE WHEN SUM(QtyMain) = 0 THEN 0 
                                                                ELSE SUM(CASE WHEN Rz.CodeMoadel = 13 THEN -1 ELSE 1 END * (PriceRiz - PriceAmelDec + PriceAmelInc) * ISNULL(Rz.Zarib_Arz, 1)) / SUM(QtyMain) 
                                                            END 
                                        FROM v_RizFactorLight RZ                            
                                        WHERE SalMali = {currentYear} AND StateMojodi = 1 AND Rz.CodeMoadel IN(2, 4, 8, 11, 12, 13) 
                                        {(branchCode > 0 && branchCode != null ? "AND CodeOwnerShobeh = @BranchCode" : "")}
                                        GROUP BY code_kala 
                                        )Ain ON Ain.Code_kala = KOut.Code_kala   
                            GROUP BY KOut.codemah 
                            )Tmp ON Tmp.CodeMonth = M.txt_value 
                ORDER BY M.txt_value ";
            // Each row holds a localized month name, CodeMonth, then Income, Cost and mandeh
            // (Income minus Cost), each divided by 1000000. For example, sales of 2,000,000 plus
            // ledger credit of 1,000,000 show as 3. The Ain subquery returns 0 as the average
            // price when an item's total purchase quantity is zero, which avoids a division by
            // zero.
            return sql;
        }

        /// <summary>
        /// بست آوردن لیست اصناف
        /// </summary>
        /// <returns></returns>
        public static string GetGuildListSql()
        {
            // Reads every guild row from the external database without a filter, returning only
            // Code and Name.
            var sql = $@" 
                SELECT Code
                      ,Name 
                  FROM [ValtelixPlusExtDbApp]..Gn_Asnaf 
            ";
            return sql;
        }

        /// <summary>
        /// بدست آوردن آواتار کاربر
        /// </summary>
        /// <returns></returns>
        public static string GetUserImageSql()
        {
            // The caller binds @Code to the user code. The WITH(NOLOCK) hint lets this read skip
            // shared locks on LUsers while other sessions write the picture.
            var sql = $@" 
                SELECT PicThumb 
                  FROM LUsers WITH(NOLOCK) 
                 WHERE UserCode = @Code
            ";
            return sql;
        }

        /// <summary>
        /// بدست آوردن لیست کاربران سامانه
        /// </summary>
        /// <param name="isActive">فعال یا غیر فعال</param>
        /// <param name="search">قسمت جستجو</param>
        /// <returns></returns>
        public static string GetUserListSql(bool isActive, string search)
        {
            // Starting the filter with an always-true term lets each optional condition below be
            // added with a plain AND.
            string filter = " 1=1";
            // AppTools.GetFilterCombo builds the search condition over the user code and user name
            // columns. Its result is wrapped in parentheses so that any OR inside it cannot loosen
            // the other conditions.
            if (search.IsNotEmpty())
                filter += " AND (" + AppTools.GetFilterCombo(search, "T1.UserCode", "T1.UserName") + ")";
            // When isActive is false, no activity test is added and both active and inactive users
            // are returned.
            if (isActive.ToBool())
                filter += " AND T1.IsActiveUser = 1";
            // Rows with State other than 1 are always excluded, whatever the other arguments are.
            filter += " AND T1.State = 1";
            // IsWebUserId is a bit that is 1 only when WebUserId is greater than zero. HasPicThumb
            // is 0 both for a NULL picture and for a zero-length one, so the list can flag avatars
            // without sending the image bytes.
            var sql = $@" 
                SELECT T1.*, 
                    Code = T1.UserCode, 
                    Name = T1.UserName,
                    IsWebUserId = CAST(CASE WHEN WebUserId > 0 THEN 1 ELSE 0 END AS bit), 
                    NameTarafH = T2.Name,
                    HasPicThumb = CASE WHEN T1.PicThumb IS NULL OR DATALENGTH(T1.PicThumb) = 0 THEN 0 ELSE 1 END 
                FROM Lusers T1 
                LEFT JOIN TarafH T2 ON T1.CodeTarafH = T2.Code
                WHERE ({filter})";

            // The branch restriction is added after the closing parenthesis of WHERE, so it is
            // ANDed with the whole filter. It applies only to non-admin users whose login has a
            // positive branch, and this is one of the few methods here that first checks LoginInfo
            // for null.
            if (ConstManager.LoginInfo != null && ConstManager.LoginInfo.BranchCode > 0 && !ConstManager.LoginInfo.IsAdminUser)
                sql += $" AND UserCode IN(SELECT CodeUser FROM Gn_ShobehUsers WHERE CodeShobeh = {ConstManager.LoginInfo.BranchCode})";

            return sql;
        }

        /// <summary>
        /// بدست آوردن مشخصات کاربر
        /// </summary>
        /// <returns></returns>
        public static string GetUserSql()
        {
            // Uses the same column shaping as GetUserListSql but for the single user bound to
            // @UserCode, with no State, activity or branch filter.
            string sql = $@" 
                SELECT T1.*
                      ,Code = T1.UserCode
                      ,Name = T1.UserName
                      ,IsWebUserId = CAST(CASE WHEN WebUserId > 0 THEN 1 ELSE 0 END AS bit)
                      ,NameTarafH = T2.Name
                      ,HasPicThumb = CASE 
                                         WHEN T1.PicThumb IS NULL OR DATALENGTH(T1.PicThumb) = 0 THEN 0 
                                         ELSE 1 
                                     END 
                  FROM Lusers T1 
                  LEFT JOIN TarafH T2 ON T1.CodeTarafH = T2.Code
                 WHERE T1.UserCode = @UserCode
            ";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور ثبت کاربر
        /// </summary>
        /// <returns></returns>
        public static string AddUserSql(long userCode, bool isRabetValtelix, List<CheckedModel> roleList, bool isNullPicThumb)
        {
            // A positive userCode is used as the key, and otherwise the next key is
            // MAX(UserCode)+1. For example, existing codes up to 7 give 8, and an empty table
            // gives 1. The closing SELECT returns @MaxCode so the caller learns the code that was
            // used. The PicThumb value is NULL when isNullPicThumb is true, and otherwise the
            // caller must bind @PicThumb.
            var sbSql = new StringBuilder();
            sbSql.Append($@"
                DECLARE @MaxCode bigint 
                SET @MaxCode = {(userCode > 0 ? userCode.ToString() : "(SELECT ISNULL(MAX(UserCode),0)+1 FROM LUsers)")}
                INSERT INTO LUsers 
                           (UserCode
                           ,UserName
                           ,PassWord
                           ,Reg_DateM
                           ,Tozihat  
                           ,IsAdminUser
                           ,IsActiveUser
                           ,UserTelNo
                           ,CodeTarafH
                           ,UserEmail 
                           ,UserMobile
                           ,FourceChangePass
                           ,IsRabetValtelix
                           ,WebUserId
                           ,PicThumb) 
                     VALUES
                           (@MaxCode
                           ,@UserName
                           ,@PassWord
                           ,GETDATE()
                           ,@Tozihat
                           ,@IsAdminUser
                           ,@IsActiveUser
                           ,@UserTelNo
                           ,@CodeTarafH
                           ,@UserEmail 
                           ,@UserMobile
                           ,@FourceChangePass
                           ,@IsRabetValtelix
                           ,@WebUserId
                           ,{(isNullPicThumb ? "NULL" : "@PicThumb")})
            ");

            // After this batch, only the newly written user can keep IsRabetValtelix set, because
            // every other user's flag is reset to 0.
            if (isRabetValtelix)
                sbSql.Append($@" 
                    UPDATE LUsers 
                       SET IsRabetValtelix = 0 
                     WHERE UserCode <> @MaxCode
                ");

            // Removing the user's existing role links first means that reusing an existing
            // userCode replaces its roles instead of adding duplicates.
            sbSql.Append($@" 
                DELETE FROM Gn_RolsUsers 
                      WHERE CodeUser = @MaxCode
            ");

            // Only the list's count is used here. The caller must bind @Role0 through @Role{n-1},
            // zero-based, in the same order. An empty list leaves the user with no roles.
            for (int i = 0; i < roleList.Count; i++)
            {
                sbSql.Append($@" 
                    INSERT INTO Gn_RolsUsers
                               (CodeRols
                               ,CodeUser) 
                        VALUES
                               (@Role{i}
                               ,@MaxCode)
                ");
            }

            // When the logged-in user works under a branch, the new user is linked to that branch
            // and marked as default. LoginInfo is read without a null check here.
            if (ConstManager.LoginInfo.BranchCode > 0)
                sbSql.Append($@" 
                    INSERT INTO Gn_ShobehUsers
                               (CodeShobeh
                               ,CodeUser
                               ,IsDefault) 
                         VALUES
                               ({ConstManager.LoginInfo.BranchCode}
                               ,@MaxCode
                               ,1)
                ");
            // The final SELECT is the batch's result set, so the caller reads the assigned user
            // code from it.
            sbSql.Append(" SELECT @MaxCode");
            var sql = sbSql.ToString();
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور ویرایش کاربر
        /// </summary>
        /// <returns></returns>
        public static string UpdateUserSql(bool isCloud, long webUserId, bool isRabetValtelix, int roleCount, bool isNullPicThumb)
        {
            // UserName is not part of the SET list, so it cannot change through this statement.
            // WebUserId is written only for cloud setups with a positive webUserId, in which case
            // @WebUserId must be bound. When isRabetValtelix is true, a second UPDATE clears that
            // flag on every other user, as AddUserSql does.
            var sbSql = new StringBuilder();
            sbSql.Append($@" 
                                 UPDATE LUsers 
                                 Set PicThumb = {(isNullPicThumb ? "NULL" : "@PicThumb")}
                                    ,PassWord = @PassWord 
                                    ,Tozihat  = @Tozihat 
                                    ,UserEmail = @UserEmail 
                                    ,CodeTarafH = @CodeTarafH 
                                    ,UserTelNo  = @UserTelNo 
                                    ,IsAdminUser = @IsAdminUser 
                                    ,IsActiveUser = @IsActiveUser 
                                    ,UserMobile = @UserMobile 
                                    ,FourceChangePass = @FourceChangePass 
                                    ,IsRabetValtelix = @IsRabetValtelix 
                                    {(isCloud && webUserId > 0 ? ",WebUserId = @WebUserId " : "")}
                                 WHERE UserCode = @UserCode 
                                 {(isRabetValtelix ? "UPDATE LUsers SET IsRabetValtelix = 0 WHERE UserCode <> @UserCode " : "")}");
            // All current role links of the user are deleted before the inserts below, so the
            // final set equals exactly the roles passed in.
            sbSql.Append($" Delete FROM Gn_RolsUsers WHERE CodeUser = @UserCode ");
            // Numbering here starts at 1: the caller binds @CodeRols1 through
            // @CodeRols{roleCount}. This differs from the zero-based @Role{i} names in AddUserSql.
            // A roleCount of 0 leaves the user with no roles.
            for (int i = 1; i <= roleCount; i++)
            {
                sbSql.Append(" INSERT INTO Gn_RolsUsers(CodeRols, CodeUser) VALUES(@CodeRols" + i.ToString() + ", @UserCode)");
            }
            var sql = sbSql.ToString();
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور حذف کاربر
        /// </summary>
        /// <returns></returns>
        public static string DeleteUserSql()
        {
            // Rows in every linked table shown (alarm seen marks, branch links, roles, warehouse,
            // cash box and petty cash links) are deleted before the LUsers row itself, all keyed
            // by the same @Code.
            var sql = $@" 
                DELETE Gn_AlarmSeen WHERE CodeUser = @Code
                DELETE Gn_ShobehUsers WHERE CodeUser = @Code
                DELETE Gn_RolsUsers WHERE CodeUser = @Code
                DELETE An_linkUserAnbar WHERE UserCode = @Code
                DELETE Trs_SandoghUsers WHERE CodeUser = @Code
                DELETE Khz_TankhahUser WHERE CodeUser = @Code
                DELETE LUsers WHERE UserCode = @Code";
            return sql;
        }

        /// <summary>
        /// بست آوردن دستور ذخیره آواتار کاربر
        /// </summary>
        /// <param name="isNullImage"></param>
        /// <returns></returns>
        public static string SaveUserImageSql(bool isNullImage)
        {
            // A true isNullImage clears the avatar. Otherwise the caller binds @Image with the new
            // picture bytes.
            var sql = $@" UPDATE LUsers SET PicThumb = {(isNullImage ? "NULL" : "@Image")} WHERE UserCode = @Code";
            return sql;
        }

        /// <summary>
        /// ریافت امضای کاربر
        /// </summary>
        /// <param name="isNullImage"></param>
        /// <returns></returns>
        public static string SaveUserSignSql(bool isNullImage)
        {
            // Works like SaveUserImageSql but writes the UserSign column, again taking the bytes
            // from @Image unless isNullImage is true.
            var sql = $@" UPDATE LUsers SET UserSign = {(isNullImage ? "NULL" : "@Image")} WHERE  UserCode = @Code";
            return sql;
        }

        /// <summary>
        /// بازیایی اطلاعات یک کاربر جهت ورود به سامانه
        /// </summary>
        /// <param name="userCode"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="domain"></param>
        /// <param name="isCas"></param>
        /// <returns></returns>
        public static string GetUserCodeSql(string userCode, string userName, string password, string domain, bool isCas)
        {
            // With isCas, the user is matched on SqlUserName, with single quotes in userName
            // doubled. Otherwise the user is matched on an active State and a UserCode converted
            // through ToLong(-1). Either way, the result brings the linked customer mobile number
            // and personnel code through LEFT JOINs, so missing links yield NULLs rather than
            // dropping the user.
            var sql = $@" 
                SELECT UserCode, UserName, IsAdminUser, PersonnelCode = Pr.Code, Lu.CodeTarafH, T.MobileNo, LoginType, SqlUserName 
                FROM GN_LUsers Lu  
                LEFT JOIN Th_TarafHesab T ON T.Code = Lu.CodeTarafH 
                LEFT JOIN ED_Personel Pr ON Pr.CodeTarafH = Lu.CodeTarafH 
                {(isCas ? "WHERE Lu.SqlUserName = '" + userName?.Replace("'", "''") + "'" : "WHERE Lu.State = 1 AND UserCode = " + userCode.ToLong(-1))}";
            // The password is compared as a binary literal only for non-CAS logins without a
            // domain. The regex passes hex digits through, so a password of A1B2 becomes 0xA1B2.
            // Any other value, and also null, leaves the bare literal 0x.
            if (!isCas && domain.IsEmpty())
                sql += $" AND AccessESR = 0x{(Regex.IsMatch(password ?? "", "^[0-9A-Fa-f]*$") ? password : "")}";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور تغیر رمزعبور کاربر
        /// </summary>
        /// <returns></returns>
        public static string ChangeUserPasswordSql()
        {
            // Clearing FourceChangePass together with the new @Password stops the forced-change
            // prompt once the user has chosen a password.
            var sql = $@" UPDATE LUsers SET Password = @Password, FourceChangePass = 0 WHERE UserCode = @Code ";
            return sql;
        }

        /// <summary>
        /// بدست آوردن لیست نقش های کاربری سامانه
        /// </summary>
        /// <returns></returns>
        public static string GetRoleListSql()
        {
            // Only web roles are listed. A NULL IsWebRol counts as 0, and Tozihat is returned
            // under the Summery alias used by the role screens.
            var sql = $@" 
                SELECT 
                    Code, 
                    Name, 
                    Summery=Tozihat, 
                    IsActive 
                FROM Gn_Rols 
                WHERE ISNULL(IsWebRol, 0) = 1";
            return sql;
        }

        /// <summary>
        /// درج نقش کاربری جدید
        /// </summary>
        /// <returns></returns>
        public static string InsertRoleSql()
        {
            // @Code is SET without a DECLARE, so the caller must pass it as a parameter and read
            // it back. Whatever it holds is overwritten with MAX(Code)+1, for example 10 when the
            // highest role code is 9. IsWebRol is always written as 1.
            string sql = $@" 
                SET @Code = (SELECT ISNULL(MAX(Code),0)+1 FROM Gn_Rols) 
                INSERT INTO Gn_Rols(code, Name, Tozihat, IsActive, IsWebRol)
                VALUES(@Code, @Name, @Summery, @IsActive, 1)";
            return sql;
        }

        /// <summary>
        /// به روزرسانی نقش کاربری
        /// </summary>
        /// <returns></returns>
        public static string UpdateRoleSql()
        {
            // Forcing IsWebRol to 1 keeps an edited role visible to the web-role queries above.
            string sql = $@" 
                UPDATE Gn_Rols 
                SET 
                    Name = @Name,
                    Tozihat = @Summery,
                    IsWebRol = 1,
                    IsActive = @IsActive
                WHERE Code = @Code ";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور حذف نقش کاربری
        /// </summary>
        /// <returns></returns>
        public static string DeleteRoleSql()
        {
            // The role's permission rows are deleted before the role. Links in Gn_RolsUsers are
            // not touched by this text.
            string sql = $@" 
                DELETE FROM Gn_RolLimits WHERE CodeRol = @Code
                DELETE FROM Gn_Rols WHERE Code = @Code";
            return sql;
        }

        /// <summary>
        /// بدست آوردن مجوزهای یک نقش کاربری
        /// </summary>
        /// <returns></returns>
        public static string GetRoleDetailSql()
        {
            // Returns one row per permission of the web role bound to @RoleCode, with the role's
            // own columns repeated on each row through Rs.*. A role with no permissions returns no
            // rows, because the join to Gn_RolLimits is an inner join.
            string sql = $@" 
                SELECT 
                    Rs.*, 
                    Li.ItemName,
                    FormName,
                    TypeCode,
                    Li.GroupName
                FROM Gn_Rols Ro 
                INNER JOIN Gn_RolLimits Li ON li.coderol = Ro.Code 
                INNER JOIN Gn_Rols Rs ON Rs.Code = Li.CodeRol 
                WHERE ISNULL(Rs.IsWebRol,0) = 1 
                AND Rs.Code = @RoleCode";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور ثبت مجوزهای نقش کاربری
        /// </summary>
        /// <returns></returns>
        public static string SetRoleDetailSql(long count)
        {
            // Replaces all permissions of @Code: the old rows are deleted, then count rows are
            // inserted from zero-based parameters @ItemName{i}, @TypeCode{i} and @FormName{i}.
            // GroupCode and Flag are always 0. A count of 0 only deletes. The trailing SELECT
            // returns @Code.
            var sbSql = new StringBuilder();
            sbSql.Append($" DELETE Gn_RolLimits WHERE CodeRol = @Code ");
            for (int i = 0; i < count; i++)
            {
                sbSql.Append($@" 
                    INSERT INTO Gn_RolLimits(CodeRol, ItemName, GroupCode, TypeCode, FormName, Flag)
                    VALUES(@Code, @ItemName{i}, 0, @TypeCode{i}, @FormName{i}, 0)");
            }
            sbSql.Append($" SELECT @Code ");
            var sql = sbSql.ToString();
            return sql;
        }

        /// <summary>
        /// بدست آوردن مجوزهای کاربری جاری
        /// </summary>
        /// <returns></returns>
        public static string GetUserRoleDetailList()
        {
            // Returns every permission with TypeCode other than 1 that the user bound to @Code
            // gets from any of their web roles. DISTINCT merges a permission that several roles
            // grant.
            string sql = $@" 
                SELECT DISTINCT Li.FormName,
                        Li.ItemName,
                        Li.TypeCode  
                FROM Gn_Rols Ro 
                INNER JOIN Gn_RolsUsers Ru ON Ru.CodeRols = Ro.Code 
                INNER JOIN Gn_RolLimits Li ON Li.coderol = Ro.Code AND Li.TypeCode <> 1 
                INNER JOIN Gn_Rols Rs ON Rs.Code = Li.CodeRol 
                WHERE ISNULL(Rs.IsWebRol,0) = 1 
                AND Ru.CodeUser = @Code";
            return sql;
        }

        /// <summary>
        /// بدست آوردن نقش های کاربری
        /// </summary>
        /// <returns></returns>
        public static string GetUserRoleListSql()
        {
            // Lists web roles plus the role with code 0, whatever that role's IsWebRol value.
            // Checked is 1 when a Gn_RolsUsers row links that role to @Code, so the screen can
            // tick the user's current roles.
            string sql = $@" 
                SELECT 
                    Code,
                    Name,
                    Checked = 
                            CASE 
                                WHEN EXISTS (SELECT * FROM Gn_RolsUsers WHERE CodeRols = R.Code AND CodeUser = @Code) THEN 1 
                                ELSE 0 
                            END 
                    FROM Gn_Rols R 
                    WHERE R.Code = 0 OR ISNULL(R.IsWebRol, 0) = 1";
            return sql;
        }

        /// <summary>
        /// دریافت اطلاعات جدول هشدارهای چک و اسناد بانکی که ایجاد شده اند
        /// </summary>
        /// <returns></returns>
        public static string GetChequeAlarmSql()
        {
            // The branch filter below is emitted into both cheque subqueries only for a positive
            // branch, and then @BranchCode must be bound.
            var branchCode = ConstManager.LoginInfo.BranchCode;
            // Name joins localized labels, the cheque number and the amount formatted by
            // FN_GN_NoToKamaStr. Received cheques come from HS_ChequeProps in states 1 or 6,
            // issued ones from CHAK in state 2, each matched by casting its code to varchar
            // against Key_values. Non-admin users see only alarms whose Receivers value is
            // 'AllUsers' or their user code. The window test joins date and time as text, so both
            // must use the same fixed-width layout for BETWEEN to follow time order.
            var sql = $@" 
                SELECT Am.code, 
                        Name = CASE WHEN Nz.code IS NOT NULL THEN N'" + TextManager.GetInstance().FundCheckWithNumber + @"' + ': ' + Nz.ChkNo + ' ' + N'" + TextManager.GetInstance().Price + @"' + ': ' + Dbo.FN_GN_NoToKamaStr(Nz.Mablagh) + ' ' + N'" + TextManager.GetInstance().Rial + @"' 
                                    WHEN Ot.Code IS NOT NULL THEN N'" + TextManager.GetInstance().PayCheckWithNumber + @"' + ': ' + CAST(Ot.Chk_No AS varchar) + ' ' + N'" + TextManager.GetInstance().Price + @"' + ': ' + Dbo.FN_GN_NoToKamaStr(Ot.Mablagh) + ' ' + N'" + TextManager.GetInstance().Rial + @"'
                                 	ELSE ISNULL(Am.Tozihat, N'" + TextManager.GetInstance().Other + $@"') END, 
                        IsPinned = ISNULL(IsPinned,0), 
                        IsSaw = CASE WHEN se.CodeAlarm IS NULL THEN 0 ELSE 1 END,
                        DateSarResid = ISNULL(Nz.DateSarResidM, Ot.Date_VosulM),
                        Code_Chek = ISNULL(Nz.Code,Ot.Code),   
                        Mablagh = ISNULL(Nz.Mablagh,Ot.Mablagh),
                        ChkNo = ISNULL(Nz.ChkNo,Ot.Chk_No),
                        Date_Sodor = ISNULL(Nz.DateDaryaft,Ot.Date_Sodor), 
                        IsDaryaft = CASE WHEN Nz.Code IS NOT NULL THEN 1 ELSE 0 END, 
                        TableName = CASE WHEN Nz.Code IS NOT NULL THEN 'HS_ChequeProps' 
                                        WHEN Ot.Code IS NOT NULL THEN 'CHAK' 
                                        WHEN Am.CodeAlarmer = 3 THEN 'Ticket'
                                        ELSE LastError END,
                        AlarmType = Am.CodeAlarmer,
                        KeyValues = Am.Key_values 
                FROM Gn_Alarm Am WITH(NOLOCK)
                INNER JOIN Gn_Alarmer Ar ON Ar.Code=Am.CodeAlarmer 
                LEFT JOIN (SELECT Ch.* 
                            FROM HS_ChequeProps Ch 
                            INNER JOIN v_Trs_LastState_ChekNz rz ON rz.Code_Check_Dar = ch.Code 
                            WHERE  CodeNoeAmaliyat IN (1,6)
                            {(branchCode > 0 && branchCode != null ? "AND Rz.CodeOwnerShobeh = @BranchCode" : "")}
                            )Nz ON CAST(Nz.Code AS VARCHAR) = Am.Key_values AND Am.TableName = N'HS_ChequeProps' 
                LEFT JOIN (SELECT Ch.* 
                            FROM CHAK Ch 
                            INNER JOIN v_Trs_LastState_Chek_Out rz ON rz.Code_Check_Par = ch.Code 
                            WHERE CodeNoeAmaliyat in (2)   
                            {(branchCode > 0 && branchCode != null ? "AND Rz.CodeOwnerShobeh = @BranchCode" : "")}
                            )Ot ON CAST(Ot.Code AS VARCHAR) = Am.Key_values AND Am.TableName = N'CHAK' 
                LEFT JOIN Gn_AlarmSeen se ON se.CodeAlarm = Am.Code 
                WHERE (1=1) 
                {(ConstManager.LoginInfo.IsAdminUser ? "" : "AND (Ar.Receivers = 'AllUsers' OR Ar.Receivers = " + ConstManager.LoginInfo.UserCode + ")")}
                AND (Nz.Code IS NOT NULL OR Ot.Code IS NOT NULL OR Am.LastError IS NOT NULL OR Am.CodeAlarmer = 3) 
                AND @FromDateLocal + ' ' + @FromTime BETWEEN Am.AzDate + ' ' + Am.AzTime AND Am.TaDate + ' ' + Am.TaTime ";
            // Rows are kept only when they match a cheque, carry a LastError, or are ticket alarms
            // (CodeAlarmer 3). For other rows, TableName falls back to the LastError text. IsSaw
            // is 1 when any Gn_AlarmSeen row exists for the alarm, because that join uses only the
            // alarm code.
            return sql;
        }

        ///<summary>
        /// بدست آوردن دستور ثبت اطلاعات یادآوری پرداخت/دریافت چک
        /// </summary>
        /// <param name="alarmDay"></param>
        /// <returns></returns>
        public static string InsertChequeAlarmSql(long alarmDay)
        {
            // Placeholder {0} receives the current user code and {1} receives alarmDay. The left
            // joins against existing Gn_Alarm keys keep only cheques that have no alarm yet under
            // the same TableName, so running this repeatedly does not duplicate alarms. The caller
            // binds @FromDateLocal, @ToDateLocal and @DateNow, and each alarm spans the whole day
            // from 00:00:00 to 23:59:59.
            var sql = string.Format(@" 
                                INSERT INTO Gn_Alarm
                                           (Code, 
                                            AzDate, 
                                            TaDate, 
                                            AzTime, 
                                            TaTime, 
                                            Tozihat,
                                            CodeUser, 
                                            CodeAlarmer,
                                            IsTelegram, 
                                            IsSms,  
                                            IsEmail, 
                                            IsMainForm, 
                                            TableName, 
                                            Key_values, 
                                            Every, 
                                            Dismissed) 
                                    SELECT (SELECT ISNULL(MAX(code),0) FROM Gn_Alarm ) + ROW_NUMBER() OVER (ORDER BY Date_PaygriM DESC),
                                                   Az_date = @FromDateLocal,
                                                   Ta_date = @ToDateLocal,
                                                   AzTime ='00:00:00', 
                                                   TaTime ='23:59:59', 
                                                   Tozihat = '',
                                                   CodeUser = {0},
                                                   CodeAlarmer = 1, 
                                                   IsTelegram = 0, 
                                                   IsSms = 0, 
                                                   IsEmail = 0, 
                                                   IsMainForm = 1, 
                                                   T.TableName, 
                                                   Key_values = code_chek , 
                                                   Every = 1, 
                                                   Dismissed = 0 
                                            FROM (SELECT CodeNoeAmaliyat, 
                                                         Nz.NameBank,
                                                         code_chek = Code_Check_Dar, 
                                                         TableName = N'HS_ChequeProps',
                                                         NameMahal, 
                                                         nameAmaliyat,
                                                         chek_in = 1,
                                                         ChkNo = CAST(Nz.ChkNo AS NVARCHAR), 
                                                         Nz.Date_PaygriM, 
                                                         Nz.Mablagh 
                                                  FROM v_Trs_LastState_ChekNz Nz 
                                                  INNER JOIN HS_ChequeProps Ch ON Ch.code = Nz.Code_Check_Dar 
                                                  LEFT JOIN (SELECT Key_values FROM Gn_Alarm WITH(NOLOCK) WHERE TableName = N'HS_ChequeProps' GROUP BY Key_values) Am 
                                                  ON Am.Key_values = CAST(Ch.Code AS VARCHAR) 
                                                  WHERE Am.Key_values IS NULL
                                                  UNION ALL 
                                                  SELECT CodeNoeAmaliyat,
                                                         NameMahal, 
                                                         code_chek = Code_Check_par,
                                                         TableName = N'CHAK',
                                                         NameMahal, 
                                                         nameAmaliyat,
                                                         chek_in = 0,
                                                         ChkNo = CAST(ChkNo AS NVARCHAR) , 
                                                         Date_PaygriM , 
                                                         Ot.Mablagh 
                                                  FROM v_Trs_LastState_Chek_Out Ot 
                                                  INNER JOIN CHAK Ch ON Ch.Code = Ot.Code_Check_par 
                                                  LEFT JOIN (SELECT Key_values FROM Gn_Alarm WITH(NOLOCK) WHERE TableName = N'CHAK' GROUP BY Key_values) Am 
                                                  ON Am.Key_values = CAST(Ch.Code AS VARCHAR) 
                                                  WHERE Am.Key_values IS NULL 
                                                 )T 
                                            WHERE CodeNoeAmaliyat IN(1,6,2) 
                                            AND (Date_PaygriM BETWEEN @DateNow AND DATEADD(d,{1},@DateNow)
                                           )", ConstManager.LoginInfo.UserCode, alarmDay);
            // New codes are the current MAX(code) plus ROW_NUMBER ordered by tracking date, latest
            // first. With a maximum of 40 and three due cheques, they get 41, 42 and 43. Only
            // cheques whose Date_PaygriM falls between @DateNow and alarmDay days later are added.
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور ثبت هشدار ورود اطلاعات
        /// </summary>
        /// <param name="rowCount"></param>
        /// <returns></returns>
        public static string InsertTicketAlarmSql(long rowCount)
        {
            // Emits one guarded block per row, numbered from 1 to rowCount, using @Id{i},
            // @Number{i}, @ResponseDate{i}, @Subject{i} and @Code{i}. @Code{i} is SET without a
            // DECLARE, so it must also be passed as a parameter. A rowCount of 0 produces an empty
            // string.
            var sbSql = new StringBuilder();
            for (int i = 1; i <= rowCount; i++)
            {
                // The key is Id, Number and ResponseDate joined with '|', so Id 12 and Number 3
                // give '12|3|' followed by the response date text. A row is inserted only when no
                // Ticket alarm has that key. Each block computes MAX(code)+1 right before its own
                // insert, so later rows in the batch see the codes taken by earlier ones.
                // CodeAlarmer 3 is the value GetChequeAlarmSql labels 'Ticket'.
                sbSql.Append(string.Format(@" 
                                     IF (SELECT COUNT(*) 
                                         FROM Gn_Alarm 
                                         WHERE Key_values = CAST(@Id{0} AS varchar) + '|' + CAST(@Number{1} AS varchar) + '|' + @ResponseDate{2} 
                                         AND TableName = N'Ticket') = 0 
                                     BEGIN 
                                     SET @Code{3} = (SELECT ISNULL(MAX(code),0)+1 FROM Gn_Alarm )
                                     INSERT INTO Gn_Alarm
                                                (Code,
                                                 AzDate,
                                                 TaDate,
                                                 AzTime,
                                                 TaTime,
                                                 Tozihat,
                                                 CodeUser,
                                                 Key_values,
                                                 TableName,
                                                 CodeAlarmer,
                                                 IsTelegram,
                                                 IsSms,
                                                 IsEmail,
                                                 IsMainForm,
                                                 Every,
                                                 Dismissed)
                                           VALUES
                                                (@Code{4},
                                                 @FromDateLocal,
                                                 @ToDateLocal,
                                                 '00:00:00',
                                                 '23:59:59',
                                                 @Subject{5},
                                                 {6},
                                                 CAST(@Id{7} AS varchar) + '|' + CAST(@Number{8} AS varchar) + '|' + @ResponseDate{9},
                                                 N'Ticket',
                                                 3,
                                                 0,
                                                 0,
                                                 0,
                                                 1,
                                                 1,
                                                 0) 
                                     END", i, i, i, i, i, i, ConstManager.LoginInfo.UserCode, i, i, i));
            }
            // All ten format slots receive the loop index, except slot 6, which receives the
            // current user code.
            var sql = sbSql.ToString();
            return sql;
        }

        /// <summary>
        /// دستور غیر فعال کردن یک هشدار
        /// </summary>
        /// <returns></returns>
        public static string DeactiveAlarmSql()
        {
            // Moves the alarm's end date and time to @ToDate and @ToTime. Once that point passes,
            // the alarm drops out of the BETWEEN window in GetChequeAlarmSql.
            var sql = " UPDATE Gn_Alarm SET TaDate = @ToDate,TaTime = @ToTime WHERE Code = @AlarmCode";
            return sql;
        }

        /// <summary>
        /// ثبت درج پیغام به عنوان دیده شده که موجب عدم نمایش مجدد آن در آینده می شود
        /// </summary>
        /// <returns></returns>
        public static string NotifySeenSql()
        {
            // The caller's data layer must expand @AlarmCodeList into a value list, because IN is
            // written here without parentheses. Only the current user's unpinned alarms that have
            // no Gn_AlarmSeen row yet are copied, so repeated calls add no duplicates and pinned
            // alarms keep showing as unseen.
            string sql = $@" 
                INSERT INTO Gn_AlarmSeen (CodeAlarm, CodeUser)
                SELECT 
                    Code, 
                    CodeUser 
                FROM Gn_Alarm 
                WHERE 
                    Code IN @AlarmCodeList 
                AND ISNULL(IsPinned,0) = 0   
                AND CodeUser = {ConstManager.LoginInfo.UserCode}
                AND Code NOT IN (SELECT CodeAlarm FROM Gn_AlarmSeen WHERE CodeAlarm IN @AlarmCodeList ) ";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور تنظیم اطلاع رسانی به صورت خوانده شده
        /// </summary>
        /// <returns></returns>
        public static string SetNotificationReadSql()
        {
            // Setting IsSeen to 1 removes the notice from GetNewsListSql, which keeps only rows
            // whose IsSeen is not 1.
            var sql = $@" UPDATE [ValtelixPlusExtDbApp]..Snc_NoticeCenter SET IsSeen = 1 WHERE Code = @Code";
            return sql;
        }

        /// <summary>
        /// ثبت حالت پیغام به عنوان پیغام چسبیده که همیشه نمایش داده شود
        /// </summary>
        /// <returns></returns>
        public static string NotifyPinnedSql()
        {
            // A pinned alarm is skipped by NotifySeenSql, so it stays on screen after the user
            // marks notices as seen.
            string sql = " UPDATE Gn_Alarm SET IsPinned = @IsPinned WHERE Code = @AlarmCode";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور بست آوردن لیست دیسک های تهیه پشتیبان
        /// </summary>
        /// <returns></returns>
        public static string GetAvailableMediaSql()
        {
            // Runs an extended stored procedure from the master database. The connection's login
            // needs the rights to execute it there.
            var sql = $@" EXEC master..xp_availablemedia 2";
            return sql;
        }

        /// <summary>
        /// بدست آوردن لیست نام های معتبر دیسک ریشه
        /// </summary>
        /// <returns></returns>
        public static string GetPathContentSql()
        {
            // The caller binds @Path with the folder to list. The procedure runs in master, like
            // the one in GetAvailableMediaSql.
            var sql = $@" EXEC master..xp_dirtree @Path,1,1";
            return sql;
        }

        /// <summary>
        /// درج یک پشتیبان گیری دستی
        /// </summary>
        /// <param name="extVersion"></param>
        /// <param name="backUpName"></param>
        /// <param name="isCompress"></param>
        /// <returns></returns>
        public static string AddManualBackUpSql(string extVersion, string backUpName, bool isCompress)
        {
            // With an empty backUpName, the file name is built on the server from 'BK_Dat_',
            // @DbName, the Farsi date with '/' replaced by '-', 'SqlServer' plus @ProductVersion,
            // a zero-padded time such as 09-05-03, and extVersion. A given name is used as is,
            // with single quotes doubled. The full path is @PathA followed directly by the name,
            // so @PathA must end with a folder separator. WITH INIT overwrites any backup sets
            // already in that file, and STATS = 10 reports progress every ten percent.
            var sql = $@" 
                DECLARE @path nvarchar(200), @path1 nvarchar(200) 
                DECLARE @DateN datetime, @S nvarchar(200) 
                SET @DateN = GETDATE()
                { (backUpName.IsEmpty() ? " \r\n                    SET @S = 'BK_Dat_' + @DbName + '_' + REPLACE(dbo.FarsiDate(@DateN),'/','-') + '_' + 'SqlServer' + @ProductVersion + '_' \r\n                            + Right('00' + CAST(DATEPART (hour  ,@DateN) as varchar),2) + '-' \r\n                            + Right('00' + CAST(DATEPART (minute,@DateN) as varchar),2) + '-' \r\n                            + Right('00' + CAST(DATEPART (second,@DateN) as varchar),2) + '-" + extVersion + ".BAK'" : " SET @S = '" + backUpName?.Replace("'", "''") + "' ") }
                SET @path = @PathA + @S 
                BACKUP DATABASE @DbName TO DISK = @path WITH INIT, 
                NOUNLOAD, NAME = N'Sahar Backup', NOSKIP, { (isCompress ? " COMPRESSION," : "") } STATS = 10, NOFORMAT ";
            return sql;
        }

        /// <summary>
        /// درج یک بازیابی از یک بک آپ موجود از پیش تعیین شده
        /// </summary>
        /// <param name="sqlDbName"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string RestoreManualBackUpSql(string sqlDbName, string path)
        {
            // The batch first switches to master so that its own session is not counted against
            // the target database. It then kills sessions connected to that database one by one,
            // lowest id first, and recounts after each kill, so sessions that connect meanwhile
            // are also removed before RESTORE. Sessions with id up to 50 are left alone, since SQL
            // Server keeps the low ids for system tasks. The closing USE wraps the name in
            // brackets after doubling any ']' in it.
            var sql = $@" 
                USE master 
                DECLARE @tmp1 integer, @tmp2 smallint, @Tmp3 nvarchar(100) 
                DECLARE @DBSName sysname, @Path nvarchar(100) 
                SET @Path = {path.QuotedNullIf("null")}
                SET @DbSname = {sqlDbName.QuotedNullIf("null")}
                SET @tmp1 = (SELECT count(*) FROM master..sysprocesses WHERE dbid = db_id(@DbSName) AND SpId > 50 )
                WHILE @tmp1 > 0
                BEGIN 
                SET @Tmp2= (SELECT MIN(spid) FROM master..sysprocesses WHERE dbid = db_id(@DbSName) AND SpId > 50 )
                SET @Tmp3 ='Kill '+ CAST(@tmp2 as nvarchar(10))
                EXEC (@Tmp3) 
                SET @tmp1 = (SELECT COUNT(*) FROM master..sysprocesses WHERE dbid = db_id(@DbSName) AND SpId > 50 )
                END 
                RESTORE DATABASE @DbSname FROM Disk=@Path 
                WITH REPLACE 
                USE [{sqlDbName?.Replace("]", "]]")}]";
            return sql;
        }

        /// <summary>
        /// بازگردانی یک پشتیبان گیری از پایگاه داده اطلاعات تکمیلی
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string RestoreExtDbSql(string path)
        {
            // FILE = 1 restores the first backup set in the file. Both logical files are moved
            // into the folder that holds the backup file, so a backup at folder\name.bak leaves
            // the new data and log files in that same folder. Single quotes in the path are
            // doubled before it is placed in the N'' literals.
            var sql = $@" 
                RESTORE DATABASE ValtelixPlusExtDbApp 
                FROM DISK = N'{path?.Replace("'", "''")}'
                WITH FILE = 1, 
                MOVE N'TalrozaExtDbApp_Data' TO N'{Path.GetDirectoryName(path)?.Replace("'", "''")}\ValtelixPlusExtDbApp.mdf',
                MOVE N'TalrozaExtDbApp_Log' TO N'{Path.GetDirectoryName(path)?.Replace("'", "''")}\ValtelixPlusExtDbApp.Ldf',
                NOUNLOAD, REPLACE, STATS = 10 ";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور بست آوردن خبرها
        /// </summary>
        /// <returns></returns>
        public static string GetNewsListSql()
        {
            // Returns notices not yet marked as seen. A NULL LockSerial or NameWebUser makes the
            // notice apply to everyone, and otherwise it must match the bound @LockSerial or
            // @Username.
            var sql = $@" 
                SELECT 
                    Code, 
                    Picture = ImagePic, 
                    Name = Subject, 
                    Body, 
                    WebLink,
                    RegDate = RegDateTime 
                FROM [ValtelixPlusExtDbApp]..Snc_NoticeCenter 
                WHERE ISNULL(IsSeen, 0) <> 1 
                AND (LockSerial IS NULL OR LockSerial = @LockSerial)
                AND (NameWebUser IS NULL OR NameWebUser = @Username)";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور بست آوردن خبرها
        /// </summary>
        /// <returns></returns>
        public static string GetBulletinListSql(bool getImage)
        {
            // Has no WHERE, so active and inactive bulletins of every period are returned. Passing
            // false for getImage returns Picture as NULL, which keeps the list light when icons
            // are not needed.
            var sql = $@" 
                SELECT 
                    Code, 
                    Name, 
                    Body, 
                    WebLink, 
                    FromDateLocal = dateValidFrom, 
                    FromTime = timeValidFrom, 
                    Active, 
                    ToTime = timeValidTo, 
                    ToDatelocal = dateValidTo, 
                    RegDate = DateCreate, 
                    Attcodes, 
                    {(getImage ? "Picture = iconimage" : "Picture = NULL")}
                FROM Ed_Boltan ";
            return sql;
        }

        public static string DeleteBulletinSql()
        {
            var sql = $@" DELETE FROM Ed_Boltan WHERE Code = @Code";
            return sql;
        }

        public static string InsertBulletinSql()
        {
            var sql = $@" 
                SET @Code = (SELECT ISNULL(MAX(Code),0)+1 FROM Ed_Boltan) 
                INSERT INTO Ed_Boltan (
                    Code, 
                    Name, 
                    Body, 
                    DateValidFrom, 
                    DateValidTo,
                    TimeValidFrom, 
                    TimeValidTo, 
                    Active,
                    Weblink, 
                    DateCreate, 
                    AttCodes,
                    IconImage) 
                VALUES(
                    @Code,
                    @Name,
                    @Body,
                    @FromDateLocal,
                    @ToDateLocal,
                    @FromTime,
                    @ToTime,
                    @Active,
                    @WebLink,
                    '{DateExtensions.GetSystemDate(DateTime.Now)}',
                    @AttCodes,
                    @Picture)
                SELECT @Code";
            return sql;
        }

        public static string UpdateBulletinSql()
        {
            var sql = $@" 
                UPDATE Ed_Boltan 
                SET 
                    Name = @Name,
                    Body = @Body,
                    DateValidFrom = @FromDateLocal, 
                    DateValidTo = @ToDateLocal,
                    TimeValidFrom = @FromTime,
                    TimeValidTo = @ToTime,
                    Active = @Active,
                    WebLink = @WebLink,
                    AttCodes = @AttCodes, 
                    IconImage = @Picture 
                WHERE Code = @Code";
            return sql;
        }

        /// <summary>
        /// دسترسی به مدل نظرسنجی
        /// </summary>
        /// <returns></returns>
        public static string GetPollAccessSql()
        {
            // The lock serial goes through CodeStringDotNet twice before it is quoted into the
            // text. The current date is cut to its last ten characters with Right(10), to compare
            // as text with Fn_Gn_GetDate10 of the order dates.
            string serial = ConstManager.LoginInfo.LockSerial.CodeStringDotNet().CodeStringDotNet();
            var now = DateExtensions.GetSystemDate(DateTime.Now);
            // The LEFT JOIN with the A.CodeType IS NULL test keeps only poll types the current
            // user has not answered yet. Both sides of the user-name comparison are forced to
            // Arabic_CI_AS, so the tables can be compared even when the two databases use
            // different collations. TOP 1 returns at most one pending poll for this serial that is
            // active within its date range.
            string sql = $@" 
                SELECT TOP 1 
                    P.CodeType, 
                    TY.Name 
                FROM ValtelixPlusExtDbApp..Nz_PollOrder P 
                LEFT JOIN NZ_Answer A ON A.CodeType = P.CodeType AND A.NameUser COLLATE Arabic_CI_AS = (SELECT UserName FROM LUsers WHERE UserCode = {ConstManager.LoginInfo.UserCode}) COLLATE Arabic_CI_AS 
                INNER JOIN ValtelixPlusExtDbApp..Nz_PollTypes TY ON TY.Code = P.CodeType 
                WHERE 
                    A.CodeType IS NULL 
                AND Sh1id ='{serial}'
                AND P.IsActive = 1 
                AND dbo.Fn_Gn_GetDate10(AzDate) <= '{now.Right(10)}'  
                AND dbo.Fn_Gn_GetDate10(TaDate) >= '{now.Right(10)}'
                AND Sh1id = '{serial}'";
            return sql;
        }

        /// <summary>
        /// درج اطلاعات پرسشنامه
        /// </summary>
        /// <param name="pollTypeCode"></param>
        /// <param name="questionList"></param>
        /// <returns></returns>
        public static string InsertPollDataSql(long pollTypeCode, List<PollQuestion> questionList)
        {
            // The poll type is upserted by pollTypeCode: it is inserted when missing, and
            // otherwise its name, dates and description are updated. The update leaves IsActive
            // unchanged.
            string sql = $@"
                    IF (SELECT COUNT(*) FROM ValtelixPlusExtDbApp..Nz_PollTypes WHERE Code = {pollTypeCode}) = 0
                        INSERT INTO ValtelixPlusExtDbApp..Nz_PollTypes(Code,Name,Az_Date,Ta_Date,IsActive,Description)
                        VALUES({pollTypeCode},@Name,@TypeAzDate,@TypeTaDate,@PollTypeIsActive,@Description)
                    ELSE
                        UPDATE ValtelixPlusExtDbApp..Nz_PollTypes SET
                               Name = @Name,
                               Az_Date = @TypeAzDate,
                               Ta_Date = @TypeTaDate,
                               Description = @Description 
                        WHERE Code = {pollTypeCode}";
            // The order for the bound @Serial is upserted only for a positive pollTypeCode. An
            // existing order gets new dates and active flag, and a new one uses @PollOrderCode as
            // its key.
            if (pollTypeCode > 0)
                sql +=
                    $@"
                    IF (SELECT COUNT(*) FROM ValtelixPlusExtDbApp..Nz_PollOrder WHERE Sh1Id = @Serial AND CodeType = {pollTypeCode}) = 0
                        INSERT INTO ValtelixPlusExtDbApp..Nz_PollOrder(Code,Sh1Id,CodeType,AzDate,TaDate,IsActive)
                        VALUES(@PollOrderCode,@Serial,{pollTypeCode},@OrderAzDate,@OrderTaDate,@PollOrderIsActive)
                    ELSE
                        UPDATE ValtelixPlusExtDbApp..Nz_PollOrder SET
                               AzDate = @OrderAzDate,
                               TaDate = @OrderTaDate,
                               IsActive = @PollOrderIsActive
                        WHERE Sh1Id = @Serial AND CodeType = {pollTypeCode}
                    ";
            // Each question is upserted by its own Code, with text values passed through
            // QuotedNullIf and written straight into the batch. CodeType is set only on insert, so
            // an existing question keeps its original type. An empty list adds no question
            // statements.
            foreach (var item in questionList)
            {
                sql +=
                    $@"
                    IF (SELECT COUNT(*) FROM ValtelixPlusExtDbApp..Nz_PollQuestions WHERE Code ={item.Code}) = 0
                        INSERT INTO ValtelixPlusExtDbApp..Nz_PollQuestions(
                                    Code,
                                    Name,
                                    Radif,
                                    CodeType,
                                    Descr,
                                    Options1,
                                    Options2,
                                    Options3,
                                    Options4,
                                    Options5,
                                    Options6)
                        VALUES(
                                    {item.Code},
                                    {item.Name.QuotedNullIf("null")},
                                    {item.Radif},
                                    {pollTypeCode},
                                    {item.Descr.QuotedNullIf("null")},
                                    {item.Options1.QuotedNullIf("null")},
                                    {item.Options2.QuotedNullIf("null")},
                                    {item.Options3.QuotedNullIf("null")},
                                    {item.Options4.QuotedNullIf("null")},
                                    {item.Options5.QuotedNullIf("null")},
                                    {item.Options6.QuotedNullIf("null")})
                    ELSE
                        UPDATE ValtelixPlusExtDbApp..Nz_PollQuestions SET
                               Name = {item.Name.QuotedNullIf("null")},
                               Radif = {item.Radif},
                               Descr = {item.Descr.QuotedNullIf("null")}, 
                               Options1 = {item.Options1.QuotedNullIf("null")}, 
                               Options2 = {item.Options2.QuotedNullIf("null")},  
                               Options3 = {item.Options3.QuotedNullIf("null")},  
                               Options4 = {item.Options4.QuotedNullIf("null")},
                               Options5 = {item.Options5.QuotedNullIf("null")},  
                               Options6 = {item.Options6.QuotedNullIf("null")}
                        WHERE Code = {item.Code}
                    ";
            }
            // The whole batch is one string, so the caller must bind every named parameter used
            // above, including @Serial and the order parameters only when pollTypeCode is
            // positive.
            return sql;
        }

        /// <summary>
        /// بدست آوردن لیست واحد های پولی
        /// </summary>
        /// <returns></returns>
        public static string GetCurrencyListSql()
        {
            // Lists every currency, renaming IsBase_currency and Tozihat to the names the currency
            // model uses.
            var sql = $@" SELECT Code, Name, Summery = Tozihat, IsBaseCurrency = IsBase_currency, DecimalCount FROM HS_Arzha ";
            return sql;
        }

        /// <summary>
        /// یافزودن واحد پولی جدید
        /// </summary>
        /// <returns></returns>
        public static string InsertCurrencySql()
        {
            // The new currency code is MAX(code)+1, for example 4 after 3, or 1 for an empty
            // table, and the closing SELECT returns it to the caller.
            var sql = $@" 
                DECLARE @MaxCode bigint
                SET @MaxCode = (SELECT ISNULL(MAX(code),0)+1 FROM HS_Arzha )
                INSERT INTO [HS_Arzha]
                            (Code      
                            ,Name       
                            ,IsBase_currency
                            ,DecimalCount  
                            ,Tozihat)         
                    VALUES
                            (@MaxCode   
                            ,@Name      
                            ,@IsBaseCurrency
                            ,@DecimalCount
                            ,@Summery)
                SELECT @MaxCode";
            return sql;
        }

        /// <summary>
        /// به روزرسانی اطلاعات واحد پولی
        /// </summary>
        /// <returns></returns>
        public static string UpdateCurrencySql(bool isBaseCurrency)
        {
            // The text starts empty, so when isBaseCurrency is false only the single UPDATE below
            // is returned.
            var sql = "";
            // Clearing the base flag on every other currency first, before the row is updated,
            // leaves @Code as the only base currency.
            if (isBaseCurrency)
                sql = $@" UPDATE [HS_Arzha] SET [IsBase_currency] = 0 WHERE code <> @Code ";
            sql +=
                $@" 
                UPDATE HS_Arzha 
                    SET Name = @Name,  
                        IsBase_currency = @IsBaseCurrency, 
                        DecimalCount = @DecimalCount,      
                        Tozihat = @Summery    
                WHERE Code = @Code";
            return sql;
        }

        /// <summary>
        /// بدست آوردن نرخ های ارز
        /// </summary>
        /// <returns></returns>
        public static string GetCurrencyRateList()
        {
            // FromTime keeps the first eight characters of the cast time, so 14:30:05.0000000
            // becomes 14:30:05. The LEFT JOIN keeps a rate even when its currency row is gone,
            // with a NULL name.
            var sql =
                $@" 
                               SELECT * 
                               FROM (SELECT CurrencyCode = ArzP.CodeArz,
                                            Price = ArzP.PriceInReal,
                                            Summery = ArzP.Tozihat,
                                            FromDate = ArzP.AzDateTime,
                                            Code = ArzP.Id, 
                                            CurrencyName = Arz.Name,
                                            DecimalCount = Arz.DecimalCount,
                                            FromTime = LEFT(CAST(AzDateTime AS time),8)  
                                     FROM HS_ArzPrices ArzP 
                                     LEFT JOIN HS_Arzha Arz ON Arz.Code = ArzP.CodeArz
                                    )T";
            return sql;
        }

        /// <summary>
        /// درج نرخ ارز جدید
        /// </summary>
        /// <returns></returns>
        public static string InsertCurrencyRateSql()
        {
            // No value is supplied for Id, the key that UpdateCurrencyRateSql and
            // GetCurrencyRateList use. @FromDateTime holds date and time together in AzDateTime.
            var sql =
                $@" 
                               INSERT INTO HS_ArzPrices
                                          (CodeArz      
                                          ,PriceInReal 
                                          ,AzDateTime   
                                          ,Tozihat)      
                                VALUES
                                          (@CurrencyCode
                                          ,@Price      
                                          ,@FromDateTime
                                          ,@Summery)";
            return sql;
        }

        /// <summary>
        /// به روزرسانی نرخ ارز
        /// </summary>
        /// <returns></returns>
        public static string UpdateCurrencyRateSql()
        {
            // The rate is located by Id, which the caller binds to @Code, matching the Code alias
            // in GetCurrencyRateList.
            var sql =
                $@"
                               UPDATE [HS_ArzPrices] 
                                  SET [CodeArz] = @CurrencyCode 
                                     ,[PriceInReal] = @Price 
                                     ,[AzDateTime] = @FromDateTime 
                                     ,[Tozihat] = @Summery 
                               WHERE Id = @Code ";
            return sql;
        }

        /// <summary>
        /// بدست آوردن لیست گروه های طرف حساب
        /// </summary>
        /// <returns></returns>
        public static string GetCustomerGroupListSql()
        {
            // Lists every customer group, returning Tozihat under the Summery alias.
            var sql = $@" SELECT Code, Name, Summery = Tozihat FROM Th_TarafHGroups";
            return sql;
        }

        /// <summary>
        /// ویرایش گروه طرف حساب
        /// </summary>
        /// <returns></returns>
        public static string UpdateCustomerGroupSql()
        {
            // The caller binds @Code, @Name and @Summery. Rows with other codes are left
            // untouched.
            var sql = $@" UPDATE Th_TarafHGroups SET Name = @Name, Tozihat = @Summery WHERE code = @Code";
            return sql;
        }

        /// <summary>
        /// درج گروه طرف حساب جدید
        /// </summary>
        /// <returns></returns>
        public static string InsertCustomerGroupSql()
        {
            // A positive @Code is used as given, while zero or a negative value picks MAX(code)+1.
            // For example, passing 0 when the highest code is 5 inserts 6. The final SELECT
            // returns the code actually used.
            var sql =
                $@" 
                               DECLARE @MaxCode bigint
                               SET @MaxCode = @Code 
                               IF @MaxCode <= 0 
                               SET @MaxCode = (SELECT ISNULL(MAX(code),0)+1 FROM Th_TarafHGroups ) 
                               INSERT INTO Th_TarafHGroups(Code ,Name ,Tozihat ) VALUES(@MaxCode, @Name, @Summery)
                               SELECT @MaxCode ";
            return sql;
        }

        /// <summary>
        /// بدست آوردن لیست طرف حساب ها
        /// </summary>
        /// <returns></returns>
        public static string GetCustomerListSql()
        {
            // Each customer comes with the tafsil, group, currency and city details. A missing
            // tafsil currency falls back to the login's base currency. M turns the current-year
            // totals into two non-negative columns: for debit 500 and credit 200, d−c = 300 gives
            // Debit 300 and Credit 0, and d−c = −100 gives Debit 0 and Credit 100. NULLIF against
            // the signed difference produces this, and a balance of zero, or no movement, gives 0
            // in both.
            var sql = $@" 
                SELECT 
                    CodeMoeinShenavar = LEFT(Th.hesab_no, 6),
                    Th.Code,
                    Th.Name, 
                    NationalCode = Th.CodeMelli,
                    MobileNo = Th.MobileNo,
                    Address = Th.Address, 
                    PostalCode = Th.CodePosti, 
                    Tel = Th.TelPhone, 
                    EconomicCode = Th.CodeEgtesadi,
                    Email = Th.Email, 
                    Summery = Th.Tozihat, 
                    IsCustomer, 
                    IsPersonnel = IsPersonel, 
                    IsSupplier , 
                    IsMarketer = IsSeller,
                    CustomerBankNo = Th.ShomareHesab,
                    IsRealCustomer = Th.IsHaghighi,
                    HasPriceList1,
                    HasPriceList2,
                    HasPriceList3,
                    HasPriceList4,
                    HasPriceList5,
                    HasPriceList6,
                    TafsilId = Tz.ID,
                    TafsilCode = Th.Hesab_no, 
                    CustomerGroupCode = Th.CodeGrp, 
                    MaxDebit = EtebarBD, 
                    CustomerGroupName = Hg.Name, 
                    TafsilGroupCode = Th.moain_no,
                    TafsilGroupName = Mo.Name,
                    CityName = Sh.Shahr,
                    ProvinceName = Sh.Ostan, 
                    CustomerTypeName = CASE WHEN IsHaghighi = 1 THEN N'{TextManager.GetInstance()._True}' ELSE N'{TextManager.GetInstance().Legal}' END,
                    Debit = M.Mondeh_Bed,
                    Credit = M.Mondeh_Bes, 
                    CurrencyCode = ISNULL(Tz.CodeArz,{ConstManager.LoginInfo.BaseCurrencyCode}), 
                    CurrencyName = ISNULL(Az.Name,'{ConstManager.LoginInfo.BaseCurrencyName}'), 
                    CurrencyDecimalCount = Az.DecimalCount,
                    HasPicThumb = CASE WHEN PicThumb IS NULL OR DATALENGTH(PicThumb) = 0 THEN 0 ELSE 1 END  
                                FROM TarafH Th 
                                LEFT JOIN TH_TarafHesabEx Ex ON Ex.CodeTarafH = Th.Code 
                                LEFT JOIN Th_TarafHGroups Hg ON Hg.Code = Th.CodeGrp 
                                LEFT JOIN TblTafzili Tz ON Tz.Code = Th.Hesab_No 
                                LEFT JOIN HS_Arzha Az ON Az.Code = Tz.CodeArz 
                                LEFT JOIN Tblmoain Mo ON Mo.Code = Th.Moain_No
                                LEFT JOIN ValtelixPlusExtDbApp..Gn_Shahr Sh ON Sh.ShahrCode = Th.CityCode 
                                LEFT JOIN (SELECT Rz.code, 
                                                  Mondeh_Bed = ISNULL(NULLIF(ABS(Badahkar - Bastankar), -(Badahkar - Bastankar)), 0), 
                                                  Mondeh_Bes = ISNULL(NULLIF(ABS(Badahkar - Bastankar), Badahkar - Bastankar), 0)
                                           FROM TblTafzili Rz 
                                           LEFT JOIN (SELECT Hasab_No, 
                                                      Badahkar = SUM(Badahkar),
                                                      Bastankar = SUM(Bastankar) 
                                                      FROM TblDetail 
                                                      WHERE(1 = 1) 
                                                      AND SalMali = {ConstManager.LoginInfo.CurrentYear}
                                                      AND Hasab_No IS NOT NULL 
                                                      GROUP BY Hasab_No 
                                                     )T ON T.Hasab_No = Rz.Code
                                          )M ON M.Code = Th.Hesab_No 
                                WHERE (1 = 1) ";

            // In a branch login, customers without a tafsil stay visible, and those with one
            // appear only when the tafsil belongs to the login's branch.
            if (ConstManager.LoginInfo.BranchCode > 0)
                sql += $" AND (Th.Hesab_No IS NULL OR Tz.CodeShobeh= {ConstManager.LoginInfo.BranchCode})";
            // Wrapping the query as derived table T leaves an outer SELECT with no WHERE, so the
            // inner WHERE (1 = 1) and the branch condition stay enclosed.
            sql = " SELECT * FROM (" + sql + ")T";

           return sql;
        }

        /// <summary>
        /// بدست آوردن جزئیات طرف حساب
        /// </summary>
        /// <returns></returns>
        public static string GetCustomerSql()
        {
            // Name falls back to the stored full name when Fname is NULL or empty. ProvinceCode is
            // the first two characters of CityCode, so city 1203 gives '12'. Currency falls back
            // to the login's base currency as in the list query.
            var sql =
                $@" 
                SELECT 
                    Th.Code,
                    FamilyName = Th.Famil,
                    Name = CASE WHEN ISNULL(Th.Fname,'') = '' THEN Th.Name ELSE Th.Fname END,
                    NationalCode = CodeMelli,
                    PostalCode = CodePosti,
                    EconomicCode = CodeEgtesadi,
                    Email,
                    Tel = TelPhone,
                    Address,
                    MobileNo,
                    HasPriceList1,
                    HasPriceList2,
                    HasPriceList3,
                    HasPriceList4,
                    HasPriceList5,
                    HasPriceList6,
                    IsRealCustomer = Th.IsHaghighi,
                    IsCustomer, 
                    IsPersonnel = IsPersonel, 
                    IsSupplier , 
                    IsMarketer = IsSeller,
                    Summery = Th.Tozihat,
                    TafsilId = Tz.Id,
                    TafsilCode = Th.Hesab_no, 
                    TafsilName = Tz.Name,
                    CustomerGroupCode = Th.CodeGrp,
                    CustomerGroupName = Hg.Name,
                    TafsilGroupCode = Th.moain_no,
                    TafsilGroupName = Mo.Name,
                    CityName = Sh.Shahr,
                    CityCode,
                    ProvinceCode = LEFT(CityCode,2), 
                    ProvinceName = Sh.Ostan,
                    CustomerBankNo = Th.ShomareHesab,
                    MaxDebit = EtebarBD,
                    CurrencyCode = ISNULL(Tz.CodeArz,{ConstManager.LoginInfo.BaseCurrencyCode}), 
                    CurrencyName = ISNULL(Az.Name,'{ConstManager.LoginInfo.BaseCurrencyName}'), 
                    PicThumb,
                    BirthDate
                FROM TarafH Th 
                LEFT JOIN TblTafzili Tz ON Tz.Code = Th.Hesab_No 
                LEFT JOIN Th_TarafHGroups Hg ON Hg.Code = Th.CodeGrp 
                LEFT JOIN HS_Arzha Az ON Az.Code = Tz.CodeArz 
                LEFT JOIN Tblmoain Mo ON Mo.Code = Th.Moain_No
                LEFT JOIN ValtelixPlusExtDbApp..Gn_Shahr Sh ON Sh.ShahrCode = CityCode
                WHERE Th.Code = @Code ";

            // The caller binds @Code to the customer code. Missing tafsil, group, currency, ledger
            // or city rows leave those columns NULL rather than dropping the customer.
            return sql;
        }

        /// <summary>
        /// بدست آوردن جدول های قیمتی طرف حساب
        /// </summary>
        /// <returns></returns>
        public static string GetCustomerPriceListsSql(long customerCode)
        {
            // Builds one text value that always starts with '0' and adds ',n' for each price-list
            // flag above zero, so lists 1 and 3 give '0,1,3'. The inner join to Tbltafzili means a
            // customer with no tafsil, or with a tafsil from another branch in a branch login,
            // returns no row.
            string sql = $@" 
                                SELECT g ='0' 
                                         + CASE WHEN ISNULL(T.HasPriceList1,0)>0 THEN ',1' ELSE '' END + 
                                         + CASE WHEN ISNULL(T.HasPriceList2,0)>0 THEN ',2' ELSE '' END + 
                                         + CASE WHEN ISNULL(T.HasPriceList3,0)>0 THEN ',3' ELSE '' END + 
                                         + CASE WHEN ISNULL(T.HasPriceList4,0)>0 THEN ',4' ELSE '' END + 
                                         + CASE WHEN ISNULL(T.HasPriceList5,0)>0 THEN ',5' ELSE '' END + 
                                         + CASE WHEN ISNULL(T.HasPriceList6,0)>0 THEN ',6' ELSE '' END   
                                FROM tarafh T WITH(NOLOCK) 
                                INNER JOIN Tbltafzili H ON H.Code=T.Hesab_No 
                                WHERE T.Code = {customerCode.NullIf("null")}
                                {(ConstManager.LoginInfo.BranchCode > 0 ? "And H.CodeShobeh = " + ConstManager.LoginInfo.BranchCode.NullIf("null") : "")}";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور درج طرف حساب جدید
        /// </summary>
        /// <param name="Tarafhesab"></param>
        /// <returns></returns>
        public static string InsertCustomerSql(CorrespondentDto Tarafhesab)
        {
            // The stored Name joins first name and family name with a space, while Fname and Famil
            // keep the two parts apart. An empty family name leaves just the first name.
            var name = Tarafhesab.Name + (Tarafhesab.FamilyName.IsNotEmpty() ? " " + Tarafhesab.FamilyName : "");
            // Slot {0} either sets the given positive code or picks MAX(code)+1. Slots {1} to {31}
            // follow the argument order, and columns filled with fixed values have no slot, so
            // adding a column needs both a VALUES slot and an argument in the same position.
            // TafsilInfo and CustomerGroup are dereferenced directly, so neither may be null.
            var sql = string.Format(@" 
                                   DECLARE @Code bigint 
                                   {0}
                                   INSERT INTO TarafH 
                                              (Code
                                              ,Name
                                              ,Famil
                                              ,Fname
                                              ,PassNo
                                              ,BirthDate
                                              ,Address
                                              ,AddressTahvilKala
                                              ,AddressTahvilFactor
                                              ,TelPhone
                                              ,TelPhoneZarori
                                              ,CodeEgtesadi
                                              ,Tozihat
                                              ,Email
                                              ,Moain_No
                                              ,Hesab_No
                                              ,noeetarafh
                                              ,Takhfif
                                              ,Jensiat
                                              ,VaziatTahol
                                              ,ShomareHesab
                                              ,ShenaseBanki
                                              ,CodeGrp
                                              ,CodeMelli
                                              ,CodePosti
                                              ,Date_ 
                                              ,IsHaghighi
                                              ,MobileNo
                                              ,RegDate_Th
                                              ,CityCode
                                              ,HasPriceList1
                                              ,HasPriceList2
                                              ,HasPriceList3
                                              ,HasPriceList4
                                              ,HasPriceList5
                                              ,HasPriceList6
                                              ,IsSupplier
                                              ,IsCustomer
                                              ,IsPersonel
                                              ,IsSeller
                                        )
                                        VALUES 
                                              (@Code
                                              ,{1} 
                                              ,{2}
                                              ,{3} 
                                              ,{4} 
                                              ,{5} 
                                              ,{6} 
                                              ,{7}
                                              ,NULL 
                                              ,{8} 
                                              ,{9} 
                                              ,{10} 
                                              ,{11}
                                              ,{12} 
                                              ,{13} 
                                              ,{14} 
                                              ,(SELECT TOP 1 Code FROM NoeeTarafH ) 
                                              ,'0' 
                                              ,'' 
                                              ,'' 
                                              ,{15}
                                              ,'000000000'
                                              ,{16}
                                              ,{17} 
                                              ,{18} 
                                              ,NULL
                                              ,{19} 
                                              ,{20} 
                                              ,NULL
                                              ,{21} 
                                              ,{22}
                                              ,{23} 
                                              ,{24} 
                                              ,{25} 
                                              ,{26} 
                                              ,{27}
                                              ,{28} 
                                              ,{29} 
                                              ,{30}
                                              ,{31}
                                    )  
                                   SELECT @Code ",
                Tarafhesab.Code <= 0 ? "SET @Code = (SELECT ISNULL(MAX(code),0)+1 FROM Tarafh)" : "SET @Code = " + Tarafhesab.Code,
                name.QuotedNullIf("null"),
                Tarafhesab.FamilyName.QuotedNullIf("null"),
                Tarafhesab.Name.QuotedNullIf("null"),
                Tarafhesab.PassNo.QuotedNullIf("null"),
                Tarafhesab.BirthDate.QuotedNullIf("null"),
                Tarafhesab.Address.QuotedNullIf("null"),
                Tarafhesab.Address2.QuotedNullIf("null"),
                Tarafhesab.Tel.QuotedNullIf("null"),
                Tarafhesab.TelPhone2.QuotedNullIf("null"),
                Tarafhesab.EconomicCode.QuotedNullIf("null"),
                Tarafhesab.Summery.QuotedNullIf("null"),
                Tarafhesab.Email.QuotedNullIf("null"),
                Tarafhesab.TafsilInfo.CodeTafsilGroup.NullIf("null"),
                Tarafhesab.TafsilInfo.Code.NullIf("null"),
                Tarafhesab.CustomerBankNo.QuotedNullIf("null"),
                Tarafhesab.CustomerGroup.Code.NullIf("null"),
                Tarafhesab.NationalCode.QuotedNullIf("null"),
                Tarafhesab.PostalCode.QuotedNullIf("null"),
                Tarafhesab.IsRealCustomer.ToInt(-1),
                Tarafhesab.MobileNo.QuotedNullIf("null"),
                Tarafhesab.CityCode.ToLong(-1).NullIf("null"),
                Tarafhesab.HasPriceList1.ToInt(-1),
                Tarafhesab.HasPriceList2.ToInt(-1),
                Tarafhesab.HasPriceList3.ToInt(-1),
                Tarafhesab.HasPriceList4.ToInt(-1),
                Tarafhesab.HasPriceList5.ToInt(-1),
                Tarafhesab.HasPriceList6.ToInt(-1),
                Tarafhesab.IsSupplier.ToInt(-1),
                Tarafhesab.IsCustomer.ToInt(-1),
                Tarafhesab.IsPersonnel.ToInt(-1),
                Tarafhesab.IsMarketer.ToInt(-1));
            // The closing SELECT @Code returns the customer code that was used.
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور ویرایش طرف حساب
        /// </summary>
        /// <returns></returns>
        public static string UpdateCustomerSql()
        {
            // Name is rebuilt as @Name plus ' ' and @FamilyName. When @FamilyName is NULL, the
            // concatenation with ' ' is NULL and ISNULL turns it into '', so only the first name
            // is stored.
            var sql =
                $@" 
                UPDATE TarafH  
                SET 
                    Name = @Name + isnull(' ' + @FamilyName,''),
                    Famil = @FamilyName,
                    Fname = @Name,
                    PassNo = @PassNo,
                    BirthDate = @BirthDate,
                    Address = @Address,
                    AddressTahvilKala = @Address2,
                    TelPhone = @Tel,
                    TelPhoneZarori = @TelPhone2,
                    CodeEgtesadi = @EconomicCode,
                    Tozihat = @Summery,
                    Email = @Email,
                    Moain_No  = @TafsilGroupCode,
                    Hesab_No  = @TafsilCode,
                    ShomareHesab  = @CustomerBankNo,
                    CodeGrp  = @CustomerGroupCode,
                    CodeMelli = @NationalCode,
                    CodePosti = @PostalCode,
                    IsHaghighi  = @IsRealCustomer,
                    MobileNo  = @MobileNo,
                    CityCode = @CityCode,
                    HasPriceList1 = @HasPriceList1,
                    HasPriceList2 = @HasPriceList2,
                    HasPriceList3 = @HasPriceList3,
                    HasPriceList4 = @HasPriceList4,
                    HasPriceList5 = @HasPriceList5,
                    HasPriceList6 = @HasPriceList6,
                    IsSupplier = @IsSupplier,
                    IsCustomer = @IsCustomer,
                    IsPersonel = @IsPersonnel,
                    IsSeller = @IsMarketer
                WHERE Code = @Code ";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور حذف طرف حساب
        /// </summary>
        /// <param name="tafsilCode"></param>
        /// <param name="hasTafsilTurnover"></param>
        /// <returns></returns>
        public static string DeleteCustomerSql(long tafsilCode, bool hasTafsilTurnover)
        {
            // The customer row goes first, so that its own Hesab_No no longer blocks the tafsil
            // check below.
            string sql = $" DELETE Tarafh WHERE Code = @CustomerCode ";
            // The tafsil is deleted only when it exists and has no turnover, and only if no
            // remaining customer or warehouse row still points to it. The NOT IN lists replace
            // NULL with −1, because a NULL inside NOT IN would make the test exclude every row.
            if (tafsilCode > 0 && !hasTafsilTurnover)
                sql += $" \r\n                    DELETE TblTafzili \r\n                    WHERE \r\n                        Code = @TafsilCode \r\n                    AND Code NOT IN(SELECT ISNULL(Hesab_No,-1) FROM tarafh) \r\n                    AND Code NOT IN(SELECT ISNULL(CodeTafsil,-1) FROM Anbar)";
            return sql;
        }

        /// <summary>
        /// بدست آوردن فاکتور های طرف حساب
        /// </summary>
        /// <returns></returns>
        public static string GetCustomerTurnoverFactorSql()
        {
            // NetPrice is unit price times absolute quantity plus both taxes minus the line
            // discount, so 1000 × |−3| + 90 + 0 − 50 gives 3040. Only lines already posted to an
            // accounting document (CodeHsSanad not null) for @Year and @TafsilCode between
            // @FromDate and @ToDate, both inclusive, are returned.
            string sql = $@" 
                SELECT 
                    NetPrice = (RZ_Fi * (ABS(RZ_Qty))) + ISNULL(Rz_Avarez,0) + ISNULL(Rz_maliyat,0) - ISNULL(Rz_Takhfif_Riz,0),
                    ProductName = KA_Name,
                    AccDocumentCode = CodeHsSanad,
                    Summery = Rz_Tozihat,
                    Amount = RZ_Qty,
                    UnitName = UN_Name,
                    ValueAdded = CAST(ISNULL(Rz_Avarez, 0) + ISNULL(Rz_maliyat, 0) AS DECIMAL(19, 0)),
                    Price = CAST(RZ_Fi AS DECIMAL(19, 0)),
                    Discount = CAST(ISNULL(Rz_Takhfif_Riz, 0) AS DECIMAL(19, 0)),
                    DocumentTypeName = FT_Name,
                    StateInOut = FT_NoeeGardesh 
                FROM Full_Factor_RizFactor Rz 
                WHERE 
                    Rz.Fc_SalMali = @Year 
                AND TH_Hesab_No = @TafsilCode 
                AND CodeHsSanad IS NOT NULL 
                AND Rz.Fc_DateM >= @FromDate 
                AND Rz.Fc_DateM <= @ToDate";
            return sql;
        }

        /// <summary>
        /// بدست آوردن گردشهایی ک طرف حساب تاثیر گذار بوده
        /// </summary>
        /// <returns></returns>
        public static string GetCustomerTurnoverTrsSql()
        {
            // Is_bedehkar is 1 for operation codes 2, 7 and 8 and 0 for all other codes. As with
            // factors, only rows already linked to an accounting document within the inclusive
            // date range and year are returned.
            string sql = $@" 
                SELECT 
                    Price = Mablagh,
                    OperationDesc = NameNoeAmaliyat,
                    AccDocumentCode = CodeHs_Sanad,
                    Summery = Sumery,
                    Is_bedehkar = 
                                CASE 
                                    WHEN CodeNoeAmaliyat = 1 THEN 0 
                                    WHEN CodeNoeAmaliyat = 2 THEN 1 
                                    WHEN CodeNoeAmaliyat = 7 THEN 1 
                                    WHEN CodeNoeAmaliyat = 8 THEN 1 
                                    ELSE 0 
                                END,
                    TrackingDate = Date_PaygriM,
                    TrackingCode = Code_Paygri,
                    OperationName = TypeDesc,
                    ToTafsilName = Nametafsil_Mo,
                    MoainCode = CodeMoain,
                    Code = CodeRiz
                FROM v_Trs_sanadRelation 
                WHERE 
                    Salmali = @Year
                AND CodeTafsil = @TafsilCode
                AND CodeHs_Sanad IS NOT NULL 
                AND DateM >= @FromDate 
                AND DateM <= @ToDate";
            return sql;
        }

        /// <summary>
        /// بدست آوردن لیست گزارشات سامانه
        /// </summary>
        /// <param name="reportGroupName"></param>
        /// <param name="lang"></param>
        /// <param name="isSystemic"></param>
        /// <returns></returns>
        public static string GetReportListSql(string reportGroupName, string lang, bool isSystemic)
        {
            // An empty language defaults to Fa.
            if (lang.IsEmpty())
                lang = "Fa";

            // For Fa, rows with no language set also match. Other languages must match exactly.
            string filter = lang.Equals("Fa", StringComparison.OrdinalIgnoreCase)
                ? "AND (Lang IS NULL OR Lang = 'Fa') "
                : "AND Lang = " + lang.QuotedNullIf("null");

            // Both branches of the UNION use the same group and language filter. Local report
            // codes get '-' and their IsNew value appended, so code 15 with IsNew 1 becomes
            // '15-1', while codes from the external database carry no dash. reportGroupName passes
            // through QuotedNullIf and is the only value inside IN.
            var sql = $@" 
                SELECT 
                    Code = CAST(Code AS varchar), 
                    Name = RepName 
                FROM [ValtelixPlusExtDbApp].dbo.Gn_tblReports 
                WHERE RepGrp IN({reportGroupName.QuotedNullIf("null")})
                {filter} 
                UNION ALL 
                SELECT code = CAST(Code AS varchar) + N'-' + CAST(IsNew AS varchar(1)), 
                        Name = RepName
                FROM tblReports 
                WHERE RepGrp IN({reportGroupName.QuotedNullIf("null")})
                {filter}";
            // The condition lands at the end of the text, which belongs to the second SELECT, so
            // it filters only the local tblReports rows.
            if (!isSystemic)
                sql += " AND ISNew = 1";
            return sql;
        }

        /// <summary>
        /// بدست آوردن لیست پارامتر های یک گزارش سامانه
        /// </summary>
        /// <returns></returns>
        public static string GetParamItemsSql()
        {
            // Reads the parameter definitions stored under @Code in the external database,
            // including ListSql and DefSqlValue, which hold SQL text for filling and defaulting
            // each control.
            string sql = $@" 
                SELECT 
                    Code,
                    Name = CtrlName, 
                    Caption = CtrlCaption, 
                    DefValue = DefSqlValue, 
                    ListSql, 
                    SystemId,
                    CtrlType,
                    Tozihat 
                FROM ValtelixPlusExtDbApp..Gn_ReportDataSetParams
                WHERE Code = @Code";
            return sql;
        }

        /// <summary>
        /// بدست آوردن لیست پارامتر های هر گزارش
        /// </summary>
        /// <param name="isSystemic"></param>
        /// <returns></returns>
        public static string GetReportParamListSql(bool isSystemic)
        {
            // isSystemic prefixes both tables with the external database, and otherwise the local
            // copies are read. Parameters come ordered by Radif for the report bound to
            // @ReportCode.
            var sql = $@" 
                SELECT 
                    Code = Dsp.Code,
                    Name = CtrlName, 
                    Caption = Dsp.CtrlCaption, 
                    DefValue = Dsp.DefSqlValue, 
                    Dsp.ListSql,
                    Dsp.SystemId,
                    Dsp.CtrlType, 
                    Dsp.Tozihat,
                    Dsp.Radif 
                FROM {(isSystemic ? "ValtelixPlusExtDbApp.." : "")}Gn_ReportEntityDatasets En
                INNER JOIN  {(isSystemic ? "ValtelixPlusExtDbApp.." : "")}Gn_ReportDataSetParams Dsp ON Dsp.CodeEntDatatSet = En.Code 
                WHERE CodeEntity = @ReportCode
                ORDER BY Dsp.Radif ";
            return sql;
        }

        /// <summary>
        /// بازیابی لیست سال های مالی
        /// </summary>
        /// <returns></returns>
        public static string GetYearListSql()
        {
            // IsCurrent marks the year that matches the login's CurrentYear. Without a login, the
            // comparison value is 0, so no year is marked unless one has code 0.
            var sql =
                $@" 
                SELECT 
                    Code, 
                    Name = Tozihat,
                    ToDate = End_DateM,
                    Active = IsActive,
                    FromDate = Start_DateM,
                    IsCurrent = CASE 
                                    WHEN Code = {(ConstManager.LoginInfo == null ? 0 : ConstManager.LoginInfo.CurrentYear)} THEN CAST(1 AS bit) 
                                    ELSE CAST(0 AS bit) 
                                END 
                FROM HS_SalMali ";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور درج سال مالی جدید
        /// </summary>
        /// <returns></returns>
        public static string InsertYearSql()
        {
            // Unlike most inserts here, the year code comes from the caller through @Code. Both
            // Gregorian (@FromDate, @ToDate) and Persian (@FromDatePersian, @ToDatePersian) forms
            // must be bound.
            var sql = $@" 
                INSERT INTO HS_SalMali(
                    Code,
                    Tozihat,
                    Start_DateM,
                    End_DateM,
                    Start_Date,
                    End_Date,
                    IsActive)
                VALUES(
                    @Code,
                    @Name,
                    @FromDate,
                    @ToDate,
                    @FromDatePersian,
                    @ToDatePersian,
                    @Active)";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور ویرایش بازه سال مالی
        /// </summary>
        /// <returns></returns>
        public static string UpdateYearSql()
        {
            // Updates the same Gregorian and Persian columns as InsertYearSql for the year @Code,
            // and the code itself cannot change.
            var sql = $@" 
                UPDATE HS_SalMali 
                SET 
                    Tozihat = @Name, 
                    Start_DateM = @FromDate, 
                    End_DateM = @ToDate, 
                    Start_Date = @FromDatePersian, 
                    End_Date =  @ToDatePersian, 
                    IsActive = @Active 
                WHERE Code = @Code";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور تغییر سال مالی جاری
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string ChangeYearSql(long code)
        {
            // The session row bound to @SessionId gets a fresh request time and the new @Token.
            // The key-value call appended below then stores the chosen year as CurrentSalMali,
            // with the current user code as its section and extDb false.
            var sql =
                $@" 
                UPDATE [ValtelixPlusExtDbApp]..Gn_WebSessions 
                SET 
                    LastRqTime = GETDATE(),
                    Token = @Token 
                WHERE SessionId = @SessionId ";
            sql += GetKeyValueSql("CurrentSalMali", code.ToString(), ConstManager.LoginInfo.UserCode, false);
            return sql;
        }

        /// <summary>
        /// بدست آوردن لیست شعبه ها
        /// </summary>
        /// <returns></returns>
        public static string GetBranchListSql(long userCode)
        {
            // The shared column list is followed by one of two endings chosen below.
            string sql =
                $@" 
                SELECT 
                    Code,
                    Name,
                    IsActive,
                    TafsilCode = CodeTafsil 
                FROM GN_Shobeh Sh ";
            // For a positive userCode, only active branches linked to that user are returned, and
            // the caller binds @UserCode.
            if (userCode > 0)
            {
                sql +=
                    $@" 
                    INNER JOIN Gn_ShobehUsers Gu ON Gu.CodeShobeh = Sh.Code
                    WHERE 
                        IsActive = 1
                    AND CodeUser = @UserCode";
            }
            else
            {
                // Without a userCode, all active branches are listed. A non-admin in a branch
                // login sees only their own branch, which needs @BranchCode bound.
                sql += " WHERE IsActive = 1 ";
                if (ConstManager.LoginInfo.BranchCode > 0 && !ConstManager.LoginInfo.IsAdminUser)
                    sql += " AND Sh.Code = @BranchCode ";
            }
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور درج شعبه جدید
        /// </summary>
        /// <returns></returns>
        public static string InsertBranchSql()
        {
            // @Code is SET to MAX(Code)+1 and returned by the final SELECT, so the caller passes
            // it only to read the new code back.
            string sql =
                $@" 
                SET @Code = (SELECT ISNULL(MAX(Code),0)+1 FROM GN_Shobeh)
                INSERT INTO Gn_Shobeh(
                    Code,
                    Name,
                    IsActive,
                    CodeTafsil)
                VALUES (
                    @Code,
                    @Name,
                    @IsActive,
                    @TafsilCode)
                SELECT @Code ";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور ویرایش شعبه
        /// </summary>
        /// <returns></returns>
        public static string UpdateBranchSql()
        {
            // Updates the name, active flag and tafsil of the branch @Code.
            string sql =
                $@" 
                UPDATE Gn_Shobeh 
                SET 
                    Name = @Name,
                    IsActive = @IsActive,
                    CodeTafsil = @TafsilCode
                WHERE Code = @Code";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور حذف شعبه
        /// </summary>
        /// <returns></returns>
        public static string DeleteBranchSql()
        {
            // User links in Gn_ShobehUsers for this branch are not deleted by this text.
            string sql = $@" DELETE FROM Gn_Shobeh WHERE Code = @Code";
            return sql;
        }

        /// <summary>
        /// به روزرسانی شعبه پیش فرض کاربر جاری
        /// </summary>
        /// <returns></returns>
        public static string SetActiveBranchSql()
        {
            // Every branch link of the user is cleared before @BranchCode is set, so at most one
            // default remains. If the user has no link to @BranchCode, they end up with no default
            // at all.
            string sql =
                $@" 
                UPDATE Gn_ShobehUsers 
                SET 
                    IsDefault = 0 
                WHERE 
                    CodeUser = @UserCode
                UPDATE Gn_ShobehUsers 
                SET 
                    IsDefault = 1 
                WHERE 
                    CodeUser = @UserCode 
                AND CodeShobeh = @BranchCode";
            return sql;
        }

        /// <summary>
        /// بدست آوردن مشخضات کارگزار
        /// </summary>
        /// <returns></returns>
        public static string GetCompanyInfoSql()
        {
            // Has no WHERE, so the company info table is read as a whole. Name shows '---' when
            // CompanyName is NULL, and the Name column itself is returned as OwnerName.
            string sql =
                $@" 
                SELECT 
                    OwnerName = Name,
                    Name = ISNULL(CompanyName,'---'),
                    Summery = Tozihat,
                    Email = EmailSherkat,
                    Tel = TelSherkat,
                    Address = AddressSherkat,
                    URL = URL,
                    PostalCode = PostalCode,
                    EconomicCode = CodeEghtesadi,
                    IsReal = IsHaghighi,
                    NationalCode = CodeMelli,
                    MobileNo = WebUserName,
                    PicThumb = LogoImage,
                    Stamp = Stamp 
                FROM Gn_CompanyInfo ";

            return sql;
        }

        /// <summary>
        /// به روزرسانی مشخصات کارگزار
        /// </summary>
        /// <returns></returns>
        public static string UpdateCompanyInfoSql()
        {
            // Has no WHERE, so every row in Gn_CompanyInfo gets these values. The Name column,
            // returned as OwnerName, is not part of the SET list, and @MobileNo is stored in
            // WebUserName.
            string sql =
                $@" 
                UPDATE Gn_CompanyInfo 
                SET
                    CompanyName = @Name,
                    Tozihat = @Summery,
                    EmailSherkat = @Email,
                    TelSherkat = @Tel,
                    AddressSherkat = @Address,
                    URL = @URL,
                    PostalCode = @PostalCode,
                    IsHaghighi = @IsReal,
                    CodeEghtesadi = @EconomicCode,
                    CodeMelli = @NationalCode,
                    LogoImage = @PicThumb,
                    Stamp = @Stamp,
                    WebUserName = @MobileNo";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور حذف یک رکورد از جدول پشتیبان اسناد حذف شده
        /// </summary>
        /// <returns></returns>
        public static string DeleteRecycleBinSql()
        {
            // Removes a single recycle-bin entry by its @Code.
            string sql = $@" Delete FROM Gn_Recycle_Bin WHERE Code = @Code";
            return sql;
        }

        /// <summary>
        /// بدست آوردن لیست اسناد حذف شده
        /// </summary>
        /// <returns></returns>
        public static string GetDeletedDocumentListSql()
        {
            // The branch filter is appended only for a positive branch, and then @BranchCode must
            // be bound.
            var branchCode = ConstManager.LoginInfo.BranchCode;
            // KeyValues is split at its first ';', so '12;345' gives Year '12' and DocumentNumber
            // '345', with at most 50 characters taken after the separator. Every KeyValues value
            // in the chosen group must contain ';': CHARINDEX returns 0 otherwise, and LEFT then
            // receives a length of −1, which SQL Server rejects.
            var sql =
                $@" 
                SELECT 
                    Code,
                    Year = LEFT(KeyValues,CHARINDEX(';',KeyValues)-1), 
                    DocumentNumber = SUBSTRING(KeyValues,CHARINDEX(';',KeyValues)+1,50),
                    DoumentDate = Date_sanad,
                    DeleteDate = RecycleDateM,
                    DeleteTime = RecycleTime,
                    DeleteService = GroupName,
                    KeyValues = KeyValues, 
                    UserName = UserName 
                FROM Gn_Recycle_Bin 
                WHERE  
                    GroupName = @SystemName 
                ";
            sql += (branchCode > 0 && branchCode != null ? "AND CodeShobeh = @BranchCode " : "");

            return sql;
        }

        /// <summary>
        /// بدست آوردن لیست شهرها
        /// </summary>
        /// <param name="provinceCode"></param>
        /// <returns></returns>
        public static string GetCitiesSql(long provinceCode)
        {
            // A positive provinceCode limits the cities to that province through @ProvinceCode.
            // Otherwise every city is returned.
            string sql = $@" 
                SELECT 
                    Name = Shahr,
                    Code = ShahrCode,
                    ProvinceCode = OstanCode 
                FROM ValtelixPlusExtDbApp..Gn_Shahr 
                {(provinceCode > 0 ? "WHERE OstanCode = @ProvinceCode" : "")}";
            return sql;
        }

        /// <summary>
        /// بدست آوردن لیست استان ها
        /// </summary>
        /// <returns></returns>
        public static string GetProvincesSql()
        {
            // Provinces have no table of their own here, so the city table is grouped by province
            // name and code to give one row per province.
            string sql = $@" SELECT Name = ostan, Code = OstanCode FROM ValtelixPlusExtDbApp..Gn_Shahr GROUP BY ostan, OstanCode";
            return sql;
        }

        /// <summary>
        /// بدست آوردن دستور درج یک لاگ
        /// </summary>
        /// <param name="tblname"></param>
        /// <param name="keyname"></param>
        /// <param name="keyValueOld"></param>
        /// <param name="operationName"></param>
        /// <param name="description"></param>
        /// <param name="keyValueNew"></param>
        /// <param name="parameters"></param>
        /// <param name="logUserCode"></param>
        /// <param name="logBranchCode"></param>
        /// <returns></returns>
        public static string InsertLogSql(string tblname, string keyname, string keyValueOld,
            string operationName, string description, string keyValueNew,
            Dictionary<string, dynamic> parameters = null, string logUserCode = null, long? logBranchCode = null)
        {
            // Arguments are positional, so their order must match Sp_Gn_InsertLog. keyValueNew is
            // inserted without QuotedNullIf, so the caller must pass a ready SQL literal such as a
            // number or a quoted string. The date and time come from the application clock, and
            // the user and branch default to the login's values when not given.
            var sql = $@" 
                EXEC Sp_Gn_InsertLog 
                     {tblname.QuotedNullIf("null")}
                    ,{keyname.QuotedNullIf("null")}
                    ,{keyValueOld.QuotedNullIf("null")}
                    ,{keyValueNew}
                    ,{DateExtensions.GetSystemDate(DateTime.Now).QuotedNullIf("null")}
                    ,{DateExtensions.GetTime(DateTime.Now).QuotedNullIf("null")}
                    ,{(logUserCode ?? ConstManager.LoginInfo.UserCode).NullIf("null")}
                    ,{operationName.QuotedNullIf("null")}
                    ,0
                    ,NULL
                    ,NULL
                    ,NULL
                    ,{(logBranchCode ?? ConstManager.LoginInfo.BranchCode).NullIf("null")}
                    ,-1
                    ,NULL
                    ,NULL
                    ,{description.QuotedNullIf("null")}
            ";
            return sql;
        }

        /// <summary>
        /// بدست آوردن آخرین کد
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fieldName"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static string GetMaxCodeSql(string tableName, string fieldName, string filter)
        {
            // Counts only rows whose field passes ISNUMERIC and returns the largest numeric value
            // plus one, or 1 when none qualify. For values '5', '12' and 'A7', 'A7' is skipped and
            // the result is 13. The filter text is appended after AND, so it must be a bare
            // condition. tableName and fieldName are written in as given.
            string sql =
                $@" 
                                   SELECT ISNULL(MAX(CAST(dbo.GetNumeric({fieldName}) AS bigint)),0)+1 
                                   FROM {tableName} 
                                   WHERE ISNUMERIC({fieldName}) = 1
                                   {(filter.IsNotEmpty() ? "AND " + filter : "")}";
            return sql;
        }

        /// <summary>
        /// استفاده از برنامه سمت سرور به منظور دسترسی به مقادیر پیکربندی مشخصات برنامه
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="section"></param>
        /// <param name="extDb"></param>
        public static string GetKeyValueSql(string key, string value, string section = "Public", bool extDb = false)
        {
            // extDb picks Sp_Gn_KeyValue instead of Sp_KeyValue. Only value has its single quotes
            // doubled, so key and section must not contain quotes. ChangeYearSql passes the user
            // code as section.
            string sql = $" EXEC {(extDb ? "Sp_Gn_KeyValue" : "Sp_KeyValue")} N'{key}', N'{value?.Replace("'", "''")}', N'{section}'";
            return sql;
        }

        /// <summary>
        /// بدست آوردن جدول لاگ های سامانه
        /// </summary>
        /// <param name="userCode"></param>
        /// <param name="fromDateLocal"></param>
        /// <param name="toDateLocal"></param>
        /// <returns></returns>
        public static string GetLogListSql(long userCode, string fromDateLocal, string toDateLocal)
        {
            // Each filter is emitted only when its argument is set, and the caller binds just
            // those parameters. The date tests check the local date strings but compare
            // Modify_DateM with @FromDate and @ToDate, so the caller must bind the Gregorian
            // values whenever those strings are non-empty. The LEFT JOINs keep log rows whose user
            // or linked customer no longer exists.
            var sql = $@"
                SELECT 
                    Summery = L.TozihatLog,
                    BranchCode = L.CodeShobeh,
                    ComputerName = L.ComputerName,
                    OperationName = L.NameAmaliat,
                    ModifyTime = L.Modify_Time,
                    ModifyDateLocal = L.Modify_Date,
                    ModifyDate = L.Modify_DateM,
                    TblName = L.TblName,
                    MobileNo = Th.MobileNo,
                    UserCode = L.User_Code,
                    UserName = U.UserName,
                    KeyValue = L.KeyValue_new,
                    Code = L.CodeRiz,
                    KeyName = L.KeyName
                FROM Gn_logSystem L 
                LEFT JOIN LUsers U ON U.UserCode = L.User_Code 
                LEFT JOIN TarafH Th ON Th.Code = U.CodeTarafH 
                WHERE 1 = 1 
                {(userCode > 0 ? "AND L.User_Code = @UserCode" : "")}
                {(fromDateLocal.IsNotEmpty() ? "AND Modify_DateM >= @FromDate" : "")}
                {(toDateLocal.IsNotEmpty() ? "AND Modify_DateM <= @ToDate" : "")}";

            return sql;
        }
        #endregion
    }

}
