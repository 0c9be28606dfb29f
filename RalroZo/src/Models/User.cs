/*
 * Loads one LUsers row by UserCode into a user object and, through Tarafhesab, the linked
 * counterparty with its group and TafsilInfo lookups. The caller sets Code and awaits
 * SetChildAsync. The method queries on the given connection or on one from ConnectionManager,
 * copies the columns into properties and returns whether Count was exactly 1.
 */
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Models
{
    public class User
    {
        public long Code { get; set; }
        public string? UserName { get; set; }
        public string? Pasword { get; set; }
        public int State { get; set; }
        public string? Summery { get; set; }
        public bool Active { get; set; }
        public string? UserTelNo { get; set; }
        public bool AdminUser { get; set; }
        public byte[]? PicUser { get; set; }
        public string? UserMobile { get; set; }
        public string? UserEmail { get; set; }
        public bool FourceChangePass { get; set; }
        public long WebUserId { get; set; }
        public bool RabetValtelix { get; set; }
        public DateTime RegDate { get; set; } = DateTime.Now;
        public CorrespondentDto Tarafhesab { get; set; } = new CorrespondentDto();

        public async Task<bool> SetChildAsync(SqlConnection? connection = null)
        {
            // Code defaults to 0, so a new instance returns false without querying.
            if (Code <= 0) return false;

            // SELECT * returns every column, but only the columns named below are copied into
            // properties.
            string ws = $@" SELECT * FROM LUsers WHERE UserCode = {Code}";

            var dataSet = connection == null
                ? await DataAccess.GetTempDataSetAsync(Utils.ConnectionManager.GetConnection(), ws)
                : await DataAccess.GetTempDataSetAsync(connection, ws);

            if (dataSet.Count == 1)
            {
                Code = DataAccess.GetFieldValue(dataSet, "UserCode", 0).ToLong();
                UserName = DataAccess.GetFieldValue(dataSet, "UserName", 0).ToStringEmpty();
                Pasword = DataAccess.GetFieldValue(dataSet, "PassWord", 0).ToStringEmpty();
                State = DataAccess.GetFieldValue(dataSet, "State", 0).ToInt();
                Summery = DataAccess.GetFieldValue(dataSet, "Tozihat", 0).ToStringEmpty();
                Active = DataAccess.GetFieldValue(dataSet, "IsActiveUser", 0).ToBool();
                UserTelNo = DataAccess.GetFieldValue(dataSet, "UserTelNo", 0).ToStringEmpty();
                AdminUser = DataAccess.GetFieldValue(dataSet, "IsAdminUser", 0).ToBool();
                PicUser = DataAccess.GetFieldValue(dataSet, "PicThumb", 0).ToByteArray();
                // CodeTarafH must be assigned before Tarafhesab.SetChildAsync runs with the same
                // connection argument. That call's result is ignored, so a user whose CodeTarafH
                // is 0 still loads and returns true.
                Tarafhesab.Code = DataAccess.GetFieldValue(dataSet, "CodeTarafH", 0).ToLong();
                await Tarafhesab.SetChildAsync(connection);
                UserMobile = DataAccess.GetFieldValue(dataSet, "UserMobile", 0).ToStringEmpty();
                UserEmail = DataAccess.GetFieldValue(dataSet, "UserEmail", 0).ToStringEmpty();
                FourceChangePass = DataAccess.GetFieldValue(dataSet, "FourceChangePass", 0).ToBool();
                WebUserId = DataAccess.GetFieldValue(dataSet, "WebUserId", 0).ToLong();
                RabetValtelix = DataAccess.GetFieldValue(dataSet, "RabetValtelix", 0).ToBool();
                // A null Reg_DateM falls back to DateTime.Now, the same kind of value the property
                // starts with. RegDate therefore holds either the row's date or the moment of
                // loading.
                DateTime? RegDateNull = DataAccess.GetFieldValue(dataSet, "Reg_DateM", 0).ToDateTime();
                if (RegDateNull == null) RegDate = DateTime.Now; else RegDate = RegDateNull.Value;
            }

            return dataSet.Count == 1;
        }
    }
}
