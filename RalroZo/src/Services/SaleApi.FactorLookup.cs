/*
 * Serves the sale API's POST endpoints. They list and load sale, store and combined factors, read
 * and delete reserves, log POS results, check edit locks and insert products. Most actions pass
 * request model fields to SaleServices or GeneralServices and return the result as it is. On an
 * exception they build an ErrorApiModel and return what RaiseError gives back. The three list
 * actions share one path: normalise the grid filter, append SQL conditions from the model, strip
 * "Persian" from the sort, then call GetFactorListAsync. ToSerialList turns a comma-separated
 * selection into a numeric IN list for those filters.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
using Microsoft.AspNetCore.Mvc;
using ObvoMex;
using ObvoMex.Utils;
using Utils;

namespace RalroZo.Services
{
    public partial class SaleApi : BaseApi
    {
        #region Factor
        /// <summary>
        /// Lists sale factors for one page. The filter string grows condition by condition from the
        /// model before one call to GetFactorListAsync in Sale mode. Customer, store and currency
        /// codes are passed as separate arguments rather than folded into the filter.
        /// </summary>
        [HttpPost]
        public async Task<List<SaleDocumentDetailModel>> GetSaleFactorList([FromBody] SaleFactorListParamModel model)
        {
            try
            {
                // The sort falls back to newest serial first when the client sends none.
                var filter = model.Filter;
                var sort = string.IsNullOrEmpty(model.Sort) ? "FactorSerial DESC" : model.Sort;
                // An empty filter, or one containing "^", goes through
                // AppTools.GetCriteriaFromGrid with "Code" as the key column. Any other filter is
                // used as sent.
                if (string.IsNullOrWhiteSpace(filter) || filter.Contains("^"))
                    filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
                // A null MySelf is stored back as false, so later reads of the model see a
                // concrete value.
                if (model.MySelf == null)
                    model.MySelf = false;
                // Restricts the list to the serials the client selected. ToSerialList parses each
                // entry as a number before it is put into the IN clause.
                if (!string.IsNullOrEmpty(model.SelectionCriteria))
                    filter += " AND FactorSerial IN (" + ToSerialList(model.SelectionCriteria) + ")";
                // When MySelf is true, only documents inserted by the current login user are kept.
                if (model.MySelf.ToBool(false))
                    filter += " AND UserNameInsertDocument = N'" + ConstManager.LoginInfo.UserName + "'";
                // The sale system code chooses the branch. If it equals the POS enum value, only
                // rows with a positive PosSystemCode are kept. If it is any other value of 0 or
                // more, rows without a POS code that match that SaleSystemCode are kept. For -1 or
                // below, no sale-system condition is added.
                if (model.SaleSystemCode.ToLong() == ((int)EnumManager.SaleSystem.POS).ToInt())
                    filter += " AND ISNULL(PosSystemCode,0) > 0";
                else if (model.SaleSystemCode.ToLong() > -1)
                    filter += $" AND ISNULL(PosSystemCode,0) = 0 AND SaleSystemCode = {model.SaleSystemCode}";
                // A parent document type of 0 or less adds no condition.
                if (model.DocumentTypeParentCode.ToLong() > 0)
                    filter += $" AND FactorTypeParentCode = {model.DocumentTypeParentCode}";
                // A positive cash-desk code narrows the rows to that exact PosSystemCode. This is
                // added on top of the sale-system condition above.
                if (model.ShopCashDeskCode.ToLong() > 0)
                    filter += $" AND PosSystemCode = {model.ShopCashDeskCode.ToLong()}";
                // Removes "Persian" from the sort, so for example "FactorDatePersian DESC" becomes
                // "FactorDate DESC". The other sort terms are kept.
                if (sort.Contains("FactorDatePersian"))
                    sort = sort.Replace("Persian", "");
                // The type list stays empty unless a positive DocumentTypeCode is given; in that
                // case it holds that one code.
                var documentTypeCodeList = new List<long>();
                if (model.DocumentTypeCode.ToLong() > 0)
                    documentTypeCodeList.Add(model.DocumentTypeCode.ToLong());
                var result = await SaleServices.GetFactorListAsync(EnumManager.DocumentMode.Sale, documentTypeCodeList, model.FromDate, model.ToDate, model.CustomerCode.ToLong(), model.StoreCode.ToLong(), model.CurrencyCode.ToLong(), filter, sort, model.PageNo);
                return result;
            }
            catch (Exception exception)
            {
                // Each failure is reported the same way. The shared error-performing-operation
                // message goes in Message, the exception text in Description and GetErrorNumber's
                // value in ErrorCode. What RaiseError returns is sent back in place of a list.
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<List<SaleDocumentDetailModel>>(errorApi);
            }
        }

        /// <summary>
        /// Lists store-side factors. It uses the same filter building as the sale list but forces
        /// SaleSystemCode 1 and no POS code, and passes the model's DocumentMode through to
        /// GetFactorListAsync.
        /// </summary>
        [HttpPost]
        public async Task<List<SaleDocumentDetailModel>> GetStoreFactorList([FromBody] StoreFactorListParamModel model)
        {
            try
            {
                var filter = model.Filter;
                var sort = string.IsNullOrEmpty(model.Sort) ? "FactorSerial DESC" : model.Sort;
                if (string.IsNullOrWhiteSpace(filter) || filter.Contains("^"))
                    filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
                if (model.MySelf == null)
                    model.MySelf = false;
                if (!string.IsNullOrEmpty(model.SelectionCriteria))
                    filter += " AND FactorSerial IN (" + ToSerialList(model.SelectionCriteria) + ")";
                if (model.MySelf.ToBool(false))
                    filter += " AND UserNameInsertDocument = N'" + ConstManager.LoginInfo.UserName + "'";
                // This restriction is appended whatever the other model fields say.
                filter += " AND SaleSystemCode=1 AND ISNULL(PosSystemCode,0) = 0";
                // Only the StoreIn and StoreOut modes add a direction filter: StoreOut keeps
                // StateInOut -1 and StoreIn keeps 1. Any other mode leaves both directions in.
                if (model.DocumentMode == EnumManager.DocumentMode.StoreIn || model.DocumentMode == EnumManager.DocumentMode.StoreOut)
                    filter += " AND StateInOut = " + (model.DocumentMode == EnumManager.DocumentMode.StoreOut ? "-1" : "1");
                if (sort.Contains("FactorDatePersian"))
                    sort = sort.Replace("Persian", "");
                var documentTypeCodeList = new List<long>();
                if (model.DocumentTypeCode.ToLong() > 0)
                    documentTypeCodeList.Add(model.DocumentTypeCode.ToLong());
                // Customer, store and currency are passed as -1 here, while the sale list passes
                // the model's values.
                var result = await SaleServices.GetFactorListAsync(model.DocumentMode, documentTypeCodeList, model.FromDate, model.ToDate, -1, -1, -1, filter, sort, model.PageNo);
                return result;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<List<SaleDocumentDetailModel>>(errorApi);
            }
        }

        /// <summary>
        /// Lists factors across all document modes by passing DocumentMode.None. It has no MySelf
        /// or cash-desk conditions.
        /// </summary>
        [HttpPost]
        public async Task<List<SaleDocumentDetailModel>> GetAllFactorList([FromBody] AllFactorListParamModel model)
        {
            try
            {
                var filter = model.Filter;
                var sort = string.IsNullOrEmpty(model.Sort) ? "FactorSerial DESC" : model.Sort;
                if (string.IsNullOrWhiteSpace(filter) || filter.Contains("^"))
                    filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
                // Unlike the sale list, there is no POS special case: any code of 0 or more is
                // matched directly against SaleSystemCode.
                if (model.SaleSystemCode.ToLong() > -1)
                    filter += $" AND SaleSystemCode = {model.SaleSystemCode}";
                // A null ShopMode leaves POS rows unfiltered. True appends "not PosSystemCode IS
                // NULL", which keeps only POS rows. False appends "PosSystemCode IS NULL", which
                // keeps only non-POS rows.
                if (model.ShopMode != null)
                    filter += $" AND {(model.ShopMode.ToBool(false) ? " not " : " ")}PosSystemCode IS NULL ";
                if (!string.IsNullOrEmpty(model.SelectionCriteria))
                    filter += " AND FactorSerial IN (" + ToSerialList(model.SelectionCriteria) + ")";
                if (sort.Contains("FactorDatePersian"))
                    sort = sort.Replace("Persian", "");
                var documentTypeCodeList = new List<long>();
                if (model.DocumentTypeCode.ToLong() > 0)
                    documentTypeCodeList.Add(model.DocumentTypeCode.ToLong());
                var result = await SaleServices.GetFactorListAsync(EnumManager.DocumentMode.None, documentTypeCodeList, model.FromDate, model.ToDate, -1, -1, -1, filter, sort, model.PageNo);
                return result;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<List<SaleDocumentDetailModel>>(errorApi);
            }
        }

        /// <summary>
        /// Returns a stored factor, a copy of one, or a blank new factor. A FactorSerial of 0 or
        /// less takes the blank path. A positive serial loads the stored document, which may then
        /// be re-headed as a new document.
        /// </summary>
        [HttpPost]
        public async Task<SaleDocumentModel> GetFactor([FromBody] GetFactorParamModel model)
        {
            try
            {
                var result = new SaleDocumentModel();
                if (model.FactorSerial > 0)
                {
                    // A Year of -1 means the login's current year. Articles are loaded only when
                    // LoadArtikles is set and the request is not a base request.
                    result = await SaleServices.GetFactorAsync(
                        model.FactorSerial,
                        model.Year.ToLong() != -1 ? model.Year.ToLong() : ConstManager.LoginInfo.CurrentYear,
                        !model.IsBase && model.LoadArtikles, null,
                        model.Filter, model.Sort, model.PageNo);
                    // Copy and base requests keep the loaded content but take numbering, date,
                    // time, user and device fields from a freshly generated header. This keeps the
                    // result from reusing the source factor's identity.
                    if (model.IsCopy || model.IsBase)
                    {
                        // A copy keeps the source's own document type, so that type is written
                        // into the model before the new header is generated for it.
                        if (model.IsCopy)
                            model.DocumentTypeCode = result.Header.DocumentTypeCode;
                        var newHeader = await GetNewFactorAsync(model.DocumentTypeCode.ToLong());
                        result.Header.FactorNumber = newHeader.FactorNumber;
                        result.Header.FactorDatePersian = newHeader.FactorDatePersian;
                        result.Header.FactorDate = newHeader.FactorDate;
                        result.Header.FactorTime = newHeader.FactorTime;
                        result.Header.CodeAtf = newHeader.CodeAtf;
                        result.Header.IsCertain = newHeader.IsCertain;

                        result.Header.UserNameInsertDocument = newHeader.UserNameInsertDocument;
                        result.Header.NumberingSave = newHeader.NumberingSave;
                        result.Header.DeviceName = newHeader.DeviceName;

                        result.Header.BaseDocumentTypeCode = newHeader.BaseDocumentTypeCode;
                        // The serial is set to -1 so the returned document no longer carries the
                        // loaded factor's serial.
                        result.Header.FactorSerial = -1;
                        // Only a base request links the new document back to the source through
                        // BaseDocumentCode.
                        if (model.IsBase)
                            result.Header.BaseDocumentCode = model.FactorSerial;
                        // Clears each article's own and linked codes, so the articles are not tied
                        // to the source factor's records.
                        foreach (SaleArticleViewModel item in result.Artikles)
                        {
                            item.DocumentCode = null;
                            item.AccDocumentCode = null;
                            item.ArticleBaseCode = null;
                            item.Code = null;
                        }
                    }
                }
                else
                {
                    // With no serial, only the header is filled; the rest of the result stays as
                    // the default new model.
                    result.Header = await GetNewFactorAsync(model.DocumentTypeCode.ToLong());
                }
                return result;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<SaleDocumentModel>(errorApi);
            }
        }

        [HttpPost]
        public async Task<List<SaleArticleViewModel>> GetAllArticleList([FromBody] IsSaleDocumentFilterParamModel model)
        {
            try
            {
                // Asks for articles across factors by passing -1 as the factor serial, always in
                // the login's current year. The IsSaleDocument flag chooses which documents are
                // included.
                var result = await SaleServices.GetArticleListAsync(-1, ConstManager.LoginInfo.CurrentYear, null, false, model.Filter, model.Sort, model.PageNo, true, model.IsSaleDocument);
                return result;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<List<SaleArticleViewModel>>(errorApi);
            }
        }

        /// <summary>
        /// Loads a recoverable document by code, then replaces its whole header with a new one of
        /// the same document type. Only the body of the recovered document is kept.
        /// </summary>
        [HttpPost]
        public async Task<SaleDocumentModel> GetRecoverFactor([FromBody] CodeParamModel model)
        {
            try
            {
                var result = await SaleServices.GetRecoverDocumentAsync(model.Code);
                var newHeader =
                    await GetNewFactorAsync(result.Header.DocumentTypeCode);
                result.Header = newHeader;
                return result;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<SaleDocumentModel>(errorApi);
            }
        }

        /// <summary>
        /// Finds the serial and year of the factor that an article's base points to, then loads
        /// that factor with its articles. No filter or sort is applied and the page number is -1.
        /// </summary>
        [HttpPost]
        public async Task<SaleDocumentModel> GetBaseFactor([FromBody] ArticleCodeParamModel model)
        {
            try
            {
                var factorSerialData = await SaleServices.GetBaseFactorSerialAsync(model.ArticleCode);
                var result = await SaleServices.GetFactorAsync(factorSerialData.FactorSerial, factorSerialData.Year, true, null, null, null, -1);
                return result;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<SaleDocumentModel>(errorApi);
            }
        }
        #endregion

        #region Reserve
        /// <summary>
        /// Passes the whole reserve model to InsertReserveListAsync and returns its ResultModel
        /// unchanged.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> AddToReserveList([FromBody] ReserveParamModel model)
        {
            try
            {
                var result = await SaleServices.InsertReserveListAsync(model);
                return result;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }

        [HttpPost]
        public async Task<ReserveModel> GetReserveDetails([FromBody] ReserveCodeParamModel model)
        {
            try
            {
                // The reserve is looked up by its code together with the sale system code.
                var result = await SaleServices.GetReserveDetailsAsync(model.Code, model.SaleSystemCode);
                return result;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<ReserveModel>(errorApi);
            }
        }

        /// <summary>
        /// Returns the highest Code in ReserveHeader through GetMaxCodeAsync. There is no
        /// try/catch, so failures propagate instead of going through RaiseError.
        /// </summary>
        [HttpPost]
        public async Task<long> GetMaxReserveNumber()
        {
            return await GeneralServices.GetMaxCodeAsync("ReserveHeader", "Code", null, null);
        }
        #endregion

        #region Pos

        /// <summary>
        /// Reads the POS settings (type, port name, port speed, server IP) of one BANK row by code.
        /// It returns null when no row matches and, having no try/catch, lets query errors
        /// propagate.
        /// </summary>
        [HttpPost]
        public async Task<PosModel> CheckBankIsPos([FromBody] ReserveCodeParamModel model)
        {
            var posinfo = (await DataAccess.GetTempDataSetAsync<PosModel>(ConnectionManager.GetConnection(), "Select PosType,PortName,PortSpeed,ServerIP From BANK where code=" + model.Code.NullIf("null"))).FirstOrDefault();
            return posinfo;
        }

        /// <summary>
        /// Records one POS transaction result in Gn_PosLog and returns true once the insert has
        /// run. NoAuthorized marks this action differently from the other actions.
        /// </summary>
        [NoAuthorized]
        [HttpPost]
        public async Task<bool> SaveLogPos([FromBody] PosResultModel model)
        {
            // The new Code is computed inside the same batch as one more than the current maximum,
            // so 1 on an empty table. The timestamp is built from the database's GN_FN_FarsiDate
            // and GetTimeOf functions with a space between them.
            var Ws =
                @" Declare @MaxC Bigint 
 Set @MaxC=(Select IsNull(Max(Code),0)+1 From Gn_PosLog ) 
 Insert Into Gn_PosLog
 ( Code, TransferDateTime, Approve, ResponseCode,
                         PAN, TransAmount, TransRefNum, TerminalId, ErrorCode,
                         ErrorDescription, CodePos )
 Values
 ( @MaxC, dbo.GN_FN_FarsiDate(getdate())+' '+dbo.GetTimeOf(GETDATE()) ,
   @Approve, @ResponseCode, @PAN, @TransAmount, @TransRefNum, @TerminalId, @ErrorCode, @ErrorDescription, @CodePos )";
            // Values are passed as named parameters matching the @ names in the batch. Note that
            // the ResponseCode column receives SerialTransaction and ErrorCode receives the raw
            // ReturnCode.
            await DataAccess.ExecuteCommandAsync(ConnectionManager.GetConnection(), Ws, new
            {
                Approve = (model.ReturnCode == "00" || model.ReturnCode == "100") ? "OK" : "No",
                ResponseCode = model.SerialTransaction,
                PAN = model.PAN,
                TransAmount = model.TotalAmount,
                TransRefNum = model.TraceNumber,
                TerminalId = model.TerminalNo,
                ErrorCode = model.ReturnCode,
                ErrorDescription = model.ReturnText,
                CodePos = model.PosCode
            });
            return true;
        }
        #endregion

        #region Reserve
        /// <summary>
        /// Lists reserve headers for a sale system, narrowed by customer description and reserve
        /// code.
        /// </summary>
        [HttpPost]
        public async Task<List<ReserveHeaderModel>> GetReserveList([FromBody] SaleSystemCodeParamModel model)
        {
            try
            {
                var result = await SaleServices.GetReserveListAsync(model.SaleSystemCode, model.CustomerDesc,
                    model.ReserveCode);
                return result;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<List<ReserveHeaderModel>>(errorApi);
            }
        }

        /// <summary>
        /// Deletes a reserve by code and sale system and reports true. Failures go through
        /// RaiseError instead.
        /// </summary>
        [HttpPost]
        public async Task<bool> DeleteReserveBuy([FromBody] ReserveCodeParamModel model)
        {
            try
            {
                await SaleServices.DeleteReserveListAsync(model.Code, model.SaleSystemCode);
                return true;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<bool>(errorApi);
            }
        }
        #endregion

        /// <summary>
        /// Changes the state of the given factors. The result is returned only when it reports
        /// success. An exception uses the change-state error message, not the general one.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> ChangeDocumentState([FromBody] ChangeDocumentStateParamModel model)
        {
            ResultModel result;
            try
            {
                result =
                    await SaleServices.ChangeDocumentStateAsync(model.FactorSerials,
                        model.State);
                if (result.Result)
                    return result;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorChangeDocumentState.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<ResultModel>(errorApi);
            }
            // This point is reached only when the service returned Result false. Its message and
            // description lists are each joined with HTML line breaks for display.
            var errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />")
            };
            return RaiseError<ResultModel>(errorResult);
        }

        #region Trs
        [HttpPost]
        public async Task<List<TrsDocumentArticleModel>> GetFactorTrs([FromBody] FactorSerialParamModel model)
        {
            try
            {
                // Returns the transaction articles of one factor; the second argument is passed as
                // null.
                var result = await SaleServices.GetFactorTrsAsync(model.FactorSerial, null);
                return result;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<List<TrsDocumentArticleModel>>(errorApi);
            }
        }

        [HttpPost]
        public async Task<List<ShopSettleModel>> GetFactorTrsPos([FromBody] FactorSerialParamModel model)
        {
            try
            {
                // Returns the POS settlement rows recorded for one factor.
                var result = await SaleServices.GetFactorTrsPosAsync(model.FactorSerial);
                return result;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<List<ShopSettleModel>>(errorApi);
            }
        }
        #endregion

        #region PaymentPart 
        [HttpPost]
        public async Task<List<PaymentPartDetailModel>> GetFactorPaymentPartList([FromBody] FactorSerialParamModel model)
        {
            try
            {
                // Returns the payment instalments stored for one factor; the second argument is
                // passed as null.
                var result = await SaleServices.GetFactorPaymentPartListAsync(model.FactorSerial, null);
                return result;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<List<PaymentPartDetailModel>>(errorApi);
            }
        }
        #endregion

        /// <summary>
        /// Returns a JavaScript alert string when another user holds the edit lock on the given
        /// document code. Otherwise it returns an empty string.
        /// </summary>
        [HttpPost]
        public async Task<string> CheckLock([FromBody] CodeParamModel model)
        {
            // The lock is looked up under the "TAn_SanadWeb" key with the code in text form.
            var document = StaticManager.DocumentManager.HasLock("TAn_SanadWeb", model.Code.ToString());
            if (document != null)
            {
                // The lock holder's user name is matched in a WHERE clause. The alert is only
                // produced when that user is found in the user list, so a lock held by an unlisted
                // name gives an empty string.
                var userResult = await GeneralServices.GetUserListAsync(false, "",
                    "WHERE UserName = " + document.UserName.QuotedNullIf("null"));
                if (userResult.Count > 0)
                {
                    return "alert('" + string.Format(
                        ErrorManager.GetInstance().Format_ThisDocumentByUser_IsBeingEdited.Message,
                        document.UserName) + "')";
                }
            }
            return "";
        }

        /// <summary>
        /// Computes an instalment schedule from the first date, count, spacing, total, rounding and
        /// remainder settings without reading stored data. It runs synchronously and is hidden from
        /// API explorer listings.
        /// </summary>
        [ApiExplorerSettings(IgnoreApi = true)]
        [HttpPost]
        public List<PaymentPartDetailModel> GetPaymentPartDetail([FromBody] PaymentPartParamModel model)
        {
            try
            {
                var result = SaleServices.GetPaymentPartDetail(model.FirstPartDate,
                    model.PartCount, model.PartDuration, model.DurationType, model.TotalAmount,
                    model.RoundAmount, model.RemainType);
                return result;
            }
            catch (Exception exception)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<List<PaymentPartDetailModel>>(errorApi);
            }
        }

        /// <summary>
        /// Inserts a product with the second argument false. Like ChangeDocumentState, a Result of
        /// false falls through to an error built from the joined service messages.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertProduct([FromBody] ProductParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.InsertProductAsync(model, false);
                if (result.Result)
                    return result;
            }
            catch (Exception exception)
            {
                // Exceptions here carry the insert-product error message rather than the general
                // one.
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertProduct.Message,
                    Description = exception.Message,
                    ErrorCode = GetErrorNumber(exception)
                };
                return RaiseError<ResultModel>(errorApi);
            }
            var errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />")
            };
            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Turns "12, 7,,30" into "12,7,30". Empty entries are dropped and each remaining entry is
        /// trimmed and parsed as a long. Any entry that is not a number throws FormatException,
        /// which the calling action's catch turns into an error response.
        /// </summary>
        private static string ToSerialList(string selectionCriteria)
        {
            return string.Join(",", selectionCriteria
                .Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Select(s => long.Parse(s.Trim())));
        }
    }
}
