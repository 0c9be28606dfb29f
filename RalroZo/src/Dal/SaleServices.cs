/*
 * Saves a sales or warehouse document (a Factor row) together with an optional treasury document
 * and an accounting document. All of it runs on one open SQL connection inside one ambient
 * transaction. DoInsertAnSanadAsync owns the transaction and the connection and hands them to
 * InsertAnSanadServisecAsync. That method validates, loads related entities, writes the treasury
 * lines, and calls AnFactorSaveServicesAsync to write the Factor row and collect its accounting
 * articles. For warehouse transfers it also saves a mirrored incoming document, then posts one
 * accounting document and writes the link rows. Errors come back through ResultModel with an early
 * return, so a failure leaves the transaction uncompleted and every write made through it is
 * rolled back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utils;
using RalroZo.Models;
using RalroZo.Utils;
using static RalroZo.Utils.ConstManager;
using System.Data.Common;
using System.Threading.Tasks;
using System.Transactions;
using System.Data.SqlClient;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// Entry point: the scope uses a one-hour timeout and
        /// TransactionScopeAsyncFlowOption.Enabled so the ambient transaction follows the awaits.
        /// The connection is opened inside the scope, so it enlists and every nested write joins
        /// the same transaction.
        /// </summary>
        public static async Task<ResultModel> DoInsertAnSanadAsync(AnDocument Ansanad, List<TrsDocumentArtiklDto> trsRizSanad, List<PaymentPartDetailModel> paymentPartList, bool? IsAllowZeroPrice, decimal RoundsanadValue)
        {
            ResultModel returnValue = new ResultModel();
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, new System.TimeSpan(1, 0, 0), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connection = GetConnection())
                {
                    await connection.OpenAsync();
                    returnValue = await InsertAnSanadServisecAsync(connection, Ansanad, trsRizSanad, paymentPartList, IsAllowZeroPrice, RoundsanadValue);
                }
                // Complete is reached only when the whole chain reports success; any false Result,
                // even after rows were written, disposes the scope uncommitted and rolls
                // everything back.
                if (returnValue.Result)
                    transaction.Complete();
            }
            return returnValue;
        }
        /// <summary>
        /// Expects an already open connection so the caller decides the transaction; callers
        /// outside DoInsertAnSanadAsync must supply their own scope to get rollback on failure.
        /// </summary>
        public static async Task<ResultModel> InsertAnSanadServisecAsync(SqlConnection connection, AnDocument Ansanad, List<TrsDocumentArtiklDto> TrsRizSanad, List<PaymentPartDetailModel> paymentPartList, bool? IsAllowZeroPrice, decimal RoundsanadValue = 0)
        {

            ResultModel returnValue = await ValidateFactorAsync(Ansanad, EnumManager.OperationMode.Insert, connection);
            if (returnValue.Result.Not())
                return returnValue;
            // Loading the document type first matters: CustomerMoain, ParentCode, StateInOut and
            // CanSubmitDocument read below come from this call.
            await Ansanad.SanadType.SetChildAsync(connection);

            // When SaveTedadi is false the document type must carry a CustomerMoain code above
            // zero, otherwise an error naming the type is returned before anything is written.
            if (Ansanad.SaveTedadi.Not())
            {
                if (Ansanad.SanadType.CustomerMoain.Code <= 0)
                {
                    returnValue.ErrorMessage.Add(
                    string.Format(ErrorManager.GetInstance().Format_ForDocumentType_CustomerMoainCodeNotEntered_PleaseEnterCustomerMoainInSetting.Message
                            , Ansanad.SanadType.Name));
                    returnValue.Result = false;
                    return returnValue;
                }
            }

            // These related entities supply the Tafsil values attached to every accounting article
            // further down.
            await Ansanad.Customer.SetChildAsync(connection);
            await Ansanad.SlCenter.SetChildAsync(connection);
            await Ansanad.Customer2.SetChildAsync(connection);
            await Ansanad.Vaseteh.SetChildAsync(connection);
            await Ansanad.Anbar.SetChildAsync(connection);
            await Ansanad.AnbarMoghabel.SetChildAsync(connection);

            TrsDocument TrsSanad = new TrsDocument();
            TrsSanad.Salmali = Ansanad.Salmali;
            TrsSanad.DocDate = Ansanad.Date;
            TrsSanad.TrsDetail = TrsRizSanad;
            // Treasury validation is skipped for SaveTedadi documents, for the PreInvoice parent
            // type and when no treasury lines were passed.
            if (Ansanad.SaveTedadi.Not() && Ansanad.SanadType.ParentCode != EnumManager.DocumentTypeParentCode.PreInvoice.ToInt(-1) && TrsSanad.TrsDetail.Count > 0)
            {
                returnValue = await TrsServices.CheckValidDataTrsDocumentAsync(connection, TrsSanad);
                if (returnValue.Result.Not())
                    return returnValue;
            }

            HsDocument AnHsdocumend = new HsDocument();
            // A treasury document is written only if at least one line has a positive Mablagh;
            // e.g. two lines of 0 skip it, TrsSanad.Code stays unset and no treasury link rows are
            // produced later.
            if (TrsSanad.TrsDetail.Any(x => x.Mablagh > 0M))
            {
                returnValue = await TrsServices.InsertTrsSanadServices2Async(connection, TrsSanad, AnHsdocumend, "Anbar");
                if (returnValue.Result.Not())
                    return returnValue;
                returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_TreasuryDocumentNumber_RegisterSuccessfully, TrsSanad.CodeAtfSanad));
                List<HsArtikle> trsArtikcles = new List<HsArtikle>();
                trsArtikcles = AnHsdocumend.Artikle;
                // Each treasury article gets five Tafsil entries in this order: customer, second
                // customer, warehouse, sale center, Vaseteh; their levels are then resolved in one
                // call.
                foreach (HsArtikle item in trsArtikcles)
                {
                    item.Tafsils.Add(Ansanad.Customer.TafsilInfo);
                    item.Tafsils.Add(Ansanad.Customer2.TafsilInfo);
                    item.Tafsils.Add(Ansanad.Anbar.Tafsil);
                    item.Tafsils.Add(Ansanad.SlCenter.Tafsil);
                    item.Tafsils.Add(Ansanad.Vaseteh.TafsilInfo);
                }
                await AccountingServices.SetSanadDetailSTafsillevelAsync(connection, trsArtikcles);
                AnHsdocumend.Artikle = trsArtikcles;
            }

            List<HsArtikle> accArticleList = new List<HsArtikle>();
            // Writes the Factor row and fills accArticleList with its accounting articles; on
            // failure that result is returned as is, dropping the treasury success message
            // gathered so far.
            ResultModel anReturnValue = await AnFactorSaveServicesAsync(connection, Ansanad, IsAllowZeroPrice, RoundsanadValue, accArticleList, paymentPartList: paymentPartList);
            if (anReturnValue.Result.Not())
                return anReturnValue;

            // Parent code 14 is a transfer between warehouses: a second, mirrored document is
            // saved so the counter warehouse receives what this one issued.
            if (Ansanad.SanadType.ParentCode == 14) // حواله توزیع بین انبار
            {
                AnDocument anDocumentInverse = new AnDocument();
                // The mirrored document's type code comes from the public key-value setting; -1 if
                // it cannot be converted.
                long documentTypeInverseCode = (await DataAccess.GetSqlResultAsync(connection, "SELECT C = dbo.Fn_Gn_GetKeyValue(N'AnbarSanadMoadelEnteghalAnbar',N'Public')")).ToLong(-1);
                // The copy gets Code -1 to be inserted as new and a date 10 seconds later so it
                // follows the original. Its warehouse becomes the original counter warehouse and
                // its counter warehouse is cleared.
                anDocumentInverse = TeamTools.MappingModel<AnDocument>(Ansanad);
                anDocumentInverse.SanadType.Code = documentTypeInverseCode;
                await anDocumentInverse.SanadType.SetChildAsync(connection);
                anDocumentInverse.Code = -1;
                anDocumentInverse.Date = anDocumentInverse.Date.AddSeconds(10);
                anDocumentInverse.Anbar.Code = anDocumentInverse.AnbarMoghabel.Code;
                await anDocumentInverse.Anbar.SetChildAsync(connection);
                anDocumentInverse.AnbarMoghabel.Code = -1;
                // Articles are reread from the just-saved original, by its Code and year, rather
                // than taken from the input. The same accArticleList is passed so both documents'
                // articles end up in one accounting document; no payment parts are used for the
                // copy.
                List<SaleArticleViewModel> mainArticleViewList = await GetArticleListAsync(Ansanad.Code, Ansanad.Salmali, connection, false);
                anDocumentInverse.Details = MappingFactorArticleList(mainArticleViewList, true);
                ResultModel anInverseReturnValue = await AnFactorSaveServicesAsync(connection, anDocumentInverse, IsAllowZeroPrice, RoundsanadValue, accArticleList, paymentPartList: null);
                if (anInverseReturnValue.Result.Not())
                    return anInverseReturnValue;
                returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Document_WithNumber_InsertSuccessfully, anDocumentInverse.SanadType.Name, anDocumentInverse.Id));
            }
            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Document_WithNumber_InsertSuccessfully, Ansanad.SanadType.Name, Ansanad.Id));

            // Every accounting article also receives the cash and bank Tafsil of each treasury
            // line whose codes are positive; e.g. two treasury lines each with a cash account add
            // two Tafsil entries to every article.
            accArticleList.ForEach(Item =>
            {
                TrsSanad.TrsDetail.ForEach(ItemTrs =>
                {
                    if (ItemTrs.CashInfo.Code > 0 && ItemTrs.CashInfo.Tafsil.Code > 0)
                        Item.Tafsils.Add(ItemTrs.CashInfo.Tafsil);
                    if (ItemTrs.Bakninfo.Code > 0 && ItemTrs.Bakninfo.Tafsil.Code > 0)
                        Item.Tafsils.Add(ItemTrs.Bakninfo.Tafsil);
                });
                Item.ReferenceTbl = "RizFactor";
            }
            );
            await AccountingServices.SetSanadDetailSTafsillevelAsync(connection, accArticleList);
            AnHsdocumend.Artikle.AddRange(accArticleList);
            string sqlCommand = "";
            // The sale system's HasAccDocument flag decides whether an accounting document is
            // posted and linked; treasury link rows below are written either way.
            bool hasAccDocument = (await DataAccess.GetSqlResultAsync(connection, "SELECT HasAccDocument FROM SaleSystem WHERE Code = @SaleSystemCode", new { SaleSystemCode = Ansanad.SaleSystemCode })).ToBool();
            if (hasAccDocument)
            {
                // حواله سند ای سند خالی نداشته باشد
                if (AnHsdocumend.Artikle.Count > 0)
                {
                    // Articles are ordered by Bastankar, then by Moain code, before the header is
                    // filled. The header takes Code -1 for a new row, the login year and user, and
                    // the branch code or -1 when it is missing or not positive.
                    AnHsdocumend.Artikle = AnHsdocumend.Artikle.OrderBy(x => x.Bastankar).ThenBy(x => x.Moain.Code).ToList();
                    AnHsdocumend.Code = -1;
                    AnHsdocumend.AtfCode = -1;
                    AnHsdocumend.SalMali = ConstManager.LoginInfo.CurrentYear;
                    AnHsdocumend.SystemSanad = "Anbar";
                    AnHsdocumend.SaderKonandeh = ConstManager.LoginInfo.UserName;
                    AnHsdocumend.CodeSanadType = 1;
                    AnHsdocumend.Doc_DateM = Ansanad.Date.Date;
                    AnHsdocumend.Summery = TextManager.GetInstance().IssuedFromBuySellAndWarehouseSystem;
                    AnHsdocumend.CodeOwnerShobeh = (ConstManager.LoginInfo.BranchCode.ToLong(-1) <= 0) ? -1 : ConstManager.LoginInfo.BranchCode.ToLong(-1);

                    // A failed accounting insert returns its own result, so earlier messages are
                    // dropped and the caller does not complete the transaction.
                    ResultModel hsReturnValue = await AccountingServices.InsertDocumentServisecAsync(connection, AnHsdocumend, "");
                    if (hsReturnValue.Result.Not())
                        return hsReturnValue;
                    returnValue.FinalMessage.AddRange(hsReturnValue.FinalMessage);
                }
                // The link update runs even when no accounting document was posted for lack of
                // articles; NullIf renders the code as null in that case as its argument suggests.
                // Values are interpolated into the SQL text.
                sqlCommand = $@"
                                UPDATE Factor 
                                   SET CodeHsSanad = {AnHsdocumend.Code.NullIf("null")}
                                WHERE Code = {Ansanad.Code} 
                                AND salMali = {Ansanad.Salmali}";
                // The treasury document is pointed at the accounting document only when a treasury
                // document was actually written.
                if (TrsSanad.Code > 0)
                    sqlCommand += $@" 
                                     UPDATE Trs_SanadS 
                                        SET  CodeHs_Sanad = {AnHsdocumend.Code} 
                                     WHERE code = {TrsSanad.Code}";
            }
            // Links the Factor to its treasury document by Factor code, year and treasury code.
            if (TrsSanad.Code > 0)
            {
                sqlCommand += $@" 
                                 INSERT INTO Factor_TasvehTrs
                                            (Factor_No
                                            ,Factor_Salmali
                                            ,Id_SanadTrs) 
                                      VALUES
                                            ({Ansanad.Code}
                                            ,{Ansanad.Salmali}
                                            ,{TrsSanad.Code})";
            }
            // All updates and inserts collected above run as one batch; the string is empty when
            // there is neither an accounting nor a treasury document.
            if (sqlCommand.IsNotEmpty())
            {
                // Any exception from the batch, the stock check or the stock-taking update becomes
                // a failed result with the full exception text in ErrorDescription, instead of
                // propagating.
                try
                {
                    await DataAccess.ExecuteCommandAsync(connection, sqlCommand);
                    // For outgoing documents that affect inventory, stock is checked after the
                    // writes, so a negative remainder is detected against the saved rows. Service
                    // items are excluded, and the check reports through returnValue.Result.
                    if (Ansanad.SanadType.IsEffectInventory && Ansanad.SanadType.StateInOut == -1)
                    {
                        List<SaleArticleProduct> productList = new List<SaleArticleProduct>();
                        List<SaleDocumentArtiklDto> tempProductList = Ansanad.Details.Where(x => x.Product.IsServices.Not()).ToList();
                        foreach (SaleDocumentArtiklDto item in tempProductList)
                        {
                            productList.Add(new SaleArticleProduct()
                            {
                                ProductId = item.Product.Id,
                                UnitCode = item.Unit.Code,
                                ProductName = item.Product.Name,
                                ProductSerialNumber = item.ProductSerialNumber
                            });
                        }
                        await CheckRemainedInCardexAsync(productList, Ansanad.Anbar.Code, Ansanad.Salmali, returnValue, connection);
                        if (returnValue.Result.Not())
                            return returnValue;
                    }
                    // When the document belongs to a stock-taking period, the period row is
                    // pointed at this Factor. The column is CodeSanadKasr for the
                    // ReducedConflictStore type and CodeSanadEzafi otherwise, and a log entry is
                    // appended to the same batch.
                    if (Ansanad.StoreHandlingCode.ToLong(-1) > 0)
                    {
                        string key = (Ansanad.SanadType.ParentCode == EnumManager.DocumentTypeParentCode.ReducedConflictStore.ToInt(-1)) ? "CodeSanadKasr" : "CodeSanadEzafi";
                        Dictionary<string, object> sqlParam = new Dictionary<string, object>()
                                                                { {"FactorSerial",Ansanad.Code },
                                                                  {"StoreHandlingCode",Ansanad.StoreHandlingCode }
                                                                };
                        sqlCommand = "UPDATE An_DoreAnbargardani SET " + key + " = @FactorSerial where Code = @StoreHandlingCode ";
                        string sqlLog = GeneralQuery.InsertLogSql("An_DoreAnbargardani", key, null, "Edit", "", "@FactorSerial", sqlParam);
                        await DataAccess.ExecuteCommandAsync(connection, sqlCommand + sqlLog, sqlParam);

                    }
                }
                catch (Exception ex)
                {

                    returnValue.Result = false;
                    returnValue.ErrorDescription.Add(ex.ToString());
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorPerformingOperation.Message);
                    return returnValue;
                }

            }
            // On success ReturnValue carries the Factor Code as a string.
            if (returnValue.Result)
                returnValue.ReturnValue = Ansanad.Code.ToString();
            return returnValue;
        }

        /// <summary>
        /// Checks the rows and the dates, inserts or updates the Factor row, reads back its Id, and
        /// builds its accounting articles into the caller's accArticleList. An audit log entry is
        /// written only if all of that succeeded.
        /// </summary>
        public static async Task<ResultModel> AnFactorSaveServicesAsync(SqlConnection connection, AnDocument Ansanad, bool? IsAllowZeroPrice, decimal RoundsanadValue, List<HsArtikle> accArticleList, bool isUpdate = false, List<PaymentPartDetailModel> paymentPartList = null)
        {
            ResultModel returnValue = await CheckAnrowDocumentAsync(connection, Ansanad, IsAllowZeroPrice);
            if (returnValue.Result.Not())
                return returnValue;

            // Blocks saving when any Factor of the same year with IsSanadUpdated = 1 is dated
            // after this one; e.g. a document dated the 5th with two such rows dated the 7th gives
            // Qty 2 and an error quoting 2 and the date.
            string sqlCommand = $@" 
                SELECT Qty = COUNT(*) 
                  FROM Factor WITH(NOLOCK) 
                 WHERE SalMali = {Ansanad.Salmali}
                   AND IsSanadUpdated = 1 
                   AND DateM > @Date 
            ";
            List<object> dataSet = await DataAccess.GetTempDataSetAsync(connection, sqlCommand, new { Date = Ansanad.Date });
            if (dataSet.Count == 1)
            {
                long qty = DataAccess.GetFieldValue(dataSet, "Qty", 0).ToLong(-1);
                if (qty > 0)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_NumberOf_DocumentAfterDate_RegisteredNumericalControl_InsertImpossible.Message, qty, Ansanad.Date.GetSystemDate())
                    );
                    return returnValue;
                }
            }
            // A transfer type (parent code 14) needs a counter warehouse; the mirrored copy clears
            // it only after this check has run for the original.
            if (Ansanad.AnbarMoghabel.Code <= 0 && Ansanad.SanadType.ParentCode == 14)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().OpponentStoreNotBeenSelected.Message);
                return returnValue;
            }

            // A document with a POS system set cannot use a type whose StateInOut is 0.
            if (Ansanad.Possytem.Code > 0 && Ansanad.SanadType.StateInOut == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_DocumentType_NotEfficientInStockPleaseCorrectItInSettings.Message, Ansanad.SanadType.Name));
                return returnValue;
            }
            // A positive CodeAtf must be unique among Factors of the login year with State equal
            // to this document type code; the check uses the login year, not Ansanad.Salmali.
            if (Ansanad.CodeAtf.ToLong(-1) > 0)
            {
                sqlCommand = $"SELECT COUNT(*) FROM Factor WHERE CodeAtf = @CodeAtf AND  SalMali = @Year AND State = @State";
                long count = (await DataAccess.GetSqlResultAsync(connection, sqlCommand, new { CodeAtf = Ansanad.CodeAtf, Year = ConstManager.LoginInfo.CurrentYear, State = Ansanad.SanadType.Code })).ToLong(-1);
                if (count > 0)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CodeAtfIsDuplicate.Message);
                    return returnValue;
                }
            }
            if (isUpdate)
            {
                returnValue = await UpdateFactorRowAsync(connection, Ansanad);
            }
            else
            {
                returnValue = await GetInsertSqlFactorAsync(connection, Ansanad);
            }

            if (returnValue.Result.Not())
                return returnValue;

            // Id is read back by year and Code, so the insert or update above must have left
            // Ansanad.Code set to the saved row.
            Ansanad.Id = (await DataAccess.GetSqlResultAsync(connection, $"SELECT id FROM factor WITH(NOLOCK) WHERE SalMali = {Ansanad.Salmali} AND code = {Ansanad.Code}")).ToLong(-1);
            if (Ansanad.SaveTedadi.Not() && Ansanad.SanadType.CanSubmitDocument)
            {
                // RoundingLimit defaults to -1 when unset, and AllowRoundingLimit to 0. With the
                // flag at 1, a negative limit rejects every document; otherwise a rounding value
                // above the limit is rejected, e.g. limit 1000 and value 1500 fails, value 800
                // passes.
                decimal LimitRound = (await DataAccess.GetSqlResultAsync(connection, "SELECT C = dbo.Fn_Gn_GetKeyValue(N'RoundingLimit',N'Public')")).ToDecimal(-1);
                int AllowRoundingLimit = (await DataAccess.GetSqlResultAsync(connection, "SELECT C = dbo.Fn_Gn_GetKeyValue(N'AllowRoundingLimit',N'Public')")).ToInt(0);
                if ((RoundsanadValue > LimitRound || LimitRound < 0) && AllowRoundingLimit == 1)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().RemainingAmountIsMoreThanInvoiceAmountLimit.Message);
                    return returnValue;
                }
                // Appends this document's accounting articles to accArticleList and replaces
                // returnValue with the outcome.
                returnValue = await GetAnDocumentHsArtiklsAsync(connection, Ansanad, RoundsanadValue, paymentPartList, accArticleList);
            }
            if (returnValue.Result)
            {
                // The log records an insert keyed by "Id;Salmali" with the type name in its text,
                // even when isUpdate was true.
                Dictionary<string, object> sqlparamLog = new Dictionary<string, object>();
                string sqlLog = GeneralQuery.InsertLogSql("Factor"
                        , "Code;SalMali"
                        , null, "Ins"
                        , TextManager.GetInstance().Insert + " " + Ansanad.SanadType.Name
                        , (Ansanad.Id.ToString() + ";" + Ansanad.Salmali.ToString()).QuotedNullIf("null")
                        , sqlparamLog);
                await DataAccess.ExecuteCommandAsync(connection, sqlLog, sqlparamLog);
            }
            return returnValue;
        }
    }
}
