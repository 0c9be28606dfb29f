/*
 * Exposes a fixed catalogue of accounting and treasury validation errors as read-only properties
 * on the shared ErrorManager partial class. Each property builds a fresh ErrorApiModel whenever it
 * is read, passing a numeric code as a string, a message run through Translate.GetValue, and null
 * as the third argument. Because nothing is cached, callers never share an instance, and the
 * translation lookup happens again on every read. The codes fall into bands: one backup-path
 * entry, the 300 range for ledger accounts, fiscal periods and document state changes, and the 400
 * range for treasury, banks, card readers, funders and checkbooks.
 */
using RalroZo.Models;
using RalroZo.Utils;
using Microsoft.AspNetCore.Http;

namespace RalroZo.Utils
{
    public partial class ErrorManager
    {
        /// <summary>
        /// The code is a string, not a number, so callers comparing codes must compare text. For
        /// example, "247" does not equal "0247".
        /// </summary>
        public ErrorApiModel InvalidBackupPath => new ErrorApiModel("247", Translate.GetValue("مسیر پشتیبان گیری نامعتبر است"), null);
        /// <summary>
        /// The 300 band starts here. Every entry in this file follows the same pattern: code,
        /// translated message, null. New entries should keep their code inside the band of their
        /// area.
        /// </summary>
        public ErrorApiModel DuplicateGroupName => new ErrorApiModel("300", Translate.GetValue("نام گروه تکراری است"), null);
        public ErrorApiModel UnableToDeleteFeature => new ErrorApiModel("301", Translate.GetValue("امکان حذف ویژگی وجود ندارد"), null);
        public ErrorApiModel NotPossibleEditStoreDocument => new ErrorApiModel("302", Translate.GetValue("امکان ویرایش سند فروشگاهی وجود ندارد"), null);
        /// <summary>
        /// This is the first level of the account hierarchy that the following entries check. A
        /// group account number is a single digit, for example 2. The longer total and moain codes
        /// below are built from it.
        /// </summary>
        public ErrorApiModel AccountNumberMustBeSingleDigit => new ErrorApiModel("303", Translate.GetValue("شماره حساب باید عدد تک رقمی باشد"), null);
        public ErrorApiModel AccountNumberNotEntered => new ErrorApiModel("304", Translate.GetValue("شماره حساب وارد نشده است"), null);
        public ErrorApiModel AccountNameNotEntered => new ErrorApiModel("305", Translate.GetValue("نام حساب وارد نشده است"), null);
        public ErrorApiModel AccountGroupCodeInvalid => new ErrorApiModel("306", Translate.GetValue("کد گروه حساب نامعتبر است"), null);
        public ErrorApiModel TotalAccountNameNotEntered => new ErrorApiModel("307", Translate.GetValue("نام حساب کل وارد نشده است"), null);
        public ErrorApiModel TotalAccountCodeNotEntered => new ErrorApiModel("308", Translate.GetValue("کد کل حساب وارد نشده است"), null);
        /// <summary>
        /// This is the second level of the hierarchy. A total code has three digits and carries its
        /// group code as a prefix. Traced with group 2, the code 215 passes, but 315 or 21 would
        /// raise this error.
        /// </summary>
        public ErrorApiModel TotalAccountCodeMustBeThreeDigitAndStartWithYourGroupCode => new ErrorApiModel("309", Translate.GetValue("کد کل حساب وارد باید یک عدد سه رقمی باشد و با کد گروه خود شروع شود"), null);
        public ErrorApiModel MoainCodeNotEntered => new ErrorApiModel("310", Translate.GetValue("کد معین وارد نشده است"), null);
        public ErrorApiModel MoainAccountNameNotEntered => new ErrorApiModel("311", Translate.GetValue("نام حساب معین وارد نشده است"), null);
        public ErrorApiModel MoainAccountCodeNotEntered => new ErrorApiModel("312", Translate.GetValue("کد معین حساب وارد نشده است"), null);
        /// <summary>
        /// This is the third level of the hierarchy. A moain code has six digits and begins with
        /// its total code. Continuing the trace from total code 215, the code 215003 passes, but
        /// 216003 or 21500 would raise this error.
        /// </summary>
        public ErrorApiModel MoainAccountCodeMustBeSixDigitAndStartWithYourToal => new ErrorApiModel("313", Translate.GetValue("کد معین حساب وارد باید یک عدد شش رقمی باشد و با کد کل خود شروع شود"), null);
        /// <summary>
        /// Tafsil is the level below moain. The entries from here to code 320 cover its name,
        /// identifier, group, previous identifier and whether it is registered.
        /// </summary>
        public ErrorApiModel PleaseEnterTafsilNameCorrectly => new ErrorApiModel("314", Translate.GetValue("لطفا  نام تفصیل را درست وارد کنید"), null);
        public ErrorApiModel TafsilIdNotEnteredCorrectly => new ErrorApiModel("315", Translate.GetValue("شناسه تفصیل درست وارد نشده است"), null);
        public ErrorApiModel PleaseEnterTafsilGroup => new ErrorApiModel("316", Translate.GetValue("لطفا  گروه تفصیل را وارد کنید"), null);
        public ErrorApiModel GroupEnteredInvalid => new ErrorApiModel("317", Translate.GetValue("کد گروه وارد شده نامعتبر است"), null);
        public ErrorApiModel PreviousTafsilIDNotEnteredCorrectly => new ErrorApiModel("318", Translate.GetValue("شناسه قبلی تفصیل درست وارد نشده است"), null);
        public ErrorApiModel EntereTafsilIdOrCode => new ErrorApiModel("319", Translate.GetValue("شناسه یا کد تفصیل را وارد نمایید"), null);
        public ErrorApiModel TafsilIdNotRegisteredInSystem => new ErrorApiModel("320", Translate.GetValue("تفصیل با شناسه مورد نظر در سیستم ثبت نشده است"), null);
        public ErrorApiModel FiscalYearInvalid => new ErrorApiModel("321", Translate.GetValue("سال مالی نامعتبر است"), null);
        /// <summary>
        /// Fiscal periods are defined as year-month ranges that must not overlap an existing range.
        /// The next entry requires the start to be less than or equal to the end, so a range whose
        /// start equals its end is accepted.
        /// </summary>
        public ErrorApiModel YearMonthRangeAlreadyDefined => new ErrorApiModel("322", Translate.GetValue("محدوده سال ماه قبلا تعریف شده است"), null);
        public ErrorApiModel YearMonthMustBeEqualLessThanEnd => new ErrorApiModel("323", Translate.GetValue("سال ماه شروع باید کوچکتر مساوی اتمام باشد"), null);
        public ErrorApiModel FiscalYearEnteredInvalid => new ErrorApiModel("324", Translate.GetValue("سال مالی وارد شده نا معتبر"), null);
        public ErrorApiModel PleaseEnterDescription => new ErrorApiModel("325", Translate.GetValue("لطفا شرح را وارد کنید"), null);
        public ErrorApiModel DescriptionCodeIncorrect => new ErrorApiModel("326", Translate.GetValue("کد شرح درست وارد نشده"), null);
        public ErrorApiModel DocumentNotSelectedForDelete => new ErrorApiModel("327", Translate.GetValue("سند برای حذف انتخاب نشده است"), null);
        public ErrorApiModel DocumentFiscalYearNotSelectedCorrectly => new ErrorApiModel("328", Translate.GetValue("سال مالی سند درست انتخاب نشده است"), null);
        public ErrorApiModel RequestingSystemInvalid => new ErrorApiModel("329", Translate.GetValue("سیستم درخواست کننده نامعتبر است"), null);
        /// <summary>
        /// "Documet" is spelled as it stands in these property names. Renaming them would break
        /// every caller that reads them by name.
        /// </summary>
        public ErrorApiModel DocumetCodeEnteredInvalid => new ErrorApiModel("330", Translate.GetValue("کد سند وارد شده نا معتبر"), null);
        public ErrorApiModel DocumetStateEnteredInvalid => new ErrorApiModel("331", Translate.GetValue("وضعیت سند وارد شده نا معتبر"), null);
        public ErrorApiModel DocumentSystemInvalid => new ErrorApiModel("332", Translate.GetValue("سیستم سند نامعتبر است"), null);
        public ErrorApiModel DocumentStatusInvalid => new ErrorApiModel("333", Translate.GetValue("سیستم سند نامعتبر است"), null);
        public ErrorApiModel DocumentRegistrationDateInvalid => new ErrorApiModel("334", Translate.GetValue("تاریخ ثبت سند نامعتبر است"), null);
        /// <summary>
        /// A balanced document is one whose total debit equals its total credit. This error reports
        /// a document where the two totals differ.
        /// </summary>
        public ErrorApiModel DocumentIsNotLevel => new ErrorApiModel("335", Translate.GetValue("سند مورد نظر تراز نمی باشد"), null);
        /// <summary>
        /// A double-entry document needs at least two articles, one debit and one credit, so a
        /// document with a single article is rejected.
        /// </summary>
        public ErrorApiModel EachDoubleDocumentMustContainAtLeastTwoArtikle => new ErrorApiModel("336", Translate.GetValue("هر سند حسابداری دوبل باید حداقل شامل دو آرتیکل باشد"), null);
        public ErrorApiModel NoDocumentSelectedForConversion => new ErrorApiModel("337", Translate.GetValue("سندی برای تبدیل انتخاب نشده است"), null);
        public ErrorApiModel NoRecordSelectedForSplit => new ErrorApiModel("338", Translate.GetValue("رکوردی برای تجزیه انتخاب نشده است"), null);
        /// <summary>
        /// Splitting a document has three counting rules, each with its own code. Code 339 requires
        /// at least 2 selected rows. Code 342 requires the selected articles to balance. Code 343
        /// requires at least 2 articles to remain in the original afterwards. For example,
        /// splitting 2 rows out of a 3-article document leaves 1 article and fails with code 343.
        /// </summary>
        public ErrorApiModel ForSplitDocumentAtLeast2RowsMustSelected => new ErrorApiModel("339", Translate.GetValue("برای تجزیه سند حداقل باید 2 ردیف انتخاب شده باشد"), null);
        /// <summary>
        /// Splitting is limited to documents from the accounting system. Documents created by other
        /// subsystems return this error.
        /// </summary>
        public ErrorApiModel OnlyDocumentsRelatedToAccountingSystemCanSplit => new ErrorApiModel("340", Translate.GetValue("فقط اسناد مربوط به سیستم حسابداری قابلیت تجزیه دارند"), null);
        /// <summary>
        /// The document states named in these messages are note, temporary, definitive and final.
        /// Once a document is definitive, any change to it is refused with this error.
        /// </summary>
        public ErrorApiModel DocumentIsInFinalCondition_ChangeImpossible => new ErrorApiModel("341", Translate.GetValue("این سند در وضعیت قطعی قرار دارد امکان تغییر آن وجود ندارد"), null);
        public ErrorApiModel SelectedArtikleAreNotAligned => new ErrorApiModel("342", Translate.GetValue("آرتیکل های انتخاب شده تراز نیست"), null);
        public ErrorApiModel AfterSplitDocumentOriginalDocumentMustHaveAtLeast2Articles => new ErrorApiModel("343", Translate.GetValue("پس از تجزیه سند سند اصلی حداقل باید دارای 2 آرتیکل باشد"), null);
        public ErrorApiModel NoDocumentSelectedToCombine => new ErrorApiModel("344", Translate.GetValue("سندی برای ترکیب کردن انتخاب نشده است"), null);
        /// <summary>
        /// Combining documents needs at least 2 selected documents. The next entry adds that all of
        /// them must share the same status and the same date, and must come from the accounting
        /// system.
        /// </summary>
        public ErrorApiModel AtLeastDocumentSelectedToCombineTheDocumentMustBe2Items => new ErrorApiModel("345", Translate.GetValue("حداقل سند انتخاب شده برای ترکیب سند باید 2 مورد باشد"), null);
        public ErrorApiModel AllDocumentsMustHaveSameStatusDateAndAccountingSystem => new ErrorApiModel("346", Translate.GetValue("تمام اسناد منتخب باید دارای وضعیت یکسان، مربوط به یک تاریخ و از سیستم حسابداری باشد"), null);
        /// <summary>
        /// Finalizing works over a date range, which codes 347 to 349 guard. Code 347 covers
        /// documents dated before the range that are not yet finalized. Code 348 covers note
        /// documents inside the range. Code 349 covers a range with nothing to finalize.
        /// </summary>
        public ErrorApiModel ANumberOfDocumentsImportedBeforeRangeHaveNotBeenFinalized => new ErrorApiModel("347", Translate.GetValue("تعدادی از اسناد، قبل از محدوده وارد شده، ثبت نهایی نشده اند"), null);
        public ErrorApiModel ThereIsNoteDocumentInSelectedRange_FinalizeImpossible => new ErrorApiModel("348", Translate.GetValue("در محدوده انتخاب شده سند یاداشت وجود دارد. امکان تائید نهایی اسناد وجود ندارد"), null);
        public ErrorApiModel ThereIsNoDocumentForFinalizeInThisRangeDate => new ErrorApiModel("349", Translate.GetValue("هیچ سندی در این بازه تاریخ برای ثبت نهایی وجود ندارد"), null);
        /// <summary>
        /// Moving entries from one moain account to another uses codes 350 to 353. Both the origin
        /// and the destination must be given. None of the affected documents may be definitive or
        /// final. Both accounts must have matching links at the tafsil level.
        /// </summary>
        public ErrorApiModel PleaseSpecifyOriginMoain => new ErrorApiModel("350", Translate.GetValue("لطفا معین مبدا را مشخص کنید"), null);
        public ErrorApiModel PleaseSpecifyDestinationMoain => new ErrorApiModel("351", Translate.GetValue("لطفا معین مقصد را مشخص کنید"), null);
        public ErrorApiModel ANumberOfSelectedAccountDocumentsHaveCertainOrFinalized_TransferImpossible => new ErrorApiModel("352", Translate.GetValue("تعدادی از اسناد حسابهای انتخاب شده قطعی و یا نهایی شده است امکان انتقال وجود ندارد"), null);
        public ErrorApiModel OriginAndDestinationMoainMustHaveSimilarLinkFromTafsil => new ErrorApiModel("353", Translate.GetValue("معین های مبدا و مقصد باید از سطح تفصیل ارتباط همسانی داشته باشند"), null);
        public ErrorApiModel DocumentRegistrationDateNotEnteredCorrectly => new ErrorApiModel("354", Translate.GetValue("تاریخ ثبت سند درست وارد نشده است"), null);
        /// <summary>
        /// Each of these three entries reports a batch operation where at least one selected
        /// document is not in the status that the operation requires. The three statuses are note,
        /// temporary and definitive.
        /// </summary>
        public ErrorApiModel NotAllSelectedDocumentsAreInNoteStatus => new ErrorApiModel("355", Translate.GetValue("همه اسناد انتخاب شده در وضعیت یادداشت قرار ندارد"), null);
        public ErrorApiModel NotAllSelectedDocumentsAreInTemporaryStatus => new ErrorApiModel("356", Translate.GetValue("همه اسناد انتخاب شده در وضعیت موقت قرار ندارد"), null);
        public ErrorApiModel NotAllSelectedDocumentsAreInDefinitiveStatus => new ErrorApiModel("357", Translate.GetValue("همه اسناد انتخاب شده در وضعیت قطعی قرار ندارد"), null);
        public ErrorApiModel ImpossibleConvertDocumentFromSystemsOtherThanAccountingToNote => new ErrorApiModel("358", Translate.GetValue("امکان تبدیل اسناد سیستم های به غیر از سیستم حسابداری به یاداشت وجود ندارد"), null);
        /// <summary>
        /// This entry reuses code 358 from the entry above. Callers that branch on the code string
        /// alone therefore see the same code for both messages, so compare the message or use the
        /// property itself.
        /// </summary>
        public ErrorApiModel NoExistsDocumentInCurrentYear => new ErrorApiModel("358", Translate.GetValue("سند در سال مالی جاری وجود ندارد"), null);
        /// <summary>
        /// Bank reconciliation entries run from code 359 to 374. They cover the bank's tafsil and
        /// moain codes, the account balance, the reconciliation start date and the bank
        /// reconciliation code.
        /// </summary>
        public ErrorApiModel TafsilBankCodeNotSelected => new ErrorApiModel("359", Translate.GetValue("کد تفصیل بانک انتخاب نشده است"), null);
        public ErrorApiModel MoainBankCodeNotSelected => new ErrorApiModel("360", Translate.GetValue("کد معین بانک انتخاب نشده است"), null);
        public ErrorApiModel LastRemainedNotEnteredCorrectly => new ErrorApiModel("361", Translate.GetValue("مانده حساب درست وارد نشده است"), null);
        public ErrorApiModel StartConflictDateNotEnteredCorrectly => new ErrorApiModel("362", Translate.GetValue("تاریخ شروع مغایرت گیری درست وارد نشده است"), null);
        public ErrorApiModel BankConflictCodeNotEnteredCorrectly => new ErrorApiModel("363", Translate.GetValue("کد مغایرت بانک درست وارد نشده است"), null);
        /// <summary>
        /// Deleting a bank record that already has recorded bank turnover is refused with this
        /// error, so that the turnover entries keep their parent record.
        /// </summary>
        public ErrorApiModel SelectedRecordHasBankTurnover_DeleteImpossible => new ErrorApiModel("364", Translate.GetValue("رکورد انتخابی دارای ثبت گردش بانک است امکان حذف وجود ندارد"), null);
        public ErrorApiModel ThereIsNoRecordForRecordingInformation => new ErrorApiModel("365", Translate.GetValue("رکوردی برای ثبت اطلاعات وجود ندارد"), null);
        public ErrorApiModel StartConflictDateNotEnteredCorrectlyInBankDefinition => new ErrorApiModel("367", Translate.GetValue("تاریخ شروع مغایرت گیری در تعریف بانک درست وارد نشده است"), null);
        public ErrorApiModel InsertOnewayRelationshipAtTheSameTimeATableMustBeSelected => new ErrorApiModel("368", Translate.GetValue("در ایجاد رابطه یکطرفه همزمان از یک جدول باید انتخاب شود"), null);
        /// <summary>
        /// Reconciliation compares a list against the ledger, and codes 369 to 372 each report a
        /// different inequality. The first two check that each side is balanced on its own. The
        /// cross checks, in the next two entries, require the list credit total to equal the ledger
        /// debit total, and the list debit total to equal the ledger credit total. For example, a
        /// list credit of 500 against a ledger debit of 450 returns code 371.
        /// </summary>
        public ErrorApiModel SumOfCreditorAndDebtorAmountOfListNotEqual => new ErrorApiModel("369", Translate.GetValue("جمع مبلغ بدهکار و بستانکار لیست باهم برابر نیست"), null);
        public ErrorApiModel SumOfCreditorAndDebtorAmountOfOfficeNotEqual => new ErrorApiModel("370", Translate.GetValue("جمع مبلغ بدهکار و بستانکار دفتر باهم برابر نیست"), null);
        public ErrorApiModel SumOfCreditorListAndDebtorOfficeAreNotEqual => new ErrorApiModel("371", Translate.GetValue("جمع مبلغ بستانکار لیست با بدهکار دفتر برابر نمی باشد"), null);
        public ErrorApiModel SumOfDebtorListAndCreditorOfficeAreNotEqual => new ErrorApiModel("372", Translate.GetValue("جمع مبلغ بدهکار لیست با جمع بستانکار دفتر برابر نمی باشد"), null);
        public ErrorApiModel NoDocumentSelected => new ErrorApiModel("373", Translate.GetValue("هیچ سندی انتخاب نشده است"), null);
        public ErrorApiModel ConflictDateNotValid => new ErrorApiModel("374", Translate.GetValue("تاریخ مغایرت گیری معتبر نیست"), null);

        /// <summary>
        /// The treasury band starts at code 400. It covers cash desks, banks, treasury documents,
        /// card readers, funders and checkbooks.
        /// </summary>
        public ErrorApiModel CodeOfCashDeskOrBankNotEnteredCorrectly => new ErrorApiModel("400", Translate.GetValue("کد صندوق یا بانک درست وارد نشده"), null);
        public ErrorApiModel TreasuryDocumentSerialInvalid => new ErrorApiModel("401", Translate.GetValue("سریال سند خزانه نامعتبر است"), null);
        /// <summary>
        /// Despite the property name, the message covers both deleting and editing, so this error
        /// also fits edit paths where nothing was selected.
        /// </summary>
        public ErrorApiModel NoDocumentSelectedToDelete => new ErrorApiModel("402", Translate.GetValue("هیچ سندی برای حذف یا ویرایش انتخاب نشده است"), null);
        public ErrorApiModel NoOperationalRegisteredForTreasuryDocument => new ErrorApiModel("403", Translate.GetValue("برای این سند خزانه عملیاتی ثبت نشده"), null);
        public ErrorApiModel DocumentDateInvalid => new ErrorApiModel("404", Translate.GetValue("تاریخ سند نامعتبر است"), null);
        public ErrorApiModel DocumentNumberIsDuplicate => new ErrorApiModel("405", Translate.GetValue("شماره سند تکراری است"), null);
        /// <summary>
        /// Date checks on a treasury document come in two stages. Code 406 reports a document
        /// fiscal year that differs from the system's fiscal year. Code 407 reports a date that
        /// falls outside that year's range.
        /// </summary>
        public ErrorApiModel DocumentFiscalYearInconsistentWithSystemFiscalYear => new ErrorApiModel("406", Translate.GetValue("سال مالی سند با سال مالی سیستم مغایر می باشد"), null);
        public ErrorApiModel DocumentDateNotInFiscalYear => new ErrorApiModel("407", Translate.GetValue("تاریخ سند در محدوده سال مالی نمی باشد"), null);
        /// <summary>
        /// Both this entry and code 409 concern empty detail data. Code 408 is for a treasury
        /// document whose details were never supplied. Code 409 is for a request that has no rows
        /// to register.
        /// </summary>
        public ErrorApiModel TreasuryDetailsNotEntered => new ErrorApiModel("408", Translate.GetValue("ریز سند خزانه وارد نشده است"), null);
        public ErrorApiModel NoRowForRegister => new ErrorApiModel("409", Translate.GetValue("هیچ سطری برای ثبت وجود ندارد"), null);
        public ErrorApiModel DocumentPriceInvalid => new ErrorApiModel("410", Translate.GetValue("مبلغ سند نامعتبر"), null);
        public ErrorApiModel CheckbookBankDefinedIncorrect => new ErrorApiModel("411", Translate.GetValue("بانک دسته چک مربوطه درست تعریف نشده است"), null);
        public ErrorApiModel NoDocumentSelectedForOperation => new ErrorApiModel("412", Translate.GetValue("سندی برای انجام عملیات انتخاب نشده است"), null);
        public ErrorApiModel EnteredCodeIsDuplicate => new ErrorApiModel("413", Translate.GetValue("کد وارد شده تکراری می باشد"), null);
        public ErrorApiModel EnteredCardReaderName => new ErrorApiModel("414", Translate.GetValue("نام کارت خوان را وارد کنید"), null);
        /// <summary>
        /// Codes 415 and 420 carry the same message text under slightly different property names.
        /// Callers that need to tell them apart must rely on the code string or on the property
        /// they read.
        /// </summary>
        public ErrorApiModel EnterBankAccountNameCorrectly => new ErrorApiModel("415", Translate.GetValue("نام حساب بانکی را درست وارد کنید"), null);
        public ErrorApiModel EnterCurrencyTypeCorrectly => new ErrorApiModel("416", Translate.GetValue("نوع ارز را درست وارد کنید"), null);
        public ErrorApiModel PleaseSelectBankAndBranchCurrently => new ErrorApiModel("417", Translate.GetValue("لطفا بانک و شعبه را درست انتخاب کنید"), null);
        public ErrorApiModel BankCodeNotEnteredForEdit => new ErrorApiModel("418", Translate.GetValue("کد بانک  برای ویرایش وارد نشده است"), null);
        public ErrorApiModel CardReaderCodeNotEnteredForEdit => new ErrorApiModel("419", Translate.GetValue("کد کارتخوان برای ویرایش وارد نشده است"), null);
        public ErrorApiModel EnteredBankAccountNameCorrectly => new ErrorApiModel("420", Translate.GetValue("نام حساب بانکی را درست وارد کنید"), null);
        public ErrorApiModel EnteredCardReaderNameCorrectly => new ErrorApiModel("421", Translate.GetValue("نام کارتخوان را درست وارد کنید"), null);
        public ErrorApiModel BankCodeNotEnteredCorrectly => new ErrorApiModel("422", Translate.GetValue("کد بانک درست وارد نشده است"), null);
        /// <summary>
        /// Funder entries run from code 423 to 432. They cover the funder's name and code,
        /// duplicate codes, the counterparty, the moain account, the funder type name and code, and
        /// the funder reference itself.
        /// </summary>
        public ErrorApiModel FunderNameNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("نام تنخواه دار درست وارد نشده است"), null);
        public ErrorApiModel FunderCodeNotEnteredCorrectly => new ErrorApiModel("424", Translate.GetValue("کد تنخواه دار درست وارد نشده است"), null);
        public ErrorApiModel FunderCodeIsDuplicate => new ErrorApiModel("425", Translate.GetValue("کد تنخواه دار تکراری است"), null);
        public ErrorApiModel FunderTarafHesabNotEnteredCorrectly => new ErrorApiModel("426", Translate.GetValue("طرف حساب تنخواه درست وارد نشده است"), null);
        public ErrorApiModel FunderMoainNotEnteredCorrectly => new ErrorApiModel("427", Translate.GetValue("حساب معین تنخواه دار درست وارد نشده است"), null);
        public ErrorApiModel FunderTypeNameNotEnteredCorrectly => new ErrorApiModel("428", Translate.GetValue("نام نوع تنخواه دار درست وارد نشده است"), null);
        public ErrorApiModel FunderTypeCodeNotEnteredCorrectly => new ErrorApiModel("429", Translate.GetValue("کد نوع تنخواه دار درست وارد نشده است"), null);
        /// <summary>
        /// Code 430 reports a serial that is malformed. Code 431 reports a well-formed serial that
        /// has no accounting document behind it.
        /// </summary>
        public ErrorApiModel SerialDocumentNotEnteredCorrectly => new ErrorApiModel("430", Translate.GetValue("شماره سریال سند درست وارد نشده"), null);
        public ErrorApiModel EnteredSerialDocumentNotHaveAccountDocument => new ErrorApiModel("431", Translate.GetValue("سریال سند وارد شده دارای سند حسابداری نمی باشد"), null);
        public ErrorApiModel FunderNotEnteredCorrectly => new ErrorApiModel("432", Translate.GetValue("تنخواه دار درست وارد نشده است"), null);
        public ErrorApiModel DocumentDateNotEnteredCorrectly => new ErrorApiModel("433", Translate.GetValue("تاریخ سند درست وارد نشده است"), null);
        public ErrorApiModel DocumentDescriptionNotEnteredCorrectly => new ErrorApiModel("434", Translate.GetValue("شرح سند درست وارد نشده است"), null);
        public ErrorApiModel CheckbookNameNotEnteredCorrectly => new ErrorApiModel("435", Translate.GetValue("نام دسته چک درست وارد نشده است"), null);
        public ErrorApiModel CheckbookCodeNotEnteredCorrectly => new ErrorApiModel("436", Translate.GetValue("کد دسته چک درست وارد نشده است"), null);
        public ErrorApiModel AccountNameNotEnteredCorrectly => new ErrorApiModel("437", Translate.GetValue("نام حساب درست وارد نشده است"), null);
        /// <summary>
        /// This is the highest code in the file. Any new treasury entry added below it should take
        /// a code after 438.
        /// </summary>
        public ErrorApiModel FromNumberNotEnteredCorrectly => new ErrorApiModel("438", Translate.GetValue("از شماره درست وارد نشده است"), null);


    }
}
