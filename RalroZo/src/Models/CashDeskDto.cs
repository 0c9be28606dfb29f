/*
 * Loads one cash desk and the records it links to from the database into a CashDeskDto.
 * SetChildAsync reads the Khz_Sandogh row for Code and copies its columns. It then sets the Code
 * of Tafsil and of the three MoainDto fields and has each one load itself through its own
 * SetChildAsync. Next it reads the desk's user codes from Trs_SandoghUsers and resolves them to
 * names in LUsers. Every query runs on the connection passed in, or on one from
 * ConnectionManager.GetConnection when that argument is null.
 */
using RalroZo.Utils;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Models
{
    public class CashDeskDto
    {
        /// <summary>
        /// Starts at -1, so SetChildAsync returns false without querying until a positive Code is
        /// assigned.
        /// </summary>
        public long Code { get; set; } = -1;
        public string Name { get; set; }
        public string Summery { get; set; }
        public bool Active { get; set; }

        public long CashDeskType { get; set; }

        /// <summary>
        /// The child objects are created here, so SetChildAsync can assign their Code and load them
        /// without null checks.
        /// </summary>
        public HsTafsil Tafsil { get; set; } = new HsTafsil();
        public bool IsAllUserCredit { get; set; }

        public MoainDto CashDeskMoain { get; set; } = new MoainDto();
        public MoainDto CashMoain { get; set; } = new MoainDto();
        public MoainDto GuaranteeMoain { get; set; } = new MoainDto();
        /// <summary>
        /// SetChildAsync only adds to this list and never clears it, so calling it twice on the
        /// same instance lists the users twice.
        /// </summary>
        public List<CodeNameViewModel> Users { get; set; } = new List<CodeNameViewModel>();

        #region server-side
        /// <summary>
        /// Returns true only when exactly one row matches Code. A Code of zero or below returns
        /// false before any query runs.
        /// </summary>
        public async Task<bool> SetChildAsync(SqlConnection connection = null)
        {
            if (Code <= 0)
                return false;

            // ISNULL makes a NULL CashDeskType read as 1.
            var sqlcommand = " Select Code,HesabNo , NameMasul, Tozihat,IsActive , Moain_ChekNz, Moain_Nagd, Moain_Tazmin,ISNULL(CashDeskType,1) as CashDeskType,IsAllUserCredit from Khz_Sandogh "
                             + " Where code=" + Code.ToString();
            var dataSet = connection == null ? await DataAccess.GetTempDataSetAsync(ConnectionManager.GetConnection(), sqlcommand)
                                             : await DataAccess.GetTempDataSetAsync(connection, sqlcommand);
            // Fields are copied only when exactly one row matches. With zero rows the object keeps
            // its current values and the method returns false.
            if (dataSet.Count == 1)
            {
                IsAllUserCredit = DataAccess.GetFieldValue(dataSet, "IsAllUserCredit", 0).ToBool();
                Code = DataAccess.GetFieldValue(dataSet, "Code", 0).ToLong(-1);
                Name = DataAccess.GetFieldValue(dataSet, "NameMasul", 0).ToStringEmpty();
                Summery = DataAccess.GetFieldValue(dataSet, "Tozihat", 0).ToStringEmpty();
                CashDeskType = DataAccess.GetFieldValue(dataSet, "CashDeskType", 0).ToLong(-1);
                Tafsil.Code = DataAccess.GetFieldValue(dataSet, "HesabNo", 0).ToLong(-1);
                // The same connection argument, possibly null, is handed to each child loader
                // after its Code is set.
                await Tafsil.SetChildAsync(connection);
                Active = DataAccess.GetFieldValue(dataSet, "IsActive", 0).ToBool();

                CashDeskMoain.Code = DataAccess.GetFieldValue(dataSet, "Moain_ChekNz", 0).ToLong(-1);
                await CashDeskMoain.SetChildAsync(connection);
                CashMoain.Code = DataAccess.GetFieldValue(dataSet, "Moain_Nagd", 0).ToLong(-1);
                await CashMoain.SetChildAsync(connection);
                GuaranteeMoain.Code = DataAccess.GetFieldValue(dataSet, "Moain_Tazmin", 0).ToLong(-1);
                await GuaranteeMoain.SetChildAsync(connection);

                sqlcommand = "Select CodeUser From Trs_SandoghUsers where CodeSandogh =" + Code.NullIf("null");
                var dataSetUsers = connection == null ? await DataAccess.GetTempDataSetAsync(ConnectionManager.GetConnection(), sqlcommand)
                                                 : await DataAccess.GetTempDataSetAsync(connection, sqlcommand);
                // Names are looked up only when the desk has at least one linked user; otherwise
                // Users is left unchanged.
                if (dataSetUsers != null && dataSetUsers.Count > 0)
                {
                    // The column's values, as returned by GetAllDataOfColumn, become the IN list
                    // of the next query.
                    var users = DataAccess.GetAllDataOfColumn(dataSetUsers, "CodeUser");
                    sqlcommand = "Select UserCode,UserName From LUsers where UserCode in (" + users + ")";
                    dataSetUsers = connection == null ? await DataAccess.GetTempDataSetAsync(ConnectionManager.GetConnection(), sqlcommand)
                                                 : await DataAccess.GetTempDataSetAsync(connection, sqlcommand);

                    // Each returned LUsers row becomes one CodeNameViewModel, added in result
                    // order.
                    for (int i = 0; i < dataSetUsers.Count; i++)
                    {
                        var item = new CodeNameViewModel();
                        item.Code = DataAccess.GetFieldValue(dataSetUsers, "UserCode", i).ToLong(-1);
                        item.Name = DataAccess.GetFieldValue(dataSetUsers, "UserName", i).ToStringEmpty();
                        Users.Add(item);
                    }

                }
                
            }

            return dataSet.Count == 1;
        }

        #endregion
    }
}
