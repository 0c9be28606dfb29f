/*
 * Renders a settings form whose model type is a list of config parameters. The "type" query value
 * picks the layout: either one lookup combo for the opening-store customer, or two combos for the
 * added and reduced store document types. Every combo goes through the same sequence: open a
 * scope, set Id and FieldName from shared static attributes, capture the translated caption and
 * the ViewBag defaults as strings, run the helper, write its output, then close the scope. A
 * "styles" section adds spacing, and a "scripts" section supplies save() and the per-combo lookup
 * loader.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    using Microsoft.AspNetCore.Razor.TagHelpers;
    using WebOptimizer.Taghelpers;
    using ObvoMex.TagHelpers;
    /// <summary>
    /// Each attribute pairs a source path with its SHA1 checksum, so the host can tell when that
    /// source no longer matches this class.
    /// </summary>
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"9a7a38e9d66cbb89aea12583d174f4bd728b854e", @"/Views/Setting/OpeningStoreSetting.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"9f3f31eaec361aea268c710d891a4623c9cfb56c", @"/Views/_ViewImports.cshtml")]
    public class Views_Setting_OpeningStoreSetting : Microsoft.AspNetCore.Mvc.Razor.RazorPage<List<RalroZo.Models.ConfigParamModel>>
    {
        /// <summary>
        /// These static attributes are reused on every render, one id and field-name pair per
        /// combo. Each combo copies its Id or FieldName from one of them and also adds the same
        /// instance to its context, so editing a value here changes both the property and the
        /// emitted attribute.
        /// </summary>
        private static readonly TagHelperAttribute __tagHelperAttribute_0 = new TagHelperAttribute("id", "cboOpeningStoreCustomer", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute __tagHelperAttribute_1 = new TagHelperAttribute("field-name", "ThStartDocAnbar", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// The id read by the lookup script as the added-stock combo, which it filters to document
        /// types with StateInOut 1.
        /// </summary>
        private static readonly TagHelperAttribute __tagHelperAttribute_2 = new TagHelperAttribute("id", "cboAddedStoreType", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute __tagHelperAttribute_3 = new TagHelperAttribute("field-name", "AnbarSanadMoadelEzafiAnbar", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// The id read by the lookup script as the reduced-stock combo, which it filters to
        /// document types with StateInOut -1.
        /// </summary>
        private static readonly TagHelperAttribute __tagHelperAttribute_4 = new TagHelperAttribute("id", "cboReducedStoreType", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute __tagHelperAttribute_5 = new TagHelperAttribute("field-name", "AnbarSanadMoadelKasrAnbar", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        #pragma warning disable 0169
        /// <summary>
        /// Holds the context of the tag helper being built. Begin replaces it and End hands back
        /// the enclosing one, so each Begin must be matched by End before the next element or
        /// section starts.
        /// </summary>
        private TagHelperExecutionContext __tagHelperExecutionContext;
        #pragma warning restore 0169
        /// <summary>
        /// One runner serves every tag helper on the page, because each RunAsync call receives the
        /// context to run as its argument.
        /// </summary>
        private TagHelperRunner __tagHelperRunner = new TagHelperRunner();
        #pragma warning disable 0169
        /// <summary>
        /// Receives the string captured between BeginWriteTagHelperAttribute and
        /// EndWriteTagHelperAttribute just before it is copied into a combo property; each capture
        /// overwrites it.
        /// </summary>
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        /// <summary>
        /// Reassigned for each of the three combos, so it only refers to the combo in the current
        /// scope.
        /// </summary>
        private global::ObvoMex.TagHelpers.ComboBox __ObvoMex_TagHelpers_ComboBox;
        private global::WebOptimizer.Taghelpers.ScriptTagHelper __WebOptimizer_Taghelpers_ScriptTagHelper;
        private TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Created on first use and bound to this page's writing-scope callbacks, which let a tag
        /// helper's child content be written into its own buffer instead of the response.
        /// </summary>
        private TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        #pragma warning disable 1998
        /// <summary>
        /// Writes the body markup in order and registers the two sections; the section lambdas run
        /// only when the layout renders those sections, not at the point they are defined here.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // Defining the same section name twice on one page throws, so "styles" and "scripts"
            // must each be defined exactly once.
            DefineSection("styles", async() => {
                WriteLiteral("\r\n    <style>\r\n    .has-float-label {\r\n        margin-bottom: 26px;\r\n    }\r\n    </style>\r\n");
            }
            );
            WriteLiteral("<div class=\"col-xs-12 no-padding\">\r\n    <div class=\"form-card\" style=\"padding-bottom: 20px;padding-top:32px;height:240px\">\r\n");
            // Only the exact string "1" shows the customer combo; any other result shows the two
            // document type combos instead.
            if (ObvoMex.Utils.ContextManager.GetQuery("type") == "1")
            {
                WriteLiteral("            <div class=\"col-xs-12\">\r\n                ");
                // The empty child-content lambda means the combo has no inner markup of its own.
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("comboBox", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "9a7a38e9d66cbb89aea12583d174f4bd728b854e6367", async() => {
                }
                );
                __ObvoMex_TagHelpers_ComboBox = CreateTagHelper<global::ObvoMex.TagHelpers.ComboBox>();
                __tagHelperExecutionContext.Add(__ObvoMex_TagHelpers_ComboBox);
                __ObvoMex_TagHelpers_ComboBox.Id = (string)__tagHelperAttribute_0.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
                __ObvoMex_TagHelpers_ComboBox.FieldName = (string)__tagHelperAttribute_1.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
                // Text written between these two calls is captured rather than sent to the
                // response; because WriteLiteral is used, the translated caption is not
                // HTML-encoded.
                BeginWriteTagHelperAttribute();
                WriteLiteral(RalroZo.Translate.GetValue("طرف حساب افتتاحیه انبار"));
                __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
                __ObvoMex_TagHelpers_ComboBox.Caption = __tagHelperStringValueBuffer;
                __tagHelperExecutionContext.AddTagHelperAttribute("caption", __ObvoMex_TagHelpers_ComboBox.Caption, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                __ObvoMex_TagHelpers_ComboBox.Online = true;
                __tagHelperExecutionContext.AddTagHelperAttribute("online", __ObvoMex_TagHelpers_ComboBox.Online, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                BeginWriteTagHelperAttribute();
#nullable restore
#line 6 "E:\Projects\VALTELIX\ValtelixPlus\RalroZo\Views\Setting\OpeningStoreSetting.cshtml"
                             // Write HTML-encodes the ViewBag value into the capture buffer. A
                             // null entry writes nothing, so DefaultText becomes an empty string.
                             Write(ViewBag.OpeningStoreCustomerName);

#line default
#line hidden
#nullable disable
                __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
                __ObvoMex_TagHelpers_ComboBox.DefaultText = __tagHelperStringValueBuffer;
                __tagHelperExecutionContext.AddTagHelperAttribute("default-text", __ObvoMex_TagHelpers_ComboBox.DefaultText, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                BeginWriteTagHelperAttribute();
#nullable restore
#line 6 "E:\Projects\VALTELIX\ValtelixPlus\RalroZo\Views\Setting\OpeningStoreSetting.cshtml"
                                            // The preselected value comes from a separate ViewBag
                                            // entry from the display text, so the two are captured
                                            // and set independently.
                                            Write(ViewBag.OpeningStoreCustomer);

#line default
#line hidden
#nullable disable
                __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
                __ObvoMex_TagHelpers_ComboBox.DefaultValue = __tagHelperStringValueBuffer;
                __tagHelperExecutionContext.AddTagHelperAttribute("default-value", __ObvoMex_TagHelpers_ComboBox.DefaultValue, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                // Running the helper lets the combo build its own output from the properties set
                // above.
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                // If the helper left the content untouched, SetOutputContentAsync fills it from
                // the empty child content.
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                // Output must be written before End, because End restores the enclosing context
                // and this combo's output is no longer reachable through the field afterward.
                Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                WriteLiteral("\r\n            </div>\r\n");
            }
            else
            {
                // This branch emits two combos in sequence, the added type first. Each is opened
                // and closed before the next Begin, so the single context field and combo field
                // never hold two elements at once.
                WriteLiteral("            <div class=\"col-xs-12\">\r\n                ");
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("comboBox", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "9a7a38e9d66cbb89aea12583d174f4bd728b854e10709", async() => {
                }
                );
                __ObvoMex_TagHelpers_ComboBox = CreateTagHelper<global::ObvoMex.TagHelpers.ComboBox>();
                __tagHelperExecutionContext.Add(__ObvoMex_TagHelpers_ComboBox);
                __ObvoMex_TagHelpers_ComboBox.Id = (string)__tagHelperAttribute_2.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_2);
                __ObvoMex_TagHelpers_ComboBox.FieldName = (string)__tagHelperAttribute_3.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_3);
                BeginWriteTagHelperAttribute();
                WriteLiteral(RalroZo.Translate.GetValue("سند معادل مغایرت اضافی انبار"));
                __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
                __ObvoMex_TagHelpers_ComboBox.Caption = __tagHelperStringValueBuffer;
                __tagHelperExecutionContext.AddTagHelperAttribute("caption", __ObvoMex_TagHelpers_ComboBox.Caption, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                __ObvoMex_TagHelpers_ComboBox.Online = true;
                __tagHelperExecutionContext.AddTagHelperAttribute("online", __ObvoMex_TagHelpers_ComboBox.Online, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                BeginWriteTagHelperAttribute();
#nullable restore
#line 18 "E:\Projects\VALTELIX\ValtelixPlus\RalroZo\Views\Setting\OpeningStoreSetting.cshtml"
                             // Same encoding and null handling as the customer combo; the display
                             // text comes from the AddedTypeName entry.
                             Write(ViewBag.AddedTypeName);

#line default
#line hidden
#nullable disable
                __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
                __ObvoMex_TagHelpers_ComboBox.DefaultText = __tagHelperStringValueBuffer;
                __tagHelperExecutionContext.AddTagHelperAttribute("default-text", __ObvoMex_TagHelpers_ComboBox.DefaultText, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                BeginWriteTagHelperAttribute();
#nullable restore
#line 18 "E:\Projects\VALTELIX\ValtelixPlus\RalroZo\Views\Setting\OpeningStoreSetting.cshtml"
                                           // The preselected code for the added-type combo,
                                           // captured the same way as its display text.
                                           Write(ViewBag.AddedTypeCode);

#line default
#line hidden
#nullable disable
                __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
                __ObvoMex_TagHelpers_ComboBox.DefaultValue = __tagHelperStringValueBuffer;
                __tagHelperExecutionContext.AddTagHelperAttribute("default-value", __ObvoMex_TagHelpers_ComboBox.DefaultValue, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                // The second combo's wrapper adds a top margin so the two combos sit apart.
                WriteLiteral("\r\n            </div>\r\n            <div class=\"col-xs-12\" style=\"margin-top:7px\">\r\n                ");
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("comboBox", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "9a7a38e9d66cbb89aea12583d174f4bd728b854e14857", async() => {
                }
                );
                __ObvoMex_TagHelpers_ComboBox = CreateTagHelper<global::ObvoMex.TagHelpers.ComboBox>();
                __tagHelperExecutionContext.Add(__ObvoMex_TagHelpers_ComboBox);
                __ObvoMex_TagHelpers_ComboBox.Id = (string)__tagHelperAttribute_4.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_4);
                __ObvoMex_TagHelpers_ComboBox.FieldName = (string)__tagHelperAttribute_5.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_5);
                BeginWriteTagHelperAttribute();
                WriteLiteral(RalroZo.Translate.GetValue("سند معادل مغایرت کسر انبار"));
                __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
                __ObvoMex_TagHelpers_ComboBox.Caption = __tagHelperStringValueBuffer;
                __tagHelperExecutionContext.AddTagHelperAttribute("caption", __ObvoMex_TagHelpers_ComboBox.Caption, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                __ObvoMex_TagHelpers_ComboBox.Online = true;
                __tagHelperExecutionContext.AddTagHelperAttribute("online", __ObvoMex_TagHelpers_ComboBox.Online, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                BeginWriteTagHelperAttribute();
#nullable restore
#line 25 "E:\Projects\VALTELIX\ValtelixPlus\RalroZo\Views\Setting\OpeningStoreSetting.cshtml"
                             // The display text for the reduced-type combo, from its own ViewBag
                             // entry.
                             Write(ViewBag.ReducedTypeName);

#line default
#line hidden
#nullable disable
                __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
                __ObvoMex_TagHelpers_ComboBox.DefaultText = __tagHelperStringValueBuffer;
                __tagHelperExecutionContext.AddTagHelperAttribute("default-text", __ObvoMex_TagHelpers_ComboBox.DefaultText, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                BeginWriteTagHelperAttribute();
#nullable restore
#line 25 "E:\Projects\VALTELIX\ValtelixPlus\RalroZo\Views\Setting\OpeningStoreSetting.cshtml"
                                            // The preselected code for the reduced-type combo.
                                            Write(ViewBag.ReducedTypeCode);

#line default
#line hidden
#nullable disable
                __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
                __ObvoMex_TagHelpers_ComboBox.DefaultValue = __tagHelperStringValueBuffer;
                __tagHelperExecutionContext.AddTagHelperAttribute("default-value", __ObvoMex_TagHelpers_ComboBox.DefaultValue, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                WriteLiteral("\r\n            </div>\r\n");
            }
            // The button calls save() from the scripts section and returns false so the click has
            // no further default action.
            WriteLiteral("    </div>\r\n</div>\r\n<div class=\"col-xs-12 navbar-fixed-bottom header\">\r\n    <input type=\"button\" class=\"button-accept\" onclick=\"save(); return false;\"");
            // BeginWriteAttribute, WriteAttributeValue and EndWriteAttribute must run in this
            // order to emit one complete value attribute.
            BeginWriteAttribute("value", " value=\"", 1613, "\"", 1647, 1);
#nullable restore
#line 31 "E:\Projects\VALTELIX\ValtelixPlus\RalroZo\Views\Setting\OpeningStoreSetting.cshtml"
// The final false marks the translated label as non-literal, so it is HTML-encoded when written.
WriteAttributeValue("", 1621, RalroZo.Translate.GetValue("ثبت"), 1621, 26, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" />\r\n</div>\r\n\r\n");
            // The scripts section wraps its inline code in a script tag helper, which processes
            // the tag the same way the combos are processed.
            DefineSection("scripts", async() => {
                WriteLiteral("\r\n");
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "9a7a38e9d66cbb89aea12583d174f4bd728b854e19773", async() => {
                    // save() builds one {Param, Value} object per element with class
                    // system-lookup-control, taking Param from data-id and Value from the lookup
                    // builder, and sends the whole array as configList in a single call. On
                    // success it shows the saved message, then closes the top modal.
                    // getEventLookupCombo chooses the endpoint by combo id; an unknown id leaves
                    // url empty and returns without making any request.
                    WriteLiteral("\r\n    function save(){\r\n        var model = [];\r\n        $(\".system-lookup-control\").each(function(){\r\n            model.push({ Param: $(this).attr(\"data-id\"), Value: $(this).lookupBuilder().getSelectedValue() });\r\n        });\r\n        ajax({\r\n            loading: true,\r\n            url: \"GeneralApi/SetConfigArray\",\r\n            data: { configList: model },\r\n            success: function (result) {\r\n                showMsgModal(2, window.top.settingsSaved);\r\n                closeTopModal();\r\n            }\r\n        });\r\n    }\r\n\r\n    async function getEventLookupCombo($combo, search, code) {\r\n        var id = $combo.attr(\"id\");\r\n        var url = \"\";\r\n        var data = null;\r\n        switch (id) {\r\n            case \"cboOpeningStoreCustomer\":\r\n                url = \"GeneralApi/GetCustomerList\";\r\n                data = { type: -1, pageNo: 1, selectedCode: code, search: search };\r\n                break;\r\n            case \"cboAddedStoreType\": case \"cboReducedStoreType\":\r\n                url = \"SaleApi/GetDocumentT");
                    // The two literals are written back to back, so splitting the script mid-word
                    // is harmless. Document types are requested with state 2 and then filtered on
                    // the client: the added combo keeps rows with StateInOut 1, the reduced combo
                    // keeps rows with -1, and the customer list is bound unfiltered. For example,
                    // a result with StateInOut values 1, -1 and 1 gives the added combo two rows
                    // and the reduced combo one.
                    WriteLiteral("ypeList\";\r\n                data = { state: 2, pageNo: 1, selectedCode: code, search: search };\r\n                break;\r\n        }\r\n        if (url === \"\")\r\n            return;\r\n        await ajax({\r\n            url: url,\r\n            loading: false,\r\n            data: data,\r\n            success: function (result) {\r\n                if (id === \"cboAddedStoreType\")\r\n                    result = result.filter(x=>x.StateInOut === 1)\r\n                if (id === \"cboReducedStoreType\")\r\n                    result = result.filter(x=>x.StateInOut === -1)\r\n                $combo.lookupBuilder().bindData(result);\r\n            }\r\n        });\r\n    }\r\n");
                }
                );
                // The script helper is attached after Begin and before RunAsync, the same order
                // the combos use.
                __WebOptimizer_Taghelpers_ScriptTagHelper = CreateTagHelper<global::WebOptimizer.Taghelpers.ScriptTagHelper>();
                __tagHelperExecutionContext.Add(__WebOptimizer_Taghelpers_ScriptTagHelper);
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    // An unchanged script tag gets its inline code as content here.
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                // The trailing line break follows the script tag inside the section.
                WriteLiteral("\r\n");
            }
            );
        }
        #pragma warning restore 1998
        /// <summary>
        /// Properties marked with this attribute are filled by the view activator before
        /// ExecuteAsync runs; the private setters stop page code from replacing them.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        /// <summary>
        /// Typed to the same list model as the page, so its expression helpers work against that
        /// list.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<List<RalroZo.Models.ConfigParamModel>> Html { get; private set; }
    }
}
#pragma warning restore 1591
