/*
 * Drives SalaryApi's base-information actions for insurance jobs, education, workshops, cost
 * centres and organisational positions against the shared ProgramHost, whose database gives no
 * rows back in these tests. Each test creates a fresh SalaryApi through the host, calls one
 * action, then checks the SQL text with PayrollSent and the bound arguments, as text, with
 * PayrollArg. With nothing returned, lists come back empty, single lookups give null and max-code
 * queries give "-1". Every insert raises its table's error with the null-reference text, as do
 * three of the updates, while every delete and the cost-centre and position updates report
 * success. The second test also runs the program's action filter by hand before the action.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Xunit;
using static RalroZo.Tests.SalaryTestKit;

namespace RalroZo.Tests
{
    /// <summary>
    /// Insurance jobs, education, workshops, cost centres and organisational positions through SalaryApi.
    /// </summary>
    [Collection("Program")]
    public class SalaryBaseInfoApiTests
    {
        /// <summary>
        /// xUnit hands the one ProgramHost of the "Program" collection to every class in it and
        /// runs that collection's tests one at a time, so no other test adds statements while this
        /// one runs.
        /// </summary>
        private readonly ProgramHost _host;

        public SalaryBaseInfoApiTests(ProgramHost host) => _host = host;

        [Fact]
        public async Task GetInsuranceJobsSendsTheGridFilterAndGivesAnEmptyList()
        {
            // The grid filter has the form field^value^operator: Name^welder^contains must reach
            // the query as like N'%welder%', and with no rows back the action gives an empty list.
            Assert.Empty(await _host.Create<SalaryApi>().GetInsuranceJobs(new FilterParamModel { Filter = "Name^welder^contains", PageNo = 1 }));
            _host.PayrollSent("FROM Hd_InsurJobs", "like N'%welder%'");
        }

        [Fact]
        public async Task GetInsuranceJobsRunsOnlyTheGridFilterAndAColumnSortThatTheClientSends()
        {
            // The program runs BaseApi's action filter before every API action.
            var action = _host.Services.GetRequiredService<IActionDescriptorCollectionProvider>().ActionDescriptors.Items.OfType<ControllerActionDescriptor>()
                .Single(x => x.ControllerTypeInfo == typeof(SalaryApi) && x.ActionName == nameof(SalaryApi.GetInsuranceJobs));
            // The filter is matched by type name, so renaming ControllerActionFilter breaks this
            // check; it proves the filter the loop invokes by hand is one the program attaches to
            // GetInsuranceJobs.
            Assert.Contains(action.FilterDescriptors, x => x.Filter.GetType().Name == "ControllerActionFilter");

            // Each case pairs a model with the fragment its query must carry. The first has a raw
            // SQL filter and a plain column sort, so only the sort "Name DESC, Code" should reach
            // the SQL. The second has a grid filter and an expression sort, so only the like
            // clause should.
            foreach (var (model, sent) in new[]
            {
                (new FilterParamModel { Filter = "Code = 21", Sort = "Name DESC, Code", PageNo = 1 }, "Name DESC, Code"),
                (new FilterParamModel { Filter = "Name^welder^contains", Sort = "LEN(Name)", PageNo = 1 }, "like N'%welder%'")
            })
            {
                var api = _host.Create<SalaryApi>();
                // The model sits in the action arguments under "model", and the same model is then
                // passed to the action, so whatever the filter does to it shapes the query that
                // follows.
                api.OnActionExecuting(new ActionExecutingContext(new ActionContext(api.HttpContext, new RouteData(), new ActionDescriptor()),
                    new List<IFilterMetadata>(), new Dictionary<string, object> { ["model"] = model }, api));
                await api.GetInsuranceJobs(model);
                _host.PayrollSent("FROM Hd_InsurJobs", sent);
                // Neither the raw filter Code = 21 nor the expression sort LEN(Name) may appear in
                // any recorded statement, in either pass.
                Assert.DoesNotContain(_host.Database.Received, x => x.Sql.Contains("Code = 21") || x.Sql.Contains("LEN(Name)"));
            }
        }

        [Fact]
        public async Task GetInsuranceJobLooksTheCodeUpAndGivesNull()
        {
            // With no matching row the lookup gives null; the code appears in the WHERE text
            // itself, as the fragment WHERE Code = 21 shows.
            Assert.Null(await _host.Create<SalaryApi>().GetInsuranceJob(new CodeParamModel { Code = 21 }));
            _host.PayrollSent("FROM Hd_InsurJobs", "WHERE Code = 21");
        }

        [Fact]
        public async Task InsertInsuranceJobSendsTheJobAndRaisesWhenNoCodeComesBack()
        {
            // The insert throws, but only after its statement is sent, so the bound @Name and
            // @CodeInsur can still be read back afterwards.
            var message = await Raised(() => _host.Create<SalaryApi>().InsertInsuranceJob(new InsurJobModel { Name = "Welder", CodeInsur = "7410" }));
            var insert = _host.PayrollSent("INSERT INTO Hd_InsurJobs");
            Assert.Equal("Welder", insert.PayrollArg("@Name"));
            Assert.Equal("7410", insert.PayrollArg("@CodeInsur"));
            // No new code comes back, so the API reports ErrorInsertInsuranceJob with the
            // null-reference text as the description part of the message.
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorInsertInsuranceJob, NullReference), message);
        }

        [Fact]
        public async Task UpdateInsuranceJobSendsTheJobAndRaisesWhenNoCodeComesBack()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().UpdateInsuranceJob(new InsurJobModel { Code = 21, Name = "Welder", CodeInsur = "7410" }));
            // The update binds the code as @Code, read back as the text "21"; like the insert, it
            // needs a value back and raises ErrorEditInsuranceJob when none comes.
            Assert.Equal("21", _host.PayrollSent("UPDATE Hd_InsurJobs").PayrollArg("@Code"));
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorEditInsuranceJob, NullReference), message);
        }

        [Fact]
        public async Task DeleteInsuranceJobDeletesTheCode()
        {
            var result = await _host.Create<SalaryApi>().DeleteInsuranceJob(new CodeParamModel { Code = 21 });
            Assert.Equal("21", _host.PayrollSent("DELETE FROM Hd_InsurJobs").PayrollArg("@Code"));
            // The delete needs nothing back: it reports success and returns the deleted code as
            // the string "21".
            Assert.True(result.Result);
            Assert.Equal("21", result.ReturnValue);
        }

        [Fact]
        public async Task GetEducationsSendsTheGridFilterAndGivesAnEmptyList()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetEducations(new FilterParamModel { Filter = "Name^diploma^contains", PageNo = 1 }));
            _host.PayrollSent("FROM HD_Education", "like N'%diploma%'");
        }

        [Fact]
        public async Task GetEducationLooksTheCodeUpAndGivesNull()
        {
            Assert.Null(await _host.Create<SalaryApi>().GetEducation(new CodeParamModel { Code = 2 }));
            // The education lookup writes WHERE Code =2 with no space after the equals sign, and
            // the fragment must match that spacing exactly.
            _host.PayrollSent("FROM HD_Education", "WHERE Code =2");
        }

        [Fact]
        public async Task InsertEducationSendsTheEducationAndRaisesWhenNoCodeComesBack()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().InsertEducation(new EducationModel { Name = "Diploma", TaxCode = 3 }));
            var insert = _host.PayrollSent("INSERT INTO HD_Education");
            Assert.Equal("Diploma", insert.PayrollArg("@Name"));
            // The integer TaxCode 3 is compared as its text "3".
            Assert.Equal("3", insert.PayrollArg("@TaxCode"));
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorInsertEducation, NullReference), message);
        }

        [Fact]
        public async Task UpdateEducationSendsTheEducationAndRaisesWhenNoCodeComesBack()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().UpdateEducation(new EducationModel { Code = 2, Name = "Diploma", TaxCode = 3 }));
            Assert.Equal("2", _host.PayrollSent("UPDATE HD_Education").PayrollArg("@Code"));
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorEditEducation, NullReference), message);
        }

        [Fact]
        public async Task DeleteEducationDeletesTheCode()
        {
            var result = await _host.Create<SalaryApi>().DeleteEducation(new CodeParamModel { Code = 2 });
            Assert.Equal("2", _host.PayrollSent("DELETE FROM HD_Education").PayrollArg("@Code"));
            Assert.True(result.Result);
        }

        [Fact]
        public async Task GetWorkShopsSendsTheGridFilterAndGivesAnEmptyList()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetWorkShops(new FilterParamModel { Filter = "Name^north^contains", PageNo = 1 }));
            // Workshops are queried through the alias W, which is part of the expected fragment.
            _host.PayrollSent("FROM HD_Workshop W", "like N'%north%'");
        }

        [Fact]
        public async Task GetWorkShopLooksTheCodeUpAndGivesNull()
        {
            Assert.Null(await _host.Create<SalaryApi>().GetWorkShop(new CodeParamModel { Code = 31 }));
            _host.PayrollSent("FROM HD_Workshop W", "WHERE Code = 31");
        }

        [Fact]
        public async Task GetMaxWorkShopCodeAsksTheWorkshopTable()
        {
            // With no row back, the max-code action gives the string "-1"; the cost-centre and
            // position tests below expect the same.
            Assert.Equal("-1", await _host.Create<SalaryApi>().GetMaxWorkShopCode());
            _host.PayrollSent("MAX(", "FROM HD_Workshop");
        }

        [Fact]
        public async Task InsertWorkShopChecksTheCodeInsertsAndRaisesWhenNoCodeComesBack()
        {
            // A workshop's Code comes from the caller, and the insert path sends both a COUNT(*)
            // by that code, bound as @Code 31, and the INSERT itself.
            var workshop = new WorkShopModel { Code = 31, Name = "North", ResponsibleCode = 4, AccDlCode = 5, InsureCompanyMoainCode = 6, InsureCompanyTasfsilCode = 7 };
            var message = await Raised(() => _host.Create<SalaryApi>().InsertWorkShop(workshop));
            Assert.Equal("31", _host.PayrollSent("SELECT COUNT(*) FROM HD_Workshop").PayrollArg("@Code"));
            var insert = _host.PayrollSent("INSERT INTO HD_Workshop");
            Assert.Equal("North", insert.PayrollArg("@Name"));
            Assert.Equal("4", insert.PayrollArg("@ResponsibleCode"));
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorInsertWorkshop, NullReference), message);
        }

        [Fact]
        public async Task UpdateWorkShopSendsTheWorkshopAndRaisesWhenNoCodeComesBack()
        {
            var workshop = new WorkShopModel { Code = 31, Name = "North", ResponsibleCode = 4, AccDlCode = 5, InsureCompanyMoainCode = 6, InsureCompanyTasfsilCode = 7 };
            var message = await Raised(() => _host.Create<SalaryApi>().UpdateWorkShop(workshop));
            Assert.Equal("31", _host.PayrollSent("UPDATE HD_Workshop").PayrollArg("@Code"));
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorEditWorkshop, NullReference), message);
        }

        [Fact]
        public async Task DeleteWorkshopDeletesTheCode()
        {
            var result = await _host.Create<SalaryApi>().DeleteWorkshop(new CodeParamModel { Code = 31 });
            Assert.Equal("31", _host.PayrollSent("DELETE FROM HD_Workshop").PayrollArg("@Code"));
            Assert.True(result.Result);
        }

        [Fact]
        public async Task GetMaxCostCenterCodeAsksTheCostCenterTable()
        {
            Assert.Equal("-1", await _host.Create<SalaryApi>().GetMaxCostCenterCode());
            _host.PayrollSent("MAX(", "FROM HD_CostCenter");
        }

        [Fact]
        public async Task GetCostCentersSendsTheGridFilterAndGivesAnEmptyList()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetCostCenters(new FilterParamModel { Filter = "Name^sales^contains", PageNo = 1 }));
            // Cost centres are queried through the alias C, which the fragment includes.
            _host.PayrollSent("FROM HD_CostCenter C", "like N'%sales%'");
        }

        [Fact]
        public async Task GetCostCenterLooksTheCodeUpAndGivesNull()
        {
            Assert.Null(await _host.Create<SalaryApi>().GetCostCenter(new CodeParamModel { Code = 41 }));
            _host.PayrollSent("FROM HD_CostCenter C", "WHERE Code = 41");
        }

        [Fact]
        public async Task InsertCostCenterSendsTheCentreAndRaisesWhenNoCodeComesBack()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().InsertCostCenter(new CostCenterModel { Name = "Sales", TafsilCode = 8 }));
            var insert = _host.PayrollSent("INSERT INTO HD_CostCenter");
            Assert.Equal("Sales", insert.PayrollArg("@Name"));
            Assert.Equal("8", insert.PayrollArg("@TafsilCode"));
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorInsertCostCenter, NullReference), message);
        }

        [Fact]
        public async Task UpdateCostCenterSendsTheCentreAndReportsSuccess()
        {
            // Unlike the insurance-job, education and workshop updates, updating a cost centre
            // needs nothing back: it succeeds and echoes the code "41".
            var result = await _host.Create<SalaryApi>().UpdateCostCenter(new CostCenterModel { Code = 41, Name = "Sales" });
            Assert.Equal("41", _host.PayrollSent("UPDATE HD_CostCenter").PayrollArg("@Code"));
            Assert.True(result.Result);
            Assert.Equal("41", result.ReturnValue);
        }

        [Fact]
        public async Task DeleteCostCenterDeletesTheCode()
        {
            var result = await _host.Create<SalaryApi>().DeleteCostCenter(new CodeParamModel { Code = 41 });
            Assert.Equal("41", _host.PayrollSent("DELETE FROM HD_CostCenter").PayrollArg("@Code"));
            Assert.True(result.Result);
        }

        [Fact]
        public async Task GetMaxOrganizationPositionCodeAsksThePositionTable()
        {
            Assert.Equal("-1", await _host.Create<SalaryApi>().GetMaxOrganizationPositionCode());
            _host.PayrollSent("MAX(", "FROM HD_OrganizationalPosition");
        }

        [Fact]
        public async Task GetOrganizationPositionsSendsTheGridFilterAndGivesAnEmptyList()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetOrganizationPositions(new FilterParamModel { Filter = "Name^manager^contains", PageNo = 1 }));
            _host.PayrollSent("FROM HD_OrganizationalPosition", "like N'%manager%'");
        }

        [Fact]
        public async Task GetOrganizationPositionLooksTheCodeUpAndGivesNull()
        {
            Assert.Null(await _host.Create<SalaryApi>().GetOrganizationPosition(new CodeParamModel { Code = 51 }));
            _host.PayrollSent("FROM HD_OrganizationalPosition", "WHERE Code = 51");
        }

        [Fact]
        public async Task InsertOrganizationPositionSendsTheNameAndRaisesWhenNoCodeComesBack()
        {
            // Only the name is sent, and the insert raises ErrorInsertOrganizationPosition when no
            // code returns.
            var message = await Raised(() => _host.Create<SalaryApi>().InsertOrganizationPosition(new OrganizationalPosition { Name = "Manager" }));
            Assert.Equal("Manager", _host.PayrollSent("INSERT INTO HD_OrganizationalPosition").PayrollArg("@Name"));
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorInsertOrganizationPosition, NullReference), message);
        }

        [Fact]
        public async Task UpdateOrganizationPositionSendsThePositionAndReportsSuccess()
        {
            var result = await _host.Create<SalaryApi>().UpdateOrganizationPosition(new OrganizationalPosition { Code = 51, Name = "Manager" });
            // This update test checks @Name rather than @Code, yet still expects the position's
            // code "51" as the return value.
            Assert.Equal("Manager", _host.PayrollSent("UPDATE HD_OrganizationalPosition").PayrollArg("@Name"));
            Assert.True(result.Result);
            Assert.Equal("51", result.ReturnValue);
        }

        [Fact]
        public async Task DeleteOrganizationPositionDeletesTheCode()
        {
            var result = await _host.Create<SalaryApi>().DeleteOrganizationPosition(new CodeParamModel { Code = 51 });
            Assert.Equal("51", _host.PayrollSent("DELETE FROM HD_OrganizationalPosition").PayrollArg("@Code"));
            Assert.True(result.Result);
        }
    }
}
