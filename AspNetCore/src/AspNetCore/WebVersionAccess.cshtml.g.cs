#pragma checksum "E:\Projects\ValtelixPlus\RalroZo\Views\Home\WebVersionAccess.cshtml" "{ff1816ec-aa5e-4d10-87f7-6f4963833460}" "3ce4d627dc8270994f6ef9d94cb6873c6fee3a77"
namespace AspNetCore
{
    #line hidden
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    #line 1 "E:\Projects\ValtelixPlus\RalroZo\Views\_ViewImports.cshtml"
    using WebOptimizer;

#line default
#line hidden
#line 2 "E:\Projects\ValtelixPlus\RalroZo\Views\_ViewImports.cshtml"
using ObvoMex;

#line default
#line hidden
#line 3 "E:\Projects\ValtelixPlus\RalroZo\Views\_ViewImports.cshtml"
using RalroZo;

#line default
#line hidden
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"3ce4d627dc8270994f6ef9d94cb6873c6fee3a77", @"/Views/Home/WebVersionAccess.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"9f3f31eaec361aea268c710d891a4623c9cfb56c", @"/Views/_ViewImports.cshtml")]
    public class Views_Home_WebVersionAccess : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            ViewData["Title"] = "WebVersionAccess";

            DefineSection("styles", async() => {
                WriteLiteral(@"
    <style>
        .font-weight {
            font-weight: 700;
            font-size: 14px;
        }

        li {
            list-style: none;
        }

        a:hover, a:focus {
            text-decoration: unset;
        }

        .div-main {
            padding-right: 86px;
        }

        .circle {
            width: 8px;
            height: 8px;
            background-color: #000;
            border-radius: 100%;
            display: inline-block;
            margin-left: 10px;
        }
    </style>
");
            }
            );
            WriteLiteral(@"
<div class=""col-xs-12 no-padding"" style=""height: calc(100vh); background-color: #fff;"">
    <div class=""col-xs-7 no-padding center-vertical"" style=""height: 100%;"">
        <div class=""col-xs-12 no-padding-left div-main"">
            <div class=""font-weight"">");
#line 49 "E:\Projects\ValtelixPlus\RalroZo\Views\Home\WebVersionAccess.cshtml"
               Write(RalroZo.Translate.GetValue("کاربر گرامی"));

#line default
#line hidden
            WriteLiteral("</div>\r\n            <div class=\"font-weight\" style=\"margin: 20px 0 6px;\">");
#line 50 "E:\Projects\ValtelixPlus\RalroZo\Views\Home\WebVersionAccess.cshtml"
                                                            Write(RalroZo.Translate.GetValue("شما در حال استفاده از نسخه صدور فاکتور فروشگاهی آنلاین پایه می‌باشید که تنها بر بستر اندروید قابل استفاده می‌باشد"));

#line default
#line hidden
            WriteLiteral(".</div>\r\n            <div class=\"font-weight\">");
#line 51 "E:\Projects\ValtelixPlus\RalroZo\Views\Home\WebVersionAccess.cshtml"
               Write(RalroZo.Translate.GetValue("درصورت تمایل به استفاده از نسخه تحت وب و قابلیت‌های بیشتر می‌توانید آن را به نسخه آنلاین حرفه‌ای ارتقا دهید"));

#line default
#line hidden
            WriteLiteral(".</div>\r\n            <div class=\"font-weight\" style=\"margin-top: 38px;\">");
#line 52 "E:\Projects\ValtelixPlus\RalroZo\Views\Home\WebVersionAccess.cshtml"
                                               Write(RalroZo.Translate.GetValue("برخی از قابلیت‌های \"نسخه آنلاین حرفه‌ای قیاس شاپ\""));

#line default
#line hidden
            WriteLiteral(@"</div>
            <ul style=""margin: 8px 0 20px; padding: 0; line-height: 26px;"">
                <li>
                    <div class=""circle""></div>
                    ");
#line 55 "E:\Projects\ValtelixPlus\RalroZo\Views\Home\WebVersionAccess.cshtml"
               Write(RalroZo.Translate.GetValue("نسخه کامل نرم افزار به همراه امکان استفاده از نسخه مرورگر وب نرم افزار در هر زمان و مکان"));

#line default
#line hidden
            WriteLiteral(@"
                </li>
                <li>
                    <div class=""circle""></div>
                    ");
#line 58 "E:\Projects\ValtelixPlus\RalroZo\Views\Home\WebVersionAccess.cshtml"
               Write(RalroZo.Translate.GetValue("نسخه تحت وب حسابداری و انبارداری و سایر ماژول‌ها"));

#line default
#line hidden
            WriteLiteral(@"
                </li>
                <li>
                    <div class=""circle""></div>
                    ");
#line 61 "E:\Projects\ValtelixPlus\RalroZo\Views\Home\WebVersionAccess.cshtml"
               Write(RalroZo.Translate.GetValue("امکان محدود کردن دسترسی کاربران با توجه به تعریف رول‌ها در نسخه وب"));

#line default
#line hidden
            WriteLiteral(@"
                </li>
                <li>
                    <div class=""circle""></div>
                    ");
#line 64 "E:\Projects\ValtelixPlus\RalroZo\Views\Home\WebVersionAccess.cshtml"
               Write(RalroZo.Translate.GetValue("نمایش مانده حساب اشخاص"));

#line default
#line hidden
            WriteLiteral(@"
                </li>
                <li>
                    <div class=""circle""></div>
                    ");
#line 67 "E:\Projects\ValtelixPlus\RalroZo\Views\Home\WebVersionAccess.cshtml"
               Write(RalroZo.Translate.GetValue("نمایش موجودی کالا هنگام صدور فاکتور"));

#line default
#line hidden
            WriteLiteral(@"
                </li>
                <li>
                    <div class=""circle""></div>
                    ");
#line 70 "E:\Projects\ValtelixPlus\RalroZo\Views\Home\WebVersionAccess.cshtml"
               Write(RalroZo.Translate.GetValue("گزارشات جذاب همچون موجودی کالا، مانده اشخاص و ..."));

#line default
#line hidden
            WriteLiteral(@"
                </li>
            </ul>
            <div>
                <a href=""https://www.shop-vendor.example/pdf/compareStoreInvoices.pdf"" target=""_blank"" style=""font-weight: 700; color: #01a0bb; border-bottom: 2px solid #01a0bb; padding-bottom: 3px;"">");
#line 73 "E:\Projects\ValtelixPlus\RalroZo\Views\Home\WebVersionAccess.cshtml"
                                                                                                                                                                                                                                   Write(RalroZo.Translate.GetValue("دریافت جدول کامل مقایسه محصول"));

#line default
#line hidden
            WriteLiteral("</a>\r\n            </div>\r\n            <div class=\"font-weight\" style=\"margin: 38px 0 16px;\">");
#line 75 "E:\Projects\ValtelixPlus\RalroZo\Views\Home\WebVersionAccess.cshtml"
                                                            Write(RalroZo.Translate.GetValue("برای ارتقا محصول از گزینه‌ زیر استفاده کنید"));

#line default
#line hidden
            WriteLiteral("</div>\r\n            <div>\r\n                <a href=\"https://www.shop-vendor.example/cloud/51/store-invoice-software#price-section\">\r\n                    <input type=\"button\" class=\"button-accept\" style=\"background-color:#1158c5;width:180px;height:30px;\"");
            BeginWriteAttribute("value", " value=\"", 3488, "\"", 3523, 1);
#line 77 "E:\Projects\ValtelixPlus\RalroZo\Views\Home\WebVersionAccess.cshtml"
WriteAttributeValue("", 3496, RalroZo.Translate.GetValue("خرید"), 3496, 27, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" />\r\n                </a>\r\n            </div>\r\n        </div>\r\n    </div>\r\n    <div class=\"col-xs-5 center-vertical\" style=\"height: 100%;\">\r\n        <img src=\"/img/webVersionPic.svg\" />\r\n    </div>\r\n</div>\r\n\r\n");
            DefineSection("scripts", async() => {
                WriteLiteral("\r\n");
            }
            );
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
