/*
 * Checks the store confirmation by serial, rial valuation by article, the browsing and turnover
 * reports, the product cardex, and value-added and tax maintenance in SaleApi. The tests follow
 * the same pattern as the other SaleApi2 classes: create a SaleApi from the shared host, call one
 * method, then check the result or the raised error. SQL fragments and parameter values go to
 * SaleApi2.Sent and SentWith. Several tests pin how UI sort names are mapped to stored columns and
 * how composite inputs are split before reaching SQL. The insert and update tests pin the
 * statements sent before each call fails with a NullReference-paired error.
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
    /// Joins the "Program" collection, so this class shares the ProgramHost fixture and does not
    /// run in parallel with the other classes there.
    /// </summary>
    [Collection("Program")]
    public class SaleApi2ReportTaxTests
    {
        private readonly ProgramHost _host;

        public SaleApi2ReportTaxTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Builds a tax linked to document type 14, with one detail row: tax 9, toll 1, from
        /// 1403/01/01. Code 0 is used for the insert and 6 for the update.
        /// </summary>
        private static TaxViewModel Tax(long code) => new TaxViewModel
        {
            Tax = new TaxModel { Code = code, Name = "tx", Description = "dx" }, TaxFactorCodeList = new List<long> { 14 },
            TaxDetailList = new List<TaxDetailModel> { new TaxDetailModel { FromDateLocal = "1403/01/01", TaxValue = 9, TollValue = 1 } }
        };

        [Fact]
        public async Task ConfirmStoreDocumentBySerialWithNoRowsIsRefused()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().ConfirmStoreDocumentBySerial(new StoreControlDatasetParamModel { Data = new List<StoreControlDatasetModel>() }));
            // An empty Data list is refused with ThereIsNoValidDocumentToConfirm.
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ThereIsNoValidDocumentToConfirm), message);
        }

        [Fact]
        public async Task GetStoreDocumentForRialReadsTheUnrialedRowsOfTheProducts()
        {
            var list = await _host.Create<SaleApi>().GetStoreDocumentForRial(new ToDateRialStoreParamModel { ToDate = "1403/05/05", ProductCodeList = new List<long> { 55 } });
            Assert.Empty(list);
            // Only rows whose GeymatTamamShodeh is null, zero or negative are read, for the
            // products passed as the text '55'.
            SaleApi2.Sent(_host, "FROM v_RizFactorLight RZ", "Fn_ParseText2Table('55',',')", "ISNULL(RZ.GeymatTamamShodeh,0) <= 0");
        }

        [Fact]
        public async Task SaveRialStoreByArticleCodeWritesTheRialPriceOfTheRows()
        {
            var result = await _host.Create<SaleApi>().SaveRialStoreByArticleCode(new RialStoreParamModel
            { ToDate = "1403/05/05", ProductCodeList = new List<long> { 55 }, IsSaveInState = true, Data = new List<StoreRialDatasetModel> { new StoreRialDatasetModel { FactorSerial = 901, ArticleCode = 902 } } });
            Assert.True(result.Result);
            // The method reads the AnbarReyaliType setting through Fn_Gn_GetKeyValue before the
            // UPDATE on Ar writes GeymatTamamShodeh for the product list. The call reports true.
            SaleApi2.SentWith(_host, "SELECT Value = dbo.Fn_Gn_GetKeyValue(@Key, @Section)", "@Key", "AnbarReyaliType");
            SaleApi2.Sent(_host, "UPDATE Ar", "SET GeymatTamamShodeh", "Fn_ParseText2Table('55',',')");
        }

        [Fact]
        public async Task GetRialiBrowsingSortsDateLocalByDate()
        {
            var list = await _host.Create<SaleApi>().GetRialiBrowsing(new ReportRialBrowsingParamModel { ToDate = "1403/05/05", StoreCode = 31, ProductCode = 55, Sort = "DateLocal desc", PageNo = 1 });
            Assert.Empty(list);
            // The sort "DateLocal desc" is rewritten to "Order By Date desc". Product 55 and store
            // 31 become parameters, and the year 1403 from ToDate becomes @Year.
            SaleApi2.Sent(_host, "Order By Date desc", "AND Rz.RZ_Code_kala = @ProductCode", "AND Rz.RZ_Code_Anbar = @StoreCode");
            SaleApi2.SentWith(_host, "AND Rz.RZ_Code_kala = @ProductCode", "@ProductCode", 55);
            SaleApi2.SentWith(_host, "AND Rz.RZ_Code_Anbar = @StoreCode", "@StoreCode", 31);
            SaleApi2.SentWith(_host, "WHERE Rz.Rz_Salmali = @Year", "@Year", 1403);
        }

        [Fact]
        public async Task GetStoreReportHybridBrowsingFiltersByStoreAndProduct()
        {
            var list = await _host.Create<SaleApi>().GetStoreReportHybridBrowsing(new StoreReportHybridBrowsingParamModel
            { FromDate = "1403/01/01", ToDate = "1403/05/05", FromYear = "1403", ToYear = "1403", StoreCode = "31", ProductCode = "55", PageNo = 1 });
            Assert.Empty(list);
            // The model carries the store and product codes as the strings "31" and "55". The test
            // expects them bound as the numbers 31 and 55.
            SaleApi2.SentWith(_host, "An.Code", "@StoreCode", 31);
            SaleApi2.SentWith(_host, "An.Code", "@ProductCode", 55);
        }

        [Fact]
        public async Task GetStoreTurnoverFiltersByStoreAndProduct()
        {
            var list = await _host.Create<SaleApi>().GetStoreTurnover(new StoreTurnoverParamModel
            { FromDate = "1403/01/01", ToDate = "1403/05/05", FromYear = 1403, ToYear = 1403, StoreCode = 31, ProductCode = 55, PageNo = 1, Filter = "WHERE 1=1", Sort = "Code" });
            Assert.Empty(list);
            // Store 31 and product 55 are bound as parameters even though a raw Filter "WHERE 1=1"
            // and Sort "Code" are also passed.
            SaleApi2.SentWith(_host, "RZ_Code_Anbar = @StoreCode", "@StoreCode", 31);
            SaleApi2.SentWith(_host, "Rz_Code_Kala = @ProductCode", "@ProductCode", 55);
        }

        [Fact]
        public async Task GetSaleReportHybridBrowsingFiltersByCustomerAndProduct()
        {
            var list = await _host.Create<SaleApi>().GetSaleReportHybridBrowsing(new SaleReportHybridBrowsingParamModel
            { FromDate = "1403/01/01", ToDate = "1403/05/05", FromYear = 1403, ToYear = 1403, CustomerCode = 88, ProductCode = 55, PageNo = 1 });
            Assert.Empty(list);
            // Customer 88 and product 55 are expected on the statement that reads FactorTypes.
            SaleApi2.SentWith(_host, "FROM FactorTypes Ft", "@CustomerCode", 88);
            SaleApi2.SentWith(_host, "FROM FactorTypes Ft", "@ProductCode", 55);
        }

        [Fact]
        public async Task GetSaleTurnoverSortsTheDateColumnByItsStoredField()
        {
            var list = await _host.Create<SaleApi>().GetSaleTurnover(new SaleTurnoverFilterParamModel
            { FromDate = "1403/01/01", ToDate = "1403/05/05", FromYear = 1403, ToYear = 1403, Year = 1403, CustomerCode = 88, ProductCode = 55, Sort = "DateSanadF asc", PageNo = 1 });
            Assert.Empty(list);
            // The sort "DateSanadF asc" maps to the stored FC_DateM column. Product 55 and
            // customer 88 are inlined as literals here rather than bound.
            SaleApi2.Sent(_host, "Order By FC_DateM asc", "AND Rz_Code_Kala = 55", "AND FC_Code_Tarafh = 88");
        }

        [Fact]
        public async Task GetProductCardexSplitsTheProductAndPart()
        {
            var list = await _host.Create<SaleApi>().GetProductCardex(new ProductCardexParamModel
            { ProductId = "120-7", StoreCode = 31, UnitCode = 12, FromDate = "1403/01/01", ToDate = "1403/05/05", FromYear = 1403, ToYear = 1403 });
            Assert.Empty(list);
            // ProductId "120-7" is split at the dash: "120" goes to @ProductId, and 7 is passed as
            // the last argument of Fn_An_GetKardexKala, after -1.
            SaleApi2.SentWith(_host, "Fn_An_GetKardexKala", "@ProductId", "120");
            SaleApi2.Sent(_host, "Fn_An_GetKardexKala(@ProductId,@StoreCode,@FromDate,@ToDate,@UnitCode", "-1,7)");
        }

        [Fact]
        public async Task GetSaleReportListReadsTheStoreReports()
        {
            Assert.Empty(await _host.Create<SaleApi>().GetSaleReportList());
            // Only reports of group An_SanadN are read, in the host language "fa" bound as @Lang.
            SaleApi2.SentWith(_host, "RepGrp IN (N'An_SanadN')", "@Lang", "fa");
        }

        [Fact]
        public async Task GetValueAddedReadsTollAndTaxOfTheDocumentType()
        {
            var result = await _host.Create<SaleApi>().GetValueAdded(new DocumentTypeCodeParamModel { DocumentTypeCode = 14 });
            Assert.Equal(0, result.Toll);
            Assert.Equal(0, result.Tax);
            // The two fragments differ only in trailing spaces, so each spacing of the REPLACE
            // expression must appear in a statement bound with @documentTypeCode 14. Toll and Tax
            // both come back 0.
            SaleApi2.SentWith(_host, "REPLACE(qty,'%',SPACE(0))  ", "@documentTypeCode", 14);
            SaleApi2.SentWith(_host, "REPLACE(qty,'%',SPACE(0)) ", "@documentTypeCode", 14);
            SaleApi2.Sent(_host, "REPLACE(qty,'%',SPACE(0))", "CodeAmel = 2");
        }

        [Fact]
        public async Task GetValueAddedListAndDetailReadSlDefaultElements()
        {
            Assert.Empty(await _host.Create<SaleApi>().GetValueAddedList());
            SaleApi2.Sent(_host, "FROM Sl_DefaultElements S");
            Assert.Null(await _host.Create<SaleApi>().GetValueAddedDetail(new CodeParamModel { Code = 4 }));
            SaleApi2.Sent(_host, "FROM Sl_DefaultElements S");
        }

        [Fact]
        public async Task InsertValueAddedSavesAsANewRowButNeedsTheNewCodeBack()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().InsertValueAdded(new ValueAddedParamModel
            { ValueAdded = new ValueAddedModel { Code = 4, Name = "vax", Amount = "9", Type = 1, DocumentTypeCode = 14, Year = 1403 } }));
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ErrorInsertValueAdded, SaleApi2.NullReference), message);
            // The duplicate check on insert compares CodeRiz against -1, so no row is excluded.
            // Type 14 is inlined in the document type condition. The INSERT is sent with @Name
            // "vax" before the call ends in ErrorInsertValueAdded.
            SaleApi2.Sent(_host, "WHERE CodeRiz <> -1", "(CodeSanadType = 14 OR 14 = -1");
            SaleApi2.SentWith(_host, "INSERT INTO Sl_DefaultElements", "@Name", "vax");
        }

        [Fact]
        public async Task UpdateValueAddedUpdatesTheRowButNeedsTheCodeBack()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().UpdateValueAdded(new ValueAddedParamModel
            { ValueAdded = new ValueAddedModel { Code = 4, Name = "vax", Amount = "9", Type = 1, DocumentTypeCode = 14, Year = 1403 } }));
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ErrorEditValueAdded, SaleApi2.NullReference), message);
            // On update the duplicate check excludes the row's own code 4, and the UPDATE binds
            // @Code 4 before ending in ErrorEditValueAdded.
            SaleApi2.Sent(_host, "WHERE CodeRiz <> 4");
            SaleApi2.SentWith(_host, "UPDATE Sl_DefaultElements", "@Code", 4);
        }

        [Fact]
        public async Task DeleteValueAddedDeletesTheRow()
        {
            var result = await _host.Create<SaleApi>().DeleteValueAdded(new CodeParamModel { Code = 4 });
            Assert.True(result.Result);
            // The delete targets Sl_DefaultElements by CodeRiz = @Code 4 and reports true.
            SaleApi2.SentWith(_host, "DELETE FROM Sl_DefaultElements WHERE CodeRiz = @Code", "@Code", 4);
        }

        [Fact]
        public async Task GetTaxListAndGetTaxReadSlTax()
        {
            Assert.Empty(await _host.Create<SaleApi>().GetTaxList(new FilterParamModel { Filter = "Name^tx^contains", PageNo = 1 }));
            // The filter "Name^tx^contains" becomes like N'%tx%' on Sl_Tax.
            SaleApi2.Sent(_host, "SELECT * FROM Sl_Tax", "like N'%tx%'");
            var tax = await _host.Create<SaleApi>().GetTax(new CodeParamModel { Code = 6 });
            // GetTax returns a model rather than null. Its Tax is null and its detail list is
            // empty. The header read inlines code 6, and the detail read binds @Code 6.
            Assert.Null(tax.Tax);
            Assert.Empty(tax.TaxDetailList);
            SaleApi2.Sent(_host, "SELECT * FROM Sl_Tax", "where Code = 6");
            SaleApi2.SentWith(_host, "FROM Sl_DetailTax WHERE CodeSl_Tax = @Code", "@Code", 6);
        }

        [Fact]
        public async Task DeleteTaxDeletesTheTaxWithItsDetails()
        {
            var result = await _host.Create<SaleApi>().DeleteTax(new CodeParamModel { Code = 6 });
            Assert.True(result.Result);
            // Deleting tax 6 binds @Code 6 on Sl_Tax and still reports true.
            SaleApi2.SentWith(_host, "DELETE FROM Sl_Tax WHERE Code = @Code", "@Code", 6);
        }

        [Fact]
        public async Task InsertTaxWritesTheTaxButNeedsTheNewCodeBack()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().InsertTax(Tax(0)));
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ErrorInsertValueAdded, SaleApi2.NullReference), message);
            // The link insert writes the document type 14 from TaxFactorCodeList as a literal
            // beside @Code, in the same statement that carries @Name "tx". The call then fails
            // with the ErrorInsertValueAdded entry.
            SaleApi2.SentWith(_host, "INSERT INTO Sl_LinkTaxFacorType(CodeSl_Tax,CodeFactorType) VALUES(@Code,14)", "@Name", "tx");
        }

        [Fact]
        public async Task UpdateTaxRewritesTheTaxWithItsDetails()
        {
            var result = await _host.Create<SaleApi>().UpdateTax(Tax(6));
            Assert.True(result.Result);
            SaleApi2.SentWith(_host, "UPDATE Sl_tax", "@Code", 6);
            // The detail rows are written again with an index suffix, so detail 0's tax value of 9
            // is bound as @TaxValue0.
            SaleApi2.SentWith(_host, "INSERT INTO Sl_DetailTax", "@TaxValue0", 9);
        }
    }
}
