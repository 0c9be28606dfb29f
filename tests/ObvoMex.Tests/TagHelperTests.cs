/*
 * Renders the project's tag helpers outside Razor and compares the HTML they write and the script
 * they leave behind. RenderAsync gives a helper a context and an output that share the same
 * attributes, and a child-content delegate that returns fixed HTML. Helpers that need a
 * ViewContext get the fake request from TestContext, and their script is read from that request's
 * Items. Each test builds its helper with set properties and checks marked fragments of the
 * output.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;
using ObvoMex.Models;
using ObvoMex.TagHelpers;
using Xunit;

namespace ObvoMex.Tests
{
    public class TagHelperTests
    {
        private readonly HttpContext _httpContext = TestContext.NewRequest();

        /// <summary>
        /// The helpers append their initialisation script under the "ScriptBuilder" item of the
        /// current request. This property is null until a helper has written there.
        /// </summary>
        private string Script => _httpContext.Items["ScriptBuilder"]?.ToString();

        /// <summary>
        /// Runs the helper on an element with the given attributes and child content, and returns
        /// the HTML it writes.
        /// </summary>
        private static async Task<string> RenderAsync(TagHelper helper, string childContent = "", params TagHelperAttribute[] attributes)
        {
            // The same attributes go into both the context and the output, because a helper may
            // read either one.
            var context = new TagHelperContext(new TagHelperAttributeList(attributes), new Dictionary<object, object>(), "test");
            var output = new TagHelperOutput("element", new TagHelperAttributeList(attributes),
                (_, _) => Task.FromResult<TagHelperContent>(new DefaultTagHelperContent().SetHtmlContent(childContent)));
            await helper.ProcessAsync(context, output);
            using var writer = new StringWriter();
            output.WriteTo(writer, HtmlEncoder.Default);
            return writer.ToString();
        }

        [Fact]
        public async Task GridViewReadsItsColumnsAndEventsIntoTheBuilderScript()
        {
            // The child HTML supplies the column headers, an extended column marked with the
            // extend-header class, and an events div. The helper turns these into script and HTML.
            var grid = new GridView { ViewContext = new ViewContext { HttpContext = _httpContext }, Id = "grdFactor", KeyField = "Code", PageSize = 50, MultiSelect = true };
            var html = await RenderAsync(grid,
                "<thead><tr><td data-id='Code' style='min-width:80px; width:80px;'>Code</td><td data-id='Price' data-mask='price' style='width:120px;'>Price</td>" +
                "<td data-id='Photo' data-type='image'>Photo</td><td class='extend-header'>More</td></tr></thead>" +
                "<div class='events' onRowChanged='rowChanged'></div>", new TagHelperAttribute("class", "mine"));

            // The helper's own class and style replace the "mine" class that was passed in, and
            // the header markup is wrapped in a table with an empty tbody.
            Assert.StartsWith("<div id=\"grdFactor\" class=\"grid\" style=\"position:absolute;top:0;bottom:0;left:0;right:0;\" data-key=\"Code\"><table><thead>", html);
            Assert.EndsWith("</thead><tbody></tbody></table></div>", html);
            // The events div is taken out of the HTML. Each of its attributes becomes a builder
            // call in the script, as the next assert shows for onRowChanged.
            Assert.DoesNotContain("events", html);
            Assert.Contains("multiSelect: true, offlinePaging: false, pageSize: 50", Script);
            Assert.Contains("grdFactorBuilder.onRowChanged(rowChanged);", Script);
            Assert.Contains("defaultColumns='Code,Price,Photo';", Script);
            Assert.Contains("defaultColumnsCaption='Code,Price,Photo';", Script);
            // Only columns with a width are listed. Code takes 80 from width:80px, Price takes
            // 120, and Photo has no width, so it adds nothing.
            Assert.Contains("defaultColumnsWidth='80,120';", Script);
            Assert.Contains("defaultColumnsCommas='Price';", Script);
            Assert.Contains("defaultColumnsImages='Photo';", Script);
            // The extend-header cell goes only into the extended list and not into defaultColumns.
            Assert.Contains("defaultExtendedColumns='More';", Script);
        }

        [Fact]
        public async Task ComboBoxSelectsByDefaultValueAndCountsRecords()
        {
            // __Rc on the first item supplies the record count of 40 shown below.
            var items = new List<ComboItemSharedModel> { new() { Code = "1", Name = "One", __Rc = 40 }, new() { Code = "2", Name = "Two" } };
            var combo = new ComboBox { ViewContext = new ViewContext { HttpContext = _httpContext }, Id = "cboUnit", FieldName = "UnitCode", Caption = "Unit", DefaultValue = "2", For = items };
            var html = await RenderAsync(combo);

            Assert.Contains("id='cboUnit' class='system-lookup-control' data-value='2' data-id=UnitCode", html);
            Assert.Contains("<span class='text'>Two</span>", html);
            Assert.Contains("<li data-code='1'>One</li><li data-code='2' class='active'>Two</li>", html);
            Assert.Contains("<li data-code=''>بدون انتخاب</li>", html);
            Assert.Contains("<span class='record-count'>40</span>", html);
            Assert.Contains("<span id='lbl_cboUnit' style='display:inline-block;'>Unit</span>", html);
            // Equal rather than Contains: this is the only helper rendered so far on this request,
            // so the script holds just its one call.
            Assert.Equal("$('#cboUnit').lookupBuilder(true);", Script);

            // Checkbox mode: "-1000" checks every item and "select all".
            combo = new ComboBox { ViewContext = new ViewContext { HttpContext = _httpContext }, Id = "cboAll", HasCheckBox = true, DefaultValue = "-1000", For = items.GetRange(1, 1) };
            // Only "Two" is given, and it carries no __Rc, so no record-count span is written.
            // data-value becomes its code, 2, and no longer -1000.
            html = await RenderAsync(combo);
            Assert.Contains("class='system-lookup-control hasCheckbox' data-value='2'", html);
            Assert.Contains("<li data-code='-1000'><input type='checkbox' class='checkbox-control'  checked='checked' />", html);
            Assert.DoesNotContain("record-count", html);
        }

        [Fact]
        public async Task PictureBoxShowsTheImageOrTheAvatar()
        {
            // The "dropped" class does not appear in the output, because the helper sets its own
            // container-upload class.
            var html = await RenderAsync(new PictureBox { Id = "imgUser", FileImage64 = "iVBORw0KGgo=" }, "", new TagHelperAttribute("class", "dropped"));
            Assert.StartsWith("<div id=\"imgUser\" class=\"container-upload\"><div class='picture-img'><img src='data:image/png;base64,iVBORw0KGgo=' /></div>", html);
            Assert.Contains("<input type='file' class='picture-input' accept='.png,.jpeg,.jpg' />", html);

            // Without FileImage64, an inline svg avatar is written instead of an img tag.
            html = await RenderAsync(new PictureBox { Id = "imgUser" });
            Assert.Contains("<div class='picture-img'><svg", html);
            Assert.DoesNotContain("<img", html);
        }

        [Fact]
        public async Task AttachmentListsTheFilesWithTheirSizes()
        {
            var files = new List<AttachmentSharedModel> { new() { Code = 7, FileName = "report.pdf", FileSize = 2048 }, new() { Code = 8, FileName = "a<b>.txt", FileSize = 500 } };
            // Expected sizes: 2048 bytes is written as "2KB" and 500 bytes as "500Byte". The pdf
            // extension picks the icon path, and the name with angle brackets comes out
            // HTML-encoded.
            var html = await RenderAsync(new Attachment { Id = "attDoc", DownloadUrl = "/api/download", For = files });

            Assert.StartsWith("<div id=\"attDoc\" class=\"system-attach-control\" data-download-url=\"/api/download\"", html);
            Assert.Contains("<div class='attach-notify' >2</div>", html);
            Assert.Contains("<div class='attach-download' data-value='7'>", html);
            Assert.Contains("<img src='/img/fileFormat/pdf.svg'>       <span>2KB</span>", html);
            Assert.Contains("<span>a&lt;b&gt;.txt</span>", html);
            Assert.Contains("<span>500Byte</span>", html);

            // With no file list, the counter shows 0 and is hidden, and no download rows are
            // written.
            html = await RenderAsync(new Attachment { Id = "attDoc" });
            Assert.Contains("<div class='attach-notify'  hidden='hidden'>0</div>", html);
            Assert.DoesNotContain("attach-download'", html);
        }

        [Fact]
        public async Task InputControlsRenderTheirInputWithCaption()
        {
            var html = await RenderAsync(new TextBox { Id = "txtName", FieldName = "Name", Caption = "Name", Value = "O'Neil", Required = true, Mask = "email" }, "", new TagHelperAttribute("class", "col-xs-6"));
            // The passed class is appended after has-float-label, and the apostrophe in the value
            // is encoded as &#39;.
            Assert.Equal("<div class=\"has-float-label col-xs-6\"><input type='text' class='text-control' id='txtName' data-id='Name' data-required='true' data-mask='email' value='O&#39;Neil' /><span>Name</span></div>", html);

            html = await RenderAsync(new NumberTextBox { FieldName = "MaxDebit", Mask = ColumnMask.Price, Value = "1200", Enabled = false });
            Assert.Contains("<input type='text' class='text-control' data-id='MaxDebit' disabled='disabled' data-mask='price' value='1200'", html);

            html = await RenderAsync(new CheckBox { Id = "chkActive", FieldName = "IsActive", Caption = "Active", Checked = true });
            Assert.Equal("<div><input type='checkbox' class='checkbox-control' id='chkActive' data-id='IsActive' checked='checked' /><label class='checkbox-title'>Active</label></div>", html);

            html = await RenderAsync(new HiddenField { Id = "hfCode", FieldName = "Code", Value = "12" });
            // Unlike the other inputs, the hidden field is written with double-quoted attributes
            // and no wrapper.
            Assert.Equal("<input type=\"hidden\" id=\"hfCode\" data-id=\"Code\" value=\"12\" />", html);
        }
    }
}
