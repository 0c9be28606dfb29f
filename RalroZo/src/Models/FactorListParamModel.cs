/*
 * Request shapes for listing and fetching factors, each extending FilterParamModel with its own
 * criteria. Nullable codes and flags let a caller leave a criterion unset. Date bounds travel as
 * strings, not DateTime, so their format is left to whatever parses them.
 */
using RalroZo.Utils;

namespace RalroZo.Models
{
 

    /// <summary>
    /// Lists factors by a required document mode, with optional cash desk, document type and date
    /// range.
    /// </summary>
    public class FactorListParamModel: FilterParamModel
    {
        public EnumManager.DocumentMode DocumentMode { get; set; }
        public long? ShopCashDeskCode { get; set; }
        public long? DocumentTypeCode { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
    }

    /// <summary>
    /// Sale-side listing adds store, customer, currency, sale system, the MySelf flag and a
    /// SelectionCriteria string to the common criteria.
    /// </summary>
    public class SaleFactorListParamModel: FilterParamModel
    {
        public long? ShopCashDeskCode { get; set; }
        public long? DocumentTypeCode { get; set; }
        public long? DocumentTypeParentCode { get; set; }
        public long? StoreCode { get; set; }
        public long? CustomerCode { get; set; }
        public long? CurrencyCode { get; set; }
        public long? SaleSystemCode { get; set; }
        public bool? MySelf { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string SelectionCriteria { get; set; }
    }

    public class StoreFactorListParamModel: FilterParamModel
    {
        public EnumManager.DocumentMode DocumentMode { get; set; }
        public long? DocumentTypeCode { get; set; }
        public bool? MySelf { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string SelectionCriteria { get; set; }

    }
    public class AllFactorListParamModel: FilterParamModel
    {
        public long? SaleSystemCode { get; set; }
        public long? DocumentTypeCode { get; set; }
        public bool? ShopMode { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string SelectionCriteria { get; set; }

    }
    /// <summary>
    /// Fetches one factor by its serial. LoadArtikles, IsCopy and IsBase are not nullable, so an
    /// omitted flag arrives as false.
    /// </summary>
    public class GetFactorParamModel : FilterParamModel
    {
        public long FactorSerial { get; set; }
        public long? DocumentTypeCode { get; set; }
        public long? Year { get; set; }
        public bool LoadArtikles { get; set; }
        public bool IsCopy { get; set; }
        public bool IsBase{ get; set; }

    }
}
