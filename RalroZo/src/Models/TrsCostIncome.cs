/*
 * Loads one Trs_Hazineh_Daramad row, either by Code or by Id and Type, then sets Moain's code from
 * CodeMoain and awaits Moain's loader.
 */
using System.Data.SqlClient;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Models
{
    public class TrsCostIncome
    {
        public long Code { get; set; } = -1;
        public string? Name { get; set; }
        public MoainDto Moain { get; set; } = new MoainDto();
        public long Id { get; set; }

        public int Type { get; set; }

        public async Task<bool> SetChildAsync(SqlConnection? connection = null)
        {
            // The query is skipped only when both Code and Id are not positive; the defaults, Code
            // -1 and Id 0, do exactly that.
            if (Code <= 0 && Id <= 0) return false;

            // A positive Code wins and Id and Type are ignored. Otherwise Type joins Id in the
            // filter: Code -1, Id 5 and Type 2 give WHERE Id = 5 AND Type = 2.
            string ws = $@" 
                           SELECT Code, Id, Name, CodeMoain, Type 
                           FROM Trs_Hazineh_Daramad 
                           WHERE {(Code > 0 ? $"Code = {Code}" : $"Id = {Id} AND Type = {Type}")}";

            var dataSet = connection == null
                ? await DataAccess.GetTempDataSetAsync(Utils.ConnectionManager.GetConnection(), ws)
                : await DataAccess.GetTempDataSetAsync(connection, ws);

            if (dataSet.Count == 1)
            {
                Code = DataAccess.GetFieldValue(dataSet, "Code", 0).ToLong();
                Name = DataAccess.GetFieldValue(dataSet, "Name", 0).ToStringEmpty();
                Id = DataAccess.GetFieldValue(dataSet, "Id", 0).ToLong();
                Type = DataAccess.GetFieldValue(dataSet, "Type", 0).ToInt();
                Moain.Code = DataAccess.GetFieldValue(dataSet, "CodeMoain", 0).ToLong();
                await Moain.SetChildAsync();
            }

            return dataSet.Count == 1;
        }
    }
}
