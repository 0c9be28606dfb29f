/*
 * Exposes the accounting features as POST endpoints. Most endpoints pass their input to
 * AccountingServices and turn either a failed ResultModel or a caught exception into an
 * ErrorApiModel handed to RaiseError. The endpoints cover a three-level chart of groups, Kol and
 * Moain, Tafsil groups and Tafsil accounts, standard summaries, accounting documents and their
 * articles, turnover and balance reports, bank conflict matching and reference documents. Two
 * jsTree endpoint pairs load one tree depth per call and run a name search that can resume from
 * where it stopped. Private helpers at the end build SQL filter and sort fragments, create new
 * document headers and shape tree nodes, while BaseApi.LoginInfo supplies the fiscal year, user
 * and base currency.
 */
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
using static RalroZo.Utils.StaticManager;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using ObvoMex.Models;
using ObvoMex.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Utils;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Services
{
    /// <summary>
    /// Derives from BaseApi, whose LoginInfo, RaiseError and GetErrorNumber the endpoints rely on
    /// throughout. The class declares no fields of its own, so the state of a request lives only in
    /// its parameter model and in LoginInfo.
    /// </summary>
    public class AccountingApi : BaseApi
    {
        #region GetDashBoardData
        /// <summary>
        /// Returns the dashboard data from the service unchanged. The only work done here is
        /// mapping an exception to the generic ErrorPerformingOperation message.
        /// </summary>
        [HttpPost]
        public async Task<DashBoardDataModel> GetDashBoardData()
        {
            try
            {
                DashBoardDataModel result = await AccountingServices.GetDashBoardDataAsync();
                return result;
            }
            catch (Exception ex)
            {
                // Message is the fixed localized text for the user, Description carries the raw
                // exception message and ErrorCode comes from GetErrorNumber. Most catch blocks
                // below fill the same three fields and differ only in which ErrorManager message
                // they use.
                ErrorApiModel errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<DashBoardDataModel>(errorApi);
            }
        }
        #endregion

        #region GetNewHeadingCode
        /// <summary>
        /// Asks the service for the next free code at model.Level under the parent model.Code. At
        /// level 1 the result is only returned while it is below 10, and 0 is returned otherwise.
        /// For example, a next code of 10 at level 1 yields 0, while 15 at level 2 is returned as
        /// is.
        /// </summary>
        [HttpPost]
        public async Task<long> GetNewHeadingCode([FromBody] AccountingParamModel.GetNewHeadingCodeParamModel model)
        {
            try
            {
                long result = await AccountingServices.GetNewCodeAsync(model.Level, model.Code);
                // ToInt is given -1 as its fallback, so a missing or unconvertible level never
                // equals 1 and the cap below 10 is skipped.
                return (model.Level.ToInt(-1) == 1 && result >= 10) ? 0 : result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new ErrorApiModel()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<long>(errorApi);
            }
        }

        #endregion

        #region GetHeadingTree
        /// <summary>
        /// Feeds a lazily loaded jsTree of the chart. Each call returns only the children of the
        /// node the browser expanded, and the depth of that node selects the next level.
        /// ApiExplorerSettings keeps it out of the generated API description.
        /// </summary>
        [ApiExplorerSettings(IgnoreApi = true)]
        [HttpPost]
        public async Task<List<JsTreeNode>> GetHeadingTree([FromBody] AccountingParamModel.TreeParamModel model)
        {
            // Starts empty, so a depth with no matching case below returns an empty child list.
            List<JsTreeNode> nodeTrees = [];
            // A request with no id is the first load. It gets only the synthetic root at depth 0,
            // with children set so that the browser asks for the root's children next.
            if (!model.id.HasValue)
                nodeTrees.Add(new JsTreeNode()
                {
                    depth = 0,
                    id = "999999999999999",
                    children = true,
                    hasChild = true,
                    icon = "../img/open.png",
                    text = TextManager.GetInstance().Accounts
                });
            else
            {
                // Expanding the root (depth 0) loads the groups. Depth 1 loads the Kol list of the
                // group whose code is in id, and depth 2 loads the Moain list of that Kol. Any
                // other depth returns the empty list, so nothing lies below a Moain node in this
                // tree.
                switch (model.depth + 1)
                {
                    case 1:
                        List<GroupViewModel> groupViewModel = await GetGroupListAsync();
                        // The Depth enum value becomes the node depth, and model.text is the
                        // parent path that each child appends its own (Code) Name to in
                        // textParent.
                        nodeTrees = GetGroupTree(groupViewModel, "../img/group.png", ((int)EnumManager.Depth.Group).ToInt(-1), model.text);
                        break;
                    case 2:
                        // Empty search, filter and sort, page number -1 and no selected code are
                        // passed, so only the group code narrows the Kol list.
                        List<KolViewModel> kolViewModel = await GetKolListAsync(model.id.Value, "", "", "", -1, "");
                        nodeTrees = GetKolTree(kolViewModel, "../img/kol.png", ((int)EnumManager.Depth.Kol).ToInt(-1), model.text);
                        break;
                    case 3:
                        // Same call shape for the Moain list of the expanded Kol, with CheckActive
                        // passed as false.
                        List<MoainLiteModel> moainLiteModel = await GetMoainListAsync(model.id.Value, false, "", "", "", -1);
                        nodeTrees = GetMoainTree(moainLiteModel, "../img/tafsil.png", ((int)EnumManager.Depth.Moain).ToInt(-1), model.text);
                        break;
                }
            }
            return nodeTrees;
        }

        #endregion

        #region FindHeadingNode
        /// <summary>
        /// Finds the next group, Kol or Moain whose name contains model.Text, scanning in code
        /// order and resuming after the match described by model.OldFilter. The FilterJsTreeNode it
        /// returns is the position the browser opens, and it is sent back as OldFilter on the next
        /// search. Empty text returns null, and a scan with no further match returns an empty
        /// FilterJsTreeNode.
        /// </summary>
        [ApiExplorerSettings(IgnoreApi = true)]
        [HttpPost]
        public async Task<FilterJsTreeNode> FindHeadingNode([FromBody] FindNodeParamModel model)
        {
            if (model.Text.IsEmpty())
                return null;
            // A first search has no OldFilter, so a fresh FilterJsTreeNode stands for the starting
            // position.
            if (model.OldFilter == null) model.OldFilter = new FilterJsTreeNode();
            List<GroupViewModel> grpNode = await GetGroupListAsync();
            // Groups with codes below the previous match are dropped. The group of the previous
            // match is kept unless Level1.EndSearch is set, so its remaining Kol and Moain
            // children can still be searched. With EndSearch set, only later groups remain.
            List<GroupViewModel> listGrp = grpNode.Where(x => model.OldFilter.Level1.EndSearch ? x.Code > model.OldFilter.Level1.Id : x.Code >= model.OldFilter.Level1.Id).ToList();
            foreach (var grpItem in listGrp)
            {
                // A group's own name only counts when its code lies strictly after the previous
                // Level1 id, so the group returned last time is never returned again. Example:
                // after a match at group 2, the next call scans groups 2 and 3, tests the name of
                // group 3 only, but still searches the children of group 2.
                if (grpItem.Code > model.OldFilter.Level1.Id && grpItem.Name.Contains(model.Text))
                    return new FilterJsTreeNode()
                    {
                        Level1 = new SearchItemNode()
                        {
                            Id = grpItem.Code
                        }
                    };
                // The Kol list is loaded per group inside the loop, so a search costs one Kol
                // query per scanned group and one Moain query per scanned Kol.
                List<KolViewModel> kolNode = await GetKolListAsync(grpItem.Code, "", "", "", -1, "");
                // Only inside the group of the previous match are Kol codes limited, to those at
                // or after the previous Level2 id (strictly after when Level2.EndSearch is set).
                // Every other group searches all its Kol entries.
                List<KolViewModel> listKol = kolNode.Where(x => grpItem.Code != model.OldFilter.Level1.Id || (model.OldFilter.Level2.EndSearch ? x.Code > model.OldFilter.Level2.Id : x.Code >= model.OldFilter.Level2.Id)).ToList();
                foreach (KolViewModel kolItem in listKol)
                {
                    // The Kol of the previous result is not matched again by name, but its Moain
                    // children are still searched below. On a match, Level1.EndSearch records
                    // whether this group was the last one in the scanned list, which makes the
                    // next call compare Level1 strictly and pass over this group.
                    if ((grpItem.Code != model.OldFilter.Level1.Id || kolItem.Code > model.OldFilter.Level2.Id) && kolItem.Name.Contains(model.Text))
                        return new FilterJsTreeNode()
                        {
                            Level1 = new SearchItemNode()
                            {
                                Id = grpItem.Code,
                                EndSearch = listGrp.IndexOf(grpItem) == listGrp.Count - 1
                            },
                            Level2 = new SearchItemNode()
                            {
                                Id = kolItem.Code
                            }
                        };
                    // Each Kol's Moain list is loaded with the same unfiltered call shape that
                    // GetHeadingTree uses.
                    List<MoainLiteModel> moainNode = await GetMoainListAsync(kolItem.Code, false, "", "", "", -1);
                    // Inside the Kol of the previous match, only Moain codes after the previous
                    // Level3 id are kept, which moves the search past the Moain found last time.
                    List<MoainLiteModel> listMoain = moainNode.Where(x => kolItem.Code != model.OldFilter.Level2.Id || x.Code > model.OldFilter.Level3.Id).ToList();
                    foreach (MoainLiteModel moainItem in listMoain)
                    {
                        // A Moain name match returns all three levels. Level2.EndSearch records
                        // whether this Kol was last in its group's scanned list, with the same
                        // effect on the next call's Kol filter that Level1.EndSearch has on
                        // groups.
                        if (moainItem.Name.Contains(model.Text))
                            return new FilterJsTreeNode()
                            {
                                Level1 = new SearchItemNode()
                                {
                                    Id = grpItem.Code
                                },
                                Level2 = new SearchItemNode()
                                {
                                    Id = kolItem.Code,
                                    EndSearch = listKol.IndexOf(kolItem) == listKol.Count - 1
                                },
                                Level3 = new SearchItemNode()
                                {
                                    Id = moainItem.Code
                                }
                            };
                    }
                }
            }
            // No further match gives an empty position rather than the null returned for empty
            // text.
            return new FilterJsTreeNode();
        }
        #endregion

        #region GetHeadingNodeInfo
        /// <summary>
        /// Returns the detail panel for a chart node. Depth 1, 2 or 3 loads the group, Kol or Moain
        /// whose code is model.id and maps it to an AccountNodeInfo, and only the Moain case also
        /// returns linked Tafsil groups. Any other depth returns an empty AccountNodeInfo and an
        /// empty list. Each case reads model.id.Value, which throws InvalidOperationException when
        /// id is null.
        /// </summary>
        [ApiExplorerSettings(IgnoreApi = true)]
        [HttpPost]
        public async Task<DataInfoTreeNode> GetHeadingNodeInfo([FromBody] AccountingParamModel.NodeInfoParamModel model)
        {
            // These defaults are what the response carries when depth is not 1, 2 or 3.
            AccountNodeInfo accountNodeInfo = new();
            List<MoainLinkedTafsilGroup> linkedTafsilGroup = [];
            switch (model.depth)
            {
                case 1:
                    GroupViewModel groupViewModel = await GetGroupAsync(model.id.Value);
                    accountNodeInfo = GetModelGrpInfo(groupViewModel, model.depth);
                    break;
                case 2:
                    KolViewModel kolViewModel = await GetKolAsync(model.id.Value);
                    accountNodeInfo = GetModelKolInfo(kolViewModel, model.depth);
                    break;
                case 3:
                    MoainViewModel moainModel = await GetMoainAsync(model.id.Value);
                    // The linked Tafsil groups are the list GetMoainAsync already attached to the
                    // Moain, so no second query is made.
                    linkedTafsilGroup = moainModel.TafsilGroupList;
                    accountNodeInfo = GetModelMoainInfo(moainModel, model.depth);
                    break;
            }
            return new DataInfoTreeNode()
            {
                DataInfo = accountNodeInfo,
                MoainLinked = linkedTafsilGroup,
            };
        }
        #endregion

        #region GetGroupList
        /// <summary>
        /// Returns every group through GetGroupListAsync. That helper already turns failures into a
        /// raised error, so this endpoint has no try block of its own.
        /// </summary>
        [HttpPost]
        public async Task<List<GroupViewModel>> GetGroupList()
        {
            List<GroupViewModel> result = await GetGroupListAsync();
            return result;
        }
        #endregion

        #region GetGroup
        /// <summary>
        /// Looks the group up in the full group list by code, so the result is null when no group
        /// matches. See GetGroupAsync.
        /// </summary>
        [HttpPost]
        public async Task<GroupViewModel> GetGroup([FromBody] CodeParamModel model)
        {
            GroupViewModel result = await GetGroupAsync(model.Code);
            return result;
        }
        #endregion

        #region InsertGroup
        /// <summary>
        /// Copies only Name and Code into a CodeNameModel for the service. A ResultModel whose
        /// Result is true goes back to the caller unchanged. Exceptions map to
        /// ErrorInsertAccountGroup.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertGroup([FromBody] GroupModel model)
        {
            try
            {
                CodeNameModel group = new()
                {
                    Name = model.Name,
                    Code = model.Code,
                };
                var result = await AccountingServices.InsertGroupAsync(group);
                if (result.Result)
                    return result;

                // The ErrorMessage and ErrorDescription lists are each joined with the HTML line
                // break <br />, so several service messages become one text with line breaks. Most
                // insert, update and delete endpoints below repeat this shape and leave ErrorCode
                // unset.
                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorInsertAccountGroup.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region UpdateGroup
        /// <summary>
        /// Sends the same Name and Code pair as InsertGroup, but to UpdateGroupAsync. Exceptions
        /// map to ErrorEditAccountGroup.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateGroup([FromBody] GroupModel model)
        {
            try
            {
                CodeNameModel group = new()
                {
                    Name = model.Name,
                    Code = model.Code,
                };
                var result = await AccountingServices.UpdateGroupAsync(group);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorEditAccountGroup.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region DeleteGroup
        /// <summary>
        /// Passes only the code to DeleteGroupAsync. A Result of false is reported with the
        /// service's own messages, and an exception with ErrorDeleteAccountGroup.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteGroup([FromBody] CodeParamModel model)
        {
            try
            {
                var result = await AccountingServices.DeleteGroupAsync(model.Code);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteAccountGroup.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region GetKolList
        /// <summary>
        /// Hands paging, search, filter, sort and the selected code to GetKolListAsync, which
        /// forwards them to the service without building any SQL here.
        /// </summary>
        [HttpPost]
        public async Task<List<KolViewModel>> GetKolList([FromBody] AccountingParamModel.GetKolParamModel model)
        {
            List<KolViewModel> result = await GetKolListAsync(model.GroupCode, model.Search, model.Filter, model.Sort, model.PageNo, model.SelectedCode);
            return result;
        }
        #endregion

        #region GetKol
        /// <summary>
        /// Fetches one Kol through GetKolAsync, which filters the list on its code. The result is
        /// null when no row matches.
        /// </summary>
        [HttpPost]
        public async Task<KolViewModel> GetKol([FromBody] CodeParamModel model)
        {
            KolViewModel result = await GetKolAsync(model.Code);
            return result;
        }
        #endregion

        #region InsertKol
        /// <summary>
        /// Unlike the group endpoints, the KolModel goes to the service as received. Exceptions map
        /// to ErrorInsertTotalAccount.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertKol([FromBody] KolModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.InsertKolAsync(model);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorInsertTotalAccount.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region UpdateKol
        /// <summary>
        /// Passes the KolModel as received to UpdateKolAsync. Exceptions map to
        /// ErrorEditTotalAccount.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateKol([FromBody] KolModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.UpdateKolAsync(model);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorEditTotalAccount.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region DeleteKol
        /// <summary>
        /// Deletes by code alone. Exceptions map to ErrorDeleteTotalAccount.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteKol([FromBody] CodeParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.DeleteKolAsync(model.Code);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteTotalAccount.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region GetMoainList
        /// <summary>
        /// GetMoainListAsync turns Search and SelectedCode into SQL conditions added to Filter
        /// before calling the service for the current fiscal year.
        /// </summary>
        [HttpPost]
        public async Task<List<MoainLiteModel>> GetMoainList([FromBody] AccountingParamModel.GetMoainListParamModel model)
        {
            List<MoainLiteModel> result = await GetMoainListAsync(model.KolCode, model.CheckActive, model.Search, model.SelectedCode, model.Filter, model.PageNo);
            return result;
        }
        #endregion

        #region GetMoain
        /// <summary>
        /// Returns the Moain together with the linked Tafsil group list that GetMoainAsync
        /// attaches.
        /// </summary>
        [HttpPost]
        public async Task<MoainViewModel> GetMoain([FromBody] CodeParamModel model)
        {
            MoainViewModel result = await GetMoainAsync(model.Code);
            return result;
        }
        #endregion

        #region InsertMoain
        /// <summary>
        /// Passes the MoainModel as received. Exceptions map to ErrorInsertMoainAccount.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertMoain([FromBody] MoainModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.InsertMoainAsync(model);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorInsertMoainAccount.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region UpdateMoain
        /// <summary>
        /// Passes the MoainModel as received to UpdateMoainAsync. Exceptions map to
        /// ErrorEditMoainAccount.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateMoain([FromBody] MoainModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.UpdateMoainAsync(model);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorEditMoainAccount.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region DeleteMoain
        /// <summary>
        /// Deletes by code. Exceptions map to ErrorDeleteMoainAccount.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteMoain([FromBody] CodeParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.DeleteMoainAsync(model.Code);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteMoainAccount.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region GetTafsilGroupLinkedMoain
        /// <summary>
        /// Lists the Tafsil groups linked to a Moain. The private helper folds Search and
        /// SelectedCode into the filter and moves the selected code to the top of the sort.
        /// </summary>
        [HttpPost]
        public async Task<List<MoainLinkedTafsilGroup>> GetTafsilGroupLinkedMoain([FromBody] AccountingParamModel.GetTafsilGroupLinkedMoainParamModel model)
        {
            List<MoainLinkedTafsilGroup> result = await GetTafsilGroupLinkedMoainAsync(model.MoainCode, model.Search, model.Filter, model.Sort, model.PageNo, model.SelectedCode);
            return result;
        }
        #endregion

        #region GetAccountingTree
        /// <summary>
        /// Feeds the lazily loaded jsTree of Tafsil accounts, one level per call, keyed on the
        /// depth of the expanded node. Depth 0 gives the root, depth 1 the three fixed category
        /// nodes, depth 2 the Tafsil groups of the category's level, and depth 3 the Tafsil
        /// accounts of one group. Any other depth returns an empty list.
        /// </summary>
        [ApiExplorerSettings(IgnoreApi = true)]
        [HttpPost]
        public async Task<List<JsTreeNode>> GetAccountingTree([FromBody] AccountingParamModel.TreeParamModel medel)
        {
            List<JsTreeNode> nodeTrees = [];
            switch (medel.depth + 1)
            {

                case 1:
                    // The root here has depth 1 and codeParent -1, unlike the depth-0 root of
                    // GetHeadingTree. It reuses the same fixed id string.
                    nodeTrees.Add(new JsTreeNode()
                    {
                        depth = 1,
                        id = "999999999999999",
                        children = true,
                        hasChild = true,
                        textParent = "",
                        icon = "../img/level1.png",
                        text = TextManager.GetInstance().Tafsils,
                        codeParent = "-1"
                    });
                    break;
                case 2:
                    // The three category nodes use the fixed ids 992, 991 and 990 and carry their
                    // TafsilLevelEnum value in level. The browser sends that level back when a
                    // category is expanded, and FindAccountingNode uses the same three ids for its
                    // first level.
                    nodeTrees.Add(new JsTreeNode()
                    {
                        id = "992",
                        code = "992",
                        depth = 2,
                        level = ((int)TafsilLevelEnum.Tafsil).ToInt(-1),
                        children = true,
                        hasChild = true,
                        icon = "../img/level2.png",
                        text = TextManager.GetInstance().FloatingTafsils,
                        textParent = TextManager.GetInstance().Tafsils,
                        codeParent = "999999999999999"
                    });
                    nodeTrees.Add(new JsTreeNode()
                    {
                        id = "991",
                        code = "991",
                        depth = 2,
                        level = ((int)TafsilLevelEnum.CostCenter).ToInt(-1),
                        children = true,
                        hasChild = true,
                        icon = "../img/level2.png",
                        text = TextManager.GetInstance().CostCenters,
                        textParent = TextManager.GetInstance().Tafsils,
                        codeParent = "999999999999999"
                    });
                    nodeTrees.Add(new JsTreeNode()
                    {
                        id = "990",
                        code = "990",
                        depth = 2,
                        level = ((int)TafsilLevelEnum.Project).ToInt(-1),
                        children = true,
                        hasChild = true,
                        icon = "../img/level2.png",
                        text = TextManager.GetInstance().Project,
                        textParent = TextManager.GetInstance().Tafsils,
                        codeParent = "999999999999999"
                    });
                    break;
                case 3:
                    // Loads linked Tafsil groups with -1 as the Moain code and the fixed list
                    // string as the second argument. It then keeps only the groups whose Level
                    // equals the level of the expanded category.
                    var tafsilGroup = await AccountingServices.GetTafsilGroupLinkedMoainAsync(-1, "20,21,22", "", "", -1);
                    var linkedTafsilgroup = tafsilGroup.Where(x => x.Level == medel.level).ToList();
                    // Each category passes its own text and id, so the group nodes' textParent and
                    // codeParent point back at it. A level matching none of the three adds
                    // nothing.
                    if (medel.level == ((int)TafsilLevelEnum.Tafsil).ToInt(-1))
                    {
                        nodeTrees.AddRange(GetTafsilGroupsTree(linkedTafsilgroup, TextManager.GetInstance().FloatingTafsils, 992));
                    }
                    else if (medel.level == ((int)TafsilLevelEnum.CostCenter).ToInt(-1))
                    {
                        nodeTrees.AddRange(GetTafsilGroupsTree(linkedTafsilgroup, TextManager.GetInstance().CostCenters, 991));
                    }
                    else if (medel.level == ((int)TafsilLevelEnum.Project).ToInt(-1))
                    {
                        nodeTrees.AddRange(GetTafsilGroupsTree(linkedTafsilgroup, TextManager.GetInstance().Project, 990));
                    }
                    break;
                case 4:
                    // medel.id is the code of the expanded Tafsil group, and id.Value throws if it
                    // is missing. The call passes -1 as the Moain code, the enum's default as
                    // level, page -1 and null for NotAssignToCustomer.
                    List<TafsilViewModel> tafsilList = await GetTafsilListAsync(-1, medel.id.Value, default(TafsilLevelEnum), "", "", "", -1, "", null);
                    // The Tafsil nodes get the expanded node's text as their parent path and its
                    // id as codeParent.
                    nodeTrees.AddRange(GetTafsilTree(tafsilList, medel.text, medel.id.Value.ToString()));
                    break;
            }
            return nodeTrees;
        }

        #endregion

        #region FindAccountingNode
        /// <summary>
        /// Runs the same resumable name search as FindHeadingNode, over the three fixed categories,
        /// the Tafsil groups of each category's level and the Tafsil accounts of each group. At the
        /// third level it compares and returns Tafsil Id values rather than codes. It returns null
        /// both for empty text and when nothing further matches.
        /// </summary>
        [ApiExplorerSettings(IgnoreApi = true)]
        [HttpPost]
        public async Task<FilterJsTreeNode> FindAccountingNode([FromBody] FindNodeParamModel model)
        {
            // The fixed first level is built in the order 992, 991, 990 and scanned in that order.
            // The names match the category nodes of GetAccountingTree.
            List<ComboItem> RootItems = [];
            RootItems.Add(new ComboItem()
            {
                Code = 992,
                Name = TextManager.GetInstance().FloatingTafsils
            });
            RootItems.Add(new ComboItem()
            {
                Code = 991,
                Name = TextManager.GetInstance().CostCenters
            });
            RootItems.Add(new ComboItem()
            {
                Code = 990,
                Name = TextManager.GetInstance().Project
            });
            if (model.Text.IsEmpty())
                return null;
            // A first search has no OldFilter, so a fresh one stands for the starting position.
            if (model.OldFilter == null) model.OldFilter = new FilterJsTreeNode();
            var fNode = RootItems.ToList();
            // A category is kept at or after the previous Level1 id, or strictly after it when
            // Level1.EndSearch is set, just as groups are in FindHeadingNode.
            List<ComboItem> listFirst = fNode
                .Where(x => model.OldFilter.Level1.EndSearch ? x.Code > model.OldFilter.Level1.Id : x.Code >= model.OldFilter.Level1.Id)
                .ToList();
            foreach (var firstItem in listFirst)
            {
                // level stays -1 for a code that is none of the three. The switch below maps each
                // category to the same TafsilLevelEnum value that GetAccountingTree stores on its
                // nodes.
                int level = -1;
                // A category name only counts when its code lies strictly after the previous
                // Level1 id, so the category returned last time is not returned again.
                if (firstItem.Code > model.OldFilter.Level1.Id && firstItem.Name.Contains(model.Text))
                    return new FilterJsTreeNode()
                    {
                        Level1 = new SearchItemNode()
                        {
                            Id = firstItem.Code
                        }
                    };
                switch (firstItem.Code)
                {
                    case 992:
                        level = ((int)TafsilLevelEnum.Tafsil).ToInt(-1);
                        break;
                    case 991:
                        level = ((int)TafsilLevelEnum.CostCenter).ToInt(-1);
                        break;
                    case 990:
                        level = ((int)TafsilLevelEnum.Project).ToInt(-1);
                        break;
                }
                // Here the second argument is the single level as a string, so each category
                // searches only its own Tafsil groups.
                var sNode = await AccountingServices.GetTafsilGroupLinkedMoainAsync(-1, level.ToString(), "", "", -1);
                // Only inside the category of the previous match are group codes limited to those
                // at or after the previous Level2 id (strictly after when Level2.EndSearch is
                // set).
                List<MoainLinkedTafsilGroup> listSecond = sNode
                    .Where(x => firstItem.Code != model.OldFilter.Level1.Id || (model.OldFilter.Level2.EndSearch ? x.Code > model.OldFilter.Level2.Id : x.Code >= model.OldFilter.Level2.Id))
                    .ToList();
                foreach (var secondItem in listSecond)
                {
                    // On a group match, Level1.EndSearch records whether this category was last in
                    // the scanned list.
                    if ((firstItem.Code != model.OldFilter.Level1.Id || secondItem.Code > model.OldFilter.Level2.Id) && secondItem.Name.Contains(model.Text))
                        return new FilterJsTreeNode()
                        {
                            Level1 = new SearchItemNode()
                            {
                                Id = firstItem.Code,
                                EndSearch = listFirst.IndexOf(firstItem) == listFirst.Count - 1
                            },
                            Level2 = new SearchItemNode()
                            {
                                Id = secondItem.Code
                            }
                        };
                    // Tafsil accounts of each group are loaded with the same call shape as the
                    // depth-3 expansion in GetAccountingTree.
                    var tNode = await GetTafsilListAsync(-1, secondItem.Code, default(TafsilLevelEnum), "", "", "", -1, "", null);
                    // Inside the group of the previous match, only Tafsil Id values after the
                    // previous Level3 id are kept, so the account found last time is skipped.
                    List<TafsilViewModel> listThird = tNode.Where(x => secondItem.Code != model.OldFilter.Level2.Id || x.Id > model.OldFilter.Level3.Id).ToList();
                    foreach (var thirdItem in listThird)
                    {
                        // The returned Level3 id is the Tafsil Id, which is also what
                        // GetTafsilTree puts in each leaf node's id.
                        if (thirdItem.Name.Contains(model.Text))
                            return new FilterJsTreeNode()
                            {
                                Level1 = new SearchItemNode()
                                {
                                    Id = firstItem.Code
                                },
                                Level2 = new SearchItemNode()
                                {
                                    Id = secondItem.Code,
                                    EndSearch = listSecond.IndexOf(secondItem) == listSecond.Count - 1
                                },
                                Level3 = new SearchItemNode()
                                {
                                    Id = thirdItem.Id
                                }
                            };
                    }
                }
            }
            // No further match returns null here, unlike the empty position returned by
            // FindHeadingNode.
            return null;
        }
        #endregion

        #region GetTafsilGroupList
        /// <summary>
        /// Passes level, filter, sort, paging, the selected code and the search text straight to
        /// the service.
        /// </summary>
        [HttpPost]
        public async Task<List<TafsiliGroupModel>> GetTafsilGroupList([FromBody] AccountingParamModel.TafsilGroupLevelParamModel model)
        {
            try
            {
                List<TafsiliGroupModel> result = await AccountingServices.GetTafsilGroupListAsync(model.Level, model.Filter, model.Sort, model.PageNo, model.SelectedCode, model.Search);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<TafsiliGroupModel>>(errorApi);
            }
        }
        #endregion

        #region GetTafsilList
        /// <summary>
        /// Every request field goes through GetTafsilListAsync, which adds the search condition,
        /// the optional TarafH exclusion and the selected-code row to the filter before calling the
        /// service.
        /// </summary>
        [HttpPost]
        public async Task<List<TafsilViewModel>> GetTafsilList([FromBody] AccountingParamModel.TafsilListParamModel model)
        {
            List<TafsilViewModel> result = await GetTafsilListAsync(model.MoainCode, model.TafsilGroupCode, model.Level, model.Search, model.Filter, model.Sort, model.PageNo, model.SelectedCode, model.NotAssignToCustomer);
            return result;
        }
        #endregion

        #region GetMoainLinkedTafsilGroup
        /// <summary>
        /// Builds its own filter, in which Search matches anywhere in Name or as a prefix of Code.
        /// Single quotes are doubled so the text stays inside the N'...' literals, for example ab'c
        /// becomes ab''c. An empty Sort falls back to Code.
        /// </summary>
        [HttpPost]
        public async Task<List<CodeNameViewModel>> GetMoainLinkedTafsilGroup([FromBody] AccountingParamModel.GetMoainLinkedTafsilGroupParamModel model)
        {
            try
            {
                // WHERE 1=1 lets each optional condition start with AND no matter how many came
                // before it.
                string Filter = "WHERE 1=1";
                if (model.Search.IsNotEmpty())
                    Filter += " AND (Name Like N'%" + model.Search.Replace("'", "''") + "%' OR Code LIKE N'" + model.Search.Replace("'", "''") + "%'  )";

                if (model.Sort.IsEmpty())
                    model.Sort = "Code";

                List<CodeNameViewModel> result = await AccountingServices.GetTafsilMoainListAsync(model.TafsilGroupCode, Filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<CodeNameViewModel>>(errorApi);
            }
        }
        #endregion

        #region GetNewTafsilId
        /// <summary>
        /// Returns the next Tafsil id for the given group as a string from the service.
        /// </summary>
        [HttpPost]
        public async Task<string> GetNewTafsilId([FromBody] AccountingParamModel.GetNewTafsilIdParamModel model)
        {
            try
            {
                string result = await AccountingServices.GetNewTafsilIdAsync(model.TafsilGroupCode);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<string>(errorApi);
            }
        }
        #endregion

        #region InsertTafsil
        /// <summary>
        /// Maps the form to an HsTafsil and inserts it. Code is sent as -1, while CodeTafsilGroup
        /// is taken from the first six characters of model.Code.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertTafsil([FromBody] TafsilModel2 model)
        {
            try
            {
                // A Code of 123456789 gives CodeTafsilGroup 123456. A Code shorter than six
                // characters makes Substring throw ArgumentOutOfRangeException, which the catch
                // reports as ErrorInsertTafsil. A CodeArz that is missing or -1 falls back to the
                // base currency code of the login.
                HsTafsil tafsilDto = new()
                {
                    Id = model.Id,
                    Name = model.Name,
                    Code = -1,
                    CodeArz = (model.CodeArz.ToLong(-1) == -1 ? BaseApi.LoginInfo.BaseCurrencyCode : model.CodeArz.ToLong(-1)),
                    CodeTafsilGroup = (model.Code.ToString().Substring(0, 6).ToLong(-1))
                };
                ResultModel result = await AccountingServices.InsertTafsilAsync(tafsilDto);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorInsertTafsil.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region UpdateTafsil
        /// <summary>
        /// Uses the same mapping as InsertTafsil but keeps model.Code and adds MainId, converted
        /// with -1 as fallback, before calling UpdateTafsilAsync. The six-character group prefix
        /// rule and the base currency fallback apply here too.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateTafsil([FromBody] TafsilModel2 model)
        {
            try
            {
                HsTafsil tafsilDto = new()
                {
                    Id = model.Id,
                    MainId = model.MainId.ToLong(-1),
                    Name = model.Name,
                    Code = model.Code,
                    CodeArz = (model.CodeArz.ToLong(-1) == -1 ? BaseApi.LoginInfo.BaseCurrencyCode : model.CodeArz.ToLong(-1)),
                    CodeTafsilGroup = (model.Code.ToString().Substring(0, 6).ToLong(-1))
                };
                ResultModel result = await AccountingServices.UpdateTafsilAsync(tafsilDto);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorEditTafsil.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region DeleteTafsil
        /// <summary>
        /// Accepts either Code or Id but not both. When both convert to positive numbers, the
        /// request is refused before any service call, outside the try block. The one left out is
        /// sent as -1.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteTafsil([FromBody] CoseIdNullableParamModel model)
        {
            if (model.Code.ToLong(-1L) > 0 && model.Id.ToLong(-1L) > 0)
                return RaiseError<ResultModel>(ErrorManager.GetInstance().JustEnterCodeOrID);
            try
            {
                ResultModel result = await AccountingServices.DeleteTafsilAsync(model.Code.ToLong(-1), model.Id.ToLong(-1));
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteTafsil.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region GetStandardSummeryList
        /// <summary>
        /// Passes Moain code, page, filter and sort to the private list helper, which maps failures
        /// to the generic error.
        /// </summary>
        [HttpPost]
        public async Task<List<StandardSummeryViewModel>> GetStandardSummeryList([FromBody] AccountingParamModel.GetStandardSummeryParamModel model)
        {
            List<StandardSummeryViewModel> result = await GetStandardSummeryListAsync(model.MoainCode, model.PageNo, model.Filter, model.Sort);
            return result;
        }
        #endregion

        #region GetStandardSummery
        /// <summary>
        /// Reuses the list helper with no Moain code, page -1 and a WHERE clause on the summary
        /// code. It returns the first row, or null when none matches.
        /// </summary>
        [HttpPost]
        public async Task<StandardSummeryViewModel> GetStandardSummery([FromBody] CodeParamModel model)
        {
            List<StandardSummeryViewModel> standardSummery = await GetStandardSummeryListAsync(null, -1, $"WHERE code = {model.Code}", "");
            return standardSummery.FirstOrDefault();
        }
        #endregion

        #region InsertStandardSummery
        /// <summary>
        /// Inserts a standard summary text for a Moain. Exceptions map to
        /// ErrorInsertStandardSummery.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertStandardSummery([FromBody] StandardSummeryModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.InsertStandardSummeryAsync(model.MoainCode, model.Summery);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorInsertStandardSummery.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region UpdateStandardSummery
        /// <summary>
        /// Updates a summary by its code with a new Moain code and text. Exceptions map to
        /// ErrorEditStandardSummery.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateStandardSummery([FromBody] StandardSummeryModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.UpdateStandardSummeryAsync(model.Code, model.MoainCode, model.Summery);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorEditStandardSummery.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region DeleteStandardSummery
        /// <summary>
        /// Deletes a summary by code. Exceptions map to ErrorDeleteStandardSummery.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteStandardSummery([FromBody] CodeParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.DeleteStandardSummeryAsync(model.Code);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteStandardSummery.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region GetCurrencyConquest
        /// <summary>
        /// Passes currency code, cut-off date, rate and paging to GetCurrencyAccountBalanceAsync
        /// and returns its balance rows.
        /// </summary>
        [HttpPost]
        public async Task<List<CurrencyAccountBalanceModel>> GetCurrencyConquest([FromBody] AccountingParamModel.GetCurrencyConquestParamModel model)
        {
            try
            {
                List<CurrencyAccountBalanceModel> result = await AccountingServices.GetCurrencyAccountBalanceAsync(model.CurrencyCode, model.ToDate, model.CurrencyRate, model.Filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<CurrencyAccountBalanceModel>>(errorApi);
            }
        }
        #endregion

        #region GetExchangeCurrencyDocument
        /// <summary>
        /// Builds an unsaved document for a currency exchange. Each requested article becomes a
        /// pair of rows: the article itself, and a mirror row with debit and credit swapped on
        /// model's Moain, Tafsil, cost center and project in the base currency. Example: one
        /// article with Debit 500 and Credit 0 gives row 1 as (500, 0), row 2 as (0, 500), and
        /// header sums of 500 and 500.
        /// </summary>
        [HttpPost]
        public async Task<AccDocumentViewModel> GetExchangeCurrencyDocument([FromBody] AccountingParamModel.ExchangeCurrencyDocumentParamModel model)
        {
            // id is a constant 1 used as the CurrencyRate of every row.
            int id = 1;
            AccDocumentViewModel document = new();
            List<ArticleViewModel> artikles = [];
            // The header comes from GetNewDocumentAsync, so it already holds a Code, AtfCode and
            // DailyCode fetched for the current fiscal year, plus the default type.
            DocumentHeaderViewModel header = await GetNewDocumentAsync();

            // rowIndex is advanced twice per article, so each pair takes consecutive indexes: 1
            // and 2, then 3 and 4, and so on.
            int rowIndex = 1;
            foreach (var item in model.Articles)
            {
                // CurrencyDebit and CurrencyCredit are the string "0" on both rows, so only the
                // base-currency Debit and Credit carry amounts.
                ArticleViewModel artikleViewModel = new()
                {
                    Index = rowIndex++,
                    Debit = item.Debit,
                    Credit = item.Credit,
                    MoainCode = item.MoainCode,
                    Summary = TextManager.GetInstance().ForCurrencyExchange,
                    TafsilId = item.TafsilId,
                    CostCenterId = item.CostCenterId,
                    ProjectId = item.ProjectId,
                    CurrencyRate = id,
                    CurrencyDecimalCount = BaseApi.LoginInfo.BaseCurrencyDecimalCount,
                    CurrencyName = item.CurrencyName,
                    CurrencyCode = item.CurrencyCode,
                    CurrencyDebit = "0",
                    CurrencyCredit = "0",
                };

                artikles.Add(artikleViewModel);

                // The mirror row always uses the base currency name, code and decimal count from
                // LoginInfo, whatever currency the article itself has.
                ArticleViewModel otherSideArtikleViewModel = new()
                {
                    Index = rowIndex++,
                    Debit = item.Credit,
                    Credit = item.Debit,
                    MoainCode = model.MoainCode,
                    Summary = TextManager.GetInstance().ForCurrencyExchange,
                    TafsilId = model.TafsilId,
                    CostCenterId = model.CostCenterId,
                    ProjectId = model.ProjectId,
                    CurrencyRate = id,
                    CurrencyDecimalCount = BaseApi.LoginInfo.BaseCurrencyDecimalCount,
                    CurrencyName = BaseApi.LoginInfo.BaseCurrencyName,
                    CurrencyCode = BaseApi.LoginInfo.BaseCurrencyCode,
                    CurrencyDebit = "0",
                    CurrencyCredit = "0",
                };

                artikles.Add(otherSideArtikleViewModel);
            }

            header.Summary = TextManager.GetInstance().CurrencyExchangeDocument;
            // The sums run over both rows of every pair. Because each pair mirrors its amounts,
            // SumDebit and SumCredit come out equal.
            header.SumDebit = artikles.Sum(x => x.Debit.ToDecimal());
            header.SumCredit = artikles.Sum(x => x.Credit.ToDecimal());

            document.Header = header;
            document.Articles = artikles;

            return document;
        }
        #endregion

        #region GetUserDocumentList
        /// <summary>
        /// Lists document headers of the current fiscal year within the given code and date ranges.
        /// A user who is not an admin only sees documents whose ExporterUserName is their own.
        /// </summary>
        [HttpPost]
        public async Task<List<DocumentHeaderViewModel>> GetUserDocumentList([FromBody] AccountingParamModel.UserDocumentFilterParamModel model)
        {
            try
            {
                // An empty filter, or one in the grid's ^ format, is first converted by
                // AppTools.GetCriteriaFromGrid, and the AND clauses below are appended to its
                // result.
                if (model.Filter.IsEmpty() || model.Filter.Contains("^"))
                    model.Filter = AppTools.GetCriteriaFromGrid(model.Filter);

                // The user name has its single quotes doubled before it goes into the N'...'
                // literal.
                if (BaseApi.LoginInfo.IsAdminUser == false)
                    model.Filter += " AND ExporterUserName = N'" + BaseApi.LoginInfo.UserName?.Replace("'", "''") + "'";

                // The optional document type is converted with ToInt and appended as a number.
                if (model.AccDocumentTypeCode.HasValue)
                    model.Filter += $" AND DocumentTypeCode = {model.AccDocumentTypeCode.ToInt(-1)}";

                List<DocumentHeaderViewModel> result =
                    await AccountingServices.GetSanadListAsync(
                        model.FromDocumentCode.ToLong(-1),
                        model.ToDocumentCode.ToLong(-1),
                        BaseApi.LoginInfo.CurrentYear,
                        -1,
                        -1,
                        -1,
                        model.FromDate,
                        model.ToDate,
                        model.Filter,
                        model.Sort,
                        model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<DocumentHeaderViewModel>>(errorApi);
            }
        }
        #endregion

        #region GetDocumentList
        /// <summary>
        /// Works like GetUserDocumentList without the per-user restriction. It adds an optional
        /// selection list and passes DocumentStateCode, with -1 as fallback, as the last argument.
        /// </summary>
        [HttpPost]
        public async Task<List<DocumentHeaderViewModel>> GetDocumentList([FromBody] AccountingParamModel.DocumentFilterParamModel model)
        {
            try
            {
                if (model.Filter.IsEmpty() || model.Filter.Contains("^"))
                    model.Filter = AppTools.GetCriteriaFromGrid(model.Filter);

                // Selected rows are matched on the code with its IsNote flag appended as text, so
                // a code can be told apart by its IsNote value. For example, code 15 with IsNote 0
                // compares as 15false.
                if (model.SelectionCriteria.IsNotEmpty())
                    model.Filter += " AND CAST(Code AS nvarchar(max)) + (CASE WHEN IsNote = 0 THEN 'false' ELSE 'true' END) IN (" + Tools.QuoteSelectionCriteria(model.SelectionCriteria) + ")";

                List<DocumentHeaderViewModel> result =
                    await AccountingServices.GetSanadListAsync(
                        model.FromDocumentCode.ToLong(-1),
                        model.ToDocumentCode.ToLong(-1),
                        BaseApi.LoginInfo.CurrentYear,
                        -1,
                        -1,
                        -1,
                        model.FromDate,
                        model.ToDate,
                        model.Filter,
                        model.Sort,
                        model.PageNo,
                        model.DocumentStateCode.ToInt(-1));
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<DocumentHeaderViewModel>>(errorApi);
            }
        }
        #endregion

        #region GetArticleList
        /// <summary>
        /// Lists the articles of one document in the current fiscal year. The filter is built in a
        /// local copy, while an empty Sort is replaced with Code directly on the model.
        /// </summary>
        [HttpPost]
        public async Task<List<ArticleDetailViewModel>> GetArticleList([FromBody] AccountingParamModel.ArticleFilterParamModel model)
        {
            try
            {
                string filter = model.Filter;
                if (filter.IsEmpty() || filter.Contains("^"))
                    filter = AppTools.GetCriteriaFromGrid(filter);

                // NumericSelectionCriteria keeps only values that parse as long, so the IN list
                // holds nothing but numbers.
                if (model.SelectionCriteria.IsNotEmpty())
                    filter += " AND Code IN (" + NumericSelectionCriteria(model.SelectionCriteria) + ")";

                if (model.Sort.IsEmpty())
                    model.Sort = "Code";

                List<ArticleDetailViewModel> result = await AccountingServices.GetRizSanadListAsync(BaseApi.LoginInfo.CurrentYear, model.DocumentCode, model.IsNote, filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<ArticleDetailViewModel>>(errorApi);
            }
        }
        #endregion

        #region GetDocument
        /// <summary>
        /// Loads a document, with or without its articles, for the requested year, or for the
        /// current year when Year is missing or -1.
        /// </summary>
        [HttpPost]
        public async Task<AccDocumentViewModel> GetDocument([FromBody] AccountingParamModel.GetDocumentParamModel model)
        {
            try
            {
                AccDocumentViewModel result =
                    await AccountingServices.LoadDocument2Async(
                        model.DocumentCode,
                        model.Year.ToLong(-1) == -1 ? BaseApi.LoginInfo.CurrentYear : model.Year.ToLong(-1),
                            model.IsNote,
                        model.LoadDetail);
                // A null header means the document was not found. Control then falls out of the
                // try block to the NoExistsDocumentInCurrentYear error at the end.
                if (result.Header != null)
                {
                    // For a copy, the header gets a new Code, AtfCode and DailyCode for its year,
                    // so saving the loaded copy produces a different document number.
                    if (model.IsCopy)
                    {
                        HsDocument documentCopyDto = new();
                        result.Header.Code = await AccountingServices.GetNewDocumentCodeAsync(result.Header.Year);
                        result.Header.AtfCode = await AccountingServices.GetNewDocumentAtfCodeAsync(result.Header.Year);
                        // DailyCode depends on the document date, so DocumentDate must be set.
                        // Value throws otherwise, and the catch reports it.
                        result.Header.DailyCode = await AccountingServices.GetNewDocumentDailyCodeAsync(result.Header.Year, result.Header.DocumentDate.Value);
                    }
                    // The debit and credit sums are always recomputed from the loaded articles
                    // rather than taken from the stored header.
                    result.Header.SumDebit = result.Articles.Sum(x => x.Debit.ToDecimal());
                    result.Header.SumCredit = result.Articles.Sum(x => x.Credit.ToDecimal());
                    return result;
                }
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<AccDocumentViewModel>(errorApi);
            }
            // Reached only when the service returned no header.
            return RaiseError<AccDocumentViewModel>(new ErrorApiModel()
            {
                Message = ErrorManager.GetInstance().NoExistsDocumentInCurrentYear.Message,
            });
        }
        #endregion

        #region GetNewDocument
        /// <summary>
        /// Returns a blank header from GetNewDocumentAsync with new codes, the default document
        /// type and zero sums. Nothing is saved here.
        /// </summary>
        [HttpPost]
        public async Task<DocumentHeaderViewModel> GetNewDocument()
        {
            DocumentHeaderViewModel result = await GetNewDocumentAsync();
            return result;
        }
        #endregion

        #region InsertDocument
        /// <summary>
        /// Maps the posted header and articles to an HsDocument stamped with the current user, the
        /// current fiscal year and system name Hesab, decodes any base64 attachments, and saves it
        /// through InsertDocumentAsync. On success it releases the document lock, stores the
        /// print-after choice in a cookie and appends the fiscal year to ReturnValue.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertDocument([FromBody] AccountingParamModel.DocumentParamModel model)
        {
            try
            {
                HsDocument documentDto = new();

                List<HsArtikle> artikls = [];
                foreach (var item in model.Articles)
                {
                    // Nested initializers such as Moain = { Code = ... } set properties on the
                    // objects HsArtikle already holds rather than creating new ones, so those
                    // members must be non-null after construction. Debit goes to Badahkar and
                    // Credit to Bastankar. A missing currency code falls back to the base
                    // currency, and a missing rate to 1.
                    HsArtikle artikl = new()
                    {
                        Code = item.Code,
                        Moain = { Code = item.MoainCode.ToInt(-1) },
                        Tafsil = { Id = item.TafsilId.ToLong(-1) },
                        CostCenter = { Id = item.CostCenterId.ToLong(-1) },
                        Project = { Id = item.ProjectId.ToLong(-1) },
                        Summery = item.Summary,
                        Badahkar = item.Debit.ToDecimal(),
                        Bastankar = item.Credit.ToDecimal(),
                        DateTracking = item.TrackingDate,
                        CodeTracking = item.TrackingCode,
                        CreditCurrency = item.CurrencyCredit.ToDecimal(),
                        DebitCurrency = item.CurrencyDebit.ToDecimal(),
                        CodeArz = (item.CurrencyCode.ToLong(-1) == -1 ? BaseApi.LoginInfo.BaseCurrencyCode : item.CurrencyCode.ToLong(-1)),
                        CurrencyRate = item.CurrencyRate.ToDecimal(1)
                    };

                    artikls.Add(artikl);
                }
                documentDto.Artikle = artikls;

                documentDto.SaderKonandeh = BaseApi.LoginInfo.UserName;
                // Both SalMali and SalMaliMain take the current year, so a document is always
                // saved into the fiscal year of the login, not one sent by the client.
                documentDto.SalMali = BaseApi.LoginInfo.CurrentYear;
                documentDto.SalMaliMain = BaseApi.LoginInfo.CurrentYear;
                documentDto.SystemSanad = "Hesab";
                documentDto.Summery = model.Header.Summary;
                documentDto.CodeSanadType = model.Header.DocumentTypeCode.ToInt(-1);
                documentDto.CodeSanadState = model.Header.DocumentStateCode.ToInt(-1);
                // DocumentDateLocal is converted with GetSystemDate. A null result makes Value
                // throw, which ends in the catch below.
                documentDto.Doc_DateM = model.Header.DocumentDateLocal.GetSystemDate().Value;
                documentDto.AtfCode = model.Header.AtfCode;
                // Attachments arrive as base64 text. Each non-empty string is decoded into
                // FileAttchs in place before the list is attached to the document.
                if (model.Attachment != null)
                {
                    foreach (var attach in model.Attachment)
                    {
                        if (attach.FileAttchsString.IsNotEmpty())
                             attach.FileAttchs = attach.FileAttchsString.FromBase64();
                    }
                }
                documentDto.AttchFile = model.Attachment;
                ResultModel result = await AccountingServices.InsertDocumentAsync(documentDto, "");
                if (result.Result)
                {
                    // The lock is released using ReturnValue before the year is appended to it, so
                    // the lock key is the bare value the service returned.
                    DocumentManager.RemoveLock(BaseApi.LoginInfo.SessionId, SystemName.THS_SanadWeb.ToString(), result.ReturnValue);
                    CookieManager.SetValue("accounting_print_after", model.PrintAfter ? "1" : "0");
                    // The caller receives the value and the year separated by |, for example 125|Y
                    // when the service returned 125 and Y is the current fiscal year.
                    result.ReturnValue += "|" + documentDto.SalMali.ToString();
                    return result;
                }

                // Unlike most endpoints here, the service's error codes are kept as well, joined
                // with commas.
                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                    ErrorCode = result.ErrorCode.Join(",")
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region UpdateDocument
        /// <summary>
        /// Uses the same mapping as InsertDocument, plus the header's Code, CodeMain,
        /// DocumentStateCodeMain and DailyCode. It then calls EditDocumentAsync with system Hesab
        /// and the new state code. Success handling, lock removal, cookie and year suffix match
        /// InsertDocument.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateDocument([FromBody] AccountingParamModel.DocumentParamModel model)
        {
            try
            {
                HsDocument documentDto = new();

                List<HsArtikle> artikls = [];
                foreach (var item in model.Articles)
                {
                    HsArtikle artikl = new()
                    {
                        Code = item.Code,
                        Summery = item.Summary,
                        Moain = { Code = item.MoainCode.ToInt(-1) },
                        Tafsil = { Id = item.TafsilId.ToLong(-1) },
                        CostCenter = { Id = item.CostCenterId.ToLong(-1) },
                        Project = { Id = item.ProjectId.ToLong(-1) },
                        Badahkar = item.Debit.ToDecimal(),
                        Bastankar = item.Credit.ToDecimal(),
                        DateTracking = item.TrackingDate,
                        CodeTracking = item.TrackingCode,
                        CreditCurrency = item.CurrencyCredit.ToDecimal(),
                        DebitCurrency = item.CurrencyDebit.ToDecimal(),
                        CodeArz = (item.CurrencyCode.ToLong(-1) == -1 ? BaseApi.LoginInfo.BaseCurrencyCode : item.CurrencyCode.ToLong(-1)),
                        CurrencyRate = item.CurrencyRate.ToDecimal(1)
                    };

                    artikls.Add(artikl);
                }
                documentDto.Artikle = artikls;

                documentDto.SaderKonandeh = BaseApi.LoginInfo.UserName;
                documentDto.SalMali = BaseApi.LoginInfo.CurrentYear;
                documentDto.SalMaliMain = BaseApi.LoginInfo.CurrentYear;
                documentDto.SystemSanad = "Hesab";
                documentDto.Summery = model.Header.Summary;
                documentDto.CodeSanadType = model.Header.DocumentTypeCode.ToInt(-1);
                documentDto.CodeSanadState = model.Header.DocumentStateCode.ToInt(-1);
                documentDto.CodeSanadStateMain = model.Header.DocumentStateCodeMain.ToLong(-1);
                documentDto.CodeSanadMain = model.Header.CodeMain;
                // When the header carries no Code, the document keeps CodeMain as its code.
                documentDto.Code = model.Header.Code ?? model.Header.CodeMain;
                documentDto.Doc_DateM = model.Header.DocumentDateLocal.GetSystemDate().Value;
                documentDto.AtfCode = model.Header.AtfCode;
                documentDto.DailyCode = model.Header.DailyCode;
                if (model.Attachment != null)
                {
                    foreach (var attach in model.Attachment)
                    {
                        if (attach.FileAttchsString.IsNotEmpty())
                            attach.FileAttchs = attach.FileAttchsString.FromBase64();
                    }
                }
                documentDto.AttchFile = model.Attachment;
                ResultModel result = await AccountingServices.EditDocumentAsync(documentDto, "Hesab", model.Header.DocumentStateCode.ToInt(-1), "");
                if (result.Result)
                {
                    DocumentManager.RemoveLock(BaseApi.LoginInfo.SessionId, SystemName.THS_SanadWeb.ToString(), result.ReturnValue);
                    CookieManager.SetValue("accounting_print_after", model.PrintAfter ? "1" : "0");
                    result.ReturnValue += "|" + documentDto.SalMali.ToString();
                    return result;
                }

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                    ErrorCode = result.ErrorCode.Join(",")
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region DeleteDocument
        /// <summary>
        /// Deletes the listed document codes in the current fiscal year, passing IsNote, the flag
        /// true and system Hesab to the service.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteDocument([FromBody] AccountingParamModel.DeleteDocumentParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.DeleteDocumentAsync(model.Codes, BaseApi.LoginInfo.CurrentYear, model.IsNote, true, "Hesab", "");
                if (result.Result)
                    return result;
                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                // This catch reads the SQL Server error number directly from a
                // System.Data.SqlClient.SqlException instead of calling GetErrorNumber. Any other
                // exception leaves ErrorCode empty.
                string number = "";
                if (ex is System.Data.SqlClient.SqlException errType)
                    number = errType.Number.ToString();
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = number
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region GetRecoverDocument
        /// <summary>
        /// Loads a document by code through GetRecoverDocumentAsync and gives it a new Code,
        /// DailyCode and AtfCode. It then maps the document, with its articles and attachments, to
        /// the editor's view model without saving anything.
        /// </summary>
        [HttpPost]
        public async Task<AccDocumentViewModel> GetRecoverDocument([FromBody] CodeParamModel model)
        {
            try
            {
                HsDocument documentDto = await AccountingServices.GetRecoverDocumentAsync(model.Code);
                documentDto.Code = await documentDto.GetNewCodeAsync();
                documentDto.DailyCode = await documentDto.GetNewDailyCodeAsync();
                documentDto.AtfCode = await documentDto.GetNewAtfCodeAsync();

                AccDocumentViewModel document = new();
                List<ArticleViewModel> artikles = [];

                // MappingModel runs first. The header properties set by hand afterwards are read
                // from HsDocument members with different names.
                DocumentHeaderViewModel header = TeamTools.MappingModel<DocumentHeaderViewModel>(documentDto);
                header.Summary = documentDto.Summery;
                header.Year = documentDto.SalMali;
                header.ExporterUserName = documentDto.SaderKonandeh;
                header.IsCertain = documentDto.Gatee;
                header.ExporterSystemName = documentDto.SystemSanad;
                header.DocumentTypeCode = documentDto.CodeSanadType;

                List<HsArtikle> artiklesDto = documentDto.Artikle;
                List<GnAttch> attachments = documentDto.AttchFile;

                // Each HsArtikle becomes an ArticleViewModel with Radif as Index, Badahkar as
                // Debit and Bastankar as Credit. The currency amounts become strings through
                // ToStringEmpty.
                foreach (var item in artiklesDto)
                {
                    ArticleViewModel artikl = new();

                    artikl.Index = item.Radif;
                    artikl.Code = item.Code;
                    artikl.Debit = item.Badahkar;
                    artikl.Credit = item.Bastankar;

                    artikl.CurrencyDebit = item.DebitCurrency.ToStringEmpty();
                    artikl.CurrencyCredit = item.CreditCurrency.ToStringEmpty();

                    artikl.TafsilId = item.Tafsil.Id;
                    artikl.TafsilName = item.Tafsil.Name;
                    artikl.TafsilCode = item.Tafsil.Code;

                    artikl.CostCenterId = item.CostCenter.Id;
                    artikl.CostCenterName = item.CostCenter.Name;
                    artikl.CostCenterCode = item.CostCenter.Code;

                    artikl.ProjectId = item.Project.Id;
                    artikl.ProjectName = item.Project.Name;
                    artikl.ProjectCode = item.Project.Code;

                    artikl.MoainCode = item.Moain.Code;
                    artikl.MoainName = item.Moain.Name;

                    artikl.Summary = item.Summery;

                    artikl.TrackingDate = item.DateTracking;
                    artikl.TrackingCode = item.CodeTracking;

                    artikl.CurrencyCode = item.CodeArz;
                    // The currency name is read from the article's Tafsil, while the code comes
                    // from the article's own CodeArz.
                    artikl.CurrencyName = item.Tafsil.CurrencyName;

                    artikl.CurrencyDecimalCount = BaseApi.LoginInfo.BaseCurrencyDecimalCount;

                    artikles.Add(artikl);
                }
                // The header sums are computed from the mapped articles, as in GetDocument.
                header.SumDebit = artikles.Sum(x => x.Debit.ToDecimal());
                header.SumCredit = artikles.Sum(x => x.Credit.ToDecimal());

                document.Header = header;
                document.Articles = artikles;
                document.Attachments = attachments;
                return document;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<AccDocumentViewModel>(errorApi);
            }
        }
        #endregion

        #region ChangeDocumentState
        /// <summary>
        /// Moves the listed documents of the current fiscal year from FromState to ToState. A state
        /// that does not convert becomes -1.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> ChangeDocumentState([FromBody] AccountingParamModel.ChangeAccDocumentStateParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.ChangeStateDocumentAsync(
                    model.Codes,
                    BaseApi.LoginInfo.CurrentYear,
                    model.FromState.ToInt(-1),
                    model.ToState.ToInt(-1));
                if (result.Result)
                    return result;
                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region SplitDocument
        /// <summary>
        /// Passes the chosen article codes and the current year to SplitDocumentAsync. Exceptions
        /// map to ErrorSplitDocument.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> SplitDocument([FromBody] AccountingParamModel.ArticleCodelistParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.SplitDocumentAsync(model.ArticleCodeList, BaseApi.LoginInfo.CurrentYear);
                if (result.Result)
                    return result;
                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorSplitDocument.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region MergeDocument
        [HttpPost]
        public async Task<ResultModel> MergeDocument([FromBody] CodeListParamModel model)
        {
            try
            {
                // Sorts the codes ascending before the merge, so [12, 5, 9] is sent as [5, 9, 12]
                // whatever the selection order was. The sorted list replaces model.Codes.
                model.Codes = model.Codes.OrderBy(x => x).ToList();
                ResultModel result = await AccountingServices.MergeDocumentAsync(model.Codes, BaseApi.LoginInfo.CurrentYear);
                if (result.Result)
                    return result;
                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorMergeDocument.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region TransferAccount
        /// <summary>
        /// Sends the source and target Moain codes along with Tafsil, cost center and project ids.
        /// Each missing id becomes -1. Exceptions map to ErrorTransferringAccounts.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> TransferAccount([FromBody] AccountingParamModel.TransferAccountParamModel model)
        {
            try
            {
                ResultModel result =
                    await AccountingServices.TransferAccountAsync(
                        model.FromMoainCode,
                        model.FromTafsilId.ToLong(-1),
                        model.FromCostCenterId.ToLong(-1),
                        model.FromProjectId.ToLong(-1),
                        model.ToMoainCode,
                        model.ToTafsilId.ToLong(-1),
                        model.ToCostCenterId.ToLong(-1),
                        model.ToProjectId.ToLong(-1));
                if (result.Result)
                    return result;
                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorTransferringAccounts.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region GetArticleCount
        /// <summary>
        /// Counts articles that use the given Moain together with optional Tafsil, cost center and
        /// project ids, each -1 when absent.
        /// </summary>
        [HttpPost]
        public async Task<long> GetArticleCount([FromBody] AccountingParamModel.ArticleCountParamModel model)
        {
            try
            {
                long result = await AccountingServices.GetArticleCountAsync(model.MoainCode, model.TafsilId.ToLong(-1), model.CostCenterId.ToLong(-1), model.ProjectId.ToLong(-1));
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<long>(errorApi);
            }
        }
        #endregion

        #region GetDocumentsStateInfo
        /// <summary>
        /// Returns the service's document state summary up to ToDate.
        /// </summary>
        [HttpPost]
        public async Task<DocumentsStateInfoModel> GetDocumentsStateInfo([FromBody] ToDateParamModel model)
        {
            try
            {
                DocumentsStateInfoModel result = await AccountingServices.GetDocumentsStateInfoAsync(model.ToDate);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<DocumentsStateInfoModel>(errorApi);
            }
        }
        #endregion

        #region FinilizeDocument
        /// <summary>
        /// Finalizes documents up to ToDate in the current fiscal year, passing AutoCertain
        /// through. The year is narrowed with ToInt for the service call.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> FinilizeDocument([FromBody] AccountingParamModel.FinalizeDocumentParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.FinilizeDocumentAsync(model.ToDate, model.AutoCertain, BaseApi.LoginInfo.CurrentYear.ToInt(-1));
                if (result.Result)
                    return result;
                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorFinilizeDocument.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region GetOpeningAccDocument
        [HttpPost]
        public async Task<List<ArticleViewModel>> GetOpeningAccDocument()
        {
            // Only a non-empty list leaves the try block as a result.
            try
            {
                List<ArticleViewModel> result = await AccountingServices.GetOpeningAccDocumentAsync(BaseApi.LoginInfo.CurrentYear);
                if (result.Count > 0)
                {
                    return result;
                }
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<ArticleViewModel>>(errorApi);
            }
            // An empty opening article list is turned into the
            // Format_InFiscalYear_ClosingDocumentNotRegidterPleaseRegisterClosingDocument message
            // instead of an empty response.
            ErrorApiModel errorResult = new()
            {
                Message = string.Format(ErrorManager.GetInstance().Format_InFiscalYear_ClosingDocumentNotRegidterPleaseRegisterClosingDocument.Message),
            };
            return RaiseError<List<ArticleViewModel>>(errorResult);
        }
        #endregion

        #region GetClosingAccDocument
        /// <summary>
        /// Returns the closing articles of the current fiscal year as the service builds them, even
        /// when the list is empty.
        /// </summary>
        [HttpPost]
        public async Task<List<ArticleViewModel>> GetClosingAccDocument()
        {
            try
            {
                List<ArticleViewModel> result = await AccountingServices.GetClosingAccDocumentAsync(BaseApi.LoginInfo.CurrentYear);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<ArticleViewModel>>(errorApi);
            }
        }
        #endregion

        #region GetCloseAccountDocument
        /// <summary>
        /// Returns the remaining balances per article for the account-closing document of the
        /// current fiscal year.
        /// </summary>
        [HttpPost]
        public async Task<List<ArticleRemainedViewModel>> GetCloseAccountDocument()
        {
            try
            {
                List<ArticleRemainedViewModel> result = await AccountingServices.GetCloseAccountDocumentAsync(BaseApi.LoginInfo.CurrentYear);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<ArticleRemainedViewModel>>(errorApi);
            }
        }
        #endregion

        #region GetTafsilInfo
        /// <summary>
        /// Returns a Tafsil's details, with the currency rate looked up for RateCurrencyDate.
        /// </summary>
        [HttpPost]
        public async Task<TafsilModel> GetTafsilInfo([FromBody] TafsilInfoParamModel model)
        {
            try
            {
                TafsilModel result = await AccountingServices.GetTafsilInfoAsync(model.TafsilId, model.RateCurrencyDate);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<TafsilModel>(errorApi);
            }
        }
        #endregion

        #region GetTafsilRemained
        /// <summary>
        /// Returns the balance of a Moain combined with an optional Tafsil, cost center and project
        /// in the current fiscal year.
        /// </summary>
        [HttpPost]
        public async Task<decimal> GetTafsilRemained([FromBody] AccountingParamModel.GetTafsilRemainedParamModel model)
        {
            try
            {
                // The three ids are turned into account codes by GetCodeOfIdAccountAsync. Any id
                // that is absent leaves its code at -1.
                long tafsilCode = -1;
                long CostCenterCode = -1;
                long projectCode = -1;
                if (model.TafsilId.HasValue)
                {
                    tafsilCode = await AccountingServices.GetCodeOfIdAccountAsync((long)model.TafsilId, null);
                }
                if (model.CostCenterId.HasValue)
                {
                    CostCenterCode = await AccountingServices.GetCodeOfIdAccountAsync((long)model.CostCenterId, null);
                }
                if (model.ProjectId.HasValue)
                {
                    projectCode = await AccountingServices.GetCodeOfIdAccountAsync((long)model.ProjectId, null);
                }
                // The balance date passed to the service is one day after the current local time.
                DateTime date = DateTime.Now.AddDays(1);

            decimal result =
                    await AccountingServices.GetMandehHesabAsync(
                        date,
                        BaseApi.LoginInfo.CurrentYear,
                        model.MoainCode,
                        tafsilCode,
                        projectCode,
                        CostCenterCode);
                // Math.Round uses banker's rounding by default. With 2 decimals, 1234.5678 becomes
                // 1234.57 and 2.345 becomes 2.34.
                return Math.Round(result, BaseApi.LoginInfo.BaseCurrencyDecimalCount);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<decimal>(errorApi);
            }
        }
        #endregion

        #region GetAttachFileUrl
        /// <summary>
        /// Writes one stored attachment to a temporary file under the web root and returns its
        /// public URL. Old temporary files are cleared first, outside the try block.
        /// </summary>
        [HttpPost]
        public async Task<string> GetAttachFileUrl([FromBody] AccountingParamModel.GetAttachFileUrlParamModel model)
        {
            AppTools.DeleteAttachmentTemp();
            try
            {
                GnAttch objAttach = new()
                {
                    FileId = model.FileId
                };
                // The file bytes and name are only read once GetFileAttchsAsync has run for the
                // given FileId.
                await objAttach.GetFileAttchsAsync();

                // A new GUID keeps temporary names unique while keeping the stored file's
                // extension, so report.pdf is served as <guid>.pdf.
                string fileName = Guid.NewGuid().ToString() + Path.GetExtension(objAttach.FileName);
                string filePath = Path.Combine(ContextManager.WebRootPath, "temp_attachment", fileName);
                await System.IO.File.WriteAllBytesAsync(
                    filePath,
                    objAttach.FileAttchs);

                // The URL is the site root URL plus temp_attachment/ and the file name, matching
                // the folder written above.
                return ContextManager.GetRootUrl + "temp_attachment/" + fileName;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<string>(errorApi);
            }
        }
        #endregion

        #region GetBankConflictList
        /// <summary>
        /// Lists bank conflict headers with the given filter, sort and page.
        /// </summary>
        [HttpPost]
        public async Task<List<BankConflictHeaderModel>> GetBankConflictList([FromBody] FilterParamModel model)
        {
            try
            {
                List<BankConflictHeaderModel> result = await AccountingServices.GetBankConflictListAsync(model.Filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<BankConflictHeaderModel>>(errorApi);
            }
        }
        #endregion

        #region GetBankConflictHeader
        /// <summary>
        /// Returns one bank conflict header by code, with FromDate passed to the service alongside
        /// it.
        /// </summary>
        [HttpPost]
        public async Task<BankConflictHeaderModel> GetBankConflictHeader([FromBody] AccountingParamModel.GetBankConflictHeaderParamModel model)
        {
            try
            {
                BankConflictHeaderModel result = await AccountingServices.GetBankConflictHeaderAsync(model.Code, model.FromDate);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<BankConflictHeaderModel>(errorApi);
            }
        }
        #endregion

        #region InsertBankConflictHeader
        /// <summary>
        /// Passes the header model as received. Exceptions map to ErrorInsertBankConflict.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> InsertBankConflictHeader([FromBody] BankConflictHeaderParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.InsertBankConflictHeaderAsync(model);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorInsertBankConflict.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region UpdateBankConflictHeader
        /// <summary>
        /// Passes the header model as received to the update call. Exceptions map to
        /// ErrorEditBankConflict.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> UpdateBankConflictHeader([FromBody] BankConflictHeaderParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.UpdateBankConflictHeaderAsync(model);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorEditBankConflict.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region DeleteBankConflictHeader
        /// <summary>
        /// Deletes a bank conflict header by code. Exceptions map to ErrorDeleteBankConflict.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteBankConflictHeader([FromBody] CodeParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.DeleteBankConflictHeaderAsync(model.Code);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteBankConflict.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region GetBankConflictTemplateList
        /// <summary>
        /// Returns the template list for bank conflicts as combo items.
        /// </summary>
        [HttpPost]
        public async Task<List<ComboItemSharedModel>> GetBankConflictTemplateList()
        {
            try
            {
                List<ComboItemSharedModel> result = await AccountingServices.GetBankConflictTemplateListAsync();
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<ComboItemSharedModel>>(errorApi);
            }
        }
        #endregion

        #region GetManualBankTurnoverList
        /// <summary>
        /// Lists manual bank turnover rows for one conflict bank between two dates, filtered by
        /// PassState.
        /// </summary>
        [HttpPost]
        public async Task<List<ManualBankTurnoverViewModel>> GetManualBankTurnoverList([FromBody] AccountingParamModel.GetManualBankTurnoverParamModel model)
        {
            try
            {
                List<ManualBankTurnoverViewModel> result =
                    await AccountingServices.GetManualBankTurnoverListAsync(model.ConflictBankCode, model.FromDate, model.ToDate, model.PassState);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<ManualBankTurnoverViewModel>>(errorApi);
            }
        }
        #endregion

        #region SaveManualBankTurnoverList
        /// <summary>
        /// Saves the manual turnover list for a conflict bank with FromDate. Exceptions map to
        /// ErrorInserManualBankTurnoverList.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> SaveManualBankTurnoverList([FromBody] AccountingParamModel.SaveManualBankTurnoverParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.SaveManualBankTurnoverListAsync(model.ManualBankTurnoverList, model.FromDate, model.ConflictBankCode);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorInserManualBankTurnoverList.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region GetArticleBankTurnoverList
        /// <summary>
        /// Uses the same parameter model as the manual list, but returns the article side of the
        /// bank turnover.
        /// </summary>
        [HttpPost]
        public async Task<List<ArticleBankTurnoverModel>> GetArticleBankTurnoverList([FromBody] AccountingParamModel.GetManualBankTurnoverParamModel model)
        {
            try
            {
                List<ArticleBankTurnoverModel> result =
                    await AccountingServices.GetArticleBankTurnoverListAsync(model.ConflictBankCode, model.FromDate, model.ToDate, model.PassState);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<ArticleBankTurnoverModel>>(errorApi);
            }
        }
        #endregion

        #region SaveBankConflictOneWayRelation
        /// <summary>
        /// Links manual turnover codes to article codes with true as the last argument.
        /// SaveBankConflictRelation below sends the same lists with false.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> SaveBankConflictOneWayRelation([FromBody] AccountingParamModel.BankConflictRelationParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.SaveBankConflictRelationAsync(model.ManualBankTurnoverCodeList, model.ArticleBankTurnoverCodeList, true);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorInsertBankConflictRelation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region SaveBankConflictRelation
        /// <summary>
        /// Same call as SaveBankConflictOneWayRelation, but with false as the last argument.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> SaveBankConflictRelation([FromBody] AccountingParamModel.BankConflictRelationParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.SaveBankConflictRelationAsync(model.ManualBankTurnoverCodeList, model.ArticleBankTurnoverCodeList, false);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorInsertBankConflictRelation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region DeleteBankConflictRelation
        /// <summary>
        /// Deletes bank conflict links by their link codes. Exceptions map to
        /// ErrorDeleteBankConflictRelation.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteBankConflictRelation([FromBody] AccountingParamModel.LinkCodeListParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.DeleteBankConflictRelationAsync(model.LinkCodeList);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteBankConflictRelation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region GetTafsilTurnover
        /// <summary>
        /// Returns Tafsil turnover for a Moain. MoainCode and the document number range convert
        /// with -1 as fallback, and the other fields pass through unchanged.
        /// </summary>
        [HttpPost]
        public async Task<List<TafsilTurnoverModel>> GetTafsilTurnover([FromBody] AccountingParamModel.TafsilTurnoverParamModel model)
        {
            try
            {
                List<TafsilTurnoverModel> result = await AccountingServices.GetTafsilTurnoverAsync(
                                                                                model.MoainCode.ToLong(-1),
                                                                                model.Year,
                                                                                model.FromDate,
                                                                                model.ToDate,
                                                                                model.FromNo.ToLong(-1),
                                                                                model.ToNo.ToLong(-1),
                                                                                model.HasTurnover,
                                                                                model.PageNo,
                                                                                model.Sort,
                                                                                model.Filter);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<TafsilTurnoverModel>>(errorApi);
            }
        }
        #endregion

        #region GetTurnover
        /// <summary>
        /// Passes the account codes and ranges directly, two nulls and four true flags, then
        /// filter, sort and page, to GetTurnoverAsync.
        /// </summary>
        [HttpPost]
        public async Task<List<ArticleDetailViewModel>> GetTurnover([FromBody] AccountingParamModel.GetTurnoverParamModel model)
        {
            try
            {
                List<ArticleDetailViewModel> result = await AccountingServices.GetTurnoverAsync(
                    model.GroupCode,
                    model.KolCode,
                    model.MoainCode,
                    model.TafsilCode,
                    model.ProjectCode,
                    model.CostCenterCode,
                    model.FromDate,
                    model.ToDate,
                    model.FromYear.ToLong(-1),
                    model.ToYear.ToLong(-1),
                    model.FromNo.ToLong(-1),
                    model.ToNo.ToLong(-1),
                    null, null, true, true, true, true, model.Filter, model.Sort, model.PageNo
                    );
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<ArticleDetailViewModel>>(errorApi);
            }
        }
        #endregion

        #region GetAccTurnover
        /// <summary>
        /// Builds a ledger with a running balance for one account combination, sorted by date.
        /// </summary>
        [HttpPost]
        public async Task<List<TurnoverModel>> GetAccTurnover([FromBody] AccountingParamModel.AccTurnoverParamModel model)
        {
            long tafsilCode = -1;
            long costCenterCode = -1;
            long projectCode = -1;
            try
            {
                // Tafsil, cost center and project arrive as ids and are converted to codes first.
                // Empty ones stay -1.
                if (model.Tafsil.IsNotEmpty())
                    tafsilCode = await AccountingServices.GetCodeOfIdAccountAsync(model.Tafsil.ToLong(-1), null);

                if (model.CostCenter.IsNotEmpty())
                    costCenterCode = await AccountingServices.GetCodeOfIdAccountAsync(model.CostCenter.ToLong(-1), null);

                if (model.Project.IsNotEmpty())
                    projectCode = await AccountingServices.GetCodeOfIdAccountAsync(model.Project.ToLong(-1), null);

                // Rows are sorted by DocumentDate and then atfCode, because the running balance
                // below is accumulated in list order.
                string sort = "DocumentDate,atfCode";
                // Page -1 and an empty filter are passed, and the currency selection goes last.
                List<ArticleDetailViewModel> data = await AccountingServices.GetTurnoverAsync(
                    model.Group.ToLong(-1),
                    model.Kol.ToLong(-1),
                    model.Moain.ToLong(-1),
                    tafsilCode,
                    projectCode,
                    costCenterCode,
                    model.FromDate,
                    model.ToDate,
                    model.FromYear,
                    model.ToYear,
                    model.FromNo,
                    model.ToNo,
                    null,
                    model.FinalizedState,
                    model.HasFirst,
                    model.HasNormal,
                    model.HasClose,
                    model.HasEnd, "",
                    sort,
                    -1,
                    model.Currency);
                List<TurnoverModel> result = TeamTools.MappingModelList<TurnoverModel>(data);
                // mandeh accumulates Debit minus Credit row by row, and mandehArz does the same
                // for the currency columns. Each row stores the balance after itself. Example:
                // rows (100, 0), (0, 30) and (0, 90) give 100, 70 and -20, with states Debtor,
                // Debtor and Creditor. A balance of exactly 0 leaves the state empty.
                decimal mandeh = 0;
                decimal mandehArz = 0;
                result.ForEach(c =>
                {
                    mandeh += (c.Debit - c.Credit);
                    mandehArz += (c.CurrencyDebit.ToDecimal() - c.CurrencyCredit.ToDecimal());
                    c.Remained = mandeh;
                    c.CurrencyRemained = mandehArz;
                    c.RemainedState = mandeh > 0 ? TextManager.GetInstance().Debtor : mandeh < 0 ? TextManager.GetInstance().Creditor : "";
                });

                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<TurnoverModel>>(errorApi);
            }
        }
        #endregion

        #region GetReportHybridBrowsing
        /// <summary>
        /// Forwards the level, account codes, date, year and number ranges, and document-kind flags
        /// to GetMororLevelDataAsync. Numeric strings convert with -1 as fallback.
        /// </summary>
        [HttpPost]
        public async Task<List<ReportHybridBrowsingModel>> GetReportHybridBrowsing([FromBody] AccountingParamModel.GetReportHybridBrowsingParamModel model)
        {
            try
            {
                List<ReportHybridBrowsingModel> result =
                    await AccountingServices.GetMororLevelDataAsync(
                        model.Level.ToInt(-1),
                        model.GroupCode.ToLong(-1),
                        model.KolCode.ToLong(-1),
                        model.MoainCode.ToLong(-1),
                        model.TafsilCode.ToLong(-1),
                        model.ProjectCode.ToLong(-1),
                        model.CostCenterCode.ToLong(-1),
                        model.FromDate,
                        model.ToDate,
                        model.FromYear.ToLong(-1),
                        model.ToYear.ToLong(-1),
                        model.FromNo.ToLong(-1),
                        model.ToNo.ToLong(-1),
                        model.IsCertain,
                        model.FinalizedState,
                        model.HasFirst,
                        model.HasNormal,
                        model.HasClose,
                        model.HasEnd,
                        model.HasTurnover,
                        model.Filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<ReportHybridBrowsingModel>>(errorApi);
            }
        }
        #endregion

        #region GetReferenceDocumentList
        /// <summary>
        /// Lists reference documents between two dates for a confirm state, with paging and a
        /// selection list.
        /// </summary>
        [HttpPost]
        public async Task<List<AccReferenceDocumentModel>> GetReferenceDocumentList([FromBody] AccountingParamModel.GetReferenceDocumentParamModel model)
        {
            try
            {
                List<AccReferenceDocumentModel> result =
                    await AccountingServices.GetReferenceDocumentListAsync(
                        model.FromDate,
                        model.ToDate,
                        model.ConfirmState,
                        model.Filter, model.Sort, model.PageNo, model.SelectionCriteria);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<AccReferenceDocumentModel>>(errorApi);
            }
        }
        #endregion

        #region GetReferenceDocumentDetailList
        /// <summary>
        /// Lists the articles of one reference document by its code.
        /// </summary>
        [HttpPost]
        public async Task<List<ArticleDetailViewModel>> GetReferenceDocumentDetailList([FromBody] AccountingParamModel.GetReferenceDocumentDetailParamModel model)
        {
            try
            {
                List<ArticleDetailViewModel> result =
                    await AccountingServices.GetReferenceDocumentDetailListAsync(model.Code, model.Filter, model.Sort, model.PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<ArticleDetailViewModel>>(errorApi);
            }
        }
        #endregion

        #region GetNoneReferenceDocumentList
        /// <summary>
        /// Lists document headers not yet referenced, restricted by IsSelected and CodeList and
        /// passed through to the service.
        /// </summary>
        [HttpPost]
        public async Task<List<DocumentHeaderViewModel>> GetNoneReferenceDocumentList([FromBody] AccountingParamModel.GetNoneReferenceDocumentParamModel model)
        {
            try
            {
                List<DocumentHeaderViewModel> result =
                    await AccountingServices.GetNoneReferenceDocumentListAsync(
                        model.IsSelected,
                        model.CodeList,
                        model.Filter,
                        model.Sort,
                        model.PageNo,
                        model.SelectionCriteria);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<DocumentHeaderViewModel>>(errorApi);
            }
        }
        #endregion

        #region DeleteReferenceDocument
        /// <summary>
        /// Deletes the listed reference documents. Exceptions map to ErrorDeleteReferenceDocument.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> DeleteReferenceDocument([FromBody] CodeListParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.DeleteReferenceDocumentAsync(model.Codes);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorDeleteReferenceDocument.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region ConfirmReferenceDocument
        /// <summary>
        /// Sets the confirm state of the listed reference documents. Exceptions map to
        /// ErrorConfirmReferenceDocument.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> ConfirmReferenceDocument([FromBody] AccountingParamModel.ConfirmReferenceDocumentParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.ConfirmReferenceDocumentAsync(model.Codes, model.State);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorConfirmReferenceDocument.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region SaveReferenceDocument
        /// <summary>
        /// Creates a reference document from the listed document codes with save type, date type,
        /// date and summary text. Exceptions map to ErrorInsertReferenceDocument.
        /// </summary>
        [HttpPost]
        public async Task<ResultModel> SaveReferenceDocument([FromBody] AccountingParamModel.SaveReferenceDocumentParamModel model)
        {
            try
            {
                ResultModel result = await AccountingServices.SaveReferenceDocumentAsync(model.DocumentCodeList, model.SaveType, model.AutoDateType, model.DocumentDate, model.Summery);
                if (result.Result)
                    return result;

                ErrorApiModel errorResult = new()
                {
                    Message = result.ErrorMessage.Join("<br />"),
                    Description = result.ErrorDescription.Join("<br />"),
                };
                return RaiseError<ResultModel>(errorResult);
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorInsertReferenceDocument.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<ResultModel>(errorApi);
            }
        }
        #endregion

        #region GetCostCenterProject
        /// <summary>
        /// Returns, for one Moain, the first page of its cost center, project and Tafsil lists in
        /// one response. NotAssignToCustomer is false for all three, so the TarafH condition is
        /// never added. With no try block, errors come only from the helper.
        /// </summary>
        [HttpPost]
        public async Task<Level4AccountModel> GetCostCenterProject([FromBody] AccountingParamModel.GetCostCenterProjectParamModel model)
        {
            List<TafsilViewModel> costCenter = await GetTafsilListAsync(model.MoainCode, -1, TafsilLevelEnum.CostCenter, "", "", "", 1, "", false);
            List<TafsilViewModel> projectCenter = await GetTafsilListAsync(model.MoainCode, -1, TafsilLevelEnum.Project, "", "", "", 1, "", false);
            List<TafsilViewModel> tafsil = await GetTafsilListAsync(model.MoainCode, -1, TafsilLevelEnum.Tafsil, "", "", "", 1, "", false);

            Level4AccountModel result = new Level4AccountModel()
            {
                CostCenter = costCenter,
                ProjectCenter = projectCenter,
                Tafsil = tafsil
            };

            return result;
        }
        #endregion

        #region GetStandardSummeryList
        /// <summary>
        /// Shared by both summary endpoints. It wraps the service call so a failure becomes the
        /// generic error through RaiseError.
        /// </summary>
        private async Task<List<StandardSummeryViewModel>> GetStandardSummeryListAsync(long? MoainCode, int PageNo, string Filter, string Sort)
        {
            try
            {
                List<StandardSummeryViewModel> result = await AccountingServices.GetStandardSummeryListAsync(MoainCode, PageNo, Filter, Sort);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<StandardSummeryViewModel>>(errorApi);
            }
        }
        #endregion

        #region GetMoainList
        /// <summary>
        /// Builds the Moain list filter and calls the service for the current fiscal year. A
        /// failure becomes the generic error.
        /// </summary>
        private async Task<List<MoainLiteModel>> GetMoainListAsync(long? KolCode, bool CheckActive, string Search, string SelectedCode, string Filter, int PageNo)
        {
            try
            {
                // An empty filter, or one in the grid's ^ format, is converted by
                // GetCriteriaFromGrid before the conditions below are appended.
                if (Filter.IsEmpty() || Filter.Contains("^"))
                {
                    Filter = AppTools.GetCriteriaFromGrid(Filter);
                }
                // GetFilterCombo builds the condition over Code and Name, wrapped in parentheses
                // so any OR inside it stays under the AND.
                if (Search.IsNotEmpty())
                    Filter += " AND (" + AppTools.GetFilterCombo(Search, "Code", "Name") + ")";
                if (SelectedCode.IsNotEmpty())
                {
                    // A selected value such as 105|Cash keeps only the part before the first |,
                    // here 105.
                    if (SelectedCode.Contains("|"))
                        SelectedCode = SelectedCode.Split("|")[0];
                    // AND binds tighter than OR in SQL, so this clause brings the selected Moain
                    // into the result even when it fails the search or filter conditions.
                    Filter += " OR Code = N'" + SelectedCode.Replace("'", "''") + "'";
                }
                // The trimmed SelectedCode is also handed to the service itself, alongside the
                // filter that already contains it.
                List<MoainLiteModel> result = await AccountingServices.GetMoainListAsync(KolCode.ToLong(-1), CheckActive, BaseApi.LoginInfo.CurrentYear, Filter, PageNo, SelectedCode);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<MoainLiteModel>>(errorApi);
            }
        }
        #endregion

        #region GetGroupList
        /// <summary>
        /// Returns all groups. The tree, the search and GetGroupAsync all read the group list
        /// through here.
        /// </summary>
        private async Task<List<GroupViewModel>> GetGroupListAsync()
        {
            try
            {
                List<GroupViewModel> result = await AccountingServices.GetGroupListAsync();
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<GroupViewModel>>(errorApi);
            }
        }
        #endregion

        #region GetKolList
        /// <summary>
        /// Passes its arguments to the service, turning a null group code into -1. The service
        /// receives Filter, Sort, PageNo, SelectedCode and Search in that order.
        /// </summary>
        private async Task<List<KolViewModel>> GetKolListAsync(long? Code, string Search, string Filter, string Sort, int PageNo, string SelectedCode)
        {
            try
            {
                List<KolViewModel> result = await AccountingServices.GetKolListAsync(Code.ToLong(-1), Filter, Sort, PageNo, SelectedCode, Search);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<KolViewModel>>(errorApi);
            }
        }
        #endregion

        #region GetTafsilGroupLinkedMoain
        /// <summary>
        /// Builds the filter and sort for linked Tafsil groups and calls the service. The selected
        /// code is both added to the rows and moved first in the sort.
        /// </summary>
        private async Task<List<MoainLinkedTafsilGroup>> GetTafsilGroupLinkedMoainAsync(long MoainCode, string Search, string Filter, string Sort, int PageNo, string SelectedCode)
        {
            try
            {
                // An empty filter starts as WHERE 1=1 so the optional clauses can begin with AND
                // or OR.
                if (Filter.IsEmpty())
                    Filter = "WHERE 1=1";
                // Search matches anywhere in Name or as a prefix of Code, with single quotes
                // doubled.
                if (Search.IsNotEmpty())
                    Filter += " AND (Name LIKE N'%" + Search.Replace("'", "''") + "%' OR Code LIKE N'" + Search.Replace("'", "''") + "%' )";
                // Because AND binds tighter than OR, the selected row is included even when it
                // fails the search.
                if (SelectedCode.IsNotEmpty())
                    Filter += " OR Code = N'" + SelectedCode.Replace("'", "''") + "'";
                if (Sort.IsEmpty())
                    Sort = "Code";
                // With a selected code, a CASE expression comes before the sort. For example,
                // SelectedCode 42 and sort Code give (CASE WHEN code = 42 THEN 0 ELSE 1 END),Code,
                // which puts row 42 first. A non-numeric code converts to -1.
                Sort = SelectedCode.IsNotEmpty() ? "(CASE WHEN code = " + SelectedCode.ToLong(-1) + " THEN 0 ELSE 1 END)" + (Sort.IsNotEmpty() ? "," + Sort : "") : Sort;
                // Search is already in Filter, and an empty string goes in the position where
                // GetAccountingTree passes level values.
                List<MoainLinkedTafsilGroup> result = await AccountingServices.GetTafsilGroupLinkedMoainAsync(MoainCode, "", Filter, Sort, PageNo);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<MoainLinkedTafsilGroup>>(errorApi);
            }
        }
        #endregion

        #region GetTafsilList
        /// <summary>
        /// Builds the filter and sort for Tafsil lists and calls the service with a fixed last
        /// argument of 1000.
        /// </summary>
        private async Task<List<TafsilViewModel>> GetTafsilListAsync(long? MoainCode, long? TafsilGroupCode, TafsilLevelEnum Level, string Search, string Filter, string Sort, int PageNo, string SelectedCode, bool? NotAssignToCustomer)
        {
            try
            {
                // The value is split only when | appears after the first character. A value
                // starting with | is kept whole.
                if (SelectedCode.IsNotEmpty() && SelectedCode.IndexOf("|") > 0)
                    SelectedCode = SelectedCode.Split('|')[0];

                if (Filter.IsEmpty())
                    Filter = "WHERE 1=1";
                // Search is matched against Id and Name here, not Code.
                if (Search.IsNotEmpty())
                    Filter += " AND (" + AppTools.GetFilterCombo(Search, "Id", "Name") + ")";
                // ISNULL maps null Hesab_No values to -1, because a NULL inside a NOT IN list
                // makes the test unknown for every row, which would return nothing.
                if (NotAssignToCustomer.ToBool(false))
                    Filter += " AND Code NOT IN (SELECT ISNULL(Hesab_No, -1) FROM TarafH )";
                // Added after the other conditions, so AND-before-OR precedence brings the
                // selected Tafsil into the result regardless of them.
                if (SelectedCode.IsNotEmpty())
                    Filter += " OR Code = N'" + SelectedCode.Replace("'", "''") + "'";
                if (Sort.IsEmpty())
                    Sort = "Code";
                // Same selected-first sort as the linked group helper. SelectedCode 7 with sort
                // Code gives (CASE WHEN code = 7 THEN 0 ELSE 1 END),Code.
                Sort = SelectedCode.IsNotEmpty() ? "(CASE WHEN code = " + SelectedCode.ToLong(-1) + " THEN 0 ELSE 1 END)" + (Sort.IsNotEmpty() ? "," + Sort : "") : Sort;
                List<TafsilViewModel> result = await AccountingServices.GetTafsilListAsync(MoainCode.ToLong(-1), TafsilGroupCode.ToLong(-1), Level, PageNo, Filter, Sort, 1000);
                return result;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<List<TafsilViewModel>>(errorApi);
            }
        }
        #endregion

        #region GetGroup
        /// <summary>
        /// Loads the full group list and picks the group by code, returning null when none matches.
        /// Failures are handled inside GetGroupListAsync.
        /// </summary>
        private async Task<GroupViewModel> GetGroupAsync(long Code)
        {
            GroupViewModel result = (await GetGroupListAsync()).FirstOrDefault(x => x.Code == Code);
            return result;
        }
        #endregion

        #region GetKol
        private async Task<KolViewModel> GetKolAsync(long Code)
        {
            try
            {
                // Passes no group code, a WHERE clause on Code and page 1, then takes the first
                // row or null.
                KolViewModel kol = (await GetKolListAsync(null, "", " WHERE Code =" + Code.ToString(), null, 1, null)).FirstOrDefault();
                return kol;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<KolViewModel>(errorApi);
            }
        }
        #endregion

        #region GetMoain
        /// <summary>
        /// Loads a Moain into a MoainDto, maps it to the view model and attaches its linked Tafsil
        /// groups.
        /// </summary>
        private async Task<MoainViewModel> GetMoainAsync(long Code)
        {
            try
            {
                MoainDto moainDto = new()
                {
                    Code = Code
                };
                // Mapping happens only after SetChildAsync has run on the dto, so whatever it sets
                // on moainDto reaches the view model.
                await moainDto.SetChildAsync();
                MoainViewModel moain = TeamTools.MappingModel<MoainViewModel>(moainDto);
                // The linked groups are fetched with no search, filter or selection and page -1,
                // so the helper's default sort Code applies.
                moain.TafsilGroupList = await GetTafsilGroupLinkedMoainAsync(moainDto.Code, "", "", "", -1, "");
                return moain;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<MoainViewModel>(errorApi);
            }
        }
        #endregion

        #region GetNewDocument
        /// <summary>
        /// Creates a header for a new document in the current fiscal year, with a new Code, AtfCode
        /// and DailyCode and zero sums. Nothing is saved.
        /// </summary>
        private async Task<DocumentHeaderViewModel> GetNewDocumentAsync()
        {
            try
            {
                HsDocument headerDto = new()
                {
                    SalMali = BaseApi.LoginInfo.CurrentYear
                };
                // The HsDocument must already carry SalMali, because the new codes are asked for
                // on the dto itself.
                headerDto.Code = await headerDto.GetNewCodeAsync();
                headerDto.AtfCode = await headerDto.GetNewAtfCodeAsync();
                headerDto.DailyCode = await headerDto.GetNewDailyCodeAsync();
                DocumentHeaderViewModel header = TeamTools.MappingModel<DocumentHeaderViewModel>(headerDto);
                header.IsCertain = headerDto.Gatee;
                header.DocumentTypeCode = headerDto.CodeSanadType;
                // The type name is the first entry of AccDocumentTypeList whose Code equals the
                // header's type. [0] throws when none matches, and the catch reports it.
                header.DocumentTypeName = ConstManager.AccDocumentTypeList().Where(x => x.Code == header.DocumentTypeCode).ToList()[0].Name;
                header.ExporterUserName = BaseApi.LoginInfo.UserName;
                header.SumDebit = 0;
                header.SumCredit = 0;
                header.Year = headerDto.SalMali;

                return header;
            }
            catch (Exception ex)
            {
                ErrorApiModel errorApi = new()
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<DocumentHeaderViewModel>(errorApi);
            }
        }
        #endregion

        #region Helper for Selection Criteria
        /// <summary>
        /// Turns a comma-separated selection into a list of numbers for an SQL IN clause. Each item
        /// is trimmed, loses surrounding single quotes, and is kept only if it parses as long. For
        /// example, 12, '007', x becomes 12,7, because reparsing drops leading zeros.
        /// </summary>
        internal static string NumericSelectionCriteria(string criteria)
        {
            List<string> codes = criteria.Split(',')
                .Select(x => x.Trim().Trim('\''))
                .Where(x => long.TryParse(x, out _))
                .Select(x => long.Parse(x).ToString())
                .ToList();
            // IN (NULL) matches no row in SQL, so an input with no valid number selects nothing,
            // whereas an empty IN () would not parse.
            return codes.Count > 0 ? string.Join(",", codes) : "NULL";
        }
        #endregion

        #region Helper for Create Tree Nodes
        /// <summary>
        /// Turns groups into tree nodes whose id is the code and whose text is the code followed by
        /// the name. textParent is the parent path plus /(Code) Name.
        /// </summary>
        private static List<JsTreeNode> GetGroupTree(List<GroupViewModel> result, string urlImage, int depth, string parentText)
        {
            List<JsTreeNode> nodeTrees = [];
            foreach (var item in result)
            {
                // children is true only when the item has children and the depth is not the Moain
                // depth, so the browser never asks for the children of a Moain node.
                bool childing = item.ChildCount != 0;
                string fullName = item.Name.ToString();
                nodeTrees.Add(new JsTreeNode()
                {
                    id = item.Code.ToString(),
                    text = string.Format("{0} {1}", item.Code, fullName),
                    children = (depth != ((int)Depth.Moain).ToInt(-1)) && childing,
                    icon = urlImage,
                    depth = depth,
                    hasChild = childing,
                    textParent = parentText + "/" + string.Format("({0}) {1}", item.Code, item.Name),
                });
            }
            return nodeTrees;
        }

        /// <summary>
        /// Builds Kol nodes the same way as GetGroupTree, except for how the displayed name is
        /// chosen.
        /// </summary>
        private List<JsTreeNode> GetKolTree(List<KolViewModel> result, string urlImage, int depth, string parentText)
        {
            List<JsTreeNode> nodeTrees = [];
            foreach (var item in result)
            {
                bool childing = item.ChildCount != 0;
                string fullName;
                // Only the part after the first / of the name is shown, so A/B shows B and A/B/C
                // also shows B. textParent keeps the full name.
                if ((item.Name.ToString().Split('/')).Length > 1)
                    fullName = item.Name.ToString().Split('/')[1];
                else
                    fullName = item.Name.ToString();
                nodeTrees.Add(new JsTreeNode()
                {
                    id = item.Code.ToString(),
                    text = string.Format("{0} {1}", item.Code, fullName),
                    children = (depth != ((int)Depth.Moain).ToInt(-1)) && childing,
                    icon = urlImage,
                    depth = depth,
                    hasChild = childing,
                    textParent = parentText + "/" + string.Format("({0}) {1}", item.Code, item.Name),
                });
            }
            return nodeTrees;
        }

        /// <summary>
        /// Builds Moain nodes with the same name rule as GetKolTree. At the Moain depth, children
        /// is always false.
        /// </summary>
        private List<JsTreeNode> GetMoainTree(List<MoainLiteModel> result, string urlImage, int depth, string parentText)
        {
            List<JsTreeNode> nodeTrees = [];
            foreach (var item in result)
            {
                bool childing = item.ChildCount != 0;
                string fullName;
                if ((item.Name.ToString().Split('/')).Count() > 1)
                    fullName = item.Name.ToString().Split('/')[1];
                else
                    fullName = item.Name.ToString();
                nodeTrees.Add(new JsTreeNode()
                {
                    id = item.Code.ToString(),
                    text = string.Format("{0} {1}", item.Code, fullName),
                    children = (depth != ((int)Depth.Moain).ToInt(-1)) && childing,
                    icon = urlImage,
                    depth = depth,
                    hasChild = childing,
                    textParent = parentText + "/" + string.Format("({0}) {1}", item.Code, item.Name),
                });
            }
            return nodeTrees;
        }

        /// <summary>
        /// Builds depth-3 Tafsil group nodes whose id and code are both the group code, and whose
        /// codeParent is the category id.
        /// </summary>
        private List<JsTreeNode> GetTafsilGroupsTree(List<MoainLinkedTafsilGroup> result, string textParent, long codeParent)
        {
            List<JsTreeNode> nodeTrees = [];
            foreach (var item in result)
            {
                // The text shows characters 3 to 5 of the code, so 100245 shows 245. A code
                // shorter than six digits makes Substring throw.
                nodeTrees.Add(new JsTreeNode()
                {
                    id = item.Code.ToString(),
                    code = item.Code.ToString(),
                    depth = 3,
                    hasChild = item.ChildCount > 0,
                    text = string.Format("{0}&nbsp;&nbsp;&nbsp;&nbsp;{1}", item.Code.ToString().Substring(3, 3), item.Name),
                    children = item.ChildCount > 0,
                    icon = "../img/level3.png",
                    textParent = textParent + "/" + item.Name,
                    codeParent = codeParent.ToString()
                });
            }
            return nodeTrees;
        }

        /// <summary>
        /// Builds depth-4 leaf nodes whose id holds the Tafsil Id and whose code holds its Code,
        /// with the currency name and code.
        /// </summary>
        private List<JsTreeNode> GetTafsilTree(List<TafsilViewModel> result, string textParent, string parentCode)
        {
            List<JsTreeNode> nodeTrees = [];
            foreach (var item in result)
            {
                // currencyTypeCode becomes -1 when CodeArz does not convert. children is false
                // because nothing lies below a Tafsil.
                nodeTrees.Add(new JsTreeNode()
                {
                    code = item.Code.ToString(),
                    id = item.Id.ToStringEmpty(),
                    depth = 4,
                    text = string.Format("{0}&nbsp;&nbsp;&nbsp;&nbsp;{1}", item.Id, item.Name),
                    children = false,
                    icon = "../img/level4.png",
                    textParent = textParent + "/" + item.Name,
                    codeParent = parentCode,
                    currencyTypeName = item.CurrencyName,
                    currencyTypeCode = item.CodeArz.ToInt(-1)
                });
            }
            return nodeTrees;
        }

        /// <summary>
        /// Fills only the name, code, type text and depth.
        /// </summary>
        private AccountNodeInfo GetModelGrpInfo(GroupViewModel model, int depth)
        {
            AccountNodeInfo dataInfoTreeNode = new();
            dataInfoTreeNode.Name = model.Name;
            dataInfoTreeNode.AccNo = model.Code;
            dataInfoTreeNode.Type = GetDataType(depth);
            dataInfoTreeNode.Depth = depth;
            return dataInfoTreeNode;
        }

        /// <summary>
        /// Translates the numeric State and FinancialStatementCode into localized texts for the Kol
        /// detail panel.
        /// </summary>
        private AccountNodeInfo GetModelKolInfo(KolModel model, int depth)
        {
            AccountNodeInfo dataInfoTreeNode = new();
            string accountState = "";
            string financialStatementName = "";
            // Only states 0, 1, 2, 20 and 21 have texts. Any other value leaves State empty, while
            // StateId keeps the raw number, or -1 when it does not convert.
            switch (model.State.ToInt(-1))
            {
                case 0:
                    accountState = TextManager.GetInstance().InEffectiveInProfitAndLoss;
                    break;
                case 1:
                    accountState = TextManager.GetInstance().CreditorInProfitAndLoss;
                    break;
                case 2:
                    accountState = TextManager.GetInstance().DebtorInProfitAndLoss;
                    break;
                case 20:
                    accountState = TextManager.GetInstance().CostCenter;
                    break;
                case 21:
                    accountState = TextManager.GetInstance().FloatingAccount;
                    break;
            }
            // Codes 1 to 6 map to statement names, and any other code leaves the name empty.
            switch (model.FinancialStatementCode)
            {
                case 1:
                    financialStatementName = TextManager.GetInstance().CurrentAssets;
                    break;
                case 2:
                    financialStatementName = TextManager.GetInstance().NonCurrentAssets;
                    break;
                case 3:
                    financialStatementName = TextManager.GetInstance().CurrentLiabilities;
                    break;
                case 4:
                    financialStatementName = TextManager.GetInstance().NonCurrentLiabilities;
                    break;
                case 5:
                    financialStatementName = TextManager.GetInstance().ShareHolders;
                    break;
                case 6:
                    financialStatementName = TextManager.GetInstance().DisciplinaryAccounts;
                    break;
            }
            dataInfoTreeNode.Name = model.Name;
            dataInfoTreeNode.AccNo = model.Code;
            dataInfoTreeNode.Type = GetDataType(depth);
            dataInfoTreeNode.State = accountState;
            dataInfoTreeNode.StateId = model.State.ToInt(-1);
            dataInfoTreeNode.Depth = depth;
            dataInfoTreeNode.FinancialStatementName = financialStatementName;
            return dataInfoTreeNode;
        }

        /// <summary>
        /// Maps RemainedState and the deactivation year of a Moain into texts for the detail panel.
        /// </summary>
        private AccountNodeInfo GetModelMoainInfo(MoainViewModel model, int depth)
        {
            AccountNodeInfo dataInfoTreeNode = new();
            string accountState = "";
            switch (model.RemainedState)
            {
                case AccRemainedState.None:
                    accountState = TextManager.GetInstance().InEffective;
                    break;
                case AccRemainedState.Debit:
                    accountState = TextManager.GetInstance().DebtorDuringThePeriod;
                    break;
                case AccRemainedState.Credit:
                    accountState = TextManager.GetInstance().CreditorDuringThePeriod;
                    break;
            }
            dataInfoTreeNode.Name = model.Name;
            dataInfoTreeNode.AccNo = model.Code;
            dataInfoTreeNode.Depth = depth;
            dataInfoTreeNode.Type = GetDataType(depth);
            dataInfoTreeNode.AmountState = accountState;
            // A DeActiveYear of -1, or any year after the current fiscal year, counts as active.
            // With current year Y, a DeActiveYear of Y shows InActive and Y+1 shows Active.
            dataInfoTreeNode.IsActive = (model.DeActiveYear == -1 || model.DeActiveYear > BaseApi.LoginInfo.CurrentYear) ? TextManager.GetInstance().Active : TextManager.GetInstance().InActive;
            return dataInfoTreeNode;
        }

        /// <summary>
        /// Returns the localized type name for depths 1 to 4, and an empty string for any other
        /// depth.
        /// </summary>
        private string GetDataType(int depth)
        {
            string dataType = "";
            switch (depth)
            {
                case 1:
                    dataType = TextManager.GetInstance().Group;
                    break;
                case 2:
                    dataType = TextManager.GetInstance().TotalAccount;
                    break;
                case 3:
                    dataType = TextManager.GetInstance().MoainAccount;
                    break;
                case 4:
                    dataType = TextManager.GetInstance().TafsilAccount;
                    break;
            }

            return dataType;
        }
        #endregion
    }
}
