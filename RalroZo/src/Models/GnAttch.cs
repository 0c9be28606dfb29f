/*
 * Loads one stored attachment row by its id and copies its file content, caption and name into
 * this object through the shared DataAccess helpers. It uses the given connection, or one from
 * ConnectionManager when none is passed.
 */
using System;
using System.Threading.Tasks;
using System.Data.SqlClient;
using Utils;


namespace RalroZo.Models
{
    public class GnAttch
    {
        public long FileId { get; set; }
        public string FileAttchsString { get; set; }
        public byte[] FileAttchs { get; set; }
        public string FileCaption { get; set; }
        public string FileName { get; set; }
        public bool FileDeleted { get; set; }
        public long FileSize { get; set; }


        public async Task<bool> GetFileAttchsAsync(SqlConnection connection = null)
        {
            // An id of zero or below returns false without running any query.
            if (this.FileId <= 0)
                return false;


            var sqlcommand = " SELECT Id,GroupName,SanadKey,DateAttach,AttachData,Caption, FileName FROM Gn_Attachs WHERE id = @FileId";

            var dataSet = connection == null ? await DataAccess.GetTempDataSetAsync(Utils.ConnectionManager.GetConnection(), sqlcommand, new { this.FileId }) : await DataAccess.GetTempDataSetAsync(connection, sqlcommand, new { this.FileId });
            // Only an exactly single-row result fills the fields and clears FileDeleted. With zero
            // rows the object keeps whatever values it held before.
            if (dataSet.Count == 1)
            {
                this.FileAttchs = DataAccess.GetFieldValue(dataSet, "AttachData").ToByteArray();
                this.FileCaption = DataAccess.GetFieldValue(dataSet, "Caption").ToStringEmpty();
                this.FileName = DataAccess.GetFieldValue(dataSet, "FileName").ToStringEmpty();
                this.FileDeleted = false;
            }

            return dataSet.Count == 1;
        }
    }
}
