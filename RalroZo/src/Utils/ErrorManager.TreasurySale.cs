/*
 * Supplies ready-made error results for treasury, cash desk, bank transfer, warehouse, sales
 * document, price list, discount and product checks, each as a read-only property on the partial
 * ErrorManager class. Every getter builds a new ErrorApiModel from three arguments: a fixed
 * numeric code written as a string, a Persian message passed through Translate.GetValue, and null.
 * The properties share no state and need no call order. Each read makes its own Translate.GetValue
 * call, so the message reflects whatever that call returns at the time of the read, not at
 * startup.
 */
using Newtonsoft.Json;
using RalroZo.Models;



namespace RalroZo.Utils
{
    public partial class ErrorManager
    {
        /// <summary>
        /// Code 439 reports a "to" number that was not entered correctly. The getter builds a new
        /// model on every read, so a caller that changes the returned object does not affect what
        /// later reads return.
        /// </summary>
        public ErrorApiModel ToNumberNotEnteredCorrectly
        {
            // Translate.GetValue runs on every read of the property, not once per instance,
            // because the call sits inside the getter body.
            get { return new ErrorApiModel("439", Translate.GetValue("تا شماره درست وارد نشده است"), null); }
        }

        /// <summary>
        /// Code 440 reports that the cheque printing form was not entered correctly.
        /// </summary>
        public ErrorApiModel CheckPrintingFormNotEnteredCorrectly
        {
            get { return new ErrorApiModel("440", Translate.GetValue("فرم چاپ چک درست وارد نشده است"), null); }
        }

        /// <summary>
        /// Code 441 covers a badly entered name. Its message does not say which entity the name
        /// belongs to, unlike the cash desk specific 445.
        /// </summary>
        public ErrorApiModel NameNotEnteredCorrectly
        {
            get { return new ErrorApiModel("441", Translate.GetValue("نام درست وارد نشده است"), null); }
        }

        /// <summary>
        /// Code 442 covers the total account field.
        /// </summary>
        public ErrorApiModel TotalAccountNotEnteredCorrectly
        {
            get { return new ErrorApiModel("442", Translate.GetValue("حساب کل درست وارد نشده است"), null); }
        }

        /// <summary>
        /// Code 443 reports a duplicate identifier. The message does not name the duplicated value,
        /// and the third argument is null here as everywhere in this class.
        /// </summary>
        public ErrorApiModel IdDuplicate
        {
            get { return new ErrorApiModel("443", Translate.GetValue("شناسه تکراری است"), null); }
        }

        /// <summary>
        /// Code 444 is the generic "code not entered correctly" message. 447, 449 and 531 are the
        /// versions that name the cash desk or document.
        /// </summary>
        public ErrorApiModel CodeNotEnteredCorrectly
        {
            get { return new ErrorApiModel("444", Translate.GetValue("کد درست وارد نشده است"), null); }
        }

        /// <summary>
        /// Codes 445 and 446 ask for a cash desk name and a cash desk code when the value is
        /// absent. 447 is the separate case where a cash desk code is present but malformed.
        /// </summary>
        public ErrorApiModel PleaseEntereCashDeskName
        {
            get { return new ErrorApiModel("445", Translate.GetValue("لطفا نام صندوق را وارد نمایید"), null); }
        }

        public ErrorApiModel PleaseEntereCashDeskCode
        {
            get { return new ErrorApiModel("446", Translate.GetValue("لطفا کد صندوق را وارد نمایید"), null); }
        }

        public ErrorApiModel CashDeskCodeNotEnteredCorrectly
        {
            get { return new ErrorApiModel("447", Translate.GetValue("کد صندوق درست وارد نشده"), null); }
        }

        /// <summary>
        /// Code 448 refuses deletion because a receive/payment document has already been issued for
        /// this cash desk. 464, 465, 476 and 477 are the other delete refusals in this set, each
        /// tied to a different kind of dependent record.
        /// </summary>
        public ErrorApiModel ForCashDesk_IssuedReceivePaymentDocument_DeleteImpossible
        {
            get { return new ErrorApiModel("448", Translate.GetValue("برای این صندوق سند دریافت پرداخت صادر شده، امکان حذف وجود ندارد"), null); }
        }

        /// <summary>
        /// Code 449 covers a document code that was not entered correctly.
        /// </summary>
        public ErrorApiModel DdocumetCodeNotEnteredCorrectly
        {
            get { return new ErrorApiModel("449", Translate.GetValue("کد سند درست وارد نشده"), null); }
        }

        /// <summary>
        /// Codes 450 and 451 are the sending-side and receiving-side forms of one check: neither a
        /// cash desk nor a bank was given for that side of a transfer.
        /// </summary>
        public ErrorApiModel CashDeskOrTransmitterBankNotEntered
        {
            get { return new ErrorApiModel("450", Translate.GetValue("صندوق یا بانک انتقال دهنده وارد نشده است"), null); }
        }

        public ErrorApiModel CashDeskOrTransceiverBankNotEntered
        {
            get { return new ErrorApiModel("451", Translate.GetValue("صندوق یا بانک انتقال گیرنده وارد نشده است"), null); }
        }

        /// <summary>
        /// Codes 452 and 453 cover the opposite case: a cash desk and a bank were both given for
        /// the same side, on the sending side for 452 and the receiving side for 453.
        /// </summary>
        public ErrorApiModel CashDeskOrBankCantTransmitterSameTime
        {
            get { return new ErrorApiModel("452", Translate.GetValue("صندوق و بانک نمی تواند همزمان انتقال دهنده باشد"), null); }
        }

        public ErrorApiModel CashDeskOrBankCantTransceiverSameTime
        {
            get { return new ErrorApiModel("453", Translate.GetValue("صندوق و بانک نمی تواند همزمان انتقال گیرنده باشد"), null); }
        }

        /// <summary>
        /// Code 454 reports that the source and destination accounts are the same.
        /// </summary>
        public ErrorApiModel SourceAndDestinationAccountsCantBeTheSame
        {
            get { return new ErrorApiModel("454", Translate.GetValue("حساب مبدا و مقصد نمی تواند یکسان باشد"), null); }
        }

        /// <summary>
        /// Codes 455 to 458 report a missing transfer endpoint, split by side and kind. A missing
        /// sending cash desk gives 455, a missing sending bank 456, a missing receiving cash desk
        /// 457 and a missing receiving bank 458.
        /// </summary>
        public ErrorApiModel CashDeskTransmitterNotExist
        {
            get { return new ErrorApiModel("455", Translate.GetValue("صندوق انتقال دهنده وجود ندارد"), null); }
        }

        public ErrorApiModel BankTransmitterNotExist
        {
            get { return new ErrorApiModel("456", Translate.GetValue("بانک انتقال دهنده وجود ندارد"), null); }
        }

        public ErrorApiModel CashDeskTransceiverNotExist
        {
            get { return new ErrorApiModel("457", Translate.GetValue("صندوق انتقال گیرنده وجود ندارد"), null); }
        }

        public ErrorApiModel BankTransceiverNotExist
        {
            get { return new ErrorApiModel("458", Translate.GetValue("بانک انتقال گیرنده وجود ندارد"), null); }
        }

        /// <summary>
        /// Code 459 is the side-neutral "cash desk does not exist" message, for a case with no
        /// sending or receiving role.
        /// </summary>
        public ErrorApiModel CashDeskNotExist
        {
            get { return new ErrorApiModel("459", Translate.GetValue("صندوق وجود ندارد"), null); }
        }

        /// <summary>
        /// The message for code 460 names the treasury cash desk specifically. That separates it
        /// from the store cash desk messages from 531 onward.
        /// </summary>
        public ErrorApiModel CashDeskNotEnteredCorrectly
        {
            get { return new ErrorApiModel("460", Translate.GetValue("صندوق خزانه درست وارد نشده"), null); }
        }

        /// <summary>
        /// Code 461 covers the entry this property is named after.
        /// </summary>
        public ErrorApiModel TarafHesabNotEnteredCorrectly
        {
            get { return new ErrorApiModel("461", Translate.GetValue("طرف حساب درست وارد نشده"), null); }
        }

        /// <summary>
        /// Code 462 reports that the bank was not entered correctly. 513 is the separate "not
        /// selected correctly" wording for the bank.
        /// </summary>
        public ErrorApiModel BankNotEnteredCorrectly
        {
            get { return new ErrorApiModel("462", Translate.GetValue("بانک درست وارد نشده"), null); }
        }

        /// <summary>
        /// Code 463 uses a single message for a missing bank or a missing card reader, so the code
        /// alone does not tell which one was not found.
        /// </summary>
        public ErrorApiModel BankOrCardReaderNotExist
        {
            get { return new ErrorApiModel("463", Translate.GetValue("بانک یا کارت خوان مورد نظر وجود ندارد"), null); }
        }

        /// <summary>
        /// Codes 464 and 465 both refuse deletion of a bank account. 464 is for an account used in
        /// receive/payment documents, and 465 for one used in a cheque book definition.
        /// </summary>
        public ErrorApiModel BankAccountHasBeenUsedInPaymentReceiptDocuments_DeleteImpossible
        {
            get { return new ErrorApiModel("464", Translate.GetValue("حساب بانکی مورد نظر در اسناد دریافت پرداخت استفاده شده است، امکان حذف وجود ندارد"), null); }
        }

        public ErrorApiModel BankAccountChequeBook_DeleteImpossible
        {
            get { return new ErrorApiModel("465", Translate.GetValue("حساب بانکی مورد نظر در تعریف دسته چک استفاده شده است، امکان حذف وجود ندارد"), null); }
        }

        /// <summary>
        /// Code 476 refuses deletion because a payment cheque has been issued.
        /// </summary>
        public ErrorApiModel UnableToDeleteDueToPaymentCheck
        {
            get { return new ErrorApiModel("476", Translate.GetValue("امکان حذف به دلیل صدور چک پرداختی وجود ندارد"), null); }
        }

        /// <summary>
        /// Code 477 refuses deletion of an income/cost type that has already been used when
        /// recording income or costs.
        /// </summary>
        public ErrorApiModel IncomeType_CostInRecordingIncome_Cost_Used_DeleteImpossible
        {
            get { return new ErrorApiModel("477", Translate.GetValue("نوع درامد/هزینه در ثبت درامد/هزینه استفاده شده است. امکان حذف وجود ندارد"), null); }
        }

        /// <summary>
        /// Code 500 covers a validity date that was not entered correctly.
        /// </summary>
        public ErrorApiModel ValidityDateNotEnteredCorrectly
        {
            get { return new ErrorApiModel("500", Translate.GetValue("تاریخ اعتبار درست وارد نشده"), null); }
        }
        /// <summary>
        /// Codes 502 to 507 are the warehouse messages. 502 is an invalid warehouse code, 503 a
        /// warehouse with no stock, 504 a missing counterpart warehouse, 505 no warehouse selected,
        /// 506 a warehouse that does not exist and 507 an invalid selected code.
        /// </summary>
        public ErrorApiModel WarehouseCodeInvalid
        {
            get { return new ErrorApiModel("502", Translate.GetValue("کد انبار نامعتبر است"), null); }
        }
        public ErrorApiModel StoreHasNoInventory
        {
            get { return new ErrorApiModel("503", Translate.GetValue("این انبار دارای موجودی نمی باشد"), null); }
        }
        public ErrorApiModel OpponentStoreNotBeenSelected
        {
            get { return new ErrorApiModel("504", Translate.GetValue("انبار طرف مقابل انتخاب نشده است"), null); }
        }
        public ErrorApiModel StoreNotSelected
        {
            get { return new ErrorApiModel("505", Translate.GetValue("انبار انتخاب نشده است"), null); }
        }
        public ErrorApiModel WarehouseNotExist
        {
            get { return new ErrorApiModel("506", Translate.GetValue("انبار وجود ندارد"), null); }
        }
        public ErrorApiModel SelectedStoreCodeInvalid
        {
            get { return new ErrorApiModel("507", Translate.GetValue("کد انبار انتخاب شده نامعتبر است"), null); }
        }
        /// <summary>
        /// The message for code 508 states that the system must keep one store warehouse, so
        /// deleting it is refused.
        /// </summary>
        public ErrorApiModel SystemMustHaveOneStore_DeleteImpossible
        {
            get { return new ErrorApiModel("508", Translate.GetValue("سیستم باید دارای یک انبار فروشگاهی باشد. امکان حذف وجود ندارد"), null); }
        }
        /// <summary>
        /// Code 509 reports that there are no rows to register.
        /// </summary>
        public ErrorApiModel ThereIsNoRowToRegister
        {
            get { return new ErrorApiModel("509", Translate.GetValue("ردیفی برای ثبت وجود ندارد"), null); }
        }
        /// <summary>
        /// Code 510 covers the document time.
        /// </summary>
        public ErrorApiModel DocumentTimeNotEnteredCorrectly
        {
            get { return new ErrorApiModel("510", Translate.GetValue("زمان سند درست وارد نشده است"), null); }
        }
        /// <summary>
        /// Codes 511 to 516 cover settlement entry. They are the settlement type, the payment type
        /// code, the bank, the amount, the cheque date and the cheque number, in that order.
        /// </summary>
        public ErrorApiModel SettlementTypeNotSpecified
        {
            get { return new ErrorApiModel("511", Translate.GetValue("نوع تسویه مشخص نشده است"), null); }
        }
        public ErrorApiModel PeymentTypeCodeInvalid
        {
            get { return new ErrorApiModel("512", Translate.GetValue("کد نوع پرداخت نامعتبر است"), null); }
        }
        public ErrorApiModel BankNotSelectedCorrectly
        {
            get { return new ErrorApiModel("513", Translate.GetValue("بانک درست انتخاب نشده است"), null); }
        }
        public ErrorApiModel PriceNotEnteredCorrectly
        {
            get { return new ErrorApiModel("514", Translate.GetValue("مبلغ درست وارد نشده است"), null); }
        }
        public ErrorApiModel CheckDateNotEnteredCorrectly
        {
            get { return new ErrorApiModel("515", Translate.GetValue("تاریخ چک درست وارد نشده است"), null); }
        }
        public ErrorApiModel CheckNumberNotEnteredCorrectly
        {
            get { return new ErrorApiModel("516", Translate.GetValue("شماره چک درست وارد نشده است"), null); }
        }
        /// <summary>
        /// Code 517 limits document issue to the current fiscal year.
        /// </summary>
        public ErrorApiModel IssueDocumentPossibleOnlyForCurrentFiscalYear
        {
            get { return new ErrorApiModel("517", Translate.GetValue("امکان صدور سند فقط برای سال مالی جاری وجود دارد"), null); }
        }
        /// <summary>
        /// Code 518 reports that the remaining amount is greater than the amount ceiling the
        /// message ties to the invoice.
        /// </summary>
        public ErrorApiModel RemainingAmountIsMoreThanInvoiceAmountLimit
        {
            get { return new ErrorApiModel("518", Translate.GetValue("مبلغ مانده بیشتر از سقف مبلغ روند فاکتور است"), null); }
        }
        /// <summary>
        /// Code 519 covers the number of a warehouse buy/sell document. 520 is the separate case
        /// where that document is not registered in the system.
        /// </summary>
        public ErrorApiModel DocumentNumberBuyAndSellWarehouseNotEnteredCorrectly
        {
            get { return new ErrorApiModel("519", Translate.GetValue("شماره سند خرید فروش انبار درست وارد نشده است"), null); }
        }
        public ErrorApiModel DocumentBuyAndSellWarehouseNotRegisteredInSystem
        {
            get { return new ErrorApiModel("520", Translate.GetValue("سند خرید فروش و انبار در سیستم ثبت نشده است"), null); }
        }
        /// <summary>
        /// The message for code 521 speaks of the serial of the document being edited as not
        /// entered at all, even though the property name reads NotEnteredCorrectly.
        /// </summary>
        public ErrorApiModel DocumentSerialNotEnteredCorrectly
        {
            get { return new ErrorApiModel("521", Translate.GetValue("سریال سند در حال ویرایش وارد نشده است"), null); }
        }
        /// <summary>
        /// Codes 522 and 523 cover the fiscal year of the document being edited and the document
        /// type.
        /// </summary>
        public ErrorApiModel DocumentFiscalYearNotEnteredCorrectly
        {
            get { return new ErrorApiModel("522", Translate.GetValue("سال مالی سند در حال ویرایش درست وارد نشده است"), null); }
        }
        public ErrorApiModel DocumentTypeNotEnteredCorrectly
        {
            get { return new ErrorApiModel("523", Translate.GetValue("نوع سند درست وارد نشده است"), null); }
        }
        /// <summary>
        /// Codes 524 and 525 both report a missing invoice. Only the wording differs, with 525
        /// referring to "the intended" invoice, and each keeps its own code.
        /// </summary>
        public ErrorApiModel FactorNotExist
        {
            get { return new ErrorApiModel("524", Translate.GetValue("فاکتور وجود ندارد"), null); }
        }
        public ErrorApiModel IntendedFactorNotExist
        {
            get { return new ErrorApiModel("525", Translate.GetValue("فاکتور مورد نظر وجود ندارد"), null); }
        }
        /// <summary>
        /// The message for code 526 says the invoice description has too many characters. It states
        /// no limit, so the maximum is not carried in this model.
        /// </summary>
        public ErrorApiModel CharactersCountEnteredToDescribeInvoiceIsTooMuchOfAllowed
        {
            get { return new ErrorApiModel("526", Translate.GetValue("تعداد کاراکترهای وارد شده برای شرح فاکتور بیش از حد مجاز است"), null); }
        }
        /// <summary>
        /// Codes 527 to 530 cover the product group, a missing product code, a product that was not
        /// found and an entry with no products at all.
        /// </summary>
        public ErrorApiModel ProductGroupNotExist
        {
            get { return new ErrorApiModel("527", Translate.GetValue("گروه کالا وجود ندارد"), null); }
        }
        public ErrorApiModel ProductCodeNotEntered
        {
            get { return new ErrorApiModel("528", Translate.GetValue("کد کالا وارد نشده است"), null); }
        }
        public ErrorApiModel ProductNotExist
        {
            get { return new ErrorApiModel("529", Translate.GetValue("کالای مورد نظر یافت نشد"), null); }
        }
        public ErrorApiModel NoProductImported
        {
            get { return new ErrorApiModel("530", Translate.GetValue("کالایی وارد نشده است"), null); }
        }
        /// <summary>
        /// Codes 531 to 539 cover the store cash desk. They follow its life cycle: selecting a
        /// code, opening, settling to the treasury cash desk and closing.
        /// </summary>
        public ErrorApiModel CashDeskCodeNotEntered
        {
            get { return new ErrorApiModel("531", Translate.GetValue("کد صندق فروشگاهی وارد نشده است"), null); }
        }
        /// <summary>
        /// The message for code 532 says another cash desk was registered after the selected one.
        /// </summary>
        public ErrorApiModel AfterSelectedCashDeskAnotherCashDeskRegistered
        {
            get { return new ErrorApiModel("532", Translate.GetValue("بعد از صندوق انتخاب شده صندوق دیگری ثبت شده است"), null); }
        }
        public ErrorApiModel SelectedCashDeskCodeInvalidInSystem
        {
            get { return new ErrorApiModel("533", Translate.GetValue("کد انتخاب شده صندوق در سیستم معتبر نیست"), null); }
        }
        /// <summary>
        /// Code 534 reports that the current user already has an open cash desk in the system.
        /// </summary>
        public ErrorApiModel ForCurrentUserOpeningCashDeskRegisteredInSystem
        {
            get { return new ErrorApiModel("534", Translate.GetValue("برای کاربر جاری صندوق باز در سیستم ثبت شده است"), null); }
        }
        /// <summary>
        /// Code 535 reports an opening date outside the fiscal year.
        /// </summary>
        public ErrorApiModel OpeningCashDeskDateNotInFiscalYear
        {
            get { return new ErrorApiModel("535", Translate.GetValue("تاریخ باز کردن صندوق در محدوده سال مالی نمی باشد"), null); }
        }
        public ErrorApiModel CashDeskCodeNotSelectedCorrectly
        {
            get { return new ErrorApiModel("536", Translate.GetValue("کد صندوق فروشگاهی درست انخاب نشده است"), null); }
        }
        /// <summary>
        /// Code 537 concerns the treasury cash desk chosen for settlement, not the store cash desk
        /// itself.
        /// </summary>
        public ErrorApiModel TreasuryCashDeskNotSelectedCorrectlyForSettlement
        {
            get { return new ErrorApiModel("537", Translate.GetValue("صندوق خزانه برای تسویه درست انخاب نشده است"), null); }
        }
        public ErrorApiModel CashDeskCodeInvalid
        {
            get { return new ErrorApiModel("538", Translate.GetValue("کد صندق فروشگاهی نامعتبر است"), null); }
        }
        /// <summary>
        /// Code 539 reports a cash desk that has already been closed.
        /// </summary>
        public ErrorApiModel CashDeskAlreadyClosed
        {
            get { return new ErrorApiModel("539", Translate.GetValue("این صندوق قبلا بسته شده است"), null); }
        }
        /// <summary>
        /// The message for code 540 tells the user where to fix the problem: set the user's account
        /// side in the system user definition.
        /// </summary>
        public ErrorApiModel UserCashDeskNotHaveAccountSideInUserDefinitionSelectAccountSide
        {
            get { return new ErrorApiModel("540", Translate.GetValue("کاربر صندوق فروشگاهی فاقد طرف حساب است از قسمت  تعریف کاربر سیستم طرف حساب کاربر را انتخاب کنید"), null); }
        }
        /// <summary>
        /// Code 541 reports that the closing date cannot be earlier than the opening date. The
        /// message text ends with the words "opening date".
        /// </summary>
        public ErrorApiModel ClosingCashDeskDateNotBeSmallerThanOpeningCashDeskDate
        {
            get { return new ErrorApiModel("541", Translate.GetValue("تاریخ بستن صندوق نمیتواند کوچکتر از تاریخ باز کردن صندوق باشد. تاریخ باز کردن"), null); }
        }
        /// <summary>
        /// Code 542 reports that this document type cannot be edited.
        /// </summary>
        public ErrorApiModel DocumentType_EditImpossible
        {
            get { return new ErrorApiModel("542", Translate.GetValue("امکان ویرایش این نوع سند وجود ندارد"), null); }
        }
        /// <summary>
        /// Code 543 reports that the reference price list is not valid.
        /// </summary>
        public ErrorApiModel ReferencePriceListInvalid
        {
            get { return new ErrorApiModel("543", Translate.GetValue("لیست قیمت مرجع معتبر نمی باشد"), null); }
        }
        /// <summary>
        /// The message for this code concerns the destination price list.
        /// </summary>
        public ErrorApiModel DestinationPriceListInvalid
        {
            get { return new ErrorApiModel("544", Translate.GetValue("لیست قیمت مقصد معتبر نمی باشد"), null); }
        }
        public ErrorApiModel EnterPriceList
        {
            get { return new ErrorApiModel("544", Translate.GetValue("لیست قیمت را وارد کنید"), null); }
        }
        /// <summary>
        /// Codes 545 and 546 cover the calculation method and the percent or rial value.
        /// </summary>
        public ErrorApiModel CalculationMethodNotEnteredCorrectly
        {
            get { return new ErrorApiModel("545", Translate.GetValue("نحوه محاسبه درست وارد نشده است"), null); }
        }
        public ErrorApiModel PercentOrRialNotEnteredCorrectly
        {
            get { return new ErrorApiModel("546", Translate.GetValue("مقدار درصد یا ریال درست وارد نشده است"), null); }
        }
        /// <summary>
        /// Codes 547 to 552 are prompts for absent input. In order they ask for a name, a start
        /// date and an end date, report a missing list of discounted products, and ask for a
        /// to-date and a from-date.
        /// </summary>
        public ErrorApiModel EnterTheName
        {
            get { return new ErrorApiModel("547", Translate.GetValue("نام را وارد  نمایید"), null); }
        }
        public ErrorApiModel EnterStartDate
        {
            get { return new ErrorApiModel("548", Translate.GetValue("تاریخ شروع را وارد  نمایید"), null); }
        }
        public ErrorApiModel EnterEndDate
        {
            get { return new ErrorApiModel("549", Translate.GetValue("تاریخ پایان را وارد نمایید"), null); }
        }
        public ErrorApiModel DiscountListNotEntered
        {
            get { return new ErrorApiModel("550", Translate.GetValue("لیست کالاهای مشمول تخفیف وارد نشده است"), null); }
        }

        public ErrorApiModel EnterToDate
        {
            get { return new ErrorApiModel("551", Translate.GetValue("تا تاریخ را وارد نمایید"), null); }
        }

        public ErrorApiModel EnterFromDate
        {
            get { return new ErrorApiModel("552", Translate.GetValue("از تاریخ را وارد نمایید"), null); }
        }
        /// <summary>
        /// Codes 553 and 554 report that no valid document exists to confirm, or to return from
        /// confirmation.
        /// </summary>
        public ErrorApiModel ThereIsNoValidDocumentToConfirm
        {
            get { return new ErrorApiModel("553", Translate.GetValue("سند معتبری برای تائید وجود ندارد"), null); }
        }

        public ErrorApiModel ThereIsNoValidDocumentToReturnConfirm
        {
            get { return new ErrorApiModel("554", Translate.GetValue("سند معتبری برای برگشت از تائید وجود ندارد"), null); }
        }

        /// <summary>
        /// The message for code 555 says that one or more of the selected documents have been
        /// converted to rials.
        /// </summary>
        public ErrorApiModel OneOrNumeberOfSelectedDocumentAreInRials
        {
            get { return new ErrorApiModel("555", Translate.GetValue("یک یا تعدادی از اسناد انتخاب شده ریالی شده اند"), null); }
        }

        /// <summary>
        /// Code 556 reports that some documents were confirmed after these ones.
        /// </summary>
        public ErrorApiModel ANumeberOfDocumentsHaveBeenConfirmAfterTheseDocument
        {
            get { return new ErrorApiModel("556", Translate.GetValue("تعدادی از اسناد بعد از این اسناد تائید شده اند"), null); }
        }
        /// <summary>
        /// Codes 557 and 558 ask for a value and a title. 559 reports a wrong title code.
        /// </summary>
        public ErrorApiModel EnterTheValue
        {
            get { return new ErrorApiModel("557", Translate.GetValue("مقدار را وارد نمایید"), null); }
        }

        public ErrorApiModel EnterTheTitle
        {
            get { return new ErrorApiModel("558", Translate.GetValue("عنوان را وارد نمایید"), null); }
        }
        public ErrorApiModel TitleCodeNotCorrect
        {
            get { return new ErrorApiModel("559", Translate.GetValue("کد عنوان اشتباه است"), null); }
        }
        /// <summary>
        /// Code 560 reports a duplicate document type code.
        /// </summary>
        public ErrorApiModel DocumentTypeCodeIsDuplicate
        {
            get { return new ErrorApiModel("560", Translate.GetValue("کد نوع سند تکراری می باشد"), null); }
        }
        /// <summary>
        /// Code 561 covers the value-added code.
        /// </summary>
        public ErrorApiModel ValueAddedCodeNotEnteredCorrectly
        {
            get { return new ErrorApiModel("561", Translate.GetValue("کد ارزش افزوده درست وارد نشده"), null); }
        }
        /// <summary>
        /// Code 562 asks for the code this property is named after.
        /// </summary>
        public ErrorApiModel EnterMoainCode
        {
            get { return new ErrorApiModel("562", Translate.GetValue("کد معین را وارد نمایید"), null); }
        }
        /// <summary>
        /// Codes 563 and 564 report settings accounts that are not configured, the discount account
        /// and the value-added account. Both messages point the user to the settings section.
        /// </summary>
        public ErrorApiModel DiscountAccountNotSetCorrectlySetupDiscountAccountFromSetting
        {
            get { return new ErrorApiModel("563", Translate.GetValue("حساب تخفیف درست تنظیم نشده است از قسمت تنظیمات اقدام به تنظیم حساب تخفیف نمایید"), null); }
        }
        public ErrorApiModel SetUnspecifiedValueAddedAccountFromAccountSettingsSection
        {
            get { return new ErrorApiModel("564", Translate.GetValue("حساب ارزش افزوده تعیین نشده از قسمت تنظیمات حساب را تنظیم کنید"), null); }
        }
        public ErrorApiModel SalesTrendMoainAccountNotSetPleaseCorrectItInSettingsSection
        {
            // The message text here names the sales-trend moain account, so it translates apart
            // from 564 as the codes differ.
            get { return new ErrorApiModel("565", Translate.GetValue("حساب معین روند فروش تنظیم نشده است، لطفا از قسمت تنظیمات آن را اصلاح نمایید"), null); }
        }
        /// <summary>
        /// Codes 566 and 567 cover a badly entered product name and a missing product identifier.
        /// </summary>
        public ErrorApiModel ProductNameNotEnteredCorrectly
        {
            get { return new ErrorApiModel("566", Translate.GetValue("نام کالا درست وارد نشده است"), null); }
        }
        public ErrorApiModel ProductIdNotEntered
        {
            get { return new ErrorApiModel("567", Translate.GetValue("شناسه کالا وارد نشده است"), null); }
        }
        /// <summary>
        /// The message for this code reports that the product name has too many characters and
        /// states no limit.
        /// </summary>
        public ErrorApiModel NumberOfCharactersEnteredForProductNameIsTooMuch
        {
            get { return new ErrorApiModel("568", Translate.GetValue("تعداد کاراکترهای وارد شده برای نام کالا بیش از حد مجاز است"), null); }
        }
        /// <summary>
        /// The message for this code concerns the length of the product description.
        /// </summary>
        public ErrorApiModel NumberOfCharactersEnteredForProductSummaryIsTooMuch
        {
            get { return new ErrorApiModel("568", Translate.GetValue("تعداد کاراکترهای وارد شده برای توضیحات کالا بیش از حد مجاز است"), null); }
        }
        /// <summary>
        /// Codes 569, 570 and 571 each forbid one character in the identifier field: a space, '-'
        /// and ',' respectively. Only the named character differs between their messages.
        /// </summary>
        public ErrorApiModel InFieldIdCanNotUseDistanceCharacter
        {
            get { return new ErrorApiModel("569", Translate.GetValue("در فیلد شناسه از کاراکتر فاصله نمیتوان استفاده کرد"), null); }
        }
        public ErrorApiModel InFieldIdCanNotUseDashCharacter
        {
            get { return new ErrorApiModel("570", Translate.GetValue("در فیلد شناسه از کاراکتر ' - ' نمیتوان استفاده کرد"), null); }
        }

        public ErrorApiModel InFieldIdCanNotUseCommaCharacter
        {
            get { return new ErrorApiModel("571", Translate.GetValue("در فیلد شناسه از کاراکتر ' , ' نمیتوان استفاده کرد"), null); }
        }
        /// <summary>
        /// Codes 572 to 574 ask the user to select the main unit, the product group and the
        /// value-added type.
        /// </summary>
        public ErrorApiModel SelectMainUnitOfProduct
        {
            get { return new ErrorApiModel("572", Translate.GetValue("واحد اصلی کالا را انتخاب نمایید"), null); }
        }
        public ErrorApiModel SelectGroupOfProduct
        {
            get { return new ErrorApiModel("573", Translate.GetValue("گروه کالا را انتخاب نمایید"), null); }
        }
        public ErrorApiModel SelectValueAddedType
        {
            get { return new ErrorApiModel("574", Translate.GetValue("نوع ارزش افزوده را انتخاب نمایید"), null); }
        }
        /// <summary>
        /// Codes 575 to 577 report duplicates of the product identifier code, the barcode and a
        /// subunit.
        /// </summary>
        public ErrorApiModel ProductIDCodeIsDuplicate
        {
            get { return new ErrorApiModel("575", Translate.GetValue("کد شناسه کالا تکراری است"), null); }
        }
        public ErrorApiModel BarcodeIsDuplicate
        {
            get { return new ErrorApiModel("576", Translate.GetValue("بارکد تکراری است"), null); }
        }
        public ErrorApiModel SubunitIsDuplicate
        {
            get { return new ErrorApiModel("577", Translate.GetValue("واحد فرعی تکراری است"), null); }
        }
        /// <summary>
        /// Code 578 reports a product unit that is not valid.
        /// </summary>
        public ErrorApiModel ProductUnitIsNotValid
        {
            get { return new ErrorApiModel("578", Translate.GetValue("واحد کالا معتبر نمی باشد"), null); }
        }
        /// <summary>
        /// Codes 579 to 581 are the serial-tracking rules. A serial-tracked product cannot have a
        /// subunit, its unit cannot allow decimal quantities, and its barcode cannot be of the
        /// weight type.
        /// </summary>
        public ErrorApiModel ProductsWithSerialTrackingStatusCanNotHaveSubunit
        {
            get { return new ErrorApiModel("579", Translate.GetValue("کالا با وضعیت رهگیری سریال نمی تواند دارای واحد فرعی باشد"), null); }
        }
        public ErrorApiModel ProductsUnitWithSerialTrackingStatusCanNotHaveDecimalCount
        {
            get { return new ErrorApiModel("580", Translate.GetValue("واحد کالا با وضعیت رهگیری سریال نمی تواند رقم اعشار داشته باشد"), null); }
        }
        public ErrorApiModel ProductsBarcodeWithSerialTrackingStatusCanNotBeOfWeightType
        {
            get { return new ErrorApiModel("581", Translate.GetValue("بارکد کالا با وضعیت رهگیری سریال نمی تواند از نوع وزنی باشد"), null); }
        }
        /// <summary>
        /// Code 582 reports a subunit that is the same as the main unit.
        /// </summary>
        public ErrorApiModel ProductsSubunitCanNotBeTheSameAsMainUnit
        {
            get { return new ErrorApiModel("582", Translate.GetValue("واحد فرعی کالا نمی تواند با واحد اصلی یکسان باشد"), null); }
        }
        /// <summary>
        /// Codes 583 and 584 block changes to a product already used in buy and sale documents. 583
        /// blocks changing its tracking status, and 584 blocks editing or deleting its unit.
        /// </summary>
        public ErrorApiModel ProductUsedInTheSaleBuyDocument_ChangeTrackingStatusImpossible
        {
            get { return new ErrorApiModel("583", Translate.GetValue("کالا در اسناد خرید و فروش استفاده شده است، امکان تغییر وضعیت رهگیری آن وجود ندارد"), null); }
        }
        public ErrorApiModel ProductUnitUsedInTheSaleBuyDocument_EditOrDeleteImpossible
        {
            get { return new ErrorApiModel("584", Translate.GetValue("واحد کالا در سند خرید و فروش استفاده شده است امکان حذف یا ویرایش آن وجود ندارد"), null); }
        }

    }
}
