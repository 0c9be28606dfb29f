/*
 * Renders a dropdown lookup as a div with a float label, filled by reflection from any collection
 * of objects with Code and Name properties. It runs in single-select or checkbox multi-select
 * mode. Process reads each item, works out which items are selected, and then writes the final
 * DefaultValue and DefaultText into the button text and the data-value attribute. Every instance
 * shares one per-request script builder in HttpContext.Items and appends its own client
 * initialisation call to it.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using Utils;
using static Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput;
using ObvoMex.Utils;

namespace ObvoMex.TagHelpers
{
    [HtmlTargetElement("comboBox")]
    public class ComboBox : TagHelper
    {
        /// <summary>
        /// Injected by the framework, and used here only to reach the request's HttpContext.Items.
        /// </summary>
        [ViewContext]
        public ViewContext ViewContext { get; set; }

        public string Id { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Online { get; set; }

        public bool Required { get; set; }

        public bool AddedEmpty { get; set; } = true;

        public string FieldName { get; set; }

        public string Caption { get; set; }

        public bool TextWithCode { get; set; }

        public string DefaultValue { get; set; }

        public string DefaultText { get; set; }

        /// <summary>
        /// Used only in single-select mode and only when DefaultValue is empty. The default of -1
        /// matches no index, so nothing is preselected.
        /// </summary>
        public int SelectedIndex { get; set; } = -1;

        public string OnSelected { get; set; }

        public bool HasCheckBox { get; set; }

        /// <summary>
        /// Only an ICollection is read. Any other value renders an empty list and a record count of
        /// 0.
        /// </summary>
        public object For { get; set; }


        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            // Every comboBox in the request appends its init call to the same StringBuilder, so
            // the first one to render creates it.
            if (ViewContext.HttpContext.Items["ScriptBuilder"] == null)
            {
                ViewContext.HttpContext.Items.Add("ScriptBuilder", new StringBuilder());
            }

            StringBuilder sbInnerBuilder = ViewContext.HttpContext.Items["ScriptBuilder"] as StringBuilder;

            output.TagName = "div";
            output.Attributes.SetAttribute("style", "width:100%;height:32px;");
            // Puts has-float-label in front of whatever class the markup already set, instead of
            // replacing it.
            output.Attributes.SetAttribute("class", "has-float-label " + output.Attributes["class"]?.Value.ToStringEmpty());

            StringBuilder sbGrid = new StringBuilder();
            long totalCount = 0;

            if (For is ICollection)
            {
                ICollection colData = For as ICollection;

                if (colData != null && colData != null && colData.Count > 0)
                {
                    string defaultText = "";
                    string defaultValue = "";
                    List<object> collection = colData.OfType<object>().ToList();

                    // When the first item has a positive __Rc property, that value is used as the
                    // total. With 20 items whose first __Rc is 350, totalCount is 350; without
                    // __Rc it is 20.
                    totalCount = (collection[0].GetType().GetProperty("__Rc") != null && collection[0].GetType().GetProperty("__Rc").GetValue(collection[0]).ToLong() > 0 ? collection[0].GetType().GetProperty("__Rc").GetValue(collection[0]).ToLong() : colData.Count);

                    for (int i = 0; i < collection.Count; i++)
                    {
                        bool isSelected = false;

                        // An item with no Code or Name property gives an empty string instead of
                        // failing.
                        string code = collection[i].GetType().GetProperty("Code")?.GetValue(collection[i]).ToStringEmpty() ?? "";
                        string name = collection[i].GetType().GetProperty("Name")?.GetValue(collection[i]).ToStringEmpty() ?? "";

                        if (HasCheckBox)
                        {
                            // "-1000" is the select-all code used by the select-all entry rendered
                            // below, and it marks every item. Otherwise, items whose code is in
                            // the comma list are selected in collection order: DefaultValue "3,1"
                            // over codes 1,2,3 gives "1,3".
                            if (DefaultValue == ("-1000") || (DefaultValue ?? "").Split(",").Contains(code))
                            {
                                isSelected = true;
                                defaultText += (defaultText.Length > 0 ? "," : "") + name;
                                defaultValue += (defaultValue.Length > 0 ? "," : "") + code;
                            }
                        }
                        else
                        {
                            // An explicit DefaultValue takes precedence over SelectedIndex. If
                            // several items match, the last one wins.
                            if ((DefaultValue.IsNotEmpty() && code == DefaultValue) || (DefaultValue.IsEmpty() && i == SelectedIndex))
                            {
                                isSelected = true;
                                defaultText = name;
                                defaultValue = code;
                            }
                        }

                        // The 'active' class marks the choice only in single-select mode. In
                        // multi-select mode a checked checkbox does that job.
                        sbGrid.Append("<li data-code='" + WebUtility.HtmlEncode(code) + "'" + (isSelected && HasCheckBox.Not() ? " class='active'" : "") + ">" + (HasCheckBox ? "<input type='checkbox' " + (isSelected ? " checked='checked' " : "") + "class='checkbox-control'>" : "") + (TextWithCode ? WebUtility.HtmlEncode(code) + " " : "") + WebUtility.HtmlEncode(name) + "</li>");
                    }

                    // Only items actually found count as selected, so a DefaultValue that matches
                    // nothing becomes "". When the collection is empty this block is skipped, and
                    // the passed DefaultValue and DefaultText are rendered unchanged.
                    DefaultValue = defaultValue;
                    DefaultText = defaultText;
                }
            }

            // In checkbox mode the select-all entry starts checked when totalCount equals the
            // number of comma parts: 3 items with "1,2,3" gives 3 == 3. Otherwise an empty-choice
            // entry is added only when the field is not Required and AddedEmpty is set. The record
            // count footer appears only in single-select mode.
            output.Content.AppendHtml(string.Format(@"<div id='{0}' class='system-lookup-control{1}' data-value='{2}'{3}{4}{5}{6}{7} style='width:100%;'>
                                                <button class='lookup-button' data-toggle='dropdown' type='button' {8}>
                                                    <span class='text'>{9}</span>
                                                    <span class='lookup-close' hidden='hidden'></span>
                                                    <div class='caret-container'>
                                                        <span class='lookup-caret'></span>
                                                    </div>
                                                </button>
                                                <div class='dropdown-menu' id='{10}_dropdown'>
                                                    <div class='has-float-label'>
                                                        <span>{11}</span>
                                                        <input class='text-control' type='text' autocomplete='off' placeholder='جستجو...' {12}/>
                                                    </div>
                                                    <ul>
                                                        <li class='loading'><img src='{13}img/loading.gif'></li>
                                                        {14}
                                                        {15}
                                                    </ul>
                                                   {16}
                                                </div>
                                             </div>
                                         ", Id, (HasCheckBox ? " hasCheckbox" : ""), WebUtility.HtmlEncode(DefaultValue),
                                            Online ? " data-online='true'" : "",
                                            Required ? " data-required='true'" : "",
                                            OnSelected.IsNotEmpty() ? " onselected=" + OnSelected : "",
                                            FieldName.IsNotEmpty() ? " data-id=" + FieldName : "",
                                            TextWithCode ? " data-lookup='true'" : "",
                                            Enabled.Not() ? "disabled='disabled'" : "",
                                            DefaultText.IsNotEmpty() ? WebUtility.HtmlEncode(DefaultText) : "",
                                            Id,
                                            Caption,
                                            Enabled.Not() ? "disabled='disabled'" : "",
                                            ContextManager.GetRootUrl,
                                            HasCheckBox ? "<li data-code='-1000'><input type='checkbox' class='checkbox-control' " + ((totalCount == (DefaultValue ?? "").Split(",").Length) ? " checked='checked'" : "") + " />انتخاب همه</li>" :
                                            (Required.Not() && AddedEmpty ? "<li data-code=''>بدون انتخاب</li>" : ""),
                                            sbGrid,
                                            HasCheckBox.Not() ?
                                                String.Format(@"<div class='lookup-status'>
                                                        <span class='record-count'>{0}</span>
                                                        رکورد   
                                                    </div>", totalCount)
                                            : ""));

            // The caption label gets the id "lbl_" followed by Id, which lets it be addressed
            // separately from the lookup div.
            output.Content.AppendHtml("<span id='lbl_" + Id + "' style='display:inline-block;'>" + Caption + "</span>");

            // Queues the client-side lookupBuilder plugin call for this control's id in the shared
            // script builder.
            sbInnerBuilder?.Append("$('#" + Id + "').lookupBuilder(true);");
        }
    }
}
