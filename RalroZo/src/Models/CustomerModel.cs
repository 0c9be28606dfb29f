/*
 * Customer data shapes: one wide CustomerParamModel that holds both a customer's own values and
 * the names of its group, tafsil, city, province and currency; a DuplicateCustomer match record;
 * two combo requests built on FilterComboParamModel; and a turnover request whose result,
 * TurnoverAllSystemModel, holds SaleArticleLiteModel and TrsArticleLiteModel rows in two separate
 * lists. All are auto-properties with no logic, so the choice of nullable or non-nullable type
 * alone decides whether a missing value reads as null or as zero.
 */
using System;
using System.Collections.Generic;
using RalroZo.Utils;

namespace RalroZo.Models
{
    /// <summary>
    /// Codes and their names travel side by side (TafsilCode and TafsilName, CityCode and CityName
    /// and so on); only the code members are numeric.
    /// </summary>
    public class CustomerParamModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public string FamilyName { get; set; }
        public string NationalCode { get; set; }
        public string MobileNo { get; set; }
        public string Address { get; set; }

        public long TafsilId { get; set; }

        public long TafsilCode { get; set; }

        public string TafsilName { get; set; }

        /// <summary>
        /// MaxDebit, Debit and Credit are decimal?, so null means no value while 0 is a real
        /// amount; CurrencyDecimalCount below is a plain int and reads 0 when unset.
        /// </summary>
        public decimal? MaxDebit { get; set; }

        /// <summary>
        /// CustomerGroupCode and TafsilGroupCode are non-nullable, unlike CityCode and
        /// ProvinceCode, so an absent group shows as 0 rather than null.
        /// </summary>
        public long CustomerGroupCode { get; set; }

        public string CustomerGroupName { get; set; }

        public string TafsilGroupName { get; set; }

        public long TafsilGroupCode { get; set; }

        public string CityName { get; set; }

        public long? CityCode { get; set; }

        public string ProvinceName { get; set; }

        public long? ProvinceCode { get; set; }

        public decimal? Debit { get; set; }

        public decimal? Credit { get; set; }

        public string CustomerTypeName { get; set; }

        public long? CurrencyCode { get; set; }

        public string CurrencyName { get; set; }

        public int CurrencyDecimalCount { get; set; }

        /// <summary>
        /// Six independent flags, one per price list; any combination, including none, is allowed
        /// by the types.
        /// </summary>
        public bool HasPriceList1 { get; set; }
        public bool HasPriceList2 { get; set; }
        public bool HasPriceList3 { get; set; }
        public bool HasPriceList4 { get; set; }
        public bool HasPriceList5 { get; set; }
        public bool HasPriceList6 { get; set; }
        /// <summary>
        /// IsCustomer, IsPersonnel, IsSupplier and IsMarketer are separate bools, so one record can
        /// hold several roles at once.
        /// </summary>
        public bool IsCustomer { get; set; }
        public bool IsPersonnel { get; set; }
        public bool IsSupplier { get; set; }
        public bool IsMarketer { get; set; }
        public string PostalCode { get; set; }
        public string Tel { get; set; }
        public string EconomicCode { get; set; }
        public string Email { get; set; }
        public string CustomerBankNo { get; set; }
        public bool IsRealCustomer { get; set; }
        public string Summery { get; set; }
        /// <summary>
        /// The picture can come as raw bytes in PicThumb or as the FileImage string, and
        /// HasPicThumb is a separate flag not derived from either.
        /// </summary>
        public byte[] PicThumb { get; set; }
        public string FileImage { get; set; }
        public bool HasPicThumb { get; set; }
        public string BirthDate { get; set; }

        public long __RC { get; set; }
    }

    /// <summary>
    /// Code is long?, so a possible duplicate can be reported without a code.
    /// </summary>
    public class DuplicateCustomer
    {
        public string Name { get; set; }
        public string NationalCode { get; set; }
        public string MobileNo { get; set; }
        public long? Code { get; set; }
    }

    /// <summary>
    /// Adds an EnumManager.CustomerType value to the inherited combo filter members.
    /// </summary>
    public class CustomerTypeModel : FilterComboParamModel
    {
        public EnumManager.CustomerType Type { get; set; }
    }

    public class CustomerPriceParamModel : FilterComboParamModel
    {
        public long CustomerCode { get; set; }
    }

    /// <summary>
    /// FromDate and ToDate are strings; MoainCodeList is null unless set, which differs from an
    /// empty list.
    /// </summary>
    public class CustomerTurnoverParamModel
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public long CustomerCode { get; set; }
        public List<long> MoainCodeList { get; set; }
    }

    public class TurnoverAllSystemModel
    {
        /// <summary>
        /// The two lists are independent, have different row types, and either is null when unset.
        /// </summary>
        public List<SaleArticleLiteModel> FactorTurnover { get; set; }
        public List<TrsArticleLiteModel> TrsTurnover { get; set; }
    }

    public class SaleArticleLiteModel
    {
        public decimal? ValueAdded { get; set; }
        public string ProductName { get; set; }
        public string UnitName { get; set; }
        public decimal? Discount { get; set; }
        public decimal? NetPrice { get; set; }
        /// <summary>
        /// Amount is the only non-nullable number in the row, so it reads 0 when absent while
        /// Price, NetPrice, Discount and ValueAdded stay null.
        /// </summary>
        public decimal Amount { get; set; }
        public string Summery { get; set; }
        public decimal? Price { get; set; }
        public long? AccDocumentCode { get; set; }
        public string DocumentTypeName { get; set; }
        public int StateInOut { get; set; }
    }

    public class TrsArticleLiteModel
    {
        public long Code { get; set; }
        public string OperationName { get; set; }
        public string OperationDesc { get; set; }
        public string ToTafsilName { get; set; }
        public long MoainCode { get; set; }
        public string TrackingCode { get; set; }
        public string Summery { get; set; }
        /// <summary>
        /// The tracking date is sent both as the TrackingDateLocal string and as TrackingDate, a
        /// DateTime? that may be null.
        /// </summary>
        public string TrackingDateLocal { get; set; }
        public DateTime? TrackingDate { get; set; }
        public decimal? Price { get; set; }
        public long? AccDocumentCode { get; set; }
    }
}
