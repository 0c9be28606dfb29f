/*
 * HTTP POST endpoints on GeneralApi for customers, currencies, currency rates and a few lookup
 * lists (provinces, cities, years), plus one survey submission. Each endpoint forwards its body
 * model to GeneralServices, AccountingServices or inherited list helpers. Most write endpoints
 * share one pattern: call the service, return its ResultModel when Result is true, and otherwise
 * turn the service's error lists or a caught exception into an ErrorApiModel passed to RaiseError.
 * Customer writes keep a picture file, named after the customer, in step with the database record.
 * Currency writes flagged as base currency also change LoginInfo and store it back into the
 * current session row, and the customer endpoints read that base currency as their fallback.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using RalroZo.Dal;
using static RalroZo.Dal.GeneralServices;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Utils;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Authorization;
using RalroZo.Controllers;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using Microsoft.AspNetCore.Http.Extensions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Transactions;
using DataAccess = Utils.DataAccess;

namespace RalroZo
{
    public partial class GeneralApi : BaseApi
    {
        /// <summary>
        /// Maps the request to a CorrespondentDto, inserts it through the service, and on success
        /// saves the decoded picture. A service result with Result false falls through to the error
        /// block after the catch. An exception goes to the catch, which reports
        /// ErrorInsertCustomer.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertCustomer([FromBody] CustomerParamModel model)
        {
            // Declared outside the try so the code after the catch can read it. Any path that
            // reaches that code has assigned it, because every exception path returns from inside
            // the catch.
            ResultModel result;
            try
            {
                // A group code of zero or less is replaced with 992001 before mapping, so the
                // value copied into TafsilInfo.CodeTafsilGroup below is always positive.
                if (model.TafsilGroupCode <= 0)
                    model.TafsilGroupCode = 992001;

                // FileImage is decoded from base64 into bytes, or set to null when it is empty.
                // Storing the bytes on the model lets both the DTO and the later file write use
                // the same array. A null value means no picture file is written.
                model.PicThumb = model.FileImage.IsNotEmpty() ? model.FileImage.FromBase64() : null;

                // After the mapping, nested TafsilInfo and CustomerGroup members and differently
                // named values are set by hand. If either nested object were null, these
                // assignments would throw, and the catch would report ErrorInsertCustomer.
                var customer = model.MappingModel<CorrespondentDto>();
                customer.Code = model.Code;
                customer.PicThumb = model.PicThumb;
                customer.TafsilInfo.Code = model.TafsilCode;
                customer.TafsilInfo.MaxDebit = model.MaxDebit;
                customer.TafsilInfo.CodeTafsilGroup = model.TafsilGroupCode;
                // ToLong is given -1 as its fallback. A result of -1 selects the logged-in user's
                // BaseCurrencyCode; any other value is used as is, so "3" gives 3. InsertCurrency
                // and UpdateCurrency can change that base code within the session.
                customer.TafsilInfo.CodeArz = model.CurrencyCode.ToLong(-1) == -1 ? LoginInfo.BaseCurrencyCode : model.CurrencyCode.ToLong(-1);
                customer.CustomerGroup.Code = model.CustomerGroupCode;

                // The insert service takes a list, so the single customer is wrapped in a one-item
                // list.
                var customerList = new List<CorrespondentDto>
                {
                    customer
                };

                // ReturnValue from this call names the picture file below. Update and delete name
                // the file by model.Code, so they find this picture only when the two values are
                // equal.
                result = await GeneralServices.InsertCustomerAsync(customerList);

                if (result.Result)
                {
                    // The picture is written only when bytes were supplied and the insert
                    // succeeded. The path is the folder, a backslash, ReturnValue and ".jpg": a
                    // ReturnValue of 125 gives "...\125.jpg". An existing file at that path is
                    // overwritten.
                    if (model.PicThumb.IsNotEmpty())
                        await System.IO.File.WriteAllBytesAsync(ConstManager.PersonImageFolderPhysicallyAddress + "\\" + result.ReturnValue + ".jpg", model.PicThumb);

                    return result;
                }
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertCustomer.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi, null);
            }

            // Reached only when the service returned Result false without throwing. Its message
            // and description lists are each joined with HTML line breaks into one string.
            var errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
            };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Uses the same mapping as InsertCustomer, with two differences: TafsilGroupCode is passed
        /// on as received without the default, and customer.Code is not set by hand. Error handling
        /// matches the insert, but the catch reports ErrorEditCustomer.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateCustomer([FromBody] CustomerParamModel model)
        {
            ResultModel result;
            try
            {
                model.PicThumb = model.FileImage.IsNotEmpty() ? model.FileImage.FromBase64() : null;

                var customer = model.MappingModel<CorrespondentDto>();
                customer.PicThumb = model.PicThumb;
                customer.TafsilInfo.Code = model.TafsilCode;
                customer.TafsilInfo.MaxDebit = model.MaxDebit;
                customer.TafsilInfo.CodeTafsilGroup = model.TafsilGroupCode;
                // Uses the same rule as the insert: a currency code that ToLong turns into -1
                // falls back to LoginInfo.BaseCurrencyCode.
                customer.TafsilInfo.CodeArz = model.CurrencyCode.ToLong(-1) == -1 ? LoginInfo.BaseCurrencyCode : model.CurrencyCode.ToLong(-1);
                customer.CustomerGroup.Code = model.CustomerGroupCode;

                result = await GeneralServices.UpdateCustomerAsync(customer);

                if (result.Result)
                {
                    // Keeps the stored picture in step with the request. With image bytes, the
                    // file for model.Code is overwritten. Without them, the file is deleted, so an
                    // update that sends no FileImage removes any existing picture. File.Delete
                    // does not throw when the file itself is absent.
                    if (model.PicThumb.IsNotEmpty())
                        await System.IO.File.WriteAllBytesAsync(ConstManager.PersonImageFolderPhysicallyAddress + "\\" + model.Code.ToString() + ".jpg", model.PicThumb);
                    else
                        System.IO.File.Delete(ConstManager.PersonImageFolderPhysicallyAddress + "\\" + model.Code.ToString() + ".jpg");

                    return result;
                }
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditCustomer.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi, null);
            }

            var errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
            };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Deletes the customer record first. Only when the service reports success is the matching
        /// picture file removed. A failed or throwing service call leaves the file untouched.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteCustomer([FromBody] CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await GeneralServices.DeleteCustomerAsync(model.Code);
                if (result.Result)
                {
                    // The file name uses model.Code, the same name UpdateCustomer writes.
                    System.IO.File.Delete(ConstManager.PersonImageFolderPhysicallyAddress + "\\" + model.Code.ToString() + ".jpg");
                    return result;
                }
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteTarafHesab.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi, null);
            }

            var errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
            };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Resolves the customer code to its tafsil code, then asks the accounting service for
        /// article turnover between FromDate and ToDate. The query is limited to MoainCodeList.
        /// Exceptions are reported as ErrorPerformingOperation.
        /// </summary>
        [HttpPost]
        public async Task<List<AccArticleTurnoverModel>> GetCustomerTurnover([FromBody] CustomerTurnoverParamModel model)
        {
            try
            {
                // The turnover queries are keyed by tafsil code rather than customer code, so this
                // lookup must finish first.
                var tafsilCode = await GeneralServices.GetCustomerTafsilCodeAsync(model.CustomerCode);
                var result = await AccountingServices.GetArticleTurnOverAsync(model.FromDate, model.ToDate, tafsilCode, model.MoainCodeList);
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<AccArticleTurnoverModel>>(errorApi, null);
            }
        }

        /// <summary>
        /// Uses the same tafsil lookup as GetCustomerTurnover, then fetches factor turnover and Trs
        /// turnover for the same date range. The two are combined into one TurnoverAllSystemModel.
        /// </summary>
        [HttpPost]
        public async Task<TurnoverAllSystemModel> GetCustomerTurnoverDetail([FromBody] CustomerTurnoverParamModel model)
        {
            try
            {
                var tafsilCode = await GeneralServices.GetCustomerTafsilCodeAsync(model.CustomerCode);
                // The two turnover queries are awaited one after the other, so the second starts
                // only after the first completes. An exception in either discards both.
                var resultFactor = await GeneralServices.GetCustomerTurnoverFactorAsync(model.FromDate, model.ToDate, tafsilCode);
                var resultTrs = await GeneralServices.GetCustomerTurnoverTrsAsync(model.FromDate, model.ToDate, tafsilCode);

                var result = new TurnoverAllSystemModel
                {
                    FactorTurnover = resultFactor,
                    TrsTurnover = resultTrs
                };

                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<TurnoverAllSystemModel>(errorApi, null);
            }
        }

        /// <summary>
        /// Returns the largest existing customer code as a string, read from the Code column of
        /// table TarafH through GetMaxCodeAsync.
        /// </summary>
        [HttpPost]
        public async Task<string> GetMaxCustomerCode()
        {
            try
            {
                var maxCode = (await GeneralServices.GetMaxCodeAsync("TarafH", "Code", "", null)).ToString();
                return maxCode;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<string>(errorApi, null);
            }
        }

        [HttpPost]
        public async Task<CustomerParamModel> GetCustomerByTafsilCode([FromBody]CodeParamModel model)
        {
            try
            {
                // Builds the WHERE clause from the code, asks for page 1 with CustomerType.None,
                // and takes the first row. FirstOrDefault returns null when no customer has that
                // tafsil code.
                var result = (await GeneralServices.GetCustomerListAsync("WHERE TafsilCode = " + model.Code.ToString(), "", 1, null, "", EnumManager.CustomerType.None)).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<CustomerParamModel>(errorApi, null);
            }
        }

        /// <summary>
        /// Checks name, national code and mobile number through the service. Code is converted with
        /// a -1 fallback when it cannot be read.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> CheckingDuplicateCustomer([FromBody]DuplicateCustomer model)
        {
            ResultModel result;
            try
            {
                // Unlike the write endpoints, a Result of false is not turned into an error. The
                // code after the catch returns the service's ResultModel as it is, so the caller
                // reads the false flag and its messages directly.
                result = await GeneralServices.CheckingDuplicateCustomerAsync(model.Name, model.NationalCode, model.MobileNo, model.Code.ToLong(-1));
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi, null);
            }
            return result;
        }

        /// <summary>
        /// Has no try block, so an exception from GetCurrencyListAsync is not converted into an
        /// ErrorApiModel here. The same holds for the other plain list endpoints below.
        /// </summary>
        [HttpPost]
        public async Task<List<CurrencyModel>> GetCurrencyList([FromBody]FilterComboParamModel model)
        {
            var result = await GetCurrencyListAsync(model.Search, model.Filter, model.Sort, model.PageNo, model.SelectedCode);
            return result;
        }

        [HttpPost]
        public async Task<CurrencyModel> GetCurrency([FromBody]CodeParamModel model)
        {
            try
            {
                // Passes an empty search and selected code, a WHERE filter on Code, and page 1.
                // FirstOrDefault yields null when no currency matches.
                var data = (await GetCurrencyListAsync("", " WHERE Code = " + model.Code.ToString(), "", 1, "")).FirstOrDefault();
                return data;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<CurrencyModel>(errorApi, null);
            }
        }

        /// <summary>
        /// Inserts the currency. When the new currency is flagged as base, it also updates the
        /// session's base currency. The customer endpoints use that base currency as their
        /// fallback.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertCurrency([FromBody]GnCurrencyParamModel model)
        {
            ResultModel result;
            try
            {
                result = await GeneralServices.InsertCurrencyAsync(model.Currency);
                if (result.Result)
                {
                    if (model.Currency.IsBaseCurrency)
                    {
                        // The new base currency code is taken from the service's ReturnValue,
                        // converted with a -1 fallback, rather than from the request model.
                        LoginInfo.BaseCurrencyCode = result.ReturnValue.ToLong(-1);
                        LoginInfo.BaseCurrencyName = model.Currency.Name;
                        LoginInfo.BaseCurrencyDecimalCount = model.Currency.DecimalCount;

                        // LoginInfo is changed before it is serialized, so the stored token
                        // already carries the new base currency. The command is parameterised with
                        // the serialized LoginInfo, passed through CodeStringDotNet, and the
                        // current SessionId. It also stamps LastRqTime with the database server's
                        // time.
                        var currentSessionId = LoginInfo.SessionId;
                        await DataAccess.ExecuteCommandAsync(
                            ConnectionManager.GetConnection(true),
                            "UPDATE Gn_WebSessions SET LastRqTime = GETDATE(),Token = @Token WHERE SessionId = @SessionId",
                            new { Token = JsonConvert.SerializeObject(LoginInfo).CodeStringDotNet(), SessionId = currentSessionId });
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertCurrency.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi, null);
            }

            var errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />")
            };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Works like InsertCurrency, but the base currency code comes from model.Currency.Code.
        /// LoginInfo and the session row change only when IsBaseCurrency is true.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateCurrency([FromBody]GnCurrencyParamModel model)
        {
            ResultModel result;
            try
            {
                result = await GeneralServices.UpdateCurrencyAsync(model.Currency);
                if (result.Result)
                {
                    if (model.Currency.IsBaseCurrency)
                    {
                        // The request's own code is used here, since an update does not produce a
                        // new identifier in ReturnValue the way InsertCurrency reads one.
                        LoginInfo.BaseCurrencyCode = model.Currency.Code;
                        LoginInfo.BaseCurrencyName = model.Currency.Name;
                        LoginInfo.BaseCurrencyDecimalCount = model.Currency.DecimalCount;

                        var currentSessionId = LoginInfo.SessionId;
                        await DataAccess.ExecuteCommandAsync(
                            ConnectionManager.GetConnection(true),
                            "UPDATE Gn_WebSessions SET LastRqTime = GETDATE(),Token = @Token WHERE SessionId = @SessionId",
                            new { Token = JsonConvert.SerializeObject(LoginInfo).CodeStringDotNet(), SessionId = currentSessionId });
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditCurrency.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi, null);
            }

            var errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />")
            };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Deletes a currency by code, using the shared pattern: return the result on success,
        /// raise the joined service messages on Result false, or report ErrorDeleteCurrency on an
        /// exception.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteCurrency([FromBody]CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await GeneralServices.DeleteCurrencyAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteCurrency.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi, null);
            }

            var errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />")
            };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Paged currency rate list built from the filter, sort and page number, without a try
        /// block.
        /// </summary>
        [HttpPost]
        public async Task<List<CurrencyPriceModel>> GetCurrencyRateList([FromBody]FilterParamModel model)
        {
            var result = await GetCurrencyRateListAsync(model.Filter, model.Sort, model.PageNo);
            return result;
        }

        [HttpPost]
        public async Task<CurrencyPriceModel> GetCurrencyRate([FromBody]CodeParamModel model)
        {
            try
            {
                // Filters by Code on page 1 and returns the first match, or null when no rate has
                // that code.
                var data = (await GetCurrencyRateListAsync(" WHERE Code = " + model.Code.ToString(), "", 1)).FirstOrDefault();
                return data;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<CurrencyPriceModel>(errorApi, null);
            }
        }

        /// <summary>
        /// Passes the whole request model to the service. Failures use the joined service messages,
        /// or ErrorInsertCurrencyRate on an exception.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertCurrencyRate([FromBody]CurrencyPriceParamModel model)
        {
            ResultModel result;
            try
            {
                result = await GeneralServices.InsertCurrencyRateAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertCurrencyRate.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi, null);
            }

            var errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />")
            };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Same flow as InsertCurrencyRate, reporting ErrorEditCurrencyRate when an exception is
        /// thrown.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateCurrencyRate([FromBody]CurrencyPriceParamModel model)
        {
            ResultModel result;
            try
            {
                result = await GeneralServices.UpdateCurrencyRateAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditCurrencyRate.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi, null);
            }

            var errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />")
            };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Same flow as the other deletes, reporting ErrorDeleteCurrencyRate when an exception is
        /// thrown.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteCurrencyRate([FromBody]CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await GeneralServices.DeleteCurrencyRateAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteCurrencyRate.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi, null);
            }

            var errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />")
            };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Returns the province list with no filtering or paging arguments.
        /// </summary>
        [HttpPost]
        public async Task<List<CodeNameViewModel>> GetProvinceList()
        {
            var result = await GetProvinceListAsync();
            return result;
        }

        [HttpPost]
        public async Task<List<CityModel>> GetCityList([FromBody]ProvinceCodeComboParamModel model)
        {
            // Cities are limited to the given ProvinceCode, along with search, selected code,
            // filter, sort and page.
            var result = await GetCityListAsync(model.ProvinceCode, model.Search, model.SelectedCode, model.Filter, model.Sort, model.PageNo);
            return result;
        }

        /// <summary>
        /// Hidden from API explorer output. Builds a parameter string from the session and the
        /// request, passes it to SaveSurveyAsync, and returns Result true once that call completes.
        /// </summary>
        [HttpPost]
        [ApiExplorerSettings(IgnoreApi = true)]
        public async Task<ResultModel> SaveSurvey([FromBody] SurveyParamModel model)
        {
            try
            {
                // The string is a sequence of pipe-prefixed key=value pairs: _In_Name, _In_TelNo,
                // _In_Descr and an empty _In_IdDoc. The name gains a suffix with
                // LoginInfo.LockSerial when IsCloud is set, and another suffix when IsDemo is set;
                // both can apply. The description is Selected, two spaces, then Desc trimmed. A
                // null Desc makes Trim throw, which the catch reports.
                var parameters = "|_In_Name=نظرسنجی سامانه ابری قیاس" + (ConfigurationManager.AppSettings.IsCloud ? " (سریال قفل: " + LoginInfo.LockSerial + ")" : "") + (ConfigurationManager.AppSettings.IsDemo ? " (نسخه دمو)" : "")
                    + "|_In_TelNo=" + LoginInfo.MobileNo
                    + "|_In_Descr=انتخاب گزینه: " + model.Selected + "  " + model.Desc.Trim()
                    + "|_In_IdDoc=";

                await SaveSurveyAsync(parameters);
                return new ResultModel { Result = true };
            }
            catch (Exception ex)
            {
                // Unlike the other endpoints, this catch takes the ErrorPerformingOperation object
                // from ErrorManager and sets only its Message, to the exception text. It sets no
                // Description or ErrorCode before calling RaiseError.
                var errorApi = ErrorManager.GetInstance().ErrorPerformingOperation;
                errorApi.Message = ex.Message;
                return RaiseError<ResultModel>(errorApi, null);
            }
        }

        [HttpPost]
        public async Task<List<YearModel>> GetYearList([FromBody]FilterParamModel model)
        {
            // Paged year list built from filter, sort and page number, with no exception handling
            // in this method.
            var result = await GetYearListAsync(model.Filter, model.Sort, model.PageNo);
            return result;
        }
    }
}
