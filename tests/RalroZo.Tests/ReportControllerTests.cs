using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using RalroZo.Controllers;
using Xunit;
using static RalroZo.Models.ViewModels;

namespace RalroZo.Tests
{
    [Collection("Program")]
    public class ReportControllerTests
    {
        private readonly ProgramHost _host;

        public ReportControllerTests(ProgramHost host) => _host = host;

        [Fact]
        public async Task DefaultReadsTheReportsParameters()
        {
            var view = Assert.IsType<ViewResult>(await _host.Create<ReportController>(query: "?GrpName=rptSale&FromDate=1403/01/01").Default());
            var model = Assert.IsType<ReportViewModel>(view.Model);
            Assert.Empty(model.Parameters);
            Assert.Equal("", model.ComboValues);
            Assert.Equal("7", view.ViewData["UserCode"]);
            Assert.Equal("rptSale", _host.Database.Issued("Gn_ReportDataSetParams").ArgText("@ReportCode"));
            // Without PreviousPage in the query, the user's saved combo values are not read at
            // all.
            Assert.DoesNotContain(_host.Database.Issued(), x => x.Sql.Contains("Fn_Gn_GetKeyValue(@Key"));
        }

        [Fact]
        public async Task DefaultBackFromTheReportReadsTheUsersSavedComboValues()
        {
            Assert.IsType<ViewResult>(await _host.Create<ReportController>(query: "?GrpName=rptSale&PreviousPage=1").Default());
            var statement = _host.Database.Issued("Fn_Gn_GetKeyValue(@Key");
            // With PreviousPage set, the key is "ReportComboValue" followed by the user code 7
            // from the token, so "ReportComboValue7", read from section "Public".
            Assert.Equal(new[] { "ReportComboValue7", "Public" }, new[] { statement.ArgText("@Key"), statement.ArgText("@Section") });
        }
    }
}
