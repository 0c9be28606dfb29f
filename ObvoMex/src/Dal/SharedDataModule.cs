/*
 * Extension methods on SqlConnection read system, menu and form metadata from a database named by
 * the caller, plus a user's score total. GetSystemDetailAsync runs a fixed chain of queries in
 * which each query's filter is built from keys collected by earlier ones. Menu rows give the
 * starting form ids and service codes. Command handlers add the forms those forms open, and the
 * forms' ids then select functions, mappers, events, controls, objects and level props. Object
 * classes and SQL script objects are loaded last, optionally narrowed through GetSqlDependencies.
 * QuotedList turns each key set into an SQL IN list.
 */
using static ObvoMex.Models.SystemSyncModel;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace ObvoMex.Dal
{
    /// <summary>
    /// Every query is raw SQL text passed with the connection to DataAccess helpers. Database names
    /// are inserted into the text, so one connection can read any catalog on the server through
    /// database..table names.
    /// </summary>
    public static class SharedDataModule
    {
        /// <summary>
        /// The score is the sum of Credit minus the sum of Debit over active ERM_Scores rows
        /// addressed to the user with this mobile number. With credits 50 and 30 and a debit of 20
        /// the result is 60. If no user matches, ToUser = NULL matches no rows and isnull makes
        /// both sums 0. If two users share the number, SQL Server raises an error because the =
        /// subquery returns more than one value.
        /// </summary>
        public static async Task<long> GetUserScore(this SqlConnection sqlConnection, string mobileNo)
        { 
            string sql = $@"select isnull(sum(Credit),0) - isnull(sum(Debit),0) from ERM_Scores 
                 where ToUser = (select UserCode from Gn_Web_Users 
                                where MobileNo = @MobileNo) and IsActive=1";
           
            var result = await DataAccess.GetSqlResultAsync(sqlConnection, sql, new
            {
                MobileNo = mobileNo
            });
            // The scalar result is converted with ToLong, passing 0 as the fallback value.
            return result.ToLong(0L); 
        }

        /// <summary>
        /// Lists top-level systems (ParentId NULL, ID above 100000, Enable = 1). Because of the
        /// inner join, only systems whose menu function returns at least one row are listed.
        /// LastFormModifiedOn is the latest FormModifiedOn in that system's menu. isPublishing adds
        /// the state and publish-date columns. A systemId of null, 0 or below adds no filter, while
        /// 100205 appends AND D.ID = 100205.
        /// </summary>
        public static async Task<List<SystemMenuModel>> GetSystemsAsync(this SqlConnection sqlConnection, string dbName, bool isPublishing, int? systemId = null)
        {
            string sql = $@"
                SELECT S.Id
                      ,S.SystemName
                      ,S.ModifiedOn
                      ,LastFormModifiedOn = F.ModifiedOn
                    {(isPublishing ? @",S.ProjectState
                      ,S.LockState
                      ,S.PublishDate" : "")}
                FROM {dbName}.dbo.GN_SystemsDefine S WITH(NOLOCK)
                INNER JOIN ( 
                             SELECT D.ID
                                   ,ModifiedOn = MAX(M.FormModifiedOn) 
                               FROM {dbName}.dbo.GN_SystemsDefine D WITH(NOLOCK)
                              CROSS APPLY {dbName}.dbo.Fn_Gn_GetMenuFullList(D.ID) M 
                              WHERE D.ParentId IS NULL 
                                AND D.ID > 100000 
                                AND Enable = 1
                                {(systemId.ToInt(-1) > 0 ? $@"AND D.ID = {systemId}" : "") }
                              GROUP BY D.ID
                           ) F On S.ID = F.ID 
                ORDER BY S.[index]
            ";

            // The filter values are written into the SQL text, so no parameter object is passed.
            return await DataAccess.GetTempDataSetAsync<SystemMenuModel>(sqlConnection, sql, null);
        }

        /// <summary>
        /// Builds one SystemImporterModel for a system by running queries in a fixed order. FormIds
        /// must hold the full form set before any query that filters on it. FuncIds must be filled
        /// before the framework and function-parameter queries, and entityNameList before the
        /// entity control and save-event queries. isSynToWeb limits the script objects to those
        /// that depend on this system's classes in refrenceDataBaseName.
        /// </summary>
        public static async Task<SystemImporterModel> GetSystemDetailAsync(this SqlConnection sqlConnection, string dbName, int systemId, bool isSynToWeb, string refrenceDataBaseName)
        {
            // Used only as a set of service codes; the values stay null.
            Dictionary<int, string> functionList = new Dictionary<int, string>();
            // Used only as a set of entity names taken from the forms' EntityNames lists.
            Dictionary<string, string> entityNameList = new Dictionary<string, string>();
            SystemImporterModel importModel = new SystemImporterModel();

            // Adds the system's own GN_SystemsDefine row to its menu tree. The NULL padding must
            // keep this SELECT at the same column count as Fn_Gn_GetMenuFullList's output, or the
            // UNION ALL fails.
            string sql = $@"
            SELECT * 
            FROM {dbName}.dbo.Fn_Gn_GetMenuFullList(@SystemId)
            UNION ALL 
            SELECT id, 
                   ParentId, 
                   SystemName, 
                   NULL, 
                   NULL, 
                   Enable, 
                   NULL,
                   ModifiedOn, 
                   NULL, 
                   NULL, 
                   NULL, 
                   NULL 
            FROM {dbName}..GN_SystemsDefine 
            WHERE id = @SystemId
            ";

            // Joins back to GN_SystemsDefine so each row carries the full definition columns plus
            // the three service ids from the menu list. Menu rows with no matching
            // GN_SystemsDefine Id are dropped here.
            sql = $@"
            SELECT D.*, 
                   T.AddSrvId, 
                   T.EditSrvId, 
                   T.DelSrvId 
            FROM (
                    {sql}
                 )T 
            INNER JOIN {dbName}..GN_SystemsDefine D On D.Id = T.Id
            ";

            var systems = await DataAccess.GetTempDataSetAsync<SystemMenuModel>(sqlConnection, sql, new
            {
                SystemId = systemId
            });

            // Several menu rows can share a form or a service, so each add is guarded by
            // ContainsKey. FormIds values stay null until the Gn_Forms query fills them.
            foreach (SystemMenuModel system in systems)
            {
                if (system.FormId.IsNotEmpty() && !importModel.FormIds.ContainsKey(system.FormId))
                { 
                    importModel.FormIds.Add(system.FormId, null);
                }

                if (!importModel.MenuIds.ContainsKey(system.Id.ToString()))
                { 
                    importModel.MenuIds.Add(system.Id.ToString(), system);
                }

                if (system.AddSrvId.HasValue)
                {
                    if (!functionList.ContainsKey(system.AddSrvId.Value)){
                        functionList.Add(system.AddSrvId.Value, null);
                    }
                }

                if (system.EditSrvId.HasValue)
                {
                    if (!functionList.ContainsKey(system.EditSrvId.Value)){
                        functionList.Add(system.EditSrvId.Value, null);
                    }
                }

                if (system.DelSrvId.HasValue)
                {
                    if (!functionList.ContainsKey(system.DelSrvId.Value)){
                        functionList.Add(system.DelSrvId.Value, null);
                    }
                }
            }

            // Recursively finds forms opened by command handlers (CommandType 0 to 3 with a
            // ShowFormId that is neither empty nor '0'), starting from the known forms. The
            // recursion follows chains up to depth 5. For example, if menu form A opens B and B
            // opens C, B comes back at depth 1 and C at depth 2. The NOT IN list only excludes
            // forms known before this query, so a cycle among new forms, such as B opening C and C
            // opening B, is stopped only by the Deph < 5 limit. DISTINCT then collapses the
            // repeats.
            sql = $@"
            WITH TreeRecCTE (FormId, Deph) AS 
            (
                SELECT ShowFormId, 1 
                  FROM {dbName}..Gn_CommandHandelers 
                 WHERE CommandType IN (1,0,2,3) 
                       AND NULLIF(ShowFormId, '0') IS NOT NULL 
                       AND ShowFormId NOT IN ({QuotedList(importModel.FormIds.Keys)}) 
                       AND FormId IN ({QuotedList(importModel.FormIds.Keys)})

                UNION ALL

	            SELECT ShowFormId, Parent.Deph + 1 
	              FROM {dbName}..Gn_CommandHandelers C
	             INNER JOIN TreeRecCTE AS Parent ON C.FormId = Parent.FormId 
	             WHERE CommandType IN (1,0,2,3) 
		               AND NULLIF(ShowFormId, '0') IS NOT NULL
                       AND Parent.Deph < 5
                       AND ShowFormId NOT IN ({QuotedList(importModel.FormIds.Keys)}) 
            )
            SELECT DISTINCT FormId 
                       FROM TreeRecCTE
            ";

            List<string> formIds = await DataAccess.GetTempDataSetAsync<string>(sqlConnection, sql, null);
            // Empty ids are skipped so they do not enter the IN lists of later queries.
            List<string> list = formIds.Where(x => x.IsNotEmpty()).ToList();

            foreach (var id in list)
            {
                if (!importModel.FormIds.ContainsKey(id))
                { 
                    importModel.FormIds.Add(id, null);
                }
            }

            // Loads the form definitions for every collected id, including those found through
            // command handlers.
            sql = $@"
            SELECT ID, 
                   FormTitle, 
                   FormCodeN, 
                   FormObjsN, 
                   AddSrvId, 
                   EditSrvId, 
                   DelSrvId, 
                   TblName, 
                   KeyFields, 
                   Height, 
                   Width, 
                   SqlReport, 
                   SearchSql, 
                   PreLoadSql,
                   StarterItem, 
                   CheckScript, 
                   WebScript, 
                   WebOnRefresh,                  
                   ExtColsSql, 
                   CodeModel, 
                   CanAdd, 
                   CanEdit, 
                   CanDel, 
                   CanReport, 
                   CanSave, 
                   CanExport, 
                   EntityNames, 
                   Systemic, 
                   NoClose,
                   ModifiedOn,
                   ModifierUid
            FROM {dbName}..Gn_Forms 
            WHERE Id IN ({QuotedList(importModel.FormIds.Keys)})
            ";

            var forms = await DataAccess.GetTempDataSetAsync<FormModel>(sqlConnection, sql, null);

            // The placeholder entries are replaced by the returned rows, keyed by form.Id. An id
            // with no Gn_Forms row leaves the set here, so all later queries use only existing
            // forms. Add throws if two rows share an Id.
            importModel.FormIds.Clear();

            foreach (var form in forms) 
            {
                importModel.FormIds.Add(form.Id, form);
            }

            // Collects functions from three sources: service codes of the menu rows, functions in
            // framework groups owned by the system's menu ids, and add/edit/delete services of the
            // collected forms. MenuIds keys come from Id.ToString() and are joined without quotes,
            // unlike form ids, which go through QuotedList.
            sql = $@"
            SELECT * 
            FROM {dbName}..Gn_Functions 
            WHERE   Code IN ({functionList.Keys.ToList().Join(",").NullIf("null")})
                    OR FrameWork IN (
                                      SELECT Code 
                                      FROM {dbName}..Gn_FrameWork 
                                      WHERE SystemId IN ({importModel.MenuIds.Keys.ToList().Join(",")})
                                    )
                    OR Code IN ( 
                                 SELECT AddSrvId 
                                 FROM {dbName}..Gn_Forms 
                                 WHERE Id IN ({QuotedList(importModel.FormIds.Keys)})
                                 UNION
                                 SELECT EditSrvId 
                                 FROM {dbName}..Gn_Forms 
                                 WHERE Id IN ({QuotedList(importModel.FormIds.Keys)})
                                 UNION
                                 SELECT DelSrvId 
                                 FROM {dbName}..Gn_Forms 
                                 WHERE Id IN ({QuotedList(importModel.FormIds.Keys)})
                               )
            ";

            var funcs = await DataAccess.GetTempDataSetAsync<FunctionModel>(sqlConnection, sql, null);

            foreach (var func in funcs)
            {
                // Keyed by FnName, and Add throws on a repeated name. The framework and
                // function-parameter queries below read these keys.
                importModel.FuncIds.Add(func.FnName, func);
            }

            sql = $@"
            SELECT Id, 
                   FormId, 
                   DefValue, 
                   ObjName, 
                   FieldName, 
                   TblName, 
                   Formula, 
                   LookUpSql, 
                   Remark, 
                   LevelA, 
                   DynCaption, 
                   DynVisible, 
                   FieldOption, 
                   WebMethods, 
                   DynEnable 
            FROM {dbName}..Gn_ObjectMapper 
            WHERE FormId IN ({QuotedList(importModel.FormIds.Keys)})
            ";

            var objectMappers = await DataAccess.GetTempDataSetAsync<ObjectMapperModel>(sqlConnection, sql, null);

            foreach (var item in objectMappers)
            {
                // Keyed by the mapper Id as text.
                importModel.Mappers.Add(item.Id.ToString(), item);
            }

            // EntityNames holds comma-separated names. Split with StringSplitOptions.None keeps
            // empty parts and surrounding spaces, so "A,,B" yields "A", "" and "B", and "A, B"
            // yields " B" with its leading space.
            sql = $@"
            SELECT EntityNames 
            FROM {dbName}..Gn_Forms 
            WHERE Id IN ({QuotedList(importModel.FormIds.Keys)})
            ";

            List<string> strings = await DataAccess.GetTempDataSetAsync<string>(sqlConnection, sql, null);
            list = strings.Where(x => x.IsNotEmpty()).ToList();
            foreach (var item in list)
            {
                foreach (string item2 in item.Split((","), System.StringSplitOptions.None))
                { 
                    if (!entityNameList.ContainsKey(item2))
                    { 
                        entityNameList.Add(item2, null);
                    }
                }
            }

            // Framework groups are taken if the system's menu ids own them or if any collected
            // function belongs to them.
            sql = $@"
            SELECT Code, 
                   SystemId, 
                   ParentCode, 
                   Name, 
                   ParentDesc, 
                   Tozihat 
            FROM   {dbName}..Gn_FrameWork 
            WHERE  SystemId IN ({importModel.MenuIds.Keys.ToList().Join(",")})
                   OR Code IN (
                                 SELECT FrameWork
                                 FROM {dbName}..Gn_Functions 
                                 WHERE FnName IN ({QuotedList(importModel.FuncIds.Keys)})
                               )
            ";

            var frameWorks = await DataAccess.GetTempDataSetAsync<FrameWorkModel>(sqlConnection, sql, null);

            foreach (var rec in frameWorks)
            {
                // Keyed by Code as text, and Add throws on a repeated code.
                importModel.FrameWorks.Add(rec.Code.ToString(), rec);
            }

            // Loads every command handler of the collected forms.
            sql = $@"
            SELECT  FormId, 
                    Name, 
                    CommandType, 
                    CommandScript, 
                    ShowFormId, 
                    CommandCtrl,  
                    ParamCtrl1,
                    Param1, 
                    ParamCtrl2, 
                    Param2, 
                    ParamCtrl3, 
                    Param3, 
                    ParamCtrl4,     
                    Param4, 
                    ParamCtrl5, 
                    Param5, 
                    ParamCtrl6, 
                    Param6, 
                    FinalMessage, 
                    RefreshAfter, 
                    Waite4Commit, 
                    OnSucessClose, 
                    MultiSelParam, 
                    Title, 
                    OtherFields, 
                    ActiveLevel,
                    ParamCtrl7,
                    Param7, 
                    ParamOutCtrl, 
                    ParamOutField, 
                    ReportGroup, 
                    NextEventName,
                    EventType,
                    EventOrder,
                    DynParams, 
                    DynParamsOut, 
                    CommandMenu                             
            FROM {dbName}..Gn_CommandHandelers 
            WHERE FormId IN ({QuotedList(importModel.FormIds.Keys)})
            ";

            var events = await DataAccess.GetTempDataSetAsync<EventModel>(sqlConnection, sql, null);

            foreach (var rec in events)
            {
                // The key joins form id and handler name, so form F1's handler Save becomes
                // "F1_Save". Add throws if a form has two handlers with the same name.
                importModel.Events.Add($"{rec.FormId}_{rec.Name}", rec);
            }

            // Control settings for each collected entity name.
            sql = $@"
            SELECT ObjName, 
                   FieldName, 
                   FieldOption, 
                   LookUpSql, 
                   DefaultValue, 
                   EditMask, 
                   OrderA 
            FROM {dbName}..Gn_EntityControl 
            WHERE ObjName IN ({QuotedList(entityNameList.Keys)})
            ";

            var cs = await DataAccess.GetTempDataSetAsync<EntityControlModel>(sqlConnection, sql, null);

            foreach (var c in cs)
            {
                // Keyed as "ObjName;FieldName", for example "Invoice;Total".
                importModel.EntityCs.Add($"{c.ObjName};{c.FieldName}", c);
            }

            // Save events for each collected entity name.
            sql = $@"
            SELECT EntityName,
                   LoadSql 
            FROM {dbName}..Gn_EntitySaveEvents 
            WHERE EntityName IN ({QuotedList(entityNameList.Keys)})
            ";

            var saveEvents = await DataAccess.GetTempDataSetAsync<EntitySaveEventModel>(sqlConnection, sql, null);

            foreach (var rec in saveEvents)
            {
                // Keyed by EntityName alone, so a second row for the same entity makes Add throw.
                importModel.SaveEvents.Add(rec.EntityName, rec);
            }

            // Control mappings for each collected form.
            sql = $@"
            SELECT FormId, 
                   UiControl, 
                   ObjName, 
                   FieldName 
            FROM {dbName}..Gn_FormControlMapper 
            WHERE FormId IN ({QuotedList(importModel.FormIds.Keys)})
            ";

            var ctrlMappers = await DataAccess.GetTempDataSetAsync<FormControlMapperModel>(sqlConnection, sql, null);

            foreach (var rec in ctrlMappers)
            {
                // Keyed as "FormId_ObjName_FieldName".
                importModel.CtrlMappers.Add($"{rec.FormId}_{rec.ObjName}_{rec.FieldName}", rec);
            }

            // Parameters of the functions collected in FuncIds, found through their codes.
            sql = $@"
            SELECT CodeFunc, 
                   NameParam, 
                   ParamType, 
                   RNo 
            FROM {dbName}..Gn_FunctionParams 
            WHERE CodeFunc IN (
                                SELECT Code 
                                FROM {dbName}..Gn_Functions 
                                WHERE FnName IN ({QuotedList(importModel.FuncIds.Keys)})
                              )
            ";

            var funcParams = await DataAccess.GetTempDataSetAsync<FunctionParamModel>(sqlConnection, sql, null);

            foreach (var rec in funcParams)
            {
                // Keyed as "CodeFunc_NameParam", so function 12's parameter @Id becomes "12_@Id".
                importModel.FuncParams.Add($"{rec.CodeFunc.ToString()}_{rec.NameParam}", rec);
            }

            // Loads the UI objects of each collected form.
            sql = $@"
            SELECT Id, 
                   FormID, 
                   Container, 
                   componentName, 
                   ObjClassName, 
                   DefValue, 
                   Validation, 
                   LookupItems,
                   LookupCodes, 
                   ExtProps, 
                   Caption, 
                   CtrlHeight, 
                   CtrlWidth, 
                   CtrlLeft, 
                   CtrlTop, 
                   CtrlEnabled,
                   CtrlVisible, 
                   TabOrder, 
                   Anchors 
            FROM {dbName}..Gn_FormObjects 
            WHERE FormId IN ({QuotedList(importModel.FormIds.Keys)})
            ";

            var objects = await DataAccess.GetTempDataSetAsync<FormObjectModel>(sqlConnection, sql, null);

            foreach (var rec in objects)
            {
                // Keyed by object Id as text.
                importModel.Objects.Add(rec.Id.ToString(), rec);
            }

            // Level settings of each collected form.
            sql = $@"
            SELECT FormId, 
                   LevelA, 
                   SqlLevel, 
                   Caption, 
                   KeyFieldName, 
                   RefFieldName,
                   NameField, 
                   MainTable, 
                   DefSort, 
                   LevelColor 
            FROM {dbName}..Gn_FormLevelProps 
            WHERE FormId IN ({QuotedList(importModel.FormIds.Keys)})
            ";

            var levelProps = await DataAccess.GetTempDataSetAsync<FormLevelPropModel>(sqlConnection, sql, null);

            foreach (var rec in levelProps)
            {
                // Keyed as "FormId_LevelA", for example "F1_2".
                importModel.LevelProps.Add($"{rec.FormId}_{rec.LevelA.ToString()}", rec);
            }

            // Classes are matched on SystemIdA = systemId only, not on menu ids, and are stored as
            // a plain list.
            sql = $@"
            SELECT * 
            FROM {dbName}..Gn_ObjClasses 
            WHERE SystemIdA = @SystemId
            ";

            var ObjClasses = await DataAccess.GetTempDataSetAsync<ObjClassModel>(sqlConnection, sql, new
            {
                SystemId = systemId
            });

            importModel.ObjClasses = ObjClasses;

            // Details of the same classes, found through the same SystemIdA subquery.
            sql = $@"
            SELECT * 
            FROM {dbName}..Gn_ObjClassDetail
            WHERE ClassName IN (
                                 SELECT ClassName 
                                 FROM {dbName}..Gn_ObjClasses 
                                 WHERE SystemIdA = @SystemId
                               )
            ";

            var classDetails = await DataAccess.GetTempDataSetAsync<ObjClassDetailModel>(sqlConnection, sql, new
            {
                SystemId = systemId
            });

            importModel.ObjClassDetails = classDetails;

            // Foreign keys whose master table is one of this system's classes.
            sql = $@"
            SELECT * 
            FROM {dbName}..Gn_ObjForeignKey 
            WHERE TblMaster IN (
                                 SELECT ClassName 
                                 FROM {dbName}..Gn_ObjClasses 
                                 WHERE SystemIdA = @SystemId
                               )
            ";

            var classRelations = await DataAccess.GetTempDataSetAsync<ObjClassRelationModel>(sqlConnection, sql, new
            {
                SystemId = systemId
            });

            importModel.ObjClassRelations = classRelations;

            // Stays null unless isSynToWeb is set. Null means the script lists below are kept
            // whole.
            List<ScriptModel> dependencies = null;

            if (isSynToWeb)
            {
                // If isSynToWeb is set and no dependencies are found, the list is empty and the
                // four script filters below leave nothing.
                dependencies = await sqlConnection.GetSqlDependencies(dbName, refrenceDataBaseName, systemId);
            }

            sql = $@"
            SELECT *, Type='Function' 
              FROM {dbName}..DG_Functions
            ";

            var functions = await DataAccess.GetTempDataSetAsync<ScriptModel>(sqlConnection, sql, null);

            if (dependencies != null)
            {
                // Keeps a function only if its name matches, ignoring case, a dependency of type
                // FN, TF or IF.
                functions = functions.Where(x => dependencies.Where(x => x.Type.ToUpper() == "FN" || x.Type.ToUpper() == "TF" || x.Type.ToUpper() == "IF").Select(x => x.Name.ToLower()).Contains(x.Name.ToLower())).ToList();
            }

            sql = $@"
            SELECT *, Type='Procedure' 
              FROM {dbName}..DG_StoredProcedures 
            ";

            var procedures = await DataAccess.GetTempDataSetAsync<ScriptModel>(sqlConnection, sql, null);

            if (dependencies != null)
            {
                // sys.objects.type is char(2), so the one-letter codes arrive padded as "P " and
                // "V ". Trim is needed here and for views, while the two-letter codes FN, TF, IF
                // and TR compare directly.
                procedures = procedures.Where(x => dependencies.Where(x => x.Type.Trim().ToUpper() == "P").Select(x => x.Name.ToLower()).Contains(x.Name.ToLower())).ToList();
            }

            sql = $@"
            SELECT *, Type='View' 
              FROM {dbName}..DG_Views 
            ";

            var views = await DataAccess.GetTempDataSetAsync<ScriptModel>(sqlConnection, sql, null);

            if (dependencies != null)
            {
                // Keeps a view only if its lowercased name matches a dependency of type V.
                views = views.Where(x => dependencies.Where(x => x.Type.Trim().ToUpper() == "V").Select(x => x.Name.ToLower()).Contains(x.Name.ToLower())).ToList();
            }

            sql = $@"
            SELECT *, Type='Trigger' 
              FROM {dbName}..DG_Triggers 
            ";

            var triggers = await DataAccess.GetTempDataSetAsync<ScriptModel>(sqlConnection, sql, null);

            if (dependencies != null)
            {
                // Keeps a trigger only if its name matches a dependency of type TR.
                triggers = triggers.Where(x => dependencies.Where(x => x.Type.ToUpper() == "TR").Select(x => x.Name.ToLower()).Contains(x.Name.ToLower())).ToList();
            }

            // The four type lists are always loaded in full, whatever isSynToWeb is.
            sql = $@"
            SELECT *,Type='Function' 
            FROM {dbName}..DG_FunctionTypes 
            ";

            var FunctionTypes = await DataAccess.GetTempDataSetAsync<ScriptModel>(sqlConnection, sql, null);

            sql = $@"
            SELECT *,Type='Procedure' 
            FROM {dbName}..DG_StoredProcedureTypes 
            ";

            var ProcedureTypes = await DataAccess.GetTempDataSetAsync<ScriptModel>(sqlConnection, sql, null);

            sql = $@"
            SELECT *,Type='View' 
            FROM {dbName}..DG_ViewTypes 
            ";

            var ViewTypes = await DataAccess.GetTempDataSetAsync<ScriptModel>(sqlConnection, sql, null);

            sql = $@"
            SELECT *,Type='Trigger' 
            FROM {dbName}..DG_TriggerTypes
            ";

            var triggerTypes = await DataAccess.GetTempDataSetAsync<ScriptModel>(sqlConnection, sql, null);

            // FunctionsSql ends up ordered as functions, procedures, views, then triggers, and
            // FunctionTypesSql follows the same order.
            importModel.FunctionsSql.AddRange(functions);
            importModel.FunctionsSql.AddRange(procedures);
            importModel.FunctionsSql.AddRange(views);
            importModel.FunctionsSql.AddRange(triggers);
            importModel.FunctionTypesSql.AddRange(FunctionTypes);
            importModel.FunctionTypesSql.AddRange(ProcedureTypes);
            importModel.FunctionTypesSql.AddRange(ViewTypes);
            importModel.FunctionTypesSql.AddRange(triggerTypes);

            return importModel;
        }

        /// <summary>
        /// Lists functions, procedures, views and triggers in the reference database that reference
        /// any of this system's class tables, according to sys.sql_expression_dependencies. Each
        /// ClassName is resolved with Object_id inside refrenceDataBaseName. A class with no such
        /// table yields NULL and matches nothing. The name and type columns feed ScriptModel's Name
        /// and Type, which the filters in GetSystemDetailAsync compare.
        /// </summary>
        public static async Task<List<ScriptModel>> GetSqlDependencies(this SqlConnection sqlConnection, string dbName, string refrenceDataBaseName, int systemId)
        {
            string sql = $@"
            SELECT DISTINCT name, so.type 
              FROM {refrenceDataBaseName}.sys.objects AS so 
             INNER JOIN {refrenceDataBaseName}.sys.sql_expression_dependencies AS sed 
                ON so.object_id = sed.referencing_id 
             WHERE sed.referenced_id IN (
							                SELECT Object_id('{refrenceDataBaseName}..' + ClassName)
                                            FROM {dbName}..Gn_ObjClasses 
                                            WHERE SystemIdA = @SystemId
                                         )  AND so.type IN ('FN','TF','IF','P','V','TR')
            ";
            return await DataAccess.GetTempDataSetAsync<ScriptModel>(sqlConnection, sql, new
            {
                SystemId = systemId
            });
        }

        /// <summary>
        /// Builds the body of an SQL IN list. Each value is wrapped in single quotes and inner
        /// quotes are doubled, so O'Neil becomes 'O''Neil'. An empty set gives '' so the query
        /// still parses, and it then matches only empty ids. A null element makes Replace throw
        /// NullReferenceException.
        /// </summary>
        private static string QuotedList(IEnumerable<string> values)
        {
            var items = values.Select(v => "'" + v.Replace("'", "''") + "'").ToList();
            return items.Count > 0 ? string.Join(",", items) : "''";
        }
    }
}
