/*
 * Loads a center record by Code. SetChildAsync queries SL_Centers together with its tafsil row,
 * fills the name, state, summary and tafsil codes, and reports whether exactly one row came back.
 */
using RalroZo.Utils;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Utils;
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
        /// <summary>
        /// Created with the object so SetChildAsync can set its codes directly.
        /// </summary>
        public HsTafsil Tafsil { get; set; } = new HsTafsil();

        public async Task<bool> SetChildAsync(SqlConnection connection = null)
        {
            if (!(Code > 0)) return false;
            // The left join keeps centers whose HesabNo has no TblTafzili match; TafsilGroupCode
            // then comes back null.
            var ws = $" select sn.*,TafsilGroupCode = Tf.codemoain from SL_Centers sn  left join TblTafzili tf on tf.Code = sn.HesabNo  where sn.code=" + Code;

            var dataSet = connection == null
                ? await DataAccess.GetTempDataSetAsync(ConnectionManager.GetConnection(), ws)
                : await DataAccess.GetTempDataSetAsync(connection, ws);
            // With no row or several rows nothing is assigned and false is returned. This method
            // doesn't set StateName.
            if (dataSet.Count == 1)
            {
                Code = DataAccess.GetFieldValue(dataSet, "code", 0).ToLong();
                Name = DataAccess.GetFieldValue(dataSet, "Name", 0).ToStringEmpty();
                State = DataAccess.GetFieldValue(dataSet, "State", 0).ToInt();
                // Summery is read from the Tozihat column and Tafsil.Code from HesabNo.
                Summery = DataAccess.GetFieldValue(dataSet, "Tozihat", 0).ToStringEmpty();
                Tafsil.Code = DataAccess.GetFieldValue(dataSet, "HesabNo", 0).ToLong();
                Tafsil.CodeTafsilGroup= DataAccess.GetFieldValue(dataSet, "TafsilGroupCode", 0).ToLong();
            }

            return dataSet.Count == 1;
        }
    }
}
