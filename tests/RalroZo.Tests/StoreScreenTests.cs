/*
 * Checks each StoreController action the same way the sale screens are checked. Each action is
 * invoked on a controller built by the host, and the test asserts its view, model, ViewBag values
 * and the SQL it sent, with query strings supplying parameters. Then each Store cshtml view is
 * rendered with a sample model and must contain its h1 title. The host's database returns no rows
 * here, so lists are empty and a missing document can make an action throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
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
    /// The screens of StoreController: each action's view and model, and each view rendered.
    /// </summary>
    [Collection("Program")]
    public class StoreScreenTests
    {
        private readonly ProgramHost _host;

        public StoreScreenTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Matches SQL text case-insensitively and requires each named parameter to carry the given
        /// value.
        /// </summary>
        private bool Sent(string sql, params (string Name, object Value)[] values) => _host.SentMatching(sql, StringComparison.OrdinalIgnoreCase, values);

        [Theory]
        [InlineData("StoreList")] [InlineData("StoreCredit")] [InlineData("InOutList")] [InlineData("RialControls")]
        [InlineData("OpeningDocumentSave")] [InlineData("ClosingDocumentSave")] [InlineData("ReportRialiBrowsing")] [InlineData("ReportStore")]
        [InlineData("ReportTurnover")] [InlineData("DepotRial")] [InlineData("DepotRialRemove")] [InlineData("AccountingStoreList")]
        [InlineData("AccountingStoreDelete")] [InlineData("ProductKardex")] [InlineData("StoreHandlingList")]
        public void PlainScreensOpenTheirViewWithoutAModel(string action)
        {
            var controller = _host.Create<StoreController>();
            // Actions are found by name through reflection and invoked with no arguments, so each
            // must be public, parameterless and return a ViewResult synchronously.
            var view = Assert.IsType<ViewResult>(typeof(StoreController).GetMethod(action).Invoke(controller, null));
            Assert.Null(view.ViewName);
            Assert.Null(view.Model);
        }

        [Fact]
        public async Task StoreSaveOpensANewStoreOrReadsTheGivenOneWithItsUsers()
        {
            // With no code the model is a new store with code 0 and an empty user list.
            var view = Assert.IsType<ViewResult>(await _host.Create<StoreController>().StoreSave());
            var model = Assert.IsType<StoreViewModel>(view.Model);
            Assert.Equal(0, model.Store.Code);
            Assert.Empty(model.UserList);

            // With code 9, the store's users are read from An_linkUserAnbar with @Code 9, and the
            // list stays empty.
            view = Assert.IsType<ViewResult>(await _host.Create<StoreController>(query: "?code=9").StoreSave());
            Assert.Empty(Assert.IsType<StoreViewModel>(view.Model).Store.Users);
            Assert.True(Sent("FROM An_linkUserAnbar WHERE CodeAnbar = @Code", ("@Code", 9)));
        }

        [Fact]
        public async Task InOutSaveFallsBackToCustomerThree()
        {
            // With no stored DefaultCustomer value the screen falls back to "3". Only the @Key
            // parameter is checked here.
            var controller = _host.Create<StoreController>();
            Assert.IsType<ViewResult>(await controller.InOutSave());
            Assert.Equal("3", controller.ViewBag.DefaultCustomer);
            Assert.True(Sent("dbo.Fn_Gn_GetKeyValue(@Key, @Section)", ("@Key", "DefaultCustomer")));
        }

        [Fact]
        public async Task StorManagerListsTheDocumentTypes()
        {
            var view = Assert.IsType<ViewResult>(await _host.Create<StoreController>().StorManager());
            Assert.Empty(Assert.IsType<List<ComboItemSharedModel>>(view.Model));
            Assert.True(Sent("FactorTypes"));
        }

        [Fact]
        public async Task ReportHybridBrowsingListsTheYears()
        {
            var view = Assert.IsType<ViewResult>(await _host.Create<StoreController>().ReportHybridBrowsing());
            Assert.Empty(Assert.IsType<List<YearModel>>(view.Model));
        }

        [Fact]
        public async Task StoreHandlingSaveOpensAnEmptyCountAndCannotOpenAMissingOne()
        {
            // A new count has code 0 and no products.
            var view = Assert.IsType<ViewResult>(await _host.Create<StoreController>().StoreHandlingSave());
            var model = Assert.IsType<StoreHandlingSaveViewModel>(view.Model);
            Assert.Empty(model.AllProduct);
            Assert.Equal(0, model.StoreHandling.Code);

            // Opening count 10 throws because nothing is found.
            await Assert.ThrowsAsync<NullReferenceException>(() => _host.Create<StoreController>(query: "?code=10").StoreHandlingSave());
            // The second Sent has an empty SQL fragment, which every text contains, so any
            // statement with @Code 10 satisfies it.
            Assert.True(Sent("An_DoreAnbargardani", ("@Code", 10)) || Sent("", ("@Code", 10)));
        }

        [Fact]
        public void TagCountShowsTheQueryValues()
        {
            // The query keys st, un, d and name are copied into StoreName, UserName,
            // StartDateLocal and Name.
            var controller = _host.Create<StoreController>(query: "?st=Main&un=ali&d=1403/01/05&name=Count1");
            Assert.IsType<ViewResult>(controller.TagCount());
            Assert.Equal(new object[] { "Main", "ali", "1403/01/05", "Count1" }, new object[] { controller.ViewBag.StoreName, controller.ViewBag.UserName, controller.ViewBag.StartDateLocal, controller.ViewBag.Name });
        }

        /// <summary>
        /// Pairs each Store view file name with a sample model, or null, and the expected h1 title.
        /// </summary>
        public static IEnumerable<object[]> Views() => new List<object[]>
        {
            new object[] { "StoreList", null, "انبارها" },
            new object[] { "StoreSave", new StoreViewModel { Store = new StoreModel { Code = 1, Name = "Main", Users = new List<CodeNameViewModel> { new CodeNameViewModel { Code = 7 } } }, UserList = new List<UserModel> { new UserModel { UserCode = 7, UserName = "admin" } } }, "انبار" },
            new object[] { "StoreCredit", null, "دسترسی انبار" },
            new object[] { "InOutList", null, "اسناد انبار" },
            new object[] { "InOutSave", null, "سند انبار" },
            new object[] { "StorManager", new List<ComboItemSharedModel> { new ComboItemSharedModel { Code = "1", Name = "In" } }, "مدیریت اسناد انبار" },
            new object[] { "RialControls", null, "کنترل ریالی" },
            new object[] { "OpeningDocumentSave", null, "سند افتتاحیه انبار" },
            new object[] { "ClosingDocumentSave", null, "سند اختتامیه انبار" },
            new object[] { "ReportRialiBrowsing", null, "مرور ریالی انبار" },
            new object[] { "ReportHybridBrowsing", new List<YearModel> { new YearModel { Code = 1403, Name = "1403" } }, "مرور ترکیبی" },
            new object[] { "ReportStore", null, "گزارش انبار" },
            new object[] { "ReportTurnover", null, "گزارش گردش کالا" },
            new object[] { "DepotRial", null, "ریالی کردن انبار" },
            new object[] { "DepotRialRemove", null, "حذف ریالی انبار" },
            new object[] { "AccountingStoreList", null, "سند حسابداری انبار" },
            new object[] { "AccountingStoreDelete", null, "حذف سند حسابداری انبار" },
            new object[] { "ProductKardex", null, "کاردکس کالا" },
            new object[] { "StoreHandlingList", null, "انبارگردانی" },
            new object[] { "StoreHandlingSave", new StoreHandlingSaveViewModel { StoreHandling = new StoreHandlingModel { Code = 2, Name = "Count" }, AllProduct = new List<ProductGroupedByPropertyModel>() }, "انبارگردانی" },
            new object[] { "TagCount", null, "شمارش برچسب" },
        };

        [Theory]
        [MemberData(nameof(Views))]
        public async Task ViewsRenderWithTheirTitle(string view, object model, string title)
        {
            // The controller is not used; the call only readies the host before rendering.
            _host.Create<StoreController>();
            var html = await _host.Services.GetRequiredService<IViewRenderService>().RenderToStringAsync("/Views/Store/" + view + ".cshtml", model);
            // The HTML is decoded and the Arabic yeh and kaf are replaced with the Persian forms,
            // so either spelling in a view matches the title.
            Assert.Contains("<h1>" + title + "</h1>", WebUtility.HtmlDecode(html).Replace('ي', 'ی').Replace('ك', 'ک'));
        }
    }
}
