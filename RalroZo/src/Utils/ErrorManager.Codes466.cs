/*
 * Supplies ready-made API error objects for validation failures in treasury articles, warehouse
 * opening stock, warehouse discrepancy documents, summary lists and point-of-sale invoice edits.
 * Each member is an expression-bodied property, so every read builds a new ErrorApiModel from a
 * code string and the result of passing a Persian message to Translate.GetValue, and no instance
 * is cached or shared between reads. Messages that hold {0} or {1} come back with those
 * placeholders unfilled, so callers must substitute the row number, article code or period
 * themselves. Codes repeat across members, so often only the message text tells these errors
 * apart.
 */
using RalroZo.Models;

namespace RalroZo.Utils
{
    public partial class ErrorManager
    {
        /// <summary>
        /// Code 2152 sits outside the neighbouring numbers; {0} is the row whose base-document
        /// article code does not exist.
        /// </summary>
        public ErrorApiModel Format_Row_BaseDocumentExists => new("2152", Translate.GetValue("ردیف {0} کد آرتیکل سند مبنا وجود ندارد"));

        /// <summary>
        /// These messages refuse a change to one field of an article, whose code goes in {0},
        /// because another article uses it as its base; this one covers the description, and the
        /// following ones take codes 467 upward.
        /// </summary>
        public ErrorApiModel TrsArticleLink_Change_Summery => new("466", Translate.GetValue("آرتیکل با کد {0} مبنای آرتیکل دیگری قرار گرفته امکان تغییر شرح آرتیکل وجود ندارد"));
        public ErrorApiModel TrsArticleLink_Change_CashDesk => new("467", Translate.GetValue("آرتیکل با کد {0} مبنای آرتیکل دیگری قرار گرفته امکان تغییر صندوق خزانه وجود ندارد"));
        public ErrorApiModel TrsArticleLink_Change_Bank => new("468", Translate.GetValue("آرتیکل با کد {0} مبنای آرتیکل دیگری قرار گرفته امکان تغییر بانک وجود ندارد"));
        public ErrorApiModel TrsArticleLink_Change_Customer => new("469", Translate.GetValue("آرتیکل با کد {0} مبنای آرتیکل دیگری قرار گرفته امکان تغییر طرف حساب وجود ندارد"));
        public ErrorApiModel TrsArticleLink_Change_Price => new("470", Translate.GetValue("آرتیکل با کد {0} مبنای آرتیکل دیگری قرار گرفته امکان تغییر مبلغ وجود ندارد"));
        public ErrorApiModel TrsArticleLink_Change_ChequeBook => new("471", Translate.GetValue("آرتیکل با کد {0} مبنای آرتیکل دیگری قرار گرفته امکان تغییر دسته چک وجود ندارد"));
        public ErrorApiModel TrsArticleLink_Change_Currency => new("472", Translate.GetValue("آرتیکل با کد {0} مبنای آرتیکل دیگری قرار گرفته امکان تغییر نوع ارز وجود ندارد"));

        public ErrorApiModel TrsArticleLink_Change_ChequeNo => new("473", Translate.GetValue("آرتیکل با کد {0} مبنای آرتیکل دیگری قرار گرفته امکان تغییر شماره چک وجود ندارد"));
        public ErrorApiModel TrsArticleLink_Change_ChequeDate => new("474", Translate.GetValue("آرتیکل با کد {0} مبنای آرتیکل دیگری قرار گرفته امکان تغییر تاریخ سررسید وجود ندارد"));
        /// <summary>
        /// The moain account, cost center, project, bank name and currency rate messages all carry
        /// code 475, so only the text shows which field was locked.
        /// </summary>
        public ErrorApiModel TrsArticleLink_Change_FromMoain => new("475", Translate.GetValue("آرتیکل با کد {0} مبنای آرتیکل دیگری قرار گرفته امکان تغییر حساب معین وجود ندارد"));
        public ErrorApiModel TrsArticleLink_Change_FromCostCenter => new("475", Translate.GetValue("آرتیکل با کد {0} مبنای آرتیکل دیگری قرار گرفته امکان تغییر حساب مرکز هزینه وجود ندارد"));
        public ErrorApiModel TrsArticleLink_Change_FromProject => new("475", Translate.GetValue("آرتیکل با کد {0} مبنای آرتیکل دیگری قرار گرفته امکان تغییر حساب پروژه وجود ندارد"));
        public ErrorApiModel TrsArticleLink_Change_BankName => new("475", Translate.GetValue("آرتیکل با کد {0} مبنای آرتیکل دیگری قرار گرفته امکان تغییر نام بانک وجود ندارد"));
        public ErrorApiModel TrsArticleLink_Change_CurrencyRate => new("475", Translate.GetValue("آرتیکل با کد {0} مبنای آرتیکل دیگری قرار گرفته امکان تغییر نرخ ارز وجود ندارد"));

        /// <summary>
        /// {0} is the product sub-unit code that was not found.
        /// </summary>
        public ErrorApiModel Format_ProductSubUitWithCode_NotExist => new("475", Translate.GetValue("واحد فرعی کالا با کد {0} وجود ندارد"));
        /// <summary>
        /// Has no placeholder, so the translated text is used as is; it asks the user to set the
        /// opening tafsil account in the accounting settings.
        /// </summary>
        public ErrorApiModel NoOpeningTafsilAccount => new("475", Translate.GetValue("حساب تفصیل افتتاحیه مشخص نشده است. لطفا در قسمت تنظیمات حسابداری نسبت به ثبت آن اقدام نمایید"));

        /// <summary>
        /// Points the user to the warehouse settings instead, where the opening customer account is
        /// missing.
        /// </summary>
        public ErrorApiModel NoOpeningCustomerAccount => new("475", Translate.GetValue("طرف حساب افتتاحیه انبار مشخص نشده است، لطفا در قسمت تنظیمات انبار نسبت به ثبت آن اقدام نمایید"));

        /// <summary>
        /// Row-level checks for warehouse opening stock: {0} is the row with a missing or invalid
        /// store name, a missing unit or a missing quantity.
        /// </summary>
        public ErrorApiModel StoreNotEnteredRow => new("475", Translate.GetValue("ردیف {0} نام انبار وارد نشده است"));
        public ErrorApiModel StoreNotValidRow => new("475", Translate.GetValue("ردیف {0} نام انبار معتبر نمی باشد"));
        public ErrorApiModel UnitNotEnteredRow => new("475", Translate.GetValue("ردیف {0} واحد کالا وارد نشده است"));
        public ErrorApiModel QtyNotEnteredRow => new("475", Translate.GetValue("ردیف {0} موجودی وارد نشده است"));

        /// <summary>
        /// All three carry code 1574: a general failure saving initial product stock, and no
        /// records to build a shortage or surplus warehouse discrepancy document.
        /// </summary>
        public ErrorApiModel ErrorProductFirstInventory => new("1574", Translate.GetValue("خطا در ثبت موجودی اولیه کالا"));
        public ErrorApiModel NoRecordForReducedStoreDocument => new("1574", Translate.GetValue("رکوردی برای ثبت سند مغایرت کسر انبار وجود ندارد"));
        public ErrorApiModel NoRecordForAddedStoreDocument => new("1574", Translate.GetValue("رکوردی برای ثبت سند مغایرت اضافی انبار وجود ندارد"));

        /// <summary>
        /// Raised when the warehouse settings lack the document used as the equivalent of a
        /// shortage or surplus discrepancy document.
        /// </summary>
        public ErrorApiModel NoStoreReducedParentCode => new("475", Translate.GetValue("سند معادل مغایرت کسر انبار مشخص نشده است، لطفا در قسمت تنظیمات انبار نسبت به ثبت آن اقدام نمایید"));
        public ErrorApiModel NoStoreAddedParentCode => new("475", Translate.GetValue("سند معادل مغایرت اضافی انبار مشخص نشده است، لطفا در قسمت تنظیمات انبار نسبت به ثبت آن اقدام نمایید"));

        /// <summary>
        /// Blocks editing while a warehouse discrepancy document exists.
        /// </summary>
        public ErrorApiModel ConflictStoreDocumentExists => new("475", Translate.GetValue("به علت وجود سند مغایرت انبار امکان ویرایش وجود ندارد"));

        public ErrorApiModel IncorrectTime => new("475", Translate.GetValue("زمان را به صورت صحیح وارد نمایید"));

        /// <summary>
        /// Summary list checks cover a missing code, title, receipt list or year and an invalid
        /// month; the accounting-document messages tell apart the case where one already exists
        /// from the case where none exists.
        /// </summary>
        public ErrorApiModel SummaryListCodeNotEntered => new("475", Translate.GetValue("کد صورتخلاصه وارد نشده"));
        public ErrorApiModel SummaryListHasAccDocument => new("475", Translate.GetValue("صورتخلاصه دارای سند حسابداری است، امکان ویرایش یا حذف وجود ندارد"));
        public ErrorApiModel SummaryListNameNotEntered => new("475", Translate.GetValue("عنوان صورتخلاصه وارد نشده است"));
        public ErrorApiModel SummaryListReceiptNotEntered => new("475", Translate.GetValue("لیست فیش های صورتخلاصه وارد نشده است"));
        public ErrorApiModel SummaryListMonthNotEntered => new("475", Translate.GetValue("ماه صورتخلاصه درست وارد نشده است"));
        public ErrorApiModel SummaryListYearNotEntered => new("475", Translate.GetValue("سال صورتخلاصه وارد نشده است"));
        public ErrorApiModel SummaryListHasAlreadyAccDoc => new("475", Translate.GetValue("صورتخلاصه دارای سند حسابداری است"));
        public ErrorApiModel SummaryListHasNotAccDoc => new("475", Translate.GetValue("صورتخلاصه دارای سند حسابداری نیست"));

        /// <summary>
        /// Raised when employees' bank account numbers are incomplete for the bank disk.
        /// </summary>
        public ErrorApiModel BankDisketNotPersonnelAccount => new("475", Translate.GetValue("اطلاعات شماره حساب کارمندان کامل نیست"));

        /// <summary>
        /// {0} is the number of the closed point-of-sale cash desk that blocks invoice editing.
        /// </summary>
        public ErrorApiModel PosSystemClosedCantEdit => new("475", Translate.GetValue("صندوق فروشگاهی شماره {0} بسته شده است. امکان ویرایش فاکتور وجود ندارد"));

        /// <summary>
        /// Takes two placeholders, {0} for the item being edited and {1} for the stock-taking
        /// period it belongs to.
        /// </summary>
        public ErrorApiModel FactorExportedFromStoreHandlingCantEdit => new("2143", Translate.GetValue("{0} متعلق به دوره انبارگردانی {1} است امکان ویرایش وجود ندارد"));

    }
}
