/*
 * Drives the invoice (factor) methods of SaleApi against the shared ProgramHost, checking both the
 * outcome and the SQL recorded by the host's database. Each test creates a fresh SaleApi with
 * _host.Create and calls one method with a small parameter model. It then asserts the thrown
 * message, or the null or empty result, and uses Sent to find a SQL fragment with its parameter
 * values among the commands sent. The queries come back empty here, so most paths end early, and
 * the tests pin down what was sent before that point. The year 1403 in the asserts is the host
 * user's fiscal year, used wherever a call gives none.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// The invoice jobs of SaleApi.cs and SaleApi.FactorLookup.cs: saving, deleting, reading and listing factors.
    /// </summary>
    [Collection("Program")]
    public class SaleApi1FactorTests
    {
        /// <summary>
        /// The host comes from the "Program" collection, so tests in this class and the other
        /// collection members run one after another against the same host rather than in parallel.
        /// </summary>
        private readonly ProgramHost _host;

        /// <summary>
        /// No class fixture is declared, so xUnit passes the collection fixture here; each test
        /// gets a new class instance but the same host.
        /// </summary>
        public SaleApi1FactorTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Asks the host whether a sent command matches the SQL fragment, compared ordinally and so
        /// case-sensitive, together with each named parameter value. Every SQL check in this class
        /// goes through it.
        /// </summary>
        private bool Sent(string sql, params (string Name, object Value)[] values) => _host.SentMatching(sql, StringComparison.Ordinal, values);

        [Fact]
        public async Task InsertFactorWithoutArticlesNumbersTheDocumentTypeAndIsRefused()
        {
            var api = _host.Create<SaleApi>();
            // Serial -1 with an empty Artikles list: the call reaches the numbering query for type
            // 11 before the empty list is refused.
            var ex = await Assert.ThrowsAsync<Exception>(() => api.InsertFactor(new FactorInsertParamModel { Header = new SaleDocumentHeaderParamModel { FactorSerial = -1, DocumentTypeCode = 11, CustomerCode = 21, StoreCode = 31 }, Artikles = new List<SaleDocumentArticleModel>(), TrsArtikles = new List<TrsDocumentArticleParamModel>() }));
            // The message has two ©-terminated parts, the generic operation error and then the
            // specific reason, showing that insert wraps the inner refusal.
            Assert.Equal("خطا در اجرای عملیات©ردیفی برای ثبت وجود ندارد©", ex.Message);
            // Both fragments must be present: the numbering query on Factor for the year and type
            // 11, the same one GetMaxFactorNumber sends.
            Assert.True(Sent("FROM Factor") && Sent("SalMali = 1403 AND State = 11"));
        }

        [Fact]
        public async Task UpdateFactorWithoutArticlesRollsBackAndIsRefused()
        {
            var api = _host.Create<SaleApi>();
            // An existing serial, 55, takes the update path, which opens a transaction before the
            // articles are checked.
            var ex = await Assert.ThrowsAsync<Exception>(() => api.UpdateFactor(new FactorParamModel { Header = new SaleDocumentHeaderParamModel { FactorSerial = 55, DocumentTypeCode = 11, CustomerCode = 21, StoreCode = 31 }, Artikles = new List<SaleDocumentArticleModel>(), TrsArtikles = new List<TrsDocumentArticleParamModel>() }));
            // Unlike insert, the update's message is the bare reason, without the operation-error
            // prefix.
            Assert.Equal("ردیفی برای ثبت وجود ندارد©", ex.Message);
            // Equality on the whole Sql, so the rollback must be recorded as a command of its own.
            Assert.Contains(_host.Database.Received, x => x.Sql == "ROLLBACK TRANSACTION");
        }

        [Fact]
        public async Task DeleteFactorReadsTheFirstSerialOfTheYearAndRefusesAMissingFactor()
        {
            var api = _host.Create<SaleApi>();
            // Two serials are given, but only 501 is asserted, because the missing factor stops
            // the call at the first one.
            var ex = await Assert.ThrowsAsync<Exception>(() => api.DeleteFactor(new FactorSerialListParamModel { FactorSerials = new List<long> { 501, 502 } }));
            Assert.Equal("فاکتور وجود ندارد©", ex.Message);
            // Either form of the serial filter is accepted, with or without the aliased year
            // clause in front.
            Assert.True(Sent("WHERE Fc.SalMali = 1403 AND Fc.Code = 501") || Sent("AND Fc.Code = 501"));
            // The factor read takes the year and serial as parameters rather than inlining them.
            Assert.True(Sent("SaleSystemParentCode", ("@Year", 1403), ("@FactorSerial", 501)));
        }

        [Fact]
        public async Task ProductFirstInventoryIsReadFromOpeningDocumentsAndSavedUnderTheOpeningDocumentType()
        {
            var api = _host.Create<SaleApi>();
            // With no rows the first-inventory read returns an empty list. Product 77 and model 8
            // are inlined into its SQL.
            Assert.Empty(await api.GetProductFirstInventory(new CodeParamModel { Code = 77 }));
            Assert.True(Sent("Rz.Code_kala = 77") && Sent("Rz.CodeMoadel= 8") && Sent("SalMali = 1403"));

            // A fresh SaleApi, so the save starts without state left over from the read above.
            api = _host.Create<SaleApi>();
            // One store row is saved. The failure is wrapped so that its message starts with the
            // first-inventory error.
            var ex = await Assert.ThrowsAsync<Exception>(() => api.SaveProductFirstInventory(new ProductFirstInventoryListParamModel { ProductId = "P77", ProductInventory = new List<ProductFirstInventoryParamModel> { new ProductFirstInventoryParamModel { StoreCode = 3, Amount = 4, UnitCode = 5, Price = 600 } } }));
            Assert.StartsWith("خطا در ثبت موجودی اولیه کالا©", ex.Message);
            // The save looks up the document type of model 8 and reads the key ThStartDocAnbar
            // through Fn_Gn_GetKeyValue, passed as @Param0.
            Assert.True(Sent("FROM FactorTypes WHERE CodeMoadel = 8") && Sent("Fn_Gn_GetKeyValue", ("@Param0", "ThStartDocAnbar")));
        }

        [Fact]
        public async Task InsertReturnFactorReadsTheFactorAndRefusesWithoutAnOpenCashDesk()
        {
            var api = _host.Create<SaleApi>();
            // An empty ReturnProduct list is accepted; the refusal comes from the cash-desk check
            // after the factor has been read.
            var ex = await Assert.ThrowsAsync<Exception>(() => api.InsertReturnFactor(new ReturnFactorParamModel { FactorSerial = 88, DocumentTypeCode = 12, ReturnProduct = new List<CalculateFactorPriceModel>() }));
            Assert.Equal("صندوق باز برای کاربر جاری وجود ندارد©", ex.Message);
            Assert.True(Sent("SaleSystemParentCode", ("@Year", 1403), ("@FactorSerial", 88)));
            // The cash-desk query receives the user code as the string "7" and the year as a
            // number.
            Assert.True(Sent("FROM Sl_PosSystemOpenClose", ("@UserCode", "7"), ("@Year", 1403)));
        }

        [Fact]
        public async Task CalculateFactorPriceReadsTheFactorAndCannotPriceAMissingOne()
        {
            var api = _host.Create<SaleApi>();
            // Here the missing factor surfaces as a NullReferenceException, not as the wrapped
            // operation error the other methods throw.
            await Assert.ThrowsAsync<NullReferenceException>(() => api.CalculateFactorPrice(new CalculateFactorPriceParamModel { FactorSerial = 88, ReturnProduct = new List<CalculateFactorPriceModel> { new CalculateFactorPriceModel { ArticleCode = 9, Amount = 2, Price = 100 } } }));
            Assert.True(Sent("SaleSystemParentCode", ("@Year", 1403), ("@FactorSerial", 88)));
        }

        [Fact]
        public async Task GetPreInvoiceTakesOnlyTheActiveArticles()
        {
            var api = _host.Create<SaleApi>();
            // JsonCodeRiz marks code 5 active and code 6 inactive. FactorId is a string and
            // reaches the query as the number 44.
            var result = await api.GetPreInvoice(new PreInvoiceParamModel { FactorId = "44", JsonCodeRiz = "[{\"Code\":\"5\",\"IsActive\":true},{\"Code\":\"6\",\"IsActive\":false}]" });
            Assert.Empty(result);
            // Only 5 appears in the inlined IN list, so inactive entries are dropped before the
            // SQL is built.
            Assert.True(Sent("RZ_Code IN(5)", ("@FactorSerial", 44), ("@Year", 1403)));
        }

        [Fact]
        public async Task GetBasisDocumentListFiltersBySerialAndSearch()
        {
            var api = _host.Create<SaleApi>();
            var result = await api.GetBasisDocumentList(new BasisDocumentListParamModel { DocumentTypeParentCode = 2, DocumentTypeCode = 11, StoreCode = 31, CustomerCode = 21, CurrencyCode = 1, FactorSerial = 66, Search = "abc", PageNo = 1 });
            Assert.Empty(result);
            // Serial and search text are written into the SQL literally, the search as an N'%abc%'
            // pattern over FactorNo and CustomerName, with the newest numbers first.
            Assert.True(Sent("AND FactorSerial = 66 AND (FactorNo LIKE N'%abc%' OR CustomerName LIKE N'%abc%'") && Sent("Order By FactorNo DESC"));
        }

        [Fact]
        public async Task GetMaxFactorNumberAsksForTheNextIdOfTheYearAndType()
        {
            var api = _host.Create<SaleApi>();
            // With no row from the numbering query the method returns -1.
            Assert.Equal(-1, await api.GetMaxFactorNumber(new DocumentTypeCodeParamModel { DocumentTypeCode = 11 }));
            Assert.True(Sent("FROM Factor") && Sent("SalMali = 1403 AND State = 11"));
        }

        /// <summary>
        /// The factor lists first ask the licence portal (ApiAddress of config.json) whether the lock
        /// holds the Android shop system; the test host has no portal, so the lists end in the
        /// operation error before their query is sent.
        /// </summary>
        [Fact]
        public async Task FactorListsAskTheLicencePortalFirst()
        {
            var api = _host.Create<SaleApi>();
            // One call per list method, each with just enough parameters to start.
            var jobs = new List<Func<Task>>
            {
                () => api.GetFactorList(new FactorListParamModel { DocumentMode = EnumManager.DocumentMode.Shop, ShopCashDeskCode = 8, PageNo = 1 }),
                () => api.GetSaleFactorList(new SaleFactorListParamModel { SelectionCriteria = "5,6", SaleSystemCode = 1, PageNo = 1 }),
                () => api.GetStoreFactorList(new StoreFactorListParamModel { DocumentMode = EnumManager.DocumentMode.StoreOut, PageNo = 1 }),
                () => api.GetAllFactorList(new AllFactorListParamModel { SaleSystemCode = 2, ShopMode = true, PageNo = 1 }),
            };
            // Every call must throw, and its message must begin with the operation error.
            foreach (var job in jobs)
                Assert.StartsWith("خطا در اجرای عملیات©", (await Assert.ThrowsAsync<Exception>(job)).Message);
            // "FactorSerial IN" marks a list query. Its absence shows that every call stopped at
            // the licence check, which relies on Received holding only this test's commands.
            Assert.DoesNotContain(_host.Database.Received, x => x.Sql.Contains("FactorSerial IN"));
        }

        [Fact]
        public async Task GetFactorOfANewSerialGivesANewHeaderNumberedForTheType()
        {
            var api = _host.Create<SaleApi>();
            // Serial -1 with type 11 asks for a blank header instead of reading a factor.
            var result = await api.GetFactor(new GetFactorParamModel { FactorSerial = -1, DocumentTypeCode = 11 });
            // The header keeps serial -1 and takes the year from the user.
            Assert.Equal(-1, result.Header.FactorSerial);
            Assert.Equal(1403, result.Header.Year);
            // Lowercase "and" sets this query apart from the one GetMaxFactorNumber sends; Sent
            // compares ordinally, so the casing is part of the check.
            Assert.True(Sent("SalMali = 1403 and State = 11"));
        }

        [Fact]
        public async Task GetFactorReadsTheSerialInTheGivenYear()
        {
            var api = _host.Create<SaleApi>();
            // Year 1402 is given explicitly and replaces the user's year in the query.
            var result = await api.GetFactor(new GetFactorParamModel { FactorSerial = 99, Year = 1402, LoadArtikles = true });
            // A missing factor gives a null header and an empty article list rather than an error,
            // even with LoadArtikles set.
            Assert.Null(result.Header);
            Assert.Empty(result.Artikles);
            Assert.True(Sent("SaleSystemParentCode", ("@Year", 1402), ("@FactorSerial", 99)));
        }

        [Fact]
        public async Task GetAllArticleListReadsTheSaleArticlesOfTheYear()
        {
            var api = _host.Create<SaleApi>();
            Assert.Empty(await api.GetAllArticleList(new IsSaleDocumentFilterParamModel { IsSaleDocument = true, PageNo = 1 }));
            // IsSaleDocument true maps to the parent codes 1 and 2, sent as two numbered
            // parameters.
            Assert.True(Sent("rz_code_kala", ("@Year", 1403), ("@ParentCodeList1", 1), ("@ParentCodeList2", 2)));
        }

        [Fact]
        public async Task GetRecoverFactorReadsTheRecycleBinAndCannotRecoverAnEmptyRow()
        {
            var api = _host.Create<SaleApi>();
            // Code 13 reads the recycle-bin image; the absent row ends in the operation error.
            var ex = await Assert.ThrowsAsync<Exception>(() => api.GetRecoverFactor(new CodeParamModel { Code = 13 }));
            Assert.StartsWith("خطا در اجرای عملیات©", ex.Message);
            // The recycle-bin code is inlined into the SQL, not passed as a parameter.
            Assert.True(Sent("SELECT ImageL1 FROM Gn_Recycle_Bin WHERE code = 13"));
        }

        [Fact]
        public async Task GetBaseFactorLooksUpTheArticlesFactorAndFailsWhenItIsMissing()
        {
            var api = _host.Create<SaleApi>();
            var ex = await Assert.ThrowsAsync<Exception>(() => api.GetBaseFactor(new ArticleCodeParamModel { ArticleCode = 14 }));
            Assert.StartsWith("خطا در اجرای عملیات©", ex.Message);
            // The base-factor lookup goes through RizFactor with the article code as @ArticleCode.
            Assert.True(Sent("FROM RizFactor", ("@ArticleCode", 14)));
        }

        [Fact]
        public async Task ChangeDocumentStateMakesTheSerialsCertain()
        {
            var api = _host.Create<SaleApi>();
            // State true is applied to the single serial 19.
            var result = await api.ChangeDocumentState(new ChangeDocumentStateParamModel { FactorSerials = new List<long> { 19 }, State = true });
            Assert.True(result.Result);
            // The first final message names the serial it changed.
            Assert.Contains("19", result.FinalMessage[0]);
            // State true writes Gatee = 1 for the year, and the serials are inlined as an IN list.
            Assert.True(Sent("SET Gatee = 1", ("@Year", 1403)) && Sent("WHERE Code IN (19)"));
        }

        [Fact]
        public async Task FactorTreasuryAndPaymentPartsAreReadByFactorSerialAndYear()
        {
            var api = _host.Create<SaleApi>();
            // Serials 20, 21 and 22 differ, so each assertion that follows can only match the
            // query of the call just before it.
            Assert.Empty(await api.GetFactorTrs(new FactorSerialParamModel { FactorSerial = 20 }));
            Assert.True(Sent("TrsType=Trs_Type", ("@FactorSerial", 20), ("@Year", 1403)));
            Assert.Empty(await api.GetFactorTrsPos(new FactorSerialParamModel { FactorSerial = 21 }));
            Assert.True(Sent("CodeBankPos=F.CodeBank", ("@FactorSerial", 21), ("@Year", 1403)));
            Assert.Empty(await api.GetFactorPaymentPartList(new FactorSerialParamModel { FactorSerial = 22 }));
            Assert.True(Sent("FROM TblDetail T1", ("@FactorSerial", 22), ("@Year", 1403)));
        }
    }
}
