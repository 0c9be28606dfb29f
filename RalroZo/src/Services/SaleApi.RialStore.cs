/*
 * Serves the sale module's HTTP POST actions for document types, price lists, discount lists and
 * the rial valuation and confirmation of store documents. Each action reads its body model, turns
 * string codes into numbers with ToLong and -1 as the fallback, and hands the call to SaleServices
 * or GeneralServices. No state is kept between calls, and the actions can be called in any order.
 * Failures take one of two routes: a thrown exception becomes an ErrorApiModel built from a fixed
 * ErrorManager message, or a ResultModel with Result false has its message lists joined with "<br
 * />" and its error codes joined with commas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
using Microsoft.AspNetCore.Mvc;
using Utils;


namespace RalroZo.Services
{
    public partial class SaleApi : BaseApi
    {
        #region DocumentType

        /// <summary>
        /// Builds a text filter and sort for a paged code/name list of document types. The sort
        /// defaults to "Code" when none is sent. An empty filter, or one holding "^", is rebuilt by
        /// AppTools.GetCriteriaFromGrid with "Code" as the column. A search term is then added with
        /// AND, and a selected code is added with OR.
        /// </summary>
        [HttpPost]
        public async Task<List<CodeNameViewModel>> GetDocumentTypeLiteList([FromBody]DocumentTypeFilterParamModel model)
        {
            try
            {
                var filter = model.Filter;
                var sort = model.Sort.IsEmpty() ? "Code" : model.Sort;

                // A filter that is not empty and holds no "^" is used exactly as received.
                if (filter.IsEmpty() || filter.Contains("^"))
                    filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");

                if (model.Search.IsNotEmpty())
                    filter += " AND (" + AppTools.GetFilterCombo(model.Search, "Code", "Name") + ")";
                
                // SQL binds AND tighter than OR, so the appended OR term matches the selected row
                // whatever the rest of the filter says. This keeps the current choice in the list
                // even when a search would hide it. Single quotes are doubled so the code stays
                // inside its N'...' literal.
                if (model.SelectedCode.IsNotEmpty())
                    filter += " OR Code = N'" + model.SelectedCode.Replace("'", "''") + "'";
                // Puts the selected row first. For SelectedCode "12" and sort "Name" the sort
                // becomes "(CASE WHEN code = 12 THEN 0 ELSE 1 END),Name". A code that is not a
                // number is written as -1, the ToLong fallback.
                sort = (model.SelectedCode.IsNotEmpty()) ? "(CASE WHEN code = " + model.SelectedCode.ToLong(-1) + " THEN 0 ELSE 1 END)," + sort : sort;
                return await SaleServices.GetDocumentTypeLiteListAsync(model.State, filter, sort, model.PageNo);
            }
            catch (Exception ex)
            {
                // Every catch block in this class has this shape: a general message from
                // ErrorManager, the exception text as Description, and GetErrorNumber(ex) as the
                // code, all passed to RaiseError with a null second argument.
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<CodeNameViewModel>>(errorApi, null);
            }
        }
      
        /// <summary>
        /// Only the IsSaleDocument flag goes to the service, so the parent list depends on nothing
        /// else in the request.
        /// </summary>
        [HttpPost]
        public async Task<List<DocumentTypeParentModel>> GetDocumentTypeParentList([FromBody]DocumentTypeParentFilterParamModel model)
        {
            try
            {
                return await SaleServices.GetDocumentTypeParentListAsync(model.IsSaleDocument);
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<DocumentTypeParentModel>>(errorApi, null);
            }
        }

        /// <summary>
        /// Loads one document type by code and flattens its related accounts into display codes and
        /// names.
        /// </summary>
        [HttpPost]
        public async Task<DocumentTypeModel> GetDocumentType([FromBody]CodeParamModel model)
        {
            try
            {
                var documentType = new DocumentTypeDto();
                documentType.Code = model.Code;
                // Awaited before any mapping, because the lines below read the DTO's CustomerMoain
                // and account objects.
                await documentType.SetChildAsync(null);
                var documentTypeModel = documentType.MappingModel<DocumentTypeModel>();
                // CustomerMoainCode is read through ToLong(-1) while the other Moain codes are
                // compared to -1 directly. A code that is missing or not numeric gets an empty
                // name instead of "group/account".
                documentTypeModel.CustomerMoainCode = documentType.CustomerMoain.Code;
                documentTypeModel.CustomerMoainName = documentTypeModel.CustomerMoainCode.ToLong(-1) != -1 ? documentType.CustomerMoain.HesabKol.Name + "/" + documentType.CustomerMoain.Name : "";
                documentTypeModel.StockMoainCode = documentType.AccountStock.Moain.Code;
                // Each Moain name has the form "HesabKol name/Moain name" and is built only when
                // the code is not -1. The Tafsil names below are copied with no such check.
                documentTypeModel.StockMoainName = documentTypeModel.StockMoainCode != -1 ? documentType.AccountStock.Moain.HesabKol.Name + "/" + documentType.AccountStock.Moain.Name : "";
                documentTypeModel.StockTafsilCode = documentType.AccountStock.Tafsil.Code;
                documentTypeModel.StockTafsilName = documentType.AccountStock.Tafsil.Name;
                documentTypeModel.InOutMoainCode = documentType.AccountSale.Moain.Code;
                documentTypeModel.InOutMoainName = documentTypeModel.InOutMoainCode != -1 ? documentType.AccountSale.Moain.HesabKol.Name + "/" + documentType.AccountSale.Moain.Name : "";
                documentTypeModel.InOutTafsilCode = documentType.AccountSale.Tafsil.Code;
                documentTypeModel.InOutTafsilName = documentType.AccountSale.Tafsil.Name;
                documentTypeModel.FinalPriceMoainCode = documentType.AccountCostof.Moain.Code;
                documentTypeModel.FinalPriceMoainName = documentTypeModel.FinalPriceMoainCode != -1 ? documentType.AccountCostof.Moain.HesabKol.Name + "/" + documentType.AccountCostof.Moain.Name : "";
                documentTypeModel.FinalPriceTafsilCode = documentType.AccountCostof.Tafsil.Code;
                documentTypeModel.FinalPriceTafsilName = documentType.AccountCostof.Tafsil.Name;
                // Tells the client whether this document type already has turnover.
                documentTypeModel.HasTurnover = await documentType.HasTurnoverAsync();
                return documentTypeModel;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<DocumentTypeModel>(errorApi, null);
            }
        }

        /// <summary>
        /// Suggests the next code by asking GeneralServices for the largest Code in the FactorTypes
        /// table, with an empty condition. The number is returned as a string.
        /// </summary>
        [HttpPost]
        public async Task<string> GetMaxDocumentTypeCode()
        {
            try
            {
                var maxCode = (await GeneralServices.GetMaxCodeAsync("FactorTypes", "Code", "", null)).ToString();
                return maxCode;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<string>(errorApi, null);
            }
        }

        #endregion

        #region PriceList

        /// <summary>
        /// Saves price list rows and returns the service result when it succeeds.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> SavePriceList([FromBody]PriceListParamModel model)
        {
            // Declared outside the try so that a failed result can still be read after the block.
            // Only a thrown exception leaves early through the catch.
            ResultModel result;
            try
            {
                result = await SaleServices.SavePriceListAsync(model.PriceList);
                if (result.Result)
                    return result;                
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorInsertPriceList.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi, null);
            }
            // Reached only when the service returned Result false. This error carries just the
            // joined messages, without Description or ErrorCode.
            return RaiseError<ResultModel>(new ErrorApiModel { Message = result.ErrorMessage.Join("<br />") }, null);
        }

        /// <summary>
        /// Reads a page of prices filtered by product, product group, unit and part codes. Each
        /// code falls back to -1 when it is empty or not a number.
        /// </summary>
        [HttpPost]
        public async Task<List<PriceModel>> GetPriceList([FromBody]GetPriceListParamModel model)
        {
            try
            {
                var list = await SaleServices.GetPriceListAsync(model.ProductCode.ToLong(-1),
                    model.ProductGroupCode.ToLong(-1), model.UnitCode.ToLong(-1),
                                                    model.PartCode.ToLong(-1), model.Filter, model.Sort, model.PageNo, model.Search, true);

                // Changes the returned items in place before they are sent to the client.
                foreach (var item in list)
                {
                    // LastPriceIn stays as it is when LastPriceInCurrencyCode equals
                    // LoginInfo.CurrentYear. Otherwise it is multiplied by
                    // LastPriceInCurrencyRate, so 100 at a rate of 3 becomes 300.
                    item.LastPriceIn = (item.LastPriceInCurrencyCode == LoginInfo.CurrentYear) ? item.LastPriceIn : item.LastPriceIn * item.LastPriceInCurrencyRate;
                }
                return list;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<PriceModel>>(errorApi, null);
            }
        }

        /// <summary>
        /// Copies prices between PriceListA and PriceListB, applying the change given by ChangeType
        /// and Value. The copy is limited by product and group codes, each with a -1 fallback.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> CopyPriceList([FromBody]CopyPriceListParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.CopyPriceListAsync(model.ChangeType, model.Value, 
                                                            model.PriceListA, model.PriceListB,
                                                            model.ProductCode.ToLong(-1), model.GroupCode.ToLong(-1));

                if (result.Result)
                    return result;

            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorInsertPriceList.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi, null);
            }

            // Unlike SavePriceList, a failure here passes on the service's descriptions and error
            // codes as well as its messages.
            var errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />"), ErrorCode = result.ErrorCode.Join(",")};
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Saves the customer price list header. An exception is reported with the
        /// ErrorRenamePriceList message.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> SavePriceListHeader([FromBody]PriceHeaderListParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.SavePriceListHeaderAsync(model.CustomerPriceList);
                if (result.Result)
                    return result;

            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorRenamePriceList.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi, null);
            }

            var errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />"), ErrorCode = result.ErrorCode.Join(",") };
            return RaiseError<ResultModel>(errorResult, null);
        }
        #endregion

        #region DiscountList

        /// <summary>
        /// Returns discount lists for a date and a price list code. SelectedCode and Search are
        /// passed on as received, so any filter text is built by the service and not by this
        /// action.
        /// </summary>
        [HttpPost]
        public async Task<List<DiscountListViewModel>> GetDiscountList([FromBody]GetDiscountListParamModel model)
        {
            try
            {                
                var list = await SaleServices.GetDiscountListAsync(model.Date, model.PriceListCode.ToLong(-1), model.Filter, model.Sort, model.PageNo,  model.SelectedCode, model.Search);
               
                return list;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<DiscountListViewModel>>(errorApi, null);
            }
        }

        /// <summary>
        /// Deletes a discount list by code. A failed result gives Message and Description but no
        /// ErrorCode.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteDiscountList([FromBody]CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.DeleteDiscountListAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorDeleteDiscountList.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi, null);
            }
            var errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />") };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Inserts a discount list. Failure is reported the same way as a delete: messages and
        /// descriptions, with no error codes.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertDiscountList([FromBody]DiscountListParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.InsertDiscountListAsync(model.DiscountList);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorInsertDiscountList.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi, null);
            }

            var errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />") };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Returns a single discount list for one code through GetDiscountListSearch.
        /// </summary>
        [HttpPost]
        public async Task<DiscountListViewModel> GetDiscountListDetail([FromBody]CodeParamModel model)
        {
            try
            {
                var result = await SaleServices.GetDiscountListSearch(model.Code);

                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<DiscountListViewModel>(errorApi, null);
            }
        }
        #endregion

        #region RialStore
        /// <summary>
        /// Returns product turnover for the rial store view. Group and product codes go through
        /// without ToLong, along with the rial and control state flags and the paging values.
        /// </summary>
        [HttpPost]
        public async Task<List<ProductTurnoverModel>> GetRialProductTurnover([FromBody]GetRialProductTurnoverParamModel model)
        {
            try
            {
                var result = await SaleServices.GetRialProductTurnoverAsync( model.ProductGroupCode, model.ProductCode, model.RialState, model.ControlState, model.Filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<ProductTurnoverModel>>(errorApi, null);
            }
        }


        /// <summary>
        /// Confirms store documents up to ToDate. Any failure result is reported with all three
        /// joined lists.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> ConfirmStoreDocument([FromBody]ToDateParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.ConfirmStoreDocumentAsync(model.ToDate);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorConfirmStoreDocument.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi, null);
            }
            var errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />"), ErrorCode = result.ErrorCode.Join(",") };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Confirms store documents starting from FromDate, the reverse bound of
        /// ConfirmStoreDocument.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> ConfirmReturnStoreDocument([FromBody]FromDateParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.ConfirmReturnStoreDocumentAsync(model.FromDate);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorReturnConfirmStoreDocument.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi, null);
            }
            var errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />"), ErrorCode = result.ErrorCode.Join(",") };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Takes no input and returns the service's current confirmation info as it stands.
        /// </summary>
        [HttpPost]
        public async Task<ConfirmStoreInfoModel> GetConfirmStoreInfo()
        {
            try
            {
                var result = await SaleServices.GetConfirmStoreInfoAsync();
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ConfirmStoreInfoModel>(errorApi, null);
            }
        }

        /// <summary>
        /// Reports rial store information up to ToDate for the listed products. A null is passed as
        /// the second service argument here, in SaveRialStore and in DeleteRialStore.
        /// </summary>
        [HttpPost]
        public async Task<RialStoreInfoModel> GetRialStoreInfo([FromBody]ToDateRialStoreParamModel model)
        {
            try
            {
                var result = await SaleServices.GetRialStoreInfoAsync(model.ToDate, null, model.ProductCodeList);
                return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<RialStoreInfoModel>(errorApi, null);
            }
        }

        /// <summary>
        /// Saves the rial valuation of store documents up to ToDate for the listed products. It
        /// takes the same arguments as GetRialStoreInfo.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> SaveRialStore([FromBody]ToDateRialStoreParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.SaveRialStoreAsync(model.ToDate, null, model.ProductCodeList);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorRialWarehouseDocuments.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi, null);
            }
            var errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />"), ErrorCode = result.ErrorCode.Join(",") };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Deletes the rial valuation starting from FromDate for the listed products. Its date
        /// bound is the reverse of the one SaveRialStore uses.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteRialStore([FromBody]FromDateRialStoreParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.DeleteRialStoreAsync(model.FromDate, null, model.ProductCodeList);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorDeleteRialWarehouseDocuments.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ResultModel>(errorApi, null);
            }
            var errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />"), ErrorCode = result.ErrorCode.Join(",") };
            return RaiseError<ResultModel>(errorResult, null);
        }

        /// <summary>
        /// Returns the store documents to be checked before confirmation up to ToDate.
        /// </summary>
        [HttpPost]
        public async Task<List<StoreControlDatasetModel>> GetStoreDocumentForConfirm([FromBody]ToDateParamModel model)
        {
            // ControlStoreDataSet wraps a ResultModel in Result and the rows in Data. On success
            // only Data reaches the client.
            ControlStoreDataSet result;
            try
            {
                result = await SaleServices.GetStoreDocumentForConfirmAsync(model.ToDate);
                if (result.Result.Result)
                    return result.Data;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorConfirmStoreDocument.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<StoreControlDatasetModel>>(errorApi, null);
            }
            // The failure lists are read from the nested result.Result and not from result itself.
            var errorResult = new ErrorApiModel() { Message = result.Result.ErrorMessage.Join("<br />"), Description = result.Result.ErrorDescription.Join("<br />"), ErrorCode = result.Result.ErrorCode.Join(",") };
            return RaiseError<List<StoreControlDatasetModel>>(errorResult, null);
        }
        #endregion


    }
}
