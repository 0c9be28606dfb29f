/*
 * Razor tag helper that replaces a pictureBox element with a div. The div holds the stored base64
 * image, or a default person icon when no image is set, followed by an upload area with a file
 * input, a folder icon and a delete icon. Id becomes the div's id, and FileImage64 decides which
 * picture is shown. The class names written here are fixed strings, so any styling or script that
 * looks for these parts must use the same names.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;
using Utils;


namespace ObvoMex.TagHelpers
{
    [HtmlTargetElement("pictureBox")]
    public class PictureBox : TagHelper
    {
        public string Id { get; set; }
        /// <summary>
        /// Image data; when IsEmpty reports it empty, an inline placeholder SVG is rendered in
        /// place of an img element.
        /// </summary>
        public string FileImage64 { get; set; }

        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            string _innerContent;

            if(FileImage64.IsEmpty())
            {
                _innerContent = @"<svg xmlns='http://www.w3.org/2000/svg' xmlns:xlink='http://www.w3.org/1999/xlink' viewBox='0 0 24 24' version='1.1' style='fill: #666666;'>
                            <g>
                                <path style='' d ='M 12 4 C 9.789063 4 8 5.789063 8 8 C 8 10.210938 9.789063 12 12 12 C 14.210938 12 16 10.210938 16 8 C 16 5.789063 14.210938 4 12 4 Z M 12 14 L 9 17 L 8.40625 14.59375 C 5.105469 15.695313 4 18 4 18 L 4 20 L 20 20 L 20 18 C 20 18 18.894531 15.695313 15.59375 14.59375 L 15 17 Z ' />
                            </g>
                        </svg>";
            }
            else
            {
                // The converted value goes straight into a single-quoted src attribute, so it must
                // not contain a single quote.
                _innerContent = @"<img src='" + FileImage64.ToBase64Image() + "' />";
            }

            // Renames the element so the browser receives a div in place of the custom pictureBox
            // tag.
            output.TagName = "div";
            // Removes any class the page author set, so only container-upload remains and author
            // classes are not merged in.
            output.Attributes.RemoveAll("class");
            output.Attributes.SetAttribute("id", Id);
            output.Attributes.SetAttribute("class", "container-upload");
            // The preview comes first, then the upload controls; AppendHtml adds this markup as
            // raw HTML without encoding it.
            output.Content.AppendHtml("<div class='picture-img'>" + _innerContent + "</div>");
            // The accept list only filters what the browser's file picker offers. picture-top
            // holds the folder icon and picture-bottom holds the delete icon, which carries the
            // picture-del class.
            output.Content.AppendHtml(@"<div class='picture-upload'>
                                            <input type='file' class='picture-input' accept='.png,.jpeg,.jpg' />
                                            <div class='picture-top'>
                                                <svg xmlns='http://www.w3.org/2000/svg' xmlns:xlink='http://www.w3.org/1999/xlink' version='1.1' viewBox='0 0 172 172' style=fill:#ffffff;>
                                                <path d='M0,172v-172h172v172z' fill='none'/>
                                                <g>
                                                    <path d='M143.33333,43h-57.33333l-14.33333,-14.33333h-43c-7.88333,0 -14.33333,6.45 -14.33333,14.33333v86c0,7.88333 6.45,14.33333 14.33333,14.33333h114.66667c7.88333,0 14.33333,-6.45 14.33333,-14.33333v-71.66667c0,-7.88333 -6.45,-14.33333 -14.33333,-14.33333z'/>
                                                </g>
                                                </svg>
                                            </div>
                                            <div class='picture-bottom'>
                                                <svg xmlns='http://www.w3.org/2000/svg' xmlns:xlink='http://www.w3.org/1999/xlink' version='1.1' x='0px' y='0px' viewBox='0 0 172 172' style='width: 16px;' xml:space='preserve' class='picture-del'>
                                                    <g>
                                                        <path fill='none' d='M0,172V0h172v172H0z'></path >
                                                        <path class='st1' d='M77.8,21.5L71,28.3H43.8v13.6h95.1V28.3h-27.2l-6.8-6.8H77.8z M50.6,48.7v88.3c0,7.5,6.1,13.6,13.6,13.6h54.3    c7.5,0,13.6-6.1,13.6-13.6V48.7H50.6z M71,69h13.6v61.1H71V69z M98.2,69h13.6v61.1H98.2V69z'></path>
	                                                </g>
                                                </svg>
                                            </div>
                                        </div>
                                       ");
        }
    }
}
