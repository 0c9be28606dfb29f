/*
 * Serves POS payment rows, store records and opening/closing store documents through SaleServices,
 * and keeps per-user product groups in one JSON file at
 * ConstManager.ProductGroupFilePhysicallyAddress. The group actions share that file: each reads
 * the whole file and deserializes every user's groups. Those that change it alter or add only
 * entries stamped with the logged-in user's UserCode, then write the full list back, so each
 * action sees what the previous one wrote. Most SaleServices-backed actions catch exceptions and
 * turn them into an ErrorApiModel through RaiseError, while the file-based group actions let read,
 * parse and write exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using ObvoMex.Utils;
using Utils;

namespace RalroZo.Services
{
    public partial class SaleApi : BaseApi
    {
        /// <summary>
        /// Returns the POS payment rows for model.Code, optionally narrowed by payment type;
        /// TypePayment -1 skips all filtering and returns the list unchanged. When the mapped type
        /// is 1, rows of other types stay only if DebitAmount is positive, and amounts are
        /// rebalanced per CodeSanad; any other type keeps only rows of that type.
        /// </summary>
        [HttpPost]
        public async Task<List<MyPayment>> GetDataRizSanad([FromBody] GetDataRizSanadParamModel model)
        {
            try
            {
                // Each row's CodeNoeePardakht is compared below with the value from
                // GetPaymentType, while the -1 test uses the raw TypePayment.
                long noePardakht = SaleServices.GetPaymentType(model.TypePayment);
                List<MyPayment> result = await SaleServices.GetPosPaymentListAsync(model.Code);

                if (model.TypePayment != -1)
                {
                    if (noePardakht == 1)
                    {
                        // cashResult is a deferred query, enumerated once by the loop and again by
                        // ToList at the return; both passes select the same rows because the loop
                        // never changes CodeNoeePardakht or DebitAmount.
                        IEnumerable<MyPayment> cashResult = result.Where(c => c.CodeNoeePardakht == noePardakht || (c.CodeNoeePardakht != noePardakht && c.DebitAmount > 0));
                        // OrderBy on a bool puts false first, so rows of the chosen type are
                        // processed before the others; this matters because the other rows'
                        // Mablagh is zeroed in this same loop, and summing it afterwards would
                        // give 0.
                        foreach (MyPayment item in cashResult.OrderBy(c => c.CodeNoeePardakht != noePardakht))
                            if (item.CodeNoeePardakht != noePardakht)
                            {
                                item.FactorAmount -= item.Mablagh;
                                item.Mablagh = 0;
                            }
                            else
                            {
                                // Sums Mablagh over the full result, not just cashResult, so
                                // other-type rows with no debit also count. Example: a type-1 row
                                // with FactorAmount 1000 and an other-type row in the same
                                // CodeSanad with Mablagh 300 leaves the type-1 row at 700; the
                                // other row then drops its own 300 from its FactorAmount and its
                                // Mablagh becomes 0.
                                decimal otherPayAmount = result.Where(x => x.CodeSanad == item.CodeSanad && x.CodeNoeePardakht != noePardakht).Sum(x => x.Mablagh);
                                item.FactorAmount -= otherPayAmount;
                            }

                        // The list keeps the original order of result, not the processing order of
                        // the loop.
                        return cashResult.ToList();
                    }
                    result = result.Where(c => c.CodeNoeePardakht == noePardakht).ToList();
                }

                return result;
            }
            catch (Exception ex)
            {
                // Exceptions from either service call are reported with a generic message, the
                // exception text as description and the code from GetErrorNumber.
                ErrorApiModel errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<MyPayment>>(errorApi);
            }
        }

        /// <summary>
        /// Builds the logged-in user's product groups from the JSON file, resolving each stored
        /// product code to its Id, Code and Name from the product list. Codes missing from that
        /// list are dropped without error, groups keep their file order, and Priority is not
        /// carried into the view model. If the user has no groups, the product list is never
        /// fetched and an empty list is returned.
        /// </summary>
        [HttpPost]
        public async Task<List<LocalProductGroupViewModel>> GetLocalProductGroupList()
        {
            var data = new List<LocalProductGroupModel>();
            var result = new List<LocalProductGroupViewModel>();
            // ReadAllTextAsync throws if the file does not exist, and nothing here catches it.
            string json = await System.IO.File.ReadAllTextAsync(ConstManager.ProductGroupFilePhysicallyAddress);
            if (!json.IsEmpty())
                data = JsonConvert.DeserializeObject<List<LocalProductGroupModel>>(json)
                    .Where(c => c.UserCode == ConstManager.LoginInfo.UserCode.CodeStringDotNet()).ToList();
            if (data.Count > 0)
            {
                var productList = await SaleServices.GetProductItemListAsync(0, true);
                // Dictionary.Add throws on a repeated key, so two products with the same Code fail
                // the whole request.
                var productDic = new Dictionary<long, ProductLiteWithBarcodeModel>();
                foreach (ProductLiteWithBarcodeModel item in productList)
                    productDic.Add(item.Code, item);
                foreach (LocalProductGroupModel groupItem in data)
                {
                    var group = new LocalProductGroupViewModel();
                    var groupProduct = new List<LocalProductModel>();
                    // Stored product codes are walked in order, so each group lists its products
                    // in their saved order.
                    for (int i = 0; i < groupItem.Products.Count; i++)
                    {
                        var productItem = new LocalProductModel();
                        if (productDic.ContainsKey(groupItem.Products[i]))
                        {
                            ProductLiteWithBarcodeModel? productModel = productDic[groupItem.Products[i]];
                            if (productModel != null)
                            {
                                productItem.Id = productModel.Id;
                                productItem.Code = productModel.Code;
                                productItem.Name = productModel.Name;
                                groupProduct.Add(productItem);
                            }
                        }
                    }
                    group.GroupName = groupItem.GroupName;
                    group.Products = groupProduct;
                    result.Add(group);
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces every group of the logged-in user with the posted list, leaving other users'
        /// groups in the file. Priority is renumbered 1, 2, 3 in posted order, overwriting any
        /// priority the client sent, and the user's groups end up after the other users' entries.
        /// </summary>
        [HttpPost]
        public ResultModel SaveLocalProductGroup([FromBody] LocalProductGroupListParamModel model)
        {
            var data = new List<LocalProductGroupModel>();
            var resultModel = new ResultModel();
            string json = System.IO.File.ReadAllText(ConstManager.ProductGroupFilePhysicallyAddress);
            // With an empty file there is nothing to remove, and the posted list becomes the whole
            // file content.
            if (json.IsNotEmpty())
            {
                data = JsonConvert.DeserializeObject<List<LocalProductGroupModel>>(json).ToList();
                data.RemoveAll(c => c.UserCode == ConstManager.LoginInfo.UserCode.CodeStringDotNet());
            }

            int priority = 1;
            foreach (LocalProductGroupModel? row in model.LocalProductGroup)
            {
                row.Priority = priority++;
                row.UserCode = ConstManager.LoginInfo.UserCode.CodeStringDotNet();
            }

            data.AddRange(model.LocalProductGroup);
            string json1 = JsonConvert.SerializeObject(data.ToArray());
            System.IO.File.WriteAllText(ConstManager.ProductGroupFilePhysicallyAddress, json1);
            resultModel.Result = true;

            return resultModel;
        }

        /// <summary>
        /// Appends one group for the logged-in user and refuses a GroupName that user already has;
        /// other users may hold the same name. The check is an exact string comparison, so names
        /// differing only in case or spacing are stored side by side.
        /// </summary>
        [HttpPost]
        public ResultModel InsertLocalProductGroup([FromBody] LocalProductGroupModel model)
        {
            var lstGroupProduct = new List<LocalProductGroupModel>();
            var result = new ResultModel();
            string json = System.IO.File.ReadAllText(ConstManager.ProductGroupFilePhysicallyAddress);
            if (json.IsNotEmpty())
            {
                lstGroupProduct = JsonConvert.DeserializeObject<List<LocalProductGroupModel>>(json).ToList();
                if (lstGroupProduct.Any(x => x.UserCode == ConstManager.LoginInfo.UserCode.CodeStringDotNet() &&
                                             x.GroupName == model.GroupName))
                    return RaiseError<ResultModel>(ErrorManager.GetInstance().DuplicateGroupName);
            }

            // The user code is set on the server, overriding any UserCode in the posted body.
            model.UserCode = ConstManager.LoginInfo.UserCode.CodeStringDotNet();
            model.Priority = model.Priority;
            lstGroupProduct.Add(model);

            string json1 = JsonConvert.SerializeObject(lstGroupProduct.ToArray());
            System.IO.File.WriteAllText(ConstManager.ProductGroupFilePhysicallyAddress, json1);
            result.Result = true;

            return result;
        }

        /// <summary>
        /// Acts as an upsert keyed by user and GroupName. Any existing group of that name is
        /// removed and the posted one appended, so an update moves the group to the end of the
        /// file. A name not yet present is simply added, and posting a different name adds a new
        /// group while leaving the old one.
        /// </summary>
        [HttpPost]
        public ResultModel UpdateLocalProductGroup([FromBody] LocalProductGroupModel model)
        {
            var data = new List<LocalProductGroupModel>();
            var result = new ResultModel();
            string jsonText = System.IO.File.ReadAllText(ConstManager.ProductGroupFilePhysicallyAddress);
            if (jsonText.IsNotEmpty())
            {
                data = JsonConvert.DeserializeObject<List<LocalProductGroupModel>>(jsonText).ToList();
                data.RemoveAll(c => c.UserCode == ConstManager.LoginInfo.UserCode.CodeStringDotNet() &&
                                    c.GroupName == model.GroupName);
            }

            model.UserCode = ConstManager.LoginInfo.UserCode.CodeStringDotNet();
            model.Priority = model.Priority;
            data.Add(model);

            string json = JsonConvert.SerializeObject(data.ToArray());
            System.IO.File.WriteAllText(ConstManager.ProductGroupFilePhysicallyAddress, json);
            result.Result = true;

            return result;
        }

        /// <summary>
        /// Removes the logged-in user's group with the given name and rewrites the file; a name
        /// that matches nothing still returns Result true.
        /// </summary>
        [HttpPost]
        public ResultModel DeleteLocalProductGroup([FromBody] GroupNameParamModel model)
        {
            var result = new ResultModel();
            var data = new List<LocalProductGroupModel>();
            string jsonText = System.IO.File.ReadAllText(ConstManager.ProductGroupFilePhysicallyAddress);
            if (jsonText.IsNotEmpty())
            {
                data = JsonConvert.DeserializeObject<List<LocalProductGroupModel>>(jsonText).ToList();
                data.RemoveAll(c => c.UserCode == ConstManager.LoginInfo.UserCode.CodeStringDotNet() &&
                                    c.GroupName == model.GroupName);
            }

            string json = JsonConvert.SerializeObject(data.ToArray());
            System.IO.File.WriteAllText(ConstManager.ProductGroupFilePhysicallyAddress, json);
            result.Result = true;

            return result;
        }

        /// <summary>
        /// Merges an uploaded group file, sent as Base64 JSON, into the stored file. Every imported
        /// group is stamped with the logged-in user's code. Where an imported GroupName already
        /// exists in the stored file, the imported groups with that name are renamed with
        /// NewNameGroup before being appended.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> ImportLocalProductGroupFile([FromBody] ProductGroupFileParamModel model)
        {
            var resultModel = new ResultModel();
            using (var memoryStream = new MemoryStream(model.ProductGroupFile.FromBase64()))
            using (var streamReader = new StreamReader(memoryStream))
            {
                var lstGroupProduct = new List<LocalProductGroupModel>();
                using (var readServerFile = new StreamReader(ConstManager.ProductGroupFilePhysicallyAddress))
                {
                    string getJsonServer = await readServerFile.ReadToEndAsync();
                    if (getJsonServer.IsNotEmpty())
                    {
                        lstGroupProduct = JsonConvert.DeserializeObject<List<LocalProductGroupModel>>(getJsonServer)
                            .ToList();
                    }

                    string getJsonLocal = await streamReader.ReadToEndAsync();
                    if (getJsonLocal.IsNotEmpty())
                    {
                        var modelLocal = JsonConvert.DeserializeObject<List<LocalProductGroupModel>>(getJsonLocal)
                            .ToList();
                        modelLocal.ForEach(c => c.UserCode = ConstManager.LoginInfo.UserCode.CodeStringDotNet());
                        // Distinct names come from the whole stored list, under any user, not only
                        // from the current user's groups.
                        foreach (string? item in lstGroupProduct.GroupBy(c => c.GroupName).Select(c => c.Key).ToList())
                            if (modelLocal.Any(c => c.GroupName == item))
                            {
                                string name = NewNameGroup(item, modelLocal);
                                List<LocalProductGroupModel>
                                    data = modelLocal.Where(c => c.GroupName == item).ToList();
                                data.ForEach(c => c.GroupName = name);
                            }

                        lstGroupProduct.AddRange(modelLocal);
                    }
                }

                // The write runs after the server-file reader's using block has closed, so the
                // file is no longer open for reading when it is overwritten. An empty upload still
                // rewrites the file with the stored groups.
                await System.IO.File.WriteAllTextAsync(ConstManager.ProductGroupFilePhysicallyAddress,
                    JsonConvert.SerializeObject(lstGroupProduct));


                resultModel.Result = true;
            }

            if (resultModel.Result)
                return resultModel;
            return RaiseError<ResultModel>(ErrorManager.GetInstance().Error);
        }

        /// <summary>
        /// Copies every stored group, for all users, into a new file named with a fresh GUID and
        /// returns its URL. An empty stored file yields the generic error instead of a URL.
        /// </summary>
        [HttpPost]
        public async Task<string> ExportLocalProductGroupFile()
        {
            string fileName = Guid.NewGuid().ToString();

            string? jsonText = await System.IO.File.ReadAllTextAsync(ConstManager.ProductGroupFilePhysicallyAddress);
            if (jsonText.IsNotEmpty())
            {
                var lstGroupProduct = JsonConvert.DeserializeObject<List<LocalProductGroupModel>>(jsonText).ToList();
                // Deserializing and serializing again writes the list in this serializer's format
                // rather than copying the raw text.
                string json = JsonConvert.SerializeObject(lstGroupProduct.ToArray());

                // The file is written to the attachment folder and served from the temp_attachment
                // URL path.
                string? file = Path.Combine(ConstManager.AttachmentFolderPhysicallyAddress, fileName + ".txt");
                await System.IO.File.WriteAllTextAsync(file, json);

                return ContextManager.GetRootUrl + "temp_attachment/" + fileName + ".txt";
            }

            return RaiseError<string>(ErrorManager.GetInstance().Error);
        }

        /// <summary>
        /// An exception is reported with ErrorInsertStore and the exception text. A result with
        /// Result false is reported with its ErrorMessage and ErrorDescription lists, each joined
        /// by "&lt;br /&gt;".
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertStore([FromBody] StoreParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.InsertStoreAsync(model);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorInsertStore.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }

            // Reached only when the service returned without throwing and Result was false.
            var errorResult = new ErrorApiModel
            {
                Message = result.ErrorMessage.Join("<br />"),
                Description = result.ErrorDescription.Join("<br />")
            };
            return RaiseError<ResultModel>(errorResult);
        }

        /// <summary>
        /// Same error handling as InsertStore, with ErrorEditStore for exceptions.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateStore([FromBody] StoreParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.UpdateStoreAsync(model);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorEditStore.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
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
        /// Same error handling as InsertStore, with ErrorDeleteStore for exceptions; only the code
        /// is passed to the service.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteStore([FromBody] CodeParamModel model)
        {
            ResultModel result;
            try
            {
                result = await SaleServices.DeleteStoreAsync(model.Code);
                if (result.Result) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteStore.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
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
        /// Passes the credit and store type, filter, sort, page, search and selected code to the
        /// store list query unchanged; any exception becomes the generic operation error.
        /// </summary>
        [HttpPost]
        public async Task<List<StoreModel>> GetStoreList([FromBody] StoreFilterParamModel model)
        {
            try
            {
                return await SaleServices.GetStoreListAsync(model.CreditType, model.StoreType, model.Filter,
                    model.Sort, model.PageNo, model.Search, model.SelectedCode);
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<StoreModel>>(errorApi);
            }
        }

        /// <summary>
        /// A returned store with Code 0 or less counts as not found and yields ErrorNotFoundStore
        /// rather than an empty model. A null result would throw on result.Code inside the try and
        /// be reported as the generic error.
        /// </summary>
        [HttpPost]
        public async Task<StoreModel> GetStore([FromBody] CodeParamModel model)
        {
            try
            {
                StoreModel result = await SaleServices.GetStoreAsync(model.Code);
                if (result.Code > 0) return result;
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<StoreModel>(errorApi);
            }

            return RaiseError<StoreModel>(ErrorManager.GetInstance().ErrorNotFoundStore);
        }


        /// <summary>
        /// Loads an opening or closing store document for a source fiscal year and store. State
        /// "first" asks for the opening document; any other state asks for the closing one, with
        /// the last flag true unless state is "end".
        /// </summary>
        [HttpPost]
        public async Task<SaleDocumentModel> GetOpeningClosingStoreDocument(
            [FromBody] OpeningClosingStoreDocumentParamModel model)
        {
            SaleDocumentModel saleDocument;

            try
            {
                // A time shorter than 8 characters after ToStringEmpty, such as "9:30", becomes
                // "23:59:59". The date then gets the trimmed time appended, so a date D becomes "D
                // 23:59:59", and the time is also passed on separately.
                if (model.time.ToStringEmpty().Length < 8) model.time = "23:59:59";
                model.date = model.date + " " + model.time.Trim();

                if (model.state == "first")
                    saleDocument = await SaleServices.GetOpeningStoreDocumentAsync(model.sourceSalMali,
                        model.storeCode, model.date, model.time);
                else
                    saleDocument = await SaleServices.GetClosingStoreDocumentAsync(model.sourceSalMali, model.storeCode,
                        model.date, model.time, model.state != "end");
            }
            catch (Exception ex)
            {
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<SaleDocumentModel>(errorApi);
            }

            // With firstYearOpening set, the document is returned even when it has no articles,
            // skipping both checks below.
            if (model.firstYearOpening) return saleDocument;

            if (model.state == "first")
            {
                // Inside this branch state is always "first", so the test only checks whether the
                // opening document has no articles; the error message names the source year.
                if (saleDocument.Artikles.Count == 0 && (model.state == "first" || model.state == "end"))
                {
                    var errorApi = new ErrorApiModel
                    {
                        Message = string.Format(
                            ErrorManager.GetInstance().Format_Year_UnregisteredClosingDocument_CouldManuallyRegisterOpeningDocument
                                .Message, model.sourceSalMali)
                    };
                    return RaiseError<SaleDocumentModel>(errorApi);
                }
            }
            else
            {
                // Here state is never "first", so only state "end" with no articles fails with
                // StoreHasNoInventory; other states return the empty closing document.
                if (saleDocument.Artikles.Count == 0 && (model.state == "first" || model.state == "end"))
                {
                    ErrorApiModel errorApi = ErrorManager.GetInstance().StoreHasNoInventory;
                    return RaiseError<SaleDocumentModel>(errorApi);
                }
            }

            return saleDocument;
        }
    }
}
