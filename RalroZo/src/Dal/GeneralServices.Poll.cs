using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ObvoMex.Utils;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;

namespace RalroZo.Dal
{
    public static partial class GeneralServices
    {
        #region Poll

        /// <summary>
        /// بدست آوردن سوالات یک نظرسنجی
        /// </summary>
        /// <param name="pollTypeCode">کد نوع نظرسنجی</param>
        public static async Task<List<PollQuestion>> GetQuestionListAsync(long pollTypeCode)
        {
            string sqlCommand = @" 
                SELECT Code
                      ,Name
                      ,CodeType
                      ,Descr
                      ,Options1
                      ,Options2
                      ,Options3
                      ,Options4
                      ,Options5
                      ,Options6
                      ,Radif
                  FROM ValtelixPlusExtDbApp..Nz_PollQuestions
                 WHERE CodeType = @CodeType
                 ORDER BY Radif 
            ";

            var result = await DataAccess.GetTempDataSetAsync<PollQuestion>(BaseService.GetConnection(), sqlCommand,
                new { CodeType = pollTypeCode });

            return result;
        }

        /// <summary>
        /// ثبت پاسخ کاربر به یک نظرسنجی
        /// </summary>
        /// <param name="answerList">گزینه انتخاب شده هر سوال</param>
        /// <param name="pollTypeCode">کد نوع نظرسنجی</param>
        /// <param name="description">توضیحات</param>
        /// <param name="userName">نام کاربر</param>
        /// <returns>کد پاسخ در ReturnValue</returns>
        public static async Task<ResultModel> SavePollAsync(List<PollAnswer> answerList, long pollTypeCode, string description, string userName)
        {
            var returnValue = new ResultModel();
            answerList ??= new List<PollAnswer>();

            // The answer is kept in NZ_Answer by poll type and user name, the way the poll access
            // query looks for polls the user has not answered yet; it is sent to the maker later
            // (UpdatePoll).
            var sqlParam = new Dictionary<string, object>
            {
                { "CodeType", pollTypeCode },
                { "NameUser", userName },
                { "Tozihat", description },
                { "RegDateTime", DateTime.Now }
            };

            var sbSql = new StringBuilder();
            sbSql.Append(@" 
                DECLARE @Code bigint 
                SET @Code = (SELECT ISNULL(MAX(Code),0)+1 FROM NZ_Answer) 
                INSERT INTO NZ_Answer
                           (Code
                           ,NameUser
                           ,Tozihat
                           ,RegDateTime
                           ,CodeType
                           ,IsSend)
                     VALUES
                           (@Code
                           ,@NameUser
                           ,@Tozihat
                           ,@RegDateTime
                           ,@CodeType
                           ,0)
            ");

            for (int i = 0; i < answerList.Count; i++)
            {
                sbSql.Append($@" 
                INSERT INTO NZ_AnswerDetail
                           (CodeAnswer
                           ,CodeQuestion
                           ,OptionSel)
                     VALUES
                           (@Code
                           ,@CodeQuestion{i}
                           ,@OptionSel{i})
                ");
                sqlParam.Add("CodeQuestion" + i, answerList[i].QuestionCode);
                sqlParam.Add("OptionSel" + i, answerList[i].AnswerCode);
            }

            sbSql.Append(" SELECT @Code ");

            var code = (await DataAccess.GetSqlResultWithTranAsync(BaseService.GetConnection(), sbSql.ToString(), sqlParam)).ToLong(-1);

            returnValue.ReturnValue = code.ToString();

            return returnValue;
        }

        /// <summary>
        /// بدست آوردن نظرسنجی قفل از سرویس مرکزی
        /// </summary>
        /// <param name="lockSerial">سریال قفل</param>
        public static async Task<PollData> GetPollDataAsync(string lockSerial)
        {
            var result = await Tools.ExecuteWebApiAsync<PollData>(ApiManager.Valtelix.GetPollData, new
            {
                lockSerial
            });

            return result ?? new PollData();
        }

        /// <summary>
        /// ثبت نظرسنجی دریافت شده از سرویس مرکزی
        /// </summary>
        /// <param name="pollData">نوع، زمان بندی و سوالات نظرسنجی</param>
        /// <param name="serverIndex">شماره سرور کاربر در config.json</param>
        public static async Task InsertPollDataAsync(PollData pollData, int serverIndex)
        {
            var loginInfo = ConstManager.LoginInfo;
            long pollTypeCode = pollData.PollType?.Code ?? 0;

            string sqlCommand = GeneralQuery.InsertPollDataSql(pollTypeCode, pollData.PollQuestions ?? new List<PollQuestion>());

            // The serial is stored coded twice, as the poll access query compares it.
            var sqlParam = new
            {
                Name = pollData.PollType?.Name,
                TypeAzDate = pollData.PollType?.Az_Date,
                TypeTaDate = pollData.PollType?.Ta_Date,
                PollTypeIsActive = pollData.PollType?.IsActive ?? false,
                Description = pollData.PollType?.Description,
                Serial = loginInfo.LockSerial.CodeStringDotNet().CodeStringDotNet(),
                PollOrderCode = pollData.PollOrder?.Code,
                OrderAzDate = pollData.PollOrder?.AzDate,
                OrderTaDate = pollData.PollOrder?.TaDate,
                PollOrderIsActive = pollData.PollOrder?.IsActive ?? false
            };

            await DataAccess.ExecuteCommandWithTranAsync(ConnectionManager.GetConnection(serverIndex, loginInfo.LockSerial), sqlCommand, sqlParam);
        }

        /// <summary>
        /// بدست آوردن پاسخ ارسال نشده کاربر برای سرویس مرکزی
        /// </summary>
        /// <param name="userName">نام کاربر</param>
        /// <param name="userCode">کد کاربر</param>
        /// <returns>پاسخ و جزئیات آن؛ بدون پاسخ ارسال نشده PollAnswer خالی است</returns>
        public static async Task<PollAnswerData> GetPollAnswerDataAsync(string userName, long userCode)
        {
            var loginInfo = ConstManager.LoginInfo;
            var result = new PollAnswerData();

            string sqlCommand = @" 
                SELECT TOP 1 
                       A.Code
                      ,A.NameUser
                      ,A.Tozihat
                      ,RegDateTime = CAST(A.RegDateTime AS nvarchar(50))
                      ,A.CodeType
                      ,IsRabet = CAST(ISNULL((SELECT IsRabetValtelix FROM LUsers WHERE UserCode = @UserCode), 0) AS bit)
                      ,UserRolls = STUFF((SELECT N',' + R.Name 
                                            FROM Gn_Rols R 
                                           INNER JOIN Gn_RolsUsers Ru ON Ru.CodeRols = R.Code 
                                           WHERE Ru.CodeUser = @UserCode 
                                             FOR XML PATH('')), 1, 1, N'')
                  FROM NZ_Answer A
                 WHERE A.NameUser = @NameUser
                   AND ISNULL(A.IsSend, 0) = 0
                 ORDER BY A.Code 
            ";

            result.PollAnswer = (await DataAccess.GetTempDataSetAsync<PollAnswerHeader>(BaseService.GetConnection(), sqlCommand,
                new { NameUser = userName, UserCode = userCode })).FirstOrDefault();

            if (result.PollAnswer == null)
                return result;

            // The serial and the maker's customer code tell the maker whose answer it is.
            result.PollAnswer.ShId = loginInfo.LockSerial.ToLong(-1);
            result.PollAnswer.ShIdCodeTh = loginInfo.CorrespondenceCode;

            sqlCommand = " SELECT CodeQuestion, OptionSel FROM NZ_AnswerDetail WHERE CodeAnswer = @Code ";
            result.PollDetails = await DataAccess.GetTempDataSetAsync<PollDetail>(BaseService.GetConnection(), sqlCommand,
                new { result.PollAnswer.Code });

            return result;
        }

        /// <summary>
        /// ارسال پاسخ نظرسنجی به سرویس مرکزی
        /// </summary>
        /// <param name="lockSerial">سریال قفل</param>
        /// <param name="pollAnswerData">پاسخ و جزئیات آن</param>
        /// <returns>ارسال موفق</returns>
        public static async Task<bool> InsertPollAnswerAsync(string lockSerial, PollAnswerData pollAnswerData)
        {
            var result = await Tools.ExecuteWebApiAsync<bool>(ApiManager.Valtelix.InsertPollAnswer, new
            {
                lockSerial,
                pollAnswerData.PollAnswer,
                pollAnswerData.PollDetails
            });

            return result;
        }

        /// <summary>
        /// ثبت ارسال پاسخ نظرسنجی کاربر
        /// </summary>
        /// <param name="pollTypeCode">کد نوع نظرسنجی</param>
        /// <param name="userName">نام کاربر</param>
        public static async Task UpdatePollAnswerSendAsync(long pollTypeCode, string userName)
        {
            string sqlCommand = " UPDATE NZ_Answer SET IsSend = 1 WHERE CodeType = @CodeType AND NameUser = @NameUser ";

            await DataAccess.ExecuteCommandAsync(BaseService.GetConnection(), sqlCommand,
                new { CodeType = pollTypeCode, NameUser = userName });
        }

        #endregion

        #region Survey

        /// <summary>
        /// ارسال نظرسنجی سامانه ابری به سرویس مرکزی
        /// </summary>
        /// <param name="parameters">مقادیر فرم به شکل "|_In_Name=...|_In_TelNo=...|_In_Descr=..."</param>
        public static async Task SaveSurveyAsync(string parameters)
        {
            string sessionId = await StaticManager.GetTalrozaAutoSessionIdAsync();

            await Tools.ExecuteWebApiAsync<object>(ApiManager.Talroza.GetFunctionResult, new
            {
                sessionId,
                parameters
            });
        }

        #endregion
    }
}
