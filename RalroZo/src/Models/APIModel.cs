/*
 * Plain data classes for account-side (TarafHesab) records, database info, poll definitions and
 * answers, user and lock-serial requests, and company details, with auto-properties only and no
 * behaviour. Several types nest others instead of repeating members: AccountSideViewModel and
 * RegisterLockSerialParamModel each carry a TarafHesabViewModel, PollData bundles questions with a
 * PollOrder and PollType, and PollAnswerData pairs a PollAnswerHeader with its PollDetail rows.
 * Two request types extend simpler ones by inheritance, so they accept every member of their base
 * too. No member carries a validation attribute, and many dates, flags and counts are plain
 * strings that arrive unparsed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RalroZo.Utils;

namespace RalroZo.Models
{
    /// <summary>
    /// Wraps one TarafHesabViewModel with four extra values; the flags are typed as string, not
    /// bool, so callers compare text and an unset flag is null rather than false.
    /// </summary>
    public class AccountSideViewModel
    {
        public TarafHesabViewModel TarafHesab { get; set; }
        public string IsAmani { get; set; }

        public string ParkLock { get; set; }

        public string NasbMojadad { get; set; }

        public string ValidLock { get; set; }

    }
    public class TarafHesabViewModel
    {
        /// <summary>
        /// Nullable, unlike Code_Th below: a record may have no Code_ThMain, while Code_Th reads as
        /// 0 when no value is set.
        /// </summary>
        public long? Code_ThMain { get; set; }

        public long Code_Th { get; set; }

        public string Family { get; set; }

        public string Lname { get; set; }

        public string FtName { get; set; }

        public string TelNo { get; set; }

        public string TitleName { get; set; }

        public string BirthDate { get; set; }

        public string PassNo { get; set; }

        public string NameCompany { get; set; }

        public string CodeEghtesadi { get; set; }

        public string Email { get; set; }

        public string Adress { get; set; }

        public string Adress2 { get; set; }

        public string FaxNo { get; set; }

        public string MobileNo { get; set; }

        public string Tozihat { get; set; }

        public string BirthPlace { get; set; }

        public string CodeMelli { get; set; }

        public string Hesab_Bank { get; set; }

        public string Hesab_Bank2 { get; set; }

        public int? CodeControlEtebar { get; set; }

        /// <summary>
        /// SaghfeEtebar is a non-nullable long, so an absent value reads as 0, whereas
        /// CodeControlEtebar above is int? and can be null.
        /// </summary>
        public long SaghfeEtebar { get; set; }

        /// <summary>
        /// A single bool, so TarafType allows just two states; NoeTarfH further down is an int and
        /// no code here ties the two together.
        /// </summary>
        public bool TarafType { get; set; }

        public int? CodeOnvan { get; set; }

        public int? CodeGuild { get; set; }

        public string CodePosti { get; set; }

        public string SandoghPosti { get; set; }

        public string Longitude { get; set; }

        public string Latitude { get; set; }

        public string MoBileNo2 { get; set; }

        public string MoBileNo3 { get; set; }

        public string TelNo2 { get; set; }

        public string TelNo3 { get; set; }

        public string FaxNo2 { get; set; }

        public string FaxNo3 { get; set; }

        public string Email2 { get; set; }

        public string Email3 { get; set; }

        public int? CodeGeo { get; set; }

        public long? CodeRout { get; set; }

        public int? RoutOrder { get; set; }

        public int? CodeAlarm { get; set; }

        public int NoeTarfH { get; set; }

        /// <summary>
        /// Ten numbered string slots of identical type; nothing here names or constrains them, so
        /// their meaning rests with the code that fills them.
        /// </summary>
        public string TH_TarafHesabShExtCols1 { get; set; }

        public string TH_TarafHesabShExtCols2 { get; set; }

        public string TH_TarafHesabShExtCols3 { get; set; }

        public string TH_TarafHesabShExtCols4 { get; set; }

        public string TH_TarafHesabShExtCols5 { get; set; }

        public string TH_TarafHesabShExtCols6 { get; set; }

        public string TH_TarafHesabShExtCols7 { get; set; }

        public string TH_TarafHesabShExtCols8 { get; set; }

        public string TH_TarafHesabShExtCols9 { get; set; }

        public string TH_TarafHesabShExtCols10 { get; set; }

        /// <summary>
        /// Kept as a string, not a DateTime, so its format is whatever the sender supplies.
        /// </summary>
        public string RegDate_Th { get; set; }
        

        public long? CodeItem { get; set; }
    }


    /// <summary>
    /// Every member, counts and sizes included, is a string, so numeric values arrive unparsed.
    /// </summary>
    public class DatabaseInfoModel
    {
        public string DatabaseCount { get; set; }
        public string DatabaseSize { get; set; }
        public string UserCount { get; set; }
        public string Name { get; set; }
        public string HostName { get; set; }
        public string CpuSerial { get; set; }
    }
    /// <summary>
    /// One answer per question as a pair of codes; SavePollParamModel sends a list of these.
    /// </summary>
    public class PollAnswer
    {
        public long QuestionCode { get; set; }
        public long AnswerCode { get; set; }
    }
    /// <summary>
    /// AzDate and TaDate are strings, so comparing them needs parsing first since no DateTime is
    /// kept here.
    /// </summary>
    public class PollOrder
    {
        public long Code { get; set; }

        public long CodeType { get; set; }

        public string AzDate { get; set; }

        public string TaDate { get; set; }

        public bool IsActive { get; set; }

        public string Sh1Id { get; set; }
    }
    public class PollType
    {
        public long Code { get; set; }

        public string Name { get; set; }

        public string Az_Date { get; set; }

        public string Ta_Date { get; set; }

        public bool IsActive { get; set; }

        public string Description { get; set; }
    }
    /// <summary>
    /// A question offers up to six fixed option slots, Options1 to Options6, rather than a list;
    /// slots that are never set stay null.
    /// </summary>
    public class PollQuestion
    {
        public long Code { get; set; }

        public string Name { get; set; }

        public long CodeType { get; set; }

        public string Descr { get; set; }

        public string Options1 { get; set; }

        public string Options2 { get; set; }

        public string Options3 { get; set; }

        public string Options4 { get; set; }

        public string Options5 { get; set; }

        public string Options6 { get; set; }

        public int Radif { get; set; }
    }
    /// <summary>
    /// Bundles one poll's questions with its PollOrder and PollType; PollQuestions has no
    /// initializer, so it is null rather than empty until assigned.
    /// </summary>
    public class PollData
    {
        public List<PollQuestion> PollQuestions { get; set; }

        public PollOrder PollOrder { get; set; }

        public PollType PollType { get; set; }
    }
    public class PollAnswerHeader
    {
        public long Code { get; set; }

        public string NameUser { get; set; }

        public string Tozihat { get; set; }

        public string RegDateTime { get; set; }

        public long CodeType { get; set; }

        public bool IsRabet { get; set; }

        public string UserRolls { get; set; }

        public long ShId { get; set; }

        public long ShIdCodeTh { get; set; }
    }
    /// <summary>
    /// One answer row; OptionSel is a long code, not the option text held in PollQuestion's Options
    /// slots.
    /// </summary>
    public class PollDetail
    {
        public long CodeQuestion { get; set; }

        public long OptionSel { get; set; }
    }
    /// <summary>
    /// Pairs one PollAnswerHeader with its PollDetail rows, a different shape from
    /// SavePollParamModel, which sends PollAnswer pairs with a CodeType and Description.
    /// </summary>
    public class PollAnswerData
    {
        public PollAnswerHeader PollAnswer { get; set; }

        public List<PollDetail> PollDetails { get; set; }
    }

    public class UserInfoParamModel
    {
        public string Name { get; set; }
        public string MobileNo { get; set; }
        public string Email { get; set; }
    }

    /// <summary>
    /// Adds ValidCode, Phone and Address to the inherited Name, MobileNo and Email; ValidCode is an
    /// int, so it reads 0 when omitted.
    /// </summary>
    public class SaveUserInfoParamModel : UserInfoParamModel
    {
        public int ValidCode { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
    }

    public class ValidateLockSerialParamModel
    {
        public string LockSerial { get; set; }
        public int Type { get; set; }
        public string MobileNo { get; set; }
    }

    /// <summary>
    /// Extends ValidateLockSerialParamModel, so it carries LockSerial, Type and MobileNo plus a
    /// full TarafHesabViewModel, RandomCode and SenfName.
    /// </summary>
    public class RegisterLockSerialParamModel : ValidateLockSerialParamModel
    {
        public TarafHesabViewModel TarafHesab { get; set; }
        public int RandomCode { get; set; }
        public string SenfName { get; set; }
    }

    public class SavePollParamModel
    {
        public List<PollAnswer> Answer { get; set; }

        public long CodeType { get; set; }

        public string Description { get; set; }
    }

    public class QuestionListParamModel
    {
        public long CodeType { get; set; }
    }

    public class CompanyInfoModel
    {
        public string Name { get; set; }
        public string OwnerName { get; set; }
        public string NationalCode { get; set; }
        public string EconomicCode { get; set; }
        public string MobileNo { get; set; }
        public string Tel { get; set; }
        public string Address { get; set; }
        public string PostalCode { get; set; }
        public string Email { get; set; }
        public string URL { get; set; }
        public string Summery { get; set; }
        public bool IsReal { get; set; }
        /// <summary>
        /// Images exist in two forms here, PicThumb and Stamp as byte arrays and FileImage and
        /// Stamp64 as strings; nothing in this class keeps each pair in step.
        /// </summary>
        public byte[] PicThumb { get; set; }
        public string FileImage { get; set; }
        public string Stamp64 { get; set; }
        public byte[] Stamp { get; set; }
    }
}
