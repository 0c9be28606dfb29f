/*
 * Data for the object held in TrsDocumentArtiklDto.CheckOut: amount, number, nullable dates, a
 * flag and text. Code starts at -1, and the nested TrsDasteCheck and CorrespondentDto are created
 * empty.
 */
using System;

namespace RalroZo.Models
{
    public class TrscheckOut
    {
        public decimal Mablagh { get; set; }
        public long Code { get; set; } = -1;
        public TrsDasteCheck DasteCheck { get; set; } = new TrsDasteCheck();
        public string CheckNo { get; set; }

        public bool HavalehKard { get; set; }

        public string Summery { get; set; }
        public string SummeryCheck { get; set; }


        public DateTime? RegDate { get; set; }
        public DateTime? DateVsol { get; set; }

        public int CheckType { get; set; }

        public CorrespondentDto Tarafhesab { get; set; } = new CorrespondentDto();
    }
}
