/*
 * Supplies the program's display text from one shared object. GetInstance creates a TextManager on
 * its first call and returns that same object afterwards. Every property passes a fixed literal,
 * mostly Persian, to Translate.GetValue and returns that call's result unchanged. The literal is
 * the lookup key, so its exact letters, spacing and letter forms decide which entry is found. No
 * property reads or writes instance state and nothing is cached here, so every read makes a fresh
 * lookup. Properties whose names start with Format_ return templates with composite-format
 * placeholders such as {0} and {1}.
 */
namespace RalroZo.Utils
{
    /// <summary>
    /// No constructor is declared, so the class also has a public parameterless one and can be
    /// created directly. Any instance gives the same results, because no property touches a field.
    /// </summary>
    public class TextManager
    {
        /// <summary>
        /// Holds the instance that GetInstance hands out. It stays null until the first GetInstance
        /// call and is never cleared here.
        /// </summary>
        private static TextManager _TextManager;
        /// <summary>
        /// Lazily creates the shared instance. The first call finds the field null, stores a new
        /// TextManager and returns it. Every later call skips creation and returns the stored
        /// object.
        /// </summary>
        public static TextManager GetInstance()
        {
            // The null test is the only guard. Once the field holds an object it is reused for the
            // rest of the process.
            if (_TextManager == null)
                _TextManager = new TextManager();
            return _TextManager;
        }

        /// <summary>
        /// The literal word for accounting is what Translate.GetValue receives, not the property
        /// name. Renaming the property leaves lookups unchanged. Editing the literal needs a
        /// matching dictionary entry.
        /// </summary>
        public string Accounting
        {
            get { return Translate.GetValue("حسابداری"); }
        }

        /// <summary>
        /// The key text reads as accounting of the warehouse. It is a separate key from both
        /// Accounting and Warehouse, so it gets its own translation.
        /// </summary>
        public string AccountingWarehouse
        {
            get { return Translate.GetValue("حسابداری انبار"); }
        }

        public string Bank
        {
            get { return Translate.GetValue("بانک"); }
        }

        /// <summary>
        /// The key text means bank account. BankAccountNumber further down uses a longer phrase, so
        /// the two are looked up separately.
        /// </summary>
        public string BankAccount
        {
            get { return Translate.GetValue("حساب بانکی"); }
        }

        /// <summary>
        /// The key text means bank discrepancy, not a generic conflict. The BankConflict region
        /// below reuses this idea in its own, differently spelled keys.
        /// </summary>
        public string BankConflict
        {
            get { return Translate.GetValue("مغایرت بانکی"); }
        }


        /// <summary>
        /// The key text is the single word for branch. SelectBranch, InsertBranch and
        /// ChangeActiveBranchForUser each embed it in a longer phrase and need their own entries.
        /// </summary>
        public string Branch
        {
            get { return Translate.GetValue("شعبه"); }
        }

        /// <summary>
        /// The key text means buy and sell. It differs from PurchaseAndSaleReports and the other
        /// longer phrases, which are separate keys.
        /// </summary>
        public string BuyAndSell
        {
            get { return Translate.GetValue("خرید و فروش"); }
        }

        /// <summary>
        /// The key text uses the word for a check ledger. DefinCheckBook and the Checkbook region
        /// use a different noun for a checkbook, so changing one wording does not change the other.
        /// </summary>
        public string CheckBook
        {
            get { return Translate.GetValue("دفتر چک"); }
        }

        /// <summary>
        /// The key text is the word for control. ReturnFromControl and
        /// ConfirmationOfNumericalControl use it only inside longer phrases.
        /// </summary>
        public string Control
        {
            get { return Translate.GetValue("کنترل"); }
        }

        /// <summary>
        /// The key text means types of contract, as a plural heading. The contract success messages
        /// later use the singular noun in their own keys.
        /// </summary>
        public string ContractTypes
        {
            get { return Translate.GetValue("انواع قرارداد"); }
        }

        public string CostTypes
        {
            get { return Translate.GetValue("انواع هزینه"); }
        }

        public string CreditInWarehouse
        {
            get { return Translate.GetValue("اعتبار در انبار"); }
        }

        /// <summary>
        /// The key text means currency revaluation, not a currency swap. ForCurrencyExchange and
        /// CurrencyExchangeDocument reuse the same term, each as its own key.
        /// </summary>
        public string CurrencyExchange
        {
            get { return Translate.GetValue("تسعیر ارز"); }
        }

        /// <summary>
        /// The key text is the plural heading for currency types. Currency, in the Customer region,
        /// uses the singular phrase currency type, which is a different key.
        /// </summary>
        public string CurrencyTypes
        {
            get { return Translate.GetValue("انواع ارز"); }
        }

        /// <summary>
        /// The key text means exchange rate. The rate CRUD labels and their success messages repeat
        /// it inside longer literals.
        /// </summary>
        public string CurrencyRate
        {
            get { return Translate.GetValue("نرخ ارز"); }
        }

        /// <summary>
        /// Delete, Edit and Insert below are bare verbs for the three common actions. Each longer
        /// label such as DeleteUser has its own full literal and does not combine these.
        /// </summary>
        public string Delete
        {
            get { return Translate.GetValue("حذف"); }
        }

        public string Edit
        {
            get { return Translate.GetValue("ویرایش"); }
        }

        /// <summary>
        /// The key text means create. Register just below means record. The two verbs are separate
        /// keys, even where a screen might use them for a similar action.
        /// </summary>
        public string Insert
        {
            get { return Translate.GetValue("ایجاد"); }
        }
        
        /// <summary>
        /// The key text means record or register. TemporaryRegister, RegisterNote and
        /// RegisterFunction each hold a longer phrase with this verb.
        /// </summary>
        public string Register
        {
            get { return Translate.GetValue("ثبت"); }
        }

        /// <summary>
        /// The key text means types of education. The Education region below holds the individual
        /// levels as separate keys.
        /// </summary>
        public string EducationTypes
        {
            get { return Translate.GetValue("انواع تحصیلات"); }
        }

        /// <summary>
        /// The key text names the holder of petty cash. The Funder and FunderType regions build
        /// their labels from the same noun in full literals.
        /// </summary>
        public string Funder
        {
            get { return Translate.GetValue("تنخواه دار"); }
        }

        /// <summary>
        /// The key text means general. It is unrelated to GeneralSoftwareChanges, which has its own
        /// longer key.
        /// </summary>
        public string General
        {
            get { return Translate.GetValue("عمومی"); }
        }

        /// <summary>
        /// The key text means goods and services group. ProductGroups and the product group labels
        /// use the shorter goods group wording as separate keys.
        /// </summary>
        public string GoodsAndServicesGroup
        {
            get { return Translate.GetValue("گروه کالا و خدمات"); }
        }

        public string IncomeTypes
        {
            get { return Translate.GetValue("انواع درآمد"); }
        }

        /// <summary>
        /// The key text means base information. It works as a heading word and is looked up on its
        /// own.
        /// </summary>
        public string InformationBase
        {
            get { return Translate.GetValue("اطلاعات پایه"); }
        }

        /// <summary>
        /// The key text means insurance job types. The insurance-job success messages later use the
        /// singular phrase in their own literals.
        /// </summary>
        public string InsuranceJobsTypes
        {
            get { return Translate.GetValue("انواع شغل بیمه"); }
        }

        /// <summary>
        /// The key text means entry from a time-clock device. The same Persian word serves for both
        /// entry and login, so the wording alone does not tell which screen uses it.
        /// </summary>
        public string LoginFromWatchDevice
        {
            get { return Translate.GetValue("ورود از دستگاه ساعت"); }
        }

        public string Management
        {
            get { return Translate.GetValue("مدیریت"); }
        }

        /// <summary>
        /// The key text means manual entry, as the counterpart to LoginFromWatchDevice above.
        /// </summary>
        public string ManualLogin
        {
            get { return Translate.GetValue("ورود دستی"); }
        }

        /// <summary>
        /// The key text means unit of measurement. The Unit region's labels and Format_Unit_*
        /// templates repeat this phrase in full literals.
        /// </summary>
        public string MeasurementUnit
        {
            get { return Translate.GetValue("واحد سنجش"); }
        }

        /// <summary>
        /// The key text is the adjective new. NewDocument and NewCashDesk each hold their own full
        /// phrase.
        /// </summary>
        public string New
        {
            get { return Translate.GetValue("جدید"); }
        }

        public string Operation
        {
            get { return Translate.GetValue("عملیات"); }
        }


        /// <summary>
        /// The key text means payment. Receive below is its pair, and Receive_Payment and
        /// ReceiveAndPayment join both in two different forms.
        /// </summary>
        public string Payment
        {
            get { return Translate.GetValue("پرداخت"); }
        }

        /// <summary>
        /// The key text is the plural for persons. PeopleGroup and the customer-group success
        /// messages reuse it, each as its own key.
        /// </summary>
        public string People
        {
            get { return Translate.GetValue("اشخاص"); }
        }

        public string PeopleGroup
        {
            get { return Translate.GetValue("گروه اشخاص"); }
        }

        /// <summary>
        /// The key text means personnel decrees or orders rather than rules. The Ruling success
        /// messages later use the singular noun.
        /// </summary>
        public string PersonnelRules
        {
            get { return Translate.GetValue("احکام پرسنل"); }
        }

        /// <summary>
        /// Report and Reports are singular and plural forms. They are distinct keys, so each needs
        /// its own dictionary entry.
        /// </summary>
        public string Report
        {
            get { return Translate.GetValue("گزارش"); }
        }
        public string Reports
        {
            get { return Translate.GetValue("گزارشات"); }
        }

        public string Receive
        {
            get { return Translate.GetValue("دریافت"); }
        }

        /// <summary>
        /// The key text joins receive and payment with a slash. ReceiveAndPayment just below joins
        /// them with the word for and, which makes a different key.
        /// </summary>
        public string Receive_Payment
        {
            get { return Translate.GetValue("دریافت/پرداخت"); }
        }

        public string ReceiveAndPayment
        {
            get { return Translate.GetValue("دریافت و پرداخت"); }
        }

        /// <summary>
        /// The key text means wages and salaries. SalaryFactors and IssuanceSalaryReceipt are
        /// separate phrases on the same subject.
        /// </summary>
        public string RightAndSalary
        {
            get { return Translate.GetValue("حقوق و دستمزد"); }
        }

        public string SalaryFactors
        {
            get { return Translate.GetValue("عوامل حقوق"); }
        }

        /// <summary>
        /// The key text writes the two-word noun for a summary statement with no space.
        /// Format_Serial_Number_BehalfPaymentSummaryForm writes it with a space, so the two
        /// spellings are matched separately.
        /// </summary>
        public string SummaryForm
        {
            get { return Translate.GetValue("صورتخلاصه"); }
        }

        /// <summary>
        /// The key text means system coefficients. Tax and insurance coefficients appear later as
        /// separate success-message keys.
        /// </summary>
        public string SystemCoefficients
        {
            get { return Translate.GetValue("ضرایب سیستم"); }
        }


        public string Workshops
        {
            get { return Translate.GetValue("کارگاه ها"); }
        }

        /// <summary>
        /// The key text means closing temporary accounts. It is unrelated to the ForClosingAccount
        /// phrases further down.
        /// </summary>
        public string CloseTemporaryAccounts
        {
            get { return Translate.GetValue("بستن حساب های موقت"); }
        }
        /// <summary>
        /// CopyList and RenameList are list commands. RenameList spells the word for change with
        /// one yeh, while RenamePriceListWasSuccessful spells it with two, so the two are separate
        /// keys.
        /// </summary>
        public string CopyList
        {
            get { return Translate.GetValue("کپی لیست"); }
        }

        /// <summary>
        /// The key text means confirm document. ReturnConfirm undoes this, and ConfirmStoreDocument
        /// is a separate, warehouse-specific key.
        /// </summary>
        public string ConfirmDocument
        {
            get { return Translate.GetValue("تایید سند"); }
        }

        /// <summary>
        /// ConvertToTemporary and ConvertToDefinitive are the two directions between temporary and
        /// definitive state. ConvertTemporaryToDefinitiveDocument and its reverse are fuller
        /// phrasings with their own keys.
        /// </summary>
        public string ConvertToTemporary
        {
            get { return Translate.GetValue("تبدیل به موقت"); }
        }

        public string ConvertToDefinitive
        {
            get { return Translate.GetValue("تبدیل به قطعی"); }
        }

        /// <summary>
        /// The key text writes the word for note with a single dal. RegisterNote and Note spell it
        /// with two, so these literals are distinct keys.
        /// </summary>
        public string ConvertToNote
        {
            get { return Translate.GetValue("تبدیل یاداشت"); }
        }
        /// <summary>
        /// The key text means final conversion. It has no placeholder, so any document detail must
        /// be joined on outside this class.
        /// </summary>
        public string ConvertToUltimate
        {
            get { return Translate.GetValue("تبدیل نهایی"); }
        }

        /// <summary>
        /// The key text means pricing the warehouse in rials. MakeRialStoreDocument says the same
        /// thing for warehouse documents in its own literal.
        /// </summary>
        public string ConvertToRial_Warehouse
        {
            get { return Translate.GetValue("ریالی کردن انبار"); }
        }

        /// <summary>
        /// The key text writes the word for review joined to the next word with no space.
        /// CombinedReviewBuyAndSale and CombinedReviewWarehouse put a space there, a difference
        /// that is part of each key.
        /// </summary>
        public string CombinedReviewAccounting
        {
            get { return Translate.GetValue("مرورترکیبی حسابداری"); }
        }

        public string CombinedReviewBuyAndSale
        {
            get { return Translate.GetValue("مرور ترکیبی خرید و فروش"); }
        }

        public string CombinedReviewWarehouse
        {
            get { return Translate.GetValue("مرور ترکیبی انبار"); }
        }

        /// <summary>
        /// Every Defin* key starts with the Persian word for define, followed by the object
        /// defined. Each one is a whole literal, not the prefix joined to another property.
        /// </summary>
        public string DefinCardReader
        {
            get { return Translate.GetValue("تعریف کارتخوان"); }
        }

        /// <summary>
        /// The key text means define a checkbook. It uses the noun that the Checkbook CRUD labels
        /// use, not the one in CheckBook.
        /// </summary>
        public string DefinCheckBook
        {
            get { return Translate.GetValue("تعریف دسته چک"); }
        }

        public string DefinGoodsAndServices
        {
            get { return Translate.GetValue("تعریف کالا و خدمات"); }
        }

        public string DefinHeading
        {
            get { return Translate.GetValue("تعریف سرفصل"); }
        }

        public string DefinNotification
        {
            get { return Translate.GetValue("تعریف اعلانات"); }
        }

        /// <summary>
        /// The key text means define organizational post. The organization-position success
        /// messages later use the same noun phrase in their own literals.
        /// </summary>
        public string DefinOrganizationalPosition
        {
            get { return Translate.GetValue("تعریف پست سازمانی"); }
        }

        public string DefinTafsils
        {
            get { return Translate.GetValue("تعریف تفصیل ها"); }
        }

        /// <summary>
        /// The key text means define treasury cash desk. The CashDesk region's labels use the same
        /// treasury cash desk noun.
        /// </summary>
        public string DefinTreasuryCashDesk
        {
            get { return Translate.GetValue("تعریف صندوق خزانه داری"); }
        }

        public string DefinUser
        {
            get { return Translate.GetValue("تعریف کاربر"); }
        }

        public string DefinWarehouse
        {
            get { return Translate.GetValue("تعریف انبار"); }
        }

        /// <summary>
        /// The key text means standard accounting description. The StandardSummery region later
        /// uses the standard description wording for its CRUD labels.
        /// </summary>
        public string DescripAccountingStandard
        {
            get { return Translate.GetValue("شرح استاندارد حسابداری"); }
        }

        /// <summary>
        /// The key text means show turnovers. DisplayAccountTurnover in the Document region narrows
        /// it to one account.
        /// </summary>
        public string DisplayTurnovers
        {
            get { return Translate.GetValue("نمایش گردش ها"); }
        }

        /// <summary>
        /// Each Issuance* key starts with the word for issuing followed by the kind of document.
        /// The keys differ only in that tail, so they must be kept distinct in the dictionary.
        /// </summary>
        public string IssuanceAccountingDocument
        {
            get { return Translate.GetValue("صدور سند حسابداری"); }
        }

        /// <summary>
        /// IssuanceAccountingOpeningDocument names an accounting opening document.
        /// IssuanceOpeningDocument, two entries below, omits the word accounting, which makes them
        /// separate keys.
        /// </summary>
        public string IssuanceAccountingOpeningDocument
        {
            get { return Translate.GetValue("صدور سند افتتاحیه حسابداری"); }
        }

        public string IssuanceClosingDocument
        {
            get { return Translate.GetValue("صدور سند اختتامیه"); }
        }

        public string IssuanceFundDocument
        {
            get { return Translate.GetValue("صدور سند تنخواه"); }
        }

        public string IssuanceOpeningDocument
        {
            get { return Translate.GetValue("صدور سند افتتاحیه"); }
        }

        /// <summary>
        /// The key text means issue payslip. It belongs with the salary phrases, not with the
        /// accounting document phrases around it.
        /// </summary>
        public string IssuanceSalaryReceipt
        {
            get { return Translate.GetValue("صدور فیش حقوقی"); }
        }

        /// <summary>
        /// Each Manage* key starts with the word for management and names a document family. These
        /// are separate whole literals.
        /// </summary>
        public string ManageAccountingDocuments
        {
            get { return Translate.GetValue("مدیریت اسناد حسابداری"); }
        }

        public string ManageBuyAndSaleDocuments
        {
            get { return Translate.GetValue("مدیریت اسناد خرید و فروش"); }
        }

        public string ManageFinancialCourse
        {
            get { return Translate.GetValue("مدیریت دوره مالی"); }
        }

        public string ManageFundDocuments
        {
            get { return Translate.GetValue("مدیریت اسناد تنخواه"); }
        }

        public string ManageReceiveAndPaymentDocuments
        {
            get { return Translate.GetValue("مدیریت اسناد دریافت و پرداخت"); }
        }

        public string ManageWarehouseDocuments
        {
            get { return Translate.GetValue("مدیریت اسناد انبار"); }
        }

        /// <summary>
        /// The key text covers opening and closing the sales cash desk in one phrase.
        /// TimeOpenCashRegister and TimeClosingCashRegister split the two events into separate
        /// keys.
        /// </summary>
        public string OpenCloseCashRegister
        {
            get { return Translate.GetValue("باز کردن بستن صندوق فروش"); }
        }

        /// <summary>
        /// Print, PrintCheck and PrintDocument are separate keys that share the verb for print.
        /// </summary>
        public string Print
        {
            get { return Translate.GetValue("چاپ"); }
        }

        public string PrintCheck
        {
            get { return Translate.GetValue("چاپ چک"); }
        }

        public string PrintDocument
        {
            get { return Translate.GetValue("چاپ سند"); }
        }
        public string MellatPos
        {
            get { return Translate.GetValue("پوز ملت"); }
        }

        /// <summary>
        /// The key is mixed text: Persian words followed by the Latin letters Tcp. The Latin part
        /// is part of the argument, so a dictionary entry must contain it exactly.
        /// </summary>
        public string MellatPosTcp
        {
            get { return Translate.GetValue("پوز ملت Tcp"); }
        }
        public string IranKishPosTcp
        {
            get { return Translate.GetValue("پوز ایران کیش Tcp"); }
        }
        public string RenameList
        {
            get { return Translate.GetValue("تغیر نام لیست"); }
        }

        /// <summary>
        /// The key text means undo confirmation. ReturnFromControl uses the same word for return,
        /// while ReturnFromDefinitive uses a different one, so these wordings cannot be unified
        /// without new entries.
        /// </summary>
        public string ReturnConfirm
        {
            get { return Translate.GetValue("برگشت تایید"); }
        }

        public string ReturnFromDefinitive
        {
            get { return Translate.GetValue("بازگشت از قطعی"); }
        }

        public string ReturnFromControl
        {
            get { return Translate.GetValue("برگشت از کنترل"); }
        }

        /// <summary>
        /// ReturnSale and ReturnFromSale are two phrasings of a sales return: returned goods from a
        /// sale and returning from a sale. ReturnBuy and ReturnFromBuy follow the same split. All
        /// four are separate keys.
        /// </summary>
        public string ReturnSale
        {
            get { return Translate.GetValue("مرجوعی فروش"); }
        }

        public string ReturnFromSale
        {
            get { return Translate.GetValue("برگشت از فروش"); }
        }

        public string ReturnBuy
        {
            get { return Translate.GetValue("مرجوعی خرید"); }
        }

        public string ReturnFromBuy
        {
            get { return Translate.GetValue("برگشت از خرید"); }
        }

        public string TemporaryRegister
        {
            get { return Translate.GetValue("ثبت موقت"); }
        }

        /// <summary>
        /// The key text means recording work performed. DeleteRevenueWasSuccessful uses the same
        /// noun for work performed, despite its name.
        /// </summary>
        public string RegisterFunction
        {
            get { return Translate.GetValue("ثبت کارکرد"); }
        }

        public string RegisterNote
        {
            get { return Translate.GetValue("ثبت یادداشت"); }
        }

        /// <summary>
        /// The key text means resolving a discrepancy. It shares the discrepancy noun with
        /// BankConflict.
        /// </summary>
        public string ResolveConflict
        {
            get { return Translate.GetValue("رفع مغایرت گیری"); }
        }

        /// <summary>
        /// The key text means a step-by-step accounting review. It is separate from the
        /// CombinedReview* keys.
        /// </summary>
        public string ReviewAccoutingStepByStep
        {
            get { return Translate.GetValue("مرور پله ای حسابداری"); }
        }

        /// <summary>
        /// The key text means a rial-valued warehouse review. RialTurnoverOfGoods is a different
        /// phrase about goods movement in rials.
        /// </summary>
        public string RialReviewWarehouse
        {
            get { return Translate.GetValue("مرور ریالی انبار"); }
        }

        /// <summary>
        /// The key text covers transfers between cash desks and banks, which is wider than the
        /// property name suggests.
        /// </summary>
        public string TransferBetweenCashDesks
        {
            get { return Translate.GetValue("انتقال وجه بین صندوق ها و بانک ها"); }
        }

        /// <summary>
        /// ExitRequest and LoginRequest are paired request labels. They share the noun for request
        /// and differ only in exit versus entry.
        /// </summary>
        public string ExitRequest
        {
            get { return Translate.GetValue("درخواست خروج"); }
        }

        public string LoginRequest
        {
            get { return Translate.GetValue("درخواست ورود"); }
        }

        public string BuyGoods
        {
            get { return Translate.GetValue("خرید کالا"); }
        }

        public string SaleGoods
        {
            get { return Translate.GetValue("فروش کالا"); }
        }

        /// <summary>
        /// The *List keys below all start with the word for list and then name what the list holds.
        /// Each is its own literal.
        /// </summary>
        public string ArticlesList
        {
            get { return Translate.GetValue("لیست آرتیکل ها"); }
        }
        public string DiscountList
        {
            get { return Translate.GetValue("لیست تخفیف"); }
        }
        /// <summary>
        /// The key text uses the same adjective as Legal, preceded by the word for list.
        /// Translate.GetValue receives the whole phrase, so this translation is independent of
        /// Legal.
        /// </summary>
        public string LegalList
        {
            get { return Translate.GetValue("لیست حقوقی"); }
        }
        public string PaymentsList
        {
            get { return Translate.GetValue("لیست پرداخت ها"); }
        }
        public string PriceList
        {
            get { return Translate.GetValue("لیست قیمت"); }
        }
        public string ShoppingCenterList
        {
            get { return Translate.GetValue("لیست مراکز خرید و فروش"); }
        }
        public string ReceivesList
        {
            get { return Translate.GetValue("لیست دریافت ها"); }
        }

        /// <summary>
        /// The key text means pro forma invoice. BuyInvoice, CashRegisterInvoice and SaleInvoice
        /// below share the word for invoice.
        /// </summary>
        public string Pre_Invoice
        {
            get { return Translate.GetValue("پیش فاکتور"); }
        }

        public string BuyInvoice
        {
            get { return Translate.GetValue("فاکتور خرید"); }
        }

        /// <summary>
        /// The key text means a shop cash-desk invoice. CashRegisterDocuments and
        /// CashRegisterClosingDocuments repeat the shop cash desk phrase.
        /// </summary>
        public string CashRegisterInvoice
        {
            get { return Translate.GetValue("فاکتور صندوق فروشگاهی"); }
        }

        public string SaleInvoice
        {
            get { return Translate.GetValue("فاکتور فروش"); }
        }

        public string AccountingDocuments
        {
            get { return Translate.GetValue("اسناد حسابداری"); }
        }

        /// <summary>
        /// The key text means a manual accounting opening document.
        /// IssuanceAccountingOpeningDocument is a different, issuing-oriented phrase.
        /// </summary>
        public string AccountingOpeningManualDocument
        {
            get { return Translate.GetValue("سند دستی افتتاحیه حسابداری"); }
        }

        public string CashRegisterDocuments
        {
            get { return Translate.GetValue("اسناد صندوق فروشگاهی"); }
        }
        public string CashRegisterClosingDocuments
        {
            get { return Translate.GetValue("اسناد بستن صندوق فروش"); }
        }
        public string FundDocuments
        {
            get { return Translate.GetValue("اسناد تنخواه"); }
        }
        public string NewDocument
        {
            get { return Translate.GetValue("سند جدید"); }
        }
        public string ReferenceDocuments
        {
            get { return Translate.GetValue("اسناد مرجع"); }
        }
        public string WarehouseEntryDocument
        {
            get { return Translate.GetValue("سند ورود انبار"); }
        }
        public string WarehouseExitDocument
        {
            get { return Translate.GetValue("سند خروج انبار"); }
        }
        /// <summary>
        /// The key text is plural, warehouse opening documents, although the property name is
        /// singular. WarehouseClosingDocument below is plural as well.
        /// </summary>
        public string WarehouseOpeningDocument
        {
            get { return Translate.GetValue("اسناد افتتاحیه انبار"); }
        }
        public string WarehouseClosingDocument
        {
            get { return Translate.GetValue("اسناد اختتامیه انبار"); }
        }
        /// <summary>
        /// The key text means accounting year-end operations. The closing-related For* phrases
        /// later are separate keys.
        /// </summary>
        public string EndOfYearAccountingOperation
        {
            get { return Translate.GetValue("عملیات پایان سال حسابداری"); }
        }

        /// <summary>
        /// Keys from here to SeasonalReport are report titles and headings. Those ending in Reports
        /// use the plural word for reports.
        /// </summary>
        public string AccountingReports
        {
            get { return Translate.GetValue("گزارشات حسابداری"); }
        }
        /// <summary>
        /// The key text means general ledger. Journal below means daily journal.
        /// LedgerOfReferenceDocuments and JournalOfReferenceDocuments add the reference-documents
        /// phrase as separate keys.
        /// </summary>
        public string Ledger
        {
            get { return Translate.GetValue("دفتر کل"); }
        }
        public string Journal
        {
            get { return Translate.GetValue("دفتر روزنامه"); }
        }
        public string SummaryDocument
        {
            get { return Translate.GetValue("سند خلاصه"); }
        }
        public string TafsilTurnover
        {
            get { return Translate.GetValue("گردش تفصیلی"); }
        }
        /// <summary>
        /// The key text is the noun for balance or trial balance, not a level. Align in the
        /// Document region uses the same root in the verb phrase for balancing.
        /// </summary>
        public string Level
        {
            get { return Translate.GetValue("تراز"); }
        }
        public string LedgerOfReferenceDocuments
        {
            get { return Translate.GetValue("دفتر کل اسناد مرجع"); }
        }
        public string JournalOfReferenceDocuments
        {
            get { return Translate.GetValue("دفتر روزنامه اسناد مرجع"); }
        }
        /// <summary>
        /// The key text means account headings. DefinHeading uses a related term in its own
        /// literal.
        /// </summary>
        public string ChapterOfAccounts
        {
            get { return Translate.GetValue("سر فصل حسابها"); }
        }
        /// <summary>
        /// The key text means financial statement. FinancialStatement has no link to SummaryForm,
        /// which is a separate phrase.
        /// </summary>
        public string FinancialStatement
        {
            get { return Translate.GetValue("صورت مالی"); }
        }
        public string CostCenterAndProjectReports
        {
            get { return Translate.GetValue("گزارشات مرکز هزینه و پروژه"); }
        }
        /// <summary>
        /// Project and CostCenter are the singular items under the CostCenterAndProjectReports
        /// heading. CostCenters in the Account region is the plural, a separate key.
        /// </summary>
        public string Project
        {
            get { return Translate.GetValue("پروژه"); }
        }
        public string CostCenter
        {
            get { return Translate.GetValue("مرکز هزینه"); }
        }

        /// <summary>
        /// The key text means place of service. It has no counterpart elsewhere in this class.
        /// </summary>
        public string ServiceLocation
        {
            get { return Translate.GetValue("محل خدمت"); }
        }

        /// <summary>
        /// ReceiptAndPaymentReports and ReceiptPaymentReports differ only by the word for and in
        /// the key text. They are looked up separately.
        /// </summary>
        public string ReceiptAndPaymentReports
        {
            get { return Translate.GetValue("گزارشات دریافت و پرداخت"); }
        }

        public string ReceiptPaymentReports
        {
            get { return Translate.GetValue("گزارشات دریافت پرداخت"); }
        }

        public string TreasuryCashDeskAccountTurnover
        {
            get { return Translate.GetValue("گردش حساب صندوق خزانه"); }
        }

        public string BankReports
        {
            get { return Translate.GetValue("گزارشات بانک"); }
        }

        /// <summary>
        /// The key text means bank turnover. InsertBankTurnoverList uses the same noun inside a
        /// record command.
        /// </summary>
        public string BankTurnover
        {
            get { return Translate.GetValue("گردش بانک"); }
        }

        /// <summary>
        /// The key text means due dates of checks. DueDate later is the standalone due-date label.
        /// </summary>
        public string ChecksDue
        {
            get { return Translate.GetValue("سررسید چک ها"); }
        }

        public string ExpenseAndIncomeReports
        {
            get { return Translate.GetValue("گزارشات هزینه و درآمد"); }
        }

        /// <summary>
        /// The key text means expense and income. CostIncome labels use the same pair in reverse
        /// order and with another spelling of income.
        /// </summary>
        public string ExpenseAndIncome
        {
            get { return Translate.GetValue("هزینه و درآمد"); }
        }

        public string WarehouseReports
        {
            get { return Translate.GetValue("گزارشات انبار"); }
        }

        /// <summary>
        /// The key text means goods turnover reports. CardexOfGoods, InventoryOfGoods and
        /// RialTurnoverOfGoods below are the items under this heading.
        /// </summary>
        public string CommodityTurnoverRports
        {
            get { return Translate.GetValue("گزارشات گردش کالا"); }
        }

        public string InventoryOfGoods
        {
            get { return Translate.GetValue("موجودی کالاها"); }
        }

        /// <summary>
        /// The key text uses the plural for goods. CardexOfGood further down is the singular, a
        /// separate key.
        /// </summary>
        public string CardexOfGoods
        {
            get { return Translate.GetValue("کاردکس کالاها"); }
        }

        public string RialTurnoverOfGoods
        {
            get { return Translate.GetValue("گردش ریالی کالا"); }
        }

        public string WarehouseDocumentReports
        {
            get { return Translate.GetValue("گزارشات اسناد انبار"); }
        }

        /// <summary>
        /// The key text means warehouse documents. WarehouseDocumentReports above wraps it in a
        /// reports heading.
        /// </summary>
        public string WarehouseDocuments
        {
            get { return Translate.GetValue("اسناد انبار"); }
        }

        public string PurchaseAndSaleReports
        {
            get { return Translate.GetValue("گزارشات خرید و فروش"); }
        }

        /// <summary>
        /// The key text means account turnover. DisplayAccountTurnover and
        /// TreasuryCashDeskAccountTurnover hold longer phrases with the same noun.
        /// </summary>
        public string AccountTurnover
        {
            get { return Translate.GetValue("گردش حساب"); }
        }

        public string PurchaseAndSaleDocumentReports
        {
            get { return Translate.GetValue("گزارشات اسناد خرید و فروش"); }
        }

        /// <summary>
        /// The key text is plural, buy and sell documents. PurchaseAndSaleDocumentReports above is
        /// its reports heading.
        /// </summary>
        public string PurchaseAndSaleDocument
        {
            get { return Translate.GetValue("اسناد خرید و فروش"); }
        }

        public string PurchaseAndSaleTurnover
        {
            get { return Translate.GetValue("گردش خرید و فروش کالا"); }
        }

        /// <summary>
        /// GrossProfitAndLossReport adds the word for report in front of the phrase that
        /// GrossProfitAndLoss holds alone further down. The two are separate keys.
        /// </summary>
        public string GrossProfitAndLossReport
        {
            get { return Translate.GetValue("گزارش سود و زیان ناخالص"); }
        }

        public string SeasonalReport
        {
            get { return Translate.GetValue("گزارش فصلی"); }
        }

        /// <summary>
        /// The key text uses the word for shop. StoreName and StoreReports follow that meaning,
        /// while the Store region's CRUD labels use the word for warehouse.
        /// </summary>
        public string StoreReports
        {
            get { return Translate.GetValue("گزارشات فروشگاهی"); }
        }

        public string CardexOfGood
        {
            get { return Translate.GetValue("کاردکس کالا"); }
        }

        public string GrossProfitAndLoss
        {
            get { return Translate.GetValue("سود و زیان ناخالص"); }
        }

        /// <summary>
        /// CompanyName and StoreName are field labels. UpdateCompanyInfo later speaks of the
        /// software owner instead of a company.
        /// </summary>
        public string CompanyName
        {
            get { return Translate.GetValue("نام شرکت"); }
        }

        public string StoreName
        {
            get { return Translate.GetValue("نام فروشگاه"); }
        }

        /// <summary>
        /// This and the next three keys are full notice sentences about registration or invitation.
        /// A translator supplies each sentence whole, since none of them has a placeholder.
        /// </summary>
        public string YouAlreadyRegisteredValtelixShopApp
        {
            get { return Translate.GetValue("شما قبلا در اپلیکیشن مدیریت فروشگاه قیاس شاپ ثبت نام نموده اید"); }
        }

        public string YouAlreadyRegisteredValtelixCloud
        {
            get { return Translate.GetValue("شما قبلا در سامانه ابری قیاس ثبت نام نموده اید"); }
        }

        public string YouInviteToValtelixShopApp
        {
            get { return Translate.GetValue("شما به اپلیکیشن مدیریت فروشگاه قیاس شاپ دعوت شده اید"); }
        }

        public string YouInviteToValtelixCloud
        {
            get { return Translate.GetValue("شما به سامانه ابری قیاس دعوت شده اید"); }
        }

        /// <summary>
        /// The key text means inability to carry out the operation. It is a complete phrase with no
        /// placeholder.
        /// </summary>
        public string ImpossibilityToPerformOperations
        {
            get { return Translate.GetValue("عدم امکان اجرای عملیات"); }
        }

        public string MainPage
        {
            get { return Translate.GetValue("صفحه اصلی"); }
        }

        /// <summary>
        /// The key text means that something is not defined in the language dictionary. It is
        /// fetched through the same lookup as every other key and has no placeholder, so the
        /// undefined item's name cannot be formatted into it.
        /// </summary>
        public string NotDefinedInLanguageDictionary
        {
            get { return Translate.GetValue("در دیکشنری زبان تعریف نشده است"); }
        }

        /// <summary>
        /// The key text means return to page. MainPage above is the destination label, a separate
        /// key.
        /// </summary>
        public string ReturnToPage
        {
            get { return Translate.GetValue("بازگشت به صفحه"); }
        }

        /// <summary>
        /// The key text means title.
        /// </summary>
        public string Tittle
        {
            get { return Translate.GetValue("عنوان"); }
        }

        /// <summary>
        /// OnlineUsers, SelectBranch, Setting, SoftwareOwnerProfile and UserProfile are header and
        /// menu labels. Each is one whole key.
        /// </summary>
        public string OnlineUsers
        {
            get { return Translate.GetValue("کاربران آنلاین"); }
        }

        public string SelectBranch
        {
            get { return Translate.GetValue("انتخاب شعبه"); }
        }

        public string Setting
        {
            get { return Translate.GetValue("تنظیمات"); }
        }

        public string SoftwareOwnerProfile
        {
            get { return Translate.GetValue("مشخصات مالک نرم افزار"); }
        }

        public string UserProfile
        {
            get { return Translate.GetValue("پروفایل کاربر"); }
        }

        /// <summary>
        /// The key is one long sentence that names three actions together: viewing or editing the
        /// user's details, locking the screen without signing out, and signing out. It contains a
        /// double space between two clauses, and that space is part of the key.
        /// </summary>
        public string ViewOrEditUserProfileWithoutSignout
        {
            get
            {
                return Translate.GetValue(
                    "با کلیک بر روی این قسمت شما می توانید مشخصات کاربر را مشاهده یا ویرایش کنید بدون خروج از نرم افزار صفحه را قفل کنید  از نرم افزار خارج شوید");
            }
        }

        #region Message

        /// <summary>
        /// The key text means done successfully. It is the generic success message next to the many
        /// entity-specific ones further down.
        /// </summary>
        public string DoneSuccessfully
        {
            get { return Translate.GetValue("با موفقیت انجام شد"); }
        }

        /// <summary>
        /// ClosingAccountsDocument and ClosingDocument are two document kinds, closing the accounts
        /// and year-end closing. Both are distinct from OpeningDocument below.
        /// </summary>
        public string ClosingAccountsDocument
        {
            get { return Translate.GetValue("سند بستن حسابها"); }
        }

        public string ClosingDocument
        {
            get { return Translate.GetValue("سند اختتامیه"); }
        }

        /// <summary>
        /// Definitive and InDefinite are a document-state pair, definitive and not definitive.
        /// Temporary and Note are further states that are also looked up on their own.
        /// </summary>
        public string Definitive
        {
            get { return Translate.GetValue("قطعی"); }
        }

        public string InDefinite
        {
            get { return Translate.GetValue("غیر قطعی"); }
        }

        /// <summary>
        /// The key text means ordinary document. Normal in the TreasurySummary region is the bare
        /// adjective ordinary, a separate key.
        /// </summary>
        public string NormalDocument
        {
            get { return Translate.GetValue("سند عادی"); }
        }

        public string Note
        {
            get { return Translate.GetValue("یادداشت"); }
        }
        /// <summary>
        /// The key text means without tracking. TrackingCode in the Tafsil region is the tracking
        /// code field label.
        /// </summary>
        public string NoTracking
        {
            get { return Translate.GetValue("بدون رهگیری"); }
        }
        /// <summary>
        /// The key text means count barcode. WeightBarcode below means weight barcode, so the pair
        /// labels barcode kinds.
        /// </summary>
        public string NumberBarcode
        {
            get { return Translate.GetValue("بارکد تعدادی"); }
        }

        public string OpeningDocument
        {
            get { return Translate.GetValue("سند افتتاحیه"); }
        }

        public string Temporary
        {
            get { return Translate.GetValue("موقت"); }
        }

        /// <summary>
        /// Finalize, Finalized and NotFinalized are three separate keys for final, finalized and
        /// not finalized. FinalizeDocuments in the AccountingDocument region is a command phrase
        /// with its own key.
        /// </summary>
        public string Finalize
        {
            get { return Translate.GetValue("نهایی"); }
        }

        public string Finalized
        {
            get { return Translate.GetValue("نهایی شده"); }
        }

        public string NotFinalized
        {
            get { return Translate.GetValue("نهایی نشده"); }
        }

        public string WeightBarcode
        {
            get { return Translate.GetValue("بارکد وزنی"); }
        }
        #endregion

        #region Document
        /// <summary>
        /// The key text means account balance. It opens a group of document-row commands and
        /// labels.
        /// </summary>
        public string AccountBalance
        {
            get { return Translate.GetValue("مانده حساب"); }
        }
        /// <summary>
        /// The key text means balancing, which shares its root with the balance noun in Level. It
        /// is unrelated to text alignment.
        /// </summary>
        public string Align
        {
            get { return Translate.GetValue("تراز نمودن"); }
        }
        public string CopyCurrentRow
        {
            get { return Translate.GetValue("کپی از سطر جاری"); }
        }
        /// <summary>
        /// The key text means copying a field value from the previous row. CopyCurrentRow above
        /// copies the whole current row.
        /// </summary>
        public string CopyFieldValueFromPreviousRow
        {
            get { return Translate.GetValue("کپی مقدار فیلد از سطر قبل"); }
        }
        public string DeleteCurrentRow
        {
            get { return Translate.GetValue("حذف سطر جاری"); }
        }

        public string DisplayAccountTurnover
        {
            get { return Translate.GetValue("مشاهده گردش حساب"); }
        }
        /// <summary>
        /// The key text means swapping debit and credit, so the property name uses debtor and
        /// creditor for the two columns.
        /// </summary>
        public string ExchangeDebtorAndCreditor
        {
            get { return Translate.GetValue("عوض کردن بدهکار و بستانکار"); }
        }
        public string InsertNewRow
        {
            get { return Translate.GetValue("ایجاد سطر جدید"); }
        }
        #endregion

        #region Items
        /// <summary>
        /// The key text is the currency name rial. ConvertToRial_Warehouse and
        /// MakeRialStoreDocument use the word inside longer phrases.
        /// </summary>
        public string Rial
        {
            get { return Translate.GetValue("ریال"); }
        }
        /// <summary>
        /// The key text means cost or expense. Income on the next line is its pair.
        /// </summary>
        public string Cost
        {
            get { return Translate.GetValue("هزینه"); }

        }
        public string Income { get { return Translate.GetValue("درآمد"); } }
        public string Month { get { return Translate.GetValue("ماه"); } }

        /// <summary>
        /// Lady is the polite form for a woman. Gentleman holds the form for mister that is used
        /// before a name, and Sir holds the standalone form, so the two differ by one letter and
        /// are separate keys.
        /// </summary>
        public string Lady { get { return Translate.GetValue("خانم"); } }
        public string Gentleman { get { return Translate.GetValue("آقای"); } }
        public string Sir { get { return Translate.GetValue("آقا"); } }
        /// <summary>
        /// Female and Male are the plain gender words, separate from the courtesy forms above.
        /// </summary>
        public string Female { get { return Translate.GetValue("زن"); } }
        public string Male { get { return Translate.GetValue("مرد"); } }
        /// <summary>
        /// The key text means natural person and pairs with Legal on the next line, which means
        /// legal person.
        /// </summary>
        public string _True { get { return Translate.GetValue("حقیقی"); } }
        public string Legal { get { return Translate.GetValue("حقوقی"); } }
        public string Serial { get { return Translate.GetValue("سریال"); } }

        /// <summary>
        /// The key text means custom or made to order.
        /// </summary>
        public string CustomMade { get { return Translate.GetValue("سفارشی"); } }

        public string Other { get { return Translate.GetValue("سایر"); } }
        /// <summary>
        /// All is the bare word for all. AllItems adds the word for items, and AllMoains in the
        /// TafsilAccount region is a longer phrase again.
        /// </summary>
        public string All { get { return Translate.GetValue("همه"); } }
        public string AllItems { get { return Translate.GetValue("همه موارد"); } }

        #endregion

        #region Logs

        /// <summary>
        /// The Logs keys are short event texts. LoginFailed and SuccessfulLogin are the two login
        /// outcomes, and the password keys cover the change request and its success.
        /// </summary>
        public string LoginPart { get { return Translate.GetValue("پارت ورود"); } }
        public string LoginFailed { get { return Translate.GetValue("ورود ناموفق"); } }
        public string SuccessfulLogin { get { return Translate.GetValue("ورود موفق"); } }
        public string ChangeUserPassword { get { return Translate.GetValue("تعویض کلمه عبور کاربر"); } }
        public string ChangeUserPasswordWasSuccessful { get { return Translate.GetValue("کلمه عبور با موفقیت تعویض شد"); } }
        /// <summary>
        /// The key text means invalid user name or password and uses a spaced form of the negating
        /// prefix. That spacing is part of the key.
        /// </summary>
        public string UserNameOrPasswordInvalid { get { return Translate.GetValue("نام کاربری یا رمز عبور نا معتبر"); } }

        #endregion

        public string ValtelixCloudSoftware
        {
            get { return Translate.GetValue("نرم افزار ابری قیاس"); }
        }
        public string SurveyOfValtelixPlusCloud
        {
            get { return Translate.GetValue("نظرسنجی سامانه ابری قیاس"); }
        }

        #region Users

        /// <summary>
        /// The key text means deleting all information.
        /// </summary>
        public string DeleteAllInformation
        {
            get { return Translate.GetValue("حذف تمامی اطلاعات"); }
        }

        /// <summary>
        /// The Users region pairs each action label with a success message. For example, InsertUser
        /// is paired with InsertUserWasSuccessful, and each of the two is its own literal.
        /// </summary>
        public string InsertUser
        {
            get { return Translate.GetValue("ایجاد کاربر"); }
        }


        public string EditUser
        {
            get { return Translate.GetValue("ویرایش کاربر"); }
        }


        public string DeleteUser
        {
            get { return Translate.GetValue("حذف کاربر"); }
        }

        /// <summary>
        /// ChangeUserImage and ChangeUserSignature are the image and signature commands. Their
        /// success messages follow further down in the same region.
        /// </summary>
        public string ChangeUserImage
        {
            get { return Translate.GetValue("تعویض تصویر کاربر"); }
        }

        public string ChangeUserSignature
        {
            get { return Translate.GetValue("تعویض امضای کاربر"); }
        }


        public string InsertUserWasSuccessful
        {
            get { return Translate.GetValue("کاربر با موفقیت ایجاد شد"); }
        }


        public string EditUserWasSuccessful
        {
            get { return Translate.GetValue("کاربر با موفقیت ویرایش شد"); }
        }


        public string DeleteUserWasSuccessful
        {
            get { return Translate.GetValue("کاربر با موفقیت حذف شد"); }
        }


        public string ChangeUserImageWasSuccessful
        {
            get { return Translate.GetValue("تصویر کاربر با موفقیت تعویض شد"); }
        }


        public string ChangeUserSignatureWasSuccessful
        {
            get { return Translate.GetValue("امضای کاربر با موفقیت تعویض شد"); }
        }

        #endregion

        #region Bulletins
        /// <summary>
        /// Bulletins follow the same pattern as Users: three action labels and then three success
        /// sentences with the same nouns.
        /// </summary>
        public string InsertBulletin
        {
            get { return Translate.GetValue("ایجاد بولتن"); }
        }

        public string EditBulletin
        {
            get { return Translate.GetValue("ویرایش بولتن"); }
        }

        public string DeleteBulletin
        {
            get { return Translate.GetValue("حذف بولتن"); }
        }

        public string InsertBulletinWasSuccessful
        {
            get { return Translate.GetValue("بولتن با موفقیت ایجاد شد"); }
        }

        public string EditBulletinWasSuccessful
        {
            get { return Translate.GetValue("بولتن با موفقیت ویرایش شد"); }
        }

        public string DeleteBulletinWasSuccessful
        {
            get { return Translate.GetValue("بولتن با موفقیت حذف شد"); }
        }

        #endregion

        #region Formatting

        /// <summary>
        /// The key text means a check held at the cash desk, with number. It ends on the word for
        /// number and has no placeholder, so a number must be joined after it.
        /// </summary>
        public string FundCheckWithNumber
        {
            get { return Translate.GetValue("چک نزد صندوق به شماره"); }
        }

        /// <summary>
        /// The key text means a payable check, with number. Like FundCheckWithNumber, it ends on
        /// the number word with no placeholder.
        /// </summary>
        public string PayCheckWithNumber
        {
            get { return Translate.GetValue("چک پرداختنی به شماره"); }
        }

        #endregion

        #region FiscalYear

        /// <summary>
        /// The FiscalYear region pairs four actions with four success messages. ChangeFiscalYear
        /// speaks of the current fiscal year, and so does ChangeFiscalYearWasSuccessful.
        /// </summary>
        public string InsertFiscalYear
        {
            get { return Translate.GetValue("ایجاد سال مالی"); }
        }


        public string EditFiscalYear
        {
            get { return Translate.GetValue("ویرایش سال مالی"); }
        }


        public string DeleteFiscalYear
        {
            get { return Translate.GetValue("حذف سال مالی"); }
        }

        public string ChangeFiscalYear
        {
            get { return Translate.GetValue("تغییر سال مالی جاری"); }
        }


        public string InsertFiscalYearWasSuccessful
        {
            get { return Translate.GetValue("سال مالی با موفقیت ایجاد شد"); }
        }


        public string EditFiscalYearWasSuccessful
        {
            get { return Translate.GetValue("سال مالی با موفقیت ویرایش شد"); }
        }


        public string DeleteFiscalYearWasSuccessful
        {
            get { return Translate.GetValue("سال مالی با موفقیت حذف شد"); }
        }


        public string ChangeFiscalYearWasSuccessful
        {
            get { return Translate.GetValue("سال مالی جاری با موفقیت تغییر کرد"); }
        }

        #endregion

        #region Currency and CurrencyRate

        /// <summary>
        /// InsertCurrency uses the verb for insert. InsertCurrencyRate uses the verb for record.
        /// The two verbs are separate keys.
        /// </summary>
        public string InsertCurrency
        {
            get { return Translate.GetValue("درج ارز"); }
        }

        public string EditCurrency
        {
            get { return Translate.GetValue("ویرایش ارز"); }
        }

        public string DeleteCurrency
        {
            get { return Translate.GetValue("حذف ارز"); }
        }

        public string InsertCurrencyRate
        {
            get { return Translate.GetValue("ثبت نرخ ارز"); }
        }

        public string EditCurrencyRate
        {
            get { return Translate.GetValue("ویرایش نرخ ارز"); }
        }

        public string DeleteCurrencyRate
        {
            get { return Translate.GetValue("حذف نرخ ارز"); }
        }

        /// <summary>
        /// This and the next five success keys contain a double space after the currency or rate
        /// noun. The extra space is part of each key.
        /// </summary>
        public string InsertCurrencyWasSuccessful
        {
            get { return Translate.GetValue("ارز  با موفقیت ایجاد شد"); }
        }

        public string EditCurrencyWasSuccessful
        {
            get { return Translate.GetValue("ارز  با موفقیت ویرایش شد"); }
        }

        public string DeleteCurrencyWasSuccessful
        {
            get { return Translate.GetValue("ارز  با موفقیت حذف شد"); }
        }

        public string InsertCurrencyRateWasSuccessful
        {
            get { return Translate.GetValue("نرخ ارز  با موفقیت ثبت شد"); }
        }

        public string EditCurrencyRateWasSuccessful
        {
            get { return Translate.GetValue("نرخ ارز  با موفقیت ویرایش شد"); }
        }

        public string DeleteCurrencyRateWasSuccessful
        {
            get { return Translate.GetValue("نرخ ارز  با موفقیت حذف شد"); }
        }

        #endregion

        #region CustomerGroup
        /// <summary>
        /// The customer-group labels speak of an account-party group. The three success messages
        /// below speak of a people group instead, so the two sets are translated independently.
        /// </summary>
        public string InsertCustomerGroup
        {
            get { return Translate.GetValue("درج گروه طرف حساب"); }
        }

        public string EditCustomerGroup
        {
            get { return Translate.GetValue("ویرایش گروه طرف حساب"); }
        }

        public string DeleteCustomerGroup
        {
            get { return Translate.GetValue("حذف گروه طرف حساب"); }
        }


        /// <summary>
        /// The key text means the people-group registration operation was done successfully. The
        /// Edit and Delete counterparts follow with the same sentence shape.
        /// </summary>
        public string InsertCustomerGroupOperationWasSuccessful
        {
            get { return Translate.GetValue("عملیات ثبت گروه اشخاص با موفقیت انجام شد"); }
        }
        public string EditCustomerGroupOperationWasSuccessful
        {
            get { return Translate.GetValue("عملیات ویرایش گروه اشخاص با موفقیت انجام شد"); }
        }
        public string DeleteCustomerGroupOperationWasSuccessful
        {
            get { return Translate.GetValue("عملیات حذف گروه اشخاص با موفقیت انجام شد"); }
        }


        /// <summary>
        /// The key text means delete account party. DeleteCustomerWasSuccessful below adds that the
        /// deletion succeeded.
        /// </summary>
        public string DeleteCustomer
        {
            get { return Translate.GetValue("حذف طرف حساب"); }
        }

        public string DeleteCustomerWasSuccessful
        {
            get { return Translate.GetValue("حذف طرف حساب با موفقیت انجام شد"); }
        }
        #endregion

        #region Branches

        /// <summary>
        /// The Branches region pairs three branch action labels with three success sentences.
        /// </summary>
        public string InsertBranch
        {
            get { return Translate.GetValue("ایجاد شعبه"); }
        }

        public string EditBranch
        {
            get { return Translate.GetValue("ویرایش شعبه"); }
        }

        public string DeleteBranch
        {
            get { return Translate.GetValue("حذف شعبه"); }
        }


        public string InsertBranchWasSuccessful
        {
            get { return Translate.GetValue("شعبه با موفقیت ایجاد شد"); }
        }

        public string EditBranchWasSuccessful
        {
            get { return Translate.GetValue("شعبه با موفقیت ویرایش شد"); }
        }

        public string DeleteBranchWasSuccessful
        {
            get { return Translate.GetValue("شعبه با موفقیت حذف شد"); }
        }

        #endregion

        #region Other

        /// <summary>
        /// The key text means changing the active branch for the user.
        /// </summary>
        public string ChangeActiveBranchForUser
        {
            get { return Translate.GetValue("تعویض شعبه فعال برای کاربر"); }
        }

        #endregion

        #region Role

        /// <summary>
        /// The role keys speak of an organization role. In this region only insert has a success
        /// message.
        /// </summary>
        public string InsertRole
        {
            get { return Translate.GetValue("ایجاد نقش سازمان"); }
        }

        public string EditRole
        {
            get { return Translate.GetValue("ویرایش نقش سازمان"); }
        }

        public string DeleteRole
        {
            get { return Translate.GetValue("حذف نقش سازمان"); }
        }


        public string InsertRoleWasSuccessful
        {
            get { return Translate.GetValue("نقش سازمان با موفقیت ثبت شد"); }
        }

        #endregion

        #region Base

        /// <summary>
        /// The key text means backup. The next two keys are the success messages for backing up and
        /// for restoring backup data.
        /// </summary>
        public string Backup
        {
            get { return Translate.GetValue("پشتیبان گیری"); }
        }

        public string BackupingOperationWasSuccessful
        {
            get { return Translate.GetValue("عملیات پشتیبان گیری با موفقیت انجام شد"); }
        }

        /// <summary>
        /// The key text means backup information was restored successfully.
        /// </summary>
        public string BackupingInformationSuccessfullyRestor
        {
            get { return Translate.GetValue("اطلاعات پشتیبان با موفقیت بازیابی شد"); }
        }

        /// <summary>
        /// SystemUpdate and SystemUpdateWasSuccessful are the system update label and its success
        /// message.
        /// </summary>
        public string SystemUpdate
        {
            get { return Translate.GetValue("بروز رسانی سیستم"); }
        }

        public string SystemUpdateWasSuccessful
        {
            get { return Translate.GetValue("بروز رسانی سیستم با موفقیت انجام شد"); }
        }

        #endregion

        #region Update

        /// <summary>
        /// The Update region's keys name schema and software change kinds: adding a column, adding
        /// a relation, running database commands, general changes, adding a table and database
        /// changes.
        /// </summary>
        public string AddColumnToTable
        {
            get { return Translate.GetValue("افزودن ستون به جدول"); }
        }


        public string AddRelationBetweenTable
        {
            get { return Translate.GetValue("افزودن رابطه بین جدول"); }
        }


        public string ExecuteDatabaseCommands
        {
            get { return Translate.GetValue("اجرای دستورات دیتابیس"); }
        }


        public string GeneralSoftwareChanges
        {
            get { return Translate.GetValue("تغییرات عمومی نرم افزار"); }
        }


        public string AddTable
        {
            get { return Translate.GetValue("افزودن جدول"); }
        }


        public string DatabaseChanges
        {
            get { return Translate.GetValue("تغییرات دیتابیس"); }
        }

        #endregion

        #region SoftwareOwner

        /// <summary>
        /// The key text means editing the software owner's details, not company info.
        /// UpdateCompanyInfoWasSuccessful below follows the same wording.
        /// </summary>
        public string UpdateCompanyInfo
        {
            get { return Translate.GetValue("ویرایش مشخصات مالک نرم افزار"); }
        }


        public string UpdateCompanyInfoWasSuccessful
        {
            get { return Translate.GetValue("مشخصات مالک نرم افزار با موفقیت ویرایش شد"); }
        }

        #endregion

        #region Customer
        /// <summary>
        /// Open and Close hold the adjectives open and closed, not verbs. To and Buy are single
        /// words for to and purchase.
        /// </summary>
        public string Open
        {
            get { return Translate.GetValue("باز"); }
        }
        public string To
        {
            get { return Translate.GetValue("به"); }
        }
        public string Buy
        {
            get { return Translate.GetValue("خرید"); }
        }
        public string Close
        {
            get { return Translate.GetValue("بسته"); }
        }
        /// <summary>
        /// The key text means without discount. The discount list keys elsewhere are separate.
        /// </summary>
        public string NoDiscount
        {
            get { return Translate.GetValue("فاقد تخفیف"); }
        }
        public string BankCode
        {
            get { return Translate.GetValue("کد بانک"); }
        }
        public string BankAccountNumber
        {
            get { return Translate.GetValue("شماره حساب بانکی"); }
        }
        public string CheckNumber
        {
            get { return Translate.GetValue("شماره چک"); }
        }
        /// <summary>
        /// The key text means currency type. CurrencyTypes near the top is the plural heading.
        /// </summary>
        public string Currency
        {
            get { return Translate.GetValue("نوع ارز"); }
        }
        public string Customer
        {
            get { return Translate.GetValue("مشتری"); }
        }
        public string CustomerName
        {
            get { return Translate.GetValue("نام مشتری"); }
        }
        public string Date
        {
            get { return Translate.GetValue("تاریخ"); }
        }
        /// <summary>
        /// The key text means debt ceiling. DebtCreditCeiling in the Account region passes the
        /// identical literal, so both properties always return the same lookup result.
        /// </summary>
        public string DebtCeiling
        {
            get { return Translate.GetValue("سقف بدهی"); }
        }

        /// <summary>
        /// Description, DocumentNumber and InvoiceType are common field labels. Each is its own
        /// short key.
        /// </summary>
        public string Description
        {
            get { return Translate.GetValue("توضیحات"); }
        }


        public string DocumentNumber
        {
            get { return Translate.GetValue("شماره سند"); }
        }

        public string InvoiceType
        {
            get { return Translate.GetValue("نوع فاکتور"); }
        }

        /// <summary>
        /// OrderAmount means order quantity and OrderPoint means reorder point. Both are inventory
        /// field labels.
        /// </summary>
        public string OrderAmount
        {
            get { return Translate.GetValue("میزان سفارش"); }
        }


        public string OrderPoint
        {
            get { return Translate.GetValue("نقطه سفارش"); }
        }

        /// <summary>
        /// The key text means amount, not unit price. PurchasePrice and SalePrice later use the
        /// word for price.
        /// </summary>
        public string Price
        {
            get { return Translate.GetValue("مبلغ"); }
        }

        /// <summary>
        /// The key text means person's name. CustomerName above uses the word for customer and is a
        /// separate key.
        /// </summary>
        public string PersonName
        {
            get { return Translate.GetValue("نام شخص"); }
        }
        public string PersonGroupCode
        {
            get { return Translate.GetValue("کد گروه اشخاص"); }
        }
        /// <summary>
        /// NationalCode, EconomicCode and PostalCode are identifier field labels. Each holds the
        /// Persian noun for its code.
        /// </summary>
        public string NationalCode
        {
            get { return Translate.GetValue("کد ملی"); }
        }
        public string EconomicCode
        {
            get { return Translate.GetValue("کد اقتصادی"); }
        }
        public string PostalCode
        {
            get { return Translate.GetValue("کد پستی"); }
        }
        /// <summary>
        /// The key text means mobile phone. Tel in the Tafsil region is the plain word for
        /// telephone.
        /// </summary>
        public string Mobile
        {
            get { return Translate.GetValue("تلفن همراه"); }
        }
        /// <summary>
        /// The key text writes out the Persian phrase for electronic mail.
        /// </summary>
        public string Email
        {
            get { return Translate.GetValue("پست الکترونیکی"); }
        }
        public string Address
        {
            get { return Translate.GetValue("آدرس"); }
        }
        /// <summary>
        /// The key text means intermediary.
        /// </summary>
        public string Intermediary
        {
            get { return Translate.GetValue("واسطه"); }
        }
        #endregion

        #region Product

        /// <summary>
        /// Manufacturer, Model and the product identity fields are single-label keys for goods.
        /// </summary>
        public string Manufacturer
        {
            get { return Translate.GetValue("سازنده"); }
        }


        public string Model
        {
            get { return Translate.GetValue("مدل"); }
        }


        public string ProductId
        {
            get { return Translate.GetValue("شناسه کالا"); }
        }

        public string ProductName
        {
            get { return Translate.GetValue("نام کالا"); }
        }


        public string ProductBarcode
        {
            get { return Translate.GetValue("بارکد کالا"); }
        }
        public string ProductGroupCode
        {
            get { return Translate.GetValue("کد گروه کالا"); }
        }


        /// <summary>
        /// The key text means product unit code, which is longer than the property name.
        /// </summary>
        public string ProductUnit
        {
            get { return Translate.GetValue("کد واحد کالا"); }
        }

        #endregion

        #region Product

        /// <summary>
        /// The second Product region holds goods and goods-group action labels. Their formatted
        /// success templates are in the Format product region further down.
        /// </summary>
        public string InsertProduct
        {
            get { return Translate.GetValue("ایجاد کالا"); }
        }

        public string EditProduct
        {
            get { return Translate.GetValue("ویرایش کالا"); }
        }

        public string DeleteProduct
        {
            get { return Translate.GetValue("حذف کالا"); }
        }


        public string InsertProductGroup
        {
            get { return Translate.GetValue("ایجاد گروه کالا"); }
        }

        public string EditProductGroup
        {
            get { return Translate.GetValue("ویرایش گروه کالا"); }
        }

        public string DeleteProductGroup
        {
            get { return Translate.GetValue("حذف گروه کالا"); }
        }

        /// <summary>
        /// The key text means goods groups, plural, with the plural suffix written as a separate
        /// word.
        /// </summary>
        public string ProductGroups
        {
            get { return Translate.GetValue("گروه کالا ها"); }
        }


        #endregion

        #region Tafsil

        public string TafsilId
        {
            get { return Translate.GetValue("شناسه تفصیل"); }
        }
        public string TafsilGroupCode
        {
            get { return Translate.GetValue("کد گروه تفصیل"); }
        }

        /// <summary>
        /// ProvinceCode and CityCode are location code labels. They sit in this region with other
        /// general field labels.
        /// </summary>
        public string ProvinceCode
        {
            get { return Translate.GetValue("کد استان"); }
        }


        public string CityCode
        {
            get { return Translate.GetValue("کد شهر"); }
        }


        /// <summary>
        /// PurchasePrice and SalePrice use the word for price. Price in the Customer region uses
        /// the word for amount instead.
        /// </summary>
        public string PurchasePrice
        {
            get { return Translate.GetValue("قیمت خرید"); }
        }


        public string SalePrice
        {
            get { return Translate.GetValue("قیمت فروش"); }
        }


        /// <summary>
        /// The key text means row. It is the usual heading for a row-number column.
        /// </summary>
        public string Row
        {
            get { return Translate.GetValue("ردیف"); }
        }

        public string Sale
        {
            get { return Translate.GetValue("فروش"); }
        }

        public string Tel
        {
            get { return Translate.GetValue("تلفن"); }
        }

        public string TrackingCode
        {
            get { return Translate.GetValue("کد رهگیری"); }
        }

        /// <summary>
        /// Shelf, Supplier, Staff and Warehouse are single-noun labels.
        /// </summary>
        public string Shelf
        {
            get { return Translate.GetValue("قفسه"); }
        }

        public string Supplier
        {
            get { return Translate.GetValue("تامین کننده"); }
        }

        public string Staff
        {
            get { return Translate.GetValue("کارکنان"); }
        }

        public string Warehouse
        {
            get { return Translate.GetValue("انبار"); }
        }

        #endregion

        #region ValueAdded

        /// <summary>
        /// The ValueAdded keys deal with value added. HasAddedValue and the two negative forms
        /// below it describe whether an item carries it.
        /// </summary>
        public string ValueAdded
        {
            get { return Translate.GetValue("ارزش افزوده"); }
        }


        public string HasAddedValue
        {
            get { return Translate.GetValue("دارای ارزش افزوده"); }
        }
        /// <summary>
        /// NoAddedValue and WithoutAddedValue use two different negating words with the same
        /// meaning. They are separate keys, so they can be translated differently.
        /// </summary>
        public string NoAddedValue
        {
            get { return Translate.GetValue("بدون ارزش افزوده"); }
        }
        public string WithoutAddedValue
        {
            get { return Translate.GetValue("فاقد ارزش افزوده"); }
        }


        /// <summary>
        /// ValueAddedWithinPrice and ValueAddedInPrice both say value added is included in the
        /// price, in different Persian idioms. Each needs its own entry.
        /// </summary>
        public string ValueAddedWithinPrice
        {
            get { return Translate.GetValue("ارزش افزوده در داخل قیمت"); }
        }

        public string ValueAddedInPrice
        {
            get { return Translate.GetValue("ارزش افزوده در دل قیمت"); }
        }

        #endregion


        #region PettyCashBook

        /// <summary>
        /// The PettyCashBook keys cover receipt kinds and totals. The Total* keys each name one
        /// receipt channel: card reader, cash, check or customer credit.
        /// </summary>
        public string ReceiveCash
        {
            get { return Translate.GetValue("دریافت نقد"); }
        }

        public string ReceivedCheck
        {
            get { return Translate.GetValue("دریافت چک"); }
        }


        public string ReceiveType
        {
            get { return Translate.GetValue("نوع دریافت"); }
        }


        /// <summary>
        /// The key text means the grand total of all receipts. The four Total* keys below split it
        /// by channel.
        /// </summary>
        public string TotalReceived
        {
            get { return Translate.GetValue("مجموع کل دریافت ها"); }
        }


        public string TotalReceivedCardReader
        {
            get { return Translate.GetValue("مجموع دریافت های کارتخوان"); }
        }


        public string TotalReceivedCash
        {
            get { return Translate.GetValue("مجموع دریافت های نقدی"); }
        }


        public string TotalReceivedCheck
        {
            get { return Translate.GetValue("مجموع دریافت های چک"); }
        }


        public string TotalReceivedCustomerCredit
        {
            get { return Translate.GetValue("مجموع دریافت های اعتبار مشتری"); }
        }

        #endregion

        #region PointSale

        /// <summary>
        /// The Detail* keys list individual receipts per channel. They mirror the Total* channel
        /// names with the word for details in front.
        /// </summary>
        public string DetailReceivingCardReader
        {
            get { return Translate.GetValue("ریز دریافت های کارت خوان"); }
        }

        public string DetailReceivingCash
        {
            get { return Translate.GetValue("ریز دریافت های نقدی"); }
        }

        public string DetailReceivingCheck
        {
            get { return Translate.GetValue("ریز دریافت های چک"); }
        }

        public string DetailReceivingCustomerCredit
        {
            get { return Translate.GetValue("ریز دریافت های اعتبار مشتری"); }
        }


        /// <summary>
        /// The key text means the cash desk user's name, which is longer than the property name.
        /// </summary>
        public string CashDeskUser
        {
            get { return Translate.GetValue("نام کاربر صندوق"); }
        }


        public string ClosingCashDesk
        {
            get { return Translate.GetValue("بستن صندوق فروشگاهی"); }
        }


        /// <summary>
        /// The key text means the sales cash desk's opening balance. The three Sum* keys below hold
        /// expected, counted and disputed totals.
        /// </summary>
        public string SalesCashDeskInitialInventory
        {
            get { return Translate.GetValue("موجودی اولیه صندوق فروش"); }
        }


        public string SumExpectedCashDeskAmount
        {
            get { return Translate.GetValue("جمع مبلغ مورد انتظار صندوق"); }
        }


        public string SumCashDeskCountedAmount
        {
            get { return Translate.GetValue("جمع مبلغ شمارش شده صندوق"); }
        }


        /// <summary>
        /// The key text means the total of the cash desk's disputed amount, the third of the
        /// expected, counted and disputed totals.
        /// </summary>
        public string SumCashDeskDisputedAmount
        {
            get { return Translate.GetValue("جمع مبلغ مورد اختلاف صندوق"); }
        }


        public string TimeClosingCashRegister
        {
            get { return Translate.GetValue("زمان بستن صندوق فروش"); }
        }


        public string TimeOpenCashRegister
        {
            get { return Translate.GetValue("زمان باز کردن صندوق فروش"); }
        }

        /// <summary>
        /// The key text means undoing the cash desk closing succeeded. ClosingCashDeskWasSuccessful
        /// below speaks of the closing document.
        /// </summary>
        public string ReturnOperationOfClosingCashDeskWasSuccessful
        {
            get { return Translate.GetValue("عملیات برگشت بستن صندوق با موفقیت انجام شد"); }
        }

        public string ClosingCashDeskWasSuccessful
        {
            get { return Translate.GetValue("سند بستن صندوق با موفقیت انجام شد"); }
        }

        /// <summary>
        /// This key and the For*, Issued* and payment phrases that follow end on the word for
        /// number and have no placeholder, so a number must be joined after them. This key also has
        /// a double space after its first word.
        /// </summary>
        public string ForReceiveCashFromSettlementOfCashDeskWithNumber
        {
            get { return Translate.GetValue("بابت  تسویه صندوق دریافتی نقد صندوق شماره"); }
        }

        public string ForReceiveCheckFromSettlementOfStoreCashDeskWithNumber
        {
            get { return Translate.GetValue("بابت دریافت چک از تسویه صندوق فروشگاه شماره"); }
        }

        public string ForDepositToCardReaderBankOfStoreCashDeskWithNumber
        {
            get { return Translate.GetValue("بابت واریز به بانک کارت خوان از صندوق فروشگاه شماره"); }
        }

        public string IssuedFromSalesSystemToClosingStoreCashDeskWithNumber
        {
            get { return Translate.GetValue("صادره از سیستم فروش بابت بستن صندوق فروشگاهی شماره"); }
        }

        /// <summary>
        /// This key differs from the previous one only in naming the treasury system instead of the
        /// sales system.
        /// </summary>
        public string IssuedFromTrsSystemToClosingStoreCashDeskWithNumber
        {
            get { return Translate.GetValue("صادره از سیستم خزانه بابت بستن صندوق فروشگاهی شماره"); }
        }

        /// <summary>
        /// The key text refers to closing the cash desk of sales-return documents and has no
        /// trailing number word.
        /// </summary>
        public string IssuedFromSalesSystemForClosingCashDeskOfReturnSalesDocuments
        {
            get { return Translate.GetValue("صادره از سیستم فروش بابت بستن صندوق اسناد برگشت از فروش"); }
        }

        public string ForPaymentFromCashDeskForReturnCashDeskSalesWithNumber
        {
            get { return Translate.GetValue("بابت پرداخت از صندوق بابت مرجوعی فروش صندوق شماره"); }
        }

        #endregion

        #region Store

        /// <summary>
        /// In the Store region the key texts use the word for warehouse. StoreName and StoreReports
        /// elsewhere use the word for shop.
        /// </summary>
        public string InsertStore
        {
            get { return Translate.GetValue("درج انبار"); }
        }


        public string EditStore
        {
            get { return Translate.GetValue("ویرایش انبار"); }
        }


        public string DeleteStore
        {
            get { return Translate.GetValue("حذف انبار"); }
        }


        /// <summary>
        /// The key text means for start-of-period inventory. ForClosingFinancialCourse below means
        /// for closing the financial period.
        /// </summary>
        public string ForInventoryOfFirstCourse
        {
            get { return Translate.GetValue("بابت موجودی اول دوره"); }
        }

        public string ForClosingFinancialCourse
        {
            get { return Translate.GetValue("بابت بستن دوره مالی"); }
        }

        /// <summary>
        /// The key text ends with the phrase product codes and has no placeholder, so any codes
        /// must be joined after it. DeleteProductCreditInStore has the same ending.
        /// </summary>
        public string InsertProductCreditInStore
        {
            get { return Translate.GetValue("ایجاد اعتبار کالا در انبار. کدهای کالا"); }
        }

        public string DeleteProductCreditInStore
        {
            get { return Translate.GetValue("حذف اعتبار کالا در انبار. کدهای کالا"); }
        }


        /// <summary>
        /// This and the next key are full success sentences for recording and for deleting product
        /// credit in the warehouse.
        /// </summary>
        public string InsertProductCreditInStoreWasSuccessful
        {
            get { return Translate.GetValue("عملیات ثبت اعتبار کالا در انبار با موفقیت انجام شد"); }
        }
        public string DeleteProductCreditInStoreWasSuccessful
        {
            get { return Translate.GetValue("عملیات حذف اعتبار کالا در انبار با موفقیت انجام شد"); }
        }

        #endregion

        #region Store Handling

        /// <summary>
        /// The Store Handling keys name a stock-taking period. The two Successfull* keys are the
        /// save and delete messages for it.
        /// </summary>
        public string InsertStoreHandling
        {
            get { return Translate.GetValue("ایجاد دوره انبارگردانی"); }
        }

        public string UpdateStoreHandling
        {
            get { return Translate.GetValue("ویرایش دوره انبارگردانی"); }
        }

        public string DeleteStoreHandling
        {
            get { return Translate.GetValue("حذف دوره انبارگردانی"); }
        }

        public string SuccessfullSaveStoreHandling
        {
            get { return Translate.GetValue("دوره انبارگردانی با موفقیت ثبت شد"); }
        }

        public string SuccessfullDeleteStoreHandling
        {
            get { return Translate.GetValue("دوره انبارگردانی با موفقیت حذف شد"); }
        }

        #endregion

        #region Tag

        /// <summary>
        /// The key text means edit tag. It is the only key in its region.
        /// </summary>
        public string UpdateTag
        {
            get { return Translate.GetValue("ویرایش تگ"); }
        }


        #endregion

        /// <summary>
        /// The key text writes the word for issued with no space. IssuedFromStoreSystem and
        /// IssuedFromSalarySystem write it with a space, a difference that is part of each key.
        /// </summary>
        public string IssuedFromBuySellAndWarehouseSystem
        {
            get { return Translate.GetValue("صادرشده از سیستم خرید فروش و انبار"); }
        }


        /// <summary>
        /// The key text means changing the state of documents. ChangeFundDocumentState and
        /// ChangeStateTrsDocument narrow it to fund and treasury documents.
        /// </summary>
        public string ChangeDocumentsState
        {
            get { return Translate.GetValue("تغییر وضعیت اسناد"); }
        }


        #region Unit

        /// <summary>
        /// The Unit region labels use the unit of measurement phrase from MeasurementUnit. The
        /// Format_Unit_* templates later add placeholders.
        /// </summary>
        public string InsertUnit
        {
            get { return Translate.GetValue("ایجاد واحد سنجش"); }
        }


        public string EditUnit
        {
            get { return Translate.GetValue("ویرایش واحد سنجش"); }
        }

        public string DeleteUnit
        {
            get { return Translate.GetValue("حذف واحد سنجش"); }
        }

        #endregion

        #region ShoppingCenter

        /// <summary>
        /// The ShoppingCenter keys speak of a buy-and-sell center.
        /// </summary>
        public string InsertShoppingCenter
        {
            get { return Translate.GetValue("ایجاد مرکز خرید و فروش"); }
        }


        public string EditShoppingCenter
        {
            get { return Translate.GetValue("ویرایش مرکز خرید و فروش"); }
        }

        public string DeleteShoppingCenter
        {
            get { return Translate.GetValue("حذف مرکز خرید و فروش"); }
        }


        #endregion

        #region DocumentType

        /// <summary>
        /// The DocumentType labels use the verb for insert for creation, like the currency and
        /// account CRUD labels.
        /// </summary>
        public string InsertDocumentType
        {
            get { return Translate.GetValue("درج نوع سند"); }
        }


        public string EditDocumentType
        {
            get { return Translate.GetValue("ویرایش نوع سند"); }
        }

        public string DeleteDocumentType
        {
            get { return Translate.GetValue("حذف نوع سند"); }
        }


        #endregion

        #region Account

        #region AccountGroup
        /// <summary>
        /// The AccountGroup keys are balance sheet group names: current and non-current assets,
        /// current and non-current liabilities, and shareholders.
        /// </summary>
        public string CurrentAssets
        {
            get { return Translate.GetValue("دارایی های جاری"); }
        }

        public string NonCurrentAssets
        {
            get { return Translate.GetValue("دارایی های غیر جاری"); }
        }

        public string CurrentLiabilities
        {
            get { return Translate.GetValue("بدهی های جاری"); }
        }

        public string NonCurrentLiabilities
        {
            get { return Translate.GetValue("بدهی های غیر جاری"); }
        }

        public string ShareHolders
        {
            get { return Translate.GetValue("صاحبان سهام"); }
        }

        /// <summary>
        /// The key text means memorandum accounts, kept apart from the balance sheet groups above.
        /// </summary>
        public string DisciplinaryAccounts
        {
            get { return Translate.GetValue("حساب های انتظامی"); }
        }

        /// <summary>
        /// Accounts, Group and CostCenters are plural or general nouns used as labels.
        /// </summary>
        public string Accounts
        {
            get { return Translate.GetValue("حسابها"); }
        }

        public string Group
        {
            get { return Translate.GetValue("گروه"); }
        }


        public string CostCenters
        {
            get { return Translate.GetValue("مراکز هزینه"); }
        }


        /// <summary>
        /// Active and InActive are a status pair. InActive's key puts the word for not as a
        /// separate word before the word for active.
        /// </summary>
        public string Active
        {
            get { return Translate.GetValue("فعال"); }
        }


        public string InActive
        {
            get { return Translate.GetValue("غیر فعال"); }
        }


        /// <summary>
        /// The key text means registering by quantity. RegisterWithSettlement below means
        /// registering with settlement.
        /// </summary>
        public string RegisterNumeral
        {
            get { return Translate.GetValue("ثبت تعدادی"); }
        }


        public string RegisterWithSettlement
        {
            get { return Translate.GetValue("ثبت با تسویه"); }
        }


        /// <summary>
        /// The key text spells confirmed with a hamza-seated letter. NotConfirmed in the
        /// FundDocument region spells it with a plain yeh, so the two are different keys despite
        /// the same meaning.
        /// </summary>
        public string NotApproved
        {
            get { return Translate.GetValue("تائید نشده"); }
        }


        /// <summary>
        /// The key text means balance carried over from before.
        /// </summary>
        public string RemainingBefor
        {
            get { return Translate.GetValue("مانده از قبل"); }
        }


        /// <summary>
        /// InEffective means having no effect. InEffectiveInProfitAndLoss narrows that to having no
        /// effect on profit and loss.
        /// </summary>
        public string InEffective
        {
            get { return Translate.GetValue("بی تاثیر"); }
        }


        public string InEffectiveInProfitAndLoss
        {
            get { return Translate.GetValue("بی تاثیر در سود و زیان"); }
        }


        public string ValtelixDefaultPattern
        {
            get { return Translate.GetValue("الگوی پیش فرض قیاس"); }
        }


        /// <summary>
        /// The key text means an item recorded from a subsystem. It is written with the Arabic form
        /// of the letter yeh, and Translate.GetValue receives those characters exactly as written.
        /// </summary>
        public string RegistrationFromSubsystem
        {
            get { return Translate.GetValue("مورد ثبت از زير سيستم");
        }
        
        }

        /// <summary>
        /// Credit and Debt hold the abstract nouns credit and debit. Creditor and Debtor hold the
        /// adjective forms. All four are separate keys.
        /// </summary>
        public string Credit
        {
            get { return Translate.GetValue("بستانکاری"); }
        }

        public string Creditor
        {
            get { return Translate.GetValue("بستانکار"); }
        }
        /// <summary>
        /// CreditorInProfitAndLoss and CreditorDuringThePeriod narrow creditor to profit and loss
        /// or to the period. The Debtor pair below mirrors them.
        /// </summary>
        public string CreditorInProfitAndLoss
        {
            get { return Translate.GetValue("بستانکار در سود و زیان"); }
        }
        public string CreditorDuringThePeriod
        {
            get { return Translate.GetValue("بستانکار طی دوره"); }
        }
        /// <summary>
        /// The key text means credit ceiling for the creditor side.
        /// </summary>
        public string CreditCreditCeiling
        {
            get { return Translate.GetValue("سقف اعتبار بستانکاری"); }
        }

        public string Debt
        {
            get { return Translate.GetValue("بدهکاری"); }
        }

        public string Debtor
        {
            get { return Translate.GetValue("بدهکار"); }
        }
        public string DebtorDuringThePeriod
        {
            get { return Translate.GetValue("بدهکار طی دوره"); }
        }
        public string DebtorInProfitAndLoss
        {
            get { return Translate.GetValue("بدهکار در سود و زیان"); }
        }
        /// <summary>
        /// The key text is identical to DebtCeiling's, so the two properties share one dictionary
        /// entry and one result.
        /// </summary>
        public string DebtCreditCeiling
        {
            get { return Translate.GetValue("سقف بدهی"); }
        }
        #endregion

        #region AccountGroup
        /// <summary>
        /// The AccountGroup, TotalAccount and MoainAccount regions each hold three labels that use
        /// the verb for insert, edit and delete. Each region's formatted success templates appear
        /// in the Format regions later.
        /// </summary>
        public string InsertAccountGroup
        {
            get { return Translate.GetValue("درج گروه حساب"); }
        }

        public string EditAccountGroup
        {
            get { return Translate.GetValue("ویرایش گروه حساب"); }
        }


        public string DeleteAccountGroup
        {
            get { return Translate.GetValue("حذف گروه حساب"); }
        }


        #endregion

        #region TotalAccount

        /// <summary>
        /// The key text names a control-level account. TotalAccount in the TafsilAccount region
        /// holds the same phrase without a verb.
        /// </summary>
        public string InsertTotalAccount
        {
            get { return Translate.GetValue("درج حساب کل"); }
        }

        public string EditTotalAccount
        {
            get { return Translate.GetValue("ویرایش حساب کل"); }
        }


        public string DeleteTotalAccount
        {
            get { return Translate.GetValue("حذف حساب کل"); }
        }


        #endregion

        #region MoainAccount
        public string InsertMoainAccount
        {
            get { return Translate.GetValue("درج حساب معین"); }
        }


        public string EditMoainAccount
        {
            get { return Translate.GetValue("ویرایش حساب معین"); }
        }

        public string DeleteMoainAccount
        {
            get { return Translate.GetValue("حذف حساب معین"); }
        }


        #endregion

        #region StandardSummery
        /// <summary>
        /// The StandardSummery labels use a longer verb phrase than the other CRUD regions: adding,
        /// editing and deleting a standard description.
        /// </summary>
        public string InsertStandardSummery
        {
            get { return Translate.GetValue("اضافه کردن شرح استاندارد"); }
        }


        public string EditStandardSummery
        {
            get { return Translate.GetValue("ویرایش کردن شرح استاندارد"); }
        }


        public string DeleteStandardSummery
        {
            get { return Translate.GetValue("حذف کردن شرح استاندارد"); }
        }

        /// <summary>
        /// The three success sentences for standard descriptions follow the same shape as other
        /// entity messages, with no placeholder.
        /// </summary>
        public string InsertStandardSummeryWasSuccessful
        {
            get { return Translate.GetValue("شرح استاندارد با موفقیت ثبت شد"); }
        }

        public string EditStandardSummeryWasSuccessful
        {
            get { return Translate.GetValue("شرح استاندارد با موفقیت ویرایش شد"); }
        }

        public string DeleteStandardSummeryWasSuccessful
        {
            get { return Translate.GetValue("شرح استاندارد با موفقیت حذف شد"); }
        }

        #endregion

        #region TafsilAccount

        public string AllMoains
        {
            get { return Translate.GetValue("همه معین ها"); }
        }

        /// <summary>
        /// The key text is the noun phrase for this account level. AllMoains above is the plural
        /// with the word for all.
        /// </summary>
        public string MoainAccount
        {
            get { return Translate.GetValue("حساب معین"); }
        }


        /// <summary>
        /// The key text means confirmed by quantity control.
        /// </summary>
        public string ConfirmationOfNumericalControl
        {
            get { return Translate.GetValue("تائید کنترل تعدادی شده"); }
        }


        /// <summary>
        /// ForCurrencyExchange means for currency revaluation. CurrencyExchangeDocument means the
        /// revaluation document.
        /// </summary>
        public string ForCurrencyExchange
        {
            get { return Translate.GetValue("بابت تسعیر ارز"); }
        }


        public string CurrencyExchangeDocument
        {
            get { return Translate.GetValue("سند تسعیر ارز"); }
        }


        /// <summary>
        /// FloatingAccount and FloatingTafsils use the word for floating. Tafsils and TafsilAccount
        /// are the plain forms.
        /// </summary>
        public string FloatingAccount
        {
            get { return Translate.GetValue("حساب شناور"); }
        }


        public string FloatingTafsils
        {
            get { return Translate.GetValue("تفصیل های شناور"); }
        }


        public string Tafsils
        {
            get { return Translate.GetValue("تفصیل ها"); }
        }


        public string TafsilAccount
        {
            get { return Translate.GetValue("حساب تفصیل"); }
        }


        /// <summary>
        /// The three labels here use the verbs for insert, edit and delete. The
        /// Format_TafsilWithId_* templates later report the outcome with an identifier.
        /// </summary>
        public string InsertTafsil
        {
            get { return Translate.GetValue("درج تفصیل"); }
        }


        public string EditTafsil
        {
            get { return Translate.GetValue("ویرایش تفصیل"); }
        }


        public string DeleteTafsil
        {
            get { return Translate.GetValue("حذف تفصیل"); }
        }


        /// <summary>
        /// The key text is the same control-account phrase that the TotalAccount region's labels
        /// build on.
        /// </summary>
        public string TotalAccount
        {
            get { return Translate.GetValue("حساب کل"); }
        }

        #endregion

        #region BankConflict
        /// <summary>
        /// InsertBankConflict and EditBankConflict spell the discrepancy noun with an extra yeh and
        /// use the word for bank before it. DeleteBankConflict uses the usual spelling and order,
        /// so these are independent keys.
        /// </summary>
        public string InsertBankConflict
        {
            get { return Translate.GetValue("اضافه کردن بانک مغایریت"); }
        }

        public string EditBankConflict
        {
            get { return Translate.GetValue("ویرایش کردن بانک مغایریت"); }
        }

        public string DeleteBankConflict
        {
            get { return Translate.GetValue("حذف مغایرت بانکی"); }
        }

        /// <summary>
        /// The key text means recording bank turnover. InsertBankTurnoverListWasSuccessful further
        /// down says the bank turnover list was recorded.
        /// </summary>
        public string InsertBankTurnoverList
        {
            get { return Translate.GetValue("ثبت گردش بانک"); }
        }

        /// <summary>
        /// The relation labels create or delete a bank discrepancy relation. Their success messages
        /// below speak only of a relation.
        /// </summary>
        public string InsertBankConflictRelation
        {
            get { return Translate.GetValue("ایجاد رابطه مغایرت بانکی"); }
        }

        public string DeleteBankConflictRelation
        {
            get { return Translate.GetValue("حذف رابطه مغایرت بانکی"); }
        }
        /// <summary>
        /// InsertBankConflictWasSuccessful and EditBankConflictWasSuccessful say bank discrepancy.
        /// DeleteBankConflictWasSuccessful uses the adjective form, so the wording differs between
        /// the three keys.
        /// </summary>
        public string InsertBankConflictWasSuccessful
        {
            get { return Translate.GetValue("مغایرت بانک با موفقیت ثبت شد"); }
        }

        public string EditBankConflictWasSuccessful
        {
            get { return Translate.GetValue("مغایرت بانک با موفقیت ویرایش شد"); }
        }

        public string DeleteBankConflictWasSuccessful
        {
            get { return Translate.GetValue("مغایرت بانکی با موفقیت حذف شد"); }
        }


        public string InsertBankTurnoverListWasSuccessful
        {
            get { return Translate.GetValue("لیست گردش بانک با موفقیت ثبت شد"); }
        }


        public string InsertBankConflicRelationtWasSuccessful
        {
            get { return Translate.GetValue("ایجاد رابطه با موفقیت ثبت شد"); }
        }


        public string DeleteRelationtWasSuccessful
        {
            get { return Translate.GetValue("رابطه با موفقیت حذف شد"); }
        }

        #endregion

        #region AccountingDocument
        /// <summary>
        /// DeleteAccountingDocument and InsertNewAccountingDocument are the basic document commands
        /// for this region.
        /// </summary>
        public string DeleteAccountingDocument
        {
            get { return Translate.GetValue("حذف سند حسابداری"); }
        }

        public string InsertNewAccountingDocument
        {
            get { return Translate.GetValue("ایجاد سند حسابداری جدید"); }
        }

        /// <summary>
        /// The key text means splitting document number and ends on the number word with no
        /// placeholder, so the number must be joined after it.
        /// </summary>
        public string SplitDocumentWithNumber
        {
            get { return Translate.GetValue("تجزیه سند به شماره"); }
        }

        /// <summary>
        /// The key text means combining the documents of and also expects text after it.
        /// CombineDocumentOperationWasSuccessful is the matching success sentence.
        /// </summary>
        public string CombineDocuments
        {
            get { return Translate.GetValue("ترکیب سند های"); }
        }

        /// <summary>
        /// The key text means finalizing documents up to date and ends on the word for date, with
        /// no placeholder for it.
        /// </summary>
        public string FinalizeDocuments
        {
            get { return Translate.GetValue("نهایی کردن اسناد تا تاریخ"); }
        }

        public string TransferAccounts
        {
            get { return Translate.GetValue("انتقال حساب ها"); }
        }

        /// <summary>
        /// The two conversion commands are mirror images. Their success sentences further down add
        /// the word for operation in front.
        /// </summary>
        public string ConvertTemporaryToDefinitiveDocument
        {
            get { return Translate.GetValue("تبدیل سند موقت به قطعی"); }
        }

        public string ConvertDefinitiveToTemporaryDocument
        {
            get { return Translate.GetValue("تبدیل سند قطعی به موقت"); }
        }


        /// <summary>
        /// The first of these three success keys writes the phrase for as a note without a space,
        /// and the other two write as with a space. The spellings are part of each key.
        /// </summary>
        public string InsertDocumentAsNoteWasSuccessful
        {
            get { return Translate.GetValue("سند حسابداری بصورت یاداشت با موفقیت ثبت شد"); }
        }

        public string InsertDocumentAsTemporaryWasSuccessful
        {
            get { return Translate.GetValue("سند حسابداری به صورت موقت با موفقیت ثبت شد"); }
        }

        public string InsertDocumentAsDefinitiveWasSuccessful
        {
            get { return Translate.GetValue("سند حسابداری به صورت قطعی با موفقیت ثبت شد"); }
        }


        public string SplitDocumentOperationWasSuccessful
        {
            get { return Translate.GetValue("عملیات تجزیه سند با موفقیت انجام شد"); }
        }

        public string CombineDocumentOperationWasSuccessful
        {
            get { return Translate.GetValue("عملیات ترکیب با موفقیت انجام شد"); }
        }


        public string FinalizeDocumentWasSuccessful
        {
            get { return Translate.GetValue("نهایی کردن اسناد با موفقیت انجام شد"); }
        }

        public string TransferAccountsWasSuccessful
        {
            get { return Translate.GetValue("انتقال حساب ها با موفقیت انجام شد"); }
        }


        public string ConvertTemporaryToDefinitiveDocumentOperationWasSuccessful
        {
            get { return Translate.GetValue("عملیات تبدیل سند موقت به قطعی با موفقیت انجام شد"); }
        }

        public string ConvertDefinitiveToTemporaryDocumentOperationWasSuccessful
        {
            get { return Translate.GetValue("عملیات تبدیل سند قطعی به موقت با موفقیت انجام شد"); }
        }

        #endregion

        #region Referral Document
        /// <summary>
        /// The Referral Document keys use the reference document noun. CofirmReferenceDocument
        /// holds the confirm command.
        /// </summary>
        public string DeleteReferenceDocument
        {
            get { return Translate.GetValue("حذف سند مرجع"); }
        }


        public string CofirmReferenceDocument
        {
            get { return Translate.GetValue("تایید سند مرجع"); }
        }


        public string InsertNewReferenceDocument
        {
            get { return Translate.GetValue("ایجاد سند مرجع جدید"); }
        }

        /// <summary>
        /// The two success sentences for reference documents have no placeholder. The numbered
        /// forms are in Format_ReferenceDocumentWithNumbers_*.
        /// </summary>
        public string InsertReferenceDocumentWasSuccessful
        {
            get { return Translate.GetValue("سند مرجع با موفقیت ثبت شد"); }
        }

        public string DeleteReferenceDocumentWasSuccessful
        {
            get { return Translate.GetValue("سند مرجع با موفقیت حذف شد"); }
        }

        #endregion

        #endregion

        /// <summary>
        /// ForOpeningAccount, ForClosingAccount and ForClosingPermanentAccount are reason phrases
        /// that start with the word for on account of. Each is a full key.
        /// </summary>
        public string ForOpeningAccount
        {
            get { return Translate.GetValue("بابت افتتاحیه حساب"); }
        }

        public string ForClosingAccount
        {
            get { return Translate.GetValue("بابت بستن حساب"); }
        }

        public string ForClosingPermanentAccount
        {
            get { return Translate.GetValue("بابت بستن حساب دائم"); }
        }

        #region DiscountList

        /// <summary>
        /// The DiscountList labels use the verb for create, like the product labels.
        /// </summary>
        public string InsertDiscountList
        {
            get { return Translate.GetValue("ایجاد لیست تخفیف"); }
        }


        public string EditDiscountList
        {
            get { return Translate.GetValue("ویرایش لیست تخفیف"); }
        }


        public string DeleteDiscountList
        {
            get { return Translate.GetValue("حذف لیست تخفیف"); }
        }


        /// <summary>
        /// These success sentences cover the price list and its rename. The discount list success
        /// message follows.
        /// </summary>
        public string InsertPriceListWasSuccessful
        {
            get { return Translate.GetValue("لیست قیمت با موفقیت ثبت شد"); }
        }

        public string RenamePriceListWasSuccessful
        {
            get { return Translate.GetValue("تغییر نام لیست قیمت با موفقیت ثبت شد"); }
        }

        public string InsertDiscountListWasSuccessful
        {
            get { return Translate.GetValue("ثبت لیست تخفیف با موفقیت انجام شد"); }
        }

        #endregion

        #region StoreDocument

        /// <summary>
        /// ConfirmStoreDocument and ReturnOfConfirmStoreDocument confirm warehouse documents or
        /// undo that confirmation. Their success sentences follow below.
        /// </summary>
        public string ConfirmStoreDocument
        {
            get { return Translate.GetValue("تایید اسناد انبار"); }
        }

        public string ReturnOfConfirmStoreDocument
        {
            get { return Translate.GetValue("برگشت از تایید اسناد انبار"); }
        }


        public string ConfirmStoreDocumentWasSuccessful
        {
            get { return Translate.GetValue("اسناد انبار با موفقیت تایید شد"); }
        }

        public string ReturnOfConfirmStoreDocumentWasSuccessful
        {
            get { return Translate.GetValue("اسناد انبار با موفقیت برگشت از تایید شد"); }
        }


        /// <summary>
        /// The key text means pricing warehouse documents in rials. The two success keys below
        /// report pricing and removal of pricing.
        /// </summary>
        public string MakeRialStoreDocument
        {
            get { return Translate.GetValue("ریالی کردن اسناد انبار"); }
        }

        public string MakeRialStoreDocumentWasSuccessful
        {
            get { return Translate.GetValue("اسناد انبار با موفقیت ریالی شد"); }
        }

        public string DeleteRialStoreDocumentWasSuccessful
        {
            get { return Translate.GetValue("اسناد انبار با موفقیت حذف ریالی شد"); }
        }

        /// <summary>
        /// The key text means removing rial pricing of warehouse documents from a date. It ends on
        /// the word for date with no placeholder.
        /// </summary>
        public string DeleteRialStoreDocumentFromDate
        {
            get { return Translate.GetValue("حذف ریالی کردن اسناد انبار از تاریخ"); }
        }
        #endregion

        #region ValueAdded

        /// <summary>
        /// The second ValueAdded region holds the CRUD labels. Their success sentences sit in the
        /// TreasurySummary region below.
        /// </summary>
        public string InsertValueAdded
        {
            get { return Translate.GetValue("ایجاد ارزش افزوده"); }
        }


        public string EditValueAdded
        {
            get { return Translate.GetValue("ویرایش ارزش افزوده"); }
        }


        public string DeleteValueAdded
        {
            get { return Translate.GetValue("حذف ارزش افزوده"); }
        }


        #endregion

        #region TreasurySummary

        /// <summary>
        /// The For* keys here are reason phrases: for discount, for tax, for services, for toll and
        /// for rounding. Each is a full literal that starts with the same word as Behalf.
        /// </summary>
        public string ForDiscount
        {
            get { return Translate.GetValue("بابت تخفیف"); }
        }

        public string ForTax
        {
            get { return Translate.GetValue("بابت مالیات"); }
        }

        public string ForServices
        {
            get { return Translate.GetValue("بابت خدمات"); }
        }

        public string ForToll
        {
            get { return Translate.GetValue("بابت عوارض"); }
        }

        public string ForRound
        {
            get { return Translate.GetValue("بابت رند"); }
        }

        public string InsertValueAddedWasSuccessful
        {
            get { return Translate.GetValue("ارزش افزوده با موفقیت ثبت شد"); }
        }

        public string EditValueAddedWasSuccessful
        {
            get { return Translate.GetValue("ارزش افزوده با موفقیت ویرایش شد"); }
        }

        public string DeleteValueAddedWasSuccessful
        {
            get { return Translate.GetValue("ارزش افزوده با موفقیت حذف شد"); }
        }

        /// <summary>
        /// IssuedFromStoreSystem means issued from the warehouse system. IssuedFromSalarySystem
        /// means issued from the payroll system.
        /// </summary>
        public string IssuedFromStoreSystem
        {
            get { return Translate.GetValue("صادر شده از سیستم انبار"); }
        }


        public string IssuedFromSalarySystem
        {
            get { return Translate.GetValue("صادر شده از سیستم حقوق دستمزد"); }
        }



        /// <summary>
        /// Behalf, From, Number and To are single words with no placeholder. Text built from them
        /// is put together outside this class, and each word is translated on its own.
        /// </summary>
        public string Behalf
        {
            get { return Translate.GetValue("بابت"); }
        }

        public string From
        {
            get { return Translate.GetValue("از"); }
        }

        public string Number
        {
            get { return Translate.GetValue("شماره"); }
        }
        /// <summary>
        /// The key text means Iranian. Normal below means ordinary.
        /// </summary>
        public string Irani
        {
            get { return Translate.GetValue("ایرانی"); }
        }

        public string Normal
        {
            get { return Translate.GetValue("عادی"); }
        }

        public string DeleteTreasuryDocument
        {
            get { return Translate.GetValue("حذف سند خزانه"); }
        }

        /// <summary>
        /// The key text has a double space between the words for receipt and payment. That space is
        /// part of the key.
        /// </summary>
        public string IssuedFromPaymentReceiptSystem
        {
            get { return Translate.GetValue("صادر شده از سیستم دریافت  پرداخت"); }
        }

        /// <summary>
        /// The key text means receiving cash from the account party, though the property name says
        /// To. The following keys cover paying cash to, depositing from, paying from a bank to,
        /// receiving a check from and paying a check to the account party.
        /// </summary>
        public string ReceiveCashToAccount
        {
            get { return Translate.GetValue("دریافت نقد از طرف حساب"); }
        }

        public string PaymentCashToAccount
        {
            get { return Translate.GetValue("پرداخت نقد به طرف حساب"); }
        }

        public string DepositToBankFromAccount
        {
            get { return Translate.GetValue("واریز به بانک از طرف حساب"); }
        }

        public string PaymentFromBankToAccount
        {
            get { return Translate.GetValue("پرداخت از بانک به طرف حساب"); }
        }

        public string ReceivedCheckFromAccount
        {
            get { return Translate.GetValue("دریافت چک از طرف حساب"); }
        }

        public string PaymentCheckToAccount
        {
            get { return Translate.GetValue("پرداخت چک به طرف حساب"); }
        }

        /// <summary>
        /// The key text means due date.
        /// </summary>
        public string DueDate
        {
            get { return Translate.GetValue("تاریخ سررسید"); }
        }

        /// <summary>
        /// ReceivedOtherItems and PaymentOtherItems mean receipts and payments for other items.
        /// </summary>
        public string ReceivedOtherItems
        {
            get { return Translate.GetValue("دریافتی سایر موارد"); }
        }

        public string PaymentOtherItems
        {
            get { return Translate.GetValue("پرداختی سایر موارد"); }
        }

        /// <summary>
        /// The two declaration phrases mean recording a debit notice and recording a credit notice.
        /// </summary>
        public string ForRegisterDebtDeclaration
        {
            get { return Translate.GetValue("بابت ثبت اعلامیه بدهکاری"); }
        }

        public string ForRegisterCreditDeclaration
        {
            get { return Translate.GetValue("بابت ثبت اعلامیه بستانکاری"); }
        }
        /// <summary>
        /// The key text means account party, the noun that the receive and pay phrases above end
        /// with.
        /// </summary>
        public string AccountSide
        {
            get { return Translate.GetValue("طرف حساب"); }
        }
        /// <summary>
        /// The key text means on date or dated. Like other single words here, it has no
        /// placeholder.
        /// </summary>
        public string ToDate
        {
            get { return Translate.GetValue("به تاریخ"); }
        }
        #endregion

        #region TreasuryCardReader
        /// <summary>
        /// The key text means card reader. DefinCardReader and the Format_CardReader_* templates
        /// use the same noun.
        /// </summary>
        public string CardReader
        {
            get { return Translate.GetValue("کارتخوان"); }
        }

        #endregion

        #region Bank

        /// <summary>
        /// The three bank labels use the verbs for create, edit and delete. The Format_Bank_*
        /// templates report the results with the bank's name.
        /// </summary>
        public string IsertBank
        {
            get { return Translate.GetValue("ایجاد بانک"); }
        }

        public string EditBank
        {
            get { return Translate.GetValue("ویرایش بانک"); }
        }


        public string DeleteBank
        {
            get { return Translate.GetValue("حذف بانک"); }
        }

        #endregion

        #region Funder

        /// <summary>
        /// The Funder labels use the petty cash holder noun from Funder. FunderType below adds the
        /// word for type.
        /// </summary>
        public string InsertFunder
        {
            get { return Translate.GetValue("ایجاد تنخواه دار"); }
        }


        public string EditFunder
        {
            get { return Translate.GetValue("ویرایش تنخواه دار"); }
        }


        public string DeleteFunder
        {
            get { return Translate.GetValue("حذف تنخواه دار"); }
        }


        #endregion

        #region FunderType

        public string InsertFunderType
        {
            get { return Translate.GetValue("ایجاد نوع تنخواه دار"); }
        }


        public string EditFunderType
        {
            get { return Translate.GetValue("ویرایش نوع تنخواه دار"); }
        }


        public string DeleteFunderType
        {
            get { return Translate.GetValue("حذف نوع تنخواه دار"); }
        }



        #endregion

        #region FundDocument

        /// <summary>
        /// InsertFundDocument and DeleteFundDocument are the fund document commands.
        /// DeleteAccountFundDocument deletes the related accounting document.
        /// </summary>
        public string InsertFundDocument
        {
            get { return Translate.GetValue("ایجاد سند تنخواه"); }
        }


        public string DeleteFundDocument
        {
            get { return Translate.GetValue("حذف سند تنخواه"); }
        }


        public string ChangeFundDocumentState
        {
            get { return Translate.GetValue("تغییر وضعیت اسناد تنخواه"); }
        }


        public string DeleteAccountFundDocument
        {
            get { return Translate.GetValue("حذف سند حسابداری تنخواه"); }
        }


        /// <summary>
        /// Confirmed and NotConfirmed are a status pair that use the plain-yeh spelling of
        /// confirmed.
        /// </summary>
        public string Confirmed
        {
            get { return Translate.GetValue("تایید شده"); }
        }


        public string NotConfirmed
        {
            get { return Translate.GetValue("تایید نشده"); }
        }




        #endregion

        #region Checkbook

        /// <summary>
        /// The Checkbook labels use the same checkbook noun as DefinCheckBook. The success messages
        /// are in the CheckBook region further down.
        /// </summary>
        public string InsertCheckbook
        {
            get { return Translate.GetValue("ایجاد دسته چک"); }
        }

        public string EditCheckbook
        {
            get { return Translate.GetValue("ویرایش دسته چک"); }
        }

        public string DeleteCheckbook
        {
            get { return Translate.GetValue("حذف دسته چک"); }
        }


        /// <summary>
        /// Issued and NotIssued join their words with no space. IssuedFromBuySellAndWarehouseSystem
        /// writes issued the same way.
        /// </summary>
        public string Issued
        {
            get { return Translate.GetValue("صادرشده"); }
        }

        public string NotIssued
        {
            get { return Translate.GetValue("صادرنشده"); }
        }



        #endregion

        #region CostIncome

        /// <summary>
        /// The key texts write income without the madda over the first letter. Income in the Items
        /// region writes it with the madda, so the spellings are separate keys.
        /// </summary>
        public string InsertCostIncome
        {
            get { return Translate.GetValue("ایجاد درامد هزینه"); }
        }

        public string EditCostIncome
        {
            get { return Translate.GetValue("ویرایش درامد هزینه"); }
        }

        public string DeleteCostIncome
        {
            get { return Translate.GetValue("حذف درامد هزینه"); }
        }


        #endregion


        #region CashDesk

        /// <summary>
        /// The CashDesk labels speak of a treasury cash desk. NewCashDesk's key text means new
        /// treasury document rather than a new cash desk.
        /// </summary>
        public string InsertCashDesk
        {
            get { return Translate.GetValue("ثبت صندوق خزانه"); }
        }

        public string EditCashDesk
        {
            get { return Translate.GetValue("ویرایش صندوق خزانه"); }
        }

        public string DeleteCashDesk
        {
            get { return Translate.GetValue("حذف صندوق خزانه"); }
        }

        public string NewCashDesk
        {
            get { return Translate.GetValue("سند خزانه جدید"); }
        }

        /// <summary>
        /// The key text means fund transfer. The Transfer region's success keys repeat the phrase.
        /// </summary>
        public string CashTransfer
        {
            get { return Translate.GetValue("انتقال وجه"); }
        }

        #endregion


        #region TrsDocument

        /// <summary>
        /// The key text means creating a fund accounting document with serial, and it ends on the
        /// word for serial with no placeholder.
        /// </summary>
        public string InsertAccountFundDocument
        {
            get { return Translate.GetValue("ایجاد سند حسابداری تنخواه سریال"); }
        }

        /// <summary>
        /// RegisterOperationWasSuccessful, EditOperationWasSuccessful and
        /// DeleteOperationWasSuccessful are generic operation-done messages that name no entity.
        /// </summary>
        public string RegisterOperationWasSuccessful
        {
            get { return Translate.GetValue("عملیات ثبت با موفقیت انجام شد"); }
        }

        public string EditOperationWasSuccessful
        {
            get { return Translate.GetValue("عملیات ویرایش با موفقیت انجام شد"); }
        }

        public string DeleteOperationWasSuccessful
        {
            get { return Translate.GetValue("عملیات حذف با موفقیت انجام شد"); }
        }

        /// <summary>
        /// These fund-document success sentences name their document kinds directly and have no
        /// placeholders.
        /// </summary>
        public string DeleteFundDocumentWasSuccessful
        {
            get { return Translate.GetValue("عملیات حذف سند تنخواه با موفقیت انجام شد"); }
        }

        public string DeleteAccountFundDocumentWasSuccessful
        {
            get { return Translate.GetValue("عملیات حذف سند حسابداری تنخواه با موفقیت انجام شد"); }
        }




        public string InsertAccountFundDocumentWasSuccessful
        {
            get { return Translate.GetValue("سند حسابداری تنخواه با موفقیت ثبت شد"); }
        }


        public string InsertFundDocumentWasSuccessful
        {
            get { return Translate.GetValue("سند تنخواه با موفقیت ایجاد شد"); }
        }


        #endregion


        #region CheckBook

        /// <summary>
        /// The CheckBook success sentences start with the word for operation and name the checkbook
        /// noun.
        /// </summary>
        public string InsertCheckbookWasSuccessful
        {
            get { return Translate.GetValue("عملیات ثبت دسته چک با موفقیت انجام شد"); }
        }

        public string EditCheckbookWasSuccessful
        {
            get { return Translate.GetValue("عملیات ویرایش دسته چک با موفقیت انجام شد"); }
        }

        public string DeleteCheckbookWasSuccessful
        {
            get { return Translate.GetValue("عملیات حذف دسته چک با موفقیت انجام شد"); }
        }


        #endregion


        #region Transfer

        /// <summary>
        /// The two transfer keys say the fund transfer succeeded or was edited successfully.
        /// </summary>
        public string CashTransferOperationWasSuccessful
        {
            get { return Translate.GetValue("عملیات انتقال وجه با موفقیت انجام شد"); }
        }

        public string EditCashTransferOperationWasSuccessful
        {
            get { return Translate.GetValue("عملیات انتقال وجه با موفقیت ویرایش شد"); }
        }

        #endregion


        #region Document

        /// <summary>
        /// The key text means changing the state of treasury documents. CheckOperationWasSuccessful
        /// says the check operation succeeded.
        /// </summary>
        public string ChangeStateTrsDocument
        {
            get { return Translate.GetValue("تغییر وضعیت اسناد خزانه"); }
        }

        public string CheckOperationWasSuccessful
        {
            get { return Translate.GetValue("عملیات چک با موفقیت انجام شد"); }
        }


        #endregion

        #region Education

        /// <summary>
        /// The Education keys run from below diploma through diploma, associate, bachelor, master
        /// and doctorate to postdoctoral.
        /// </summary>
        public string NoDiploma
        {
            get { return Translate.GetValue("زیر دیپلم"); }
        }

        public string Diploma
        {
            get { return Translate.GetValue("دیپلم"); }
        }

        public string Associate
        {
            get { return Translate.GetValue("فوق دیپلم"); }
        }

        public string Bachelor
        {
            get { return Translate.GetValue("کارشناس"); }
        }

        public string Master
        {
            get { return Translate.GetValue("کارشناس ارشد"); }
        }

        public string Doctorate
        {
            get { return Translate.GetValue("دکتر"); }
        }

        public string Postdoctoral
        {
            get { return Translate.GetValue("فوق دکتر"); }
        }

        /// <summary>
        /// Have and NotHave mean has and does not have, as a yes or no pair.
        /// </summary>
        public string Have
        {
            get { return Translate.GetValue("دارد"); }
        }

        public string NotHave
        {
            get { return Translate.GetValue("ندارد"); }
        }

        /// <summary>
        /// The contract success keys use the singular word for contract, though the names say
        /// ContractType.
        /// </summary>
        public string InsertContractTypeWasSuccessful
        {
            get { return Translate.GetValue("قرارداد با موفقیت ثبت شد"); }
        }

        public string EditContractTypeWasSuccessful
        {
            get { return Translate.GetValue("قرارداد با موفقیت ویرایش شد"); }
        }

        public string DeleteContractTypeWasSuccessful
        {
            get { return Translate.GetValue("قرارداد با موفقیت حذف شد"); }
        }


        /// <summary>
        /// The key text says the work-performed record was deleted successfully. The same noun
        /// appears in RegisterFunction.
        /// </summary>
        public string DeleteRevenueWasSuccessful
        {
            get { return Translate.GetValue("کارکرد با موفقیت حذف شد"); }
        }


        /// <summary>
        /// The three success keys here and each later Insert/Edit/Delete triple follow one shape:
        /// the entity noun, the word for successfully, then recorded, edited or deleted.
        /// </summary>
        public string InsertContractDetailWasSuccessful
        {
            get { return Translate.GetValue("جزئیات قرارداد با موفقیت ثبت شد"); }
        }

        public string EditContractDetailWasSuccessful
        {
            get { return Translate.GetValue("جزئیات قرارداد با موفقیت ویرایش شد"); }
        }


        public string DeleteContractDetailWasSuccessful
        {
            get { return Translate.GetValue("جزئیات قرارداد با موفقیت حذف شد"); }
        }


        public string InsertInsuranceJobWasSuccessful
        {
            get { return Translate.GetValue("شغل بیمه با موفقیت ثبت شد"); }
        }

        public string EditInsuranceJobWasSuccessful
        {
            get { return Translate.GetValue("شغل بیمه با موفقیت ویرایش شد"); }
        }


        public string DeleteInsuranceJobWasSuccessful
        {
            get { return Translate.GetValue("شغل بیمه با موفقیت حذف شد"); }
        }


        public string InsertEducationWasSuccessful
        {
            get { return Translate.GetValue("تحصیلات با موفقیت ثبت شد"); }
        }

        public string EditEducationWasSuccessful
        {
            get { return Translate.GetValue("تحصیلات با موفقیت ویرایش شد"); }
        }


        public string DeleteEducationWasSuccessful
        {
            get { return Translate.GetValue("تحصیلات با موفقیت حذف شد"); }
        }


        public string InsertWorkshopWasSuccessful
        {
            get { return Translate.GetValue("کارگاه با موفقیت ثبت شد"); }
        }

        public string EditWorkshopWasSuccessful
        {
            get { return Translate.GetValue("کارگاه با موفقیت ویرایش شد"); }
        }


        public string DeleteWorkshopWasSuccessful
        {
            get { return Translate.GetValue("کارگاه با موفقیت حذف شد"); }
        }


        public string InsertCostCenterWasSuccessful
        {
            get { return Translate.GetValue("مرکز هزینه با موفقیت ثبت شد"); }
        }

        public string EditCostCenterWasSuccessful
        {
            get { return Translate.GetValue("مرکز هزینه با موفقیت ویرایش شد"); }
        }


        public string DeleteCostCenterWasSuccessful
        {
            get { return Translate.GetValue("مرکز هزینه با موفقیت حذف شد"); }
        }


        /// <summary>
        /// The personnel success keys use the word for employee.
        /// </summary>
        public string InsertPersonnelWasSuccessful
        {
            get { return Translate.GetValue("کارمند با موفقیت ثبت شد"); }
        }

        public string EditPersonnelWasSuccessful
        {
            get { return Translate.GetValue("کارمند با موفقیت ویرایش شد"); }
        }


        public string DeletePersonnelWasSuccessful
        {
            get { return Translate.GetValue("کارمند با موفقیت حذف شد"); }
        }


        public string InsertOrganizationPositionWasSuccessful
        {
            get { return Translate.GetValue("پست سازمانی با موفقیت ثبت شد"); }
        }

        public string EditOrganizationPositionWasSuccessful
        {
            get { return Translate.GetValue("پست سازمانی با موفقیت ویرایش شد"); }
        }


        public string DeleteOrganizationPositionWasSuccessful
        {
            get { return Translate.GetValue("پست سازمانی با موفقیت حذف شد"); }
        }


        /// <summary>
        /// The ruling success keys use the singular of the noun in PersonnelRules.
        /// </summary>
        public string InsertRulingWasSuccessful
        {
            get { return Translate.GetValue("حکم پرسنل با موفقیت ثبت شد"); }
        }

        public string EditRulingWasSuccessful
        {
            get { return Translate.GetValue("حکم پرسنل با موفقیت ویرایش شد"); }
        }


        public string DeleteRulingWasSuccessful
        {
            get { return Translate.GetValue("حکم پرسنل با موفقیت حذف شد"); }
        }


        public string InsertSalaryFactorWasSuccessful
        {
            get { return Translate.GetValue("عامل حقوق با موفقیت ثبت شد"); }
        }

        public string EditSalaryFactorWasSuccessful
        {
            get { return Translate.GetValue("عامل حقوق با موفقیت ویرایش شد"); }
        }


        public string DeleteSalaryFactorWasSuccessful
        {
            get { return Translate.GetValue("عامل حقوق با موفقیت حذف شد"); }
        }


        /// <summary>
        /// TaxRate and InsurRate keys speak of a tax coefficient and an insurance coefficient.
        /// </summary>
        public string InsertTaxRateWasSuccessful
        {
            get { return Translate.GetValue("ضریب مالیات با موفقیت ثبت شد"); }
        }

        public string EditTaxRateWasSuccessful
        {
            get { return Translate.GetValue("ضریب مالیات با موفقیت ویرایش شد"); }
        }


        public string DeleteTaxRateWasSuccessful
        {
            get { return Translate.GetValue("ضریب مالیات با موفقیت حذف شد"); }
        }


        public string InsertInsurRateWasSuccessful
        {
            get { return Translate.GetValue("ضریب بیمه با موفقیت ثبت شد"); }
        }

        public string EditInsurRateWasSuccessful
        {
            get { return Translate.GetValue("ضریب بیمه با موفقیت ویرایش شد"); }
        }


        public string DeleteInsurRateWasSuccessful
        {
            get { return Translate.GetValue("ضریب بیمه با موفقیت حذف شد"); }
        }


        #endregion




        #region Format AccountGroup

        /// <summary>
        /// These templates hold {0}. For example, string.Format with this value and "Assets" puts
        /// Assets where {0} stands. A translation must keep {0}: string.Format ignores extra
        /// arguments, but a {1} in a translation with only one argument throws FormatException.
        /// </summary>
        public string Format_AccountGroup_InsertSuccessfully
        {
            get { return Translate.GetValue("گروه حساب {0} با موفقیت ثبت شد"); }
        }

        public string Format_AccountGroup_EditSuccessfully
        {
            get { return Translate.GetValue("گروه حساب {0} با موفقیت ویرایش شد"); }
        }

        public string Format_AccountGroup_DeleteSuccessfully
        {
            get { return Translate.GetValue("گروه حساب {0} با موفقیت حذف شد"); }
        }


        #endregion

        #region Format TotalAccount

        /// <summary>
        /// The TotalAccount templates have one {0} placed after the account noun. The MoainAccount
        /// templates below follow the same shape.
        /// </summary>
        public string Format_TotalAccount_InsertSuccessfully
        {
            get { return Translate.GetValue("حساب کل {0} با موفقیت ثبت شد"); }
        }

        public string Format_TotalAccount_EditSuccessfully
        {
            get { return Translate.GetValue("حساب کل {0} با موفقیت ویرایش شد"); }
        }

        public string Format_TotalAccount_DeleteSuccessfully
        {
            get { return Translate.GetValue("حساب کل {0} با موفقیت حذف شد"); }
        }


        #endregion

        #region Format MoainAccount

        public string Format_MoainAccount_InsertSuccessfully
        {
            get { return Translate.GetValue("حساب معین {0} با موفقیت ثبت شد"); }
        }

        public string Format_MoainAccount_EditSuccessfully
        {
            get { return Translate.GetValue("حساب معین {0} با موفقیت ویرایش شد"); }
        }

        public string Format_MoainAccount_DeleteSuccessfully
        {
            get { return Translate.GetValue("حساب معین {0} با موفقیت حذف شد"); }
        }


        #endregion

        #region Format TafsilAccount

        /// <summary>
        /// These templates put {0} after the phrase with identifier and have no word for
        /// successfully.
        /// </summary>
        public string Format_TafsilWithId_Inserted
        {
            get { return Translate.GetValue("تفصیل با شناسه {0} ثبت شد"); }
        }


        public string Format_TafsilWithId_Edited
        {
            get { return Translate.GetValue("تفصیل با شناسه {0} ویرایش شد"); }
        }


        public string Format_TafsilWithId_Deleted
        {
            get { return Translate.GetValue("تفصیل با شناسه {0} حذف شد"); }
        }

        #endregion


        #region Format AccountingDocument

        /// <summary>
        /// The document templates put {0} after the word for number. For example, the value 12
        /// gives the sentence document number 12 was deleted successfully.
        /// </summary>
        public string Format_DocumentNumber_DeleteSuccessfully
        {
            get { return Translate.GetValue("سند شماره {0} با موفقیت حذف شد"); }
        }

        public string Format_DocumentNumber_EditSuccessfully
        {
            get { return Translate.GetValue("سند شماره {0} با موفقیت ویرایش شد"); }
        }


        #endregion

        #region Format ReferralDocument
        /// <summary>
        /// {0} follows the plural numbers phrase, so it takes whatever text is supplied, for
        /// example 12, 13, 14 as one joined string.
        /// </summary>
        public string Format_ReferenceDocumentWithNumbers_ConfirmSuccessfully
        {
            get { return Translate.GetValue("اسناد مرجع به شماره های {0} با موفقیت تایید شد"); }
        }

        public string Format_ReferenceDocumentWithNumbers_ReturnConfirmSuccessfully
        {
            get { return Translate.GetValue("اسناد مرجع به شماره های {0} با موفقیت برگشت از تایید شد"); }
        }

        #endregion

        #region Bank

        /// <summary>
        /// The Bank templates put {0} after the bank noun and report creation, edit or deletion.
        /// </summary>
        public string Format_Bank_InsertSuccessfully
        {
            get { return Translate.GetValue("بانک {0} با موفقیت ایجاد شد"); }
        }


        public string Format_Bank_EditSuccessfully
        {
            get { return Translate.GetValue("بانک {0} با موفقیت ویرایش شد"); }
        }


        public string Format_Bank_DeleteSuccessfully
        {
            get { return Translate.GetValue("بانک {0} با موفقیت حذف شد"); }
        }


        #endregion

        #region CardReader

        /// <summary>
        /// The CardReader templates follow the Bank pattern with the card reader noun.
        /// </summary>
        public string Format_CardReader_InsertSuccessfully
        {
            get { return Translate.GetValue("کارتخوان {0} با موفقیت ایجاد شد"); }
        }

        public string Format_CardReader_EditSuccessfully
        {
            get { return Translate.GetValue("کارتخوان {0} با موفقیت ویرایش شد"); }
        }


        public string Format_CardReader_DeleteSuccessfully
        {
            get { return Translate.GetValue("کارتخوان {0} با موفقیت حذف شد"); }
        }


        #endregion

        #region Treas

        /// <summary>
        /// Two placeholders: {0} is the source and {1} is the destination of a cash transfer.
        /// Formatting with "Desk 1" and "Bank A" reads as moving cash from Desk 1 to Bank A.
        /// </summary>
        public string Format_From_To_BehalfCashTransfer
        {
            get { return Translate.GetValue("بابت انتقال وجه نقد از {0} به {1}"); }
        }

        /// <summary>
        /// {0} follows the word for serial and {1} follows the word for number. Formatting with "A"
        /// and 5 gives a payment summary statement with serial A and number 5.
        /// </summary>
        public string Format_Serial_Number_BehalfPaymentSummaryForm
        {
            get { return Translate.GetValue("بابت پرداخت صورت خلاصه سریال {0} شماره {1}"); }
        }

        /// <summary>
        /// Same placeholder order as the previous template: serial first, then number, for a fund
        /// document.
        /// </summary>
        public string Format_Serial_Number_OfFundDocument
        {
            get { return Translate.GetValue("سند تنخواه سریال {0} شماره {1}"); }
        }


        #endregion

        #region Another

        /// <summary>
        /// The DocumentsWithCodes templates take the list of codes as one {0}. The WithSerials
        /// templates below take serials the same way.
        /// </summary>
        public string Format_DocumentsWithCodes_ConfirmSuccessfully
        {
            get { return Translate.GetValue("اسناد با کدهای {0} با موفقیت تایید شد"); }
        }

        public string Format_DocumentsWithCodes_ReturnConfirmSuccessfully
        {
            get { return Translate.GetValue("اسناد با کدهای {0} با موفقیت برگشت از تایید شد"); }
        }


        public string Format_DocumentsWithSerials_ConfirmSuccessfully
        {
            get { return Translate.GetValue("اسناد به سریال های {0} با موفقیت تایید شد"); }
        }


        public string Format_DocumentsWithSerials_ReturnConfirmSuccessfully
        {
            get { return Translate.GetValue("اسناد به سریال های {0} با موفقیت برگشت از تایید شد"); }
        }


        #endregion

        #region Customer
        /// <summary>
        /// Format_Customer_InsertSuccessfully names the person in {0}. Format_CustomerWithCode_Edit
        /// puts a code in {0} and has no word for successfully.
        /// </summary>
        public string Format_Customer_InsertSuccessfully
        {
            get { return Translate.GetValue("شخص {0} با موفقیت ایجاد شد"); }
        }

        public string Format_CustomerWithCode_Edit
        {
            get { return Translate.GetValue("شخص با کد {0} ویرایش شد"); }
        }

        #endregion

        #region Product

        /// <summary>
        /// The product templates use the goods noun with {0} as a name. The WithId and GroupCode
        /// forms put an identifier or code there instead.
        /// </summary>
        public string Format_Product_InsertSuccessfully
        {
            get { return Translate.GetValue("کالای {0} با موفقیت ایجاد شد"); }
        }

        public string Format_Product_EditSuccessfully
        {
            get { return Translate.GetValue("کالای {0} با موفقیت ویرایش شد"); }
        }

        public string Format_ProductWithId_DeleteSuccessfully
        {
            get { return Translate.GetValue("کالا با شناسه {0} با موفقیت حذف شد"); }
        }

        public string Format_ProductGroupCode_DeleteSuccessfully
        {
            get { return Translate.GetValue("کد گروه کالای {0} با موفقیت حذف شد"); }
        }

        public string Format_ProductGroup_InsertSuccessfully
        {
            get { return Translate.GetValue("گروه کالا {0} با موفقیت ایجاد شد"); }
        }

        public string Format_ProductGroup_EditSuccessfully
        {
            get { return Translate.GetValue("گروه کالا {0} با موفقیت ویرایش شد"); }
        }

        /// <summary>
        /// The Store templates use the warehouse noun with {0} as the warehouse name.
        /// </summary>
        public string Format_Store_InsertSuccessfully
        {
            get { return Translate.GetValue("انبار {0} با موفقیت ثبت شد"); }
        }

        public string Format_Store_EditSuccessfully
        {
            get { return Translate.GetValue("انبار {0} با موفقیت ویرایش شد"); }
        }


        public string Format_Store_DeleteSuccessfully
        {
            get { return Translate.GetValue("انبار {0} با موفقیت حذف شد"); }
        }


        #endregion

        #region Unit

        /// <summary>
        /// The Unit templates put the measurement unit name in {0}.
        /// </summary>
        public string Format_Unit_InsertSuccessfully
        {
            get { return Translate.GetValue("واحد سنجش {0} با موفقیت ایجاد شد"); }
        }

        public string Format_Unit_EditSuccessfully
        {
            get { return Translate.GetValue("واحد سنجش {0} با موفقیت ویرایش شد"); }
        }


        public string Format_Unit_DeleteSuccessfully
        {
            get { return Translate.GetValue("واحد سنجش {0} با موفقیت حذف شد"); }
        }



        #endregion

        #region ShoppingCenter

        /// <summary>
        /// Insert and edit put the center's name in {0}. Delete puts {0} after the word for code.
        /// </summary>
        public string Format_ShoppingCenter_InsertSuccessfully
        {
            get { return Translate.GetValue("مرکز خرید و فروش {0} با موفقیت ایجاد شد"); }
        }

        public string Format_ShoppingCenter_EditSuccessfully
        {
            get { return Translate.GetValue("مرکز خرید و فروش {0} با موفقیت ویرایش شد"); }
        }


        public string Format_ShoppingCenter_DeleteSuccessfully
        {
            get { return Translate.GetValue("مرکز خرید و فروش کد {0} با موفقیت حذف شد"); }
        }

        #endregion

        #region DocumentType

        /// <summary>
        /// Insert and edit put the document type in {0}. Delete puts a code in {0}.
        /// </summary>
        public string Format_DocumentType_InsertSuccessfully
        {
            get { return Translate.GetValue("نوع سند {0} با موفقیت ثبت شد"); }
        }

        public string Format_DocumentType_EditSuccessfully
        {
            get { return Translate.GetValue("نوع سند {0} با موفقیت ویرایش شد"); }
        }


        public string Format_DocumentTypeCode_DeleteSuccessfully
        {
            get { return Translate.GetValue("کد نوع سند {0} با موفقیت حذف شد"); }
        }


        #endregion

        #region DiscountList
        /// <summary>
        /// {0} is the discount list code.
        /// </summary>
        public string Format_DiscountListCode_DeleteSuccessfully
        {
            get { return Translate.GetValue("کد لیست تخفیف {0} با موفقیت حذف شد"); }
        }

        #endregion

        #region Serial

        /// <summary>
        /// {0} comes first in the sentence and {1} follows the word for number. The key ends with a
        /// trailing space that is part of the key.
        /// </summary>
        public string Format_Number_InsertSuccessfully
        {
            get { return Translate.GetValue("{0} شماره {1} با موفقیت حذف شد "); }
        }

        #endregion

        /// <summary>
        /// {0} is the treasury document number, for recording or editing.
        /// </summary>
        public string Format_TreasuryDocumentNumber_RegisterSuccessfully
        {
            get { return Translate.GetValue("سند خزانه به شماره {0} با موفقیت ثبت شد"); }
        }

        public string Format_TreasuryDocumentNumber_EditSuccessfully
        {
            get { return Translate.GetValue("سند خزانه به شماره {0} با موفقیت ویرایش شد"); }
        }

        /// <summary>
        /// {0} names the document kind and {1} its number. Formatting with "receipt" and 8 reads as
        /// document receipt with number 8 was created successfully.
        /// </summary>
        public string Format_Document_WithNumber_InsertSuccessfully
        {
            get { return Translate.GetValue("سند {0} به شماره {1} با موفقیت ایجاد شد"); }
        }

        /// <summary>
        /// The key text uses the word for invoice. {0} names the invoice kind and {1} its number.
        /// </summary>
        public string Format_Factor_WithNumber_EditSuccessfully
        {
            get { return Translate.GetValue("فاکتور {0} به شماره {1} با موفقیت ویرایش شد"); }
        }

        /// <summary>
        /// This template has a double space before the final word for definitive.
        /// Format_DocumentsWithSerials_ReturnDefinitiveSuccessfully is its reverse.
        /// </summary>
        public string Format_DocumentsWithSerials_DefinitiveSuccessfully
        {
            get { return Translate.GetValue("اسناد به سریال های {0} با موفقیت  قطعی شد"); }
        }



        public string Format_DocumentsWithSerials_ReturnDefinitiveSuccessfully
        {
            get { return Translate.GetValue("اسناد به سریال های {0} با موفقیت برگشت از قطعی شد"); }
        }

        /// <summary>
        /// Three placeholders: {0} after the phrase for calculating cost price, {1} after the word
        /// for number, and {2} after a dash. Formatting with "invoice", 7 and "Item" gives for
        /// calculating cost price invoice number 7 - Item.
        /// </summary>
        public string Format_DocumentType_Serial_ProductName_ForCalculatingCostPrice
        {
            get { return Translate.GetValue("بابت محاسبه بهای تمام شده {0} شماره {1} - {2}"); }
        }

        /// <summary>
        /// {0} follows the debit phrase, {1} the document number and {2} the installment number.
        /// Formatting with "X", 15 and 3 gives recording debit X document number 15 installment
        /// number 3.
        /// </summary>
        public string Format_PaymentPartAccArticleDebitSummary
        {
            get { return Translate.GetValue("ثبت بدهکاری {0} شماره سند {1} قسط شماره {2}"); }
        }
        /// <summary>
        /// Format_DebitAccArticleSummary and Format_CreditAccArticleSummary differ only in debit
        /// versus credit. Each takes {0} and then a document number in {1}.
        /// </summary>
        public string Format_DebitAccArticleSummary
        {
            get { return Translate.GetValue("ثبت بدهکاری {0} شماره سند {1}"); }
        }
        public string Format_CreditAccArticleSummary
        {
            get { return Translate.GetValue("ثبت بستانکاری {0} شماره سند {1}"); }
        }

    }
}
