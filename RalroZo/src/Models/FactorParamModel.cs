/*
 * Bodies for creating, pricing, returning and changing the state of factors. FactorParamModel
 * carries a header, sale and TRS article lists, a RoundValue and payment parts, and
 * FactorInsertParamModel adds the nullable IsAllowZeroPrice switch. The pricing and return models
 * build on FactorSerialParamModel, so each names a factor by serial and adds the products
 * involved. ChangeDocumentStateParamModel pairs one State flag with a whole inherited list of
 * serials.
 */
using System.Collections.Generic;
using Utils;

namespace RalroZo.Models
{
    public class FactorParamModel
    {
        public SaleDocumentHeaderParamModel Header { get; set; }
        public List <SaleDocumentArticleModel> Artikles { get; set; }
        public List <TrsDocumentArticleParamModel>TrsArtikles { get; set; }
        public long RoundValue{ get; set; }
        public List<PaymentPartDetailModel>PaymentPartList { get; set; }
    }
 
    public class FactorInsertParamModel : FactorParamModel
    {
        public bool? IsAllowZeroPrice { get; set; }

    }

    public class CalculateFactorPriceParamModel: FactorSerialParamModel
    {
        public List<CalculateFactorPriceModel> ReturnProduct { get; set; }
    }

    /// <summary>
    /// Adds a summary and a required document type to the inherited serial and product list.
    /// </summary>
    public class ReturnFactorParamModel : CalculateFactorPriceParamModel
    {
        public string Summery { get; set; }
        public long DocumentTypeCode { get; set; }

    }

    public class ChangeDocumentStateParamModel : FactorSerialListParamModel
    {
        public bool State { get; set; }
    }

    public class PreInvoiceParamModel
    {
        public string FactorId { get; set; }
        public string JsonCodeRiz { get; set; }
    }

    public  class BasisDocumentListParamModel : FilterComboParamModel
    {
        public long? DocumentTypeParentCode { get; set; }
        public long? DocumentTypeCode { get; set; }
        public long? StoreCode { get; set; }
        public long? CustomerCode { get; set; }
        public long? CurrencyCode { get; set; }
        public long? FactorSerial { get; set; }
        public bool? HasRemained { get; set; }

    }
}
