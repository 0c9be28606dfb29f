/*
 * Rewrites a saved treasury document and builds the matching accounting lines for it on one open
 * connection. UpdateTrsArticleAsync updates the treasury header and then walks each treasury line.
 * For each line it appends a debit and a credit line to the given accounting document, registers a
 * received or paid cheque when needed, and updates or inserts a pair of treasury rows that point
 * back at those lines. GetTrsHsArticleSummeryAsync supplies the description text shared by each
 * debit and credit pair. Validation and database errors in the update steps are reported through
 * the returned ResultModel, and the accounting document is only filled in memory here.
 */
using Utils;
using RalroZo.Models;
using RalroZo.Utils;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Dal
{
    public partial class TrsServices : BaseService
    {
        #region Update

        /// <summary>
        /// Takes a treasury document whose header already has a Code and an accounting document to
        /// fill. Result is true only when the loop finishes and trsDocument.Code is above 0. The
        /// header row is updated before any line is checked, and each line's cheque and row writes
        /// run before the next line is read, so an early return leaves earlier writes in place. No
        /// transaction is opened in this method.
        /// </summary>
        public static async Task<ResultModel> UpdateTrsArticleAsync(SqlConnection connection, TrsDocument trsDocument, HsDocument accDocument, decimal? currencyRate = 1)
        {
            // BranchCode is read as a long, with -1 when it cannot be converted, and any value
            // below 1 becomes -1. For example 0 gives -1 and 7 stays 7.
            long branchCode = 1 > ConstManager.LoginInfo.BranchCode.ToLong(-1) ? -1 : ConstManager.LoginInfo.BranchCode.ToLong(-1);
            long baseCurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode;
            var returnValue = new ResultModel();
            string sqlCommand = "";
            var sqlParam = new Dictionary<string, object>();

            // Stamps the accounting header with the current fiscal year, the logged-in user, the
            // Trs source and document type 1 before any line is built. DocDate must have a value,
            // because .Value is read outside the try block below.
            accDocument.SalMali = ConstManager.LoginInfo.CurrentYear;
            accDocument.SaderKonandeh = ConstManager.LoginInfo.UserName;
            accDocument.SystemSanad = "Trs";
            accDocument.CodeSanadType = 1;
            accDocument.Doc_DateM = (trsDocument.DocDate).Value;
            // The accounting description is the treasury summary followed by a fixed localized
            // suffix.
            accDocument.Summery = trsDocument.Summery + " " + TextManager.GetInstance().IssuedFromPaymentReceiptSystem;
            accDocument.CodeOwnerShobeh = branchCode;
            // Loads the operation type list once for the whole loop, so each line's name lookup is
            // done in memory.
            var trsOperationTypeData = await DataAccess.GetTempDataSetAsync<CodeNameModel>(connection, "SELECT * FROM Trs_NoeAmaliyat");
            try
            {

                // The header update receives only the date in both forms, the summary, the fiscal
                // year and the Code.
                var model = new
                {
                    DocDateSys = (trsDocument.DocDate)?.GetSystemDate(),
                    trsDocument.DocDate,
                    trsDocument.Summery,
                    trsDocument.Salmali, trsDocument.Code,
                    
                };
                sqlParam =AppTools.GetDictionary(model);
                string trsHeaderSql = TrsQuery.UpdateTrsDocumentSql();
                await DataAccess.ExecuteCommandAsync(connection, trsHeaderSql, sqlParam);

                // trsArticleCode carries the code of a newly inserted first row into the second
                // row's CodeRizReltd, and then holds the second row's code.
                string trsArticleSql = "";
                long trsArticleCode = 0;
                foreach (var item in trsDocument.TrsDetail)
                {
                    // Find matches on the numeric operation type, where ToInt(-1) maps a value
                    // that cannot be converted to -1.
                    string operationTypeName =
                        trsOperationTypeData.Find(x => x.Code == item.NoeAmaliyat.ToInt(-1)).Name;
                    // The same generated description goes on both the debit and the credit line of
                    // this treasury line.
                    string summery = await GetTrsHsArticleSummeryAsync(item, connection);
                    // A zero or negative amount stops the whole update at the first such line. By
                    // then the header update and the writes for earlier lines have already run.
                    if (item.Mablagh <= 0)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentPriceInvalid.Message);
                        return returnValue;
                    }

                    // The debit line takes every account code from the destination side. Its
                    // currency is that side's CurrencyCode, or the detail account's currency when
                    // CurrencyCode is 0 or less.
                    var ArtikleDebit = new HsArtikle();
                    ArtikleDebit.Summery = summery;
                    ArtikleDebit.Moain.Code = item.ToAccountHs.Moain.Code;
                    ArtikleDebit.Tafsil.Code = item.ToAccountHs.Tafsil.Code;
                    ArtikleDebit.CostCenter.Code = item.ToAccountHs.CostCenter.Code;
                    ArtikleDebit.Project.Code = item.ToAccountHs.Project.Code;
                    ArtikleDebit.CodeArz = item.ToAccountHs.CurrencyCode <= 0 ? item.ToAccountHs.Tafsil.CodeArz : item.ToAccountHs.CurrencyCode;
                    // The debit amount is Mablagh times the destination rate, and a missing rate
                    // counts as 1. For example, Mablagh 500 at rate 3 gives 1500 on the debit side
                    // and 0 on the credit side.
                    AccountingServices.SetPriceHsArtikl2(ArtikleDebit, item.ToAccountHs.CurrencyAmount, (item.Mablagh * item.ToAccountHs.CurrencyRate.ToDecimal(1)), 0);
                    accDocument.Artikle.Add(ArtikleDebit);

                    // The credit line mirrors the debit line from the source side and reuses its
                    // description. Its amount is Mablagh times the source rate, placed on the
                    // credit side.
                    var ArtikleCredit = new HsArtikle { Summery = ArtikleDebit.Summery };
                    ArtikleCredit.Moain.Code = item.FromAccountHs.Moain.Code;
                    ArtikleCredit.Tafsil.Code = item.FromAccountHs.Tafsil.Code;
                    ArtikleCredit.CostCenter.Code = item.FromAccountHs.CostCenter.Code;
                    ArtikleCredit.Project.Code = item.FromAccountHs.Project.Code;
                    ArtikleCredit.CodeArz = item.FromAccountHs.CurrencyCode <= 0 ? item.FromAccountHs.Tafsil.CodeArz : item.FromAccountHs.CurrencyCode;
                    AccountingServices.SetPriceHsArtikl2(ArtikleCredit, item.FromAccountHs.CurrencyAmount, 0, (item.Mablagh * item.FromAccountHs.CurrencyRate.ToDecimal(1)));
                    accDocument.Artikle.Add(ArtikleCredit);

                    // Linked lines stop here. They keep their two accounting lines but register no
                    // cheque and write no treasury rows.
                    if (item.HasLink) continue;

                    //ثبت اطلاعات چک دریافتی
                    if (item.Trs_Type == TrsType.Cheque && item.NoeAmaliyat == TrsOperationType.Receive)
                    {
                        // When a customer is chosen, its name is copied onto the cheque and the
                        // tracking number and date go on the debit line. A customer code of 0 or
                        // less is stored as null. The insert returns the new cheque code, which is
                        // written back to item.CheckIn for the treasury rows below.
                        try
                        {
                            if (item.CheckIn.Tarafhesab.Code > 0)
                            {
                                item.CheckIn.NameTarafhEtc = item.CheckIn.Tarafhesab.Name;
                                ArtikleDebit.CodeTracking = item.CodeTracking;
                                ArtikleDebit.DateTracking = item.DateTracking;
                            }
                            sqlCommand = TrsQuery.InsertTrsChequeInSql();
                            sqlParam =AppTools.GetDictionary(item.CheckIn);
                            sqlParam.Add("CustomerCode", item.CheckIn.Tarafhesab.Code > 0 ? item.CheckIn.Tarafhesab.Code : (long?)null);
                            item.CheckIn.Code = (await DataAccess.GetSqlResultAsync(connection, sqlCommand, sqlParam)).ToLong();
                        }
                        catch (System.Exception ex)
                        {
                            // A failed cheque insert ends the whole update with both the raw
                            // exception text and a localized message.
                            returnValue.Result = false;
                            returnValue.ErrorDescription.Add(ex.Message);
                            returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorRegisterReceivedCheck.Message);
                            return returnValue;
                        }
                        // This remaps the account after the debit line has already been added, so
                        // the new codes are copied onto ArtikleDebit as well, and from there they
                        // reach the treasury rows built below. A CheckType of 2 selects the guarantee
                        // account, and any other value selects the cash desk account.
                        item.ToAccountHs.Moain.Code = item.CheckIn.CheckType == 2 ? item.CashInfo.GuaranteeMoain.Code : item.CashInfo.CashDeskMoain.Code;
                        item.ToAccountHs.CostCenter.Code = -1;
                        item.ToAccountHs.Project.Code = -1;
                        ArtikleDebit.Moain.Code = item.ToAccountHs.Moain.Code;
                        ArtikleDebit.CostCenter.Code = item.ToAccountHs.CostCenter.Code;
                        ArtikleDebit.Project.Code = item.ToAccountHs.Project.Code;

                    }
                    //ثبت اطلاعات چک پرداختی
                    if (item.Trs_Type == TrsType.Cheque && item.NoeAmaliyat == TrsOperationType.Payment)
                    {
                        // The payment cheque is accepted only when at least one cheque book is
                        // registered for the selected bank. Otherwise the update ends with a
                        // localized error.
                        sqlCommand = $@" 
                                        SELECT COUNT(Ba.Code) 
                                        FROM DASTACHAK Ds  
                                        INNER JOIN BANK Ba ON Ba.Code = Ds.Code_Bank  
                                        WHERE Ba.Code = {item.Bakninfo.Code.NullIf("null")}";
                        var count = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong();
                        if (count <= 0)
                        {
                            returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CheckbookBankDefinedIncorrect.Message);
                            returnValue.Result = false;
                            return returnValue;
                        }

                        try
                        {
                            // The paid cheque is inserted with its book code and customer code,
                            // each null when 0 or less, and with the current system date. The new
                            // code is written back to item.CheckOut, and the tracking data goes on
                            // the credit line.
                            sqlCommand = TrsQuery.InsertTrsChequeOutSql();
                            sqlParam =AppTools.GetDictionary(item.CheckOut);
                            sqlParam.Add("ChequeBookCode", item.CheckOut.DasteCheck.Code > 0 ? item.CheckOut.DasteCheck.Code : (long?)null);
                            sqlParam.Add("CustomerCode", item.CheckOut.Tarafhesab.Code > 0 ? item.CheckOut.Tarafhesab.Code : (long?)null);
                            sqlParam.Add("DateNow", DateExtensions.GetSystemDate(System.DateTime.Now));
                            item.CheckOut.Code = (await DataAccess.GetSqlResultAsync(connection, sqlCommand, sqlParam)).ToLong();
                            ArtikleCredit.CodeTracking = item.CodeTracking;
                            ArtikleCredit.DateTracking = item.DateTracking;
                        }
                        catch (System.Exception ex)
                        {
                            returnValue.Result = false;
                            returnValue.ErrorDescription.Add(ex.Message);
                            returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorRegisterPaymentCheck.Message);
                            return returnValue;
                        }
                    }


                    // fromArticle is true for every type but Payment and decides which side each
                    // treasury row describes. For non-Payment lines the first row holds the credit
                    // (source) side and the second the debit (destination) side. For Payment the
                    // first row holds the debit side and the second the credit side.
                    bool fromArticle = item.NoeAmaliyat != TrsOperationType.Payment;
                    var trsrizsanadFrom = new TrsDocumentArtiklDto();
                    var trsrizsanadTo = new TrsDocumentArtiklDto();

                    if (fromArticle)
                    {
                        // Codes are read from the accounting lines, not from the item, so a cheque
                        // remap above is carried into these rows.
                        trsrizsanadFrom.FromAccountHs.Tafsil.Code = ArtikleCredit.Tafsil.Code;
                        trsrizsanadFrom.FromAccountHs.Moain.Code = ArtikleCredit.Moain.Code;
                        trsrizsanadFrom.FromAccountHs.CostCenter.Code = ArtikleCredit.CostCenter.Code;
                        trsrizsanadFrom.FromAccountHs.Project.Code = ArtikleCredit.Project.Code;

                        trsrizsanadTo.ToAccountHs.Tafsil.Code = ArtikleDebit.Tafsil.Code;
                        trsrizsanadTo.ToAccountHs.Moain.Code = ArtikleDebit.Moain.Code;
                        trsrizsanadTo.ToAccountHs.CostCenter.Code = ArtikleDebit.CostCenter.Code;
                        trsrizsanadTo.ToAccountHs.Project.Code = ArtikleDebit.Project.Code;

                        // At most one of the bank, cash desk or customer codes is set on each row,
                        // picked by the account type. Any other account type sets none of them.
                        if (item.ToAccountHs.AccountType == AccountType.BANK)
                        {
                            trsrizsanadTo.Bakninfo.Code = item.ToAccountHs.Code;
                        }
                        else if (item.ToAccountHs.AccountType == AccountType.CASH_DESK)
                        {
                            trsrizsanadTo.CashInfo.Code = item.ToAccountHs.Code;
                        }
                        else if (item.ToAccountHs.AccountType == AccountType.CUSTOMER)
                        {
                            trsrizsanadTo.TarafHesab.Code = item.ToAccountHs.Code;
                        }

                        if (item.FromAccountHs.AccountType == AccountType.BANK)
                        {
                            trsrizsanadFrom.Bakninfo.Code = item.FromAccountHs.Code;
                        }
                        else if (item.FromAccountHs.AccountType == AccountType.CASH_DESK)
                        {
                            trsrizsanadFrom.CashInfo.Code = item.FromAccountHs.Code;
                        }
                        else if (item.FromAccountHs.AccountType == AccountType.CUSTOMER)
                        {
                            trsrizsanadFrom.TarafHesab.Code = item.FromAccountHs.Code;
                        }
                    }
                    else
                    {
                        // In the Payment branch the roles swap. The first row takes the debit
                        // line's codes in its destination slot, and the second row takes the
                        // credit line's codes in its source slot.
                        trsrizsanadFrom.ToAccountHs.Tafsil.Code = ArtikleDebit.Tafsil.Code;
                        trsrizsanadFrom.ToAccountHs.Moain.Code = ArtikleDebit.Moain.Code;
                        trsrizsanadFrom.ToAccountHs.CostCenter.Code = ArtikleDebit.CostCenter.Code;
                        trsrizsanadFrom.ToAccountHs.Project.Code = ArtikleDebit.Project.Code;

                        trsrizsanadTo.FromAccountHs.Tafsil.Code = ArtikleCredit.Tafsil.Code;
                        trsrizsanadTo.FromAccountHs.Moain.Code = ArtikleCredit.Moain.Code;
                        trsrizsanadTo.FromAccountHs.CostCenter.Code = ArtikleCredit.CostCenter.Code;
                        trsrizsanadTo.FromAccountHs.Project.Code = ArtikleCredit.Project.Code;


                        // The account-type codes follow the same swap: the destination's bank,
                        // cash desk or customer code goes on the first row.
                        if (item.ToAccountHs.AccountType == AccountType.BANK)
                        {
                            trsrizsanadFrom.Bakninfo.Code = item.ToAccountHs.Code;
                        }
                        else if (item.ToAccountHs.AccountType == AccountType.CASH_DESK)
                        {
                            trsrizsanadFrom.CashInfo.Code = item.ToAccountHs.Code;
                        }
                        else if (item.ToAccountHs.AccountType == AccountType.CUSTOMER)
                        {
                            trsrizsanadFrom.TarafHesab.Code = item.ToAccountHs.Code;
                        }
                        if (item.FromAccountHs.AccountType == AccountType.BANK)
                        {
                            trsrizsanadTo.Bakninfo.Code = item.FromAccountHs.Code;
                        }
                        else if (item.FromAccountHs.AccountType == AccountType.CASH_DESK)
                        {
                            trsrizsanadTo.CashInfo.Code = item.FromAccountHs.Code;
                        }
                        else if (item.FromAccountHs.AccountType == AccountType.CUSTOMER)
                        {
                            trsrizsanadTo.TarafHesab.Code = item.FromAccountHs.Code;
                        }
                    }


                    // A currency code of 0 or less falls back to the base currency from the login
                    // info.
                    trsrizsanadFrom.NoeAmaliyat = item.NoeAmaliyat;
                    trsrizsanadFrom.Currency.Code = item.Currency.Code <= 0 ? baseCurrencyCode : item.Currency.Code;
                    trsrizsanadFrom.Summery = item.Summery;
                    // The first row's amount is always taken from the credit line, and the second
                    // row's from the debit line, whichever side their codes came from. For
                    // example, credit 1500 plus debit 0 gives 1500.
                    trsrizsanadFrom.Mablagh = ArtikleCredit.Badahkar + ArtikleCredit.Bastankar;
                    // When the line is in the base currency, the base amount doubles as the
                    // currency amount. Otherwise the currency amounts are summed, and each null
                    // counts as 0. So a line with only CreditCurrency = 20 yields 20.
                    trsrizsanadFrom.CurrencyMablagh = ArtikleCredit.CodeArz == baseCurrencyCode
                        ? ArtikleCredit.Badahkar + ArtikleCredit.Bastankar
                        : (ArtikleCredit.CreditCurrency.ToDecimal(0) + ArtikleCredit.DebitCurrency.ToDecimal(0));
                    // A cost or income code is kept only for cost/income declarations and other
                    // items. Every other type stores -1.
                    trsrizsanadFrom.CostIncome.Code = item.Trs_Type == TrsType.CostIncomeDeclaration || item.Trs_Type == TrsType.OtherItems ? item.CostIncome.Code : -1;
                    trsrizsanadFrom.CodeTracking = item.CodeTracking;
                    trsrizsanadFrom.DateTracking = item.DateTracking;
                    trsrizsanadFrom.CheckIn = item.CheckIn;
                    trsrizsanadFrom.CheckOut = item.CheckOut;

                    //ثبت ردیف اول
                    if (item.CodeRiz > 0)
                    {
                        trsArticleSql = TrsQuery.GetGenerateSqlUpdateTrsRizSanad(trsrizsanadFrom, fromArticle, item.CodeRiz, true, trsDocument.Code);
                        await DataAccess.ExecuteCommandAsync(connection, trsArticleSql);
                    }
                    else
                    {
                        trsArticleSql = TrsQuery.GetGenerateSqlInsertTrsRizSanad(trsrizsanadFrom, fromArticle, true);
                        // ShomareSanad and CodeRizReltd are 0 for the first row. Its Moin is read
                        // from whichever account slot fromArticle filled.
                        var paramModel1 = new
                        {
                            CodeSanad = trsDocument.Code,
                            ShomareSanad = 0,
                            CodeRizReltd = 0,
                            Moin = fromArticle ? trsrizsanadFrom.FromAccountHs.Moain.Code : trsrizsanadFrom.ToAccountHs.Moain.Code,
                            Mablagh = trsrizsanadFrom.Mablagh,
                            Design = trsrizsanadFrom.Summery,
                            CodeTracking = trsrizsanadFrom.CodeTracking,
                            DateTracking = trsrizsanadFrom.DateTracking,
                            CurrencyMablagh = trsrizsanadFrom.CurrencyMablagh
                        };
                        sqlParam =AppTools.GetDictionary(paramModel1);
                        // The insert script is followed by SELECT @MaxCodeRiz, so the scalar
                        // result is the new row's code.
                        trsArticleCode = (await DataAccess.GetSqlResultAsync(connection, trsArticleSql + " SELECT @MaxCodeRiz", sqlParam)).ToLong();

                        // The reference goes on the line that matches the first row's side. For
                        // Receive, Transfer and any other type that is not Payment that is the
                        // credit line; for Payment it is the debit line. The second row below sets
                        // the opposite line.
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
                    }


                    // The second row is built like the first, but its amounts come from the debit
                    // line.
                    trsrizsanadTo.NoeAmaliyat = item.NoeAmaliyat;
                    trsrizsanadTo.Currency.Code = item.Currency.Code <= 0 ? baseCurrencyCode : item.Currency.Code;
                    trsrizsanadTo.Summery = item.Summery;
                    trsrizsanadTo.Mablagh = ArtikleDebit.Badahkar + ArtikleDebit.Bastankar;
                    trsrizsanadTo.CurrencyMablagh = ArtikleDebit.CodeArz == baseCurrencyCode
                        ? ArtikleDebit.Badahkar + ArtikleDebit.Bastankar
                        : (ArtikleDebit.CreditCurrency.ToDecimal(0) + ArtikleDebit.DebitCurrency.ToDecimal(0));

                    trsrizsanadTo.CodeTracking = item.CodeTracking;
                    trsrizsanadTo.DateTracking = item.DateTracking;
                    trsrizsanadTo.CheckIn = item.CheckIn;
                    trsrizsanadTo.CheckOut = item.CheckOut;


                    // For cheque and guarantee lines, the second row also gets the code of the
                    // cheque in the other direction: the paid cheque's code on Receive and the
                    // received cheque's code on Payment.
                    switch (item.Trs_Type)
                    {
                        case TrsType.Cheque:
                        case TrsType.WarrantyDeclaration:
                            if (item.NoeAmaliyat == TrsOperationType.Receive)
                            {
                                trsrizsanadTo.CheckOut.Code = item.CheckOut.Code;
                            }
                            else if (item.NoeAmaliyat == TrsOperationType.Payment)
                            {
                                trsrizsanadTo.CheckIn.Code = item.CheckIn.Code;
                            }
                            break;
                    }

                    //ثبت ردیف دوم
                    if (item.CodeRiz > 0)
                    {
                        // Updating the second row passes the inverted fromArticle flag and false
                        // for the first-row marker, with the same CodeRiz.
                        trsArticleSql = TrsQuery.GetGenerateSqlUpdateTrsRizSanad(trsrizsanadTo, !fromArticle, item.CodeRiz, false, trsDocument.Code);
                        await DataAccess.ExecuteCommandAsync(connection, trsArticleSql);
                    }
                    else
                    {
                        trsArticleSql = TrsQuery.GetGenerateSqlInsertTrsRizSanad(trsrizsanadTo, !fromArticle, false);
                        // CodeRizReltd links this row to the first row just inserted. If that
                        // insert returned 812, this row is stored with CodeRizReltd 812.
                        var paramModel2 = new
                        {
                            CodeSanad = trsDocument.Code,
                            ShomareSanad = 0,
                            CodeRizReltd = trsArticleCode,
                            Moin = !fromArticle ? trsrizsanadTo.FromAccountHs.Moain.Code : trsrizsanadTo.ToAccountHs.Moain.Code,
                            Mablagh = trsrizsanadTo.Mablagh,
                            Design = trsrizsanadTo.Summery,
                            CodeTracking = trsrizsanadTo.CodeTracking,
                            DateTracking = trsrizsanadTo.DateTracking,
                            CurrencyMablagh = trsrizsanadTo.CurrencyMablagh
                        };
                        sqlParam =AppTools.GetDictionary(paramModel2);
                        trsArticleCode = (await DataAccess.GetSqlResultAsync(connection, trsArticleSql + " SELECT @MaxCodeRiz", sqlParam)).ToLong();
                        // The reference goes on the line opposite to the first row's. After both
                        // inserts, each accounting line points at its own treasury row.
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
                    }
                }

                // Success depends only on the header having a positive Code, since the loop sets
                // no success flag of its own.
                returnValue.Result = trsDocument.Code > 0;
                if (returnValue.Result)
                {
                    var sqlParamLog = new Dictionary<string, object>();
                    // Writes an Edit entry to the change log for the Trs_SanadS header, keyed by
                    // its Code.
                    var sqlLog = GeneralQuery.InsertLogSql("Trs_SanadS"
                        , "Code"
                        , null
                        , "Edit"
                        , TextManager.GetInstance().NewCashDesk
                        , trsDocument.Code.ToString().QuotedNullIf("null")
                        , sqlParamLog);
        
                    await DataAccess.ExecuteCommandAsync(connection, sqlLog, sqlParamLog);
                }
                else
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsertTreasuryDocument.Message);
                }

            }
            catch (System.Exception ex)
            {
                // Any other exception in the update steps becomes a failed result carrying both
                // the raw message and a localized message.
                returnValue.Result = false;
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsertTreasuryDocument.Message);
            }
            return returnValue;

        }

        /// <summary>
        /// Builds the localized description for one treasury line from its type and operation. When
        /// the line's own summary is not empty, it is added in parentheses, so Summery "rent" adds
        /// " (rent)". Types not handled here, and operations not matched inside the cheque branch,
        /// give an empty string. Only the paid cheque case reads the database, through
        /// GetConnection with the given connection, which may be null.
        /// </summary>
        public static async Task<string> GetTrsHsArticleSummeryAsync(TrsDocumentArtiklDto trsArticle, SqlConnection connection = null)
        {
            string summery = "";
            switch (trsArticle.Trs_Type)
            {
                case TrsType.Cash:
                    {
                        // Cash transfers name both accounts through a format string. Receive names
                        // the party, and any other operation is worded as a payment.
                        if (trsArticle.NoeAmaliyat == TrsOperationType.Transfer)
                        {
                            summery = string.Format(TextManager.GetInstance().Format_From_To_BehalfCashTransfer,
                                trsArticle.FromAccountHs.Name, trsArticle.ToAccountHs.Name);
                        }
                        else if (trsArticle.NoeAmaliyat == TrsOperationType.Receive)
                        {
                            summery = TextManager.GetInstance().ReceiveCashToAccount + " " +
                                      trsArticle.TarafHesab.TafsilInfo.Name + (trsArticle.Summery.IsNotEmpty() ? " (" + trsArticle.Summery + ")" : "");
                        }
                        else
                        {
                            summery = TextManager.GetInstance().PaymentCashToAccount + " " +
                                      trsArticle.TarafHesab.TafsilInfo.Name + (trsArticle.Summery.IsNotEmpty() ? " (" + trsArticle.Summery + ")" : "");
                        }

                        break;
                    }
                case TrsType.BankPay:
                    {
                        // Bank lines are worded as a deposit on Receive and as a payment on any
                        // other operation.
                        if (trsArticle.NoeAmaliyat == TrsOperationType.Receive)
                        {
                            summery = TextManager.GetInstance().DepositToBankFromAccount + " " +
                                      trsArticle.TarafHesab.TafsilInfo.Name + (trsArticle.Summery.IsNotEmpty() ? " (" + trsArticle.Summery + ")" : "");
                        }
                        else
                        {
                            summery = TextManager.GetInstance().PaymentFromBankToAccount + " " +
                                      trsArticle.TarafHesab.TafsilInfo.Name + (trsArticle.Summery.IsNotEmpty() ? " (" + trsArticle.Summery + ")" : "");
                        }

                        break;
                    }
                case TrsType.Cheque:
                case TrsType.WarrantyDeclaration:
                    {
                        // A received cheque lists the party, its tracking number as the cheque
                        // number, the cheque bank and the due date. A phone number is added when
                        // TelEtc is not empty text. A null due date leaves its label with no
                        // value.
                        if (trsArticle.NoeAmaliyat == TrsOperationType.Receive)
                        {
                            summery = TextManager.GetInstance().ReceivedCheckFromAccount + " " + trsArticle.TarafHesab.TafsilInfo.Name + " - " +
                                      TextManager.GetInstance().CheckNumber + ": " + trsArticle.CodeTracking + "  " +
                                      TextManager.GetInstance().Bank + ": " + trsArticle.CheckIn.NameBankCheck + " "
                                      + TextManager.GetInstance().DueDate + ": " + trsArticle.CheckIn.DateSarResid?.GetSystemDate()
                                      + (trsArticle.CheckIn.TelEtc != "" ? " - " + TextManager.GetInstance().Tel + ": " + trsArticle.CheckIn.TelEtc : "")
                                      + (trsArticle.Summery.IsNotEmpty() ? " (" + trsArticle.Summery + ")" : "");
                        }
                        else if (trsArticle.NoeAmaliyat == TrsOperationType.Payment)
                        {
                            // The paid cheque's bank name is read from the Bank row joined to the
                            // cheque book's code.
                            string sqlCommand = string.Format(@" 
                                            SELECT T2.Name 
                                            FROM DASTACHAK T1 
                                            INNER JOIN Bank T2 ON T1.Code_Bank = T2.Code
                                            WHERE T1.Code = {0}", trsArticle.CheckOut.DasteCheck.Code);
                            string bankName = (await DataAccess.GetSqlResultAsync(GetConnection(connection), sqlCommand)).ToStringEmpty();
                            summery = TextManager.GetInstance().PaymentCheckToAccount + " " + trsArticle.TarafHesab.TafsilInfo.Name + " - " +
                                      TextManager.GetInstance().CheckNumber + ": " + trsArticle.CheckOut.CheckNo + " " +
                                      TextManager.GetInstance().Bank + ": " + bankName + " " +
                                      TextManager.GetInstance().DueDate + ": " + trsArticle.CheckOut.DateVsol?.GetSystemDate()
                                      + (trsArticle.Summery.IsNotEmpty() ? " (" + trsArticle.Summery + ")" : "");
                        }

                        break;
                    }
                case TrsType.Creditor:
                    {
                        // Creditor lines are worded as a credit declaration on Receive and as a
                        // debt declaration for any other operation.
                        summery = (trsArticle.NoeAmaliyat == TrsOperationType.Receive
                                      ? TextManager.GetInstance().ForRegisterCreditDeclaration
                                      : TextManager.GetInstance().ForRegisterDebtDeclaration)
                                  + (trsArticle.Summery.IsNotEmpty() ? " (" + trsArticle.Summery + ")" : "");
                        break;
                    }
                case TrsType.OtherItems:
                    {
                        // Other items follow the same split: received on Receive and paid for any
                        // other operation.
                        summery = (trsArticle.NoeAmaliyat == TrsOperationType.Receive
                                      ? TextManager.GetInstance().ReceivedOtherItems
                                      : TextManager.GetInstance().PaymentOtherItems)
                                  + (trsArticle.Summery.IsNotEmpty() ? " (" + trsArticle.Summery + ")" : "");
                        break;
                    }
            }

            return summery;
        }
        #endregion
    }
}
