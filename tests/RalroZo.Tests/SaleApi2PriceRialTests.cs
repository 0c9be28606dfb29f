/*
 * Checks the document type reads, the price and discount lists, and the rial valuation and
 * confirmation of store documents in SaleApi. Every test creates a SaleApi from the shared host
 * and calls one method, then checks the result or the raised error. SQL fragments and parameter
 * values go to SaleApi2.Sent and SentWith. Several fiscal-year parameters are expected as 1403,
 * the year part of the dates passed in. Row-indexed parameters such as @ProductCode0 show how list
 * input is bound per row.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// Uses the "Program" collection fixture, so the injected ProgramHost is shared with the other
    /// classes in that collection.
    /// </summary>
    [Collection("Program")]
    public class SaleApi2PriceRialTests
    {
        private readonly ProgramHost _host;

        public SaleApi2PriceRialTests(ProgramHost host) => _host = host;

        [Fact]
        public async Task GetDocumentTypeLiteListPutsTheSelectedCodeFirst()
        {
            var list = await _host.Create<SaleApi>().GetDocumentTypeLiteList(new DocumentTypeFilterParamModel { Search = "dtx", SelectedCode = "14", PageNo = 1 });
            Assert.Empty(list);
            // Unlike the full GetDocumentTypeList, the lite list filters with the quoted N'14' but
            // ranks with an unquoted 14 in its CASE. The selected type still sorts first, then by
            // Code.
            SaleApi2.Sent(_host, "FROM FactorTypes Ft", "like N'%dtx%'", "OR Code = N'14'", "(CASE WHEN code = 14 THEN 0 ELSE 1 END),Code");
        }

        [Fact]
        public async Task GetDocumentTypeParentListReadsTheSaleParents()
        {
            Assert.Empty(await _host.Create<SaleApi>().GetDocumentTypeParentList(new DocumentTypeParentFilterParamModel { IsSaleDocument = true }));
            // IsSaleDocument true keeps only parents whose IsAnbar is 0 or null.
            SaleApi2.Sent(_host, "FROM v_MoadelBaFactorTypes Ma", "WHERE ISNULL(Ma.IsAnbar,0) = 0");
        }

        [Fact]
        public async Task GetDocumentTypeReadsTheTypeAndItsTurnover()
        {
            var type = await _host.Create<SaleApi>().GetDocumentType(new CodeParamModel { Code = 14 });
            Assert.Equal(14, type.Code);
            Assert.False(type.HasTurnover);
            // The code 14 is echoed back on the result. HasTurnover is false because the count of
            // factor rows with state 14 is zero.
            SaleApi2.Sent(_host, "select count(*) from factor where state=14");
        }

        [Fact]
        public async Task SaveAndCopyPriceListWriteSlPriceList()
        {
            var saved = await _host.Create<SaleApi>().SavePriceList(new PriceListParamModel { PriceList = new List<PriceParamModel> { new PriceParamModel { ProductCode = 55, UnitCode = 12, Price1 = 1500 } } });
            Assert.True(saved.Result);
            // Each price row is bound with its index as a suffix. Row 0 gives @ProductCode0 = 55
            // and @UnitCode0 = 12, and a price column n of row 0 becomes @Pricen_0, so Price1 =
            // 1500 is @Price1_0.
            SaleApi2.Sent(_host, "UPDATE Sl_PriceList", "WHERE CodeKala = @ProductCode0", "AND CodeUnit = @UnitCode0", "SET Price0 = @Price0_0");
            SaleApi2.SentWith(_host, "UPDATE Sl_PriceList", "@ProductCode0", 55);
            SaleApi2.SentWith(_host, "UPDATE Sl_PriceList", "@UnitCode0", 12);
            SaleApi2.SentWith(_host, "UPDATE Sl_PriceList", "@Price1_0", 1500);
            var copied = await _host.Create<SaleApi>().CopyPriceList(new CopyPriceListParamModel { PriceListA = 1, PriceListB = 2, ChangeType = 1, Value = 10, ProductCode = 55, GroupCode = 8 });
            Assert.True(copied.Result);
            // Copying from list 1 to list 2 sets Price2 from ROUND over Pl.Price1. PriceListA
            // picks the source column and PriceListB the target column. The change value 10 and
            // group 8 are bound as @Value and @GroupCode.
            SaleApi2.SentWith(_host, "SET Price2 = ROUND(ISNULL(Pl.Price1,0)", "@GroupCode", 8);
            SaleApi2.SentWith(_host, "SET Price2 = ROUND(ISNULL(Pl.Price1,0)", "@Value", 10);
        }

        [Fact]
        public async Task GetPriceListFiltersByProductAndGroup()
        {
            var list = await _host.Create<SaleApi>().GetPriceList(new GetPriceListParamModel { ProductCode = 55, ProductGroupCode = 8, UnitCode = 12, PageNo = 1 });
            Assert.Empty(list);
            // The price list is read through a LEFT JOIN to Sl_PriceList, so products without a
            // price row can still appear.
            SaleApi2.Sent(_host, "LEFT JOIN Sl_PriceList Pl");
        }

        [Fact]
        public async Task SavePriceListHeaderStoresTheNamesAsKeyValues()
        {
            var result = await _host.Create<SaleApi>().SavePriceListHeader(new PriceHeaderListParamModel { CustomerPriceList = new List<PriceHeader> { new PriceHeader { Code = 2, Name = "phx", IsRequire = true } } });
            Assert.True(result.Result);
            // Header code 2 is stored through Sp_KeyValue under the keys PriceListName2 and
            // PriceListRequire2 in the Public section. The name is "phx", and IsRequire true is
            // written as N'1'.
            SaleApi2.Sent(_host, "EXEC Sp_KeyValue N'PriceListName2', N'phx', N'Public'");
            SaleApi2.Sent(_host, "EXEC Sp_KeyValue N'PriceListRequire2', N'1', N'Public'");
        }

        [Fact]
        public async Task GetDiscountListFiltersByDateAndPriceList()
        {
            var list = await _host.Create<SaleApi>().GetDiscountList(new GetDiscountListParamModel { Date = "1403/02/02", PriceListCode = 2, PageNo = 1 });
            Assert.Empty(list);
            // The price list filter reaches Sl_TakhfifList as @PriceListCode = 2.
            SaleApi2.SentWith(_host, "FROM Sl_TakhfifList Tf", "@PriceListCode", 2);
        }

        [Fact]
        public async Task DeleteDiscountListDeletesTheListAndItsProducts()
        {
            var result = await _host.Create<SaleApi>().DeleteDiscountList(new CodeParamModel { Code = 19 });
            Assert.True(result.Result);
            // Deleting discount list 19 binds @Code = 19 on the Sl_TakhfifList delete and reports
            // true.
            SaleApi2.SentWith(_host, "DELETE FROM Sl_TakhfifList", "@Code", 19);
        }

        [Fact]
        public async Task InsertDiscountListWithoutProductsIsRefused()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().InsertDiscountList(new DiscountListParamModel
            { DiscountList = new DiscountListModel { Name = "dlx", FromDateLocal = "1403/01/01", ToDateLocal = "1403/12/29", PriceList = new List<int> { 1 }, DiscountListProduct = new List<DiscountListProductModel>() } }));
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().DiscountListNotEntered), message);
            // The refusal with DiscountListNotEntered comes before any statement that names
            // Sl_TakhfifList reaches the host database.
            Assert.DoesNotContain(_host.Database.Received, x => x.Sql.Contains("Sl_TakhfifList"));
        }

        [Fact]
        public async Task GetDiscountListDetailNeedsTheListsRow()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().GetDiscountListDetail(new CodeParamModel { Code = 19 }));
            // The detail read binds the list code as @P1 = 19. With no row for it the call ends in
            // ErrorPerformingOperation with SaleApi2.NullReference.
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ErrorPerformingOperation, SaleApi2.NullReference), message);
            SaleApi2.SentWith(_host, "WHERE Tf.Code = @P1", "@P1", 19);
        }

        [Fact]
        public async Task GetRialProductTurnoverFiltersByGroupAndProduct()
        {
            var list = await _host.Create<SaleApi>().GetRialProductTurnover(new GetRialProductTurnoverParamModel { ProductGroupCode = 8, ProductCode = 55, RialState = true, PageNo = 1 });
            Assert.Empty(list);
            // Group 8 and product 55 become two separate AND filters, each with its own parameter.
            SaleApi2.SentWith(_host, "AND Rz.KA_Code_grp = @ProductGroupCode", "@ProductGroupCode", 8);
            SaleApi2.SentWith(_host, "AND Rz.RZ_Code_kala = @ProductCode", "@ProductCode", 55);
        }

        [Fact]
        public async Task ConfirmAndReturnStoreDocumentWithNoDocumentsAreRefused()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().ConfirmStoreDocument(new ToDateParamModel { ToDate = "1403/05/05" }));
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ThereIsNoValidDocumentToConfirm), message);
            // Confirmation looks only at rows not yet updated, IsSanadUpdated 0, with @Year 1403
            // taken from ToDate "1403/05/05". Finding none raises ThereIsNoValidDocumentToConfirm.
            SaleApi2.SentWith(_host, "AND ISNULL(Rz.IsSanadUpdated,0) = 0", "@Year", 1403);
            message = await SaleApi2.Raised(() => _host.Create<SaleApi>().ConfirmReturnStoreDocument(new FromDateParamModel { FromDate = "1403/05/05" }));
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ThereIsNoValidDocumentToReturnConfirm), message);
            // The return confirmation is the mirror image: rows already updated, IsSanadUpdated 1,
            // from the given date onward. Finding none raises
            // ThereIsNoValidDocumentToReturnConfirm.
            SaleApi2.Sent(_host, "AND ISNULL(Rz.IsSanadUpdated,0) = 1", "AND Rz.DateM >= @Date");
        }

        [Fact]
        public async Task GetConfirmStoreInfoCountsTheYearsDocuments()
        {
            var info = await _host.Create<SaleApi>().GetConfirmStoreInfo();
            Assert.Equal(0, info.AllDocumentCount);
            // The year 1403 is bound as @Year, although GetConfirmStoreInfo takes no argument.
            SaleApi2.SentWith(_host, "SELECT AllDocumentCount = COUNT(*)", "@Year", 1403);
        }

        [Fact]
        public async Task GetRialStoreInfoCountsTheRialRowsUpToTheDate()
        {
            var info = await _host.Create<SaleApi>().GetRialStoreInfo(new ToDateRialStoreParamModel { ToDate = "1403/05/05", ProductCodeList = new List<long> { 55 } });
            Assert.Equal(0, info.RialCount);
            // The rial count is read with @Year 1403 derived from ToDate.
            SaleApi2.SentWith(_host, "SELECT RialCount", "@Year", 1403);
        }

        [Fact]
        public async Task SaveAndDeleteRialStoreWorkOnTheGivenProducts()
        {
            var saved = await _host.Create<SaleApi>().SaveRialStore(new ToDateRialStoreParamModel { ToDate = "1403/05/05", ProductCodeList = new List<long> { 55 } });
            Assert.True(saved.Result);
            // The product list {55} is written into the SQL as IN (55). The valuation sets
            // GeymatTamamShodeh to ABS(Qty * fi * Zarib_Arz) for the year 1403, also inlined.
            SaleApi2.Sent(_host, "FROM v_RizFactorLight Rz", "AND Rz.Code_kala IN (55)");
            SaleApi2.Sent(_host, "SET GeymatTamamShodeh = ABS(Rz.Qty * Rz.fi * Rz.Zarib_Arz)", "WHERE Rz.SalMali = 1403");
            var deleted = await _host.Create<SaleApi>().DeleteRialStore(new FromDateRialStoreParamModel { FromDate = "1403/05/05", ProductCodeList = new List<long> { 55 } });
            Assert.True(deleted.Result);
            // Delete passes the same products as the text '55' to Fn_ParseText2Table with a comma
            // separator instead of an IN list.
            SaleApi2.Sent(_host, "FROM v_RizFactorLight Rz", "Fn_ParseText2Table('55',',')");
        }

        [Fact]
        public async Task GetStoreDocumentForConfirmWithNoDocumentsIsRefused()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().GetStoreDocumentForConfirm(new ToDateParamModel { ToDate = "1403/05/05" }));
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ThereIsNoValidDocumentToConfirm), message);
            // The listing binds @Year 1403 and, with no rows returned, raises
            // ThereIsNoValidDocumentToConfirm like the confirmation itself.
            SaleApi2.SentWith(_host, "SELECT FactorSerial = Rz.Factor_No", "@Year", 1403);
        }
    }
}
