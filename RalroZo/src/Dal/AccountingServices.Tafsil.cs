/*
 * Lists, validates, inserts, updates and deletes detail ("tafsil") accounts, and looks up their
 * links to ledger ("moain") accounts in a SQL Server database. List and report methods build SQL
 * text and pass it, with the grid filter, sort and page number, to DataAccess.GetTempDataSetAsync,
 * which returns typed rows. Inserts and updates are validate-then-act pairs: the public method
 * runs ValidationTafsilAsync in "insert" or "update" mode and calls the matching ...ServiceAsync
 * method only if validation passes. The service methods append a log statement to the data command
 * and run both in one transaction call. Values the caller does not supply, such as branch, base
 * currency and year, come from ConstManager.LoginInfo.
 */
using RalroZo.Models;
using RalroZo.Utils;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Utils;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Dal
{
    public partial class AccountingServices: BaseService
    {
        /// <summary>
        /// Returns distinct Code/Name pairs of Tblmoain rows that have at least one
        /// TblMoainShenavar link, because that join is an inner join. The LEFT JOIN to the grouped
        /// TblDetail counts matches Moain_No, and the first six characters of hasab_no against
        /// CodeShenavar. It removes no rows, and its CountRec is not selected, so only the inner
        /// join and the optional WHERE decide which rows come back.
        /// </summary>
        public static async Task<List<CodeNameViewModel>> GetTafsilMoainListAsync(long? tafsilGroupCode ,string filter, string sort, int pageNo)
        {
            // The grid filter is turned into a criteria string before it reaches the data layer;
            // the three list methods in this class make the same call.
            filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
            // A group code whose ToLong value is zero or less adds no WHERE, so every linked moain
            // is listed; a code such as 12 is written into the text as "WHERE CodeShenavar = 12".
            string sqlcommand = $@" 
                                SELECT DISTINCT
                                    MO.Code, 
                                    MO.Name 
                                FROM Tblmoain MO 
                                INNER JOIN TblMoainShenavar SH ON SH.CodeMoain=MO.Code 
                                LEFT JOIN (
                                            SELECT 
                                                CountRec = COUNT(*), 
                                                Moain_No, 
                                                GrpHesab = LEFT(hasab_no,6) 
                                            FROM TblDetail 
                                            GROUP BY Moain_No, LEFT(hasab_no,6) 
                                        )DT ON DT.Moain_No = MO.Code AND DT.GrpHesab = Sh.CodeShenavar 
                                {(tafsilGroupCode.ToLong() <= 0 ? "" : @$" WHERE CodeShenavar = {tafsilGroupCode}" )}
                                ";

            // Uses the default connection; paging, sorting and filtering of the query are left to
            // GetTempDataSetAsync.
            List<CodeNameViewModel>? result = await DataAccess.GetTempDataSetAsync<CodeNameViewModel>(GetConnection(), sqlcommand, pageNo, sort, filter, "*");

            return result;
        }

        /// <summary>
        /// Builds the turnover SQL with AccountingQuery.GetTafsilTurnoverSql, which receives the
        /// ledger code, raw date strings, document range and hasTurnover flag, while the same
        /// ranges also travel as named parameters.
        /// </summary>
        public static async Task<List<TafsilTurnoverModel>> GetTafsilTurnoverAsync(long moainCode, long year,string fromDate, string toDate, long fromDoc, long toDoc, bool hasTurnover, int pageNo, string sort, string filter)
        {
            filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");

            // An empty sort falls back to TafsilId, so the paged query always receives an ordering
            // column.
            sort = sort.IsEmpty() ? "TafsilId" : sort;

            long? branchCode = null;
            // The branch always comes from the login info, never from the caller, and is sent as
            // the BranchCode parameter.
            branchCode = ConstManager.LoginInfo.BranchCode;

            var sqlCommand = AccountingQuery.GetTafsilTurnoverSql(moainCode, fromDate, toDate, fromDoc, toDoc, hasTurnover);

            // Year and ledger code are passed as given; the two date strings go through
            // GetSystemDate before binding.
            var sqlParam = new
            {
                Year = year,
                FromDate = fromDate.GetSystemDate(),
                ToDate = toDate.GetSystemDate(),
                MoainCode = moainCode,
                FromNo = fromDoc,
                ToNo = toDoc,
                BranchCode = branchCode,
            };

            List<TafsilTurnoverModel>? result = await DataAccess.GetTempDataSetAsync<TafsilTurnoverModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*",sqlParam);

            return result;
        }

        /// <summary>
        /// Runs its checks in a fixed order and stops at the first failure, adding one message and
        /// setting Result to false. A record that passes gets a fresh ResultModel with nothing
        /// changed. A mode other than "insert" or "update" runs only the four common checks.
        /// </summary>
        public static async Task<ResultModel> ValidationTafsilAsync(HsTafsil tafsil, string mode)
        {
            ResultModel returnValue = new ();
            if (tafsil.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseEnterTafsilNameCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // The negated comparisons reject zero as well as negative values.
            if (!(tafsil.Id > 0))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TafsilIdNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }

            if (!(tafsil.CodeTafsilGroup > 0))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseEnterTafsilGroup.Message);
                returnValue.Result = false;
                return returnValue;
            }
            // The group code counts as valid only if a Tblmoain row has that Code; any count above
            // zero passes.
            if (!((await DataAccess.GetSqlResultAsync(GetConnection()," SELECT COUNT(*) FROM Tblmoain WHERE Code = @Code ",new { Code = tafsil.CodeTafsilGroup })).ToLong() > 0))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().GroupEnteredInvalid.Message);
                returnValue.Result = false;
               return returnValue;
            }
            if (mode == "insert")
            {

                // A blank HsTafsil carrying only the Id is filled by SetChildAsync. A true result
                // is taken to mean a record with this Id already exists, and its loaded Name is
                // put into the message, for example Id 1005 with the existing name.
                HsTafsil temptafsil = new ()
                {
                    Id = tafsil.Id,

                };
                if (await temptafsil.SetChildAsync())
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_TafsilWithlI_Name_AlreadyCreatedInSystem.Message, tafsil.Id, temptafsil.Name));
                    returnValue.Result = false;
                   return returnValue;
                }
            }

            if (mode == "update")
            {

                // An update needs MainId, the Id the record had before the edit, because the code
                // lookup and the Id-change check below depend on it.
                if (!(tafsil.MainId > 0))
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PreviousTafsilIDNotEnteredCorrectly.Message);
                    returnValue.Result = false;
                   return returnValue;
                }
                // If Code is missing, it is read from MainId, so the turnover checks look at the
                // stored record rather than the edited values.
                if (tafsil.Code <= 0) tafsil.Code = await GetCodeOfIdAccountAsync(tafsil.MainId, null);
                // The inner join returns a name only when the tafsil has at least one TblDetail
                // row. An empty result therefore allows any rename; with posted lines, the rename
                // is refused only if the name actually differs.
                string sqlCommand = @" 
                                   SELECT Top 1 Tf.Name 
                                   FROM Tbltafzili Tf 
                                   INNER JOIN TblDetail Dt ON Dt.Hasab_No = Tf.Code 
                                   WHERE Tf.Code = @Code";
                string tafsilName = (await DataAccess.GetSqlResultAsync(GetConnection(),sqlCommand,new { Code = tafsil.Code })).ToStringEmpty();
                if (tafsilName.IsNotEmpty() && tafsilName != tafsil.Name)
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Id_HasAccoutingTurnover_EditNameImpossible.Message, tafsil.Id));
                    returnValue.Result = false;
                    return returnValue;
                }


                // Changing the Id is refused when the stored code has any TblDetail row, or when
                // the new Id is already used in Tbltafzili. The first query uses Code and the
                // second the new Id.
                if (tafsil.MainId != tafsil.Id)
                {

                    if ((await DataAccess.GetSqlResultAsync(GetConnection(), " SELECT COUNT(*) FROM TblDetail WHERE Hasab_No = @Code",new { Code = tafsil.Code })).ToLong() > 0)
                    {
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Id_HasAccoutingTurnover_EditIdImpossible.Message, tafsil.Id));
                        returnValue.Result = false;
                       return returnValue;
                    }

                    if ((await DataAccess.GetSqlResultAsync(GetConnection(), " SELECT COUNT(*) FROM Tbltafzili WHERE ID = @Id",new { Id = tafsil.Id })).ToLong() > 0)
                    {
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Id_AlreadyRegistered.Message, tafsil.Id));
                        returnValue.Result = false;
                        return returnValue;
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// A failed validation result is returned as is; otherwise it is replaced by the service
        /// result, which runs on the default connection.
        /// </summary>
        public static async Task<ResultModel> InsertTafsilAsync(HsTafsil tafsilDto)
        {
            ResultModel returnValue = await ValidationTafsilAsync(tafsilDto, "insert");
            if(!returnValue.Result)
                 return returnValue;
           returnValue = await InsertTafsilServiceAsync(tafsilDto);
            return returnValue;
        }

        /// <summary>
        /// Does no validation of its own, so a caller using it directly, for example with its own
        /// connection, has to run the checks first.
        /// </summary>
        public static async Task<ResultModel> InsertTafsilServiceAsync(HsTafsil tafsilDto, SqlConnection connection = null)
        {
            ResultModel returnValue = new ();
            // Code is set to -1 before the parameter dictionary is built, so the insert receives
            // -1; the real code is read back after the insert.
            tafsilDto.Code = -1;
            // A currency code of zero or less is replaced by the login's base currency; the update
            // service does the same.
            tafsilDto.CodeArz = tafsilDto.CodeArz <= 0 ? ConstManager.LoginInfo.BaseCurrencyCode : tafsilDto.CodeArz;

            try
            {
                Dictionary<string, object> sqlParam = AppTools.GetDictionary(tafsilDto);
                // A login branch of zero or less is sent as null instead of a number.
                sqlParam.Add("BranchCode", ConstManager.LoginInfo.BranchCode <= 0 ?null: ConstManager.LoginInfo.BranchCode);

                // The log statement refers to "@TafsilId" and is appended to the insert, so both
                // run as one batch. The batch's scalar result, converted to long, becomes the new
                // Id.
                string sqlLog = GeneralQuery.InsertLogSql("Tbltafzili","Id","","Ins", TextManager.GetInstance().InsertTafsil + ": " + tafsilDto.Name, "@TafsilId", sqlParam);
                string sqlCommand = AccountingQuery.InsertTafsilSql();
                sqlCommand += sqlLog;
                tafsilDto.Id = (await DataAccess.GetSqlResultWithTranAsync(GetConnection(connection), sqlCommand, sqlParam)).ToLong();

                // The generated Code is read back by the new Id, on the same connection argument
                // the caller passed.
                tafsilDto.Code = (await GetCodeOfIdAccountAsync(tafsilDto.Id, connection));

                returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_TafsilWithId_Inserted, tafsilDto.Id));
                // ReturnValue has the form "Code|Name|Id", for example "40012|Cash|1005"; the
                // update service uses the same format.
                returnValue.ReturnValue = tafsilDto.Code+"|"+tafsilDto.Name+ "|" +tafsilDto.Id;

            }
            catch (Exception ex)
            {
                // Any exception becomes a failed result: the exception text goes to
                // ErrorDescription and the localized message to ErrorMessage. If the failure
                // happens before the read-back, tafsilDto.Code stays -1.
                returnValue.Result = false;
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsertTafsil.Message);
               return returnValue;
            }

            return returnValue;
        }
        public static async Task<ResultModel> UpdateTafsilAsync(HsTafsil tafsilDto)
        {
            // Same pattern as InsertTafsilAsync, with "update" mode so the rename and Id-change
            // checks also run.
            ResultModel returnValue = await ValidationTafsilAsync(tafsilDto, "update");
            if (!returnValue.Result)
                return returnValue;
            returnValue = await UpdateTafsilServiceAsync(tafsilDto);
            return returnValue;
        }
        public static async Task<ResultModel> UpdateTafsilServiceAsync(HsTafsil tafsilDto, SqlConnection connection = null)
        {
            ResultModel returnValue = new ();
            tafsilDto.CodeArz = tafsilDto.CodeArz <= 0 ? ConstManager.LoginInfo.BaseCurrencyCode : tafsilDto.CodeArz;
            // Fills Code from MainId when it is missing; validation already does this on the
            // UpdateTafsilAsync path, so this matters when the service is called directly.
            if (tafsilDto.Code <= 0 && tafsilDto.MainId >= 0) tafsilDto.Code = await GetCodeOfIdAccountAsync(tafsilDto.MainId,connection);

            try
            {
                Dictionary<string, object> sqlParam = AppTools.GetDictionary(tafsilDto);
                // The log receives MainId as the previous key and Id as the new one, so an Id
                // change is recorded with both values.
                string sqlLog = GeneralQuery.InsertLogSql("Tbltafzili","Id",tafsilDto.MainId.ToString(), "Edit", TextManager.GetInstance().EditTafsil + ": " + tafsilDto.Name, tafsilDto.Id.ToString(), sqlParam);
                string sqlCommand = AccountingQuery.UpdateTafsilSql();
                sqlCommand += sqlLog;
                // The update and its log line run together in one transactional call on the given
                // or default connection.
                await DataAccess.ExecuteCommandWithTranAsync(GetConnection(connection), sqlCommand, sqlParam);

                returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_TafsilWithId_Edited,tafsilDto.Id));

                returnValue.ReturnValue = tafsilDto.Code + "|" + tafsilDto.Name + "|" + tafsilDto.Id;

            }
            catch (Exception ex)
            {
                // Unlike the insert service, there is no early return here; control falls through
                // to the shared return with Result false.
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorEditTafsil.Message);
            }
            return returnValue;
        }

        /// <summary>
        /// Takes either a code or an Id; a positive code is used, otherwise the Id. The call is
        /// rejected only when both are negative.
        /// </summary>
        public static async Task<ResultModel> DeleteTafsilAsync(long tafsilCode, long tafsilId = -1, SqlConnection connection = null)
        {
            ResultModel returnValue = new ();
            if (tafsilCode < 0 && tafsilId < 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EntereTafsilIdOrCode.Message);
               return returnValue;
            }
            HsTafsil tafsil = new HsTafsil();
            
            if (tafsilCode > 0)
                tafsil.Code = tafsilCode;
            else
                tafsil.Id = tafsilId;

            // The lookup runs on the caller's connection. The reference checks below use
            // tafsil.Code, so when only an Id is given, this lookup supplies the code and the Name
            // used in messages.
            if (!await tafsil.SetChildAsync(connection))
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TafsilIdNotRegisteredInSystem.Message);
               return returnValue;
            }
            var sqlParam = new { Code = tafsil.Code };
            // Seven reference checks follow, in this order: customers, shopping centers, banks,
            // treasury cash desks, assets, document lines and stores. The first table that still
            // uses the code stops the delete with its own message.
            if ((await DataAccess.GetSqlResultAsync(GetConnection(connection), "SELECT COUNT(*) FROM TarafH WHERE Hesab_No = @Code", sqlParam)).ToLong() > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Tafsil_HasCustomer_DeleteImpossible.Message, tafsil.Name));
                returnValue.Result = false;
                return returnValue;
            }

            if ((await DataAccess.GetSqlResultAsync(GetConnection(connection), "SELECT COUNT(*) FROM SL_Centers WHERE HesabNo = @Code", sqlParam)).ToLong() > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Tafsil_HasShoppingCenter_DeleteImpossible.Message, tafsil.Name));
                returnValue.Result = false;
                return returnValue;
            }

            if ((await DataAccess.GetSqlResultAsync(GetConnection(connection), "SELECT COUNT(*) FROM Bank WHERE HesabNaghdi = @Code", sqlParam)).ToLong() > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Tafsil_HasBank_DeleteImpossible.Message, tafsil.Name));
                returnValue.Result = false;
                return returnValue;
            }

            if ((await DataAccess.GetSqlResultAsync(GetConnection(connection), "SELECT COUNT(*) FROM Khz_Sandogh WHERE HesabNo = @Code", sqlParam)).ToLong() > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_ForTafsil_TreasuryCashDeskDefined_DeleteImpossible.Message, tafsil.Name));
                returnValue.Result = false;
                return returnValue;
            }

            if ((await DataAccess.GetSqlResultAsync(GetConnection(connection), "SELECT COUNT(*) FROM Ast_Assets WHERE CodeTafsil = @Code", sqlParam)).ToLong() > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Tafsil_HasAssets_DeleteImpossible.Message, tafsil.Name));
                returnValue.Result = false;
                return returnValue;
            }

            // Document lines are checked in three columns, because a tafsil can appear in a line
            // as the account, the cost center or the project.
            if ((await DataAccess.GetSqlResultAsync(GetConnection(connection), "SELECT COUNT(*) FROM TblDetail WHERE (Hasab_No = @Code OR Mhazineh_NO = @Code OR Project_No = @Code)", sqlParam)).ToLong() > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Tafsil_HasAccountDocument_DeleteImpossible.Message, tafsil.Name));
                returnValue.Result = false;
                return returnValue;
            }

            if ((await DataAccess.GetSqlResultAsync(GetConnection(connection), "SELECT COUNT(*) FROM Anbar WHERE CodeTafsil = @Code", sqlParam)).ToLong() > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Tafsil_HasStore_DeleteImpossible.Message, tafsil.Name));
                returnValue.Result = false;
                return returnValue;
            }


            // The anonymous parameter object is turned into a dictionary because the log builder
            // and the command are given a dictionary.
            var sqlParamDic = TeamTools.GetDictionary(sqlParam);
            string sqlLog = GeneralQuery.InsertLogSql("Tbltafzili","Id","","Del", TextManager.GetInstance().DeleteTafsil + ": " + tafsil.Name, tafsil.Id.ToString(), sqlParamDic);
            string sqlCommand = " DELETE Tbltafzili WHERE code = @Code ";
            sqlCommand += sqlLog;
            // The delete and its log run in one transactional call. This method has no try/catch,
            // so an exception here reaches the caller instead of becoming a failed ResultModel.
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(connection), sqlCommand, sqlParamDic);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_TafsilWithId_Deleted, tafsil.Id));
            return returnValue;
        }

        /// <summary>
        /// Returns true when the tafsil's group (codemoain) is linked to the given moain through
        /// TblMoainShenavar and that group's Ko_State equals level. The join already limits
        /// Ko_State to 20, 21 or 22, so any other level value gives false. The values are formatted
        /// into the SQL text, and the query runs with no parameters on the caller's connection.
        /// </summary>
        public static async Task<bool> IsvalidTafsilInlinkMoainAsync(SqlConnection connectin, int level, long CodeMoain, long CodeTafsil)
        {
            string sqlcommand = string.Format(@"
                                SELECT COUNT(Tf.code) 
                                FROM TblTafzili Tf 
                                INNER JOIN TblMoainShenavar Sh ON Sh.CodeShenavar = Tf.codemoain 
                                INNER JOIN VTblMoain Mo ON Mo.Code = Sh.CodeShenavar AND Mo.Ko_State IN (20,21,22) 
                                WHERE Mo.Ko_State = {0}
                                AND Sh.CodeMoain = {1}
                                AND Tf.Code = {2}", level, CodeMoain.NullIf("null"), CodeTafsil.NullIf("null"));

            long result = (await DataAccess.GetSqlResultAsync(connectin, sqlcommand,null)).ToLong();

            return result > 0;

        }

        /// <summary>
        /// For each article that has candidate codes in Tafsils, fills in the tafsil, cost center
        /// and project codes that are still missing. The candidates come from the article's list,
        /// and the articles are changed in place.
        /// </summary>
        public static async Task SetSanadDetailSTafsillevelAsync(SqlConnection connectin, List<HsArtikle> Artikls)
        {
            foreach(var item in Artikls)
            {
                if(item.Tafsils.Count > 0 )
                {
                    // A temporary AccountHs carries the article's four codes; SetChildAsync on the
                    // caller's connection sets the HasTafsilLink, HasCostCenterLink and
                    // HasProjectLink flags read below.
                    AccountHs HsRow = new AccountHs();
                    HsRow.Moain.Code = item.Moain.Code;
                    HsRow.Tafsil.Code = item.Tafsil.Code;
                    HsRow.CostCenter.Code = item.CostCenter.Code;
                    HsRow.Project.Code = item.Project.Code;
                    await HsRow.SetChildAsync(connectin);
       
                    // Runs only when the ledger needs a tafsil and the article has no positive
                    // one. Candidate codes such as 101 and 205 become "IN(101,205)", and TOP 1
                    // picks a candidate whose group is linked to this moain at the tafsil level of
                    // TafsilLevelEnum.
                    if (HsRow.HasTafsilLink && !(item.Tafsil.Code > 0))
                    {
                        string sqlcommand = string.Format(@" 
                                               SELECT TOP 1 Tf.Code 
                                               FROM TblMoainShenavar Li 
                                               INNER JOIN  VTblMoain Li4 ON Li4.Code = Li.CodeShenavar AND Li4.Ko_State = {0}
                                               INNER JOIN Tbltafzili Tf ON Tf.codemoain = Li.CodeShenavar 
                                               WHERE Li.CodeMoain = {1}
                                               AND Tf.Code IN({2}) ", EnumManager.TafsilLevelEnum.Tafsil.ToInt(-1), item.Moain.Code, String.Join(",", item.Tafsils.Select(c=>c.Code)));


                        item.Tafsil.Code = (await DataAccess.GetSqlResultAsync(connectin, sqlcommand,null)).ToLong();
                    }
                    // Same lookup for the cost center: only the level value from TafsilLevelEnum
                    // and the field that gets written differ.
                    if (HsRow.HasCostCenterLink && !(item.CostCenter.Code > 0))
                    {
                        string sqlcommand = string.Format(@" 
                                               SELECT TOP 1 Tf.Code 
                                               FROM TblMoainShenavar Li 
                                               INNER JOIN VTblMoain Li4 on Li4.Code = Li.CodeShenavar AND Li4.Ko_State = {0}
                                               INNER JOIN Tbltafzili Tf on Tf.codemoain = Li.CodeShenavar
                                               WHERE Li.CodeMoain = {1}
                                               AND Tf.Code IN({2}) ", EnumManager.TafsilLevelEnum.CostCenter.ToInt(-1), item.Moain.Code, String.Join(",", item.Tafsils.Select(c => c.Code)));

                        item.CostCenter.Code =  (await DataAccess.GetSqlResultAsync(connectin, sqlcommand,null)).ToLong();
                    }
                    // Same lookup again for the project level, writing to item.Project.Code.
                    if (HsRow.HasProjectLink && !(item.Project.Code > 0))
                    {
                        string sqlcommand = string.Format(@" 
                                               SELECT TOP 1 Tf.Code 
                                               FROM TblMoainShenavar Li 
                                               INNER JOIN VTblMoain Li4 ON Li4.Code = Li.CodeShenavar AND Li4.Ko_State = {0}
                                               INNER JOIN Tbltafzili Tf ON Tf.codemoain = Li.CodeShenavar 
                                               WHERE Li.CodeMoain = {1}
                                               AND Tf.Code IN({2}) ", EnumManager.TafsilLevelEnum.Project.ToInt(-1), item.Moain.Code, String.Join(",", item.Tafsils.Select(c => c.Code)));

                        item.Project.Code =  (await DataAccess.GetSqlResultAsync(connectin, sqlcommand,null)).ToLong();
                    }
                }
            }


        }

        /// <summary>
        /// Returns the paged currency balances, with per-page row numbers and currency remainders
        /// rounded to each currency's own decimals.
        /// </summary>
        public static async Task<List<CurrencyAccountBalanceModel>> GetCurrencyAccountBalanceAsync( long currencyCode, string toDate, decimal currencyRate, string filter, string sort, int pageNo)
        {
            filter = AppTools.GetCriteriaFromGrid(filter,null,null,null,"Code");

            string sqlCommand = AccountingQuery.GetCurrencyAccountBalanceSql();

            Dictionary<string, object> sqlParam = AppTools.GetDictionary(new
            {
                CurrencyCode = currencyCode,
                CurrencyRate = currencyRate,
                ToDate = toDate.IsEmpty()? DateTime.Now:toDate.GetSystemDate(),
                BaseCurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode,
                Year = ConstManager.LoginInfo.CurrentYear,
            });

            // Row numbering restarts at 1 on every call, whatever pageNo is.
            int rowIndex = 1;

            List<CurrencyAccountBalanceModel> result = await DataAccess.GetTempDataSetAsync<CurrencyAccountBalanceModel>(
                GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);

            foreach(var item in result)
            {
                item.__RowNo_ = rowIndex++;
                // The currency remainders are processed with the row's own decimal count before
                // that field is overwritten on the next steps. For example, a row with 2 currency
                // decimals and a base currency with 0 has its remainders handled with 2, and then
                // shows CurrencyDecimalCount as 0.
                item.CreditCurrencyRemained = item.CreditCurrencyRemained.ToNumber(item.CurrencyDecimalCount);
                item.DebitCurrencyRemained =item.DebitCurrencyRemained.ToNumber(item.CurrencyDecimalCount);
                item.CurrencyDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
            }

             return result;
        }
    }

}
