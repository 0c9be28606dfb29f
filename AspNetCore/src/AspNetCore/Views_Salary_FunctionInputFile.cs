/*
 * Renders a static CSV import form as HTML. It sets a title in ViewData, defines empty "styles"
 * and "scripts" sections, writes fixed markup through WriteLines, then writes an import button and
 * a cancel label whose texts come from RalroZo.Translate.GetValue. The markup is written in order,
 * and one write leaves a tag open for the next to finish.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Razor;

namespace AspNetCore
{
    public class Views_Salary_FunctionInputFile : RazorPage<object>
    {
        public override Task ExecuteAsync()
        {
            ViewData["Title"] = "FunctionInputFile";
            DefineSection("styles", () =>
            {
                WriteLines("", "<style>", "", "</style>", "");
                return Task.CompletedTask;
            });
            // The final string leaves the input tag open with no line break, so the value
            // attribute and the " />" written below complete it.
            WriteLines(
                "",
                "<div class=\"col-xs-12\" style=\"padding:20px 30px;\">",
                "    <div class=\"col-xs-12 form-card\" style=\"padding:26px 20px!important;margin:0!important;\">",
                "        <div class=\"col-xs-12\">",
                "            <div class=\"col-xs-12\" style=\"background-color: #E3F2FD; line-height: 32px; padding: 6px 24px; margin: 28px 0;text-align: center;\">",
                "                <div>دریافت اطلاعات از فایل CSV که شامل دو ستون کد و مقدار میباشد.</div>",
                "            </div>",
                "            <div class=\"col-xs-12\" style=\"margin-bottom: 8px;\">",
                "                <div class=\"col-xs-6 has-float-label\">",
                "                    <span>ستون کد</span>",
                "                </div>",
                "            </div>",
                "        </div>",
                "    </div>",
                "</div>",
                "<div class=\"col-xs-12 navbar-fixed-bottom header\">",
                "    <input type=\"button\" class=\"button-accept\"");
            BeginWriteAttribute("value", " value=\"", 874, "\"", 919, 1);
            // The false literal flag makes the looked-up text HTML-encoded inside the value
            // attribute.
            WriteAttributeValue("", 882, RalroZo.Translate.GetValue("دریافت از فایل"), 882, 37, false);
            EndWriteAttribute();
            WriteLiteral(" />\r\n    <label class=\"label-cancel\" onclick=\"closeTopModal();\">");
            // Write encodes the label text, while the surrounding WriteLiteral calls emit raw
            // markup.
            Write(RalroZo.Translate.GetValue("انصراف"));
            WriteLiteral("</label>\r\n</div>\r\n");
            DefineSection("scripts", () =>
            {
                // The scripts section emits only two line breaks.
                WriteLiteral("\r\n\r\n");
                return Task.CompletedTask;
            });
            return Task.CompletedTask;
        }

        /// <summary>
        /// Joins with CRLF and writes the result unencoded, so callers must pass finished markup.
        /// </summary>
        private void WriteLines(params string[] lines)
        {
            WriteLiteral(string.Join("\r\n", lines));
        }
    }
}
