using System.Threading.Tasks;
using Utils;
using System.Data.SqlClient;

namespace RalroZo.Models
{
    /// <summary>
    /// Store of a document, loaded with its tafsil. -1 marks a store not loaded or not found.
    /// </summary>
    public class StoreDto
    {
        public long Code { get; set; } = -1;
        public HsTafsil Tafsil { get; set; } = new HsTafsil();

        /// <summary>
        /// Loads this store by Code and then its tafsil. Returns false without querying when Code
        /// is zero or negative. When a connection is passed it is used; otherwise one comes from
        /// the connection manager.
        /// </summary>
        public async Task<bool> SetChildAsync(SqlConnection connection = null)
        {
            if (Code <= 0)
                return false;

            var ws = @"
                           SELECT Code
                                 ,TafsilCode = CodeTafsil
                           FROM Anbar WITH(NOLOCK)
                           WHERE Code = @Code";

            var dataSet = connection == null ? await DataAccess.GetTempDataSetAsync(Utils.ConnectionManager.GetConnection(), ws, new { Code })
                                             : await DataAccess.GetTempDataSetAsync(connection, ws, new { Code });
            if (dataSet.Count == 1)
            {
                Code = DataAccess.GetFieldValue(dataSet, "Code").ToLong();
                // A store without a tafsil gets -1, and the tafsil is then not queried.
                Tafsil.Code = DataAccess.GetFieldValue(dataSet, "TafsilCode").ToLong(-1);
                await Tafsil.SetChildAsync(connection);
            }
            else
            {
                Code = -1;
            }
            return dataSet.Count == 1;
        }
    }
}
