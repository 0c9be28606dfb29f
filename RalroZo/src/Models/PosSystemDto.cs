/*
 * Represents one row of Sl_PosSystemOpenClose and loads it by Code. SetChildAsync queries that
 * table. Only when exactly one row comes back does it copy the columns into the properties and
 * load the user through Userinfo.SetChildAsync with the same connection argument. SaleCenter and
 * Anbar receive only their codes and none of their other members.
 */
using System;
using System.Data.SqlClient;
using Utils;
using RalroZo.Utils;
using System.Linq;
using System.Threading.Tasks;

namespace RalroZo.Models
{
    public class PosSystemDto
    {
        public long Code { get; set; } = -1;
        public long Salmali { get; set; }
        public User Userinfo { get; set; } = new User();
        public ShoppingCenterParamModel SaleCenter { get; set; } = new ShoppingCenterParamModel();
        public DateTime? StartDate { get; set; }
        public DateTime? FinishDate { get; set; }
        public decimal StartBalance { get; set; }
        public long CodeAnSanadIn { get; set; }
        public long CodeAnSanadOut { get; set; }
        public string Description { get; set; }
        public bool IsClose { get; set; } = false;
        public StoreParamModel Anbar { get; set; } = new StoreParamModel();
        public long IdTrsSanad { get; set; }
        public long IdTRsSanadOut { get; set; }
        public decimal Naghd_Inclose { get; set; }


        /// <summary>
        /// Returns false at once when Code is zero or below, including the default -1, and then the
        /// database is not touched. The connection is optional: when it is null, a connection from
        /// ConnectionManager is used.
        /// </summary>
        public async Task<bool> SetChildAsync(SqlConnection connection = null)
        {
            if (Code <= 0) return false;
            var ws = " select * from Sl_PosSystemOpenClose ";
            ws += " Where Code=" + Code;

            var dataSet = connection == null
                ? await DataAccess.GetTempDataSetAsync(ConnectionManager.GetConnection(), ws)
                : await DataAccess.GetTempDataSetAsync(connection, ws);
            // Zero rows or more than one row leave every property as it was, and the method then
            // returns false.
            if (dataSet.Count == 1)
            {
                Code = dataSet.GetFieldValue("Code",0).ToLong();
                Userinfo.Code = dataSet.GetFieldValue("CodeLUser",0).ToLong();
                // Userinfo.Code is assigned first, so the nested load runs for this row's user. It
                // receives the caller's connection argument, which may be null.
                await Userinfo.SetChildAsync(connection);
                Salmali = dataSet.GetFieldValue("SalMali",0).ToLong();
                StartDate = dataSet.GetFieldValue("StartDate",0).ToDateTime();
                FinishDate = dataSet.GetFieldValue("FinishDate",0).ToDateTime();
                StartBalance = dataSet.GetFieldValue("StartBalance",0).ToDecimal(-1);
                CodeAnSanadIn = dataSet.GetFieldValue("CodeAnSanadIn",0).ToLong();
                CodeAnSanadOut = dataSet.GetFieldValue("CodeAnSanadOut",0).ToLong();
                Description = dataSet.GetFieldValue("Description",0).ToStringEmpty();
                SaleCenter.Code = dataSet.GetFieldValue("CodeSaleCenter",0).ToLong();
                IsClose = dataSet.GetFieldValue("IsClosed",0).ToBool();
                Anbar.Code = dataSet.GetFieldValue("CodeAnbar",0).ToLong();
                IdTrsSanad = dataSet.GetFieldValue("Id_TrsSanad",0).ToLong();
                IdTRsSanadOut = dataSet.GetFieldValue("Id_TrsSanadRet",0).ToLong();
                Naghd_Inclose = dataSet.GetFieldValue("Naghd_Inclose",0).ToDecimal(-1);
            }
            return dataSet.Count == 1;
        }
    }
}
