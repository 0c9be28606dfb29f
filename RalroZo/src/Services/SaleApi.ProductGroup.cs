/*
 * Exposes HTTP POST endpoints of the SaleApi controller for product groups, shopping centers and
 * document types. Each endpoint hands its work to SaleServices or GeneralServices and turns any
 * failure into an ErrorApiModel passed to RaiseError. The write operations share one pattern: a
 * successful ResultModel is returned unchanged, and an unsuccessful one has its message and
 * description lists joined with "<br />". An exception instead yields a fixed error message, the
 * exception text and the GetErrorNumber code. List endpoints build a SQL-style filter and sort
 * string from the grid filter, the search text and a selected code before calling the list
 * service. The tree endpoints load one product group level per request, and FindProductGroupNode
 * resumes a three-level name search from the position returned by its previous call.
 */
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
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
        #region Basic product group operations

        //------------------------------------------------------------------------------------------
        #region Delete ProductGroup

        /// <summary>
        /// Deleting a product group
        /// </summary>
        /// <returns>Result model</returns>
        [HttpPost]
        public async Task<ResultModel> DeleteProductGroup([FromBody]CodeParamModel model)
        {
            // Declared outside the try so it is still in scope after the try block, when the
            // service returned normally but with Result false.
            ResultModel result;
            try
            {
                // A successful result goes straight back to the caller; a failed one falls through
                // past the catch to the error conversion at the end.
                result = await SaleServices.DeleteProductGroupAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                // Exception path: the fixed delete-failure message, the exception text as the
                // description and a numeric code from GetErrorNumber.
                ErrorApiModel errorApi = new ErrorApiModel() { Message = ErrorManager.GetInstance().ErrorDeleteProductGroup.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError(errorApi);
            }
            // Reached only when the service reported failure without throwing; each list is joined
            // with the HTML line break so every entry shows on its own line. No ErrorCode is set
            // here.
            ErrorApiModel errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />") };
            return RaiseError(errorResult);
        }
        #endregion

        #region Get ProductGroup

        /// <summary>
        /// Getting product group list
        /// </summary>
        /// <param name="model">filter param</param>
        /// <returns>Product group list</returns>
        [HttpPost]
        // ReSharper disable once UnusedMember.Global
        public async Task<List<ProductGroupModel>> GetProductGroupList([FromBody]FilterComboParamModel model)
        {
            try
            {
                string filter = model.Filter;
                // Without a requested sort, groups come back in descending Code order.
                string sort = model.Sort.IsEmpty() ? "Code DESC" : model.Sort;
                // An empty filter, or one containing "^", is rebuilt by
                // AppTools.GetCriteriaFromGrid with "Code" as the key column; any other filter is
                // used as it stands. Search text is then appended as an extra AND condition over
                // Code and Name.
                if (filter.IsEmpty() || filter.Contains("^"))
                    filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
                //search
                if (model.Search.IsNotEmpty())
                    filter += " AND (" + AppTools.GetFilterCombo(model.Search, "Code", "Name") + ")";
                // The first argument, which GetProductGroupTree fills with a parent code, is null
                // here, and the page number and the final true are passed as they are.
                List<ProductGroupModel> result = await SaleServices.GetProductGroupListAsync(null, filter, sort, model.PageNo, true);
                // Each returned item is changed in place so that Name carries FullNamePath;
                // callers of this endpoint see the full path, not the short name.
                foreach (ProductGroupModel item in result)
                {
                    item.Name = item.FullNamePath;
                }

                return result;
            }
            catch (Exception ex)
            {
                // Any exception becomes the generic ErrorPerformingOperation message, and the
                // list-typed value from RaiseError is returned in place of data.
                ErrorApiModel errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<ProductGroupModel>>(errorApi);
            }
        }
        #endregion

        #region Get ProductLinkedGroup

        /// <summary>
        /// Getting linked groups of a product group
        /// </summary>
        /// <param name="model">Product group code and filter param</param>
        /// <returns>Linked group list</returns>
        [HttpPost]
        // ReSharper disable once UnusedMember.Global
        public async Task<List<ProductLinkedGroupModel>> GetProductLinkedGroup([FromBody] ProductLinkedGroupParamModel model)
        {
            try
            {
                // Code, filter, sort and page number go to the service as received; there is no
                // default sort or grid-filter conversion as in GetProductGroupList.
                List<ProductLinkedGroupModel> result = await SaleServices.GetProductLinkedGroupAsync(model.Code, model.Filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<ProductLinkedGroupModel>>(errorApi);
            }
        }
        #endregion

        #region Get ProductGroup Id

        /// <summary>
        /// Getting the id of a product group
        /// </summary>
        /// <param name="model">Product group code</param>
        /// <returns>Product group id</returns>
        [HttpPost]
        public async Task<string> GetProductGroupId([FromBody] CodeParamModel model)
        {
            try
            {
                // Returns the group's Id string, which the tree endpoint shows beside the name and
                // which is separate from the numeric Code.
                string result = await SaleServices.GetProductGroupIdAsync(model.Code);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<string>(errorApi);
            }
        }
        #endregion

        #region ProductGroupTree
        /// <summary>
        /// Getting ProductGroup Tree
        /// </summary>
        /// <param name="model">model param</param>
        /// <returns>Result model</returns>
        [HttpPost]
        // ReSharper disable once RedundantOverflowCheckingContext
        // ReSharper disable once UnusedMember.Global
        [ApiExplorerSettings(IgnoreApi = true)]
        public async Task<List<JsTreeNodeProductGroup>> GetProductGroupTree([FromBody]ProductGroupTreeParamModel model)
        {
            // Collected nodes for a single tree level; every node uses the same icon path.
            var nodeTrees = new List<JsTreeNodeProductGroup>();
            // Depth 0 asks for the root: one synthetic node with id and code "0", labelled with
            // the ProductGroups text and flagged as having children. It is returned without
            // calling any service.
            if (model.Depth == 0)
            {
                nodeTrees.Add(new JsTreeNodeProductGroup
                {
                    id = "0",
                    code = "0",
                    children = true,
                    hasChild = true,
                    icon = "../img/open.png",
                    text = TextManager.GetInstance().ProductGroups,
                    Name = TextManager.GetInstance().ProductGroups,
                });
                return nodeTrees;
            }
            try
            {
                // Loads only the direct children of model.ParentCode, passing -1 and false where
                // GetProductGroupList passes a page number and true.
                List<ProductGroupModel> result = await SaleServices.GetProductGroupListAsync(model.ParentCode, null, null, -1, false);

                foreach (ProductGroupModel item in result)
                {
                    // hasChild and children are both true exactly when ChildCount > 0. The text
                    // gets the Id in parentheses when Id is non-empty, for example Name "Tools"
                    // with Id "12" gives "Tools(12)". Code fills both id and code, and Name keeps
                    // the bare name without the Id.
                    nodeTrees.Add(new JsTreeNodeProductGroup
                    {
                        hasChild = item.ChildCount > 0,
                        children = item.ChildCount > 0,
                        text = item.Name + (item.Id.IsNotEmpty() ? "(" + item.Id + ")" : ""),
                        code = item.Code.ToString(),
                        id = item.Code.ToString(),
                        icon = "../img/open.png",
                        codeParent = item.ParentCode.ToStringEmpty(),
                        GroupId = item.Id,
                        ProductCount = item.ProductCount,
                        Name = item.Name
                    });
                }
                // Reached with an empty list when the parent has no children.
                return nodeTrees;
            }
            catch (Exception ex)
            {
                // Exceptions from the child lookup are turned into the generic error; the root
                // case above has no such path because it calls nothing.
                ErrorApiModel errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<JsTreeNodeProductGroup>>(errorApi);
            }
        }
        #endregion

        #region  Find ProductGroup Node
        /// <summary>
        /// Finds the next product group, up to three levels deep, whose Name contains model.Text.
        /// It walks roots, their children and grandchildren in list order, starting after the
        /// position stored in model.OldFilter. It returns the ids along the path to the match, or
        /// null when nothing further matches, and the caller passes that result back as OldFilter
        /// to step to the following match. Unlike the other endpoints it has no try/catch, so
        /// service exceptions are not converted to an ErrorApiModel.
        /// </summary>
        [HttpPost]
        [ApiExplorerSettings(IgnoreApi = true)]
        public async Task<FilterJsTreeNode> FindProductGroupNode([FromBody] FindNodeParamModel model)
        {
            // A first call may send no OldFilter; a new FilterJsTreeNode stands in so the Level
            // lookups below have an object to read.
            if (model.OldFilter == null)
                model.OldFilter = new FilterJsTreeNode();
            // Every group is loaded once, and each level is then selected from this in-memory list
            // by ParentCode.
            var data = await SaleServices.GetProductGroupListAsync(null);
            // Root candidates start at the previous Level1 id. With Level1.EndSearch set, that
            // root itself is excluded (Code strictly greater); otherwise it stays in the list so
            // its descendants can be searched again from the saved lower-level position.
            var dataLeve1 = data.Where(x => x.ParentCode == null &&
                                            (model.OldFilter.Level1.EndSearch
                                                ? x.Code > model.OldFilter.Level1.Id
                                                : x.Code >= model.OldFilter.Level1.Id)).ToList();
            // dataLeve1 stays in scope because its position is used to set Level1.EndSearch when a
            // level-2 match is returned.
            foreach (var item1 in dataLeve1)
            {
                // A root matches only when its Code is strictly above the previous Level1 id, so
                // the root returned by the last call is not returned again. Such a match returns
                // only Level1.
                if (item1.Code > model.OldFilter.Level1.Id && item1.Name.Contains(model.Text))
                    return new FilterJsTreeNode
                    {
                        Level1 = new SearchItemNode
                        {
                            Id = item1.Code.ToLong()
                        }
                    };
                //-------------
                var dataLevel2 = data.Where(x => x.ParentCode == item1.Code &&
                                                (item1.Code != model.OldFilter.Level1.Id ||
                                                (model.OldFilter.Level2.EndSearch
                                                    ? x.Code > model.OldFilter.Level2.Id
                                                    : x.Code >= model.OldFilter.Level2.Id))).ToList();
                // dataLevel2 holds the children of item1. Under the previous Level1 root it starts
                // at the previous Level2 id, or strictly after it when Level2.EndSearch is set;
                // under any other root every child is included.
                foreach (var item2 in dataLevel2)
                {
                    // A child qualifies if it lies under a different root than last time, or has a
                    // Code strictly above the previous Level2 id. Example: previous Level1 5 and
                    // Level2 12, with children 10, 12 and 15 under root 5. dataLevel2 is 12 and
                    // 15, 12 fails the > test, and 15 is the first tested for the text.
                    if ((item1.Code != model.OldFilter.Level1.Id || item2.Code > model.OldFilter.Level2.Id) && item2.Name.Contains(model.Text))
                    {
                        // The returned path names the root and the child. Level1.EndSearch is true
                        // when item1 is the last entry of dataLeve1.
                        return new FilterJsTreeNode
                        {
                            Level1 = new SearchItemNode
                            {
                                Id = item1.Code.ToLong(),
                                EndSearch = dataLeve1.IndexOf(item1) == dataLeve1.Count - 1
                            },
                            Level2 = new SearchItemNode
                            {
                                Id = item2.Code.ToLong()
                            }
                        };
                    }
                    //-------------
                    var dataLevel3 = data.Where(x => x.ParentCode == item2.Code &&
                                                    (item2.Code != model.OldFilter.Level2.Id ||
                                                    (model.OldFilter.Level3.EndSearch
                                                        ? x.Code > model.OldFilter.Level3.Id
                                                        : x.Code >= model.OldFilter.Level3.Id))).ToList();
                    // dataLevel3 applies the same rule one level down: children of item2
                    // restricted by the previous Level3 id only when item2 is the previous Level2
                    // group.
                    foreach (var item3 in dataLevel3)
                    {
                        // As at level 2, a grandchild under the previously returned level-2 group
                        // must have a Code strictly above the previous Level3 id, so the same
                        // match is not returned twice.
                        if ((item2.Code != model.OldFilter.Level2.Id || item3.Code > model.OldFilter.Level3.Id) && item3.Name.Contains(model.Text))
                        {
                            // All three levels are returned. EndSearch is set on Level2 when item2
                            // is the last entry of dataLevel2, and Level1 carries no EndSearch
                            // flag here.
                            return new FilterJsTreeNode
                            {
                                Level1 = new SearchItemNode
                                {
                                    Id = item1.Code.ToLong()
                                },
                                Level2 = new SearchItemNode
                                {
                                    Id = item2.Code.ToLong(),
                                    EndSearch = dataLevel2.IndexOf(item2) == dataLevel2.Count - 1
                                },
                                Level3 = new SearchItemNode
                                {
                                    Id = item3.Code.ToLong()
                                }
                            };
                        }
                    }
                }
            }
            //not found
            return null;
        }
        #endregion
        #endregion

        //------------------------------------------------------------------------------------------
        #region Get ProductGroup Info
        /// <summary>
        /// Getting a product group
        /// </summary>
        /// <param name="model">Product group code</param>
        /// <returns>Product group model</returns>
        [HttpPost]
        // ReSharper disable once UnusedMember.Global
        public async Task<ProductGroupModel> GetProductGroup([FromBody]CodeParamModel model)
        {
            try
            {
                //get product group by code
                string filter = $@" WHERE Code = {model.Code.ToLong()}";
                // The code is converted with ToLong before being embedded in the WHERE clause, and
                // the result is sorted by Name. FirstOrDefault gives null when no group has that
                // code.
                ProductGroupModel productGroup = (await SaleServices.GetProductGroupListAsync(null, filter, "Name")).FirstOrDefault();
                return productGroup;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ProductGroupModel>(errorApi);
            }
        }
        #endregion
                
        /// <summary>
        /// Return max code
        /// </summary>
        /// <returns>max code</returns>
        [HttpPost]
        public async Task<long> GetMaxProductGroupCode()
        {
            try
            {
                // Asks GeneralServices for the largest value of column "Code" in table "Kala_Grp"
                // and returns it as a long.
                long maxCode = await GeneralServices.GetMaxCodeAsync("Kala_Grp", "Code");
                return maxCode;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<long>(errorApi);
            }
        }

        #region Shopping Center
        #region Basic Operations
        #region Insert ShoppingCenter
        /// <summary>
        /// Inserting a ShoppingCenter
        /// </summary>
        /// <returns>Result model</returns>
        [HttpPost]
        // ReSharper disable once UnusedMember.Global
        // ReSharper disable once RedundantOverflowCheckingContext
        public async Task<ResultModel> InsertShoppingCenter([FromBody] ShoppingCenterParamModel model)
        {
            // Same flow as DeleteProductGroup: return on success, fixed insert message on
            // exception, joined service messages on reported failure.
            ResultModel result;
            try
            {
                // The whole request model goes to the service; no field is checked or changed
                // here.
                result = await SaleServices.InsertShoppingCenterAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel() { Message = ErrorManager.GetInstance().ErrorInsertShoppingCenter.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError(errorApi);
            }
            // Failure path reached only when Result is false; no ErrorCode is set.
            ErrorApiModel errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />") };
            return RaiseError(errorResult);
        }
        #endregion

        #region Edit ShoppingCenter
        /// <summary>
        /// Editing ShoppingCenter
        /// </summary>
        /// <returns>Result model</returns>
        [HttpPost]
        public async Task<ResultModel> UpdateShoppingCenter([FromBody]ShoppingCenterParamModel model)
        {
            ResultModel result;
            try
            {
                // As with insert, the full model is handed to the service; only the error message
                // used on an exception differs.
                result = await SaleServices.UpdateShoppingCenterAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel() { Message = ErrorManager.GetInstance().ErrorEditShoppingCenter.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError(errorApi);
            }
            // Reported failure without an exception, converted the same way as for insert.
            ErrorApiModel errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />") };
            return RaiseError(errorResult);
        }
        #endregion

        #region Delete ShoppingCenter
        /// <summary>
        /// Deleting ShoppingCenter
        /// </summary>
        /// <param name="model">ShoppingCenter code</param>
        /// <returns>Result model</returns>
        [HttpPost]
        public async Task<ResultModel> DeleteShoppingCenter([FromBody]CodeParamModel model)
        {
            ResultModel result;
            try
            {
                // The code from the request is passed unchanged to the delete service.
                result = await SaleServices.DeleteShoppingCenterAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel() { Message = ErrorManager.GetInstance().ErrorDeleteShoppingCenter.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError(errorApi);
            }
            // Reported failure without an exception, converted the same way as for insert.
            ErrorApiModel errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />") };
            return RaiseError(errorResult);
        }
        #endregion
        #endregion

        #region Get ShopingCenter Data
        #region Get ShopingCenter List
        /// <summary>
        /// Getting ShopingCenter List
        /// </summary>
        /// <param name="model">filter param</param>
        /// <returns>ShoppingCenter list</returns>
        [HttpPost]
        // ReSharper disable once UnusedMember.Global
        public async Task<List<ShoppingCenterModel>> GetShoppingCenterList([FromBody] ShoppingCenterFilterParamModel model)
        {
            try
            {
                string filter = model.Filter;
                // Shopping centers default to ascending Code order, unlike product groups.
                string sort = model.Sort.IsEmpty() ? "Code" : model.Sort;
                // The filter is prepared as in GetProductGroupList: grid conversion when empty or
                // containing "^", then the search condition over Code and Name.
                if (filter.IsEmpty() || filter.Contains("^"))
                    filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
                //search
                if (model.Search.IsNotEmpty())
                    filter += " AND (" + AppTools.GetFilterCombo(model.Search, "Code", "Name") + ")";
                // With a State, rows match when state is 0 or equals it; for example State 2 adds
                // " AND (state = 0 OR state = 2)".
                if (model.State != null)
                    filter += $@" AND (state = 0 OR state = {model.State.ToInt()})";
                // Single quotes are doubled so the code can sit inside an N'...' literal, for
                // example a'b becomes a''b.
                string selectedCode = model.SelectedCode.ToStringEmpty().Replace("'", "''");
                // SQL binds AND before OR, so this clause adds the selected record to the results
                // even when the other conditions exclude it.
                if (model.SelectedCode.IsNotEmpty())
                    filter += " OR Code = N'" + selectedCode + "'";
                // The CASE gives 0 to the selected code and 1 to all others, so that record sorts
                // first and the rest follow the normal sort.
                sort = model.SelectedCode.IsNotEmpty() ? "(CASE WHEN code = N'" + selectedCode + "' THEN 0 ELSE 1 END)," + sort : sort;
                // State is already part of the filter here, so only filter, sort and page number
                // are passed.
                List<ShoppingCenterModel> list = await SaleServices.GetShoppingCenterListAsync(filter, sort, model.PageNo);
                return list;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<ShoppingCenterModel>>(errorApi);
            }
        }
        #endregion

        #region Get ShoppingCenter
        /// <summary>
        /// Getting ShoppingCenter
        /// </summary>
        /// <param name="model">ShoppingCenter code</param>
        /// <returns>ShoppingCenter Model</returns>
        [HttpPost]
        // ReSharper disable once UnusedMember.Global
        public async Task<ShoppingCenterModel> GetShoppingCenter([FromBody] CodeParamModel model)
        {
            try
            {
                // The code is passed unchanged, and whatever the service returns is sent back.
                ShoppingCenterModel result = await SaleServices.GetShoppingCenterAsync(model.Code);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<ShoppingCenterModel>(errorApi);
            }
        }
        #endregion

        #region Get Max ShoppingCenter Code
        /// <summary>
        /// Get Max ShoppingCenter Code
        /// </summary>
        /// <returns>max code</returns>
        [HttpPost]
        public async Task<string> GetMaxShoppingCenterCode()
        {
            try
            {
                // Largest "Code" in table "sl_centers", converted to a string, unlike
                // GetMaxProductGroupCode which returns a long.
                long x = await GeneralServices.GetMaxCodeAsync("sl_centers", "Code");
                string maxCode = x.ToString();
                return maxCode;
            }
            catch (Exception ex)
            {
                // Failures here report the ErrorInsertShoppingCenter message rather than the
                // generic one.
                ErrorApiModel errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorInsertShoppingCenter.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<string>(errorApi);
            }
        }
        #endregion
        #endregion
        #endregion

        #region Document Type
        #region Basic Operations
        #region Insert DocumentType
        /// <summary>
        /// Inserting a DocumentType
        /// </summary>
        /// <returns>Result model</returns>
        [HttpPost]
        public async Task<ResultModel> InsertDocumentType([FromBody] DocumentTypeParamModel model)
        {
            ResultModel result;
            try
            {
                // Same success, exception and reported-failure flow as the shopping center
                // endpoints.
                result = await SaleServices.InsertDocumentTypeAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel() { Message = ErrorManager.GetInstance().ErrorInsertDocumentType.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError(errorApi);
            }
            // Unlike the other failure paths, ErrorCode is also filled, by joining
            // result.ErrorCode with commas.
            ErrorApiModel errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />"), ErrorCode = result.ErrorCode.Join(",") };
            return RaiseError(errorResult);
        }
        #endregion

        #region Edit DocumentType
        /// <summary>
        /// Editing DocumentType
        /// </summary>
        /// <returns>Result model</returns>
        [HttpPost]
        public async Task<ResultModel> UpdateDocumentType([FromBody]DocumentTypeParamModel model)
        {
            ResultModel result;
            try
            {
                // The full model goes to the update service; only success is returned directly.
                result = await SaleServices.UpdateDocumentTypeAsync(model);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel() { Message = ErrorManager.GetInstance().ErrorEditDocumentType.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError(errorApi);
            }
            // As with insert, the service's error codes are joined with commas into ErrorCode.
            ErrorApiModel errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />"), ErrorCode = result.ErrorCode.Join(",") };
            return RaiseError(errorResult);
        }
        #endregion

        #region Delete DocumentType
        /// <summary>
        /// Deleting DocumentType
        /// </summary>
        /// <returns>Result model</returns>
        [HttpPost]
        public async Task<ResultModel> DeleteDocumentType([FromBody]CodeParamModel model)
        {
            ResultModel result;
            try
            {
                // The code is passed unchanged to the delete service.
                result = await SaleServices.DeleteDocumentTypeAsync(model.Code);
                if (result.Result)
                    return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel() { Message = ErrorManager.GetInstance().ErrorDeleteDocumentType.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError(errorApi);
            }
            // Delete failures carry only message and description, with no joined ErrorCode.
            ErrorApiModel errorResult = new ErrorApiModel() { Message = result.ErrorMessage.Join("<br />"), Description = result.ErrorDescription.Join("<br />") };
            return RaiseError(errorResult);
        }
        #endregion
        #endregion

        #region Get DocumentType Data
        #region Get DocumentType List
        /// <summary>
        /// Getting DocumentType List
        /// </summary>
        /// <param name="model">filter param</param>
        /// <returns>DocumentType list</returns>
        [HttpPost]
        // ReSharper disable once UnusedMember.Global
        public async Task<List<DocumentTypeModel>> GetDocumentTypeList([FromBody] DocumentTypeFilterParamModel model)
        {
            try
            {
                string filter = model.Filter;
                // Default sort is ascending Code, and filter and search are built the same way as
                // for shopping centers.
                string sort = model.Sort.IsEmpty() ? "Code" : model.Sort;
                if (filter.IsEmpty() || filter.Contains("^"))
                    filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
                //search
                if (model.Search.IsNotEmpty())
                    filter += " AND (" + AppTools.GetFilterCombo(model.Search, "Code", "Name") + ")";
                // Quotes are doubled so the selected code can be embedded safely in the N'...'
                // literal used by both the filter and the sort.
                string selectedCode = model.SelectedCode.ToStringEmpty().Replace("'", "''");
                if (model.SelectedCode.IsNotEmpty())
                    filter += " OR Code = N'" + selectedCode + "'";
                sort = model.SelectedCode.IsNotEmpty() ? "(CASE WHEN code = N'" + selectedCode + "' THEN 0 ELSE 1 END)," + sort : sort;
                // model.State goes to the service as its own argument instead of being added to
                // the filter as in GetShoppingCenterList.
                List<DocumentTypeModel> list = await SaleServices.GetDocumentTypeListAsync(model.State, filter, sort, model.PageNo);
                return list;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel { Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message, Description = ex.Message, ErrorCode = GetErrorNumber(ex) };
                return RaiseError<List<DocumentTypeModel>>(errorApi);
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
