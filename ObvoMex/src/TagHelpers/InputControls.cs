using System.Net;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Utils;

namespace ObvoMex.TagHelpers
{
    /// <summary>
    /// What the simple input tag helpers share: the input carries id Id, data-id FieldName (which
    /// client script reads the form by), data-required when Required, and disabled when not
    /// Enabled. Values are HTML encoded.
    /// </summary>
    public abstract class InputControl : TagHelper
    {
        public string Id { get; set; }

        public string FieldName { get; set; }

        public string Caption { get; set; }

        public string Value { get; set; }

        public bool Required { get; set; }

        public bool Enabled { get; set; } = true;

        protected string InputAttributes()
        {
            return (Id.IsNotEmpty() ? " id='" + WebUtility.HtmlEncode(Id) + "'" : "") +
                   (FieldName.IsNotEmpty() ? " data-id='" + WebUtility.HtmlEncode(FieldName) + "'" : "") +
                   (Required ? " data-required='true'" : "") +
                   (Enabled.Not() ? " disabled='disabled'" : "");
        }

        /// <summary>
        /// A div with class has-float-label (any class given on the element is kept after it)
        /// around the input and its caption.
        /// </summary>
        protected void RenderFloatLabel(TagHelperOutput output, string input)
        {
            output.TagName = "div";
            output.TagMode = TagMode.StartTagAndEndTag;
            output.Attributes.SetAttribute("class", "has-float-label " + output.Attributes["class"]?.Value.ToStringEmpty());
            output.Content.SetHtmlContent(input + "<span>" + WebUtility.HtmlEncode(Caption) + "</span>");
        }
    }

    [HtmlTargetElement("textBox")]
    public class TextBox : InputControl
    {
        /// <summary>
        /// data-mask of the input, e.g. "email", "codemeli" or "full-date".
        /// </summary>
        public string Mask { get; set; }

        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            RenderFloatLabel(output, "<input type='text' class='text-control'" + InputAttributes() +
                                     (Mask.IsNotEmpty() ? " data-mask='" + WebUtility.HtmlEncode(Mask) + "'" : "") +
                                     " value='" + WebUtility.HtmlEncode(Value) + "' />");
        }
    }

    [HtmlTargetElement("numberTextBox")]
    public class NumberTextBox : InputControl
    {
        /// <summary>
        /// As in grid columns: Number gives data-mask "num", Price (thousands separated) "price".
        /// </summary>
        public ColumnMask Mask { get; set; } = ColumnMask.Number;

        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            RenderFloatLabel(output, "<input type='text' class='text-control'" + InputAttributes() +
                                     (Mask != ColumnMask.None ? " data-mask='" + (Mask == ColumnMask.Number ? "num" : "price") + "'" : "") +
                                     " value='" + WebUtility.HtmlEncode(Value) + "' style='direction:ltr;' />");
        }
    }

    [HtmlTargetElement("textArea")]
    public class TextArea : InputControl
    {
        public int Rows { get; set; } = 5;

        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            RenderFloatLabel(output, "<textarea class='textarea-control' rows='" + Rows + "'" + InputAttributes() +
                                     " style='resize: none;'>" + WebUtility.HtmlEncode(Value) + "</textarea>");
        }
    }

    /// <summary>
    /// Renders as the hidden input itself; Caption, Required and Enabled do not apply.
    /// </summary>
    [HtmlTargetElement("hiddenField")]
    public class HiddenField : InputControl
    {
        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            output.TagName = "input";
            output.TagMode = TagMode.SelfClosing;
            output.Attributes.SetAttribute("type", "hidden");
            if (Id.IsNotEmpty()) output.Attributes.SetAttribute("id", Id);
            if (FieldName.IsNotEmpty()) output.Attributes.SetAttribute("data-id", FieldName);
            output.Attributes.SetAttribute("value", Value ?? "");
        }
    }

    /// <summary>
    /// Renders a div holding the checkbox and its caption label; Value is not used.
    /// </summary>
    [HtmlTargetElement("checkBox")]
    public class CheckBox : InputControl
    {
        public bool Checked { get; set; }

        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            output.TagName = "div";
            output.TagMode = TagMode.StartTagAndEndTag;
            output.Content.SetHtmlContent("<input type='checkbox' class='checkbox-control'" + InputAttributes() +
                                          (Checked ? " checked='checked'" : "") + " />" +
                                          "<label class='checkbox-title'>" + WebUtility.HtmlEncode(Caption) + "</label>");
        }
    }
}
