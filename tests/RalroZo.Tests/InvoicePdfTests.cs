/*
 * Calls SaleApi's private static ConvertToPDfAsnc through reflection. The test checks that it
 * writes a PDF under wwwroot, returns the file's site-relative address, and that the header, the
 * right-to-left body and the footer text can all be read back from the file. The text is extracted
 * with the pdftotext tool, which must be on the PATH.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using RalroZo.Services;
using Xunit;

namespace RalroZo.Tests
{
    [Collection("Program")]
    public class InvoicePdfTests
    {
        private readonly ProgramHost _host;

        public InvoicePdfTests(ProgramHost host) => _host = host;

        /// <summary>SaleApi.ConvertToPDfAsnc, the invoice's HTML to a PDF in the attachment folder.</summary>
        private static Task<string> ConvertToPdf(string header, string body, string footer) =>
            (Task<string>)typeof(SaleApi).GetMethod("ConvertToPDfAsnc", BindingFlags.NonPublic | BindingFlags.Static)!
                .Invoke(null, new object[] { header, body, footer })!;

        /// <summary>
        /// FormKC folds Arabic presentation forms that the extractor may emit back into ordinary
        /// letters, so the extracted words compare equal to the source text.
        /// </summary>
        private static string PdfText(string file)
        {
            // The trailing - sends the text to standard output. The output is read to the end
            // before WaitForExit, so a full pipe cannot stall the child process.
            var psi = new ProcessStartInfo("pdftotext", "-enc UTF-8 \"" + file + "\" -") { RedirectStandardOutput = true, UseShellExecute = false };
            using var process = Process.Start(psi)!;
            var text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // pdftotext marks the right-to-left runs with bidi embedding characters; they part words like spaces.
            return System.Text.RegularExpressions.Regex.Replace(text.Normalize(NormalizationForm.FormKC), "[\u200E\u200F\u202A-\u202E\u2066-\u2069]", " ");
        }

        [Fact]
        public async Task TheInvoiceBecomesAPdfInTheAttachmentFolderHoldingItsText()
        {
            _host.Create<SaleApi>();
            var address = await ConvertToPdf("<b>فروشگاه نمونه</b>",
                "<html><body dir='rtl'><h1>فاکتور فروش</h1><p>شماره 1024</p><p>مبلغ کل 150000 ریال</p></body></html>", "<i>Invoice footer 77</i>");

            // The file name is a GUID in its 36-character hyphenated form.
            Assert.Matches("^/temp_attachment/[0-9a-f-]{36}\\.pdf$", address);
            var file = Path.Combine(_host.ContentRoot, "wwwroot", address.TrimStart('/'));
            Assert.Equal("%PDF-", Encoding.ASCII.GetString(File.ReadAllBytes(file), 0, 5));
            // A null separator array splits on any white space.
            var words = PdfText(file).Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var word in new[] { "فروشگاه", "نمونه", "فاکتور", "فروش", "شماره", "1024", "مبلغ", "150000", "ریال", "Invoice", "footer", "77" })
                Assert.Contains(word, words);
        }
    }
}
