/*
 * Exposes the treasury operations as HTTP POST actions on a class derived from BaseApi. It covers
 * receipts and payments, cash desks, bank accounts, funders and their documents, cheque books and
 * cheque operations, cost and income items, and cash/bank transfers. Most actions follow one
 * shape: prepare the request data, call a TrsServices or GeneralServices method, return its result
 * on success, and otherwise pass an ErrorApiModel to RaiseError. A thrown exception becomes an
 * error whose Message comes from an ErrorManager entry and whose Description is the exception
 * text. A service result with Result false becomes an error built from its ErrorMessage and
 * ErrorDescription lists joined with "<br />". List actions often build a textual filter and sort
 * before the service call, and two private helpers fill unset bank and cash desk account codes
 * from configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Utils;
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
using ObvoMex.Utils;

namespace RalroZo.Services
{
    /// <summary>
    /// Declares no fields, so actions keep no state between calls. The current user code and year
    /// are read from ConstManager.LoginInfo (LoginInfo in GetMaxTrsDocumentCode) inside each
    /// action, which ties every saved document and most lookups to the logged-in session.
    /// </summary>
    public class TreasuryApi : BaseApi
    {
        #region Actions

        #region دریافت و پرداخت

        /// <summary>
        /// Saves a receipt/payment document and returns its saved code, the current year and
        /// whether the client should print it. The header comes from the model plus the login's
        /// user and year. The articles are converted by TrsServices.MappingTrsArtikles before the
        /// document is inserted or updated.
        /// </summary>
        [HttpPost]
        public async Task<TrsPayReceiveResult> InsertPayReceive([FromBody] PayReceiveParamModel model)
        {
            // Declared outside the try so the failure branch after the catch can read it. The
            // catch always returns, so execution reaches that branch only when the service call
            // completed and reported Result false.
            ResultModel result;

            try
            {
                // UserInfo uses a nested object initializer without new, so it assigns Code on the
                // UserInfo instance the new TrsDocument already holds instead of replacing it. The
                // header Code goes through ToLong(-1), while the insert/update branch below tests
                // model.Code directly.
                var trsDocument = new TrsDocument
                {
                    Summery = model.Summery,
                    DocDate = model.Date.GetSystemDate(),
                    CodeAtfSanad = model.DocumentNumber,
                    Code = model.Code.ToLong(-1),
                    UserInfo = { Code = ConstManager.LoginInfo.UserCode.ToLong(-1) },
                    Salmali = ConstManager.LoginInfo.CurrentYear,
                    TrsDetail = await TrsServices.MappingTrsArtikles(model.TrsArtikles)
                };

                // A Code of zero or below means the client has no saved document yet, so it is
                // inserted. Any positive Code, for example 57, sends the document to
                // UpdateTrsDocumentAsync as document 57.
                if (model.Code <= 0)
                    result = await TrsServices.InsertTrsDocumentAsync(trsDocument);
                else
                    result = await TrsServices.UpdateTrsDocumentAsync(trsDocument);

                // On success the result is reshaped into a TrsPayReceiveResult. On failure control
                // drops out of the try to the error built from the service's messages.
                if (result.Result)
                {
                    // The PrintAfterSaveTrs setting is fetched only after a successful save and
                    // decides whether the client prints the document straight away.
                    var configResult = await GeneralServices.GetConfigArrayAsync(new List<string>
                    {
                        "PrintAfterSaveTrs",
                    });

                    // The request list holds exactly one name, so index 0 is that setting. IsPrint
                    // is true only when its value is the string "1"; "0", an empty value or any
                    // other text means no print.
                    var print = configResult[0].Value;
                    // Code comes from the service's ReturnValue, not from the request, so after an
                    // insert the client learns the code that was assigned. FinalMessage lines are
                    // joined with "<br />" for display as HTML.
                    return new TrsPayReceiveResult()
                    {
                        Message = string.Join("<br />", result.FinalMessage),
                        Code = result.ReturnValue.ToLong(-1),
                        IsPrint = print == "1",
                        CurrentYear = trsDocument.Salmali
                    };
                }
            }
            catch (Exception e)
            {
                // Any exception while building, mapping or saving lands here. The generic
                // ErrorPerformingOperation text becomes the user message, the exception text goes
                // to Description, and GetErrorNumber supplies the error code.
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<TrsPayReceiveResult>(errorApi);
            }

            // Error path for a service-reported failure. Each ErrorMessage and ErrorDescription
            // entry becomes one HTML line, so messages "A" and "B" give "A<br />B".
            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<TrsPayReceiveResult>(errorResult);
        }

        /// <summary>
        /// Same flow as InsertPayReceive, except that it always calls UpdateTrsDocumentAsync
        /// whatever Code holds. A request with a Code of zero or below therefore reaches the update
        /// service rather than an insert.
        /// </summary>
        [HttpPost]
        public async Task<TrsPayReceiveResult> UpdatePayReceive([FromBody] PayReceiveParamModel model)
        {
            ResultModel result;

            try
            {
                // Built exactly as in InsertPayReceive, so both actions send identical headers and
                // mapped articles for the same request.
                var trsDocument = new TrsDocument
                {
                    Summery = model.Summery,
                    DocDate = model.Date.GetSystemDate(),
                    CodeAtfSanad = model.DocumentNumber,
                    Code = model.Code.ToLong(-1),
                    UserInfo = { Code = ConstManager.LoginInfo.UserCode.ToLong(-1) },
                    Salmali = ConstManager.LoginInfo.CurrentYear,
                    TrsDetail = await TrsServices.MappingTrsArtikles(model.TrsArtikles)
                };

                // No branching on Code here, unlike InsertPayReceive.
                result = await TrsServices.UpdateTrsDocumentAsync(trsDocument);

                if (result.Result)
                {
                    var configResult = await GeneralServices.GetConfigArrayAsync(new List<string>
                    {
                        "PrintAfterSaveTrs",
                    });

                    // Index 0 is the single requested PrintAfterSaveTrs value; only "1" turns
                    // printing on.
                    var print = configResult[0].Value;
                    return new TrsPayReceiveResult()
                    {
                        Message = string.Join("<br />", result.FinalMessage),
                        Code = result.ReturnValue.ToLong(-1),
                        IsPrint = print == "1",
                        CurrentYear = trsDocument.Salmali
                    };
                }
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<TrsPayReceiveResult>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<TrsPayReceiveResult>(errorResult);
        }

        /// <summary>
        /// Deletes the treasury documents whose codes are in CodeList with one service call and
        /// passes a successful ResultModel back unchanged. Exceptions report
        /// ErrorDeleteTreasuryDocument rather than the generic message.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeletePayReceive([FromBody] TrsDocumentSerialListParamModel model)
        {
            ResultModel result;

            try
            {
                // The whole list goes to the service at once, so how a partial failure is reported
                // depends on the service's ResultModel.
                result = await TrsServices.DeleteTrsDocumentAsync(model.CodeList);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteTreasuryDocument.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Loads one receipt/payment document by Code. The service result is returned as is, and
        /// only an exception is turned into an error response.
        /// </summary>
        [HttpPost]
        public async Task<PayReceiveModel> GetPayReceive([FromBody] TrsDocumentSerialParamModel model)
        {
            try
            {
                var result = await TrsServices.GetPayReceiveAsync(model.Code);
                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<PayReceiveModel>(errorApi);
            }
        }

        /// <summary>
        /// Returns one page of a document's articles. The grid filter and sort are normalised
        /// before the service call, and the document Code and PageNo are passed through.
        /// </summary>
        [HttpPost]
        public async Task<List<PayReceiveArticleLiteModel>> GetPayReceivedArticleLiteList([FromBody] TrsDocumentSerialFilterParamModel model)
        {
            try
            {
                var filter = model.Filter;
                var sort = model.Sort;

                // An empty filter, or one containing '^', is treated as grid criteria and rebuilt
                // by AppTools.GetCriteriaFromGrid with Code as the id field. Any other non-empty
                // filter is passed through untouched.
                if (filter.IsEmpty() || filter.Contains('^'))
                {
                    filter = AppTools.GetCriteriaFromGrid(filter, fieldId: "Code");
                }

                // Grid sort names can carry a Local suffix; Replace removes every occurrence of
                // "Local", so "DocDateLocal DESC" becomes "DocDate DESC". The IsNotEmpty check
                // comes first because this action has no default sort and Sort may be empty.
                if (sort.IsNotEmpty() && sort.Contains("Local")) sort = sort.Replace("Local", "");

                // The normalised filter and sort, the document Code and the PageNo go to the
                // service together.
                var articleList = await TrsServices.GetPayReceivedArticleLiteListAsync(model.Code, filter, sort, model.PageNo);
                return articleList;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<PayReceiveArticleLiteModel>>(errorApi);
            }
        }

        /// <summary>
        /// Returns one page of receipt/payment documents. It combines the grid filter, an optional
        /// selection list, an optional own-documents restriction and the date, code, state and type
        /// ranges handled by the service.
        /// </summary>
        [HttpPost]
        public async Task<List<PayReceiveDetailsModel>> GetPayReceivedList([FromBody] PayReceivedFilterParamModel model)
        {
            try
            {
                var filter = model.Filter;

                // Without a client sort the list is ordered by Code descending, highest codes
                // first.
                var sort = model.Sort.IsEmpty() ? "Code DESC" : model.Sort;

                // Same grid-criteria rule as the article list: empty or '^'-containing filters are
                // rebuilt with Code as the id field.
                if (filter.IsEmpty() || filter.Contains('^')) filter = AppTools.GetCriteriaFromGrid(filter, fieldId: "Code");

                // A selection adds an IN list of codes produced by
                // AccountingApi.NumericSelectionCriteria, ANDed onto the filter so it narrows
                // rather than widens the result.
                if (model.SelectionCriteria.IsNotEmpty()) filter += " AND Code IN (" + AccountingApi.NumericSelectionCriteria(model.SelectionCriteria) + ")";

                // A missing MySelf flag is normalised to false before ToBool, so an omitted value
                // behaves like an explicit false.
                model.MySelf ??= false;

                // Only when MySelf is true is the list limited to documents whose ExporterCode
                // equals the logged-in user's UserCode.
                if (model.MySelf.ToBool(false)) filter += " AND ExporterCode = " + ConstManager.LoginInfo.UserCode;

                // Sort is never empty here because of the default above, so Contains can be called
                // without an emptiness check. "CodeLocal DESC" would become "Code DESC".
                if (sort.Contains("Local")) sort = sort.Replace("Local", "");

                // The date range, certainty flag, operation type, code range and ShowOnlyTrs flag
                // are passed raw; only the filter and sort are reshaped in this action.
                var result = await TrsServices.GetPayReceiveListAsync(model.FromDate, model.ToDate, model.IsCertain, model.TrsOperationType, model.FromCode, model.ToCode,
                    model.ShowOnlyTrs, filter, sort, model.PageNo);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<PayReceiveDetailsModel>>(errorApi);
            }
        }

        /// <summary>
        /// Returns the highest CodeAtfSanad in TRS_Sanads among rows whose SalMali equals the
        /// login's CurrentYear, so numbers from other years do not affect the result.
        /// </summary>
        [HttpPost]
        public async Task<long> GetMaxTrsDocumentCode()
        {
            try
            {
                // The condition string is built from the current year, for example year value Y
                // gives " SalMali =Y".
                var maxCode = await GeneralServices.GetMaxCodeAsync("TRS_Sanads", "CodeAtfSanad", " SalMali =" + LoginInfo.CurrentYear);
                return maxCode;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                // The method's return type is long, so failures are still routed through
                // RaiseError with that type.
                return RaiseError<long>(errorApi);
            }
        }

        /// <summary>
        /// Changes the certainty state of the documents in CodeList to the requested IsCertain
        /// value with one service call. Exceptions report ErrorChangePayReceiveState.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> ChangePayReceiveState([FromBody] PayReceiveStateParamModel model)
        {
            ResultModel result;

            try
            {
                // CodeList and IsCertain are passed unchanged.
                result = await TrsServices.ChangePayReceiveStateAsync(model.CodeList, model.IsCertain);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorChangePayReceiveState.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        #endregion

        #region صندوق

        /// <summary>
        /// Creates a cash desk after filling unset account codes from configuration. The service
        /// then receives non-null CashMoainCode, TafsilGroupCode, CashDeskMoainCode and
        /// GuaranteeMoainCode.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertCashDesk([FromBody] CashDeskParamModel model)
        {
            ResultModel result;

            try
            {
                await SetCashDeskDefaultSettingAsync(model);  //مقادیر پیش فرض اگر مقدار دهی نشده باشند

                // Runs only after the defaults are applied; reversing the order would send null
                // account codes for fields the client left empty.
                result = await TrsServices.InsertCashDeskAsync(model);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertCashDesk.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Updates a cash desk. When the client omits the detail account, it is recovered from the
        /// stored cash desk before the configured defaults fill the remaining unset codes.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateCashDesk([FromBody] CashDeskParamModel model)
        {
            ResultModel result;

            try
            {
                // A DTO holding only Code is created, SetChildAsync is awaited, and then
                // oldModel.Tafsil supplies TafsilCode (from Code) and TafsilCurrencyCode (from
                // CodeArz). When TafsilCode was sent, TafsilCurrencyCode from the request is kept
                // as is.
                if (model.TafsilCode == null)
                {
                    var oldModel = new CashDeskDto()
                    {
                        Code = model.Code,
                    };
                    await oldModel.SetChildAsync();

                    model.TafsilCode = oldModel.Tafsil.Code;
                    model.TafsilCurrencyCode = oldModel.Tafsil.CodeArz;
                }

                // The defaults touch only the four configured account codes, never TafsilCode or
                // TafsilCurrencyCode, so the values recovered above survive.
                await SetCashDeskDefaultSettingAsync(model);  //مقادیر پیش فرض اگر مقدار دهی نشده باشند

                result = await TrsServices.UpdateCashDeskAsync(model);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditCashDesk.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Deletes one cash desk by Code. A successful ResultModel is returned unchanged; failures
        /// report ErrorDeleteCashDesk.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteCashDesk([FromBody] CodeParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.DeleteCashDeskAsync(model.Code);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteCashDesk.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Returns one page of cash desks for a combo or grid. A search term, a cash desk type and
        /// a currency narrow the list, and an already selected code is kept in the list and moved
        /// to the top.
        /// </summary>
        [HttpPost]
        public async Task<List<CashDeskModel>> GetCashDeskList([FromBody] CashDeskListParamModel model)
        {
            try
            {
                var filter = model.Filter;
                // With no client sort the list is ordered by Code.
                var sort = model.Sort.IsEmpty() ? "Code" : model.Sort;

                // Grid criteria are rebuilt when the filter is empty or contains '^', with Code as
                // the id field.
                if (filter.IsEmpty() || filter.Contains('^')) filter = AppTools.GetCriteriaFromGrid(filter, fieldId: "Code");

                // The search text becomes a combo condition over Code and Name from
                // AppTools.GetFilterCombo, wrapped in parentheses and ANDed onto the filter.
                if (model.Search.IsNotEmpty()) filter += " AND (" + AppTools.GetFilterCombo(model.Search, "Code", "Name") + ")";

                // Only a CashDeskType that converts to a number above zero restricts the type;
                // zero or a negative value leaves every type in.
                if (model.CashDeskType.ToInt(-1) > 0) filter += $" AND CashDeskType = {model.CashDeskType.ToInt(-1)}";

                // Added with OR and no surrounding parentheses, so by SQL precedence the selected
                // row matches even when it fails the earlier AND conditions. "X AND Y" becomes "X
                // AND Y OR Code = N'7'". Single quotes are doubled so a value like O'B stays
                // inside the N'...' literal.
                if (model.SelectedCode.IsNotEmpty()) filter += " OR Code = N'" + model.SelectedCode.Replace("'", "''") + "'";

                // A CASE expression is prefixed so the selected row sorts first. With SelectedCode
                // 7 and sort "Code" the order becomes "(CASE WHEN code = N'7' THEN 0 ELSE 1
                // END),Code".
                sort = model.SelectedCode.IsNotEmpty()
                    ? "(CASE WHEN code = N'" + model.SelectedCode.Replace("'", "''") + "' THEN 0 ELSE 1 END)," + sort
                    : sort;

                // The currency is passed as a separate argument after conversion with ToLong(-1),
                // not folded into the filter text.
                var result = await TrsServices.GetCashDeskListAsync(model.CurrencyCode.ToLong(-1), filter, sort, model.PageNo);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<CashDeskModel>>(errorApi);
            }
        }

        /// <summary>
        /// Loads one cash desk and returns it as a flat CashDeskModel with its detail-account and
        /// moain codes filled in.
        /// </summary>
        [HttpPost]
        public async Task<CashDeskModel> GetCashDesk([FromBody] CodeParamModel model)
        {
            try
            {
                var item = new CashDeskDto()
                {
                    Code = model.Code,
                };

                // Must run before mapping and before the nested reads below, because Tafsil,
                // CashMoain, GuaranteeMoain and CashDeskMoain are read from the loaded DTO.
                await item.SetChildAsync();

                // MappingModel builds the base model, and the nested codes are then copied
                // explicitly onto the flat fields the client reads.
                var result = TeamTools.MappingModel<CashDeskModel>(item);

                // Tafsil supplies four fields: its Code, CodeTafsilGroup, CodeArz and Name.
                result.TafsilCode = item.Tafsil.Code;
                result.TafsilGroupCode = item.Tafsil.CodeTafsilGroup;
                result.TafsilCurrencyCode = item.Tafsil.CodeArz;
                result.TafsilName = item.Tafsil.Name;
                // Each moain reference contributes only its Code.
                result.CashMoainCode = item.CashMoain.Code;
                result.GuaranteeMoainCode = item.GuaranteeMoain.Code;
                result.CashDeskMoainCode = item.CashDeskMoain.Code;

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<CashDeskModel>(errorApi);
            }
        }

        #endregion

        #region بانک

        /// <summary>
        /// Creates a bank account. An account without a parent gets configured default codes; an
        /// account under a parent group inherits the parent's detail account.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertBankAccount([FromBody] BankParamModel model)
        {
            ResultModel result;

            try
            {
                if (model.ParentCode == null)   // اگر حساب بدون گروه باشد حسابهایی که مشخص نشده انتخاب میشوند
                    await SetBankDefaultSettingAsync(model);
                else   // اگر حساب گروه باشد تفصیلی از گروه گرفته میشود
                {
                    // The parent is loaded by ParentCode converted with ToLong(-1). Its
                    // TafsilCode, TafsilCurrencyCode and TafsilGroupCode overwrite whatever the
                    // client sent. On this path the moain codes are not defaulted from
                    // configuration.
                    var bankModel = await TrsServices.GetBankAccountAsync(model.ParentCode.ToLong(-1));
                    model.TafsilCode = bankModel.TafsilCode;
                    model.TafsilCurrencyCode = bankModel.TafsilCurrencyCode;
                    model.TafsilGroupCode = bankModel.TafsilGroupCode;
                }

                // Called for both paths once the account codes are settled.
                result = await TrsServices.InsertBankAccountAsync(model);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertBank.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Updates a bank account. It first fills configured defaults for a parentless account,
        /// then, when needed, reloads the stored detail account so that edits cannot change it.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateBankAccount([FromBody] BankParamModel model)
        {
            ResultModel result;

            try
            {
                if (model.ParentCode == null)  // اگر حساب بدون گروه باشد حسابهایی که مشخص نشده انتخاب میشوند
                    await SetBankDefaultSettingAsync(model);

                if (model.TafsilCode == null || model.ParentCode != null)   // اگر یک ویرایشی در حساب بانکی انجام دادند اطلاعات از دیتابیس گرفته می شوند
                {
                    // Reloads by the account's own Code, not ParentCode, so stored values win.
                    // With ParentCode set and a client TafsilCode of 20, the stored TafsilCode
                    // replaces 20. For a parentless account with TafsilCode null, the group set by
                    // the defaults above is kept, because TafsilGroupCode is reloaded only under a
                    // parent.
                    var bankModel = await TrsServices.GetBankAccountAsync(model.Code);
                    model.TafsilCode = bankModel.TafsilCode;
                    model.TafsilCurrencyCode = bankModel.TafsilCurrencyCode;
                    if (model.ParentCode != null)     // گروه نباید تغییر کند وگرنه بقیه تسویه اسناد تغییر میکنند
                    {
                        model.TafsilGroupCode = bankModel.TafsilGroupCode;
                    }
                }

                // Receives the model after both adjustments; the order matters because the stored
                // group must overwrite any defaulted group.
                result = await TrsServices.UpdateBankAccountAsync(model);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditBank.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Deletes one bank account by Code. Exceptions report ErrorDeleteBank.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteBankAccount([FromBody] CodeParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.DeleteBankAccountAsync(model.Code);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteBank.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Returns one page of bank accounts for a bank, with the same search, selected-code and
        /// sort handling as the cash desk list and a default sort by Name.
        /// </summary>
        [HttpPost]
        public async Task<List<BankModel>> GetBankAccountList([FromBody] BankAccountFilterParamModel model)
        {
            try
            {
                var filter = model.Filter;
                var sort = model.Sort.IsEmpty() ? "Name" : model.Sort;

                // A selected value containing '|' after its first character is cut to the part
                // before the first '|', so "15|3" becomes "15". "|3" is left unchanged because
                // IndexOf returns 0 there. The trimmed value is written back to the model and used
                // below.
                if (model.SelectedCode.IsNotEmpty() && model.SelectedCode.IndexOf("|", StringComparison.Ordinal) > 0) model.SelectedCode = model.SelectedCode.Split('|')[0];

                if (filter.IsEmpty() || filter.Contains('^')) filter = AppTools.GetCriteriaFromGrid(filter, fieldId: "Code");

                if (model.Search.IsNotEmpty()) filter += " AND (" + AppTools.GetFilterCombo(model.Search, "Code", "Name") + ")";

                // The OR is not parenthesised, so the selected account is included even when it
                // fails the other conditions; quotes are doubled as in the other combo lists.
                if (model.SelectedCode.IsNotEmpty()) filter += " OR Code = N'" + model.SelectedCode.Replace("'", "''") + "'";

                // The selected account sorts first, and the client or default sort orders the
                // rest.
                sort = model.SelectedCode.IsNotEmpty()
                    ? "(CASE WHEN code = N'" + model.SelectedCode.Replace("'", "''") + "' THEN 0 ELSE 1 END)," + sort
                    : sort;

                // The bank is passed as its own argument and not added to the filter text.
                var result = await TrsServices.GetBankAccountListAsync(model.Bank, filter, sort, model.PageNo);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<BankModel>>(errorApi);
            }
        }

        /// <summary>
        /// Loads one bank account by Code. This is the same service call InsertBankAccount and
        /// UpdateBankAccount use to read stored detail-account values.
        /// </summary>
        [HttpPost]
        public async Task<BankModel> GetBankAccount([FromBody] CodeParamModel model)
        {
            try
            {
                var result = await TrsServices.GetBankAccountAsync(model.Code);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<BankModel>(errorApi);
            }
        }

        /// <summary>
        /// Returns a fixed list of six serial ports, COM 1 to COM 6, whose Code equals the port
        /// number. No service call is made and there is no try/catch.
        /// </summary>
        [HttpPost]
        public List<CodeNameModel> GetPortNameList()
        {
            var items = new List<CodeNameModel>
            {
                new CodeNameModel
                {
                    Code = 1,
                    Name = "COM 1"
                },
                new CodeNameModel
                {
                    Code = 2,
                    Name = "COM 2"
                },
                new CodeNameModel
                {
                    Code = 3,
                    Name = "COM 3"
                },
                new CodeNameModel
                {
                    Code = 4,
                    Name = "COM 4"
                },
                new CodeNameModel
                {
                    Code = 5,
                    Name = "COM 5"
                },
                new CodeNameModel
                {
                    Code = 6,
                    Name = "COM 6"
                },
            };
            
            return items;
        }

        /// <summary>
        /// Returns the combined bank and cash desk list from the service with no filter or paging
        /// arguments.
        /// </summary>
        [HttpPost]
        public async Task<List<CodeNameViewModel>> GetBankCashDeskList()
        {
            try
            {
                var result = await TrsServices.GetBankCashDeskListAsync();

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<CodeNameViewModel>>(errorApi);
            }
        }

        /// <summary>
        /// Returns the POS type list from ConstManager.PosTypeList directly, with no service call
        /// and no try/catch.
        /// </summary>
        [HttpPost]
        public List<CodeNameViewModel> GetPosTypeList()
        {
            var items = ConstManager.PosTypeList();

            return items;
        }

        /// <summary>
        /// Returns one page of log entries for a POS. Filter and Sort are passed unchanged, unlike
        /// the list actions that rebuild grid criteria here.
        /// </summary>
        [HttpPost]
        public async Task<List<PosLogModel>> GetPosLogList([FromBody] PosLogFilterParamModel model)
        {
            try
            {                
                var result = await TrsServices.GetPosLogListAsync(model.PosCode, model.Filter, model.Sort, model.PageNo);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<PosLogModel>>(errorApi);
            }
        }

        #endregion
        
        #region تنخواه

        /// <summary>
        /// Returns the highest Code in KHZ_Tankhahdar as a string. No year condition is applied, so
        /// the whole table counts.
        /// </summary>
        [HttpPost]
        public async Task<string> GetMaxFunderCode()
        {
            try
            {
                var maxCode = (await GeneralServices.GetMaxCodeAsync("KHZ_Tankhahdar", "Code")).ToString();
                return maxCode;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<string>(errorApi);
            }
        }

        /// <summary>
        /// Inserts a funder from the model as received; no defaults are filled here. Exceptions
        /// report ErrorInsertFunder.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertFunder([FromBody] FunderParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.InsertFunderAsync(model);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertFunder.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }
        
        /// <summary>
        /// Updates a funder from the model as received. Exceptions report ErrorEditFunder.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateFunder([FromBody] FunderParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.UpdateFunderAsync(model);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditFunder.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Deletes one funder by Code. Exceptions report ErrorDeleteFunder.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteFunder([FromBody] CodeParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.DeleteFunderAsync(model.Code);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteFunder.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Returns one page of funders, with grid-criteria rebuilding, a Code/Name search and the
        /// selected-first ordering used by the other combo lists; the default sort is Code.
        /// </summary>
        [HttpPost]
        public async Task<List<FunderModel>> GetFunderList([FromBody] FilterComboParamModel model)
        {
            try
            {
                var filter = model.Filter;
                var sort = model.Sort.IsEmpty() ? "Code" : model.Sort;

                if (filter.IsEmpty() || filter.Contains('^')) filter = AppTools.GetCriteriaFromGrid(filter, fieldId: "Code");

                if (model.Search.IsNotEmpty()) filter += " AND (" + AppTools.GetFilterCombo(model.Search, "Code", "Name") + ")";

                // Unparenthesised OR, so the selected funder is always included; single quotes are
                // doubled.
                if (model.SelectedCode.IsNotEmpty()) filter += " OR Code = N'" + model.SelectedCode.Replace("'", "''") + "'";

                // The selected funder is moved to the top ahead of the regular sort.
                sort = model.SelectedCode.IsNotEmpty()
                    ? "(CASE WHEN code = N'" + model.SelectedCode.Replace("'", "''") + "' THEN 0 ELSE 1 END)," + sort
                    : sort;

                var result = await TrsServices.GetFunderListAsync(filter, sort, model.PageNo);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<FunderModel>>(errorApi);
            }
        }

        /// <summary>
        /// Loads one funder through the list service instead of a single-item service call.
        /// </summary>
        [HttpPost]
        public async Task<FunderModel> GetFunder([FromBody] CodeParamModel model)
        {
            try
            {
                // This filter carries its own WHERE keyword and interpolates Code directly, so
                // Code 9 gives "WHERE Code = 9".
                var filter = $"WHERE Code = {model.Code}";

                // Sorted by Code and page 1; FirstOrDefault yields null when no funder has that
                // code, and that null is returned to the client.
                var result = (await TrsServices.GetFunderListAsync(filter, "Code", 1)).FirstOrDefault();

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<FunderModel>(errorApi);
            }
        }

        /// <summary>
        /// Returns the users linked to the funder with the given Code as code/name pairs.
        /// </summary>
        [HttpPost]
        public async Task<List<CodeNameViewModel>> GetFunderUserList([FromBody] CodeParamModel model)
        {
            try
            {
                var result = await TrsServices.GetFunderUserListAsync(model.Code);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<CodeNameViewModel>>(errorApi);
            }
        }

        /// <summary>
        /// Inserts a funder type from a code/name pair. Exceptions report ErrorInsertFunderType.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertFunderType([FromBody] CodeNameModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.InsertFunderTypeAsync(model);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertFunderType.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Updates a funder type from a code/name pair. Exceptions report ErrorEditFunderType.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateFunderType([FromBody] CodeNameModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.UpdateFunderTypeAsync(model);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditFunderType.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Deletes one funder type by Code. Exceptions report ErrorDeleteFunderType.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteFunderType([FromBody] CodeParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.DeleteFunderTypeAsync(model.Code);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteFunderType.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Returns one page of funder types, using the same filter, search and selected-first rules
        /// as GetFunderList but defaulting the sort to Name.
        /// </summary>
        [HttpPost]
        public async Task<List<CodeNameViewModel>> GetFunderTypeList([FromBody] FilterComboParamModel model)
        {
            try
            {
                var filter = model.Filter;
                var sort = model.Sort.IsEmpty() ? "Name" : model.Sort;

                if (filter.IsEmpty() || filter.Contains('^')) filter = AppTools.GetCriteriaFromGrid(filter, fieldId: "Code");

                if (model.Search.IsNotEmpty()) filter += " AND (" + AppTools.GetFilterCombo(model.Search, "Code", "Name") + ")";

                // Unparenthesised OR keeps the selected type in the list regardless of the search.
                if (model.SelectedCode.IsNotEmpty()) filter += " OR Code = N'" + model.SelectedCode.Replace("'", "''") + "'";

                sort = model.SelectedCode.IsNotEmpty()
                    ? "(CASE WHEN code = N'" + model.SelectedCode.Replace("'", "''") + "' THEN 0 ELSE 1 END)," + sort
                    : sort;

                var result = await TrsServices.GetFunderTypeListAsync(filter, sort, model.PageNo);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<CodeNameViewModel>>(errorApi);
            }
        }

        /// <summary>
        /// Loads one funder type by Code through the list service; returns null when none matches.
        /// </summary>
        [HttpPost]
        public async Task<CodeNameViewModel> GetFunderType([FromBody] CodeParamModel model)
        {
            try
            {
                // The filter includes WHERE itself, as in GetFunder.
                var filter = $"WHERE Code = {model.Code}";

                var result = (await TrsServices.GetFunderTypeListAsync(filter, "Code", 1)).FirstOrDefault();

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<CodeNameViewModel>(errorApi);
            }
        }

        /// <summary>
        /// Returns the highest CodeUser in KHZ_SanadTankhah for one funder within the current
        /// SalMali, so each funder is numbered separately. FunderCode 3 gives the condition
        /// "Code_Tankhah = 3 AND SalMali = " followed by the current year.
        /// </summary>
        [HttpPost]
        public async Task<long> GetMaxFundDocumentNumber([FromBody] FunderCodeParamModel model)
        {
            try
            {
                var maxCode = await GeneralServices.GetMaxCodeAsync("KHZ_SanadTankhah", "CodeUser", $"Code_Tankhah = {model.FunderCode} AND SalMali = {ConstManager.LoginInfo.CurrentYear}");
                return maxCode;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<long>(errorApi);
            }
        }

        /// <summary>
        /// Returns one page of fund document headers. The serial range and FunderCode are converted
        /// with ToLong(-1); dates, confirmation flag, filter, sort, page and SelectionCriteria go
        /// to the service unchanged.
        /// </summary>
        [HttpPost]
        public async Task<List<FundDocumentHeaderModel>> GetFundDocumentList([FromBody] FundDocumentFilterParamModel model)
        {
            try
            {
                var result = await TrsServices.GetFundDocumentListAsync(model.FromDocumentSerial.ToLong(-1), model.ToDocumentSerial.ToLong(-1),
                    model.FromDate, model.ToDate, model.FunderCode.ToLong(-1), model.IsConfirm,
                    model.Filter, model.Sort, model.PageNo, model.SelectionCriteria);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<FundDocumentHeaderModel>>(errorApi);
            }
        }

        /// <summary>
        /// Returns one page of a fund document's articles; all filtering, including
        /// SelectionCriteria, is left to the service.
        /// </summary>
        [HttpPost]
        public async Task<List<FundDocumentArticleModel>> GetFundArticleList([FromBody] FundDocumentSerialFilterParamModel model)
        {
            try
            {
                var result = await TrsServices.GetFundArticleListAsync(model.Code, model.Filter, model.Sort, model.PageNo, model.SelectionCriteria);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<FundDocumentArticleModel>>(errorApi);
            }
        }

        /// <summary>
        /// Loads one fund document by Code and returns the service result directly.
        /// </summary>
        [HttpPost]
        public async Task<FundDocumentModel> GetFundDocument([FromBody] CodeParamModel model)
        {
            try
            {
                var result = await TrsServices.GetFundDocumentAsync(model.Code);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<FundDocumentModel>(errorApi);
            }
        }

        /// <summary>
        /// Sets the given State on the fund documents in CodeList with one service call. Exceptions
        /// report ErrorChangeFundDocumentState.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> ChangeFundDocumentState([FromBody] FundDocumentStateParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.ChangeFundDocumentStateAsync(model.CodeList, model.State);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorChangeFundDocumentState.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Deletes the fund documents in CodeList via DeleteFundDocumentAsync. Exceptions report
        /// ErrorDeleteFundDocument.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteFundDocument([FromBody] FundDocumentSerialListParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.DeleteFundDocumentAsync(model.CodeList);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteFundDocument.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Uses the separate DeleteAccFundDocumentAsync call on the same kind of code list, with
        /// its own ErrorDeleteAccFundDocument message.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteAccFundDocument([FromBody] FundDocumentSerialListParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.DeleteAccFundDocumentAsync(model.CodeList);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteAccFundDocument.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Saves a fund document's header and articles in one service call and, on success,
        /// remembers the client's print-after-save choice in a cookie.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> SaveFundDocument([FromBody] FundDocumentParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.SaveFundDocumentAsync(model.Header, model.Articles);

                if (result.Result)
                {
                    // Written only after a successful save, so a failed save leaves the earlier
                    // preference in place. True is stored as "1" and false as "0".
                    CookieManager.SetValue("fund_print_after", model.PrintAfter ? "1" : "0");
                    return result;
                }
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertFundDocument.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Passes one fund document Code to SaveFundAccDocumentAsync. Exceptions report
        /// ErrorInsertAccFundDocument.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> SaveFundAccDocument([FromBody] FundDocumentSerialParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.SaveFundAccDocumentAsync(model.Code);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertAccFundDocument.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }
        
        #endregion

        #region چک

        /// <summary>
        /// Returns one page of cheque books filtered by grid criteria, an optional bank and an
        /// optional Code/Name search. The sort is passed as received, with no default.
        /// </summary>
        [HttpPost]
        public async Task<List<ChequeBookModel>> GetChequeBookList([FromBody] ChequeBookFilterParamModel model)
        {
            try
            {
                var filter = model.Filter;
                var sort = model.Sort;

                if (filter.IsEmpty() || filter.Contains('^')) filter = AppTools.GetCriteriaFromGrid(filter, fieldId: "Code");

                // The bank clause is added only when BankCode converts to a number above zero, but
                // the raw BankCode value is what gets written into the text.
                if (model.BankCode.ToLong(-1) > 0) filter += $" AND BankCode = {model.BankCode}";

                // The search condition is parenthesised and ANDed, so it narrows the bank-filtered
                // list.
                if (model.Search.IsNotEmpty()) filter += " AND (" + AppTools.GetFilterCombo(model.Search, "Code", "Name") + ")";

                var result = await TrsServices.GetChequeBookListAsync(filter, sort, model.PageNo);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<ChequeBookModel>>(errorApi);
            }
        }

        /// <summary>
        /// Loads one cheque book through the list service with a filter that carries its own WHERE
        /// keyword, an empty sort and page 1; returns null when none matches.
        /// </summary>
        [HttpPost]
        public async Task<ChequeBookModel> GetChequeBook([FromBody] CodeParamModel model)
        {
            try
            {
                var result = (await TrsServices.GetChequeBookListAsync(" WHERE Code = " + model.Code, "", 1)).FirstOrDefault();

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ChequeBookModel>(errorApi);
            }
        }

        /// <summary>
        /// Returns cheque books as combo entries that carry both the cheque book and its bank in
        /// each Code and Name.
        /// </summary>
        [HttpPost]
        public async Task<List<CodeNameStringModel>> GetChequeListCombo([FromBody] ChequeFilterParamModel model)
        {
            try
            {
                var filter = model.Filter;
                var sort = model.Sort.IsEmpty() ? "Name" : model.Sort;

                if (filter.IsEmpty() || filter.Contains('^')) filter = AppTools.GetCriteriaFromGrid(filter, fieldId: "Code");

                // The currency clause is added only for a CurrencyCode that converts to a number
                // above zero.
                if (model.CurrencyCode.ToLong(-1) > 0) filter += " AND CurrencyCode = " + model.CurrencyCode;

                var data = await TrsServices.GetChequeBookListAsync(filter, sort, model.PageNo);

                // Each entry joins two values with '/': cheque book 5 of bank 12 gets Code "5/12",
                // and its Name is built the same way from Name and BankName.
                var result = data.Select(c => new CodeNameStringModel
                {
                    Name = c.Name + "/" + c.BankName,
                    Code = c.Code + "/" + c.BankCode
                }).ToList();

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<CodeNameStringModel>>(errorApi);
            }
        }

        /// <summary>
        /// Inserts a cheque book from the model as received. Exceptions report
        /// ErrorInsertChequeBook.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertChequeBook([FromBody] ChequeBookParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.InsertChequeBookAsync(model);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertChequeBook.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Updates a cheque book from the model as received. Exceptions report ErrorEditChequeBook.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateChequeBook([FromBody] ChequeBookParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.UpdateChequeBookAsync(model);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditChequeBook.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }
            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Deletes one cheque book by Code. Exceptions report ErrorDeleteChequeBook.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteChequeBook([FromBody] CodeParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.DeleteChequeBookAsync(model.Code);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteChequeBook.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }
            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Returns the cheque numbers of a cheque book for a combo, making sure the already
        /// selected number is present and then applying a search.
        /// </summary>
        [HttpPost]
        public async Task<List<CodeNameStringModel>> GetChequeNumbers([FromBody] ChequeNumbersFilterParamModel model)
        {
            try
            {
                var result = await TrsServices.GetChequeNumbersAsync(model.Code);

                // A selected number missing from the service list is added with the same text as
                // Code and Name, so the client can still show its current value.
                if (model.SelectedCode.IsNotEmpty() &&
                    !result.Any(x => x.Code == model.SelectedCode))
                {
                    result.Add(new CodeNameStringModel
                    {
                        Code = model.SelectedCode,
                        Name = model.SelectedCode
                    });

                    // Re-sorted only when an item was added. Codes are strings, so "10" sorts
                    // before "9".
                    result = result.OrderBy(x => x.Code).ToList();
                }

                // The search runs after the selected number is added, so that number is dropped
                // too if it does not contain the search text. The match is case-sensitive under
                // the current culture.
                if (model.Search.IsNotEmpty()) result = result.Where(x => x.Code.Contains(model.Search, StringComparison.CurrentCulture)).ToList();

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<CodeNameStringModel>>(errorApi);
            }
        }

        /// <summary>
        /// Returns one page of cheque details. Direction (IsChequeIn), operation type, date range,
        /// customer, currency, filter, sort, page and SelectionCriteria all go to the service
        /// unchanged.
        /// </summary>
        [HttpPost]
        public async Task<List<ChequeDetailModel>> GetChequeDetailList([FromBody] ChequeDetailFilterParamModel model)
        {
            try
            {
                var result = await TrsServices.GetChequeDetailListAsync(model.IsChequeIn, model.OperationType, model.FromDate, model.ToDate,
                    model.CustomerCode, model.CurrencyCode, model.Filter, model.Sort, model.PageNo, model.SelectionCriteria);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<ChequeDetailModel>>(errorApi);
            }
        }

        /// <summary>
        /// Returns the turnover history of one cheque, chosen by ChequeCode and the IsChequeIn
        /// direction.
        /// </summary>
        [HttpPost]
        public async Task<List<ChequeTurnoverModel>> GetChequeTurnover([FromBody] ChequeTurnoverParamModel model)
        {
            try
            {
                var result = await TrsServices.GetChequeTurnoverAsync(model.ChequeCode, model.IsChequeIn);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<ChequeTurnoverModel>>(errorApi);
            }
        }

        /// <summary>
        /// Deletes a single treasury document by Code through DeleteTrsDocumentAsync, passing true
        /// as the second argument, which DeletePayReceive leaves out. Exceptions report
        /// ErrorDeleteTreasuryDocument.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteChequeLastOperation([FromBody] TrsDocumentSerialParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.DeleteTrsDocumentAsync(new List<long> { model.Code }, true);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteTreasuryDocument.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Lists the reports registered under the "printchak" key and maps them to code/name string
        /// pairs.
        /// </summary>
        [HttpPost]
        public async Task<List<CodeNameStringModel>> GetChequeReport()
        {
            try
            {
                var reportTypes = await GeneralServices.GetReportListAsync("printchak");

                var result = TeamTools.MappingModelList<CodeNameStringModel>(reportTypes);
                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<CodeNameStringModel>>(errorApi);
            }
        }

        /// <summary>
        /// Returns one page of cheques for a cheque book, which is converted with ToLong(-1),
        /// within the given date range; filter and sort are passed as received.
        /// </summary>
        [HttpPost]
        public async Task<List<ChequeLiteModel>> GetChequeLiteList([FromBody] ChequeLiteFilterParamModel model)
        {
            try
            {
                var result = await TrsServices.GetChequeLiteListAsync(model.ChequeBookCode.ToLong(-1), model.FromDate, model.ToDate,
                    model.Filter, model.Sort, model.PageNo);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<ChequeLiteModel>>(errorApi);
            }
        }

        /// <summary>
        /// Records an operation on a cheque against exactly one counterpart: a bank, a cash desk or
        /// a customer.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertChequeOperation([FromBody] ChequeOperationParamModel model)
        {
            ResultModel result;

            try
            {
                // Precedence is bank, then cash desk, then customer. With BankCode 4 and
                // CustomerCode 9, the customer is cleared and the bank kept. A null code fails the
                // > 0 test, and when none is above zero nothing is cleared.
                if (model.BankCode > 0)
                {
                    model.CashDeskCode = null;
                    model.CustomerCode = null;
                }
                else if (model.CashDeskCode > 0)
                {
                    model.BankCode = null;
                    model.CustomerCode = null;
                }
                else if (model.CustomerCode > 0)
                {
                    model.CashDeskCode = null;
                    model.BankCode = null;
                }
                
                // The surviving counterpart, moain, cost center, project, description, date,
                // article and return flag are passed together.
                result = await TrsServices.InsertChequeOperationAsync(model.OperationType, model.CustomerCode, model.CashDeskCode, model.BankCode,
                    model.MoainCode, model.CostCenterCode, model.ProjectCode, model.Desc, model.Date, model.ArticleCode, model.IsReturn);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Saves the cheque opening document from a list of cheque articles, all booked against one
        /// moain and detail account. The existing opening document is updated when there is one;
        /// otherwise a new one is inserted.
        /// </summary>
        [HttpPost]
        public async Task<TrsPayReceiveResult> InsertChequeOpeningDocument([FromBody] ChequeOpeningDocumentParamModel model)
        {
            // The article mapping runs before the try block, so an exception here is not turned
            // into an ErrorApiModel by this action's catch.
            var payReceiveArticle = TeamTools.MappingModelList<PayReceiveArticleParamModel>(model.TrsArticleList);

            ResultModel result;

            try
            {
                // Receive articles take the opening account as their From side; every other
                // operation type takes it as its To side. The counterpart side keeps whatever the
                // client sent.
                foreach (var item in payReceiveArticle)
                {
                    if (item.TrsOperationType == EnumManager.TrsOperationType.Receive)
                    {
                        item.FromMoainCode = model.MoainCode;
                        item.FromTafsilCode = model.TafsilCode;
                    }
                    else
                    {
                        item.ToMoainCode = model.MoainCode;
                        item.ToTafsilCode = model.TafsilCode;
                    }
                }

                // The isChequeOpeningDocument flag tells the shared mapping that these articles
                // belong to the opening document.
                var trsDetail = await TrsServices.MappingTrsArtikles(payReceiveArticle, isChequeOpeningDocument: true);

                // The header has no Code yet; SanadType is 2, and the summary and date come from
                // the request while the user and year come from the login.
                var trsDocument = new TrsDocument
                {
                    Summery = model.Summary,
                    DocDate = model.DocumentDateLocal.GetSystemDate(),
                    TrsDetail = trsDetail,
                    Salmali = ConstManager.LoginInfo.CurrentYear,
                    SanadType = 2,
                    UserInfo = { Code = ConstManager.LoginInfo.UserCode.ToLong(-1) }
                };

                // The code lookup happens on every save, so repeated saves update the same
                // document whenever the service reports a positive code.
                var trsCode = await TrsServices.GetChequeOpeningDocumentCode();

                // A positive code, for example 31, updates document 31; zero or below inserts a
                // new document.
                if (trsCode > 0)
                {
                    trsDocument.Code = trsCode;
                    result = await TrsServices.UpdateTrsDocumentAsync(trsDocument);
                }
                else
                    result = await TrsServices.InsertTrsDocumentAsync(trsDocument);

                // Success is answered like InsertPayReceive: the saved code, the current year and
                // the PrintAfterSaveTrs decision.
                if (result.Result)
                {
                    var configResult = await GeneralServices.GetConfigArrayAsync(new List<string>
                    {
                        "PrintAfterSaveTrs",
                    });

                    // Index 0 is the single requested setting, and only "1" enables printing.
                    var print = configResult[0].Value;
                    return new TrsPayReceiveResult()
                    {
                        Message = string.Join("<br />", result.FinalMessage),
                        Code = result.ReturnValue.ToLong(-1),
                        IsPrint = print == "1",
                        CurrentYear = trsDocument.Salmali
                    };
                }
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<TrsPayReceiveResult>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<TrsPayReceiveResult>(errorResult);
        }

        /// <summary>
        /// Loads the cheque opening document by first asking the service for its code and then
        /// reading it as a receipt/payment document. There is no try/catch, so exceptions propagate
        /// to the caller.
        /// </summary>
        [HttpPost]
        public async Task<PayReceiveModel> GetChequeOpeningDocument()
        {
            var trsCode = await TrsServices.GetChequeOpeningDocumentCode();
            var trsDocument = await TrsServices.GetPayReceiveAsync(trsCode);

            return trsDocument;
        }

        #endregion

        #region درآمد هزینه

        /// <summary>
        /// Returns the highest ID in Trs_Hazineh_Daramad as a string via ToStringEmpty; no year
        /// condition is applied.
        /// </summary>
        [HttpPost]
        public async Task<string> GetMaxCostIncomeId()
        {
            try
            {
                var maxId = (await GeneralServices.GetMaxCodeAsync("Trs_Hazineh_Daramad", "ID")).ToStringEmpty();
                return maxId;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<string>(errorApi);
            }
        }

        /// <summary>
        /// Returns one page of cost items. The Cost enum value converted with ToInt(-1) tells the
        /// shared cost/income service which kind to list; filter and sort are passed as received.
        /// </summary>
        [HttpPost]
        public async Task<List<CostIncomeModel>> GetCostList([FromBody] FilterParamModel model)
        {
            try
            {
                var result = await TrsServices.GetCostIncomeListAsync(EnumManager.CostIncome.Cost.ToInt(-1), model.Filter, model.Sort, model.PageNo);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<CostIncomeModel>>(errorApi);
            }
        }

        /// <summary>
        /// Loads one cost item by Code through the list service, using a filter with its own WHERE,
        /// an empty sort and page 1; returns null when none matches.
        /// </summary>
        [HttpPost]
        public async Task<CostIncomeModel> GetCost([FromBody] CodeParamModel model)
        {
            try
            {
                var result = (await TrsServices.GetCostIncomeListAsync(EnumManager.CostIncome.Cost.ToInt(-1), "WHERE Code = " + model.Code, "", 1)).FirstOrDefault();

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<CostIncomeModel>(errorApi);
            }
        }

        /// <summary>
        /// Same shared list service as GetCostList, selected by the Income enum value.
        /// </summary>
        [HttpPost]
        public async Task<List<CostIncomeModel>> GetIncomeList([FromBody] FilterParamModel model)
        {
            try
            {
                var result = await TrsServices.GetCostIncomeListAsync(EnumManager.CostIncome.Income.ToInt(-1),
                    model.Filter, model.Sort, model.PageNo);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<CostIncomeModel>>(errorApi);
            }
        }

        /// <summary>
        /// Loads one income item by Code; a code that belongs to a cost item is not returned,
        /// because the Income type is also passed.
        /// </summary>
        [HttpPost]
        public async Task<CostIncomeModel> GetIncome([FromBody] CodeParamModel model)
        {
            try
            {
                var result = (await TrsServices.GetCostIncomeListAsync(EnumManager.CostIncome.Income.ToInt(-1), 
                    "WHERE Code = " + model.Code, "", 1)).FirstOrDefault();

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<CostIncomeModel>(errorApi);
            }
        }
        
        /// <summary>
        /// Inserts a cost item through the shared cost/income service, tagging it with the Cost
        /// enum value. Exceptions report ErrorInsertCost.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertCost([FromBody] CostIncomeParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.InsertCostIncomeAsync(model, EnumManager.CostIncome.Cost.ToInt(-1));

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertCost.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Inserts an income item through the same service, tagging it with the Income enum value.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertIncome([FromBody] CostIncomeParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.InsertCostIncomeAsync(model, EnumManager.CostIncome.Income.ToInt(-1));

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertIncome.Description,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
            
        }

        /// <summary>
        /// Passes the model to UpdateCostIncomeAsync without a cost/income type, the same call
        /// UpdateIncome makes; only the exception message differs.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateCost([FromBody] CostIncomeParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.UpdateCostIncomeAsync(model);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditCost.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Same service call as UpdateCost; this action differs only in reporting ErrorEditIncome
        /// on exception.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateIncome([FromBody] CostIncomeParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.UpdateCostIncomeAsync(model);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditIncome.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }
        
        /// <summary>
        /// One delete action serves both costs and incomes, since DeleteCostIncomeAsync takes only
        /// the Code.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteCostIncome([FromBody] CodeParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.DeleteCostIncomeAsync(model.Code);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteIncomeCost.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Returns the cost/income types for the IsReceive direction. The filter and sort are
        /// passed as empty strings and the page number as -1 rather than a client value.
        /// </summary>
        [HttpPost]
        public async Task<List<CostIncomeTypeModel>> GetCostIncomeTypeList([FromBody] CostIncomeTypeParamModel model)
        {
            try
            {
                var result = await TrsServices.GetCostIncomeTypeListAsync(model.IsReceive, "", "", -1);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<CostIncomeTypeModel>>(errorApi);
            }
        }

        #endregion

        #region موجودی نقد بانک

        /// <summary>
        /// Returns one page of transfer documents of the given Type; filter, sort, page and
        /// SelectionCriteria are left to the service.
        /// </summary>
        [HttpPost]
        public async Task<List<TransferDocumentModel>> GetTransferDocumentList([FromBody] TransferDocumentFilterParamModel model)
        {
            try
            {
                var result = await TrsServices.GetTransferDocumentListAsync(model.Type, model.Filter, model.Sort, model.PageNo, model.SelectionCriteria);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<TransferDocumentModel>>(errorApi);
            }
        }

        /// <summary>
        /// Loads one transfer document by Code through the list service with TransferType.None, a
        /// filter with its own WHERE, an empty sort and page 1; returns null when none matches.
        /// </summary>
        [HttpPost]
        public async Task<TransferDocumentModel> GetTransferDetails([FromBody] CodeParamModel model)
        {
            try
            {
                var result = (await TrsServices.GetTransferDocumentListAsync(EnumManager.TransferType.None, "WHERE Code = " + model.Code, "", 1)).FirstOrDefault();

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<TransferDocumentModel>(errorApi);
            }
        }

        /// <summary>
        /// Deletes the transfer documents in CodeList with one service call. Exceptions report
        /// ErrorDeleteTransferDocument.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteTransferDocument([FromBody] TransferCodeListParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.DeleteTransferDocumentAsync(model.CodeList);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteTransferDocument.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Inserts a cash/bank transfer from the model as received. Exceptions report
        /// ErrorInsertTransferCash.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertTransferCashBank([FromBody] TransferDocumentParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.InsertTransferCashBankAsync(model);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertTransferCash.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Updates a cash/bank transfer from the model as received. Exceptions report
        /// ErrorEditTransferCash.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateTransferCashBank([FromBody] TransferDocumentParamModel model)
        {
            ResultModel result;

            try
            {
                result = await TrsServices.UpdateTransferCashBankAsync(model);

                if (result.Result) return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditTransferCash.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription),
            };

            return RaiseError<ResultModel>(errorResult);
        }
        
        #endregion

        /// <summary>
        /// Returns a remainder amount for a moain, customer, cost center and project combination.
        /// The moain, cost center and project codes go through ToLong(-1), while CustomerCode is
        /// passed as received.
        /// </summary>
        [HttpPost]
        public async Task<decimal> GetRemainder([FromBody] CustomerRemainderParamModel model)
        {
            try
            {
                var result = await TrsServices.GetRemainderAsync(model.MoainCode.ToLong(-1), model.CustomerCode,
                    model.CostCenterCode.ToLong(-1), model.ProjectCode.ToLong(-1));

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<decimal>(errorApi);
            }
        }

        /// <summary>
        /// Returns the bank list from the service with no filter or paging arguments.
        /// </summary>
        [HttpPost]
        public async Task<List<CodeNameModel>> GetBankList()
        {
            try
            {
                var result = await TrsServices.GetBankListAsync();

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<CodeNameModel>>(errorApi);
            }
        }

        /// <summary>
        /// Returns one page of customer moain rows. Unlike the other combo lists, filter, sort,
        /// selected code, search and SelectionCriteria are all handed to the service unbuilt.
        /// </summary>
        [HttpPost]
        public async Task<List<CustomerMoainModel>> GetCustomerMoainList([FromBody] FilterMultiSelectComboParamModel model)
        {
            try
            {
                var result = await TrsServices.GetCustomerMoainListAsync(model.Filter, model.Sort, model.PageNo, model.SelectedCode, model.Search, model.SelectionCriteria);

                return result;
            }
            catch (Exception e)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = e.Message,
                    ErrorCode = GetErrorNumber(e)
                };

                return RaiseError<List<CustomerMoainModel>>(errorApi);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fills a bank model's unset account codes from configuration. The ??= operator assigns
        /// only where the model holds null, so any value the client sent, even 0 or -1, is kept.
        /// </summary>
        private static async Task SetBankDefaultSettingAsync(BankParamModel bank)
        {
            // All five settings are fetched in one GeneralServices call. Each is found below by
            // its Param name, so the order of this list does not matter, but every name used below
            // must be requested here.
            var configNameList = new List<string>
            {
                "Bankha_Moain",
                "CHK_Jaryan_Vosol_Moain",
                "As_Pardakhtani_Moain",
                "Bankha_Group",
                "Guarantee_Moain"
            };

            // Read once and shared by the five lookups below.
            var configResult = await GeneralServices.GetConfigArrayAsync(configNameList);

            // Each line looks up one setting by Param and converts its Value with ToLong(-1).
            // Bankha_Moain becomes CashMoainCode, CHK_Jaryan_Vosol_Moain becomes
            // DuringChequeMoainCode, and As_Pardakhtani_Moain becomes PayableMoainCode.
            bank.CashMoainCode ??= configResult.Find(x => x.Param == "Bankha_Moain").Value.ToLong(-1);
            bank.DuringChequeMoainCode ??= configResult.Find(x => x.Param == "CHK_Jaryan_Vosol_Moain").Value.ToLong(-1);
            bank.PayableMoainCode ??= configResult.Find(x => x.Param == "As_Pardakhtani_Moain").Value.ToLong(-1);
            // Guarantee_Moain is the same setting SetCashDeskDefaultSettingAsync uses, so banks
            // and cash desks default to the same guarantee moain.
            bank.GuaranteeMoainCode ??= configResult.Find(x => x.Param == "Guarantee_Moain").Value.ToLong(-1);
            // Only this line touches the detail-account group. UpdateBankAccount depends on that:
            // for a parentless account it may default the group here, and the reload that follows
            // does not overwrite it.
            bank.TafsilGroupCode ??= configResult.Find(x => x.Param == "Bankha_Group").Value.ToLong(-1);
        }

        /// <summary>
        /// Fills a cash desk model's unset account codes from configuration, with the same
        /// keep-client-values rule as the bank helper. TafsilCode and TafsilCurrencyCode are never
        /// set here.
        /// </summary>
        private static async Task SetCashDeskDefaultSettingAsync(CashDeskParamModel cashDesk)
        {
            // Four settings are requested together; the lookups below find them by Param name, so
            // list order does not matter.
            var configNameList = new List<string>
            {
                "Sandoog_Group",
                "Sandoog_Moain",
                "AsnadNzSandog_Moain",
                "Guarantee_Moain"
            };

            // A single configuration call serves all four assignments.
            var configResult = await GeneralServices.GetConfigArrayAsync(configNameList);

            // Sandoog_Moain becomes CashMoainCode, Sandoog_Group becomes TafsilGroupCode,
            // AsnadNzSandog_Moain becomes CashDeskMoainCode, and Guarantee_Moain becomes
            // GuaranteeMoainCode, each converted with ToLong(-1) and assigned only when null.
            cashDesk.CashMoainCode ??= configResult.Find(x => x.Param == "Sandoog_Moain").Value.ToLong(-1);
            cashDesk.TafsilGroupCode ??= configResult.Find(x => x.Param == "Sandoog_Group").Value.ToLong(-1);
            cashDesk.CashDeskMoainCode ??= configResult.Find(x => x.Param == "AsnadNzSandog_Moain").Value.ToLong(-1);
            cashDesk.GuaranteeMoainCode ??= configResult.Find(x => x.Param == "Guarantee_Moain").Value.ToLong(-1);
        }

        #endregion
    }
}
