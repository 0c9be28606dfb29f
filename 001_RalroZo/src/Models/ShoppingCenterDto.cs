using RalroZo.Utils;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using static Utils.DataAccess;
using static Utils.TextExtensions;
namespace RalroZo.Models
{
    public class ShoppingCenterDto
    {
        public long Code { get; set; } = -1;
        public string Name { get; set; }
        public int State { get; set; }
        public string StateName { get; set; }
        public string Summery { get; set; }
        public HsTafsil Tafsil { get; set; } = new HsTafsil();

        /// <summary>
        /// Loads this center from SL_Centers by Code. Returns false without querying when Code is
        /// zero or negative, and also when no single row matches; then only Code keeps a value.
        /// </summary>
        public async Task<bool> SetChildAsync(SqlConnection connection = null)
        {
            if (!(Code > 0)) return false;
            // The left join keeps a center whose HesabNo has no matching TblTafzili row; its
            // TafsilGroupCode is then read from a null column.
            var ws = $" select sn.*,TafsilGroupCode = Tf.codemoain from SL_Centers sn  left join TblTafzili tf on tf.Code = sn.HesabNo  where sn.code=" + Code;

            // With no connection passed, a connection from ConnectionManager is used instead.
            var dataSet = connection == null
                ? await GetTempDataSetAsync(ConnectionManager.GetConnection(), ws)
                : await GetTempDataSetAsync(connection, ws);
            if (dataSet.Count == 1)
            {
                Code = GetFieldValue(dataSet, "code", 0).ToLong();
                Name = GetFieldValue(dataSet, "Name", 0).ToStringEmpty();
                State = GetFieldValue(dataSet, "State", 0).ToInt();
                Summery = GetFieldValue(dataSet, "Tozihat", 0).ToStringEmpty();
                Tafsil.Code = GetFieldValue(dataSet, "HesabNo", 0).ToLong();
                Tafsil.CodeTafsilGroup= GetFieldValue(dataSet, "TafsilGroupCode", 0).ToLong();
            }

            return dataSet.Count == 1;
        }
    }
}
