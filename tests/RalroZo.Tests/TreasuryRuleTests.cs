/*
 * Checks the refusals TreasuryApi raises for invalid cheque operations, treasury, fund and
 * transfer documents. Each test feeds bad input, captures the thrown message with Refusal, and
 * compares it to an ErrorManager message or a fixed Persian text followed by ©. Where a refusal
 * depends on a lookup, the test also finds that lookup in _host.Database.Received to show which
 * code was checked. Every looked-up bank, cash desk, operation or moain comes back empty and so
 * counts as missing. Most calls use a fresh TreasuryApi from the shared host.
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
    /// The rules the treasury jobs rest on: a cheque's state changes, a document refused with its message, a transfer's accounts.
    /// </summary>
    [Collection("Program")]
    public class TreasuryRuleTests
    {
        private readonly ProgramHost _host;

        public TreasuryRuleTests(ProgramHost host) => _host = host;

        private static ErrorManager Errors => ErrorManager.GetInstance();

        /// <summary>
        /// Requires the action to throw an exception of any type, derived types included, and
        /// returns its message for an exact comparison.
        /// </summary>
        private static async Task<string> Refusal(Func<Task> action) => (await Assert.ThrowsAnyAsync<Exception>(action)).Message;

        /// <summary>
        /// A single cash-desk receive article; the date is the only thing the fiscal-year test
        /// varies.
        /// </summary>
        private static PayReceiveParamModel CashReceive(string date) => new PayReceiveParamModel
        {
            Date = date, Summery = "sum", Code = 0,
            TrsArtikles = new List<PayReceiveArticleParamModel> { new PayReceiveArticleParamModel { TrsType = 0, TrsOperationType = EnumManager.TrsOperationType.Receive, CashDeskCode = 31, CustomerCode = 32, Price = 1500 } }
        };

        [Fact]
        public async Task AChequeMovedToAMissingBankOrCashDeskIsRefused()
        {
            var toBank = new ChequeOperationParamModel { ArticleCode = 91, Date = "1403/02/10", BankCode = 6, CashDeskCode = 5, OperationType = EnumManager.TrsOperationType.ChequeToBankDirect };
            // A direct deposit names both a bank and a cash desk, yet the bank error is what comes
            // back. The bank lookup must have been sent with code 6.
            Assert.Equal(Errors.BankNotEnteredCorrectly.Message + "©", await Refusal(() => _host.Create<TreasuryApi>().InsertChequeOperation(toBank)));
            Assert.Equal(6L, _host.Database.Received.First(x => (x.Sql ?? "").Contains("WHERE B1.Code=@Code")).Parameters["@Code"]);
            var transfer = new ChequeOperationParamModel { ArticleCode = 91, Date = "1403/02/10", BankCode = 6, OperationType = EnumManager.TrsOperationType.ChequeToBankTransfer };
            Assert.Equal(Errors.BankNotEnteredCorrectly.Message + "©", await Refusal(() => _host.Create<TreasuryApi>().InsertChequeOperation(transfer)));
            // A cheque returned to a cash desk names no bank, so here the cash desk check is the
            // one that fails.
            var back = new ChequeOperationParamModel { ArticleCode = 91, Date = "1403/02/10", CashDeskCode = 5, OperationType = EnumManager.TrsOperationType.ChequeToCashDeskBack };
            Assert.Equal(Errors.CashDeskNotEnteredCorrectly.Message + "©", await Refusal(() => _host.Create<TreasuryApi>().InsertChequeOperation(back)));
        }

        [Fact]
        public async Task AChequesLastOperationIsDeletedOnlyWhenOneWasRecorded()
        {
            var api = _host.Create<TreasuryApi>();
            // Document 77 is passed as @TrsCode to a statement filtering on CodeSanads<>@TrsCode.
            // Finding no operation there is refused.
            Assert.Equal(Errors.NoOperationalRegisteredForTreasuryDocument.Message + "©", await Refusal(() => api.DeleteChequeLastOperation(new TrsDocumentSerialParamModel { Code = 77 })));
            Assert.Equal(77L, _host.Database.Received.First(x => (x.Sql ?? "").Contains("WHERE CodeSanads<>@TrsCode")).Parameters["@TrsCode"]);
        }

        [Fact]
        public async Task ATreasuryDocumentWithoutArticlesOrSelectionIsRefused()
        {
            var empty = CashReceive("1403/02/10");
            empty.TrsArtikles.Clear();
            // An empty article list and an empty code list are each refused with their own
            // message.
            Assert.Equal(Errors.TreasuryDetailsNotEntered.Message + "©", await Refusal(() => _host.Create<TreasuryApi>().InsertPayReceive(empty)));
            var none = new TrsDocumentSerialListParamModel { CodeList = new List<long>() };
            Assert.Equal(Errors.NoDocumentSelectedToDelete.Message + "©", await Refusal(() => _host.Create<TreasuryApi>().DeletePayReceive(none)));
        }

        [Fact]
        public async Task ATreasuryDocumentOutsideTheOpenFiscalYearIsRefused()
        {
            var user = _host.YearUser();
            // The year user's open year does not contain 1404/02/10, so that date is refused.
            Assert.Equal(Errors.DocumentDateNotInFiscalYear.Message + "©", await Refusal(() => _host.Create<TreasuryApi>(user).InsertPayReceive(CashReceive("1404/02/10"))));
            var noYear = _host.User();
            // A user whose CurrentYear is 0 is refused for an invalid fiscal year, even with a
            // date inside 1403.
            noYear.CurrentYear = 0;
            Assert.Equal(Errors.FiscalYearInvalid.Message + "©", await Refusal(() => _host.Create<TreasuryApi>(noYear).InsertPayReceive(CashReceive("1403/02/10"))));
        }

        [Fact]
        public async Task AFundDocumentMakesItsAccountingDocumentOnlyWhenConfirmedAndDeletesOnlyAnExistingOne()
        {
            var serial = new FundDocumentSerialParamModel { Code = 44 };
            // Document 44 reads back no rows, so it is treated as unconfirmed and the message
            // names its number. That read has 44 written into its SQL.
            Assert.Equal("سند تنخواه با شماره 44 تایید نشده است امکان ثبت سند حسابداری وجود ندارد©", await Refusal(() => _host.Create<TreasuryApi>().SaveFundAccDocument(serial)));
            Assert.Contains(_host.Database.Received, x => (x.Sql ?? "").Contains("Khz_SanadTankhah") && (x.Sql ?? "").Contains("WHERE Code = 44"));
            var list = new FundDocumentSerialListParamModel { CodeList = new List<long> { 44 } };
            // The expected text has its Arabic ye replaced by the Persian one, so the method must
            // report the message in Persian letters.
            Assert.Equal("سريال سند وارد شده داراي سند حسابداري نمي باشد©".Replace('ي', 'ی'), await Refusal(() => _host.Create<TreasuryApi>().DeleteAccFundDocument(list)));
            Assert.Contains(_host.Database.Received, x => (x.Sql ?? "").Contains("not CodeHs_sanad IS NULL") && (x.Sql ?? "").Contains("Code IN(44"));
        }

        [Fact]
        public async Task AFundDocumentRowNeedsItsTrackingDateAndAnActiveMoain()
        {
            var model = new FundDocumentParamModel
            {
                Header = new FundDocumentHeaderParamModel { FunderCode = 8, DocumentNumber = 3, DocumentDateLocal = "1403/02/10", Summery = "fund" },
                Articles = new List<FundDocumentArticleParamModel> { new FundDocumentArticleParamModel { MoainCode = 5, Price = 900, Summery = "row" } }
            };
            // Row numbers in these messages count from 1. The missing tracking date is reported
            // while the moain is still unchecked.
            Assert.Equal("ردیف 1 تاریخ پیگیری وارد نشده است©", await Refusal(() => _host.Create<TreasuryApi>().SaveFundDocument(model)));
            model.Articles[0].TrackingDateLocal = "1403/02/11";
            // Once the row has a tracking date, moain 5 is looked up among active moains, and the
            // empty answer makes it invalid.
            Assert.Equal("ردیف 1 کد معین نامعتبر©", await Refusal(() => _host.Create<TreasuryApi>().SaveFundDocument(model)));
            Assert.Equal(5L, _host.Database.Received.First(x => (x.Sql ?? "").Contains("FROM TblMoain WHERE IsActive = 1")).Parameters["@MoainCode"]);
        }

        /// <summary>
        /// Each case pairs a transfer with the message it must raise. The cases are a destination
        /// without a source, a source without a destination, two sources, two destinations, and the
        /// same cash desk or bank on both sides.
        /// </summary>
        public static IEnumerable<object[]> BadTransfers() => new[]
        {
            new object[] { new TransferDocumentParamModel { ToBankCode = 6 }, Errors.CashDeskOrTransmitterBankNotEntered.Message },
            new object[] { new TransferDocumentParamModel { FromCashDeskCode = 5 }, Errors.CashDeskOrTransceiverBankNotEntered.Message },
            new object[] { new TransferDocumentParamModel { FromCashDeskCode = 5, FromBankCode = 6, ToBankCode = 7 }, Errors.CashDeskOrBankCantTransmitterSameTime.Message },
            new object[] { new TransferDocumentParamModel { FromCashDeskCode = 5, ToCashDeskCode = 4, ToBankCode = 7 }, Errors.CashDeskOrBankCantTransceiverSameTime.Message },
            new object[] { new TransferDocumentParamModel { FromCashDeskCode = 5, ToCashDeskCode = 5 }, Errors.SourceAndDestinationAccountsCantBeTheSame.Message },
            new object[] { new TransferDocumentParamModel { FromBankCode = 6, ToBankCode = 6 }, Errors.SourceAndDestinationAccountsCantBeTheSame.Message },
        };

        [Theory]
        [MemberData(nameof(BadTransfers))]
        public async Task ATransferNeedsOneSourceAndOneOtherDestination(TransferDocumentParamModel transfer, string message)
        {
            // Price and date are filled in so that the accounts alone decide the refusal.
            transfer.Price = 2500;
            transfer.TrsDocumentDateLocal = "1403/02/10";
            Assert.Equal(message + "©", await Refusal(() => _host.Create<TreasuryApi>().InsertTransferCashBank(transfer)));
            // For a refused transfer, no statement naming Khz_Sandogh or Trs_SanadS may appear
            // among those received.
            Assert.DoesNotContain(_host.Database.Received, x => (x.Sql ?? "").Contains("Khz_Sandogh") || (x.Sql ?? "").Contains("Trs_SanadS"));
        }
    }
}
