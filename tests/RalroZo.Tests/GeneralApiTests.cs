using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using Xunit;

namespace RalroZo.Tests
{
    [Collection("Program")]
    public class GeneralApiTests
    {
        private readonly ProgramHost _host;

        public GeneralApiTests(ProgramHost host) => _host = host;

        [Fact]
        public async Task GetCurrencyListSendsTheGridFilterAndGivesAnEmptyList()
        {
            var api = _host.Create<GeneralApi>();
            var result = await api.GetCurrencyList(new FilterComboParamModel { Filter = "Name^dollar^contains", PageNo = 1 });
            Assert.Empty(result);
            Assert.Contains(_host.Database.Received, x => x.Sql.Contains("HS_Arzha") && x.Sql.Contains("like N'%dollar%'"));
        }
    }
}
