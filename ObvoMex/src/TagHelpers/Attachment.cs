/*
 * Renders an attachments widget as a div that fills its positioned parent, built from a list of
 * attachment models. Process first builds one download row per file into a local buffer. It then
 * writes the attach icon, a count badge and a container that holds the upload area with those rows
 * after it. The badge and the container are shown or hidden depending on whether the list has any
 * items.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;
using ObvoMex.Models;
using ObvoMex.Utils;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Utils;

namespace ObvoMex.TagHelpers
{
    /// <summary>
    /// The 'attachment' element becomes the root div, and its id and data-download-url attributes
    /// come from the properties below.
    /// </summary>
    [HtmlTargetElement("attachment")]
    public class Attachment : TagHelper
    {
        public string Id { get; set; }

        public string DownloadUrl { get; set; }

        /// <summary>
        /// Files to list. A null or empty list renders no rows and a badge count of 0.
        /// </summary>
        public List<AttachmentSharedModel> For { get; set; }

        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            StringBuilder htmlAttachGrid = new StringBuilder();

            // The null-conditional compares null with 0, which is false, so a null list skips the
            // loop as an empty one does.
            if (For?.Count > 0)
            {
                foreach (var item in For)
                {
                    // One row per file: data-value carries the encoded Code, and the icon path
                    // uses the file extension without its dot. Sizes of 1024 or more are divided
                    // by 1024 and shown as KB, so 2048 gives "2KB", while 900 gives "900Byte".
                    htmlAttachGrid.Append("<div class='attach-download' data-value='" + WebUtility.HtmlEncode(item.Code.ToString()) + "'>   <div class= 'col-lg-12 col-md-12 col-sm-12 col-xs-12 attach-download-file text-ellipsis' >       <span>" + WebUtility.HtmlEncode(item.FileName) + "</span>   </div>   <div class='attach-download-size'>       <img src='" + ContextManager.GetRootUrl + "img/fileFormat/" + (item.FileName.IsNotEmpty() ? WebUtility.HtmlEncode(Path.GetExtension(item.FileName).TrimStart('.')) : "") + ".svg'>       <span>" + (item.FileSize >= 1024 ? (item.FileSize / 1024).ToString() + "KB" : item.FileSize.ToString() + "Byte") + "</span>   </div>   <div class='attach-download-delete'>       <img src='" + ContextManager.GetRootUrl + "img/shared/delete-trash.png' />   </div>   <div class='attach-download-icon'>       <img src='" + ContextManager.GetRootUrl + "img/shared/download.png' />   </div></div>");
                }
            }

            output.TagName = "div";
            // Any class given in the markup is dropped so the root carries only
            // system-attach-control.
            output.Attributes.RemoveAll("class");
            output.Attributes.SetAttribute("id", Id);
            output.Attributes.SetAttribute("class", "system-attach-control");
            output.Attributes.SetAttribute("data-download-url", DownloadUrl);
            // Inset 0 on all four sides with absolute position stretches the widget over its
            // nearest positioned ancestor.
            output.Attributes.SetAttribute("style", "position:absolute;top:0;bottom:0;left:0;right:0;");

            output.Content.AppendHtml("<img src='" + ContextManager.GetRootUrl + "img/shared/attach.png' />");
            // The badge shows the file count, which is 0 when For is null. The badge is hidden
            // when there are no files, and the container when there are.
            output.Content.AppendHtml("<div class='attach-notify' " + ((For?.Count ?? 0) > 0 ? "" : " hidden='hidden'") + ">" + (For?.Count ?? 0) + "</div>");
            // The upload area comes first inside the container, and the file rows built above are
            // appended after it.
            output.Content.AppendHtml("<div class='attach-container' " + ((For?.Count ?? 0) > 0 ? " hidden='hidden'" : "") + ">" +
                                       "   <div class='attach-upload'>" +
                                       "       <div class='col-xs-12 attach-border'>" +
                                       "           <div class='col-xs-12 no-padding text-center attach-drag'>" +
                                       "               <span>فایل خود را اینجا رها کنید</span>" +
                                       "           </div>" +
                                       "           <div class='col-xs-12 no-padding text-center' style='margin: 2px 0;'>" +
                                       "               <span>یا</span>" +
                                       "           </div>" +
                                       "           <input type = 'file' />" +
                                       "           <div class='col-xs-12 text-center'>" +
                                       "               <div class='attach-file'>" +
                                       "                   <img src = '" + ContextManager.GetRootUrl + "img/shared/from-folder.png' >" +
                                       "                   <span style='font-size: 11px;'>دریافت فایل</span>" +
                                       "               </div>" +
                                       "           </div>" +
                                       "           <div class='attach-scanner'>" +
                                       "               <img src = '" + ContextManager.GetRootUrl + "img/shared/from-scanner.png' >" +
                                       "               <span style='font-size: 11px;'>اسکنر</span>" +
                                       "           </div>" +
                                       "       </div>" +
                                       "   </div>" +
                                       "" + htmlAttachGrid + "" +
                                       "</div>");
        }
    }
}
