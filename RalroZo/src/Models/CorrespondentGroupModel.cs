/*
 * Loads a counterparty group's Code, Name and Tozihat from Th_TarafHGroups by Code, using the
 * caller's connection or one from ConnectionManager. It reports whether exactly one row matched;
 * CorrespondentDto calls it after setting the group code.
 */
using System.Data.SqlClient;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Models
{
    public class CorrespondentGroupModel
    {
        public long Code { get; set; } = -1;
        public string? Name { get; set; }
        public string? Summery { get; set; }

        public async Task<bool> SetChildAsync(SqlConnection? connection = null)
        {
            // The default Code of -1, or any code that is not positive, returns false with no
            // query.
            if (Code <= 0) return false;

            string ws = $@" SELECT code, Name, Tozihat FROM Th_TarafHGroups WHERE code = {Code}";

            var dataSet = connection == null
                ? await DataAccess.GetTempDataSetAsync(Utils.ConnectionManager.GetConnection(), ws)
                : await DataAccess.GetTempDataSetAsync(connection, ws);

            if (dataSet.Count == 1)
            {
                Code = DataAccess.GetFieldValue(dataSet, "code", 0).ToLong();
                Name = DataAccess.GetFieldValue(dataSet, "Name", 0).ToStringEmpty();
                Summery = DataAccess.GetFieldValue(dataSet, "Tozihat", 0).ToStringEmpty();
            }

            return dataSet.Count == 1;
        }
    }
}
