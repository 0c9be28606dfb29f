/*
 * HTTP POST endpoints on the sale API for store handling (stock counts), tag counting, store
 * conflict documents, products allowed in a store, units and product groups. Each action hands its
 * body parameters to SaleServices and returns the value it gets back. Errors follow one of two
 * paths. A thrown exception becomes an ErrorApiModel built from an ErrorManager message, the
 * exception text and GetErrorNumber. A write that completes but reports Result false is turned
 * into an ErrorApiModel from its own message lists. Both kinds of error model are passed to
 * RaiseError<T>, and its value is returned in place of the normal result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using RalroZo.Utils;
using RalroZo.Models;
using RalroZo.Dal;
using Utils;

namespace RalroZo.Services
{
    public partial class SaleApi : BaseApi
    {
        /// <summary>
        /// Builds the negative inventory document for one store by reusing the opening/closing
        /// document builder. The year comes from the current login rather than from the request.
        /// </summary>
        [HttpPost]
        public async Task<SaleDocumentModel> GetNegativeStoreInventory([FromBody]GetNegativeStoreInventoryParamModel model)
        {
            try
            {
                // The fixed time 23:59:59 puts the cut-off at the last second of model.Date. State
                // "negativeRemained" selects that variant of the document, and firstYearOpening
                // false keeps it from being treated as a first-year opening.
                var document = await GetOpeningClosingStoreDocument(new OpeningClosingStoreDocumentParamModel()
                {
                    sourceSalMali = ConstManager.LoginInfo.CurrentYear,
                    storeCode = model.StoreCode,
                    date = model.Date,
                    time = "23:59:59",
                    state = "negativeRemained",
                    firstYearOpening = false
                });
                return document;
            }
            catch (Exception ex)
            {
                // Every catch in this file builds this same shape. Only the Message source changes
                // between actions: a generic "error performing operation" text here, a more
                // specific ErrorManager entry in some later actions.
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<SaleDocumentModel>(errorApi);
            }
        }
        [HttpPost]
        public async Task<List<StoreHandlingModel>> GetStoreHandlingList([FromBody]FilterParamModel model)
        {
            try
            {
                // Filter, sort and page number are passed to the service unchanged. GetUnitList
                // and GetProductsValidInStore convert the filter and default the sort first; this
                // action does neither.
                var list = await SaleServices.GetStoreHandlingListAsync(model.Filter, model.Sort, model.PageNo);
                return list;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<List<StoreHandlingModel>>(errorApi);
            }
        }
        [HttpPost]
        public async Task<List<StoreHandlingDetailModel>> GetStoreHandlingDetail([FromBody]StoreHandlingDetailFilterParamModel model)
        {
            try
            {
                // Detail rows belong to one handling, identified by its code together with a local
                // date, and are filtered, sorted and paged like the list.
                var list = await SaleServices.GetStoreHandlingDetailAsync(
                    model.HandlingCode, model.DateLocal, model.Filter, model.Sort, model.PageNo
                    );
                return list;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<List<StoreHandlingDetailModel>>(errorApi);
            }
        }
        [HttpPost]
        public async Task<ResultModel> InsertStoreHandling([FromBody]StoreHandlingParamModel model)
        {
            // Declared outside the try so the code after the catch can read it. That code is
            // reached only when the service call completes with Result false, because every
            // exception returns from the catch.
            ResultModel result;
            try
            {
                result = await SaleServices.InsertStoreHandlingAsync(model);
                // Success returns the service result as is. A false Result drops through to the
                // error built after the catch.
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            // The service's failure lists are joined with HTML line breaks, so ["a","b"] becomes
            // "a<br />b". Unlike the exception path, no ErrorCode is set here.
            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription)
            };
            return RaiseError<ResultModel>(errorResult);
        }
        [HttpPost]
        public async Task<ResultModel> UpdateStoreHandling([FromBody]StoreHandlingParamModel model)
        {
            ResultModel result;
            try
            {
                // Same flow as InsertStoreHandling: return on Result true, otherwise report the
                // service's joined messages.
                result = await SaleServices.UpdateStoreHandlingAsync(model);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription)
            };
            return RaiseError<ResultModel>(errorResult);
        }
        [HttpPost]
        public async Task<StoreHandlingModel> GetStoreHandling([FromBody]CodeParamModel model)
        {
            try
            {
                // The service result is returned without a not-found check, unlike GetUnit, so a
                // missing handling reaches the caller as whatever the service returns.
                var result = await SaleServices.GetStoreHandlingAsync(model.Code);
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

                return RaiseError<StoreHandlingModel>(errorApi);
            }
        }
        [HttpPost]
        public async Task<ResultModel> DeleteStoreHandling([FromBody]CodeParamModel model)
        {
            ResultModel result;
            try
            {
                // Deletes by code. A refusal from the service (Result false) reaches the caller as
                // its joined messages, not as an exception.
                result = await SaleServices.DeleteStoreHandlingAsync(model.Code);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription)
            };
            return RaiseError<ResultModel>(errorResult);
        }
        [HttpPost]
        public async Task<List<TagModel>> GetTagList([FromBody]TagFilterParamModel model)
        {
            try
            {
                // Loads the tags of one handling, optionally limited by NoCountingOnly, then loads
                // the barcode list to attach each product's barcodes.
                var result = await SaleServices.GetTagListAsync(model.StoreHandlingCode, model.NoCountingOnly);
                var barcodeList = await SaleServices.GetBarcodeListAsync();
                // Groups barcodes by ProductId so each tag needs one lookup. For example,
                // (P1,"111"), (P1,"222"), (P2,"333") gives P1 → [111, 222] and P2 → [333].
                var barcodeDictionary = new Dictionary<string, List<BarcodeModel>>();
                foreach (var item in barcodeList)
                {
                    // The first barcode of a product creates its list; later ones are appended in
                    // the order GetBarcodeListAsync returned them.
                    if (barcodeDictionary.ContainsKey(item.ProductId))
                        barcodeDictionary[item.ProductId].Add(item);
                    else barcodeDictionary.Add(item.ProductId, new List<BarcodeModel> { item });
                }
                foreach (var item in result)
                {
                    // A product with no barcode gets an empty list, so its Barcodes becomes an
                    // empty string rather than null.
                    var barcodeInfo = barcodeDictionary.ContainsKey(item.ProductId) 
                        ? barcodeDictionary[item.ProductId]
                        : new List<BarcodeModel>();
                    // Writes the joined barcodes onto the tag objects returned by GetTagListAsync.
                    // With the example above, a P1 tag gets "111,222".
                    item.Barcodes = string.Join(",", barcodeInfo.Select(x => x.Barcode));
                    
                }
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

                return RaiseError<List<TagModel>>(errorApi);
            }
        }
        [HttpPost]
        public async Task<ResultModel> SaveTagCounting([FromBody]TagCountingListParamModel model)
        {
            ResultModel result;
            try
            {
                // Saves the counted values for the listed tags under the given handling code.
                // Success and failure then follow the same path as the other write actions.
                result = await SaleServices.SaveTagCountingAsync(model.TagCountingList, model.StoreHandlingCode);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription)
            };
            return RaiseError<ResultModel>(errorResult);
        }
        [HttpPost]
        public async Task<CalculateStoreConflictDocumentModel> GetAddedStoreDocument([FromBody]CodeParamModel model)
        {
            CalculateStoreConflictDocumentModel result;
            try
            {
                // Reads the added-stock document for a handling code.
                result = await SaleServices.GetAddedStoreDocumentAsync(model.Code);
                // The success flag and error lists are nested one level down, in result.Result,
                // and the failure branch below reads them from there too.
                if (result.Result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<CalculateStoreConflictDocumentModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.Result.ErrorMessage),
                Description = string.Join("<br />", result.Result.ErrorDescription)
            };
            return RaiseError<CalculateStoreConflictDocumentModel>(errorResult);
        }
        [HttpPost]
        public async Task<CalculateStoreConflictDocumentModel> GetReducedStoreDocument([FromBody]CodeParamModel model)
        {
            CalculateStoreConflictDocumentModel result;
            try
            {
                // Mirror of GetAddedStoreDocument for the reduced-stock side, calling
                // GetReducedDocumentAsync.
                result = await SaleServices.GetReducedDocumentAsync(model.Code);
                if (result.Result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<CalculateStoreConflictDocumentModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.Result.ErrorMessage),
                Description = string.Join("<br />", result.Result.ErrorDescription)
            };
            return RaiseError<CalculateStoreConflictDocumentModel>(errorResult);
        }
        [HttpPost]
        public async Task<List<ProductLiteModel>> GetProductsValidInStore([FromBody]GetProductsValidInStoreParamModel model)
        {
            try
            {
                // An empty filter, or one containing "^", is passed to
                // AppTools.GetCriteriaFromGrid with Code as the id field. Any other filter is used
                // as given.
                var crit = model.Filter;
                if (crit.IsEmpty() || crit.Contains("^"))
                    crit = AppTools.GetCriteriaFromGrid(crit, fieldId: "Code");

                // Explicitly selected products are added as an extra condition.
                // AccountingApi.NumericSelectionCriteria produces the contents of the IN list, for
                // example "... AND Code IN (…)".
                if (model.SelectionCriteria.IsNotEmpty())
                    crit += " AND Code IN (" + AccountingApi.NumericSelectionCriteria(model.SelectionCriteria) + ")";

                // The default sort is written back into the request model before it is passed on.
                if (model.Sort.IsEmpty()) model.Sort = "Code DESC";

                // Valid is passed through to the service together with the store, the built
                // criteria, the sort and the page.
                var list = await SaleServices.GetProductsValidInStoreAsync(model.StoreCode, model.Valid, crit, model.Sort, model.PageNo);
                return list;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<List<ProductLiteModel>>(errorApi);
            }
        }
        [HttpPost]
        public async Task<ResultModel> InsertProductsValidInStore([FromBody]ProductsValidInStoreParamModel model)
        {
            ResultModel result;
            try
            {
                // Inserts the given product codes into the store's valid-product set.
                result = await SaleServices.InsertProductsValidInStoreAsync(model.StoreCode, model.ProductCodes);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                // Exceptions here report the specific ErrorInsertProductsValidInStore message
                // instead of the generic one.
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertProductsValidInStore.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription)
            };
            return RaiseError<ResultModel>(errorResult);
        }
        [HttpPost]
        public async Task<ResultModel> DeleteProductsValidInStore([FromBody]ProductsValidInStoreParamModel model)
        {
            ResultModel result;
            try
            {
                // Removes the given product codes from the store's valid-product set. Exceptions
                // use ErrorDeleteProductsValidInStore.
                result = await SaleServices.DeleteProductsValidInStoreAsync(model.StoreCode, model.ProductCodes);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteProductsValidInStore.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription)
            };
            return RaiseError<ResultModel>(errorResult);
        }
        [HttpPost]
        public async Task<ResultModel> InsertUnit([FromBody]UnitParamModel model)
        {
            ResultModel result;
            try
            {
                // Unit writes report unit-specific messages on exception: ErrorInsertUnit here,
                // ErrorEditUnit and ErrorDeleteUnit in the two actions that follow.
                result = await SaleServices.InsertUnitAsync(model);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertUnit.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription)
            };
            return RaiseError<ResultModel>(errorResult);
        }
        [HttpPost]
        public async Task<ResultModel> UpdateUnit([FromBody]UnitParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.UpdateUnitAsync(model);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditUnit.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription)
            };
            return RaiseError<ResultModel>(errorResult);
        }
        [HttpPost]
        public async Task<ResultModel> DeleteUnit([FromBody]CodeParamModel model)
        {
            ResultModel result;
            try
            {
                // Deletion is by code alone, and a service refusal is reported through the
                // joined-message path.
                result = await SaleServices.DeleteUnitAsync(model.Code);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteUnit.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription)
            };
            return RaiseError<ResultModel>(errorResult);
        }
        [HttpPost]
        public async Task<List<UnitModel>> GetUnitList([FromBody]FilterParamModel model)
        {
            try
            {
                var crit = model.Filter;
                // Same filter conversion as GetProductsValidInStore, with Code as the id field.
                if (crit.IsEmpty() || crit.Contains("^"))
                    crit = AppTools.GetCriteriaFromGrid(crit, fieldId: "Code");
                // Sort defaults to "Code DESC" inline, without changing model.Sort.
                var list = await SaleServices.GetUnitListAsync(crit, model.Sort.IsEmpty() ? "Code DESC" : model.Sort, model.PageNo);
                return list;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<List<UnitModel>>(errorApi);
            }
        }
        [HttpPost]
        public async Task<UnitModel> GetUnit([FromBody]CodeParamModel model)
        {
            try
            {
                var result = await SaleServices.GetUnitAsync(model.Code);
                // A null unit, or one whose Code is 0 or less, counts as not found. For example,
                // Code 0 skips this return and falls through to ErrorNotFoundUnit.
                if (result?.Code > 0) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<UnitModel>(errorApi);
            }

            // Reached only when the service returned no usable unit, so the error is the
            // predefined not-found entry rather than a message built from an exception.
            return RaiseError<UnitModel>(ErrorManager.GetInstance().ErrorNotFoundUnit);
        }
        [HttpPost]
        public async Task<ResultModel> InsertProductGroup([FromBody]ProductGroupParamModel model)
        {
            ResultModel result;
            try
            {
                // Product group insert and update follow the same flow as units, using
                // ErrorInsertProductGroup and ErrorEditProductGroup for exceptions.
                result = await SaleServices.InsertProductGroupAsync(model);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertProductGroup.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription)
            };
            return RaiseError<ResultModel>(errorResult);
        }
        [HttpPost]
        public async Task<ResultModel> UpdateProductGroup([FromBody]ProductGroupParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.UpdateProductGroupAsync(model);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditProductGroup.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };

                return RaiseError<ResultModel>(errorApi);
            }

            var errorResult = new ErrorApiModel
            {
                Message = string.Join("<br />", result.ErrorMessage),
                Description = string.Join("<br />", result.ErrorDescription)
            };
            return RaiseError<ResultModel>(errorResult);
        }

    }
}
