/*
 * Renders a static salary-function entry form as HTML by writing fixed markup straight to the page
 * output. The method stores a title in ViewData and defines empty "styles" and "scripts" sections.
 * Between them it writes the form body through WriteLines, then three footer controls: two buttons
 * whose value attributes and a cancel label whose text come from RalroZo.Translate.GetValue. The
 * writes must stay in order, because the markup leaves a tag open that a later call finishes.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Razor;

namespace AspNetCore
{
    public class Views_Salary_FunctionAutoSave : RazorPage<object>
    {
        public override Task ExecuteAsync()
        {
            // ViewData entries set during page execution can be read by the layout that renders
            // this page.
            ViewData["Title"] = "FunctionAutoSave";
            // The section body runs only when the layout renders the "styles" section, not at this
            // point in ExecuteAsync.
            DefineSection("styles", () =>
            {
                // Joined with CRLF, this writes a line break, an empty style element, and one more
                // line break.
                WriteLines("", "<style>", "", "</style>", "");
                return Task.CompletedTask;
            });
            // The leading "" yields a leading line break. The last string ends inside an unclosed
            // input tag with no line break, so the value attribute written next lands inside that
            // same tag.
            WriteLines(
                "",
                "<div class=\"col-xs-12\" style=\"padding:20px 30px;\">",
                "    <div class=\"col-xs-12 form-card\" style=\"padding:26px 20px!important;margin:0!important;\">",
                "        <div class=\"col-xs-12\" style=\"background-color: #E3F2FD;margin: 22px 0;height: 80px;padding: 32px 10px 10px;\">",
                "            <div class=\"col-xs-3 has-float-label\">",
                "                <label class=\"label-value-readonly text-ellipsis\">نام کارگاه اینجا باشد</label>",
                "                <span>کارگاه</span>",
                "            </div>",
                "            <div class=\"col-xs-3 has-float-label\">",
                "                <label class=\"label-value-readonly text-ellipsis\">محل خدمت اینجا باشد</label>",
                "                <span>محل خدمت</span>",
                "            </div>",
                "            <div class=\"col-xs-4 has-float-label\">",
                "                <label class=\"label-value-readonly no-padding-left\" style=\"display: unset;\">7891011</label>",
                "                <label class=\"label-value-readonly\" style=\"display: unset;padding:0 6px !important;\">تا</label>",
                "                <label class=\"label-value-readonly no-padding-right-left\" style=\"display: unset;\">123456</label>",
                "                <span>کد کارمند</span>",
                "            </div>",
                "            <div class=\"col-xs-2 has-float-label\">",
                "                <label class=\"label-value-readonly text-ellipsis\">فروردین 98</label>",
                "                <span>محدوده</span>",
                "            </div>",
                "        </div>",
                "        <div class=\"col-xs-12 no-padding-right-left\" style=\"margin-bottom: 20px; border-bottom: 1px dashed #000; padding-bottom: 10px;\">",
                "            <div class=\"col-xs-4 has-float-label\">",
                "                <span>عنوان فیلد کارکرد</span>",
                "            </div>",
                "        </div>",
                "        <div class=\"col-xs-12 no-padding-right-left\" style=\"margin-bottom: 8px;\">",
                "            <div class=\"col-xs-4 has-float-label\">",
                "                <span>نوع محاسبه</span>",
                "            </div>",
                "        </div>",
                "        <div class=\"col-xs-12 no-padding-right-left\" style=\"margin-bottom: 8px;\">",
                "            <div class=\"col-xs-4 has-float-label\">",
                "                <input type=\"text\" class=\"text-control\" autocomplete=\"off\" />",
                "                <span>دقیقه</span>",
                "            </div>",
                "            <div class=\"col-xs-4 has-float-label\">",
                "                <input type=\"text\" class=\"text-control\" autocomplete=\"off\" />",
                "                <span>ساعت</span>",
                "            </div>",
                "            <div class=\"col-xs-4 no-padding-left has-float-label\">",
                "                <span>روز</span>",
                "            </div>",
                "        </div>",
                "        <div class=\"col-xs-12 no-padding-right-left\" style=\"margin-bottom: 8px;\">",
                "            <div class=\"col-xs-4 has-float-label\">",
                "                <input type=\"text\" class=\"text-control\" autocomplete=\"off\" />",
                "                <span>نحوه درج</span>",
                "            </div>",
                "        </div>",
                "    </div>",
                "</div>",
                "<div class=\"col-xs-12 navbar-fixed-bottom header\">",
                "    <input type=\"button\" class=\"button-accept\"");
            // An attribute is built in three calls that must stay in this order: Begin opens it,
            // one WriteAttributeValue fills it (matching the count of 1), and End writes the
            // closing quote.
            BeginWriteAttribute("value", " value=\"", 2922, "\"", 2963, 1);
            // Passing false for the literal flag makes the page HTML-encode the looked-up text
            // before writing it into the attribute.
            WriteAttributeValue("", 2930, RalroZo.Translate.GetValue("ثبت و جدید"), 2930, 33, false);
            EndWriteAttribute();
            // The leading " />" closes the accept button left open above; the rest opens the
            // second button, whose value is written the same way.
            WriteLiteral(" />\r\n    <input type=\"button\" class=\"button-default\"");
            BeginWriteAttribute("value", " value=\"", 3016, "\"", 3050, 1);
            WriteAttributeValue("", 3024, RalroZo.Translate.GetValue("ثبت"), 3024, 26, false);
            EndWriteAttribute();
            // The cancel label calls closeTopModal in the browser; no button here posts data.
            WriteLiteral(" />\r\n    <label class=\"label-cancel\" onclick=\"closeTopModal();\">");
            // Write HTML-encodes the returned text, unlike the WriteLiteral calls around it.
            Write(RalroZo.Translate.GetValue("انصراف"));
            WriteLiteral("</label>\r\n</div>\r\n");
            // The scripts section holds only a line break, so pages that render it get no script.
            DefineSection("scripts", () =>
            {
                WriteLiteral("\r\n");
                return Task.CompletedTask;
            });
            // All output is written synchronously, so an already completed task is returned.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Lines are joined with CRLF and no trailing separator, and an empty call writes nothing.
        /// WriteLiteral does not encode, so every string passed here must already be valid markup.
        /// </summary>
        private void WriteLines(params string[] lines)
        {
            WriteLiteral(string.Join("\r\n", lines));
        }
    }
}
