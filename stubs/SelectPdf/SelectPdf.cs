// Stand-in for the outside HTML-to-PDF converter Select.HtmlToPdf (namespace SelectPdf), which no registry
// serves: only the members SaleApi.FactorHelpers.cs calls. It really converts: the HTML is handed to Debian's chromium
// (apt-get install -y chromium; path overridable by the CHROMIUM_PATH variable), run headless to print it
// to PDF. Page size, orientation and margins (in points, as in SelectPdf) go in as a CSS @page rule; the
// header and footer sections, when DisplayHeader / DisplayFooter are on, are fixed blocks of SelectPdf's
// default height (50 pt) that chromium repeats at the top and bottom of every page.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace SelectPdf
{
    public enum PdfPageSize { A4 }

    /// <summary>
    /// Only Portrait exists here; SelectPdf's PdfPageOrientation also has Landscape.
    /// </summary>
    public enum PdfPageOrientation { Portrait }

    public class HtmlToPdfOptions
    {
        public PdfPageSize PdfPageSize { get; set; } = PdfPageSize.A4;
        public PdfPageOrientation PdfPageOrientation { get; set; } = PdfPageOrientation.Portrait;
        public int MarginTop { get; set; }
        public int MarginBottom { get; set; }
        public int MarginLeft { get; set; }
        public int MarginRight { get; set; }
        public bool DisplayHeader { get; set; }
        public bool DisplayFooter { get; set; }
    }

    public class PdfHtmlSection
    {
        public PdfHtmlSection(string html, string baseUrl)
        {
            Html = html ?? "";
            BaseUrl = baseUrl;
        }

        internal string Html { get; }
        internal string BaseUrl { get; }
    }

    public class PdfSection
    {
        internal List<PdfHtmlSection> Sections { get; } = new();
        internal const int Height = 50; // points, SelectPdf's default header/footer height

        public void Add(PdfHtmlSection s) => Sections.Add(s);

        internal string Html => string.Concat(Sections.Select(s => s.Html));
    }

    public class PdfDocument
    {
        private readonly byte[] bytes;

        internal PdfDocument(byte[] bytes) => this.bytes = bytes;

        public byte[] Save() => bytes;
    }

    public class HtmlToPdf
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);

        public HtmlToPdfOptions Options { get; } = new();
        public PdfSection Header { get; } = new();
        public PdfSection Footer { get; } = new();

        public PdfDocument ConvertHtmlString(string html, string baseUrl)
        {
            var o = Options;
            bool header = o.DisplayHeader && Header.Sections.Count > 0, footer = o.DisplayFooter && Footer.Sections.Count > 0;
            string Pt(int v) => v.ToString(CultureInfo.InvariantCulture) + "pt";
            var head = new StringBuilder();
            head.Append("<meta charset=\"utf-8\">");
            if (!string.IsNullOrEmpty(baseUrl))
                head.Append("<base href=\"").Append(WebUtility.HtmlEncode(baseUrl)).Append("\">");
            head.Append("<style>@page { size: ").Append(o.PdfPageSize).Append(' ').Append(o.PdfPageOrientation.ToString().ToLowerInvariant())
                .Append("; margin: ").Append(Pt(o.MarginTop)).Append(' ').Append(Pt(o.MarginRight)).Append(' ')
                .Append(Pt(o.MarginBottom)).Append(' ').Append(Pt(o.MarginLeft)).Append("; }")
                .Append(" body { padding-top: ").Append(Pt(header ? PdfSection.Height : 0))
                .Append("; padding-bottom: ").Append(Pt(footer ? PdfSection.Height : 0))
                .Append("; box-decoration-break: clone; -webkit-box-decoration-break: clone; }")
                .Append(" .selectpdf-header, .selectpdf-footer { position: fixed; left: 0; right: 0; height: ").Append(Pt(PdfSection.Height))
                .Append("; overflow: hidden; } .selectpdf-header { top: 0; } .selectpdf-footer { bottom: 0; }</style>");
            var blocks = (header ? "<div class=\"selectpdf-header\">" + Header.Html + "</div>" : "")
                + (footer ? "<div class=\"selectpdf-footer\">" + Footer.Html + "</div>" : "");
            string doc = InsertAfter(html ?? "", blocks, @"<body\b[^>]*>", @"</head\s*>", @"<html\b[^>]*>", @"<!doctype[^>]*>");
            doc = InsertAfter(doc, head.ToString(), @"<head\b[^>]*>", @"<html\b[^>]*>", @"<!doctype[^>]*>");

            string dir = Path.Combine(Path.GetTempPath(), "selectpdf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string input = Path.Combine(dir, "page.html"), output = Path.Combine(dir, "page.pdf");
                File.WriteAllText(input, doc, new UTF8Encoding(false));
                var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("CHROMIUM_PATH") is { Length: > 0 } p ? p : "/usr/bin/chromium")
                {
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                };
                foreach (var a in new[] { "--headless", "--no-sandbox", "--disable-gpu", "--disable-quic", "--no-first-run",
                    "--disable-background-networking", "--disable-component-update", "--disable-sync", "--disable-dev-shm-usage",
                    "--user-data-dir=" + Path.Combine(dir, "profile"), "--no-pdf-header-footer", "--print-to-pdf=" + output,
                    new Uri(input).AbsoluteUri })
                    psi.ArgumentList.Add(a);
                using var proc = Process.Start(psi) ?? throw new InvalidOperationException("chromium could not be started: " + psi.FileName);
                var stderr = proc.StandardError.ReadToEndAsync();
                var stdout = proc.StandardOutput.ReadToEndAsync();
                if (!proc.WaitForExit(Timeout))
                {
                    proc.Kill(entireProcessTree: true);
                    throw new TimeoutException($"chromium did not print the PDF within {Timeout.TotalSeconds} s: " + Tail(stderr));
                }
                proc.WaitForExit();
                if (proc.ExitCode != 0 || !File.Exists(output) || new FileInfo(output).Length == 0)
                    throw new InvalidOperationException($"chromium failed to print the PDF (exit {proc.ExitCode}): " + Tail(stderr));
                return new PdfDocument(File.ReadAllBytes(output));
            }
            finally
            {
                try { Directory.Delete(dir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
            }
        }

        // Puts text right after the first of the tags (tried in turn) the document has; else at its start.
        private static string InsertAfter(string doc, string text, params string[] tags)
        {
            foreach (var tag in tags)
            {
                var m = Regex.Match(doc, tag, RegexOptions.IgnoreCase);
                if (m.Success)
                    return doc.Insert(m.Index + m.Length, text);
            }
            return text + doc;
        }

        private static string Tail(System.Threading.Tasks.Task<string> stderr)
        {
            string s = stderr.Wait(TimeSpan.FromSeconds(5)) ? stderr.Result : "";
            return s.Length > 4000 ? s[^4000..] : s;
        }
    }
}
