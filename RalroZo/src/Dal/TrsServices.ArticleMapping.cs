/*
 * Builds treasury document lines and runs the reads and checks around them: a customer's account
 * balance, the bank list and a paged customer-account lookup. MappingTrsArtikles turns each
 * pay/receive input into a TrsDocumentArtiklDto. It fills a source and a destination AccountHs
 * according to the operation type (payment or receipt) and the transfer type (cash, cheque,
 * PosPay, expense and others). GetTransferTrsArticleAsync first calls ValidateTransfer, then looks
 * up the source and destination cash desk or bank and writes a single transfer line into the
 * caller's TrsDocument. The year, branch, base currency and user code all come from
 * ConstManager.LoginInfo.
 */
using System.Collections.Generic;
using System.Linq;
using Utils;
using RalroZo.Models;
using RalroZo.Utils;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System;

namespace RalroZo.Dal
{
    public partial class TrsServices : BaseService
    {
        #region Read
        /// <summary>
        /// Looks up the customer's tafsil code before the query because the balance query filters
        /// by tafsil code, not by customer code. The moain, cost center and project codes and the
        /// login's current year are passed as parameters, and the single scalar result is converted
        /// to decimal.
        /// </summary>
        public static async Task<decimal> GetRemainderAsync(long moain, long customerCode, long costCenter, long project)
        {

            long tafsilCode = await GeneralServices.GetCustomerTafsilCodeAsync(customerCode);

            string sqlCommand = TrsQuery.GetRemainderSql();
            var sqlParam = new { MoainCode = moain, TafsilCode = tafsilCode, CostCenterCode = costCenter, ProjectCode = project, Year = ConstManager.LoginInfo.CurrentYear };

            decimal returnValue = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToDecimal();
            return returnValue;
        }

        public static async Task<List<CodeNameModel>> GetBankListAsync()
        {

            // Runs the bank list query without parameters and maps each row onto a CodeNameModel.
            string sqlCommand = TrsQuery.GetBankListSql();

            List<CodeNameModel> returnValue = await DataAccess.GetTempDataSetAsync<CodeNameModel>(GetConnection(), sqlCommand);
            return returnValue;
        }

        #endregion

        #region Lookup

        public static async Task<List<CustomerMoainModel>> GetCustomerMoainListAsync(string filter, string sort, int pageNo, string selectedCode, string search, string selectionCriteria)
        {

            // The sort falls back to MoainCode,TafsilCode, and GetGridSort also receives
            // selectedCode. The grid filter and the search text are merged into one criteria
            // string before the extra conditions below are appended.
            sort = AppTools.GetGridSort(sort, "MoainCode,TafsilCode", selectedCode);
            filter = AppTools.GetCriteriaFromGrid(filter, search);

            // selectionCriteria arrives as values already joined by the quote-comma-quote
            // separator, so only the outer quotes and parentheses are added here.
            if (selectionCriteria.IsNotEmpty())
                filter += " AND Code IN ('" + EscapeSqlInListValues(selectionCriteria) + "')";

            // In SQL, AND binds tighter than OR, so the selected row is returned even when it
            // fails the other conditions. For example, "X AND Code IN ('5','7') or Code = N'9'"
            // also yields code 9. Single quotes in the code are doubled.
            if (selectedCode.IsNotEmpty())
                filter += " or Code = N'" + selectedCode.Replace("'", "''") + "'";

            string sqlCommand = TrsQuery.GetCustomerMoainListSql();

            var sqlParam = new { Year = ConstManager.LoginInfo.CurrentYear, BranchCode = ConstManager.LoginInfo.BranchCode };

            List<CustomerMoainModel> returnValue =
                await DataAccess.GetTempDataSetAsync<CustomerMoainModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);
            return returnValue;
        }

        private static string EscapeSqlInListValues(string values)
        {
            // Splits on the quote-comma-quote separator, doubles single quotes inside each value
            // and joins with the same separator. For example, "A','O'B" becomes "A','O''B", which
            // the caller wraps as ('A','O''B').
            return string.Join("','", values.Split(new[] { "','" }, StringSplitOptions.None)
                                            .Select(v => v.Replace("'", "''")));
        }

        #endregion

        #region Document Transaction
        /// <summary>
        /// Produces one DTO per input item, in input order. Cheque-out and cheque-in objects are
        /// attached to every line, but they are filled only for cheque payments and cheque receipts
        /// respectively. The optional connection is passed to the SetChildAsync loads of the cash
        /// desk, bank and customer. When isChequeOpeningDocument is true, the customer lookup and
        /// the customer side of the accounts are skipped.
        /// </summary>
        public static async Task<List<TrsDocumentArtiklDto>> MappingTrsArtikles(List<PayReceiveArticleParamModel> trsArtikles, SqlConnection connection = null
                                                                          , bool isChequeOpeningDocument = false)
        {
            var trsArtiklesDto = new List<TrsDocumentArtiklDto>();

            foreach (var item in trsArtikles)
            {
                var trsArtikleDto = new TrsDocumentArtiklDto();
                TrscheckProps trsCheckIn = new TrscheckProps();
                TrscheckOut trsCheckOut = new TrscheckOut();
                AccountHs fromAccount = new AccountHs();
                AccountHs toAccount = new AccountHs();

                // A cheque payment fills the outgoing cheque: number and due date from the
                // tracking fields, cheque book and customer codes, and the amount. The cheque type
                // falls back to 1 when it can't be parsed.
                if (item.TrsType == (int)EnumManager.TransferType.Cheque && item.TrsOperationType == EnumManager.TrsOperationType.Payment)
                {
                    trsCheckOut.CheckNo = item.TrackingCode;
                    trsCheckOut.DateVsol = DateExtensions.GetSystemDate(item.TrackingDate);
                    trsCheckOut.DasteCheck.Code = item.ChequeBookCode.ToLong(-1);
                    trsCheckOut.Tarafhesab.Code = item.CustomerCode.ToLong(-1);
                    trsCheckOut.SummeryCheck = item.Summery;
                    trsCheckOut.Mablagh = item.Price.ToDecimal();
                    trsCheckOut.RegDate = DateTime.Now;
                    trsCheckOut.CheckType = item.ChequeType.ToInt(1);
                }

                else if (item.TrsType == (int)EnumManager.TransferType.Cheque && item.TrsOperationType == EnumManager.TrsOperationType.Receive)
                {
                    trsCheckIn.CheckNo = item.TrackingCode;
                    trsCheckIn.DateSarResid = DateExtensions.GetSystemDate(item.TrackingDate);
                    trsCheckIn.RegDate = DateTime.Now;
                    trsCheckIn.NameBankCheck = item.ChequeBankName;
                    trsCheckIn.TelEtc = item.TelEtc;
                    trsCheckIn.Summery = item.Summery;
                    trsCheckIn.Mablagh = item.Price.ToDecimal();
                    trsCheckIn.Tarafhesab.Code = item.CustomerCode.ToLong(-1);
                    trsCheckIn.CheckType =  item.ChequeType.ToInt(1);
                }
                else if (item.TrsType == (int)EnumManager.TransferType.DocExpense)
                {
                    // Cost/income type is 2 for a receipt and 1 for any other operation.
                    // SetChildAsync here is called without the shared connection.
                    trsArtikleDto.CostIncome.Id = item.CostIncomeCode.ToLong(-1);
                    trsArtikleDto.CostIncome.Type = item.TrsOperationType == EnumManager.TrsOperationType.Receive ? 2 : 1;
                    await trsArtikleDto.CostIncome.SetChildAsync();
                }

                // Cash desk and bank codes are copied for every item type, with -1 when the input
                // is empty. Which of them is actually used is decided further down.
                trsArtikleDto.CashInfo.Code = item.CashDeskCode.ToLong(-1);
                trsArtikleDto.Bakninfo.Code = item.BankCode.ToLong(-1);

                trsArtikleDto.CodeTracking = item.TrackingCode;
                trsArtikleDto.DateTracking = item.TrackingDate;
                trsArtikleDto.Trs_Type = item.TrsType.ToLong(-1);
                trsArtikleDto.Mablagh = item.Price.ToDecimal();
                // A missing or unparsable currency code (-1) falls back to the login's base
                // currency. An empty value gives the base currency, while "3" gives 3.
                trsArtikleDto.Currency.Code = item.CurrencyCode.ToLong(-1) == -1
                    ? ConstManager.LoginInfo.BaseCurrencyCode : item.CurrencyCode.ToLong(-1);


                trsArtikleDto.TarafHesab.Code = item.CustomerCode.ToLong(-1);
                trsArtikleDto.TelEtc = item.TelEtc;
                trsArtikleDto.Summery = item.Summery;
                trsArtikleDto.DasteCheck.Code = item.ChequeBookCode.ToLong(-1);
                trsArtikleDto.DasteCheck.Summery = item.Summery;
                trsArtikleDto.NoeAmaliyat = item.TrsOperationType;
                trsArtikleDto.CheckOut = trsCheckOut;
                trsArtikleDto.CheckIn = trsCheckIn;

                // Both accounts start from the caller's codes. The branches below overwrite the
                // side that belongs to the customer, the cash desk or the bank, so only the
                // remaining side keeps these input values.
                fromAccount.Moain.Code = item.FromMoainCode.ToLong(-1);
                fromAccount.Tafsil.Code = item.FromTafsilCode.ToLong(-1);
                fromAccount.CostCenter.Code = item.FromCostCenterCode.ToLong(-1);
                fromAccount.Project.Code = item.FromProjectCode.ToLong(-1);

                toAccount.Moain.Code = item.ToMoainCode.ToLong(-1);
                toAccount.Tafsil.Code = item.ToTafsilCode.ToLong(-1);
                toAccount.CostCenter.Code = item.ToCostCenterCode.ToLong(-1);
                toAccount.Project.Code = item.ToProjectCode.ToLong(-1);

                // These loads run before the account branches, because those branches read
                // CashMoain, CashDeskMoain, PayableMoain and Tafsil from these two objects.
                await trsArtikleDto.CashInfo.SetChildAsync(connection);
                await trsArtikleDto.Bakninfo.SetChildAsync(connection);

                // Expense and customer-discount lines keep the caller-supplied accounts unchanged
                // apart from currency. Every other type gets its customer and cash/bank sides
                // assigned here.
                if (item.TrsType != (int)EnumManager.TransferType.DocExpense && item.TrsType != (int)EnumManager.TransferType.DocCustomerDiscount)
                {
                    // On a payment the customer becomes the destination and the source's cost
                    // center and project are cleared to -1. On a receipt it is the mirror image.
                    // The customer's tafsil comes from the loaded TarafHesab, not from the input.
                    if (isChequeOpeningDocument.Not())
                    {
                        await trsArtikleDto.TarafHesab.SetChildAsync(connection);

                        if (item.TrsOperationType == EnumManager.TrsOperationType.Payment)
                        {
                            toAccount.AccountType = EnumManager.AccountType.CUSTOMER;
                            toAccount.Code = trsArtikleDto.TarafHesab.Code;
                            toAccount.Tafsil.Code = trsArtikleDto.TarafHesab.TafsilInfo.Code;

                            fromAccount.CostCenter.Code = -1L;
                            fromAccount.Project.Code = -1L;
                        }
                        else
                        {
                            fromAccount.AccountType = EnumManager.AccountType.CUSTOMER;
                            fromAccount.Code = trsArtikleDto.TarafHesab.Code;
                            fromAccount.Tafsil.Code = trsArtikleDto.TarafHesab.TafsilInfo.Code;

                            toAccount.CostCenter.Code = -1L;
                            toAccount.Project.Code = -1L;
                        }
                    }

                    // For cash lines the cash desk is the source on a payment and the destination
                    // on a receipt, using its CashMoain code in both cases.
                    if (item.TrsType == (int)EnumManager.TransferType.Cash)
                    {
                        if (item.TrsOperationType == EnumManager.TrsOperationType.Payment)
                        {
                            fromAccount.AccountType = EnumManager.AccountType.CASH_DESK;
                            fromAccount.Code = trsArtikleDto.CashInfo.Code;
                            fromAccount.Moain.Code = trsArtikleDto.CashInfo.CashMoain.Code;
                            fromAccount.Tafsil.Code = trsArtikleDto.CashInfo.Tafsil.Code;
                        }
                        else
                        {
                            toAccount.AccountType = EnumManager.AccountType.CASH_DESK;
                            toAccount.Code = trsArtikleDto.CashInfo.Code;
                            toAccount.Moain.Code = trsArtikleDto.CashInfo.CashMoain.Code;
                            toAccount.Tafsil.Code = trsArtikleDto.CashInfo.Tafsil.Code;
                        }
                    }

                    else
                    {
                        // For non-cash payments the bank is the source. PosPay uses the bank's
                        // CashMoain, and every other type (such as a cheque) uses its
                        // PayableMoain.
                        if (item.TrsOperationType == EnumManager.TrsOperationType.Payment)
                        {
                            fromAccount.AccountType = EnumManager.AccountType.BANK;
                            fromAccount.Code = trsArtikleDto.Bakninfo.Code;
                            fromAccount.Moain.Code = item.TrsType == (int)EnumManager.TransferType.PosPay ? trsArtikleDto.Bakninfo.CashMoain.Code : trsArtikleDto.Bakninfo.PayableMoain.Code;
                            fromAccount.Tafsil.Code = trsArtikleDto.Bakninfo.Tafsil.Code;
                        }
                        else
                        {
                            // For non-cash receipts, PosPay lands in the bank's CashMoain. Any
                            // other type goes to the cash desk under CashDeskMoain, not the
                            // CashMoain used by the cash branch above.
                            if (item.TrsType == (int)EnumManager.TransferType.PosPay)
                            {
                                toAccount.AccountType = EnumManager.AccountType.BANK;
                                toAccount.Code = trsArtikleDto.Bakninfo.Code;
                                toAccount.Moain.Code = trsArtikleDto.Bakninfo.CashMoain.Code;
                                toAccount.Tafsil.Code = trsArtikleDto.Bakninfo.Tafsil.Code;
                            }
                            else
                            {
                                toAccount.AccountType = EnumManager.AccountType.CASH_DESK;
                                toAccount.Code = trsArtikleDto.CashInfo.Code;
                                toAccount.Moain.Code = trsArtikleDto.CashInfo.CashDeskMoain.Code;
                                toAccount.Tafsil.Code = trsArtikleDto.CashInfo.Tafsil.Code;
                            }
                        }
                    }
                }

                // A currency amount is set only for foreign currency. For example, price 100 with
                // currency 3 ≠ base gives CurrencyAmount 100 on both sides, while base currency
                // leaves CurrencyAmount at its default. An unparsable rate becomes 1.
                if (trsArtikleDto.Currency.Code != ConstManager.LoginInfo.BaseCurrencyCode)
                {
                    fromAccount.CurrencyAmount = item.Price.ToDecimal();
                    toAccount.CurrencyAmount = item.Price.ToDecimal();
                }

                fromAccount.CurrencyCode = trsArtikleDto.Currency.Code;
                fromAccount.CurrencyRate = item.CurrencyRate.ToDecimal(1m);

                toAccount.CurrencyCode = trsArtikleDto.Currency.Code;
                toAccount.CurrencyRate = item.CurrencyRate.ToDecimal(1m);

                trsArtikleDto.FromAccountHs = fromAccount;
                trsArtikleDto.ToAccountHs = toAccount;

                // A positive item code is kept, and zero or a negative code is stored as -1.
                trsArtikleDto.CodeRiz = item.Code > 0 ? item.Code : -1;

                trsArtiklesDto.Add(trsArtikleDto);
            }
            return trsArtiklesDto;
        }

        /// <summary>
        /// Builds one transfer line from a cash desk or bank to another cash desk or bank.
        /// Validation runs first, and any failing validation or lookup returns Result false with
        /// one message. The caller's trsDocument is written only at the end, so it is left
        /// untouched whenever an early return happens.
        /// </summary>
        private static async Task<ResultModel> GetTransferTrsArticleAsync(TransferDocumentParamModel transfer, TrsDocument trsDocument)
        {
            ResultModel returnValue = ValidateTransfer(transfer);
            if (returnValue.Result.Not()) return returnValue;
            long baseCurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode;

            TrsDocumentArtiklDto trsArticle = new TrsDocumentArtiklDto();
            AccountHs fromAccount = new AccountHs();
            // The currency defaults to the base currency when the code is missing, zero or
            // negative. The destination account repeats the same rule.
            fromAccount.CurrencyCode = transfer.CurrencyCode.ToLong(-1) > 0 ? transfer.CurrencyCode.ToLong(-1) : baseCurrencyCode;


            string sqlCommand;
            // حساب منبع وجه
            if (transfer.FromCashDeskCode.ToLong(-1) > 0)
            {
                // ValidateTransfer guarantees exactly one source is positive, so a non-positive
                // cash desk code means the bank is used. Columns are aliased to CashDeskParamModel
                // property names.
                sqlCommand = string.Format(@" 
                                SELECT Code,
                                       Name = NameMasul,
                                       CashMoainCode = Moain_Nagd,
                                       TafsilCode= HesabNo 
                                FROM   Khz_Sandogh 
                                WHERE  Code = {0}", transfer.FromCashDeskCode);

                var cashDesk = (await DataAccess.GetTempDataSetAsync<CashDeskParamModel>(GetConnection(), sqlCommand)).FirstOrDefault();
                // The lookup must return a row with a positive Code. Otherwise the transfer is
                // rejected as a missing source cash desk.
                if (cashDesk != null && cashDesk.Code > 0)
                {
                    fromAccount.AccountType = EnumManager.AccountType.CASH_DESK;
                    fromAccount.Code = cashDesk.Code;
                    fromAccount.Name = cashDesk.Name;
                    fromAccount.Moain.Code = cashDesk.CashMoainCode.ToLong(-1);
                    fromAccount.Tafsil.Code = cashDesk.TafsilCode.ToLong(-1);
                }
                else
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CashDeskTransmitterNotExist.Message);
                    return returnValue;
                }
            }
            else
            {
                // Banks are posted against their cash moain and cash tafsil columns, and the
                // destination lookup uses the same ones.
                sqlCommand = string.Format(@" 
                                SELECT Code,
                                       Name,
                                       CashMoainCode = Moain_nagdi,
                                       TafsilCode= HesabNaghdi 
                                FROM   Bank 
                                WHERE  Code = {0}", transfer.FromBankCode);

                BankParamModel bank = (await DataAccess.GetTempDataSetAsync<BankParamModel>(GetConnection(), sqlCommand)).FirstOrDefault();
                if (bank != null && bank.Code > 0)
                {
                    fromAccount.AccountType = EnumManager.AccountType.BANK;
                    fromAccount.Code = bank.Code;
                    fromAccount.Name = bank.Name;
                    fromAccount.Moain.Code = bank.CashMoainCode.ToLong(-1);
                    fromAccount.Tafsil.Code = bank.TafsilCode.ToLong(-1);
                }
                else
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().BankTransmitterNotExist.Message);
                    return returnValue;
                }
            }
            AccountHs toAccount = new AccountHs();
            toAccount.CurrencyCode = transfer.CurrencyCode.ToLong(-1) > 0 ? transfer.CurrencyCode.ToLong(-1) : baseCurrencyCode;
            // حساب مقصد وجوه
            if (transfer.ToCashDeskCode.ToLong(-1) > 0)
            {
                sqlCommand = string.Format(@"
                                SELECT Code,
                                       Name = NameMasul,
                                       CashMoainCode = Moain_Nagd,
                                       TafsilCode= HesabNo 
                                FROM   Khz_Sandogh 
                                WHERE  Code = {0}", transfer.ToCashDeskCode);
                // Same lookup as the source side, but a missing row yields the destination cash
                // desk error.
                CashDeskParamModel cashDesk = (await DataAccess.GetTempDataSetAsync<CashDeskParamModel>(GetConnection(), sqlCommand)).FirstOrDefault();
                if (cashDesk != null && cashDesk.Code > 0)
                {
                    toAccount.AccountType = EnumManager.AccountType.CASH_DESK;
                    toAccount.Code = cashDesk.Code;
                    toAccount.Name = cashDesk.Name;
                    toAccount.Moain.Code = cashDesk.CashMoainCode.ToLong(-1);
                    toAccount.Tafsil.Code = cashDesk.TafsilCode.ToLong(-1);
                }
                else
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CashDeskTransceiverNotExist.Message);
                    return returnValue;
                }
            }
            else
            {
                sqlCommand = string.Format(@" 
                                SELECT Code,
                                       Name,
                                       CashMoainCode = Moain_nagdi,
                                       TafsilCode= HesabNaghdi 
                                FROM   Bank 
                                WHERE  Code = {0} ", transfer.ToBankCode);

                // Same lookup as the source bank, but a missing row yields the destination bank
                // error.
                BankParamModel bank = (await DataAccess.GetTempDataSetAsync<BankParamModel>(GetConnection(), sqlCommand)).FirstOrDefault();
                if (bank != null && bank.Code > 0)
                {
                    toAccount.AccountType = EnumManager.AccountType.BANK;
                    toAccount.Code = bank.Code;
                    toAccount.Name = bank.Name;
                    toAccount.Moain.Code = bank.CashMoainCode.ToLong(-1);
                    toAccount.Tafsil.Code = bank.TafsilCode.ToLong(-1);
                }
                else
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().BankTransceiverNotExist.Message);
                    return returnValue;
                }
            }

            // Both sides share one currency, so checking the source is enough. The chained
            // assignment gives both the same rate, with 1 when it can't be parsed.
            if (fromAccount.CurrencyCode != baseCurrencyCode)
            {
                fromAccount.CurrencyAmount = transfer.Price.ToDecimal();
                toAccount.CurrencyAmount = transfer.Price.ToDecimal();
            }
            fromAccount.CurrencyRate = toAccount.CurrencyRate = transfer.CurrencyRate.ToDecimal(1m);
            trsArticle.NoeAmaliyat = EnumManager.TrsOperationType.Transfer;
            trsArticle.FromAccountHs = fromAccount;
            trsArticle.ToAccountHs = toAccount;
            // The line is always type 0 with the Transfer operation. The summary is formatted from
            // the source and destination names taken from the lookups.
            trsArticle.Trs_Type = 0;
            trsArticle.Mablagh = transfer.Price;
            trsArticle.Currency.Code = fromAccount.CurrencyCode;
            trsArticle.Summery = string.Format(TextManager.GetInstance().Format_From_To_BehalfCashTransfer, fromAccount.Name, toAccount.Name);

            // Replaces any existing lines in the document with this single transfer line.
            trsDocument.TrsDetail = new List<TrsDocumentArtiklDto>() { trsArticle };
            trsDocument.Summery = transfer.Summery;
            // An empty local date uses the current time; otherwise the local date is converted
            // with GetSystemDate. The year and user code come from the login.
            trsDocument.DocDate = transfer.TrsDocumentDateLocal.IsEmpty() ? DateTime.Now : DateExtensions.GetSystemDate(transfer.TrsDocumentDateLocal);
            trsDocument.Salmali = ConstManager.LoginInfo.CurrentYear;
            trsDocument.UserInfo.Code = ConstManager.LoginInfo.UserCode.ToLong(-1);

            return returnValue;
        }


        #endregion

        #region Validation

        /// <summary>
        /// Checks run in order and stop at the first failure: the name must be non-empty, KolCode
        /// must be positive, and a positive Id must not belong to another row. An Id of zero or
        /// less skips the duplicate query.
        /// </summary>
        private static async Task<ResultModel> ValidationCostIncomeAsync(CostIncomeParamModel costIncome)
        {
            ResultModel returnValue = new ResultModel();

            if (costIncome.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NameNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }

            if (costIncome.KolCode <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TotalAccountNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (costIncome.Id > 0)
            {
                // Excluding the row's own Code lets an edited record keep its Id. For example, row
                // Code 5 with Id 12 fails only if another Code, say 8, already has Id 12.
                string sqlCommand = string.Format(@"
                                    SELECT COUNT(*) FROM Trs_Hazineh_Daramad 
                                    WHERE Id = {0} AND Code <> {1}", costIncome.Id, costIncome.Code);
                long count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToLong(-1);
                if (count > 0)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().IdDuplicate.Message);
                    returnValue.Result = false;
                    return returnValue;
                }
            }

            return returnValue;
        }
        /// <summary>
        /// Requires exactly one positive source (cash desk or bank) and exactly one positive
        /// destination, and rejects the same cash desk or the same bank on both sides. The first
        /// failing check returns, so at most one message is added.
        /// </summary>
        private static ResultModel ValidateTransfer(TransferDocumentParamModel transfer)
        {
            ResultModel returnValue = new ResultModel();
            if (transfer.FromCashDeskCode.ToLong(-1) <= 0 && transfer.FromBankCode.ToLong(-1) <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CashDeskOrTransmitterBankNotEntered.Message);
                return returnValue;
            }
            if (transfer.ToCashDeskCode.ToLong(-1) <= 0 && transfer.ToBankCode.ToLong(-1) <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CashDeskOrTransceiverBankNotEntered.Message);
                return returnValue;
            }
            if (transfer.FromCashDeskCode.ToLong(-1) > 0 && transfer.FromBankCode.ToLong(-1) > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CashDeskOrBankCantTransmitterSameTime.Message);
                return returnValue;
            }
            if (transfer.ToCashDeskCode.ToLong(-1) > 0 && transfer.ToBankCode.ToLong(-1) > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CashDeskOrBankCantTransceiverSameTime.Message);
                return returnValue;
            }

            // The positive guard is needed because two missing codes both read as -1 and would
            // otherwise match. Codes are compared only within one kind, so cash desk 4 to bank 4
            // passes.
            if (transfer.FromCashDeskCode.ToLong(-1) > 0 && transfer.FromCashDeskCode.ToLong(-1) == transfer.ToCashDeskCode.ToLong(-1))
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SourceAndDestinationAccountsCantBeTheSame.Message);
                return returnValue;
            }

            if (transfer.FromBankCode.ToLong(-1) > 0 && transfer.FromBankCode.ToLong(-1) == transfer.ToBankCode.ToLong(-1))
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SourceAndDestinationAccountsCantBeTheSame.Message);
                return returnValue;
            }

            return returnValue;
        }
        #endregion
    }
}
