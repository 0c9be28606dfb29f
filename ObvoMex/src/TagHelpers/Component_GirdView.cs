/*
 * Tag helpers that rewrite custom grid markup into plain HTML. The menu tag becomes li, columns
 * becomes thead, column and template become td, editTemplate becomes tbody, and buttons,
 * containerButton and clientSideEvents become div. Each helper is bound to its parent tag through
 * ParentTag, so it only applies when nested inside the matching parent element. Most helpers first
 * strip the authored style and class attributes, then write their own attributes and wrap the
 * rendered child content. GridViewColumn reads "ToLowerCase" and "SortByFields" from the
 * TagHelperContext.Items it shares with enclosing helpers. GridViewEditTemplate sets a per-request
 * flag in HttpContext.Items.
 */
using HtmlAgilityPack;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System;
using System.Linq;
using System.Threading.Tasks;
using ObvoMex.Models;
using Utils;

namespace ObvoMex.TagHelpers
{
    /// <summary>
    /// Renders one dropdown entry as an li holding an anchor that shows the Icon image followed by
    /// the Caption text.
    /// </summary>
    [HtmlTargetElement("menu", ParentTag = "dropdownMenu")]
    public class GridViewMenu : TagHelper
    {
        public string Caption { get; set; }

        public string Icon { get; set; }

        public string Class { get; set; }

        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            output.TagName = "li";
            output.Attributes.RemoveAll("style");
            output.Attributes.RemoveAll("class");
            // The class attribute was removed just above, so the li carries a class only when
            // Class has a value.
            if (Class.IsNotEmpty())
            {
                output.Attributes.SetAttribute("class", Class);
            }
            output.Content.SetHtmlContent("<a><img src='" + Icon + "' />" + Caption + "</a>");
        }
    }

    [HtmlTargetElement("columns", ParentTag = "gridView")]
    public class GridViewColumns : TagHelper
    {
        public async override Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
        {
            output.TagName = "thead";
            output.Attributes.RemoveAll("style");
            output.Attributes.RemoveAll("class");
            var childContent = await output.GetChildContentAsync();
            string content = childContent.GetContent().ToStringEmpty();
            // Spaces are removed before the check so that variants such as "class =
            // 'extend-header'" also match, with either single or double quotes.
            bool exist = content.Replace(" ", "").ContainsIgnoreCase("class='extend-header'") || content.Replace(" ", "").ContainsIgnoreCase("class=\"extend-header\"");
            // If no child cell has the extend-header class, an empty one is appended to the end of
            // the row. For example, content "<td data-id='A'>A</td>" becomes "<tr><td
            // data-id='A'>A</td><td class='extend-header'></td></tr>".
            output.Content.SetHtmlContent("<tr>" + content + (exist ? "" : "<td class='extend-header'></td>") + "</tr>");
        }
    }

    [HtmlTargetElement("column", ParentTag = "columns")]
    public class GridViewColumn : TagHelper
    {
        public string Name { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// Written into the inline style as both min-width and width in pixels. The default of 0
        /// produces "min-width:0px; width:0px;".
        /// </summary>
        public int Width { get; set; }

        public bool Hidden { get; set; }

        public string HeaderGroup { get; set; }

        public ColumnMask Mask { get; set; }

        public ColumnType Type { get; set; }

        public TextAlign TextAlign { get; set; }
        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            // When true, data-id is written in lower case, while sort matching below is always
            // case-insensitive.
            bool ok = context.Items["ToLowerCase"].ToBool(false);
            string fields = context.Items["SortByFields"].ToStringEmpty();
            string className = null;
            if (fields.IsNotEmpty())
            {
                // SortByFields is a comma-separated list of "Field direction" entries. Entries are
                // not trimmed, so a space after a comma makes the first token empty and that entry
                // never matches.
                string[] sorts = fields.ToStringEmpty().Split(',');
                string by = sorts.FirstOrDefault(x => x.Split(' ')[0].ToLower() == Name?.ToLower());
                if (by.IsNotEmpty())
                {
                    // For example, with "Code desc,Name asc" and Name "code", the first entry
                    // matches and ends with "desc", which gives arrow-down. A matching entry with
                    // any other ending, including a bare field name, gives arrow-up.
                    className = by.EndsWith("desc") ? "arrow-down" : "arrow-up";
                }
            }
            output.TagName = "td";
            output.Attributes.RemoveAll("style");
            // A column authored with class extend-header keeps that class and gets no data-id.
            // Every other column loses its authored class and is identified by data-id instead.
            if (output.Attributes["class"]?.Value.ToStringEmpty().ToLower() != "extend-header")
            {
                output.Attributes.RemoveAll("class");
                output.Attributes.SetAttribute("data-id", ok ? Name.ToLower() : Name);
            }
            if (Hidden)
            {
                output.Attributes.SetAttribute("hidden", "hidden");
            }
            if (Mask != ColumnMask.None)
            {
                // Every mask other than None and Number is emitted as "price".
                output.Attributes.SetAttribute("data-mask", (Mask == ColumnMask.Number ? "num" : "price"));
            }
            if (Type != ColumnType.String)
            {
                // The defaults String and Left emit nothing. Any other value is written as its
                // lower-cased enum name.
                output.Attributes.SetAttribute("data-type", Type.ToString().ToLower());
            }
            if (TextAlign != TextAlign.Left)
            {
                output.Attributes.SetAttribute("data-align", TextAlign.ToString().ToLower());
            }
            if (HeaderGroup.IsNotEmpty())
            {
                output.Attributes.SetAttribute("data-group", HeaderGroup);
            }
            // This is set after the extend-header check, so a sort arrow replaces any kept class.
            if (className.IsNotEmpty())
            {
                output.Attributes.SetAttribute("class", className);
            }
            // The style attribute is always emitted, even when Width is 0.
            output.Attributes.SetAttribute("style", "min-width:" + Width + "px; width:" + Width + "px;");
            output.Content.SetHtmlContent(Caption);
        }
    }

    [HtmlTargetElement("editTemplate", ParentTag = "gridView")]
    public class GridViewEditTemplate : TagHelper
    {
        /// <summary>
        /// Injected by the framework with the current view context, which is how this helper
        /// reaches HttpContext.Items.
        /// </summary>
        [ViewContext]
        public ViewContext ViewContext { get; set; }

        public async override Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
        {
            // This flag marks the current request as having an editable grid. Setting it again
            // for a second editTemplate in the same request leaves it true.
            ViewContext.HttpContext.Items["GridViewEditable"] = true;
            output.TagName = "tbody";
            output.Attributes.RemoveAll("style");
            output.Attributes.RemoveAll("class");
            var childContent = await output.GetChildContentAsync();
            string content = childContent.GetContent();
            // All template cells are wrapped in a single row with class row-edit.
            output.Content.SetHtmlContent("<tr class='row-edit'>" + content + "</tr>");
        }
    }

    [HtmlTargetElement("template", ParentTag = "editTemplate")]
    public class GridViewTemplate : TagHelper
    {
        public bool Disabled { get; set; }

        public async override Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
        {
            output.TagName = "td";
            output.Attributes.RemoveAll("style");
            // Unlike the column header check, this comparison is case-sensitive, so only the exact
            // value "extend-data" is kept.
            if (output.Attributes["class"]?.Value.ToStringEmpty() != "extend-data")
            {
                output.Attributes.RemoveAll("class");
            }
            if (Disabled)
            {
                output.Attributes.SetAttribute("disabled", "disabled");
            }
            var childContent = await output.GetChildContentAsync();
            string content = childContent.GetContent();
            output.Content.SetHtmlContent(content);
        }
    }

    [HtmlTargetElement("buttons", ParentTag = "gridView")]
    public class GridViewButtons : TagHelper
    {
        public async override Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
        {
            output.TagName = "div";
            output.Attributes.RemoveAll("style");
            output.Attributes.RemoveAll("class");
            // Any authored class is replaced with "buttons", and the container is rendered hidden.
            output.Attributes.SetAttribute("class", "buttons");
            output.Attributes.SetAttribute("hidden", "hidden");
            var childContent = await output.GetChildContentAsync();
            string content = childContent.GetContent();
            output.Content.SetHtmlContent(content);
        }
    }

    [HtmlTargetElement("containerButton", ParentTag = "buttons")]
    public class GridViewButton : TagHelper
    {
        public async override Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
        {
            output.TagName = "div";
            output.Attributes.TryGetAttribute("class", out TagHelperAttribute className);
            // The authored class is appended after "container-button". With no authored class, the
            // value is "container-button " with a trailing space.
            output.Attributes.SetAttribute("class", "container-button " + className?.Value);
            var childContent = await output.GetChildContentAsync();
            string content = childContent.GetContent();
            output.Content.SetHtmlContent(content);
        }
    }

    [HtmlTargetElement("clientSideEvents", ParentTag = "gridView")]
    public class GridViewEvents : TagHelper
    {
        public string RowChanged { get; set; }
        public string DblClick { get; set; }
        public string SelectedChanged { get; set; }
        public string AfterLoaded { get; set; }
        public string DragRowChanged { get; set; }
        public string ExportClick { get; set; }
        public string ExpandChanged { get; set; }
        public string CustomizeFieldClick { get; set; }

        /// <summary>
        /// Each non-empty handler name is copied into an attribute with the "on" prefix on a div of
        /// class events. Handlers left empty produce no attribute.
        /// </summary>
        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            output.TagName = "div";
            output.Attributes.RemoveAll("style");
            output.Attributes.RemoveAll("class");
            output.Attributes.SetAttribute("class", "events");
            if (RowChanged.IsNotEmpty())
            {
                output.Attributes.SetAttribute("onRowChanged", RowChanged);
            }
            if (DblClick.IsNotEmpty())
            {
                output.Attributes.SetAttribute("onDblClick", DblClick);
            }
            if (SelectedChanged.IsNotEmpty())
            {
                output.Attributes.SetAttribute("onSelectedChanged", SelectedChanged);
            }
            if (AfterLoaded.IsNotEmpty())
            {
                output.Attributes.SetAttribute("onAfterLoaded", AfterLoaded);
            }
            if (DragRowChanged.IsNotEmpty())
            {
                output.Attributes.SetAttribute("onDragRowChanged", DragRowChanged);
            }
            if (ExportClick.IsNotEmpty())
            {
                output.Attributes.SetAttribute("onExportClick", ExportClick);
            }
            if (ExpandChanged.IsNotEmpty())
            {
                output.Attributes.SetAttribute("onExpandChanged", ExpandChanged);
            }
            if (CustomizeFieldClick.IsNotEmpty())
            {
                output.Attributes.SetAttribute("onCustomizeFieldClick", CustomizeFieldClick);
            }
        }
    }


    #region + package model +

    public class TGn_LoginInfo
    {
        public ConnectionSectionModel ConnectionSection { get; set; }
    }

    public class GridViewDetailModel
    {
        /// <summary>
        /// ColumnName, ColumnCaption and ColumnWidth are all plain strings here. This differs from
        /// GridViewColumn, where Width is an int.
        /// </summary>
        public string ColumnName { get; set; }

        public string ColumnCaption { get; set; }

        public string ColumnWidth { get; set; }

        public bool IsComma { get; set; }

        public string ColumnType { get; set; }

    }

    #endregion

}
