using System.Collections.Generic;
using static RalroZo.Utils.EnumManager;
using static RalroZo.Utils.ConstManager;
using System;
using RalroZo.Utils;
using RalroZo.Models;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using System.Text.Json;
using System.Data;
using System.Data.SqlClient;
using Utils;
using System.Linq;

namespace RalroZo.Dal
{
    public partial class AccountingServices : BaseService
    {
        #region moain

        #region insert & update
        /// <summary>
        /// Checks run in a fixed order and the first failing field rule returns at once with a
        /// single message and Result set to false. The mode string adds extra checks: "insert"
        /// checks that the code is not already used, "update" checks group links against existing
        /// document rows, and any other value runs only the field rules. When every check passes,
        /// the freshly created ResultModel is returned untouched, so callers rely on its default
        /// Result to mean success.
        /// </summary>
        public static async Task<ResultModel> ValidationMoainAsync(MoainModel moain, string mode)
        {
            ResultModel returnValue = new ResultModel();

            if (moain.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().MoainAccountNameNotEntered.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Zero and negative codes both count as not entered, so the length check below never
            // sees a minus sign.
            if (moain.Code <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().MoainAccountCodeNotEntered.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // The length of the decimal text must be exactly six. For example, 101001 passes,
            // while 10100 (five digits) and 1010010 (seven) fail. Later code depends on this:
            // Left(3) and Substring(3, ...) both assume at least three digits.
            if (moain.Code.ToString().Length != 6)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().MoainAccountCodeMustBeSixDigitAndStartWithYourToal.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // The mode comparison is exact and case-sensitive, so a value such as "Insert" skips
            // both database checks.
            if (mode == "insert")
            {
                // Duplicate codes are found by counting Tblmoain rows. If the scalar can't be
                // converted, ToLong(-1) gives -1, which is not above zero, so the duplicate check
                // does not fire.
                if ((await global::Utils.DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM Tblmoain WHERE Code = @Code", new { @Code = moain.Code })).ToLong(-1) > 0)
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_MoainCode_AlreadyRegistered.Message, moain.Code));
                    returnValue.Result = false;
                    return returnValue;
                }
            }
            else if (mode == "update")
            {
                // The group-link rules apply only when this code already appears as Moain_No in
                // TblDetail. Without such rows, any change to the group list passes validation.
                var hasDocument = (await global::Utils.DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM TblDetail WHERE Moain_No = @Code", new { @Code = moain.Code })).ToLong(-1) > 0;

                // گروه های تفصیلی معین بررسی شود که گزارش سند خورده اند یا خیر
                if (hasDocument)
                {
                    #region بررسی تفصیل
                    // Every TafsilLevelEnum value except None is visited in turn. The method
                    // returns as soon as one level produces errors, so later levels are not
                    // checked in that call.
                    foreach(var tafsilLevel in (TafsilLevelEnum[])Enum.GetValues(typeof(TafsilLevelEnum)))
                    {
                        if (tafsilLevel == TafsilLevelEnum.None)
                        {
                            continue;
                        }

                        var fieldName = "";
                        var levelName = "";

                        // Each level maps to the TblDetail column that holds its code, and to a
                        // label that is inserted into the error messages below.
                        switch(tafsilLevel)
                        {
                            case TafsilLevelEnum.Tafsil:
                                fieldName = "Hasab_No";
                                levelName = "تفصیل";
                                break;
                            case TafsilLevelEnum.CostCenter:
                                fieldName = "Mhazineh_NO";
                                levelName = "مرکز هزینه";
                                break;
                            case TafsilLevelEnum.Project:
                                fieldName = "Project_No";
                                levelName = "پروژه";
                                break;
                        }

                        // This lists the group codes (Tf.CodeMoain) of tafsil rows that this
                        // code's detail rows reference through the chosen column. The only thing
                        // tested on the result is whether it has any rows.
                        var sqlCommand = $" \r\n                            SELECT Tf.CodeMoain \r\n                              FROM TblDetail Dt \r\n                             INNER JOIN Tbltafzili Tf ON Tf.Code = Dt.{fieldName}\r\n                             WHERE Moain_No = @Code\r\n                             GROUP BY Codemoain \r\n                        ";

                        List<string> tafsilGroupDataset = await global::Utils.DataAccess.GetTempDataSetAsync<string>(GetConnection(), sqlCommand, new { @Code = moain.Code });

                        // When documents of this level already use groups, every such group must
                        // stay in the submitted list. The next query reports each used group that
                        // the list leaves out.
                        if (tafsilGroupDataset.Count > 0)
                        {
                            // The NOT IN filter is added only when the list has items. With an
                            // empty list, every group used in the documents is reported.
                            sqlCommand = $" \r\n                                SELECT * \r\n                                  FROM (\r\n                                        SELECT Tf.codemoain\r\n                                               ,Gr.Name  \r\n                                          FROM TblDetail Dt \r\n                                         INNER JOIN Tbltafzili Tf ON Tf.Code = Dt.{fieldName}\r\n                                         INNER JOIN Tblmoain Gr ON Gr.Code = Tf.codemoain\r\n                                         WHERE Dt.Moain_No = @Code\r\n                                         GROUP BY Tf.codemoain, Gr.Name \r\n                                       )T \r\n                                {(moain.TafsilGroupCodeList.Count > 0 ? $"WHERE codemoain NOT IN @GroupList" : "")}\r\n                            ";

                            List<dynamic> tafsilDataset = await global::Utils.DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand, new { @Code = moain.Code, @GroupList = moain.TafsilGroupCodeList });

                            if (tafsilDataset.Count > 0)
                            {
                                for(var i = 0; i < tafsilDataset.Count; i++)
                                {
                                    var nameGroupTafsil = global::Utils.DataAccess.GetFieldValue(tafsilDataset, "Name", i).ToString();

                                    // One message is added per blocked group, and all of them are
                                    // collected before returning, so the caller sees every group
                                    // that can't be unlinked.
                                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Group_ForMoin_HasAccountDocument_DeleteLinkImpossible.Message, levelName, nameGroupTafsil, moain.Name));
                                }

                                returnValue.Result = false;
                                return returnValue;
                            }
                        }
                        else 
                        {
                            // This branch runs when no document of this level uses a group. Any
                            // group of this level in the submitted list is then reported, whether
                            // or not it was linked before.
                            sqlCommand = "SELECT Code, Name FROM vTblmoain WHERE Ko_state = @State AND Code IN @GroupList";

                            // The level is compared as its integer value against the Ko_state
                            // column of vTblmoain.
                            List<dynamic> dataSetCost = await global::Utils.DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand, new { @State = tafsilLevel.ToInt(-1), @GroupList = moain.TafsilGroupCodeList });

                            if (dataSetCost.Count > 0)
                            {
                                for (var i = 0; i < dataSetCost.Count; i++)
                                {
                                    var nameGroupTafsil = global::Utils.DataAccess.GetFieldValue(dataSetCost, "Name", i).ToString();

                                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_InsertGroup_NotPossibleForMoin_CauseHasAccountDocument.Message, levelName, nameGroupTafsil, moain.Name, moain.Name));
                                }

                                returnValue.Result = false;
                                return returnValue;
                            }
                        }
                    }
                    #endregion
                }
            }

            return returnValue;
         }
        
        /// <summary>
        /// Validation failures are returned as they are, and the database is not touched. Only a
        /// passing result leads to the write.
        /// </summary>
        public static async Task<ResultModel> InsertMoainAsync(MoainModel moain)
        {
            var returnValue = await ValidationMoainAsync(moain, "insert");

            if (returnValue.Result)
            {
                returnValue = await InsertMoainServiceAsync(moain);
            }

            return returnValue;
        }

        /// <summary>
        /// The write performs no validation of its own, so callers must validate first. The
        /// optional connection is passed to GetConnection, which lets a caller supply its own
        /// connection instead of the default.
        /// </summary>
        public static async Task<ResultModel> InsertMoainServiceAsync(MoainModel moain, SqlConnection connection = null)
        {
            ResultModel returnValue = new ResultModel();

            // The parameter dictionary starts from the model's own properties. The numbered group
            // parameters and computed columns are added on top of it.
            var sqlParam = AppTools.GetDictionary(moain);

            // The numbered parameters must match the SQL that InsertMoainSql builds from the same
            // list, in both count and order. For example, the list [210001, 220005] yields
            // TafsilGroup1=210001 and TafsilGroup2=220005.
            for (int i = 0; i < moain.TafsilGroupCodeList.Count; i++)
            {
                sqlParam.Add("TafsilGroup" + (i + 1), moain.TafsilGroupCodeList[i]);
            }

            // A positive DeActiveYear stores IsActive 0. A null or zero DeActiveYear stores 1.
            sqlParam.Add("IsActive", moain.DeActiveYear.GetValueOrDefault() > 0 ? 0 : 1);
            // KolCode is the first three characters of the code, so 101001 gives "101". This
            // relies on the six-digit rule enforced during validation.
            sqlParam.Add("KolCode", moain.Code.ToString().Left(3));

            // The log statement is appended to the insert SQL, so both are sent together in a
            // single ExecuteCommandWithTranAsync call.
            string sqlLog = GeneralQuery.InsertLogSql("Tblmoain", "Code", "", "Ins", TextManager.GetInstance().InsertMoainAccount, "@Code", sqlParam);

            var sqlCommand = AccountingQuery.InsertMoainSql(moain.TafsilGroupCodeList);
            sqlCommand += sqlLog;

            await global::Utils.DataAccess.ExecuteCommandWithTranAsync(GetConnection(connection), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_MoainAccount_InsertSuccessfully, moain.Name));
            // The result text is "code|name|rest", where rest is the code without its first three
            // digits. For code 101001 and name X, it is "101001|X|001".
            returnValue.ReturnValue = moain.Code + "|" + moain.Name + "|" + moain.Code.ToString().Substring(3, moain.Code.ToString().Length - 3);

            return returnValue;            
        }
        
        /// <summary>
        /// The update validates in "update" mode first and stops on failure. It then works out
        /// which existing group links the new list drops.
        /// </summary>
        public static async Task<ResultModel> UpdateMoainAsync(MoainModel moain)
        {
            var returnValue = await ValidationMoainAsync(moain, "update");

            if (returnValue.Result.Not())
            {
                return returnValue;
            }

            // These are the group codes currently linked to this code in TblMoainShenavar.
            var tafsilGroupOld = await global::Utils.DataAccess.GetTempDataSetAsync<long>(GetConnection(), "SELECT CodeShenavar FROM TblMoainShenavar WHERE CodeMoain = @Code", new { @Code = moain.Code });
            // Old links that are missing from the new list are collected for removal. For example,
            // old [210001, 220005] and new [220005, 200003] give deleteList [210001].
            var deleteList = tafsilGroupOld.Where(x => !moain.TafsilGroupCodeList.Contains(x)).ToList();

            var sqlParam = AppTools.GetDictionary(moain);

            for (int i = 0; i < moain.TafsilGroupCodeList.Count; i++)
            {
                sqlParam.Add("TafsilGroup" + (i + 1), moain.TafsilGroupCodeList[i]);
            }

            // IsActive follows the same rule as insert. Unlike insert, no KolCode parameter is
            // added here.
            sqlParam.Add("IsActive", moain.DeActiveYear.GetValueOrDefault() > 0 ? 0 : 1);
            sqlParam.Add("DeleteList", deleteList);

            string sqlLog = GeneralQuery.InsertLogSql("Tblmoain", "Code", "", "Edit", TextManager.GetInstance().EditMoainAccount, "@Code", sqlParam);

            var sqlCommand = AccountingQuery.UpdateMoainSql(moain.TafsilGroupCodeList);
            sqlCommand += sqlLog;

            // This call always uses the default connection, because the update has no connection
            // parameter.
            await global::Utils.DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_MoainAccount_EditSuccessfully, moain.Name));
            // The result text has the same format as after an insert.
            returnValue.ReturnValue = moain.Code + "|" + moain.Name + "|" + moain.Code.ToString().Substring(3, moain.Code.ToString().Length - 3);

            return returnValue;
        }
        #endregion        
        
        #region delete
        /// <summary>
        /// A chain of usage checks runs first, and the first usage found returns a single message.
        /// The links, the row and the log entry are written only when no check finds a usage.
        /// </summary>
        public static async Task<ResultModel> DeleteMoainAsync(long code)
        {
            ResultModel returnValue = new ResultModel();

            // One dictionary is built before the code check and is reused by every count query, by
            // the log SQL and by the delete.
            var sqlParam = new { @Code = code }.GetDictionary();

            if (code <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().MoainCodeNotEntered.Message);
                returnValue.Result = false;
                return returnValue;
            }
            
            if ((await global::Utils.DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM Trs_RizSanad WHERE CodeMoain = @Code", sqlParam)).ToLong(-1) > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Moin_HasTurnoverInTreasuryDocuments_DeleteImpossible.Message, code));
                returnValue.Result = false;

                return returnValue;
            }

            if ((await global::Utils.DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM TblDetail WHERE Moain_No = @Code", sqlParam)).ToLong(-1) > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Moin_HasTurnoverInAccountDocuments_DeleteImpossible.Message, code));
                returnValue.Result = false;

                return returnValue;
            }

            if ((await global::Utils.DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM Trs_Hazineh_Daramad WHERE CodeMoain = @Code", sqlParam)).ToLong(-1) > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Moin_HasAccountInAllkindsOfCostOrIncome_DeleteImpossible.Message, code));
                returnValue.Result = false;

                return returnValue;
            }

            // This looks for the code being used as a linked group (CodeShenavar) of another
            // record. Links where this code is the owner (CodeMoain) do not block; they are
            // removed below.
            if ((await global::Utils.DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM TblMoainShenavar WHERE CodeShenavar = @Code", sqlParam)).ToLong(-1) > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_TafsilGroup_HasLinkWithMoin.Message, code));
                returnValue.Result = false;

                return returnValue;
            }

            // Tafsil rows that have this code as their group block the delete.
            if ((await global::Utils.DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM Tbltafzili WHERE CodeMoain = @Code", sqlParam)).ToLong(-1) > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_TafsilGroup_HasTafsilLevel_DeleteImpossible.Message, code));
                returnValue.Result = false;

                return returnValue;
            }

            // A match in any of the three account columns of Khz_Sandogh blocks the delete.
            if ((await global::Utils.DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM Khz_Sandogh WHERE Moain_ChekNz = @Code OR Moain_Nagd = @Code OR Moain_Tazmin = @Code", sqlParam)).ToLong(-1) > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Moain_UsedInDefinitionOfTreasuryCashDesk_DeleteImpossible.Message, code));
                returnValue.Result = false;

                return returnValue;
            }

            string sqlLog = GeneralQuery.InsertLogSql("Tblmoain", "Code", "", "Del", TextManager.GetInstance().DeleteMoainAccount, "@Code", sqlParam);

            // The link rows are deleted before the main row, and the log SQL is appended so it is
            // sent in the same call.
            var sqlCommand = @" 
                               DELETE TblMoainShenavar WHERE CodeMoain = @Code 
                               DELETE Tblmoain WHERE Code = @Code ";
            sqlCommand += sqlLog;

            await global::Utils.DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_MoainAccount_DeleteSuccessfully, code));

            return returnValue;
        }
        #endregion

        #region Combo
        /// <summary>
        /// Each marker found in level ("21", "22", "20") adds one SELECT block, and the blocks are
        /// joined by UNION ALL. For example, "20,21" yields the 21 block followed by the 20 block.
        /// An empty level replaces everything with a plain list of links. Paging, sorting and
        /// filtering are applied by GetTempDataSetAsync.
        /// </summary>
        public static async Task<List<MoainLinkedTafsilGroup>> GetTafsilGroupLinkedMoainAsync(long moainCode, string level, string filter, string sort, int pageNo)
        {
            var sqlCommand = "";
            // This shared join counts tafsil control rows per group. When a branch is logged in,
            // it counts rows of that branch plus rows that have no branch. Each block joins it on
            // its own Vm.Code.
            var childCountSql = 
                @" 
                                   LEFT JOIN (SELECT C.codemoain, ChildCount = COUNT(*) 
                                              FROM VTblTafzili_Control C 
                                              INNER JOIN Tbltafzili T ON T.Code = C.Code 
                                              " + (LoginInfo.BranchCode > 0 ? $"WHERE (T.CodeShobeh IS NULL OR T.CodeShobeh = {LoginInfo.BranchCode})" : "") + @"
                                              GROUP BY C.codemoain 
                                             )Sh On Sh.codemoain = Vm.Code ";

            // For level 21, HasLink is 1 when the group is linked to @MoainCode. SanadCount counts
            // this code's TblDetail rows whose Hasab_No starts with the six-character group code,
            // and it is 0 when there are none.
            if (level.Contains("21"))
            {
                sqlCommand += @" 
                    SELECT Code
                          ,Name
                          ,SanadCount = ISNULL(SanadCount,0)
                          ,ChildCount
                          ,HasLink = CASE WHEN Mo.CodeMoain IS NULL THEN 0 ELSE 1 END
                          ,Level = 21 
                      FROM VtblMoain_Shenavar Vm 
                      LEFT JOIN TblMoainShenavar Mo ON Mo.CodeShenavar = Vm.Code AND Mo.CodeMoain = @MoainCode
                      LEFT JOIN (
                                 SELECT DISTINCT SanadCount = COUNT(*)
                                       ,Moain_No
                                       ,TAFSIL = LEFT(Hasab_No,6) 
                                   FROM TblDetail 
                                  GROUP BY Moain_No, LEFT(Hasab_No,6) 
                                )Dt ON Tafsil = Vm.Code 
                                   AND Moain_No = @MoainCode 
                      " + childCountSql + @"
                ";
            }

            // The UNION ALL prefix is added only when an earlier block exists, so the text always
            // starts with a SELECT. Here SanadCount is matched on the first six characters of
            // Project_No.
            if (level.Contains("22"))
            {
                sqlCommand +=
                    @"
                    " + (sqlCommand != "" ? "UNION ALL" : "") + @"
                    SELECT Code
                          ,Name
                          ,SanadCount = ISNULL(SanadCount,0)
                          ,ChildCount
                          ,Haslink = CASE WHEN Mo.CodeMoain IS NULL THEN 0 ELSE 1 END
                          ,Level = 22 
                      FROM VTblMoain_Project Vm 
                      LEFT JOIN TblMoainShenavar Mo ON Mo.CodeShenavar = Vm.Code AND Mo.CodeMoain = @MoainCode
                      LEFT JOIN (
                                 SELECT DISTINCT SanadCount = COUNT(*)
                                       ,Moain_No
                                       ,Project = LEFT(Project_No,6) 
                                   FROM TblDetail 
                                  GROUP BY Moain_No, LEFT(Project_No,6) 
                                )Dt ON Project = Vm.Code 
                                   AND Moain_No = @MoainCode 
                      " + childCountSql + @"
                ";
            }

            // The level 20 block is the same shape as the others, with SanadCount matched on the
            // first six characters of Mhazineh_NO.
            if (level.Contains("20"))
            {
                sqlCommand +=
                    @"
                    " + (sqlCommand != "" ? "UNION ALL" : "") + @"
                    SELECT Code
                          ,Name
                          ,SanadCount = ISNULL(SanadCount,0)
                          ,ChildCount
                          ,HasLink = CASE WHEN Mo.CodeMoain IS NULL THEN 0 ELSE 1 END
                          ,Level = 20 
                      FROM VTblMoain_MHazineh Vm 
                      LEFT JOIN TblMoainShenavar Mo ON Mo.CodeShenavar = Vm.Code AND Mo.CodeMoain = @MoainCode
                      LEFT JOIN (
                                 SELECT DISTINCT SanadCount = COUNT(*)
                                       ,Moain_No
                                       ,Mhazineh = LEFT(Mhazineh_NO,6) 
                                   FROM TblDetail 
                                  GROUP BY Moain_No, LEFT(Mhazineh_NO,6) 
                                )Dt ON Mhazineh = Vm.Code 
                                   AND Moain_No = @MoainCode 
                      " + childCountSql + @"
                ";
            }

            // The empty case overwrites sqlCommand. It lists distinct linked groups with their
            // Ko_State as Level, across all codes when moainCode is not positive.
            if (level.IsEmpty())
            {
                sqlCommand =
                    @" 
                    SELECT DISTINCT Code = Li.CodeShenavar
                          ,Name = Vm.Name
                          ,Level = Vm.Ko_State  
                      FROM TblMoainShenavar Li 
                     INNER JOIN VTblmoain Vm ON Vm.Code = Li.CodeShenavar 
                     " + (moainCode > 0 ? "WHERE CodeMoain = @MoainCode" : "") + @"
                ";
            }
            
            var result = await global::Utils.DataAccess.GetTempDataSetAsync<MoainLinkedTafsilGroup>(GetConnection(), sqlCommand,
                pageNo, sort, filter, "", new
                {
                    @MoainCode = moainCode
                });

            return result;
        }
        #endregion

        #endregion

        #region tafsil group 
        /// <summary>
        /// The grid filter is combined with a search on Code. Sorting defaults to "Code DESC", and
        /// selectedCode is passed to GetGridSort. The level reaches the SQL as its integer value.
        /// </summary>
        public static async Task<List<TafsiliGroupModel>> GetTafsilGroupListAsync(TafsilLevelEnum level, string filter = null, string sort = null, int pageNo = -1, string selectedCode = null, string search = null)
        {
            filter = AppTools.GetCriteriaFromGrid(filter, search, null, null, "Code");
            sort   = AppTools.GetGridSort(sort, "Code DESC", selectedCode);


            string sqlCommand = AccountingQuery.GetTafsilGroupListSql(level);

            var result = await global::Utils.DataAccess.GetTempDataSetAsync<TafsiliGroupModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "", new { @Level = level.ToInt(-1) });

            return (result);
        }
        #endregion
                
        #region tafsilModel
        /// <summary>
        /// The new value comes from the dbo.newfield scalar function. The group code is written
        /// into the SQL text rather than sent as a parameter, and the scalar is returned as a
        /// string.
        /// </summary>
        public static async Task<string> GetNewTafsilIdAsync(long codegrouptafsil)
        {
            string sqlCommand = $" SELECT Code = dbo.newfield ('TblTafzili', 0, {codegrouptafsil.NullIf("null")})";
            string result = (await global::Utils.DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToString();
            return result;
        }

        /// <summary>
        /// The HsTafsil object is loaded only when TafsilId is not empty; otherwise the model is
        /// mapped from a new, unloaded object. CurrencyRate is filled only when a date is given,
        /// using PriceInReal from the rate for the row's CodeArz.
        /// </summary>
        public static async Task<TafsilModel> GetTafsilInfoAsync(long TafsilId, string RateCurrencyDate = null)
        {
            HsTafsil objTafsil = new HsTafsil();

            if (TafsilId.IsNotEmpty())
            {
                objTafsil.Id = TafsilId;
                await objTafsil.SetChildAsync();
            }

            TafsilModel tafsilModel = objTafsil.MappingModel<TafsilModel>();

            if (RateCurrencyDate.IsNotEmpty())
            {
                tafsilModel.CurrencyRate = (await SaleServices.GetCurrencyRateAsync(tafsilModel.CodeArz, RateCurrencyDate)).PriceInReal;
            }

            return tafsilModel;
        }

        /// <summary>
        /// The query takes one of two shapes. For the three tafsil levels, it follows links from a
        /// code to groups whose Ko_State equals LevelA, and then to their tafsil rows. For any
        /// other level, it lists tafsil rows directly with their group and currency names.
        /// </summary>
        public static async Task<List<TafsilViewModel>> GetTafsilListAsync(long CodeMoain = -1, long CodeTafsilGrp = -1, TafsilLevelEnum LevelA = TafsilLevelEnum.None, int PageNo = -1, string filter = null, string sort = null, int RecordCount = -1)
        {
            string sqlCommand;

            if (LevelA == TafsilLevelEnum.Tafsil || LevelA == TafsilLevelEnum.CostCenter || LevelA == TafsilLevelEnum.Project)
            {
                // Starting with (1=1) lets each optional condition begin with AND. A condition is
                // added only for a positive value, so the -1 defaults mean no filter. The levelA
                // column maps Ko_State 20 to 5, 21 to 4 and 22 to 6, and anything else to 0.
                sqlCommand = $@" 
                                SELECT Tf.Code, 
                                       Tf.Name,
                                       Tf.Id,
                                       Tf.CodeArz, 
                                       CodeMoain = Mo.Code, 
                                       NameMoain = Mo.Name,
                                       levelA=CASE WHEN Gr.Ko_State = 20 THEN 5 
                                                   WHEN Gr.Ko_State = 21 THEN 4 
                                                   WHEN Gr.Ko_State = 22 THEN 6 
                                                   ELSE 0 END
                                FROM TblMoainShenavar Li
                                INNER JOIN VTblMoain Mo ON Mo.Code = Li.CodeMoain 
                                INNER JOIN VTblMoain Gr ON Gr.Code = Li.CodeShenavar AND Gr.Ko_State = {LevelA.ToInt(-1)}
                                INNER JOIN Tbltafzili Tf ON Tf.CodeMoain = Gr.Code 
                                WHERE (1=1) 
                                {(CodeMoain > 0 ? "AND Mo.Code = " + CodeMoain.ToString() : "")}
                                {(LoginInfo.BranchCode > 0 ? "AND Tf.CodeShobeh = " + LoginInfo.BranchCode : "")}
                                {(CodeTafsilGrp > 0 ? "AND Gr.Code = " + CodeTafsilGrp.ToString() : "")}";
            }
            else
            {
                // In this shape, CodeMoain has no effect. The inner join on HS_Arzha means only
                // rows whose CodeArz matches a currency row are returned.
                sqlCommand = $@" 
                                SELECT Tf.Code,
                                       Tf.Name,
                                       Tf.Id,
                                       Tf.CodeArz,
                                       CodeGrp = Tf.Codemoain,
                                       NameGrp = Mo.Name, 
                                       CurrencyTypeCode = Tf.CodeArz, 
                                       CurrencyName = Az.Name 
                                FROM Tbltafzili Tf 
                                INNER JOIN HS_Arzha Az ON Az.Code = Tf.CodeArz 
                                INNER JOIN tblMoain Mo ON Mo.Code = Tf.CodeMoain 
                                WHERE (1=1)
                                {(CodeTafsilGrp > 0 ? "AND Tf.CodeMoain = " + CodeTafsilGrp.ToString() : "")}
                                {(LoginInfo.BranchCode > 0 ? "AND Tf.CodeShobeh = " + LoginInfo.BranchCode : "")}";
            }

            // Paging, sorting and filtering are applied by GetTempDataSetAsync. No query
            // parameters are passed, because all values are already written into the SQL text.
            var result = await global::Utils.DataAccess.GetTempDataSetAsync<TafsilViewModel>(GetConnection(), sqlCommand, PageNo, sort, filter, "*", null); 

            return result;
        }
        #endregion
    }
}
