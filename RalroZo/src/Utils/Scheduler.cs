/*
 * Starts the default Quartz scheduler and registers three repeating background jobs, with start
 * times staggered at 5, 10 and 15 seconds after startup so they do not begin together.
 * JobAttachment clears temporary attachments every 10 minutes. JobBanner runs once a day and
 * replaces the local notice table with the list fetched from a remote web API, using the shared
 * session id cached by StaticManager. JobSession deletes web sessions that have been idle longer
 * than the configured expiry and releases the in-memory document locks those sessions held; it
 * runs every 10 minutes in cloud mode and every 5 minutes otherwise.
 */
using System;
using System.Collections.Generic;
using Quartz;
using Quartz.Impl;
using ObvoMex.Utils;
using Utils;

namespace RalroZo.Utils
{
    public static class SchedulerManager
    {
        public static async System.Threading.Tasks.Task Start()
        {
            #region Scheduler
            var scheduler = await StdSchedulerFactory.GetDefaultScheduler();

            await scheduler.Start();

            IJobDetail job = JobBuilder.Create<JobAttachment>().Build();

            ITrigger trigger = TriggerBuilder.Create()
                .StartAt(DateTimeOffset.UtcNow.AddSeconds(5))
                .WithSimpleSchedule(x => x.WithIntervalInMinutes(10).RepeatForever())
                .Build();
            await scheduler.ScheduleJob(job, trigger);

            IJobDetail jobBanner = JobBuilder.Create<JobBanner>().Build();

            ITrigger bannerTrigger = TriggerBuilder.Create()
                .StartAt(DateTimeOffset.UtcNow.AddSeconds(10))
                .WithSimpleSchedule(x => x.WithIntervalInHours(24).RepeatForever())
                .Build();
            await scheduler.ScheduleJob(jobBanner, bannerTrigger);

            IJobDetail jobSession = JobBuilder.Create<JobSession>().Build();

            ITrigger triggerSession = TriggerBuilder.Create()
                .StartAt(DateTimeOffset.UtcNow.AddSeconds(15))
                .WithSimpleSchedule(x => x.WithIntervalInMinutes(ConfigurationManager.AppSettings.IsCloud ? 10 : 5).RepeatForever())
                .Build();
            await scheduler.ScheduleJob(jobSession, triggerSession);
            #endregion
        }
    }
    public class JobAttachment : IJob
    {
        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            // The cleanup runs synchronously inside Execute, and the job reports completion as
            // soon as that call returns.
            AppTools.DeleteAttachmentTemp();
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
    public class JobBanner : IJob
    {
        public async System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            // Reuses the cached session id, or logs in again once it is older than 40 minutes,
            // before requesting the notice list.
            var sessionId = await StaticManager.GetTalrozaAutoSessionIdAsync();
            var result = await Tools.ExecuteWebApiAsync<List<Models.NoticeOrderItem>>(ApiManager.Talroza.GetNoticeList, new { sessionId, type = 1 });

            // The table is emptied only after the fetch above has succeeded, so a failed fetch
            // leaves the old notices in place; a notice whose insert fails below stays absent
            // until the next daily run.
            var sqlCommand =
                "DELETE [ValtelixPlusExtDbApp]..Snc_NoticeCenter";

            await DataAccess.ExecuteCommandAsync(ConnectionManager.GetConnection(), sqlCommand);

            foreach (var item in result)
            {
                // Column names come from nameof, so the property names must match the table
                // columns; the image column is written out separately as ImagePic, and a
                // zero-length Image inserts a literal NULL instead of binding @Image.
                sqlCommand =
                        $@"
                        INSERT INTO [ValtelixPlusExtDbApp]..Snc_NoticeCenter (
                            {nameof(item.CodeNotice)},
                            {nameof(item.CodeWebUser)},
                            {nameof(item.NameWebUser)},
                            {nameof(item.RegDateTime)},
                            {nameof(item.Subject)},
                            {nameof(item.NameCampaign)},
                            {nameof(item.Body)},
                            {nameof(item.ExpireDate)},
                            {nameof(item.WebLink)},
                            {nameof(item.Tozihat)},
                            ImagePic
                        )
                        VALUES(
                            @{nameof(item.CodeNotice)},
                            @{nameof(item.CodeWebUser)},
                            @{nameof(item.NameWebUser)},
                            @{nameof(item.RegDateTime)},
                            @{nameof(item.Subject)},
                            @{nameof(item.NameCampaign)},
                            @{nameof(item.Body)},
                            @{nameof(item.ExpireDate)},
                            @{nameof(item.WebLink)},
                            @{nameof(item.Tozihat)},
                            {(item.Image.Length != 0 ? "@Image" : "NULL")}
                        )
                    ";

                // The anonymous object's property names match the @ placeholders above;
                // AppTools.GetDictionary converts it into the parameters sent with the command.
                var sqlModel = new
                {
                    item.CodeNotice,
                    item.CodeWebUser,
                    item.NameWebUser,
                    item.RegDateTime,
                    item.Subject,
                    item.NameCampaign,
                    item.Body,
                    item.ExpireDate,
                    item.WebLink,
                    item.Tozihat,
                    item.Image
                };

                var sqlParam = AppTools.GetDictionary(sqlModel);
                // Each insert is isolated, so one rejected notice does not stop the remaining ones
                // from being stored.
                try
                {
                    await DataAccess.ExecuteCommandAsync(ConnectionManager.GetConnection(), sqlCommand, sqlParam);
                }
                catch { }
            }
        }
    }
    public class JobSession : IJob
    {
        public async System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            // A SessionIdExpireTime of zero or less disables the cleanup entirely.
            if (ConfigurationManager.AppSettings.SessionIdExpireTime > 0)
            {

                // One batch first returns the expired session ids and then deletes the same rows
                // using the identical DATEDIFF condition. For example, with an expiry of 30, a row
                // is selected and deleted only once DATEDIFF reaches 31 minutes.
                var sqlCommand =
                    $@"
                    SELECT SessionId 
                    FROM Gn_WebSessions 
                    WHERE (DATEDIFF(MINUTE, LastRqTime, GETDATE()) > {ConfigurationManager.AppSettings.SessionIdExpireTime})   
                    DELETE Gn_WebSessions
                    WHERE (DATEDIFF(MINUTE, LastRqTime, GETDATE()) > {ConfigurationManager.AppSettings.SessionIdExpireTime})
                ";
                var sessionIdList = await DataAccess.GetTempDataSetAsync<string>(ConnectionManager.GetConnection(true), sqlCommand);

                foreach (var item in sessionIdList)
                {
                    // Releases every document lock held by the expired session, whatever its
                    // LockSerial, so the documents it had open can be locked again.
                    StaticManager.DocumentManager.ClearLocks(item);
                }


            }
        }
    }
}
