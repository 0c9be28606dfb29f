using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ObvoMex.Utils;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;

namespace RalroZo.Dal
{
    /// <summary>
    /// سرویس های عمومی سامانه: مقادیر پیکربندی، کد جدید، نشست ها، دسترسی ها و منو، گزارشات،
    /// مشخصات کارگزار، شعبه ها، اطلاعیه ها، سال های مالی و شهرها
    /// </summary>
    public static partial class GeneralServices
    {
        /// <summary>
        /// نوع سامانه در جداول سیستم ها و فرم ها (Gn_Sys*, Gn_Task_M) که GetSystemTaskSql آن را کد شده مقایسه می کند.
        /// The same application name is sent to the maker's service at login (appName in StaticManager).
        /// </summary>
        private const string SystemType = "RalroZo";

        #region KeyValue

        /// <summary>
        /// بدست آوردن مقدار یک کلید پیکربندی
        /// </summary>
        /// <param name="key">نام کلید</param>
        /// <param name="section">بخش کلید</param>
        /// <param name="extDb">پیکربندی پایگاه داده اصلی (بخش انتخاب شده config.json)</param>
        /// <param name="connection">اتصال جاری در صورت وجود</param>
        /// <returns>مقدار کلید؛ کلید ثبت نشده متن خالی برمی گرداند</returns>
        public static async Task<string> GetKeyValueAsync(string key, string section = "Public", bool extDb = false, SqlConnection connection = null)
        {
            // Reads through the same database function the sale services call inline
            // (dbo.Fn_Gn_GetKeyValue(key, section)); key and section go in as parameters.
            string sqlCommand = " SELECT Value = dbo.Fn_Gn_GetKeyValue(@Key, @Section) ";

            var result = await DataAccess.GetSqlResultAsync(connection ?? GetKeyValueConnection(extDb), sqlCommand,
                new { Key = key, Section = section });

            return result.ToStringEmpty();
        }

        /// <summary>
        /// ثبت مقدار یک کلید پیکربندی
        /// </summary>
        /// <param name="key">نام کلید</param>
        /// <param name="value">مقدار؛ مقدار null کلید را خالی می کند</param>
        /// <param name="section">بخش کلید</param>
        /// <param name="extDb">پیکربندی پایگاه داده اصلی</param>
        /// <param name="connection">اتصال جاری در صورت وجود</param>
        public static async Task SetKeyValueAsync(string key, string value, string section = "Public", bool extDb = false, SqlConnection connection = null)
        {
            string sqlCommand = GeneralQuery.GetKeyValueSql(key, value, section, extDb);

            await DataAccess.ExecuteCommandAsync(connection ?? GetKeyValueConnection(extDb), sqlCommand);
        }

        /// <summary>
        /// بدست آوردن مقادیر چند کلید پیکربندی
        /// </summary>
        /// <param name="nameList">نام کلیدها</param>
        /// <param name="extDb">پیکربندی پایگاه داده اصلی</param>
        /// <param name="connection">اتصال جاری در صورت وجود</param>
        /// <returns>یک ردیف برای هر نام، به همان ترتیب نام ها؛ کلید ثبت نشده مقدار خالی دارد</returns>
        public static async Task<List<ConfigParamModel>> GetConfigArrayAsync(List<string> nameList, bool extDb = false, SqlConnection connection = null)
        {
            var result = new List<ConfigParamModel>();
            if (nameList == null || nameList.Count == 0)
                return result;

            // Callers read the answer by position (data[0], data[1]) as well as by Param, so every
            // name gets its row, in the order given, even when the key is not stored.
            var sqlParam = new Dictionary<string, object>();
            var sbValues = new StringBuilder();
            for (int i = 0; i < nameList.Count; i++)
            {
                sbValues.Append((i > 0 ? "," : "") + $"({i}, @Param{i})");
                sqlParam.Add("Param" + i, nameList[i]);
            }

            string sqlCommand = $@" 
                SELECT T.Param
                      ,Value = dbo.Fn_Gn_GetKeyValue(T.Param, N'Public')
                  FROM (VALUES {sbValues}) T(Radif, Param)
                 ORDER BY T.Radif 
            ";

            result = await DataAccess.GetTempDataSetAsync<ConfigParamModel>(connection ?? GetKeyValueConnection(extDb), sqlCommand, sqlParam);

            return result;
        }

        /// <summary>
        /// Keys of the customer's database are read on the signed-in user's connection; the others on
        /// the main section of config.json.
        /// </summary>
        private static SqlConnection GetKeyValueConnection(bool extDb)
        {
            return extDb ? ConnectionManager.GetConnection(true) : BaseService.GetConnection();
        }

        #endregion

        #region MaxCode

        /// <summary>
        /// بدست آوردن کد بعدی یک جدول
        /// </summary>
        /// <param name="tableName">نام جدول</param>
        /// <param name="fieldName">نام فیلد کد</param>
        /// <param name="filter">شرط (بدون WHERE)</param>
        /// <param name="connection">اتصال جاری در صورت وجود</param>
        /// <returns>بزرگترین کد عددی به علاوه یک؛ برای جدول خالی 1</returns>
        public static async Task<long> GetMaxCodeAsync(string tableName, string fieldName = "Code", string filter = "", SqlConnection connection = null)
        {
            string sqlCommand = GeneralQuery.GetMaxCodeSql(tableName, fieldName, filter);

            long result = (await DataAccess.GetSqlResultAsync(BaseService.GetConnection(connection), sqlCommand)).ToLong(-1);

            return result;
        }

        #endregion

        #region Validation

        /// <summary>
        /// بررسی مجوز تغییر اطلاعات پایه مشترک (واحد، گروه کالا، نوع سند، انبار) در حالت شعبه
        /// </summary>
        /// <returns>
        /// کاربر غیر ادمینی که در یک شعبه وارد شده مجاز نیست؛ در غیر این صورت نتیجه موفق بدون پیام
        /// </returns>
        public static ResultModel ValidationBranch()
        {
            var returnValue = new ResultModel();

            // The same rule the branch filters of GeneralQuery follow (BranchCode > 0 and not an admin
            // user): such a user sees and changes only the data of the branch, so definitions shared
            // by every branch are refused to him.
            var loginInfo = ConstManager.LoginInfo;
            if (loginInfo != null && loginInfo.BranchCode > 0 && loginInfo.IsAdminUser.Not())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().UserNotAdmin.Message);
            }

            return returnValue;
        }

        #endregion

        #region Tools

        /// <summary>
        /// ترجمه مقادیر متنی فیلدهای داده شده از لیست
        /// </summary>
        /// <param name="dataList">لیست داده</param>
        /// <param name="fieldNames">نام فیلدهای متنی</param>
        /// <returns>همان لیست با مقادیر ترجمه شده</returns>
        public static List<T> TranslateData<T>(List<T> dataList, params string[] fieldNames)
        {
            if (dataList == null || fieldNames == null)
                return dataList;

            // Names that are not string properties of T are passed over.
            var properties = fieldNames.Select(x => typeof(T).GetProperty(x))
                                       .Where(x => x != null && x.PropertyType == typeof(string) && x.CanWrite)
                                       .ToList();

            foreach (var item in dataList)
            {
                foreach (var property in properties)
                {
                    var value = property.GetValue(item) as string;
                    if (value.IsNotEmpty())
                        property.SetValue(item, Translate.GetValue(value));
                }
            }

            return dataList;
        }

        /// <summary>
        /// ایجاد یک شناسه یکتا
        /// </summary>
        public static string GetUniqueKey()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// بررسی کلید دستگاه کارتخوان (پوز)
        /// </summary>
        /// <param name="posKey">کلید کد شده پوز</param>
        /// <returns>
        /// true برای کلیدی که مانند کلیدهای ساخته شده در لیست حساب های بانکی است:
        /// "سریال قفل|آدرس سرور" یا "سریال قفل|آدرس سرور|سریال|پذیرنده|پایانه|آدرس پوز" کد شده با CodeStringDotNet
        /// </returns>
        public static bool IsValidPosKey(string posKey)
        {
            if (posKey.IsEmpty())
                return false;

            // DecodeStringDotNet hands back text that is not coded unchanged, so such a key is
            // refused.
            string value = posKey.DecodeStringDotNet();
            if (value == posKey)
                return false;

            // Type 3 readers carry two parts and type 4 readers six (TrsServices GetBankAccount*).
            var parts = value.Split('|');
            return (parts.Length == 2 || parts.Length == 6) && parts[0].IsNotEmpty() && parts[1].IsNotEmpty();
        }

        #endregion

        #region Session

        /// <summary>
        /// بدست آوردن اطلاعات ورود کاربر از نشست ثبت شده
        /// </summary>
        /// <param name="token">توکن کاربر: "شناسه نشست:..."</param>
        /// <returns>اطلاعات ورود؛ برای توکن نامعتبر یا ناشناخته null</returns>
        public static async Task<TGn_LoginInfo> GetLoginInfoAsync(string token)
        {
            if (token.IsEmpty())
                return null;

            // The session id is the part before the first ':', as AuthenticateMethod reads it.
            string sessionId = token.Split(':')[0].Trim();
            if (sessionId.IsEmpty())
                return null;

            string sqlCommand = " SELECT Token FROM Gn_WebSessions WHERE SessionId = @SessionId ";
            string sessionToken = (await DataAccess.GetSqlResultAsync(ConnectionManager.GetConnection(true), sqlCommand,
                new { SessionId = sessionId })).ToStringEmpty();

            return ReadSessionToken(sessionToken);
        }

        /// <summary>
        /// The session row keeps the login info as JSON coded with CodeStringDotNet (see the currency
        /// updates of GeneralApi); anything else stored there gives null.
        /// </summary>
        private static TGn_LoginInfo ReadSessionToken(string sessionToken)
        {
            string loginInfoJson = sessionToken.DecodeStringDotNet();
            if (loginInfoJson.IsEmpty() || loginInfoJson.TrimStart().StartsWith("{").Not())
                return null;

            try
            {
                return JsonConvert.DeserializeObject<TGn_LoginInfo>(loginInfoJson);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// به روزرسانی اطلاعات ورود و زمان آخرین درخواست نشست
        /// </summary>
        /// <param name="loginInfo">اطلاعات ورود کاربر</param>
        public static async Task UpdateTokenAsync(TGn_LoginInfo loginInfo)
        {
            string sqlCommand = " UPDATE Gn_WebSessions SET LastRqTime = GETDATE(), Token = @Token WHERE SessionId = @SessionId ";

            await DataAccess.ExecuteCommandAsync(ConnectionManager.GetConnection(true), sqlCommand,
                new { Token = JsonConvert.SerializeObject(loginInfo).CodeStringDotNet(), loginInfo.SessionId });
        }

        /// <summary>
        /// حذف نشست کاربر (خروج از سامانه)
        /// </summary>
        /// <param name="sessionId">شناسه نشست</param>
        /// <param name="userCode">کد کاربر</param>
        public static async Task DeleteTokenAsync(string sessionId, long userCode)
        {
            string sqlCommand = " DELETE Gn_WebSessions WHERE SessionId = @SessionId ";

            await DataAccess.ExecuteCommandAsync(ConnectionManager.GetConnection(true), sqlCommand, new { SessionId = sessionId });

            // The user's session also leaves the online users kept in memory.
            lock (StaticManager.OnlineUsers)
            {
                foreach (var key in StaticManager.OnlineUsers.Where(x => x.Value.SessionId == sessionId && x.Value.UserCode == userCode)
                                                             .Select(x => x.Key).ToList())
                    StaticManager.OnlineUsers.Remove(key);
            }
        }

        /// <summary>
        /// به روزرسانی زمان آخرین درخواست نشست
        /// </summary>
        /// <param name="sessionId">شناسه نشست</param>
        public static async Task UpdateSessionReqTimeAsync(string sessionId)
        {
            string sqlCommand = " UPDATE Gn_WebSessions SET LastRqTime = GETDATE() WHERE SessionId = @SessionId ";

            await DataAccess.ExecuteCommandAsync(ConnectionManager.GetConnection(true), sqlCommand, new { SessionId = sessionId });
        }

        /// <summary>
        /// بدست آوردن لیست کاربران آنلاین
        /// </summary>
        /// <param name="currentLockSerial">فقط کاربران قفل کاربر جاری</param>
        /// <returns>یک ردیف برای هر نشست ثبت شده</returns>
        public static async Task<List<OnlineUserModel>> GetOnlineUserListAsync(bool currentLockSerial)
        {
            var result = new List<OnlineUserModel>();
            string lockSerial = ConstManager.LoginInfo?.LockSerial;

            string sqlCommand = " SELECT SessionId, Token, LastRqTime FROM Gn_WebSessions ";
            var sessionList = await DataAccess.GetTempDataSetAsync(ConnectionManager.GetConnection(true), sqlCommand);

            for (int i = 0; i < sessionList.Count; i++)
            {
                // A row whose stored login cannot be read is not counted.
                var loginInfo = ReadSessionToken(DataAccess.GetFieldValue(sessionList, "Token", i).ToStringEmpty());
                if (loginInfo == null || (currentLockSerial && loginInfo.LockSerial != lockSerial))
                    continue;

                var lastRequestTime = DataAccess.GetFieldValue(sessionList, "LastRqTime", i).ToDateTime();
                result.Add(new OnlineUserModel
                {
                    SessionId = DataAccess.GetFieldValue(sessionList, "SessionId", i).ToStringEmpty(),
                    UserName = loginInfo.UserName,
                    UserCode = loginInfo.UserCode.ToLong(-1),
                    CompanyName = loginInfo.CompanyName,
                    DbName = loginInfo.ConnectionSection?.Database,
                    LockSerial = loginInfo.LockSerial,
                    LoginDateTime = lastRequestTime ?? loginInfo.LastRqTime,
                    LoginDateTimeLocal = (lastRequestTime ?? loginInfo.LastRqTime).GetSystemDateTime(),
                    UserImageFolderPath = loginInfo.UserImageFolderPath
                });
            }

            return result;
        }

        #endregion

        #region SystemAccess

        /// <summary>
        /// بدست آوردن اقلام قفل (سیستم ها و تعداد آن ها) از سرویس مرکزی
        /// </summary>
        /// <param name="lockSerial">سریال قفل</param>
        public static async Task<List<LockDetailModel>> GetLockDetailAsync(string lockSerial)
        {
            string sessionId = await StaticManager.GetTalrozaAutoSessionIdAsync();

            var result = await Tools.ExecuteWebApiAsync<List<LockDetailModel>>(ApiManager.Talroza.GetLockAccount, new
            {
                sessionId,
                lockSerial
            });

            return result ?? new List<LockDetailModel>();
        }

        /// <summary>
        /// بررسی وجود یک سیستم در قفل کاربر جاری
        /// </summary>
        /// <param name="systemCode">کد سیستم (مانند 422 فروشگاهی اندروید)</param>
        public static async Task<bool> CheckSystemAccessAsync(string systemCode)
        {
            var lockDetail = await GetLockDetailAsync(ConstManager.LoginInfo.LockSerial);

            return lockDetail.Any(x => x.Code == systemCode);
        }

        /// <summary>
        /// بدست آوردن فرم های سامانه وب که کاربر به آن ها دسترسی دارد
        /// </summary>
        /// <param name="lockSerial">سریال قفل</param>
        /// <param name="userCode">کد کاربر</param>
        /// <returns>نام لاتین فرم ها (Task_Ename)</returns>
        public static async Task<List<string>> GetSystemTaskAsync(string lockSerial, long userCode)
        {
            // The systems bought on the lock decide which forms exist at all.
            var lockDetail = await GetLockDetailAsync(lockSerial);
            string shData = lockDetail.Where(x => x.Code.IsNumeric())
                                      .Select(x => x.Code.ToLong().ToString())
                                      .Distinct()
                                      .Join(",");
            if (shData.IsEmpty())
                return new List<string>();

            // An admin user has every form of the lock; any other user only the forms his web roles
            // grant (Gn_RolLimits, TypeCode 1).
            string sqlWhere = $@" 
                   AND (
                        EXISTS (SELECT 1 FROM LUsers WHERE UserCode = @UserCode AND IsAdminUser = 1) 
                        OR M.EA COLLATE DATABASE_DEFAULT IN ({GeneralQuery.GetUserAccessFormNameSql()})
                       )";

            string sqlCommand = GeneralQuery.GetSystemTaskSql(shData, SystemType, true, sqlWhere);

            var result = await DataAccess.GetTempDataSetAsync<SystemTaskModel>(BaseService.GetConnection(), sqlCommand,
                new { UserCode = userCode });

            return result.Where(x => x.Task_Ename.IsNotEmpty()).Select(x => x.Task_Ename).Distinct().ToList();
        }

        /// <summary>
        /// ایجاد منوی سامانه برای کاربر جاری
        /// </summary>
        /// <returns>منوهای مجاز کاربر؛ null وقتی کاربر به هیچ فرم وبی دسترسی ندارد</returns>
        public static async Task<List<MenuModel>> CreateBpmsMenuAsync()
        {
            var loginInfo = ConstManager.LoginInfo;
            var systemTasks = await GetSystemTaskAsync(loginInfo.LockSerial, loginInfo.UserCode.ToLong(-1));

            // No web form at all: the caller sends the user to the WebVersionAccess page.
            if (systemTasks.Count == 0)
                return null;

            var menuList = await MenuBar.CreateBpmsMenuAsync();

            // Entries without GhId (main entries, headers) are open to everyone; the others stay
            // when the user has their form.
            var result = menuList.Where(x => MenuBar.HasAccess(systemTasks, x.GhId)).ToList();

            // Main entries, headers and expand rows left without any child are dropped, level by
            // level, so no empty menu is shown.
            bool removed;
            do
            {
                var emptyList = result.Where(x => (x.IsMain || x.IsHeader || x.IsExpand) && result.All(c => c.ParentID != x.ID))
                                      .ToList();
                removed = emptyList.Count > 0;
                result.RemoveAll(x => emptyList.Contains(x));
            } while (removed);

            if (result.Count == 0)
                return null;

            return result;
        }

        /// <summary>
        /// بدست آوردن دکمه های مجاز کاربر جاری در یک فرم
        /// </summary>
        /// <param name="ghId">شناسه فرم</param>
        /// <returns>شناسه دکمه ها (مانند N_Web_User_Add)</returns>
        public static async Task<List<string>> GetButtonAccessAsync(string ghId)
        {
            var loginInfo = ConstManager.LoginInfo;

            if (loginInfo.IsAdminUser)
            {
                // An admin user has every button of the form. A document-type form carries the
                // type after its GhId (N_Web_PishFactor_5, see MenuBar.GetRowMenu).
                var menuList = await MenuBar.CreateBpmsMenuAsync();
                return menuList.Where(x => x.GhId.IsNotEmpty() && x.PermissionAction != null &&
                                           (x.GhId.ToLower() == ghId.ToStringEmpty().ToLower() ||
                                            ghId.ToStringEmpty().ToLower().StartsWith(x.GhId.ToLower() + "_")))
                               .SelectMany(x => x.PermissionAction.Select(p => p.Id))
                               .Distinct()
                               .ToList();
            }

            string sqlCommand = $" SELECT T.ItemName FROM ({GeneralQuery.GetUserRoleDetailList()})T WHERE T.FormName = @FormName ";

            var result = await DataAccess.GetTempDataSetAsync<string>(BaseService.GetConnection(), sqlCommand,
                new { Code = loginInfo.UserCode.ToLong(-1), FormName = ghId });

            return result.Where(x => x.IsNotEmpty()).Distinct().ToList();
        }

        #endregion

        #region Chart

        /// <summary>
        /// بدست آوردن داده نمودار خرید و فروش ماهانه صفحه اصلی
        /// </summary>
        public static async Task<List<object>> GetChartMainAsync()
        {
            var loginInfo = ConstManager.LoginInfo;
            string sqlCommand = GeneralQuery.GetSqlChartMain(loginInfo.DateTimeType == DateTimeType.Persian);

            var result = await DataAccess.GetTempDataSetAsync(BaseService.GetConnection(), sqlCommand,
                new { loginInfo.BranchCode });

            return result;
        }

        #endregion

        #region GridView

        /// <summary>
        /// بدست آوردن ستون های ذخیره شده یک گرید
        /// </summary>
        /// <param name="pageAddress">آدرس صفحه</param>
        /// <param name="gridName">نام گرید</param>
        public static async Task<List<GridViewDetailModel>> GetGridColumnListAsync(string pageAddress, string gridName)
        {
            // The same lookup the GridView tag helper makes for the saved columns of a grid.
            string sqlCommand = @" 
                SELECT ColumnName = ColumnName_En
                      ,ColumnCaption = ColumnName_Fr
                      ,ColumnWidth
                      ,IsComma = IsKamaFromat
                      ,ColumnType
                  FROM Gn_GridViewDetail 
                 WHERE CodeHdr IN (
                                   SELECT TOP 1 Code 
                                     FROM Gn_GridView
                                    WHERE ClassNameForm = @ClassNameForm 
                                      AND DbGridName = @GridName
                                  )
                 ORDER BY ColumnOrder 
            ";

            var result = await DataAccess.GetTempDataSetAsync<GridViewDetailModel>(BaseService.GetConnection(), sqlCommand,
                new { ClassNameForm = pageAddress, GridName = gridName });

            return result;
        }

        #endregion

        #region Report

        /// <summary>
        /// بدست آوردن لیست گزارشات یک گروه
        /// </summary>
        /// <param name="reportGroupName">نام گروه گزارش</param>
        public static async Task<List<CodeNameStringModel>> GetReportListAsync(string reportGroupName)
        {
            string sqlCommand = GeneralQuery.GetReportListSql(reportGroupName, ConstManager.LoginInfo?.Language, true);

            var result = await DataAccess.GetTempDataSetAsync<CodeNameStringModel>(BaseService.GetConnection(), sqlCommand);

            return result;
        }

        /// <summary>
        /// بدست آوردن لیست پارامترهای یک گزارش
        /// </summary>
        /// <param name="reportName">نام (کد) گزارش</param>
        /// <param name="isSystemic">گزارش سیستمی</param>
        public static async Task<List<ReportParamDetailModel>> GetReportParamListAsync(string reportName, bool isSystemic)
        {
            string sqlCommand = GeneralQuery.GetReportParamListSql(isSystemic);

            var result = await DataAccess.GetTempDataSetAsync<ReportParamDetailModel>(BaseService.GetConnection(), sqlCommand,
                new { ReportCode = reportName });

            return result;
        }

        #endregion

        #region CompanyInfo

        /// <summary>
        /// بدست آوردن مشخصات کارگزار
        /// </summary>
        /// <param name="serverIndex">شماره سرور در config.json</param>
        /// <param name="lockSerial">سریال قفل؛ بدون سریال، پایگاه داده کاربر جاری</param>
        public static async Task<CompanyInfoModel> GetCompanyInfoAsync(int? serverIndex = null, string lockSerial = null)
        {
            string sqlCommand = GeneralQuery.GetCompanyInfoSql();

            // The invite page reads a company by its serial, with nobody signed in.
            var connection = lockSerial.IsNotEmpty()
                ? ConnectionManager.GetConnection(serverIndex ?? 0, lockSerial)
                : BaseService.GetConnection();

            var result = (await DataAccess.GetTempDataSetAsync<CompanyInfoModel>(connection, sqlCommand)).FirstOrDefault();

            if (result != null)
            {
                result.FileImage = result.PicThumb != null && result.PicThumb.Length > 0 ? Convert.ToBase64String(result.PicThumb) : null;
                result.Stamp64 = result.Stamp != null && result.Stamp.Length > 0 ? Convert.ToBase64String(result.Stamp) : null;
            }

            return result;
        }

        #endregion

        #region Branch

        /// <summary>
        /// بدست آوردن لیست شعبه ها
        /// </summary>
        /// <param name="userCode">کد کاربر؛ بزرگتر از صفر فقط شعبه های کاربر</param>
        /// <param name="filter">فیلتر</param>
        public static async Task<List<BranchModel>> GetBranchListAsync(long userCode, string filter)
        {
            filter = AppTools.GetCriteriaFromGrid(filter);
            string sqlCommand = GeneralQuery.GetBranchListSql(userCode);

            var result = await DataAccess.GetTempDataSetAsync<BranchModel>(BaseService.GetConnection(), sqlCommand, -1, "Code", filter, "*",
                new { UserCode = userCode, ConstManager.LoginInfo.BranchCode });

            return result;
        }

        #endregion

        #region Bulletin

        /// <summary>
        /// بدست آوردن لیست اطلاعیه ها
        /// </summary>
        /// <param name="getImage">همراه با تصویر</param>
        /// <param name="filter">فیلتر</param>
        /// <param name="sort">مرتب سازی</param>
        /// <param name="pageNo">شماره صفحه</param>
        public static async Task<List<NewsModel>> GetBulletinListAsync(bool getImage, string filter, string sort, int pageNo)
        {
            filter = AppTools.GetCriteriaFromGrid(filter);
            sort = AppTools.GetGridSort(sort, "Code DESC");
            string sqlCommand = GeneralQuery.GetBulletinListSql(getImage);

            var result = await DataAccess.GetTempDataSetAsync<NewsModel>(BaseService.GetConnection(), sqlCommand, pageNo, sort, filter);

            return result;
        }

        #endregion

        #region Year

        /// <summary>
        /// بدست آوردن لیست سال های مالی
        /// </summary>
        /// <param name="filter">فیلتر</param>
        /// <param name="sort">مرتب سازی</param>
        /// <param name="pageNo">شماره صفحه</param>
        public static async Task<List<YearModel>> GetYearListAsync(string filter = "", string sort = "", int pageNo = -1)
        {
            filter = AppTools.GetCriteriaFromGrid(filter);
            sort = AppTools.GetGridSort(sort, "Code");
            string sqlCommand = GeneralQuery.GetYearListSql();

            var result = await DataAccess.GetTempDataSetAsync<YearModel>(BaseService.GetConnection(), sqlCommand, pageNo, sort, filter);

            foreach (var item in result)
            {
                item.FromDatePersian = item.FromDate?.GetSystemDate();
                item.ToDatePersian = item.ToDate?.GetSystemDate();
            }

            return result;
        }

        #endregion

        #region City

        /// <summary>
        /// بدست آوردن لیست استان ها
        /// </summary>
        public static async Task<List<CodeNameViewModel>> GetProvinceListAsync()
        {
            string sqlCommand = GeneralQuery.GetProvincesSql();

            var result = await DataAccess.GetTempDataSetAsync<CodeNameViewModel>(BaseService.GetConnection(), sqlCommand, -1, "Name", "");

            return result;
        }

        /// <summary>
        /// بدست آوردن لیست شهرها
        /// </summary>
        /// <param name="provinceCode">کد استان؛ بدون کد همه شهرها</param>
        /// <param name="search">جستجو</param>
        /// <param name="selectedCode">کد انتخاب شده</param>
        /// <param name="filter">فیلتر</param>
        /// <param name="sort">مرتب سازی</param>
        /// <param name="pageNo">شماره صفحه</param>
        public static async Task<List<CityModel>> GetCityListAsync(long provinceCode = -1, string search = null, string selectedCode = null,
                                                                   string filter = null, string sort = null, int pageNo = -1)
        {
            filter = AppTools.GetCriteriaFromGrid(filter, search, selectedCode, null, "Code");
            sort = AppTools.GetGridSort(sort, "Name", selectedCode);
            string sqlCommand = GeneralQuery.GetCitiesSql(provinceCode);

            var result = await DataAccess.GetTempDataSetAsync<CityModel>(BaseService.GetConnection(), sqlCommand, pageNo, sort, filter, "*",
                new { ProvinceCode = provinceCode });

            return result;
        }

        #endregion
    }
}
