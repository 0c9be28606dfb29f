/*
 * Checks how configuration and the error log are read and written, using a fresh temporary folder
 * as the content root for each test. The constructor points ContextManager at that folder before
 * any test code runs, and Dispose deletes the folder afterwards. One test writes a config.json
 * with encoded passwords and checks that they come back as plain text, one checks the defaults
 * when no file exists, and one checks which exception entries reach the day's XML log.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ObvoMex.Models;
using ObvoMex.Utils;
using Utils;
using Xunit;

namespace ObvoMex.Tests
{
    public class ConfigTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty folder.
        /// </summary>
        private readonly string _contentRoot = Directory.CreateTempSubdirectory("obvomex").FullName;

        public ConfigTests() => ContextManager.ContentRootPath = _contentRoot;

        public void Dispose() => Directory.Delete(_contentRoot, true);

        public class AppSettingsModel
        {
            /// <summary>
            /// The "none" default is what the missing-file test expects, which shows that a fresh
            /// model is used when there is no config.json.
            /// </summary>
            public string ShopName { get; set; } = "none";
        }

        [Fact]
        public async Task ConfigFileIsReadWithDecodedPasswordsAndNumberedSections()
        {
            // The passwords are stored in their CodeStringDotNet form, and the asserts expect the
            // original text back. This includes a space and non-Latin letters, so reading must
            // reverse the encoding exactly.
            var json = "{ \"Configuration\": { \"CaptchaType\": \"Both\", \"PasswordPolicy\": { \"PolicyType\": 2, \"MinLength\": 6 }, \"AppSettings\": { \"ShopName\": \"Central\" } }," +
                       " \"ConnectionSections\": [ { \"Server\": \"db1\", \"Password\": \"" + "p@ss word".CodeStringDotNet() + "\" }," +
                       " { \"Server\": \"db2\", \"Password\": \"" + "دوم".CodeStringDotNet() + "\", \"Selected\": true } ] }";
            await File.WriteAllTextAsync(Path.Combine(_contentRoot, "config.json"), json);

            var config = await ConfigManager.GetConfigInfoListAsync<AppSettingsModel>();

            Assert.Equal(CaptchaType.Both, config.Configuration.CaptchaType);
            Assert.Equal(PasswordPolicyType.High, config.Configuration.PasswordPolicy.PolicyType);
            Assert.Equal(6, config.Configuration.PasswordPolicy.MinLength);
            Assert.Equal("Central", config.Configuration.AppSettings.ShopName);
            Assert.Equal(new[] { "db1", "db2" }, config.ConnectionSections.Select(section => section.Server));
            Assert.Equal(new[] { "p@ss word", "دوم" }, config.ConnectionSections.Select(section => section.Password));
            // ServerIndex follows the position of each section in the JSON array, so db1 gets 0
            // and db2 gets 1.
            Assert.Equal(new[] { 0, 1 }, config.ConnectionSections.Select(section => section.ServerIndex));
        }

        [Fact]
        public async Task MissingConfigFileGivesTheDefaults()
        {
            var config = await ConfigManager.GetConfigInfoListAsync<AppSettingsModel>();
            Assert.Empty(config.ConnectionSections);
            Assert.Equal("none", config.Configuration.AppSettings.ShopName);
            Assert.Equal(CaptchaType.Number, config.Configuration.CaptchaType);
        }

        [Fact]
        public async Task ExceptionsAreAddedToTheDaysXmlLog()
        {
            await Startup.WriteExceptionToXmlAsync("خطا <1>", "detail", "/api/save", "{\"code\":1}");
            await Startup.WriteExceptionToXmlAsync("second", null, "/home", "");
            await Startup.WriteExceptionToXmlAsync("bad \u0001 char", "", "/x", "");

            var errors = XDocument.Load(await ConfigManager.ErrorLogFilePhysicallyAddressAsync()).Root!.Elements("error").ToList();
            Assert.Equal(2, errors.Count);
            // The four child elements are expected in the order message, detail, path, body, with
            // their values stored unescaped.
            Assert.Equal(new[] { "خطا <1>", "detail", "/api/save", "{\"code\":1}" }, errors[0].Elements().Select(element => element.Value));
            Assert.Equal("second", errors[1].Element("message")!.Value);
            Assert.NotEmpty(errors[1].Attribute("date")!.Value);
        }
    }
}
