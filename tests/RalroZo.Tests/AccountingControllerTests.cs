/*
 * Checks the screens of AccountingController in two ways. The action tests create the controller
 * through the shared ProgramHost, sometimes with a query string. They call an action and check the
 * returned ViewResult: its view name, model and view data, and the SQL sent to the recording
 * database. The render tests take their cases from Views. Each view is rendered once through
 * IViewRenderService, and once more through the view engine to read the title that the layout
 * writes. Since the recording database returns no rows, looked-up models come back empty or null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System.Net;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using ObvoMex.Interfaces;
using ObvoMex.Models;
using RalroZo.Controllers;
using RalroZo.Models;
using Xunit;
using static RalroZo.Models.ViewModels;

namespace RalroZo.Tests
{
    /// <summary>
    /// The screens of AccountingController: the view each action opens with its model, and each view rendered.
    /// </summary>
    [Collection("Program")]
    public class AccountingControllerTests
    {
        private readonly ProgramHost _host;

        public AccountingControllerTests(ProgramHost host) => _host = host;

        [Theory]
        [InlineData("StandardDescriptionList")]
        [InlineData("HeadingsList")]
        [InlineData("GroupSave")]
        [InlineData("KolSave")]
        [InlineData("MoainSave")]
        [InlineData("TafsilGroupList")]
        [InlineData("TafsilGroupSave")]
        [InlineData("CurrencyConquest")]
        [InlineData("InvoiceList")]
        [InlineData("ConflictBankList")]
        [InlineData("ConflictBankRemove")]
        [InlineData("InvoiceManager")]
        [InlineData("ReportSteppingBrowsing")]
        [InlineData("FinancialYearClose")]
        [InlineData("ChooseAccount")]
        [InlineData("ReferenceDocumentList")]
        [InlineData("ReferenceDocumentSave")]
        [InlineData("AccountTransfer")]
        [InlineData("InvoiceFinalize")]
        [InlineData("ReportAccounting")]
        public void PlainScreenOpensItsOwnViewWithoutAModel(string action)
        {
            var controller = _host.Create<AccountingController>();
            // Each action is found by name and called through reflection with no arguments, so it
            // must take none and return a ViewResult.
            var result = Assert.IsType<ViewResult>(typeof(AccountingController).GetMethod(action).Invoke(controller, null));
            // A null ViewName means the view named after the action is used.
            Assert.Null(result.ViewName);
            Assert.Null(result.Model);
        }

        [Fact]
        public async Task StandardDescriptionSaveOpensAnEmptyModelWithoutACode()
        {
            var controller = _host.Create<AccountingController>();
            var result = Assert.IsType<ViewResult>(await controller.StandardDescriptionSave());
            Assert.Equal(0, Assert.IsType<StandardSummeryViewModel>(result.Model).Code);
            // Without a code the action builds the model itself, and no database command is
            // recorded.
            Assert.Empty(_host.Database.Received);
        }

        [Fact]
        public async Task StandardDescriptionSaveLooksTheCodeUp()
        {
            var controller = _host.Create<AccountingController>(query: "?code=12");
            var result = Assert.IsType<ViewResult>(await controller.StandardDescriptionSave());
            // The code from the query appears in the SQL text. The model is null because the
            // recording database finds no row.
            Assert.Null(result.Model);
            Assert.True(_host.Sent("FROM Hs_StdSummery St", "WHERE Code = 12"));
        }

        [Fact]
        public async Task InvoiceSaveOpensTheClosingDocumentWithTheMoainsAndCurrencies()
        {
            var controller = _host.Create<AccountingController>(query: "?type=close&refmanager=0");
            var result = Assert.IsType<ViewResult>(await controller.InvoiceSave());
            var model = Assert.IsType<InvoiceSaveViewModel>(result.Model);
            Assert.Empty(model.MoainList);
            // With type=close the view data expects document type 3 and RefManager "1", even
            // though the query passes refmanager=0.
            Assert.Equal(3, result.ViewData["DocumentType"]);
            Assert.Equal("بستن حساب", result.ViewData["DocumentTypeName"]);
            Assert.Equal("1", result.ViewData["RefManager"]);
            Assert.Equal("0", result.ViewData["CurrencyConquest"]);
            Assert.Equal(1403L, _host.Param("@Year"));
        }

        [Fact]
        public async Task ConflictBankSaveLoadsTheHeaderOfTheCodeAndTheBankGroup()
        {
            var controller = _host.Create<AccountingController>(query: "?code=8&date=1403/02/10");
            var result = Assert.IsType<ViewResult>(await controller.ConflictBankSave());
            var model = Assert.IsType<ConflictBankSaveViewModel>(result.Model);
            Assert.Null(model.BankHeader);
            Assert.Empty(model.TemplateList);
            Assert.Equal(8L, _host.Param("@Code"));
            // The bank group is loaded through a query bound with @Section set to Bankha_Group.
            Assert.Contains(_host.Database.Received, x => Equals(x.Parameters.GetValueOrDefault("@Section"), "Bankha_Group"));
        }

        [Fact]
        public async Task ConflictBankRecordManualLoadsTheHeaderOfTheCode()
        {
            var controller = _host.Create<AccountingController>(query: "?code=8&date=1403/02/10");
            var result = Assert.IsType<ViewResult>(await controller.ConflictBankRecordManual());
            Assert.Null(result.Model);
            Assert.Equal("1403/02/10", result.ViewData["Date"]);
            Assert.Equal(8L, _host.Param("@Code"));
        }

        [Fact]
        public async Task ConflictSolveOpensAnEmptyHeaderWithoutACode()
        {
            var controller = _host.Create<AccountingController>();
            var result = Assert.IsType<ViewResult>(await controller.ConflictSolve());
            Assert.Equal(0, Assert.IsType<BankConflictHeaderModel>(result.Model).Code);
            Assert.Empty(_host.Database.Received);
        }

        [Fact]
        public async Task ReportHybridBrowsingOpensWithTheYears()
        {
            var controller = _host.Create<AccountingController>();
            var result = Assert.IsType<ViewResult>(await controller.ReportHybridBrowsing());
            Assert.Empty(Assert.IsType<List<YearModel>>(result.Model));
            Assert.True(_host.Sent("HS_SalMali"));
        }

        [Theory]
        [InlineData("?isMod=1", true)]
        [InlineData("?isMod=0", false)]
        public void ReportTurnoverTellsTheViewWhetherItIsTheModeReport(string query, bool isMod)
        {
            var controller = _host.Create<AccountingController>(query: query);
            var result = Assert.IsType<ViewResult>(controller.ReportTurnover());
            Assert.Equal("ReportTurnover", result.ViewName);
            // The isMod query value becomes a bool model of the single ReportTurnover view: 1
            // gives true and 0 gives false.
            Assert.Equal(isMod, result.Model);
        }

        /// <summary>
        /// Gives the cases of ViewRendersItsTitle as rows of view name, expected title and model.
        /// The plain screens get a null model, and the others get a small model of the type their
        /// view takes.
        /// </summary>
        public static IEnumerable<object[]> Views()
        {
            var plain = new Dictionary<string, string>
            {
                ["StandardDescriptionList"] = "شرح های استاندارد", ["HeadingsList"] = "سرفصل حساب ها", ["GroupSave"] = "گروه حساب",
                ["KolSave"] = "حساب کل", ["MoainSave"] = "حساب معین", ["TafsilGroupList"] = "گروه های تفصیلی", ["TafsilGroupSave"] = "تفصیلی",
                ["CurrencyConquest"] = "تسعیر ارز", ["InvoiceList"] = "لیست اسناد حسابداری", ["ConflictBankList"] = "مغایرت بانکی",
                ["ConflictBankRemove"] = "حذف ارتباط مغایرت بانکی", ["InvoiceManager"] = "مدیریت اسناد", ["ReportSteppingBrowsing"] = "گزارش مرور پله ای",
                ["FinancialYearClose"] = "بستن سال مالی", ["ChooseAccount"] = "انتخاب حساب", ["ReferenceDocumentList"] = "اسناد مرجع",
                ["ReferenceDocumentSave"] = "ثبت سند مرجع", ["AccountTransfer"] = "انتقال حساب", ["InvoiceFinalize"] = "قطعی کردن اسناد",
                ["ReportAccounting"] = "گزارش حسابداری"
            };
            foreach (var (view, title) in plain)
                yield return new object[] { view, title, null };
            yield return new object[] { "StandardDescriptionSave", "شرح استاندارد", new StandardSummeryViewModel { Code = 12, MoainCode = 301001, Summery = "rent" } };
            yield return new object[] { "InvoiceSave", "سند حسابداری", new InvoiceSaveViewModel { MoainList = new List<MoainLiteModel> { new() { Code = 301001, Name = "Box" } }, CurrencyList = new List<CurrencyModel> { new() { Code = 1, Name = "Rial" } } } };
            yield return new object[] { "ConflictBankSave", "تعریف مغایرت بانکی", new ConflictBankSaveViewModel { BankHeader = new BankConflictHeaderModel { Code = 8 }, TemplateList = new List<ComboItemSharedModel> { new() { Code = "1", Name = "Melli" } } } };
            yield return new object[] { "ConflictBankRecordManual", "ثبت دستی گردش بانک", new BankConflictHeaderModel { Code = 8, TafsilName = "Melli" } };
            yield return new object[] { "ConflictSolve", "رفع مغایرت بانکی", new BankConflictHeaderModel { Code = 8 } };
            yield return new object[] { "ReportHybridBrowsing", "گزارش مرور ترکیبی", new List<YearModel> { new() { Code = 1403, Name = "1403" } } };
            yield return new object[] { "ReportTurnover", "گزارش گردش حساب", true };
        }

        [Theory]
        [MemberData(nameof(Views))]
        public async Task ViewRendersItsTitle(string view, string title, object model)
        {
            // The controller itself is not used. Creating it sets up the current request, which
            // RenderedTitle reads from ContextManager.HttpContext.
            _host.Create<AccountingController>();
            // IViewRenderService renders the page without _ViewStart, so the layout's <title> is rendered here
            // from the view data the page leaves.
            var html = await _host.Services.GetRequiredService<IViewRenderService>().RenderToStringAsync("/Views/Accounting/" + view + ".cshtml", model);
            Assert.False(string.IsNullOrWhiteSpace(html));
            // Arabic yeh and kaf are mapped to their Persian forms, so the title matches whichever
            // of the two letter forms the view writes.
            var head = WebUtility.HtmlDecode(await RenderedTitle(view, model)).Replace('ي', 'ی').Replace('ك', 'ک');
            Assert.Equal("<title>" + title + "</title>", head);
        }

        private async Task<string> RenderedTitle(string view, object model)
        {
            var engine = _host.Services.GetRequiredService<ICompositeViewEngine>();
            var context = new ActionContext(ObvoMex.Utils.ContextManager.HttpContext, new RouteData(), new ActionDescriptor());
            // isMainPage is true, so the engine runs the page as a main page, _ViewStart and
            // layout included, and the layout's title is written.
            var page = engine.GetView(null, "/Views/Accounting/" + view + ".cshtml", true).View;
            await using var writer = new StringWriter();
            var viewData = new ViewDataDictionary(new EmptyModelMetadataProvider(), new ModelStateDictionary()) { Model = model };
            await page.RenderAsync(new ViewContext(context, page, viewData, new TempDataDictionary(context.HttpContext, _host.Services.GetRequiredService<ITempDataProvider>()), writer, new HtmlHelperOptions()));
            // The pattern has no single-line option, so it only matches a title opening and
            // closing on the same line. It is greedy, so it runs to the last </title> on that
            // line. An empty string is returned when there is no match.
            return System.Text.RegularExpressions.Regex.Match(writer.ToString(), "<title>.*</title>").Value;
        }
    }
}
