/*
 * Groups the program's fixed code sets as enums nested in one class, plus one static class of long
 * constants, so callers reach them as EnumManager.Name.Member. The types hold no state and no
 * behaviour. Each member's integer value is what gets compared, stored or cast, so the numbers,
 * not the names, are the contract. Several sets repeat a concept with different numbering, so
 * converting between them by casting can change the meaning.
 */
namespace RalroZo.Utils
{
    public class EnumManager
    {
        #region EnumManager constructor

        /// <summary>
        /// Empty instance constructor. The nested types are reached through the class name, so
        /// nothing depends on creating an instance.
        /// </summary>
        public EnumManager()
        {

        }

        #endregion EnumManager constructor

        #region Public Enum's
        /// <summary>
        /// 0 is unnamed, yet it is default(AccDocumentStateCode), so an uninitialised field holds
        /// no defined state and Enum.IsDefined returns false for it.
        /// </summary>
        public enum AccDocumentStateCode
        {
            Note = 1,
            Temp = 2,
            Certain = 3,
            Final = 4
        }

        public enum AccDocumentType
        {
            Normal = 1,
            Openning = 2,
            Closing = 3,
            End = 4
        }

        public enum AccountType
        {
            BANK = 1,
            CASH_DESK = 2,
            CUSTOMER = 3,
            ACCOUNT = 4
        }

        /// <summary>
        /// None is 0, so a zero-initialised field of this type reads as None.
        /// </summary>
        public enum AccRemainedState
        {
            None = 0,
            Debit = 1,
            Credit = 2
        }

        /// <summary>
        /// Shares names with Depth but not numbers. Project is 6 here and 5 in Depth, and level 5
        /// is Hazine here while Depth uses 6 for MarkazHazine, so a direct cast from one type to
        /// the other shifts the level.
        /// </summary>
        public enum AccountingLevels
        {
            Group = 1,
            Kol = 2,
            Moain = 3,
            Tafsil = 4,
            Hazine = 5,
            Project = 6
        }

        public enum ControlType
        {
            Text = 1,
            Date = 2,
            DateM = 3,
            TimeHHMM = 4,
            Combo = 5,
            CheckBox = 6,
            ComboText = 7
        }

        public enum CostIncome
        {
            Cost = 1,
            Income = 2
        }

        /// <summary>
        /// Starts at 2, so casting 0 or 1 yields an unnamed member.
        /// </summary>
        public enum DbChangeState
        {
            Revocate = 2,
            ReturnRevocate = 3
        }

        /// <summary>
        /// None is -1, not 0, so default(CustomerType) is the unnamed value 0 rather than None.
        /// </summary>
        public enum CustomerType
        {
            None = -1,
            Marketer = 1,
            Personnel = 2,
            Supplier = 3,
            Customer = 4
        }

        public enum DebitType
        {
            Part = 1,
            Debit = 2,
            Numeric = 3,
            Masked = 4
        }

        public enum DemoType
        {
            acc = 0,
            com = 1,
            shop = 2
        }

        public enum DeviceType
        {
            None = 0,
            Web = 1,
            Mobile = 2,
            Api = 3
        }

        public enum DiscountType
        {
            Percent = 1,
            Amount = 2
        }

        /// <summary>
        /// Value 2 is skipped, so casting 2 gives an undefined member.
        /// </summary>
        public enum DocumentMode
        {
            None = 0,
            Sale = 1,
            Shop = 3,
            SaleStore = 4,
            StoreIn = 5,
            StoreOut = 6,
            StoreOpening = 7,
            StoreClosing = 8,
            SaleStoreNoShop = 9
        }

        public enum DocumentTypeState
        {
            Sale = 1,
            Store = 2
        }

        /// <summary>
        /// Same names and values as AccDocumentStateCode, so a cast between the two keeps its
        /// meaning.
        /// </summary>
        public enum DocumentStateType
        {
            Note = 1,
            Temp = 2,
            Certain = 3,
            Final = 4
        }

        /// <summary>
        /// Declared out of numeric order and sparse, so range checks over 1..n do not match the
        /// members. Enum.GetValues returns them sorted by value, e.g. AddedConflictStore (4) before
        /// StoreClosing (6).
        /// </summary>
        public enum DocumentTypeParentCode
        {
            Sale = 1,
            Purchase = 2,
            PreInvoice = 20,
            ReturnSale = 10,
            ReturnPurchase = 13,
            StoreOpening = 8,
            StoreClosing = 6,
            TransferOutStore = 15,
            ReducedConflictStore = 18,
            AddedConflictStore = 4
        }

        /// <summary>
        /// Base is 0 and is therefore the default value of this type.
        /// </summary>
        public enum Depth
        {
            Base = 0,
            Group = 1,
            Kol = 2,
            Moain = 3,
            Tafsil = 4,
            Project = 5,
            MarkazHazine = 6
        }

        public enum HelpType
        {
            help = 80,
            faq = 81,
            knowledge = 82,
        }

        /// <summary>
        /// Sparse values. Casting any other int still compiles and yields an unnamed member.
        /// </summary>
        public enum LockName
        {
            OnlineUser = 383,
            Trade = 392,
            CurrencySystem = 411,
        }

        public enum MarriedState
        {
            Single = 1,
            Married = 2
        }

        public enum OperationMode
        {
            Insert = 1,
            Update = 2,
            Delete = 3
        }

        /// <summary>
        /// VerticalA4 is 0, so an unset PaperType means VerticalA4.
        /// </summary>
        public enum PaperType
        {
            VerticalA4 = 0,
            HorizontalA4 = 1,
            VerticalA5 = 2,
            HorizontalA5 = 3,
            Label = 4,
            Label2 = 5,
            Label3 = 6
        }

        public enum PaymentPartDurationType
        {
            Month = 1,
            Day = 2
        }

        public enum PaymentPartRemainType
        {
            First = 1,
            Last = 2
        }

        public enum PlatformType
        {
            web = 85,
            windows = 86,
            android = 141,
        }

        public enum ReportType
        {
            SaleBrowsing = 1,
            StoreBrowsing = 2,
            AccBrowsing = 3,
            SteppingBrowsing = 4,
            SteppingBrowsingTafsil = 5,
            SteppingBrowsingDocument = 6,
            SteppingBrowsingArtikles = 7,
            ListSaleDetails = 8,
            ListStoreDetails = 9,
            PrintBarcode = 10
        }

        public enum ReferenceDocDateType
        {
            FirstDoc = 0,
            LastDoc = 1,
            ManualDate = 2
        }

        public enum ReferenceDocSaveType
        {
            AllInOne = 1,
            OneInDay = 2,
            OneInMonth = 3
        }

        public enum SalaryFactorType
        {
            Rule = 1,
            Functional = 2,
            Legal = 3
        }

        public enum SaleLevels
        {
            SanadType = 0,
            Kala = 1,
            GroupKala = 2,
            Account = 3,
            BazarYab = 4,
            Anbar = 5,
            Year = 6,
            Account2 = 7,
            SaleCenter = 8,
            Part = 9
        }

        /// <summary>
        /// SaleSystem and SaleSystemParent number the same names differently. Shop is 2 here and 3
        /// there, and POS is 4 here and 2 there, so convert between them by name, not by cast.
        /// </summary>
        public enum SaleSystem
        {
            Trade = 1,
            Shop = 2,
            Factor = 3,
            POS = 4
        }

        public enum SaleSystemParent
        {
            Trade = 1,
            POS = 2,
            Shop = 3
        }

        /// <summary>
        /// SaleBuy is 0 and is therefore default(ShoppingCenterState), while None is -1. A
        /// zero-initialised field reads as SaleBuy, not None.
        /// </summary>
        public enum ShoppingCenterState
        {
            Buy = 1,
            Sale = 2,
            SaleBuy = 0,
            None = -1
        }

        /// <summary>
        /// In is 1 and Out is -1, so the cast value carries a sign. StoreMode uses the same pair.
        /// </summary>
        public enum StateInOut
        {
            In = 1,
            Out = -1
        }

        public enum StoreCreditType
        {
            All = 0,
            NotAllProduct = 1,
            AllProduct = 2
        }

        public enum StoreLevels
        {
            Anbar = 0,
            Kala = 1,
            SanadType = 2,
            Account = 3,
            GroupKala = 4,
            Property = 5,
            Tracking = 6,
            Account2 = 7
        }

        public enum StoreMode
        {
            In = 1,
            Out = -1
        }

        public enum StoreRialBrowsingLevel
        {
            Product = 0,
            Store = 1,
            Document = 2
        }

        public enum StoreType
        {
            Normal = 1,
            Shop = 2
        }

        public enum SystemName
        {
            THS_SanadWeb = 1,
            TAn_SanadWeb = 2
        }

        /// <summary>
        /// Declared out of numeric order, with None at -1 and the rest at 20–22. 0 is unnamed and
        /// is the default.
        /// </summary>
        public enum TafsilLevelEnum
        {
            None = -1,
            Tafsil = 21,
            CostCenter = 20,
            Project = 22
        }

        /// <summary>
        /// Holds two groups in one type: transfer directions 1–4 and payment-row kinds 0–4. PosPay
        /// equals TreasuryToTreasury (1), Cheque equals TreasuryToBank (2), and so on, so these
        /// members compare equal. ToString or Enum.GetName for such a value returns one of the two
        /// names, and which one is not specified.
        /// </summary>
        public enum TransferType
        {
            None = -1,
            TreasuryToTreasury = 1,
            TreasuryToBank = 2,
            BankToBank = 3,
            BankToTreasury = 4,
            // نوع ردیف پرداخت (TrsType)
            Cash = 0,
            PosPay = 1,
            Cheque = 2,
            DocExpense = 3,
            DocCustomerDiscount = 4
        }

        /// <summary>
        /// Numbering jumps from 11 to 20, so 12–19 are unnamed.
        /// </summary>
        public enum TrsOperationType
        {
            Receive = 1,
            Payment = 2,
            ChequeToBankDirect = 3,
            ChequeToBankTransfer = 4,
            ChequeDuringCashDeclaration = 5,
            ChequeToCashDeskBack = 6,
            ChequeToCustomer = 7,
            ChequeToOwner = 8,
            Transfer = 9,
            ChequeToCashDeskDirect = 10,
            ChequeCost = 11,
            PaymentChequeCashDeclaration = 20,
            PaymentChequeCanceled = 21
        }
        /// <summary>
        /// Single member at 1, so the default value 0 is unnamed.
        /// </summary>
        public enum ArticleMode
        {
            Multiple = 1
        }

        /// <summary>
        /// کد نوع دریافت در GetPaymentType
        /// </summary>
        public enum PaymentType
        {
            /// <summary>
            /// Debt is 0 and so is the default value of this type.
            /// </summary>
            Debt = 0,
            ReceiveCash = 1,
            ReceivedCheck = 2
        }

        /// <summary>
        /// نوع ردیف خزانه (Trs_Type): 0 نقد، 1 بانک، 2 چک
        /// </summary>
        public static class TrsType
        {
            /// <summary>
            /// Declared as long constants rather than an enum, so they compare with long values
            /// without casts. Being const, they are copied into calling assemblies at compile time,
            /// so changing a value requires rebuilding the callers. Values 0–2 line up with
            /// TransferType Cash, PosPay and Cheque, but 3 and 4 name different things there.
            /// </summary>
            public const long Cash = 0;
            public const long BankPay = 1;
            public const long Cheque = 2;
            public const long CostIncomeDeclaration = 3;
            public const long Creditor = 4;
            public const long WarrantyDeclaration = 5;
            public const long OtherItems = 6;
        }

        /// <summary>
        /// بانک های فایل دیسکت حقوق
        /// </summary>
        public enum BankCode
        {
            /// <summary>
            /// Numbered from 1, so the default value 0 is unnamed.
            /// </summary>
            Mellat = 1,
            Pasargad = 2,
            ShahreKord = 3
        }
        #endregion Public Enum's
    }
}
