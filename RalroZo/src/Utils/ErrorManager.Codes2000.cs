/*
 * Supplies, as part of the partial ErrorManager class, a catalogue of ready-made API error objects
 * for human resources operations and for row- and field-level validation messages. Every member is
 * an expression-bodied property, so each read builds a new ErrorApiModel from a code string, the
 * result of Translate.GetValue on a message template, and null as the third argument. Because each
 * read calls Translate.GetValue again, the text comes from that call at the moment of access, not
 * from a cached copy. The properties share no state and can be read in any order. Templates with
 * numbered placeholders get no arguments here, so the code that reads them must fill them in.
 */
namespace RalroZo.Utils
{
    public partial class ErrorManager
    {
        #region /*    Human Resources   */

        //workshop
        public Models.ErrorApiModel WorkshopCodeMoainNotEnteredCorrectly => new Models.ErrorApiModel("423", Translate.GetValue("حساب معین شرکت بیمه درست وارد نشده است"), null);
        /// <summary>
        /// Shares code "423" with the property above and with the other "not entered correctly"
        /// entries in this region. A caller that branches on the code alone cannot tell these
        /// errors apart; only the translated text differs.
        /// </summary>
        public Models.ErrorApiModel WorkshopTafsilCodeNotEnteredCorrectly => new Models.ErrorApiModel("423", Translate.GetValue("حساب تفصیل شرکت بیمه درست وارد نشده است"), null);

        //CostCenter
        public Models.ErrorApiModel ErrorInsertCostCenter => new Models.ErrorApiModel("1533", Translate.GetValue("خطا در ثبت مرکز هزینه"), null);
        /// <summary>
        /// Cost center insert, edit and delete use 1533, 1534 and 1535 in that order. Organization
        /// positions and rulings below reuse the same three codes, so the code identifies the kind
        /// of operation rather than the entity.
        /// </summary>
        public Models.ErrorApiModel ErrorEditCostCenter => new Models.ErrorApiModel("1534", Translate.GetValue("خطا در ویرایش مرکز هزینه"), null);
        public Models.ErrorApiModel ErrorDeleteCostCenter => new Models.ErrorApiModel("1535", Translate.GetValue("خطا در حذف مرکز هزینه"), null);
        /// <summary>
        /// Field-level input errors for cost centers fall back to the shared "423" code and are
        /// told apart only by their message.
        /// </summary>
        public Models.ErrorApiModel CostCenterNameNotEnteredCorrectly => new Models.ErrorApiModel("423", Translate.GetValue("نام مرکز هزینه درست وارد نشده است"), null);
        public Models.ErrorApiModel CostCenterCodeNotEnteredCorrectly => new Models.ErrorApiModel("423", Translate.GetValue("کد مرکز هزینه درست وارد نشده است"), null);

        //Personnel
        public Models.ErrorApiModel ErrorIsertPersonnel => new Models.ErrorApiModel("1536", Translate.GetValue("خطا در ثبت کارکنان"), null);
        /// <summary>
        /// Personnel insert and edit both carry "1536", unlike the 1533/1534 split for cost
        /// centers. The code therefore does not show whether an insert or an edit failed, while
        /// delete still uses 1535.
        /// </summary>
        public Models.ErrorApiModel ErrorEditPersonnel => new Models.ErrorApiModel("1536", Translate.GetValue("خطا در ویرایش کارکنان"), null);
        public Models.ErrorApiModel ErrorDeletePersonnel => new Models.ErrorApiModel("1535", Translate.GetValue("خطا در حذف کارکنان"), null);
        /// <summary>
        /// Also under "423", next to the personnel entries, so any handler keyed on 423 treats it
        /// like the other input errors.
        /// </summary>
        public Models.ErrorApiModel CorrespondenceCodeNotEnteredCorrectly => new Models.ErrorApiModel("423", Translate.GetValue("کد طرف حساب درست وارد نشده است"), null);
        /// <summary>
        /// "425" is the duplicate-value code in this file; the personnel number, equivalent code
        /// and insurance number checks all share it.
        /// </summary>
        public Models.ErrorApiModel PersonnelNumberIsDuplicate => new Models.ErrorApiModel("425", Translate.GetValue("شماره پرسنلی تکراری است"), null);
        public Models.ErrorApiModel EquivalentCodeIsDuplicate => new Models.ErrorApiModel("425", Translate.GetValue("کد معادل تکراری است"), null);
        public Models.ErrorApiModel InsureNoIsDuplicate => new Models.ErrorApiModel("425", Translate.GetValue("شماره بیمه تکراری است"), null);                                                                   

        //SalaryFactor
        public Models.ErrorApiModel ErrorIsertSalaryFactor => new Models.ErrorApiModel("1536", Translate.GetValue("خطا در ثبت عامل حقوق"), null);
        /// <summary>
        /// Salary factor errors follow the personnel pattern: 1536 for both insert and edit, and
        /// 1535 for delete.
        /// </summary>
        public Models.ErrorApiModel ErrorEditSalaryFactor => new Models.ErrorApiModel("1536", Translate.GetValue("خطا در عامل حقوق"), null);
        public Models.ErrorApiModel ErrorDeleteSalaryFactor => new Models.ErrorApiModel("1535", Translate.GetValue("خطا در حذف عامل حقوق"), null);

        //OrganizationPosition
        public Models.ErrorApiModel ErrorInsertOrganizationPosition => new Models.ErrorApiModel("1533", Translate.GetValue("خطا در ثبت پست سازمانی"), null);
        /// <summary>
        /// Organization positions return to the cost center scheme of 1533 for insert, 1534 for
        /// edit and 1535 for delete.
        /// </summary>
        public Models.ErrorApiModel ErrorEditOrganizationPosition => new Models.ErrorApiModel("1534", Translate.GetValue("خطا در ویرایش پست سازمانی"), null);
        public Models.ErrorApiModel ErrorDeleteOrganizationPosition => new Models.ErrorApiModel("1535", Translate.GetValue("خطا در حذف پست سازمانی"), null);
        /// <summary>
        /// Code and name input errors for positions both map to "423", like the matching cost
        /// center pair.
        /// </summary>
        public Models.ErrorApiModel OrganizationPositionCodeNotEnteredCorrectly => new Models.ErrorApiModel("423", Translate.GetValue("کد پست سازمانی درست وارد نشده است"), null);
        public Models.ErrorApiModel OrganizationPositionNameNotEnteredCorrectly => new Models.ErrorApiModel("423", Translate.GetValue("نام پست سازمانی درست وارد نشده است"), null);

        //Ruling
        public Models.ErrorApiModel ErrorInsertRuling => new Models.ErrorApiModel("1533", Translate.GetValue("خطا در ثبت حکم پرسنل"), null);
        /// <summary>
        /// Ruling errors follow the same 1533/1534/1535 scheme as cost centers and positions.
        /// </summary>
        public Models.ErrorApiModel ErrorEditRuling => new Models.ErrorApiModel("1534", Translate.GetValue("خطا در ویرایش حکم پرسنل"), null);
        public Models.ErrorApiModel ErrorDeleteRuling => new Models.ErrorApiModel("1535", Translate.GetValue("خطا در حذف حکم پرسنل"), null);
        public Models.ErrorApiModel RulingCodeNotEnteredCorrectly => new Models.ErrorApiModel("423", Translate.GetValue("کد حکم پرسنل درست وارد نشده است"), null);
        public Models.ErrorApiModel RulingNameNotEnteredCorrectly => new Models.ErrorApiModel("423", Translate.GetValue("نام حکم پرسنل درست وارد نشده است"), null);
        /// <summary>
        /// One property covers the refusal for both edit and delete. It reuses "423" even though it
        /// concerns a blocked operation rather than a badly entered field.
        /// </summary>
        public Models.ErrorApiModel CantEditDeleteRuling => new Models.ErrorApiModel("423", Translate.GetValue("برای این حکم، فیش حقوقی صادر شده است. امکان حذف یا ویرایش وجود ندارد"), null);


        #endregion


        #region /*    Format_   */

        /// <summary>
        /// Format_ templates keep their numbered placeholders when passed to Translate.GetValue, so
        /// the lookup key is the raw template with {0} still in it. For example, formatting the
        /// returned text with 500 puts 500 where {0} stands. Codes 3000 and 3001 sit apart from the
        /// 2000-series row codes below.
        /// </summary>
        public Models.ErrorApiModel Format_UploadSize => new Models.ErrorApiModel("3000", Translate.GetValue("حجم فایل بایستی کمتر از {0} کیلوبایت باشد"), null);
        /// <summary>
        /// {0} here is the count placed in the sentence. Nothing in this property enforces a limit;
        /// it only supplies the text.
        /// </summary>
        public Models.ErrorApiModel Format_MoreThan_PeopleLoggingInPleaseContactAdmin => new Models.ErrorApiModel("3001", Translate.GetValue("تعداد افراد ورود به سیستم از {0} نفر بیشتر است لطفا با مدیر سیستم تماس بگیرید"), null);
        /// <summary>
        /// In the row templates, {0} is the row position the caller supplies. From here the codes
        /// rise by one per message, starting at 2001.
        /// </summary>
        public Models.ErrorApiModel Format_Row_IdNotEntered => new Models.ErrorApiModel("2001", Translate.GetValue("ردیف {0} : شناسه وارد نشده است"), null);
        public Models.ErrorApiModel Format_Row_PeopleGroupCodeNotEntered => new Models.ErrorApiModel("2002", Translate.GetValue("ردیف {0} : کد گروه اشخاص وارد نشده است"), null);
        public Models.ErrorApiModel Format_Row_PeopleGroupCodeIncorrect => new Models.ErrorApiModel("2003", Translate.GetValue("ردیف {0} : کد گروه اشخاص اشتباه است"), null);
        public Models.ErrorApiModel Format_Row_PersonNameNotEntered => new Models.ErrorApiModel("2004", Translate.GetValue("ردیف {0} : نام شخص وارد نشده است"), null);
        /// <summary>
        /// Province and city code errors (2005, 2006) each take only the row number, not the
        /// rejected code.
        /// </summary>
        public Models.ErrorApiModel Format_Row_ProvinceCodeIncorrect  => new Models.ErrorApiModel("2005", Translate.GetValue("ردیف {0} : کد استان اشتباه است"), null);
        public Models.ErrorApiModel Format_Row_CityCodeIncorrect => new Models.ErrorApiModel("2006", Translate.GetValue("ردیف {0} : کد شهر اشتباه است"), null); 
        public Models.ErrorApiModel Format_Row_TafsilGroupCodeNotEntered => new Models.ErrorApiModel("2007", Translate.GetValue("ردیف {0} : کد گروه تفصیل وارد نشده است"), null);
        public Models.ErrorApiModel Format_Row_TafsilGroupCodeIncorrect => new Models.ErrorApiModel("2008", Translate.GetValue("ردیف {0} : کد گروه تفصیل اشتباه است"), null);
        /// <summary>
        /// From here several templates drop the colon after {0}. Only the spacing of the text
        /// changes; the placeholder index stays 0.
        /// </summary>
        public Models.ErrorApiModel Format_Row_TafsilCode_Invalid => new Models.ErrorApiModel("2009", Translate.GetValue("ردیف {0} کد تفصیل نامعتبر است"), null);
        public Models.ErrorApiModel Format_Row_TafsilIdIncorrect => new Models.ErrorApiModel("2010", Translate.GetValue("ردیف {0} : شناسه تفصیل اشتباه است"), null);
        public Models.ErrorApiModel Format_Row_TafsilNameNotValid => new Models.ErrorApiModel("2011", Translate.GetValue("ردیف {0} : نام تفصیلی معتبر نیست"), null);
        public Models.ErrorApiModel Format_Row_ProductCodeNotEntered => new Models.ErrorApiModel("2012", Translate.GetValue("ردیف {0} : کد کالا وارد نشده است"), null);
        /// <summary>
        /// Unit and product row errors 2013 to 2017 still take just the row number as {0}.
        /// </summary>
        public Models.ErrorApiModel Format_Row_ProductIdNotEnteredCorrectly => new Models.ErrorApiModel("2013", Translate.GetValue("ردیف {0} شناسه کالا درست وارد نشده است"), null);
        public Models.ErrorApiModel Format_Row_ProductUnitNotEnteredCorrectly => new Models.ErrorApiModel("2014", Translate.GetValue("ردیف {0} واحد کالا درست وارد نشده است"), null);
        public Models.ErrorApiModel Format_Row_ProductUnitNotValid => new Models.ErrorApiModel("2015", Translate.GetValue("ردیف {0} واحد کالا نامعتبر است"), null);
        public Models.ErrorApiModel Format_Row_UnitNameNotValid => new Models.ErrorApiModel("2016", Translate.GetValue("ردیف {0} : نام واحد معتبر نیست"), null);
        public Models.ErrorApiModel Format_Row_UnitCodeNotEntered => new Models.ErrorApiModel("2017", Translate.GetValue("ردیف {0} : کد واحد وارد نشده است"), null);
        /// <summary>
        /// The warehouse, moin, cost center and project row checks (2018 to 2023) each report only
        /// the row, not the offending code.
        /// </summary>
        public Models.ErrorApiModel Format_Row_WarehouseCodeInvalid => new Models.ErrorApiModel("2018", Translate.GetValue("ردیف {0} کد انبار نامعتبر است"), null);
        public Models.ErrorApiModel Format_Row_MoinCode_Invalid => new Models.ErrorApiModel("2019", Translate.GetValue("ردیف {0} کد معین نامعتبر"), null);
        public Models.ErrorApiModel Format_Row_CostCeterCode_Invalid => new Models.ErrorApiModel("2020", Translate.GetValue("ردیف {0} کد مرکز هزینه نامعتبر است"), null);
        public Models.ErrorApiModel Format_Row_CostCenterIdIncorrect => new Models.ErrorApiModel("2021", Translate.GetValue("ردیف {0} شناسه مرکز هزینه اشتباه است"), null);
        public Models.ErrorApiModel Format_Row_ProjectCode_Invalid => new Models.ErrorApiModel("2022", Translate.GetValue("ردیف {0} کد پروژه نامعتبر است"), null);
        public Models.ErrorApiModel Format_Row_ProjectIdIncorrect => new Models.ErrorApiModel("2023", Translate.GetValue("ردیف {0} شناسه پروژه اشتباه است"), null);
        /// <summary>
        /// The tracking code and tracking date messages take codes 2025 to 2027, and 2039 further
        /// down covers an invalid tracking date value.
        /// </summary>
        public Models.ErrorApiModel Format_Row_TrakingCodeNotEnteredCorrectly => new Models.ErrorApiModel("2025", Translate.GetValue("ردیف {0} کد پیگیری درست وارد نشده است"), null);
        public Models.ErrorApiModel Format_Row_TrackingDateNotEntered => new Models.ErrorApiModel("2026", Translate.GetValue("ردیف {0} تاریخ پیگیری وارد نشده است"), null);
        public Models.ErrorApiModel Format_Row_TrakingDateNotEnteredCorrectly => new Models.ErrorApiModel("2027", Translate.GetValue("ردیف {0} تاریخ پیگیری درست وارد نشده است"), null);
        public Models.ErrorApiModel Format_Row_DateInvalid => new Models.ErrorApiModel("2028", Translate.GetValue("ردیف {0} تاریخ نامعتبر است"), null);
        public Models.ErrorApiModel Format_Row_DescriptionNotEntered => new Models.ErrorApiModel("2029", Translate.GetValue("ردیف {0} شرح وارد نشده است"), null);
        public Models.ErrorApiModel Format_Row_ArtikleSummeryNotEntered => new Models.ErrorApiModel("2030", Translate.GetValue("ردیف {0} شرح آرتیکل وارد نشده است"), null);
        /// <summary>
        /// Value and price row errors (2031, 2032) are generic: they name the row but not which
        /// column failed.
        /// </summary>
        public Models.ErrorApiModel Format_Row_ValueNotEnteredCorrectly => new Models.ErrorApiModel("2031", Translate.GetValue("ردیف {0} مقدار درست وارد نشده است"), null);
        public Models.ErrorApiModel Format_Row_PriceNotEnteredCorrectly => new Models.ErrorApiModel("2032", Translate.GetValue("ردیف {0} مبلغ درست وارد نشده است"), null);
        public Models.ErrorApiModel Format_Row_RemainedIncorrect => new Models.ErrorApiModel("2033", Translate.GetValue("ردیف {0} دارای مانده صحیح نمی باشد"), null);
        public Models.ErrorApiModel Format_Row_DiscountIsMoreThenProductPrice => new Models.ErrorApiModel("2034", Translate.GetValue("ردیف {0} مقدار تخفیف بیشتر از قیمت کالا است"), null);
        /// <summary>
        /// The literal 1 in this message is plain text. Only {0}, the row, is substituted.
        /// </summary>
        public Models.ErrorApiModel Format_Row_Product_ValueEnteredForSerialProductMustBe1 => new Models.ErrorApiModel("2035", Translate.GetValue("ردیف {0} مقدار وارد شده برای کالای سریالی باید 1 باشد"), null);
        /// <summary>
        /// Takes two placeholders: {0} is the row and {1} the product. If this is filled with
        /// string.Format and only one argument is passed, a FormatException is thrown because {1}
        /// has no value.
        /// </summary>
        public Models.ErrorApiModel Format_Row_Product_RequiredProductSerial_RegisterImpossible => new Models.ErrorApiModel("2036", Translate.GetValue("ردیف {0} کالای {1} الزام ورود سریال کالا دارد امکان ثبت بدون سریال وجود ندارد"), null);
        /// <summary>
        /// Code "2037" is shared by this property and the next two, so the product-can't-sell and
        /// can't-return cases are only distinguishable by text.
        /// </summary>
        public Models.ErrorApiModel Format_Row_ProductIdNotEnteredCorrectlyOrProductDeleteByAnotherUser => new Models.ErrorApiModel("2037", Translate.GetValue("ردیف {0} شناسه کالا درست وارد نشده است یا کالای مورد نظر توسط کاربر دیگری حذف شده است"), null);
        public Models.ErrorApiModel Format_Row_ProductCantSale => new Models.ErrorApiModel("2037", Translate.GetValue("ردیف {0} کالا قابل خرید و فروش نمی باشد. لطفا از منوی انبار، تعریف کالا و خدمات، کالا را ویرایش نمایید و آیتم قابل فروش را تیک بزنید"), null);
        public Models.ErrorApiModel Format_Row_ProductCantReturn => new Models.ErrorApiModel("2037", Translate.GetValue("ردیف {0} کالا قابل مرجوع نمی باشد"), null);
        /// <summary>
        /// Like the other row templates, this takes only the row number. The two dates being
        /// compared are not inserted into the message.
        /// </summary>
        public Models.ErrorApiModel Format_Row_BaseDocumentDateCouldNotLargerThanDocumentDate => new Models.ErrorApiModel("2038", Translate.GetValue("ردیف {0} تاریخ سند مبنا از تاریخ سند نمی تواند بزرگتر باشد"), null);
        public Models.ErrorApiModel Format_Row_ValueEnteredForTrackingDateNotValid => new Models.ErrorApiModel("2039", Translate.GetValue("ردیف {0} مقدار وارد شده برای تاریخ پیگیری نامعتبر است"), null);
        /// <summary>
        /// Takes three placeholders: {0} is the row, and {1} and {2} are printed as the pair
        /// {1}({2}) for the moin account.
        /// </summary>
        public Models.ErrorApiModel Format_Row_ForMoin_InsertBlankTafsilNotPossible => new Models.ErrorApiModel("2040", Translate.GetValue("ردیف {0} امکان ثبت حساب تفصیل خالی برای معین {1}({2}) وجود ندارد"), null);
        /// <summary>
        /// Takes five placeholders in order: the row, then the tafsil pair as {1}({2}), then the
        /// moin pair as {3}({4}). Arguments must be supplied in that order.
        /// </summary>
        public Models.ErrorApiModel Format_Row_ForMoin_InsertTafsil_NotPossible => new Models.ErrorApiModel("2041", Translate.GetValue("ردیف {0} امکان ثبت تفصیل {1}({2}) برای معین {3}({4}) وجود ندارد"), null);
        public Models.ErrorApiModel Format_Row_ForMoin_InsertBlankCostCenterNotPossible => new Models.ErrorApiModel("2042", Translate.GetValue("ردیف {0} امکان ثبت مرکز هزینه خالی برای معین {1}({2}) وجود ندارد"), null);
        /// <summary>
        /// Same layout as the tafsil pair above: {1}({2}) for the cost center and {3}({4}) for the
        /// moin account.
        /// </summary>
        public Models.ErrorApiModel Format_Row_ForMoin_InsertCostCenter_NotPossible => new Models.ErrorApiModel("2043", Translate.GetValue("ردیف {0} امکان ثبت مرکز هزینه {1}({2}) برای معین {3}({4}) وجود ندارد"), null);
        public Models.ErrorApiModel Format_Row_ForMoin_InsertBlankProjectNotPossible => new Models.ErrorApiModel("2044", Translate.GetValue("ردیف {0} امکان ثبت پروژه خالی برای معین {1}({2}) وجود ندارد"), null);
        /// <summary>
        /// Follows the same five-placeholder order, with the project pair first and the moin pair
        /// second.
        /// </summary>
        public Models.ErrorApiModel Format_Row_ForMoin_InsertProject_NotPossible => new Models.ErrorApiModel("2045", Translate.GetValue("ردیف {0} امکان ثبت پروژه {1}({2}) برای معین {3}({4}) وجود ندارد"), null);
        /// <summary>
        /// 2046 is used when both debtor and creditor amounts are zero, while 2047 below covers
        /// amounts entered incorrectly. The two codes separate these cases.
        /// </summary>
        public Models.ErrorApiModel Format_Row_AmountOfBothDebtorAndCreditorCannotBeZero => new Models.ErrorApiModel("2046", Translate.GetValue("ردیف {0} مبلغ بدهکار و بستانکار هر دو نمی تواند صفر باشد"), null);
        public Models.ErrorApiModel Format_Row_DebtorCreditorAmountNotEnteredCorrectly => new Models.ErrorApiModel("2047", Translate.GetValue("ردیف {0} مبلغ بدهکار و بستانکار درست وارد نشده است"), null);
        /// <summary>
        /// {0} is the row and {1} the moin account. The debtor case (2048) and the matching
        /// creditor case (2049) are separate codes.
        /// </summary>
        public Models.ErrorApiModel Format_Row_MoinAccount_DebtorDuringPeriod_InsertImpossible => new Models.ErrorApiModel("2048", Translate.GetValue("ردیف {0} حساب معین {1} در وضعیت بدهکار طی دوره میباشد با ثبت سند مانده حساب بستانکار میشود امکان ثبت سند وجود ندارد"), null);
        public Models.ErrorApiModel Format_Row_MoinAccount_CreditorDuringPeriod_InsertImpossible => new Models.ErrorApiModel("2049", Translate.GetValue("ردیف {0} حساب معین {1} در وضعیت بستانکار طی دوره میباشد با ثبت سند مانده حساب بدهکار میشود امکان ثبت سند وجود ندارد"), null);
        /// <summary>
        /// Code "2050" is shared by the next four properties, which differ in which edit is
        /// refused: currency, name or identifier.
        /// </summary>
        public Models.ErrorApiModel Format_Id_HasAccoutingTurnover_EditCurrencyImpossible => new Models.ErrorApiModel("2050", Translate.GetValue("شناسه {0} دارای گردش حسابداری می باشد امکان ویرایش ارز وجود ندارد"), null);
        public Models.ErrorApiModel Format_Id_HasAccoutingTurnover_EditNameImpossible => new Models.ErrorApiModel("2050", Translate.GetValue("شناسه {0} دارای گردش حسابداری می باشد امکان ویرایش نام وجود ندارد"), null);
        /// <summary>
        /// Despite the Format_ prefix, this template has no placeholder. Formatting it with
        /// arguments leaves the text unchanged, since string.Format ignores unused arguments.
        /// </summary>
        public Models.ErrorApiModel Format_Name_HasAccoutingTurnover_EditNameImpossible => new Models.ErrorApiModel("2050", Translate.GetValue("حساب تفصیلی مربوط به طرف حساب دارای گردش حسابداری می باشد امکان ویرایش نام وجود ندارد"), null);
        public Models.ErrorApiModel Format_Id_HasAccoutingTurnover_EditIdImpossible => new Models.ErrorApiModel("2050", Translate.GetValue("شناسه {0} دارای گردش حسابداری می باشد امکان ویرایش شناسه وجود ندارد"), null);
        /// <summary>
        /// {0} is the customer code that already exists. Code 2051 is specific to this check,
        /// unlike the shared 425 used for personnel duplicates.
        /// </summary>
        public Models.ErrorApiModel Format_CustomerCode_AlreadyRegisteredToCustomerList => new Models.ErrorApiModel("2051", Translate.GetValue("کد طرف حساب {0} قبلا در لیست طرف حساب ها ثبت شده است"), null);
        /// <summary>
        /// The three field templates (2052 to 2054) take the field name as {0}, not a row number.
        /// </summary>
        public Models.ErrorApiModel Format_FieldValue_NotEntered => new Models.ErrorApiModel("2052", Translate.GetValue("مقدار فیلد {0} وارد نشده است"), null);
        public Models.ErrorApiModel Format_FieldValue_MustBeNumber => new Models.ErrorApiModel("2053", Translate.GetValue("مقدار فیلد {0} باید عددی باشد"), null);
        public Models.ErrorApiModel Format_FieldValue_NotEnteredCorrectly => new Models.ErrorApiModel("2054", Translate.GetValue("مقدار فیلد {0} درست وارد نشده"), null);
        /// <summary>
        /// SummeryMaxLength shares "2054" with the field template above but has no placeholder. The
        /// maximum length is neither stated in the text nor checked here.
        /// </summary>
        public Models.ErrorApiModel SummeryMaxLength => new Models.ErrorApiModel("2054", Translate.GetValue("تعداد کاراکترهای وارد شده برای توضیحات بیشتر از حد مجاز است"), null);
        /// <summary>
        /// {0} is the repeated barcode value.
        /// </summary>
        public Models.ErrorApiModel Format_Barcode_IsDuplicate => new Models.ErrorApiModel("2055", Translate.GetValue("بارکد {0} تکراری است"), null);
        /// <summary>
        /// Code "2056" covers both refusals for product groups: having products and having
        /// subgroups. {0} is the group code in both.
        /// </summary>
        public Models.ErrorApiModel Format_ProductGroupCode_HasProduct_DeleteImpossible => new Models.ErrorApiModel("2056", Translate.GetValue("کد گروه کالای {0} دارای کالا می باشد. امکان حذف وجود ندارد"), null);
        public Models.ErrorApiModel Format_ProductGroupCode_HasSubGroup_DeleteImpossible => new Models.ErrorApiModel("2056", Translate.GetValue("کد گروه کالای {0} دارای زیر گروه می باشد. امکان حذف وجود ندارد"), null);
        /// <summary>
        /// {0} here is the product identifier, while the 2058 template below takes the product
        /// itself as {0}.
        /// </summary>
        public Models.ErrorApiModel Format_ProductId_HasDocument_DeleteImpossible => new Models.ErrorApiModel("2057", Translate.GetValue("کالا با شناسه {0} دارای سند می باشد. امکان حذف وجود ندارد"), null);
        public Models.ErrorApiModel Format_Product_UsedInTheSaleBuyDocument_DeleteImpossible => new Models.ErrorApiModel("2058", Translate.GetValue("کالای {0} در سند خرید فروش استفاده شده است امکان حذف وجود ندارد"), null);
        /// <summary>
        /// The tax, toll, discount and sum-price templates (2059 to 2062) each take the product as
        /// {0}, not the row number.
        /// </summary>
        public Models.ErrorApiModel Format_TaxInRowOfProduct_Incorrect => new Models.ErrorApiModel("2059", Translate.GetValue("مالیات در ردیف مربوط به کالای {0} اشتباه است"), null);
        public Models.ErrorApiModel Format_TollInRowOfProduct_Incorrect => new Models.ErrorApiModel("2060", Translate.GetValue("عوارض در ردیف مربوط به کالای {0} اشتباه است"), null);
        public Models.ErrorApiModel Format_DiscountIRowOfProduct_Incorrect => new Models.ErrorApiModel("2061", Translate.GetValue("تخفیف در ردیف مربوط به کالای {0} اشتباه است"), null);
        public Models.ErrorApiModel Format_SumPriceInRowOfProduct_Incorrect => new Models.ErrorApiModel("2062", Translate.GetValue("جمع مبلغ در ردیف مربوط به کالای {0} اشتباه است"), null);
        /// <summary>
        /// Shares "2062" with the sum-price template above but has no Format_ prefix and no
        /// placeholder. Handlers keyed on 2062 will receive both.
        /// </summary>
        public Models.ErrorApiModel CantDeleteProductInTag => new Models.ErrorApiModel("2062", Translate.GetValue("کالا در شمارش تگ استفاده شده، امکان حذف وجود ندارد"), null);
        /// <summary>
        /// Codes 2063 and 2064 separate a unit used as a main unit from one used as a sub-unit. {0}
        /// names the unit in both.
        /// </summary>
        public Models.ErrorApiModel Format_Unit_UsedAsProductUnit_DeleteImpossible => new Models.ErrorApiModel("2063", Translate.GetValue("واحد سنجش {0} به عنوان واحد کالا استفاده شده. امکان حذف وجود ندارد"), null);
        public Models.ErrorApiModel Format_Unit_UsedAsProductSubUnit_DeleteImpossible => new Models.ErrorApiModel("2064", Translate.GetValue("واحد سنجش {0} به عنوان واحد فرعی کالا استفاده شده. امکان حذف وجود ندارد"), null);
        public Models.ErrorApiModel Format_Subunit_UsedInTheSaleBuyDocument_DeleteImpossible => new Models.ErrorApiModel("2065", Translate.GetValue("واحد فرعی {0} در سند خرید فروش استفاده شده است امکان حذف آن وجود ندارد"), null);
        /// <summary>
        /// {0} is the code of the buy-and-sale center that has documents.
        /// </summary>
        public Models.ErrorApiModel Format_ShoppingCenterCode_HasDocument_DeleteImpossible => new Models.ErrorApiModel("2066", Translate.GetValue("کد مرکز خرید و فروش {0} دارای سند می باشد. امکان حذف وجود ندارد"), null);
        /// <summary>
        /// A general "already registered" template with the identifier as {0}, separate from the
        /// row-based checks.
        /// </summary>
        public Models.ErrorApiModel Format_Id_AlreadyRegistered => new Models.ErrorApiModel("2067", Translate.GetValue("شناسه {0} قبلا در سیستم ثبت شده است"), null);
        public Models.ErrorApiModel Format_TafsilGroup_HasLinkWithMoin => new Models.ErrorApiModel("2068", Translate.GetValue("گروه تفصیل {0} دارای ارتباط با معین می باشد"), null);
        /// <summary>
        /// {0} is the tafsil group. Code 2069 refuses deletion, while 2068 above only reports a
        /// link to a moin account.
        /// </summary>
        public Models.ErrorApiModel Format_TafsilGroup_HasTafsilLevel_DeleteImpossible => new Models.ErrorApiModel("2069", Translate.GetValue("گروه تفصیل {0} دارای سطح تفصیلی می باشد، امکان حذف وجود ندارد"), null);
        /// <summary>
        /// Takes two placeholders: {0} is the identifier and {1} the name already recorded under
        /// it.
        /// </summary>
        public Models.ErrorApiModel Format_TafsilWithlI_Name_AlreadyCreatedInSystem => new Models.ErrorApiModel("2070", Translate.GetValue("تفصیل با شناسه {0} قبلا در سیستم با نام {1} ایجاد شده است"), null);



        #endregion
    }
}
