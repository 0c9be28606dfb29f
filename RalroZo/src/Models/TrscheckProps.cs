/*
 * Data for the object held in TrsDocumentArtiklDto.CheckIn: number, amount, three nullable dates,
 * contact text fields and a CorrespondentDto that is created empty. Code starts at -1.
 */
using System;

namespace RalroZo.Models
{
    public class TrscheckProps
    {
        public long Code { get; set; } = -1;
        public string NameTarafhEtc { get; set; }
        /// <summary>
        /// This is nullable, so an unset state reads as null rather than 0.
        /// </summary>
        public int? LastState { get; set; }
        public string CheckNo { get; set; }
        public string TelEtc { get; set; }
        public string AddressEtc { get; set; }
        public string Summery { get; set; }
        public string NameBankCheck { get; set; }

        public decimal Mablagh { get; set; }

        public DateTime? RegDate { get; set; }
        public DateTime? DateSarResid { get; set; }
        public DateTime? DateVsol { get; set; }

        public int CheckType { get; set; }

        public CorrespondentDto Tarafhesab { get; set; } = new CorrespondentDto();
    }
}
