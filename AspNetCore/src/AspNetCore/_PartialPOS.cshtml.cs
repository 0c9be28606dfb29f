/*
 * Renders a point-of-sale payment panel for a PosViewModel. It writes an amount box, a required
 * bank combo box, a send button, a tracking-code box, an error label and a hidden field holding
 * Model.BankList as JSON, followed by a script block that wires them together. In the browser, the
 * combo's selection decides whether the send button is enabled. The query values price, bank and
 * dis pre-fill the form, and sendToPos hands the price, key, type and bank code to
 * window.top.sendToPos. Each tag helper is opened with Begin and closed with End on a shared scope
 * manager, so those calls must stay paired and in document order.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
using RalroZo;
using RalroZo.Models;
using static RalroZo.Models.ViewModels;
using ObvoMex;
    /// <summary>
    /// Each RazorSourceChecksumAttribute records a SHA1 of one source view, this partial and the
    /// view imports, so the view sources can be matched against this class.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"7b9da312f830c7267601be2b6ec833ca12df20e4", @"/Views/Shared/_PartialPOS.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"9f3f31eaec361aea268c710d891a4623c9cfb56c", @"/Views/_ViewImports.cshtml")]
    public class Views_Shared__PartialPOS : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<RalroZo.Models.ViewModels.PosViewModel>
    {
        /// <summary>
        /// The id cboBankPos is what the script looks up with lookupBuilder(), so changing it here
        /// breaks the combo change handler and sendToPos.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", "cboBankPos", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// This value is passed to ComboBox.FieldName. What the combo does with it is decided
        /// inside ComboBox.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("field-name", "Code", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        #pragma warning disable 0169
        /// <summary>
        /// This holds the caption text captured between BeginWriteTagHelperAttribute and
        /// EndWriteTagHelperAttribute, so a translated string can be handed to the combo as a plain
        /// attribute value.
        /// </summary>
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        /// <summary>
        /// This holds the context of the tag helper element currently being rendered. Begin
        /// replaces it and End restores the enclosing one.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// The scope manager is created on first use and bound to this page's writing-scope
        /// methods, so tag helper bodies are buffered rather than written straight to the response.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        private global::ObvoMex.TagHelpers.ComboBox __ObvoMex_TagHelpers_ComboBox;
        private global::WebOptimizer.Taghelpers.ScriptTagHelper __WebOptimizer_Taghelpers_ScriptTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// The markup is written top to bottom. The script block comes last, and the elements whose
        /// ids it uses are written earlier in the same output.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // The amount box is filled by the script from the "price" query and disabled only when
            // that query is present, so the clerk can't edit a given amount.
            WriteLiteral(@"<div class=""col-xs-12 no-padding"" style=""margin-bottom:10px;"">
    <div class=""has-float-label float-right"" style=""width:calc(100% - 37px);"">
        <input type=""text"" id=""txtAmountPos"" class=""text-control"" data-mask=""price"" />
        <span id=""lblAmountPos"">مبلغ قابل پرداخت</span>
    </div>
    <div class=""float-right"" style=""margin:6px 8px 0;"">
        <span id=""lblCurrencyPos"">ریال</span>
    </div>
</div>
<div class=""col-xs-12 no-padding"">
    ");
            // This opens the comboBox element with an empty body. The matching End call comes
            // after the combo's output is written.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("comboBox", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "7b9da312f830c7267601be2b6ec833ca12df20e45071", async() => {
            }
            );
            __ObvoMex_TagHelpers_ComboBox = CreateTagHelper<global::ObvoMex.TagHelpers.ComboBox>();
            __tagHelperExecutionContext.Add(__ObvoMex_TagHelpers_ComboBox);
            __ObvoMex_TagHelpers_ComboBox.Id = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            // Setting Required on the helper and adding it as an attribute keeps the property and
            // the element's attribute list in step.
            __ObvoMex_TagHelpers_ComboBox.Required = true;
            __tagHelperExecutionContext.AddTagHelperAttribute("required", __ObvoMex_TagHelpers_ComboBox.Required, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __ObvoMex_TagHelpers_ComboBox.FieldName = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            // The translated caption is written into a buffer instead of the page, then read back
            // as a string for Caption.
            BeginWriteTagHelperAttribute();
            WriteLiteral(RalroZo.Translate.GetValue("کد بانک"));
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __ObvoMex_TagHelpers_ComboBox.Caption = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("caption", __ObvoMex_TagHelpers_ComboBox.Caption, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // The runner processes every helper added to the context. If none replaced the body,
            // SetOutputContentAsync renders the body, which is empty here.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // The send button starts disabled. Only the combo change handler in the script enables
            // it, once a bank whose type part is 3 or more is chosen.
            WriteLiteral(@"
</div>
<div class=""col-xs-12 no-padding"" style=""margin-top:5px;"">
    <button type=""button"" class=""button-accept"" style=""width:100%;background-color:#1565c0;"" disabled=""disabled"" id=""btnSendToPos"" onclick=""sendToPos(this)"" >");
            Write(RalroZo.Translate.GetValue("ارسال به کارتخوان"));
            WriteLiteral(@"</button>
</div>
<div class=""col-xs-12 has-float-label no-padding"" style=""margin-top:18px;"">
    <input type=""text"" id=""txtCodePeygiriPos"" class=""text-control"" />
    <span>");
            Write(RalroZo.Translate.GetValue("کد پیگیری"));
            // The waiting message and the error text go into lblErrorPos.
            WriteLiteral("</span>\r\n</div>\r\n<label style=\"font-weight: 700;color:red\" id=\"lblErrorPos\"></label>\r\n<input type=\"hidden\" id=\"hfBankList\"");
            // The hidden hfBankList value is built as one dynamic attribute part. The numeric
            // arguments are offsets into the source view, not lengths of the output.
            BeginWriteAttribute("value", " value=\"", 1254, "\"", 1306, 1);
// Model.BankList is serialized with Newtonsoft.Json. Because the part is marked non-literal, the
// JSON is HTML-encoded in the attribute, and the browser decodes it back when the value is read.
// Model must be set, or reading BankList throws a NullReferenceException.
WriteAttributeValue("", 1262, Newtonsoft.Json.JsonConvert.SerializeObject(Model.BankList), 1262, 44, false);
            EndWriteAttribute();
            WriteLiteral(" />\r\n");
            // Combo values are split on "|" into code, type and key. For "12|3|ab", type 3 is at
            // least 3, so the button is enabled with data-key ab and data-type 3. For "12|2|ab",
            // or a value with fewer parts where Number(undefined) is NaN, the button stays
            // disabled. setSelectedValue is awaited so the bank is set before dis clicks the
            // button. sendToPos rejects a price of 0 or less and returns quietly when no bank is
            // selected. It sends only the code segment, for example 12, stores it in the lastPos
            // cookie, and leaves the button disabled.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "7b9da312f830c7267601be2b6ec833ca12df20e48991", async() => {
                WriteLiteral(@"
    var posResult;
    document.addEventListener(""DOMContentLoaded"", async function(event) {
        $(""#cboBankPos"").lookupBuilder().onChanged(function(){
            var value = $(""#cboBankPos"").lookupBuilder().getSelectedValue();
            if (value) {
                var posArray = value.split(""|"");
                var isPos = Number(posArray[1]) >= 3;
                var posKey = posArray[2];
                $(""#btnSendToPos"").prop(""disabled"", !isPos ).attr(""data-key"",posKey).attr(""data-type"",posArray[1]);
            }
        });
        $(""#txtAmountPos"").val(numberWithCommas(getQuery(""price"")));
        if(getQuery(""price""))
            $(""#txtAmountPos"").prop(""disabled"",true);
        if(getQuery(""bank""))
            await $(""#cboBankPos"").lookupBuilder().setSelectedValue(getQuery(""bank""));
        if(getQuery(""dis"")){
            $(""#cboBankPos"").lookupBuilder().setEnabled(false);
            $(""#btnSendToPos"").click();
        }
    });

    async function sendToPos(sender){
        var price = numberNonCommas($(""#txtAmountPos"").val());
        if (price <= 0){
            showMsgModal(0, window.top.invalidPrice);
            return;
        }
        var bankCode = $(""#cboBankPos"").lookupBuilder().getSelectedValue();
        if (!bankCode)
            return;
        var posKey = $(sender).attr(""data-key"");
        var posType = $(sender).attr(""data-type"");
        var modalId = window.top.$('.valtelix-modal').last().attr('id');
        bankCode = bankCode.split(""|"")[0];
        $(""#btnSendToPos"").prop(""disabled"",true);
        $(""#lblErrorPos"").text(window.top.waitingForResponse).css({""color"":""#000""});
        setCookie(""lastPos"",bankCode);
        window.top.sendToPos(price.toString(),posKey,modalId,bankCode,posType);
    }

");
            }
            );
            // WebOptimizer's ScriptTagHelper is attached to the script element before the runner
            // processes it.
            __WebOptimizer_Taghelpers_ScriptTagHelper = CreateTagHelper<global::WebOptimizer.Taghelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__WebOptimizer_Taghelpers_ScriptTagHelper);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // Ending the scope restores the context that was active before the script element.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
        }
        #pragma warning restore 1998
        /// <summary>
        /// Properties marked with RazorInjectAttribute are filled in when the page is activated.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<RalroZo.Models.ViewModels.PosViewModel> Html { get; private set; }
    }
}
#pragma warning restore 1591
