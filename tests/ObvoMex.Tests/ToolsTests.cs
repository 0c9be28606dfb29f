/*
 * Tests for the Tools helpers. They cover turning grid filter strings into SQL WHERE text, adding
 * a row selection on key fields, password policy checks, captcha images, the noise image behind
 * them, and the Authorization header of web API calls. Some helpers read static ContextManager
 * settings, so the PasswordPolicy and CaptchaType tests set those first and then call the helper.
 * Every test starts from a fresh request context made in the constructor. The captcha test relies
 * on that context to keep its text apart from other tests.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using ObvoMex.Models;
using ObvoMex.Utils;
using Xunit;

namespace ObvoMex.Tests
{
    /// <summary>
    /// xUnit makes a new instance of this class for each test method and for each InlineData case.
    /// </summary>
    public class ToolsTests
    {
        /// <summary>
        /// Runs before every test, so session values such as the captcha text never carry over from
        /// one case to the next.
        /// </summary>
        public ToolsTests() => TestContext.NewRequest();

        /// <summary>
        /// The cases show the filter syntax. Conditions are joined by "~", and each reads
        /// field^value^operator^kind. A kind of 1 casts to decimal(25,4) instead of nvarchar(max),
        /// and a missing operator means equals. Inside a value, "|" makes OR terms, ".." makes
        /// BETWEEN, and with contains a space makes ANDed like terms. Null gives "where 1=1", and
        /// text already starting with "where" passes through unchanged. An empty equals condition
        /// is dropped. A "]" in a field is doubled and an apostrophe in a value is removed. A
        /// non-numeric decimal value, such as "1;drop", stays quoted.
        /// </summary>
        [Theory]
        [InlineData(null, "where 1=1")]
        [InlineData("where Code > 5", "where Code > 5")]
        [InlineData("Name^ali reza^contains", "where ((cast([Name] as nvarchar(max)) like N'%ali%' AND cast([Name] as nvarchar(max)) like N'%reza%'))")]
        [InlineData("Name^O'Neil", "where ((cast([Name] as nvarchar(max)) = N'ONeil'))")]
        [InlineData("Na]me^x^starts-with~Title^y^not-equal", "where ((cast([Na]]me] as nvarchar(max)) like N'x%')) AND ((cast([Title] as nvarchar(max)) <> N'y'))")]
        [InlineData("Code^1|2^equals^1", "where ((cast([Code] as decimal(25,4)) = 1) OR (cast([Code] as decimal(25,4)) = 2))")]
        [InlineData("Price^100..250.5^equals^1", "where (cast([Price] as decimal(25,4)) BETWEEN 100 AND 250.5)")]
        [InlineData("Price^1;drop^greater-equal^1", "where ((cast([Price] as decimal(25,4)) >= '1;drop'))")]
        [InlineData("Memo^^null~Code^^not-null", "where ((ISNULL(cast([Memo] as nvarchar(max)),'') = '')) AND ((ISNULL(cast([Code] as nvarchar(max)),'') <> ''))")]
        [InlineData("DocDateLocal^1402/01/01^less", "where ((dbo.FarsiDate([DocDate]) < '1402/01/01'))")]
        [InlineData("Code^^equals~Name^a", "where ((cast([Name] as nvarchar(max)) = N'a'))")]
        public void GridFilterBecomesSqlCriteria(string filter, string expected)
        {
            // isConvertToPersian: true makes a field ending in "Local", such as DocDateLocal, read
            // through dbo.FarsiDate on the base column DocDate. The local date string is then
            // compared as text.
            Assert.Equal(expected, Tools.GetCriteriaFromGridSql(filter, isConvertToPersian: true));
        }

        [Fact]
        public void GridSelectionIsAddedOnTheKeyFields()
        {
            // Key fields listed as "Code,Ty]pe" are each cast and concatenated, with the "]"
            // doubled. They are compared with an IN list of N-prefixed values. So '1A','2B' must
            // match Code followed by Type.
            Assert.Equal("where 1=1 And (cast([Code] as nvarchar(max))+cast([Ty]]pe] as nvarchar(max)) in (N'1A',N'2B'))",
                Tools.GetCriteriaFromGridSql("", "Code,Ty]pe", "'1A','2B'"));
            // A null selection adds nothing to the empty filter's "where 1=1".
            Assert.Equal("where 1=1", Tools.GetCriteriaFromGridSql("", "Code", null));
        }

        /// <summary>
        /// With MinLength 3 and MaxLength 8, Simple checks only length: "ab" is too short and nine
        /// letters too long. Medium also needs both letters and digits. High needs upper case,
        /// lower case, a digit and a symbol. "Ab1!xyz1X" meets the kinds but has nine characters.
        /// </summary>
        [Theory]
        [InlineData(PasswordPolicyType.Simple, "abc", true)]
        [InlineData(PasswordPolicyType.Simple, "ab", false)]
        [InlineData(PasswordPolicyType.Simple, "abcdefghi", false)]
        [InlineData(PasswordPolicyType.Medium, "abc12", true)]
        [InlineData(PasswordPolicyType.Medium, "abcde", false)]
        [InlineData(PasswordPolicyType.Medium, "12345", false)]
        [InlineData(PasswordPolicyType.High, "Ab1!x", true)]
        [InlineData(PasswordPolicyType.High, "ab1!x", false)]
        [InlineData(PasswordPolicyType.High, "Ab1xx", false)]
        [InlineData(PasswordPolicyType.High, "Ab1!xyz1X", false)]
        public void PasswordPolicyChecksLengthAndCharacterKinds(PasswordPolicyType policyType, string password, bool allowed)
        {
            // PasswordPolicy is static, so each case sets the whole policy before the call instead
            // of relying on a previous case.
            ContextManager.PasswordPolicy = new PasswordPolicyModel { PolicyType = policyType, MinLength = 3, MaxLength = 8 };
            // Record.Exception keeps a thrown exception as a value, so allowed and refused
            // passwords share one path. Allowed means nothing was thrown.
            var exception = Record.Exception(() => Tools.CheckPasswordPolicy(password));
            Assert.Equal(allowed, exception == null);
            // Every refusal, whether for length or character kinds, is expected to begin with the
            // same message that states the 3 and 8 limits.
            if (!allowed) Assert.StartsWith("تعداد کاراکترهای کلمه عبور بایستی حداقل 3 و حداکثر 8", exception.Message);
        }

        [Theory]
        [InlineData(CaptchaType.Number, "0123456789")]
        [InlineData(CaptchaType.Character, "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ")]
        public void CaptchaKeepsItsTextInTheSessionAndReturnsAJpegOfIt(CaptchaType captchaType, string allowedCharacters)
        {
            // CaptchaImage reads the static CaptchaType to choose between digits only and upper
            // and lower case letters.
            ContextManager.CaptchaType = captchaType;
            var result = Assert.IsType<FileContentResult>(Tools.CaptchaImage("login"));

            // The text is kept under the "login" key. Reading "other" gives null, which shows each
            // captcha name has its own slot.
            var text = ContextManager.CaptchaImageText("login");
            Assert.Equal(5, text.Length);
            Assert.All(text, character => Assert.Contains(character, allowedCharacters));
            Assert.Null(ContextManager.CaptchaImageText("other"));

            Assert.Equal("image/jpeg", result.ContentType);
            // Decoding the returned bytes with System.Drawing checks that the content really is a
            // 300 by 75 JPEG, not just that the content type says so.
            using var image = new Bitmap(new MemoryStream(result.FileContents));
            Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg, image.RawFormat);
            Assert.Equal(new Size(300, 75), image.Size);
        }

        [Fact]
        public void RandomImageDrawsTheTextOverTheNoise()
        {
            // Counts pixels whose red, green and blue are all below 120 over the whole 300 by 75
            // image.
            static int DarkPixels(string text)
            {
                // RandomImage is disposable and exposes its bitmap through Image, so the using
                // frees it after counting.
                using var captcha = new RandomImage(text, 300, 75);
                var count = 0;
                for (var x = 0; x < 300; x++)
                for (var y = 0; y < 75; y++)
                {
                    var pixel = captcha.Image.GetPixel(x, y);
                    if (pixel.R < 120 && pixel.G < 120 && pixel.B < 120) count++;
                }
                return count;
            }

            // The noise is random, so a lone comparison could pass by chance. Requiring the text
            // to add more than 1500 dark pixels over the empty-text image keeps the check firm
            // against that variation.
            Assert.True(DarkPixels("W8M3B") > DarkPixels("") + 1500);
        }

        [Fact]
        public async System.Threading.Tasks.Task AWebApiCallSendsOnlyItsOwnAuthorization()
        {
            // Binding to port 0 lets the OS pick a free port. The listener is stopped straight
            // away so that HttpListener can take the same port.
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            var url = $"http://127.0.0.1:{((System.Net.IPEndPoint)free.LocalEndpoint).Port}/";
            free.Stop();
            using var listener = new System.Net.HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var seen = new System.Collections.Generic.List<string>();
            // The server task answers exactly two requests, one per call below, and records each
            // Authorization header. A header that is absent is recorded as null. Each body is
            // "true", which the calls read back as a bool.
            var serve = System.Threading.Tasks.Task.Run(async () =>
            {
                for (var i = 0; i < 2; i++)
                {
                    var context = await listener.GetContextAsync();
                    seen.Add(context.Request.Headers["Authorization"]);
                    context.Response.OutputStream.Write(System.Text.Encoding.UTF8.GetBytes("true"));
                    context.Response.Close();
                }
            });
            // The first call passes authType and authData, and the server must see them joined as
            // "Basic dTpw".
            Assert.True(await Tools.ExecuteWebApiAsync<bool>(url, new { }, authType: "Basic", authData: "dTpw"));
            // The second call passes no authorization. The expected null shows that the first
            // call's header was not kept for later requests.
            Assert.True(await Tools.ExecuteWebApiAsync<bool>(url, new { }));
            // Waiting for the server task makes sure both headers are in seen before comparing,
            // since only that task writes to the list.
            await serve;
            Assert.Equal(new[] { "Basic dTpw", null }, seen);
        }
    }
}
