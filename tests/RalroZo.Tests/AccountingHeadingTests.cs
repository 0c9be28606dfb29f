/*
 * Drives AccountingApi's chart-of-accounts calls against the shared ProgramHost and checks the SQL
 * and parameters each call sends. These calls cover groups, kol, moain, the heading tree, node
 * info, search and tafsil-group links. Each test builds a fresh api from the host and makes its
 * call. It then asserts on the returned value and on the commands recorded in
 * _host.Database.Received, through Sent for SQL fragments or Param for one bound value. The
 * asserts expect empty lists and null single reads, so they pin down the queries sent rather than
 * any data read back. Codes nest by digits: group 3, kol 301, moain 301001.
 */
using System;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using Xunit;
using static RalroZo.Models.AccountingParamModel;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Tests
{
    /// <summary>
    /// The chart of accounts through AccountingApi: groups, kol, moain, the heading tree and its search.
    /// </summary>
    [Collection("Program")]
    public class AccountingHeadingTests
    {
        /// <summary>
        /// xUnit hands the same ProgramHost to every class marked with the "Program" collection and
        /// does not run those classes in parallel with each other.
        /// </summary>
        private readonly ProgramHost _host;

        public AccountingHeadingTests(ProgramHost host) => _host = host;

        /// <summary>
        /// The dashboard call fails on a missing row. Raised is expected to hand back the wrapped
        /// text: a general failure prefix, the © separator, then the runtime's null-reference
        /// message.
        /// </summary>
        [Fact]
        public async Task GetDashBoardDataReadsBankAndCashGroupsAndFailsWithoutTheDashboardRow()
        {
            var api = _host.Create<AccountingApi>();
            var message = await AccountingTestKit.Raised(() => api.GetDashBoardData());
            Assert.Equal("خطا در اجرای عملیات©Object reference not set to an instance of an object.", message);
            // Received[1] is the second recorded command, so reordering the dashboard's queries
            // breaks this check even if the bank and cash groups are still read.
            Assert.Equal("Sandoog_Group", _host.Database.Received[1].Parameters["@Section"]);
            Assert.True(_host.Sent("FROM kala KA", "Fc.DateM >= @FromDateCurrent"));
        }

        /// <summary>
        /// At Kol level the group code 3 bounds the search to codes strictly between 300 and 400,
        /// the group times 100 up to the next group times 100. The asserts expect -1 when no code
        /// comes back.
        /// </summary>
        [Fact]
        public async Task GetNewHeadingCodeAsksTblKolForTheNextCodeUnderTheGroup()
        {
            var api = _host.Create<AccountingApi>();
            var code = await api.GetNewHeadingCode(new GetNewHeadingCodeParamModel { Level = AccountingLevels.Kol, Code = 3 });
            Assert.Equal(-1, code);
            Assert.True(_host.Sent("FROM TblKol", "WHERE Code > 300", "AND Code < 400"));
        }

        /// <summary>
        /// Depth 1 marks a group node, so opening id 3 reads the kol whose Code_Group matches the
        /// bound group code.
        /// </summary>
        [Fact]
        public async Task GetHeadingTreeLoadsTheKolOfTheOpenedGroup()
        {
            var api = _host.Create<AccountingApi>();
            var nodes = await api.GetHeadingTree(new TreeParamModel { id = 3, depth = 1, text = "Assets" });
            Assert.Empty(nodes);
            Assert.True(_host.Sent("FROM TblKol K", "Code_Group = @GroupCode"));
            Assert.Equal(3L, _host.Param("@GroupCode"));
        }

        /// <summary>
        /// Even when nothing matches, the result is not null: Level1 is expected to be there with
        /// Id 0.
        /// </summary>
        [Fact]
        public async Task FindHeadingNodeSearchesTheGroupsAndFindsNothing()
        {
            var api = _host.Create<AccountingApi>();
            var found = await api.FindHeadingNode(new FindNodeParamModel { Text = "bank" });
            Assert.Equal(0, found.Level1.Id);
            Assert.True(_host.Sent("FROM Hesab_Groups G"));
        }

        /// <summary>
        /// At depth 2 the kol code is written into the SQL itself (WHERE Code =301). The missing
        /// row surfaces as a bare NullReferenceException rather than through Raised, so this path
        /// does not wrap its error.
        /// </summary>
        [Fact]
        public async Task GetHeadingNodeInfoOfAKolFailsWhenTheKolIsMissing()
        {
            var api = _host.Create<AccountingApi>();
            await Assert.ThrowsAsync<NullReferenceException>(() => api.GetHeadingNodeInfo(new NodeInfoParamModel { id = 301, depth = 2 }));
            Assert.True(_host.Sent("WHERE Code =301"));
        }

        [Fact]
        public async Task GetHeadingNodeInfoOfAMoainReadsTheMoainAndShowsAnEmptyActiveMoain()
        {
            var api = _host.Create<AccountingApi>();
            var info = await api.GetHeadingNodeInfo(new NodeInfoParamModel { id = 301001, depth = 3 });
            Assert.Equal("حساب معین", info.DataInfo.Type);
            Assert.Equal("فعال", info.DataInfo.IsActive);
            Assert.Equal(301001L, _host.Param("@Code"));
        }

        /// <summary>
        /// The list and the single read both go to Hesab_Groups, and the list leaves out code 999.
        /// </summary>
        [Fact]
        public async Task GetGroupListAndGetGroupReadHesabGroups()
        {
            var api = _host.Create<AccountingApi>();
            Assert.Empty(await api.GetGroupList());
            Assert.Null(await api.GetGroup(new CodeParamModel { Code = 3 }));
            Assert.True(_host.Sent("FROM Hesab_Groups G", "WHERE Code <> 999"));
        }

        /// <summary>
        /// The code is counted in Hesab_Groups before the insert runs. ReturnValue joins code and
        /// name with a bar, here 3 and Assets.
        /// </summary>
        [Fact]
        public async Task InsertGroupChecksTheCodeAndInsertsIntoHesabGroups()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.InsertGroup(new GroupModel { Code = 3, Name = "Assets" });
            Assert.Equal("3|Assets", result.ReturnValue);
            Assert.True(_host.Sent("SELECT COUNT(*) FROM Hesab_Groups WHERE Code = @Code"));
            Assert.Contains(_host.Database.Received, x => x.Sql.Contains("INSERT INTO Hesab_Groups") && Equals(x.Parameters["@Name"], "Assets"));
        }

        [Fact]
        public async Task UpdateGroupUpdatesHesabGroupsByCode()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.UpdateGroup(new GroupModel { Code = 3, Name = "Assets" });
            Assert.Equal("گروه حساب Assets با موفقیت ویرایش شد", result.FinalMessage[0]);
            Assert.Contains(_host.Database.Received, x => x.Sql.Contains("UPDATE Hesab_Groups") && Equals(x.Parameters["@Code"], 3L));
        }

        /// <summary>
        /// A group is deleted only after its kol are counted in Tblkol by Code_Group. The same
        /// count-then-delete order appears for kol, counting Tblmoain, and for moain, counting
        /// TblDetail.
        /// </summary>
        [Fact]
        public async Task DeleteGroupChecksItsKolAndDeletesTheGroup()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.DeleteGroup(new CodeParamModel { Code = 3 });
            Assert.True(result.Result);
            Assert.True(_host.Sent("SELECT COUNT(*) FROM Tblkol WHERE Code_Group = @Code"));
            Assert.True(_host.Sent("DELETE Hesab_Groups WHERE Code = @Code"));
        }

        /// <summary>
        /// The search text is written into the SQL as a LIKE pattern with % on both sides, while
        /// the group code stays a bound parameter.
        /// </summary>
        [Fact]
        public async Task GetKolListFiltersTheGroupsKolBySearch()
        {
            var api = _host.Create<AccountingApi>();
            var list = await api.GetKolList(new GetKolParamModel { GroupCode = 3, Search = "cash", PageNo = 1 });
            Assert.Empty(list);
            Assert.True(_host.Sent("FROM TblKol K", "like N'%cash%'"));
            Assert.Equal(3L, _host.Param("@GroupCode"));
        }

        /// <summary>
        /// Unlike the moain read, the single kol read writes its code straight into the WHERE
        /// clause.
        /// </summary>
        [Fact]
        public async Task GetKolReadsOneKolByCode()
        {
            var api = _host.Create<AccountingApi>();
            Assert.Null(await api.GetKol(new CodeParamModel { Code = 301 }));
            Assert.True(_host.Sent("FROM TblKol K", "WHERE Code =301"));
        }

        /// <summary>
        /// Kol 301 yields group code "3", its leading digit, bound as a string. No group comes
        /// back, so the insert stops with the invalid-group message after the © separator.
        /// </summary>
        [Fact]
        public async Task InsertKolRefusesAKolWhoseGroupIsNotFound()
        {
            var api = _host.Create<AccountingApi>();
            var message = await AccountingTestKit.Raised(() => api.InsertKol(new KolModel { Code = 301, Name = "Cash" }));
            Assert.Equal("خطا در ایجاد حساب کل©کد گروه حساب نامعتبر است©", message);
            Assert.Equal("3", _host.Param("@GroupCode"));
        }

        /// <summary>
        /// ReturnValue has the same code|name form as InsertGroup.
        /// </summary>
        [Fact]
        public async Task UpdateKolUpdatesTblkol()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.UpdateKol(new KolModel { Code = 301, Name = "Cash" });
            Assert.Equal("301|Cash", result.ReturnValue);
            Assert.Contains(_host.Database.Received, x => x.Sql.Contains("UPDATE Tblkol") && Equals(x.Parameters["@Name"], "Cash"));
        }

        /// <summary>
        /// The success message carries the deleted kol's code.
        /// </summary>
        [Fact]
        public async Task DeleteKolChecksItsMoainAndDeletesTheKol()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.DeleteKol(new CodeParamModel { Code = 301 });
            Assert.Equal("حساب کل 301 با موفقیت حذف شد", result.FinalMessage[0]);
            Assert.True(_host.Sent("SELECT COUNT(*) FROM Tblmoain WHERE CodeKol = @Code"));
            Assert.True(_host.Sent("DELETE Tblkol WHERE Code = @Code"));
        }

        [Fact]
        public async Task GetMoainListFiltersTheKolsMoainForTheYear()
        {
            var api = _host.Create<AccountingApi>();
            var list = await api.GetMoainList(new GetMoainListParamModel { KolCode = 301, Search = "box", PageNo = 1 });
            Assert.Empty(list);
            Assert.True(_host.Sent("AND Mo.CodeKol = @KolCode", "like N'%box%'"));
            Assert.Equal(301L, _host.Param("@KolCode"));
            Assert.Equal(1403L, _host.Param("@Year"));
        }

        /// <summary>
        /// The moain's linked tafsil groups are read from TblMoainShenavar. They are expected as an
        /// empty list, not null.
        /// </summary>
        [Fact]
        public async Task GetMoainReadsTheMoainAndItsLinkedTafsilGroups()
        {
            var api = _host.Create<AccountingApi>();
            var moain = await api.GetMoain(new CodeParamModel { Code = 301001 });
            Assert.Empty(moain.TafsilGroupList);
            Assert.Equal(301001L, _host.Param("@Code"));
            Assert.True(_host.Sent("FROM TblMoainShenavar Li"));
        }

        /// <summary>
        /// Moain 301001 splits into kol "301", bound as a string, and the three-digit suffix "001",
        /// which ReturnValue appends after the code and name.
        /// </summary>
        [Fact]
        public async Task InsertMoainInsertsIntoTblmoainUnderItsKol()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.InsertMoain(new MoainModel { Code = 301001, Name = "Box" });
            Assert.Equal("301001|Box|001", result.ReturnValue);
            Assert.Contains(_host.Database.Received, x => x.Sql.Contains("INSERT INTO Tblmoain") && Equals(x.Parameters["@KolCode"], "301"));
        }

        [Fact]
        public async Task UpdateMoainUpdatesTblmoainAndItsLinks()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.UpdateMoain(new MoainModel { Code = 301001, Name = "Box" });
            Assert.Equal("حساب معین Box با موفقیت ویرایش شد", result.FinalMessage[0]);
            Assert.Contains(_host.Database.Received, x => x.Sql.Contains("UPDATE Tblmoain") && Equals(x.Parameters["@Code"], 301001L));
        }

        /// <summary>
        /// The moain is deleted only after its uses are counted. The TblDetail count by Moain_No is
        /// one of those checks, and the DELETE is expected as well.
        /// </summary>
        [Fact]
        public async Task DeleteMoainChecksEveryUseAndDeletesTheMoain()
        {
            var api = _host.Create<AccountingApi>();
            var result = await api.DeleteMoain(new CodeParamModel { Code = 301001 });
            Assert.True(result.Result);
            Assert.True(_host.Sent("SELECT COUNT(*) FROM TblDetail WHERE Moain_No = @Code"));
            Assert.True(_host.Sent("DELETE Tblmoain WHERE Code = @Code"));
        }

        [Fact]
        public async Task GetTafsilGroupLinkedMoainReadsTheMoainsLinksBySearch()
        {
            var api = _host.Create<AccountingApi>();
            var list = await api.GetTafsilGroupLinkedMoain(new GetTafsilGroupLinkedMoainParamModel { MoainCode = 301001, Search = "bank", PageNo = 1 });
            Assert.Empty(list);
            Assert.True(_host.Sent("FROM TblMoainShenavar Li", "Name LIKE N'%bank%'"));
            Assert.Equal(301001L, _host.Param("@MoainCode"));
        }
    }
}
