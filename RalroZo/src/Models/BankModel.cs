/*
 * Carries bank records. BankParamModel holds the editable fields, which are account codes, a
 * parent code and POS connection settings. BankModel extends it with display names for those codes
 * plus __RowNo_ and __RC. BankAccountFilterParamModel adds an optional Bank flag to the shared
 * combo filter.
 */
using RalroZo.Utils;

namespace RalroZo.Models
{
    public class BankParamModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public long? TafsilGroupCode { get; set; }
        public long? TafsilCode { get; set; }
        public string Address { get; set; }
        public int PosType { get; set; }
        public string PortName { get; set; }
        public long? PortSpeed { get; set; }
        public long? CashMoainCode { get; set; }
        public long? DuringChequeMoainCode { get; set; }
        public long? PayableMoainCode { get; set; }
        public long? GuaranteeMoainCode { get; set; }
        public long? ParentCode { get; set; }
        /// <summary>
        /// The default is read from ConstManager.LoginInfo each time an instance is constructed, so
        /// login info must be available before any BankParamModel or BankModel is created. Later
        /// changes to it don't update existing objects.
        /// </summary>
        public long? TafsilCurrencyCode { get; set; } = ConstManager.LoginInfo.BaseCurrencyCode;
        public string Summery { get; set; }
        public string ServerIp { get; set; }
        public string PosIpAddress { get; set; }
        public string SerialNo { get; set; }
        public string TerminalId { get; set; }
        public string AcceptorId { get; set; }
    }

    public class BankModel: BankParamModel
    {
        public string TafsilName { get; set; }
        public string TafsilGroupName { get; set; }
        public string CashMoainName { get; set; }
        public string PayableMoainName { get; set; }
        public string DuringChequeMoainName { get; set; }
        public string GuaranteeMoainName { get; set; }
        public string PosTypeName { get; set; }
        public string ParentName { get; set; }
        public string PosKey { get; set; }
        /// <summary>
        /// This defaults the same way, from the login's base currency name. A new BankModel
        /// therefore shows the name and code of the same currency until either is overwritten.
        /// </summary>
        public string TafsilCurrencyName { get; set; } = ConstManager.LoginInfo.BaseCurrencyName;

        public int? __RowNo_ { get; set; }
        public long? __RC { get; set; }
    }

    public class BankAccountFilterParamModel : FilterComboParamModel
    {
        /// <summary>
        /// Nullable so the filter can leave it unset. Null is also the type's default, so the
        /// initializer changes nothing.
        /// </summary>
        public bool? Bank { get; set; } = null;

    }
}
