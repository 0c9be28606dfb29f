/*
 * Renders a gridView element as a full-size absolutely positioned div holding a table, and builds
 * the client script that configures a jQuery gridBuilder for it. ProcessAsync passes ToLowerCase
 * and SortByFields to child tag helpers through context.Items and renders the children. It then
 * parses their markup with HtmlAgilityPack: a div with class events becomes builder method calls,
 * and header cells with data-id feed the default column, caption, width, image and price lists.
 * The script goes into a StringBuilder kept in HttpContext.Items under ScriptBuilder, shared by
 * every grid in the request. For one entry assembly name, GetCustomizeGridColumnsAsync may rebuild
 * the header cells from database rows.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using System.Text;
using System;
using HtmlAgilityPack;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.SignalR;
using Utils;
using Newtonsoft.Json;
using ObvoMex.Models;

namespace ObvoMex.TagHelpers
{
    /// <summary>
    /// Only the listed child tags may appear inside gridView; their rendered output becomes the
    /// table content parsed in ProcessAsync.
    /// </summary>
    [HtmlTargetElement("gridView")]
    [RestrictChildren("columns", "dropdownMenu", "editTemplate", "buttons", "clientSideEvents")]
    public class GridView : TagHelper
    {
        [ViewContext]
        public ViewContext ViewContext { get; set; }
        public string Id { get; set; }
        public int? TabIndex { get; set; }
        public string KeyField { get; set; }
        public string EntityName { get; set; }
        public string SortByFields { get; set; }
        public string Caption { get; set; }
        public string GroupingName { get; set; }
        public bool OfflinePaging { get; set; }
        public bool OfflinePagingSortable { get; set; }
        public bool NoPaging { get; set; }
        public bool Grouping { get; set; }
        public bool MultiSelect { get; set; }
        public bool ExportExcel { get; set; }
        public bool ToLowerCase { get; set; }
        public bool CanModify { get; set; } = true;
        public int PageSize { get; set; } = 100;
        public bool Enabled { get; set; } = true;
        public bool Expandable { get; set; }
        public async override System.Threading.Tasks.Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
        {
            // The first grid in a request creates the shared script buffer; later grids in the
            // same request append to that same instance.
            if (ViewContext.HttpContext.Items["ScriptBuilder"] == null) { ViewContext.HttpContext.Items.Add("ScriptBuilder", new StringBuilder()); }
            StringBuilder scriptBuilder = ViewContext.HttpContext.Items["ScriptBuilder"] as StringBuilder;
            output.TagName = "div";
            output.Attributes.RemoveAll("style");
            output.Attributes.RemoveAll("class");
            output.Attributes.SetAttribute("id", Id);
            output.Attributes.SetAttribute("class", "grid");
            output.Attributes.SetAttribute("style", "position:absolute;top:0;bottom:0;left:0;right:0;");
            if (KeyField.IsNotEmpty()) { output.Attributes.SetAttribute("data-key", KeyField); }
            if (EntityName.IsNotEmpty()) { output.Attributes.SetAttribute("data-entity", EntityName); }
            if (TabIndex.IsNotEmpty()) { output.Attributes.SetAttribute("tabindex", TabIndex); }
            // These are added before GetChildContentAsync so child tag helpers can read them while
            // they render.
            context.Items.Add("ToLowerCase", ToLowerCase);
            context.Items.Add("SortByFields", SortByFields);
            string innerHtml = (await output.GetChildContentAsync()).GetContent();
            // This is read only after the children have rendered, so a flag set in
            // HttpContext.Items during that rendering is seen. Removing it keeps a later grid in
            // the same request from inheriting it.
            bool editable = ViewContext.HttpContext.Items["GridViewEditable"].ToBool(false);
            ViewContext.HttpContext.Items.Remove("GridViewEditable");
            string popMenu = "";

            StringBuilder script = new StringBuilder();
            // Editing or any grouping forces client-side paging. For example, Grouping false with
            // GroupingName "Region" still gives OfflinePaging true, and this forced value is what
            // the script sends.
            OfflinePaging = OfflinePaging || editable || Grouping || GroupingName.IsNotEmpty();
            // Optional keys are emitted only when they apply; canModify:false appears only for an
            // editable grid with CanModify off. Booleans become JavaScript literals, so True gives
            // true.
            script.Append("$('#" + Id + "').gridBuilder({" + (SortByFields.IsNotEmpty() ? "sortByFields:'" + SortByFields + "'," : "") + (Expandable ? "expandable:true," : "") + (editable && !CanModify ? "canModify:false," : "") + "exportExcel:" + ExportExcel.ToString().ToLower() + ", offlinePagingSortable:" + OfflinePagingSortable.ToString().ToLower() + ", noPaging:" + NoPaging.ToString().ToLower() + ", grouping:" + Grouping.ToString().ToLower() + ", groupingName:'" + GroupingName + "', editable:" + editable.ToString().ToLower() + ", multiSelect: " + MultiSelect.ToString().ToLower() + ", offlinePaging: " + OfflinePaging.ToString().ToLower() + ", pageSize: " + PageSize.ToString() + ", popupMenuItems: " + (popMenu.IsEmpty() ? "null" : popMenu) + "});");
            // Later calls go through a global named Id plus Builder, so Id orders gives
            // ordersBuilder.setCaption('...').
            if (Caption.IsNotEmpty()) { script.Append(Id + "Builder.setCaption('" + Caption + "');"); }
            if (!Enabled) { script.Append(Id + "Builder.setEnabled(false);"); }
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(innerHtml);
            // This finds a top-level div whose class is exactly events. Each of its other
            // non-empty attributes becomes a builder call, and the div is removed so it does not
            // render inside the table.
            HtmlNode events = doc.DocumentNode.SelectSingleNode("div[@class='events']");
            if (events != null)
            {
                foreach (HtmlAttribute attribute in events.Attributes)
                {
                    // OriginalName keeps the attribute's case, which HtmlAgilityPack lowercases in
                    // Name. For example, onRowClick="pick" gives ordersBuilder.onRowClick(pick);
                    // the value is inserted as script, not as a quoted string.
                    if (attribute.Name != "class" && attribute.Value.IsNotEmpty()) { script.Append(Id + "Builder." + attribute.OriginalName + "(" + attribute.Value + ");"); }
                }
                events.Remove();
            }
            // These are header cells under any row of a top-level thead; their order sets the
            // order of every list built below.
            HtmlNodeCollection columns = doc.DocumentNode.SelectNodes("thead //tr//td");
            string extendFields = "", fields = "", captions = "", widths = "", images = "", commas = "";
            for (int i = 0; i < columns.Count; i++)
            {
                string caption = columns[i].InnerHtml;
                if (columns[i].HasAttributes)
                {
                    HtmlAttribute column = columns[i].Attributes.FirstOrDefault((x) => x.Name == "data-id");
                    HtmlAttribute widthDefine = columns[i].Attributes.FirstOrDefault(x => x.Name == "style");
                    HtmlAttribute extend = columns[i].Attributes.FirstOrDefault(x => x.Name == "class");
                    HtmlAttribute dataType = columns[i].Attributes.FirstOrDefault(x => x.Name == "data-type");
                    HtmlAttribute dataMask = columns[i].Attributes.FirstOrDefault(x => x.Name == "data-mask");
                    // Only cells with data-id count as data columns. A cell with an empty caption
                    // still adds its field but adds no caption entry.
                    if (column != null)
                    {
                        if (caption.IsNotEmpty())
                        {
                            captions = captions + (captions.IsNotEmpty() ? "," : "") + caption;
                        }
                        fields = fields + (fields.IsNotEmpty() ? "," : "") + column.Value;
                        if (widthDefine != null)
                        {
                            // The min check skips min-width, which also contains "width:". For
                            // example, "min-width:120px;width:150px;" yields "width:150px", which
                            // splits to "150px" and leaves "150".
                            string wid = widthDefine.Value.Split(";").FirstOrDefault(x => !x.Contains("min") && x.Contains("width:"));
                            if (wid != null)
                            {
                                widths = widths + (widths.IsNotEmpty() ? "," : "") + wid.Split(":")[1].Replace("px", "");
                            }
                        }
                        // The images and commas lists are both keyed by field name, taken from
                        // data-id.
                        if (dataType != null && dataType.Value == "image")
                        {
                            images = images + (images.IsNotEmpty() ? "," : "") + column.Value;
                        }
                        if (dataMask != null && dataMask.Value == "price")
                        {
                            commas = commas + (commas.IsNotEmpty() ? "," : "") + column.Value;
                        }
                    }
                    // If several cells carry extend-header, the last one's caption wins; the cell
                    // need not have data-id.
                    if (extend != null && extend.Value == "extend-header")
                    {
                        extendFields = caption;
                    }
                }
            }
            // Database column settings apply only for one entry assembly name; a null name skips
            // them. The default lists are already built from the markup, so a rebuilt header
            // changes only the rendered cells.
            string? ver = Assembly.GetEntryAssembly()?.GetName().Name;
            if(ver == "RalroZo")
                await GetCustomizeGridColumnsAsync(doc, columns);
            // Each list is sent as one comma-joined string in single quotes, such as fields
            // 'Code,Name' and widths '80,200'.
            script.Append("$('#" + Id + "').gridBuilder().defaultExtendedColumns='" + extendFields + "';");
            script.Append("$('#" + Id + "').gridBuilder().defaultColumns='" + fields + "';");
            script.Append("$('#" + Id + "').gridBuilder().defaultColumnsCaption='" + captions + "';");
            script.Append("$('#" + Id + "').gridBuilder().defaultColumnsWidth='" + widths + "';");
            script.Append("$('#" + Id + "').gridBuilder().defaultColumnsCommas='" + commas + "';");
            script.Append("$('#" + Id + "').gridBuilder().defaultColumnsImages='" + images + "';");
            // The children's markup, including thead and any rows, is wrapped in a table; an empty
            // tbody is added only when the grid is not editable.
            output.Content.SetHtmlContent("<table>" +
                                          doc.DocumentNode.InnerHtml +
                                          (editable ? "" : "<tbody></tbody>") +
                                          "</table>");
            scriptBuilder?.Append(script);
        }
        /// <summary>
        /// This looks up saved column settings for the grid and, when rows exist, rebuilds the
        /// header row from them. It needs an X-User-Token header and a form-content request;
        /// otherwise gridDetails stays empty and the markup is unchanged.
        /// </summary>
        private async System.Threading.Tasks.Task GetCustomizeGridColumnsAsync(HtmlDocument doc, HtmlNodeCollection columns)
        {
            List<GridViewDetailModel> gridDetails = new();
            string Token = ViewContext.HttpContext.Request.Headers["X-User-Token"].ToStringEmpty();
            if (Token.IsNotEmpty())
            {
                if (ViewContext.HttpContext.Request.HasFormContentType)
                {
                    // The token header carries JSON login info. Its ConnectionSection supplies
                    // server, database, user and password, and missing parts become empty strings.
                    TGn_LoginInfo loginInformation = JsonConvert.DeserializeObject<TGn_LoginInfo>(Token);
                    ConnectionSectionModel? connectionSection = loginInformation.ConnectionSection;
                    SqlConnectionStringBuilder connectionBuilder = new SqlConnectionStringBuilder
                    {
                        DataSource = connectionSection.Server ?? "",
                        InitialCatalog = connectionSection.Database ?? "",
                        UserID = connectionSection.User ?? "",
                        Password = connectionSection.Password ?? ""
                    };
                    string? connectionString = connectionBuilder.ConnectionString;
                    SqlConnection _conn = new SqlConnection() { ConnectionString = (connectionString) };
                    // The grid definition is matched by page through ClassNameForm and by grid Id
                    // through DbGridName. Columns are aliased to GridViewDetailModel's property
                    // names.
                    string query =
                                     @"
                                     SELECT ColumnName = ColumnName_En,
                                            ColumnCaption = ColumnName_Fr,
                                            ColumnWidth,
                                            IsComma = IsKamaFromat,
                                            ColumnType,
                                            ColumnOrder
                                     FROM Gn_GridViewDetail 
                                     WHERE CodeHdr IN (
                                                        SELECT TOP 1 Code 
                                                        FROM Gn_GridView
                                                        WHERE ClassNameForm = @ClassNameForm 
                                                        AND DbGridName = @GridName
                                                      )";
                    // The request path, passed through RemoveLeft(1), is the value matched against
                    // ClassNameForm.
                    string? path = ViewContext.HttpContext.Request.Path.ToStringEmpty().RemoveLeft(1);
                    gridDetails = await DataAccess.GetTempDataSetAsync<GridViewDetailModel>(_conn, query, new { ClassNameForm = path, GridName = Id });
                }
            }
            if (gridDetails.Count > 0)
            {
                var theadTr = doc.DocumentNode.SelectSingleNode("thead //tr");
                // The markup's header cells are removed, then one cell is appended per returned
                // row, in row order. Each cell carries the attributes that ProcessAsync's loop
                // reads.
                theadTr.RemoveChildren(columns);
                foreach (var colModel in gridDetails)
                {
                    var colNode = doc.CreateElement("td");
                    colNode.Attributes.Add("data-id", colModel.ColumnName);
                    colNode.InnerHtml = colModel.ColumnCaption;
                    if (colModel.IsComma) { colNode.Attributes.Add("data-mask", "price"); }
                    if (colModel.ColumnType?.ToLower() == "image") { colNode.Attributes.Add("data-type", "image"); }
                    if (colModel.ColumnWidth != null)
                    {
                        // Width sets both min-width and width, so 80 gives
                        // min-width:80px;width:80px;.
                        colNode.Attributes.Add("style", "min-width:" + colModel.ColumnWidth + "px;width:" + colModel.ColumnWidth + "px;");
                    }
                    theadTr.AppendChild(colNode);
                }
                // A rebuilt header always ends with an empty extend-header cell, since the removed
                // cells may have included one.
                var extendColNode = doc.CreateElement("td");
                extendColNode.AddClass("extend-header");
                theadTr.AppendChild(extendColNode);
            }
        }
    }
}
