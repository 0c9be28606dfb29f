/*
 * Exercises SaleApi's reserve, POS-log, payment-part and cash-desk actions, each on a fresh
 * SaleApi from the shared ProgramHost, and checks the statements its database recorded through the
 * Sent helper. Since no rows come back, lookups give null, -1 or empty results, and the cash-desk
 * actions raise an exception after sending their queries. One test goes through HTTP with an
 * X-User-Token header and a second TDS server to check which database SaveLogPos writes to.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RalroZo.Models;
using RalroZo.Services;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// The reserve, POS log and cash desk jobs of SaleApi.FactorLookup.cs and SaleApi.CashDesk.cs.
    /// </summary>
    [Collection("Program")]
    public class SaleApi1ReserveAndCashDeskTests
    {
        private readonly ProgramHost _host;

        public SaleApi1ReserveAndCashDeskTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Reports whether a recorded statement matches sql with all the named parameter values,
        /// using ordinal comparison; the tests wrap each call in Assert.True.
        /// </summary>
        private bool Sent(string sql, params (string Name, object Value)[] values) => _host.SentMatching(sql, StringComparison.Ordinal, values);

        [Fact]
        public async Task AddToReserveListInsertsTheHeaderAndEachDetail()
        {
            var api = _host.Create<SaleApi>();
            // The action throws, but only after the header and detail statement is sent. Details
            // are numbered from 0, so the single detail binds @ProductId0 and @UnitCode0, and
            // @UserCode "7" comes from the host's user, not from the model.
            await Assert.ThrowsAsync<Exception>(() => api.AddToReserveList(new ReserveParamModel { CustomerCode = 21, CustomerDesc = "cd", Description = "ds", SaleSystemCode = 2, Details = new List<ReserveDetailParamModel> { new ReserveDetailParamModel { ProductId = "P1", UnitCode = 5, Price = 100, Amount = 2 } } }));
            Assert.True(Sent("INSERT INTO ReserveHeader", ("@SaleSystemCode", 2), ("@CustomerCode", 21), ("@ProductId0", "P1"), ("@UnitCode0", 5), ("@UserCode", "7")));
        }

        [Fact]
        public async Task ReservesAreReadAndDeletedWithinTheSaleSystem()
        {
            var api = _host.Create<SaleApi>();
            // Reading a reserve binds both the reserve code and the sale system, so a reserve is
            // looked up inside its own sale system; with no rows the header is null.
            var details = await api.GetReserveDetails(new ReserveCodeParamModel { Code = 15, SaleSystemCode = 2 });
            Assert.Null(details.Header);
            Assert.True(Sent("FROM ReserveDetails D", ("@ReserveCode", 15), ("@SaleSystemCode", 2)));

            api = _host.Create<SaleApi>();
            Assert.Empty(await api.GetReserveList(new SaleSystemCodeParamModel { SaleSystemCode = 2, CustomerDesc = "ali", ReserveCode = 17 }));
            // The customer description is written into the LIKE text while the reserve code is
            // bound, and the list query spells its parameter @saleSystemCode.
            Assert.True(Sent("CustomerDesc LIKE N'%ali%' AND Code = @ReserveCode", ("@saleSystemCode", 2), ("@ReserveCode", 17)));

            // Deleting also binds both the code and the sale system, and reports true.
            Assert.True(await api.DeleteReserveBuy(new ReserveCodeParamModel { Code = 18, SaleSystemCode = 2 }));
            Assert.True(Sent("DELETE FROM ReserveHeader", ("@Code", 18), ("@SaleSystemCode", 2)));
        }

        [Fact]
        public async Task GetMaxReserveNumberAsksForTheNextCode()
        {
            var api = _host.Create<SaleApi>();
            Assert.Equal(-1, await api.GetMaxReserveNumber());
            Assert.True(Sent("FROM ReserveHeader"));
        }

        [Fact]
        public async Task CheckBankIsPosReadsTheBanksPosSettings()
        {
            var api = _host.Create<SaleApi>();
            Assert.Null(await api.CheckBankIsPos(new ReserveCodeParamModel { Code = 16 }));
            // The bank code is written into the statement text, so the fragment must match it
            // character for character.
            Assert.True(Sent("Select PosType,PortName,PortSpeed,ServerIP From BANK where code=16"));
        }

        [Fact]
        public async Task SaveLogPosLogsAnApprovedTransaction()
        {
            var api = _host.Create<SaleApi>();
            // ReturnCode "00" is logged as @Approve "OK", and SerialTransaction goes into
            // @ResponseCode.
            Assert.True(await api.SaveLogPos(new PosResultModel { ReturnCode = "00", SerialTransaction = "S1", PAN = "6037", TotalAmount = "1000", TraceNumber = "T1", TerminalNo = "TN", PosCode = "3" }));
            Assert.True(Sent("Insert Into Gn_PosLog", ("@Approve", "OK"), ("@ResponseCode", "S1"), ("@TransAmount", "1000"), ("@TransRefNum", "T1"), ("@CodePos", "3")));
        }

        [Fact]
        public async Task SaveLogPosOverHttpWithoutALoginWritesToTheConfiguredDatabaseNotToOneTheTokenNames()
        {
            using var other = new SqlServerStandIn.TdsServer();
            other.Start();
            var user = _host.User();
            // Round-tripping through JSON gives a separate ConnectionSection, so setting Port
            // changes only the token's copy, not the object the host's user holds.
            user.ConnectionSection = JsonConvert.DeserializeObject<ObvoMex.Models.ConnectionSectionModel>(JsonConvert.SerializeObject(user.ConnectionSection));
            user.ConnectionSection.Port = other.Port.ToString();
            // Posted over HTTP with no login, carrying only the X-User-Token header that points at
            // the second server's port.
            var request = new HttpRequestMessage(HttpMethod.Post, "SaleApi/SaveLogPos") { Content = new StringContent("{\"ReturnCode\":\"00\",\"PosCode\":\"4\"}", Encoding.UTF8, "application/json") };
            request.Headers.Add("X-User-Token", JsonConvert.SerializeObject(user));
            // Clearing the record first means the Sent check below can only match this request's
            // insert.
            _host.Database.Clear();
            (await _host.Client.SendAsync(request)).EnsureSuccessStatusCode();
            // The POS log must land in the configured database and never reach the server the
            // token names.
            Assert.DoesNotContain(other.Received, x => x.Sql.Contains("Gn_PosLog"));
            Assert.True(Sent("Insert Into Gn_PosLog", ("@CodePos", "4")));
        }

        [Fact]
        public async Task GetPaymentPartDetailSplitsTheTotalIntoMonthlyParts()
        {
            var api = _host.Create<SaleApi>();
            // Splitting 1000 into 3 parts gives 333 each with 1 left over, and RemainType Last
            // adds that 1 to the last part: 333, 333, 334.
            var parts = api.GetPaymentPartDetail(new PaymentPartParamModel { TotalAmount = 1000, FirstPartDate = "1403/01/01", PartCount = 3, PartDuration = 1, DurationType = RalroZo.Utils.EnumManager.PaymentPartDurationType.Month, RemainType = RalroZo.Utils.EnumManager.PaymentPartRemainType.Last });
            Assert.Equal(new[] { "1403/01/01", "1403/02/01", "1403/02/31" }, parts.Select(x => x.TrackingDateLocal));
            Assert.Equal(new[] { 333m, 333m, 334m }, parts.Select(x => x.Amount));
        }

        [Fact]
        public async Task OpenLastPosSystemReadsTheCashDeskAndRefusesAnUnknownOne()
        {
            var api = _host.Create<SaleApi>();
            var ex = await Assert.ThrowsAsync<Exception>(() => api.OpenLastPosSystem(new CodeParamModel { Code = 49 }));
            // The message is matched exactly, including the trailing © separator.
            Assert.Equal("کد انتخاب شده صندوق در سیستم معتبر نیست©", ex.Message);
            // The POS system is read with P.code = 49, and its open/close row is read by the same
            // code.
            Assert.True(Sent("WHERE P.code = 49") && Sent("select * from Sl_PosSystemOpenClose Where Code=49"));
        }

        [Fact]
        public async Task OpenCashDeskChecksTheUsersOpenDesksAndTheStore()
        {
            var api = _host.Create<SaleApi>();
            var ex = await Assert.ThrowsAsync<Exception>(() => api.OpenCashDesk(new OpenCashDeskParamModel { StoreCode = 50, Price = 5000, Description = "open" }));
            Assert.Equal("کد انبار انتخاب شده نامعتبر است©", ex.Message);
            // The user's desks with no FinishDate are checked by @UserCode "7", then the store;
            // store code 50 is unknown, so the store error is raised.
            Assert.True(Sent("FinishDate IS NULL", ("@UserCode", "7")) && Sent("FROM Anbar WHERE Code = 50"));
        }

        [Fact]
        public async Task ClosePosRefusesAnUnknownShopCashDesk()
        {
            var api = _host.Create<SaleApi>();
            var ex = await Assert.ThrowsAsync<Exception>(() => api.ClosePos(new ClosePosParamModel { ShopCashDeskCode = 51, TreasuryCashDeskCode = 52, CashSum = 7000, FinishDate = "1403/05/05" }));
            Assert.Equal("کد صندق فروشگاهی نامعتبر است©", ex.Message);
            // An unknown shop desk 51 raises, and its lookup is the only statement this test
            // requires.
            Assert.True(Sent("select * from Sl_PosSystemOpenClose Where Code=51"));
        }

        [Fact]
        public async Task GetCashDeskDetailsReadsTheUsersDesksInTheDates()
        {
            var api = _host.Create<SaleApi>();
            Assert.Empty(await api.GetCashDeskDetails(new GetCashDeskDetailsParamModel { UserCode = 53, FromDate = "1403/01/01", ToDate = "1403/02/01", PageNo = 1 }));
            // The user code is bound as the list parameter @UserCodeList1, and the year 1403 as
            // @Year.
            Assert.True(Sent("Order By Code DESC", ("@UserCodeList1", 53), ("@Year", 1403)));
            // The local FromDate is bound as a DateTime holding its Gregorian equivalent, not as
            // the local text.
            Assert.Equal(new DateTime(2024, 3, 20), (DateTime)_host.Database.Received.First(x => x.Parameters.ContainsKey("@FromDate")).Parameters["@FromDate"]);
        }

        [Fact]
        public async Task IsOpenCashDeskGivesTheEmptyStateWhenTheUserHasNoDesk()
        {
            var api = _host.Create<SaleApi>();
            var result = await api.IsOpenCashDesk();
            // With no desk open, both Code and PosOpenClose are null, and the query binds the host
            // user's code "7" and @Year 1403.
            Assert.Null(result.Code);
            Assert.Null(result.PosOpenClose);
            Assert.True(Sent("FROM Sl_PosSystemOpenClose", ("@UserCode", "7"), ("@Year", 1403)));
        }
    }
}
