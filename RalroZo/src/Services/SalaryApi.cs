/*
 * Exposes the salary and payroll data as HTTP POST actions. Each action unpacks its request-body
 * model, hands the fields to SalaryServices or GeneralServices, and returns what comes back. Reads
 * come in two shapes: list actions pass filter, sort and page values straight through, and
 * single-record actions build a "WHERE Code = n" filter and take the first row. Most write actions
 * return the service's ResultModel when its Result flag is true. Otherwise a thrown exception, or
 * the service's own error lists, become an ErrorApiModel whose RaiseError<T> value is returned
 * instead. The class keeps no fields, so actions share no state and need no calling order.
 */
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Services
{
    /// <summary>
    /// The actions share two inherited helpers. GetErrorNumber turns a caught exception into the
    /// ErrorCode field, and RaiseError&lt;T&gt;'s return value is sent back in place of the
    /// action's normal result. Errors on the exception path take their headline from a named entry
    /// of the object returned by ErrorManager.GetInstance() and carry ex.Message as Description.
    /// Errors on the result path carry the service's own message lists and set no ErrorCode.
    /// </summary>
    public class SalaryApi : BaseApi
    {
        /// <summary>
        /// Lists contract types by passing the client's Filter, Sort and PageNo unchanged to the
        /// service, so their syntax is whatever GetContractTypesAsync accepts. The model is read
        /// inside the try block, so even a null body's NullReferenceException is caught here and
        /// reported with the generic headline.
        /// </summary>
        [HttpPost]
        public async Task<List<ContractTypeModel>> GetContractTypes([FromBody] FilterParamModel model)
        {
            try
            {
                // The list the service returns goes back as is; this action neither pages nor
                // trims it.
                var result = await SalaryServices.GetContractTypesAsync(model.Filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                // Message is the fixed generic text and Description is the exception's own
                // message. ErrorCode comes from the inherited GetErrorNumber, so clients see one
                // headline but can still tell failures apart by number.
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                // RaiseError is typed to the action's return type so the catch block can return
                // its value directly; no list from the failed call is ever returned.
                return RaiseError<List<ContractTypeModel>>(errorApi);
            }
        }

        /// <summary>
        /// Fetches one contract type by reusing the list query with a generated filter, an empty
        /// sort and -1 as the page number, then taking the first row. For Code "7" the filter text
        /// becomes "WHERE Code = 7". When no row matches, FirstOrDefault gives null, and the action
        /// returns null rather than raising an error.
        /// </summary>
        [HttpPost]
        public async Task<ContractTypeModel> GetContractType([FromBody] CodeParamModel model)
        {
            try
            {
                // Code passes through ToLong(-1L) before interpolation, so the text after "WHERE
                // Code =" is the long that call returns, not the raw request value.
                var result = (await SalaryServices.GetContractTypesAsync($"WHERE Code = {model.Code.ToLong(-1L)}", "", -1)).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<ContractTypeModel>(errorApi);
            }
        }
        /// <summary>
        /// Inserts a contract type. It has three outcomes, shared by the other guarded write
        /// actions here. Success returns the service's ResultModel. A thrown exception becomes an
        /// ErrorApiModel headed by ErrorInsertContractType. A returned ResultModel whose Result is
        /// false becomes an ErrorApiModel built from its own message lists.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertContractType([FromBody] ContractTypeParamModel model)
        {
            // Declared before the try so it stays in scope afterwards. The compiler accepts the
            // reads after the catch because that catch returns, so reaching them means this
            // variable was assigned.
            ResultModel result;
            try
            {
                result = await SalaryServices.InsertContractTypeAsync(model);
                // A true Result ends the action here; a false one falls out of the try and past
                // the catch into the error-list branch below.
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertContractType.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            // Failures the service reports without throwing land here. The entries of ErrorMessage
            // and ErrorDescription are each joined with an HTML line break, so messages "A" and
            // "B" show as "A<br />B". ErrorCode is not set because there is no exception to
            // number.
            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            // Reached only when the service answered with Result false, so the client gets the
            // service's own wording rather than a generic headline.
            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Updates a contract type with the same three-way flow as the insert, but with
        /// ErrorEditContractType as the exception headline. The whole ContractTypeParamModel is
        /// passed on unchanged.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateContractType([FromBody] ContractTypeParamModel model)
        {
            ResultModel result;
            try
            {
                // Any Result of true is returned to the client as is, including whatever other
                // fields the service filled in.
                result = await SalaryServices.UpdateContractTypeAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditContractType.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            // Service-reported failure: its message and description lists are joined with "<br />"
            // and no error code is set.
            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Deletes a contract type by code with the same success, exception and error-list
        /// handling. Unlike the single-record reads, model.Code goes to the service as received,
        /// without the ToLong conversion.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteContractType([FromBody] CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.DeleteContractTypeAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                // The exception headline is ErrorDeleteContractType, so a client can tell a failed
                // delete apart from a failed read, which uses the generic text.
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteContractType.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Lists insurance rates for one contract type. The request's Code fills the second
        /// argument of GetInsuranceRatesAsync, the same slot GetInsuranceRate fills with
        /// ContractTypeCode, and the first and third arguments are null. There is no try block, so
        /// an exception leaves the action without passing through RaiseError.
        /// </summary>
        [HttpPost]
        public async Task<List<InsuranceRateModel>> GetContractTypeInsuranceRates([FromBody] CodeIdParamModel model)
        {
            var result = await SalaryServices.GetInsuranceRatesAsync(null, model.Code, null);
            return result;
        }

        /// <summary>
        /// Lists insurance jobs, passing Filter, Sort and PageNo straight through. Any exception,
        /// including one from a null body, is reported with the generic headline.
        /// </summary>
        [HttpPost]
        public async Task<List<InsurJobModel>> GetInsuranceJobs([FromBody] FilterParamModel model)
        {
            try
            {
                var result = await SalaryServices.GetInsuranceJobsAsync(model.Filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<List<InsurJobModel>>(errorApi);
            }
        }

        /// <summary>
        /// Fetches one insurance job with the same generated "WHERE Code = n" filter, empty sort
        /// and -1 page as GetContractType. It returns the first row, or null when there is none.
        /// </summary>
        [HttpPost]
        public async Task<InsurJobModel> GetInsuranceJob([FromBody] CodeParamModel model)
        {
            try
            {
                // For Code "12" the filter reads "WHERE Code = 12". A code that ToLong cannot turn
                // into the intended number still yields a filter, and the result is then whatever
                // row, if any, matches that value.
                var result = (await SalaryServices.GetInsuranceJobsAsync($"WHERE Code = {model.Code.ToLong(-1L)}", "", -1)).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<InsurJobModel>(errorApi);
            }
        }
        /// <summary>
        /// Inserts an insurance job from the InsurJobModel the client sent. The success, exception
        /// and error-list branches follow InsertContractType, with ErrorInsertInsuranceJob as the
        /// exception headline.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertInsuranceJob([FromBody] InsurJobModel model)
        {
            ResultModel result;
            try
            {
                // The body model itself is handed to the service, with no separate parameter model
                // as contract types use.
                result = await SalaryServices.InsertInsuranceJobAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertInsuranceJob.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }
        /// <summary>
        /// Updates an insurance job with ErrorEditInsuranceJob as the exception headline. A Result
        /// of false is turned into the joined error-list response below.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateInsuranceJob([FromBody] InsurJobModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.UpdateInsuranceJobAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditInsuranceJob.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }
        /// <summary>
        /// Deletes an insurance job by the raw model.Code, using ErrorDeleteInsuranceJob for
        /// exceptions and the service's message lists for reported failures.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteInsuranceJob([FromBody] CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.DeleteInsuranceJobAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteInsuranceJob.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Lists education records by passing Filter, Sort and PageNo through. There is no try
        /// block, so exceptions, including a null body, propagate out of the action instead of
        /// becoming an ErrorApiModel.
        /// </summary>
        [HttpPost]
        public async Task<List<EducationModel>> GetEducations([FromBody] FilterParamModel model)
        {
            var result = await SalaryServices.GetEducationsAsync(model.Filter, model.Sort, model.PageNo);
            return result;
        }

        /// <summary>
        /// Fetches one education record. Unlike the other single-record reads here, it asks for
        /// page 1 rather than -1. It returns the first row, or null.
        /// </summary>
        [HttpPost]
        public async Task<EducationModel> GetEducation([FromBody] CodeParamModel model)
        {
            // The filter text has no space after "=": Code "5" gives "WHERE Code =5". The service
            // receives exactly this string.
            var result = (await SalaryServices.GetEducationsAsync($"WHERE Code ={model.Code.ToLong(-1L)}", "", 1)).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// Inserts an education record. Success returns the ResultModel, exceptions use
        /// ErrorInsertEducation, and a false Result returns the service's joined messages.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertEducation([FromBody] EducationModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.InsertEducationAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertEducation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }
        /// <summary>
        /// Updates an education record using the same three branches, with ErrorEditEducation as
        /// the exception headline.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateEducation([FromBody] EducationModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.UpdateEducationAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditEducation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }
        /// <summary>
        /// Deletes an education record by code. The raw model.Code is passed on, and
        /// ErrorDeleteEducation heads the exception response.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteEducation([FromBody] CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.DeleteEducationAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteEducation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Lists workshops. Note the service method is spelled GetWorkshopsAsync while the action
        /// uses WorkShop. There is no exception handling, so errors leave the action unchanged.
        /// </summary>
        [HttpPost]
        public async Task<List<WorkShopModel>> GetWorkShops([FromBody] FilterParamModel model)
        {
            var result = await SalaryServices.GetWorkshopsAsync(model.Filter, model.Sort, model.PageNo);
            return result;
        }

        /// <summary>
        /// Fetches one workshop with the "WHERE Code = n" filter, empty sort and page -1. It
        /// returns the first match, or null.
        /// </summary>
        [HttpPost]
        public async Task<WorkShopModel> GetWorkShop([FromBody] CodeParamModel model)
        {
            var result = (await SalaryServices.GetWorkshopsAsync($"WHERE Code = {model.Code.ToLong(-1L)}", "", -1)).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// Asks GeneralServices for the maximum code in the Code column of HD_Workshop and returns
        /// it as text, so a value of 1057 reaches the client as "1057". The third argument is
        /// passed as an empty string.
        /// </summary>
        [HttpPost]
        public async Task<string> GetMaxWorkShopCode()
        {
            try
            {
                // The table and column names are fixed literals here and are not taken from the
                // request.
                long maxCodeNumber = await GeneralServices.GetMaxCodeAsync("HD_Workshop", "Code", "");
                // The number is turned into a string before returning because the action's
                // declared result type is string.
                string maxCode = maxCodeNumber.ToString();
                return maxCode;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                // On failure the RaiseError<string> value is returned in place of the code text,
                // with the generic headline.
                return RaiseError<string>(errorApi);
            }
        }

        /// <summary>
        /// Inserts a workshop. The service method is InsertWorkshopAsync, and ErrorInsertWorkshop
        /// heads the exception response. A false Result returns the service's joined messages.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertWorkShop([FromBody] WorkShopModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.InsertWorkshopAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertWorkshop.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Updates a workshop with the same branches, using ErrorEditWorkshop for exceptions.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateWorkShop([FromBody] WorkShopModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.UpdateWorkshopAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditWorkshop.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Deletes a workshop by the raw model.Code, using ErrorDeleteWorkshop for exceptions and
        /// the joined message lists for reported failures.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteWorkshop([FromBody] CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.DeleteWorkshopAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteWorkshop.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Returns the maximum Code in HD_CostCenter as text, the same way GetMaxWorkShopCode does
        /// for workshops. Any exception is reported with the generic headline.
        /// </summary>
        [HttpPost]
        public async Task<string> GetMaxCostCenterCode()
        {
            try
            {
                long maxCodeNumber = await GeneralServices.GetMaxCodeAsync("HD_CostCenter", "Code", "");
                string maxCode = maxCodeNumber.ToString();
                return maxCode;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<string>(errorApi);
            }
        }

        /// <summary>
        /// Lists cost centers from Filter, Sort and PageNo. Exceptions are not caught here.
        /// </summary>
        [HttpPost]
        public async Task<List<CostCenterModel>> GetCostCenters([FromBody] FilterParamModel model)
        {
            var result = await SalaryServices.GetCostCentersAsync(model.Filter, model.Sort, model.PageNo);
            return result;
        }

        /// <summary>
        /// Fetches one cost center. The full list is awaited first and then FirstOrDefault is
        /// applied, which gives null when the filter matches nothing.
        /// </summary>
        [HttpPost]
        public async Task<CostCenterModel> GetCostCenter([FromBody] CodeParamModel model)
        {
            // Same filter shape as the other single-record reads: Code "3" gives "WHERE Code = 3",
            // with an empty sort and page -1.
            var result = await SalaryServices.GetCostCentersAsync($"WHERE Code = {model.Code.ToLong(-1L)}", "", -1);
            return result.FirstOrDefault();
        }

        /// <summary>
        /// Inserts a cost center from the body model. Success returns the ResultModel, exceptions
        /// use ErrorInsertCostCenter, and a false Result returns the joined messages.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertCostCenter([FromBody] CostCenterModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.InsertCostCenterAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertCostCenter.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Updates a cost center with the same three branches, headed by ErrorEditCostCenter on
        /// exception.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateCostCenter([FromBody] CostCenterModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.UpdateCostCenterAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditCostCenter.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Unlike the other delete actions, this one converts Code with ToLong(-1L) before calling
        /// the service. It has no try block and no Result check: the service's ResultModel is
        /// returned whatever its Result flag says, and an exception leaves the action without going
        /// through RaiseError.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteCostCenter([FromBody] CodeParamModel model)
        {
            var result = await SalaryServices.DeleteCostCenterAsync(model.Code.ToLong(-1L));
            return result;
        }

        /// <summary>
        /// Lists personnel. The body is a FilterComboParamModel rather than a FilterParamModel, but
        /// only its Filter, Sort and PageNo are read.
        /// </summary>
        [HttpPost]
        public async Task<List<PersonnelModel>> GetPersonnels([FromBody] FilterComboParamModel model)
        {
            try
            {
                var result = await SalaryServices.GetPersonnelsAsync(model.Filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<List<PersonnelModel>>(errorApi);
            }
        }

        /// <summary>
        /// Fetches one person by matching CorrespondenceCode rather than Code. It sorts on that
        /// column descending, asks for page 1, and takes the first row, or null.
        /// </summary>
        [HttpPost]
        public async Task<PersonnelModel> GetPersonnel([FromBody] CodeParamModel model)
        {
            try
            {
                // For Code "900" the filter is "WHERE CorrespondenceCode = 900" and the sort text
                // is "CorrespondenceCode DESC", so if several rows share that code the service's
                // ordering decides which comes first.
                var result = (await SalaryServices.GetPersonnelsAsync($"WHERE CorrespondenceCode = {model.Code.ToLong(-1L)}", $"CorrespondenceCode DESC", 1)).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<PersonnelModel>(errorApi);
            }
        }

        /// <summary>
        /// Inserts personnel from a PersonnelParamModel. Exceptions are headed by the
        /// ErrorIsertPersonnel entry, as named. A false Result returns the service's joined
        /// messages.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertPersonnel([FromBody] PersonnelParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.InsertPersonnelAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorIsertPersonnel.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Updates personnel with the same three branches, with ErrorEditPersonnel on exception.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdatePersonnel([FromBody] PersonnelParamModel model)
        {            
            ResultModel result;
            try
            {
                result = await SalaryServices.UpdatePersonnelAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditPersonnel.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }


        /// <summary>
        /// Deletes personnel by the raw model.Code, with ErrorDeletePersonnel for exceptions and
        /// joined message lists for reported failures.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeletePersonnel([FromBody] CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.DeletePersonnelAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeletePersonnel.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Lists salary factors, which are typed here as HD_RevenueTypes. SalaryFactorType and
        /// IsAmount narrow the query, the second argument is null, and filter, sort and page
        /// follow. There is no try block.
        /// </summary>
        [HttpPost]
        public async Task<List<HD_RevenueTypes>> GetSalaryFactors([FromBody] SalaryFactorTypeParamModel model)
        {
            var result = await SalaryServices.GetSalaryFactorsAsync(model.SalaryFactorType, null, model.IsAmount, model.Filter, model.Sort, model.PageNo);
            return result;
        }

        /// <summary>
        /// Fetches one salary factor by passing a null type, model.Code as the second argument and
        /// false for IsAmount, with no filter, sort or page arguments. The first row is returned,
        /// or null.
        /// </summary>
        [HttpPost]
        public async Task<HD_RevenueTypes> GetSalaryFactor([FromBody] CodeIdParamModel model)
        {
            var result = await SalaryServices.GetSalaryFactorsAsync(null, model.Code, false);
            return result.FirstOrDefault();
        }

        /// <summary>
        /// Updates a salary factor from the body's HD_RevenueTypes. The success,
        /// ErrorEditSalaryFactor exception and error-list branches match the other guarded writes.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateSalaryFactor([FromBody] HD_RevenueTypes model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.UpdateSalaryFactorAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditSalaryFactor.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Lists tax rates from a FilterComboParamModel's Filter, Sort and PageNo. Exceptions are
        /// not caught.
        /// </summary>
        [HttpPost]
        public async Task<List<TaxRateModel>> GetTaxRates([FromBody] FilterComboParamModel model)
        {
            var result = await SalaryServices.GetTaxRatesAsync(model.Filter, model.Sort, model.PageNo);
            return result;
        }

        /// <summary>
        /// Fetches one tax rate with the "WHERE Code = n" filter and page -1. Here the sort
        /// argument is null rather than an empty string. It returns the first row, or null.
        /// </summary>
        [HttpPost]
        public async Task<TaxRateModel> GetTaxRate([FromBody] CodeParamModel model)
        {
            var result = await SalaryServices.GetTaxRatesAsync($"WHERE Code = {model.Code.ToLong(-1L)}", null, -1);
            return result.FirstOrDefault();
        }

        /// <summary>
        /// Returns the detail rows for one tax rate. model.Code is passed as received, and there is
        /// no exception handling.
        /// </summary>
        [HttpPost]
        public async Task<List<TaxRateDetail>> GetTaxRatesDetail([FromBody] CodeParamModel model)
        {
            var result = await SalaryServices.GetTaxRatesDetailAsync(model.Code);
            return result;
        }

        /// <summary>
        /// Inserts a tax rate as two parts, the TaxRate header and its TaxRateDetails. Both go in a
        /// single service call, so any coordination between them happens in InsertTaxRateAsync.
        /// Exceptions use ErrorInsertTaxRate.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertTaxRate([FromBody] TaxRateParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.InsertTaxRateAsync(model.TaxRate, model.TaxRateDetails);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertTaxRate.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Updates a tax rate and its details together in one service call, with ErrorEditTaxRate
        /// on exception and joined messages on a false Result.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateTaxRate([FromBody] TaxRateParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.UpdateTaxRateAsync(model.TaxRate, model.TaxRateDetails);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditTaxRate.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Deletes a tax rate by the raw model.Code, with ErrorDeleteTaxRate for exceptions and the
        /// service's message lists for reported failures.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteTaxRate([FromBody] CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.DeleteTaxRateAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteTaxRate.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Lists all insurance rates. The first two arguments are null, so neither a code nor a
        /// contract type narrows the query, and the client's filter, sort and page follow.
        /// </summary>
        [HttpPost]
        public async Task<List<InsuranceRateModel>> GetInsuranceRates([FromBody] FilterComboParamModel model)
        {
            var result = await SalaryServices.GetInsuranceRatesAsync(null, null, model.Filter, model.Sort, model.PageNo);
            return result;
        }

        /// <summary>
        /// Fetches one insurance rate by both Code and ContractTypeCode, in that argument order,
        /// and returns the first match or null. There is no exception handling.
        /// </summary>
        [HttpPost]
        public async Task<InsuranceRateModel> GetInsuranceRate([FromBody] InsuranceRateParamModel model)
        {
            var result = await SalaryServices.GetInsuranceRatesAsync(model.Code, model.ContractTypeCode);
            return result.FirstOrDefault();
        }

        /// <summary>
        /// Inserts an insurance rate through InsertInsurRateAsync. Exceptions use
        /// ErrorInsertInsurRate, and a false Result returns the joined messages.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertInsuranceRate([FromBody] InsuranceRateModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.InsertInsurRateAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertInsurRate.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Updates an insurance rate with the same branches, headed by ErrorEditInsurRate on
        /// exception.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateInsuranceRate([FromBody] InsuranceRateModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.UpdateInsurRateAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditInsurRate.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Deletes an insurance rate by the raw model.Code, with ErrorDeleteInsurRate for
        /// exceptions.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteInsuranceRate([FromBody] CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.DeleteInsurRateAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteInsurRate.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Returns the maximum Code of HD_OrganizationalPosition as text, the same way as the
        /// workshop and cost-center versions.
        /// </summary>
        [HttpPost]
        public async Task<string> GetMaxOrganizationPositionCode()
        {
            try
            {
                long maxCodeNumber = await GeneralServices.GetMaxCodeAsync("HD_OrganizationalPosition", "Code", "");
                string maxCode = maxCodeNumber.ToString();
                return maxCode;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<string>(errorApi);
            }
        }

        /// <summary>
        /// Lists organizational positions. The Models. prefix makes the compiler take the type from
        /// RalroZo.Models, even if another imported namespace has the same name.
        /// </summary>
        [HttpPost]
        public async Task<List<Models.OrganizationalPosition>> GetOrganizationPositions([FromBody] FilterParamModel model)
        {
            var result = await SalaryServices.GetOrganizationPositionsAsync(model.Filter, model.Sort, model.PageNo);
            return result;
        }

        /// <summary>
        /// Fetches one organizational position with the "WHERE Code = n" filter, empty sort and
        /// page -1. It returns the first row, or null.
        /// </summary>
        [HttpPost]
        public async Task<Models.OrganizationalPosition> GetOrganizationPosition([FromBody] CodeParamModel model)
        {
            var result = (await SalaryServices.GetOrganizationPositionsAsync($"WHERE Code = {model.Code.ToLong(-1L)}", "", -1)).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// Inserts an organizational position. Success returns the ResultModel, exceptions use
        /// ErrorInsertOrganizationPosition, and a false Result returns joined messages.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertOrganizationPosition([FromBody] Models.OrganizationalPosition model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.InsertOrganizationPositionAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertOrganizationPosition.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Updates an organizational position with ErrorEditOrganizationPosition on exception and
        /// the usual error-list branch.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateOrganizationPosition([FromBody] Models.OrganizationalPosition model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.UpdateOrganizationPositionAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditOrganizationPosition.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Deletes an organizational position by the raw model.Code, with
        /// ErrorDeleteOrganizationPosition for exceptions.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteOrganizationPosition([FromBody] CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.DeleteOrganizationPositionAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteOrganizationPosition.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Lists revenue rows narrowed by workshop, revenue type, year and month, with the client's
        /// filter, sort and page after them. There is no try block.
        /// </summary>
        [HttpPost]
        public async Task<List<HD_Revenue>> GetRevenueList([FromBody] FilterParamModelRevenue model)
        {
            var result = await SalaryServices.GetRevenueListAsync(model.WorkshopCode, model.TypeCode, model.Year, model.Month, model.Filter, model.Sort, model.PageNo);
            return result;
        }

        /// <summary>
        /// Returns the wage-ruling detail rows for one code. Exceptions are reported with the
        /// generic headline.
        /// </summary>
        [HttpPost]
        public async Task<List<WageRulingDetailModel>> GetWageRulingList([FromBody] CodeParamModel model)
        {
            try
            {
                var result = await SalaryServices.GetWageRulingListAsync(model.Code);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<WageRulingDetailModel>>(errorApi);
            }
        }

        /// <summary>
        /// The body is bound straight to a long, so the client sends a bare JSON number, not an
        /// object with a Code property. The service result is returned whatever its Result flag.
        /// Exceptions are reported under the ErrorInsertRuling headline, as in the other revenue
        /// actions below.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteRevenue([FromBody] long code)
        {
            try
            {
                var result = await SalaryServices.DeleteRevenueAsync(code);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertRuling.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }

        /// <summary>
        /// Inserts one revenue row from an HD_Revenue body. Success returns the ResultModel,
        /// exceptions use ErrorInsertRuling, and a false Result returns the joined messages.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertRevenue([FromBody] HD_Revenue model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.InsertRevenueAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertRuling.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Updates one revenue row with the same branches and the same ErrorInsertRuling exception
        /// headline.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateRevenue([FromBody] HD_Revenue model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.UpdateRevenueAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertRuling.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// The body is bound straight to a string, so the client posts a bare JSON string holding
        /// the file name. The action returns the revenue rows the service produces for that name.
        /// </summary>
        [HttpPost]
        public async Task<List<HD_Revenue>> ImportRevenueList([FromBody] string filename)
        {
            try
            {
                // Only the name crosses this boundary; the file's location and contents are
                // handled inside ImportRevenueListAsync.
                var result = await SalaryServices.ImportRevenueListAsync(filename);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertRuling.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<HD_Revenue>>(errorApi);
            }
        }

        /// <summary>
        /// Saves a list of revenue rows in one call, passing the IgnoreLast flag alongside them.
        /// The ResultModel is returned unchanged, and only exceptions are turned into errors.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> SaveRevenueList([FromBody] SaveRevenueModel model)
        {
            try
            {
                var result = await SalaryServices.SaveRevenueListAsync(model.Revenues, model.IgnoreLast);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertRuling.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }

        /// <summary>
        /// Returns a sample revenue file as a string, built from the WageFactors list the client
        /// sends. Exceptions use ErrorInsertRuling.
        /// </summary>
        [HttpPost]
        public async Task<string> GetRevenueSampleFile([FromBody] SampleFileParamModel model)
        {
            try
            {
                var result = await SalaryServices.GetRevenueSampleFileAsync(model.WageFactors);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertRuling.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<string>(errorApi);
            }
        }

        /// <summary>
        /// Inserts a wage ruling from a WageRulingParamModel. It follows the three-branch pattern
        /// with ErrorInsertRuling for exceptions.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertWageRuling([FromBody] WageRulingParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.InsertWageRulingAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertRuling.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Updates a wage ruling with ErrorEditRuling on exception and the joined service messages
        /// on a false Result.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateWageRuling([FromBody] WageRulingParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.UpdateWageRulingAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditRuling.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Deletes a wage ruling by the raw model.Code, with ErrorDeleteRuling for exceptions.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteWageRuling([FromBody] CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.DeleteWageRulingAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteRuling.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Fetches one wage ruling using both a personnel code and a wage-ruling code. The
        /// service's single result is returned directly, with no exception handling.
        /// </summary>
        [HttpPost]
        public async Task<WageRulingModel> GetWageRuling([FromBody] WageRulingDetailParamModel model)
        {
            var result = await SalaryServices.GetWageRulingAsync(model.PersonelCode, model.WageRulingCode);
            return result;
        }

        /// <summary>
        /// Only Filter is read from the FilterParamModel, so any Sort or PageNo the client sends
        /// has no effect on this list.
        /// </summary>
        [HttpPost]
        public async Task<List<TafsiliGroupModel>> GetVTblMoains([FromBody] FilterParamModel model)
        {
            var result = await SalaryServices.GetVTblMoainsAsync(model.Filter);
            return result;
        }

        /// <summary>
        /// Returns code and name pairs for the given code through GetTasfzilCompanyInsureAsync,
        /// without exception handling.
        /// </summary>
        [HttpPost]
        public async Task<List<CodeNameModel>> GetTasfzilCompanyInsure([FromBody] CodeParamModel model)
        {
            var result = await SalaryServices.GetTasfzilCompanyInsureAsync(model.Code);
            return result;
        }

        /// <summary>
        /// Creates a wage receipt from the ruling code, year-month value, workshop and receipt
        /// type. The service's ResultModel is returned whether or not its Result flag is true, and
        /// only exceptions become errors.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertWageReceipt([FromBody] WageReceiptParamModel model)
        {
            try
            {
                var result = await SalaryServices.InsertWageReceiptAsync(model.RulingCode, model.YearMonth, model.WorkshopCode, model.ReceiptTypeCode);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        /// <summary>
        /// Deletes a wage receipt by the raw model.Code. As with the insert, a false Result is
        /// returned as is rather than being turned into an ErrorApiModel.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteWageReceipt([FromBody] CodeParamModel model)
        {
            try
            {
                var result = await SalaryServices.DeleteWageReceiptAsync(model.Code);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        /// <summary>
        /// Lists wage receipts by cost center, workshop, year and month. Sort is passed ahead of
        /// Filter here, unlike most list calls in this class, so keep the order matched to the
        /// service's parameters when editing.
        /// </summary>
        [HttpPost]
        public async Task<List<WageReceiptModel>> GetWageReceiptList([FromBody] WageReceiptFilterParamModel model)
        {
            try
            {
                var result = await SalaryServices.GetWageReceiptListAsync(model.CostCenterCode, model.WorkshopCode, model.Year, model.Month, model.Sort, model.Filter, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<WageReceiptModel>>(errorApi);
            }
        }

        /// <summary>
        /// Lists personnel with their wage rulings, taking the same filter model and the same
        /// argument order, with Sort before Filter, as GetWageReceiptList.
        /// </summary>
        [HttpPost]
        public async Task<List<WageRulingModel>> GetPersonnelByWageRulingList([FromBody] WageReceiptFilterParamModel model)
        {
            try
            {
                var result = await SalaryServices.GetPersonnelByWageRulingListAsync(model.CostCenterCode, model.WorkshopCode, model.Year, model.Month, model.Sort, model.Filter, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<WageRulingModel>>(errorApi);
            }
        }

        /// <summary>
        /// Lists summary forms from Filter, Sort and PageNo. Exceptions use the generic headline.
        /// </summary>
        [HttpPost]
        public async Task<List<SummaryFormModel>> GetSummaryFormList([FromBody] FilterParamModel model)
        {
            try
            {
                var result = await SalaryServices.GetSummaryFormListAsync(model.Filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<SummaryFormModel>>(errorApi);
            }
        }

        /// <summary>
        /// Inserts a summary form and returns the service's ResultModel unchanged whatever its
        /// Result flag. Update and delete below take the error-list branch on a false Result
        /// instead.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertSummaryForm([FromBody] SummaryFormParamModel model)
        {
            try
            {
                var result = await SalaryServices.InsertSummaryFormAsync(model);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }

        /// <summary>
        /// Updates a summary form. A false Result returns the service's joined messages, and
        /// exceptions use the generic headline rather than a form-specific one.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateSummaryForm([FromBody] SummaryFormParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.UpdateSummaryFormAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Deletes a summary form by the raw model.Code with the three-branch pattern and the
        /// generic exception headline.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteSummaryForm([FromBody] CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.DeleteSummaryFormAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Creates an accounting document for the summary form whose code is given. Success returns
        /// the ResultModel and a false Result returns the service's joined messages.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertSummaryFormAccDocument([FromBody] CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.InsertSummaryFormAccDocumentAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Removes the accounting document of the given summary form, with the same branches as the
        /// insert above.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteSummaryFormAccDocument([FromBody] CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.DeleteSummaryFormAccDocumentAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}",
                Description = $"{result.ErrorDescription.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Lists tax rows for one summary form, named by SummaryFormCode, together with the
        /// client's filter, sort and page.
        /// </summary>
        [HttpPost]
        public async Task<List<SummaryFormTaxModel>> GetSummaryFormTaxList([FromBody] SummaryFormTaxFilterParamModel model)
        {
            try
            {
                var result = await SalaryServices.GetSummaryFormTaxListAsync(model.SummaryFormCode, model.Filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<SummaryFormTaxModel>>(errorApi);
            }
        }

        /// <summary>
        /// Lists personnel rows for one summary form, using the same SummaryFormTaxFilterParamModel
        /// and argument order as the tax list.
        /// </summary>
        [HttpPost]
        public async Task<List<SummaryFormPersonnelModel>> GetSummaryFormPersonnelList([FromBody] SummaryFormTaxFilterParamModel model)
        {
            try
            {
                var result = await SalaryServices.GetSummaryFormPersonnelListAsync(model.SummaryFormCode, model.Filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<SummaryFormPersonnelModel>>(errorApi);
            }
        }

        /// <summary>
        /// Builds the tax disk output for a summary form by passing the whole parameter model. The
        /// ResultModel is returned unchanged, and only exceptions become errors.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> CreateSummaryFormTaxDisk([FromBody] SummaryFormTaxDiskParamModel model)
        {
            try
            {
                var result = await SalaryServices.CreateSummaryFormTaxDiskAsync(model);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }

        /// <summary>
        /// The only synchronous action here: it calls GetInsuranceFile without await and returns
        /// its FileInsuranceModel2. Success is read from the nested status object in result.Result,
        /// not from a flag on the model itself.
        /// </summary>
        [HttpPost]
        public FileInsuranceModel2 GetInsuranceFile([FromBody] FileBase64ParamModel model)
        {
            // Declared before the try so the error branch after the catch can still read the
            // nested error messages.
            FileInsuranceModel2 result;
            try
            {
                result = SalaryServices.GetInsuranceFile(model.File);
                // result.Result holds the status and its own Result flag decides success. If the
                // nested object is null, the resulting exception is caught below.
                if (result.Result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<FileInsuranceModel2>(errorApi);
            }         

            // On a reported failure only Message is filled, from the nested ErrorMessage list
            // joined with "<br />"; Description and ErrorCode are left unset.
            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.Result.ErrorMessage.Join("<br />")}"
            };

            return RaiseError<FileInsuranceModel2>(errorResult);
        }

        /// <summary>
        /// Creates an insurance file for a summary form from the list type, list number, list
        /// description and Monpym values. The awaited service method has no Async suffix. Success
        /// returns the ResultModel.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> CreateInsuranceFile([FromBody] CreateFileInsuranceParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SalaryServices.CreateInsuranceFile(model.SummaryFormCode, model.ListType, model.ListNo, model.ListDesc, model.Monpym);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
            // On a false Result only the joined ErrorMessage entries are sent; no description list
            // is copied on this path.
            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.ErrorMessage.Join("<br />")}"
            };

            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Returns the insurance disk information for the given code. Exceptions are reported with
        /// the generic headline.
        /// </summary>
        [HttpPost]
        public async Task<FileInsuranceModel2> GetInsuranceDiskInfo([FromBody] CodeParamModel model)
        {
            try
            {
                var result = await SalaryServices.GetInsuranceDiskInfoAsync(model.Code);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<FileInsuranceModel2>(errorApi);
            }
        }

        /// <summary>
        /// Builds bank-disk content for a summary form from the bank code, date and account number.
        /// On success only FormatList is returned, so the rest of the BandDisketModel stays on the
        /// server.
        /// </summary>
        [HttpPost]
        public async Task<List<string>> GetSummaryFormBankDisk([FromBody] SummaryFormBankDiskParamModel model)
        {
            BandDisketModel result;
            try
            {
                result = await SalaryServices.GetSummaryFormBankDiskAsync(model.SummaryFormCode, model.BankCode, model.Date, model.AccountNo);
                // The nested result.Result flag chooses between returning the formatted lines and
                // falling through to the error branch.
                if (result.Result.Result)
                    return result.FormatList;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<string>>(errorApi);
            }

            // A reported failure sends the nested ErrorMessage entries joined with "<br />" as
            // Message; nothing else is filled.
            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.Result.ErrorMessage.Join("<br />")}",
            };

            return RaiseError<List<string>>(errorResult);
        }

        /// <summary>
        /// Takes the same four inputs as GetSummaryFormBankDisk but returns the whole
        /// SummaryFormBankDiskResult on success rather than only a list of lines.
        /// </summary>
        [HttpPost]
        public async Task<SummaryFormBankDiskResult> CreateSummaryFormBankDisk([FromBody] SummaryFormBankDiskParamModel model)
        {
            SummaryFormBankDiskResult result;
            try
            {
                result = await SalaryServices.CreateSummaryFormBankDiskAsync(model.SummaryFormCode, model.BankCode, model.Date, model.AccountNo);
                if (result.Result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<SummaryFormBankDiskResult>(errorApi);
            }

            // As in the other nested-result actions, only the joined messages from result.Result
            // reach the client when the service reports failure.
            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = $"{result.Result.ErrorMessage.Join("<br />")}",
            };

            return RaiseError<SummaryFormBankDiskResult>(errorResult);
        }
    }
}
