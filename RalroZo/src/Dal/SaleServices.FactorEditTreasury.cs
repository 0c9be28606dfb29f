/*
 * Edits a saved sale or return invoice ("factor") and brings its lines, treasury document,
 * accounting document and stock checks back in step with the new data. All work runs on the
 * caller's SqlConnection. The main edit method first validates the invoice and rejects edits it
 * must refuse: the invoice is definitive, another invoice is based on its lines, or its POS
 * session is closed. Otherwise it reconciles the treasury document, deletes and re-saves the
 * invoice lines, merges the resulting accounting articles into one accounting document and links
 * everything back to the invoice. POS invoices take a shorter path that rebuilds payment rows
 * instead, and the delete wrapper runs a multi-delete inside its own TransactionScope.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// Any failing step returns its own ResultModel at once, so later steps never run. On
        /// success, Result is true, FinalMessage holds the treasury and invoice messages, and
        /// ReturnValue is the invoice code as text. An empty TrsRizSanad list means the invoice
        /// should end up with no treasury document.
        /// </summary>
        public static async Task<ResultModel> EditAnSanadServisecAsync2(SqlConnection connection, AnDocument Ansanad, List<TrsDocumentArtiklDto>  TrsRizSanad, List<PaymentPartDetailModel> paymentPartList, decimal RoundsanadValue)
        {
            // Validation in Update mode comes before any database read or write; a failed result
            // is returned unchanged.
            ResultModel returnValue = await ValidateFactorAsync(Ansanad, EnumManager.OperationMode.Update, connection);
            if (returnValue.Result.Not()) { return returnValue; }

            // One row per invoice code and fiscal year, with its type joined in. Fc.Code is read
            // only to test that the row exists.
            string sqlCommand = $@"
                SELECT CodeHsSanad 
                      ,Gatee
                      ,CodePosSystem
                      ,Ty.Name
                      ,Ty.CodeMoadel
                      ,Ty.StateMojodi
                      ,Fc.Code
                  FROM Factor Fc WITH(NOLOCK) 
                 INNER JOIN FactorTypes Ty ON Ty.Code = Fc.State 
                 WHERE Fc.Code = {Ansanad.Code} 
                   AND SalMali = {Ansanad.Salmali}
            ";

            var factorData = await DataAccess.GetTempDataSetAsync(connection, sqlCommand) as List<object>;
            // A missing row or a null code becomes -1, so any value at or below zero means no
            // invoice with this code exists in this fiscal year.
            var factorSerial = DataAccess.GetFieldValue(factorData, "Code", 0).ToLong(-1);
            if (factorSerial <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().IntendedFactorNotExist.Message);
                returnValue.Result = false;
                return returnValue;
            }

            var isCertain = DataAccess.GetFieldValue(factorData, "Gatee", 0).ToBool();
            var documentTypeName = DataAccess.GetFieldValue(factorData, "Name", 0).ToString();
            var PosSystemCode = DataAccess.GetFieldValue(factorData, "CodePosSystem", 0).ToLong(-1);
            var accDocumentCode = DataAccess.GetFieldValue(factorData, "CodeHsSanad", 0).ToLong(-1);
            var documentTypeParentCode = DataAccess.GetFieldValue(factorData, "CodeMoadel", 0).ToLong(-1);
            var isEffectInventory = DataAccess.GetFieldValue(factorData, "StateMojodi", 0).ToBool();
            // This stays -1 unless the invoice is a sale return. The value is passed to
            // SaveInverseFactorAsync, which re-saves the paired inverse factor under this serial.
            var inverseFactorSerial = -1L;

            // A definitive (Gatee) invoice can be neither edited nor deleted. The message is
            // formatted with the type name and the invoice code.
            if (isCertain)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_SerialNumber_IsDefinitive_EditDeleteImpossible.Message, documentTypeName, Ansanad.Code));
                return returnValue;
            }

            #region Returned Invoice
            // A sale return has an inverse factor whose lines point to this invoice's lines
            // through CodeRizMabna. The join walks from this invoice's lines to those lines and
            // then to their invoice. Only the first row is used.
            if (documentTypeParentCode == (long)EnumManager.DocumentTypeParentCode.ReturnSale)
            {
                sqlCommand = $@" 
                    SELECT DISTINCT RzIn.Factor_No
                          ,Fc.Gatee
                          ,Ty.Name
                      FROM RizFactor RzIn WITH(NOLOCK) 
                     INNER JOIN RizFactor Rzout WITH(NOLOCK) ON Rzin.CodeRizMabna = Rzout.Code 
                     INNER JOIN Factor Fc ON Fc.Code = RzIn.Factor_No and Fc.SalMali = RzIn.SalMali
                     INNER JOIN FactorTypes Ty ON Ty.Code = Fc.State
                     WHERE Rzout.SalMali = {Ansanad.Salmali}
                       AND Rzout.Factor_No = {Ansanad.Code}
                ";

                var inverseFactorData = await DataAccess.GetTempDataSetAsync(connection, sqlCommand) as List<object>;
                var isCertainInverseFactor = DataAccess.GetFieldValue(inverseFactorData, "Gatee", 0).ToBool();
                var documentTypeNameInverseFactor = DataAccess.GetFieldValue(inverseFactorData, "Name", 0).ToString();
                inverseFactorSerial = DataAccess.GetFieldValue(inverseFactorData, "Factor_No", 0).ToLong(-1);
                // A definitive inverse factor blocks the edit in the same way as a definitive
                // invoice. The message names the inverse factor's own type and serial.
                if (isCertainInverseFactor)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_SerialNumber_IsDefinitive_EditDeleteImpossible.Message, documentTypeNameInverseFactor, inverseFactorSerial));
                    return returnValue;
                }

                // The inverse factor's lines are removed before the base-of check below. That
                // check uses the same CodeRizMabna link, so without this delete the return's own
                // inverse factor would count as an invoice built on this one and block every
                // return edit.
                sqlCommand = $@"
                    DELETE RizFactor 
                     WHERE SalMali = {Ansanad.Salmali} 
                       AND Factor_No = {inverseFactorSerial} 
                ";

                await DataAccess.ExecuteCommandAsync(connection, sqlCommand);
            }
            #endregion
            #region failure to delete due to its parent invoice in which the cash register is checked
            // Finds every invoice with a line whose CodeRizMabna points at one of this invoice's
            // lines. If any exist, editing is refused and their numbers are joined into the
            // message, for example "120,134".
            sqlCommand = $@"
                SELECT DISTINCT Factor_No 
                  FROM RizFactor 
                 WHERE CodeRizMabna IN (
                                        SELECT Code 
                                          FROM RizFactor 
                                         WHERE Factor_No = {Ansanad.Code} 
                                           AND SalMali = {Ansanad.Salmali}
                                       )
            ";

            var referencedFactor = await DataAccess.GetTempDataSetAsync<long>(connection, sqlCommand);

            if (referencedFactor.Count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_SerialFactore_BaseOfSerialFactore_EditDeleteImpossible.Message, Ansanad.Code, string.Join(",", referencedFactor)));
                return returnValue;
            }

            /*if the invoice is Pos*/
            if (PosSystemCode > 0)
            {
                // A POS invoice can be edited only while its POS session is open. A closed session
                // returns an error that carries the session code.
                sqlCommand = $@"
                    SELECT IsClosed
                      FROM Sl_PosSystemOpenClose
                     WHERE Code = {PosSystemCode}
                       AND SalMali = {Ansanad.Salmali}
                ";


                var isClosed = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToBool();

                if (isClosed)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().PosSystemClosedCantEdit.Message, PosSystemCode));
                    return returnValue;
                }
                // The POS path skips treasury and accounting reconciliation completely. For a
                // return, the inverse factor is re-saved with an empty accounting article list,
                // and that result is returned.
                returnValue = await UpdatePosFactorAsync(connection, Ansanad, TrsRizSanad, RoundsanadValue);
                if (returnValue.Result && documentTypeParentCode == (long)EnumManager.DocumentTypeParentCode.ReturnSale)
                    returnValue = await SaveInverseFactorAsync(connection, Ansanad, inverseFactorSerial, RoundsanadValue, new List<HsArtikle>(), returnValue);
                return returnValue;
            }
            #endregion

            #region Create treasury and accounting documents in case of their absence and update otherwise and create validity in edit mode
            // Reads the AtfCode of the invoice's current accounting document. It is copied onto
            // the rebuilt accounting document before that document is inserted.
            sqlCommand = $@"
                SELECT AtfCode 
                  FROM TblSanad WITH(NOLOCK) 
                 WHERE Code = {accDocumentCode} 
                   AND Salmali = {Ansanad.Salmali}
            ";

            var atfCode = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong(-1);

            // The treasury document is found through the Factor_TasvehTrs link row; -1 means the
            // invoice has none.
            sqlCommand = $@"
                SELECT Id_SanadTrs 
                  FROM Factor_TasvehTrs WITH(NOLOCK) 
                 WHERE Factor_No = {Ansanad.Code} 
                   AND Factor_Salmali = {Ansanad.Salmali}
            ";

            var codeTrsSanad = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong(-1);


            // The treasury document's CodeAtfSanad is carried in TrsSanad and is what the treasury
            // success messages below print.
            sqlCommand = "SELECT CodeAtfSanad FROM Trs_SanadS WHERE code = " + codeTrsSanad.NullIf();
            var codeAtfSanad = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong(-1);

            // TrsSanad takes the caller's treasury lines. accDocument starts empty and is passed
            // to the treasury service calls; afterwards its Artikle list gets tafsils and then
            // receives the invoice's own articles.
            TrsDocument TrsSanad = new TrsDocument() { Salmali = Ansanad.Salmali, Code = codeTrsSanad, CodeAtfSanad = codeAtfSanad, DocDate = Ansanad.Date, TrsDetail = TrsRizSanad };
            HsDocument accDocument = new HsDocument();
            // From here on, sqlCommand collects statements that are not run in this method. They
            // include removing the old treasury link and clearing Factor.CodeHsSanad, and the text
            // is passed to the treasury or accounting service calls below as an extra command.
            if (codeTrsSanad > 0)
            {
                sqlCommand = $@"
                    DELETE Factor_TasvehTrs 
                     WHERE Factor_No = {Ansanad.Code}  
                       AND Factor_Salmali = {Ansanad.Salmali} 
                ";
            }

            if (accDocumentCode > 0)
            {
                sqlCommand += $@"
                    UPDATE Factor 
                       SET CodeHsSanad = NULL 
                     WHERE SalMali = {Ansanad.Salmali} 
                       AND Code = {Ansanad.Code}
                ";
            }
            // Four cases follow, chosen by whether treasury lines were given and whether a
            // treasury document exists. Lines but no document: insert a treasury document, then
            // delete the old accounting document, because a new one is built later. Lines and a
            // document: update it. No lines but a document: delete it. Neither, but an accounting
            // document exists: delete that accounting document. With neither and no accounting
            // document, nothing is done here.
            if (TrsRizSanad.Count > 0 && codeTrsSanad <= 0)
            {
                returnValue = await TrsServices.InsertTrsSanadServices2Async(connection, TrsSanad, accDocument, "Anbar");

                if (returnValue.Result.Not()) { return returnValue; }

                if (accDocumentCode > 0)
                {
                    returnValue = await AccountingServices.DeleteDocumentServicesAsync(connection, new List<string>() { accDocumentCode.ToString() }, Ansanad.Salmali, false, true, sqlCommand, "Anbar");
                    if (returnValue.Result.Not()) { return returnValue; }
                }

                returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_TreasuryDocumentNumber_RegisterSuccessfully, TrsSanad.CodeAtfSanad));
            }
            else if (TrsRizSanad.Count > 0 && codeTrsSanad > 0)/*edit*/
            {
                returnValue = await TrsServices.UpdateTrsDocumentServiceAsync(connection, TrsSanad, accDocument, "Anbar", sqlCommand);
                if (returnValue.Result.Not()) { return returnValue; }

                returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_TreasuryDocumentNumber_EditSuccessfully, TrsSanad.CodeAtfSanad));
            }
            else if (TrsRizSanad.Count <= 0 && codeTrsSanad > 0)/*delete*/
            {
                returnValue = await TrsServices.DeleteTrsDocumentServiceAsync(connection, new List<long>() { codeTrsSanad }, true, "Anbar", null, false, sqlCommand);
                if (returnValue.Result.Not()) { return returnValue; }
            }
            else if (TrsRizSanad.Count <= 0 && codeTrsSanad <= 0 && accDocumentCode > 0)/*if the treasury document does not exist and the accounting document is only available*/
            {
                returnValue = await AccountingServices.DeleteDocumentServicesAsync(connection,
                    new List<string>() { accDocumentCode.ToString() },
                    Ansanad.Salmali,
                    false,
                    true, sqlCommand, "Anbar"
                   );
                if (returnValue.Result.Not()) { return returnValue; }
            }
            #endregion

            // Loads the related entities so their tafsil information can be attached to articles.
            // The loaded SanadType.ParentCode is also used below.
            await Ansanad.SanadType.SetChildAsync(connection);
            await Ansanad.Customer.SetChildAsync(connection);
            await Ansanad.SlCenter.SetChildAsync(connection);
            await Ansanad.Customer2.SetChildAsync(connection);
            await Ansanad.Vaseteh.SetChildAsync(connection);
            await Ansanad.Anbar.SetChildAsync(connection);
            await Ansanad.AnbarMoghabel.SetChildAsync(connection);
            // Each accounting article produced by the treasury step gets the tafsils of Customer,
            // Customer2, Anbar, SlCenter and Vaseteh. ReferenceTbl marks the article as coming
            // from Trs_Rizsanad.
            foreach (HsArtikle item in accDocument.Artikle)
            {
                item.Tafsils.Add(Ansanad.Customer.TafsilInfo);
                item.Tafsils.Add(Ansanad.Customer2.TafsilInfo);
                item.Tafsils.Add(Ansanad.Anbar.Tafsil);
                item.Tafsils.Add(Ansanad.SlCenter.Tafsil);
                item.Tafsils.Add(Ansanad.Vaseteh.TafsilInfo);
                item.ReferenceTbl = "Trs_Rizsanad";
            }
            await AccountingServices.SetSanadDetailSTafsillevelAsync(connection, accDocument.Artikle);

            // The invoice's own lines are deleted so AnFactorSaveServicesAsync can insert them
            // again from Ansanad.Details.
            sqlCommand = $@"
                DELETE RizFactor WHERE SalMali = {Ansanad.Salmali}  AND Factor_No = {Ansanad.Code} 
            ";

            await DataAccess.ExecuteCommandAsync(connection, sqlCommand);

            // This list starts empty and is passed to the save calls to collect the invoice's
            // accounting articles. The articles are then enriched and merged into accDocument.
            List<HsArtikle> factorAccArticle = new List<HsArtikle>() { };

            returnValue = await AnFactorSaveServicesAsync(connection, Ansanad, null, RoundsanadValue, factorAccArticle, true, paymentPartList);

            if (returnValue.Result.Not()) { return returnValue; }

            // The inverse factor is saved with the same factorAccArticle list, so its articles
            // join the same accounting document.
            if (Ansanad.SanadType.ParentCode == (long)EnumManager.DocumentTypeParentCode.ReturnSale)
            {
                returnValue = await SaveInverseFactorAsync(connection, Ansanad, inverseFactorSerial, RoundsanadValue, factorAccArticle, returnValue);
                if (returnValue.Result.Not()) { return returnValue; }
            }

            // Every invoice article gets the tafsil of each cash or bank item in the treasury
            // lines, but only where both the item code and its tafsil code are positive. For
            // example, one cash line and one bank line add two tafsils to each article.
            factorAccArticle.ForEach(item =>
            {
                TrsSanad.TrsDetail.ForEach(trsItem =>
                {
                    if (trsItem.CashInfo.Code > 0 && trsItem.CashInfo.Tafsil.Code > 0) item.Tafsils.Add(trsItem.CashInfo.Tafsil);
                    if (trsItem.Bakninfo.Code > 0 && trsItem.Bakninfo.Tafsil.Code > 0) item.Tafsils.Add(trsItem.Bakninfo.Tafsil);
                });

                item.ReferenceTbl = "RizFactor";
            });

            await AccountingServices.SetSanadDetailSTafsillevelAsync(connection, factorAccArticle);
            accDocument.Artikle.AddRange(factorAccArticle);

            // The text is reset here. The statements built from now on are run together once,
            // inside the try block below.
            sqlCommand = "";

            // The sale system's HasAccDocument flag decides whether any accounting document is
            // built. When it is false, neither the Factor nor the Trs_SanadS accounting link is
            // written.
            bool hasAccDocument = (await DataAccess.GetSqlResultAsync(connection, $@"SELECT HasAccDocument FROM SaleSystem WHERE Code = {Ansanad.SaleSystemCode}")).ToBool();

            if (hasAccDocument)

                if (accDocument.Artikle.Count > 0)
                {
                    // Articles are ordered by Bastankar, then by Moain code, before insertion. The
                    // document reuses the old accounting code and AtfCode read earlier.
                    accDocument.Artikle = accDocument.Artikle.OrderBy(x => x.Bastankar).ThenBy(x => x.Moain.Code).ToList();
                    accDocument.Code = accDocumentCode;
                    accDocument.AtfCode = atfCode;
                    // The fiscal year comes from the login's current year, not from
                    // Ansanad.Salmali.
                    accDocument.SalMali = ConstManager.LoginInfo.CurrentYear;
                    accDocument.SystemSanad = "Anbar";
                    accDocument.SaderKonandeh = ConstManager.LoginInfo.UserName;
                    accDocument.CodeSanadType = 1;
                    accDocument.Doc_DateM = Ansanad.Date.Date;
                    accDocument.Summery = TextManager.GetInstance().IssuedFromBuySellAndWarehouseSystem;
                    // A branch code that is missing, not numeric or not positive is stored as -1.
                    accDocument.CodeOwnerShobeh = ConstManager.LoginInfo.BranchCode.ToLong(-1) <= 0 ? -1 : ConstManager.LoginInfo.BranchCode.ToLong(-1);

                    returnValue = await AccountingServices.InsertDocumentServisecAsync(connection, accDocument);
                    if (returnValue.Result.Not()) return returnValue;

                    // Links the invoice to the code held in accDocument.Code after the insert call
                    // returns.
                    sqlCommand = $@"
                        UPDATE Factor 
                           SET CodeHsSanad = {accDocument.Code} 
                         WHERE Code = {Ansanad.Code} 
                           AND salMali = {Ansanad.Salmali}
                    ";

                    // The treasury document is linked to the same accounting document only when it
                    // has a code and at least one line.
                    if (TrsSanad.Code > 0 && TrsSanad.TrsDetail.Count > 0)
                    {
                        sqlCommand += $@"
                            UPDATE Trs_SanadS 
                               SET CodeHs_Sanad = {accDocument.Code} 
                             WHERE Code = {TrsSanad.Code}
                        ";
                    }
                }

            // Re-creates the invoice-to-treasury link row. The DELETE for any earlier link row was
            // part of the text passed to the treasury services above.
            if (TrsSanad.Code > 0 && TrsSanad.TrsDetail.Count > 0)
            {
                sqlCommand += $@" 
                    INSERT INTO Factor_TasvehTrs
                               (Factor_No
                               ,Factor_Salmali
                               ,Id_SanadTrs) 
                         VALUES
                               ({Ansanad.Code}
                               ,{Ansanad.Salmali}
                               ,{TrsSanad.Code})
                    ";
            }

            // Any exception, from the batch or from the stock check, becomes a generic error. The
            // exception text goes into ErrorDescription.
            try
            {
                if (sqlCommand.IsNotEmpty()) await DataAccess.ExecuteCommandAsync(connection, sqlCommand);
                // The stock check runs only for invoice types that affect inventory. Service items
                // are left out, and each remaining product is checked with its unit and serial
                // number in the invoice's warehouse. CheckRemainedInCardexAsync reports problems
                // through returnValue.
                if (isEffectInventory)
                {
                    List<SaleArticleProduct> productList = new List<SaleArticleProduct>();
                    var tempProductList = Ansanad.Details.Where(x => x.Product.IsServices.Not()).ToList();

                    foreach (var item in tempProductList)
                    {
                        productList.Add(new SaleArticleProduct
                        {
                            ProductId = item.Product.Id,
                            UnitCode = item.Unit.Code,
                            ProductName = item.Product.Name,
                            ProductSerialNumber = item.ProductSerialNumber
                        });
                    }
                    await CheckRemainedInCardexAsync(productList, Ansanad.Anbar.Code, Ansanad.Salmali, returnValue, connection);

                    if (returnValue.Result.Not()) return returnValue;

                }
            }
            catch (Exception ex)
            {
                returnValue.Result = false;
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorPerformingOperation.Message);
                return returnValue;
            }
            // Result is recomputed from ErrorMessage. Any message added along the way makes the
            // edit fail, even if the last call succeeded.
            returnValue.Result = returnValue.ErrorMessage.Count == 0;

            if (returnValue.Result)
            {
                returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Factor_WithNumber_EditSuccessfully, documentTypeName, Ansanad.Id));
                returnValue.ReturnValue = Ansanad.Code.ToString();
            }

            return returnValue;
        }

        /// <summary>
        /// Saves the inverse factor of a return invoice again, from the invoice's own lines, under the serial
        /// it had; on success its message is added to returnValue.
        /// </summary>
        private static async Task<ResultModel> SaveInverseFactorAsync(SqlConnection connection, AnDocument Ansanad, long inverseFactorSerial, decimal RoundsanadValue, List<HsArtikle> factorAccArticle, ResultModel returnValue)
        {
            AnDocument anDocumentinverse = new AnDocument();
            // The inverse factor's type code comes from the public key value
            // AnbarSanadMoadelEnteghalAnbar. -1 is used if no value is found.
            long documentTypeInverseCode = (await DataAccess.GetSqlResultAsync(connection, $@"SELECT C = dbo.Fn_Gn_GetKeyValue(N'AnbarSanadMoadelEnteghalAnbar',N'Public')")).ToLong(-1);
            // The inverse starts as a mapped copy of the return invoice. Its code, type, date,
            // warehouses and lines are then replaced.
            anDocumentinverse = Ansanad.MappingModel<AnDocument>();
            anDocumentinverse.Code = inverseFactorSerial;
            anDocumentinverse.SanadType.Code = documentTypeInverseCode;
            await anDocumentinverse.SanadType.SetChildAsync(connection);
            // The inverse is timestamped ten seconds after the return invoice, for example
            // 10:00:00 becomes 10:00:10.
            anDocumentinverse.Date = anDocumentinverse.Date.AddSeconds(10);
            // The warehouses are swapped: the return's counter warehouse becomes the inverse's
            // main warehouse, and the counter warehouse is cleared to -1.
            anDocumentinverse.Anbar.Code = anDocumentinverse.AnbarMoghabel.Code;
            await anDocumentinverse.Anbar.SetChildAsync(connection);
            anDocumentinverse.AnbarMoghabel.Code = -1;
            // The lines are read back from the database for the return invoice just saved, then
            // mapped into inverse details with the flag set to true.
            var mainArticleList = await GetArticleListAsync(Ansanad.Code, Ansanad.Salmali, connection);
            anDocumentinverse.Details = MappingFactorArticleList(mainArticleList, true);
            var anInverseReturnValue = await AnFactorSaveServicesAsync(connection, anDocumentinverse, null, RoundsanadValue, factorAccArticle, true);
            // On failure the inverse save's own result is returned, and the messages already
            // gathered in returnValue are dropped.
            if (anInverseReturnValue.Result.Not()) { return anInverseReturnValue; }

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Factor_WithNumber_EditSuccessfully, anDocumentinverse.SanadType.Name, anDocumentinverse.Id));
            return returnValue;
        }

        /// <summary>
        /// Deletes the POS invoice's lines and payment rows, rebuilds the Sl_PayInfo rows from
        /// trsDetail in one parameterized batch, then re-saves the invoice lines. Any exception
        /// turns into a failed result instead of being thrown.
        /// </summary>
        public static async Task<ResultModel> UpdatePosFactorAsync(SqlConnection connection, AnDocument Ansanad, List<TrsDocumentArtiklDto> trsDetail, decimal RoundsanadValue)
        {
            ResultModel returnValue = new ResultModel();
            string sqlcommand = $@" 
                DELETE FROM RizFactor 
                      WHERE SalMali = {Ansanad.Salmali} 
                        AND Factor_No = {Ansanad.Code}                 
                DELETE FROM Sl_PayInfo 
                      WHERE CodeSanad = {Ansanad.Code} 
                        AND SalMali = {Ansanad.Salmali}
            ";

            var payInfoParameters = new List<SqlParameter>();
            var payInfoIndex = 0;
            // Each payment gets its own numbered parameters, such as @CodeTracking1 and @Summery1
            // for the first item. Empty tracking codes and descriptions are stored as DBNull.
            foreach (var item in trsDetail)
            {
                payInfoIndex++;
                var codeTrackingParameter = "@CodeTracking" + payInfoIndex;
                var summeryParameter = "@Summery" + payInfoIndex;
                payInfoParameters.Add(new SqlParameter(codeTrackingParameter, SqlDbType.NVarChar) { Value = string.IsNullOrEmpty(item.CodeTracking) ? (object)DBNull.Value : item.CodeTracking });
                payInfoParameters.Add(new SqlParameter(summeryParameter, SqlDbType.NVarChar) { Value = string.IsNullOrEmpty(item.Summery) ? (object)DBNull.Value : item.Summery });
                string trsName = "";
                // The payment type comes from Trs_Type. Debt, cash receipt and received cheque get
                // their own names, and every other code, including an unrecognised one, is
                // labelled CardReader.
                var paymentCode = GetPaymentType(item.Trs_Type.ToLong(-1)).ToInt(-1);
                if (paymentCode == (byte)EnumManager.PaymentType.Debt) trsName = TextManager.GetInstance().Debt;
                else
                    trsName =
                         paymentCode == (byte)EnumManager.PaymentType.ReceiveCash ? TextManager.GetInstance().ReceiveCash :
                        paymentCode == (byte)EnumManager.PaymentType.ReceivedCheck ? TextManager.GetInstance().ReceivedCheck :
                        TextManager.GetInstance().CardReader;

                // Each insert computes its Code as MAX(code)+1 when it runs. The statements run in
                // order within the batch, so each sees the rows inserted before it; with a maximum
                // of 40, two payments get 41 and 42. All rows share @RegDate.
                sqlcommand += $@"  
                    INSERT INTO Sl_PayInfo 
                               (Code
                               ,CodeSanad
                               ,SalMali
                               ,CodeNoeePardakht
                               ,NoePardakht
                               ,RegDateM
                               ,CodeBank
                               ,TrackingDate
                               ,Mablagh
                               ,CodePeigiri
                               ,Tozihat)  
                         VALUES 
                               ((Select ISNULL(MAX(code),0)+1 FROM Sl_PayInfo)
                               ,{Ansanad.Code.NullIf()}
                               ,{Ansanad.Salmali.NullIf()}
                               ,{paymentCode}
                               ,{trsName.QuotedNullIf()}
                               ,@RegDate
                               ,{item.Bakninfo.Code.NullIf()}
                               ,{(item.DateTracking.IsEmpty() ? "NULL" : item.DateTracking.GetSystemDate())}
                               ,{item.Mablagh}
                               ,{codeTrackingParameter}
                               ,{summeryParameter})
                ";
            }

            try
            {
                using (var command = new SqlCommand(sqlcommand, connection))
                {
                    command.Parameters.AddWithValue("@RegDate", DateTime.Now);
                    command.Parameters.AddRange(payInfoParameters.ToArray());
                    await command.ExecuteNonQueryAsync();
                }

                // The related entities are loaded before AnFactorSaveServicesAsync re-inserts the
                // lines deleted by the batch.
                await Ansanad.Customer.SetChildAsync(connection);
                await Ansanad.SlCenter.SetChildAsync(connection);
                await Ansanad.Customer2.SetChildAsync(connection);
                await Ansanad.Vaseteh.SetChildAsync(connection);
                await Ansanad.Anbar.SetChildAsync(connection);
                await Ansanad.AnbarMoghabel.SetChildAsync(connection);
                await Ansanad.SanadType.SetChildAsync(connection);

                List<HsArtikle> accArticleList = new List<HsArtikle>();
                returnValue = await AnFactorSaveServicesAsync(connection, Ansanad, null, RoundsanadValue, accArticleList, true);
                if (returnValue.Result.Not()) { return returnValue; }

                returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Factor_WithNumber_EditSuccessfully, Ansanad.SanadType.Name, Ansanad.Id));
                returnValue.ReturnValue = Ansanad.Code.ToString();
            }
            catch (Exception ex)
            {
                returnValue.Result = false;
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorPerformingOperation.Message);
            }

            return returnValue;
        }
        #region delete Factor
        /// <summary>
        /// Opens its own connection inside a TransactionScope with a one-hour timeout. Async flow
        /// is enabled so the ambient transaction follows the awaits. Complete is called only when
        /// the delete succeeds; otherwise disposing the scope rolls the work back.
        /// </summary>
        public static async Task<ResultModel> DoDeleteAnSanadAsync(List<long> CodeAnsanads, string BeforSqlExec)
        {
            ResultModel returnValue = new ResultModel();
            using (var transaction = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Required,
                       new System.TimeSpan(1, 0, 0), System.Transactions.TransactionScopeAsyncFlowOption.Enabled))
            {
                using (var connection = GetConnection())
                {
                    await connection.OpenAsync();
                    returnValue = await DoDeleteAnSanadMultiAsync(connection, CodeAnsanads, BeforSqlExec);
                }
                if (returnValue.Result) transaction.Complete();
            }

            return returnValue;
        }

        #endregion
    }
}
