/*
 * Exposes HTTP POST endpoints on the SaleApi partial class that pass request models to
 * SaleServices. They cover confirming store documents, the rial valuation of store documents, sale
 * and store reports, value-added rates and tax records. Every action awaits one SaleServices call
 * inside a try block. An exception becomes an ErrorApiModel carrying ErrorManager's message for
 * that operation, the exception text and GetErrorNumber's code, and that model is handed to
 * RaiseError. Write actions also check the returned ResultModel.Result flag and, when it is false,
 * build a second ErrorApiModel from the result's own message, description and code lists. Browsing
 * actions normalise grid filter and sort strings and convert string codes to numbers before the
 * call.
 */
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Services
{
    public partial class SaleApi : BaseApi
    {
        #region Confirm Store Document By Serial
        /// <summary>
        /// Confirm store document by serial
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        public async Task<ResultModel> ConfirmStoreDocumentBySerial([FromBody] StoreControlDatasetParamModel model)
        {
            // result is declared outside the try block so the failure branch after it can read the
            // error lists. If the service returns null, result.Result throws a
            // NullReferenceException inside the try, and the catch branch reports it instead.
            ResultModel result = null;
            try
            {
                // model.Data is passed as received. A null model throws here and is reported
                // through the catch branch.
                result = await SaleServices.ConfirmStoreDocumentBySerialAsync(model.Data);
                // Only a true Result returns directly. A false Result falls through past the
                // try/catch to the error built from the result's own lists.
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                // On the exception path, Message is ErrorManager's confirm-document entry,
                // Description is the raw exception message and ErrorCode comes from
                // GetErrorNumber.
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorConfirmStoreDocument.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<ResultModel>(errorApi);
            }
            // Reached only when the service returned a result whose Result is false. Messages and
            // descriptions are joined with "<br />" as HTML line breaks, and codes are joined with
            // commas, so codes [12, 15] become "12,15".
            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
                ErrorCode = result.ErrorCode.Join(","),
            };
            return RaiseError<ResultModel>(errorResult);
        }
        #endregion
        #region Rial

        /// <summary>
        /// Fetches the store-document rows for rial valuation from ToDate and ProductCodeList,
        /// returning the Data rows only on success.
        /// </summary>
        [HttpPost]
        public async Task<List<StoreRialDatasetModel>> GetStoreDocumentForRial([FromBody] ToDateRialStoreParamModel model)
        {
            // RialStoreDataSet wraps a ResultModel in Result and the rows in Data, so success is
            // read from result.Result.Result.
            RialStoreDataSet result = null;
            try
            {
                // The second argument is always a new empty list of longs, so that list cannot be
                // supplied through this endpoint.
                result = await SaleServices.GetStoreDocumentForRialAsync(model.ToDate, new List<long> { }, model.ProductCodeList);
                if (result.Result.Result)
                    return result.Data;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorConfirmStoreDocument.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<List<StoreRialDatasetModel>>(errorApi);
            }
            // This failure path mirrors the confirm endpoint but reads the lists from the wrapped
            // result.Result.
            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = result.Result.ErrorMessage.Join("<br />"),
                Description = result.Result.ErrorDescription.Join("<br />"),
                ErrorCode = result.Result.ErrorCode.Join(","),
            };
            return RaiseError<List<StoreRialDatasetModel>>(errorResult);
        }

        [HttpPost]
        public async Task<ResultModel> SaveRialStoreByArticleCode([FromBody] RialStoreParamModel model)
        {
            ResultModel result = null;
            try
            {
                // The same empty-list argument is passed as in GetStoreDocumentForRial. Data,
                // IsSaveInState, ToDate, ProductCodeList and Log come from the request and are
                // forwarded unchanged.
                result = await SaleServices.SaveRialStoreByArticleCodeAsync(model.Data, model.IsSaveInState, model.ToDate, new List<long> { }, model.ProductCodeList, model.Log);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                // Exceptions here report ErrorRialWarehouseDocuments rather than the
                // confirm-document message.
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorRialWarehouseDocuments.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<ResultModel>(errorApi);
            }
            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
                ErrorCode = result.ErrorCode.Join(","),
            };
            return RaiseError<ResultModel>(errorResult);
        }
        #endregion
        #region Report

        [HttpPost]
        public async Task<List<ReportRialiBrowsing>> GetRialiBrowsing([FromBody] ReportRialBrowsingParamModel model)
        {
            try
            {
                // filter is a local copy, so the grid-criteria rebuild below leaves model.Filter
                // as received.
                var filter = model.Filter;
                // A filter that is empty or contains "^" is treated as grid criteria and rebuilt
                // by AppTools.GetCriteriaFromGrid. Any other non-empty string, such as "Code = 5",
                // is forwarded as given.
                if (filter.IsEmpty() || filter.Contains("^")) filter = AppTools.GetCriteriaFromGrid(filter);
                // A sort on DateLocal is mapped to Date by stripping "Local" in place on
                // model.Sort. string.Replace removes every "Local", so "DateLocal desc" becomes
                // "Date desc" and "DateLocal, NameLocal" becomes "Date, Name".
                if (model.Sort.IsNotEmpty() && model.Sort.Contains("DateLocal"))
                    model.Sort = model.Sort.Replace("Local", "");
                // Product, part and store codes arrive as strings and are converted with ToLong,
                // given -1 as its argument. Level, ToDate and PageNo go through unchanged.
                var data = await SaleServices.GetRialiBrowsingAsync(model.Level, model.ToDate,
                    model.ProductCode.ToLong(-1), model.CodePart.ToLong(-1), model.StoreCode.ToLong(-1), model.PageNo, filter, model.Sort);
                return data;
            }
            catch (Exception ex)
            {
                // Read endpoints have no Result flag to check, so only exceptions reach
                // RaiseError, with the generic ErrorPerformingOperation message.
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<List<ReportRialiBrowsing>>(errorApi);
            }
        }
        [HttpPost]
        public async Task<List<StoreReportHybridBrowsingModel>> GetStoreReportHybridBrowsing([FromBody] StoreReportHybridBrowsingParamModel model)
        {
            try
            {
                var filter = model.Filter;
                if (filter.IsEmpty() || filter.Contains("^")) filter = AppTools.GetCriteriaFromGrid(filter);
                // An empty sort falls back to ordering by "Code".
                var sort = model.Sort.IsEmpty() ? "Code" : model.Sort;
                // The level is shifted up by one before the call, so a request Level of "2"
                // reaches the service as 3. Code fields are parsed with ToLong(-1) and
                // PropertyCode with ToInt(-1), while Serial, Circulation, the dates and PageNo
                // pass unchanged.
                var result = await SaleServices.GetStoreReportHybridBrowsingAsync(model.Level.ToInt(-1) + 1, model.FromYear.ToLong(-1), model.ToYear.ToLong(-1),
                    model.FromDate, model.ToDate, model.StoreCode.ToLong(-1), model.ProductCode.ToLong(-1), model.DocumentTypeCode.ToLong(-1), model.CustomerCode.ToLong(-1),
                    model.CustomerCode2.ToLong(-1), model.ProductGroupCode.ToLong(-1), model.Serial, model.Circulation, filter, sort, model.PageNo, model.PropertyCode.ToInt(-1));
                return result;
            }
            catch (Exception ex)
            {

                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<List<StoreReportHybridBrowsingModel>>(errorApi);
            }
        }
        [HttpPost]
        public async Task<List<ProductTurnoverModel>> GetStoreTurnover([FromBody] StoreTurnoverParamModel model)
        {
            try
            {
                // Unlike the other browsing endpoints, Filter and Sort are forwarded untouched
                // here, with no grid-criteria rebuild and no default sort. Codes are parsed with
                // ToLong(-1), and ProductSerialNumber, the dates and PageNo pass as given.
                var result = await SaleServices.GetStoreTurnoverAsync(model.FromYear.ToLong(-1), model.ToYear.ToLong(-1),
                    model.FromDate, model.ToDate, model.StoreCode.ToLong(-1), model.ProductCode.ToLong(-1), model.DocumentTypeCode.ToLong(-1),
                    model.CustomerCode.ToLong(-1), model.Customer2Code.ToLong(-1),
                    model.ProductGroupCode.ToLong(-1), model.PartCode.ToLong(-1), model.ProductSerialNumber, model.PageNo, model.Sort, model.Filter);
                return result;
            }
            catch (Exception ex)
            {

                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<List<ProductTurnoverModel>>(errorApi);
            }
        }
        [HttpPost]
        public async Task<List<SaleReportHybridBrowsingModel>> GetSaleReportHybridBrowsing([FromBody] SaleReportHybridBrowsingParamModel model)
        {
            try
            {
                var filter = model.Filter;
                if (filter.IsEmpty() || filter.Contains("^")) filter = AppTools.GetCriteriaFromGrid(filter);
                // This uses the same "Code" default sort as the store hybrid report.
                var sort = model.Sort.IsEmpty() ? "Code" : model.Sort;
                // Level is passed as received, without the +1 applied in
                // GetStoreReportHybridBrowsing. The remaining codes, including Year and
                // ShoppingCenterCode, are parsed with ToLong(-1).
                var result = await SaleServices.GetSaleReportHybridBrowsingAsync(model.Level, model.FromYear.ToLong(-1), model.ToYear.ToLong(-1),
                    model.FromDate, model.ToDate, model.DocumentTypeCode.ToLong(-1),
                    model.ProductCode.ToLong(-1), model.ProductGroupCode.ToLong(-1), model.CustomerCode.ToLong(-1),
                    model.MarketerCode.ToLong(-1), model.StoreCode.ToLong(-1), model.Year.ToLong(-1), model.Customer2Code.ToLong(-1),
                    model.ShoppingCenterCode.ToLong(-1), filter, sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {

                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<List<SaleReportHybridBrowsingModel>>(errorApi);
            }
        }
        [HttpPost]
        public async Task<List<SaleTurnoverModel>> GetSaleTurnover([FromBody] SaleTurnoverFilterParamModel model)
        {
            try
            {
                var filter = model.Filter;
                if (filter.IsEmpty() || filter.Contains("^")) filter = AppTools.GetCriteriaFromGrid(filter);
                // A sort on DateSanadF is rewritten in model.Sort to FC_DateM. Every occurrence is
                // replaced, so "DateSanadF asc" becomes "FC_DateM asc".
                if (model.Sort.IsNotEmpty() && model.Sort.Contains("DateSanadF"))
                    model.Sort = model.Sort.Replace("DateSanadF", "FC_DateM");
                // Apart from the rebuilt filter, every request field is forwarded in its received
                // form, with no ToLong conversion in this method.
                var result = await SaleServices.GetSaleTurnoverAsync(model.Year, model.ProductCode, model.CustomerCode, model.Customer2Code,
                    model.ProductGroupCode, model.ShoppingCenterCode, model.MarketerCode, model.DocumentTypeCode,
                    model.FromDate, model.ToDate, model.FromYear, model.ToYear, model.Sort, filter, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<List<SaleTurnoverModel>>(errorApi);
            }
        }
        [HttpPost]
        public async Task<List<ProductTurnoverRemainedModel>> GetProductCardex([FromBody] ProductCardexParamModel model)
        {
            try
            {
                // partCode stays -1 unless ProductId carries a part suffix after a dash.
                long partCode = -1;
                // A local copy is split, so model.ProductId itself is not modified.
                var productId = model.ProductId;
                // A ProductId such as "123-4" is split into product "123" and part 4. Only the
                // first two pieces are used, so "1-2-3" yields product "1" and part 2. The suffix
                // goes through ToLong(-1). A null ProductId throws on Contains and is reported by
                // the catch branch.
                if (productId.Contains("-"))
                {
                    partCode = productId.Split('-')[1].ToLong(-1);
                    productId = productId.Split('-')[0];
                }
                // Unit and store codes use ToLong(-1), while the two years use ToInt(-1).
                var result = await SaleServices.GetProductCardexAsync(productId, model.UnitCode.ToLong(-1), model.StoreCode.ToLong(-1), model.FromDate, model.ToDate,
                    model.FromYear.ToInt(-1), model.ToYear.ToInt(-1), partCode);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<List<ProductTurnoverRemainedModel>>(errorApi);
            }
        }

        /// <summary>
        /// لیست فرم های گزارش فروش
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public async Task<List<ReportParamTypeModel>> GetSaleReportList()
        {
            try
            {
                // No request body is read, and the list is returned as the service produced it.
                var result = await SaleServices.GetSaleReportListAsync();
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<List<ReportParamTypeModel>>(errorApi);
            }
        }
        #endregion
        [HttpPost]
        public async Task<TollTaxOldModel> GetValueAdded([FromBody] DocumentTypeCodeParamModel model)
        {
            try
            {
                // Looks up the value-added data for one DocumentTypeCode and returns the service's
                // TollTaxOldModel without inspecting it.
                var result = await SaleServices.GetValueAddedAsync(model.DocumentTypeCode);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<TollTaxOldModel>(errorApi);
            }
        }
        [HttpPost]
        public async Task<List<ValueAddedViewModel>> GetValueAddedList()
        {
            try
            {
                // Returns the full value-added list with no filter, sort or paging.
                var result = await SaleServices.GetValueAddedListAsync();
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<List<ValueAddedViewModel>>(errorApi);
            }
        }
        [HttpPost]
        public async Task<ResultModel> InsertValueAdded([FromBody] ValueAddedParamModel model)
        {
            ResultModel result = null;
            try
            {
                // Insert and update share SaveValueAddedAsync. This endpoint forces Code to -1
                // before the call, overwriting any Code the client sent, while UpdateValueAdded
                // forwards the client's Code. A null ValueAdded throws here and goes to the catch
                // branch.
                model.ValueAdded.Code = -1;
                result = await SaleServices.SaveValueAddedAsync(model.ValueAdded);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                // Exceptions here report ErrorInsertValueAdded, whereas the update endpoint uses
                // ErrorEditValueAdded.
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertValueAdded.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<ResultModel>(errorApi);
            }
            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
                ErrorCode = result.ErrorCode.Join(","),
            };
            return RaiseError<ResultModel>(errorResult);
        }
        [HttpPost]
        public async Task<ResultModel> UpdateValueAdded([FromBody] ValueAddedParamModel model)
        {
            ResultModel result = null;
            try
            {

                // ValueAdded is forwarded exactly as received, including its Code.
                result = await SaleServices.SaveValueAddedAsync(model.ValueAdded);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditValueAdded.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<ResultModel>(errorApi);
            }
            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
                ErrorCode = result.ErrorCode.Join(","),
            };
            return RaiseError<ResultModel>(errorResult);
        }
        [HttpPost]
        public async Task<ResultModel> DeleteValueAdded([FromBody] CodeParamModel model)
        {
            ResultModel result = null;
            try
            {
                // Deletion is keyed only by model.Code, and exceptions report
                // ErrorDeleteValueAdded.
                result = await SaleServices.DeleteValueAddedAsync(model.Code);
                // As in the other write endpoints, a failed delete goes through RaiseError.
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteValueAdded.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<ResultModel>(errorApi);
            }
            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
                ErrorCode = result.ErrorCode.Join(","),
            };
            return RaiseError<ResultModel>(errorResult);
        }
        [HttpPost]
        public async Task<ValueAddedViewModel> GetValueAddedDetail([FromBody] CodeParamModel model)
        {
            try
            {
                // Loads the whole value-added list and filters it in memory. FirstOrDefault
                // returns the first entry whose Code matches, or null when none does, and that
                // null is sent back as the response.
                var result = (await SaleServices.GetValueAddedListAsync()).Where(x => x.Code == model.Code).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };

                return RaiseError<ValueAddedViewModel>(errorApi);
            }
        }

        [HttpPost]
        public async Task<List<TaxModel>> GetTaxList([FromBody] FilterParamModel model)
        {
            try
            {
                var filter = model.Filter;
                // The same grid-criteria rule applies as in the report endpoints. Sort and PageNo
                // go through unchanged, with no default sort.
                if (filter.IsEmpty() || filter.Contains("^")) filter = AppTools.GetCriteriaFromGrid(filter);
                var result = await SaleServices.GetTaxListAsync(filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<List<TaxModel>>(errorApi);
            }
        }
        [HttpPost]
        public async Task<TaxViewModel> GetTax([FromBody] CodeParamModel model)
        {
            try
            {
                // Returns the single tax record for Code as the service produced it.
                var result = await SaleServices.GetTaxAsync(model.Code);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<TaxViewModel>(errorApi);
            }
        }
        [HttpPost]
        public async Task<ResultModel> DeleteTax([FromBody] CodeParamModel model)
        {
            ResultModel result = null;
            try
            {
                // Service-reported failures go through the joined-list error below. Exceptions
                // report the ErrorDeleteValueAdded message.
                result = await SaleServices.DeleteTaxAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteValueAdded.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<ResultModel>(errorApi);
            }
            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
                ErrorCode = result.ErrorCode.Join(","),
            };
            return RaiseError<ResultModel>(errorResult);

        }
        [HttpPost]
        public async Task<ResultModel> InsertTax([FromBody] TaxViewModel model)
        {
            ResultModel result = null;
            try
            {
                // The whole TaxViewModel body is forwarded. Unlike InsertValueAdded, no Code field
                // is reset before the call.
                result = await SaleServices.InsertTaxAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertValueAdded.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex),
                };
                return RaiseError<ResultModel>(errorApi);
            }
            // Reached only when InsertTaxAsync returned a false Result. Its lists are joined the
            // same way as in the other write endpoints.
            ErrorApiModel errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />"),
                ErrorCode = result.ErrorCode.Join(","),
            };
            return RaiseError<ResultModel>(errorResult);
        }
    }

}
