/*
 * Two shapes of cash-desk data. CashDeskParamModel carries what a client sends, with codes only.
 * CashDeskModel repeats those fields and adds display names for the currency, tafsil group, tafsil
 * currency and tafsil, plus two row-metadata fields.
 */
using System.Collections.Generic;
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

using System.Data.SqlClient;
using Microsoft.Extensions.Logging;

namespace RalroZo.Models
{
    public class CashDeskParamModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The type, currency, tafsil and moain links are nullable, so a desk can be sent without
        /// them.
        /// </summary>
        public long? CashDeskType { get; set; }
        public long? CurrencyCode { get; set; }
        public long? TafsilCode { get; set; }
        public long? TafsilGroupCode { get; set; }
        public long? TafsilCurrencyCode { get; set; }
        public string Summery { get; set; }
        public bool Active { get; set; }
        public long? CashDeskMoainCode { get; set; }
        public long? CashMoainCode { get; set; }
        public long? GuaranteeMoainCode { get; set; }
        public bool IsAllUserCredit { get; set; }

        /// <summary>
        /// Both Users lists start empty, so an instance where nothing sets Users has an empty list
        /// rather than null.
        /// </summary>
        public List<CodeNameViewModel> Users { get; set; } = new List<CodeNameViewModel>();
    }

    /// <summary>
    /// The fields are repeated here rather than inherited from CashDeskParamModel.
    /// </summary>
    public class CashDeskModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public long? CashDeskType { get; set; }
        public string CurrencyName { get; set; }
        public long? CurrencyCode { get; set; }
        public long? TafsilCode { get; set; }
        public long? TafsilGroupCode { get; set; }
        public string TafsilGroupName { get; set; }
        public long? TafsilCurrencyCode { get; set; }
        public string TafsilCurrencyName { get; set; }
        public string TafsilName { get; set; }
        public string Summery { get; set; }
        public bool Active { get; set; }
        public long? CashDeskMoainCode { get; set; }
        public long? CashMoainCode { get; set; }
        public long? GuaranteeMoainCode { get; set; }
        public bool IsAllUserCredit { get; set; }
        public int __RowNo_ { get; set; }
        public long __RC { get; set; }

        public List<CodeNameViewModel> Users { get; set; } = new List<CodeNameViewModel>();
    }
}
