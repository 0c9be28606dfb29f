using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalroZo.Tests
{
    [Collection("Program")]
    public class ProgramStartTests
    {
        private readonly ProgramHost _host;

        public ProgramStartTests(ProgramHost host) => _host = host;

        [Fact]
        public void StartLoadsTheDictionaryFromTheDatabase()
        {
            Assert.Contains(_host.StartStatements, x => (x.Sql ?? "").Contains("FROM Gn_DicTokens"));
        }

        [Fact]
        public async Task SwaggerListsTheApi()
        {
            var json = JObject.Parse(await _host.Client.GetStringAsync("swagger/v1/swagger.json"));
            var paths = ((JObject)json["paths"]).Properties().Select(x => x.Name).ToList();
            // Both API groups must appear among the documented paths, each path starting with its
            // controller's route prefix.
            Assert.Contains(paths, x => x.StartsWith("/GeneralApi/"));
            Assert.Contains(paths, x => x.StartsWith("/SaleApi/"));
        }

        [Fact]
        public async Task LoginPageIsServedWithoutAToken()
        {
            var response = await _host.Client.GetAsync("login");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The login page is fetched without a token and must still answer OK, with frmLogin in
            // its markup.
            Assert.Contains("frmLogin", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task ApiRequestWithoutTokenIsRefusedAsSessionExpired()
        {
            // The shared Client never sets an X-User-Token header, so this API call arrives
            // unsigned and must be refused with BadRequest and the exact error text checked below.
            var response = await _host.Client.PostAsync("GeneralApi/GetChart", new StringContent("{}", Encoding.UTF8, "application/json"));
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            var error = JObject.Parse(await response.Content.ReadAsStringAsync());
            Assert.Equal("مدت زمان کارکرد آنلاین شما به پایان رسیده است. بایستی مجددا وارد سیستم شوید", error["error"].ToString());
        }
    }
}
