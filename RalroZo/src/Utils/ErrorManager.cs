/*
 * Defines the catalogue of API error results. Each property builds an ErrorApiModel that pairs a
 * numeric code string with a message; the message comes from passing Persian text to
 * Translate.GetValue. Callers fetch the shared object from GetInstance and read the property named
 * after their failure. The only stored state is that one cached instance. Codes are grouped in
 * bands by subject: user and password checks, then lock, connectivity, fiscal year, currency,
 * customer, branch and role rules. The nested StatusCode enum holds the success value for
 * responses.
 */
using RalroZo.Models;


namespace RalroZo.Utils
{
    public partial class ErrorManager
    {
        /// <summary>
        /// وضعیت پاسخ JsonResultModel
        /// </summary>
        public enum StatusCode
        {
            /// <summary>
            /// 200 is the same number as the HTTP OK status code. It is the enum's only member, so
            /// the enum by itself cannot express a failure.
            /// </summary>
            OK = 200
        }

        /// <summary>
        /// Cached instance returned by GetInstance. It stays null until the first call, and nothing
        /// in this class sets it back to null afterwards.
        /// </summary>
        static ErrorManager _ErrorManager;
        /// <summary>
        /// Creates the instance lazily and returns that same object on every later call, so all
        /// callers read the error properties through one shared object.
        /// </summary>
        public static ErrorManager GetInstance()
        {
            // On the first call the field is null and the constructor runs. On every later call
            // the field is already set, so this branch is skipped.
            if (_ErrorManager == null)
                _ErrorManager = new ErrorManager();
            return _ErrorManager;
        }
        /// <summary>
        /// User errors use codes 1 to 13. Each getter runs on every read: it calls
        /// Translate.GetValue with the Persian message and wraps the result in a new ErrorApiModel.
        /// Two reads of UserNotAdmin therefore give two separate objects, both with code "1", and
        /// changing one returned object cannot alter what later reads return.
        /// </summary>
        public ErrorApiModel UserNotAdmin { get => new ErrorApiModel("1", Translate.GetValue("کاربری جاری، کاربر ادمین نیست")); }
        public ErrorApiModel UserNotYours { get => new ErrorApiModel("2", Translate.GetValue("کاربری جاری، کاربر شما نیست")); }
        public ErrorApiModel UserNotExist { get => new ErrorApiModel("3", Translate.GetValue("چنین کاربری وجود ندارد")); }
        public ErrorApiModel UserNotFound { get => new ErrorApiModel("4", Translate.GetValue("کاربری با این مشخصات یافت نشد")); }
        public ErrorApiModel UserNotValid { get => new ErrorApiModel("5", Translate.GetValue("کاربر معتبر نمی باشد")); }
        public ErrorApiModel UserAlreadyInvitedToCloud { get => new ErrorApiModel("6", Translate.GetValue("کاربر فوق قبلا به سامانه ابری قیاس دعوت شده است")); }
        public ErrorApiModel UserIdNotAvailablePleaseLoginAgain { get => new ErrorApiModel("7", Translate.GetValue("شناسه کاربری شما موجود نیست لطفا مجددا لاگین نمائید")); }
        /// <summary>
        /// Each code is passed as a string literal rather than a number. Anything comparing codes
        /// therefore compares text, so "8" and "08" would not match.
        /// </summary>
        public ErrorApiModel PleaseEnterYourName { get => new ErrorApiModel("8", Translate.GetValue("لطفا نام خود را وارد نمایید")); }
        public ErrorApiModel UserCodeNotEnter { get => new ErrorApiModel("9", Translate.GetValue("کد کاربر وارد نشده است")); }
        public ErrorApiModel CurrentUserCannotBeDeleted { get => new ErrorApiModel("10", Translate.GetValue("کاربر جاری قابل حذف نمی باشد")); }
        public ErrorApiModel UserHasTreasuryDocumentDeleteImposible { get => new ErrorApiModel("11", Translate.GetValue("کاربر دارای سند خزانه میباشد. امکان حذف وجود ندارد")); }
        public ErrorApiModel UserHasInvoiceDeleteImposible { get => new ErrorApiModel("12", Translate.GetValue("کاربر دارای فاکتور میباشد. امکان حذف وجود ندارد")); }
        public ErrorApiModel UserNameIsRequired { get => new ErrorApiModel("13", Translate.GetValue("وارد کردن نام کاربری الزامی است")); }

        /// <summary>
        /// Password errors run from 14 to 26. PasswordPolicy's message states a minimum of four
        /// characters, but the property only supplies that text and checks no length itself.
        /// </summary>
        public ErrorApiModel PasswordNotEntered { get => new ErrorApiModel("14", Translate.GetValue("کلمه عبور وارد نشده است")); }
        public ErrorApiModel PasswordIncorrect { get => new ErrorApiModel("15", Translate.GetValue("کلمه عبور اشتباه است")); }
        public ErrorApiModel PasswordPolicy { get => new ErrorApiModel("16", Translate.GetValue("کلمه عبور بایستی شامل حداقل 4 کاراکتر باشد")); }
        public ErrorApiModel CurrentPasswordIncorrect { get => new ErrorApiModel("17", Translate.GetValue("کلمه عبور فعلی اشتباه است")); }
        public ErrorApiModel PleaseEnterCurrentPassword { get => new ErrorApiModel("18", Translate.GetValue("لطفا کلمه عبور فعلی را وارد نمایید")); }
        public ErrorApiModel PleaseEnterNewPassword { get => new ErrorApiModel("19", Translate.GetValue("لطفا کلمه عبور جدید را وارد نمایید")); }
        public ErrorApiModel NewPasswordAndItsRepetitionNotEqual { get => new ErrorApiModel("20", Translate.GetValue("کلمه عبور جدید و تکرار آن برابر نیستند")); }
        public ErrorApiModel NewAndCurrentPasswordsShouldNotBeTheSame { get => new ErrorApiModel("21", Translate.GetValue("کلمه عبور جدید و فعلی نباید یکسان باشند")); }
        public ErrorApiModel PasswordForgottenCodeNotSent { get => new ErrorApiModel("22", Translate.GetValue("کد فراموشی کلمه عبور هنوز ارسال نشده است")); }
        public ErrorApiModel ThereIsProblemChangingThePassword { get => new ErrorApiModel("23", Translate.GetValue("تغییر کلمه عبور با مشکل مواجه گردید")); }
        public ErrorApiModel UserNameOrPasswordIncorrect { get => new ErrorApiModel("24", Translate.GetValue("نام کاربری یا کلمه عبور اشتباه است")); }
        public ErrorApiModel UserNameOrPasswordNotEntered { get => new ErrorApiModel("25", Translate.GetValue("نام کاربری یا کلمه عبور وارد نشده است")); }
        public ErrorApiModel ReEnterYourPassword { get => new ErrorApiModel("26", Translate.GetValue("رمز خود را دوباره وارد کنید")); }
        /// <summary>
        /// Nothing in this file uses codes 27 to 29. Mobile and email errors continue from 30
        /// through 41, covering missing, incorrect, unregistered, invalid and already-assigned
        /// mobile numbers and incorrect or invalid email addresses.
        /// </summary>
        public ErrorApiModel MobileIsRequired { get => new ErrorApiModel("30", Translate.GetValue("وارد کردن تلفن همراه الزامی است")); }
        public ErrorApiModel MobileIncorrect { get => new ErrorApiModel("31", Translate.GetValue("شماره همراه وارد شده اشتباه است")); }
        public ErrorApiModel MobileNotRegistered { get => new ErrorApiModel("32", Translate.GetValue("موبایل کاربر در سیستم ثبت نشده است")); }
        public ErrorApiModel MobileNotEntered { get => new ErrorApiModel("33", Translate.GetValue("شماره موبایل وارد نشده است")); }
        public ErrorApiModel UserMobileNotEntered { get => new ErrorApiModel("34", Translate.GetValue("برای کاربر فوق شماره تلفن همراه وارد نشده است")); }
        public ErrorApiModel UserMobileNotValid { get => new ErrorApiModel("35", Translate.GetValue("شماره تلفن همراه کاربر فوق نامعتبر می باشد")); }
        /// <summary>
        /// TarafHesabMobileNotEntered (36) concerns the mobile number of the other party to an
        /// account, while UserMobileNotEntered (34) concerns the mobile number of a user.
        /// </summary>
        public ErrorApiModel TarafHesabMobileNotEntered { get => new ErrorApiModel("36", Translate.GetValue("شماره موبایل طرف حساب در سیستم وارد نشده است")); }
        public ErrorApiModel EmailIncorrect { get => new ErrorApiModel("37", Translate.GetValue("پست الکترونیکی وارد شده اشتباه است")); }
        public ErrorApiModel EmailNotValid { get => new ErrorApiModel("38", Translate.GetValue("پست الکترونیکی معتبر نمی باشد")); }
        public ErrorApiModel PleaseEnterYourMobile { get => new ErrorApiModel("39", Translate.GetValue("لطفا شماره همراه را وارد نمایید")); }
        public ErrorApiModel MobileNotValid { get => new ErrorApiModel("40", Translate.GetValue("شماره همراه معتبر نمی باشد")); }
        public ErrorApiModel MobileAlreadyDefinedForAnotherUser { get => new ErrorApiModel("41", Translate.GetValue("شماره همراه قبلا برای کاربر دیگری تعریف شده است")); }
        /// <summary>
        /// DuplicateUserName returns code "41", the same string as
        /// MobileAlreadyDefinedForAnotherUser on the line above. A client that receives 41 can tell
        /// these two apart only by the message text.
        /// </summary>
        public ErrorApiModel DuplicateUserName { get => new ErrorApiModel("41", Translate.GetValue("نام کاربر تکراریست")); }
        /// <summary>
        /// Codes 70 to 77 cover verification and activation codes, captcha input and identifier
        /// checks. JustEnterCodeOrID (77) is the error for receiving both a code and an identifier
        /// when only one of them may be given.
        /// </summary>
        public ErrorApiModel ValidationCodeIncorrect { get => new ErrorApiModel("70", Translate.GetValue("کد اعتبارسنجی اشتباه وارد شده است")); }
        public ErrorApiModel ValidationCodeInvalid { get => new ErrorApiModel("71", Translate.GetValue("کد اعتبار سنجی نامعتبر است")); }
        public ErrorApiModel ReceivedCodeIncorrect { get => new ErrorApiModel("72", Translate.GetValue("کد دریافت شده صحیح نمی باشد")); }
        public ErrorApiModel ActivationCodeInvalid { get => new ErrorApiModel("73", Translate.GetValue("کد فعالسازی نامعتبر می باشد")); }
        public ErrorApiModel CaptchaIncorrect { get => new ErrorApiModel("74", Translate.GetValue("کاراکترهای تصویر را اشتباه وارد نموده اید")); }
        public ErrorApiModel AuthenticationIDNotFound { get => new ErrorApiModel("75", Translate.GetValue("شناسه احراز هویت یافت نشد")); }
        public ErrorApiModel IdInvalid { get => new ErrorApiModel("76", Translate.GetValue("شناسه نا معتبر")); }
        public ErrorApiModel JustEnterCodeOrID { get => new ErrorApiModel("77", Translate.GetValue("فقط یکی از مقدارهای کد یا شناسه را وارد کنید")); }
        /// <summary>
        /// Codes 80 to 86 concern serial numbers and the lock: invalid serial or lock number, lock
        /// already installed on another system, activation or recording failure, lock not
        /// installed, and an expired date.
        /// </summary>
        public ErrorApiModel SerialInvalid { get => new ErrorApiModel("80", Translate.GetValue("شماره سریال نامعتبر است")); }
        public ErrorApiModel LockSerialInvalid { get => new ErrorApiModel("81", Translate.GetValue("شماره قفل نامعتبر است")); }
        public ErrorApiModel LockSerialAlreadyInstalledOnAnotherSystem { get => new ErrorApiModel("82", Translate.GetValue("قفل قبلا در سیستم دیگری نصب شده است")); }
        public ErrorApiModel ActivatingLockSerialHasError { get => new ErrorApiModel("83", Translate.GetValue("فعال سازی قفل با خطا مواجه گردید")); }
        public ErrorApiModel RecordingLockSerialInfoHasError { get => new ErrorApiModel("84", Translate.GetValue("ثبت اطلاعات فعال سازی قفل با خطا مواجه گردید")); }
        public ErrorApiModel LockSerialNotInstall { get => new ErrorApiModel("85", Translate.GetValue("قفل شما نصب نشده")); }
        public ErrorApiModel DateExpired { get => new ErrorApiModel("86", Translate.GetValue("تاریخ منقضی شده")); }
        /// <summary>
        /// Codes 100 to 110 report environment failures, and 101 is skipped. They cover no internet
        /// connection, an expired online session, use from a non-Android client, no file selected,
        /// a duplicate language abbreviation, and server, backup and database problems.
        /// </summary>
        public ErrorApiModel InternetConnectionIsNotPossible { get => new ErrorApiModel("100", Translate.GetValue("ارتباط با اینترنت مقدور نمی باشد")); }
        public ErrorApiModel YourOnlineOperationExpiredLoginAgain { get => new ErrorApiModel("102", Translate.GetValue("مدت زمان کارکرد آنلاین شما به پایان رسیده است. بایستی مجددا وارد سیستم شوید")); }
        public ErrorApiModel OnlyAllowedToUseAndroidVersion { get => new ErrorApiModel("103", Translate.GetValue("شما تنها با نسخه اندروید مجاز به استفاده از برنامه هستید")); }
        public ErrorApiModel SelectFile { get => new ErrorApiModel("104", Translate.GetValue("فایل را انتخاب نمایید")); }
        public ErrorApiModel DuplicateLanguage { get => new ErrorApiModel("105", Translate.GetValue("نام مخفف زبان تکراریست")); }
        public ErrorApiModel UnableToConnectToServer { get => new ErrorApiModel("106", Translate.GetValue("ارتباط با سرور مقدور نمی باشد")); }
        public ErrorApiModel ServerSettingsNotFound { get => new ErrorApiModel("107", Translate.GetValue("تنظیمات سرور یافت نشد")); }
        /// <summary>
        /// UnableRecoverBackupData (108) reports a failed restore and UnableToBackup (109) a failed
        /// backup, so the two directions have separate codes.
        /// </summary>
        public ErrorApiModel UnableRecoverBackupData { get => new ErrorApiModel("108", Translate.GetValue("عدم امکان بازیابی اطلاعات پشتیبان")); }
        public ErrorApiModel UnableToBackup { get => new ErrorApiModel("109", Translate.GetValue("عدم امکان پشتیبان گیری")); }
        public ErrorApiModel CouldNotConnectToDatabase { get => new ErrorApiModel("110", Translate.GetValue("ارتباط با پایگاه داده برقرار نشد")); }
        /// <summary>
        /// Fiscal year errors open the 200 band and run through 212. Code 201 reports that editing
        /// base data is disabled to keep it consistent with an educational booklet and a shared
        /// data structure.
        /// </summary>
        public ErrorApiModel NoFiscalYearDefined { get => new ErrorApiModel("200", Translate.GetValue("هیچ سال مالی ای تعریف نشده")); }
        public ErrorApiModel ToCoordinateWithEducationalBookletEditDisabledByYou { get => new ErrorApiModel("201", Translate.GetValue("جهت هماهنگی با جزوه آموزشی و ساختار یکسان اطلاعات پایه امکان تغییر این اطلاعات از طرف شما غیر فعال شده است")); }
        public ErrorApiModel PleaseEnterFiscalYearCodeCorrectly { get => new ErrorApiModel("202", Translate.GetValue("لطفا کد سال مالی را درست وارد كنيد")); }
        public ErrorApiModel PleaseEnterFiscalYearNameCorrectly { get => new ErrorApiModel("203", Translate.GetValue("لطفا عنوان سال مالی را درست وارد كنيد")); }
        public ErrorApiModel PleaseEnterFiscalYearFromDateCorrectly { get => new ErrorApiModel("204", Translate.GetValue("لطفا تاریخ ابتدای سال مالی را درست وارد كنيد")); }
        public ErrorApiModel PleaseEnterFiscalYearToDateCorrectly { get => new ErrorApiModel("205", Translate.GetValue("لطفا تاریخ انتهای سال مالی را درست وارد كنيد")); }
        /// <summary>
        /// The message asks for a value below 32767, the largest number a 16-bit signed integer can
        /// hold. By that wording, 32766 is the highest fiscal year code it accepts.
        /// </summary>
        public ErrorApiModel FiscalYearCodeMustLessOf32767 { get => new ErrorApiModel("206", Translate.GetValue("کد سال مالی باید عددی کمتر از 32767 باشد")); }
        public ErrorApiModel TheCodeEnteredForFiscalYearIsDuplicate_CodeAlreadyRegistered { get => new ErrorApiModel("207", Translate.GetValue("کد وارد شده برای سال مالی تکراری است این کد قبلا ثبت شده است")); }
        public ErrorApiModel CannotDeactivateCurrentFiscalYear { get => new ErrorApiModel("208", Translate.GetValue("سال مالی جاری را نمی توانید غیر فعال کنید")); }
        public ErrorApiModel FiscalYearNotEnterCorrectly { get => new ErrorApiModel("209", Translate.GetValue("سال مالی درست وارد نشده است")); }
        public ErrorApiModel CurrentFiscalYearDeleteImpossible { get => new ErrorApiModel("210", Translate.GetValue("امکان حذف سال مالی جاری وجود ندارد")); }
        public ErrorApiModel SystemMustHaveAtLeastOneCurrentFiscalYear_DeleteImpossible { get => new ErrorApiModel("211", Translate.GetValue("سیستم باید حداقل یک سال مالی داشته باشد امکان حذف سال مالی جاری وجود ندارد")); }
        public ErrorApiModel FiscalYearHasAlreadyBeenUsed_DeleteImpossible { get => new ErrorApiModel("212", Translate.GetValue("سال مالی مورد نظر قبلا استفاده شده است. امکان حذف وجود ندارد")); }
        /// <summary>
        /// Currency rules use codes 213 to 220. They cover the name and the decimal-digit count,
        /// and require exactly one base currency at any time. No document may exist when the base
        /// currency is edited or replaced, and at least one currency must remain. A currency cannot
        /// be deleted while exchange rates or detail accounts refer to it.
        /// </summary>
        public ErrorApiModel PleaseEnterCurrencyNameCorrectly { get => new ErrorApiModel("213", Translate.GetValue("لطفا  نام ارز را درست وارد كنيد")); }
        public ErrorApiModel PleaseEnterDecimalCountCurrencyCorrectly { get => new ErrorApiModel("214", Translate.GetValue("لطفا تعداد رقم اعشار ارز را وارد کنید")); }
        public ErrorApiModel SystemMustHaveOneBaseCurrency { get => new ErrorApiModel("215", Translate.GetValue("سیستم باید دارای یک ارز پایه باشد")); }
        public ErrorApiModel SystemMustHaveOneBaseCurrencySynchronically { get => new ErrorApiModel("216", Translate.GetValue("سیستم همزمان داری یک ارز پایه میتواند باشد")); }
        public ErrorApiModel InCaseOfEditBaseCurrencyOrSelectAnotherCurrencyAsBaseCurrencySystemShouldNotHaveDocument { get => new ErrorApiModel("217", Translate.GetValue("در صورت ویرایش ارز پایه و یا انتخاب ارز دیگری به عنوان ارز پایه سیستم نباید دارای سند باشد")); }
        public ErrorApiModel SystemMustHaveAtLeastOneCurrency { get => new ErrorApiModel("218", Translate.GetValue("سیستم باید دارای حداقل یک ارز باشد")); }
        public ErrorApiModel ForThisCurrencyExchangeRateDefined_DeleteImpossible { get => new ErrorApiModel("219", Translate.GetValue("برای این ارز، نرخ ارز تعریف شده است امکان حذف وجود ندارد")); }
        public ErrorApiModel ForThisCurrencyTafsilDefined_DeleteImpossible { get => new ErrorApiModel("220", Translate.GetValue("برای این ارز، حساب تفصیلی تعریف شده است امکان حذف وجود ندارد")); }
        /// <summary>
        /// Customer group errors take codes 221 to 225. They cover a missing or duplicate group
        /// name or code, and deleting a group that is already in use.
        /// </summary>
        public ErrorApiModel EnterCustomerGroupName { get => new ErrorApiModel("221", Translate.GetValue("نام گروه اشخاص را وارد کنید")); }
        public ErrorApiModel EnteredCustomerGroupNameIsDuplicateAndAlreadyRegisteredInSystem { get => new ErrorApiModel("222", Translate.GetValue("نام گروه اشخاص وارد شده تکراری است و قبلا در سیستم ثبت شده است")); }
        public ErrorApiModel EnteredCustomerGroupCodeIsDuplicate { get => new ErrorApiModel("223", Translate.GetValue("کد گروه اشخاص وارد شده تکراری است")); }
        public ErrorApiModel CustomerGroupCodeNotEntered { get => new ErrorApiModel("224", Translate.GetValue("کد گروه طرف حساب وارد نشده است")); }
        public ErrorApiModel CustomerGroupHasAlreadyUse_DeleteImpossible { get => new ErrorApiModel("225", Translate.GetValue("گروه طرف حساب مورد نظر قبلا استفاده شده است. امکان حذف وجود ندارد")); }
        /// <summary>
        /// Customer validation runs from 226 to 233, covering code, name, group, email, national
        /// code, national ID and postal code. Code 234 covers the detail group code. Codes 235 to
        /// 240 block deletion when the customer appears in invoices, issued cheques, receipts and
        /// payments, petty cash, the default-customer setting or user definitions.
        /// </summary>
        public ErrorApiModel CustomerCodeNotEnteredCorrectly { get => new ErrorApiModel("226", Translate.GetValue("کد طرف حساب درست وارد نشده")); }
        public ErrorApiModel PleaseEnterCustomerNameCorrectly { get => new ErrorApiModel("227", Translate.GetValue("لطفا نام طرف حساب را درست وارد کنید")); }
        public ErrorApiModel EnterCustomerCodeCorrectly { get => new ErrorApiModel("228", Translate.GetValue("گروه طرف حساب را درست وارد کنید")); }
        public ErrorApiModel EnteredCustomerCodeNotExistInCustomerGroupList { get => new ErrorApiModel("229", Translate.GetValue("کد گروه وارد شده در لیست گروه طرف حساب وجود ندارد")); }
        public ErrorApiModel EnterEmailCorrectly { get => new ErrorApiModel("230", Translate.GetValue("ایمیل را درست وارد کنید")); }
        public ErrorApiModel NationalCodeInvalid { get => new ErrorApiModel("231", Translate.GetValue("کدملی نامعتبر است")); }
        public ErrorApiModel NationalIdInvalid { get => new ErrorApiModel("232", Translate.GetValue("شناسه ملی نامعتبر است")); }
        public ErrorApiModel PostalCodeInvalid { get => new ErrorApiModel("233", Translate.GetValue("کدپستی نامعتبر است")); }
        public ErrorApiModel TafsilGroupCodeNotEnteredCorrectly { get => new ErrorApiModel("234", Translate.GetValue("کد گروه تفصیل درست وارد نشد")); }
        public ErrorApiModel CustomerCodeUsedInInvoices_DeleteImpossible { get => new ErrorApiModel("235", Translate.GetValue("کد طرف حساب مورد نظر در فاکتورها استفاده شده است. امکان حذف وجود ندارد")); }
        public ErrorApiModel CustomerCodeUsedInIssuedChecks_DeleteImpossible { get => new ErrorApiModel("236", Translate.GetValue("کد طرف حساب مورد نظر در چک های صادر شده استفاده شده است. امکان حذف وجود ندارد")); }
        public ErrorApiModel CustomerItCirculatesInReceivePaymentSystem_DeleteImpossible { get => new ErrorApiModel("237", Translate.GetValue("طرف حساب مورد نظر در سیستم دریافت پرداخت گردش دارد. امکان حذف وجود ندارد")); }
        public ErrorApiModel CustomerUsedInFunderSystem_DeleteImpossible { get => new ErrorApiModel("238", Translate.GetValue("طرف حساب مورد نظر در سیستم تنخواه استفاده شده است. امکان حذف وجود ندارد")); }
        public ErrorApiModel CustomerSetAsDefaultClient_DeleteImpossible { get => new ErrorApiModel("239", Translate.GetValue("طرف حساب به عنوان مشتری پیش فرض تنظیم شده است. امکان حذف وجود ندارد")); }
        public ErrorApiModel CustomerUsedInUserDefinition_DeleteImpossible { get => new ErrorApiModel("240", Translate.GetValue("طرف حساب مورد نظر در تعریف کاربر استفاده شده است. امکان حذف وجود ندارد")); }
        /// <summary>
        /// Six properties, from CustomerUsedInUserDefinition_DeleteImpossible down to
        /// CantDeleteCustomerForMarketer, share code "240", so the code alone does not tell them
        /// apart. The three duplicate-field properties here pass only a field label (person name,
        /// national code, mobile number) to Translate.GetValue, so their message names the field
        /// and nothing more.
        /// </summary>
        public ErrorApiModel EnteredCustomerNameIsDuplicate { get => new ErrorApiModel("240", Translate.GetValue("نام شخص")); }
        public ErrorApiModel EnteredNationalCodeIsDuplicate { get => new ErrorApiModel("240", Translate.GetValue("کد ملی")); }
        public ErrorApiModel EnteredMobileIsDuplicate { get => new ErrorApiModel("240", Translate.GetValue("شماره موبایل")); }
        public ErrorApiModel NationalCodeIsDuplicate { get => new ErrorApiModel("240", Translate.GetValue("کد ملی تکراریست")); }
        public ErrorApiModel CantDeleteCustomerForMarketer { get => new ErrorApiModel("240", Translate.GetValue("طرف حساب به عنوان واسطه در فاکتور ها استفاده شده است. امکان حذف وجود ندارد")); }
        /// <summary>
        /// Branch errors take codes 241 to 243: a branch name or code entered incorrectly, or a
        /// branch code not entered at all.
        /// </summary>
        public ErrorApiModel BranchNameNotEnteredCorrectly { get => new ErrorApiModel("241", Translate.GetValue("نام شعبه درست وارد نشده است")); }
        public ErrorApiModel BranchCodeNotEnteredCorrectly { get => new ErrorApiModel("242", Translate.GetValue("کد شعبه درست وارد نشده است")); }
        public ErrorApiModel BranchCodeNotEntered { get => new ErrorApiModel("243", Translate.GetValue("کد شعبه وارد نشده است")); }
        /// <summary>
        /// RoleCodeNotEntered's message refers to the role name even though the property name says
        /// code. The text is what reaches the client. Code 245 follows for an invalid role code.
        /// </summary>
        public ErrorApiModel RoleCodeNotEntered { get => new ErrorApiModel("244", Translate.GetValue("نام نقش وارد نشده")); }
        public ErrorApiModel RoleCodeNotValid { get => new ErrorApiModel("245", Translate.GetValue("کد نقش نامعتبر است")); }
        /// <summary>
        /// Deleting a role that is still assigned to a user reports code "446", well outside the
        /// 241 to 245 run just before it. A client that groups errors by numeric range will not
        /// find it next to the other role errors.
        /// </summary>
        public ErrorApiModel RoleCodeAssignedToUser_DeleteImpossible { get => new ErrorApiModel("446", Translate.GetValue("این نقش به کاربر اختصاص داده شده امکان حذف وجود ندارد")); }
    }
}
