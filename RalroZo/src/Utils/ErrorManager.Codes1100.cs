/*
 * Supplies ready-made API error results as instance properties of the partial ErrorManager class.
 * They cover validation failures for stores, units, product groups, document types, discount rows,
 * bank-turnover rows and stock-count periods, plus generic operation failures grouped by numeric
 * code range. Each property is expression-bodied, so every read builds a new ErrorApiModel and
 * passes the Persian text through Translate.GetValue again; nothing is cached or shared between
 * reads. The first constructor argument is the code as a string and the second the message.
 * Several codes are used by more than one property, and some messages contain a {0} placeholder
 * that nothing here fills in.
 */
using RalroZo.Models;

namespace RalroZo.Utils
{

public partial class ErrorManager
{
/// <summary>
/// The {0} in the message stands for the product. The getter returns the template with the
/// placeholder still in it, so a product name appears only if it is substituted into the returned
/// message after this property is read.
/// </summary>
public ErrorApiModel ProductUsedInDiscountList_EditOrDeleteImpossible => new ErrorApiModel("584", Translate.GetValue("کالای {0} در لیست تخفیف استفاده شده امکان حذف وجود ندارد"));



/// <summary>
/// Codes 585 to 593 each belong to exactly one property and carry fixed text with no placeholder,
/// so a client can match on the code alone for these.
/// </summary>
public ErrorApiModel EnterStoreNameCorrectly => new ErrorApiModel("585", Translate.GetValue("نام انبار را درست وارد کنید"));

public ErrorApiModel PleaseEnterStoreType => new ErrorApiModel("586", Translate.GetValue("لطفا نوع انبار را وارد کنید"));

/// <summary>
/// Only the message stating the single store-warehouse rule is defined here. Reading the property
/// performs no count or check of warehouses.
/// </summary>
public ErrorApiModel SystemMustHaveOnlyOneStoreWarehouse => new ErrorApiModel("587", Translate.GetValue("سیستم باید دارای فقط یک انبار فروشگاهی باشد"));


public ErrorApiModel ProductNotSelected => new ErrorApiModel("588", Translate.GetValue("کالا انتخاب نشده است"));

public ErrorApiModel UnitNameNotEnteredCorrectly => new ErrorApiModel("589", Translate.GetValue("نام واحد درست وارد نشده است"));

public ErrorApiModel UnitNameIsDuplicate => new ErrorApiModel("590", Translate.GetValue("نام واحد تکراری است"));


public ErrorApiModel ProductGroupNameNotEnteredCorrectly => new ErrorApiModel("591", Translate.GetValue("نام گروه کالا درست وارد نشده است"));

public ErrorApiModel ProductGroupNameIsDuplicateAlreadyRegisteredInSystem => new ErrorApiModel("592", Translate.GetValue("نام گروه کالا تکراری است قبلا در سیستم ثبت شده است"));

public ErrorApiModel ProductGroupCodeNotValid => new ErrorApiModel("593", Translate.GetValue("کد گروه کالا معتبر نمی باشد"));

/// <summary>
/// Code 594 is also returned by the five product-group properties that follow. A client matching on
/// the code alone cannot tell a duplicate group code from, for example, an attempt to nest a fourth
/// level; only the message text differs.
/// </summary>
public ErrorApiModel ProductGroupCodeIsDuplicate => new ErrorApiModel("594", Translate.GetValue("کد گروه کالا تکراری است"));



/// <summary>
/// Refuses creating a sub-group when the parent group already holds products. It reuses 594 rather
/// than a code of its own.
/// </summary>
public ErrorApiModel ProductGroupHasProduct => new ErrorApiModel("594", Translate.GetValue("امکان ایجاد زیر گروه کالا وجود ندارد. سرگروه دارای کالا می باشد"));
/// <summary>
/// The suffix separates this from the previous property. This message covers editing a group's
/// identifier when the group holds products that include that identifier, not creating a sub-group.
/// </summary>
public ErrorApiModel ProductGroupHasProduct2 => new ErrorApiModel("594", Translate.GetValue("امکان ویرایش شناسه گروه کالا وجود ندارد. گروه دارای کالایی شامل شناسه گروه می باشد"));

/// <summary>
/// The message states that sub-groups are allowed only down to three levels. The limit is only
/// worded here and is not enforced by this getter.
/// </summary>
public ErrorApiModel ProductGroupMoreLevel => new ErrorApiModel("594", Translate.GetValue("ایجاد زیرگروه کالا فقط تا سه سطح امکان پذیر است"));

/// <summary>
/// One message covers two cases, a missing parent group and an invalid parent identifier, so
/// callers get the same text for both.
/// </summary>
public ErrorApiModel ProductGroupNotFound => new ErrorApiModel("594", Translate.GetValue("سرگروه وجود ندارد یا شناسه سرگروه معتبر نیست"));

public ErrorApiModel ProductGroupIdDuplicate => new ErrorApiModel("594", Translate.GetValue("شناسه گروه تکراریست"));

public ErrorApiModel ShoppingCenterCodeNotEnteredCorrectly => new ErrorApiModel("595", Translate.GetValue("نام مرکز خرید و فروش درست وارد نشده است"));


public ErrorApiModel DocumentTypeNameNotEntered => new ErrorApiModel("596", Translate.GetValue("نام نوع سند وارد نشده"));

/// <summary>
/// The message says the document-type name is too long but gives no maximum. The allowed length is
/// not stated anywhere in this class.
/// </summary>
public ErrorApiModel NumberOfLettersEnteredForDocumentTypeNameExceeded => new ErrorApiModel("597", Translate.GetValue("تعداد حروف وارد شده برای نام نوع سند بیش از حد مجاز است"));

public ErrorApiModel EquivalentDocumentTypeCodeNotSelectedCorrectly => new ErrorApiModel("598", Translate.GetValue("کد نوع سند معادل درست انتخاب نشده است"));


public ErrorApiModel ValueAddedNotEnteredCorrectly => new ErrorApiModel("599", Translate.GetValue("عنوان ارزش افزوده درست وارد نشده است"));



/// <summary>
/// Reports that none of the submitted rows qualifies for registration. It is distinct from the
/// per-row messages below that name a specific row through {0}.
/// </summary>
public ErrorApiModel ThereIsNoValidRowToRegister => new ErrorApiModel("600", Translate.GetValue("ردیف معتبری برای ثبت وجود ندارد"));

public ErrorApiModel NoArticleSelected => new ErrorApiModel("601", Translate.GetValue("هیچ آرتیکلی انتخاب نشده"));

/// <summary>
/// This is the description counterpart of code 597, which covers the name. It has its own code,
/// 602.
/// </summary>
public ErrorApiModel NumberOfLettersEnteredForDocumentTypeSummeryExceeded => new ErrorApiModel("602", Translate.GetValue("تعداد حروف وارد شده برای توضیحات نوع سند بیش از حد مجاز است"));

public ErrorApiModel CodeAtfIsDuplicate => new ErrorApiModel("603", Translate.GetValue("شماره عطف تکراری است"));


/// <summary>
/// Code 604 first appears here for a missing main product unit. The six discount-row messages and
/// NoOpenPOS below reuse the same code.
/// </summary>
public ErrorApiModel ProductUnitNotExist => new ErrorApiModel("604", Translate.GetValue("واحد اصلی کالا وجود ندارد"));

/// <summary>
/// Code 576 sits below the 584 start of this file's first run and is shared by the three
/// barcode-template messages. The message forbids the + character in a barcode definition.
/// </summary>
public ErrorApiModel BarcodeNotValidPlusCharacter => new ErrorApiModel("576", Translate.GetValue("در تعریف بارکد نمی توان از کاراکتر + استفاده کرد"));

/// <summary>
/// This covers the label's length or width in the barcode template, under the same 576 code as the
/// plus-character message.
/// </summary>
public ErrorApiModel InvalidHeightWidthTemplateBarcode => new ErrorApiModel("576", Translate.GetValue("مقدار طول یا عرض لیبل درست وارد نشده"));

public ErrorApiModel InvalidCodeTemplateBarcode => new ErrorApiModel("576", Translate.GetValue("کد الگوی بارکد درست وارد نشده"));



/// <summary>
/// The six discount-row properties from here share code 604, and {0} in each is the row number. For
/// example, a caller reporting the third row would need to substitute 3 into the returned text.
/// </summary>
public ErrorApiModel PercentAmountNotEntered => new ErrorApiModel("604", Translate.GetValue("ردیف {0} مقدار تخفیف وارد نشده است"));

public ErrorApiModel DiscountTypeNotEntered => new ErrorApiModel("604", Translate.GetValue("ردیف {0} نوع تخفیف وارد نشده است"));

public ErrorApiModel ProductIdInvalid => new ErrorApiModel("604", Translate.GetValue("ردیف {0} شناسه کالا نامعتبر است"));

public ErrorApiModel DiscountTypeInvalid => new ErrorApiModel("604", Translate.GetValue("ردیف {0} نوع تخفیف نامعتبر است"));

public ErrorApiModel PercentAmountInvalid => new ErrorApiModel("604", Translate.GetValue("ردیف {0} مقدار تخفیف نامعتبر است"));

/// <summary>
/// Flags too many decimal digits in a row's discount amount. The permitted digit count is not part
/// of the message.
/// </summary>
public ErrorApiModel PercentAmountInvalidDecimal => new ErrorApiModel("604", Translate.GetValue("ردیف {0} تعداد ارقام اعشار مقدار تخفیف نامعتبر است"));


/// <summary>
/// Says the current user has no open cash register. It carries 604, the same code as the unrelated
/// discount-row and product-unit errors above.
/// </summary>
public ErrorApiModel NoOpenPOS => new ErrorApiModel("604", Translate.GetValue("صندوق باز برای کاربر جاری وجود ندارد"));


/// <summary>
/// Codes 620 to 624 each report one missing field of a stock-count period: name, responsible
/// person, start date, product list and code.
/// </summary>
public ErrorApiModel EmptyStoreHandlingName => new ErrorApiModel("620", Translate.GetValue("نام دوره انبارگردانی وارد نشده است"));

public ErrorApiModel EmptyStoreHandlingUserCode => new ErrorApiModel("621", Translate.GetValue("نام مسئول وارد نشده است"));

public ErrorApiModel EmptyStoreHandlingStartDate => new ErrorApiModel("622", Translate.GetValue("تاریخ شروع دوره وارد نشده است"));

public ErrorApiModel EmptyStoreHandlingProductList => new ErrorApiModel("623", Translate.GetValue("لیست کالاهای دوره انبارگردانی وارد نشده است"));

public ErrorApiModel EmptyStoreHandlingCode => new ErrorApiModel("624", Translate.GetValue("کد دوره انبارگردانی وارد نشده است"));

/// <summary>
/// Editing or deleting a stock-count period is refused once tag counts have been recorded against
/// it. One code, 625, covers both the edit and delete cases.
/// </summary>
public ErrorApiModel CantDeleteStoreHandling => new ErrorApiModel("625", Translate.GetValue("دوره مورد نظر دارای شمارش تگ ثبت شده می باشد. امکان ویرایش یا حذف وجود ندارد"));



/// <summary>
/// The 1100 range holds generic failures with no entity named. These are 1100 to 1107, in contrast
/// with the entity-specific ranges from 1200 onward.
/// </summary>
public ErrorApiModel ErrorPerformingOperation => new ErrorApiModel("1100", Translate.GetValue("خطا در اجرای عملیات"));

public ErrorApiModel ErrorRecordingInformation => new ErrorApiModel("1101", Translate.GetValue("خطا در ثبت اطلاعات"));

public ErrorApiModel ErrorRecordingInformationPleaseTryAgain => new ErrorApiModel("1102", Translate.GetValue("خطا در ثبت اطلاعات لطفا مجددا تلاش نمایید"));

public ErrorApiModel ErrorRecordingUserLoginInfo => new ErrorApiModel("1103", Translate.GetValue("خطا در ثبت اطلاعات ورود کاربر"));


/// <summary>
/// The text is only the word for error, so this code tells the client nothing about which operation
/// failed.
/// </summary>
public ErrorApiModel Error => new ErrorApiModel("1104", Translate.GetValue("خطا"));

public ErrorApiModel ErrorRegisterAutoBackup => new ErrorApiModel("1105", Translate.GetValue("خطا در ثبت پشتیبان گیری خودکار"));

public ErrorApiModel ErrorUpdatingSystem => new ErrorApiModel("1106", Translate.GetValue("خطا در بروز رسانی سیستم"));

public ErrorApiModel ErrorOperation => new ErrorApiModel("1107", Translate.GetValue("خطا در عملیات"));


//------------ Advance -----------

public ErrorApiModel ErrorChangeUserPassword => new ErrorApiModel("1200", Translate.GetValue("خطا در تعویض کلمه عبور"));

/// <summary>
/// The 1200 codes pair a create, edit or delete action with one administrative entity each. The
/// numbers run consecutively from 1200 to 1232 with no gaps.
/// </summary>
public ErrorApiModel ErrorInsertBulletin => new ErrorApiModel("1201", Translate.GetValue("خطا در ایجاد بولتن"));

public ErrorApiModel ErrorUpdatingBulletin => new ErrorApiModel("1202", Translate.GetValue("خطا در ویرایش بولتن"));

public ErrorApiModel ErrorDeleteBulletin => new ErrorApiModel("1203", Translate.GetValue("خطا در حذف بولتن"));

public ErrorApiModel ErrorInsertCurrency => new ErrorApiModel("1204", Translate.GetValue("خطا در ایجاد ارز"));

public ErrorApiModel ErrorEditCurrency => new ErrorApiModel("1205", Translate.GetValue("خطا در ویرایش ارز"));

public ErrorApiModel ErrorDeleteCurrency => new ErrorApiModel("1206", Translate.GetValue("خطا در حذف ارز"));

public ErrorApiModel ErrorInsertCurrencyRate => new ErrorApiModel("1207", Translate.GetValue("خطا در ثبت نرخ ارز"));

public ErrorApiModel ErrorEditCurrencyRate => new ErrorApiModel("1208", Translate.GetValue("خطا در ثبت نرخ ارز"));

public ErrorApiModel ErrorDeleteCurrencyRate => new ErrorApiModel("1209", Translate.GetValue("خطا در حذف نرخ ارز"));

public ErrorApiModel ErrorEditPeopleGroup => new ErrorApiModel("1210", Translate.GetValue("خطا در ویرایش گروه اشخاص"));

public ErrorApiModel ErrorDeletePeopleGroup => new ErrorApiModel("1211", Translate.GetValue("خطا در حذف گروه اشخاص"));

public ErrorApiModel ErrorInsertCustomer => new ErrorApiModel("1212", Translate.GetValue("خطا در ایجاد شخص"));

public ErrorApiModel ErrorEditCustomer => new ErrorApiModel("1213", Translate.GetValue("خطا در ویرایش شخص"));

public ErrorApiModel ErrorInsertTarafHesab => new ErrorApiModel("1214", Translate.GetValue("خطا در ایجاد طرف حساب"));

public ErrorApiModel ErrorDeleteTarafHesab => new ErrorApiModel("1215", Translate.GetValue("خطا در حذف طرف حساب"));

public ErrorApiModel ErrorRegisterOrganizationRole => new ErrorApiModel("1216", Translate.GetValue("خطا در ثبت نقش سازمان"));

public ErrorApiModel ErrorDeleteRole => new ErrorApiModel("1217", Translate.GetValue("خطا در حذف نقش سازمان"));

public ErrorApiModel ErrorInsertUser => new ErrorApiModel("1218", Translate.GetValue("خطا در ایجاد کاربر"));

public ErrorApiModel ErrorEditUser => new ErrorApiModel("1219", Translate.GetValue("خطا در ویرایش کاربر"));

public ErrorApiModel ErrorDeleteUser => new ErrorApiModel("1220", Translate.GetValue("خطا در حذف کاربر"));

public ErrorApiModel ErrorChangingUserImage => new ErrorApiModel("1221", Translate.GetValue("خطا در تعویض تصویر کاربر"));

public ErrorApiModel ErrorRegisterUserSignature => new ErrorApiModel("1222", Translate.GetValue("خطا در ثبت امضای کاربر"));

public ErrorApiModel ErrorInsertBranch => new ErrorApiModel("1223", Translate.GetValue("خطا در ایجاد شعبه"));

public ErrorApiModel ErrorUpdateBranch => new ErrorApiModel("1224", Translate.GetValue("خطا در ویرایش شعبه"));

public ErrorApiModel ErrorDeleteBranch => new ErrorApiModel("1225", Translate.GetValue("خطا در حذف شعبه"));

public ErrorApiModel ErrorSetActiveBranch => new ErrorApiModel("1226", Translate.GetValue("خطا در ثبت شعبه فعال"));

/// <summary>
/// Changing the active fiscal year has its own code, separate from the edit code 1230 further down.
/// </summary>
public ErrorApiModel ErrorChangingFiscalYear => new ErrorApiModel("1227", Translate.GetValue("خطا در تغییر سال مالی"));

public ErrorApiModel ErrorDeleteFiscalYear => new ErrorApiModel("1228", Translate.GetValue("خطا در حذف سال مالی"));

public ErrorApiModel ErrorInsertFiscalYear => new ErrorApiModel("1229", Translate.GetValue("خطا در ایجاد سال مالی"));

public ErrorApiModel ErrorEditFiscalYear => new ErrorApiModel("1230", Translate.GetValue("خطا در ویرایش سال مالی"));

public ErrorApiModel ErrorUpdateCompanyInfo => new ErrorApiModel("1231", Translate.GetValue("خطا در ویرایش مشخصات مالک نرم افزار"));

/// <summary>
/// Reports a failure to purge documents that were already deleted. This differs from an ordinary
/// delete.
/// </summary>
public ErrorApiModel ErrorDeleteRecycleBinDocuments => new ErrorApiModel("1232", Translate.GetValue("خطا در حذف اسناد حذف شده"));

//------------ Accounting -----------

public ErrorApiModel ErrorInsertAccountGroup => new ErrorApiModel("1300", Translate.GetValue("خطا در ایجاد گروه حساب"));

/// <summary>
/// The accounting codes run from 1300 to 1330 with one code per action and entity. Group, total,
/// moain and tafsil accounts each have a create, edit and delete triple.
/// </summary>
public ErrorApiModel ErrorEditAccountGroup => new ErrorApiModel("1301", Translate.GetValue("خطا در ویرایش گروه حساب"));

public ErrorApiModel ErrorDeleteAccountGroup => new ErrorApiModel("1302", Translate.GetValue("خطا در حذف گروه حساب"));

public ErrorApiModel ErrorInsertTotalAccount => new ErrorApiModel("1303", Translate.GetValue("خطا در ایجاد حساب کل"));

public ErrorApiModel ErrorEditTotalAccount => new ErrorApiModel("1304", Translate.GetValue("خطا در ویرایش حساب کل"));

public ErrorApiModel ErrorDeleteTotalAccount => new ErrorApiModel("1305", Translate.GetValue("خطا در حذف حساب کل"));

public ErrorApiModel ErrorInsertMoainAccount => new ErrorApiModel("1306", Translate.GetValue("خطا در ایجاد حساب معین"));

public ErrorApiModel ErrorEditMoainAccount => new ErrorApiModel("1307", Translate.GetValue("خطا در ویرایش حساب معین"));

public ErrorApiModel ErrorDeleteMoainAccount => new ErrorApiModel("1308", Translate.GetValue("خطا در حذف حساب معین"));

public ErrorApiModel ErrorInsertTafsil => new ErrorApiModel("1309", Translate.GetValue("خطا در ثبت تفصیل"));

public ErrorApiModel ErrorEditTafsil => new ErrorApiModel("1310", Translate.GetValue("خطا در ویرایش تفصیل"));

public ErrorApiModel ErrorDeleteTafsil => new ErrorApiModel("1311", Translate.GetValue("خطا در حذف تفصیل"));

public ErrorApiModel ErrorInsertStandardSummery => new ErrorApiModel("1312", Translate.GetValue("خطا در ثبت شرح استاندارد"));

public ErrorApiModel ErrorEditStandardSummery => new ErrorApiModel("1313", Translate.GetValue("خطا در ویرایش شرح استاندارد"));

public ErrorApiModel ErrorDeleteStandardSummery => new ErrorApiModel("1314", Translate.GetValue("خطا در حذف شرح استاندارد"));

/// <summary>
/// Codes 1315 and 1316 cover creating and deleting a bank-conflict relation, and 1317 covers saving
/// a manually entered bank turnover list.
/// </summary>
public ErrorApiModel ErrorInsertBankConflictRelation => new ErrorApiModel("1315", Translate.GetValue("خطا در ایجاد رابطه"));

public ErrorApiModel ErrorDeleteBankConflictRelation => new ErrorApiModel("1316", Translate.GetValue("خطا در ایجاد رابطه"));

public ErrorApiModel ErrorInserManualBankTurnoverList => new ErrorApiModel("1317", Translate.GetValue("خطا در ثبت لیست گردش بانک"));

public ErrorApiModel ErrorInsertBankConflict => new ErrorApiModel("1318", Translate.GetValue("خطا در ایجاد مغایرت بانکی"));

public ErrorApiModel ErrorEditBankConflict => new ErrorApiModel("1319", Translate.GetValue("خطا در ویرایش مغایرت بانکی"));

public ErrorApiModel ErrorDeleteBankConflict => new ErrorApiModel("1320", Translate.GetValue("خطا در حذف مغایرت بانکی"));



/// <summary>
/// Code 1321 is shared by this account-transfer failure and the seven per-row bank-turnover checks
/// that follow. In those checks {0} is the row number.
/// </summary>
public ErrorApiModel ErrorTransferringAccounts => new ErrorApiModel("1321", Translate.GetValue("خطا در انتقال حساب ها"));

public ErrorApiModel ErrorTrackingDateNotEntered => new ErrorApiModel("1321", Translate.GetValue("ردیف {0} تاریخ تراکنش وارد نشده است"));

public ErrorApiModel ErrorTrackingDateInvalid => new ErrorApiModel("1321", Translate.GetValue("ردیف {0} تاریخ تراکنش نامعتبر است"));

/// <summary>
/// Raised when a row has neither a deposit nor a withdrawal amount. The next property covers the
/// opposite case, where both are given.
/// </summary>
public ErrorApiModel ErrorDebitOrCreditNotEntered => new ErrorApiModel("1321", Translate.GetValue("ردیف {0} مبلغ واریز یا مبلغ برداشت وارد نشده است"));

/// <summary>
/// Each row must carry exactly one of the deposit or withdrawal amounts. For example, 500 deposit
/// with 0 withdrawal passes, but values in both columns trigger this message.
/// </summary>
public ErrorApiModel ErrorOnlyDebitOrCreditEntered => new ErrorApiModel("1321", Translate.GetValue("ردیف {0} فقط یکی از مبالغ واریز یا برداشت می بایست وارد شوند"));

public ErrorApiModel ErrorRemainedNotEntered => new ErrorApiModel("1321", Translate.GetValue("ردیف {0} مبلغ مانده وارد نشده است"));

/// <summary>
/// The Credit property's message speaks of the deposit amount and the Debit property's of the
/// withdrawal amount. Pick by the column being validated, not by the accounting sense of the names.
/// </summary>
public ErrorApiModel ErrorCreditInvalidDecimalCount => new ErrorApiModel("1321", Translate.GetValue("ردیف {0} تعداد ارقام اعشار مبلغ واریز نامعتبر است"));

public ErrorApiModel ErrorDebitInvalidDecimalCount => new ErrorApiModel("1321", Translate.GetValue("ردیف {0} تعداد ارقام اعشار مبلغ برداشت نامعتبر است"));




/// <summary>
/// Codes 1322 to 1330 cover document-level operations: reference documents, split and merge,
/// finalizing, registering, and switching between definitive and temporary status.
/// </summary>
public ErrorApiModel ErrorInsertReferenceDocument => new ErrorApiModel("1322", Translate.GetValue("خطا در ثبت سند مرجع"));

public ErrorApiModel ErrorDeleteReferenceDocument => new ErrorApiModel("1323", Translate.GetValue("خطا در حذف سند مرجع"));

public ErrorApiModel ErrorConfirmReferenceDocument => new ErrorApiModel("1324", Translate.GetValue("خطا در تایید سند مرجع"));

public ErrorApiModel ErrorSplitDocument => new ErrorApiModel("1325", Translate.GetValue("خطا در عملیات تجزیه سند"));

public ErrorApiModel ErrorMergeDocument => new ErrorApiModel("1326", Translate.GetValue("خطا در عملیات ترکیب سند"));

public ErrorApiModel ErrorFinilizeDocument => new ErrorApiModel("1327", Translate.GetValue("خطا در نهایی کردن اسناد"));

public ErrorApiModel ErrorInsertAccountingDocument => new ErrorApiModel("1328", Translate.GetValue("خطا در ثبت سند حسابداری"));

/// <summary>
/// Converting to definitive (1329) and back to temporary (1330) are separate codes, so a client can
/// tell which direction of conversion failed.
/// </summary>
public ErrorApiModel ErrorConvertDocumentToDefinitive => new ErrorApiModel("1329", Translate.GetValue("خطا در عملیات تبدیل سند به قطعی"));

public ErrorApiModel ErrorConvertDocumentToTemporary => new ErrorApiModel("1330", Translate.GetValue("خطا در عملیات تبدیل سند به موقت"));


//------------ Treasury -----------

public ErrorApiModel ErrorDeleteCashDesk => new ErrorApiModel("1400", Translate.GetValue("خطا در حذف صندوق خزانه"));

/// <summary>
/// The treasury range starts at 1400. Insert takes 1401, one above the delete code 1400 before it.
/// </summary>
public ErrorApiModel ErrorInsertCashDesk => new ErrorApiModel("1401", Translate.GetValue("خطا در ثبت صندوق خزانه"));

}

}
