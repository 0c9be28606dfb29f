using System.Collections.Generic;

namespace RalroZo.Models
{
    /// <summary>
    /// A single slip line listed under a summary form.
    /// </summary>
    public class SummaryFormDetailParamModel
    {
        public long ReceiptCode { get; set; }
        public long TotalAmount { get; set; }
        public string PersonnelName { get; set; }
        public long WorkshopCode { get; set; }

    }
    /// <summary>
    /// A summary form sent on save or opened for editing, with its slips. Year and Month are kept
    /// apart here and packed into YearMonth when stored.
    /// </summary>
    public class SummaryFormParamModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        //نوع
        public int? Type { get; set; }
        //سال
        public int Year { get; set; }
        //ماه
        public int Month { get; set; }
        public List<SummaryFormDetailParamModel> Details { get; set; } = new List<SummaryFormDetailParamModel>();
    }
    /// <summary>
    /// Header of a summary form that groups the slips of one month.
    /// </summary>
    public class SummaryFormModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public int YearMonth { get; set; }
        public string Description { get; set; }
        //نوع
        public int? Type { get; set; }
        public string TypeName { get; set; }
        //تعداد فیش
        public int ReceiptCount { get; set; }
        //سال مالی
        public long? FinancialYear { get; set; }
        //کد سند حسابداری
        public long? AccDocumentCode { get; set; }

    }

    /// <summary>
    /// Per-person figures for the monthly tax file, one row per slip.
    /// </summary>
    public class SummaryFormTaxModel
    {
        public long ReceiptCode { get; set; }
        //وضعیت کارکرد پرسنل
        public long PersonnelState { get; set; }
       
        //تاریخ خروج
        public string EndWorker { get; set; }
        //تاریخ ورود
        public string StartWorker { get; set; }
        //کد ملی
        public string NationalCode { get; set; }
        //روزهای کارکرد
        public int QtyDayWork { get; set; }
        //مزد و مزایا
        public long TotalAmount { get; set; }
        //پاداش سنوات
        public long TotalPrice { get; set; }
        //حق مسکن
        public long HousingAmount { get; set; }
        //اضافه کار
        public long ExtWorkAmount { get; set; }
        //پاداش
        public long RewardAmount { get; set; }

        //بازپرداخت مالیات
        public long TaxAmount { get; set; }

        //نوع ارز
        public long CurrencyType1 { get; set; }
        //نحوه پرداخت
        public long PaymentType { get; set; }
        //نرخ بر حسب ارز
        public int CurrencyExchangeAmount { get; set; }
        //افزایشی مزد
        public long TotalIncPrice { get; set; }
        //کسری مزد
        public long TotalDecPrice { get; set; }


       

    }

    /// <summary>
    /// Paged filter over the tax rows of one summary form.
    /// </summary>
    public class SummaryFormTaxFilterParamModel : FilterParamModel
    {
        public long SummaryFormCode { get; set; }

       
    }

    /// <summary>
    /// Personnel details written alongside the tax file.
    /// </summary>
    public class SummaryFormPersonnelModel 
    {
        //شماره ملی
        public string NationalCode { get; set; }
        //نام
        public string Name { get; set; }
        //کد پستی
        public string PostalCode { get; set; }
        //تلفن همراه
        public string MobileNo { get; set; }
        //وضعیت ترک کار پرسنل
        public int? PersonnelStateCode { get; set; }
        //شهر مرکز هزینه
        public string CostCenterCityName { get; set; }
        //شماره بیمه
        public string InsureNo { get; set; }
        //کشور
        public string Country { get; set; }
        //تحصیلات
        public long EducationCode { get; set; }
        //تحصیلات
        public string EducationName { get; set; }
        //سمت پرسنلی
        public string PositionName { get; set; }
        //نوع قرارداد
        public long ContractTypeCode { get; set; }
        //نوع قرارداد
        public string ContractTypeName { get; set; }
        //ملیت
        public int  Nationality { get; set; }
        //نوع دیتا
        public int DataType { get; set; }
        //آدرس محل سکونت
        public string Address { get; set; }
        //تاریخ شروع همکاری
        public string StartDateLocal { get; set; }
        //وضعیت مرکز هزینه
        public string CostCenterState { get; set; }
        //توضیحات حکم
        public string RulingDescription { get; set; }
    }

    /// <summary>
    /// Payment data for the tax disk file; every field is text so it can be written as it stands.
    /// </summary>
    public class SummaryFormTaxDiskParamModel
    {
        //سال/ماه
        public string YearMonth { get; set; }
        //مالیات مابه التفاوت
        public string CurrentYearTaxDebt { get; set; }
        //مابه التفاوت پرداخت شده
        public string LastMonthTaxDebt { get; set; }
        //نوع پرداخت
        public string PayType { get; set; }
        //شماره چک
        public string ChequeSerial { get; set; }
        //تاریخ چک
        public string ChequeDate { get; set; }
        //کد بانک
        public string BankCode { get; set; }
        //نام شعبه
        public string BranchName { get; set; }
        //شماره حساب
        public string AccountNo { get; set; }
        //مبلغ چک
        public string AmountCheque { get; set; }
        //مبلغ
        public string Amount { get; set; }
        //تاریخ پرداخت
        public string PayDate { get; set; }

        //کد فرم خلاصه
        public long SummaryFormCode { get; set; }
        //تاریخ ایجاد
        public string RegDate { get; set; }
      
    }

    /// <summary>
    /// A file sent to or from the page as a Base64 string.
    /// </summary>
    public class FileBase64ParamModel
    {
        public string File { get; set; }


    }

    /// <summary>
    /// Input for building the insurance disk file from a summary form.
    /// </summary>
    public class CreateFileInsuranceParamModel
    {
        //کد فرم خلاصه
        public long SummaryFormCode { get; set; }

        //نوع لیست
        public string ListType { get; set; }

        //شماره لیست
        public string ListNo { get; set; }

        //توضیحات فرم
        public string ListDesc { get; set; }

        //سال/ماه
        public string Monpym { get; set; }
    }

    /// <summary>
    /// Workers' rows and the employer header for the insurance file, plus the outcome of building
    /// it.
    /// </summary>
    public class FileInsuranceModel
    {
        public List<Dskwor> Dskwor { get; set; }
        public DSKKAR Dskkar { get; set; }

        public ResultModel Result { get; set; }
    }


    /// <summary>
    /// Same as FileInsuranceModel, but the employer header is also given as key/value pairs with
    /// English and Persian labels for display.
    /// </summary>
    public class FileInsuranceModel2
    {
        public List<Dskwor> Dskwor { get; set; }
        public List<DSKKARKeyValue> Dskkar { get; set; }
        public DSKKAR Dskkar2 { get; set; }

        public ResultModel Result { get; set; }
    }

    public class DSKKARKeyValue
    {
        public string KeyEn { get; set; }
        public string KeyFa { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// One bank transfer line: net pay to a person's account.
    /// </summary>
    public class SummaryFromBankModel
    {
        public long TotalAmount { get; set; }
        //شماره حساب
        public string AccountNo { get; set; }
        public long ReceiptCode { get; set; }
        public long PersonnelCode { get; set; }
    }

    /// <summary>
    /// Input for building the bank transfer file of a summary form from one bank and account.
    /// </summary>
    public class SummaryFormBankDiskParamModel
    {
        //کد فرم خلاصه
        public long SummaryFormCode { get; set; }
        //کد بانک
        public long BankCode { get; set; }
        //شماره حساب
        public string AccountNo { get; set; }
        public string Date { get; set; }
    }

    /// <summary>
    /// Where the bank file was written, and its record count and total so they can be checked
    /// against the form.
    /// </summary>
    public class SummaryFormBankDiskResult
    {
        public string Path { get; set; }
        public long RecordCount { get; set; }
        public long TotalAmount { get; set; }
        public ResultModel Result { get; set; }
    }

    /// <summary>
    /// Rows for the bank file and the line formats they are written with.
    /// </summary>
    public class BandDisketModel
    {
        public ResultModel Result { get; set; }
        public List<SummaryFromBankModel> List { get; set; }
        public List<string> FormatList { get; set; }
    }
}
