/*
 * Fills a moain account, its parent kol and that kol's group from one query keyed on Code. It also
 * sets three flags for whether the moain has links to accounts whose kol state is 21, 20 or 22,
 * stored as HaslinkTafsil, HaslinkCostCenter and HaslinkProject. The kol and group values are
 * written into the existing HesabKol and HesabKol.Group objects, so both must exist when
 * SetChildAsync runs.
 */
using System;
using System.Web;
using Utils;
using System.Threading.Tasks;
using System.Data.SqlClient;



namespace RalroZo.Models
{
    public class MoainDto
    {
        public long Code { get; set; } = -1;
        public KolDto HesabKol { get; set; } = new KolDto();
        public string Name { get; set; } = "";
        public long DeActiveYear { get; set; } = -1;
        public long RemainedState { get; set; } = 0;
        public bool HaslinkTafsil { get; set; }
        public bool HaslinkCostCenter { get; set; }
        public bool HaslinkProject { get; set; }

        public async Task<bool> SetChildAsync(SqlConnection connection = null)
        {
            // A Code of zero or below, including the default -1, returns false without a query.
            if (Code <= 0)
                return false;

            // Each link subquery is DISTINCT on CodeMoain, so a moain with several links still
            // joins to at most one row per subquery and the result stays a single row; without
            // that, Count would exceed 1 and the load would fail. The LEFT JOINs leave the link
            // columns null when no link exists, and the CASE turns that into a 0 bit. The inner
            // joins require matching kol and group rows.
            var ws = @"
                           SELECT Codemoain = Mo.Code 
                                 ,NameMoain = Mo.Name 
                                 ,StateMoain = Mo.State
                                 ,Mo.DeActiveSalMali 
                                 ,RemainedState = Mo.stateMandehHesab
                                 ,CodeKol = Ko.Code
                                 ,NameKol = Ko.Name 
                                 ,Statekol = Ko.State 
                                 ,FinancialStatementCode = Ko.code_SoratMali 
                                 ,codeGroup = Gr.Code 
                                 ,NameGroup = Gr.Name
                                 ,StateGroup = Gr.State 
                                 ,HaslinkTafsil = CAST(CASE WHEN LiTf.CodeMoain IS NULL THEN 0 ELSE 1 END AS bit) 
                                 ,HaslinkCostCenter = CAST(CASE WHEN LiCc.CodeMoain IS NULL THEN 0 ELSE 1 END AS bit)
                                 ,HaslinkProject = CAST(CASE WHEN LiPr.CodeMoain IS NULL THEN 0 ELSE 1 END AS bit) 
                           FROM Hesab_Groups Gr
                           INNER JOIN Tblkol Ko ON Ko.Code_Group = Gr.Code 
                           INNER JOIN Tblmoain Mo on Mo.CodeKol = Ko.Code 
                           LEFT JOIN (SELECT DISTINCT CodeMoain FROM TblMoainShenavar Li INNER JOIN VTblMoain Mo ON Mo.Code = Li.CodeShenavar And Mo.Ko_State = 21) LiTf ON LiTf.CodeMoain = Mo.Code 
                           LEFT JOIN (SELECT DISTINCT CodeMoain FROM TblMoainShenavar Li INNER JOIN VTblMoain Mo ON Mo.Code = Li.CodeShenavar And Mo.Ko_State = 20) LiCc ON LiCc.CodeMoain = Mo.Code 
                           LEFT JOIN (SELECT DISTINCT CodeMoain FROM TblMoainShenavar Li INNER JOIN VTblMoain Mo ON Mo.Code = Li.CodeShenavar And Mo.Ko_State = 22) LiPr ON LiPr.CodeMoain = Mo.Code 
                           WHERE Mo.Code = @Code";

            // Uses the caller's connection when one is given, otherwise one from
            // ConnectionManager.
            var dataSet = connection == null ? await DataAccess.GetTempDataSetAsync(Utils.ConnectionManager.GetConnection(), ws, new { Code })
                                             : await DataAccess.GetTempDataSetAsync(connection, ws, new { Code });
            if (dataSet.Count == 1)
            {
                Code = DataAccess.GetFieldValue(dataSet, "Codemoain").ToLong();
                Name = DataAccess.GetFieldValue(dataSet, "NameMoain").ToStringEmpty();
                DeActiveYear = DataAccess.GetFieldValue(dataSet, "DeActiveSalMali").ToLong();
                HaslinkTafsil = DataAccess.GetFieldValue(dataSet, "HaslinkTafsil").ToBool();
                HaslinkCostCenter = DataAccess.GetFieldValue(dataSet, "HaslinkCostCenter").ToBool();
                HaslinkProject = DataAccess.GetFieldValue(dataSet, "HaslinkProject").ToBool();
                RemainedState = DataAccess.GetFieldValue(dataSet, "RemainedState").ToLong();

                // Parent data goes into the existing HesabKol object rather than a new one, so
                // references held elsewhere see the update.
                HesabKol.Code = DataAccess.GetFieldValue(dataSet, "CodeKol").ToLong();
                HesabKol.Name = DataAccess.GetFieldValue(dataSet, "NameKol").ToStringEmpty();
                HesabKol.State = DataAccess.GetFieldValue(dataSet, "Statekol").ToLong();
                HesabKol.FinancialStatementCode = DataAccess.GetFieldValue(dataSet, "FinancialStatementCode").ToLong();

                HesabKol.Group.Code = DataAccess.GetFieldValue(dataSet, "codeGroup").ToLong();
                HesabKol.Group.Name = DataAccess.GetFieldValue(dataSet, "NameGroup").ToStringEmpty();
                HesabKol.Group.State = DataAccess.GetFieldValue(dataSet, "StateGroup").ToLong();
            }
            else
            {
                // Only Code is reset on failure; the name, flags, kol and group keep whatever they
                // held before.
                Code = -1;
            }
            return dataSet.Count == 1;
        }

    }
}
