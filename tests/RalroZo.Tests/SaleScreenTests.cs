/*
 * Checks each SaleController action in two ways. First it invokes the action on a controller built
 * by the host and asserts the view name, model type, ViewBag values and the SQL the action sent.
 * Then it renders each cshtml view through IViewRenderService with a sample model and looks for
 * its h1 title. Query strings given to Create supply action parameters such as code or
 * currencyName. The host's database returns no rows to these actions, so lists come back empty,
 * reads by code give null models, and key lookups fall back to defaults.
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
    /// The screens of SaleController: each action's view and model, and each view rendered.
    /// </summary>
    [Collection("Program")]
    public class SaleScreenTests
    {
        private readonly ProgramHost _host;

        public SaleScreenTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Delegates to the host's SentMatching, matching SQL text case-insensitively and requiring
        /// each named parameter to carry the given value.
        /// </summary>
        private bool Sent(string sql, params (string Name, object Value)[] values) => _host.SentMatching(sql, StringComparison.OrdinalIgnoreCase, values);

        [Theory]
        [InlineData("ShoppingCenterList")] [InlineData("FactorList")] [InlineData("ReportTurnover")] [InlineData("ShopContainer")]
        [InlineData("ShopDocumentList")] [InlineData("SaleReport")] [InlineData("Shop2")] [InlineData("ShopReserveList")]
        [InlineData("ShopCategeryProduct")] [InlineData("ShopPrintList")] [InlineData("ShopCashOpenClose")] [InlineData("ShopCloseDocument")]
        [InlineData("ShopFeatureSelection")] [InlineData("ShopSerialSelection")] [InlineData("ShopProductInventory")] [InlineData("ShopReport")]
        [InlineData("UnitList")] [InlineData("FindProduct")] [InlineData("FindCustomer")] [InlineData("GeneralDiscount")]
        [InlineData("BarcodePrint")] [InlineData("BaseFactorSelection")] [InlineData("EntrySerial")] [InlineData("ProductGroupList")]
        [InlineData("ProductGroupList2")] [InlineData("PreInvoiceSelection")] [InlineData("ProductSave")]
        public void PlainScreensOpenTheirViewWithoutAModel(string action)
        {
            // A fresh controller is used for every action, so ViewBag values cannot carry over
            // between cases.
            var controller = _host.Create<SaleController>();
            // The action is found by name through reflection and invoked with no arguments, so
            // each listed action must be public and parameterless and return a ViewResult
            // synchronously. An overloaded name would make GetMethod throw an ambiguous-match
            // error.
            var view = Assert.IsType<ViewResult>(typeof(SaleController).GetMethod(action).Invoke(controller, null));
            // A null ViewName means MVC resolves the view from the action's own name.
            Assert.Null(view.ViewName);
            Assert.Null(view.Model);
        }

        [Fact]
        public async Task ShoppingCenterSaveOffersTheNextCodeOrReadsTheGivenCenter()
        {
            // With no code, the model is a new center with code -1 and state None, and sl_centers
            // is still queried.
            var view = Assert.IsType<ViewResult>(await _host.Create<SaleController>().ShoppingCenterSave());
            var center = Assert.IsType<ShoppingCenterModel>(view.Model);
            Assert.Equal(-1, center.Code);
            Assert.Equal(RalroZo.Utils.EnumManager.ShoppingCenterState.None, center.State);
            Assert.True(Sent("FROM sl_centers"));

            // With code 5 the center is read with @Code = 5, and since no row comes back the model
            // is null.
            view = Assert.IsType<ViewResult>(await _host.Create<SaleController>(query: "?code=5").ShoppingCenterSave());
            Assert.Null(view.Model);
            Assert.True(Sent("sl_centers", ("@Code", 5)));
        }

        [Fact]
        public async Task FactorSaveFallsBackToCustomerThree()
        {
            var controller = _host.Create<SaleController>();
            // FactorSave reads the DefaultCustomer key of the Public section and, with no stored
            // value, puts "3" in ViewBag.
            Assert.IsType<ViewResult>(await controller.FactorSave());
            Assert.Equal("3", controller.ViewBag.DefaultCustomer);
            Assert.True(Sent("dbo.Fn_Gn_GetKeyValue(@Key, @Section)", ("@Key", "DefaultCustomer"), ("@Section", "Public")));
        }

        [Fact]
        public async Task FactorManagerListsTheSaleDocumentTypes()
        {
            var view = Assert.IsType<ViewResult>(await _host.Create<SaleController>().FactorManager());
            Assert.Empty(Assert.IsType<List<ComboItemSharedModel>>(view.Model));
            Assert.True(Sent("FactorTypes"));
        }

        [Fact]
        public async Task ReportHybridBrowsingListsTheYears()
        {
            var view = Assert.IsType<ViewResult>(await _host.Create<SaleController>().ReportHybridBrowsing());
            Assert.Empty(Assert.IsType<List<YearModel>>(view.Model));
            // Only checks that the action sent some SQL, not which.
            Assert.NotEmpty(_host.Database.Received);
        }

        [Fact]
        public async Task ShopWithoutAnOpenCashDeskCannotSell()
        {
            var controller = _host.Create<SaleController>();
            // With no open cash desk row for user code 7 in year 1403, PosInfo stays null,
            // CashDeskCode is 0, and DefaultCustomer is an empty string rather than the "3" that
            // FactorSave falls back to.
            var view = Assert.IsType<ViewResult>(await controller.Shop());
            var model = Assert.IsType<ShopViewModel>(view.Model);
            Assert.Null(model.PosInfo);
            Assert.Empty(model.CustomerList);
            Assert.Equal(0L, controller.ViewBag.CashDeskCode);
            Assert.Equal("", controller.ViewBag.DefaultCustomer);
            Assert.Null(controller.ViewBag.DocumentTypeCode);
            Assert.True(Sent("FROM Sl_PosSystemOpenClose", ("@UserCode", "7"), ("@Year", 1403)));
        }

        [Fact]
        public async Task PonyListsTheBanksAndCarriesTheCurrencyName()
        {
            // The currencyName query value is copied unchanged into ViewBag.
            var controller = _host.Create<SaleController>(query: "?currencyName=Rial");
            var view = Assert.IsType<ViewResult>(await controller.Pony());
            Assert.Empty(Assert.IsType<PosViewModel>(view.Model).BankList);
            Assert.Equal("Rial", controller.ViewBag.CurrencyName);
            Assert.True(Sent("Bank"));
        }

        [Fact]
        public void ShopProductGetsTheYearsDates()
        {
            var user = _host.User();
            // The fiscal year 2024-03-20 to 2025-03-19 becomes the Persian dates 1403/01/01 and
            // 1403/12/29. They are joined with a comma as the model, and the view is named
            // explicitly.
            user.StartSalMali = new DateTime(2024, 3, 20);
            user.EndSalMali = new DateTime(2025, 3, 19);
            var view = Assert.IsType<ViewResult>(_host.Create<SaleController>(user).ShopProduct());
            Assert.Equal("ShopProduct", view.ViewName);
            Assert.Equal("1403/01/01,1403/12/29", view.Model);
        }

        [Fact]
        public async Task UnitSaveOpensANewUnitOrReadsTheGivenOne()
        {
            var view = Assert.IsType<ViewResult>(await _host.Create<SaleController>().UnitSave());
            // A new unit starts with DecimalCount 3.
            Assert.Equal(3, Assert.IsType<UnitModel>(view.Model).DecimalCount);

            // With code 6 the unit is read from Kala_Unit, and with no row the model is null.
            view = Assert.IsType<ViewResult>(await _host.Create<SaleController>(query: "?code=6").UnitSave());
            Assert.Null(view.Model);
            Assert.True(Sent("FROM Kala_Unit", ("@Code", 6)));
        }

        [Fact]
        public async Task ProductGroupSaveOffersTheNextCodeOrReadsTheGivenGroup()
        {
            var view = Assert.IsType<ViewResult>(await _host.Create<SaleController>().ProductGroupSave());
            // A new group is offered with code -1, like a new center.
            Assert.Equal(-1, Assert.IsType<ProductGroupSaveViewModel>(view.Model).ProductGroup.Code);
            Assert.True(Sent("FROM Kala_Grp"));

            view = Assert.IsType<ViewResult>(await _host.Create<SaleController>(query: "?code=7").ProductGroupSave());
            // Unlike the center and unit reads, the wrapper model is still built and only its
            // ProductGroup is null. The code is matched in the SQL text itself rather than as a
            // parameter.
            Assert.Null(Assert.IsType<ProductGroupSaveViewModel>(view.Model).ProductGroup);
            Assert.True(Sent("WHERE Code = 7"));
        }

        [Fact]
        public void PonyChequeShowsTheBaseCurrencyWithoutAName()
        {
            var user = _host.User();
            user.BaseCurrencyName = "Rial";
            var controller = _host.Create<SaleController>(user);
            Assert.IsType<ViewResult>(controller.PonyCheque());
            // Without a currencyName query, the user's base currency name is shown.
            Assert.Equal("Rial", controller.ViewBag.CurrencyName);

            // A currencyName query replaces the base currency name.
            controller = _host.Create<SaleController>(user, "?currencyName=Dollar");
            controller.PonyCheque();
            Assert.Equal("Dollar", controller.ViewBag.CurrencyName);
        }

        [Fact]
        public async Task ProductListGetsThePriceListCaptions()
        {
            var view = Assert.IsType<ViewResult>(await _host.Create<SaleController>().ProductList());
            Assert.Empty(Assert.IsType<List<PriceHeader>>(view.Model));
            Assert.True(Sent("PriceListName"));
        }

        /// <summary>
        /// ProductSave2 first reads the lock's systems from the licence portal, which the test host lacks.
        /// </summary>
        [Fact]
        public async Task ProductSave2AsksTheLicencePortalForTheLocksSystems()
        {
            await Assert.ThrowsAnyAsync<Exception>(() => _host.Create<SaleController>().ProductSave2());
        }

        [Fact]
        public async Task ProductFirstInventoryListsStoresAndUnits()
        {
            var view = Assert.IsType<ViewResult>(await _host.Create<SaleController>().ProductFirstInventory());
            var model = Assert.IsType<ProductFirstInventoryViewModel>(view.Model);
            // Both the store list and the unit list must be queried, even though both come back
            // empty.
            Assert.Empty(model.StoreList);
            Assert.Empty(model.UnitList);
            Assert.True(Sent("Anbar") && Sent("Kala_Unit"));
        }

        [Fact]
        public void BarcodeGivesTheImageOfTheCode()
        {
            // The action returns the JPEG bytes that BarcodeGenerate produces for the text at 142
            // by 78.
            var file = Assert.IsType<FileContentResult>(_host.Create<SaleController>().Barcode("123456"));
            Assert.Equal("image/jpeg", file.ContentType);
            Assert.Equal(global::Utils.Barcode.BarcodeGenerate("123456", 142, 78), file.FileContents);
        }

        /// <summary>
        /// Pairs each view file name with a sample model, or null where the view takes none, and
        /// the expected h1 title. ShopProduct's model is the comma-joined date range string.
        /// </summary>
        public static IEnumerable<object[]> Views() => new List<object[]>
        {
            new object[] { "ShoppingCenterList", null, "مراکز فروش" },
            new object[] { "ShoppingCenterSave", new ShoppingCenterModel { Code = 4, Name = "Center4" }, "مرکز فروش" },
            new object[] { "FactorList", null, "فاکتورها" },
            new object[] { "FactorSave", null, "فاکتور" },
            new object[] { "FactorManager", new List<ComboItemSharedModel> { new ComboItemSharedModel { Code = "1", Name = "Sale" } }, "مدیریت فاکتورها" },
            new object[] { "ReportTurnover", null, "گزارش گردش کالا" },
            new object[] { "ShopContainer", null, "فروشگاه" },
            new object[] { "ShopDocumentList", null, "اسناد فروشگاه" },
            new object[] { "SaleReport", null, "گزارش فروش" },
            new object[] { "Shop", new ShopViewModel { PosInfo = new PosOpenCloseInfo(), CustomerList = new List<CustomerParamModel> { new CustomerParamModel { Code = 3, Name = "Ali" } } }, "فروشگاه" },
            new object[] { "Shop2", null, "فروشگاه" },
            new object[] { "Pony", new PosViewModel { BankList = new List<BankModel>() }, "پرداخت" },
            new object[] { "ShopReserveList", null, "رزروها" },
            new object[] { "ShopCategeryProduct", null, "گروه های کالا" },
            new object[] { "ShopProduct", "1403/01/01,1403/12/30", "کالاها" },
            new object[] { "ShopPrintList", null, "چاپ" },
            new object[] { "ShopCashOpenClose", null, "باز و بسته کردن صندوق" },
            new object[] { "ShopCloseDocument", null, "بستن صندوق" },
            new object[] { "ShopFeatureSelection", null, "انتخاب ویژگی" },
            new object[] { "ShopSerialSelection", null, "انتخاب سریال" },
            new object[] { "ShopProductInventory", null, "موجودی کالا" },
            new object[] { "ShopReport", null, "گزارش فروشگاه" },
            new object[] { "UnitList", null, "واحدها" },
            new object[] { "UnitSave", new UnitModel { Code = 2, Name = "Kg" }, "واحد" },
            new object[] { "FindProduct", null, "جستجوی کالا" },
            new object[] { "FindCustomer", null, "جستجوی طرف حساب" },
            new object[] { "GeneralDiscount", null, "تخفیف کلی" },
            new object[] { "BarcodePrint", null, "چاپ بارکد" },
            new object[] { "BaseFactorSelection", null, "انتخاب فاکتور مبنا" },
            new object[] { "EntrySerial", null, "ورود سریال" },
            new object[] { "ProductGroupList", null, "گروه های کالا" },
            new object[] { "ProductGroupList2", null, "گروه های کالا" },
            new object[] { "ProductGroupSave", new ProductGroupSaveViewModel { ProductGroup = new ProductGroupModel { Code = 8, Name = "Tools" } }, "گروه کالا" },
            new object[] { "PonyCheque", null, "پرداخت چک" },
            new object[] { "PreInvoiceSelection", null, "انتخاب پیش فاکتور" },
            new object[] { "ProductList", new List<PriceHeader> { new PriceHeader { Code = 0, Name = "Sale price" } }, "کالاها" },
            new object[] { "ProductSave", null, "کالا" },
            new object[] { "ProductSave2", new ProductViewModel { Product = new ProductModel { Name = "Pen" }, StoreList = new List<StoreModel>(), FinanceGroupList = new List<CodeNameModel>(), ProductGroupList = new List<ProductGroupModel>() }, "کالا" },
            new object[] { "ProductFirstInventory", new ProductFirstInventoryViewModel { StoreList = new List<StoreModel> { new StoreModel { Code = 1, Name = "Main" } }, UnitList = new List<UnitModel>() }, "موجودی اول دوره کالا" },
        };

        [Theory]
        [MemberData(nameof(Views))]
        public async Task ViewsRenderWithTheirTitle(string view, object model, string title)
        {
            // The controller is not used; the call only readies the host for the default user
            // before rendering.
            _host.Create<SaleController>();
            var html = await _host.Services.GetRequiredService<IViewRenderService>().RenderToStringAsync("/Views/Sale/" + view + ".cshtml", model);
            // The rendered HTML is decoded and Arabic yeh and kaf are replaced with their Persian
            // forms, so a view written with either form still matches the title.
            Assert.Contains("<h1>" + title + "</h1>", WebUtility.HtmlDecode(html).Replace('ي', 'ی').Replace('ك', 'ک'));
        }
    }
}
