/*
 * Treasury data access for TrsServices. It turns a confirmed fund document in Khz_SanadTankhah
 * into an accounting HsDocument and links the two. It loads fund documents with article names and
 * funder ledger codes resolved. It maintains cheque books in DASTACHAK and lists cheques and their
 * turnover. SaveFundAccDocumentAsync checks the row state, reloads the document through
 * GetFundDocumentAsync, builds one Badahkar article per fund article plus one balancing Bastankar
 * article for the funder, then inserts and links inside one TransactionScope. Cheque-book writes
 * validate input and send a single SQL batch that carries a log statement from
 * GeneralQuery.InsertLogSql. Branch, currency, user and year come from the shared
 * ConstManager.LoginInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;
using RalroZo.Models;
using RalroZo.Utils;
using System.Data.SqlClient;
using Utils;

namespace RalroZo.Dal
{
    public partial class TrsServices : BaseService
    {
        #region -------------------------------------------------------- FundDocument

        /// <summary>
        /// Returns Result false with one message when the fund document is already linked or not
        /// confirmed. On success, ReturnValue holds the accounting document code that was written
        /// into CodeHs_Sanad.
        /// </summary>
        public static async Task<ResultModel> SaveFundAccDocumentAsync(long documentSerial)
        {
            ResultModel returnValue = new ResultModel();
            HsDocument hsdocumend = new HsDocument();

            #region CheckData

            // Only the state columns are read here, so a rejected document costs one query before
            // any accounting data is built.
            string sqlCommand = $" SELECT Code, State, AccDocumentCode = CodeHs_Sanad " +
                                $"FROM Khz_SanadTankhah WITH(NOLOCK) " +
                                $"WHERE Code = {documentSerial}";

            var dataset = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand);

            // A positive CodeHs_Sanad means an accounting document already exists. A missing or
            // non-numeric value converts to -1 and passes this check.
            if (dataset.GetFieldValue("AccDocumentCode", 0).ToLong(-1) > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_FundDocumentNumber_HaseAccountDocument.Message, documentSerial));
                return returnValue;
            }

            // State must convert to true. Any other value stops creation as unconfirmed.
            if (dataset.GetFieldValue("State", 0).ToBool().Not())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_FundDocumentNumber_NotConfirm_InsertAccDocumentImpossible.Message, documentSerial));
                return returnValue;
            }
            #endregion

            // The full document is reloaded here because the funder's ledger codes are only filled
            // by GetFundDocumentAsync and are needed for the balancing article.
            var fundDocument = await GetFundDocumentAsync(documentSerial);
            var branchCode = ConstManager.LoginInfo.BranchCode.ToLong(-1);
            var currencyCode = ConstManager.LoginInfo.BaseCurrencyCode;

            #region HsDocumentHeader

            hsdocumend.Code = -1;
            // A non-positive branch from the login is stored as -1 rather than as 0 or a negative
            // value.
            hsdocumend.CodeOwnerShobeh = branchCode <= 0 ? -1 : branchCode;
            // Requires the loaded header to carry a DocumentDate: calling .Value on a null
            // nullable date throws InvalidOperationException.
            hsdocumend.Doc_DateM = fundDocument.Header.DocumentDate.Value;
            hsdocumend.SalMali = fundDocument.Header.Year;
            hsdocumend.CodeSanadType = 1;
            hsdocumend.Summery = string.Format(TextManager.GetInstance().Format_Serial_Number_OfFundDocument, fundDocument.Header.DocumentSerial, fundDocument.Header.DocumentNumber);
            hsdocumend.AtfCode = -1;
            hsdocumend.SystemSanad = "Trs";
            hsdocumend.SaderKonandeh = ConstManager.LoginInfo.UserName;
            #endregion

            #region HsArtikle
            // Running total of the fund article prices. For example, articles of 100 and 250 give
            // Badahkar lines of 100 and 250 and make sum 350, which becomes the funder's
            // Bastankar.
            decimal sum = 0;
            foreach (var item in fundDocument.Articles)
            {
                HsArtikle hsArticle = new HsArtikle();
                hsArticle.Moain.Code = item.MoainCode.ToLong(-1);
                hsArticle.Tafsil.Code = item.TafsilCode.ToLong(-1);
                hsArticle.CostCenter.Code = item.CostCenterCode.ToLong(-1);
                hsArticle.Project.Code = item.ProjectCode.ToLong(-1);
                // The same ToDecimal(-1) conversion feeds sum below, so the Badahkar column and
                // the funder's Bastankar stay equal even when a price falls back to -1.
                hsArticle.Badahkar = item.Price.ToDecimal(-1);
                hsArticle.Bastankar = 0;
                hsArticle.Summery = item.Summery;
                hsArticle.CodeTracking = item.TrackingCode;
                hsArticle.DateTracking = item.TrackingDateLocal;
                // Each article is written at rate 1 in the login's base currency code.
                hsArticle.CurrencyRate = 1;
                hsArticle.CodeArz = currencyCode;
                sum += item.Price.ToDecimal(-1);

                hsdocumend.Artikle.Add(hsArticle);
            }

            // The single balancing article is built from the funder codes that
            // GetFundDocumentAsync read from V_Khz_Tankhahdar. It takes the whole total on the
            // Bastankar side and 0 on the Badahkar side.
            HsArtikle hsArticleFunder = new HsArtikle();
            hsArticleFunder.Moain.Code = fundDocument.Header.FunderMoainCode.ToLong(-1);
            hsArticleFunder.Tafsil.Code = fundDocument.Header.FunderTafsilCode.ToLong(-1);
            hsArticleFunder.CostCenter.Code = fundDocument.Header.FunderCostCenterCode.ToLong(-1);
            hsArticleFunder.Project.Code = fundDocument.Header.FunderProjectCode.ToLong(-1);
            hsArticleFunder.Badahkar = 0; 
            hsArticleFunder.Bastankar = sum; 
            hsArticleFunder.Summery = string.Format(TextManager.GetInstance().Format_Serial_Number_BehalfPaymentSummaryForm, fundDocument.Header.DocumentSerial, fundDocument.Header.DocumentNumber);
            hsArticleFunder.CurrencyRate = 1;
            hsArticleFunder.CodeArz = currencyCode; 

            hsdocumend.Artikle.Add(hsArticleFunder);
            #endregion

            #region Execute

            // Required joins an ambient transaction if one exists, and AsyncFlow lets the scope
            // follow the awaits. The accounting insert and the CodeHs_Sanad update therefore
            // commit or roll back together, within a one-hour timeout.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connection = GetConnection())
                {
                    await connection.OpenAsync();

                    // On a failed insert, the method returns before Complete. Disposing the scope
                    // then rolls back everything done on this connection, and the insert's own
                    // ResultModel is returned to the caller.
                    returnValue = await AccountingServices.InsertDocumentServisecAsync(connection, hsdocumend); 
                    if (returnValue.Result.Not()) 

                    return returnValue;

                    // AccCode is read from hsdocumend.Code after the insert call, so the value
                    // linked is whatever that call left in the object, not the -1 set in the
                    // header.
                    var sqlParam = new { DocumentSerial = fundDocument.Header.DocumentSerial, AccCode = hsdocumend.Code }.GetDictionary();
                    // The log statement is appended to the same batch, so the link and its log
                    // entry run as one command inside the transaction.
                    var sqlLog = GeneralQuery.InsertLogSql("KHZ_SanadTankhah", "CodeHs_sanad", null, "Edit", TextManager.GetInstance().InsertAccountFundDocument + " " + fundDocument.Header.DocumentSerial.ToString(), "@AccCode", sqlParam);
                    sqlCommand = $" \r\n" +
                                 $"                                    UPDATE Khz_SanadTankhah SET CodeHs_Sanad = @AccCode WHERE Code = @DocumentSerial\r\n" +
                                 $"                                    {sqlLog}";
                    await DataAccess.ExecuteCommandAsync(connection, sqlCommand, sqlParam);

                    returnValue.ReturnValue = hsdocumend.Code.ToString();
                    returnValue.FinalMessage.Add(TextManager.GetInstance().InsertAccountFundDocumentWasSuccessful);
                }
                // Complete only marks the scope. The commit happens when the using block disposes
                // it, after the connection is closed.
                transaction.Complete();
            }
            #endregion

            return returnValue;
        }

        /// <summary>
        /// Returns a blank model for a new document, or a loaded header and articles with display
        /// names and funder codes filled.
        /// </summary>
        public static async Task<FundDocumentModel> GetFundDocumentAsync(long documentSerial)
        {
            FundDocumentModel result = new FundDocumentModel();

            // A serial of zero or less means a new document. Only today's date and the next serial
            // from GetMaxCodeAsync are filled, and articles stay as constructed.
            if (documentSerial <= 0)
            {
                result.Header.DocumentDateLocal = DateTime.Now.GetSystemDate();
                result.Header.DocumentSerial = await GeneralServices.GetMaxCodeAsync("KHZ_SanadTankhah");

                return result;
            }

            var sqlCommand = TrsQuery.GetFundDocumentSql();
            // Takes the first header row for the serial.
            result.Header = (await DataAccess.GetTempDataSetAsync<FundDocumentHeaderModel>(GetConnection(), sqlCommand, new { Code = documentSerial })).FirstOrDefault();

            // Articles and funder codes are loaded only when the header came back with a positive
            // serial.
            if (result.Header.DocumentSerial > 0)
            {
                result.Header.DocumentDateLocal = result.Header.DocumentDate?.GetSystemDate();

                sqlCommand = TrsQuery.GetFundDocumentArticleSql();
                result.Articles = await DataAccess.GetTempDataSetAsync<FundDocumentArticleModel>(GetConnection(), sqlCommand, new { Code = documentSerial });

                // Each article resolves three codes (tafsil, cost center, project) through
                // separate HsTafsil lookups. When a lookup returns false, that pair of Id and Name
                // fields is left unchanged.
                foreach (var item in result.Articles)
                {
                    item.TrackingDateLocal = item.TrackingDate?.GetSystemDate();

                    HsTafsil tafsilDto = new HsTafsil();
                    tafsilDto.Code = item.TafsilCode.ToLong(-1);
                    bool tafsilResult = await tafsilDto.SetChildAsync();
                    if (tafsilResult)
                    {
                        item.TafsilId = tafsilDto.Id;
                        item.TafsilName = tafsilDto.Name;
                    }

                    HsTafsil costCenterDto = new HsTafsil();
                    costCenterDto.Code = item.CostCenterCode.ToLong(-1);
                    bool costCenterResult = await costCenterDto.SetChildAsync();
                    if (costCenterResult)
                    {
                        item.CostCenterId = costCenterDto.Id;
                        item.CostCenterName = costCenterDto.Name;
                    }

                    HsTafsil projectDto = new HsTafsil();
                    projectDto.Code = item.ProjectCode.ToLong(-1);
                    bool projectResult = await projectDto.SetChildAsync();
                    if (projectResult)
                    {
                        item.ProjectId = projectDto.Id;
                        item.ProjectName = projectDto.Name;
                    }
                }

                // The funder's ledger codes come from V_Khz_Tankhahdar. Its CodeTafsil5,
                // CodeTafsil6 and Hesab_No columns are renamed to ProjectCode, CostCenterCode and
                // TafsilCode to match FunderModel.
                sqlCommand = $"\r\n" +
                             $"                                SELECT MoainCode = CodeMoain,\r\n" +
                             $"                                       ProjectCode = CodeTafsil5,\r\n" +
                             $"                                       CostCenterCode = CodeTafsil6,\r\n" +
                             $"                                       TafsilCode = Hesab_No \r\n" +
                             $"                                FROM V_Khz_Tankhahdar WITH(NOLOCK) \r\n" +
                             $"                                WHERE Code = @FunderCode";

                var funderDataSet = (await DataAccess.GetTempDataSetAsync<FunderModel>(GetConnection(), sqlCommand, new { FunderCode = result.Header.FunderCode })).FirstOrDefault();

                // These four header fields are what SaveFundAccDocumentAsync copies into the
                // balancing funder article.
                result.Header.FunderMoainCode = funderDataSet.MoainCode;
                result.Header.FunderCostCenterCode = funderDataSet.CostCenterCode;
                result.Header.FunderProjectCode = funderDataSet.ProjectCode;
                result.Header.FunderTafsilCode = funderDataSet.TafsilCode;
            }

            return result;
        }
        #endregion

        #region -------------------------------------------------------- ChequeBook

        /// <summary>
        /// Returns a page of cheque books with bank, currency and print-form names joined in.
        /// Paging, sort and filter are applied by DataAccess around this query.
        /// </summary>
        public static async Task<List<ChequeBookModel>> GetChequeBookListAsync(string filter, string sort, int pageNo)
        {
            long? branchCode = ConstManager.LoginInfo.BranchCode;

            // The WHERE clause is added only when the login branch is greater than 0; a null
            // branch compares as false and lists every book. With a branch set, rows whose bank
            // has no matching Tbltafzili row (T.Code IS NULL) are still kept.
            var sqlCommand = $" \r\n" +
                             $"                SELECT \r\n" +
                             $"                    D.Code,\r\n" +
                             $"                    BankCode = D.Code_Bank,\r\n" +
                             $"                    FromNumber = D.AzNo,\r\n" +
                             $"                    ToNumber = D.TaNo,\r\n" +
                             $"                    Summery = D.Tozihat,\r\n" +
                             $"                    D.Name,\r\n" +
                             $"                    D.PrintForm,\r\n" +
                             $"                    BankName=B.Name,\r\n" +
                             $"                    CurrencyCode = T.CodeArz,\r\n" +
                             $"                    PrintFormName = Rp.Name\r\n" +
                             $"                FROM DASTACHAK D \r\n" +
                             $"                INNER JOIN Bank B ON B.Code = D.Code_Bank \r\n" +
                             $"                LEFT JOIN Tbltafzili T ON T.Code = B.HesabNaghdi \r\n" +
                             $"                LEFT JOIN \r\n" +
                             $"                    (\r\n" +
                             $"                    " + GeneralQuery.GetReportListSql("printchak", "", true) +
                             $"\r\n                    ) Rp ON Rp.Code = D.PrintForm\r\n" +
                             $"                " + (branchCode > 0 ? "WHERE T.Code IS NULL OR T.CodeShobeh = " + branchCode : "");

            var result = await DataAccess.GetTempDataSetAsync<ChequeBookModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*");
            return result;
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so the caller gets exactly
        /// one error message.
        /// </summary>
        public static async Task<ResultModel> InsertChequeBookAsync(ChequeBookParamModel chequeBook)
        {
            var returnValue = new ResultModel();

            #region CheckData

            if (chequeBook.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CheckbookNameNotEnteredCorrectly.Message);
                returnValue.Result = false;

                return returnValue;
            }

            // Written as !(x > 0), so zero and negative values are rejected.
            if (!(chequeBook.BankCode > 0))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().AccountNameNotEnteredCorrectly.Message);
                returnValue.Result = false;

                return returnValue;
            }

            if (!(chequeBook.FromNumber > 0))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FromNumberNotEnteredCorrectly.Message);
                returnValue.Result = false;

                return returnValue;
            }

            if (!(chequeBook.ToNumber > 0))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ToNumberNotEnteredCorrectly.Message);
                returnValue.Result = false;

                return returnValue;
            }

            if (chequeBook.PrintForm.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CheckPrintingFormNotEnteredCorrectly.Message);
                returnValue.Result = false;

                return returnValue;
            }
            #endregion

            var sqlParam = AppTools.GetDictionary(chequeBook);

            var sqlLog = GeneralQuery.InsertLogSql("DASTACHAK", "Code", null, "Ins", TextManager.GetInstance().InsertCheckbook, "@MaxCode", sqlParam);
            // A positive incoming Code is used as the key as given. Otherwise the key is
            // MAX(Code)+1; for example, a max of 7 gives 8, and an empty table gives
            // ISNULL(NULL,0)+1 = 1.
            var sqlCommand = $" \r\n" +
                             $"                                DECLARE @MaxCode bigint \r\n                                " +
                             (chequeBook.Code.ToLong(-1) > 0 ?
                                "SET @MaxCode = @Code" :
                                "SET @MaxCode = (SELECT ISNULL(MAX(Code),0)+1 FROM DASTACHAK ) ") +
                             $"\r\n" +
                             $"                                INSERT INTO DASTACHAK(Code,Code_Bank,AzNo,TaNo,Tozihat,Name,PrintForm)\r\n" +
                             $"                                VALUES (@MaxCode,@BankCode,@FromNumber,@ToNumber,@Summery,@Name,@PrintForm)\r\n" +
                             $"                                SELECT @MaxCode\r\n" +
                             $"                                {sqlLog}";

            // SELECT @MaxCode makes the new key the batch's scalar result, which is returned as
            // ReturnValue. The log statement also refers to @MaxCode, so it records the same key.
            var code = await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertCheckbookWasSuccessful);
            returnValue.ReturnValue = code.ToStringEmpty();

            return returnValue;
        }

        /// <summary>
        /// Same field checks as InsertChequeBookAsync, preceded by a required positive Code that
        /// identifies the row to change.
        /// </summary>
        public static async Task<ResultModel> UpdateChequeBookAsync(ChequeBookParamModel chequeBook)
        {
            var returnValue = new ResultModel();

            #region CheckData

            if (!(chequeBook.Code.ToLong(-1) > 0))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CheckbookCodeNotEnteredCorrectly.Message);
                returnValue.Result = false;

                return returnValue;
            }

            if (chequeBook.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CheckbookNameNotEnteredCorrectly.Message);
                returnValue.Result = false;

                return returnValue;
            }

            if (!(chequeBook.BankCode > 0))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().AccountNameNotEnteredCorrectly.Message);
                returnValue.Result = false;

                return returnValue;
            }

            if (!(chequeBook.FromNumber > 0))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FromNumberNotEnteredCorrectly.Message);
                returnValue.Result = false;

                return returnValue;
            }

            if (!(chequeBook.ToNumber > 0))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ToNumberNotEnteredCorrectly.Message);
                returnValue.Result = false;

                return returnValue;
            }

            if (chequeBook.PrintForm.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CheckPrintingFormNotEnteredCorrectly.Message);
                returnValue.Result = false;

                return returnValue;
            }
            #endregion

            var sqlParam = AppTools.GetDictionary(chequeBook);

            // The log entry is keyed by @Code, the row being edited.
            var sqlLog = GeneralQuery.InsertLogSql("DASTACHAK", "Code", null, "Edit", TextManager.GetInstance().EditCheckbook, "@Code", sqlParam);
            var sqlCommand = $" \r\n" +
                             $"                                UPDATE DASTACHAK \r\n" +
                             $"                                   SET Code_Bank = @BankCode,\r\n" +
                             $"                                       AzNo = @FromNumber,\r\n" +
                             $"                                       TaNo = @ToNumber,\r\n" +
                             $"                                       Tozihat = @Summery,\r\n" +
                             $"                                       Name = @Name,\r\n" +
                             $"                                       PrintForm = @PrintForm \r\n" +
                             $"                                WHERE Code = @Code \r\n" +
                             $"                                {sqlLog}";

            // The update and its log entry run as one batch through the transactional execute
            // helper.
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().EditCheckbookWasSuccessful);
            return returnValue;
        }

        /// <summary>
        /// Deletion is refused while any cheque in Chak still references this book.
        /// </summary>
        public static async Task<ResultModel> DeleteChequeBookAsync(long code)
        {
            var returnValue = new ResultModel();

            #region CheckData

            // The count runs as its own query before the delete batch is sent.
            var sqlCommand = $"SELECT COUNT(*) FROM Chak WHERE Code_Dastachak = {code}";
            if ((await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToLong(-1) > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().UnableToDeleteDueToPaymentCheck.Message);
                return returnValue;
            }
            #endregion

            var sqlParam = new { Code = code }.GetDictionary();

            // The log statement shares @Code with the DELETE, so it records the key of the removed
            // book.
            var sqlLog = GeneralQuery.InsertLogSql("DASTACHAK", "Code", null, "Del", TextManager.GetInstance().DeleteCheckbook, "@Code", sqlParam);
            sqlCommand = $" \r\n" +
                         $"                            DELETE FROM DASTACHAK WHERE Code = @Code\r\n" +
                         $"                            {sqlLog}";

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);


            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteCheckbookWasSuccessful);
            return returnValue;
        }
        #endregion

        #region ----------------------------------------------- ChequeDetail
        /// <summary>
        /// Returns the cheque numbers for one cheque book as code/name pairs, using the TrsQuery
        /// SQL and the ChequeBookCode parameter.
        /// </summary>
        public static async Task<List<CodeNameStringModel>> GetChequeNumbersAsync(long chequeBookCode)
        {
            var sqlCommand = TrsQuery.GetChequeNumbersSql();
            var result = await DataAccess.GetTempDataSetAsync<CodeNameStringModel>(GetConnection(), sqlCommand, new { ChequeBookCode = chequeBookCode });

            return result;
        }

        /// <summary>
        /// Lists cheque articles for incoming or outgoing cheques, filtered by operation types,
        /// date range, customer and currency. Date and amount fields are prepared for display.
        /// </summary>
        public static async Task<List<ChequeDetailModel>> GetChequeDetailListAsync(bool isChequeIn, List<EnumManager.TrsOperationType> operationType,
                                                                                    string fromDate, string toDate, long? customerCode, long? currencyCode,
                                                                                    string filter, string sort, int pageNo, string selectionCriteria)
        {
            // Grid filter and selection criteria are combined by AppTools, and the selection is
            // matched on ArticleCode.
            filter = AppTools.GetCriteriaFromGrid(filter, selectionCriteria: selectionCriteria, fieldId: "ArticleCode");
            sort = AppTools.GetGridSort(sort);

            // The currency condition is appended only for a positive currencyCode. A null or zero
            // currency leaves the filter unchanged.
            if (currencyCode.ToLong(-1) > 0) filter += $" AND CurrencyCode={currencyCode}";

            var sqlCommand = TrsQuery.GetChequeDetailListSql(isChequeIn, operationType, fromDate, toDate, customerCode);

            // Times are added so the range covers whole days: a fromDate starts at 00:00:00 and a
            // toDate ends at 23:59:59, which includes the last day. An empty date is passed as an
            // empty string to GetSystemDate.
            var sqlParam = new
            {
                FromDate = (fromDate.IsNotEmpty() ? fromDate + " 00:00:00" : "").GetSystemDate(),
                ToDate = (toDate.IsNotEmpty() ? toDate + " 23:59:59" : "").GetSystemDate(),
                CustomerCode = customerCode,
                EndYear = ConstManager.LoginInfo.EndSalMali,
                BranchCode = ConstManager.LoginInfo.BranchCode,
                Year = ConstManager.LoginInfo.CurrentYear
            };
            var result = await DataAccess.GetTempDataSetAsync<ChequeDetailModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "", sqlParam);

            foreach (var item in result)
            {
                item.DocumentDateLocal = item.DocumentDate?.GetSystemDate();
                item.TrackingDateLocal = item.TrackingDate?.GetSystemDate();

                // Order matters: CurrencyPrice is formatted with the row's own decimal count
                // first, and only then is that count replaced with the base currency's.
                item.CurrencyPrice = item.CurrencyPrice.ToNumber(item.CurrencyDecimalCount);
                item.CurrencyDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
            }
            return result;
        }

        /// <summary>
        /// isChequeIn selects which turnover query TrsQuery builds. Each row's document and
        /// registration dates get their local-form copies.
        /// </summary>
        public static async Task<List<ChequeTurnoverModel>> GetChequeTurnoverAsync(long chequeCode, bool isChequeIn)
        {
            var sqlCommand = TrsQuery.GetChequeTurnoverSql(isChequeIn);
            var result = await DataAccess.GetTempDataSetAsync<ChequeTurnoverModel>(GetConnection(), sqlCommand, new { ChequeCode = chequeCode });

            foreach (var item in result)
            {
                item.DocumentDateLocal = item.DocumentDate?.GetSystemDate();
                item.RegDateLocal = item.RegDate?.GetSystemDate();
            }

            return result;
        }
        #endregion

        #region --------------------------------------------- ChequeLite
        /// <summary>
        /// Lists the cheques of one cheque book in a date range, one page at a time.
        /// </summary>
        public static async Task<List<ChequeLiteModel>> GetChequeLiteListAsync(long chequeBookCode, string fromDate, string toDate, string filter, string sort, int pageNo)
        {
            filter = AppTools.GetCriteriaFromGrid(filter, fieldId: "Code");
            // "ReceiptDate desc" is passed to GetGridSort as the fallback sort.
            sort = AppTools.GetGridSort(sort, "ReceiptDate desc");

            var sqlParam = new
            {
                FromDate = fromDate.GetSystemDate(),
                ToDate = toDate.GetSystemDate(),
                ChequeBookCode = chequeBookCode
            };

            // The raw date strings go to the SQL builder as well as into the parameters, so the
            // query text is built with the same dates that are bound.
            var sqlCommand = TrsQuery.GetChequeLiteListSql(fromDate, toDate);
            var result = await DataAccess.GetTempDataSetAsync<ChequeLiteModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "", sqlParam);

            foreach (var item in result)
            {
                item.ReceiptDateLocal = item.ReceiptDate?.GetSystemDate();
            }

            return result;
        }

        /// <summary>
        /// Returns the latest treasury operation for an article code, or null when no row matches.
        /// </summary>
        public static async Task<TrsChequeOperationViewModel> GetLastTrsOperationAsync(long code, SqlConnection connection = null)
        {
            var sqlcommand = TrsQuery.GetLastTrsOperationSql();
            // The optional connection is handed to GetConnection, so a caller can run this lookup
            // on a connection it already holds.
            var result = (await DataAccess.GetTempDataSetAsync<TrsChequeOperationViewModel>(GetConnection(connection), sqlcommand, new { ArticleCode = code }));

            return result.FirstOrDefault();
        }
        #endregion
    }
}
