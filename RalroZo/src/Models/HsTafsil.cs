/*
 * Loads one tafsil record, by Id or else by Code, together with its group name from the moain
 * table and its currency name and decimal count. The single matching row is copied into this
 * object. On any other result most fields are reset to empty values and the method returns false,
 * the same pattern MoainDto.SetChildAsync follows for the moain side.
 */
using System;
using System.Threading.Tasks;
using Utils;
using System.Data.SqlClient;

namespace RalroZo.Models
{
    public class HsTafsil
    {
        public long Code { get; set; }
        public long CodeTafsilGroup { get; set; }
        public string NameTafsilGroup { get; set; }
        public long Id { get; set; }
        public string Name { get; set; }
        public bool HasTrackingDate { get; set; }
        public long CodeArz { get; set; }
        public long? CodeShobeh { get; set; }
        public bool HasTracking { get; set; }
        public string Tozihat { get; set; }
        public decimal? MaxDebit { get; set; }
        public decimal? MaxCredit { get; set; }
        public long MainId { get; set; }
        public long DecimalCount { get; set; }
        public string CurrencyName { get; set; }

        /// <summary>
        /// At least one of Id or Code must be positive, or the method returns false without
        /// querying.
        /// </summary>
        public async Task<bool> SetChildAsync(SqlConnection connection = null)
        {
            // Marker value: a stored limit equal to -1 is turned into null below.
            int add = -1;
            if (this.Id <= 0 && this.Code <= 0)
                return false;

            // Id takes precedence: with Id 7 the filter is Tf.id = @Id even if Code is also set,
            // while with Id 0 and Code 15 it filters on Tf.Code. The INNER JOINs mean a tafsil
            // whose moain or currency row is missing returns no rows and is treated as not found.
            var ws = $@" 
                           SELECT Tf.Code
                                  ,CodeTafsilGroup = codemoain
                                  ,NameTafsilGroup = Mo.Name
                                  ,ID
                                  ,Tf.Name
                                  ,HasTrackingDate = HasDatePeyGiri
                                  ,CodeArz
                                  ,CodeShobeh
                                  ,HasTracking = CASE WHEN IsPeyGiri = 1 THEN 1 ELSE 0 END
                                  ,Tozihat = Tf.Comment
                                  ,MaxDebit = EtebarBD
                                  ,MaxCredit = EtebarBs  
                                  ,CurrencyName = Az.Name
                                  ,DecimalCount = Az.DecimalCount 
                           FROM Tbltafzili Tf 
                           INNER JOIN Tblmoain Mo ON Tf.codemoain = Mo.Code 
                           INNER JOIN HS_Arzha Az ON Az.Code = Tf.CodeArz
                           {(Id > 0 ? "WHERE Tf.id = @Id" : "WHERE Tf.Code = @Code")}";

            // Both values are always sent, though the query text refers to only one of them.
            var parameters = new { this.Id, this.Code };
            var dataSet = connection == null ? await DataAccess.GetTempDataSetAsync(Utils.ConnectionManager.GetConnection(), ws, parameters) : await DataAccess.GetTempDataSetAsync(connection, ws, parameters);
            if (dataSet.Count == 1)
            {
                this.Code = DataAccess.GetFieldValue(dataSet, "Code").ToLong();
                this.CodeTafsilGroup = DataAccess.GetFieldValue(dataSet, "CodeTafsilGroup").ToLong();
                this.NameTafsilGroup = DataAccess.GetFieldValue(dataSet, "NameTafsilGroup").ToStringEmpty();
                this.Id = DataAccess.GetFieldValue(dataSet, "ID").ToLong();
                this.Name = DataAccess.GetFieldValue(dataSet, "Name").ToStringEmpty();
                this.HasTrackingDate = DataAccess.GetFieldValue(dataSet, "HasTrackingDate").ToBool();
                this.CodeArz = DataAccess.GetFieldValue(dataSet, "CodeArz").ToLong();
                this.CodeShobeh = DataAccess.GetFieldValue(dataSet, "CodeShobeh").ToLong();
                this.HasTracking = DataAccess.GetFieldValue(dataSet, "HasTracking").ToBool();
                this.Tozihat = DataAccess.GetFieldValue(dataSet, "Tozihat").ToStringEmpty();
                this.MaxDebit = DataAccess.GetFieldValue(dataSet, "MaxDebit").ToDecimal();
                this.MaxCredit = DataAccess.GetFieldValue(dataSet, "MaxCredit").ToDecimal();
                this.DecimalCount = DataAccess.GetFieldValue(dataSet, "DecimalCount").ToLong(0);
                this.CurrencyName = DataAccess.GetFieldValue(dataSet, "CurrencyName").ToStringEmpty();

                // MaxDebit and MaxCredit become null when the database holds -1, so callers see
                // null in place of that value; any other amount is kept as read.
                if (this.MaxDebit == add)
                    this.MaxDebit = null;

                if (this.MaxCredit == add)
                    this.MaxCredit = null;
            }
            else
            {
                // Zero or several rows land here. CodeTafsilGroup, NameTafsilGroup, DecimalCount,
                // CurrencyName and MainId are not reset and keep their earlier values.
                this.Code = -1;
                this.Id = -1;
                this.Name = "";
                this.HasTrackingDate = false;
                this.CodeArz = -1;
                this.CodeShobeh = -1;
                this.HasTracking = false;
                this.Tozihat = "";
                this.MaxDebit = 0;
                this.MaxCredit = 0;
            }
            return dataSet.Count == 1;
        }
    }
}
