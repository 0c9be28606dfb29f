using RalroZo.Utils;

namespace RalroZo.Models
{
    /// <summary>
    /// Parent system of a document type and whether documents can be entered under it.
    /// </summary>
    public class DocumentTypeParentModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public EnumManager.StateInOut StateInOut { get; set; }
        public bool CanSubmitDocument { get; set; }
       
    }

    public class DocumentTypeParentFilterParamModel
    {
        //آیا فاکتور فروش است؟
        public bool IsSaleDocument { get; set; }
    }


    /// <summary>
    /// Input for saving a document type; Code -1 means a new one.
    /// </summary>
    public class DocumentTypeParamModel
    {
        public long Code { get; set; } = -1;
        public string Name { get; set; }
        //بردارنده:ورود به انبار
        public bool IsEffectInventory { get; set; }
        //نوع جهت حساب
        public EnumManager.StateInOut StateInOut { get; set; }
        //سیستم والد
        public long ParentCode { get; set; }
        public bool CanSubmitDocument { get; set; }
        //سند پایه
        public long? BaseDocumentTypeCode { get; set; }
        //نویسای پیش فرض
        public string Summery { get; set; }
        //معین بهای تمام شده
        public long? StockMoainCode { get; set; }
        //تفصیلی بهای تمام شده
        public long? StockTafsilCode { get; set; }
        //معین بردارنده
        public long? InOutMoainCode { get; set; }
        //تفصیلی بردارنده
        public long? InOutTafsilCode { get; set; }
        //معین مبلغ نهایی
        public long? FinalPriceMoainCode { get; set; }
        //تفصیلی مبلغ نهایی
        public long? FinalPriceTafsilCode { get; set; }
        //فاکتور پایه
        public bool BaseRequire { get; set; }
        //معین تفصیل مشتریان
        public long? CustomerMoainCode { get; set; } = -1;

    }

    /// <summary>
    /// A document type as read back, with ledger names and paging columns.
    /// </summary>
    public class DocumentTypeModel : DocumentTypeParamModel
    {
        //دارای گردش
        public bool HasTurnover { get; set; }
        //نام سیستم والد
        public string ParentName { get; set; } 
        public long? BaseDocumentParentCode { get; set; }
        //فاکتور فروش
        public bool IsSaleDocument { get; set; }
        //تفصیلی مبلغ نهایی
        public string FinalPriceTafsilName { get; set; }
        //معین مبلغ نهایی
        public string FinalPriceMoainName { get; set; }
        //تفصیلی بردارنده
        public string InOutTafsilName { get; set; }
        //معین بردارنده
        public string InOutMoainName { get; set; }
        //تفصیلی بهای تمام شده
        public string StockTafsilName{ get; set; }
        //معین بهای تمام شده
        public string StockMoainName { get; set; }
        //معین تفصیل مشتریان
        public string CustomerMoainName { get; set; }

        public string BaseDocumentTypeName { get; set; }

        public int __RowNo_ { get; set; }
        public long __RC { get; set; }

    }


    public class DocumentTypeFilterParamModel : FilterComboParamModel
    {
        public EnumManager.DocumentTypeState? State { get; set; }
    }
    public class DocumentTypeCodeParamModel
    {
        public long DocumentTypeCode { get; set; }
    }
}
