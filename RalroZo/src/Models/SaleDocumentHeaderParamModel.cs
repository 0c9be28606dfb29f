using System;
namespace RalroZo.Models
{
    /// <summary>
    /// Header input for a sale invoice; -1 in the code fields means not yet chosen.
    /// </summary>
    public class SaleDocumentHeaderParamModel
    {

        //سال جاری
        public long FactorSerial { get; set; } = -1;
        //شماره فاکتور
        public long? FactorNumber { get; set; }
        //کد اتاف
        public long? CodeAtf { get; set; }
         //آدرس محل تحویل کالا
        public string ProductDeliveryAddress { get; set; }
        //مبدا حساب
        public long? Customer2Code { get; set; }
         //نویسه فاکتور
        public string Summery { get; set; }
        //تاریخ فاکتور
        public string FactorDatePersian { get; set; } 
        //فاکتور توضیحات مشتری
        public string CustomerDesc { get; set; }
        //کد مرکز خرید
        public long? ShoppingCenterCode { get; set; }
        //کد بازاریاب
        public long? MarketerCode { get; set; }
        //زمان صدور فاکتور
        public string FactorTime { get; set; }
        //تلفن های متفرقه
        public string EtcTel { get; set; }
        //کد سیستم فروش
        public long? PosSystemCode { get; set; }
        //انبار حواله
        public long? ToStoreCode { get; set; }
        //صدور با شماره گذاری
        public bool NumberingSave { get; set; }
        //نوع ارز
        public long? CurrencyCode { get; set; }
        //نرخ تبدیل ارز
        public decimal CurrencyRate { get; set; } = 1;
        //کد فاکتور پایه
        public long? BaseDocumentCode { get; set; }


        //شناسه سیستم فروش
        public long? SaleSystemCode { get; set; }
        //کد هندلینگ
        public long? StoreHandlingCode { get; set; }
        //کد نوع سند
        public long DocumentTypeCode { get; set; } = -1;
        /// <summary>
        /// -1 here is a placeholder that must be replaced before saving.
        /// </summary>
        public long CustomerCode { get; set; } = -1;
        public long StoreCode { get; set; } = -1;



    }

    /// <summary>
    /// Invoice header as read back, with totals and who registered it.
    /// </summary>
    public class SaleDocumentHeaderModel
    {
        public long Year { get; set; }
        public long FactorSerial { get; set; } = -1;
        //شماره فاکتور
        public long? FactorNumber { get; set; }
        //کد اتاف
        public long? CodeAtf { get; set; }
        public string CustomerName { get; set; }
        public long? Customer2Code { get; set; }
        public string Summery { get; set; }
        //تاریخ فاکتور
        public string FactorDatePersian { get; set; }
        public string CustomerDesc { get; set; }
        //کد مرکز خرید
        public long? ShoppingCenterCode { get; set; }
        //کد بازاریاب
        public long? MarketerCode { get; set; }
        //زمان صدور فاکتور
        public string FactorTime { get; set; }
        //تلفن های متفرقه
        public string EtcTel { get; set; }
        //کد سیستم فروش
        public long? PosSystemCode { get; set; }
        //انبار حواله
        public long? ToStoreCode { get; set; }
        //صدور با شماره گذاری
        public bool NumberingSave { get; set; }
        //نوع ارز
        public long? CurrencyCode { get; set; }
        //نرخ تبدیل ارز
        public decimal CurrencyRate { get; set; } = 1;
        /// <summary>
        /// Decimal places used when showing the amounts of this invoice.
        /// </summary>
        public int DecimalCount { get; set; }
        //کد فاکتور پایه
        public long? BaseDocumentCode { get; set; }
        public long? BaseDocumentTypeCode { get; set; }
        public decimal SumValueAdded { get; set; }
        public decimal SumDiscount { get; set; }
        public decimal SumPrice { get; set; }
        public decimal SumNetPrice { get; set; }
        public bool IsCertain { get; set; }
        public string DeviceName { get; set; }
        //شناسه سیستم فروش
        public long? SaleSystemCode { get; set; }
        public long? SaleSystemParentCode { get; set; }
        //آدرس محل تحویل کالا
        public string ProductDeliveryAddress { get; set; }
        public string UserNameInsertDocument { get; set; }
        /// <summary>
        /// The invoice date is held both as DateTime and as a local-calendar string.
        /// </summary>
        public DateTime? FactorDate { get; set; }
        public DateTime? RegDate { get; set; }
        public string RegDateLocal { get; set; }
        public string DocumentTypeName { get; set; }
        //کد نوع سند
        public long DocumentTypeCode { get; set; } = -1;
        public long CustomerCode { get; set; } = -1;
        public long StoreCode { get; set; } = -1;
    }
}
