/*
 * Checks the product group, shopping center and document type operations of SaleApi against the
 * shared ProgramHost. Each test gets a new SaleApi from _host.Create and calls one method. It
 * asserts the returned result, list or null, then hands expected SQL fragments and parameter
 * name/value pairs to SaleApi2.Sent or SaleApi2.SentWith. Calls expected to fail run through
 * SaleApi2.Raised. The captured message is compared with SaleApi2.Error built from an ErrorManager
 * entry, sometimes paired with SaleApi2.NullReference. Lists come back empty and single reads come
 * back null, so the tests pin the statements sent rather than any row data.
 */
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// Joining the xUnit "Program" collection keeps these tests from running in parallel with other
    /// classes in that collection. ProgramHost can only be injected into the constructor because it
    /// is that collection's fixture, so every test here shares one host instance.
    /// </summary>
    [Collection("Program")]
    public class SaleApi2GroupCenterTypeTests
    {
        private readonly ProgramHost _host;

        public SaleApi2GroupCenterTypeTests(ProgramHost host) => _host = host;

        [Fact]
        public async Task DeleteProductGroupChecksItsProductsAndChildrenThenDeletesIt()
        {
            var result = await _host.Create<SaleApi>().DeleteProductGroup(new CodeParamModel { Code = 8 });
            Assert.True(result.Result);
            // The delete first looks in Kala for products whose ParentCode is group 8, then
            // deletes from Kala_Grp. Both statements must carry @Code = 8, and the call still
            // reports Result true.
            SaleApi2.SentWith(_host, "FROM Kala WHERE ParentCode = @Code", "@Code", 8);
            SaleApi2.SentWith(_host, "DELETE FROM Kala_Grp", "@Code", 8);
        }

        [Fact]
        public async Task GetProductGroupListSearchesCodeAndName()
        {
            var list = await _host.Create<SaleApi>().GetProductGroupList(new FilterComboParamModel { Search = "grx", PageNo = 1 });
            Assert.Empty(list);
            // The search text "grx" is inlined as N'%grx%' and matched against the code and
            // against Name cast to nvarchar(max), so a hit on either column counts. Rows come
            // newest code first through Order By Code DESC.
            SaleApi2.Sent(_host, "FROM Kala_Grp Gr", "like N'%grx%' OR cast([Name] as nvarchar(max)) like N'%grx%'", "Order By Code DESC");
        }

        [Fact]
        public async Task GetProductLinkedGroupReadsTheGroupsProducts()
        {
            var list = await _host.Create<SaleApi>().GetProductLinkedGroup(new ProductLinkedGroupParamModel { Code = 8, PageNo = 1 });
            Assert.Empty(list);
            // One @Code = 8 parameter matches products of the group itself or of its direct
            // children through Gr.ParentCode.
            SaleApi2.SentWith(_host, "WHERE (Gr.Code = @Code OR Gr.ParentCode = @Code)", "@Code", 8);
        }

        [Fact]
        public async Task GetProductGroupIdOfAnUnknownGroupHasNoIdToJoin()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().GetProductGroupId(new CodeParamModel { Code = 8 }));
            // An unknown group makes the call end in ErrorPerformingOperation paired with
            // SaleApi2.NullReference. The Kala_Grp lookup is still sent, with code 8 written into
            // the SQL as a literal rather than a parameter.
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ErrorPerformingOperation, SaleApi2.NullReference), message);
            SaleApi2.Sent(_host, "FROM Kala_Grp T1", "WHERE T1.Code = 8");
        }

        [Fact]
        public async Task GetProductGroupTreeGivesTheRootAtDepthZeroAndTheChildrenBelow()
        {
            // Depth 0 yields exactly one root node with id "0" and the localized ProductGroups
            // text. Depth 1 with ParentCode 8 sends @ParentCode = 8 and yields no nodes.
            var root = Assert.Single(await _host.Create<SaleApi>().GetProductGroupTree(new ProductGroupTreeParamModel { Depth = 0 }));
            Assert.Equal("0", root.id);
            Assert.Equal(TextManager.GetInstance().ProductGroups, root.text);
            Assert.Empty(await _host.Create<SaleApi>().GetProductGroupTree(new ProductGroupTreeParamModel { Depth = 1, ParentCode = 8 }));
            SaleApi2.SentWith(_host, "AND Gr.ParentCode = @ParentCode", "@ParentCode", 8);
        }

        [Fact]
        public async Task FindProductGroupNodeFindsNothingInNoGroups()
        {
            Assert.Null(await _host.Create<SaleApi>().FindProductGroupNode(new FindNodeParamModel { Text = "grx" }));
            SaleApi2.Sent(_host, "FROM Kala_Grp Gr");
        }

        [Fact]
        public async Task GetProductGroupReadsTheGroupByCode()
        {
            Assert.Null(await _host.Create<SaleApi>().GetProductGroup(new CodeParamModel { Code = 8 }));
            // Here the code is inlined as "Code = 8" with an Order By Name, unlike
            // GetShoppingCenter further down, which binds @Code.
            SaleApi2.Sent(_host, "FROM Kala_Grp Gr", "WHERE Code = 8 Order By Name");
        }

        [Fact]
        public async Task MaxCodesAreReadFromTheirTables()
        {
            // The product group maximum comes back as the number -1, while the shopping center and
            // document type maxima come back as the string "-1". All three run MAX over
            // dbo.GetNumeric(Code) on their own table.
            Assert.Equal(-1, await _host.Create<SaleApi>().GetMaxProductGroupCode());
            SaleApi2.Sent(_host, "FROM Kala_Grp", "MAX(CAST(dbo.GetNumeric(Code)");
            Assert.Equal("-1", await _host.Create<SaleApi>().GetMaxShoppingCenterCode());
            SaleApi2.Sent(_host, "FROM sl_centers", "MAX(CAST(dbo.GetNumeric(Code)");
            Assert.Equal("-1", await _host.Create<SaleApi>().GetMaxDocumentTypeCode());
            SaleApi2.Sent(_host, "FROM FactorTypes", "MAX(CAST(dbo.GetNumeric(Code)");
        }

        [Fact]
        public async Task InsertShoppingCenterWritesTheCenterButNeedsTheNewCodeBack()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().InsertShoppingCenter(new ShoppingCenterParamModel { Name = "scx", TafsilCode = 77, Summery = "sx" }));
            // The INSERT into SL_Centers is sent with @Name "scx" and @TafsilCode 77, but the call
            // still ends in ErrorInsertShoppingCenter with SaleApi2.NullReference, so the write
            // happens before the failure.
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ErrorInsertShoppingCenter, SaleApi2.NullReference), message);
            SaleApi2.SentWith(_host, "INSERT INTO SL_Centers", "@Name", "scx");
            SaleApi2.SentWith(_host, "INSERT INTO SL_Centers", "@TafsilCode", 77);
        }

        [Fact]
        public async Task UpdateAndDeleteShoppingCenterWriteSlCenters()
        {
            var updated = await _host.Create<SaleApi>().UpdateShoppingCenter(new ShoppingCenterParamModel { Code = 9, Name = "scx", TafsilCode = 77, Summery = "sx" });
            Assert.True(updated.Result);
            SaleApi2.SentWith(_host, "UPDATE SL_Centers", "@Code", 9);
            var deleted = await _host.Create<SaleApi>().DeleteShoppingCenter(new CodeParamModel { Code = 9 });
            Assert.True(deleted.Result);
            // Before deleting center 9, Factor is read WITH(NOLOCK) for rows that use it through
            // Code_SL_Centers. Both statements carry @Code = 9.
            SaleApi2.SentWith(_host, "FROM Factor WITH(NOLOCK) WHERE Code_SL_Centers = @Code", "@Code", 9);
            SaleApi2.SentWith(_host, "DELETE FROM SL_Centers", "@Code", 9);
        }

        [Fact]
        public async Task GetShoppingCenterListPutsTheSelectedCodeFirst()
        {
            var list = await _host.Create<SaleApi>().GetShoppingCenterList(new ShoppingCenterFilterParamModel { Search = "scx", SelectedCode = "9", PageNo = 1 });
            Assert.Empty(list);
            // SelectedCode "9" is added to the search as OR Code = N'9', so the selected center is
            // found even when "scx" misses it. The CASE in the ordering gives it rank 0 and every
            // other row rank 1, so it comes first, with the rest following by Code.
            SaleApi2.Sent(_host, "FROM SL_Centers Sc", "like N'%scx%'", "OR Code = N'9'", "(CASE WHEN code = N'9' THEN 0 ELSE 1 END),Code");
        }

        [Fact]
        public async Task GetShoppingCenterReadsTheCenterByCode()
        {
            Assert.Null(await _host.Create<SaleApi>().GetShoppingCenter(new CodeParamModel { Code = 9 }));
            SaleApi2.SentWith(_host, "WHERE Sc.Code = @Code", "@Code", 9);
        }

        [Fact]
        public async Task InsertAndUpdateDocumentTypeCheckTheParentType()
        {
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().InsertDocumentType(new DocumentTypeParamModel { Name = "dtx", ParentCode = 2 }));
            // Insert with ParentCode 2 and update with ParentCode 5 each look up
            // v_MoadelBaFactorTypes by @ParentCode. Both fail with
            // EquivalentDocumentTypeCodeNotSelectedCorrectly when no parent row comes back.
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().EquivalentDocumentTypeCodeNotSelectedCorrectly), message);
            SaleApi2.SentWith(_host, "FROM v_MoadelBaFactorTypes WHERE Code = @ParentCode", "@ParentCode", 2);
            message = await SaleApi2.Raised(() => _host.Create<SaleApi>().UpdateDocumentType(new DocumentTypeParamModel { Code = 14, Name = "dtx", ParentCode = 5 }));
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().EquivalentDocumentTypeCodeNotSelectedCorrectly), message);
            SaleApi2.SentWith(_host, "FROM v_MoadelBaFactorTypes WHERE Code = @ParentCode", "@ParentCode", 5);
        }

        [Fact]
        public async Task DeleteDocumentTypeChecksItsUseThenDeletesIt()
        {
            var result = await _host.Create<SaleApi>().DeleteDocumentType(new CodeParamModel { Code = 14 });
            Assert.True(result.Result);
            // Factor rows whose state equals type 14 are looked up before the FactorTypes delete,
            // and the call still returns true.
            SaleApi2.SentWith(_host, "FROM Factor WHERE state = @Code", "@Code", 14);
            SaleApi2.SentWith(_host, "DELETE FROM FactorTypes", "@Code", 14);
        }

        [Fact]
        public async Task GetDocumentTypeListPutsTheSelectedCodeFirst()
        {
            var list = await _host.Create<SaleApi>().GetDocumentTypeList(new DocumentTypeFilterParamModel { Search = "dtx", SelectedCode = "14", PageNo = 1 });
            Assert.Empty(list);
            // Same selected-first ordering as the shopping center list, with "14" quoted as N'14'
            // in both the filter and the CASE.
            SaleApi2.Sent(_host, "FROM FactorTypes Ft", "like N'%dtx%'", "OR Code = N'14'", "(CASE WHEN code = N'14' THEN 0 ELSE 1 END),Code");
        }
    }
}
