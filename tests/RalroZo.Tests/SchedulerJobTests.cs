/*
 * Checks the Quartz jobs the program start registers, reading them back from the default
 * scheduler. It also runs each job's Execute directly with a null context, which the tests rely on
 * the jobs not reading. JobAttachment works on files under the web root. JobSession and JobBanner
 * go through the host's database, after Create<GeneralApi> readies the host, and JobBanner also
 * uses the GeneralWebService stub.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ObvoMex.Utils;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;
using RalroZo.Utils;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// The scheduled tasks that MainMethod starts with the program.
    /// </summary>
    [Collection("Program")]
    public class SchedulerJobTests
    {
        private readonly ProgramHost _host;

        public SchedulerJobTests(ProgramHost host) => _host = host;

        [Fact]
        public async Task TheStartSchedulesTheAttachmentBannerAndSessionJobs()
        {
            var scheduler = await StdSchedulerFactory.GetDefaultScheduler();
            Assert.True(scheduler.IsStarted);
            // Job types are sorted by name, so the order of scheduling does not matter, but
            // exactly these three must exist.
            var jobs = await Task.WhenAll((await scheduler.GetJobKeys(GroupMatcher<JobKey>.AnyGroup())).Select(key => scheduler.GetJobDetail(key)));
            Assert.Equal(new[] { typeof(JobAttachment), typeof(JobBanner), typeof(JobSession) }, jobs.Select(x => x.JobType).OrderBy(x => x.Name));
        }

        [Fact]
        public async Task JobAttachmentDeletesOnlyTemporaryFilesOlderThanAnHour()
        {
            var folder = Path.Combine(ContextManager.WebRootPath, "temp_attachment");
            Directory.CreateDirectory(folder);
            var old = Path.Combine(folder, "old.pdf");
            var fresh = Path.Combine(folder, "fresh.pdf");
            await File.WriteAllTextAsync(old, "x");
            await File.WriteAllTextAsync(fresh, "x");
            // The old file is backdated two hours while the fresh one keeps the current time, so a
            // one-hour cutoff falls between them.
            File.SetLastWriteTime(old, DateTime.Now.AddHours(-2));
            await new JobAttachment().Execute(null);
            Assert.False(File.Exists(old));
            Assert.True(File.Exists(fresh));
        }

        [Fact]
        public async Task JobSessionDeletesTheSessionsIdleLongerThanTheSetting()
        {
            _host.Create<GeneralApi>();
            await new JobSession().Execute(null);
            // Single requires exactly one session delete, and its threshold must be 60.
            var sent = _host.Database.Received.Single(x => (x.Sql ?? "").Contains("DELETE Gn_WebSessions"));
            Assert.Contains("> 60", sent.Sql);
        }

        [Fact]
        public async Task JobBannerReplacesTheNoticesWithThoseOfTheCentralService()
        {
            _host.Create<GeneralApi>();
            // The stub answers GetNoticeList with one notice and is disposed at the end of the
            // test.
            using var service = GeneralWebService.Answer(("/TalrozaApi/GetNoticeList",
                "[{\"CodeNotice\":4,\"CodeWebUser\":9,\"Subject\":\"new version\",\"Image\":\"\"}]"));
            await new JobBanner().Execute(null);
            Assert.Contains("\"type\":1", GeneralWebService.Body("/TalrozaApi/GetNoticeList"));
            var sql = _host.Database.Received.Select(x => x.Sql ?? "").ToList();
            // The old notices are deleted, then the one received notice is inserted with its code
            // and subject, and its empty image is written as NULL.
            Assert.Contains(sql, x => x.Contains("DELETE [ValtelixPlusExtDbApp]..Snc_NoticeCenter"));
            var insert = _host.Database.Received.Single(x => (x.Sql ?? "").Contains("INSERT INTO [ValtelixPlusExtDbApp]..Snc_NoticeCenter"));
            Assert.Equal(4, insert.Parameters["@CodeNotice"]);
            Assert.Equal("new version", insert.Parameters["@Subject"]);
            Assert.Contains("NULL", insert.Sql);
        }
    }
}
