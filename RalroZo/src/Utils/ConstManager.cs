/*
 * Gathers the program's fixed codes, key strings, lookup lists and file-system locations in one
 * place. The path properties combine a ContextManager root folder with the LockSerial of the login
 * read through LoginInfo, and they create any missing folder or seed file on every read, so each
 * read has a disk side effect. The list methods build a new list on each call and take their
 * labels from TextManager.GetInstance() at that moment. The static fields SystemId and
 * TaxCustomerType are built once and shared by all callers. SqlErrorList and
 * SqlTranslatedErrorList hold equal-length lists of message templates.
 */
using System.Collections.Generic;
using System.IO;
using RalroZo.Models;
using ObvoMex.Utils;
using Utils;

namespace RalroZo.Utils
{
    /// <summary>
    /// Every member is const or static and there is no instance state. The class is not declared
    /// static, though, so creating an instance compiles but gives access to nothing.
    /// </summary>
    public class ConstManager
    {
        /// <summary>
        /// This is one list instance shared by every caller for the life of the process, so an Add
        /// or Remove on it changes what all later readers see. The entries run 417, 416, 418, so
        /// the list is not sorted by code.
        /// </summary>
        public static List<CodeNameViewModel> SystemId = new() {
            new CodeNameViewModel(){ Code=417,Name="AccountingApi"},
            new CodeNameViewModel(){ Code=416,Name="SaleApi"},
            new CodeNameViewModel(){ Code=418,Name="TreasuryApi"}
        };

        /// <summary>
        /// These match the codes 3 and 4 that PosTypeList gives its TCP entries, so a code chosen
        /// from PosTypeList can be compared directly with these constants.
        /// </summary>
        public const int MellatPosTypeTcp = 3;
        public const int IranKishPosTypeTcp = 4;
        public const string CpuServerAddress139 = "0FABFBFF000306F2";

        /// <summary>
        /// These hold the same values, 1 and 2, as DocumentTypeSale and DocumentTypeStore further
        /// down.
        /// </summary>
        public const int SanadTypeSale = 1;
        public const int SanadTypeStore = 2;

        public const string VersionInfo = "2022.07.24.1";
        /// <summary>
        /// This module code and the ones below it, HasBranch included, are strings rather than
        /// ints. Comparing them with a numeric id therefore needs a conversion first, unlike
        /// AccessIdMultiStore at the end of the class, which is an int.
        /// </summary>
        public const string AndroidModule = "403";

        public const string EShopModule = "421";
        public const string ServiceModule = "415";
        public const string POSModule = "425";
        public const string ShopModule = "374";
        public const string TradeModule = "392";

        public const string ShopAndroidModule19 = "422";

        public const string ShopWebModule = "420";

        public const string HasBranch = "412";

        /// <summary>
        /// Reads TokenManager&lt;TGn_LoginInfo&gt;.LoginInfo on every access without caching it, so
        /// the value follows whatever login TokenManager holds at that moment. Every
        /// LockSerial-based path and the language-dependent key in ConfigKeyByUser come through
        /// here, and each uses ?. because this can be null.
        /// </summary>
        public static TGn_LoginInfo LoginInfo
        {
            get
            {
                var result = TokenManager<TGn_LoginInfo>.LoginInfo;
                return result;
            }
        }

        /// <summary>
        /// Each read checks for the folder under ContextManager.WebRootPath and creates it if it is
        /// absent, so the path returned exists at that moment. CreateDirectory also builds any
        /// missing parent folders.
        /// </summary>
        public static string AttachmentFolderPhysicallyAddress
        {
            get
            {
                string attachmentFolderPhysicallyAddress =
                    Path.Combine(ContextManager.WebRootPath, "temp_attachment");

                if (!Directory.Exists(attachmentFolderPhysicallyAddress))
                {
                    Directory.CreateDirectory(attachmentFolderPhysicallyAddress);
                }

                return attachmentFolderPhysicallyAddress;
            }
        }

        /// <summary>
        /// Uses the same check-and-create pattern two levels below WebRootPath (App_Data, then
        /// Backup). A single CreateDirectory call creates both levels when neither exists.
        /// </summary>
        public static string BackupFolderPhysicallyAddress
        {
            get
            {
                string path =
                    Path.Combine(ContextManager.WebRootPath, "App_Data", "Backup");

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                return path;
            }
        }


        /// <summary>
        /// This is the forward-slash relative form of the folder that
        /// ProductImageFolderPhysicallyAddress builds under WebRootPath. With no login, or a null
        /// LockSerial, C# concatenates null as empty text, so the result is
        /// "CompanyImage/ProductImage/" with nothing after the slash.
        /// </summary>
        public static string ProductImageFolderPath => "CompanyImage/ProductImage/" + LoginInfo?.LockSerial;

        public static string ProductImageFolderPhysicallyAddress
        {
            get
            {
                // Path.Combine throws ArgumentNullException when any segment is null. Reading this
                // with no login, or with a login whose LockSerial is null, therefore throws
                // instead of returning the shared ProductImage folder.
                string productImageFolderPhysicallyAddress =
                    Path.Combine(ContextManager.WebRootPath, "CompanyImage", "ProductImage",
                        LoginInfo?.LockSerial);
                if (!Directory.Exists(productImageFolderPhysicallyAddress))
                {
                    Directory.CreateDirectory(productImageFolderPhysicallyAddress);
                }

                return productImageFolderPhysicallyAddress;
            }
        }

        /// <summary>
        /// Returns the path of a per-LockSerial text file rather than a folder, and ensures both
        /// the file's folder and the file itself exist before returning.
        /// </summary>
        public static string PickingColumn
        {
            get
            {
                // LockSerial is joined to ".txt" before Path.Combine sees it, so a null LockSerial
                // does not throw here. It gives a file named just ".txt" that every login without
                // a LockSerial shares.
                string pickingColumn =
                    Path.Combine(ContextManager.WebRootPath, "App_Data", "PickingColumn",
                        LoginInfo?.LockSerial + ".txt");

                var fi = new FileInfo(pickingColumn);
                // DirectoryInfo.Create does nothing when the folder already exists, so it can run
                // on every read without a separate existence check.
                fi.Directory.Create();
                // The empty file is written only when none exists, so content already in the file
                // is not overwritten by this getter.
                if (!File.Exists(pickingColumn))
                    File.WriteAllText(pickingColumn, "");
                return pickingColumn;
            }
        }

        /// <summary>
        /// Relative form of PersonImageFolderPhysicallyAddress. With a null LockSerial it ends in a
        /// bare slash, as ProductImageFolderPath does.
        /// </summary>
        public static string PersonImageFolderPath => "CompanyImage/PersonImage/" + LoginInfo?.LockSerial;

        public static string PersonImageFolderPhysicallyAddress
        {
            get
            {
                // Uses the same per-LockSerial check-and-create as the product image folder, under
                // CompanyImage/PersonImage. A null LockSerial makes Path.Combine throw.
                string productImageFolderPhysicallyAddress =
                    Path.Combine(ContextManager.WebRootPath, "CompanyImage", "PersonImage", LoginInfo?.LockSerial);

                if (!Directory.Exists(productImageFolderPhysicallyAddress))
                {
                    Directory.CreateDirectory(productImageFolderPhysicallyAddress);
                }

                return productImageFolderPhysicallyAddress;
            }
        }

        /// <summary>
        /// Relative form of UserImageFolderPhysicallyAddress, built from the same segments with
        /// forward slashes.
        /// </summary>
        public static string UserImageFolderPath => "CompanyImage/UserImage/" + LoginInfo?.LockSerial;

        public static string UserImageFolderPhysicallyAddress
        {
            get
            {
                // Covers CompanyImage/UserImage per LockSerial and follows the same
                // create-if-missing and null-throws rules as the other image folders.
                string productImageFolderPhysicallyAddress =
                    Path.Combine(ContextManager.WebRootPath, "CompanyImage", "UserImage", LoginInfo?.LockSerial);

                if (!Directory.Exists(productImageFolderPhysicallyAddress))
                {
                    Directory.CreateDirectory(productImageFolderPhysicallyAddress);
                }

                return productImageFolderPhysicallyAddress;
            }
        }

        /// <summary>
        /// Relative form of UserSignFolderPhysicallyAddress, built from the same segments with
        /// forward slashes.
        /// </summary>
        public static string UserSignFolderPath => "CompanyImage/UserSign/" + LoginInfo?.LockSerial;

        public static string UserSignFolderPhysicallyAddress
        {
            get
            {
                // Covers CompanyImage/UserSign per LockSerial and follows the same
                // create-if-missing and null-throws rules as the other image folders.
                string productImageFolderPhysicallyAddress =
                    Path.Combine(ContextManager.WebRootPath, "CompanyImage", "UserSign", LoginInfo?.LockSerial);

                if (!Directory.Exists(productImageFolderPhysicallyAddress))
                {
                    Directory.CreateDirectory(productImageFolderPhysicallyAddress);
                }

                return productImageFolderPhysicallyAddress;
            }
        }

        /// <summary>
        /// Unlike the image folders, this path is rooted at ContextManager.ContentRootPath rather
        /// than WebRootPath. Otherwise it behaves like PickingColumn: it creates an empty
        /// per-LockSerial .txt file if none exists, and a null LockSerial gives a file named
        /// ".txt".
        /// </summary>
        public static string ProductGroupFilePhysicallyAddress
        {
            get
            {
                string productGroupFilePhysicallyAddress =
                    Path.Combine(ContextManager.ContentRootPath, "App_Data", "ProductGroup",
                        LoginInfo?.LockSerial + ".txt");
                var fi = new FileInfo(productGroupFilePhysicallyAddress);
                fi.Directory.Create();
                if (!File.Exists(productGroupFilePhysicallyAddress))
                    File.WriteAllText(productGroupFilePhysicallyAddress, "");
                return productGroupFilePhysicallyAddress;
            }
        }


        /// <summary>
        /// Points to one log file for the whole application, not one per login, so it resolves even
        /// with nobody signed in.
        /// </summary>
        public static string ErrorLogFilePhysicallyAddress
        {
            get
            {
                string errorLogFilePhysicallyAddress =
                    Path.Combine(ContextManager.WebRootPath, "error_log", "ErrorLog", "log.xml");
                FileInfo fi = new FileInfo(errorLogFilePhysicallyAddress);
                fi.Directory.Create();

                // A new file is seeded with an XML declaration and an empty root element. From its
                // first creation it is therefore a well-formed XML document, not an empty file
                // that an XML parser would reject.
                if (!File.Exists(errorLogFilePhysicallyAddress))
                {
                    string firstLine = "<?xml version=\"1.0\" encoding=\"utf-8\"?><root></root>";
                    File.WriteAllText(errorLogFilePhysicallyAddress, firstLine);
                }

                return errorLogFilePhysicallyAddress;
            }
        }

        /// <summary>
        /// This path is rooted at ContentRootPath like the product group file and seeded with an
        /// empty XML root like the error log. Because of the ?? fallback, with no login the file is
        /// App_Data/BlockUser/LockSerial.xml; with a LockSerial of "A1" it is
        /// App_Data/BlockUser/A1.xml.
        /// </summary>
        public static string BlockUserFilePhysicallyAddress
        {
            get
            {
                string errorLogFilePhysicallyAddress =
                    Path.Combine(ContextManager.ContentRootPath, "App_Data", "BlockUser",
                        (LoginInfo?.LockSerial ?? "LockSerial") + ".xml");

                FileInfo fi = new FileInfo(errorLogFilePhysicallyAddress);
                fi.Directory.Create();

                if (!File.Exists(errorLogFilePhysicallyAddress))
                {
                    string firstLine = "<?xml version=\"1.0\" encoding=\"utf-8\"?><root></root>";
                    File.WriteAllText(errorLogFilePhysicallyAddress, firstLine);
                }

                return errorLogFilePhysicallyAddress;
            }
        }

        /// <summary>
        /// Despite its name, this returns a folder, not a file. It sits in temp_attachment, the
        /// folder AttachmentFolderPhysicallyAddress uses, under a TTMS subfolder with a
        /// per-LockSerial folder below that, and a null LockSerial makes Path.Combine throw.
        /// </summary>
        public static string TaxDiskFilePhysicallyAddress
        {
            get
            {
                string productImageFolderPhysicallyAddress =
                    Path.Combine(ContextManager.WebRootPath, "temp_attachment", "TTMS", LoginInfo?.LockSerial);

                if (!Directory.Exists(productImageFolderPhysicallyAddress))
                {
                    Directory.CreateDirectory(productImageFolderPhysicallyAddress);
                }

                return productImageFolderPhysicallyAddress;
            }
        }

        /// <summary>
        /// Same shape as the TTMS folder, but with a DSK subfolder of temp_attachment. It is
        /// created on read if missing.
        /// </summary>
        public static string InsuranceDiskFilePhysicallyAddress
        {
            get
            {
                string productImageFolderPhysicallyAddress =
                    Path.Combine(ContextManager.WebRootPath, "temp_attachment", "DSK", LoginInfo?.LockSerial);

                if (!Directory.Exists(productImageFolderPhysicallyAddress))
                {
                    Directory.CreateDirectory(productImageFolderPhysicallyAddress);
                }

                return productImageFolderPhysicallyAddress;
            }
        }

        /// <summary>
        /// Same shape again, with a Bank subfolder of temp_attachment. As with the other
        /// per-LockSerial folders, there is no fallback for a missing login.
        /// </summary>
        public static string BankDiskFilePhysicallyAddress
        {
            get
            {
                string productImageFolderPhysicallyAddress =
                    Path.Combine(ContextManager.WebRootPath, "temp_attachment", "Bank", LoginInfo?.LockSerial);

                if (!Directory.Exists(productImageFolderPhysicallyAddress))
                {
                    Directory.CreateDirectory(productImageFolderPhysicallyAddress);
                }

                return productImageFolderPhysicallyAddress;
            }
        }


        /// <summary>
        /// These are seventeen distinct string identifiers. A value does not always echo its member
        /// name: Sh_Sys_ForushId holds "Sale" and Sh_SysHoghughId holds "Hogug". Match stored text
        /// against the value, not against the member name.
        /// </summary>
        public const string Sh_Sys_HesabId = "Hesab";
        public const string Sh_Sys_TrsId = "Trs";
        public const string Sh_Sys_AnbarId = "Anbar";
        public const string Sh_Sys_AmvalId = "Amval";
        public const string Sh_Sys_ForushId = "Sale";
        public const string Sh_Sys_ServiceId = "Service";
        public const string Sh_Sys_TadarokatId = "Tadarokat";
        public const string Sh_Sys_ExtTadarokatId = "ExtTadarokat";
        public const string Sh_Sys_AmuzeshId = "Amuzesh";
        public const string Sh_Sys_CrmId = "Crm";
        public const string Sh_Sys_EdariId = "Edari";
        public const string Sh_Sys_GeneralId = "General";
        public const string Sh_SysHoghughId = "Hogug";
        public const string Sh_Sys_TolidId = "Tolid";
        public const string Sh_Sys_3dHesab = "Hesab3D";
        public const string Sh_Sys_Vm = "Vm";
        public const string Sh_Sys_AmlakId = "Amlak";


        /// <summary>
        /// TrsNagh through TrsCheckinoutFromHesab take the values 0 to 6 in the order they are
        /// declared.
        /// </summary>
        public const int TrsNagh = 0;
        public const int TrsVarizBardashBank = 1;
        public const int TrsCheckinoutFromTh = 2;
        public const int TrsSayer = 3;
        public const int TrsHazineh_Daramad = 4;
        public const int TrsEnteghal = 5;
        public const int TrsCheckinoutFromHesab = 6;
        public const int TrsDebit = 5;

        /// <summary>
        /// These start at 1, so an int left at its default of 0 matches neither of them.
        /// </summary>
        public const int IsReceive = 1;
        public const int IsPay = 2;


        /// <summary>
        /// This constant also appears inside ConfigKeyByUser. Changing its value changes both the
        /// standalone key and that list entry together.
        /// </summary>
        public const string PrintAfterSaveTrs = "PrintAfterSaveTrs";


        public const int DocumentTypeSale = 1;
        public const int DocumentTypeStore = 2;

        /// <summary>
        /// Builds a new list on each call. Labels come from TextManager.GetInstance() at call time,
        /// and codes come from EnumManager.AccDocumentStateCode through ToInt, so changing an enum
        /// value changes the code here with no edit to this method. The order is Note, Temp,
        /// Certain, Final.
        /// </summary>
        public static List<CodeNameViewModel> AccDocumentStateList()
        {
            var result = new List<CodeNameViewModel>()
            {
                new CodeNameViewModel()
                    {Name = TextManager.GetInstance().Note, Code = EnumManager.AccDocumentStateCode.Note.ToInt()},
                new CodeNameViewModel()
                {
                    Name = TextManager.GetInstance().Temporary,
                    Code = EnumManager.AccDocumentStateCode.Temp.ToInt()
                },
                new CodeNameViewModel()
                {
                    Name = TextManager.GetInstance().Definitive,
                    Code = EnumManager.AccDocumentStateCode.Certain.ToInt()
                },
                new CodeNameViewModel()
                    {Name = TextManager.GetInstance().Finalize, Code = EnumManager.AccDocumentStateCode.Final.ToInt()}
            };

            return result;
        }

        /// <summary>
        /// Unlike AccDocumentStateList, the codes here are literals 1 to 4 rather than enum values.
        /// Any stored code compared with them has to be kept in step with these numbers by hand.
        /// </summary>
        public static List<CodeNameViewModel> AccDocumentTypeList()
        {
            var result = new List<CodeNameViewModel>()
            {
                new CodeNameViewModel() {Name = TextManager.GetInstance().NormalDocument, Code = 1},
                new CodeNameViewModel() {Name = TextManager.GetInstance().OpeningDocument, Code = 2},
                new CodeNameViewModel() {Name = TextManager.GetInstance().ClosingAccountsDocument, Code = 3},
                new CodeNameViewModel()
                {
                    Name = TextManager.GetInstance().ClosingDocument,
                    Code = 4
                }
            };

            return result;
        }

        /// <summary>
        /// The first entry is a placeholder with Name "A", Code 0 and no GhId. Each of the five
        /// entries after it has IsSaleDocument set to true, the purchase entries included. Each of
        /// those five also has a GhId that equals the Name of an entry in SaleDocumentType, so the
        /// two lists can be matched by that string.
        /// </summary>
        public static List<DocumentTypeAccessModel> DocumentTypeParentList()
        {
            var result = new List<DocumentTypeAccessModel>()
            {
                new DocumentTypeAccessModel() {Name = "A", Code = 0},
                new DocumentTypeAccessModel()
                {
                    Name = TextManager.GetInstance().SaleInvoice,
                    Code = EnumManager.DocumentTypeParentCode.Sale.ToInt(),
                    GhId = "N_Web_Forosh",
                    IsSaleDocument = true
                },
                new DocumentTypeAccessModel()
                {
                    Name = TextManager.GetInstance().BuyInvoice,
                    Code = EnumManager.DocumentTypeParentCode.Purchase.ToInt(),
                    GhId = "N_Web_Kharid",
                    IsSaleDocument = true
                },
                new DocumentTypeAccessModel()
                {
                    Name = TextManager.GetInstance().ReturnFromSale,
                    Code = EnumManager.DocumentTypeParentCode.ReturnSale.ToInt(),
                    GhId = "N_Web_Marji_Frosh",
                    IsSaleDocument = true
                },
                new DocumentTypeAccessModel()
                {
                    Name = TextManager.GetInstance().ReturnFromBuy,
                    Code = EnumManager.DocumentTypeParentCode.ReturnPurchase.ToInt(),
                    GhId = "N_Web_Marjo_Kharid",
                    IsSaleDocument = true
                },
                new DocumentTypeAccessModel()
                {
                    Name = TextManager.GetInstance().Pre_Invoice,
                    Code = EnumManager.DocumentTypeParentCode.PreInvoice.ToInt(),
                    GhId = "N_Web_PishFactor",
                    IsSaleDocument = true
                },
            };

            return result;
        }

        /// <summary>
        /// All nine names are different, but the codes repeat: PreInvoice, Sale, ReturnSale and
        /// ReturnPurchase each appear twice and Purchase appears once. A search by Code can
        /// therefore match two entries, while a search by Name matches one. The last five names are
        /// the GhId values from DocumentTypeParentList.
        /// </summary>
        public static List<CodeNameModel> SaleDocumentType()
        {
            var result = new List<CodeNameModel>()
            {
                new CodeNameModel()
                {
                    Name = "N_Web_Pishinvoicing",
                    Code = EnumManager.DocumentTypeParentCode.PreInvoice.ToInt(),
                },
                new CodeNameModel()
                    {Name = "N_Web_Invoicing", Code = EnumManager.DocumentTypeParentCode.Sale.ToInt()},
                new CodeNameModel()
                    {Name = "N_Web_marjoFo", Code = EnumManager.DocumentTypeParentCode.ReturnSale.ToInt()},
                new CodeNameModel()
                {
                    Name = "N_Web_marjoKh",
                    Code = EnumManager.DocumentTypeParentCode.ReturnPurchase.ToInt()
                },
                new CodeNameModel()
                    {Name = "N_Web_Forosh", Code = EnumManager.DocumentTypeParentCode.Sale.ToInt()},
                new CodeNameModel()
                    {Name = "N_Web_Kharid", Code = EnumManager.DocumentTypeParentCode.Purchase.ToInt()},
                new CodeNameModel()
                {
                    Name = "N_Web_Marji_Frosh",
                    Code = EnumManager.DocumentTypeParentCode.ReturnSale.ToInt()
                },
                new CodeNameModel()
                {
                    Name = "N_Web_Marjo_Kharid",
                    Code = EnumManager.DocumentTypeParentCode.ReturnPurchase.ToInt()
                },
                new CodeNameModel()
                {
                    Name = "N_Web_PishFactor",
                    Code = EnumManager.DocumentTypeParentCode.PreInvoice.ToInt()
                },
            };

            return result;
        }

        /// <summary>
        /// Builds a new list of three literal codes, 1 to 3, each labelled from TextManager on that
        /// call.
        /// </summary>
        public static List<CodeNameViewModel> TaxType()
        {
            var result = new List<CodeNameViewModel>()
            {
                new CodeNameViewModel() {Name = TextManager.GetInstance().WithoutAddedValue, Code = 1},
                new CodeNameViewModel() {Name = TextManager.GetInstance().HasAddedValue, Code = 2},
                new CodeNameViewModel()
                {
                    Name = TextManager.GetInstance().ValueAddedWithinPrice,
                    Code = 3
                }
            };

            return result;
        }

        /// <summary>
        /// Code 1 comes before code 0, so list order is not code order. Code 0 carries the
        /// NoTracking label.
        /// </summary>
        public static List<CodeNameViewModel> StateSerial()
        {
            var result = new List<CodeNameViewModel>()
            {
                new CodeNameViewModel() {Name = TextManager.GetInstance().Serial, Code = 1},
                new CodeNameViewModel()
                {
                    Name = TextManager.GetInstance().NoTracking,
                    Code = 0
                }
            };

            return result;
        }

        /// <summary>
        /// Codes 1 and 2 come first and the InActive label takes code 0 at the end, so as in
        /// StateSerial the zero code is listed last.
        /// </summary>
        public static List<CodeNameViewModel> BarcodeType()
        {
            var result = new List<CodeNameViewModel>()
            {
                new CodeNameViewModel() {Name = TextManager.GetInstance().WeightBarcode, Code = 1},
                new CodeNameViewModel() {Name = TextManager.GetInstance().NumberBarcode, Code = 2},
                new CodeNameViewModel()
                {
                    Name = TextManager.GetInstance().InActive,
                    Code = 0
                }
            };

            return result;
        }
        /// <summary>
        /// Unlike the methods around it, this is a static field, so Translate.GetValue runs only
        /// once, during type initialization, and every caller shares the same list and strings. An
        /// exception thrown there would leave the type uninitialized, and later reads of
        /// ConstManager's static members would raise TypeInitializationException. The codes run 5
        /// to 8.
        /// </summary>
        public static List<CodeNameViewModel> TaxCustomerType = new List<CodeNameViewModel>()
        {
            new CodeNameViewModel() { Code = 5, Name =Translate.GetValue("مشمول ثبت نام در نظام مالیاتی")},
            new CodeNameViewModel() { Code = 6, Name =Translate.GetValue("مشمولین حقیقی ماده 81")},
            new CodeNameViewModel() { Code = 7, Name =Translate.GetValue("اشخاصی که مشمول ثبت نام در نظام مالیاتی نیستند")},
            new CodeNameViewModel() { Code = 8, Name =Translate.GetValue("مصرف کننده نهایی")}
        };
        /// <summary>
        /// Codes 3 and 4 equal MellatPosTypeTcp and IranKishPosTypeTcp, code 1 is a literal, and no
        /// entry uses code 2.
        /// </summary>
        public static List<CodeNameViewModel> PosTypeList()
        {
            var result = new List<CodeNameViewModel>()
            {
                new CodeNameViewModel() {Code = 1, Name = TextManager.GetInstance().MellatPos},
                new CodeNameViewModel() {Code = 3, Name = TextManager.GetInstance().MellatPosTcp},
                new CodeNameViewModel() {Code = 4, Name = TextManager.GetInstance().IranKishPosTcp},
            };

            return result;
        }

        /// <summary>
        /// The fifth key has LoginInfo?.Language appended as text, so it differs by language. With
        /// no login it is just "DefultreportPrintAfterSave". The other keys are fixed strings, and
        /// each must be matched with exactly the spelling shown.
        /// </summary>
        public static List<string> ConfigKeyByUser()
        {
            var result = new List<string>()
            {
                "PrintAfterSave",
                "ShowHsSanad_Sl",
                "PrintAfterSave2",
                "ShowPrintPreview",
                "DefultreportPrintAfterSave" + LoginInfo?.Language,
                "DefultreportPrintAfterSave2",
                "DefultreportPrinterAfterSave2",
                PrintAfterSaveTrs,
                "ShowHsSanad_Trs",
                "PrintComboValue"
            };

            return result;
        }

        /// <summary>
        /// Returns 26 fixed keys. Their spellings vary (both "Moain" and "Moein" occur), so each
        /// key has to be used exactly as written here and not normalized.
        /// </summary>
        public static List<string> ConfigKeyLinkHesab()
        {
            var result = new List<string>()
            {
                "Person_Group",
                "Rounding_Moein",
                "Avarez_Moain_In",
                "Avarez_Moain",
                "Maliyat_Moain_In",
                "Maliyat_Moain",
                "Takhfif_Moain_In",
                "Takhfif_Moain",
                "Sandoog_Moain",
                "Sandoog_Group",
                "AsnadNzSandog_Moain",
                "As_Pardakhtani_Moain",
                "Bankha_Moain",
                "Bankha_Group",
                "CHK_Jaryan_Vosol_Moain",
                "Eftetahiyeh_Moein",
                "Ekhtetamiyeh_Moein",
                "Eftetahiyeh_HesabTafsil",
                "Ekhtetamiyeh_HesabTafsil",
                "Pourcent_MoeinHazineh",
                "Pourcent_MoeinTarafH",
                "Guarantee_Moain",
                "MoainService",
                "TafsilService",
                "CostCenterService",
                "ProjectService"
            };

            return result;
        }

        /// <summary>
        /// Holds a single entry, returned in a new list so that a caller adding to it does not
        /// change what later calls return.
        /// </summary>
        public static List<string> ExtScrsDbList()
        {
            var result = new List<string>()
            {
                "ValtelixPlusExtDbApp"
            };
            return result;
        }

        /// <summary>
        /// Holds 33 message templates in which %1% to %4% mark the variable parts; the thirteenth
        /// entry uses %d% and %t% instead of %2% and %3%. Entry i lines up with entry i of
        /// SqlTranslatedErrorList, so inserting or removing an entry in only one list shifts every
        /// later pairing.
        /// </summary>
        public static List<string> SqlErrorList()
        {
            var result = new List<string>()
            {
                "Syntax error converting the varchar value '%1%' to a column of data type int.",
                "Violation of UNIQUE KEY constraint '%1%'. Cannot insert duplicate key in object '%2%'.",
                "View or function '%1%' has more column names specified than columns defined.",
                "Could not use view or function '%1%' because of binding errors.",
                "Syntax error converting the nvarchar value '%1%' to a column of data type int.",
                "Cannot insert the value NULL into column '%1%', table '%2%'; column does not allow nulls. INSERT fails.",
                "Invalid column name '%1%'.",
                "Login failed for user '%1%'.",
                "Database '%1%' cannot be opened because it is offline.",
                "The UPDATE statement conflicted with the REFERENCE constraint '%1%'. The conflict occurred in database '%2%', table '%3%', column '%4%'.",
                "INSERT statement conflicted with TABLE CHECK constraint '%1%'. The conflict occurred in database '%2%', table '%3%'.",
                "Invalid object name '%1%'.",
                "DELETE statement conflicted with TABLE REFERENCE constraint '%1%'. The conflict occurred in database '%d%', table '%t%'.",
                "Cannot open database requested in login '%1%'. Login fails.",
                "Login failed for user '%1%'. Reason: Not associated with a trusted SQL Server connection.",
                "The UPDATE statement conflicted with the FOREIGN KEY constraint '%1%'. The conflict occurred in database '%2%', table '%3%', column '%4%'.",
                "INSERT statement conflicted with COLUMN FOREIGN KEY constraint '%1%'. The conflict occurred in database '%2%', table '%3%', column '%4%'.",
                "INSERT statement conflicted with COLUMN CHECK constraint '%1%'. The conflict occurred in database '%2%', table '%3%', column '%4%'.",
                "The INSERT statement conflicted with the FOREIGN KEY constraint '%1%'. The conflict occurred in database '%2%', table '%3%', column '%4%'.",
                "INSERT statement conflicted with TABLE FOREIGN KEY SAME TABLE constraint '%1%'. The conflict occurred in database '%2%', table '%3%'.",
                "Violation of PRIMARY KEY constraint '%1%'. Cannot insert duplicate key in object '%2%'.",
                "There is already an object named '%1%' in the database.",
                "The DELETE statement conflicted with the REFERENCE constraint '%1%'. The conflict occurred in database '%2%', table '%3%', column '%4%'.",
                "Line %1%: Incorrect syntax near '%2%'.",
                "Incorrect syntax near the keyword '%1%'.",
                "The statement has been terminated.",
                "Cannot insert duplicate key row in object '%1%' with unique index '%2%'.",
                "[DBNETLIB][ConnectionOpen (Connect()).]SQL Server does not exist or access denied.",
                "Connection failure",
                "String or binary data would be truncated.",
                "Cannot insert the value NULL into column '%1%', table '%2%'; column does not allow nulls. UPDATE fails.",
                "Violation of UNIQUE KEY constraint '%1%'. Cannot insert duplicate key in object '%2%'. The duplicate key value is (%3%).",
                "Violation of PRIMARY KEY constraint '%1%'. Cannot insert duplicate key in object '%2%'. The duplicate key value is ('%3%').",
            };

            return result;
        }

        /// <summary>
        /// Also holds 33 entries, in the same order as SqlErrorList. The tokens do not always match
        /// their partner: the thirteenth entry uses %1% and %t%, and some entries drop tokens that
        /// the source template has. Several positions share identical text, such as the eighteenth
        /// to twentieth and the last two entries.
        /// </summary>
        public static List<string> SqlTranslatedErrorList()
        {
            var result = new List<string>()
            {
                "به ستون داده از نوع عددی نمی توان مقدار رشته ای '%1%' را انتساب داد.",
                "مقدار وارد شده برای ستون '%1%' از جدول '%2%' تکراری است",
                "جدول یا تابع '%1%' دارای ستون های تعريف شده بيشتری نسبت به تعداد ستون های معین شده است .",
                "جدول یا تابع '%1%' دارای خطای اجباری می باشد لذا نمی توان از آن استفاده کرد.",
                "به ستون داده از نوع عددی نمی توان مقدار رشته ای '%1%' را انتساب داد.",
                "مقدار خالی براي ستون '%1%' از جدول '%2%' نامعتبر است.عملیات درج لغو گردید.",
                "ستون '%1%' وجود ندارد .",
                "ورود به سیستم برای کاربر '%1%' امکان پذیر نمی باشد .",
                "ارتباط با پایگاه داده '%1%' به دلیل قطع بودن ارتباط با سرور امکان پذیر نمی باشد .",
                "سیستم امنیتی-کنترل ارتباطات: دستور ویرایش مربوط به جدول '%3%' ، ستون '%4%' ارتباط نامعتبر میباشد.",
                "سیستم امنیتی:کنترل داخلی :دستور اضافه کردن - '%2%' ، جدول '%3%'",
                "هیچ شیءی با نام '%1%' موجود نمی باشد .",
                "سیستم امنیتی- کنترل داخلی-دستور حذف: '%1%'  ،جدول '%t%' ",
                " ارتباط با پایگاه داده '%1%' مقدور نیست . لطفا ارتباطات با سرور را کنترل کنید",
                "ورود به سیستم برای کاربر '%1%' امکان پذیر نمی باشد",
                "عدم امکان ویرایش به دلیل '%1%' مقدار وارد شده برای '%3%' نا معتبر است",
                "ارتباط درخواستی نامعتبر است .سیستم کنترل ارتباطات:دستوراضافه کردن -'%1%'  ،جدول '%3%'- ستون'%4%'",
                "عدم امکان درج به دلیل '%1%'  ،مقدار وارد شده برای '%3%' نامعتبر است",
                "عدم امکان درج به دلیل '%1%'  ،مقدار وارد شده برای '%3%' نامعتبر است",
                "عدم امکان درج به دلیل '%1%'  ،مقدار وارد شده برای '%3%' نامعتبر است",
                "مقدار وارد شده برای '%2%'  تکراری می باشد. امکان ثبت مقدار تکراری وجود ندارد",
                "شيءي با نام '%1%' از قبل در پايگاه داده وجود دارد",
                "عدم امکان حذف به دلیل '%1%'  برای حذف ابتدا باید رکورد '%3%'  مرتبط ابتدا حذف گردد",
                "خطا در سطر %1% در نزديکي کلمه %2% وجود دارد.",
                "خطاي املايي در نزديکي کلمه %1% وجود دارد.",
                "دستور صادر شده باطل گرديد",
                "مقدار وارد شده برای '%2%'  تکراری می باشد. امکان ثبت مقدار تکراری وجود ندارد.",
                "-ارتباطات شبکه را کنترل کنيد.امکان برقراري ارتباط با سرور داده شده وجود ندارد",
                "ارتباط شما با دستگاه سرور قطع شده است. براي استفاده از نرم افزار خارج و دوباره وارد شويد.",
                "اندازه يکي از فيلدهاي وارد شده بزرگتر از مقدار مجاز است.",
                "مقدار خالي براي ستون '%1%' از جدول '%2%' نامعتبر است.عمليات بروزرسانی لغو گرديد.",

                "مقدار وارد شده برای '%1%' از ماهیت '%2%' تکراری می باشد. امکان ثبت مقدار تکراری وجود ندارد.مقدار تکراری : '%3%'",
                "مقدار وارد شده برای '%1%' از ماهیت '%2%' تکراری می باشد. امکان ثبت مقدار تکراری وجود ندارد.مقدار تکراری : '%3%'"
            };

            return result;
        }

        public const string PolicyPassword = "کلمه عبور بایستی شامل حداقل 4 کاراکتر باشد";


        /// <summary>
        /// These are sixteen distinct four-character codes. Casing is mixed ("Esql", "RObj"), so
        /// any case-sensitive comparison must use these exact forms.
        /// </summary>
        public const string CmdAddColumn = "CADC";
        public const string CmdDrpColumn = "CDRC";
        public const string CmdAddPriKey = "CADP";
        public const string CmdEecuteSql = "Esql";
        public const string CmdChkAddRel = "CAAR";
        public const string CmdChkAltCol = "CAAC";
        public const string CmdChkDrpRel = "CADR";
        public const string CmdChkAddTbl = "CAAT";
        public const string CmdDrpColDef = "CDCD";
        public const string CmdDoRefObjs = "RObj";
        public const string CmdDoOldChng = "COLC";
        public const string CmdAddRule = "CADU";
        public const string CmdAddNIndex = "CANU";
        public const string CmdAddRemDef = "CARD";
        public const string CmdAddRemStc = "CARS";
        public const string CmdAddChgLgn = "CLGN";

        public const int AccessIdMultiStore = 381;
    }

    /// <summary>
    /// Holds eight distinct string constants, written in lower case with underscores. None of them
    /// depends on the login or the language.
    /// </summary>
    public class CookieParameter
    {
        public const string CHECK_COOKIE_ENABLE = "enable";
        public const string LANG = "lang";
        public const string ACCOUNTING_PRINT_AFTER = "accounting_print_after";
        public const string CODE_BANK_SHOP = "code_bank_shop";
        public const string FUND_PRINT_AFTER = "fund_print_after";
        public const string DEFAULT_SERIAL = "default_serial";
        public const string ROUTE_SERIAL = "route_serial";
        public const string SERVER_INDEX = "server_index";
    }
}
