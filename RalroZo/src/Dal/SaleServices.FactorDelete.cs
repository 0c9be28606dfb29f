/*
 * Deletes sale factors and everything linked to them, for the fiscal year in
 * ConstManager.LoginInfo.CurrentYear. DoDeleteAnSanadMultiAsync walks the requested codes and
 * reads each factor's type. Paired factors, whose type has CodeMoadel 14 or 15, are deleted
 * together with their partner. Any other factor is loaded, deleted, and for some types followed by
 * a cardex check on its goods. DoDeleteAnSanadServiceAsync deletes a single factor: it refuses
 * blocked ones, detaches linked records, deletes the linked accounting and Trs documents, then
 * removes the factor in one final batch. Both methods report through ResultModel and return at the
 * first failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Utils;
using Microsoft.AspNetCore.Http;
using ObvoMex.Utils;
using Newtonsoft.Json;
using System.Data.SqlClient;
using Utils;
using static Utils.DataAccess;
using static Utils.TextExtensions;
using System.Net.Http;

namespace RalroZo.Dal
{
    public partial class SaleServices :  BaseService
    {
        public static async System.Threading.Tasks.Task<ResultModel> DoDeleteAnSanadMultiAsync(SqlConnection connection, List<long> CodeAnsanads, string BeforSqlExec = "")
        {
            var returnValue = new ResultModel();
            // Holds partner codes already deleted as half of a pair, so they are skipped if they
            // appear later in CodeAnsanads. Example: for [100, 101] where 101 is the partner of
            // 100, deleting 100 also deletes 101 and adds it here, so 101 is skipped on the next
            // pass.
            List<long> deletedItem = new List<long>();
            var year = ConstManager.LoginInfo.CurrentYear;
            foreach (var item in CodeAnsanads)
            {
                if (deletedItem.Contains(item)) continue;

                long CodesanadIn = -1;
                long CodeSanadOut = -1;

                // Reads the factor's type fields: NoeeGardesh decides which side of a pair the
                // item is, StateMojodi whether it touches inventory, and CodeMoadel whether it is
                // paired.
                var sqlcomand = $@" 
                                       SELECT Fc.id, 
                                              Ty.CodeMoadel ,
                                              StateInOut = Ty.NoeeGardesh,
                                              IsEffectInventory = Ty.StateMojodi,
                                              CodeSanadType = Ty.code 
                                       FROM Factor Fc WITH(NOLOCK) 
                                       INNER JOIN FactorTypes Ty ON Ty.Code = Fc.State 
                                       WHERE Fc.SalMali = {year}
                                       AND Fc.Code = {item.NullIf("null")}";



                var dataset = await DataAccess.GetTempDataSetAsync(connection, sqlcomand);
                var stateInOut = DataAccess.GetFieldValue(dataset, "StateInOut").ToLong();
                var isEffectInventory = DataAccess.GetFieldValue(dataset, "IsEffectInventory").ToBool();
                var parentCode = DataAccess.GetFieldValue(dataset, "CodeMoadel").ToLong();
                var isEnteghalAnbar = (parentCode == 14 || parentCode == 15);

                if (isEnteghalAnbar)
                {
                    // With StateInOut 1 the item is the in side: its rows' CodeRizMabna point to
                    // rows of the out factor, which this query finds.
                    if (stateInOut == 1)
                    {
                        sqlcomand = $@" 
                                           SELECT DISTINCT Rzout.Factor_No 
                                           FROM RizFactor RzIn WITH(NOLOCK) 
                                           INNER JOIN RizFactor Rzout WITH(NOLOCK) ON Rzin.CodeRizMabna = Rzout.Code 
                                           WHERE RzIn.SalMali = {year}
                                           AND RzIn.Factor_No = {item.NullIf("null")}";

                        CodesanadIn = item;
                        CodeSanadOut = (await DataAccess.GetSqlResultAsync(connection, sqlcomand)).ToLong();
                        deletedItem.Add(CodeSanadOut);
                    }
                    else
                    {
                        // Otherwise the item is the out side, and the in factor is the one whose
                        // rows point back to the item's rows.
                        sqlcomand = $@" 
                                           SELECT DISTINCT RzIn.Factor_No 
                                           FROM RizFactor RzIn WITH(NOLOCK) 
                                           INNER JOIN RizFactor Rzout WITH(NOLOCK) ON rzin.CodeRizMabna = Rzout.Code 
                                           WHERE Rzout.SalMali = {year}
                                           AND Rzout.Factor_No = {item.NullIf("null")}";
                        CodesanadIn = (await DataAccess.GetSqlResultAsync(connection, sqlcomand)).ToLong();
                        CodeSanadOut = item;
                        deletedItem.Add(CodesanadIn);
                    }

                    // The in side is deleted first because the single delete refuses a factor
                    // whose rows are still referenced through CodeRizMabna. The out factor is
                    // referenced by the in factor until the in factor's rows are gone, so
                    // reversing the order would fail at that check.
                    if (CodesanadIn != -1)
                    {
                        returnValue = await DoDeleteAnSanadServiceAsync(connection, CodesanadIn, recycle: true);
                        if (returnValue.Result.Not()) return returnValue;

                    }
                    if (CodeSanadOut != -1)
                    {

                        returnValue = await DoDeleteAnSanadServiceAsync(connection, CodeSanadOut, recycle: true);
                        if (returnValue.Result.Not()) return returnValue;

                    }

                }
                else
                {
                    // Loaded before deletion because its articles are needed afterwards for the
                    // cardex check, when the rows no longer exist.
                    var document = await GetFactorAsync(item, year, true, connection);

                    if (document.Header == null)
                    {
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FactorNotExist.Message);
                        returnValue.Result = false;
                        return returnValue;
                    }

                    returnValue = await DoDeleteAnSanadServiceAsync(connection, item, recycle: true);
                    if (returnValue.Result.Not()) return returnValue;
                    if (returnValue.Result)
                    {
                        // After deleting an inventory-affecting factor with StateInOut 1, its
                        // non-service products are checked against the cardex of its store and
                        // year. The check reports through returnValue, which is read right after
                        // the call.
                        if (isEffectInventory && stateInOut == 1)
                        {
                            List<SaleArticleProduct> productList = new List<SaleArticleProduct>();
                            var tempProductList = document.Artikles.Where(x => x.ProductIsServices.Not()).ToList();
                            foreach (var product in tempProductList)
                            {
                                productList.Add(new SaleArticleProduct
                                {
                                    ProductId = product.ProductId,
                                    UnitCode = product.UnitCode,
                                    ProductName = product.ProductName,
                                    ProductSerialNumber = product.ProductSerialNumber
                                });
                            }
                            await CheckRemainedInCardexAsync(productList, document.Header.StoreCode, document.Header.Year, returnValue,connection);
                            if (returnValue.Result.Not()) return returnValue;
                        }
                    }
                }


            }

            // Holds the result of the last delete made. For an empty list it is a fresh
            // ResultModel that nothing has set.
            return returnValue;
        }

        public static async Task<ResultModel> DoDeleteAnSanadServiceAsync(SqlConnection connection, long CodeAnsanad, bool DeleteAtach = false, bool recycle = false)
        {
            var returnValue = new ResultModel();

            if (connection == null)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CouldNotConnectToDatabase.Message);
                return returnValue;
            }

            var year = ConstManager.LoginInfo.CurrentYear;
            // Shared by several commands below, and also passed to RecycleDocument and
            // InsertLogSql, so @Code and @Year must keep these names.
            Dictionary<string, object> sqlParam = new Dictionary<string, object>
            {
                { "Year",year },
                { "Code",CodeAnsanad },
            };

            var sqlCommand = " \r\n                               SELECT Fc.Gatee,\r\n                                      Ty.Name,\r\n                                      documentTypeParentCode = Ty.codeMoadel,\r\n                                      codeHssanad = Fc.CodeHsSanad, \r\n                                      Fc.CodePosSystem,\r\n                                      FactorNumber = Fc.Id \r\n                               FROM Factor Fc \r\n                               INNER JOIN FactorTypes Ty ON Ty.Code = Fc.State \r\n                               WHERE Fc.code = @Code \r\n                               AND Fc.SalMali = @Year";

            var TempData = await DataAccess.GetTempDataSetAsync(connection, sqlCommand, sqlParam);
            var factorNumber = DataAccess.GetFieldValue(TempData, "factorNumber").ToLong();
            var Namesanad = DataAccess.GetFieldValue(TempData, "Name").ToString();
            var documentTypeParentCode = DataAccess.GetFieldValue(TempData, "documentTypeParentCode").ToLong();
            var codeHssanad = DataAccess.GetFieldValue(TempData, "codeHssanad").ToLong();

            // A factor flagged Gatee cannot be deleted.
            if (DataAccess.GetFieldValue(TempData, "Gatee").ToBool())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_SerialNumber_IsDefinitive_EditDeleteImpossible.Message, Namesanad, CodeAnsanad));
                return returnValue;
            }
            // Only a positive CodePosSystem blocks deletion, since -1 is passed to ToInt and is
            // not positive.
            if (DataAccess.GetFieldValue(TempData, "CodePosSystem").ToInt(-1) > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_SerialNumber_IssuedFromStoreSystem_DeleteImpossible.Message, Namesanad, CodeAnsanad));
                return returnValue;
            }
            // Finds other factors whose rows name one of this factor's rows in CodeRizMabna. Any
            // hit blocks deletion, and the message lists the referencing factor numbers joined by
            // commas.
            sqlCommand = "SELECT DISTINCT Factor_No FROM RizFactor WHERE CodeRizMabna IN (SELECT Code FROM RizFactor WHERE Factor_No = @FactorSerial AND SalMali = @SalMali)";

            var referencedFactor = await DataAccess.GetTempDataSetAsync<long>(connection, sqlCommand, new { FactorSerial = CodeAnsanad, SalMali = year });
            if (referencedFactor.Count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_SerialFactore_BaseOfSerialFactore_EditDeleteImpossible.Message, CodeAnsanad, referencedFactor.Join(",")));
                return returnValue;
            }

            // A An_DoreAnbargardani row may point at this factor through CodeSanadEzafi or
            // CodeSanadKasr. That link is nulled so the row survives the delete. CodeSanadKasr is
            // only checked when no CodeSanadEzafi match is found.
            sqlCommand = $"SELECT Code FROM An_DoreAnbargardani WHERE CodeSanadEzafi = {CodeAnsanad} ";
            var storeHandlingCode = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong();
            if (storeHandlingCode > 0)
            {
                sqlCommand = $"UPDATE An_DoreAnbargardani SET CodeSanadEzafi = NULL WHERE Code = {storeHandlingCode}";
                await DataAccess.ExecuteCommandAsync(connection, sqlCommand);
            }
            else
            {
                sqlCommand = $"SELECT Code FROM An_DoreAnbargardani WHERE CodeSanadKasr = {CodeAnsanad} ";
                storeHandlingCode = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong();
                if (storeHandlingCode > 0)
                {
                    sqlCommand = $"UPDATE An_DoreAnbargardani SET CodeSanadKasr = NULL WHERE Code = {storeHandlingCode}";
                    await DataAccess.ExecuteCommandAsync(connection, sqlCommand);
                }
            }


            // The Trs document id is read now because Factor_TasvehTrs, which holds it, is deleted
            // further down.
            sqlCommand = "SELECT Id_SanadTrs FROM Factor_TasvehTrs WITH(NOLOCK) WHERE Factor_No = @Code AND Factor_Salmali = @Year";

            var codeTrsSanad = (await DataAccess.GetSqlResultAsync(connection, sqlCommand, sqlParam)).ToLong();

            // The Trs articles and the full document are captured before anything is removed, for
            // RecycleDocument to use later.
            List<TrsDocumentArticleModel> trsArticle = await GetFactorTrsAsync(CodeAnsanad, connection);

            SaleDocumentModel document = await GetFactorAsync(CodeAnsanad, year, true, connection);

            // Clears the links between the factor, its settlement row, the Trs document and the
            // accounting document, before those documents are deleted through their own services.
            sqlCommand = $@" 
                            DELETE Factor_TasvehTrs WHERE Factor_No = @Code AND Factor_Salmali = @Year 
                            UPDATE Trs_SanadS set CodeHs_Sanad = NULL WHERE Code = {codeTrsSanad.NullIf("null")}
                            UPDATE Factor SET CodeHsSanad = NULL WHERE salmali = @Year AND code = @Code ";

            await DataAccess.ExecuteCommandAsync(connection, sqlCommand, sqlParam);


            // A positive CodeHsSanad means an accounting document exists. It is deleted with
            // source "Anbar", and its messages are carried into this result.
            if (codeHssanad > 0)
            {
                var DeleteListHs = new List<string> { codeHssanad.ToString() };
                var returnValueDocument = await AccountingServices.DeleteDocumentServicesAsync(connection, DeleteListHs, year, false, DeleteAtach, "", "Anbar");

                if (returnValueDocument.Result.Not())
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.AddRange(returnValueDocument.ErrorMessage);
                    return returnValue;
                }
                returnValue.FinalMessage.AddRange(returnValueDocument.FinalMessage);


            }

            // Called with the id read earlier, whatever its value, and "Anbar" as the source.
            var deltrslist = new List<long>();
            deltrslist.Add(codeTrsSanad);
            var returnValueTrsDocument = await TrsServices.DeleteTrsDocumentServiceAsync(connection, deltrslist, true, "Anbar");

            if (returnValueTrsDocument.Result.Not())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.AddRange(returnValueTrsDocument.ErrorMessage);
                return returnValue;
            }
            returnValue.FinalMessage.AddRange(returnValueTrsDocument.FinalMessage);

            // Both helpers return SQL text that is appended to the final batch, so recycling and
            // logging run in the same command as the deletes.
            string sqlRecycle = RecycleDocument(document, trsArticle, documentTypeParentCode, sqlParam);
            string sqlLog = GeneralQuery.InsertLogSql("Factor", "Code;SalMali", null, "Del", TextManager.GetInstance().Delete + " " + Namesanad, (factorNumber + ";" + ConstManager.LoginInfo.CurrentYear).QuotedNullIf("null"), sqlParam);

            // Deletes payment info and rows before the header, then runs the recycle and log SQL.
            sqlCommand = $@"
                           DELETE Sl_PayInfo WHERE CodeSanad = @Code AND SalMali = @Year
                           DELETE RizFactor WHERE SalMali= @Year AND Factor_No = @Code 
                           DELETE Factor WHERE SalMali = @Year AND Code = @Code
                           {sqlRecycle}
                           {sqlLog}";
            // Only this batch is guarded. An exception here becomes an error message, with the
            // full exception text kept in ErrorDescription, while exceptions from the earlier
            // awaits leave the method.
            try
            {
                await DataAccess.ExecuteCommandAsync(connection, sqlCommand, sqlParam);

                returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Number_InsertSuccessfully, Namesanad, CodeAnsanad));
            }
            catch (Exception ex)
            {
                returnValue.Result = false;
                returnValue.ErrorDescription.Add(ex.ToString());
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorPerformingOperation.Message);
            }

            return returnValue;
        }

    }
}
