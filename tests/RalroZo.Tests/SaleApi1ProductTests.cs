/*
 * Exercises SaleApi's product, price, stock, barcode and barcode-template methods against the
 * shared ProgramHost. Each test builds a fresh SaleApi, sometimes for the user WebUser returns,
 * and calls one method. It checks the return value (null, empty, a default or a thrown message)
 * and the SQL fragments and parameters Sent finds among the commands the host's database recorded.
 * Many methods first resolve a product's Code from its Shenaseh. An id with a "-2" suffix is
 * refused by DeleteProduct and cut back to the main id by SaveProductImage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// The product, price, stock and barcode jobs of SaleApi.FactorLookup.cs, SaleApi.Product.cs and SaleApi.ProductList.cs.
    /// </summary>
    [Collection("Program")]
    public class SaleApi1ProductTests
    {
        /// <summary>
        /// Shared through the "Program" collection, so these tests never run alongside the other
        /// sale tests that use the same host.
        /// </summary>
        private readonly ProgramHost _host;

        /// <summary>
        /// xUnit passes the collection fixture, since no class fixture is declared.
        /// </summary>
        public SaleApi1ProductTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Asks the host whether a recorded command matches the fragment, ordinally and so
        /// case-sensitive, along with each named parameter value.
        /// </summary>
        private bool Sent(string sql, params (string Name, object Value)[] values) => _host.SentMatching(sql, StringComparison.Ordinal, values);

        /// <summary>
        /// Takes the host's user and sets RegistrationSystem to a new, empty DeviceDetailsModel.
        /// The insert and update tests build their SaleApi with this user.
        /// </summary>
        private TGn_LoginInfo WebUser()
        {
            var user = _host.User();
            user.RegistrationSystem = new DeviceDetailsModel();
            return user;
        }

        [Fact]
        public async Task InsertAndUpdateProductValidateTheProductFirst()
        {
            var api = _host.Create<SaleApi>(WebUser());
            // Group 4 doesn't exist, so the product is refused with the missing-group message
            // before anything is saved.
            var ex = await Assert.ThrowsAsync<Exception>(() => api.InsertProduct(new ProductParamModel { Name = "Pen", Id = "P24", CodeGroup = 4, UnitCode = 5, TaxTypeCode = 1 }));
            Assert.Equal("گروه کالا وجود ندارد©", ex.Message);
            // The group check reads Kala_Grp.
            Assert.True(Sent("Kala_Grp"));

            api = _host.Create<SaleApi>(WebUser());
            // Update with Code 25 goes through the same group validation and fails the same way.
            ex = await Assert.ThrowsAsync<Exception>(() => api.UpdateProduct(new ProductParamModel { Code = 25, Name = "Pen", Id = "P25", CodeGroup = 4, UnitCode = 5, TaxTypeCode = 1 }));
            Assert.Equal("گروه کالا وجود ندارد©", ex.Message);
        }

        [Fact]
        public async Task DeleteProductRefusesAPropertyIdAndAnUnknownProduct()
        {
            var api = _host.Create<SaleApi>();
            // An id with a "-2" suffix is refused outright with its own message.
            Assert.Equal("امکان حذف ویژگی وجود ندارد©", (await Assert.ThrowsAsync<Exception>(() => api.DeleteProduct(new StrIdParamModel { Id = "P26-2" }))).Message);
            // Apart from transaction commands and Gn_DicTokens reads nothing was sent, so the
            // suffix check runs before any product query; this relies on Received holding only
            // this test's commands.
            Assert.Empty(_host.Database.Received.Where(x => x.Kind != "tran" && !x.Sql.Contains("Gn_DicTokens")));

            api = _host.Create<SaleApi>();
            // A plain id passes the suffix check and then fails because the product is unknown.
            await Assert.ThrowsAsync<Exception>(() => api.DeleteProduct(new StrIdParamModel { Id = "P26" }));
            // Either of the two product lookups counts, by @Id on kala or by @ProductId on
            // Shenaseh.
            Assert.True(Sent("FROM kala", ("@Id", "P26")) || Sent("Shenaseh", ("@ProductId", "P26")));
        }

        [Fact]
        public async Task GetProductAndDetailLookUpTheProductCodeById()
        {
            var api = _host.Create<SaleApi>();
            // With no Code found for the Shenaseh, GetProduct returns null rather than throwing.
            Assert.Null(await api.GetProduct(new GetProductParamModel { Id = "P27", GetImage = false }));
            Assert.True(Sent("SELECT Code FROM kala WHERE Shenaseh = @Id", ("@Id", "P27")));

            api = _host.Create<SaleApi>();
            // For the same missing lookup, GetProductDetail throws the not-found message instead.
            Assert.Equal("کالای مورد نظر یافت نشد©", (await Assert.ThrowsAsync<Exception>(() => api.GetProductDetail(new CodeIdParamModel { Id = "P31" }))).Message);
            Assert.True(Sent("SELECT Code FROM kala WHERE Shenaseh = @Id", ("@Id", "P31")));
        }

        [Fact]
        public async Task GetMaxProductIdAsksTheDatabaseFunctionForTheGroup()
        {
            var api = _host.Create<SaleApi>();
            await Assert.ThrowsAsync<Exception>(() => api.GetMaxProductId(new ProductGroupCodeParamModel { ProductGroupCode = 28 }));
            // The group code reaches the database function as a parameter; with nothing returned
            // the call throws.
            Assert.True(Sent("dbo.Fn_AN_GetNewShenaseh(@ProductGroupCode)", ("@ProductGroupCode", 28)));
        }

        [Fact]
        public async Task GetProductGroupedByPropertyListReadsTheGroupAndTheBarcodes()
        {
            var api = _host.Create<SaleApi>();
            Assert.Empty(await api.GetProductGroupedByPropertyList(new GetProductGroupedByPropertyListParamModel { ProductGroupCode = 29, PageNo = 1 }));
            // Both the group's products and their barcodes are read.
            Assert.True(Sent("FROM Kala Ka", ("@ProductGroupCode", 29)) && Sent("FROM An_BarCodeKala"));
        }

        [Fact]
        public async Task GetProductPricesOfAStoreFiltersSaleableProductsBySearch()
        {
            var api = _host.Create<SaleApi>();
            Assert.Empty(await api.GetProductPrices(new ProductPricesParamModel { StoreCode = 30, PriceListCode = 1, DocumentTypeCode = 11, Search = "pen", CanSale = true }));
            // Document type 11 is read first, by parameter.
            Assert.True(Sent("FROM FactorTypes WHERE code = @Code", ("@Code", 11)));
            // CanSale true adds ISNULL(CanSale,1) = 1, so a null flag counts as saleable. The
            // search is inlined as an N'%pen%' pattern.
            Assert.True(Sent("AND ISNULL(CanSale,1) = 1 AND ((cast([Id] as nvarchar(max)) like N'%pen%'", ("@StoreCode", 30)));
            // A separate query passes StateSerial 1 along with the store.
            Assert.True(Sent("State_Serialkala = @StateSerial", ("@StoreCode", 30), ("@StateSerial", 1)));
        }

        [Fact]
        public async Task SerialInventoryIsReadByStore()
        {
            var api = _host.Create<SaleApi>();
            var bySerial = await api.GetProductInventoryBySerial(new InventoryBySerialParamModel { SerialNumber = "SN32", StoreCode = 32 });
            // The serial lookup gives a list, empty here.
            Assert.Equal(0, bySerial.Count);
            Assert.True(Sent("Se.SerialNo = @SerialNumber", ("@SerialNumber", "SN32"), ("@StoreCode", 32)));

            Assert.Empty(await api.GetProductInventoryById(new InventoryByIdParamModel { ProductId = "P33", StoreCode = 33, StateSerial = 1 }));
            // The by-id read takes the user's year, which the call itself doesn't pass.
            Assert.True(Sent("Ka.Shenaseh = @ProductId", ("@ProductId", "P33"), ("@StoreCode", 33), ("@StateSerial", 1), ("@Year", 1403)));
        }

        [Fact]
        public async Task ProductListsSearchIdAndName()
        {
            var api = _host.Create<SaleApi>();
            Assert.Empty(await api.GetProductList(new FilterComboParamModel { Search = "pen", PageNo = 1 }));
            // The search covers Id and Name as nvarchar casts; results come newest Id first.
            Assert.True(Sent("like N'%pen%' OR cast([Name] as nvarchar(max)) like N'%pen%'") && Sent("Order By Id DESC"));

            api = _host.Create<SaleApi>();
            Assert.Empty(await api.GetProductLiteList(new GetProductLiteListParamModel { ProductGroupCode = "34", StoreCode = 34, Search = "pen", SelectedCode = "35", PageNo = 1 }));
            // ProductGroupCode is the string "34" and reaches the query as the number 34.
            // SelectedCode 35 is OR'ed into the filter and sorted first by the CASE, so the
            // selected product leads its page.
            Assert.True(Sent("or Code = N'35'", ("@ProductGroupCode", 34), ("@StoreCode", 34)) && Sent("(CASE WHEN code = N'35' THEN 0 ELSE 1 END),Code DESC"));
        }

        [Fact]
        public async Task SaveProductImageReadsThePictureOfTheMainIdAndGivesEmptyWithoutOne()
        {
            var api = _host.Create<SaleApi>();
            // "P36-2" is cut to "P36" for the picture lookup, and with no picture the result is an
            // empty string.
            Assert.Equal("", await api.SaveProductImage(new ProductIdParamModel { ProductId = "P36-2" }));
            Assert.True(Sent("SELECT PicThumb FROM kala WHERE Shenaseh = @Id", ("@Id", "P36")));
        }

        [Fact]
        public async Task GetProductUnitListReadsTheDocumentTypeAndTheProductUnits()
        {
            var api = _host.Create<SaleApi>();
            // PriceListCode and DocumentTypeCode are strings in this model.
            Assert.Empty(await api.GetProductUnitList(new GetProductUnitListParamModel { ProductId = "P37", PriceListCode = "1", DocumentTypeCode = "11" }));
            // Three reads: the document type, the product by Shenaseh, and its secondary units.
            Assert.True(Sent("from FactorTypes ft") && Sent("WHERE Shenaseh = @ProductId", ("@ProductId", "P37")) && Sent("FROM AN_SecondaryKalaUnits K"));
        }

        [Fact]
        public async Task GetProductShopDetailGivesTheDefaultPictureAndZeroStock()
        {
            var api = _host.Create<SaleApi>();
            var result = await api.GetProductShopDetail(new GetProductShopDetailParamModel { ProductId = "P38", StoreCode = 38, DocumentTypeCode = 11 });
            // A product without a thumbnail gets the default picture path and stock 0.
            Assert.EndsWith("img/product.png", result.PicThumb);
            Assert.Equal(0, result.StoreStock);
            // Type 11 is inlined into the SQL, while the store and year are parameters.
            Assert.True(Sent("Where Ft.Code=11") && Sent("Code_Anbar = @StoreCode", ("@StoreCode", 38), ("@Year", 1403)));
        }

        [Fact]
        public async Task GetProductShopDetailCurrencyReadsTheProductAndUnitAndFailsWithoutTheProduct()
        {
            var api = _host.Create<SaleApi>();
            var ex = await Assert.ThrowsAsync<Exception>(() => api.GetProductShopDetailCurrency(new GetProductShopDetailParamModel { ProductId = "P39", StoreCode = 39, DocumentTypeCode = 11, CustomerCode = 21, UnitCode = 5 }));
            Assert.StartsWith("خطا در اجرای عملیات©", ex.Message);
            // Both the product and the unit 5 are read before the missing product fails the call.
            Assert.True(Sent("FROM Kala K", ("@Id", "P39")) && Sent("FROM Kala_Unit", ("@Code", 5)));
        }

        [Fact]
        public async Task GetProductPriceStatByPropertyAveragesInAndOutPrices()
        {
            var api = _host.Create<SaleApi>();
            var result = await api.GetProductPriceStatByProperty(new ProductPriceStatByPropertyParamModel { ProductId = "P40", UnitCode = 5 });
            // The sum checks the four price figures in one assertion; with no documents the result
            // is zero.
            Assert.Equal(0, result.AvgPriceIn + result.AvgPriceOut + result.LastPriceIn + result.LastPriceOut);
            Assert.True(Sent("WHERE Shenaseh = @ProductId", ("@ProductId", "P40")) && Sent("FT.CodeMoadel = 1", ("@UnitCode", 5)));
        }

        [Fact]
        public async Task StoreStockIsReadForInvoicesAndPreInvoices()
        {
            var api = _host.Create<SaleApi>();
            Assert.Empty(await api.GetStoreStockByProperty(new ProductByPropertyParamModel { ProductId = "P41" }));
            // The same call sends the invoice stock query (StateMojodi=1) and the model-20 query,
            // both for the user's year.
            Assert.True(Sent("StateMojodi=1", ("@Year", 1403)) && Sent("CodeMoadel=20", ("@Year", 1403)));

            api = _host.Create<SaleApi>();
            // Year 1402 is given here and replaces the user's year.
            Assert.Empty(await api.GetStoreStock(new GetStoreStockParamModel { ProductId = "P42", Year = 1402, PageNo = 1 }));
            Assert.True(Sent("Order By ProductId", ("@Year", 1402)) && Sent("WHERE Shenaseh = @ProductId", ("@ProductId", "P42")));
        }

        [Fact]
        public async Task GetProductListWithStockReadsTheStoreAtTheDate()
        {
            var api = _host.Create<SaleApi>();
            Assert.Empty(await api.GetProductListWithStock(new GetProductListWithStockParamModel { StoreCode = 43, Date = "1403/02/02", PageNo = 1 }));
            // Stock is ISNULL'd, so a product with no stock row reads as 0.
            Assert.True(Sent("Stock = ISNULL(Mo.Mojodi,0)", ("@StoreCode", 43), ("@Year", 1403)));
            // The first recorded @Date parameter is the local date string converted to a DateTime;
            // only its date part is compared.
            Assert.Equal(new DateTime(2024, 4, 21), ((DateTime)_host.Database.Received.First(x => x.Parameters.ContainsKey("@Date")).Parameters["@Date"]).Date);
        }

        [Fact]
        public async Task InsertTempBarcodeReadsPricesAndDiscountsOfTheLists()
        {
            var api = _host.Create<SaleApi>();
            // One product, 44, with 3 labels, priced from list 1 and discounted from list 2.
            // ReturnValue carries the new print batch id as a Guid string.
            var result = await api.InsertTempBarcode(new PrintBarcodeParamModel { PriceListCode = 1, DiscountListCode = 2, Product = new List<PrintBarcodeModel> { new PrintBarcodeModel { ProductCode = 44, BarcodeCount = 3 } } });
            // Unit ratios default to 1 when no secondary unit exists.
            Assert.True(Sent("UnitRatio = ISNULL(Se.ZaribTabdil,1)") && Sent("FROM Sl_KalaList Rz"));
            // A product with no row in the price list is printed without a price.
            Assert.True(Sent("INSERT INTO _TempPrintBarcode", ("@Id", Guid.Parse(result.ReturnValue)), ("@Price0", null)));
        }

        [Fact]
        public async Task GetTaxProductGroupReadsTheTaxGroups()
        {
            var api = _host.Create<SaleApi>();
            Assert.Empty(await api.GetTaxProductGroup());
            // Reads the tax groups from another database through a three-part name with the
            // default schema.
            Assert.True(Sent("FROM ValtelixPlusExtDbApp..Gn_TaxKalaType"));
        }

        [Fact]
        public async Task BarcodeTemplatesAreSavedReadAndDeletedByCode()
        {
            var api = _host.Create<SaleApi>();
            // The insert sends its row and then throws, so only its parameters are checked.
            await Assert.ThrowsAsync<Exception>(() => api.InsertBarcodeTemplate(new BarcodeTemplateModel { Name = "T45", LabelWidth = 40, LabelHeight = 20 }));
            Assert.True(Sent("INSERT INTO BarcodeTemplateTbl", ("@Name", "T45"), ("@LabelWidth", 40), ("@LabelHeight", 20)));

            api = _host.Create<SaleApi>();
            // Update returns the template code as the string "46" in ReturnValue.
            Assert.Equal("46", (await api.UpdateBarcodeTemplate(new BarcodeTemplateModel { Code = 46, Name = "T46", LabelWidth = 40, LabelHeight = 20 })).ReturnValue);
            Assert.True(Sent("UPDATE BarcodeTemplateTbl", ("@Code", 46), ("@Name", "T46")));

            // The same SaleApi serves the remaining calls. A missing template gives null, and its
            // code is inlined.
            Assert.Null(await api.GetBarcodeTemplate(new CodeParamModel { Code = 47 }));
            Assert.True(Sent("FROM BarcodeTemplateTbl)T WHERE Code =47"));
            Assert.Empty(await api.GetBarcodeTemplateList());
            // Delete reports Result true and sends the code as @Code.
            Assert.True((await api.DeleteBarcodeTemplate(new CodeParamModel { Code = 48 })).Result);
            Assert.True(Sent("DELETE FROM BarcodeTemplateTbl", ("@Code", 48)));
        }
    }
}
