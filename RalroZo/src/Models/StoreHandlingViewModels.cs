/*
 * These are plain data classes with no logic beyond property defaults and one computed property.
 * They carry parameters and result rows for store handling and tag counting, sale and store
 * reports, product cardex and turnover, product prices, opening inventory, stores, discount lists,
 * tax, value added, sale documents and products. Parameter models often act as base classes: a
 * derived view model adds display names or extra totals, as ProductModel does over
 * ProductParamModel. Some lists start empty and others start null, so readers must check each type
 * before iterating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalroZo.Utils;
using Utils;

namespace RalroZo.Models
{
    #region StoreHandling
    /// <summary>
    /// Extends StoreHandlingParamModel with the two document serials, a date range, registration
    /// data and display names. Every added member is nullable except Year, so a handling record may
    /// have neither document serial yet.
    /// </summary>
    public class StoreHandlingModel : StoreHandlingParamModel
    {
        /// <summary>
        /// Both serials are long?, so a caller must test HasValue separately for each; one can be
        /// set while the other is still null.
        /// </summary>
        public long? ReducedDocumentSerial { get; set; }
        public long? AddedDocumentSerial { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string StoreName { get; set; }

        public string HandlingUserName { get; set; }
        public long Year { get; set; }
        /// <summary>
        /// RegDate and RegDateLocal hold the same moment as a DateTime? and as text; nothing in
        /// this class keeps the two in step, so whoever fills one must fill the other.
        /// </summary>
        public DateTime? RegDate { get; set; }
        public string RegDateLocal { get; set; }

    }
    /// <summary>
    /// One counted row of a store handling. Inventory and Difference are non-nullable decimals,
    /// while both counts are nullable, so an uncounted product shows null, not zero. The class does
    /// not compute Difference; it holds whatever value the filling code assigns.
    /// </summary>
    public class StoreHandlingDetailModel
    {
        public string ProductName { get; set; }
        public string ProductId { get; set; }
        public long UnitCode { get; set; }
        public string UnitName { get; set; }
        public decimal Inventory { get; set; }
        public decimal? SecondCounting { get; set; }

        public decimal? FirstCounting { get; set; }

        public decimal Difference { get; set; }
        public string StoreName { get; set; }

        public string HandlingUserName { get; set; }
        public long HandlingCode { get; set; }
        public long Year { get; set; }
    }
    /// <summary>
    /// Adds the handling key and a text date to the shared FilterParamModel paging and search
    /// members. HandlingCode is a long with no nullable form, so an unset filter sends 0.
    /// </summary>
    public class StoreHandlingDetailFilterParamModel : FilterParamModel
    {
        public long HandlingCode { get; set; }
        public string DateLocal { get; set; }
    }
    #endregion

    #region Tag
    /// <summary>
    /// Tag row for counting one product within a store handling. Barcodes is a single string here,
    /// unlike ProductParamModel.Barcodes, which is a List&lt;BarcodeModel&gt;, so code moving data
    /// between the two must convert.
    /// </summary>
    public class TagModel
    {
        public long TagId { get; set; }
        public long ProductCode { get; set; }
        public string ProductName { get; set; }
        public string UnitName { get; set; }
        public string ProductId { get; set; }
        public long StoreHandlingCode { get; set; }
        /// <summary>
        /// First and second counts are independent nullable values; either may be entered without
        /// the other.
        /// </summary>
        public decimal? FirstCounting { get; set; }
        public decimal? SecondCounting { get; set; }
        public long? PartCode { get; set; }
        public string Barcodes { get; set; }

    }
    /// <summary>
    /// NoCountingOnly defaults to false, so a filter built without setting it requests tags
    /// regardless of counting state.
    /// </summary>
    public class TagFilterParamModel
    {
        public long StoreHandlingCode { get; set; }
        public bool NoCountingOnly { get; set; }
    }
    /// <summary>
    /// A single tag update; TagId picks the tag, and a null count is passed through as null rather
    /// than coerced to zero.
    /// </summary>
    public class TagCountingParamModel
    {
        public long TagId { get; set; }
        public decimal? FirstCounting { get; set; }
        public decimal? SecondCounting { get; set; }
    }
    /// <summary>
    /// TagCountingList has no initializer and is null on a new instance, so code that iterates it
    /// must check for null first. StoreHandlingCode applies to every entry in the list, not per
    /// tag.
    /// </summary>
    public class TagCountingListParamModel
    {
        public List<TagCountingParamModel> TagCountingList { get; set; }
        public long StoreHandlingCode { get; set; }

    }
    #endregion

    #region CalculateStoreConflictDocumentModel
    /// <summary>
    /// Pairs an outcome with a computed sale document. Neither property is initialized, so both are
    /// null until assigned, and a result may come back without a document.
    /// </summary>
    public class CalculateStoreConflictDocumentModel
    {
        public ResultModel Result { get; set; }
        public SaleDocumentModel Document { get; set; }
    }
    #endregion

    #region Report
    #region Sale
    /// <summary>
    /// Shared sale filter, also the base of the hybrid sale browsing and store turnover parameters.
    /// Optional codes are long? so null means unset. Year, FromYear and ToYear are plain long and
    /// default to 0 when not given. Date bounds are strings, not DateTime.
    /// </summary>
    public class SaleTurnoverFilterParamModel : FilterParamModel
    {
        public long Year { get; set; }
        public long? ProductCode { get; set; }
        public long? CustomerCode { get; set; }
        public long? Customer2Code { get; set; }
        public long? ProductGroupCode { get; set; }
        public long? ShoppingCenterCode { get; set; }
        public long? MarketerCode { get; set; }
        public long? DocumentTypeCode { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public long FromYear { get; set; }
        public long ToYear { get; set; }
    }
    /// <summary>
    /// Adds a browsing level from EnumManager.SaleLevels. StoreCode is a string here, while
    /// StoreTurnoverParamModel, which shares the same base, declares StoreCode as long?.
    /// </summary>
    public class SaleReportHybridBrowsingParamModel : SaleTurnoverFilterParamModel
    {
        public EnumManager.SaleLevels Level { get; set; }
        public string StoreCode { get; set; }
    }
    /// <summary>
    /// One grouped row of the sale hybrid browsing report. Every amount is a non-nullable decimal
    /// defaulting to 0, and the decimal-count fields are int. The __RowNo_ and __RC members are
    /// declared as int here, while several other models declare __RC as long.
    /// </summary>
    public class SaleReportHybridBrowsingModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public long DocumentCount { get; set; }
        public decimal SumPrice { get; set; }
        public decimal SumNetPrice { get; set; }
        public decimal SumPriceSale { get; set; }
        public decimal SumPricePurchase { get; set; }
        public decimal SumPricePurchaseRet { get; set; }
        public decimal SumPriceSaleRet { get; set; }
        public decimal SumPricePreInvoice { get; set; }
        public decimal SumValueAdded { get; set; }
        public decimal SumDiscount { get; set; }
        public string ProductGroupName { get; set; }
        public long ProductGroupCode { get; set; }
        public string UnitName { get; set; }
        public string ProductId { get; set; }
        public long ProductCode { get; set; }
        public string ProductBarcode { get; set; }
        public string Summary { get; set; }
        public string CustomerGroupName { get; set; }
        public string NationalCode { get; set; }
        public int CurrencyDecimalCount { get; set; }
        public int UnitDecimalCount { get; set; }
        public int __RowNo_ { get; set; }
        public int __RC { get; set; }
    }
    /// <summary>
    /// Narrows a sale turnover filter to a store, a serial number and a part. All three are
    /// optional, and nulls leave the inherited filters unchanged.
    /// </summary>
    public class StoreTurnoverParamModel : SaleTurnoverFilterParamModel
    {
        public long? StoreCode { get; set; }
        public string ProductSerialNumber { get; set; }
        public long? PartCode { get; set; }
    }
    #endregion

    #region StoreReportHybridBrowsingModel
    /// <summary>
    /// Store browsing filter in which every code, the serial, the dates and even the years are
    /// strings. This differs from the numeric codes and years of SaleTurnoverFilterParamModel, so
    /// values must be formatted as text when passed across. Circulation is a bool and defaults to
    /// false.
    /// </summary>
    public class StoreReportHybridBrowsingParamModel : FilterParamModel
    {
        public EnumManager.StoreLevels Level { get; set; }

        public string StoreCode { get; set; }
        public string ProductCode { get; set; }
        public string DocumentTypeCode { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerCode2 { get; set; }
        public string ProductGroupCode { get; set; }
        public string PropertyCode { get; set; }
        public string Serial { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string FromYear { get; set; }
        public string ToYear { get; set; }
        public bool Circulation { get; set; }
    }
    /// <summary>
    /// One grouped row of the store hybrid browsing report. In and out amounts and prices are
    /// non-nullable decimals. PartCode is the only nullable code.
    /// </summary>
    public class StoreReportHybridBrowsingModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public decimal RialBalance { get; set; }
        public long DocumentCount { get; set; }
        public decimal AmountIn { get; set; }
        public decimal AmountOut { get; set; }
        public decimal Remained { get; set; }
        public long RialRowCount { get; set; }
        public long NoRialRowCount { get; set; }
        public long RowCount { get; set; }
        public decimal PriceIn { get; set; }
        public decimal PriceOut { get; set; }
        public string ProductId { get; set; }
        public string UnitName { get; set; }
        public string ProductGroupName { get; set; }
        public long ProductGroupCode { get; set; }
        public string ProductSerialNumber { get; set; }
        public long? PartCode { get; set; }
        public string Summary { get; set; }
        public string ProductBarcode { get; set; }
        public int UnitDecimalCount { get; set; }
        /// <summary>
        /// The explicit = 0 matches the default for long; it only documents the starting value.
        /// </summary>
        public long InvalidDocumentCount { get; set; } = 0;
        public int CurrencyDecimalCount { get; set; }
        public int __RowNo_ { get; set; }
        public int __RC { get; set; }
    }
    #endregion
    #region ReportRialBrowsingParamModel
    /// <summary>
    /// Rial browsing takes only an upper date bound, ToDate, with no FromDate. The part filter is
    /// named CodePart here, while the row model names it PartCode.
    /// </summary>
    public class ReportRialBrowsingParamModel : FilterParamModel
    {
        public EnumManager.StoreRialBrowsingLevel Level { get; set; }

        public string ToDate { get; set; }
        public long? StoreCode { get; set; }
        public long? ProductCode { get; set; }
        public long? CodePart { get; set; }
    }
    /// <summary>
    /// One row of the rial browsing report. RialBalance, PriceIn and PriceOut are nullable while
    /// AmountIn, AmountOut and Remained are not, so a row can carry quantities with no price data.
    /// </summary>
    public class ReportRialiBrowsing
    {
        public decimal? RialBalance { get; set; }
        public decimal? PriceIn { get; set; }
        public decimal? PriceOut { get; set; }
        /// <summary>
        /// LastRialDateLocal and LastRialDate, like FactorDateLocal and FactorDate below, pair a
        /// text date with a DateTime?; the class does not derive either from the other.
        /// </summary>
        public string LastRialDateLocal { get; set; }
        public DateTime? LastRialDate { get; set; }
        public string ProductId { get; set; }
        public long RowCount { get; set; }
        public string ProductGroupName { get; set; }
        public long ProductGroupCode { get; set; }
        public string ProductName { get; set; }
        public long ProductCode { get; set; }
        public decimal Remained { get; set; }
        public long RialRowCount { get; set; }
        public long NoRialRowCount { get; set; }
        public string UnitName { get; set; }
        public decimal AmountOut { get; set; }
        public decimal AmountIn { get; set; }
        public string StoreName { get; set; }
        public long StoreCode { get; set; }
        public string CustomerName { get; set; }
        public long CustomerCode { get; set; }
        public string FactorDateLocal { get; set; }
        public DateTime? FactorDate { get; set; }
        public string FactorTime { get; set; }
        public long FactorSerial { get; set; }
        public long FactorNumber { get; set; }
        public string DocumentTypeName { get; set; }
        public long ArticleCode { get; set; }
        public long? ArticleBaseCode { get; set; }
        public string Summary { get; set; }
        public string TrackingCode { get; set; }
        public string TrackingDate { get; set; }
        public long? PartCode { get; set; }
        public int UnitDecimalCount { get; set; }
        public int __RowNo_ { get; set; }
        public int __RC { get; set; }
    }
    #endregion
    #endregion
    #region ProductCardexModel
    /// <summary>
    /// Cardex request for one product id. Store, unit and year bounds are all optional; unlike the
    /// sale filter, FromYear and ToYear are nullable here, so leaving them unset sends null rather
    /// than 0.
    /// </summary>
    public class ProductCardexParamModel
    {
        public string ProductId { get; set; }
        public long? StoreCode { get; set; }
        public long? UnitCode { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public long? FromYear { get; set; }
        public long? ToYear { get; set; }
    }
    #region ProductTurnoverModel
    /// <summary>
    /// One turnover line of a product, and the base of both ProductTurnoverRemainedModel and
    /// ProductTurnoverAccountModel. It carries separate In/Out pairs alongside single Price and
    /// Amount values; the class sets no relation between them. __RC is long here, while __RowNo_
    /// stays int.
    /// </summary>
    public class ProductTurnoverModel
    {
        public long? AccDocumnetCode { get; set; }
        public long ArticleCode { get; set; }
        public string Summery { get; set; }
        public long FactorSerial { get; set; }
        public long FactorNumber { get; set; }
        public DateTime? FactorDate { get; set; }
        public string FactorDateLocal { get; set; }
        public string FactorTime { get; set; }
        public long Year { get; set; }
        public bool IsCertain { get; set; }
        public bool IsConfirm { get; set; }
        public string UnitName { get; set; }
        public long UnitCode { get; set; }
        public int UnitDecimalCount { get; set; }
        public string ProductName { get; set; }
        public string ProductId { get; set; }
        public long ProductCode { get; set; }
        public long? PartCode { get; set; }
        public long ProductGroupCode { get; set; }
        public string StoreName { get; set; }
        public long StoreCode { get; set; }
        public string DocumentTypeName { get; set; }
        public long DocumentTypeCode { get; set; }
        public bool IsEffectInventory { get; set; }
        /// <summary>
        /// Direction of the line as an EnumManager.StateInOut value, kept beside the separate In
        /// and Out amount fields.
        /// </summary>
        public EnumManager.StateInOut StateInOut { get; set; }
        public long DocumentTypeParentCode { get; set; }
        public long? ShoppingCenterCode { get; set; }
        public string TrackingCode { get; set; }
        public string TrackingDate { get; set; }
        public long CurrencyCode { get; set; }
        public string CustomerName { get; set; }
        public long CustomerCode { get; set; }
        public long? Customer2Code { get; set; }

        public decimal PriceIn { get; set; }
        public decimal PriceOut { get; set; }
        public decimal Price { get; set; }

        public decimal AmountIn { get; set; }
        public decimal AmountOut { get; set; }
        public decimal Amount { get; set; }
        public int __RowNo_ { get; set; }
        public long __RC { get; set; }
        public int CurrencyDecimalCount { get; set; }
    }
    /// <summary>
    /// Adds TurnoverIn, TurnoverOut and Remained to a turnover line. Nothing here computes them, so
    /// they stay 0 until the filling code sets them.
    /// </summary>
    public class ProductTurnoverRemainedModel : ProductTurnoverModel
    {
        public decimal TurnoverIn { get; set; }
        public decimal TurnoverOut { get; set; }
        public decimal Remained { get; set; }
    }
    #endregion
    #endregion
    #region ProductPricesParamModel
    /// <summary>
    /// Price lookup parameters. CanSale is a bool?, so it has three states: null, true and false.
    /// IsShopMode starts explicitly false, and every code filter is optional.
    /// </summary>
    public class ProductPricesParamModel
    {
        public long? StoreCode { get; set; }
        public string Search { get; set; }
        public long? PriceListCode { get; set; }
        public long? DocumentTypeCode { get; set; }
        public long? DiscountListCode { get; set; }
        public string Date { get; set; }
        public bool IsShopMode { get; set; } = false;
        public string Sort { get; set; }
        public bool? CanSale { get; set; }
    }
    /// <summary>
    /// A product priced for sale. Code defaults to -1, so an instance with no assigned code can be
    /// told apart from a real code of 0.
    /// </summary>
    public class ProductPriceModel
    {
        public long Code { get; set; } = -1;
        public string Name { get; set; }
        public string Id { get; set; }
        public decimal BuyPrice { get; set; }
        public decimal SalePrice { get; set; }
        public long StateSerial { get; set; }
        public string StateSerialName { get; set; }
        public long? TaxTypeCode { get; set; }
        public string TaxTypeName { get; set; }
        public long UnitCode { get; set; }
        public string UnitName { get; set; }
        public long UnitCount { get; set; }
        public int UnitDecimalCount { get; set; }
        public long? CodePart { get; set; }
        //-------------discount
        public decimal Discount { get; set; }
        /// <summary>
        /// DiscountList, Barcodes, SecondUnits and SerialList have no initializer and start null,
        /// unlike the lists of ProductParamModel, which start empty.
        /// </summary>
        public List<ProductDiscountModel> DiscountList { get; set; }
        //-------------other info
        public bool IsWeightBarcode { get; set; }
        public string DiscountName { get; set; }
        /// <summary>
        /// DiscountType is the EnumManager.DiscountType enum here, while DiscountListProductModel
        /// stores its DiscountType as a plain int.
        /// </summary>
        public EnumManager.DiscountType DiscountType { get; set; }
        public List<BarcodeModel> Barcodes { get; set; }
        public List<ProductUnitPriceModel> SecondUnits { get; set; }
        public List<ProductInventoryModel> SerialList { get; set; }
        /// <summary>
        /// Tax and Toll are nullable decimals, so a product can lack either one; TaxInPrice is a
        /// separate flag.
        /// </summary>
        public decimal? Tax { get; set; }
        public decimal? Toll { get; set; }
        public bool TaxInPrice { get; set; }
        public bool CanReturn { get; set; }
        public bool CanSale { get; set; }
    }
    #endregion
    #region ProductFirstInventory
    /// <summary>
    /// One opening stock entry. Amount and UnitCode are required value types, Price is optional,
    /// and StoreCode is a non-nullable long defaulting to 0.
    /// </summary>
    public class ProductFirstInventoryParamModel
    {
        public long StoreCode { get; set; }
        public decimal Amount { get; set; }
        public long UnitCode { get; set; }
        public decimal? Price { get; set; }
        public string Summery { get; set; }
    }
    /// <summary>
    /// Adds store and unit display names to an opening stock entry.
    /// </summary>
    public class ProductFirstInventoryModel : ProductFirstInventoryParamModel
    {
        public string StoreName { get; set; }
        public string UnitName { get; set; }
    }
    /// <summary>
    /// Opening stock for one product id. The list holds the parameter type, not
    /// ProductFirstInventoryModel, so the names are not carried in, and the list starts null.
    /// </summary>
    public class ProductFirstInventoryListParamModel
    {
        public List<ProductFirstInventoryParamModel> ProductInventory { get; set; }
        public string ProductId { get; set; }
    }
    #endregion
    #region ProductTurnoverAccount
    /// <summary>
    /// Turnover line with nullable account codes added for each role: final price, stock, in/out,
    /// customer and shopping center. Customer has a third code, CustomerTafsilCode2, and shopping
    /// center has only a tafsil code.
    /// </summary>
    public class ProductTurnoverAccountModel : ProductTurnoverModel
    {
        public long? FinalPriceMoainCode { get; set; }
        public long? FinalPriceTafsilCode { get; set; }

        public long? StockMoainCode { get; set; }
        public long? StockTafsilCode { get; set; }

        public long? InOutMoainCode { get; set; }
        public long? InOutTafsilCode { get; set; }

        public long? CustomerMoainCode { get; set; }
        public long? CustomerTafsilCode { get; set; }
        public long? CustomerTafsilCode2 { get; set; }

        public long? ShoppingCenterTafsilCode { get; set; }
    }
    #endregion
    #region Store
    /// <summary>
    /// CreditType is non-nullable and always carries a value, while StoreType is nullable and can
    /// be left unset.
    /// </summary>
    public class StoreFilterParamModel : FilterComboParamModel
    {
        public EnumManager.StoreCreditType CreditType { get; set; }
        public EnumManager.StoreType? StoreType { get; set; }
    }
    /// <summary>
    /// Store save parameters. Users uses a target-typed new() and starts as an empty
    /// List&lt;long&gt;, so a store saved without users sends an empty list, not null.
    /// </summary>
    public class StoreParamModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public bool IsAllProductCredit { get; set; }
        public bool IsAllUserCredit { get; set; }
        public EnumManager.StoreType StoreType { get; set; }
        public long? TafsilCode { get; set; }
        public string Summery { get; set; }
        public long? BranchCode { get; set; }
        public List<long> Users { get; set; } = new();
    }
    /// <summary>
    /// Store row for display. StoreType is a long here but an EnumManager.StoreType in
    /// StoreParamModel, so mapping between the two needs a cast. Users starts as an empty list of
    /// CodeNameViewModel.
    /// </summary>
    public class StoreModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public long StoreType { get; set; }
        public long? TafsilCode { get; set; }
        public string TafsilName { get; set; }
        public bool IsAllProductCredit { get; set; } = false;
        public bool IsAllUserCredit { get; set; } = false;
        public long? BranchCode { get; set; }
        public string BranchName { get; set; }
        public string Summery { get; set; }
        public int __RowNo_ { get; set; }
        public long __RC { get; set; }
        public List<CodeNameViewModel> Users { get; set; } = new();
    }
    #endregion
    #region DiscountList
    /// <summary>
    /// Discount list header with its price lists and product entries. Both lists start null, and
    /// dates travel as local strings.
    /// </summary>
    public class DiscountListModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public bool IsRequire { get; set; }
        public bool IsActive { get; set; }
        public string FromDateLocal { get; set; }
        public string ToDateLocal { get; set; }
        public List<int> PriceList { get; set; }
        public List<DiscountListProductModel> DiscountListProduct { get; set; }
    }
    /// <summary>
    /// DiscountType is an int defaulting to 1. PercentAmount is nullable, so an entry can exist
    /// without an amount.
    /// </summary>
    public class DiscountListProductModel
    {
        public long ProductCode { get; set; }
        public int DiscountType { get; set; } = 1;
        public decimal? PercentAmount { get; set; }
        public long? CodePart { get; set; }
    }
    /// <summary>
    /// Adds DateTime? forms of the date range beside the inherited string forms, plus a text
    /// PriceListString beside the inherited List&lt;int&gt;.
    /// </summary>
    public class DiscountListViewModel : DiscountListModel
    {
        public string PriceListString { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public long __RC { get; set; }
        public int __RowNo_ { get; set; }
    }
    #endregion
    #region Tax
    /// <summary>
    /// Toll and Tax are long here, while the other tax fields in these models are decimal.
    /// </summary>
    public class TollTaxOldModel
    {
        public long Toll { get; set; }
        public long Tax { get; set; }
    }
    #endregion
    #region ValueAdded
    /// <summary>
    /// Amount is a string rather than a number, Type is a plain int, and Code, DocumentTypeCode and
    /// Year are nullable, so a new entry can be sent with no code.
    /// </summary>
    public class ValueAddedModel
    {
        public long? Code { get; set; }
        public string Name { get; set; }
        public string Amount { get; set; }
        public int Type { get; set; }
        public long? DocumentTypeCode { get; set; }
        public int? Year { get; set; }
        public string Summery { get; set; }
    }
    public class ValueAddedViewModel : ValueAddedModel
    {
        public string DocumentTypeName { get; set; }
        public long __RC { get; set; }
        public int __RowNo_ { get; set; }
    }
    #endregion
    #region TaxModel
    /// <summary>
    /// Adds a Description to the members of CodeNameModel.
    /// </summary>
    public class TaxModel : CodeNameModel
    {
        public string Description { get; set; }
    }
    /// <summary>
    /// Groups a tax header with its factor codes and dated details. Neither list is initialized, so
    /// both start null.
    /// </summary>
    public class TaxViewModel
    {
        public TaxModel Tax { get; set; }
        public List<long> TaxFactorCodeList { get; set; }
        public List<TaxDetailModel> TaxDetailList { get; set; }
    }
    /// <summary>
    /// One dated tax and toll rate pair. FromDate and FromDateLocal hold the start date in two
    /// forms.
    /// </summary>
    public class TaxDetailModel
    {
        public long CodeSl_Tax { get; set; }
        public DateTime? FromDate { get; set; }
        public string FromDateLocal { get; set; }
        public decimal TaxValue { get; set; }
        public decimal TollValue { get; set; }
        public string Description { get; set; }
    }
    #endregion
    #region SaleDocumentModel
    /// <summary>
    /// Header and Artikles are both created with the instance, so a new sale document has an empty
    /// header and an empty article list rather than nulls.
    /// </summary>
    public class SaleDocumentModel
    {
        public SaleDocumentHeaderModel Header { get; set; } = new SaleDocumentHeaderModel();
        public List<SaleArticleViewModel> Artikles { get; set; } = new List<SaleArticleViewModel>();
    }
    /// <summary>
    /// One sale document article. Amount and RemainAmount are non-nullable, while prices, discount,
    /// tax and toll are nullable. UnitDecimalCount is long here but int in the other models.
    /// </summary>
    public class SaleArticleViewModel
    {
        public long? Index { get; set; }
        public long? Code { get; set; }
        public long? DocumentCode { get; set; }
        public decimal? Tax { get; set; }
        public decimal? Toll { get; set; }
        public decimal? ValueAdded { get; set; }
        public long? ProductCode { get; set; }
        public string ProductId { get; set; }
        public long? ProductBarcodeType { get; set; }
        public string ProductName { get; set; }
        public long? ProductTaxTypeCode { get; set; }
        public decimal? ProductTax { get; set; }
        public decimal? ProductToll { get; set; }
        public bool ProductTaxInPrice { get; set; }
        public bool ProductCanReturn { get; set; }
        public long? ProductStateSerialCode { get; set; }
        public bool ProductIsServices { get; set; }
        public long UnitCode { get; set; }
        public long UnitDecimalCount { get; set; }
        public string UnitName { get; set; }
        public decimal? Discount { get; set; }
        public decimal? SumPrice { get; set; }
        public decimal? NetPrice { get; set; }
        public decimal Amount { get; set; }
        public string ProductSerialNumber { get; set; }
        public string Summery { get; set; }
        public string TrackingCode { get; set; }
        public string TrackingDate { get; set; }
        public decimal? Price { get; set; }
        public decimal? MainPrice { get; set; }
        public bool IsMabna { get; set; }
        public long? ArticleBaseCode { get; set; }
        public decimal RemainAmount { get; set; }
        public int CurrencyDecimalCount { get; set; }
        public long CurrencyCode { get; set; }
        public decimal CurrencyRate { get; set; }
        public string StoreName { get; set; }
        public bool IsSelected { get; set; }
        public long? AccDocumentCode { get; set; }
        public long StoreCode { get; set; }
        public decimal? FixedPrice { get; set; }
        public bool NumberingSave { get; set; }
        public long DocumentTypeParentCode { get; set; }
        public long __RC { get; set; }
    }
    #endregion
    #region ProductLite
    /// <summary>
    /// Light product row. Code and CodeGroup default to -1, CanSale to true and StateSerial to 0,
    /// so an unfilled instance already has these values.
    /// </summary>
    public class ProductLiteModel
    {
        public string Name { get; set; }
        public long Code { get; set; } = -1;
        public long CodeGroup { get; set; } = -1;
        public long UnitCode { get; set; }
        public string Made { get; set; }
        public string Model { get; set; }
        public string Summery { get; set; }
        public bool CanSale { get; set; } = true;
        public long StateSerial { get; set; } = 0;
        public long? BarcodeType { get; set; } /*نوع بارکد چه باشد*/
        public string Id { get; set; }
        public bool IsServices { get; set; }
        public string UnitName { get; set; }
        public long __RC { get; set; }
        public int __RowNo_ { get; set; }
    }
    #endregion
    #region ProductModel
    /// <summary>
    /// Full product save parameters, and the base of ProductModel. Code and CodeGroup start at -1,
    /// both CanSale and CanReturn start at true, and the order counts start at 0.
    /// </summary>
    public class ProductParamModel
    {
        public long Code { get; set; } = -1;
        public string Name { get; set; }
        public long CodeGroup { get; set; } = -1;
        public long OrderCountAlarm { get; set; } = 0;
        public long OrderCountDefault { get; set; } = 0;
        public long OrderCountMax { get; set; } = 0;
        public string Made { get; set; }
        public string Model { get; set; }
        public string Shelf { get; set; }
        public string Summery { get; set; }
        public bool CanSale { get; set; } = true;
        public bool CanReturn { get; set; } = true;
        public long StateSerial { get; set; } = 0;
        public string Id { get; set; }
        public decimal? BuyPrice { get; set; }
        public decimal? SalePrice { get; set; }
        public long? BarcodeType { get; set; } /*نوع بارکد چه باشد*/
        public string BarcodeTypeName { get; set; }
        public string StateSerialName { get; set; }
        public long? TaxTypeCode { get; set; }
        public bool IsServices { get; set; }
        /// <summary>
        /// PicThumb and HasPicThumb are separate members; setting one does not change the other.
        /// </summary>
        public byte[] PicThumb { get; set; }
        public string FileImage { get; set; }
        public bool IsInEShop { get; set; }
        public long UnitCode { get; set; }
        public int UnitDecimalCount { get; set; }
        public long? MoainCode { get; set; }
        public long? TafsilCode { get; set; }
        public long? CostCenterCode { get; set; }
        public long? ProjectCode { get; set; }
        public bool HasPicThumb { get; set; }
        public bool TaxInPrice { get; set; }
        public int __RowNo_ { get; set; }
        public long __RC { get; set; }

        /// <summary>
        /// Computed on every read: takes each BarcodeModel's Barcode and joins them with commas
        /// through the Join extension, so barcodes "111" and "222" yield "111,222". If Barcodes is
        /// set to null, Select throws ArgumentNullException on read.
        /// </summary>
        public string BarcodeString => Barcodes.Select(x => x.Barcode).Join(",");

        //Temps
        public List<BarcodeModel> Barcodes { get; set; } = new List<BarcodeModel>();
        /// <summary>
        /// Stores and SecondUnits, like Barcodes and AdditionPercentage, start as empty lists, so
        /// code can add to them without a null check.
        /// </summary>
        public List<CodeNameModel> Stores { get; set; } = new List<CodeNameModel>();
        public List<ProductSecondUnit> SecondUnits { get; set; } = new List<ProductSecondUnit>();
        /// <summary>
        /// Percentages read from the product sheet, one per comma-separated value, kept as text.
        /// </summary>
        public List<string> AdditionPercentage { get; set; } = new List<string>();
        #region PartProperty
        /// <summary>
        /// Created with the instance, so part property names are never null on a new product.
        /// </summary>
        public ProductPartPropertyName ProductPartPropertyName { get; set; } = new ProductPartPropertyName();
        public long? FinanceGroup { get; set; }
        #endregion
    }
    /// <summary>
    /// Adds the display names for the codes held in ProductParamModel, including GroupId.
    /// </summary>
    public class ProductModel : ProductParamModel
    {
        public string MoainName { get; set; }
        public string TafsilName { get; set; }
        public string CostCenterName { get; set; }
        public string ProjectName { get; set; }
        public string NameGroup { get; set; }
        public string UnitName { get; set; }
        public string TaxTypeName { get; set; }
        public string GroupId { get; set; }
    }
    #endregion
}
