/*
 * Drives GeneralController's screens in-process: each test makes a controller through the shared
 * ProgramHost, sometimes with a query string, a user or a routed form, then calls one action and
 * checks the ViewResult it returns. When an action reads the database, the test finds the
 * statement it sent with Issued, by a fragment of its SQL, and reads its parameters with ArgText.
 * Some queries write the code into the SQL text and others pass it as a parameter, so each test
 * matches the form that its action uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;
using RalroZo.Controllers;
using RalroZo.Models;
using Xunit;
using static RalroZo.Models.ViewModels;

namespace RalroZo.Tests
{
    /// <summary>
    /// The Program collection makes xUnit give every class in it the same ProgramHost and run those
    /// classes one after another, so no two tests call the shared host at once.
    /// </summary>
    [Collection("Program")]
    public class GeneralControllerTests
    {
        private readonly ProgramHost _host;

        public GeneralControllerTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Each action named here is reached by reflection and called with no arguments. Renaming
        /// one or giving it a parameter therefore fails this theory at run time, not at compile
        /// time.
        /// </summary>
        [Theory]
        [InlineData("FinancialYearChange")]
        [InlineData("FinancialYearList")]
        [InlineData("NotificationDetail")]
        [InlineData("NotificationList")]
        [InlineData("ShobeList")]
        [InlineData("UserList")]
        [InlineData("CurrencyRateList")]
        [InlineData("CurrencyList")]
        [InlineData("AccountGrouplist")]
        [InlineData("AccountSubSystem")]
        [InlineData("DiscounList")]
        [InlineData("PriceCopyList")]
        [InlineData("RecoverDeletedDocument")]
        [InlineData("ValueAddedSave")]
        [InlineData("ValueAddedSaveNew")]
        public void PlainScreenOpensItsOwnViewWithNoModel(string action)
        {
            var controller = _host.Create<GeneralController>();
            var view = Assert.IsType<ViewResult>(typeof(GeneralController).GetMethod(action).Invoke(controller, null));
            // A null ViewName makes MVC look up the view named after the action, and a null model
            // means the controller passes nothing to it.
            Assert.Null(view.ViewName);
            Assert.Null(view.Model);
        }

        [Fact]
        public async Task FinancialYearSaveReadsTheYearOfTheIdOrOpensANewActiveOne()
        {
            // With ?id=1402 the year is read from HS_SalMali with the id written into the SQL
            // text, and the view still gets no model.
            var view = Assert.IsType<ViewResult>(await _host.Create<GeneralController>(query: "?id=1402").FinancialYearSave());
            Assert.Null(view.Model);
            Assert.Contains("WHERE Code=1402", _host.Database.Issued("FROM HS_SalMali").Sql);
            // Without an id the action returns a fresh YearModel marked Active. The empty
            // statement log shows that this second call reads nothing.
            var newYear = Assert.IsType<ViewResult>(await _host.Create<GeneralController>().FinancialYearSave());
            Assert.True(Assert.IsType<YearModel>(newYear.Model).Active);
            Assert.Empty(_host.Database.Issued());
        }

        [Fact]
        public async Task NotificationSaveReadsTheBulletinAndFailsForAnUnknownCode()
        {
            // For ?code=8 the bulletin is read from Ed_Boltan and the action then throws
            // NullReferenceException, so an unmatched code does not come back as an empty model.
            await Assert.ThrowsAsync<NullReferenceException>(() => _host.Create<GeneralController>(query: "?code=8").NotificationSave());
            Assert.Contains("WHERE Code = 8", _host.Database.Issued("FROM Ed_Boltan").Sql);
            var view = Assert.IsType<ViewResult>(await _host.Create<GeneralController>().NotificationSave());
            Assert.True(Assert.IsType<NewsModel>(view.Model).Active);
        }

        [Fact]
        public async Task ShobeSaveReadsTheBranchOfTheCode()
        {
            var view = Assert.IsType<ViewResult>(await _host.Create<GeneralController>(query: "?code=3").ShobeSave());
            Assert.Null(view.Model);
            Assert.Contains("WHERE Code = 3", _host.Database.Issued("FROM GN_Shobeh").Sql);
        }

        [Fact]
        public async Task UserSaveOfANewUserListsTheRolesAndFailsForAnUnknownUser()
        {
            // A new user comes back as an active UserModel with IsCloud false in ViewData, and the
            // role query gets @Code -1. ArgText formats values in the invariant culture, so the
            // value compares as "-1"; for user 5 the Lusers query gets @UserCode 5 and the action
            // then throws.
            var view = Assert.IsType<ViewResult>(await _host.Create<GeneralController>().UserSave());
            var user = Assert.IsType<UserModel>(view.Model);
            Assert.True(user.IsActiveUser);
            Assert.Equal(false, view.ViewData["IsCloud"]);
            Assert.Equal("-1", _host.Database.Issued("FROM Gn_Rols R").ArgText("@Code"));
            await Assert.ThrowsAsync<NullReferenceException>(() => _host.Create<GeneralController>(query: "?code=5").UserSave());
            Assert.Equal("5", _host.Database.Issued("FROM Lusers T1").ArgText("@UserCode"));
        }

        [Fact]
        public async Task CurrencyRateSaveReadsTheRateOfTheCode()
        {
            var view = Assert.IsType<ViewResult>(await _host.Create<GeneralController>(query: "?code=9").CurrencyRateSave());
            Assert.Null(view.Model);
            Assert.Contains("WHERE Code = 9", _host.Database.Issued("FROM HS_ArzPrices").Sql);
        }

        [Fact]
        public async Task CurrencySaveReadsTheCurrencyOfTheCode()
        {
            var view = Assert.IsType<ViewResult>(await _host.Create<GeneralController>(query: "?code=4").CurrencySave());
            Assert.Null(view.Model);
            Assert.Contains("WHERE Code = 4", _host.Database.Issued("FROM HS_Arzha").Sql);
        }

        [Fact]
        public async Task AccountGroupSaveReadsTheGroupOfTheCode()
        {
            var view = Assert.IsType<ViewResult>(await _host.Create<GeneralController>(query: "?code=12").AccountGroupSave());
            Assert.Null(view.Model);
            Assert.Contains("where Code=12", _host.Database.Issued("FROM Th_TarafHGroups").Sql);
        }

        [Fact]
        public void AccountListGetsTheCurrentYearsDates()
        {
            // YearUser gives a user who has a financial year. AccountList names its view
            // explicitly and passes that year's first and last dates, joined by a comma, as a
            // string model.
            var user = _host.YearUser();
            var view = Assert.IsType<ViewResult>(_host.Create<GeneralController>(user).AccountList());
            Assert.Equal("AccountList", view.ViewName);
            Assert.Equal("1403/01/01,1403/12/30", view.Model);
        }

        [Fact]
        public async Task AccountSaveReadsTheCustomerOfTheCode()
        {
            // For ?code=33 the CustomerViewModel is still built, with a null Customer and an empty
            // PriceListCaption, and the customer query gets @Code 33.
            var view = Assert.IsType<ViewResult>(await _host.Create<GeneralController>(query: "?code=33").AccountSave());
            var model = Assert.IsType<CustomerViewModel>(view.Model);
            Assert.Null(model.Customer);
            Assert.Empty(model.PriceListCaption);
            Assert.Equal("33", _host.Database.Issued("FamilyName = Th.Famil").ArgText("@Code"));
        }

        [Fact]
        public async Task AccountSaveOfANewCustomerTakesTheNextCodeAndTheQuerysNameAndType()
        {
            // With no code, a new customer gets Code -1 and the name from the query, and type=4
            // comes out as a customer who is not a supplier. The next-code query selects only
            // numeric codes, and \s+ lets FROM and WHERE sit on separate lines.
            var view = Assert.IsType<ViewResult>(await _host.Create<GeneralController>(query: "?name=ali&shop=1&type=4").AccountSave());
            var customer = Assert.IsType<CustomerViewModel>(view.Model).Customer;
            Assert.Equal((-1, "ali", true, false), (customer.Code, customer.Name, customer.IsCustomer, customer.IsSupplier));
            Assert.Matches(@"FROM TarafH\s+WHERE ISNUMERIC\(Code\) = 1", _host.Database.Issued("dbo.GetNumeric(Code)").Sql);
            Assert.Equal("Person_Group", _host.Database.Issued("T(Radif, Param)").ArgText("@Param0"));
        }

        [Fact]
        public async Task DiscountSavePriceListAndPriceListEditShowThePriceLists()
        {
            var controller = _host.Create<GeneralController>();
            // All three method groups are bound to one controller, and each returns an empty
            // List<PriceHeader>. The count of three shows that each action reads the price lists
            // once.
            foreach (var action in new Func<Task<IActionResult>>[] { controller.DiscountSave, controller.PriceList, controller.PriceListEdit })
                Assert.Empty(Assert.IsType<List<PriceHeader>>(Assert.IsType<ViewResult>(await action()).Model));
            Assert.Equal(3, _host.Database.Issued().Count(x => x.Sql.Contains("PriceListName")));
        }

        [Fact]
        public async Task GridCustomizeFieldReadsTheGridsSavedColumnsAndMarksEachColumn()
        {
            // Routed supplies the session and the posted form that the action reads. The form's
            // result field is a pipe-separated list of key=value pairs whose columns and captions
            // hold comma-separated entries.
            var controller = _host.Create<GeneralController>(query: "?model=RalroZo.Models.CurrencyModel&removed=&gridId=grdCurrency").Routed(new Dictionary<string, StringValues>
            {
                ["result"] = "id=1|pageAddress=General/CurrencyList|defaultColumns=Code,Name|defaultColumnsCaptions=کد,نام|a=1|b=2|c=3|columns=Code,Name,__uid|captions=کد,|x=1"
            });
            var view = Assert.IsType<ViewResult>(await controller.GridCustomizeField());
            Assert.Equal("GridCustomizeField", view.ViewName);
            // Only the tail of the rebuilt string is pinned. Captions grow to three entries ending
            // in Name's default caption, __uid is listed as removed, and 1/0 flags follow for the
            // checked and default-checked columns.
            Assert.EndsWith("|captions=کد,,نام|x=1|removedColumns=__uid|checkedColumns=1,0,1|defaultCheckedColumns=1,1", (string)view.Model);
            var statement = _host.Database.Issued("FROM Gn_GridViewDetail");
            // The saved layout is looked up by the form's pageAddress and the query's gridId.
            Assert.Equal(new[] { "General/CurrencyList", "grdCurrency" }, new[] { "@ClassNameForm", "@GridName" }.Select(statement.ArgText));
        }

        [Fact]
        public void OnlineUsersGivesNoLockedDocumentToAUserOutsideAdminSystem()
        {
            // For the default test user the lock list is empty, and serverindex reaches ViewData
            // as the string "2".
            var view = Assert.IsType<ViewResult>(_host.Create<GeneralController>(query: "?serverindex=2").OnlineUsers());
            Assert.Empty(Assert.IsType<List<DocumentLockModel>>(view.Model));
            Assert.Equal("2", view.ViewData["ServerIndex"]);
        }
    }
}
