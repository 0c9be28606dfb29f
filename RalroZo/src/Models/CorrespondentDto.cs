/*
 * Loads one counterparty row from TarafH into this DTO and fills its nested CustomerGroup and
 * TafsilInfo objects along the way. A caller sets Code and awaits SetChildAsync. The method builds
 * one SELECT, runs it through DataAccess on the given connection or on one from ConnectionManager,
 * and copies each column into its property. It then starts the nested lookups with the same
 * connection argument. If the query does not return exactly one row, the properties keep their
 * earlier values, and the boolean result tells the caller whether the load took place.
 */
using Microsoft.AspNetCore.Mvc;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Models
{
    public class CorrespondentDto
    {
        /// <summary>
        /// Starts at -1, so SetChildAsync will not query until a positive Code is assigned.
        /// </summary>
        public long Code { get; set; } = -1;
        public string? NationalCode { get; set; }
        public string? MobileNo { get; set; }
        public string? Name { get; set; } = "";
        public string? Address { get; set; }
        public string? PostalCode { get; set; }
        public string? Summery { get; set; }
        public string? CustomerBankNo { get; set; }
        public string? Email { get; set; }
        public long? CityCode { get; set; }
        public long? ProvinceCode { get; set; }
        public string? ProvinceName { get; set; }
        public string? CityName { get; set; }
        public string? Address2 { get; set; }
        public string? EconomicCode { get; set; }

        /// <summary>
        /// true: Personal, false: Company
        /// </summary>
        public bool IsRealCustomer { get; set; } = false;
        public string? Tel { get; set; }
        public string? TelPhone2 { get; set; }
        public string? FamilyName { get; set; }
        public string? PassNo { get; set; }
        public string? BirthDate { get; set; }
        public bool HasPriceList1 { get; set; }
        public bool HasPriceList2 { get; set; }
        public bool HasPriceList3 { get; set; }
        public bool HasPriceList4 { get; set; }
        public bool HasPriceList5 { get; set; }
        public bool HasPriceList6 { get; set; }
        public bool IsSupplier { get; set; }
        public bool IsCustomer { get; set; }
        public bool IsPersonnel { get; set; }
        public bool IsMarketer { get; set; }
        public byte[]? PicThumb { get; set; }
        /// <summary>
        /// TafsilInfo and CustomerGroup are created up front, so SetChildAsync can set their Code
        /// and await their own loaders without null checks.
        /// </summary>
        public HsTafsil TafsilInfo { get; set; } = new HsTafsil();
        public CorrespondentGroupModel CustomerGroup { get; set; } = new CorrespondentGroupModel();

        /// <summary>
        /// Returns true only when the result has a Count of exactly 1; in every other case no
        /// property changes and false comes back.
        /// </summary>
        public async Task<bool> SetChildAsync(SqlConnection? connection = null)
        {
            // A zero or negative code, including the default -1, returns false without touching
            // the database.
            if (Code <= 0) return false;

            // Name prefers fname + ' ' + famil and falls back to name through ISNULL: fname 'X'
            // and famil 'Y' give 'X Y', while a NULL in either part makes the concatenation NULL
            // under SQL Server's default setting, so name is used. ProvinceCode is the first two
            // characters of CityCode, so 2105 gives 21. The LEFT JOIN keeps the row when no city
            // matches and leaves ProvinceName and CityName NULL.
            string ws = $@" 
                           SELECT code
                                 ,name = ISNULL(fname + ' ' + famil,name) 
                                 ,famil
                                 ,CodeGrp
                                 ,PassNo
                                 ,BirthDate
                                 ,Address
                                 ,AddressTahvilFactor
                                 ,TelPhone
                                 ,TelPhoneZarori
                                 ,MobileNo
                                 ,CodeEgtesadi
                                 ,Tozihat
                                 ,Email
                                 ,Hesab_No
                                 ,ShomareHesab
                                 ,CodeMelli
                                 ,CodePosti
                                 ,IsHaghighi
                                 ,CityCode
                                 ,HasPriceList1
                                 ,HasPriceList2
                                 ,HasPriceList3
                                 ,HasPriceList4
                                 ,HasPriceList5
                                 ,HasPriceList6
                                 ,IsSupplier
                                 ,IsCustomer
                                 ,IsPersonel
                                 ,IsSeller
                                 ,ProvinceCode = LEFT(CityCode,2) 
                                 ,ProvinceName =  Sh.Ostan
                                 ,CityName = Sh.Shahr
                                 ,PicThumb 
                           FROM TarafH Th 
                           LEFT JOIN ValtelixPlusExtDbApp..Gn_Shahr Sh ON Sh.ShahrCode = CityCode
                           WHERE code = {Code}";

            // A null connection runs the query on ConnectionManager.GetConnection(); otherwise the
            // caller's connection is used.
            var dataSet = connection == null
                ? await DataAccess.GetTempDataSetAsync(Utils.ConnectionManager.GetConnection(), ws)
                : await DataAccess.GetTempDataSetAsync(connection, ws);

            // Row index 0 is read only when Count is exactly 1, so zero or several matches leave
            // the object unchanged.
            if (dataSet.Count == 1)
            {
                Code = DataAccess.GetFieldValue(dataSet, "code", 0).ToLong();
                Name = DataAccess.GetFieldValue(dataSet, "Name", 0).ToStringEmpty();
                FamilyName = DataAccess.GetFieldValue(dataSet, "Famil", 0).ToStringEmpty();
                // The group code must be set before CustomerGroup.SetChildAsync runs, because that
                // method queries only for a positive Code. Its result is ignored, so a missing
                // group does not fail this load.
                CustomerGroup.Code = DataAccess.GetFieldValue(dataSet, "CodeGrp", 0).ToLong();
                await CustomerGroup.SetChildAsync(connection);
                PassNo = DataAccess.GetFieldValue(dataSet, "PassNo", 0).ToStringEmpty();
                BirthDate = DataAccess.GetFieldValue(dataSet, "BirthDate", 0).ToStringEmpty();
                Address = DataAccess.GetFieldValue(dataSet, "Address", 0).ToStringEmpty();
                Address2 = DataAccess.GetFieldValue(dataSet, "AddressTahvilFactor", 0).ToStringEmpty();
                Tel = DataAccess.GetFieldValue(dataSet, "TelPhone", 0).ToStringEmpty();
                TelPhone2 = DataAccess.GetFieldValue(dataSet, "TelPhoneZarori", 0).ToStringEmpty();
                MobileNo = DataAccess.GetFieldValue(dataSet, "MobileNo", 0).ToStringEmpty();
                EconomicCode = DataAccess.GetFieldValue(dataSet, "CodeEgtesadi", 0).ToStringEmpty();
                Summery = DataAccess.GetFieldValue(dataSet, "Tozihat", 0).ToStringEmpty();
                Email = DataAccess.GetFieldValue(dataSet, "Email", 0).ToStringEmpty();
                // Hesab_No becomes TafsilInfo.Code. The nested SetChildAsync gets the same
                // connection argument, and its result is not checked.
                TafsilInfo.Code = DataAccess.GetFieldValue(dataSet, "Hesab_No", 0).ToLong();
                await TafsilInfo.SetChildAsync(connection);
                CustomerBankNo = DataAccess.GetFieldValue(dataSet, "ShomareHesab", 0).ToStringEmpty();
                NationalCode = DataAccess.GetFieldValue(dataSet, "CodeMelli", 0).ToStringEmpty();
                PostalCode = DataAccess.GetFieldValue(dataSet, "CodePosti", 0).ToStringEmpty();
                IsRealCustomer = DataAccess.GetFieldValue(dataSet, "IsHaghighi", 0).ToBool();
                CityCode = DataAccess.GetFieldValue(dataSet, "CityCode", 0).ToLong();
                ProvinceCode = DataAccess.GetFieldValue(dataSet, "ProvinceCode", 0).ToLong();
                ProvinceName = DataAccess.GetFieldValue(dataSet, "ProvinceName", 0).ToStringEmpty();
                CityName = DataAccess.GetFieldValue(dataSet, "CityName", 0).ToStringEmpty();
                HasPriceList1 = DataAccess.GetFieldValue(dataSet, "HasPriceList1", 0).ToBool();
                HasPriceList2 = DataAccess.GetFieldValue(dataSet, "HasPriceList2", 0).ToBool();
                HasPriceList3 = DataAccess.GetFieldValue(dataSet, "HasPriceList3", 0).ToBool();
                HasPriceList4 = DataAccess.GetFieldValue(dataSet, "HasPriceList4", 0).ToBool();
                HasPriceList5 = DataAccess.GetFieldValue(dataSet, "HasPriceList5", 0).ToBool();
                HasPriceList6 = DataAccess.GetFieldValue(dataSet, "HasPriceList6", 0).ToBool();
                IsSupplier = DataAccess.GetFieldValue(dataSet, "IsSupplier", 0).ToBool();
                IsCustomer = DataAccess.GetFieldValue(dataSet, "IsCustomer", 0).ToBool();
                IsPersonnel = DataAccess.GetFieldValue(dataSet, "IsPersonel", 0).ToBool();
                IsMarketer = DataAccess.GetFieldValue(dataSet, "IsSeller", 0).ToBool();
                PicThumb = DataAccess.GetFieldValue(dataSet, "PicThumb", 0).ToByteArray();
            }

            return dataSet.Count == 1;
        }
    }
}
