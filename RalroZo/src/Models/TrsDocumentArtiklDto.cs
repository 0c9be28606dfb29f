/*
 * One line of a TrsDocument, holding amounts, tracking text, an operation type from
 * EnumManager.TrsOperationType, and the related bank, cash desk, counterparty, cost or income,
 * currency, TrsDasteCheck, CheckIn, CheckOut and two AccountHs objects. Every reference property
 * is set to a fresh instance, so a new line never holds nulls there.
 */
using RalroZo.Utils;

namespace RalroZo.Models
{
    public class TrsDocumentArtiklDto
    {
        /// <summary>
        /// A new line gets its own empty TrsDocument instead of a link to a parent. Creating it
        /// does not recurse, because the new TrsDocument's detail list starts empty.
        /// </summary>
        public TrsDocument TrsDocument { get; set; } = new TrsDocument();
        public long CodemabnaRiz { get; set; } = -1;

        public long CodeRiz { get; set; }
        public long CodeLinkRiz { get; set; }


        public decimal Mablagh { get; set; }

        public decimal CurrencyMablagh { get; set; }

        public long CodeStateCheque { get; set; }

        public string CodeTracking { get; set; }

        public string DateTracking { get; set; }
        public string Summery { get; set; }

        public EnumManager.TrsOperationType NoeAmaliyat { get; set; }

        public long Trs_Type { get; set; }

        public string TelEtc { get; set; }

        public long CheckType { get; set; }

        public BankDto Bakninfo { get; set; } = new BankDto();

        public CashDeskDto CashInfo { get; set; } = new CashDeskDto();

        public CorrespondentDto TarafHesab { get; set; } = new CorrespondentDto();

        public TrsCostIncome CostIncome { get; set; } = new TrsCostIncome();

        public CurrencyModel Currency { get; set; } = new CurrencyModel();

        public TrsDasteCheck DasteCheck { get; set; } =
            new TrsDasteCheck();

        public TrscheckProps CheckIn { get; set; } = new TrscheckProps();

        public TrscheckOut CheckOut { get; set; } = new TrscheckOut();

        /// <summary>
        /// ToAccountHs and FromAccountHs are two separate instances, so changing one does not
        /// affect the other.
        /// </summary>
        public AccountHs ToAccountHs { get; set; } = new AccountHs();

        public AccountHs FromAccountHs { get; set; } = new AccountHs();
        public bool HasLink { get; set; }
    }
}
