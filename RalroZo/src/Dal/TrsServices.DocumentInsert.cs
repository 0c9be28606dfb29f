/*
 * Saves a treasury document together with its rows, and builds the matching accounting articles in
 * memory over one open SqlConnection. InsertTrsSanadServices2Async first checks that there are
 * rows and fills the accDocument header. It then inserts the treasury header and reads back its
 * code. For each detail row it can rebuild amounts and accounts from the cheque's last operation,
 * and it can insert an incoming or outgoing cheque record. It then adds one ArtikleDebit and one
 * ArtikleCredit to accDocument.Artikle and inserts two linked Trs_Rizsanad rows. Failures come
 * back as a ResultModel with Result false instead of an exception, and rows written before a
 * failure are not removed here.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Utils;
using ObvoMex;
using Utils;

namespace RalroZo.Dal
{
    public partial class TrsServices : BaseService
    {
        #region TrsSanad Crud

        /// <summary>
        /// Returns a ResultModel whose Result is true when the header code is positive after the
        /// last row is processed. The method changes trsDocument (Code, CodeAtfSanad), every detail
        /// row and accDocument. It only adds articles to accDocument and does not write them to the
        /// database. When requestSystem is null or empty, it falls back to "Trs" as the document's
        /// system.
        /// </summary>
        public static async Task<ResultModel> InsertTrsSanadServices2Async(SqlConnection connection, TrsDocument trsDocument,
            HsDocument accDocument, string requestSystem = null)
        {
            // Reads the branch code once and gives -1 to anything that does not convert to a
            // positive long, with -1 passed as the fallback of ToLong. For example, "12" gives 12,
            // while "0" or a value that does not parse gives -1.
            long branchCode = ConstManager.LoginInfo.BranchCode.ToLong(-1) <= 0? -1 : ConstManager.LoginInfo.BranchCode.ToLong(-1);
            // The base currency decides whether a side counts as foreign. It drives the rate
            // checks, the choice between Price and CurrencyPrice, and how CurrencyMablagh is
            // summed for the riz rows.
            long baseCurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode;
            var returnValue = new ResultModel();
            // Starts as an empty model and is reassigned only for rows whose type is in
            // chequeOperationList. Every later read of it sits inside a branch guarded by one of
            // those types.
            TrsChequeOperationViewModel lastChequeOperation = new TrsChequeOperationViewModel();
            // These nine operation types move an existing cheque. Membership decides three things:
            // the last cheque operation is loaded, the summary is rebuilt, and both riz rows take
            // their tracking and currency values from that operation. Receive and Payment are not
            // in the list. Enum values are compared through ToInt(-1).
            var chequeOperationList = new List<int>
            {
                (int) EnumManager.TrsOperationType.ChequeToCustomer,
                (int) EnumManager.TrsOperationType.ChequeToOwner,
                (int) EnumManager.TrsOperationType.PaymentChequeCanceled,
                (int) EnumManager.TrsOperationType.ChequeToCashDeskDirect,
                (int) EnumManager.TrsOperationType.PaymentChequeCashDeclaration,
                (int) EnumManager.TrsOperationType.ChequeToBankDirect,
                (int) EnumManager.TrsOperationType.ChequeToBankTransfer,
                (int) EnumManager.TrsOperationType.ChequeDuringCashDeclaration,
                (int) EnumManager.TrsOperationType.ChequeToCashDeskBack,
            };

            // Both variables are reused for several statements, and each use replaces the earlier
            // command text or parameter set completely.
            string sqlCommand = "";
            var sqlParam = new Dictionary<string, object>();
            // An empty detail list returns before anything is written to the database or to
            // accDocument.
            if (trsDocument.TrsDetail.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoRowForRegister.Message);
                return returnValue;
            }

            // Fills the accounting header from the login info and the treasury header. This runs
            // outside the try block, so if DocDate is null the cast on Doc_DateM throws
            // InvalidOperationException to the caller instead of producing an error result.
            accDocument.Code = -1;
            accDocument.AtfCode = -1;
            accDocument.SalMali = ConstManager.LoginInfo.CurrentYear;
            accDocument.SaderKonandeh = ConstManager.LoginInfo.UserName;
            accDocument.SystemSanad = requestSystem.IsEmpty() ? "Trs" : requestSystem;
            accDocument.CodeSanadType = 1;
            accDocument.Doc_DateM = (DateTime) trsDocument.DocDate;
            accDocument.Summery = trsDocument.Summery + " " + TextManager.GetInstance().IssuedFromPaymentReceiptSystem;
            accDocument.CodeOwnerShobeh = branchCode;
            // Loads every operation type once per call. Each row looks up its type name here by
            // code. The query also runs outside the try block, so a failure here reaches the
            // caller.
            var trsOperationTypeData = await DataAccess.GetTempDataSetAsync<CodeNameModel>(connection,
                "select * from Trs_NoeAmaliyat");
            try
            {
                // The header parameters come from trsDocument's own properties, plus the current
                // time, system-format dates, the branch and the user. The branch is passed as the
                // raw login value, not the -1 normalized branchCode.
                sqlParam = AppTools.GetDictionary(trsDocument);
                sqlParam.Add("DateNow", DateTime.Now);
                sqlParam.Add("DateNowLocal", DateTime.Now.GetSystemDate());
                sqlParam.Add("DocDateLocal", trsDocument.DocDate?.GetSystemDate());
                sqlParam.Add("BranchCode", ConstManager.LoginInfo.BranchCode);
                sqlParam.Add("UserCode", ConstManager.LoginInfo.UserCode);
                // Adds SELECT @MaxCodeTrs_sanads to the insert batch so that the same call returns
                // the new header code. That code becomes trsDocument.Code and codeAtf, and every
                // riz row inserted below references it as Trs_Sanads.
                string trsHeaderSql = TrsQuery.InsertTrsDocumentSql(trsDocument.Code, trsDocument.CodeAtfSanad) + " SELECT @MaxCodeTrs_sanads";
                long codeAtf = (await DataAccess.GetSqlResultAsync(connection, trsHeaderSql,
                    sqlParam)).ToLong();
                trsDocument.Code = codeAtf;

                string trsArticleSql = "";
                long trsArticleCode = 0;
                // Each row produces two accounting articles and two riz rows. A validation failure
                // on any row returns at once, and the header and earlier rows stay written.
                foreach (var item in trsDocument.TrsDetail)
                {
                    // If the row's operation type code is not in Trs_NoeAmaliyat, Find returns
                    // null and reading Name throws. The outer catch reports that as
                    // ErrorInsertTreasuryDocument.
                    var operationTypeName = trsOperationTypeData
                        .Find(x => x.Code == item.NoeAmaliyat.ToInt(-1)).Name;
                    // This default article summary is kept for ordinary rows and replaced below
                    // for cheque rows.
                    var summery = await GetTrsHsArticleSummeryAsync(item, connection);
                    if (chequeOperationList.Any(x => x == item.NoeAmaliyat.ToInt(-1)))
                    {
                        BankParamModel bank = new BankParamModel();
                        CorrespondentDto customer = new CorrespondentDto();
                        // Loads the last operation recorded for the row's CodemabnaRiz. Its
                        // amounts, currency, accounts, tracking values and cheque code override
                        // what the row carried.
                        lastChequeOperation = await GetLastTrsOperationAsync(item.CodemabnaRiz, connection);
                        // The bank is read only when the last operation has a positive BankCode.
                        // Otherwise bank stays a fresh BankParamModel, and the switch cases below
                        // read its default values.
                        if (lastChequeOperation.BankCode > 0)
                        {
                            string sqlBank = string.Format(@" 
                                            SELECT Code,
                                                   TafsilCode=HesabNaghdi,
                                                   PayableMoainCode=Moain_Pardakhtani, 
                                                   CashMoainCode=Moain_nagdi
                                            FROM Bank 
                                            WHERE Code= {0}",lastChequeOperation.BankCode);
                            bank = (await DataAccess.GetTempDataSetAsync<BankParamModel>(connection, sqlBank)).FirstOrDefault();
                        }

                        // A foreign-currency cheque uses CurrencyPrice as Mablagh; a base-currency
                        // cheque uses Price. For example, with currency 2, base 1, CurrencyPrice
                        // 100 and CurrencyRate 50,000, Mablagh becomes 100, and the debit base
                        // amount computed later is 100 × 50,000 = 5,000,000.
                        item.Mablagh = lastChequeOperation.CurrencyCode.ToLong(-1) != ConstManager.LoginInfo
                                .BaseCurrencyCode
                            ? lastChequeOperation.CurrencyPrice.ToDecimal()
                            : lastChequeOperation.Price.ToDecimal();
                        // Both sides take the same currency amount, code and rate from the last
                        // operation. Missing values fall back to -1, -1 and 1, so the rate is
                        // never left at zero here.
                        item.ToAccountHs.CurrencyAmount = lastChequeOperation.CurrencyPrice.ToDecimal(-1);
                        item.ToAccountHs.CurrencyCode = lastChequeOperation.CurrencyCode.ToLong(-1);
                        item.ToAccountHs.CurrencyRate = lastChequeOperation.CurrencyRate.ToDecimal(1);
                        item.FromAccountHs.CurrencyAmount = lastChequeOperation.CurrencyPrice.ToDecimal(-1);
                        item.FromAccountHs.CurrencyCode = lastChequeOperation.CurrencyCode.ToLong(-1);
                        item.FromAccountHs.CurrencyRate = lastChequeOperation.CurrencyRate.ToDecimal(1);
                        // The summary is built from localized labels, the operation name, the
                        // tracking date and cheque number, and the customer name when CustomerCode
                        // is positive. The row's own summary is added in parentheses when it is
                        // not empty.
                        summery = TextManager.GetInstance().Behalf + " " +
                                  operationTypeName + " " +
                                  TextManager.GetInstance().ToDate + ": " +
                                  lastChequeOperation.TrackingDate + " " +
                                  TextManager.GetInstance().CheckNumber + ": "+
                                  lastChequeOperation.TrackingCode +
                                  (lastChequeOperation.CustomerCode > 0 ? " " + TextManager.GetInstance().AccountSide + ": " + lastChequeOperation.CustomerName:"")+
                                  (item.Summery.IsNotEmpty()?" (" + item.Summery + ")":"");
                        // Only four cheque types get accounts here. ChequeToCustomer,
                        // ChequeToCashDeskDirect, ChequeToBankDirect, ChequeToBankTransfer and
                        // ChequeToCashDeskBack keep the row's ToAccountHs. Their FromAccountHs,
                        // like that of ChequeDuringCashDeclaration and ChequeToOwner, is filled in
                        // the else branch further down.
                        switch (item.NoeAmaliyat)
                        {
                            // PaymentChequeCanceled reverses the last operation. The To side takes
                            // the bank and the last operation's From accounts, and the From side
                            // takes its customer and To accounts.
                            case EnumManager.TrsOperationType.PaymentChequeCanceled:
                                item.ToAccountHs.AccountType = EnumManager.AccountType.BANK;
                                item.ToAccountHs.Code = bank.Code;
                                item.ToAccountHs.Moain.Code = lastChequeOperation.FromMoainCode.ToLong(-1);
                                item.ToAccountHs.Tafsil.Code = lastChequeOperation.FromTafsilCode.ToLong(-1);
                                item.ToAccountHs.CostCenter.Code = lastChequeOperation.FromCostCenterCode.ToLong(-1);
                                item.ToAccountHs.Project.Code = lastChequeOperation.FromProjectCode.ToLong(-1);
                                item.FromAccountHs.AccountType = EnumManager.AccountType.CUSTOMER;
                                item.FromAccountHs.Code = lastChequeOperation.CustomerCode.ToLong(-1);
                                item.FromAccountHs.Moain.Code = lastChequeOperation.ToMoainCode.ToLong(-1);
                                item.FromAccountHs.Tafsil.Code = lastChequeOperation.ToTafsilCode.ToLong(-1);
                                item.FromAccountHs.CostCenter.Code = lastChequeOperation.ToCostCenterCode.ToLong(-1);
                                item.FromAccountHs.Project.Code = lastChequeOperation.ToProjectCode.ToLong(-1);
                                break;
                            // Both sides point at the same bank and bank tafsil and differ only in
                            // moain: PayableMoainCode on the To side, CashMoainCode on the From
                            // side. Cost center and project are left as the row had them.
                            case EnumManager.TrsOperationType.PaymentChequeCashDeclaration:
                                item.ToAccountHs.AccountType = EnumManager.AccountType.BANK;
                                item.ToAccountHs.Code = bank.Code.ToLong();
                                item.ToAccountHs.Tafsil.Code = bank.TafsilCode.ToLong(-1);
                                item.ToAccountHs.Moain.Code = bank.PayableMoainCode.ToLong(-1);
                                item.FromAccountHs.AccountType = EnumManager.AccountType.BANK;
                                item.FromAccountHs.Code = bank.Code.ToLong();
                                item.FromAccountHs.Moain.Code = bank.CashMoainCode.ToLong(-1);
                                item.FromAccountHs.Tafsil.Code = bank.TafsilCode.ToLong(-1);
                                break;
                            // Only the To side is set here, to the bank's CashMoainCode. The From
                            // side comes from the last operation in the else branch below the
                            // credit article.
                            case EnumManager.TrsOperationType.ChequeDuringCashDeclaration:
                                item.ToAccountHs.AccountType = EnumManager.AccountType.BANK;
                                item.ToAccountHs.Code = bank.Code.ToLong();
                                item.ToAccountHs.Tafsil.Code = bank.TafsilCode.ToLong(-1);
                                item.ToAccountHs.Moain.Code = bank.CashMoainCode.ToLong(-1);
                                break;
                            // The cheque goes back to the last operation's customer, using that
                            // operation's From accounts as the To side. The From side is filled
                            // further down.
                            case EnumManager.TrsOperationType.ChequeToOwner:
                                item.ToAccountHs.AccountType = EnumManager.AccountType.CUSTOMER;
                                item.ToAccountHs.Code = lastChequeOperation.CustomerCode.ToLong(-1);
                                item.ToAccountHs.Moain.Code = lastChequeOperation.FromMoainCode.ToLong(-1);
                                item.ToAccountHs.Tafsil.Code = lastChequeOperation.FromTafsilCode.ToLong(-1);
                                item.ToAccountHs.CostCenter.Code = lastChequeOperation.FromCostCenterCode.ToLong(-1);
                                item.ToAccountHs.Project.Code = lastChequeOperation.FromProjectCode.ToLong(-1);
                                break;
                        }
                    }
                    // Validation runs after the cheque rebuild, so cheque rows are checked against
                    // the amount and rate taken from their last operation. A zero or negative
                    // Mablagh is rejected.
                    if (item.Mablagh <= 0)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentPriceInvalid.Message);
                        return returnValue;
                    }
                    // A side in a currency other than the base one needs a positive rate. The
                    // zero-to-one replacement further down can therefore only affect base-currency
                    // sides. For example, a base side with rate 0 is then priced at Mablagh × 1.
                    if (item.FromAccountHs.CurrencyCode != baseCurrencyCode && item.FromAccountHs.CurrencyRate <= 0)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentPriceInvalid.Message);
                        return returnValue;
                    }
                    if (item.ToAccountHs.CurrencyCode != baseCurrencyCode && item.ToAccountHs.CurrencyRate <= 0)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentPriceInvalid.Message);
                        return returnValue;
                    }

                    // The debit article is built from the row's ToAccountHs. Its summary is the
                    // default or cheque summary worked out above.
                    var ArtikleDebit = new HsArtikle();
                    ArtikleDebit.Summery = summery;
                    // Receive rows whose Trs_Type is 2 or 6 first insert an incoming cheque
                    // record. Its new code is stored in item.CheckIn.Code, and the riz rows carry
                    // it later through CheckIn.
                    if ((item.Trs_Type == 2 || item.Trs_Type == 6) && item.NoeAmaliyat == EnumManager.TrsOperationType.Receive)
                    {
                        try
                        {
                            // When a counterparty is chosen, its name is copied into the cheque
                            // before the parameter dictionary is built, so the insert receives it.
                            // The tracking code and date go onto the debit article.
                            if (item.CheckIn.Tarafhesab.Code > 0)
                            {
                                item.CheckIn.NameTarafhEtc = item.CheckIn.Tarafhesab.Name;
                                ArtikleDebit.CodeTracking = item.CodeTracking;
                                ArtikleDebit.DateTracking = item.DateTracking;
                            }

                            sqlCommand = TrsQuery.InsertTrsChequeInSql();
                            sqlParam = AppTools.GetDictionary(item.CheckIn);
                            // A missing counterparty is sent as a database NULL rather than as 0
                            // or -1.
                            sqlParam.Add("CustomerCode", item.CheckIn.Tarafhesab.Code > 0 ? item.CheckIn.Tarafhesab.Code : (long?)null);
                            item.CheckIn.Code = (await DataAccess.GetSqlResultAsync(connection, sqlCommand, sqlParam)).ToLong();
                        }
                        catch (Exception ex)
                        {
                            // Any failure while inserting the cheque returns at once, with the
                            // exception text in ErrorDescription and ErrorRegisterReceivedCheck in
                            // ErrorMessage.
                            returnValue.Result = false;
                            returnValue.ErrorDescription.Add(ex.Message);
                            returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorRegisterReceivedCheck.Message);
                            return returnValue;
                        }
                        // The debit moain depends on the cheque type: CheckType 2 takes the cash
                        // info's GuaranteeMoain, and any other value takes CashDeskMoain. Cost
                        // center and project are reset to -1.
                        item.ToAccountHs.Moain.Code = item.CheckIn.CheckType == 2
                            ? item.CashInfo.GuaranteeMoain.Code
                            : item.CashInfo.CashDeskMoain.Code;
                        item.ToAccountHs.CostCenter.Code = -1;
                        item.ToAccountHs.Project.Code = -1;
                    }
                    ArtikleDebit.Moain.Code = item.ToAccountHs.Moain.Code;
                    ArtikleDebit.Tafsil.Code = item.ToAccountHs.Tafsil.Code;
                    ArtikleDebit.CostCenter.Code = item.ToAccountHs.CostCenter.Code;
                    ArtikleDebit.Project.Code = item.ToAccountHs.Project.Code;
                    // When the side has no positive currency code, the article currency falls back
                    // to the tafsil's CodeArz.
                    ArtikleDebit.CodeArz = item.ToAccountHs.CurrencyCode <= 0
                        ? item.ToAccountHs.Tafsil.CodeArz
                        : item.ToAccountHs.CurrencyCode;
                    if (item.ToAccountHs.CurrencyRate == 0) item.ToAccountHs.CurrencyRate = 1;
                    // The debit article receives the currency amount and the base amount Mablagh ×
                    // rate in the debit position, with 0 in the credit position. The credit
                    // article below uses the opposite positions.
                    AccountingServices.SetPriceHsArtikl2(ArtikleDebit, item.ToAccountHs.CurrencyAmount,
                        item.Mablagh * item.ToAccountHs.CurrencyRate.ToDecimal(1), 0);
                    accDocument.Artikle.Add(ArtikleDebit);

                    // The credit article shares the debit article's summary and is built from the
                    // row's FromAccountHs.
                    var ArtikleCredit = new HsArtikle();
                    ArtikleCredit.Summery = ArtikleDebit.Summery;
                    // Payment rows whose Trs_Type is 2 or 6 must pay from a bank that has at least
                    // one DASTACHAK row. A count of zero is rejected with
                    // CheckbookBankDefinedIncorrect before any outgoing cheque is written.
                    if ((item.Trs_Type == 2 || item.Trs_Type == 6) && item.NoeAmaliyat == EnumManager.TrsOperationType.Payment)
                    {
                        sqlCommand = @" 
                                        SELECT COUNT(Ba.Code) 
                                        FROM DASTACHAK ds  
                                        INNER JOIN BANK Ba ON Ba.Code=Ds.Code_Bank  
                                        WHERE Ba.Code=" + item.Bakninfo.Code.NullIf("null");
                        var count = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong();
                        if (count <= 0)
                        {
                            returnValue.ErrorMessage.Add(ErrorManager.GetInstance()
                                .CheckbookBankDefinedIncorrect.Message);
                            returnValue.Result = false;
                            return returnValue;
                        }

                        try
                        {
                            // Inserts the outgoing cheque and keeps its new code in
                            // item.CheckOut.Code. The chequebook and customer are sent as NULL
                            // when they are not positive, and DateNow here is the system-format
                            // date. Tracking values go onto the credit article.
                            sqlCommand = TrsQuery.InsertTrsChequeOutSql();
                            sqlParam = AppTools.GetDictionary(item.CheckOut);
                            sqlParam.Add("ChequeBookCode", item.CheckOut.DasteCheck.Code > 0 ? item.CheckOut.DasteCheck.Code : (long?)null);
                            sqlParam.Add("CustomerCode", item.CheckOut.Tarafhesab.Code > 0 ? item.CheckOut.Tarafhesab.Code : (long?) null);
                            sqlParam.Add("DateNow", DateTime.Now.GetSystemDate());
                            item.CheckOut.Code = (await DataAccess.GetSqlResultAsync(connection, sqlCommand, sqlParam)).ToLong();
                            ArtikleCredit.CodeTracking = item.CodeTracking;
                            ArtikleCredit.DateTracking = item.DateTracking;
                        }
                        catch (Exception ex)
                        {
                            returnValue.Result = false;
                            returnValue.ErrorDescription.Add(ex.Message);
                            returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorRegisterPaymentCheck.Message);
                            return returnValue;
                        }
                    }
                    else
                    {
                        // For these cheque types the From side is where the cheque currently sits.
                        // That is the last operation's cash desk when CashDeskCode is positive,
                        // otherwise its bank when BankCode is positive. If neither is set,
                        // AccountType and Code stay as the row had them, but the accounts are
                        // still replaced with the last operation's To accounts.
                        switch (item.NoeAmaliyat)
                        {
                            case EnumManager.TrsOperationType.ChequeToCustomer:
                            case EnumManager.TrsOperationType.ChequeToOwner:
                            case EnumManager.TrsOperationType.ChequeToCashDeskDirect:
                            case EnumManager.TrsOperationType.ChequeToBankDirect:
                            case EnumManager.TrsOperationType.ChequeToBankTransfer:
                            case EnumManager.TrsOperationType.ChequeDuringCashDeclaration:
                            case EnumManager.TrsOperationType.ChequeToCashDeskBack:
                                if (lastChequeOperation.CashDeskCode.ToLong(-1) > 0)
                                {
                                    item.FromAccountHs.AccountType = EnumManager.AccountType.CASH_DESK;
                                    item.FromAccountHs.Code = lastChequeOperation.CashDeskCode.ToLong(-1);
                                }
                                else if (lastChequeOperation.BankCode.ToLong(-1) > 0)
                                {
                                    item.FromAccountHs.AccountType = EnumManager.AccountType.BANK;
                                    item.FromAccountHs.Code = lastChequeOperation.BankCode.ToLong(-1);
                                }

                                item.FromAccountHs.Moain.Code = lastChequeOperation.ToMoainCode.ToLong(-1);
                                item.FromAccountHs.Tafsil.Code = lastChequeOperation.ToTafsilCode.ToLong(-1);
                                item.FromAccountHs.CostCenter.Code = lastChequeOperation.ToCostCenterCode.ToLong(-1);
                                item.FromAccountHs.Project.Code = lastChequeOperation.ToProjectCode.ToLong(-1);
                                break;
                        }
                    }

                    // The credit article mirrors the From side in the same way the debit article
                    // mirrors the To side.
                    ArtikleCredit.Moain.Code = item.FromAccountHs.Moain.Code;
                    ArtikleCredit.Tafsil.Code = item.FromAccountHs.Tafsil.Code;
                    ArtikleCredit.CostCenter.Code = item.FromAccountHs.CostCenter.Code;
                    ArtikleCredit.Project.Code = item.FromAccountHs.Project.Code;
                    ArtikleCredit.CodeArz = item.FromAccountHs.CurrencyCode <= 0
                        ? item.FromAccountHs.Tafsil.CodeArz
                        : item.FromAccountHs.CurrencyCode;
                    // The same rule applies as for the debit side. A foreign side never reaches
                    // this point with a zero rate, because of the checks above.
                    if (item.FromAccountHs.CurrencyRate == 0) item.FromAccountHs.CurrencyRate = 1;
                    AccountingServices.SetPriceHsArtikl2(ArtikleCredit, item.FromAccountHs.CurrencyAmount, 0,
                        item.Mablagh * item.FromAccountHs.CurrencyRate.ToDecimal(1));
                    accDocument.Artikle.Add(ArtikleCredit);

                    // fromArticle is false only for Payment, PaymentChequeCashDeclaration and
                    // PaymentChequeCanceled. It decides which riz row holds which side. When true,
                    // the first row carries the credit accounts in FromAccountHs and the second
                    // carries the debit accounts in ToAccountHs. When false, the first row holds
                    // the debit accounts and the second the credit accounts.
                    var fromArticle = item.NoeAmaliyat != EnumManager.TrsOperationType.Payment &&
                                      item.NoeAmaliyat != EnumManager.TrsOperationType.PaymentChequeCashDeclaration &&
                                      item.NoeAmaliyat != EnumManager.TrsOperationType.PaymentChequeCanceled;

                    var trsrizsanadFrom = new TrsDocumentArtiklDto();
                    var trsrizsanadTo = new TrsDocumentArtiklDto();

                    if (fromArticle)
                    {
                        trsrizsanadFrom.FromAccountHs.Tafsil.Code = ArtikleCredit.Tafsil.Code;
                        trsrizsanadFrom.FromAccountHs.Moain.Code = ArtikleCredit.Moain.Code;
                        trsrizsanadFrom.FromAccountHs.CostCenter.Code = ArtikleCredit.CostCenter.Code;
                        trsrizsanadFrom.FromAccountHs.Project.Code = ArtikleCredit.Project.Code;

                        trsrizsanadTo.ToAccountHs.Tafsil.Code = ArtikleDebit.Tafsil.Code;
                        trsrizsanadTo.ToAccountHs.Moain.Code = ArtikleDebit.Moain.Code;
                        trsrizsanadTo.ToAccountHs.CostCenter.Code = ArtikleDebit.CostCenter.Code;
                        trsrizsanadTo.ToAccountHs.Project.Code = ArtikleDebit.Project.Code;

                        // The account code goes into exactly one of Bakninfo, CashInfo or
                        // TarafHesab, chosen by AccountType. Any other type leaves all three at
                        // their defaults.
                        if (item.ToAccountHs.AccountType == EnumManager.AccountType.BANK)
                            trsrizsanadTo.Bakninfo.Code = item.ToAccountHs.Code;
                        else if (item.ToAccountHs.AccountType == EnumManager.AccountType.CASH_DESK)
                            trsrizsanadTo.CashInfo.Code = item.ToAccountHs.Code;
                        else if (item.ToAccountHs.AccountType == EnumManager.AccountType.CUSTOMER)
                            trsrizsanadTo.TarafHesab.Code = item.ToAccountHs.Code;

                        if (item.FromAccountHs.AccountType == EnumManager.AccountType.BANK)
                            trsrizsanadFrom.Bakninfo.Code = item.FromAccountHs.Code;
                        else if (item.FromAccountHs.AccountType == EnumManager.AccountType.CASH_DESK)
                            trsrizsanadFrom.CashInfo.Code = item.FromAccountHs.Code;
                        else if (item.FromAccountHs.AccountType == EnumManager.AccountType.CUSTOMER)
                            trsrizsanadFrom.TarafHesab.Code = item.FromAccountHs.Code;
                    }
                    else
                    {
                        trsrizsanadFrom.ToAccountHs.Tafsil.Code = ArtikleDebit.Tafsil.Code;
                        trsrizsanadFrom.ToAccountHs.Moain.Code = ArtikleDebit.Moain.Code;
                        trsrizsanadFrom.ToAccountHs.CostCenter.Code = ArtikleDebit.CostCenter.Code;
                        trsrizsanadFrom.ToAccountHs.Project.Code = ArtikleDebit.Project.Code;
                        trsrizsanadTo.FromAccountHs.Tafsil.Code = ArtikleCredit.Tafsil.Code;
                        trsrizsanadTo.FromAccountHs.Moain.Code = ArtikleCredit.Moain.Code;
                        trsrizsanadTo.FromAccountHs.CostCenter.Code = ArtikleCredit.CostCenter.Code;
                        trsrizsanadTo.FromAccountHs.Project.Code = ArtikleCredit.Project.Code;

                        // In the reversed layout, the To side's bank, cash desk or customer goes
                        // with the first row and the From side's goes with the second.
                        if (item.ToAccountHs.AccountType == EnumManager.AccountType.BANK)
                            trsrizsanadFrom.Bakninfo.Code = item.ToAccountHs.Code;
                        else if (item.ToAccountHs.AccountType == EnumManager.AccountType.CASH_DESK)
                            trsrizsanadFrom.CashInfo.Code = item.ToAccountHs.Code;
                        else if (item.ToAccountHs.AccountType == EnumManager.AccountType.CUSTOMER)
                            trsrizsanadFrom.TarafHesab.Code = item.ToAccountHs.Code;

                        if (item.FromAccountHs.AccountType == EnumManager.AccountType.BANK)
                            trsrizsanadTo.Bakninfo.Code = item.FromAccountHs.Code;
                        else if (item.FromAccountHs.AccountType == EnumManager.AccountType.CASH_DESK)
                            trsrizsanadTo.CashInfo.Code = item.FromAccountHs.Code;
                        else if (item.FromAccountHs.AccountType == EnumManager.AccountType.CUSTOMER)
                            trsrizsanadTo.TarafHesab.Code = item.FromAccountHs.Code;
                    }

                    // For cheque rows, the first riz row takes its currency from the credit
                    // article. Its tracking values and currency amount come from the last
                    // operation, and it points back at that operation through CodemabnaRiz.
                    // CostIncome is -1.
                    if (chequeOperationList.Any(x => x == item.NoeAmaliyat.ToInt(-1)))
                    {
                        trsrizsanadFrom.NoeAmaliyat = item.NoeAmaliyat;
                        trsrizsanadFrom.Summery = TextManager.GetInstance().Behalf + " " + operationTypeName;
                        trsrizsanadFrom.Currency.Code = ArtikleCredit.CodeArz;
                        trsrizsanadFrom.CodeTracking = lastChequeOperation.TrackingCode;
                        trsrizsanadFrom.DateTracking = lastChequeOperation.TrackingDate;
                        trsrizsanadFrom.CostIncome.Code = -1;
                        trsrizsanadFrom.CurrencyMablagh= lastChequeOperation.CurrencyPrice.ToDecimal();
                        trsrizsanadFrom.CodemabnaRiz= lastChequeOperation.Code.ToLong(-1);
                    }
                    else
                    {
                        // For other rows, a missing currency defaults to the base currency.
                        // CurrencyMablagh adds up ArtikleCredit's Badahkar and Bastankar when its
                        // currency is the base one, and otherwise adds up its two currency
                        // amounts. CostIncome is kept only when Trs_Type is 3 or 4.
                        trsrizsanadFrom.NoeAmaliyat = item.NoeAmaliyat;
                        trsrizsanadFrom.Currency.Code = item.Currency.Code <= 0 ? baseCurrencyCode : item.Currency.Code;
                        trsrizsanadFrom.Summery = item.Summery;
                        trsrizsanadFrom.CurrencyMablagh = ArtikleCredit.CodeArz == baseCurrencyCode
                            ? ArtikleCredit.Badahkar + ArtikleCredit.Bastankar
                            : ArtikleCredit.CreditCurrency.ToDecimal(0) + ArtikleCredit.DebitCurrency.ToDecimal(0);
                        trsrizsanadFrom.CostIncome.Code = item.Trs_Type == 4 || item.Trs_Type == 3
                            ? item.CostIncome.Code
                            : -1;
                        trsrizsanadFrom.CodeTracking = item.CodeTracking;
                        trsrizsanadFrom.DateTracking = item.DateTracking;
                        trsrizsanadFrom.CheckIn = item.CheckIn;
                        trsrizsanadFrom.CheckOut = item.CheckOut;
                    }
                        // Inserts the first riz row, passing true as the last argument.
                        // CodeRizSanad is 0 because no partner row exists yet. CostMoein comes
                        // from whichever side this row holds, TotalMoein from the credit article.
                        // The appended SELECT @MaxCodeRiz returns the new row's code.
                        trsArticleSql = TrsQuery.GetGenerateSqlInsertTrsRizSanad(trsrizsanadFrom, fromArticle, true);
                        var paramModel1 = new
                        {
                            Trs_Sanads = codeAtf,
                            Mode = 0,
                            CodeRizSanad = 0,
                            CostMoein = fromArticle
                                ? trsrizsanadFrom.FromAccountHs.Moain.Code
                                : trsrizsanadFrom.ToAccountHs.Moain.Code,
                            TotalMoein = ArtikleCredit.Badahkar + ArtikleCredit.Bastankar,
                            Summery = trsrizsanadFrom.Summery,
                            Code_Tracking = trsrizsanadFrom.CodeTracking,
                            Date_Tracking = trsrizsanadFrom.DateTracking,
                            Mablagh = trsrizsanadFrom.CurrencyMablagh
                        };
                        sqlParam = AppTools.GetDictionary(paramModel1);

                        trsArticleCode = (await DataAccess.GetSqlResultAsync(connection,
                            trsArticleSql + " SELECT @MaxCodeRiz", sqlParam)).ToLong();

                    // The article on the side of the row is linked to it. When the first row
                    // holds the credit (From) side, the credit points to it and the debit to the
                    // second; for the payment types it is the reverse.
                    if (fromArticle)
                    {
                        ArtikleCredit.ReferenceKey = trsArticleCode.ToString();
                        ArtikleCredit.ReferenceTbl = "Trs_Rizsanad";
                    }
                    else
                    {
                        ArtikleDebit.ReferenceKey = trsArticleCode.ToString();
                        ArtikleDebit.ReferenceTbl = "Trs_Rizsanad";
                    }

                    // The second row of a cheque pair links to the first by taking trsArticleCode
                    // as its CodemabnaRiz. The cheque code from the last operation goes into
                    // CheckOut for the two payment-cheque types, and into CheckIn, together with
                    // the row's CheckType, for every other cheque type.
                    if (chequeOperationList.Any(x => x == item.NoeAmaliyat.ToInt(-1)))
                    {
                        trsrizsanadTo.NoeAmaliyat = item.NoeAmaliyat;
                        trsrizsanadTo.Summery = TextManager.GetInstance().Behalf + " " + operationTypeName;
                        trsrizsanadTo.Currency.Code = ArtikleDebit.CodeArz;
                        trsrizsanadTo.CurrencyMablagh = lastChequeOperation.CurrencyPrice.ToDecimal();
                        
                        trsrizsanadTo.CodeTracking = lastChequeOperation.TrackingCode;
                        trsrizsanadTo.DateTracking = lastChequeOperation.TrackingDate;
                        trsrizsanadTo.CodemabnaRiz= trsArticleCode;
                        if (item.NoeAmaliyat == EnumManager.TrsOperationType.PaymentChequeCashDeclaration
                            || item.NoeAmaliyat == EnumManager.TrsOperationType.PaymentChequeCanceled)
                            trsrizsanadTo.CheckOut.Code = lastChequeOperation.ChequeCode.ToLong(-1);
                        else
                        {
                            trsrizsanadTo.CheckIn.Code = lastChequeOperation.ChequeCode.ToLong(-1);
                            trsrizsanadTo.CheckIn.CheckType = item.CheckIn.CheckType;
                        }
                    }
                    else
                    {
                        // For ordinary rows, CheckIn and CheckOut are the row's own objects, the
                        // same ones the first riz row holds. Codes set by the cheque inserts above
                        // therefore appear on both rows.
                        trsrizsanadTo.NoeAmaliyat = item.NoeAmaliyat;
                        trsrizsanadTo.Currency.Code = item.Currency.Code <= 0 ? baseCurrencyCode : item.Currency.Code;
                        trsrizsanadTo.Summery = item.Summery;
                        trsrizsanadTo.CurrencyMablagh = ArtikleDebit.CodeArz == baseCurrencyCode
                            ? ArtikleDebit.Badahkar + ArtikleDebit.Bastankar
                            : ArtikleDebit.CreditCurrency.ToDecimal(0) + ArtikleDebit.DebitCurrency.ToDecimal(0);
                        trsrizsanadTo.CodeTracking = item.CodeTracking;
                        trsrizsanadTo.DateTracking = item.DateTracking;
                        trsrizsanadTo.CheckIn = item.CheckIn;
                        trsrizsanadTo.CheckOut = item.CheckOut;
                        if (item.Trs_Type == 2 || item.Trs_Type == 6)
                        {
                            if (item.NoeAmaliyat == EnumManager.TrsOperationType.Receive)
                                trsrizsanadTo.CheckOut.Code = item.CheckOut.Code;
                            else if (item.NoeAmaliyat == EnumManager.TrsOperationType.Payment)
                                trsrizsanadTo.CheckIn.Code = item.CheckIn.Code;
                        }
                    }

                    // Inserts the second row, with the fromArticle flag inverted and false as the
                    // last argument. CodeRizSanad is the first row's code. CostMoein is the
                    // opposite choice from the first row, and TotalMoein comes from the debit
                    // article. The returned code replaces trsArticleCode.
                    trsArticleSql = TrsQuery.GetGenerateSqlInsertTrsRizSanad(trsrizsanadTo, !fromArticle, false);
                    var paramModel2 = new
                    {
                        Trs_Sanads = codeAtf,
                        Mode = 0,
                        CodeRizSanad = trsArticleCode,
                        CostMoein = !fromArticle
                            ? trsrizsanadTo.FromAccountHs.Moain.Code
                            : trsrizsanadTo.ToAccountHs.Moain.Code,
                        TotalMoein = ArtikleDebit.Badahkar + ArtikleDebit.Bastankar,
                        Summery = trsrizsanadTo.Summery,
                        Code_Tracking = trsrizsanadTo.CodeTracking,
                        Date_Tracking = trsrizsanadTo.DateTracking,
                        Mablagh = trsrizsanadTo.CurrencyMablagh
                    };
                    sqlParam = AppTools.GetDictionary(paramModel2);
                    trsArticleCode = (await DataAccess.GetSqlResultAsync(connection,
                        trsArticleSql + " SELECT @MaxCodeRiz", sqlParam)).ToLong();
                    // The article that was not linked to the first riz row now points at the
                    // second, so both articles of the row end up referencing Trs_Rizsanad.
                    if (fromArticle)
                    {
                        ArtikleDebit.ReferenceKey = trsArticleCode.ToString();
                        ArtikleDebit.ReferenceTbl = "Trs_Rizsanad";
                    }
                    else
                    {
                        ArtikleCredit.ReferenceKey = trsArticleCode.ToString();
                        ArtikleCredit.ReferenceTbl = "Trs_Rizsanad";
                    }

                    // This check, the CodeAtfSanad re-read and the log insert all sit inside the
                    // row loop. A document with three rows therefore re-reads CodeAtfSanad three
                    // times and writes three log entries for the same header code.
                    returnValue.Result = trsDocument.Code > 0;
                    if (returnValue.Result)
                    {
                        // CodeAtfSanad is read back from the saved header by its code. A missing
                        // value gives -1 through ToLong(-1).
                        trsDocument.CodeAtfSanad = (await DataAccess.GetSqlResultWithTranAsync(connection,
                            "SELECT CodeAtfSanad FROM Trs_SanadS WITH(NOLOCK) WHERE code = " + trsDocument.Code,
                            null)).ToLong(-1);
                        var sqlParamLog = new Dictionary<string, object>();
                        // The log entry records an insert into Trs_SanadS keyed by Code.
                        // InsertLogSql fills sqlParamLog, and the same dictionary is then passed
                        // to the command.
                        var sqlLog = GeneralQuery.InsertLogSql("Trs_SanadS", "Code", null, "Ins",
                            TextManager.GetInstance().NewCashDesk, trsDocument.Code.ToString().QuotedNullIf(), sqlParamLog);
                        await DataAccess.ExecuteCommandAsync(connection, sqlLog, sqlParamLog);
                    }
                    else
                    {
                        // This branch runs only when the header code read back at the start is not
                        // positive. It adds one ErrorInsertTreasuryDocument message per row.
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsertTreasuryDocument.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception inside the try, including database errors and a failed type
                // lookup, ends processing. The exception text goes into ErrorDescription together
                // with ErrorInsertTreasuryDocument, and rows already inserted stay written.
                returnValue.Result = false;
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsertTreasuryDocument.Message);
            }

            // On success Result is true and no error message has been added. On any early return,
            // the values already set on trsDocument, its rows and accDocument stay as they were at
            // that point.
            return returnValue;
        }
        
        #endregion
    }
}
