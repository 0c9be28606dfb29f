/*
 * Holds one line of an accounting document: the moain account, three HsTafsil slots, debit and
 * credit amounts with their currency fields, and tracking data. Clear puts the line back into an
 * empty state.
 */
using System.Collections.Generic;
using static RalroZo.Utils.ConstManager;
using Utils;

namespace RalroZo.Models
{
    public class HsArtikle
    {
        public long? Code { get; set; }
        public long Sanad_No { get; set; }
        public int SalMali { get; set; }
        public MoainDto Moain { get; set; } = new MoainDto();
        public HsTafsil Tafsil { get; set; } = new HsTafsil();
        public HsTafsil CostCenter { get; set; } = new HsTafsil();
        public HsTafsil Project { get; set; } = new HsTafsil();
        public decimal Bastankar { get; set; }
        public decimal Badahkar { get; set; }
        /// <summary>
        /// Starts as LoginInfo.BaseCurrencyCode, but Clear sets it to -1 rather than back to this
        /// default.
        /// </summary>
        public long CodeArz { get; set; } = LoginInfo.BaseCurrencyCode;
        public decimal? DebitCurrency { get; set; }
        public decimal? CreditCurrency { get; set; }
        public string CodeTracking { get; set; }
        public string DateTracking { get; set; }
        public string Summery { get; set; }
        public int Radif { get; set; }
        public string SerialCheque { get; set; }
        public string ReferenceTbl { get; set; }
        public string ReferenceKey { get; set; }
        public decimal CurrencyRate { get; set; } = 1;
        public List<HsTafsil> Tafsils { get; set; } = new List<HsTafsil>();
        public string CurrencyName { get; set; }
        public int CurrencyDecimalCount { get; set; }
        public int DecimalCount { get; set; }
        /// <summary>
        /// Writes -1 into the codes and Radif, zero into the amounts, empty strings into the text
        /// fields and 1 into CurrencyRate. It changes Code on the existing Moain, Tafsil,
        /// CostCenter and Project objects in place, so any other holder of those objects sees the
        /// change. Tafsils, CurrencyName and both decimal counts are left as they were.
        /// </summary>
        public void Clear()
        {
            Code = -1;
            Sanad_No = -1;
            SalMali = -1;
            Moain.Code = -1;
            Tafsil.Code = -1;
            CostCenter.Code = -1;
            Project.Code = -1;
            Bastankar = 0;
            Badahkar = 0;
            DebitCurrency = 0;
            CreditCurrency = 0;
            CodeTracking = "";
            DateTracking = "";
            Summery = "";
            Radif = -1;
            SerialCheque = "";
            CodeArz = -1;
            CurrencyRate = 1;
        }
    }
}
