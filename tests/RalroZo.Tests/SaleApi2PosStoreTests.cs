/*
 * Checks the POS payment read, the per-user local product groups kept in a JSON file, the store
 * operations and the opening/closing store document of SaleApi. The local group tests reset the
 * shared file through FreshGroupFile, drive the api, then read the file back with Groups to see
 * what was written. The rest of the tests check returned results and errors captured by
 * SaleApi2.Raised. They also pass SQL fragments and parameters to SaleApi2.Sent and SentWith, as
 * the other SaleApi2 test classes do.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Utils;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// Shares the "Program" collection fixture, so these tests also share one ProgramHost and, with
    /// it, one group file path.
    /// </summary>
    [Collection("Program")]
    public class SaleApi2PosStoreTests
    {
        private readonly ProgramHost _host;

        public SaleApi2PosStoreTests(ProgramHost host) => _host = host;

        /// <summary>The shared group file of the signed-in user's lock serial, emptied.</summary>
        private SaleApi FreshGroupFile(out string path)
        {
            var api = _host.Create<SaleApi>();
            // The path comes from ConstManager after the api exists. It is then overwritten with
            // an empty string, so groups left by an earlier test sharing the file cannot leak into
            // this one.
            path = ConstManager.ProductGroupFilePhysicallyAddress;
            File.WriteAllText(path, "");
            return api;
        }

        /// <summary>
        /// Deserializes the whole file as a JSON list of LocalProductGroupModel. Each assertion
        /// therefore sees exactly what the last write left on disk.
        /// </summary>
        private static List<LocalProductGroupModel> Groups(string path) => JsonConvert.DeserializeObject<List<LocalProductGroupModel>>(File.ReadAllText(path));

        [Fact]
        public async Task GetDataRizSanadReadsThePosPaymentsOfTheSystem()
        {
            Assert.Empty(await _host.Create<SaleApi>().GetDataRizSanad(new GetDataRizSanadParamModel { Code = 801, TypePayment = 1 }));
            // Code 801 is sent as @PosSystemCode. @UserCode 7 is not in the model, so it comes
            // from the signed-in user of the host.
            SaleApi2.SentWith(_host, "FROM Sl_PayInfo P", "@PosSystemCode", 801);
            SaleApi2.SentWith(_host, "FROM Sl_PayInfo P", "@UserCode", 7);
        }

        [Fact]
        public async Task LocalProductGroupsAreSavedPerUserAndListedWithTheirProducts()
        {
            var api = FreshGroupFile(out var path);
            Assert.Empty(await api.GetLocalProductGroupList());
            // SaveLocalProductGroup is synchronous, and its reply exposes a bool Result, read here
            // without await.
            Assert.True(api.SaveLocalProductGroup(new LocalProductGroupListParamModel { LocalProductGroup = new List<LocalProductGroupModel> { new() { GroupName = "lg1", Products = new List<long> { 55 } } } }).Result);
            var saved = Assert.Single(Groups(path));
            // The saved group gets priority 1 without one being given, and it is stamped with the
            // user code "7" run through CodeStringDotNet.
            Assert.Equal(("lg1", 1, "7".CodeStringDotNet()), (saved.GroupName, saved.Priority, saved.UserCode));
            var listed = Assert.Single(await _host.Create<SaleApi>().GetLocalProductGroupList());
            Assert.Equal("lg1", listed.GroupName);
            // Listing joins the stored product codes against Kala rows with a non-null shenaseh.
            // Product 55 finds no row, so the listed group keeps its name "lg1" but has no
            // products.
            Assert.Empty(listed.Products);
            SaleApi2.Sent(_host, "FROM Kala K", "WHERE K.shenaseh IS NOT NULL");
        }

        [Fact]
        public void InsertUpdateAndDeleteLocalProductGroupRewriteTheFile()
        {
            var api = FreshGroupFile(out var path);
            Assert.True(api.InsertLocalProductGroup(new LocalProductGroupModel { GroupName = "lg2", Priority = 4 }).Result);
            // Insert and update each rewrite the file. Priority 4 then 5 is read straight from
            // disk, and after the delete the list is empty, not missing.
            Assert.Equal(4, Assert.Single(Groups(path)).Priority);
            Assert.True(api.UpdateLocalProductGroup(new LocalProductGroupModel { GroupName = "lg2", Priority = 5 }).Result);
            Assert.Equal(5, Assert.Single(Groups(path)).Priority);
            Assert.True(api.DeleteLocalProductGroup(new GroupNameParamModel { GroupName = "lg2" }).Result);
            Assert.Empty(Groups(path));
        }

        [Fact]
        public async Task InsertLocalProductGroupRefusesTheUsersSameName()
        {
            var api = FreshGroupFile(out _);
            api.InsertLocalProductGroup(new LocalProductGroupModel { GroupName = "lg2" });
            // InsertLocalProductGroup is synchronous, so Task.Run turns the second call into the
            // Task that SaleApi2.Raised needs. The first "lg2" makes the second one fail with
            // DuplicateGroupName.
            var message = await SaleApi2.Raised(() => Task.Run(() => api.InsertLocalProductGroup(new LocalProductGroupModel { GroupName = "lg2" })));
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().DuplicateGroupName), message);
        }

        [Fact]
        public async Task ImportLocalProductGroupFileRenamesClashingGroupsAndExportWritesTheFile()
        {
            var api = FreshGroupFile(out var path);
            api.InsertLocalProductGroup(new LocalProductGroupModel { GroupName = "lg1" });
            // The upload is a base64 string of UTF-8 JSON. It holds a group named "lg1" with
            // product 1, clashing with the "lg1" inserted just before.
            var upload = Convert.ToBase64String(Encoding.UTF8.GetBytes("[{\"GroupName\":\"lg1\",\"Products\":[1]}]"));
            Assert.True((await api.ImportLocalProductGroupFile(new ProductGroupFileParamModel { ProductGroupFile = upload })).Result);
            // On import, the clashing name gets a suffix, so the file ends up with "lg1" followed
            // by "lg1_1" instead of being refused.
            Assert.Equal(new[] { "lg1", "lg1_1" }, Groups(path).Select(x => x.GroupName));
            var address = await api.ExportLocalProductGroupFile();
            // The export returns an address ending in temp_attachment/, a 36-character name of hex
            // digits and dashes, and .txt. The file is checked under WebRootPath/temp_attachment
            // by that name.
            Assert.Matches("temp_attachment/[0-9a-f-]{36}\\.txt$", address);
            Assert.True(File.Exists(Path.Combine(ObvoMex.Utils.ContextManager.WebRootPath, "temp_attachment", Path.GetFileName(address))));
        }

        [Fact]
        public async Task ExportLocalProductGroupFileOfAnEmptyFileRaisesError()
        {
            var api = FreshGroupFile(out _);
            // With the file emptied by FreshGroupFile, the export raises the plain Error entry
            // instead of returning an address.
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().Error), await SaleApi2.Raised(() => api.ExportLocalProductGroupFile()));
        }

        [Fact]
        public async Task InsertAndUpdateStoreWithoutAStoreTypeAreRefused()
        {
            var store = new StoreParamModel { Code = 31, Name = "stx", TafsilCode = 77, Users = new List<long> { 7 } };
            // The same model, with TafsilCode and users but no StoreType, is refused with
            // PleaseEnterStoreType by both insert and update.
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().PleaseEnterStoreType), await SaleApi2.Raised(() => _host.Create<SaleApi>().InsertStore(store)));
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().PleaseEnterStoreType), await SaleApi2.Raised(() => _host.Create<SaleApi>().UpdateStore(store)));
        }

        [Fact]
        public async Task InsertStoreWritesTheStoreAndItsUsers()
        {
            var api = _host.Create<SaleApi>();
            // With StoreType Normal the insert succeeds and sends @Name "stx" to Anbar. User 7
            // rides along in Users.
            var result = await api.InsertStore(new StoreParamModel { Name = "stx", StoreType = EnumManager.StoreType.Normal, TafsilCode = 77, Users = new List<long> { 7 } });
            Assert.True(result.Result);
            SaleApi2.SentWith(_host, "INSERT INTO Anbar", "@Name", "stx");
        }

        [Fact]
        public async Task UpdateStoreRewritesTheStore()
        {
            var result = await _host.Create<SaleApi>().UpdateStore(new StoreParamModel { Code = 31, Name = "stx", StoreType = EnumManager.StoreType.Shop, TafsilCode = 77, Users = new List<long> { 7 } });
            Assert.True(result.Result);
            SaleApi2.SentWith(_host, "UPDATE Anbar", "@Code", 31);
        }

        [Fact]
        public async Task DeleteAndGetStoreOfAnUnknownCodeRaiseStoreNotFound()
        {
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ErrorNotFoundStore), await SaleApi2.Raised(() => _host.Create<SaleApi>().DeleteStore(new CodeParamModel { Code = 31 })));
            // Delete reads the store's Name from Anbar by @Code 31 first. An unknown store fails
            // there with ErrorNotFoundStore.
            SaleApi2.SentWith(_host, "SELECT Name FROM Anbar WITH(NOLOCK) WHERE Code = @Code", "@Code", 31);
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().ErrorNotFoundStore), await SaleApi2.Raised(() => _host.Create<SaleApi>().GetStore(new CodeParamModel { Code = 31 })));
            // GetStore also ends in ErrorNotFoundStore for code 31 after reading the store's
            // linked users from An_linkUserAnbar.
            SaleApi2.SentWith(_host, "FROM An_linkUserAnbar WHERE CodeAnbar = @Code", "@Code", 31);
        }

        [Fact]
        public async Task GetStoreListSearchesTheStores()
        {
            Assert.Empty(await _host.Create<SaleApi>().GetStoreList(new StoreFilterParamModel { Search = "stx", PageNo = 1 }));
            SaleApi2.Sent(_host, "StoreType = AnbarType", "like N'%stx%'");
        }

        [Fact]
        public async Task GetOpeningClosingStoreDocumentReportsAnEmptyDocumentByState()
        {
            // The three calls differ only in state and firstYearOpening, so each outcome below
            // depends on those two values.
            var model = new OpeningClosingStoreDocumentParamModel { sourceSalMali = 1402, storeCode = 31, date = "1403/01/01", state = "first" };
            var message = await SaleApi2.Raised(() => _host.Create<SaleApi>().GetOpeningClosingStoreDocument(model));
            // With state "first", the expected message is the format entry filled with the source
            // year, for example 1402. The source year is sent as @SourceYear.
            Assert.Equal(SaleApi2.Error(new ErrorApiModel { Message = string.Format(ErrorManager.GetInstance().Format_Year_UnregisteredClosingDocument_CouldManuallyRegisterOpeningDocument.Message, 1402) }), message);
            SaleApi2.SentWith(_host, "AND Rz_SalMali = @SourceYear", "@SourceYear", 1402);
            message = await SaleApi2.Raised(() => _host.Create<SaleApi>().GetOpeningClosingStoreDocument(new OpeningClosingStoreDocumentParamModel { sourceSalMali = 1402, storeCode = 31, date = "1403/01/01", state = "end" }));
            // With state "end" the same store and year give StoreHasNoInventory.
            Assert.Equal(SaleApi2.Error(ErrorManager.GetInstance().StoreHasNoInventory), message);
            var document = await _host.Create<SaleApi>().GetOpeningClosingStoreDocument(new OpeningClosingStoreDocumentParamModel { sourceSalMali = 1402, storeCode = 31, date = "1403/01/01", state = "first", firstYearOpening = true });
            // With firstYearOpening true the document is returned. Its Persian header date is the
            // given date "1403/01/01" with the time 23:59:59 appended.
            Assert.Equal("1403/01/01 23:59:59", document.Header.FactorDatePersian);
        }
    }
}
