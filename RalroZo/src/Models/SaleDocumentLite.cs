/*
 * Sale document data shapes. SaleDocumentLite is a short header, and SaleDocumentDetailModel is a
 * wide header row with totals, customer, store, currency and state fields. The remaining types
 * link serial numbers to factors and stores: FactorBySerialModel groups FactorLiteModel rows under
 * one serial, and CustomerSerialsModel groups serial strings under one store. No type computes or
 * validates anything, so every total and date string is only as consistent as the code that fills
 * it.
 */
using System;

namespace RalroZo.Models
{
    public class SaleDocumentLite
    {
        /// <summary>
        /// FactorDate is nullable, and FactorDateLocal and FactorTime are separate strings that are
        /// not derived from it.
        /// </summary>
        public DateTime? FactorDate { get; set; }
        public string FactorDateLocal { get; set; }
        public long FactorNo { get; set; }
        public long FactorSerial { get; set; }
        public long SaleSystemCode { get; set; }
        public long SaleSystemParentCode { get; set; }
        public string FactorTime { get; set; }
        public long DocumentTypeParentCode { get; set; }
        public long FactorTypeCode { get; set; }
        public string CustomerName { get; set; }
        public long CustomerCode { get; set; }
        public decimal TotalPrice { get; set; }
        public int DecimalCount { get; set; }
        /// <summary>
        /// CurrencyCode is an int here but a long in SaleDocumentDetailModel and
        /// LastPriceDetailModel, so copying a value into this field needs an explicit cast.
        /// </summary>
        public int CurrencyCode { get; set; }
        public decimal CurrencyRate { get; set; }
        public bool NumberingSave { get; set; }
        public long CodeAtf { get; set; }
    }

    public class SaleDocumentDetailModel
    {
        public long FactorSerial { get; set; }
        public long FactorNumber { get; set; }
        public string FactorDatePersian { get; set; }
        public DateTime? FactorDate { get; set; }
        public string FactorTime { get; set; }
        /// <summary>
        /// Year is an int here, while FactorSerialModel.Year is a long.
        /// </summary>
        public int Year { get; set; }
        public long CurrencyCode { get; set; }
        public decimal CurrencyRate { get; set; }
        public string CurrencyName { get; set; }
        public int CurrencyDecimalCount { get; set; }
        public bool IsBaseCurrency { get; set; }
        public long AccDocumentCode { get; set; }
        public long StoreCode { get; set; }
        public string StoreName { get; set; }
        public string DeviceName { get; set; }
        public int CountDetail { get; set; }
        /// <summary>
        /// The sum and total amounts are nullable decimals, so null stays distinct from zero.
        /// Adding them together needs a null check or GetValueOrDefault, since adding a null
        /// decimal? yields null.
        /// </summary>
        public decimal? SumTaxDetail { get; set; }
        public decimal? SumTollDetail { get; set; }
        public decimal? SumValueAdded { get; set; }
        public decimal? SumDiscountDetail { get; set; }
        public decimal? SumPriceIn { get; set; }
        public decimal? SumPriceOut { get; set; }
        public decimal?  SumPriceInOut { get; set; }
        public decimal? TotalPrice { get; set; }
        public decimal? TotalPriceIn { get; set; }
        public decimal? TotalPriceOut { get; set; }
        public long? SaleSystemCode { get; set; }
        public string SaleSystemName { get; set; }
        public long? SaleSystemParentCode { get; set; }
        public string SaleSystemParentName { get; set; }
        public string CustomerName { get; set; }
        public long CustomerCode { get; set; }
        public string CustomerTypeName { get; set; }
        public string CustomerDesc { get; set; }
        public string CustomerMobile { get; set; }
        public string CustomerEmail { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerNationalCode { get; set; }
        public string CustomerGroupName { get; set; }
        public string CustomerNameWithDesc { get; set; }
        public long Customer2Code { get; set; }
        public string Customer2Name { get; set; }
        public long CustomerMoainCode { get; set; }
        public long CustomerTafsilCode { get; set; }
        public long MarketerCode { get; set; }
        public string MarketerName { get; set; }
        /// <summary>
        /// PosSystemCode, ShoppingCenterCode, SaleSystemCode and SaleSystemParentCode are nullable,
        /// and null means the link is not set.
        /// </summary>
        public long? PosSystemCode { get; set; }
        public bool IsCertain { get; set; }
        public long? ShoppingCenterCode { get; set; }
        public string ShoppingCenterName { get; set; }
        public string Summery { get; set; }
        public string ProductDeliveryAddress { get; set; }
        public string FactorDeliveryAddress { get; set; }
        /// <summary>
        /// Registration and edit dates exist only as strings, each paired with a local form, and
        /// there is no DateTime for them.
        /// </summary>
        public string FactorRegDate { get; set; }
        public string FactorRegDateLocal { get; set; }
        public string FactorEditDate { get; set; }
        public string FactorEditDateLocal { get; set; }
        public string FactorEditTime { get; set; }
        public long BranchCode { get; set; }
        public bool IsShop { get; set; }
        public string DocumentTypeName { get; set; }
        public bool IsSaleDocument { get; set; }
        public bool IsEffectInventory { get; set; }
        public bool CanSubmitDocument { get; set; }
        public long StateInOut { get; set; }
        public string DocumentTypeSummery { get; set; }
        public bool BaseRequire { get; set; }
        public int CountNoRial { get; set; }
        /// <summary>
        /// __RowNo_ is an int here but a long in several other models, so copying it across needs a
        /// cast.
        /// </summary>
        public int __RowNo_ { get; set; }
        public long __RC { get; set; }
        public decimal? GhT_In { get; set; }
        public decimal? GhT_Out { get; set; }
        public decimal? FixedPrice { get; set; }
        public int FactorState { get; set; }
        public string UserNameInsertDocument { get; set; }
        public long FactorTypeParentCode { get; set; }
        public string StateName { get; set; }
        public string ConfirmStateName { get; set; }
        /// <summary>
        /// isConfirm starts with a lowercase letter, so a serializer that matches names by exact
        /// case must use it as written.
        /// </summary>
        public bool isConfirm { get; set; }
        public long? BaseDocumentCode { get; set; }
        public string CustomerComment { get; set; }
    }

    public class FactorSerialModel
    {
        /// <summary>
        /// Pairs a factor serial with its year, both as long.
        /// </summary>
        public long FactorSerial { get; set; }
        public long Year { get; set; }
    }

    public class CustomerSerialsModel
    {
        public long StoreCode { get; set; }
        public string StoreName { get; set; }
        /// <summary>
        /// Serials has no initializer, so it is null until assigned.
        /// </summary>
        public System.Collections.Generic.List<string> Serials { get; set; }
    }
    public class FactorBySerialModel
    {
        public string ProductSerialNumber { get; set; }
        /// <summary>
        /// FactorList has no initializer, so check it for null before enumerating.
        /// </summary>
        public System.Collections.Generic.List<FactorLiteModel> FactorList { get; set; }
    }
    public class FactorLiteModel
    {
        public long FactorSerial { get; set; }
        public long FactorNumber { get; set; }
        public long FactorTypeCode { get; set; }
        public string FactorTypeName { get; set; }
        public long CustomerCode { get; set; }
        public string CustomerName { get; set; }
        /// <summary>
        /// FactorDate is nullable, and FactorDateLocal is its separate string form.
        /// </summary>
        public System.DateTime? FactorDate { get; set; }
        public string FactorDateLocal { get; set; }
        public long StoreCode { get; set; }
        public string StoreName { get; set; }
        public string ProductName { get; set; }
        public string ProductId { get; set; }
    }
}
