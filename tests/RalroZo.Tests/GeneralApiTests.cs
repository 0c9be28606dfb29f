/*
 * Exercises GeneralApi actions beyond single accounting entities: currency lists, menu and chart
 * building, the server list, polls, help and form lists from the remote service, Excel and XML
 * import and export, the survey, years, provinces and cities. Database-backed actions are checked
 * through the SQL and parameters the host records. Service-backed ones go through
 * GeneralWebService, whose Answer sets the reply for each path until the using scope ends, and
 * whose Body gives the JSON the action posted. InitServers alone is called over the host's HTTP
 * client.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RalroZo.Models;
using RalroZo.Utils;
using Xunit;

namespace RalroZo.Tests
{
    [Collection("Program")]
    public class GeneralApiTests
    {
        private readonly ProgramHost _host;

        public GeneralApiTests(ProgramHost host) => _host = host;

        [Fact]
        public async Task GetCurrencyListSendsTheGridFilterAndGivesAnEmptyList()
        {
            var api = _host.Create<GeneralApi>();
            // The filter "Name^dollar^contains" becomes an inline like clause on HS_Arzha.
            var result = await api.GetCurrencyList(new FilterComboParamModel { Filter = "Name^dollar^contains", PageNo = 1 });
            Assert.Empty(result);
            Assert.Contains(_host.Database.Received, x => x.Sql.Contains("HS_Arzha") && x.Sql.Contains("like N'%dollar%'"));
        }

        [Fact]
        public async Task CreateBpmsMenuAsksTheLockAndGivesNoMenuWhenTheLicenceServerRefuses()
        {
            // The licence server's stand-in always refuses: no system is bought on the lock.
            using var service = GeneralWebService.Answer(("/TalrozaApi/GetLockAccount", "[]"));
            var api = _host.Create<GeneralApi>();
            // With no system bought on the lock, the action returns null before any task-menu
            // query. The lock request still carries the lock serial.
            var result = await api.CreateBpmsMenu();
            Assert.Null(result);
            Assert.Contains("\"lockSerial\":\"123456\"", GeneralWebService.Body("/TalrozaApi/GetLockAccount"));
            Assert.DoesNotContain(_host.Database.Received, x => (x.Sql ?? "").Contains("Gn_Task_M"));
        }

        [Fact]
        public async Task GetChartReadsTheCurrentYearsMonthsAndGivesAnEmptyJsonList()
        {
            var api = _host.Create<GeneralApi>();
            // The chart lists the current financial year's months as a JSON array, so no rows give
            // "[]".
            var result = await api.GetChart();
            Assert.Equal("[]", result);
            Assert.Contains("Dt.salmali = 1403", _host.Database.Issued("FN_GN_MonthNoToMonthNameShamsi").Sql);

            // Gregorian months are keyed by two digits, so October to December match the month list.
            var user = _host.User();
            // A GeneralApi built with the changed user makes the chart use the Miladi month-name
            // function in place of the Shamsi one.
            user.DateTimeType = global::Utils.DateTimeType.Gregorian;
            Assert.Equal("[]", await _host.Create<GeneralApi>(user).GetChart());
            Assert.Contains("RIGHT('0' + CAST(DATEPART(m, Doc_DateM) AS varchar), 2)", _host.Database.Issued("FN_GN_MonthNoToMonthNameMiladi").Sql);
        }

        [Fact]
        public async Task InitServersListsTheCustomersOfConfigJsonAndIsReachableWithoutSignIn()
        {
            // The post carries no sign-in. The answer lists one server per connection section of
            // the loaded application config.
            var response = await _host.Client.PostAsync("GeneralApi/InitServers", new StringContent("{}", Encoding.UTF8, "application/json"));
            var servers = JArray.Parse(await response.Content.ReadAsStringAsync());
            var sections = StaticManager.ApplicationConfig.ConnectionSections;
            Assert.Equal(sections.Count, servers.Count);
            // A server's code is its section's position as text, starting at "0", and its name
            // comes from the section's CustomerName.
            Assert.Equal("0", servers[0]["Code"].ToString());
            Assert.Equal(sections[0].CustomerName, servers[0]["Name"].ToString());
        }

        [Fact]
        public async Task GetQuestionListReadsThePollTypesQuestions()
        {
            var api = _host.Create<GeneralApi>();
            var result = await api.GetQuestionList(new QuestionListParamModel { CodeType = 5 });
            // The answer is an envelope with status 200 whose result holds the poll questions,
            // empty here.
            Assert.Equal(200, result.status);
            Assert.Empty((IEnumerable<PollQuestion>)result.result);
            Assert.Equal("5", _host.Database.Issued("Nz_PollQuestions").ArgText("@CodeType"));
        }

        [Fact]
        public async Task SavePollInsertsTheAnswerAndItsDetailsForTheUser()
        {
            var api = _host.Create<GeneralApi>();
            var result = await api.SavePoll(new SavePollParamModel { CodeType = 5, Description = "good", Answer = new List<PollAnswer> { new PollAnswer { QuestionCode = 11, AnswerCode = 2 } } });
            Assert.True(result.Result);
            var statement = _host.Database.Issued("INSERT INTO NZ_AnswerDetail");
            // Each answer's parameters carry its index as a suffix (@CodeQuestion0, @OptionSel0),
            // and the signed-in user's name fills @NameUser.
            Assert.Equal(new[] { "5", "admin", "good", "11", "2" }, new[] { "@CodeType", "@NameUser", "@Tozihat", "@CodeQuestion0", "@OptionSel0" }.Select(statement.ArgText));
        }

        [Fact]
        public async Task GetAndroidFormListAsksTheServiceAndGivesItsList()
        {
            using var service = GeneralWebService.Answer(("/TalrozaApi/GetAndroidFormList", "[{\"Id\":3,\"FormUrl\":\"Sale/Pos\",\"Title\":\"pos\"}]"));
            var api = _host.Create<GeneralApi>();
            // The form list comes only from the remote service, and nothing is sent to the
            // database.
            var result = await api.GetAndroidFormList();
            Assert.Equal("Sale/Pos", Assert.Single(result).FormUrl);
            Assert.Empty(_host.Database.Issued());
        }

        [Fact]
        public async Task GetHelpSystemListSendsTheTypesAndTrimsTheLastCommaOfTheItemList()
        {
            using var service = GeneralWebService.Answer(("/TalrozaApi/GetHelpSystemList", "[{\"Code\":1,\"CodeItemList\":\"4,5,\"}]"));
            var api = _host.Create<GeneralApi>();
            var result = await api.GetHelpSystemList(new HelpSystemParamModel { HelpType = EnumManager.HelpType.faq, PlatformType = EnumManager.PlatformType.web });
            // The service's item list "4,5," loses its trailing comma, and the help and platform
            // types are posted as their numeric enum values.
            Assert.Equal("4,5", Assert.Single(result).CodeItemList);
            Assert.Contains("\"HelpType\":81,\"PlatformType\":85", GeneralWebService.Body("/TalrozaApi/GetHelpSystemList"));
        }

        [Fact]
        public async Task GetHelpDocumentListSendsEveryHelpTypeWhenNoneIsGivenAndBuildsEachLink()
        {
            using var service = GeneralWebService.Answer(("/TalrozaApi/GetHelpDocumentList", "[{\"Name\":\"first step\",\"HelpType\":80,\"SubjectCode\":2,\"CodeItem\":3}]"));
            var api = _host.Create<GeneralApi>();
            // With no HelpType given, the request lists every help type, and each returned
            // document's Link is built from the platform, SubjectCode and CodeItem.
            var result = await api.GetHelpDocumentList(new HelpDocumentParamModel { PlatformType = EnumManager.PlatformType.web, CodeList = new List<long> { 9 } });
            Assert.Contains("\"HelpType\":[80,81,82],\"CodeList\":[9]", GeneralWebService.Body("/TalrozaApi/GetHelpDocumentList"));
            Assert.StartsWith("https://www.support-site.example/support/help/web/2/3/", Assert.Single(result).Link);
        }

        [Fact]
        public async Task GetValtelixHelpListSendsTheFormUrl()
        {
            using var service = GeneralWebService.Answer(("/TalrozaApi/GetValtelixHelpList", "[{\"FormUrl\":\"General/CurrencyList\",\"DocumentCode\":4}]"));
            var api = _host.Create<GeneralApi>();
            var result = await api.GetValtelixHelpList(new FormUrlParamModel { FormUrl = "General/CurrencyList", PlatformType = EnumManager.PlatformType.web });
            Assert.Equal(4, Assert.Single(result).DocumentCode);
            Assert.Contains("\"FormUrl\":\"General/CurrencyList\",\"PlatformType\":85", GeneralWebService.Body("/TalrozaApi/GetValtelixHelpList"));
        }

        [Fact]
        public async Task InsertAndDeleteValtelixHelpSendTheFormsDocuments()
        {
            // Each path answers on its own, so Insert gets true and Delete gets false. Both post
            // the same model's form and document codes.
            using var service = GeneralWebService.Answer(("/TalrozaApi/InsertValtelixHelp", "true"), ("/TalrozaApi/DeleteValtelixHelp", "false"));
            var model = new ValtelixHelpParamModel { FormUrl = "General/UserList", PlatformType = EnumManager.PlatformType.web, DocumentCodeList = new List<long> { 6, 7 } };
            Assert.True(await _host.Create<GeneralApi>().InsertValtelixHelp(model));
            Assert.False(await _host.Create<GeneralApi>().DeleteValtelixHelp(model));
            Assert.Contains("\"DocumentCodeList\":[6,7]", GeneralWebService.Body("/TalrozaApi/InsertValtelixHelp"));
            Assert.Contains("\"FormUrl\":\"General/UserList\"", GeneralWebService.Body("/TalrozaApi/DeleteValtelixHelp"));
        }

        [Fact]
        public void ExportExcelWritesTheChosenColumnsUnderTheirCaptions()
        {
            var api = _host.Create<GeneralApi>();
            // The Extra field is not named in Columns, so it is not written. The captions replace
            // the column names in order, and the returned URL ends in the file's name under
            // temp_attachment.
            var url = api.ExportExcel(new ExportExcelParamModel { Columns = "Name,Code", Captions = "نام,کد", Json = "[{\"Code\":1,\"Name\":\"pen\",\"Extra\":2}]" });
            var file = Path.Combine(ObvoMex.Utils.ContextManager.WebRootPath, "temp_attachment", url.Split('/').Last());
            var table = global::Utils.TeamTools.ImportExcel(File.ReadAllBytes(file));
            Assert.Equal(new[] { "نام", "کد" }, table.Columns.Cast<DataColumn>().Select(x => x.ColumnName));
            Assert.Equal("pen", table.Rows[0][0].ToString());

            // A grid key column left out takes its caption with it.
            url = api.ExportExcel(new ExportExcelParamModel { Columns = "__uid,Name", Captions = "ردیف,نام", Json = "[{\"__uid\":1,\"Name\":\"pen\"}]" });
            table = global::Utils.TeamTools.ImportExcel(File.ReadAllBytes(Path.Combine(ObvoMex.Utils.ContextManager.WebRootPath, "temp_attachment", url.Split('/').Last())));
            Assert.Equal(new[] { "نام" }, table.Columns.Cast<DataColumn>().Select(x => x.ColumnName));
        }

        [Fact]
        public void ImportXmlReadsEachRowUnderTheCaptions()
        {
            var api = _host.Create<GeneralApi>();
            var xml = Convert.ToBase64String(Encoding.UTF8.GetBytes("<row><Code>1</Code><Name>a@b</Name></row>"));
            // The Base64 text is decoded to XML, and each row's elements named in Columns are
            // renamed to their captions. An @ in a value becomes a space.
            var json = api.ImportXml(new ImportXmlModel { Base64 = xml, Columns = "Code,Name", Captions = "c,n" });
            Assert.Equal("[{\"c\":\"1\",\"n\":\"a b\"}]", json);
        }

        [Fact]
        public async Task ImportExcelOfProductsRefusesARowWhoseGroupDoesNotExist()
        {
            // The single row gives code P100, name pencil and group code 3 in its first, second
            // and fourth columns, as the lookups below confirm.
            var sheet = new DataTable();
            for (var i = 0; i < 15; i++) sheet.Columns.Add("c" + i);
            sheet.Rows.Add("P100", "pencil", "", "3", "1", "1", "", "100", "150", "0", "0", "A1", "ir", "m", "s");
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            global::Utils.TeamTools.ExportExcel(sheet, file);
            var api = _host.Create<GeneralApi>();
            // Key "Product" picks the product import. Group 3 does not exist, so the row is
            // refused with the translated row word and its 1-based number before the message, and
            // no INSERT is sent.
            var error = await Assert.ThrowsAsync<Exception>(() => api.ImportExcelAsync(new ImportExcelParamModel { Key = "Product", Base64 = Convert.ToBase64String(File.ReadAllBytes(file)) }));
            Assert.Equal(Translate.GetValue("ردیف") + " 1 " + ErrorManager.GetInstance().ProductGroupNotExist.Message + "©", error.Message);
            Assert.Equal("P100", _host.Database.Issued("FROM kala WHERE").ArgText("@Id"));
            Assert.Equal("3", _host.Database.Issued("FROM Kala_Grp").ArgText("@Code"));
            Assert.DoesNotContain(_host.Database.Issued(), x => x.Sql.Contains("INSERT"));
        }

        [Fact]
        public async Task SaveSurveySendsTheChoiceAndTheUsersNumberToTheService()
        {
            using var service = GeneralWebService.Answer(("/TalrozaApi/GetFunctionResult", "{}"));
            var user = _host.User();
            user.MobileNo = "09120000001";
            var api = _host.Create<GeneralApi>(user);
            // The description is appended untrimmed after the choice and a space, hence the two
            // spaces in the expected text. The user's mobile number goes into _In_TelNo of the
            // service parameters.
            var result = await api.SaveSurvey(new SurveyParamModel { Selected = "2", Desc = " good " });
            Assert.True(result.Result);
            var body = JObject.Parse(GeneralWebService.Body("/TalrozaApi/GetFunctionResult"));
            Assert.Contains("|_In_TelNo=09120000001|_In_Descr=انتخاب گزینه: 2  good|", body["parameters"].ToString());
        }

        [Fact]
        public async Task GetYearListReadsTheFinancialYearsMarkingTheCurrentOne()
        {
            var api = _host.Create<GeneralApi>();
            // The financial-year list marks the signed-in year with a CASE on its code and adds
            // the grid filter's like clause.
            var result = await api.GetYearList(new FilterParamModel { Filter = "Name^1402^contains", PageNo = 1 });
            Assert.Empty(result);
            var sql = _host.Database.Issued("HS_SalMali").Sql;
            Assert.Contains("WHEN Code = 1403", sql);
            Assert.Contains("like N'%1402%'", sql);
        }

        [Fact]
        public async Task GetProvinceListReadsTheProvincesByName()
        {
            var api = _host.Create<GeneralApi>();
            Assert.Empty(await api.GetProvinceList());
            // Provinces come from a GROUP BY on ostan and OstanCode, ordered by name.
            Assert.Contains("Order By Name", _host.Database.Issued("GROUP BY ostan, OstanCode").Sql);
        }

        [Fact]
        public async Task GetCityListReadsTheProvincesCities()
        {
            var api = _host.Create<GeneralApi>();
            // Cities are filtered through a ProvinceCode parameter rather than inlined text.
            Assert.Empty(await api.GetCityList(new ProvinceCodeComboParamModel { ProvinceCode = 8, PageNo = 1 }));
            Assert.Equal("8", _host.Database.Issued("WHERE OstanCode = @ProvinceCode").ArgText("@ProvinceCode"));
        }
    }
}
