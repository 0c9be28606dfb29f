#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    using System.Collections.Generic;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;

    #line 1 "/Views/Sale/ReportHybridBrowsing.cshtml"

    #line default
    #line hidden
    #line 2 "/Views/Sale/ReportHybridBrowsing.cshtml"
    using ObvoMex;

    #line default
    #line hidden
    #line 3 "/Views/Sale/ReportHybridBrowsing.cshtml"

    #line default
    #line hidden
    #line 4 "/Views/Sale/ReportHybridBrowsing.cshtml"

    #line default
    #line hidden
    #line 5 "/Views/Sale/ReportHybridBrowsing.cshtml"

    #line default
    #line hidden
    #line 6 "/Views/Sale/ReportHybridBrowsing.cshtml"

    #line default
    #line hidden
    #line 7 "/Views/Sale/ReportHybridBrowsing.cshtml"
    using RalroZo.Models;

    #line default
    #line hidden
    #line 8 "/Views/Sale/ReportHybridBrowsing.cshtml"
    using RalroZo.Controllers;

    #line default
    #line hidden
    #line 9 "/Views/Sale/ReportHybridBrowsing.cshtml"

    #line default
    #line hidden
    #line 11 "/Views/Sale/ReportHybridBrowsing.cshtml"

    #line default
    #line hidden
    #line 12 "/Views/Sale/ReportHybridBrowsing.cshtml"

    #line default
    #line hidden
    #line 13 "/Views/Sale/ReportHybridBrowsing.cshtml"

    #line default
    #line hidden
    #line 15 "/Views/Sale/ReportHybridBrowsing.cshtml"

    #line default
    #line hidden
    #line 16 "/Views/Sale/ReportHybridBrowsing.cshtml"

    #line default
    #line hidden
    #line 18 "/Views/Sale/ReportHybridBrowsing.cshtml"
    using Newtonsoft.Json;

    #line default
    #line hidden
    #line 19 "/Views/Sale/ReportHybridBrowsing.cshtml"

    #line default
    #line hidden
    #line 20 "/Views/Sale/ReportHybridBrowsing.cshtml"
    using ComboBox = ObvoMex.TagHelpers.ComboBox;

    #line default
    #line hidden
    #line 21 "/Views/Sale/ReportHybridBrowsing.cshtml"
    using HiddenField = ObvoMex.TagHelpers.HiddenField;

    #line default
    #line hidden
    #line 22 "/Views/Sale/ReportHybridBrowsing.cshtml"
    using NumberTextBox = ObvoMex.TagHelpers.NumberTextBox;

    #line default
    #line hidden
    #line 23 "/Views/Sale/ReportHybridBrowsing.cshtml"
    using TextArea = ObvoMex.TagHelpers.TextArea;

    #line default
    #line hidden
    #line 24 "/Views/Sale/ReportHybridBrowsing.cshtml"
    using TextBox = ObvoMex.TagHelpers.TextBox;

    #line default
    #line hidden
    #line 25 "/Views/Sale/ReportHybridBrowsing.cshtml"
    using CheckBox = ObvoMex.TagHelpers.CheckBox;

    #line default
    #line hidden
    #line 26 "/Views/Sale/ReportHybridBrowsing.cshtml"

    #line default
    #line hidden
    #line 27 "/Views/Sale/ReportHybridBrowsing.cshtml"
    using Microsoft.AspNetCore.Mvc.TagHelpers;

    #line default
    #line hidden
    #line 28 "/Views/Sale/ReportHybridBrowsing.cshtml"
    using WebOptimizer.Taghelpers;

    #line default
    #line hidden
#line 29 "/Views/Sale/ReportHybridBrowsing.cshtml"
    using GridView = ObvoMex.TagHelpers.GridView;
    
    #line default
    #line hidden
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"fd220e30aef2c0745c33f6dc4dec751c2e8d381a", @"/Views/Sale/ReportHybridBrowsing.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"9f3f31eaec361aea268c710d891a4623c9cfb56c", @"/Views/_ViewImports.cshtml")]
    public partial class Views_Sale_ReportHybridBrowsing : Microsoft.AspNetCore.Mvc.Razor.RazorPage<System.Collections.Generic.List<RalroZo.Models.YearModel>>
    {
        #line hidden
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        /// <summary>
        /// Shared slot for the execution context of the tag helper element being processed, so that
        /// one field carries the current element's state through this page's rendering.
        /// </summary>
        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Each tag helper type used by the view gets one field of its own, which holds the
        /// instance for that helper.
        /// </summary>
        private ObvoMex.TagHelpers.ComboBox __ObvoMex_TagHelpers_ComboBox;
        private Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper;
        /// <summary>
        /// The grid view has separate fields for itself, its columns container, a single column,
        /// its buttons container and a single button, so each of these element kinds keeps its own
        /// instance.
        /// </summary>
        private ObvoMex.TagHelpers.GridView __ObvoMex_TagHelpers_GridView;
        private ObvoMex.TagHelpers.GridViewColumns __ObvoMex_TagHelpers_GridViewColumns;
        private ObvoMex.TagHelpers.GridViewColumn __ObvoMex_TagHelpers_GridViewColumn;
        private ObvoMex.TagHelpers.GridViewButtons __ObvoMex_TagHelpers_GridViewButtons;
        private ObvoMex.TagHelpers.GridViewButton __ObvoMex_TagHelpers_GridViewButton;
        /// <summary>
        /// Instance of the script tag helper from the WebOptimizer library that the view imports.
        /// </summary>
        private WebOptimizer.Taghelpers.ScriptTagHelper __WebOptimizer_Taghelpers_ScriptTagHelper;
        /// <summary>
        /// Gives out the manager that opens and closes writing scopes whenever a tag helper's
        /// content has to be buffered rather than written directly.
        /// </summary>
        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                // Creation waits until the first read, so a render that never asks for a writing
                // scope never builds a manager.
                if (__backed__tagHelperScopeManager == null)
                {
                    // Passes the page's own StartTagHelperWritingScope and
                    // EndTagHelperWritingScope methods as delegates, so scopes the manager opens
                    // and closes go through the page's output stack.
                    __backed__tagHelperScopeManager = new Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                // After the first read, every later read returns the same stored manager instead
                // of building a new one.
                return __backed__tagHelperScopeManager;
            }
        }
    }
}
#pragma warning restore 1591
