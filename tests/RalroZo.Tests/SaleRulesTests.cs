/*
 * Exercises SaleApi through the shared ProgramHost fixture: each test builds the api with Create,
 * calls one operation, then checks the returned value, the exception message, or the SQL text the
 * host's database received. The user passed to Create also decides which user and lock serial
 * StaticManager.DocumentManager works with, so the order of Create calls matters in the lock
 * tests. Locks live in the static DocumentManager and are shared by every test in the "Program"
 * collection, so each lock test clears its sessions in a finally block. Refusals are compared with
 * ErrorManager messages followed by the "©" mark the api appends.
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
    /// The rules the sale jobs rest on: document locks, totals and discounts, and the store checks
    /// that refuse a document.
    /// </summary>
    [Collection("Program")]
    public class SaleRulesTests
    {
        private readonly ProgramHost _host;

        public SaleRulesTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Every run of whitespace in each received SQL text is collapsed to one space before the
        /// substring check, so a multi-line query matches a one-line fragment; "Where\n   Fc.Code"
        /// becomes "Where Fc.Code".
        /// </summary>
        private bool Sent(string sql) =>
            _host.Database.Received.Any(x => System.Text.RegularExpressions.Regex.Replace(x.Sql, @"\s+", " ").Contains(sql));

        [Fact]
        public async Task ADocumentLockedInTheSameCompanyNamesItsUserUntilTheLockIsRemoved()
        {
            var api = _host.Create<SaleApi>();
            // A lock held by a different session in the same company, so CheckLock must report its
            // holder.
            StaticManager.DocumentManager.AddLock("other-session", "TAn_SanadWeb", "301", "bob");
            try
            {
                // CheckLock returns an empty string here too, so the holder can only be seen in
                // the SQL it sends, which is why the next assertion looks at Received.
                Assert.Equal("", await api.CheckLock(new CodeParamModel { Code = 301 }));
                Assert.True(Sent("UserName = ") && Sent("bob"));

                StaticManager.DocumentManager.RemoveLock("other-session", "TAn_SanadWeb", "301");
                // Emptying the received list makes the next assertion see only the SQL of the
                // CheckLock call made after the lock was removed.
                _host.Database.Clear();
                Assert.Equal("", await api.CheckLock(new CodeParamModel { Code = 301 }));
                Assert.DoesNotContain(_host.Database.Received, x => x.Sql.Contains("bob"));
            }
            finally { StaticManager.DocumentManager.ClearLocks("other-session"); }
        }

        [Fact]
        public async Task LocksOfAnotherCompanyAndClearedSessionsAreNotSeen()
        {
            // Creating an api for a user with a different LockSerial makes the lock added next
            // belong to that other company.
            var other = _host.User();
            other.LockSerial = "999999";
            _host.Create<SaleApi>(other);
            StaticManager.DocumentManager.AddLock("s-other", "TAn_SanadWeb", "302", "carol");
            try
            {
                // Creating the api again for the default user switches back to the first company,
                // where that lock must not be visible.
                var api = _host.Create<SaleApi>();
                Assert.Null(StaticManager.DocumentManager.HasLock("TAn_SanadWeb", "302"));
                Assert.Equal("", await api.CheckLock(new CodeParamModel { Code = 302 }));
                Assert.Empty(_host.Database.Received.Where(x => x.Sql.Contains("carol")));

                // A lock in the current company disappears once its session is cleared.
                StaticManager.DocumentManager.AddLock("s-same", "TAn_SanadWeb", "302", "dave");
                StaticManager.DocumentManager.ClearLocks("s-same");
                Assert.Null(StaticManager.DocumentManager.HasLock("TAn_SanadWeb", "302"));
            }
            finally { StaticManager.DocumentManager.ClearLocks("s-other"); StaticManager.DocumentManager.ClearLocks("s-same"); }
        }

        [Fact]
        public void ANewDocumentIsNeverLockedAndAUserWithoutSerialMustSignInAgain()
        {
            _host.Create<SaleApi>();
            // Code "-1" is a new document: HasLock still returns an object, but with a null
            // UserName.
            Assert.Null(StaticManager.DocumentManager.HasLock("TAn_SanadWeb", "-1").UserName);

            var user = _host.User();
            // With an empty LockSerial, HasLock throws the re-login error instead of answering.
            user.LockSerial = "";
            _host.Create<SaleApi>(user);
            var ex = Assert.Throws<Exception>(() => StaticManager.DocumentManager.HasLock("TAn_SanadWeb", "303"));
            Assert.Equal(ErrorManager.GetInstance().UserIdNotAvailablePleaseLoginAgain.Message, ex.Message);
        }

        [Fact]
        public void PaymentPartsPutTheRoundingAndRemainderOnOnePart()
        {
            var api = _host.Create<SaleApi>();
            // The amounts must add up to exactly 1000: the two later parts are 328 each, and
            // RemainType.First puts the remainder on the first part, 1000 − 656 = 344. The dates
            // step 10 days from 1403/01/01 in the Persian calendar.
            var first = api.GetPaymentPartDetail(new PaymentPartParamModel { TotalAmount = 1000, FirstPartDate = "1403/01/01", PartCount = 3, PartDuration = 10, DurationType = EnumManager.PaymentPartDurationType.Day, RoundAmount = 5, RemainType = EnumManager.PaymentPartRemainType.First });
            Assert.Equal(new[] { 344m, 328m, 328m }, first.Select(x => x.Amount));
            Assert.Equal(new[] { "1403/01/01", "1403/01/11", "1403/01/21" }, first.Select(x => x.TrackingDateLocal));
            Assert.Equal(1000m, first.Sum(x => x.Amount));
        }

        [Fact]
        public async Task ADiscountWithMoreDecimalsThanTheCurrencyIsRefused()
        {
            var user = _host.User();
            user.BaseCurrencyDecimalCount = 2;
            var api = _host.Create<SaleApi>(user);
            // A discount of 12.345 has three decimals but the currency allows 2, so the row is
            // refused and the product id is formatted into the message.
            var ex = await Assert.ThrowsAsync<Exception>(() => api.UpdateFactor(Factor(new SaleDocumentArticleModel { ProductId = "P1", UnitCode = 5, Amount = 1, SumPrice = 100, Discount = 12.345m })));
            Assert.Equal(string.Format(ErrorManager.GetInstance().Format_DiscountIRowOfProduct_Incorrect.Message, "P1") + "©", ex.Message);
        }

        [Fact]
        public async Task ARowWithoutProductIsRefused()
        {
            var api = _host.Create<SaleApi>();
            var ex = await Assert.ThrowsAsync<Exception>(() => api.UpdateFactor(Factor(new SaleDocumentArticleModel { UnitCode = 5, Amount = 1, SumPrice = 100 })));
            // The 1 formatted into the message is the position of the only row, counted from one.
            Assert.Equal(string.Format(ErrorManager.GetInstance().Format_Row_ProductIdNotEnteredCorrectly.Message, 1) + "©", ex.Message);
        }

        [Fact]
        public async Task TakingBackCertaintyChecksRialControlledDocuments()
        {
            var api = _host.Create<SaleApi>();
            // State false with serials 31 and 32 must issue the query limited to the default
            // user's year 1403 and those codes.
            var result = await api.ChangeDocumentState(new ChangeDocumentStateParamModel { FactorSerials = new List<long> { 31, 32 }, State = false });
            Assert.True(result.Result);
            Assert.True(Sent("Where Fc.IsSanadUpdated = 1 AND Fc.SalMali = 1403 AND Ft.StateMojodi = 1 AND Fc.Code IN (31,32)"));

            api = _host.Create<SaleApi>();
            // An empty serial list is refused. StartsWith is used because the message may go on
            // after the mark.
            var ex = await Assert.ThrowsAsync<Exception>(() => api.ChangeDocumentState(new ChangeDocumentStateParamModel { FactorSerials = new List<long>(), State = true }));
            Assert.StartsWith(ErrorManager.GetInstance().NoDocumentSelectedForOperation.Message + "©", ex.Message);
        }

        [Fact]
        public async Task ACashDeskNeedsAStoreAndAReturnNeedsAnOpenCashDesk()
        {
            var api = _host.Create<SaleApi>();
            // Store code 0 counts as no store and is refused before any SQL on
            // Sl_PosSystemOpenClose is sent.
            var ex = await Assert.ThrowsAsync<Exception>(() => api.OpenCashDesk(new OpenCashDeskParamModel { StoreCode = 0, Price = 100 }));
            Assert.Equal(ErrorManager.GetInstance().StoreNotSelected.Message + "©", ex.Message);
            Assert.False(Sent("Sl_PosSystemOpenClose"));

            api = _host.Create<SaleApi>();
            // Nothing is open in the host's database for this user, so a return factor is refused
            // with NoOpenPOS.
            ex = await Assert.ThrowsAsync<Exception>(() => api.InsertReturnFactor(new ReturnFactorParamModel { FactorSerial = 40, DocumentTypeCode = 12, ReturnProduct = new List<CalculateFactorPriceModel>() }));
            Assert.Equal(ErrorManager.GetInstance().NoOpenPOS.Message + "©", ex.Message);
        }

        [Fact]
        public async Task StoreDocumentsWithoutRowsAreRefused()
        {
            var api = _host.Create<SaleApi>();
            // An inventory save with an empty row list throws.
            var ex = await Assert.ThrowsAsync<Exception>(() => api.SaveProductFirstInventory(new ProductFirstInventoryListParamModel { ProductId = "P1", ProductInventory = new List<ProductFirstInventoryParamModel>() }));
            Assert.Equal(ErrorManager.GetInstance().ThereIsNoRecordForRecordingInformation.Message + "©", ex.Message);

            api = _host.Create<SaleApi>();
            // An empty barcode list does not throw; it returns Result false with exactly one error
            // message.
            var result = await api.InsertTempBarcode(new PrintBarcodeParamModel { Product = new List<PrintBarcodeModel>() });
            Assert.False(result.Result);
            Assert.Equal(ErrorManager.GetInstance().NoProductImported.Message, result.ErrorMessage.Single());
        }

        /// <summary>
        /// Builds a factor with a fixed header, the one given row and no Trs rows, so each test
        /// only changes the row.
        /// </summary>
        private static FactorParamModel Factor(SaleDocumentArticleModel article) => new FactorParamModel
        {
            Header = new SaleDocumentHeaderParamModel { FactorSerial = 60, FactorDatePersian = "1403/02/02", DocumentTypeCode = 11, CustomerCode = 21, StoreCode = 31, CurrencyCode = 1 },
            Artikles = new List<SaleDocumentArticleModel> { article },
            TrsArtikles = new List<TrsDocumentArticleParamModel>()
        };
    }
}
