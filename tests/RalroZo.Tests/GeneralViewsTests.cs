/*
 * Feeds each row of Views into a single theory. The view at the row's path is rendered to a string
 * by the host's IViewRenderService with the row's model, and the output must contain the row's
 * title as mapped by Translate.GetValue. The check accepts the title either raw or HTML-encoded,
 * because Razor encodes text written through expressions, and a failing row reports its view path
 * as the failure message.
 */
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using ObvoMex.Interfaces;
using RalroZo.Models;
using Xunit;
using static RalroZo.Models.ViewModels;

namespace RalroZo.Tests
{
    /// <summary>
    /// Every view of the Home, General, Define, Setting and Report screens written for this area, rendered with its model.
    /// </summary>
    [Collection("Program")]
    public class GeneralViewsTests
    {
        /// <summary>
        /// The ProgramHost shared by the Program collection; its Services supply the render service
        /// that every row uses.
        /// </summary>
        private readonly ProgramHost _host;

        public GeneralViewsTests(ProgramHost host) => _host = host;

        /// <summary>
        /// Returns a new one-item list on each call, so no two rows share a model instance. The
        /// three price-list views get the same List&lt;PriceHeader&gt; type that DiscountSave,
        /// PriceList and PriceListEdit return in the controller tests.
        /// </summary>
        private static List<PriceHeader> PriceHeaders() => new List<PriceHeader> { new PriceHeader { Code = 1, Name = "list1" } };

        /// <summary>
        /// Each row holds a view path, a title and a model. The path starts at the content root and
        /// ends in .cshtml. The title goes through Translate.GetValue before it is matched, so it
        /// must be a key the dictionary knows. A null model renders the view with none, and the
        /// typed rows set only a few fields. The AccountList and GridCustomizeField rows pass
        /// strings shaped like the ones GeneralController hands those screens. The getter builds
        /// new data each time xUnit reads it.
        /// </summary>
        public static TheoryData<string, string, object> Views => new TheoryData<string, string, object>
        {
            { "/Views/Define/About.cshtml", "درباره ما", null },
            { "/Views/Define/Branch.cshtml", "شعب", null },
            { "/Views/Define/CompanyInfo.cshtml", "اطلاعات شرکت", null },
            { "/Views/Define/CompanyInfoSave.cshtml", "ثبت اطلاعات شرکت", null },
            { "/Views/Define/CropPicture.cshtml", "برش تصویر", null },
            { "/Views/Define/DictionaryItemSave.cshtml", "ثبت واژه", null },
            { "/Views/Define/LockScreen.cshtml", "قفل صفحه", null },
            { "/Views/Define/Poll.cshtml", "پرسش نامه", null },
            { "/Views/Define/PortalLogin.cshtml", "ورود به پرتال", null },
            { "/Views/Define/Survey.cshtml", "نظرسنجی", null },
            { "/Views/General/AccountGroupSave.cshtml", "ثبت گروه اشخاص", new CustomerGroupModel { Code = 2, Name = "g" } },
            { "/Views/General/AccountGrouplist.cshtml", "گروه اشخاص", null },
            { "/Views/General/AccountList.cshtml", "اشخاص", "1403/01/01,1403/12/30" },
            { "/Views/General/AccountSubSystem.cshtml", "زیر سیستم اشخاص", null },
            { "/Views/General/CurrencyList.cshtml", "ارزها", null },
            { "/Views/General/CurrencyRateList.cshtml", "نرخ ارز", null },
            { "/Views/General/CurrencyRateSave.cshtml", "ثبت نرخ ارز", new CurrencyPriceModel { CurrencyCode = 4, CurrencyName = "c", Price = 5 } },
            { "/Views/General/CurrencySave.cshtml", "ثبت ارز", new CurrencyModel { Code = 4, Name = "c", DecimalCount = 2 } },
            { "/Views/General/DiscounList.cshtml", "تخفیف ها", null },
            { "/Views/General/DiscountSave.cshtml", "ثبت تخفیف", PriceHeaders() },
            { "/Views/General/FinancialYearChange.cshtml", "تغییر سال مالی", null },
            { "/Views/General/FinancialYearList.cshtml", "سال های مالی", null },
            { "/Views/General/FinancialYearSave.cshtml", "ثبت سال مالی", new YearModel { Code = 1403, Name = "y", Active = true } },
            { "/Views/General/GridCustomizeField.cshtml", "تنظیم ستون ها", "id=1|captions=a" },
            { "/Views/General/NotificationDetail.cshtml", "جزئیات اطلاعیه", null },
            { "/Views/General/NotificationList.cshtml", "اطلاعیه ها", null },
            { "/Views/General/NotificationSave.cshtml", "ثبت اطلاعیه", new NewsModel { Name = "n", Active = true } },
            { "/Views/General/OnlineUsers.cshtml", "کاربران آنلاین", new List<DocumentLockModel> { new DocumentLockModel { UserName = "u", LockSerial = "123456" } } },
            { "/Views/General/PriceCopyList.cshtml", "کپی لیست قیمت", null },
            { "/Views/General/PriceList.cshtml", "لیست قیمت", PriceHeaders() },
            { "/Views/General/PriceListEdit.cshtml", "ویرایش لیست قیمت", PriceHeaders() },
            { "/Views/General/RecoverDeletedDocument.cshtml", "بازیابی اسناد حذف شده", null },
            { "/Views/General/ShobeList.cshtml", "شعب", null },
            { "/Views/General/ShobeSave.cshtml", "ثبت شعبه", new BranchModel { Code = 3, Name = "b" } },
            { "/Views/General/UserList.cshtml", "کاربران", null },
            { "/Views/General/UserSave.cshtml", "ثبت کاربر", new UserModel { UserName = "u", UserRoleList = new List<CheckedModel> { new CheckedModel { Code = 3, Name = "r", Checked = true } } } },
            { "/Views/General/ValueAddedSave.cshtml", "ارزش افزوده", null },
            { "/Views/General/ValueAddedSaveNew.cshtml", "ثبت ارزش افزوده", null },
            { "/Views/Home/Calculator.cshtml", "ماشین حساب", null },
            { "/Views/Home/ErrorList.cshtml", "لیست خطاها", null },
            { "/Views/Home/Index.cshtml", "صفحه اصلی", new IndexModel { Menu = "<ul></ul>", CompanyName = "co", ExpireDate = "1404/01/01", ExpireDayCount = "30", OnlineUserCount = 2 } },
            { "/Views/Home/InviteToCloud.cshtml", "دعوت به سامانه ابری", new InviteToCloudModel { CompanyName = "co", Message = "m" } },
            { "/Views/Home/ListenAnnouncement.cshtml", "اطلاعیه ها", null },
            { "/Views/Home/SessionTimeout.cshtml", "پایان زمان نشست", null },
            { "/Views/Home/Setup.cshtml", "راه اندازی", null },
            { "/Views/Report/Default.cshtml", "گزارش", new ReportViewModel { Parameters = new List<ReportParamDetailModel> { new ReportParamDetailModel { Name = "FromDate", Caption = "from", DefValue = "1403/01/01" } }, ComboValues = "" } },
            { "/Views/Setting/Accounting.cshtml", "تنظیمات حسابداری", null },
            { "/Views/Setting/AdditionalSetting.cshtml", "تنظیمات تکمیلی", null },
            { "/Views/Setting/BackUpChanges.cshtml", "تغییرات نسخه پشتیبان", null },
            { "/Views/Setting/BackupUpdate.cshtml", "به روز رسانی نسخه پشتیبان", null },
            { "/Views/Setting/BuyAndSale.cshtml", "تنظیمات خرید و فروش", null },
            { "/Views/Setting/CreationBackup.cshtml", "تهیه نسخه پشتیبان", null },
            { "/Views/Setting/CreationBackupCloud.cshtml", "تهیه نسخه پشتیبان ابری", null },
            { "/Views/Setting/Default.cshtml", "تنظیمات", null },
            { "/Views/Setting/DocumentTypeSave.cshtml", "ثبت نوع سند", null },
            { "/Views/Setting/FundTypesList.cshtml", "انواع صندوق", null },
            { "/Views/Setting/FundTypesSave.cshtml", "ثبت نوع صندوق", null },
            { "/Views/Setting/GuiderManager.cshtml", "راهنما", null },
            { "/Views/Setting/Home.cshtml", "تنظیمات صفحه اصلی", null },
            { "/Views/Setting/IntegratedSettings.cshtml", "تنظیمات یکپارچه", null },
            { "/Views/Setting/LockDetailList.cshtml", "امکانات قفل", null },
            { "/Views/Setting/LockProfile.cshtml", "مشخصات قفل", null },
            { "/Views/Setting/Log.cshtml", "رویدادها", null },
            { "/Views/Setting/OpeningDocumentList.cshtml", "اسناد افتتاحیه", null },
            { "/Views/Setting/OpeningDocumentSave.cshtml", "ثبت سند افتتاحیه", null },
            { "/Views/Setting/ReStoreBackup.cshtml", "بازیابی نسخه پشتیبان", null },
            { "/Views/Setting/ResetFactory.cshtml", "بازگشت به تنظیمات کارخانه", null },
            { "/Views/Setting/RestoreBackupCloud.cshtml", "بازیابی نسخه پشتیبان ابری", null },
            { "/Views/Setting/RoleList.cshtml", "نقش ها", null },
            { "/Views/Setting/RoleSave.cshtml", "ثبت نقش", null },
            { "/Views/Setting/ShellTreeView.cshtml", "انتخاب مسیر", null },
            { "/Views/Setting/Store.cshtml", "تنظیمات انبار", null },
            { "/Views/Setting/StoreTypeList.cshtml", "انواع اسناد انبار", null },
            { "/Views/Setting/Treasury.cshtml", "تنظیمات خزانه داری", null },
            { "/Views/Setting/UserBlock.cshtml", "کاربران مسدود", null },
            { "/Views/Setting/UserProfile.cshtml", "پروفایل کاربر", null },
        };

        /// <summary>
        /// xUnit reads Views and runs this theory once for each row, passing path, title and model
        /// in that order.
        /// </summary>
        [Theory]
        [MemberData(nameof(Views))]
        public async Task ViewRendersWithItsModelUnderItsTitle(string path, string title, object model)
        {
            _host.Create<GeneralApi>();
            // GetRequiredService throws if no render service is registered, which would fail every
            // row the same way before any view is tried.
            var html = await _host.Services.GetRequiredService<IViewRenderService>().RenderToStringAsync(path, model);
            // The expected text is what the dictionary returns for the title, not the title as
            // written in the row.
            var text = Translate.GetValue(title);
            // HtmlEncoder.Default leaves only basic Latin characters as they are, so Persian text
            // written through Razor expressions comes out as numeric character references.
            // Checking both the plain and the encoded form covers titles written either as literal
            // markup or through an expression.
            Assert.True(html.Contains(text) || html.Contains(HtmlEncoder.Default.Encode(text)), path);
        }
    }
}
