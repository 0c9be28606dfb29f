/*
 * Holds a login session's state: user, company, branch, currency, year range, language, expiry and
 * device details. LoginInfoModel is the base class. TGn_LoginInfo adds a password and a connection
 * section and builds SessionIdDll from them, TempLoginInfo adds a ServerIndex, and
 * LoginMultiSerial describes one per-serial expiry entry. A few members are computed from others:
 * the year date strings from StartSalMali and EndSalMali, IsLeftToRight from Language, and
 * RemainedExpireDays from ExpireDate and today's local date.
 */
using System;
using System.Collections.Generic;
using Utils;

namespace RalroZo.Models
{
    public class LoginInfoModel
    {
        public string SessionId { get; set; }
        public long BaseCurrencyCode { get; set; }
        public string BaseCurrencyName { get; set; }
        public int BaseCurrencyDecimalCount { get; set; }
        public long CurrentYear { get; set; }
        public string CurrentYearName { get; set; }
        /// <summary>
        /// Read from StartSalMali through GetSystemDate, and null when StartSalMali is null; the
        /// empty setter discards any assigned value, so writing the string never changes the date.
        /// </summary>
        public string CurrentYearFromDate { get => StartSalMali?.GetSystemDate(); set { } }
        /// <summary>
        /// Same rule as CurrentYearFromDate, read from EndSalMali.
        /// </summary>
        public string CurrentYearToDate { get => EndSalMali?.GetSystemDate(); set { } }
        public DateTime? StartSalMali { get; set; }
        public DateTime? EndSalMali { get; set; }
        public string LockSerial { get; set; }
        public string UserCode { get; set; }
        public string UserName { get; set; }
        public string EmailAddress { get; set; }
        public string MobileNo { get; set; }
        public bool IsAdminUser { get; set; }
        public long CorrespondenceCode { get; set; }
        public string CompanyName { get; set; }
        public long? BranchCode { get; set; }
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string BranchName { get; set; } = "";
        public long WebUserId { get; set; }
        public string ProductImageFolderPath { get; set; }
        public string UserImageFolderPath { get; set; }
        public string PersonImageFolderPath { get; set; }
        public string UserSignFolderPath { get; set; }
        public DeviceDetailsModel RegistrationSystem { get; set; }
        public bool HasCurrencySystem { get; set; }
        public bool HasSerialState { get; set; }
        public bool ForceChangePass { get; set; }
        public bool AccessCashDesk { get; set; }
        public bool AccessStore { get; set; }
        public string Language { get; set; }
        /// <summary>
        /// Any Language other than exactly "fa" or "ar" counts as left to right, including null;
        /// the comparison is case-sensitive, so "FA" also yields true.
        /// </summary>
        public bool IsLeftToRight => (Language != "fa" && Language != "ar");
        public long OnlineUser { get; set; }
        public string ExpireDateLocal { get; set; }
        public DateTime? ExpireDate { get; set; }
        public bool IsExpiredDate { get; set; }
        /// <summary>
        /// Both dates are cut to midnight, so TotalDays is already whole before rounding and
        /// ToInt(-1). An expiry ten days ahead gives 10, a past expiry gives a negative count, and
        /// a null ExpireDate gives -1, which an expiry exactly one day ago also gives.
        /// </summary>
        public int RemainedExpireDays => ExpireDate == null ? -1 : Math.Round((ExpireDate.Value.Date - DateTime.Now.Date).TotalDays, 0).ToInt(-1);
        public string UserDateTime { get; set; }
        public DateTimeType DateTimeType { get; set; }
        public string UserTimeZone { get; set; }
        public DateTime LastRqTime { get; set; }
        public string ErrorMessage { get; set; }
        public List<LoginMultiSerial> MultiSerial { get; set; }
    }

    /// <summary>
    /// Adds a Password and a ConnectionSection from ObvoMex.Models to the login info.
    /// </summary>
    public class TGn_LoginInfo : LoginInfoModel
    {
        /// <summary>
        /// Joins SessionId with the connection's Server, Database and Password using semicolons,
        /// then passes the text through CodeStringDotNet; when ConnectionSection is null, the three
        /// parts interpolate as empty, for example "abc;;;".
        /// </summary>
        public string SessionIdDll => $"{SessionId};{ConnectionSection?.Server};{ConnectionSection?.Database};{ConnectionSection?.Password}".CodeStringDotNet();
        public string Password { get; set; }
        public ObvoMex.Models.ConnectionSectionModel ConnectionSection { get; set; }
    }

    /// <summary>
    /// Login info with an added ServerIndex int.
    /// </summary>
    public class TempLoginInfo : LoginInfoModel
    {
        public int ServerIndex { get; set; }
    }

    /// <summary>
    /// One entry of MultiSerial: a serial with its expiry flag, its expiry date as a string, and an
    /// account name.
    /// </summary>
    public class LoginMultiSerial
    {
        public string Serial { get; set; }
        public bool IsExpiredDate { get; set; }
        public string ExpireDate { get; set; }
        public string AccountName { get; set; }
    }
}
