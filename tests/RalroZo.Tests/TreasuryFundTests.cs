/*
 * Checks the treasury API's funder, funder type and fund document calls against the shared
 * ProgramHost by reading back the SQL its database recorded. A funder and its user list are
 * written in one statement, so the tests look for the funder's name or type among the parameters
 * of the statement that touches Khz_TankhahUser. Fund documents are read by funder, date range and
 * state, changed in state or deleted as lists of codes, and saved as a header with its articles in
 * one batch. Local dates such as 1403/01/01 reach the database as DateTime values, and the year
 * 1403 is bound where a call scopes by year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Xunit;

namespace RalroZo.Tests
{
    [Collection("Program")]
    public class TreasuryFundTests
    {
        private readonly ProgramHost _host;

        public TreasuryFundTests(ProgramHost host) => _host = host;

        private SqlServerStandIn.ReceivedStatement Sent(string part) => _host.Database.Received.FirstOrDefault(x => (x.Sql ?? "").Contains(part));

        /// <summary>
        /// Funder with customer 3, type 4, ledger code 5 and a single user, 7. The code is 0 for
        /// inserts.
        /// </summary>
        private static FunderParamModel Funder(long code) => new FunderParamModel { Code = code, Name = "funder", CustomerCode = 3, FunderTypeCode = 4, MoainCode = 5, Users = new List<long> { 7 } };

        [Fact]
        public async Task GetMaxFunderCodeReadsTheLastFunderCode()
        {
            var api = _host.Create<TreasuryApi>();
            // With no rows, the last funder code is the string "-1".
            Assert.Equal("-1", await api.GetMaxFunderCode());
            Assert.NotNull(Sent("FROM KHZ_Tankhahdar"));
        }

        [Fact]
        public async Task InsertFunderWritesTheFunderAndItsUsers()
        {
            var api = _host.Create<TreasuryApi>();
            // Funder and users are written together: the statement containing INSERT INTO
            // Khz_TankhahUser also binds @Name and @FunderTypeCode 4.
            Assert.True((await api.InsertFunder(Funder(0))).Result);
            var insert = Sent("INSERT INTO Khz_TankhahUser");
            Assert.Equal("funder", insert.Parameters["@Name"]);
            Assert.Equal(4L, insert.Parameters["@FunderTypeCode"]);
        }

        [Fact]
        public async Task UpdateFunderWritesTheFunderAndItsUsers()
        {
            var api = _host.Create<TreasuryApi>();
            // The update returns the code as the text "8". Its statement deletes the funder's
            // users by @Code and also carries the funder's own fields, such as @CustomerCode 3.
            Assert.Equal("8", (await api.UpdateFunder(Funder(8))).ReturnValue);
            var update = Sent("DELETE Khz_TankhahUser WHERE CodeTankhahdar = @Code");
            Assert.Equal(8L, update.Parameters["@Code"]);
            Assert.Equal(3L, update.Parameters["@CustomerCode"]);
        }

        [Fact]
        public async Task DeleteFunderDeletesTheFunder()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.True((await api.DeleteFunder(new CodeParamModel { Code = 8 })).Result);
            Assert.Equal(8L, Sent("DELETE KHZ_Tankhahdar WHERE Code = @Code").Parameters["@Code"]);
        }

        [Fact]
        public async Task GetFunderListSearchesTheFundersOfTheYear()
        {
            var api = _host.Create<TreasuryApi>();
            // The search text is inlined and the year 1403 is bound, so only that year's funders
            // match.
            Assert.Empty(await api.GetFunderList(new FilterComboParamModel { Search = "ali" }));
            var query = Sent("FROM   V_Khz_TankhahDar");
            Assert.Contains("ali", query.Sql);
            Assert.Equal(1403L, query.Parameters["@Year"]);
        }

        [Fact]
        public async Task GetFunderReadsOneFunder()
        {
            var api = _host.Create<TreasuryApi>();
            // A missing funder gives null, and its code is inlined as WHERE Code = 8.
            Assert.Null(await api.GetFunder(new CodeParamModel { Code = 8 }));
            Assert.Contains("WHERE Code = 8", Sent("FROM   V_Khz_TankhahDar").Sql);
        }

        [Fact]
        public async Task GetFunderUserListReadsTheFundersUsers()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.Empty(await api.GetFunderUserList(new CodeParamModel { Code = 8 }));
            // The users of funder 8 are read with @Code 8.
            Assert.Equal(8L, Sent("Khz_TankhahUser").Parameters["@Code"]);
        }

        [Fact]
        public async Task InsertAndUpdateFunderTypeWriteTheType()
        {
            var api = _host.Create<TreasuryApi>();
            // Insert and update of a type each bind the name. The update returns the type code as
            // the text "4".
            Assert.True((await api.InsertFunderType(new CodeNameModel { Name = "kind" })).Result);
            Assert.Equal("kind", Sent("KHZ_Noee_Tankhahdar").Parameters["@Name"]);
            api = _host.Create<TreasuryApi>();
            Assert.Equal("4", (await api.UpdateFunderType(new CodeNameModel { Code = 4, Name = "kind" })).ReturnValue);
            Assert.Equal(4L, Sent("UPDATE KHZ_Noee_Tankhahdar").Parameters["@Code"]);
        }

        [Fact]
        public async Task DeleteFunderTypeDeletesTheType()
        {
            var api = _host.Create<TreasuryApi>();
            // Deletion first checks for funders of type 4 (WHERE Code_Noee = 4) and then deletes
            // with @Code 4.
            Assert.True((await api.DeleteFunderType(new CodeParamModel { Code = 4 })).Result);
            Assert.NotNull(Sent("WHERE Code_Noee = 4"));
            Assert.Equal(4L, Sent("DELETE KHZ_Noee_Tankhahdar").Parameters["@Code"]);
        }

        [Fact]
        public async Task GetFunderTypeListAndGetFunderTypeReadTheTypes()
        {
            var api = _host.Create<TreasuryApi>();
            // The list inlines the search text. The single read that follows on a new api inlines
            // the code as WHERE Code = 4.
            Assert.Empty(await api.GetFunderTypeList(new FilterComboParamModel { Search = "kind" }));
            Assert.Contains("kind", Sent("FROM KHZ_Noee_Tankhahdar").Sql);
            api = _host.Create<TreasuryApi>();
            Assert.Null(await api.GetFunderType(new CodeParamModel { Code = 4 }));
            Assert.Contains("WHERE Code = 4", Sent("FROM KHZ_Noee_Tankhahdar").Sql);
        }

        [Fact]
        public async Task GetMaxFundDocumentNumberReadsTheFundersLastNumber()
        {
            var api = _host.Create<TreasuryApi>();
            // Here the empty answer is the number -1, not a string, and both funder and year are
            // inlined.
            Assert.Equal(-1, await api.GetMaxFundDocumentNumber(new FunderCodeParamModel { FunderCode = 8 }));
            Assert.Contains("Code_Tankhah = 8 AND SalMali = 1403", Sent("FROM KHZ_SanadTankhah").Sql);
        }

        [Fact]
        public async Task GetFundDocumentListFiltersFunderDatesAndState()
        {
            var api = _host.Create<TreasuryApi>();
            // Worked dates: 1403/01/01 is bound as 2024-03-20 and 1403/12/29 as 2025-03-19.
            // IsConfirm true reaches @isConfirm, and the funder reaches @FunderCode.
            Assert.Empty(await api.GetFundDocumentList(new FundDocumentFilterParamModel { FunderCode = 8, FromDate = "1403/01/01", ToDate = "1403/12/29", IsConfirm = true }));
            var query = Sent("v_KHZ_SanadTankhah");
            Assert.Equal(8L, query.Parameters["@FunderCode"]);
            Assert.Equal(new DateTime(2024, 3, 20), query.Parameters["@FromDate"]);
            Assert.Equal(new DateTime(2025, 3, 19), query.Parameters["@ToDate"]);
            Assert.Equal(true, query.Parameters["@isConfirm"]);
        }

        [Fact]
        public async Task GetFundArticleListReadsTheDocumentsArticles()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.Empty(await api.GetFundArticleList(new FundDocumentSerialFilterParamModel { Code = 44 }));
            // The document code 44 is bound as @DocumentSerial.
            Assert.Equal(44L, Sent("Khz_Riz_SanadTankhah").Parameters["@DocumentSerial"]);
        }

        [Fact]
        public async Task GetFundDocumentCannotReadAMissingDocument()
        {
            var api = _host.Create<TreasuryApi>();
            // With no document row, the call throws ErrorPerformingOperation's message, then "©",
            // then the inner exception's text. The read with @Code 44 is still recorded.
            var error = await Assert.ThrowsAnyAsync<Exception>(() => api.GetFundDocument(new CodeParamModel { Code = 44 }));
            Assert.Equal(ErrorManager.GetInstance().ErrorPerformingOperation.Message + "©Object reference not set to an instance of an object.", error.Message);
            Assert.Equal(44L, Sent("KHZ_SanadTankhah").Parameters["@Code"]);
        }

        [Fact]
        public async Task ChangeFundDocumentStateConfirmsTheDocuments()
        {
            var api = _host.Create<TreasuryApi>();
            // Each changed document yields one final message, here a single one that mentions 44.
            // The codes are inlined and the new state is bound as @State.
            Assert.Contains("44", (await api.ChangeFundDocumentState(new FundDocumentStateParamModel { CodeList = new List<long> { 44 }, State = true })).FinalMessage.Single());
            Assert.Equal(true, Sent("WHERE Code IN (44").Parameters["@State"]);
        }

        [Fact]
        public async Task DeleteFundDocumentDeletesTheDocumentsAndArticles()
        {
            var api = _host.Create<TreasuryApi>();
            Assert.True((await api.DeleteFundDocument(new FundDocumentSerialListParamModel { CodeList = new List<long> { 44 } })).Result);
            // The same statement that deletes WHERE Code_Sanad IN (44 also names the articles
            // table, so header and articles are removed together.
            Assert.Contains("KHZ_Riz_SanadTankhah", Sent("WHERE Code_Sanad IN (44").Sql);
        }

        [Fact]
        public async Task SaveFundDocumentWritesHeaderAndArticlesAndFailsOnTheEmptyAnswer()
        {
            var api = _host.Create<TreasuryApi>();
            var model = new FundDocumentParamModel
            {
                Header = new FundDocumentHeaderParamModel { FunderCode = 8, DocumentNumber = 3, DocumentDateLocal = "1403/02/10", Summery = "fund" },
                Articles = new List<FundDocumentArticleParamModel> { new FundDocumentArticleParamModel { Price = 900, Summery = "row", TrackingDateLocal = "1403/02/11", TrackingCode = "t1" } }
            };
            // The save fails with a fixed message ending in "©" after the batch is recorded. That
            // batch deletes the document's articles by @DocumentSerial and binds the header fields
            // @Summery and @FunderCode, and the one article's price arrives as the decimal
            // @Price1.
            var error = await Assert.ThrowsAnyAsync<Exception>(() => api.SaveFundDocument(model));
            Assert.StartsWith("خطا در ثبت سند تنخواه©", error.Message);
            var save = Sent("DELETE Khz_Riz_SanadTankhah WHERE Code_Sanad = @DocumentSerial");
            Assert.Equal("fund", save.Parameters["@Summery"]);
            Assert.Equal(8L, save.Parameters["@FunderCode"]);
            Assert.Equal(900m, save.Parameters["@Price1"]);
        }
    }
}
