using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Utils;
using Xunit;
using static RalroZo.Tests.SalaryTestKit;

namespace RalroZo.Tests
{
    /// <summary>
    /// Contract types, insurance coefficients and tax coefficients through SalaryApi.
    /// </summary>
    [Collection("Program")]
    public class SalaryCoefficientApiTests
    {
        private readonly ProgramHost _host;

        public SalaryCoefficientApiTests(ProgramHost host) => _host = host;

        [Fact]
        public async Task GetContractTypesSendsTheGridFilterAndGivesAnEmptyList()
        {
            // The grid filter is field, value and operator joined by ^; here contains on "temp"
            // must reach the SQL as like N'%temp%'.
            var result = await _host.Create<SalaryApi>().GetContractTypes(new FilterParamModel { Filter = "Name^temp^contains", PageNo = 1 });
            Assert.Empty(result);
            _host.PayrollSent("FROM Hd_ContractTypes", "like N'%temp%'");
        }

        [Fact]
        public async Task GetContractTypeLooksTheCodeUpAndGivesNull()
        {
            Assert.Null(await _host.Create<SalaryApi>().GetContractType(new CodeParamModel { Code = 12 }));
            // The code goes into the SQL as the literal text "Code = 12", not as a parameter.
            _host.PayrollSent("FROM Hd_ContractTypes", "WHERE Code = 12");
        }

        [Fact]
        public async Task InsertContractTypeSendsTheNameAndRaisesWhenNoCodeComesBack()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().InsertContractType(new ContractTypeParamModel { Name = "Full time", HasTaxRate = true }));
            var insert = _host.PayrollSent("INSERT INTO Hd_ContractTypes");
            Assert.Equal("Full time", insert.PayrollArg("@Name"));
            // A bool parameter reads back as "True", the invariant text of the value.
            Assert.Equal("True", insert.PayrollArg("@HasTaxRate"));
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorInsertContractType, NullReference), message);
        }

        [Fact]
        public async Task UpdateContractTypeSendsTheRecordAndReportsSuccess()
        {
            var result = await _host.Create<SalaryApi>().UpdateContractType(new ContractTypeParamModel { Code = 4, Name = "Part time" });
            var update = _host.PayrollSent("UPDATE Hd_ContractTypes");
            Assert.Equal("4", update.PayrollArg("@Code"));
            Assert.Equal("Part time", update.PayrollArg("@Name"));
            Assert.True(result.Result);
            // On success ReturnValue carries the updated code as text, and FinalMessage holds the
            // edit-success text.
            Assert.Equal("4", result.ReturnValue);
            Assert.Contains(TextManager.GetInstance().EditContractTypeWasSuccessful, result.FinalMessage);
        }

        [Fact]
        public async Task DeleteContractTypeChecksItsInsuranceRatesThenDeletes()
        {
            var result = await _host.Create<SalaryApi>().DeleteContractType(new CodeParamModel { Code = 6 });
            // Both the check of HD_InsurRates for rates under contract type 6 and the delete of
            // the contract type must be sent, each carrying 6.
            Assert.Equal("6", _host.PayrollSent("FROM HD_InsurRates", "CodeContractTypes = @CodeContractTypes").PayrollArg("@CodeContractTypes"));
            Assert.Equal("6", _host.PayrollSent("DELETE FROM Hd_ContractTypes").PayrollArg("@Code"));
            Assert.True(result.Result);
            Assert.Equal("6", result.ReturnValue);
        }

        [Fact]
        public async Task GetContractTypeInsuranceRatesFiltersByContractType()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetContractTypeInsuranceRates(new CodeIdParamModel { Code = 3 }));
            var select = _host.PayrollSent("FROM HD_InsurRates", "AND CodeContractTypes = @CodeContractTypes");
            Assert.Equal("3", select.PayrollArg("@CodeContractTypes"));
            // Asking by contract type alone adds only the contract filter; the rate-code filter
            // stays out of the SQL.
            Assert.DoesNotContain("AND Code = @InsurRateCode", select.Sql);
        }

        [Fact]
        public async Task GetInsuranceRatesSendsTheGridFilterAndGivesAnEmptyList()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetInsuranceRates(new FilterComboParamModel { Filter = "Description^rate^contains", PageNo = 1 }));
            _host.PayrollSent("FROM HD_InsurRates", "like N'%rate%'");
        }

        [Fact]
        public async Task GetInsuranceRateFiltersByCodeAndContractType()
        {
            Assert.Null(await _host.Create<SalaryApi>().GetInsuranceRate(new InsuranceRateParamModel { Code = 8, ContractTypeCode = 2 }));
            // Setting both Code and ContractTypeCode adds both filters, each with its own
            // parameter: 8 for the rate and 2 for the contract type.
            var select = _host.PayrollSent("FROM HD_InsurRates", "AND Code = @InsurRateCode", "AND CodeContractTypes = @CodeContractTypes");
            Assert.Equal("8", select.PayrollArg("@InsurRateCode"));
            Assert.Equal("2", select.PayrollArg("@CodeContractTypes"));
        }

        [Fact]
        public async Task InsertInsuranceRateChecksOverlapsInsertsAndRaisesWhenNoCodeComesBack()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().InsertInsuranceRate(new InsuranceRateModel { StartYearMonth = 140301, EndYearMonth = 140312, PersonelRate = 7 }));
            // The overlap check reads HD_InsurRates WITH(NOLOCK) with the new range's start,
            // 140301; the insert then carries the end 140312 and the personnel rate 7.
            Assert.Equal("140301", _host.PayrollSent("FROM HD_InsurRates WITH(NOLOCK)").PayrollArg("@StartYearMonth"));
            var insert = _host.PayrollSent("INSERT INTO HD_InsurRates");
            Assert.Equal("140312", insert.PayrollArg("@EndYearMonth"));
            Assert.Equal("7", insert.PayrollArg("@PersonelRate"));
            // The registration date is compared with today's GetSystemDate value, taken after the
            // call.
            Assert.Equal(DateTime.Now.GetSystemDate(), insert.PayrollArg("@RegDate"));
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorInsertInsurRate, NullReference), message);
        }

        [Fact]
        public async Task UpdateInsuranceRateSendsTheRecordAndRaisesWhenNoCodeComesBack()
        {
            var message = await Raised(() => _host.Create<SalaryApi>().UpdateInsuranceRate(new InsuranceRateModel { Code = 5, StartYearMonth = 140301, EndYearMonth = 140312 }));
            // The update's overlap check leaves out the rate being edited through Code <> @Code,
            // so code 5 appears in both the check and the UPDATE.
            Assert.Equal("5", _host.PayrollSent("FROM HD_InsurRates WITH(NOLOCK)", "WHERE Code <> @Code").PayrollArg("@Code"));
            Assert.Equal("5", _host.PayrollSent("UPDATE HD_InsurRates").PayrollArg("@Code"));
            Assert.Equal(Error(ErrorManager.GetInstance().ErrorEditInsurRate, NullReference), message);
        }

        [Fact]
        public async Task DeleteInsuranceRateDeletesTheCode()
        {
            var result = await _host.Create<SalaryApi>().DeleteInsuranceRate(new CodeParamModel { Code = 5 });
            Assert.Equal("5", _host.PayrollSent("DELETE FROM HD_InsurRates").PayrollArg("@Code"));
            Assert.True(result.Result);
            Assert.Contains(TextManager.GetInstance().DeleteInsurRateWasSuccessful, result.FinalMessage);
        }

        [Fact]
        public async Task GetTaxRatesSendsTheGridFilterAndGivesAnEmptyList()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetTaxRates(new FilterComboParamModel { Filter = "Description^tax^contains", PageNo = 1 }));
            _host.PayrollSent("FROM Hd_TaxRates", "like N'%tax%'");
        }

        [Fact]
        public async Task GetTaxRateLooksTheCodeUpAndGivesNull()
        {
            Assert.Null(await _host.Create<SalaryApi>().GetTaxRate(new CodeParamModel { Code = 9 }));
            _host.PayrollSent("FROM Hd_TaxRates", "WHERE Code = 9");
        }

        [Fact]
        public async Task GetTaxRatesDetailFiltersByTheTaxRate()
        {
            Assert.Empty(await _host.Create<SalaryApi>().GetTaxRatesDetail(new CodeParamModel { Code = 9 }));
            // Brackets are read by their parent rate through the @CodeTaxRate parameter, unlike
            // GetTaxRate, which writes the code into the SQL as a literal.
            Assert.Equal("9", _host.PayrollSent("FROM Hd_TaxRatesDetail", "WHERE CodeTaxRate = @CodeTaxRate").PayrollArg("@CodeTaxRate"));
        }

        [Fact]
        public async Task UpdateTaxRateRewritesTheRateAndItsBrackets()
        {
            var model = new TaxRateParamModel { TaxRate = new TaxRateModel { Code = 3, StartYearMonth = 140301, EndYearMonth = 140312 }, TaxRateDetails = new List<TaxRateDetail>() };
            var result = await _host.Create<SalaryApi>().UpdateTaxRate(model);
            // With an empty detail list, the rate update and the removal of its brackets travel in
            // one statement, keyed by @Code 3.
            var update = _host.PayrollSent("UPDATE Hd_TaxRates", "DELETE FROM Hd_TaxRatesDetail");
            Assert.Equal("3", update.PayrollArg("@Code"));
            Assert.True(result.Result);
            Assert.Equal("3", result.ReturnValue);
        }

        [Fact]
        public async Task DeleteTaxRateDeletesTheBracketsAndTheRate()
        {
            var result = await _host.Create<SalaryApi>().DeleteTaxRate(new CodeParamModel { Code = 3 });
            // A single statement holds both the bracket delete and the rate delete, with @Code 3.
            Assert.Equal("3", _host.PayrollSent("DELETE FROM Hd_TaxRatesDetail", "DELETE FROM HD_TaxRates").PayrollArg("@Code"));
            Assert.True(result.Result);
        }
    }
}
