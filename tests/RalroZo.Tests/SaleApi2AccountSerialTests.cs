/*
 * Covers SaleApi's product turnover, store accounting documents, rounding keys, currency rate,
 * settlements, sample-file export, product paging and serial-number lookups against the shared
 * ProgramHost. Each test builds a SaleApi, sometimes with _host.YearUser(), and calls one method.
 * It checks the return value or the message SaleApi2.Raised yields, and the recorded SQL through
 * SaleApi2.Sent and SentWith. The last test shows the serial search failing on dates when the
 * plain user is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// Member of the "Program" collection, so it shares the host and never runs in parallel with
    /// the other sale tests.
    /// </summary>
    [Collection("Program")]
    public class SaleApi2AccountSerialTests
    {
        private readonly ProgramHost _host;

        public SaleApi2AccountSerialTests(ProgramHost host) => _host = host;

        [Fact]
        public async Task GetProductTurnoverListSortsTheLocalDateByTheStoredDate()
        {
            var list = await _host.Create<SaleApi>().GetProductTurnoverList(new ProductTurnoverParamModel
            { FromDate = "1403/01/01", ToDate = "1403/05/05", ProductGroupCode = 8, HaveDocument = true, Sort = "DateLocal", PageNo = 1 });
            Assert.Empty(list);
            // Sorting by "DateLocal" is sent as an order by the stored Date column.
            SaleApi2.SentWith(_host, "Order By Date)", "@ProductGroupCode", 8);
        }

        [Fact]
        public async Task InsertStoreAccDocumentReadsTheArticlesAndRefusesAVoucherWithoutLines()
        {
            // Two article codes under YearUser; with no lines found, the voucher is refused.
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>(_host.YearUser()).InsertStoreAccDocument(new InsertStoreAccDocumentParamModel
            { FactorArticleCodeList = new List<long> { 301, 302 }, DocumentDate = "1403/05/05", Summery = "sx" }));
            Assert.StartsWith(ErrorManager.GetInstance().EachDoubleDocumentMustContainAtLeastTwoArtikle.Message, message);
            // Each code gets its own numbered parameter in the IN list.
            SaleApi2.Sent(_host, "WHERE ArticleCode IN (@ArticleCode1,@ArticleCode2)");
        }

        [Fact]
        public async Task DeleteStoreAccDocumentOfAnUnknownDocumentIsRefused()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().DeleteStoreAccDocument(new AccDocumentCodeParamModel { AccDocumentCode = 501 }));
            // The message ends with the delete error followed by ©, and names the document code.
            Assert.EndsWith(ErrorManager.GetInstance().ErrorDeleteAccountingDocument.Message + "©", message);
            Assert.Contains("501", message);
            // The document is looked up in Tblsanad for the user's year.
            SaleApi2.Sent(_host, "FROM Tblsanad T1", "WHERE SalMali = 1403");
        }

        [Fact]
        public async Task GetRoundReadsBothRoundingKeys()
        {
            var round = await _host.Create<SaleApi>().GetRound();
            // With neither key set, RoundValue is empty and RoundStatus false.
            Assert.Equal("", round.RoundValue);
            Assert.False(round.RoundStatus);
            // Both rounding keys go through the same key function, one call per key.
            SaleApi2.SentWith(_host, "Fn_Gn_GetKeyValue(@Key, @Section)", "@Key", "RoundingLimit");
            SaleApi2.SentWith(_host, "Fn_Gn_GetKeyValue(@Key, @Section)", "@Key", "AllowRoundingLimit");
        }

        [Fact]
        public async Task GetCurrencyRateReadsTheRateOfTheCurrency()
        {
            var rate = await _host.Create<SaleApi>().GetCurrencyRate(new GetCurrencyRateParamModel { CurrencyCode = 2, Date = "1403/05/05" });
            // With no rate row, PriceInReal is 0.
            Assert.Equal(0, rate.PriceInReal);
            SaleApi2.SentWith(_host, "CurrencyCode = ArzP.CodeArz", "@CurrencyCode", 2);
        }

        [Fact]
        public async Task GetFactorSettlementReadsTheInvoicesSettlements()
        {
            Assert.Empty(await _host.Create<SaleApi>().GetFactorSettlement(new CodeParamModel { Code = 701 }));
            // Settlements are read from V_Factor_TasvehTrs, with the code passed as @FactorSerial.
            SaleApi2.SentWith(_host, "FROM V_Factor_TasvehTrs F", "@FactorSerial", 701);
        }

        [Fact]
        public async Task ExportFileSampleWritesTheProductSampleAndNeedsThePriceListsForCustomers()
        {
            var address = await _host.Create<SaleApi>().ExportFileSample(new KeyParamModel { Key = "Product" });
            // The "Product" sample is written under WebRootPath in temp_attachment, and its
            // address ends in that path.
            Assert.EndsWith("temp_attachment/sample.xlsx", address);
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(ObvoMex.Utils.ContextManager.WebRootPath, "temp_attachment", "sample.xlsx")));
            // "Customer" reads the price-list default names and then throws
            // ArgumentOutOfRangeException.
            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => _host.Create<SaleApi>().ExportFileSample(new KeyParamModel { Key = "Customer" }));
            // The default names are sent as numbered parameters; index 1 carries its name.
            SaleApi2.SentWith(_host, "(VALUES (0, @DefaultName0)", "@DefaultName1", "ليست قيمت 1");
            // Any other key gives null.
            Assert.Null(await _host.Create<SaleApi>().ExportFileSample(new KeyParamModel { Key = "Other" }));
        }

        [Fact]
        public async Task GetAllProductReadsTheProductPageAndNoStockForAnEmptyPage()
        {
            // Filter and Sort are written into the SQL as given.
            Assert.Empty(await _host.Create<SaleApi>().GetAllProduct(new GetAllProductParamModel { Filter = "WHERE 1=1", Sort = "Code", PageNo = 1 }));
            SaleApi2.Sent(_host, "FROM Kala K", "Order By Code");
            // An empty page sends no stock query with an empty IN list.
            Assert.DoesNotContain(_host.Database.Received, x => x.Sql.Contains("ProductId IN ()"));
        }

        [Fact]
        public async Task GetSerialByProductIdGivesEachStoreItsSerials()
        {
            var result = await _host.Create<SaleApi>(_host.YearUser()).GetSerialByProductId(new GetSerialByProductIdParamModel
            { ProductIds = new List<string> { "120" }, StoreCodes = new List<long> { 31 } });
            // The single store 31 yields exactly one entry, even with no serials found.
            Assert.Equal(31, Assert.Single(result).StoreCode);
            // The empty fragment matches any SQL, so only the @StoreCode value is checked.
            SaleApi2.SentWith(_host, "", "@StoreCode", 31);
        }

        [Fact]
        public async Task GetSerialByCustomerReadsTheCustomersStores()
        {
            Assert.Empty(await _host.Create<SaleApi>(_host.YearUser()).GetSerialByCustomer(new GetSerialByCustomerParamModel { CustomerCode = 88, DocumentTypeCode = 14 }));
            SaleApi2.SentWith(_host, "", "@CustomerCode", 88);
        }

        [Fact]
        public async Task GetFactorsBySerialNumberGivesAnEntryPerSerial()
        {
            var result = await _host.Create<SaleApi>(_host.YearUser()).GetFactorsBySerialNumber(new SerialNumbersParamModel { SerialNumbers = new List<string> { "SNx1" } });
            // Each requested serial yields one entry, with an empty FactorList when no factor
            // holds it.
            var entry = Assert.Single(result);
            Assert.Equal("SNx1", entry.ProductSerialNumber);
            Assert.Empty(entry.FactorList);
            SaleApi2.SentWith(_host, "FROM Full_Factor_RizFactor Rz", "@Serial", "SNx1");
        }

        [Fact]
        public async Task SerialSearchesNeedTheFiscalYearsDates()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().GetFactorsBySerialNumber(new SerialNumbersParamModel { SerialNumbers = new List<string> { "SNx1" } }));
            // Without YearUser, the search fails with the invalid-date message.
            Assert.Equal("تاریخ نامعتبر می باشد©", message);
        }
    }
}
