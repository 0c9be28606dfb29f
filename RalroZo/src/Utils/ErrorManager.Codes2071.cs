/*
 * Supplies numbered error objects for the ErrorManager partial class, with codes running from 2071
 * to 2151. Each one pairs a fixed code string with a Persian message passed through
 * Translate.GetValue. Every member is an expression-bodied property, so each read builds a new
 * ErrorApiModel and calls Translate.GetValue again; nothing is cached, and changing one returned
 * instance has no effect on later reads. Most messages are composite-format templates whose {0},
 * {1}… placeholders are left unfilled here, so the caller has to supply the arguments in index
 * order. Some codes belong to more than one property, and for those only the message text tells
 * the cases apart.
 */
using RalroZo.Models;

namespace RalroZo.Utils
{
    public partial class ErrorManager
    {
        /// <summary>
        /// Codes 2071–2076, together with 2082 further down, refuse deletion of a tafsil because
        /// something still depends on it: a store, a customer account, a bank account, a purchase
        /// or sale centre, an asset, or an accounting document. Each message has a single
        /// placeholder, {0}, for the tafsil.
        /// </summary>
        public ErrorApiModel Format_Tafsil_HasStore_DeleteImpossible => new ErrorApiModel("2071",
            Translate.GetValue("برای تفصیل {0} انبار تعریف شده امکان حذف وجود ندارد"));

        public ErrorApiModel Format_Tafsil_HasCustomer_DeleteImpossible => new ErrorApiModel("2072",
            Translate.GetValue("برای تفصیل {0} طرفحساب ایجاد شده امکان حذف وجود ندارد"));

        public ErrorApiModel Format_Tafsil_HasBank_DeleteImpossible => new ErrorApiModel("2073",
            Translate.GetValue("برای تفصیل {0} حساب بانکی ایجاد شده امکان حذف وجود ندارد"));

        public ErrorApiModel Format_Tafsil_HasShoppingCenter_DeleteImpossible => new ErrorApiModel("2074",
            Translate.GetValue("برای تفصیل {0} مرکز خرید یا فروش ایجاد شده امکان حذف وجود ندارد"));

        public ErrorApiModel Format_Tafsil_HasAssets_DeleteImpossible => new ErrorApiModel("2075",
            Translate.GetValue("برای تفصیل {0} دارایی در سیستم اموال تعریف شده است امکان حذف وجود ندارد"));

        public ErrorApiModel Format_Tafsil_HasAccountDocument_DeleteImpossible => new ErrorApiModel("2076",
            Translate.GetValue("برای تفصیل {0} سند حسابداری ثبت شده است امکان حذف تفصیل وجود ندارد"));

        /// <summary>
        /// Reports a duplicate moain code when it is registered. {0} is the code that already
        /// exists.
        /// </summary>
        public ErrorApiModel Format_MoainCode_AlreadyRegistered => new ErrorApiModel("2077",
            Translate.GetValue("کد معین {0} قبلا در سیستم ثبت شده است"));

        /// <summary>
        /// Codes 2078–2081 refuse deletion of a moin that still has turnover in treasury documents
        /// or in accounting documents, has accounts in cost or income types, or is used in a
        /// treasury cash desk definition.
        /// </summary>
        public ErrorApiModel Format_Moin_HasTurnoverInTreasuryDocuments_DeleteImpossible => new ErrorApiModel("2078",
            Translate.GetValue("معین {0} دارای گردش در اسناد خزانه می باشد امکان حذف وجود ندارد"));

        public ErrorApiModel Format_Moin_HasTurnoverInAccountDocuments_DeleteImpossible => new ErrorApiModel("2079",
            Translate.GetValue("معین {0} دارای گردش در اسناد حسابداری می باشد امکان حذف وجود ندارد"));

        public ErrorApiModel Format_Moin_HasAccountInAllkindsOfCostOrIncome_DeleteImpossible => new ErrorApiModel(
            "2080", Translate.GetValue("معین {0} دارای حساب در انواع هزینه یا درآمد می باشد امکان حذف وجود ندارد"));

        public ErrorApiModel Format_Moain_UsedInDefinitionOfTreasuryCashDesk_DeleteImpossible => new ErrorApiModel(
            "2081", Translate.GetValue("معین {0} در تعریف صندوق خزانه استفاده شده، امکان حذف وجود ندارد"));

        /// <summary>
        /// Belongs with the tafsil deletion family that starts at 2071. The blocking dependency
        /// here is a treasury cash desk defined for the tafsil.
        /// </summary>
        public ErrorApiModel Format_ForTafsil_TreasuryCashDeskDefined_DeleteImpossible => new ErrorApiModel("2082",
            Translate.GetValue("برای تفصیل {0} صندوق خزانه تعریف شده است امکان حذف وجود ندارد"));

        /// <summary>
        /// Codes 2083 and 2084 report duplicate registration. {0} is the account number or the
        /// total code that already exists.
        /// </summary>
        public ErrorApiModel Format_AccountNumber_AlreadyRegistered => new ErrorApiModel("2083",
            Translate.GetValue("شماره حساب {0} قبلا در سیستم ثبت شده است"));

        public ErrorApiModel Format_TotalCode_AlreadyRegistered => new ErrorApiModel("2084",
            Translate.GetValue("کد کل {0} قبلا در سیستم ثبت شده است"));

        /// <summary>
        /// Codes 2085 and 2086 follow the account hierarchy. A total account that still has moain
        /// accounts, or a group that still has total accounts, cannot be deleted.
        /// </summary>
        public ErrorApiModel Format_TotalAccount_HasMoainAccount_DeleteImpossible => new ErrorApiModel("2085",
            Translate.GetValue("برای حساب کل {0} حساب معین تعریف شده امکان حذف وجود ندارد"));

        public ErrorApiModel Format_Group_HasTotalAccount_DeleteImpossible => new ErrorApiModel("2086",
            Translate.GetValue("برای گروه {0} حساب کل تعریف شده امکان حذف وجود ندارد"));

        /// <summary>
        /// Uses three arguments: {0} and {1} sit together after the group word, and {2} is the
        /// moin. The message refuses removal of the link because an accounting document exists.
        /// </summary>
        public ErrorApiModel Format_Group_ForMoin_HasAccountDocument_DeleteLinkImpossible => new ErrorApiModel("2087",
            Translate.GetValue("گروه {0} {1} برای معین {2} دارای سند حسابداری می باشد امکان حذف ارتباط وجود ندارد"));

        /// <summary>
        /// Uses four arguments. Both {2} and {3} refer to a moin in the text, so a caller that
        /// wants the same moin shown in both places passes it twice, as separate arguments.
        /// </summary>
        public ErrorApiModel Format_InsertGroup_NotPossibleForMoin_CauseHasAccountDocument =>
            new ErrorApiModel("2088", Translate.GetValue(
                "امکان اضافه کردن گروه {0} {1} برای معین {2} وجود ندارد معین {3} دارای سند حسابداری می باشد"));

        /// <summary>
        /// Date-ordering rule for rows. The message says the date of row {0} cannot be earlier than
        /// the previous row or earlier than the start of the reconciliation range.
        /// </summary>
        public ErrorApiModel Format_RowDate_CannotBeSmallerThanPreviousRowOrStartOfConflict => new ErrorApiModel(
            "2089", Translate.GetValue("تاریخ ردیف {0} نمی تواند از ردیف قبل یا از شروع مغایرت گیری کوچکتر باشد"));

        /// <summary>
        /// Here {0} is a count of selected records, not an identifier. For example, passing 3
        /// reports that three records took part and that the range cannot be edited.
        /// </summary>
        public ErrorApiModel Format_NumberOf_SelectedRecordParticipatedInConflict_EditImpossible =>
            new ErrorApiModel("2090", Translate.GetValue(
                "تعداد {0} رکورد انتخاب شده در مغایریت گیری شرکت کرده است امکان ویرایش این محدوده وجود ندارد"));

        /// <summary>
        /// Codes 2091 and 2092 refuse deletion of store {0} while it has documents or products.
        /// </summary>
        public ErrorApiModel Format_Store_HasDocument_DeleteImpossible => new ErrorApiModel("2091",
            Translate.GetValue("انبار {0} دارای سند می باشد. امکان حذف وجود ندارد"));

        public ErrorApiModel Format_Store_HasProduct_DeleteImpossible => new ErrorApiModel("2092",
            Translate.GetValue("انبار {0} دارای کالا می باشد. امکان حذف وجود ندارد"));

        /// <summary>
        /// Shares code 2093 with the next property. It takes two arguments: {0} is the invoice
        /// serial and {1} is the article code.
        /// </summary>
        public ErrorApiModel Format_StoreDocumentsWereSuccessfullyRialededBeforeInvoiceSerial_AnErrorOccurred =>
            new ErrorApiModel("2093", Translate.GetValue("سریال فاکتور {0} کد آرتیکل {1} با خطا مواجه گردید"));

        /// <summary>
        /// Also code 2093, so a caller cannot tell it from the previous property by code alone. {0}
        /// appears twice, so one argument fills both places. The message says documents were
        /// converted to rial values up to that serial, that the serial itself failed, and that no
        /// matching production code exists.
        /// </summary>
        public ErrorApiModel Format_StoreDocumentsWereSuccessfullyRialededBeforeInvoiceSerialTolid_AnErrorOccurred =>
            new ErrorApiModel("2093", Translate.GetValue(
                "اسناد انبار تا قبل از سریال فاکتور {0} با موفقیت ریالی شد. سریال فاکتور {0} با خطا مواجه گردید. کد متناظر با اعلامیه تولید وجود ندارد"));

        /// <summary>
        /// Counterpart of the previous property for the approval step. {0} is again used twice, so
        /// one invoice serial fills both the "succeeded up to" and the "failed at" parts.
        /// </summary>
        public ErrorApiModel
            Format_StoreDocumentsWereSuccessfullyApprovedBeforeInvoiceSerial_AnErrorOccurred => new ErrorApiModel(
                "2094",
                Translate.GetValue("اسناد انبار تا قبل از سریال فاکتور {0} با موفقیت تایید شد. سریال فاکتور {0} با خطا مواجه گردید"));

        /// <summary>
        /// Refuses conversion to rial values when an entry amount is missing within the chosen
        /// store or sales serial range. {0} is that range or serial.
        /// </summary>
        public ErrorApiModel
            Format_InSelectedRangeForSerialDocumentsOfStorOrSale_EntryAmountNotEntered_RialsImpossible =>
            new ErrorApiModel("2095", Translate.GetValue(
                "در محدوده انتخاب شده برای سریال اسناد انبار یا فروش {0} مبلغ ورود وارد نشده است. امکان ریالی کردن وجود ندارد"));

        /// <summary>
        /// Codes 2096–2102 cover fund documents. The first two block deleting a fund code that has
        /// documents, or a fund type that has a fund holder.
        /// </summary>
        public ErrorApiModel Format_FundCode_HasDocument_DeleteImpossible => new ErrorApiModel("2096",
            Translate.GetValue("کد تنخواه شماره {0} در سیستم دارای سند است امکان حذف وجود ندارد"));

        public ErrorApiModel Format_FundTypeCode_HasFunder_DeleteImpossible => new ErrorApiModel("2097",
            Translate.GetValue("کد نوع تنخواه {0} در سیستم دارای تنخواه دار است امکان حذف وجود ندارد"));

        /// <summary>
        /// Codes 2098 and 2100 describe the same condition. 2098 only states that an accounting
        /// document exists; 2100 adds that deletion is refused.
        /// </summary>
        public ErrorApiModel Format_FundDocumentNumber_HaseAccountDocument => new ErrorApiModel("2098",
            Translate.GetValue("سند تنخواه با شماره {0} دارای سند حسابداری می باشد"));

        public ErrorApiModel Format_FundDocumentNumber_Confirmed_DeleteImpossible => new ErrorApiModel("2099",
            Translate.GetValue("سند تنخواه با شماره {0} تایید شده است امکان حذف وجود ندارد"));

        public ErrorApiModel Format_FundDocumentNumber_HaseAccountDocument_DeleteImpossible => new ErrorApiModel("2100",
            Translate.GetValue("سند تنخواه با شماره {0} دارای سند حسابداری است امکان حذف وجود ندارد"));

        /// <summary>
        /// The reverse precondition: an accounting document can be registered only for a fund
        /// document that has been confirmed.
        /// </summary>
        public ErrorApiModel Format_FundDocumentNumber_NotConfirm_InsertAccDocumentImpossible => new ErrorApiModel(
            "2101", Translate.GetValue("سند تنخواه با شماره {0} تایید نشده است امکان ثبت سند حسابداری وجود ندارد"));

        /// <summary>
        /// {0} is the number of fund documents that block reverting the confirmation.
        /// </summary>
        public ErrorApiModel Format_NumberOf_FundDocumentsHaveAccountDocument_ReturnConfirmImpossible =>
            new ErrorApiModel("2102", Translate.GetValue(
                "تعداد {0} سند تنخواه دارای سند حسابداری می باشد و امکان برگشت از تایید وجود ندارد"));

        /// <summary>
        /// Codes 2103–2106 protect treasury documents that are verified, that serve as the basis of
        /// another document, or that were issued by the purchase and sale system.
        /// </summary>
        public ErrorApiModel Format_TreasuryDocumentNumber_Verified_EditImpossible => new ErrorApiModel("2103",
            Translate.GetValue("سند خزانه شماره {0} تایید شده است امکان ویرایش آن وجود ندارد"));

        public ErrorApiModel Format_TreasuryDocumentNumber_Verified_DeleteImpossible => new ErrorApiModel("2104",
            Translate.GetValue("سند خزانه شماره {0} در حالت تائید شده است امکان حذف وجود ندارد"));

        public ErrorApiModel Format_TreasuryDocumentNumber_IsBasisOfAnotherDocument_DeleteImpossible =>
            new ErrorApiModel("2105",
                Translate.GetValue("سند خزانه شماره {0} مبنای سند دیگری قرار گرفته امکان حذف آن وجود ندارد"));

        /// <summary>
        /// The message text refuses both deletion and editing from this section, not deletion
        /// alone.
        /// </summary>
        public ErrorApiModel Format_TreasuryDocumentNumber_IssuedFromSaleBuySystem_DeleteImpossible =>
            new ErrorApiModel("2106", Translate.GetValue(
                "سند خزانه شماره {0} از سیستم خرید فروش صادر شده امکان حذف یا ویرایش سند از اینجا امکان پذیر نمی باشد"));

        /// <summary>
        /// {0} is the card reader defined for the account whose deletion is refused.
        /// </summary>
        public ErrorApiModel Format_ForAccountDefineCardReader_DeleteImpossible => new ErrorApiModel("2107",
            Translate.GetValue("برای حساب مورد نظر کارت خوان {0} تعریف شده است امکان حذف این حساب وجود ندارد"));

        /// <summary>
        /// Codes 2108–2114 guard document types. Once documents of a type exist, deleting the type
        /// is refused, and so is changing its equivalent code, its effect on inventory, its
        /// accounting-registration status, or its entry and exit type.
        /// </summary>
        public ErrorApiModel Format_DocumentTypeCode_HasDocument_DeleteImpossible => new ErrorApiModel("2108",
            Translate.GetValue("کد نوع سند {0} دارای سند می باشد. امکان حذف وجود ندارد"));

        public ErrorApiModel Format_DocumentTypeCode_UsedInAddedValueDefinition_DeleteImpossible => new ErrorApiModel(
            "2109", Translate.GetValue("کد نوع سند {0} در تعریف ارزش افزوده استفاده شده. امکان حذف وجود ندارد"));

        public ErrorApiModel Format_DocumentType_HasDocument_ChangeEquivalentCodeImpossible => new ErrorApiModel(
            "2110", Translate.GetValue("نوع سند {0} دارای سند می باشد. امکان تغییر کد معادل وجود ندارد"));

        /// <summary>
        /// Unlike its neighbours, this is a configuration error rather than a blocked change. It
        /// directs the user to settings to make the type count toward stock.
        /// </summary>
        public ErrorApiModel Format_DocumentType_NotEfficientInStockPleaseCorrectItInSettings => new ErrorApiModel(
            "2111",
            Translate.GetValue("نوع سند {0} موثر در موجودی نیست لطفا از قسمت تنظیمات نسبت به اصلاح آن اقدام نمایید"));

        public ErrorApiModel Format_DocumentType_HasDocument_ChangeInventoryEffectiveStateImpossible =>
            new ErrorApiModel("2112",
                Translate.GetValue("نوع سند {0} دارای سند می باشد. امکان تغییر در وضعیت موثر در موجودی وجود ندارد"));

        public ErrorApiModel Format_DocumentType_HasDocument_ChangeSubmitDocumentStatusImpossible =>
            new ErrorApiModel("2113",
                Translate.GetValue(
                    "نوع سند {0} دارای سند می باشد. امکان تغییر در وضعیت ثبت سند حسابداری وجود ندارد"));

        public ErrorApiModel Format_DocumentType_HasDocument_ChangeEntryAndExitTypeStatusImpossible => new ErrorApiModel(
            "2114",
            Translate.GetValue("نوع سند {0} دارای سند می باشد. امکان تغییر در وضعیت نوع ورود و خروج وجود ندارد"));

        /// <summary>
        /// Codes 2115–2117 report counterparty or inventory moain accounts missing from the
        /// settings for document type {0}.
        /// </summary>
        public ErrorApiModel
            Format_ForDocumentType_CustomerMoainCodeNotEntered_PleaseEnterCustomerMoainInSetting =>
            new ErrorApiModel("2115", Translate.GetValue(
                "برای نوع سند {0} کد معین طرف حساب وارد نشده. در قسمت تنظیمات لطفا معین طرف حساب را وارد کنید"));

        public ErrorApiModel Format_CustomerMoainForDocumentType_NotDefinedDefineItInSetting => new ErrorApiModel(
            "2116",
            Translate.GetValue("معین طرف مقابل برای نوع سند {0} تعریف نشده است از قسمت تنظیمات انواع سند تعریف کنید"));

        public ErrorApiModel Format_MoainInventoryForDocumentType_NotDefinedDefineItInSetting =>
            new ErrorApiModel("2117",
                Translate.GetValue("معین موجودی برای نوع سند {0} تعریف نشده است از قسمت تنظیمات انواع سند تعریف کنید"));

        public ErrorApiModel Format_DocumentsNumber_NotFinalized => new ErrorApiModel("2118",
            Translate.GetValue("اسناد شماره {0} قطعی نشده است"));

        /// <summary>
        /// Shares code 2119 with the next property, which is about editing a closing document
        /// rather than a fetch failure.
        /// </summary>
        public ErrorApiModel Format_ErrorInFetchingDocument_FromDatabase => new ErrorApiModel("2119",
            Translate.GetValue("خطا در واکشی سند {0} از دیتابیس"));

        /// <summary>
        /// Refuses deleting or editing closing document {0} because an opening document exists in
        /// the next fiscal year.
        /// </summary>
        public ErrorApiModel CantDeleteEndDocument => new ErrorApiModel("2119", Translate.GetValue(
            "به دلیل وجود سند افتتاحیه در سال مالی بعد، امکان حذف یا ویرایش سند اختتامیه شماره {0} وجود ندارد"));

        /// <summary>
        /// Code 2120 is used here, in the next property and in the one for multiple opening
        /// documents further down. Only the text separates a definitive document number from a
        /// definitive serial.
        /// </summary>
        public ErrorApiModel Format_DocumentNumber_IsDefinitive_EditImpossible => new ErrorApiModel("2120",
            Translate.GetValue("سند شماره {0} در وضعیت قطعی قرار دارد، امکان ویرایش وجود ندارد"));

        public ErrorApiModel
            Format_FactorSerial_IsDefinitive_EditImpossible => new ErrorApiModel("2120",
                Translate.GetValue("سند با شماره سریال {0} در وضعیت قطعی قرار دارد، امکان ویرایش وجود ندارد"));

        public ErrorApiModel Format_DocumentNumber_UsedInReferenceDocuments_EditOrDeleteImpossible =>
            new ErrorApiModel("2121",
                Translate.GetValue("سند شماره {0} در اسناد مرجع استفاده شده امکان حذف یا ویرایش آن وجود ندارد"));

        public ErrorApiModel Format_DocumentNumber_BelongsToAnotherSystem_DeleteOrEditImpossibleFromThisSection =>
            new ErrorApiModel("2122", Translate.GetValue(
                "سند شماره {0} متعلق به سیستم دیگری می باشد امکان حذف و یا ویرایش  سند از این قسمت وجود ندارد"));

        public ErrorApiModel Format_AccountingDocumentNumber_IsDefinitive_DeleteOrEditImpossible =>
            new ErrorApiModel("2123",
                Translate.GetValue("سند حسابداری شماره {0} در وضعیت قطعی قرار دارد امکان حذف و یا ویرایش آن وجود ندارد"));

        public ErrorApiModel Format_AccountingDocumentNumber_BelongsToAnotherSystem_DeleteOrEditImpossibleFromThisSection
            => new ErrorApiModel("2124", Translate.GetValue(
                "سند حسابداری شماره {0} متعلق به سیستم دیگری می باشد امکان حذف و یا ویرایش  سند از این قسمت وجود ندارد"));

        public ErrorApiModel Format_For_OfSelectedDocumentAccountingDocumentIssued => new ErrorApiModel("2125",
            Translate.GetValue("برای {0} تا از اسناد انتخاب شده سند حسابداری صادر شده است"));

        /// <summary>
        /// Carries code 2120 as well. The message says the store has more than one opening
        /// document, so the document cannot be edited; {0} is the store.
        /// </summary>
        public ErrorApiModel Format_MoreThanOneFactor_EditImpossible => new ErrorApiModel("2120",
            Translate.GetValue("سند افتتاحیه برای انبار {0} بیش از یک مورد است. امکان ویرایش سند وجود ندارد"));

        /// <summary>
        /// Shown when user {0} is editing the document, or when a tab is still open for it.
        /// </summary>
        public ErrorApiModel Format_ThisDocumentByUser_IsBeingEdited => new ErrorApiModel("2126",
            Translate.GetValue("این سند توسط کاربر {0} در حال ویرایش می باشد، یا یک تب باز برای این سند وجود دارد"));

        /// <summary>
        /// The message refuses reverting the closing of a shop cash register while user {0} still
        /// has an open register.
        /// </summary>
        public ErrorApiModel Format_User_HasOpenCashRegister_CloseCashRegisterImpossible => new ErrorApiModel("2127",
            Translate.GetValue("کاربر {0} دارای صندوق باز است امکان برگشت از بستن صندوق فروشگاهی وجود ندارد"));

        /// <summary>
        /// Codes 2128–2137 take a count as {0} and report how many documents blocked the operation.
        /// </summary>
        public ErrorApiModel Format_NumberOf_DocumentsInSelectedRangeNotFinalized => new ErrorApiModel("2128",
            Translate.GetValue("تعداد {0} فقره  سند در بازه انتخاب شده قطعی نشده است"));

        public ErrorApiModel Format_NumberOf_DocumentsHaveNotBeenConfirmedBeforTheseDocument => new ErrorApiModel(
            "2129", Translate.GetValue("تعداد {0} از اسناد قبل از این اسناد تائید نشده اند"));

        /// <summary>
        /// Takes two arguments, a count {0} and a date {1}. Its text refuses registering a
        /// document, while 2131 below takes only the count and refers to the document's own date.
        /// </summary>
        public ErrorApiModel Format_NumberOf_DocumentFinalizedAfterDate_EditImpossible => new ErrorApiModel("2130",
            Translate.GetValue("تعداد {0} سند بعداز تاریخ {1} نهایی شده اند امکان ثبت سند وجود ندارد"));

        public ErrorApiModel Format_NumberOf_DocumentFinalizedAfterDate_InsertImpossible => new ErrorApiModel("2131",
            Translate.GetValue("تعداد {0} سند بعد از تاریخ سند ثبت نهایی شده است امکان درج سند وجود ندارد"));

        public ErrorApiModel Format_NumberOf_DocumentsFinalized_ReturnOfDefinitiveImpossible =>
            new ErrorApiModel("2132", Translate.GetValue(
                "تعداد {0} سند از اسناد انتخاب شده ثبت نهایی شده است امکان برگشت از قطعی وجود ندارد"));

        public ErrorApiModel Format_NumberOf_ReferenceDocumentsConfirm_DeleteImpossible => new ErrorApiModel("2133",
            Translate.GetValue("تعداد {0} سند مرجع تایید شده است امکان حذف وجود ندارد"));

        public ErrorApiModel Format_NumberOf_DocumentsUsedInReferenceDocuments_ReturnOfDefinitiveImpossible =>
            new ErrorApiModel("2134", Translate.GetValue(
                "تعداد {0} سند از اسناد انتخاب شده در اسناد مرجع استفاده شده است امکان برگشت از قطعی وجود ندارد"));

        /// <summary>
        /// Takes a count {0} and a date {1}. The message refuses registration on that date because
        /// later documents have already had numeric control registered.
        /// </summary>
        public ErrorApiModel Format_NumberOf_DocumentAfterDate_RegisteredNumericalControl_InsertImpossible =>
            new ErrorApiModel("2135", Translate.GetValue(
                "تعداد {0} اسناد بعد از تاریخ {1} ثبت کنترل تعدادی  شده اند امکان ثبت سند در این تاریخ وجود ندارد"));

        public ErrorApiModel Format_NumberOf_DocumentIsRialControle_ReturnOperationImpossible => new ErrorApiModel(
            "2136",
            Translate.GetValue("تعداد {0} سند کنترل ریال انبار شده است امکان انجام عملیات برگشت وجود ندارد"));

        /// <summary>
        /// The message text refuses combining documents that are not in temporary status; {0} is
        /// how many of the selected documents fail that condition.
        /// </summary>
        public ErrorApiModel Format_NumberOf_SelectedDocumentsNotInTemporaryStatus_DeleteImpossible =>
            new ErrorApiModel("2137", Translate.GetValue(
                "تعداد {0} سند انتخاب شده در وضعیت موقت قرار ندارد امکان ترکیب سند وجود ندارد"));

        /// <summary>
        /// {0} and {1} are the start and end of a range that overlaps a fiscal year already
        /// defined.
        /// </summary>
        public ErrorApiModel Format_InRangeOf_To_FiscalYearAlreadyDefined => new ErrorApiModel("2138",
            Translate.GetValue("در محدوده {0} تا {1} قبلا سال مالی تعریف شده است"));

        /// <summary>
        /// Contains no placeholder, so the source fiscal year is not named in the text whatever the
        /// caller holds.
        /// </summary>
        public ErrorApiModel Format_InFiscalYear_ClosingDocumentNotRegidterPleaseRegisterClosingDocument =>
            new ErrorApiModel("2139", Translate.GetValue(
                "در سال مالی مبدا سند اختتامیه ثبت نشده است لطفا سند اختتامیه سال مالی مبدا را ثبت کنید"));

        /// <summary>
        /// {0} is the fiscal year without a closing document. The message also suggests registering
        /// the opening document manually from the store system.
        /// </summary>
        public ErrorApiModel Format_Year_UnregisteredClosingDocument_CouldManuallyRegisterOpeningDocument =>
            new ErrorApiModel("2140", Translate.GetValue(
                "برای سال مالی {0} سند اختتامیه ثبت نشده در صورت تمایل می توانید از سیستم انبار سند افتتاحیه را به صورت دستی ثبت نمایید"));

        /// <summary>
        /// {0} is the product and {1} the store with too little stock.
        /// </summary>
        public ErrorApiModel Format_Inventory_Stock_NotEnoughPos => new ErrorApiModel("2141",
            Translate.GetValue("موجودی کالای {0} در انبار {1} کافی نمی باشد"));

        /// <summary>
        /// Adds the date as {2} and tells the user to enable the negative-inventory option in
        /// purchase and sale settings if stock may go below zero.
        /// </summary>
        public ErrorApiModel Format_Inventory_Stock_Date_NotEnoughIfYouWantNegativeInventoryActivateNegativeInventoryOption
            => new ErrorApiModel("2142", Translate.GetValue(
                "موجودی کالای {0} درانبار {1} درتاریخ {2} کافی نمی باشد. در صورت تمایل به منفی شدن موجودی، در قسمت تنظیمات خرید و فروش گزینه منفی شدن موجودی انبار را فعال نمایید"));

        /// <summary>
        /// {0} comes before the serial wording, so it names the kind of document, and {1} is the
        /// serial number.
        /// </summary>
        public ErrorApiModel Format_SerialNumber_IsDefinitive_EditDeleteImpossible => new ErrorApiModel("2143",
            Translate.GetValue("{0} سریال شماره {1} در وضعیت قطعی قرار دارد امکان حذف یا ویرایش وجود ندارد"));

        public ErrorApiModel Format_SerialNumber_IssuedFromStoreSystem_DeleteImpossible => new ErrorApiModel("2144",
            Translate.GetValue("{0} سریال شماره {1} از سیستم فروشگاهی صادر شده امکان حذف سند فروشگاهی وجود ندارد"));

        /// <summary>
        /// Two serials: invoice {0} is the basis of invoice {1}, which is why neither deletion nor
        /// editing is allowed.
        /// </summary>
        public ErrorApiModel Format_SerialFactore_BaseOfSerialFactore_EditDeleteImpossible => new ErrorApiModel("2145",
            Translate.GetValue("سریال فاکتور {0} مبنای سریال فاکتور {1} است. امکان حذف یا ویرایش وجود ندارد"));

        /// <summary>
        /// Codes 2146–2148 take a count {0} of articles or documents inside the selected range that
        /// block conversion to rial values or removal of those values.
        /// </summary>
        public ErrorApiModel Format_InSelectedRangeNumberOf_DocumentArtikleNotControlled_MakeRialImpossible =>
            new ErrorApiModel("2146", Translate.GetValue(
                "در محدوده انتخاب شده تعداد {0} آرتیکل سند کنترل نشده است امکان ریالی کردن وجود ندارد"));

        public ErrorApiModel Format_InSelectedRangeNumberOf_DocumentHasAccStoreDocument_DeleteRialImpossible =>
            new ErrorApiModel("2147", Translate.GetValue(
                "در محدوده انتخاب شده تعداد {0} سند دارای سند حسابداری انبار هستند امکان حذف ریالی آنها وجود ندارد"));

        public ErrorApiModel Format_InSelectedRangeNumberOf_DocumentHasAccDocument_DeleteRialImpossible =>
            new ErrorApiModel("2148", Translate.GetValue(
                "در محدوده انتخاب شده تعداد {0} سند تولید در سیستم تولید دارای سند حسابداری است امکان حذف ریالی وجود ندارد"));

        /// <summary>
        /// {0} is the product whose service moain account is not set. The message points to the
        /// purchase and sale services section to fix it.
        /// </summary>
        public ErrorApiModel Format_ForProduct_ProductServiceMoianAccountNotSetCorrectly_FromServicesSectionSetRelevantAccount
            => new ErrorApiModel("2149", Translate.GetValue(
                "برای کالای {0} حساب معین خدمات کالا درست تنظیم نشده از قسمت خرید و فروش خدمات حساب مربوطه را تنظیم کنید"));

        /// <summary>
        /// Has the most arguments in this block, seven. In order they are the document number, the
        /// document type, the product, the store, the negative balance amount, the document serial
        /// and the document date. For example, the arguments (15, type, product, store, -4, serial,
        /// date) place -4 as the balance in the text.
        /// </summary>
        public ErrorApiModel Format_CantConfirmDocNegativeBalance => new ErrorApiModel("2150", Translate.GetValue(
            "عدم امکان تائید سند شماره {0} نوع سند: {1}. مانده منفی برای  کالای {2} در انبار {3} به میزان {4} سریال سند {5} تاریخ سند {6}"));

        /// <summary>
        /// Shares code 2151 with the credit-limit property below, so callers must not rely on the
        /// code alone to tell a missing sales heading from an exceeded debt ceiling.
        /// </summary>
        public ErrorApiModel Format_SaleProductHeadingOfDocumentType_NotIntroducedCorrectly_ToRegisterDocumentIntroduceItFromRemittancesSection
            => new ErrorApiModel("2151", Translate.GetValue(
                "سرفصل فروش کالا برای نوع سند {0} درست معرفی نشده است برای ثبت سند از قسمت انواع حواله نسبت به معرفی آن اقدام نمایید"));

        /// <summary>
        /// {0} and {1} are the tafsil number and name, and {2} is the balance including the
        /// document being registered, which would exceed the debt ceiling.
        /// </summary>
        public ErrorApiModel Format_TafsilNumber_WithName_ByRegisteringDocumentBalanceCalculatedMoreThanCreditLimit_BalanceOfDocument
            => new ErrorApiModel("2151", Translate.GetValue(
                "تفصیل شماره {0} به نام {1} با ثبت این سند مانده بیشتر از سقف بدهی حساب میشود. مانده با احتساب این سند {2}"));
    }
}
