/*
 * Checks the treasury API's cash desk, bank account and card reader calls by running each one
 * against the shared ProgramHost and then reading back the SQL statements its database recorded.
 * Each test creates a TreasuryApi through the host and makes one call. Most tests then use Sent to
 * find the first recorded statement that contains a known fragment, and assert on its text or
 * bound parameters. Reads come back empty, null or with -1 fields because the database answers
 * with no rows, and inserts that need a returned code throw. The CashDesk and Bank builders give
 * each ledger code a distinct value, so an assertion can tell which field reached which parameter.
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
    /// The "Program" xUnit collection hands this class the one shared ProgramHost through its
    /// constructor and keeps its tests from running in parallel with other classes of that
    /// collection, which matters because they all read the same recorded statement list.
    /// </summary>
    [Collection("Program")]
    public class TreasuryCashDeskBankTests
    {
        private readonly ProgramHost _host;

        public TreasuryCashDeskBankTests(ProgramHost host) => _host = host;

        private static ErrorManager Errors => ErrorManager.GetInstance();

        /// <summary>
        /// Returns the first recorded statement whose SQL contains part, or null when none matches,
        /// and treats a null Sql as empty. An assertion on the result's Parameters therefore also
        /// fails if the statement was never sent.
        /// </summary>
        private SqlServerStandIn.ReceivedStatement Sent(string part) => _host.Database.Received.FirstOrDefault(x => (x.Sql ?? "").Contains(part));

        private static CashDeskParamModel CashDesk(long code, long? tafsilCode) => new CashDeskParamModel
        {
            Code = code, Name = "desk", TafsilCode = tafsilCode, CashMoainCode = 11, TafsilGroupCode = 12, CashDeskMoainCode = 13,
            GuaranteeMoainCode = 14, TafsilCurrencyCode = 1, CashDeskType = 1, Users = new List<CodeNameViewModel>()
        };

        /// <summary>
        /// Bank counterpart of CashDesk. PayableMoainCode 15 is the one value the desk builder does
        /// not use, so the insert test checks it to show that the bank-only column is bound.
        /// </summary>
        private static BankParamModel Bank(long code, long? tafsilCode) => new BankParamModel
        {
            Code = code, Name = "bank", TafsilCode = tafsilCode, CashMoainCode = 11, TafsilGroupCode = 12, DuringChequeMoainCode = 13,
            PayableMoainCode = 15, GuaranteeMoainCode = 14, TafsilCurrencyCode = 1
        };

        [Fact]
        public async Task InsertCashDeskMakesItsTafsilAndDeskAndFailsOnTheEmptyAnswer()
        {
            var api = _host.Create<TreasuryApi>();
            // Code 0 with no tafsil: both the tafsil insert and the desk insert are recorded
            // before the call throws, so the assertions after the throw can still read them. The
            // message starts with ErrorInsertCashDesk's text followed by "©".
            var error = await Assert.ThrowsAnyAsync<Exception>(() => api.InsertCashDesk(CashDesk(0, null)));
            Assert.StartsWith(Errors.ErrorInsertCashDesk.Message + "©", error.Message);
            Assert.Equal(12L, Sent("INSERT INTO TblTafzili").Parameters["@CodeTafsilGroup"]);
            var insert = Sent("INSERT INTO Khz_Sandogh");
            Assert.Equal("desk", insert.Parameters["@Name"]);
            Assert.Equal(11L, insert.Parameters["@CashMoainCode"]);
        }

        [Fact]
        public async Task UpdateCashDeskWritesTheDesk()
        {
            var api = _host.Create<TreasuryApi>();
            var result = await api.UpdateCashDesk(CashDesk(5, 21));
            // ReturnValue carries the desk code as text, so code 5 comes back as "5".
            Assert.Equal("5", result.ReturnValue);
            var update = Sent("UPDATE Khz_Sandogh");
            Assert.Equal(5L, update.Parameters["@Code"]);
            Assert.Equal(21L, update.Parameters["@TafsilCode"]);
        }

        [Fact]
        public async Task DeleteCashDeskDeletesTheDeskAndItsUsers()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.True((await api.DeleteCashDesk(new CodeParamModel { Code = 5 })).Result);
            Assert.Equal(5L, Sent("DELETE Khz_Sandogh WHERE Code=@Code").Parameters["@Code"]);
        }

        [Fact]
        public async Task GetCashDeskListFiltersTypeCurrencyAndSearch()
        {
            var api = _host.Create<TreasuryApi>();
            // The type and the search text are written into the SQL itself. The currency, given as
            // the string "1", is bound as @CurrencyCode with the long value 1.
            Assert.Empty(await api.GetCashDeskList(new CashDeskListParamModel { CashDeskType = 2, CurrencyCode = "1", Search = "box" }));
            var query = Sent("FROM Khz_Sandogh Sn");
            Assert.Contains("CashDeskType = 2", query.Sql);
            Assert.Contains("box", query.Sql);
            Assert.Equal(1L, query.Parameters["@CurrencyCode"]);
        }

        [Fact]
        public async Task GetCashDeskReadsTheDesk()
        {
            var api = _host.Create<TreasuryApi>();
            var result = await api.GetCashDesk(new CodeParamModel { Code = 5 });
            // With no row read, the result still exists and its CashMoainCode is -1. The test
            // finds the read by looking for code 5 in the statement text.
            Assert.Equal(-1, result.CashMoainCode);
            Assert.Contains(_host.Database.Received, x => (x.Sql ?? "").Contains("Khz_Sandogh") && (x.Sql ?? "").Contains("5"));
        }

        [Fact]
        public async Task InsertBankAccountMakesItsTafsilAndBankAndFailsOnTheEmptyAnswer()
        {
            var api = _host.Create<TreasuryApi>();
            // Same pattern as the desk insert: the BANK insert is recorded with its name and
            // payable ledger code 15 before the call throws ErrorInsertBank's text followed by
            // "©".
            var error = await Assert.ThrowsAnyAsync<Exception>(() => api.InsertBankAccount(Bank(0, null)));
            Assert.StartsWith(Errors.ErrorInsertBank.Message + "©", error.Message);
            var insert = Sent("INSERT INTO BANK");
            Assert.Equal("bank", insert.Parameters["@Name"]);
            Assert.Equal(15L, insert.Parameters["@PayableMoainCode"]);
        }

        [Fact]
        public async Task UpdateBankAccountWritesTheBank()
        {
            var api = _host.Create<TreasuryApi>();
            var result = await api.UpdateBankAccount(Bank(6, 22));
            Assert.Equal("6", result.ReturnValue);
            var update = Sent("UPDATE BANK");
            Assert.Equal(6L, update.Parameters["@Code"]);
            Assert.Equal(22L, update.Parameters["@TafsilCode"]);
        }

        [Fact]
        public async Task DeleteBankAccountRefusesAMissingBank()
        {
            var api = _host.Create<TreasuryApi>();
            // Delete first looks the bank up with @Code 6. When no row is found it throws a fixed
            // message that ends in "©".
            var error = await Assert.ThrowsAnyAsync<Exception>(() => api.DeleteBankAccount(new CodeParamModel { Code = 6 }));
            Assert.Equal("بانک یا کارت خوان مورد نظر وجود ندارد©", error.Message);
            Assert.Equal(6L, Sent("WHERE Bn.Code = @Code").Parameters["@Code"]);
        }

        [Fact]
        public async Task GetBankAccountListSearchesAndPutsTheSelectedFirst()
        {
            var api = _host.Create<TreasuryApi>();
            // SelectedCode "6|x" is cut at the "|", and the part before it becomes a CASE that
            // ranks code 6 as 0 and every other code as 1, so the selected bank sorts first. The
            // search text is written into the SQL.
            Assert.Empty(await api.GetBankAccountList(new BankAccountFilterParamModel { Search = "melli", SelectedCode = "6|x" }));
            var query = Sent("FROM Bank Bn");
            Assert.Contains("melli", query.Sql);
            Assert.Contains("CASE WHEN code = N'6' THEN 0 ELSE 1 END", query.Sql);
        }

        [Fact]
        public async Task GetBankAccountReadsTheBankAndGivesNullForAMissingOne()
        {
            var api = _host.Create<TreasuryApi>();
            // A missing bank yields null rather than an exception, and the lookup binds @Code 6.
            Assert.Null(await api.GetBankAccount(new CodeParamModel { Code = 6 }));
            Assert.Equal(6L, Sent("WHERE B1.Code=@Code").Parameters["@Code"]);
        }

        [Fact]
        public void GetPortNameListGivesTheSixComPorts()
        {
            var api = _host.Create<TreasuryApi>();
            // The port list is fixed in code and needs no database: names COM 1 through COM 6, in
            // that order.
            Assert.Equal(new[] { "COM 1", "COM 2", "COM 3", "COM 4", "COM 5", "COM 6" }, api.GetPortNameList().Select(x => x.Name));
        }

        [Fact]
        public async Task GetBankCashDeskListReadsTheCashAccountsOfBanksAndDesks()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.Empty(await api.GetBankCashDeskList());
            // One statement reads from Tblmoain and also takes in khz_sandogh, so bank and desk
            // cash accounts come from a single query.
            Assert.Contains("FROM khz_sandogh", Sent("FROM Tblmoain Mo").Sql);
        }

        [Fact]
        public void GetPosTypeListGivesTheCardReaderTypes()
        {
            var api = _host.Create<TreasuryApi>();
            // The card reader types are a fixed list with the codes 1, 3 and 4, in that order.
            Assert.Equal(new long[] { 1, 3, 4 }, api.GetPosTypeList().Select(x => (long)x.Code));
        }

        [Fact]
        public async Task GetPosLogListReadsTheCardReadersLog()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.Empty(await api.GetPosLogList(new PosLogFilterParamModel { PosCode = 9 }));
            // Card reader code 9 is bound as @PosCode on the Gn_PosLog read.
            Assert.Equal(9L, Sent("Gn_PosLog").Parameters["@PosCode"]);
        }

        [Fact]
        public async Task GetBankListReadsTheBanks()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.Empty(await api.GetBankList());
            Assert.NotNull(Sent("V_Bank"));
        }
    }
}
