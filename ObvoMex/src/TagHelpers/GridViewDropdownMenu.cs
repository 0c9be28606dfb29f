/*
 * Renders a dropdownMenu inside a gridView as a hidden div with class dropdown-menu. Any style or
 * class given in markup is discarded, and the rendered child content is wrapped in a ul.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using HtmlAgilityPack;
using System.Data.SqlClient;
using Microsoft.AspNetCore.SignalR;

namespace ObvoMex.TagHelpers
{
    [HtmlTargetElement("dropdownMenu", ParentTag = "gridView")]
    public class GridViewDropdownMenu : TagHelper
    {
        public override async System.Threading.Tasks.Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
        {
            output.TagName = "div";
            output.Attributes.RemoveAll("style");
            output.Attributes.RemoveAll("class");
            output.Attributes.SetAttribute("class", "dropdown-menu");
            output.Attributes.SetAttribute("hidden", "hidden");
            string innerHtml = (await output.GetChildContentAsync()).GetContent();
            // Child content is inserted unencoded inside the ul.
            output.Content.SetHtmlContent("<ul>" + innerHtml + "</ul>");
        }
    }
}
