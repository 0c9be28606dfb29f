using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;

namespace RalroZo.Dal
{
    public static partial class GeneralServices
    {
        #region User

        /// <summary>
        /// بدست آوردن لیست کاربران سامانه
        /// </summary>
        /// <param name="isActive">فقط کاربران فعال</param>
        /// <param name="search">جستجو روی کد و نام کاربر</param>
        /// <param name="filter">فیلتر</param>
        /// <param name="sort">مرتب سازی</param>
        /// <param name="pageNo">شماره صفحه</param>
        /// <param name="serverIndex">شماره سرور در config.json (همراه با سریال قفل)</param>
        /// <param name="lockSerial">سریال قفل؛ بدون سریال، پایگاه داده کاربر جاری</param>
        /// <param name="fields">فیلدهای خروجی</param>
        public static async Task<List<UserModel>> GetUserListAsync(bool isActive = false, string search = "", string filter = "", string sort = "",
                                                                   int pageNo = -1, int serverIndex = 0, string lockSerial = null, string fields = "*")
        {
            filter = AppTools.GetCriteriaFromGrid(filter);
            sort = AppTools.GetGridSort(sort, "UserCode");
            string sqlCommand = GeneralQuery.GetUserListSql(isActive, search);

            var result = await DataAccess.GetTempDataSetAsync<UserModel>(GetUserConnection(serverIndex, lockSerial), sqlCommand, pageNo, sort, filter, fields);

            foreach (var item in result)
                item.Reg_DateMLocal = item.Reg_DateM?.GetSystemDate();

            return result;
        }

        /// <summary>
        /// بدست آوردن مشخصات کاربر همراه با نقش های او
        /// </summary>
        /// <param name="userCode">کد کاربر</param>
        public static async Task<UserModel> GetUserAsync(long userCode)
        {
            string sqlCommand = GeneralQuery.GetUserSql();

            var result = (await DataAccess.GetTempDataSetAsync<UserModel>(BaseService.GetConnection(), sqlCommand,
                new { UserCode = userCode })).FirstOrDefault();

            if (result == null)
                return null;

            result.Reg_DateMLocal = result.Reg_DateM?.GetSystemDate();
            result.FileImage = result.HasPicThumb ? Convert.ToBase64String(result.PicThumb) : null;
            result.UserRoleList = await GetUserRoleListAsync(userCode);

            return result;
        }

        /// <summary>
        /// ویرایش کاربر
        /// </summary>
        /// <param name="user">کاربر؛ کلمه عبور خالی یعنی بدون تغییر و لیست نقش خالی یعنی نقش های فعلی</param>
        /// <param name="isCloud">نسخه ابری (ثبت شناسه کاربر وب)</param>
        /// <param name="lockSerial">سریال قفل؛ بدون سریال، پایگاه داده کاربر جاری</param>
        public static async Task<ResultModel> UpdateUserAsync(UserModel user, bool isCloud, string lockSerial = null)
        {
            var returnValue = new ResultModel();

            if (user.UserCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().UserCodeNotEnter.Message);
                return returnValue;
            }

            if (user.UserName.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().UserNameIsRequired.Message);
                return returnValue;
            }

            string sqlCommand = @" 
                SELECT NameCount = (SELECT COUNT(*) FROM LUsers WHERE UserName = @UserName AND UserCode <> @UserCode)
                      ,PassWord = (SELECT PassWord FROM LUsers WHERE UserCode = @UserCode)
            ";
            var data = await DataAccess.GetTempDataSetAsync(GetUserConnection(0, lockSerial), sqlCommand,
                new { user.UserName, user.UserCode });

            if (DataAccess.GetFieldValue(data, "NameCount").ToLong() > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DuplicateUserName.Message);
                return returnValue;
            }

            // Passwords are kept coded with CodeStringDotNet; the edit form sends an empty password
            // when it is not changed.
            string passWord = user.PassWord.IsEmpty()
                ? DataAccess.GetFieldValue(data, "PassWord").ToStringEmpty()
                : user.PassWord.CodeStringDotNet();

            // The edit form sends every role with its tick; a caller that sends none (such as the
            // cloud invitation) keeps the roles the user has.
            var roleList = user.UserRoleList != null && user.UserRoleList.Count > 0
                ? user.UserRoleList.Where(x => x.Checked).ToList()
                : (await GetUserRoleListAsync(user.UserCode, GetUserConnection(0, lockSerial))).Where(x => x.Checked).ToList();

            var sqlParam = user.GetDictionary();
            sqlParam["PassWord"] = passWord;
            for (int i = 1; i <= roleList.Count; i++)
                sqlParam.Add("CodeRols" + i, roleList[i - 1].Code);

            // Nobody is signed in on the invitation page, so the log is written for the user himself.
            var loginInfo = ConstManager.LoginInfo;
            var sqlLog = GeneralQuery.InsertLogSql("LUsers", "UserCode", null, "Edit",
                TextManager.GetInstance().EditUser + ": " + user.UserName, "@UserCode", sqlParam,
                loginInfo?.UserCode ?? user.UserCode.ToString(), loginInfo == null ? 0 : loginInfo.BranchCode);

            sqlCommand = GeneralQuery.UpdateUserSql(isCloud, user.WebUserId, user.IsRabetValtelix, roleList.Count, user.PicThumb == null) + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetUserConnection(0, lockSerial), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().EditUserWasSuccessful);
            returnValue.ReturnValue = user.UserCode.ToString();

            return returnValue;
        }

        /// <summary>
        /// The database of another company (by its serial), or the signed-in user's.
        /// </summary>
        private static SqlConnection GetUserConnection(int serverIndex, string lockSerial)
        {
            return lockSerial.IsNotEmpty() ? ConnectionManager.GetConnection(serverIndex, lockSerial) : BaseService.GetConnection();
        }

        #endregion

        #region Role

        /// <summary>
        /// بدست آوردن نقش های کاربری برای کاربر جدید (هیچ نقشی انتخاب نشده)
        /// </summary>
        public static async Task<List<CheckedModel>> GetUserRoleListAsync()
        {
            return await GetUserRoleListAsync(-1);
        }

        /// <summary>
        /// بدست آوردن نقش های کاربری؛ نقش های کاربر انتخاب شده اند
        /// </summary>
        /// <param name="userCode">کد کاربر</param>
        /// <param name="connection">اتصال در صورت وجود</param>
        private static async Task<List<CheckedModel>> GetUserRoleListAsync(long userCode, SqlConnection connection = null)
        {
            string sqlCommand = GeneralQuery.GetUserRoleListSql();

            var result = await DataAccess.GetTempDataSetAsync<CheckedModel>(BaseService.GetConnection(connection), sqlCommand,
                new { Code = userCode });

            return result;
        }

        #endregion
    }
}
