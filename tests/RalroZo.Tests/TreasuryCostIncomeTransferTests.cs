/*
 * Checks the treasury API's cost and income definitions and its transfer requests against the
 * shared ProgramHost by reading back the SQL each call sent. Cost and income share one table,
 * Trs_Hazineh_Daramad, and differ only by the @Type bound on each statement: 1 for cost and 2 for
 * income. Several tests call a cost method, then the matching income method on a second api from
 * _host.Create, and look each statement up again with Sent. Because Sent returns the first match,
 * those second checks depend on the recorded statements starting afresh for each created api.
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
    [Collection("Program")]
    public class TreasuryCostIncomeTransferTests
    {
        private readonly ProgramHost _host;

        public TreasuryCostIncomeTransferTests(ProgramHost host) => _host = host;

        private SqlServerStandIn.ReceivedStatement Sent(string part) => _host.Database.Received.FirstOrDefault(x => (x.Sql ?? "").Contains(part));

        /// <summary>
        /// The test supplies the code, with 0 for inserts. Id 3, the name "rent", MoainCode 5 and
        /// KolCode 2 are fixed.
        /// </summary>
        private static CostIncomeParamModel CostIncome(long code) => new CostIncomeParamModel { Code = code, Id = 3, Name = "rent", MoainCode = 5, KolCode = 2 };

        /// <summary>
        /// A transfer of 2500 from cash desk 5 to bank 6, dated 1403/02/10.
        /// </summary>
        private static TransferDocumentParamModel Transfer(long code) => new TransferDocumentParamModel { Code = code, FromCashDeskCode = 5, ToBankCode = 6, Price = 2500, TrsDocumentDateLocal = "1403/02/10", Summery = "move" };

        [Fact]
        public async Task GetMaxCostIncomeIdReadsTheLastId()
        {
            var api = _host.Create<TreasuryApi>();
            // With no rows, the last id comes back as the string "-1".
            Assert.Equal("-1", await api.GetMaxCostIncomeId());
            Assert.NotNull(Sent("FROM Trs_Hazineh_Daramad"));
        }

        [Fact]
        public async Task GetCostListAndGetIncomeListReadTheirType()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.Empty(await api.GetCostList(new FilterParamModel()));
            // @Type is compared with the int 1, so it is bound as an int, unlike the long codes in
            // the other assertions.
            Assert.Equal(1, Sent("FROM Trs_Hazineh_Daramad").Parameters["@Type"]);
            api = _host.Create<TreasuryApi>();
            Assert.Empty(await api.GetIncomeList(new FilterParamModel()));
            Assert.Equal(2, Sent("FROM Trs_Hazineh_Daramad").Parameters["@Type"]);
        }

        [Fact]
        public async Task GetCostAndGetIncomeReadOneOfTheirType()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.Null(await api.GetCost(new CodeParamModel { Code = 9 }));
            // The cost's code is inlined in the SQL. The income read that follows carries @Type 2
            // beside the same inlined code.
            Assert.Contains("WHERE Code = 9", Sent("FROM Trs_Hazineh_Daramad").Sql);
            api = _host.Create<TreasuryApi>();
            Assert.Null(await api.GetIncome(new CodeParamModel { Code = 9 }));
            Assert.Equal(2, Sent("WHERE Code = 9").Parameters["@Type"]);
        }

        [Fact]
        public async Task InsertCostAndInsertIncomeWriteTheirType()
        {
            var api = _host.Create<TreasuryApi>();
            // Code 0 marks a new row. The insert binds the name and @Type: 1 for cost, and 2 for
            // the income insert below.
            Assert.True((await api.InsertCost(CostIncome(0))).Result);
            var insert = Sent("INSERT INTO Trs_Hazineh_Daramad");
            Assert.Equal("rent", insert.Parameters["@Name"]);
            Assert.Equal(1, insert.Parameters["@Type"]);
            api = _host.Create<TreasuryApi>();
            Assert.True((await api.InsertIncome(CostIncome(0))).Result);
            Assert.Equal(2, Sent("INSERT INTO Trs_Hazineh_Daramad").Parameters["@Type"]);
        }

        [Fact]
        public async Task UpdateCostAndUpdateIncomeWriteTheRow()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.True((await api.UpdateCost(CostIncome(9))).Result);
            Assert.Equal(9L, Sent("UPDATE Trs_Hazineh_Daramad").Parameters["@Code"]);
            api = _host.Create<TreasuryApi>();
            Assert.True((await api.UpdateIncome(CostIncome(10))).Result);
            Assert.Equal(10L, Sent("UPDATE Trs_Hazineh_Daramad").Parameters["@Code"]);
        }

        [Fact]
        public async Task DeleteCostIncomeDeletesAnUnusedRow()
        {
            var api = _host.Create<TreasuryApi>();
            // Deletion first checks for uses of row 9 (WHERE CodeHazinehDaramad = 9) and then
            // deletes with @Code 9.
            Assert.True((await api.DeleteCostIncome(new CodeParamModel { Code = 9 })).Result);
            Assert.NotNull(Sent("WHERE CodeHazinehDaramad = 9"));
            Assert.Equal(9L, Sent("DELETE FROM Trs_Hazineh_Daramad").Parameters["@Code"]);
        }

        [Fact]
        public async Task GetCostIncomeTypeListReadsTheActiveTypes()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.Empty(await api.GetCostIncomeTypeList(new CostIncomeTypeParamModel { IsReceive = true }));
            // Even this type list binds the year 1403 as @Year.
            Assert.Equal(1403L, Sent("Trs_Hazineh_Daramad").Parameters["@Year"]);
        }

        [Fact]
        public async Task GetTransferDocumentListFiltersTheTransferType()
        {
            var api = _host.Create<TreasuryApi>();
            // TreasuryToBank becomes the clause that requires both FromCashDeskCode and
            // ToBankCode, so only the year's desk-to-bank transfers are listed.
            Assert.Empty(await api.GetTransferDocumentList(new TransferDocumentFilterParamModel { Type = EnumManager.TransferType.TreasuryToBank }));
            var query = Sent("trs_darkhastenteghal");
            Assert.Contains("FromCashDeskCode IS NOT NULL AND ToBankCode IS NOT NULL", query.Sql);
            Assert.Equal(1403L, query.Parameters["@Year"]);
        }

        [Fact]
        public async Task GetTransferDetailsReadsOneTransfer()
        {
            var api = _host.Create<TreasuryApi>();
            // A missing transfer gives null, and its code is inlined as WHERE Code = 15.
            Assert.Null(await api.GetTransferDetails(new CodeParamModel { Code = 15 }));
            Assert.Contains("WHERE Code = 15", Sent("trs_darkhastenteghal").Sql);
        }

        [Fact]
        public async Task DeleteTransferDocumentDeletesTheListedTransfers()
        {
            var api = _host.Create<TreasuryApi>();
            // The listed codes go into an IN list, and the State<>1 clause leaves rows with State
            // 1 out of the delete.
            Assert.True((await api.DeleteTransferDocument(new TransferCodeListParamModel { CodeList = new List<long> { 15 } })).Result);
            Assert.NotNull(Sent("WHERE State<>1 AND Code IN (15"));
        }

        [Fact]
        public async Task InsertAndUpdateTransferCashBankLookUpTheSourceDesk()
        {
            var api = _host.Create<TreasuryApi>();
            // Both insert and update first read the source desk (code 5, inlined). Finding none,
            // they throw CashDeskTransmitterNotExist's message followed by "©". Only the update's
            // error is checked, not its statements.
            var error = await Assert.ThrowsAnyAsync<Exception>(() => api.InsertTransferCashBank(Transfer(0)));
            Assert.Equal(ErrorManager.GetInstance().CashDeskTransmitterNotExist.Message + "©", error.Message);
            Assert.NotNull(Sent("WHERE  Code = 5"));
            api = _host.Create<TreasuryApi>();
            error = await Assert.ThrowsAnyAsync<Exception>(() => api.UpdateTransferCashBank(Transfer(15)));
            Assert.Equal(ErrorManager.GetInstance().CashDeskTransmitterNotExist.Message + "©", error.Message);
        }
    }
}
