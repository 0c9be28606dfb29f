/*
 * Checks whether treasury documents may be deleted, removes the accounting documents linked to
 * them, and afterwards checks that treasury and accounting records still match for the current
 * fiscal year. ValidateTrsDocument runs its checks in a fixed order and returns on the first
 * failure, so a failed result carries one error message. DeleteTrsAccDocumentAsync loads each
 * linked accounting document and passes the list, along with SQL that clears the links, to the
 * accounting delete routine. CheckTrsAccLinkAsync adds an error to the result it is given when
 * orphan records remain.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Dal
{
    public partial class TrsServices : BaseService
    {
        /// <summary>
        /// Each failure sets Result to false and adds one message. When every check passes, the new
        /// ResultModel is returned unchanged. The connection argument goes through GetConnection on
        /// every query.
        /// </summary>
        private static async Task<ResultModel> ValidateTrsDocument(List<long> trsCodeList, string requesterSystem, EnumManager.OperationMode mode, bool deleteLastOperation , SqlConnection connection = null)
        {
            ResultModel returnValue = new ResultModel();

            // An empty list would also build an invalid "IN ()" clause in the queries below, so it
            // is rejected first.
            if (trsCodeList.Count == 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoDocumentSelectedToDelete.Message);
                returnValue.Result = false;
                return returnValue;
            }

            //------------بررسی در حال تایید بودن سند حساب متصل به سند خزانه
            var data =await DataAccess.GetTempDataSetAsync<long>(GetConnection(connection), "SELECT CodeAtfSanad FROM Trs_Sanads WITH(nolock) WHERE Code IN (" + trsCodeList.Join(",") + ") AND IsUpdated = 1");
            // The returned values are the CodeAtfSanad numbers of documents with IsUpdated = 1.
            // They are listed in the message.
            if (data.Count > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_TreasuryDocumentNumber_Verified_DeleteImpossible.Message, data.Join(",")));
                returnValue.Result = false;
                return returnValue;
            }
            //------------بررسی صدور سند خزانه از خرید و فروش
            string sqlCommand;
            // Both sides are lowercased, so "TRS" also matches. Other requester systems skip this
            // sales-link check.
            if (requesterSystem.ToLower() == "Trs".ToLower())
            {
                sqlCommand = @" 
                                SELECT Tr.codeatfsanad 
                                FROM Factor_TasvehTrs Fa WITH(NOLOCK) 
                                INNER JOIN Trs_Sanads Tr WITH(NOLOCK) ON Tr.Code = Fa.Id_SanadTrs 
                                WHERE Fa.Id_SanadTrs IN (" + trsCodeList.Join(",") + ")";
                data =await DataAccess.GetTempDataSetAsync<long>(GetConnection(connection), sqlCommand);
                if (data.Count > 0)
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_TreasuryDocumentNumber_IssuedFromSaleBuySystem_DeleteImpossible.Message, data.Join(",")));
                    returnValue.Result = false;
                    return returnValue;
                }
            }

            //------------بررسی مبنا بودن
            if (mode == EnumManager.OperationMode.Delete)
            {
                // Finds documents in the list whose detail rows are the basis (CodemabnaRiz) of
                // detail rows in documents outside the list. For example, deleting {10, 11} when
                // row 500 of document 11 is the basis of a row in document 12 returns document
                // 11's number and blocks the delete. If the dependent row were in document 10
                // instead, both documents are being deleted and nothing is returned.
                sqlCommand = @" 
                                SELECT DISTINCT sn.CodeAtfSanad                                
                                FROM Trs_RizSanad rz WITH(nolock)                   
                                INNER JOIN      Trs_SanadS sn ON sn.Code=Rz.CodeSanads         
                                INNER JOIN                                                     
                                         (                                                   
                                               SELECT CodemabnaRiz                          
                                               FROM   Trs_Rizsanad WITH(nolock)              
                                               WHERE  CodeSanads NOT IN (" + trsCodeList.Join(",") + @") 
                                         ) Mo ON Mo.CodemabnaRiz=Rz.CodeRiz                          
                                WHERE CodeSanads In (" + trsCodeList.Join(",") + ")";
                data =await DataAccess.GetTempDataSetAsync<long>(GetConnection(connection), sqlCommand);
                if (data.Count > 0)
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_TreasuryDocumentNumber_IsBasisOfAnotherDocument_DeleteImpossible.Message, data.Join(",")));
                    returnValue.Result = false;
                    return returnValue;
                }
            }
            //------------بررسی ثبت عملیاتی مانند چک و واریز
            if (deleteLastOperation)
            {
                // Counts the rows of one document whose CodemabnaRiz points to a row of a
                // different document. Only trsCodeList[0] is bound to @TrsCode, so later codes in
                // the list are not examined.
                sqlCommand = @" 
                                SELECT COUNT(*) 
                                FROM   Trs_RizSanad Rz WITH(NOLOCK) 
                                INNER JOIN (
                                               SELECT CodeRiz 
                                               FROM   Trs_Rizsanad  WITH(NOLOCK)  
                                               WHERE CodeSanads<>@TrsCode 
                                           ) Mo ON Mo.CodeRiz=Rz.CodemabnaRiz 
                                WHERE  CodeSanads IN (@TrsCode)";
                // A count of zero or less means the document has no operation based on another
                // document, and the request fails.
                if ((await DataAccess.GetSqlResultAsync(GetConnection(connection), sqlCommand, new { TrsCode = trsCodeList[0] })).ToLong() <= 0)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoOperationalRegisteredForTreasuryDocument.Message);
                    returnValue.Result = false;
                    return returnValue;
                }
            }
            return returnValue;
        }
        /// <summary>
        /// When none of the treasury documents has a linked accounting document, this returns a
        /// fresh ResultModel without calling the accounting service, and beforeSql is never used.
        /// </summary>
        private static async Task<ResultModel> DeleteTrsAccDocumentAsync(SqlConnection connection, List<long> trsCodeList, bool deleteAttachment, string requesterSystem, string beforeSql = "")
        {
            ResultModel returnValue = new ResultModel();

            string sqlCommand = "SELECT CodeHs_Sanad FROM Trs_SanadS WHERE CodeHs_Sanad IS NOT NULL AND Code IN (" + trsCodeList.Join(",")+")";
            List<string> accDocumentCode = await DataAccess.GetTempDataSetAsync<string>(connection, sqlCommand);

            List<AccDocumentViewModel> accDocumentList = new List<AccDocumentViewModel>();
            if (accDocumentCode.Count > 0)
            {    
                foreach (var item in accDocumentCode)
                {
                    // Each accounting document is loaded for ConstManager.LoginInfo.CurrentYear,
                    // with one call per code.
                    AccDocumentViewModel doc =await AccountingServices.LoadDocument2Async(item.ToLong(), ConstManager.LoginInfo.CurrentYear, false, true, connection);
                    accDocumentList.Add(doc);
                }

                // The statement that clears CodeHs_Sanad is appended to any beforeSql the caller
                // passed. It then goes to the accounting delete together with the loaded
                // documents.
                beforeSql += @" 
                    UPDATE Trs_SanadS 
                       SET CodeHs_Sanad=NULL 
                     WHERE Code in (" + trsCodeList.Join(",") + ")\r\n                ";

                returnValue = await AccountingServices.DeleteDocumentModel2Async(connection, accDocumentList, deleteAttachment, beforeSql, requesterSystem, false);
            }
            return returnValue;
        }
        /// <summary>
        /// Takes the caller's result and returns it. The result changes only when a check finds
        /// rows, and the first failing check returns at once.
        /// </summary>
        private static async Task<ResultModel> CheckTrsAccLinkAsync(SqlConnection connection, ResultModel returnValue)
        {
            // Counts accounting documents of the treasury system in the current fiscal year that
            // no treasury document and no KHZ_SanadTankhah record of that year references through
            // Codehs_sanad.
            string sqlCommand = string.Format(
                    @" 
                        SELECT COUNT(*) 
                        FROM TblSanad 
                        WHERE SystemSanad = 'Trs' 
                        AND SalMali = {0}
                        AND Code NOT IN (SELECT Codehs_sanad FROM Trs_SanadS WHERE SalMali ={1} AND Codehs_sanad IS NOT NULL)
                        AND Code NOT IN (SELECT Codehs_sanad FROM KHZ_SanadTankhah WHERE SalMali ={2} AND Codehs_sanad IS NOT NULL)"
                    , ConstManager.LoginInfo.CurrentYear, ConstManager.LoginInfo.CurrentYear, ConstManager.LoginInfo.CurrentYear);
            long result = (await DataAccess.GetSqlResultAsync(connection,sqlCommand)).ToLong();
            if (result > 0)
            {
                // Any FinalMessage entries from the caller are discarded when this error is
                // reported.
                returnValue.FinalMessage.Clear();
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(Translate.GetValue("خطا در ثبت ارتباط سند خزانه و حسابداری"));
                return returnValue;
            }

            // This count is not limited to the current fiscal year: a treasury document in any
            // year without a Trs_Rizsanad row fails the check.
            sqlCommand = @" SELECT COUNT(*) FROM Trs_SanadS WHERE Code NOT IN (SELECT CodeSanads FROM Trs_Rizsanad)";
            result = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong();
            if (result > 0)
            {
                returnValue.FinalMessage.Clear();
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(Translate.GetValue("خطا در ثبت ریز سند خزانه"));
                return returnValue;
            }
            return returnValue;
        }
    }
}
