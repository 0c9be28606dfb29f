/*
 * Tests GeneralServices jobs such as key values and config arrays, shared system detail, currency
 * rates, customers, users, company and branches, polls, next codes, branch validation and login
 * tokens. Each test creates a GeneralApi first, which sets the signed-in context the static
 * services read. The host's Database records the statements sent. Issued with a fragment returns
 * the recorded statement containing it, and ArgText reads a parameter as text. Clear empties the
 * recording, so a later Issued() with no argument lists only statements sent after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// GeneralServices jobs that no GeneralApi or controller test already takes, and the rules between them.
    /// </summary>
    [Collection("Program")]
    public class GeneralServicesTests
    {
        private readonly ProgramHost _host;

        public GeneralServicesTests(ProgramHost host) => _host = host;

        [Fact]
        public async Task ConfigKeysAreReadAndWrittenByNameAndSection()
        {
            _host.Create<GeneralApi>();
            Assert.Equal("", await GeneralServices.GetKeyValueAsync("MyKey", "Sec"));
            // The key and section travel as parameters of Fn_Gn_GetKeyValue, not as inline text.
            var read = _host.Database.Issued("Fn_Gn_GetKeyValue(@Key, @Section)");
            Assert.Equal(new[] { "MyKey", "Sec" }, new[] { read.ArgText("@Key"), read.ArgText("@Section") });
            await GeneralServices.SetKeyValueAsync("MyKey", "v1", "Sec");
            // Writing inlines the three values as N-quoted literals in the Sp_KeyValue call, in
            // the order key, value, section.
            Assert.Contains("N'MyKey', N'v1', N'Sec'", _host.Database.Issued("Sp_KeyValue").Sql);
            Assert.Empty(await GeneralServices.GetConfigArrayAsync(new List<string> { "A1", "B2" }));
            // Each config name becomes a numbered parameter, @Param0 and @Param1, in the T(Radif,
            // Param) row list.
            var array = _host.Database.Issued("T(Radif, Param)");
            Assert.Equal(new[] { "A1", "B2" }, new[] { array.ArgText("@Param0"), array.ArgText("@Param1") });
        }

        [Fact]
        public async Task SharedSystemDetailReadsEachScriptTypeFromItsOwnTable()
        {
            _host.Create<GeneralApi>();
            // GetSystemDetailAsync takes an open connection instead of making one, so the test
            // opens its own and disposes it at the end.
            using var connection = ConnectionManager.GetConnection(true);
            await connection.OpenAsync();
            // "Src" names the database the type tables are read from. "Ref" prefixes the class
            // names checked with Object_id. System 3 goes as @SystemId.
            await ObvoMex.Dal.SharedDataModule.GetSystemDetailAsync(connection, "Src", 3, true, "Ref");
            Assert.True(_host.SentMatching("SELECT Object_id('Ref..' + ClassName) FROM Src..Gn_ObjClasses", StringComparison.Ordinal, new[] { ("@SystemId", (object)3) }));
            Assert.True(_host.SentMatching("Type='View' FROM Src..DG_ViewTypes", StringComparison.Ordinal, Array.Empty<(string, object)>()));
            Assert.True(_host.SentMatching("Type='Trigger' FROM Src..DG_TriggerTypes", StringComparison.Ordinal, Array.Empty<(string, object)>()));
        }

        [Fact]
        public async Task GetArzPriceToDateAsksTheLastRateUpToTheDateAndGivesAZeroRateWithoutOne()
        {
            _host.Create<GeneralApi>();
            // With no rate on record, the result keeps currency code 4 with a price of 0. The date
            // is sent as a DateTime @Date.
            var result = await GeneralServices.GetArzPriceToDateAsync(4, new DateTime(2024, 5, 1));
            Assert.Equal((4L, 0m), (result.CurrencyCode, result.Price));
            var statement = _host.Database.Issued("R.CurrencyCode = @CurrencyCode");
            Assert.Equal("4", statement.ArgText("@CurrencyCode"));
            Assert.Equal(new DateTime(2024, 5, 1), statement.Parameters["@Date"]);
        }

        [Fact]
        public async Task InsertCustomerWithoutATafsilOpensOneInItsGroupFirst()
        {
            _host.Create<GeneralApi>();
            // A code of -1 on the customer and on its tafsil means both are new. A tafsil code is
            // asked from dbo.newfield in group 992001 before TblTafzili and then TarafH are
            // written.
            var customer = new CorrespondentDto { Code = -1, Name = "sara" };
            customer.TafsilInfo.Code = -1;
            customer.TafsilInfo.CodeTafsilGroup = 992001;
            var result = await GeneralServices.InsertCustomerAsync(new List<CorrespondentDto> { customer });
            Assert.True(result.Result);
            Assert.Equal("992001", _host.Database.Issued("dbo.newfield('TblTafzili', 0, @TafsilGroupCode)").ArgText("@TafsilGroupCode"));
            var tafsil = _host.Database.Issued("INSERT INTO TblTafzili");
            Assert.Equal(new[] { "sara", "992001" }, new[] { tafsil.ArgText("@Name"), tafsil.ArgText("@CodeTafsilGroup") });
            Assert.Contains("N'sara'", _host.Database.Issued("INSERT INTO TarafH").Sql);
        }

        [Fact]
        public async Task UsersAreListedAndUpdatedWithTheirCodedPasswordAndTickedRoles()
        {
            _host.Create<GeneralApi>();
            Assert.Empty(await GeneralServices.GetUserListAsync(true, "ali", "", "", 1));
            var list = _host.Database.Issued("FROM Lusers T1").Sql;
            Assert.Contains("like N'%ali%'", list);
            Assert.Contains("T1.IsActiveUser = 1", list);
            // Only the checked role 3 is sent, as @CodeRols1. The unchecked role 4 adds no
            // @CodeRols2. The password is stored after CodeStringDotNet.
            var user = new UserModel { UserCode = 5, UserName = "reza", PassWord = "pw", UserRoleList = new List<CheckedModel> { new CheckedModel { Code = 3, Checked = true }, new CheckedModel { Code = 4 } } };
            Assert.True((await GeneralServices.UpdateUserAsync(user, false)).Result);
            var update = _host.Database.Issued("INSERT INTO Gn_RolsUsers");
            Assert.Equal(new[] { "5", "pw".CodeStringDotNet(), "3" }, new[] { "@UserCode", "@PassWord", "@CodeRols1" }.Select(update.ArgText));
            Assert.False(update.Parameters.ContainsKey("@CodeRols2"));
        }

        [Fact]
        public async Task UserWithoutANameIsRefusedWithItsMessage()
        {
            _host.Create<GeneralApi>();
            // A user without a name is refused with a single message, and no statement is sent to
            // the database at all.
            var result = await GeneralServices.UpdateUserAsync(new UserModel { UserCode = 5 }, false);
            Assert.False(result.Result);
            Assert.Equal(ErrorManager.GetInstance().UserNameIsRequired.Message, Assert.Single(result.ErrorMessage));
            Assert.Empty(_host.Database.Issued());
        }

        [Fact]
        public async Task CompanyInfoAndTheUsersBranchesAreRead()
        {
            _host.Create<GeneralApi>();
            // Company info is null when its query returns nothing.
            Assert.Null(await GeneralServices.GetCompanyInfoAsync());
            Assert.Contains(_host.Database.Issued(), x => x.Sql.Contains("FROM Gn_CompanyInfo"));
            // The user code goes as a parameter and the grid filter is inlined as a like term.
            Assert.Empty(await GeneralServices.GetBranchListAsync(7, "Name^br^contains"));
            var branches = _host.Database.Issued("Gn_ShobehUsers");
            Assert.Equal("7", branches.ArgText("@UserCode"));
            Assert.Contains("like N'%br%'", branches.Sql);
        }

        [Fact]
        public async Task PollIsKeptFromTheServiceAndItsAnswerMarkedSent()
        {
            _host.Create<GeneralApi>();
            // The poll type must be written under its own code, and its @Serial is a fixed string
            // passed through CodeStringDotNet twice.
            var poll = new PollData { PollType = new PollType { Code = 5, Name = "p" }, PollQuestions = new List<PollQuestion> { new PollQuestion { Code = 11, Name = "q" } } };
            await GeneralServices.InsertPollDataAsync(poll, 0);
            var insert = _host.Database.Issued("Nz_PollTypes");
            Assert.Contains("WHERE Code = 5", insert.Sql);
            Assert.Equal(new[] { "p", "123456".CodeStringDotNet().CodeStringDotNet() }, new[] { insert.ArgText("@Name"), insert.ArgText("@Serial") });
            Assert.Null((await GeneralServices.GetPollAnswerDataAsync("admin", 7)).PollAnswer);
            Assert.Equal("admin", _host.Database.Issued("FROM NZ_Answer A").ArgText("@NameUser"));
            // Marking the answer sent sets IsSend = 1 for the poll type code and user name.
            await GeneralServices.UpdatePollAnswerSendAsync(5, "admin");
            var sent = _host.Database.Issued("SET IsSend = 1");
            Assert.Equal(new[] { "5", "admin" }, new[] { sent.ArgText("@CodeType"), sent.ArgText("@NameUser") });
        }

        [Fact]
        public async Task GetMaxCodeAsksTheNextNumericCodeUnderTheFilter()
        {
            _host.Create<GeneralApi>();
            // The next code is taken only over rows whose Code is numeric. It is MAX + 1 with 0 as
            // the default, and the caller's filter is ANDed after ISNUMERIC. The -1 is what the
            // call returns here.
            Assert.Equal(-1, await GeneralServices.GetMaxCodeAsync("TarafH", "Code", "CodeGrp = 2"));
            var sql = _host.Database.Issued("dbo.GetNumeric(Code)").Sql;
            Assert.Contains("ISNULL(MAX(CAST(dbo.GetNumeric(Code) AS bigint)),0)+1", sql);
            Assert.Matches(@"WHERE ISNUMERIC\(Code\) = 1\s+AND CodeGrp = 2", sql);
        }

        [Fact]
        public void ValidationBranchRefusesABranchUserWhoIsNotAdmin()
        {
            // A user with a branch who is not admin is refused with the UserNotAdmin message.
            var user = _host.User();
            user.BranchCode = 2;
            user.IsAdminUser = false;
            _host.Create<GeneralApi>(user);
            var refused = GeneralServices.ValidationBranch();
            Assert.False(refused.Result);
            Assert.Equal(ErrorManager.GetInstance().UserNotAdmin.Message, Assert.Single(refused.ErrorMessage));
            user.IsAdminUser = true;
            // Context is only read when an API is created, so the user turned admin must be
            // created again before the check passes.
            _host.Create<GeneralApi>(user);
            Assert.True(GeneralServices.ValidationBranch().Result);
        }

        [Fact]
        public async Task GetLoginInfoRefusesAnUnknownOrMalformedToken()
        {
            _host.Create<GeneralApi>();
            // The part of the token before the colon is used as @SessionId for the Gn_WebSessions
            // lookup.
            Assert.Null(await GeneralServices.GetLoginInfoAsync("sess1:xyz"));
            Assert.Equal("sess1", _host.Database.Issued("FROM Gn_WebSessions").ArgText("@SessionId"));
            // Clearing first makes the final Issued() cover only the next two calls.
            _host.Database.Clear();
            // An empty session part or an empty token is refused with null before any query is
            // sent.
            Assert.Null(await GeneralServices.GetLoginInfoAsync(":xyz"));
            Assert.Null(await GeneralServices.GetLoginInfoAsync(""));
            Assert.Empty(_host.Database.Issued());
        }
    }
}
