/*
 * Each property here builds and returns a new ErrorApiModel that pairs a numeric string code with
 * a Persian message passed through Translate.GetValue. The properties hold no state and each read
 * runs the constructor and Translate.GetValue again, so a caller gets a fresh object every time.
 * Regions group the entries by business area: treasury, shop cash desks, warehouse, products,
 * accounting documents, sales, and general definitions. The areas before the general definitions
 * each use their own block of four-digit codes. The general definitions reuse the codes 1533 to
 * 1536 and the short codes 423 to 425 across many entities, so for those entries the message text,
 * not the code, tells the cases apart.
 */
using RalroZo.Models;

namespace RalroZo.Utils
{
    public partial class ErrorManager
    {

        #region خطا های خزانه

        /// <summary>
        /// Treasury errors use codes 1402 to 1430. The code string is fixed per property, while the
        /// message is the Persian text as returned by Translate.GetValue at the moment the property
        /// is read.
        /// </summary>
        public ErrorApiModel ErrorEditCashDesk => new ErrorApiModel("1402", Translate.GetValue("خطا در ویرایش صندوق خزانه"));

        /// <summary>
        /// Deleting transfer documents (1403) and deleting a treasury document (1404) have separate
        /// codes. Registering a treasury document is ErrorInsertTreasuryDocument (1576), which sits
        /// further down in the sales region, so both regions need checking when working on treasury
        /// documents.
        /// </summary>
        public ErrorApiModel ErrorDeleteTransferDocument => new ErrorApiModel("1403", Translate.GetValue("خطا در حذف اسناد انتقال خزانه"));
        public ErrorApiModel ErrorDeleteTreasuryDocument => new ErrorApiModel("1404", Translate.GetValue("خطا در حذف سند خزانه"));

        /// <summary>
        /// Banks follow the insert, edit, delete pattern on consecutive codes 1405, 1406 and 1407.
        /// The Funder and FunderType groups below keep the same order, so the code's position in
        /// its triple shows the operation.
        /// </summary>
        public ErrorApiModel ErrorInsertBank => new ErrorApiModel("1405", Translate.GetValue("خطا در ثبت بانک"));

        public ErrorApiModel ErrorEditBank => new ErrorApiModel("1406", Translate.GetValue("خطا در ویرایش بانک"));

        public ErrorApiModel ErrorDeleteBank => new ErrorApiModel("1407", Translate.GetValue("خطا در حذف بانک"));

        /// <summary>
        /// Funder errors take 1408 to 1410 and FunderType errors take 1411 to 1413, both in insert,
        /// edit, delete order.
        /// </summary>
        public ErrorApiModel ErrorInsertFunder => new ErrorApiModel("1408", Translate.GetValue("خطا در ثبت تنخواه دار"));

        public ErrorApiModel ErrorEditFunder => new ErrorApiModel("1409", Translate.GetValue("خطا در ویرایش تنخواه دار"));

        public ErrorApiModel ErrorDeleteFunder => new ErrorApiModel("1410", Translate.GetValue("خطا در حذف تنخواه دار"));

        public ErrorApiModel ErrorInsertFunderType => new ErrorApiModel("1411", Translate.GetValue("خطا در ثبت نوع تنخواه دار"));

        public ErrorApiModel ErrorEditFunderType => new ErrorApiModel("1412", Translate.GetValue("خطا در ویرایش نوع تنخواه دار"));

        public ErrorApiModel ErrorDeleteFunderType => new ErrorApiModel("1413", Translate.GetValue("خطا در حذف نوع تنخواه دار"));

        /// <summary>
        /// A failed state change on a fund document reports 1414. Pay/receive documents use 1428
        /// and accounting documents use 1561 for their own state changes, so the property must
        /// match the kind of document being changed.
        /// </summary>
        public ErrorApiModel ErrorChangeFundDocumentState => new ErrorApiModel("1414", Translate.GetValue("خطا در تغییر وضعیت سند تنخواه"));

        public ErrorApiModel ErrorInsertFundDocument => new ErrorApiModel("1415", Translate.GetValue("خطا در ثبت سند تنخواه"));

        public ErrorApiModel ErrorDeleteFundDocument => new ErrorApiModel("1416", Translate.GetValue("خطا در حذف سند تنخواه"));

        /// <summary>
        /// Codes 1417 and 1418 cover the accounting document made for a fund document. They are
        /// separate from 1415 and 1416, which cover the fund document itself, so a caller can
        /// report which of the two records failed.
        /// </summary>
        public ErrorApiModel ErrorInsertAccFundDocument => new ErrorApiModel("1417", Translate.GetValue("خطا در ثبت سند حسابداری تنخواه"));

        public ErrorApiModel ErrorDeleteAccFundDocument => new ErrorApiModel("1418", Translate.GetValue("خطا در حذف سند حسابداری تنخواه"));

        /// <summary>
        /// Cheque books use 1419 to 1421. Every cheque operation shares the single code 1422, while
        /// registering received and paid cheques has its own codes, 1577 and 1578, in the sales
        /// region.
        /// </summary>
        public ErrorApiModel ErrorInsertChequeBook => new ErrorApiModel("1419", Translate.GetValue("خطا در ثبت دسته چک"));

        public ErrorApiModel ErrorEditChequeBook => new ErrorApiModel("1420", Translate.GetValue("خطا در ویرایش دسته چک"));

        public ErrorApiModel ErrorDeleteChequeBook => new ErrorApiModel("1421", Translate.GetValue("خطا در حذف دسته چک"));

        public ErrorApiModel ErrorInsertChequeOperation => new ErrorApiModel("1422", Translate.GetValue("خطا در اجرای عملیات چک"));

        /// <summary>
        /// Cost and income each have their own insert and edit codes (1423 and 1424, 1425 and
        /// 1426). Deleting either one goes through the one shared code 1427.
        /// </summary>
        public ErrorApiModel ErrorInsertCost => new ErrorApiModel("1423", Translate.GetValue("خطا در ثبت هزینه"));

        public ErrorApiModel ErrorEditCost => new ErrorApiModel("1424", Translate.GetValue("خطا در ویرایش هزینه"));

        public ErrorApiModel ErrorInsertIncome => new ErrorApiModel("1425", Translate.GetValue("خطا در ثبت درامد"));

        public ErrorApiModel ErrorEditIncome => new ErrorApiModel("1426", Translate.GetValue("خطا در ویرایش درامد"));

        public ErrorApiModel ErrorDeleteIncomeCost => new ErrorApiModel("1427", Translate.GetValue("خطا در حذف درامد/هزینه"));

        /// <summary>
        /// The message for 1428 speaks only of a document state change and names no document type.
        /// The property name is what ties it to pay/receive documents.
        /// </summary>
        public ErrorApiModel ErrorChangePayReceiveState => new ErrorApiModel("1428", Translate.GetValue("خطا در تغییر وضعیت سند"));

        /// <summary>
        /// For money transfers, edit is 1429 and insert is 1430, the reverse of the
        /// insert-before-edit order used elsewhere in this region.
        /// </summary>
        public ErrorApiModel ErrorEditTransferCash => new ErrorApiModel("1429", Translate.GetValue("خطا در ویرایش سند انتقال"));

        public ErrorApiModel ErrorInsertTransferCash => new ErrorApiModel("1430", Translate.GetValue("خطا در ثبت انتقال وجه"));

        #endregion

        #region خطا های فروشگاهی
        /// <summary>
        /// Shop cash-desk errors start the 1500 block. Reversing a cash-desk closing is 1531 and
        /// the closing itself is 1532.
        /// </summary>
        public ErrorApiModel ErrorReturnClosingCashDesk => new ErrorApiModel("1531", Translate.GetValue("خطا در عملیات برگشت بستن صندوق"));

        public ErrorApiModel ErrorClosingStoreCashDesk => new ErrorApiModel("1532", Translate.GetValue("خطا در بستن صندوق فروشگاهی"));
        #endregion

        #region خطا های تعاریف انبار
        /// <summary>
        /// Warehouse definitions run from 1533 to 1544. The codes 1533 to 1535 are used again for
        /// the contract, insurance, tax, job, education and workshop entries in the general
        /// definitions region.
        /// </summary>
        public ErrorApiModel ErrorInsertStore => new ErrorApiModel("1533", Translate.GetValue("خطا در ایجاد انبار"));

        public ErrorApiModel ErrorEditStore => new ErrorApiModel("1534", Translate.GetValue("خطا در ویرایش انبار"));

        public ErrorApiModel ErrorDeleteStore => new ErrorApiModel("1535", Translate.GetValue("خطا در حذف انبار"));

        /// <summary>
        /// Unlike the write failures around it, 1536 reports a warehouse lookup that found nothing.
        /// </summary>
        public ErrorApiModel ErrorNotFoundStore => new ErrorApiModel("1536", Translate.GetValue("انبار مورد نظر یافت نشد"));

        /// <summary>
        /// Recording and removing a product's validity in a warehouse take 1537 and 1538.
        /// </summary>
        public ErrorApiModel ErrorInsertProductsValidInStore => new ErrorApiModel("1537", Translate.GetValue("خطا در ثبت اعتبار کالا در انبار"));

        public ErrorApiModel ErrorDeleteProductsValidInStore => new ErrorApiModel("1538", Translate.GetValue("خطا در حذف اعتبار کالا در انبار"));

        /// <summary>
        /// Warehouse accounting documents come in pairs of an action and its undo: create and
        /// delete (1539 and 1540), then confirm and return from confirmation (1541 and 1542).
        /// </summary>
        public ErrorApiModel ErrorInsertStoreDocument => new ErrorApiModel("1539", Translate.GetValue("خطا در ایجاد سند حسابداری انبار"));

        public ErrorApiModel ErrorDeleteStoreDocument => new ErrorApiModel("1540", Translate.GetValue("خطا در حذف سند حسابداری انبار"));

        public ErrorApiModel ErrorConfirmStoreDocument => new ErrorApiModel("1541", Translate.GetValue("خطا در تایید اسناد انبار"));

        public ErrorApiModel ErrorReturnConfirmStoreDocument => new ErrorApiModel("1542", Translate.GetValue("خطا در برگشت از تایید اسناد انبار"));

        /// <summary>
        /// Codes 1543 and 1544 cover giving warehouse documents a rial value and removing that rial
        /// valuation.
        /// </summary>
        public ErrorApiModel ErrorRialWarehouseDocuments => new ErrorApiModel("1543", Translate.GetValue("خطا در ریالی کردن اسناد انبار"));

        public ErrorApiModel ErrorDeleteRialWarehouseDocuments => new ErrorApiModel("1544", Translate.GetValue("خطا در حذف ریالی کردن اسناد انبار"));
        #endregion

        #region خطا های تعاریف کالا

        /// <summary>
        /// Product definitions run from 1545 to 1560 in insert, edit, delete triples. The order is
        /// value added, product group, product, unit, and shopping center.
        /// </summary>
        public ErrorApiModel ErrorInsertValueAdded => new ErrorApiModel("1545", Translate.GetValue("خطا در ایجاد ارزش افزوده"));

        public ErrorApiModel ErrorEditValueAdded => new ErrorApiModel("1546", Translate.GetValue("خطا در ویرایش ارزش افزوده"));

        public ErrorApiModel ErrorDeleteValueAdded => new ErrorApiModel("1547", Translate.GetValue("خطا در حذف ارزش افزوده"));

        public ErrorApiModel ErrorInsertProductGroup => new ErrorApiModel("1548", Translate.GetValue("خطا در ایجاد گروه کالا"));

        public ErrorApiModel ErrorEditProductGroup => new ErrorApiModel("1549", Translate.GetValue("خطا در ویرایش گروه کالا"));

        public ErrorApiModel ErrorDeleteProductGroup => new ErrorApiModel("1550", Translate.GetValue("خطا در حذف گروه کالا"));

        public ErrorApiModel ErrorInsertProduct => new ErrorApiModel("1551", Translate.GetValue("خطا در ایجاد کالا"));

        public ErrorApiModel ErrorEditProduct => new ErrorApiModel("1552", Translate.GetValue("خطا در ویرایش کالا"));

        public ErrorApiModel ErrorDeleteProduct => new ErrorApiModel("1553", Translate.GetValue("خطا در حذف کالا"));

        public ErrorApiModel ErrorInsertUnit => new ErrorApiModel("1554", Translate.GetValue("خطا در ایجاد واحد سنجش"));

        public ErrorApiModel ErrorEditUnit => new ErrorApiModel("1555", Translate.GetValue("خطا در ویرایش واحد سنجش"));

        public ErrorApiModel ErrorDeleteUnit => new ErrorApiModel("1556", Translate.GetValue("خطا در حذف واحد سنجش"));

        /// <summary>
        /// A unit lookup that finds nothing reports 1557. It sits between the unit and
        /// shopping-center triples and breaks the triple pattern.
        /// </summary>
        public ErrorApiModel ErrorNotFoundUnit => new ErrorApiModel("1557", Translate.GetValue("واحد سنجش مورد نظر یافت نشد"));

        public ErrorApiModel ErrorInsertShoppingCenter => new ErrorApiModel("1558", Translate.GetValue("خطا در ایجاد مرکز خرید و فروش"));

        public ErrorApiModel ErrorEditShoppingCenter => new ErrorApiModel("1559", Translate.GetValue("خطا در ویرایش مرکز خرید و فروش"));

        public ErrorApiModel ErrorDeleteShoppingCenter => new ErrorApiModel("1560", Translate.GetValue("خطا در حذف مرکز خرید و فروش"));
        #endregion

        #region اسناد حسابمداری

        /// <summary>
        /// The message for 1561 describes converting a document to final, so this property covers
        /// that transition and not general state edits.
        /// </summary>
        public ErrorApiModel ErrorChangeDocumentState => new ErrorApiModel("1561", Translate.GetValue("خطا در تبدیل سند قطعی"));

        /// <summary>
        /// Document types use the triple 1562 to 1564.
        /// </summary>
        public ErrorApiModel ErrorInsertDocumentType => new ErrorApiModel("1562", Translate.GetValue("خطا در ایجاد نوع سند"));

        public ErrorApiModel ErrorEditDocumentType => new ErrorApiModel("1563", Translate.GetValue("خطا در ویرایش نوع سند"));

        public ErrorApiModel ErrorDeleteDocumentType => new ErrorApiModel("1564", Translate.GetValue("خطا در حذف نوع سند"));

        /// <summary>
        /// Deleting a receive/payment document (1565) and deleting an accounting document (1566)
        /// are reported separately from the treasury and fund deletions above.
        /// </summary>
        public ErrorApiModel ErrorDeleteDocumentReceivePayment => new ErrorApiModel("1565", Translate.GetValue("خطا در حذف سند دریافت پرداخت"));

        public ErrorApiModel ErrorDeleteAccountingDocument => new ErrorApiModel("1566", Translate.GetValue("خطا در حذف سند حسابداری"));

        #endregion

        #region خطا های بازاریابی و فروش
        /// <summary>
        /// Sales errors run from 1567 to 1579. Discount lists and price lists come first, with
        /// price lists also having a rename code, 1571.
        /// </summary>
        public ErrorApiModel ErrorInsertDiscountList => new ErrorApiModel("1567", Translate.GetValue("خطا در ثبت لیست تخفیف"));
        public ErrorApiModel ErrorDeleteDiscountList => new ErrorApiModel("1568", Translate.GetValue("خطا در حذف لیست تخفیف"));
        public ErrorApiModel ErrorInsertPriceList => new ErrorApiModel("1569", Translate.GetValue("خطا در ثبت لیست قیمت"));
        public ErrorApiModel ErrorDeletePriceList => new ErrorApiModel("1570", Translate.GetValue("خطا در حذف نوع سند"));
        public ErrorApiModel ErrorRenamePriceList => new ErrorApiModel("1571", Translate.GetValue("خطا در ثبت تغییر نام لیست قیمت"));
        /// <summary>
        /// ErrorInsert names no entity in its message, so it reports a failed registration of any
        /// kind under 1572.
        /// </summary>
        public ErrorApiModel ErrorInsert => new ErrorApiModel("1572", Translate.GetValue("خطا در ثبت"));

        /// <summary>
        /// Invoice (factor) insert and delete take 1573 and 1574.
        /// </summary>
        public ErrorApiModel ErrorInsertFactor => new ErrorApiModel("1573", Translate.GetValue("خطا در ثبت فاکتور"));

        public ErrorApiModel ErrorDeleteFactor => new ErrorApiModel("1574", Translate.GetValue("خطا در حذف فاکتور"));

        /// <summary>
        /// Deleting a numbered receipt reports 1575.
        /// </summary>
        public ErrorApiModel ErrorDeletingNumberReceipt => new ErrorApiModel("1575", Translate.GetValue("خطا در حذف فیش شماره"));

        public ErrorApiModel ErrorInsertTreasuryDocument => new ErrorApiModel("1576", Translate.GetValue("خطا در ثبت سند خزانه"));

        /// <summary>
        /// Received and paid cheques have separate codes, 1577 and 1578, so callers must choose one
        /// based on the cheque's direction.
        /// </summary>
        public ErrorApiModel ErrorRegisterReceivedCheck => new ErrorApiModel("1577", Translate.GetValue("خطا در ثبت چک دریافتی"));

        public ErrorApiModel ErrorRegisterPaymentCheck => new ErrorApiModel("1578", Translate.GetValue("خطا در ثبت چک پرداختی"));

        /// <summary>
        /// A failed sale settlement registration reports 1579, the highest code in the sales block.
        /// </summary>
        public ErrorApiModel ErrorRegisterSaleSettlement => new ErrorApiModel("1579", Translate.GetValue("خطا در ثبت تسویه فروش"));

        #endregion

        #region معرف های عمومی

        /// <summary>
        /// From here on, insert, edit and delete failures for contract types, insurance rates, tax
        /// rates, insurance jobs, education and workshops all reuse 1533, 1534 and 1535. For these
        /// entries only the message text shows which entity failed.
        /// </summary>
        public ErrorApiModel ErrorInsertContractType => new ErrorApiModel("1533", Translate.GetValue("خطا در ثبت قرارداد"));

        public ErrorApiModel ErrorEditContractType => new ErrorApiModel("1534", Translate.GetValue("خطا در ویرایش قرارداد"));

        public ErrorApiModel ErrorDeleteContractType => new ErrorApiModel("1535", Translate.GetValue("خطا در حذف قرارداد"));

        /// <summary>
        /// Field checks return short codes instead of the 1500 block. For contract types the code
        /// field gives 424 and the name gives 423.
        /// </summary>
        public ErrorApiModel ContractTypeCodeNotEnteredCorrectly => new ErrorApiModel("424", Translate.GetValue("کد قرارداد درست وارد نشده است"));

        public ErrorApiModel ContractTypeNameNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("نام قرارداد درست وارد نشده است"));

        public ErrorApiModel RevenueCodeNotEnteredCorrectly => new ErrorApiModel("424", Translate.GetValue("کد کارکرد درست وارد نشده است"));

        /// <summary>
        /// Code 425 marks a duplicate: the message says this entry was already recorded for the
        /// same person in the same year and month.
        /// </summary>
        public ErrorApiModel RevenueCodeNotEnteredDuplicate => new ErrorApiModel("425", Translate.GetValue("این کارکرد قبلا برای این شخص در این سال ماه ثبت شده است"));

        /// <summary>
        /// The message holds a {0} placeholder for the contract code number, and the error is
        /// returned when that contract has details and cannot be deleted. This property substitutes
        /// no value, so a caller that wants the number shown has to format the returned message
        /// itself.
        /// </summary>
        public ErrorApiModel Format_ContractTypeCode_HasInsurRate_DeleteImpossible => new ErrorApiModel("2096", Translate.GetValue("کد قرارداد شماره {0} در سیستم دارای جزئیات است امکان حذف وجود ندارد"));

        /// <summary>
        /// Insurance rates reuse the shared triple 1533 to 1535.
        /// </summary>
        public ErrorApiModel ErrorInsertInsurRate => new ErrorApiModel("1533", Translate.GetValue("خطا در ثبت ضریب بیمه"));

        public ErrorApiModel ErrorEditInsurRate => new ErrorApiModel("1534", Translate.GetValue("خطا در ویرایش ضریب بیمه"));

        public ErrorApiModel ErrorDeleteInsurRate => new ErrorApiModel("1535", Translate.GetValue("خطا در حذف ضریب بیمه"));

        public ErrorApiModel InsurRateCodeNotEnteredCorrectly => new ErrorApiModel("424", Translate.GetValue("کد ضریب بیمه درست وارد نشده است"));

        /// <summary>
        /// Tax rates also draw on the shared definition codes. The checks that follow report bad
        /// start and end years and months.
        /// </summary>
        public ErrorApiModel ErrorInsertTaxRate => new ErrorApiModel("1533", Translate.GetValue("خطا در ثبت ضریب مالیات"));

        public ErrorApiModel ErrorEditTaxRate => new ErrorApiModel("1534", Translate.GetValue("خطا در ویرایش ضریب مالیات"));

        public ErrorApiModel ErrorDeleteTaxRate => new ErrorApiModel("1536", Translate.GetValue("خطا در حذف ضریب مالیات"));

        /// <summary>
        /// All four tax period field checks return 423, so only the message tells start from end
        /// and year from month. The tax code check below uses 424.
        /// </summary>
        public ErrorApiModel TaxStartYearNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("سال شروع مالیات درست وارد نشده است"));

        public ErrorApiModel TaxStartMonthNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("ماه شروع مالیات درست وارد نشده است"));

        public ErrorApiModel TaxEndYearNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("سال پایان مالیات درست وارد نشده است"));

        public ErrorApiModel TaxEndMonthNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("ماه پایان مالیات درست وارد نشده است"));
        public ErrorApiModel TaxCodeNotEnteredCorrectly => new ErrorApiModel("424", Translate.GetValue("کد مالیات درست وارد نشده است"));

        /// <summary>
        /// Insurance rate period checks all return 423. Some messages name a single field, and
        /// others cover "year or month" together so one combined check can report both.
        /// </summary>
        public ErrorApiModel InsurRateStartYearNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("سال شروع بیمه درست وارد نشده است"));
        public ErrorApiModel InsurRateStartYearMonthNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("سال یا ماه شروع بیمه درست وارد نشده است"));

        public ErrorApiModel InsurRateStartMonthNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("ماه شروع بیمه درست وارد نشده است"));

        public ErrorApiModel InsurRateEndYearNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("سال پایان بیمه درست وارد نشده است"));
        public ErrorApiModel InsurRateEndYearMonthNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("سال یا ماه پایان بیمه درست وارد نشده است"));

        public ErrorApiModel InsurRateEndMonthNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("ماه پایان بیمه درست وارد نشده است"));

        /// <summary>
        /// A repeated start-to-end year-month range reports 423, the same code as the field checks
        /// above, not the 425 used for duplicates elsewhere.
        /// </summary>
        public ErrorApiModel InsurRateDuplicateYearMonth => new ErrorApiModel("423", Translate.GetValue("محدوده سال ماه شروع و پایان تکراری می باشد"));


        #region خطاهای شغل های بیمه

        /// <summary>
        /// Insurance jobs, in a nested region, reuse 1533 to 1535. Their validation uses 424 for
        /// both the job code and the insurance code, and 423 for the name.
        /// </summary>
        public ErrorApiModel ErrorInsertInsuranceJob => new ErrorApiModel("1533", Translate.GetValue("خطا در ثبت شغل بیمه"));

        public ErrorApiModel ErrorEditInsuranceJob => new ErrorApiModel("1534", Translate.GetValue("خطا در ویرایش شغل بیمه"));

        public ErrorApiModel ErrorDeleteInsuranceJob => new ErrorApiModel("1535", Translate.GetValue("خطا در حذف شغل بیمه"));
        public ErrorApiModel InsuranceJobCodeNotEnteredCorrectly => new ErrorApiModel("424", Translate.GetValue("کد شغل بیمه درست وارد نشده است"));
        public ErrorApiModel InsuranceCodeNotEnteredCorrectly => new ErrorApiModel("424", Translate.GetValue("کد بیمه درست وارد نشده است"));
        public ErrorApiModel InsuranceJobNameNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("نام شغل بیمه درست وارد نشده است"));

        #endregion

        #region خطاهای تحصیلات

        /// <summary>
        /// Education reuses 1533 to 1535. Its own code check returns 423, while the check on its
        /// tax equivalent returns 424, so 424 does not mean "code field" in every group.
        /// </summary>
        public ErrorApiModel ErrorInsertEducation => new ErrorApiModel("1533", Translate.GetValue("خطا در ثبت تحصیلات"));

        public ErrorApiModel ErrorEditEducation => new ErrorApiModel("1534", Translate.GetValue("خطا در ویرایش تحصیلات"));

        public ErrorApiModel ErrorDeleteEducation => new ErrorApiModel("1535", Translate.GetValue("خطا در حذف تحصیلات"));
        public ErrorApiModel EducationCodeNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("کد تحصیلات درست وارد نشده است"));
        public ErrorApiModel EducationTaxCodeNotEnteredCorrectly => new ErrorApiModel("424", Translate.GetValue("معادل مالیاتی تحصیلات درست وارد نشده است"));
        public ErrorApiModel EducationNameNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("نام تحصیلات درست وارد نشده است"));

        #endregion

        #region خطاهای کارگاه

        /// <summary>
        /// Workshops reuse 1533 to 1535. A duplicate workshop code reports 425, and the checks on
        /// code, name, responsible person and AccDl code all report 423.
        /// </summary>
        public ErrorApiModel ErrorInsertWorkshop => new ErrorApiModel("1533", Translate.GetValue("خطا در ثبت کارگاه"));

        public ErrorApiModel ErrorEditWorkshop => new ErrorApiModel("1534", Translate.GetValue("خطا در ویرایش کارگاه"));

        public ErrorApiModel ErrorDeleteWorkshop => new ErrorApiModel("1535", Translate.GetValue("خطا در حذف کارگاه"));
        public ErrorApiModel WorkshopCodeIsDuplicate => new ErrorApiModel("425", Translate.GetValue("کد کارگاه تکراری است"));
        public ErrorApiModel WorkshopCodeNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("کد کارگاه درست وارد نشده است"));
        public ErrorApiModel WorkshopNameNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("نام کارگاه درست وارد نشده است"));
        public ErrorApiModel WorkshopResponsibleNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("مسئول کارگاه درست وارد نشده است"));
        public ErrorApiModel WorkshopAccDlCodeNotEnteredCorrectly => new ErrorApiModel("423", Translate.GetValue("کد تفصیل کارگاه درست وارد نشده است"));
        #endregion

        #endregion
    }
}
