/*
 * Renders the main application shell, the login and utility views, the captcha and error pages,
 * and handles logout. Index builds the menu from the service list, keeping only non-mobile
 * entries, and adds licence-expiry figures, company branding and, for admins only, the online-user
 * count. InviteToCloud is reached by a link carrying token, rel and lock query values. It checks
 * the token against a value stored per user code, finds or creates a matching account on a remote
 * web-user API, clears the stored value and saves the remote id on the local user. Logout removes
 * or refreshes the session token, can clear the session, and releases document locks held by that
 * session id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using NUglify;
using NUglify.JavaScript;
using ObvoMex;
using ObvoMex.Utils;
using Microsoft.AspNetCore.SignalR;
using WebOptimizer;
using Utils;
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
using static RalroZo.Models.ViewModels;
using ObvoMex.Models;


namespace RalroZo.Controllers
{
    public class HomeController : BaseController
    {
        public async Task<IActionResult> Index()
        {
            // A null menu list sends the user to WebVersionAccess instead of rendering the shell.
            var sbMenu = await GeneralServices.CreateBpmsMenuAsync();
            if (sbMenu == null)
                return RedirectToAction("WebVersionAccess");
            sbMenu = sbMenu.Where(x => !x.IsMobile).ToList();
            CompanyInfoModel companyInfo = await GeneralServices.GetCompanyInfoAsync();
            string menuStr = MenuBar.CreateValtelixMenu(sbMenu);
            // Convert.ToInt64 rounds the remaining days to the nearest whole number, so 2.6 days
            // left gives "3", and a date already passed gives a negative count. With no expiry
            // date, the count is empty and the date shows dashes.
            string expireDayCount = ConstManager.LoginInfo.ExpireDate != null ? Convert.ToInt64((ConstManager.LoginInfo.ExpireDate.Value - DateTime.Now).TotalDays).ToStringEmpty() : "";
            string expireDate = ConstManager.LoginInfo.ExpireDate != null ? ConstManager.LoginInfo.ExpireDate.Value.GetSystemDate() : "--------";
            int onlineUserCount = 0;
            // Non-admin users always see an online count of 0, because the list is only fetched
            // for admins.
            if (ConstManager.LoginInfo.IsAdminUser)
                onlineUserCount = (await GeneralServices.GetOnlineUserListAsync(true)).Count();
            // With no stored company image, CompanyImage64 falls back to a static SVG path.
            // Otherwise the stored base64 text is wrapped as a JPEG data URI.
            var model = new IndexModel
            {
                Menu = menuStr,
                ExpireDayCount = expireDayCount,
                ExpireDate = expireDate,
                CompanyName = companyInfo.Name,
                CompanyImage64 = companyInfo.FileImage.IsNotEmpty() ? "data:image/jpg;base64," + companyInfo.FileImage : "../img/pages/menu/411.svg",
                OnlineUserCount = onlineUserCount
            };
            return View(model);
        }
        public IActionResult Login()
        {
            // Removing TempLogin here makes Setup and WebVersionAccess redirect back to login
            // until it is set again.
            SessionManager.Remove("TempLogin");
            return View();
        }
        public IActionResult ListenAnnouncement()
        {
            return View();
        }
        public IActionResult Calculator()
        {
            return View();
        }
        public IActionResult SessionTimeout()
        {
            return View();
        }
        public IActionResult ErrorList()
        {
            return View();
        }

        [NoAuthorized]
        public IActionResult CaptchaImage(string id)
        {
            return Tools.CaptchaImage(id);
        }

        [NoAuthorized]
        public IActionResult Error()
        {
            return View();
        }

        [NoAuthorized]
        public IActionResult Error404()
        {
            return View();
        }

        [NoAuthorized]
        public async Task<IActionResult> InviteToCloud()
        {
            // All three query values must be present, otherwise the action redirects to login. rel
            // and lock are decoded before use, while token is compared as received.
            string token = Request.Query["token"], userCode = Request.Query["rel"], serial = Request.Query["lock"]; ;
            bool isMobile = Request.Query["isMob"] == "1";
            if (token != null && userCode != null && serial != null)
            {
                var model = new InviteToCloudModel();
                userCode = userCode.DecodeStringDotNet();
                serial = serial.DecodeStringDotNet();
                try
                {
                    // Every lookup is scoped to the decoded lock serial rather than to a logged-in
                    // session. An exception anywhere in the lookups or in filling the model ends
                    // in the outer catch, which shows its message on the page.
                    var lockDetail = await GeneralServices.GetLockDetailAsync(serial);
                    var companyInfo = await GeneralServices.GetCompanyInfoAsync(null, serial);
                    var userModel = (await GeneralServices.GetUserListAsync(false, "", "WHERE UserCode = " + userCode.ToLong(-1), "", 1, 0, serial, "*")).FirstOrDefault();
                    // The invitation token is a config value keyed by "InviteToCloud_" plus the
                    // user code. Only one key is requested, so entry 0 holds its value.
                    var configKey = await GeneralServices.GetConfigArrayAsync(new List<string> { "InviteToCloud_" + userCode }, false, ConnectionManager.GetConnection(0, serial));
                    string key = configKey[0].Value;
                    bool isAndroid = false;
                    // A lock-detail entry with code "422" switches the page to the store wording
                    // and sets IsSignIn to false.
                    if(lockDetail.Any(x => x.Code == "422"))
                    {
                        model.IsSignIn = false;
                        isAndroid = true;
                    }
                    model.CompanyMobile = companyInfo.MobileNo;
                    model.CompanyName = companyInfo.Name;
                    model.UserMobile = userModel.UserMobile;
                    model.TypeName = isAndroid ? TextManager.GetInstance().StoreName : TextManager.GetInstance().CompanyName;
                    // The match ignores case, so a stored "AbC1" accepts a token of "abc1". An
                    // empty stored key means the invitation was already used, because it is
                    // cleared below on success, so the already-registered message is shown. A
                    // non-empty key that does not match leaves Message unset.
                    if (key.IsNotEmpty() && key.ToLower() == token.ToLower())
                    {
                        model.PassWord = userModel.PassWord.DecodeStringDotNet();
                        try
                        {
                            long talrozaWebUserId = 0;
                            // The remote user list is filtered by lock serial and by the user's
                            // mobile as user name. Single quotes are doubled so each value stays
                            // inside its N'...' literal.
                            string sessionId = await StaticManager.GetTalrozaAutoSessionIdAsync();
                            DataTable dataTable = await Tools.ExecuteWebApiAsync<DataTable>(ApiManager.Talroza.GetWebUserList, new{
                                sessionId,
                                pageNo = -1,
                                searchStr = "",
                                strWhere = "WHERE LockSerial = N'" + serial.Replace("'", "''") + "' AND UserName = N'" + userModel.UserMobile?.Replace("'", "''") + "'",
                                orderBy = "userCode",
                                isDesc = 1,
                                state = ""
                            });
                            // The first matching row's UserCode becomes the remote id. A value of
                            // 0 means no remote account exists yet, which selects the create
                            // branch.
                            if (dataTable.Rows.Count > 0)
                                talrozaWebUserId = dataTable.Rows[0]["UserCode"].ToLong();
                            if (talrozaWebUserId == 0)
                            {
                                // The new remote account sends UserCode -1 and -1 in the numeric
                                // link fields. The mobile number serves as both user name and
                                // mobile, and Email is set only when the local user has one.
                                var user = new WebUsersModel
                                {
                                    UserCode = -1,
                                    FullName = userModel.UserName,
                                    UserName = userModel.UserMobile,
                                    MobileNo = userModel.UserMobile,
                                    Email = userModel.UserEmail.IsNotEmpty() ? userModel.UserEmail : null,
                                    PassWord = "123",
                                    ParentCode = -1,
                                    IsAdminUser = false,
                                    Reg_Date = DateTime.Now.GetSystemDate(),
                                    State = 0,
                                    SqlUserName = "<SQL_USER>",
                                    SqlPassword = "<SQL_PASSWORD>",
                                    SendMessageable = true,
                                    TmpId = GeneralServices.GetUniqueKey(),
                                    PassNo = " ",
                                    LockSerial = serial,
                                    TafsilNo = -1,
                                    WhatKindOfNewsTypeINeed = -1,
                                    CodeTarafH = -1,
                                    MoainNo = -1,
                                    SavePlace = "RalroZo"
                                };
                                var resultApi = await Tools.ExecuteWebApiAsync<ServiceResultModel>(ApiManager.Talroza.AddWebUserInfo, new
                                {
                                    sessionId,
                                    webUser = user
                                });
                                // A failed add throws with the first part of the returned error
                                // text, which the inner catch shows as the page message. The
                                // stored key is then not cleared, so the same link can be used
                                // again.
                                if (!resultApi.ReturnValue)
                                    throw new Exception(resultApi.Errors.PureTextSoapErrors().GetSoapErrorFirstPart());
                                // Only result[0], the returned code, is used below. It becomes the
                                // local user's WebUserId, or -1 if it does not parse.
                                var result = new[] { resultApi.ReturnCode, "WEBGHEYAS" + sessionId + (user.LockSerial + "," + user.UserName).CodeStringDotNet() };
                                // Setting the key to null consumes the invitation, so a later
                                // visit lands in the empty-key branch.
                                await GeneralServices.SetKeyValueAsync("InviteToCloud_" + userCode, null, "Public", false, ConnectionManager.GetConnection(0, serial));
                                userModel.WebUserId = result[0].ToLong(-1);
                                // The create branch decodes the stored password before the update,
                                // while the existing-account branch sends an empty password
                                // instead.
                                userModel.PassWord = userModel.PassWord.DecodeStringDotNet();
                                var resultUpdate = await GeneralServices.UpdateUserAsync(userModel, true, serial);
                                if (!resultUpdate.Result)
                                    throw new Exception(resultUpdate.ErrorMessage.Join("<br />"));
                                model.Message = isAndroid ? TextManager.GetInstance().YouInviteToValtelixShopApp : TextManager.GetInstance().YouInviteToValtelixCloud;
                            }
                            else
                            {
                                await GeneralServices.SetKeyValueAsync("InviteToCloud_" + userCode, null, "Public", false, ConnectionManager.GetConnection(0, serial));
                                // isExist is computed before WebUserId is overwritten. It
                                // therefore tells whether the local user was already linked to
                                // this same remote account, which picks the already-registered
                                // wording over the invited wording.
                                var isExist = userModel.WebUserId == talrozaWebUserId;
                                userModel.WebUserId = talrozaWebUserId;
                                userModel.PassWord = "";
                                var resultUpdate = await GeneralServices.UpdateUserAsync(userModel, true, serial);
                                if (!resultUpdate.Result)
                                    throw new Exception(resultUpdate.ErrorMessage.Join("<br />"));
                                if (isExist)
                                    model.Message = isAndroid ? TextManager.GetInstance().YouAlreadyRegisteredValtelixShopApp : TextManager.GetInstance().YouAlreadyRegisteredValtelixCloud;
                                else
                                    model.Message = isAndroid ? TextManager.GetInstance().YouInviteToValtelixShopApp : TextManager.GetInstance().YouInviteToValtelixCloud;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors from the remote calls or the user update become the page
                            // message, and the view still renders.
                            model.Message = ex.Message;
                        }
                    }
                    else if (key.IsEmpty())
                        model.Message = isAndroid ? TextManager.GetInstance().YouAlreadyRegisteredValtelixShopApp : TextManager.GetInstance().YouAlreadyRegisteredValtelixCloud;
                }
                catch (Exception ex)
                {
                    model.Message = ex.Message;
                }
                return View(model);
            }
            return RedirectToAction("login");
        }

        [NoAuthorized]
        public IActionResult Setup()
        {
            // The page renders only while a TempLogin session value exists.
            if (SessionManager.TempLogin == null)
                return RedirectToAction("login");
            return View();
        }

        [NoAuthorized]
        public IActionResult WebVersionAccess()
        {
            if (SessionManager.TempLogin == null)
                return RedirectToAction("login");
            return View();
        }


        [HttpPost]
        public async Task<bool> Logout(bool isExit)
        {
            // The session id is captured first so the document locks can still be released for it
            // after the session is cleared.
            var sessionId = LoginInfo?.SessionId;
            if (LoginInfo != null)
            {
                // Exiting deletes the token for this session and user, while a plain logout only
                // updates the session's request time.
                if (isExit)
                    await GeneralServices.DeleteTokenAsync(sessionId, LoginInfo.UserCode.ToLong(-1));
                else
                    await GeneralServices.UpdateSessionReqTimeAsync(sessionId);
            }
            // The session is cleared on exit, and in demo mode on any logout.
            if (isExit || ConfigurationManager.AppSettings.IsDemo)
                SessionManager.Clear();
            // This runs even when LoginInfo is null, in which case sessionId is null.
            StaticManager.DocumentManager.ClearLocks(sessionId);
            return true;
        }
    }
}
