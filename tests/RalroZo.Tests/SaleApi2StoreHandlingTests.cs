/*
 * Provides the SaleApi2 assertion helpers and uses them to test SaleApi's store-handling periods,
 * tags and counting, the products linked to a store, units and product groups. Each test calls one
 * action on a fresh SaleApi from the shared ProgramHost, then checks the recorded statements by
 * text fragments and bound parameter values, or checks the raised message against ErrorManager
 * entries. Several actions need a row that never comes back, so they raise
 * ErrorPerformingOperation with the null-reference text. The store-handling delete, the counting
 * save, and the unit and link writes all report success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// What the SaleApi2 test classes assert on: a statement the stand-in received, and the
    /// message of the exception RaiseError throws (message + "©" + description).
    /// </summary>
    internal static class SaleApi2
    {
        /// <summary>
        /// Passes when one statement contains every part; with no parts, All is true, so any
        /// recorded statement satisfies it.
        /// </summary>
        public static void Sent(ProgramHost host, params string[] parts) =>
            Assert.Contains(host.Database.Received, x => parts.All(p => x.Sql.Contains(p)));

        /// <summary>
        /// Both sides become text, so 31 matches a bound int, a long or "31". The statement must
        /// also contain part, and a parameter that is absent fails the match.
        /// </summary>
        public static void SentWith(ProgramHost host, string part, string name, object value) =>
            Assert.Contains(host.Database.Received, x => x.Sql.Contains(part) && x.Parameters.TryGetValue(name, out var v)
                                                         && Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) == value.ToString());

        /// <summary>
        /// ThrowsAnyAsync also accepts subtypes of Exception, which ThrowsAsync would reject, and
        /// the helper keeps only the message.
        /// </summary>
        public static async Task<string> Raised(Func<Task> action) => (await Assert.ThrowsAnyAsync<Exception>(action)).Message;

        /// <summary>
        /// With no description given, the expected text ends at the © separator.
        /// </summary>
        public static string Error(ErrorApiModel error, string description = "") => error.Message + "©" + description;

        /// <summary>
        /// The default .NET message of a NullReferenceException, as the tests expect it in the
        /// description part.
        /// </summary>
        public const string NullReference = "Object reference not set to an instance of an object.";
    }

    [Collection("Program")]
    public class SaleApi2StoreHandlingTests
    {
        private readonly ProgramHost _host;

        public SaleApi2StoreHandlingTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Builds a period with one product, 55; pass 0 for a new period, or an existing code such
        /// as 41 for an update.
        /// </summary>
        private static StoreHandlingParamModel Handling(long code) => new StoreHandlingParamModel
        {
            Code = code, Name = "hx", StoreCode = 31, HandlingUserCode = 7, EmptyTagCount = 5, StartDateLocal = "1403/01/10",
            EndDateLocal = "1403/01/20", ProductList = new List<ProductCodeModel> { new ProductCodeModel { ProductCode = 55 } }
        };

        [Fact]
        public async Task GetNegativeStoreInventoryAsksTheStoreClosingStockAndGivesAnEmptyDocument()
        {
            var document = await _host.Create<SaleApi>().GetNegativeStoreInventory(new GetNegativeStoreInventoryParamModel { StoreCode = 31, Date = "1403/02/05" });
            Assert.Empty(document.Artikles);
            // The header date gets 23:59:59 appended, the end of that day.
            Assert.Equal("1403/02/05 23:59:59", document.Header.FactorDatePersian);
            SaleApi2.SentWith(_host, "CodeAnbar = @StoreCode", "@StoreCode", 31);
        }

        [Fact]
        public async Task GetStoreHandlingListFiltersTheYearsPeriods()
        {
            var list = await _host.Create<SaleApi>().GetStoreHandlingList(new FilterParamModel { Filter = "Name^hx^contains", Sort = "Name", PageNo = 2 });
            Assert.Empty(list);
            // PageNo 2 shows as __RowNo_>100, so pages hold 100 rows and page 2 starts after row
            // 100; the fiscal year 1403 is written into the WHERE text.
            SaleApi2.Sent(_host, "FROM An_DoreAnbargardani", "WHERE SalMAli = 1403", "like N'%hx%'", "__RowNo_>100");
        }

        [Fact]
        public async Task GetStoreHandlingDetailReadsThePeriodsTags()
        {
            var list = await _host.Create<SaleApi>().GetStoreHandlingDetail(new StoreHandlingDetailFilterParamModel { HandlingCode = 41, DateLocal = "1403/03/03", PageNo = 1 });
            Assert.Empty(list);
            SaleApi2.Sent(_host, "FROM An_Tag Tg", "An_DoreAnbargardani");
        }

        [Fact]
        public async Task InsertStoreHandlingWritesThePeriodAndItsTagsButNeedsTheNewCodeBack()
        {
            // The period and its fields are sent before the missing new code makes the action
            // raise ErrorPerformingOperation.
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().InsertStoreHandling(Handling(0)));
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ErrorPerformingOperation, SaleApi2.NullReference), message);
            SaleApi2.SentWith(_host, "INSERT INTO An_DoreAnbargardani", "@Name", "hx");
            SaleApi2.SentWith(_host, "INSERT INTO An_DoreAnbargardani", "@StoreCode", 31);
        }

        [Fact]
        public async Task UpdateStoreHandlingRewritesThePeriodAndItsTags()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().UpdateStoreHandling(Handling(41)));
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ErrorPerformingOperation, SaleApi2.NullReference), message);
            // The update reads the period's existing tags by CodeDore, rewrites the period, and
            // binds the product list from index 0, so product 55 is @ProductCode0.
            SaleApi2.SentWith(_host, "FROM An_Tag WHERE CodeDore=@Code", "@Code", 41);
            SaleApi2.SentWith(_host, "UPDATE An_DoreAnbargardani", "@Code", 41);
            SaleApi2.SentWith(_host, "(@ProductCode0", "@ProductCode0", 55);
        }

        [Fact]
        public async Task GetStoreHandlingAndItsConflictDocumentsNeedThePeriodsRow()
        {
            // GetStoreHandling and both conflict documents read the same period row through
            // Dr.Code = @Code and raise the same error when it is missing; each case gets its own
            // SaleApi.
            foreach (var action in new Func<SaleApi, Task>[] { a => a.GetStoreHandling(new CodeParamModel { Code = 41 }),
                         a => a.GetAddedStoreDocument(new CodeParamModel { Code = 41 }), a => a.GetReducedStoreDocument(new CodeParamModel { Code = 41 }) })
            {
                var api = _host.Create<SaleApi>();
                var message = await SaleApi2.Raised(() => action(api));
                Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ErrorPerformingOperation, SaleApi2.NullReference), message);
                SaleApi2.SentWith(_host, "AND Dr.Code = @Code", "@Code", 41);
            }
        }

        [Fact]
        public async Task DeleteStoreHandlingDeletesThePeriodWithItsTags()
        {
            var result = await _host.Create<SaleApi>().DeleteStoreHandling(new CodeParamModel { Code = 41 });
            Assert.True(result.Result);
            // Exactly one final message must be returned, and it must be the store-handling delete
            // text.
            Assert.Equal(TextManager.GetInstance().SuccessfullDeleteStoreHandling, Assert.Single(result.FinalMessage));
            SaleApi2.SentWith(_host, "DELETE FROM An_DoreAnbargardani", "@Code", 41);
        }

        [Fact]
        public async Task GetTagListReadsTheUncountedTagsOfThePeriod()
        {
            var list = await _host.Create<SaleApi>().GetTagList(new TagFilterParamModel { StoreHandlingCode = 41, NoCountingOnly = true });
            Assert.Empty(list);
            // NoCountingOnly adds the check that both counts are null, so only tags not yet
            // counted are read; barcodes are read from An_BarCodeKala as well.
            SaleApi2.SentWith(_host, "Tg.FirstCount IS NULL AND Tg.SecondCount IS NULL", "@Code", 41);
            SaleApi2.Sent(_host, "FROM An_BarCodeKala");
        }

        [Fact]
        public async Task SaveTagCountingUpdatesEachTag()
        {
            var result = await _host.Create<SaleApi>().SaveTagCounting(new TagCountingListParamModel
            { StoreHandlingCode = 41, TagCountingList = new List<TagCountingParamModel> { new TagCountingParamModel { TagId = 66, FirstCounting = 3 } } });
            Assert.True(result.Result);
            // The period is read with its code written into the text, and each tag is updated with
            // an index suffix: the first entry binds @FirstCount0 3 and @TagId0 66.
            SaleApi2.Sent(_host, "FROM An_DoreAnbargardani WHERE Code=41");
            SaleApi2.SentWith(_host, "SET FirstCount = @FirstCount0", "@Code", 41);
            SaleApi2.SentWith(_host, "SET FirstCount = @FirstCount0", "@FirstCount0", 3);
            SaleApi2.SentWith(_host, "AND TagId = @TagId0", "@TagId0", 66);
        }

        [Fact]
        public async Task GetProductsValidInStoreReadsTheStoresLinkedProducts()
        {
            var list = await _host.Create<SaleApi>().GetProductsValidInStore(new GetProductsValidInStoreParamModel { StoreCode = 31, Valid = true, SelectionCriteria = "'5','6'", PageNo = 1 });
            Assert.Empty(list);
            SaleApi2.SentWith(_host, "AND EXISTS (", "@StoreCode", 31);
            // The quoted list '5','6' reaches the query as the bare numbers IN (5,6).
            SaleApi2.Sent(_host, "AND Code IN (5,6)", "Order By Code DESC");
        }

        [Fact]
        public async Task InsertAndDeleteProductsValidInStoreLinkAndUnlinkTheProducts()
        {
            var codes = new List<long> { 55, 56 };
            var inserted = await _host.Create<SaleApi>().InsertProductsValidInStore(new ProductsValidInStoreParamModel { StoreCode = 31, ProductCodes = codes });
            Assert.True(inserted.Result);
            // Codes are numbered from 0, so the second code 56 binds as @ProductCode1, and each
            // code is looked up against the store's link by @StoreCode.
            SaleApi2.SentWith(_host, "WHERE Codekala = @ProductCode1 AND CodeAnbar = @StoreCode", "@StoreCode", 31);
            SaleApi2.SentWith(_host, "WHERE Codekala = @ProductCode1 AND CodeAnbar = @StoreCode", "@ProductCode1", 56);
            var deleted = await _host.Create<SaleApi>().DeleteProductsValidInStore(new ProductsValidInStoreParamModel { StoreCode = 31, ProductCodes = codes });
            Assert.True(deleted.Result);
            SaleApi2.SentWith(_host, "DELETE FROM An_linkKalaAnbar", "@ProductCode1", 56);
        }

        [Fact]
        public async Task InsertAndUpdateUnitWriteKalaUnit()
        {
            var inserted = await _host.Create<SaleApi>().InsertUnit(new UnitParamModel { Name = "kgx", DecimalCount = 2, Summery = "sx" });
            Assert.True(inserted.Result);
            SaleApi2.SentWith(_host, "INSERT INTO Kala_Unit", "@Name", "kgx");
            var updated = await _host.Create<SaleApi>().UpdateUnit(new UnitParamModel { Code = 12, Name = "kgx", DecimalCount = 2, Summery = "sx" });
            Assert.True(updated.Result);
            SaleApi2.SentWith(_host, "UPDATE Kala_Unit", "@Code", 12);
        }

        [Fact]
        public async Task DeleteAndGetUnitOfAnUnknownCodeRaiseUnitNotFound()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().DeleteUnit(new CodeParamModel { Code = 12 }));
            // An unknown unit raises ErrorNotFoundUnit with no description, and the delete looks
            // the code up by @Code.
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ErrorNotFoundUnit), message);
            SaleApi2.SentWith(_host, "FROM Kala_Unit WHERE Code = @Code", "@Code", 12);
            message = await SaleApi2.Raised(() => _host.Create<SaleApi>().GetUnit(new CodeParamModel { Code = 12 }));
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ErrorNotFoundUnit), message);
            SaleApi2.SentWith(_host, "FROM Kala_Unit", "@Code", 12);
        }

        [Fact]
        public async Task GetUnitListFiltersKalaUnit()
        {
            var list = await _host.Create<SaleApi>().GetUnitList(new FilterParamModel { Filter = "Name^kgx^contains", PageNo = 1 });
            Assert.Empty(list);
            SaleApi2.Sent(_host, "FROM Kala_Unit", "like N'%kgx%'", "Order By Code DESC");
        }

        [Fact]
        public async Task InsertAndUpdateProductGroupCheckTheParentAndTheCode()
        {
            // The insert looks the name up with @ParentCode 3 bound and raises
            // ProductGroupNotFound.
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().InsertProductGroup(new ProductGroupParamModel { Name = "grx", ParentCode = 3, Id = "g9" }));
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ProductGroupNotFound), message);
            SaleApi2.SentWith(_host, "FROM kala_Grp WHERE LTRIM(RTRIM(name)) = @Name", "@ParentCode", 3);
            message = await SaleApi2.Raised(() => _host.Create<SaleApi>().UpdateProductGroup(new ProductGroupParamModel { Code = 8, Name = "grx", ParentCode = 3, Id = "g9" }));
            // The update counts groups with code 8 and raises ProductGroupCodeNotValid, since no
            // count comes back.
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ProductGroupCodeNotValid), message);
            SaleApi2.SentWith(_host, "SELECT COUNT(*) FROM kala_Grp WHERE Code = @Code", "@Code", 8);
        }
    }
}
