/*
 * Drives GeneralApi's currency and currency-rate actions against the shared ProgramHost and checks
 * the SQL and parameters the host's database records for each action. Reads come back empty, so
 * their checks rest on the query text. Writes are checked through named parameters compared as
 * text. Refusals are checked by the thrown message, which ends in the © separator with an empty
 * description. Each test builds its own GeneralApi from the host.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Utils;
using Xunit;

namespace RalroZo.Tests
{
    /// <summary>
    /// Currencies (HS_Arzha) and their rates (HS_ArzPrices) through GeneralApi.
    /// </summary>
    [Collection("Program")]
    public class GeneralApiCurrencyTests
    {
        private readonly ProgramHost _host;

        public GeneralApiCurrencyTests(ProgramHost host) => _host = host;

        [Fact]
        public async Task GetCurrencyReadsTheCurrencyByCode()
        {
            var api = _host.Create<GeneralApi>();
            // No row answers code 4, so the action gives null, and the test can only check that
            // the code was written straight into the WHERE text.
            Assert.Null(await api.GetCurrency(new CodeParamModel { Code = 4 }));
            Assert.Contains("WHERE Code = 4", _host.Database.Issued("FROM HS_Arzha").Sql);
        }

        [Fact]
        public async Task InsertCurrencyOfANewBaseCurrencyTakesTheFlagAndKeepsItInTheSession()
        {
            var api = _host.Create<GeneralApi>();
            var result = await api.InsertCurrency(new GnCurrencyParamModel { Currency = new CurrencyModel { Name = "dollar", DecimalCount = 2, IsBaseCurrency = true } });
            Assert.True(result.Result);
            // With IsBaseCurrency set, the insert batch opens by clearing the flag on every
            // currency so that only the new one stays base. The session row is then updated with
            // the request's session id.
            var insert = _host.Database.Issued("INSERT INTO [HS_Arzha]");
            Assert.StartsWith("UPDATE [HS_Arzha] SET [IsBase_currency] = 0", insert.Sql.Trim());
            // Parameters are compared as text, so DecimalCount 2 and the bool true read as "2" and
            // "True".
            Assert.Equal(new[] { "dollar", "2", "True" }, new[] { "@Name", "@DecimalCount", "@IsBaseCurrency" }.Select(insert.ArgText));
            Assert.Equal("test-session", _host.Database.Issued("UPDATE Gn_WebSessions").ArgText("@SessionId"));
        }

        [Fact]
        public async Task UpdateCurrencyUpdatesTheCurrency()
        {
            var api = _host.Create<GeneralApi>();
            var result = await api.UpdateCurrency(new GnCurrencyParamModel { Currency = new CurrencyModel { Code = 4, Name = "euro", DecimalCount = 2, Summery = "s" } });
            // An update hands the currency's code back as ReturnValue and, unlike a base-currency
            // insert, writes nothing to the web session table.
            Assert.Equal("4", result.ReturnValue);
            var update = _host.Database.Issued("IsBase_currency = @IsBaseCurrency");
            Assert.Equal(new[] { "4", "euro", "2", "s" }, new[] { "@Code", "@Name", "@DecimalCount", "@Summery" }.Select(update.ArgText));
            Assert.DoesNotContain(_host.Database.Issued(), x => x.Sql.Contains("Gn_WebSessions"));
        }

        [Fact]
        public async Task DeleteCurrencyIsRefusedWhenItIsNotOneOfSeveral()
        {
            var api = _host.Create<GeneralApi>();
            // The currency count read for code 4 does not show several currencies, so the action
            // throws before any DELETE is sent, and nothing follows the © separator.
            var error = await Assert.ThrowsAsync<Exception>(() => api.DeleteCurrency(new CodeParamModel { Code = 4 }));
            Assert.Equal(ErrorManager.GetInstance().SystemMustHaveAtLeastOneCurrency.Message + "©", error.Message);
            Assert.Equal("4", _host.Database.Issued("CurrencyCount").ArgText("@Code"));
            Assert.DoesNotContain(_host.Database.Issued(), x => x.Sql.Contains("DELETE HS_Arzha"));
        }

        [Fact]
        public async Task GetCurrencyRateListReadsTheRatesNewestFirst()
        {
            var api = _host.Create<GeneralApi>();
            Assert.Empty(await api.GetCurrencyRateList(new FilterParamModel { PageNo = 1 }));
            Assert.Contains("Order By FromDate DESC", _host.Database.Issued("FROM HS_ArzPrices").Sql);
        }

        [Fact]
        public async Task GetCurrencyRateReadsTheRateByCode()
        {
            var api = _host.Create<GeneralApi>();
            Assert.Null(await api.GetCurrencyRate(new CodeParamModel { Code = 9 }));
            Assert.Contains("WHERE Code = 9", _host.Database.Issued("FROM HS_ArzPrices").Sql);
        }

        [Fact]
        public async Task InsertCurrencyRateJoinsTheLocalDateAndTime()
        {
            var api = _host.Create<GeneralApi>();
            // FromDateLocal is a Shamsi date and FromTime a clock time. The action joins them into
            // one Gregorian DateTime that is sent as @FromDateTime.
            var result = await api.InsertCurrencyRate(new CurrencyPriceParamModel { CurrencyCode = 4, Price = 51000, FromDateLocal = "1403/02/03", FromTime = "10:30" });
            Assert.True(result.Result);
            var insert = _host.Database.Issued("INSERT INTO HS_ArzPrices");
            Assert.Equal(new[] { "4", "51000" }, new[] { "@CurrencyCode", "@Price" }.Select(insert.ArgText));
            Assert.Equal(new DateTime(2024, 4, 22, 10, 30, 0), insert.Parameters["@FromDateTime"]);
        }

        [Fact]
        public async Task UpdateCurrencyRateUpdatesTheRateById()
        {
            var api = _host.Create<GeneralApi>();
            var result = await api.UpdateCurrencyRate(new CurrencyPriceParamModel { Code = 9, CurrencyCode = 4, Price = 52000, FromDateLocal = "1403/02/03", FromTime = "10:30" });
            Assert.Equal("9", result.ReturnValue);
            var update = _host.Database.Issued("UPDATE [HS_ArzPrices]");
            Assert.Equal(new[] { "9", "4", "52000" }, new[] { "@Code", "@CurrencyCode", "@Price" }.Select(update.ArgText));
        }

        [Fact]
        public async Task DeleteCurrencyRateDeletesTheRateById()
        {
            var api = _host.Create<GeneralApi>();
            // A rate is deleted by its Id column although the model calls the value Code, and the
            // action hands that code back as ReturnValue.
            Assert.Equal("9", (await api.DeleteCurrencyRate(new CodeParamModel { Code = 9 })).ReturnValue);
            Assert.Equal("9", _host.Database.Issued("DELETE HS_ArzPrices WHERE Id = @Code").ArgText("@Code"));
        }

        [Fact]
        public async Task CurrencyWithoutANameOrRateWithoutACurrencyIsRefusedWithItsMessage()
        {
            // Validation runs before any statement is sent. A currency with no name, and a rate
            // whose CurrencyCode is left at its default, are each refused with their own message,
            // and the database records nothing.
            var noName = await Assert.ThrowsAsync<Exception>(() => _host.Create<GeneralApi>().InsertCurrency(new GnCurrencyParamModel { Currency = new CurrencyModel { DecimalCount = 2 } }));
            Assert.Equal(ErrorManager.GetInstance().PleaseEnterCurrencyNameCorrectly.Message + "©", noName.Message);
            var noCurrency = await Assert.ThrowsAsync<Exception>(() => _host.Create<GeneralApi>().InsertCurrencyRate(new CurrencyPriceParamModel { Price = 1 }));
            Assert.Equal(ErrorManager.GetInstance().EnterCurrencyTypeCorrectly.Message + "©", noCurrency.Message);
            Assert.Empty(_host.Database.Issued());
        }
    }
}
