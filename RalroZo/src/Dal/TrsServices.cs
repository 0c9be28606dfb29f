/*
 * Saves treasury documents and the accounting document generated from each one. The public entry
 * methods open a connection inside a one-hour TransactionScope and call the matching service
 * method. They then run CheckTrsAccLinkAsync and complete the scope only while the result is still
 * successful, so a failure anywhere rolls back every write made on that connection. The update
 * path validates the document, removes dropped articles and their cheques, and rejects changes to
 * articles that other rows depend on. It then clears the old accounting data and rewrites the
 * articles under the previous accounting code and AtfCode. The insert path deletes an existing
 * document first, then builds and inserts a fresh accounting document and relinks it.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;
using Utils;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Dal
{
    public partial class TrsServices : BaseService
    {

        /// <summary>
        /// Edits a saved treasury document. After a guard check, the work runs in one transaction:
        /// the service method fills accDocument, AccountingServices stores it, and the stored
        /// accDocument.Code is written into Trs_SanadS.CodeHs_Sanad for this document.
        /// </summary>
        public static async Task<ResultModel> UpdateTrsDocumentAsync(TrsDocument trsDocument)
        {
            ResultModel returnValue = new ResultModel();

            // Guard read on its own connection, outside the transaction, with NOLOCK. If any
            // Factor_TasvehTrs row joins to this document, the edit is refused with a message
            // formatted with the document code, before anything is written.
            var sqlCommand = string.Format(@" 
                SELECT COUNT(*) 
                  FROM Factor_TasvehTrs Fa WITH(NOLOCK) 
                 INNER JOIN Trs_Sanads Tr WITH(NOLOCK) ON Tr.Code = Fa.Id_SanadTrs 
                 WHERE Fa.Id_SanadTrs = {0}
            ", trsDocument.Code);
            long count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToLong();

            if (count > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_TreasuryDocumentNumber_IssuedFromSaleBuySystem_DeleteImpossible.Message, trsDocument.Code));
                returnValue.Result = false;
                return returnValue;
            }


            // AsyncFlow Enabled lets the ambient transaction follow the awaits below. The
            // connection is opened inside the scope so it enlists. Leaving the scope without
            // Complete, including the early return after a failed accounting insert, rolls
            // everything back.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connection = GetConnection())
                {

                    await connection.OpenAsync();

                    // Starts empty; the service call fills it, and the Code it holds after the
                    // accounting insert is the value linked back to the treasury header.
                    HsDocument accDocument = new HsDocument();
                    returnValue = await UpdateTrsDocumentServiceAsync(connection, trsDocument, accDocument, "Trs");

                    if (returnValue.Result)
                    {
                        returnValue = await AccountingServices.InsertDocumentServisecAsync(connection, accDocument);
                        if (returnValue.Result.Not())
                        {
                            returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsertTreasuryDocument.Message);
                            return returnValue;
                        }

                        // A failure here only marks the result false and records the exception
                        // text; the link check still runs, and the scope is then left uncompleted.
                        try
                        {
                            sqlCommand = string.Format(@" 
                                UPDATE Trs_SanadS 
                                   SET CodeHs_Sanad = {0}
                                 WHERE Code ={1} 
                            ", accDocument.Code, trsDocument.Code);
                            await DataAccess.ExecuteCommandAsync(connection, sqlCommand);
                            returnValue.ReturnValue = trsDocument.Code.ToString();
                        }
                        catch (Exception e)
                        {
                            returnValue.Result = false;
                            returnValue.ErrorMessage.Add(Translate.GetValue("خطا در ثبت سند خزانه"));
                            returnValue.ErrorDescription.Add(e.Message);
                        }

                        // Receives the same ResultModel, so anything it records feeds the Complete
                        // decision below.
                        await CheckTrsAccLinkAsync(connection, returnValue);
                    }
                }

                if (returnValue.Result)
                    transaction.Complete();

            }
            return returnValue;
        }

        /// <summary>
        /// Does the edit on an already opened connection and opens no transaction, so the caller
        /// must provide one. The caller must also insert accDocument afterwards, because here it
        /// only gets the old accounting code and AtfCode and is then filled by
        /// UpdateTrsArticleAsync. requesterSystem and beforeSql only pass through to
        /// DeleteTrsAccDocumentAsync.
        /// </summary>
        public static async Task<ResultModel> UpdateTrsDocumentServiceAsync(SqlConnection connection, TrsDocument TrsDocument, HsDocument accDocument, String requesterSystem, String beforeSql = "")
        {

            // One-item list because DeleteTrsAccDocumentAsync takes a list of treasury document
            // codes.
            List<long> trsCodeList = new List<long>();
            trsCodeList.Add(TrsDocument.Code);

            ResultModel returnValue = await CheckValidDataTrsDocumentAsync(connection, TrsDocument);

            if (returnValue.Result.Not()) return returnValue;

            // Article codes the client wants to keep, including whatever CodeRiz new articles
            // carry.
            var codeList = TrsDocument.TrsDetail.Select(x => x.CodeRiz).ToList();

            // The stored state of the document; removed and edited articles are judged against it.
            var oldTrs = await GetPayReceiveAsync(TrsDocument.Code, connection);

            if (oldTrs.Header == null)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(Translate.GetValue("سند خزانه مورد نظر وجود ندارد"));
                return returnValue;
            }


            string sqlCommand = "";

            // Stored articles whose code the client no longer sends. Example: stored 10, 11, 12
            // and incoming CodeRiz 10, 12, 0 give removedItems = [11].
            var removedItems = (from x in oldTrs.Articles where codeList.Contains(x.Code).Not() select x).ToList();

            foreach (var item in removedItems)
            {

                // Counts rows whose CodemabnaRiz is this article's code, or is the CodeRiz of any
                // row that links to this article. Any such row means the article is part of a
                // later operation.
                sqlCommand = string.Format(@"
                                SELECT COUNT(*) 
                                FROM Trs_Rizsanad 
                                WHERE CodemabnaRiz IN
                                    (
	                                    SELECT CodeRiz FROM Trs_Rizsanad WHERE CodeLinkRiz IN ({0})
                                    )
                                OR CodemabnaRiz IN({1})
                ", item.Code, item.Code);

                long count = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong();


                // Rejects the whole edit on the first dependent article. Nothing has been written
                // yet in this method, so stored data is unchanged.
                if (count > 0)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(Translate.GetValue("چک در عملیات شرکت کرده امکان حذف آرتیکل خزانه وجود ندارد"));
                    return returnValue;
                }



            }


            // Links are cleared before the delete so rows pointing at the removed articles do not
            // block the DELETE; both statements skip rows whose link target is still kept, with a
            // null link never counted as kept.
            sqlCommand = string.Format(
            @"
                UPDATE Trs_Rizsanad 
                   SET CodeLinkRiz = NULL 
                 WHERE CodeSanadS = {0}
                   AND CodeRiz NOT IN ({1})
                   AND (CodeLinkRiz IS NULL OR CodeLinkRiz NOT IN ({2}))
                            
                DELETE Trs_Rizsanad 
                 WHERE CodeSanadS = {3} 
                   AND CodeRiz NOT IN ({4})
                   AND (CodeLinkRiz IS NULL OR CodeLinkRiz NOT IN ({5}))
            ",
           TrsDocument.Code,
           codeList.Join(","),
           codeList.Join(","),
           TrsDocument.Code,
           codeList.Join(","),
           codeList.Join(",")
           );

            await DataAccess.ExecuteCommandAsync(connection, sqlCommand);


            // Runs after the article rows are gone. Payment articles own a row in Chak and Receive
            // articles own a row in HS_ChequeProps; articles with no positive cheque code are
            // skipped.
            foreach (var item in removedItems)
            {
                if (item.ChequeCode.ToLong() > 0)
                {
                    if (item.TrsOperationType == TrsOperationType.Payment)
                        sqlCommand = " DELETE Chak WHERE Code = " + item.ChequeCode.ToString();
                    else if (item.TrsOperationType == TrsOperationType.Receive)
                        sqlCommand = " DELETE HS_ChequeProps WHERE Code = " + item.ChequeCode.ToString();

                    if (sqlCommand.IsNotEmpty())
                    {
                        await DataAccess.ExecuteCommandAsync(connection, sqlCommand);
                    }
                }
            }



            // Articles that already exist in the database; new ones carry CodeRiz 0 and are left
            // to UpdateTrsArticleAsync. In the example above this gives [10, 12].
            var editArticleList = TrsDocument.TrsDetail.Where(x => x.CodeRiz > 0).ToList();

            foreach (var item in editArticleList)
            {
                // Same dependency test as for removed articles. A positive count marks the article
                // as linked, which freezes the fields compared below.
                sqlCommand = string.Format(@"
                                SELECT COUNT(*) 
                                FROM Trs_Rizsanad 
                                WHERE CodemabnaRiz IN
                                    (
	                                    SELECT CodeRiz FROM Trs_Rizsanad WHERE CodeLinkRiz IN ({0})
                                    )
                                OR CodemabnaRiz IN({1})", item.CodeRiz, item.CodeRiz);

                long count = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong();
                if (count > 0)
                {

                    item.HasLink = true;

                    // Matches the stored copy by code; every field check below compares the
                    // incoming value against it.
                    var oldArticle = (from x in oldTrs.Articles where x.Code == item.CodeRiz select x).FirstOrDefault();

                    if (item.CashInfo.Code.ToLong() != oldArticle.CashDeskCode.ToLong())
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_CashDesk.Message, item.CodeRiz));
                    if (item.Bakninfo.Code.ToLong() != oldArticle.BankCode.ToLong())
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_Bank.Message, item.CodeRiz));
                    if (item.TarafHesab.Code.ToLong() != oldArticle.CustomerCode.ToLong())
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_Customer.Message, item.CodeRiz));
                    if (item.Summery.ToStringEmpty() != oldArticle.Summery.ToStringEmpty())
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_Summery.Message, item.CodeRiz));
                    // The stored price is the converted amount. Example: Mablagh 100 with
                    // CurrencyRate 3 must equal a stored Price of 300, otherwise the change is
                    // reported.
                    if (item.Mablagh.ToDecimal() * item.FromAccountHs.CurrencyRate != oldArticle.Price.ToDecimal())
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_Price.Message, item.CodeRiz));
                    if (item.DasteCheck.Code.ToLong() != oldArticle.ChequeBookCode.ToLong())
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_ChequeBook.Message, item.CodeRiz));
                    if (item.Currency.Code.ToLong() != oldArticle.CurrencyCode.ToLong())
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_Currency.Message, item.CodeRiz));

                    // Cheque number and date are checked only when a number was entered. The
                    // incoming cheque uses DateSarResid and the outgoing one uses DateVsol, and
                    // both are compared with the stored TrackingDate.
                    if (item.CheckIn.CheckNo.IsNotEmpty() && item.CheckIn.CheckNo != oldArticle.TrackingCode)
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_ChequeNo.Message, item.CodeRiz));
                    if (item.CheckIn.CheckNo.IsNotEmpty() && item.CheckIn.DateSarResid?.GetSystemDate() != oldArticle.TrackingDate)
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_ChequeDate.Message, item.CodeRiz));

                    if (item.CheckOut.CheckNo.IsNotEmpty() && item.CheckOut.CheckNo != oldArticle.TrackingCode)
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_ChequeNo.Message, item.CodeRiz));
                    if (item.CheckOut.CheckNo.IsNotEmpty() && item.CheckOut.DateVsol?.GetSystemDate() != oldArticle.TrackingDate)
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_ChequeDate.Message, item.CodeRiz));

                    // The side compared follows the stored operation type: Receive checks the From
                    // account's moain, cost center and project; Payment checks the To account's.
                    if (oldArticle.TrsOperationType == TrsOperationType.Receive && oldArticle.FromMoainCode.ToLong() != item.FromAccountHs.Moain.Code)
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_FromMoain.Message, item.CodeRiz));
                    if (oldArticle.TrsOperationType == TrsOperationType.Payment && oldArticle.ToMoainCode.ToLong() != item.ToAccountHs.Moain.Code)
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_FromMoain.Message, item.CodeRiz));
                    if (oldArticle.TrsOperationType == TrsOperationType.Receive && oldArticle.FromCostCenterCode.ToLong() != item.FromAccountHs.CostCenter.Code)
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_FromCostCenter.Message, item.CodeRiz));
                    if (oldArticle.TrsOperationType == TrsOperationType.Payment && oldArticle.ToCostCenterCode.ToLong() != item.ToAccountHs.CostCenter.Code)
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_FromCostCenter.Message, item.CodeRiz));
                    if (oldArticle.TrsOperationType == TrsOperationType.Receive && oldArticle.FromProjectCode.ToLong() != item.FromAccountHs.Project.Code)
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_FromProject.Message, item.CodeRiz));
                    if (oldArticle.TrsOperationType == TrsOperationType.Payment && oldArticle.ToProjectCode.ToLong() != item.ToAccountHs.Project.Code)
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_FromProject.Message, item.CodeRiz));


                    // Bank name is compared only for Receive articles whose stored TrsType is 2.
                    if (oldArticle.TrsOperationType == TrsOperationType.Receive && oldArticle.TrsType == 2 && item.CheckIn.NameBankCheck != oldArticle.BankName)
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_BankName.Message, item.CodeRiz));

                    if (oldArticle.CurrencyRate != item.FromAccountHs.CurrencyRate)
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().TrsArticleLink_Change_CurrencyRate.Message, item.CodeRiz));



                }


                // Every mismatch found for this article is collected before the result is decided,
                // so the caller sees all of them at once. The loop stops at the first article that
                // produced any message.
                returnValue.Result = returnValue.ErrorMessage.Count == 0;

                if (returnValue.Result.Not()) return returnValue;

                // For unlinked articles with Trs_Type 2, the old cheque is detached and deleted so
                // the rewritten article can carry its own.
                if (item.Trs_Type == 2 && item.HasLink.Not())
                {
                    // Reads both cheque columns; which one is used depends on the incoming
                    // operation type.
                    sqlCommand = string.Format(" SELECT ChequeCodeR = Code_Check_Dar,ChequeCodeP =Code_Check_Par FROM Trs_Rizsanad WHERE CodeRiz = {0}", item.CodeRiz);

                    var dataCheque = await DataAccess.GetTempDataSetAsync(connection, sqlCommand);

                    if (item.NoeAmaliyat == TrsOperationType.Payment)
                    {
                        // References on the article and on rows linked to it are nulled before the
                        // cheque row is deleted, so no row is left pointing at the removed cheque.
                        sqlCommand = string.Format(@"
                                        UPDATE Trs_Rizsanad SET Code_Check_Par=NULL 
                                        WHERE CodeRiz = {0} OR CodeLinkRiz = {1}
                                        DELETE Chak WHERE Code ={2}", item.CodeRiz, item.CodeRiz
                                         , dataCheque.GetFieldValue("ChequeCodeP", 0));

                    }
                    else if (item.NoeAmaliyat == TrsOperationType.Receive)
                    {
                        sqlCommand = string.Format(@"
                                        UPDATE Trs_Rizsanad SET Code_Check_Dar=NULL 
                                        WHERE CodeRiz = {0} OR CodeLinkRiz = {1}
                                        DELETE HS_ChequeProps WHERE Code ={2}",
                                          item.CodeRiz, item.CodeRiz
                                         , dataCheque.GetFieldValue("ChequeCodeR", 0));
                    }
                    await DataAccess.ExecuteCommandAsync(connection, sqlCommand);
                }
            }

            // The accounting document code and AtfCode are read before the accounting data is
            // deleted, so the rebuilt document can reuse them.
            sqlCommand = string.Format(" SELECT CodeHs_Sanad FROM Trs_SanadS WITH (NOLOCK) WHERE Code={0}", TrsDocument.Code);
            long accDocumentCode = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong();

            sqlCommand = string.Format(" SELECT AtfCode FROM TblSanad WITH (NOLOCK) WHERE Code={0} AND SalMali={1}", accDocumentCode, TrsDocument.Salmali);
            long accAtfCode = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong();


            // The treasury document's code goes in the one-item list built at the start; on
            // failure the partial work is undone by the caller's transaction.
            returnValue = await DeleteTrsAccDocumentAsync(connection, trsCodeList, false, requesterSystem, beforeSql);
            if (returnValue.Result.Not()) return returnValue;



            // Reusing the captured code and AtfCode keeps the rebuilt accounting document under
            // its previous identity.
            accDocument.AtfCode = accAtfCode;
            accDocument.Code = accDocumentCode;
            returnValue = await UpdateTrsArticleAsync(connection, TrsDocument, accDocument, 1);
            if (returnValue.Result.Not())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsertTreasuryDocument.Message);
                return returnValue;
            }


            return returnValue;
        }


        /// <summary>
        /// Inserts a new treasury document, or re-creates an existing one. The transaction handling
        /// is the same as for the update entry point; the link is checked only after a successful
        /// service call.
        /// </summary>
        public static async Task<ResultModel> InsertTrsDocumentAsync(TrsDocument BaseSanad)
        {
            ResultModel returnValue = new ResultModel();

            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connection = GetConnection())
                {

                    await connection.OpenAsync();

                    returnValue = await InsertTrsDocumentServiceAsync(connection, BaseSanad, "Trs");

                    if (returnValue.Result)
                    {
                        await CheckTrsAccLinkAsync(connection, returnValue);
                    }
                }

                if (returnValue.Result)
                    transaction.Complete();


            }

            return returnValue;
        }

        /// <summary>
        /// Runs on the caller's connection and transaction. A document with a positive Code is
        /// deleted and inserted again rather than edited in place. BeforSqlExec is not used in this
        /// method.
        /// </summary>
        public static async Task<ResultModel> InsertTrsDocumentServiceAsync(SqlConnection connection, TrsDocument TrsDocument, String requesterSystem, String BeforSqlExec = "")
        {

            ResultModel returnValue = await CheckValidDataTrsDocumentAsync(connection, TrsDocument);

            if (returnValue.Result.Not()) return returnValue;

            // A new document keeps both values at -1 when they are handed to the accounting
            // insert.
            long accDocumentCode = -1;
            long accAtfCode = -1;

            string sqlCommand;

            // Captures the existing accounting code and AtfCode before
            // DeleteTrsDocumentServiceAsync removes the document.
            if (TrsDocument.Code > 0)
            {
                sqlCommand = string.Format(" SELECT CodeHs_Sanad FROM Trs_SanadS WITH  (NOLOCK) WHERE Code = {0}", TrsDocument.Code);
                accDocumentCode = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong();

                sqlCommand = string.Format(" SELECT AtfCode FROM TblSanad  WITH (NOLOCK)  WHERE code = {0} And Salmali = {1}", accDocumentCode, TrsDocument.Salmali);
                accAtfCode = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong();

                List<long> codetrs = new List<long>();
                codetrs.Add(TrsDocument.Code);
                returnValue = await DeleteTrsDocumentServiceAsync(connection, codetrs, false, requesterSystem);
                if (returnValue.Result.Not()) return returnValue;
            }

            HsDocument accDocument = new HsDocument();
            // Writes the treasury document and fills accDocument with the accounting data derived
            // from it.
            returnValue = await InsertTrsSanadServices2Async(connection, TrsDocument, accDocument);
            if (returnValue.Result.Not())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsertTreasuryDocument.Message);
                return returnValue;
            }


            accDocument.AtfCode = accAtfCode;
            accDocument.Code = accDocumentCode;
            returnValue = await AccountingServices.InsertDocumentServisecAsync(connection, accDocument);
            if (returnValue.Result.Not())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsertTreasuryDocument.Message);
                return returnValue;
            }


            // Only a re-created document is relinked here, using a parameterized command. For a
            // new document ReturnValue is left as the accounting insert set it.
            if (TrsDocument.Code > 0)
            {
                sqlCommand = @" 
                               UPDATE Trs_SanadS SET CodeHs_Sanad = @AccDocumentCode
                               WHERE Code = @TrsDocumentCode ";
                try
                {
                    await DataAccess.ExecuteCommandAsync(connection, sqlCommand, new
                    {
                        AccDocumentCode = accDocument.Code,
                        TrsDocumentCode = TrsDocument.Code,
                    });
                    returnValue.ReturnValue = TrsDocument.Code.ToString();
                }
                catch (Exception e)
                {
                    returnValue.Result = false;
                    returnValue.ErrorDescription.Add(e.Message);
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsertTreasuryDocument.Message);
                    return returnValue;
                }

            }

            return returnValue;
        }
    }
}
