/*
 * Models an accounting document header with its lines and attachments, totals the lines' debit and
 * credit, and asks the database for the next free numbers in a fiscal year. Setting Doc_DateM also
 * refreshes DocumentDateLocal. The three GetNew methods read SalMali, and the daily one also reads
 * Doc_DateM, so those should be set before calling them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utils;
using static RalroZo.Utils.ConstManager;

namespace RalroZo.Models
{
    public class HsDocument
    {
        public long Code { get; set; } = -1;
        public long AutoCode { get; set; } = -1;
        private DateTime _Doc_DateM = DateTime.Now;
        /// <summary>
        /// The setter keeps DocumentDateLocal in step through GetSystemDate; assigning
        /// DocumentDateLocal directly does not change this date.
        /// </summary>
        public DateTime Doc_DateM
        {
            get
            {
                return _Doc_DateM;
            }
            set
            {
                _Doc_DateM = value;
                DocumentDateLocal = value.GetSystemDate();
            }
        }
        public DateTime Reg_DateM { get; set; } = DateTime.Now;
        public string Summery { get; set; } = "";
        public bool Gatee { get; set; } = false;
        public long SecondaryCode { get; set; } = -1;
        public long AtfCode { get; set; } = -1;
        public string SaderKonandeh { get; set; } = "";
        public string TaiidKonandeh { get; set; } = "";
        public string SystemSanad { get; set; } = "";
        public long CodeSanadType { get; set; } = 1;
        public string CodeSanadTypeName { get; set; } = "";
        public long CodeSanadState { get; set; } = 2;
        public long DailyCode { get; set; } = -1;
        public bool IsSanadUpdated { get; set; } = false;
        public long SalMali { get; set; } = LoginInfo.CurrentYear;
        public long CodeSanadMarja { get; set; } = -1;
        public long CodeOwnerShobeh { get; set; } = -1;
        public string DocumentDateLocal { get; set; } = DateTime.Now.GetSystemDate();
        public List<HsArtikle> Artikle { get; set; } = new List<HsArtikle>();
        public List<GnAttch> AttchFile { get; set; } = new List<GnAttch>();
        public long CodeSanadMain { get; set; } = -1;
        public long SalMaliMain { get; set; } = -1;
        public long CodeSanadStateMain { get; set; } = -1;
        public string NameSystemsanad { get; set; }
        /// <summary>
        /// The debit total comes from each line's Badahkar and the credit total from Bastankar.
        /// With no lines, both are zero.
        /// </summary>
        public decimal SumDebit => Artikle.Sum(Bs => Bs.Badahkar);
        public decimal SumCredit => Artikle.Sum(Bd => Bd.Bastankar);

        /// <summary>
        /// Returns the largest code stored for SalMali plus one. When the year has no rows, ISNULL
        /// turns the empty MAX into 0, so the result is 1; with codes 1 to 41 stored, it returns
        /// 42.
        /// </summary>
        public async Task<long> GetNewCodeAsync()
        {
            var sqlcommand = " SELECT ISNULL(MAX(code),0) + 1  FROM TblSanad WHERE SalMali = @Year";

            var newCode = (await DataAccess.GetSqlResultAsync(Utils.ConnectionManager.GetConnection(), sqlcommand, new { Year = this.SalMali })).ToLong(-1);

            return newCode;
        }

        public async Task<long> GetNewAtfCodeAsync()
        {
            var sqlcommand = " SELECT ISNULL(MAX(Atfcode),0) + 1  FROM TblSanad WHERE SalMali = @Year";

            var newCode = (await DataAccess.GetSqlResultAsync(Utils.ConnectionManager.GetConnection(), sqlcommand, new { Year = this.SalMali })).ToLong(-1);

            return newCode;
        }

        /// <summary>
        /// Numbers documents per day within the year. Only rows whose Doc_DateM falls on the same
        /// calendar date as this document count, with the time of day cut off on both sides; for
        /// example, two earlier documents that day give 3.
        /// </summary>
        public async Task<long> GetNewDailyCodeAsync()
        {
            var sqlcommand = " SELECT ISNULL(MAX(Dailycode),0) + 1  FROM TblSanad WHERE SalMali = @Year AND CAST(Doc_DateM AS date) = @DocDate";

            var newCode = (await DataAccess.GetSqlResultAsync(Utils.ConnectionManager.GetConnection(), sqlcommand, new { Year = SalMali, DocDate = this.Doc_DateM.Date })).ToLong(-1);

            return newCode;
        }
    }
}
