/*
 * Drives HomeController actions through the shared ProgramHost, with Routed adding the session and
 * route data that redirects and session reads need. Tests that reach the licence web service start
 * GeneralWebService with canned answers in a using declaration, so the listener stops when the
 * test ends. They then read the JSON body the controller posted to it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using RalroZo.Controllers;
using RalroZo.Models;
using Utils;
using Xunit;

namespace RalroZo.Tests
{
    [Collection("Program")]
    public class HomeControllerTests
    {
        private readonly ProgramHost _host;

        public HomeControllerTests(ProgramHost host) => _host = host;

        [Fact]
        public async Task IndexSendsAUserWhoseLockTheLicenceServerRefusesToWebVersionAccess()
        {
            // An empty JSON array from GetLockAccount sends Index to WebVersionAccess, and the
            // body posted to the service carries lock serial 123456.
            using var service = GeneralWebService.Answer(("/TalrozaApi/GetLockAccount", "[]"));
            var controller = _host.Create<HomeController>().Routed();
            var redirect = Assert.IsType<RedirectToActionResult>(await controller.Index());
            Assert.Equal("WebVersionAccess", redirect.ActionName);
            Assert.Contains("\"lockSerial\":\"123456\"", GeneralWebService.Body("/TalrozaApi/GetLockAccount"));
        }

        [Theory]
        [InlineData("ListenAnnouncement")]
        [InlineData("Calculator")]
        [InlineData("SessionTimeout")]
        [InlineData("ErrorList")]
        [InlineData("Error")]
        [InlineData("Error404")]
        public void PlainScreenOpensItsOwnViewWithNoModel(string action)
        {
            var controller = _host.Create<HomeController>();
            // Reflection calls each action with no arguments. A null view name and a null model
            // mean the view named after the action renders with nothing passed to it.
            var view = Assert.IsType<ViewResult>(typeof(HomeController).GetMethod(action).Invoke(controller, null));
            Assert.Null(view.ViewName);
            Assert.Null(view.Model);
        }

        [Fact]
        public void LoginForgetsTheHalfDoneLogin()
        {
            var controller = _host.Create<HomeController>().Routed();
            // TempLogin is put in the session first so that the test can show Login removes it.
            controller.HttpContext.Session.SetString("TempLogin", "{}");
            Assert.IsType<ViewResult>(controller.Login());
            Assert.Null(controller.HttpContext.Session.GetString("TempLogin"));
        }

        [Fact]
        public void CaptchaImageDrawsTheTextItKeepsInTheSession()
        {
            var controller = _host.Create<HomeController>().Routed();
            var image = Assert.IsType<FileContentResult>(controller.CaptchaImage("login"));
            Assert.Equal("image/jpeg", image.ContentType);
            // The session key is CaptchaImageText followed by the argument, and the text stored
            // there is five characters long.
            Assert.Equal(5, controller.HttpContext.Session.GetString("CaptchaImageTextlogin").Length);
        }

        [Fact]
        public async Task InviteToCloudWithoutItsKeysGoesToLogin()
        {
            var redirect = Assert.IsType<RedirectToActionResult>(await _host.Create<HomeController>().Routed().InviteToCloud());
            Assert.Equal("login", redirect.ActionName);
        }

        [Fact]
        public async Task InviteToCloudReadsTheCompanyUserAndKeyOfTheInvitationAndShowsWhyItCannotGoOn()
        {
            using var service = GeneralWebService.Answer(("/TalrozaApi/GetLockAccount", "[]"));
            // rel and lock go through CodeStringDotNet while token stays plain. The reads below
            // show that the action turns them back into user 5 and lock 123456.
            var query = "?token=abc&rel=" + "5".CodeStringDotNet() + "&lock=" + "123456".CodeStringDotNet();
            var view = Assert.IsType<ViewResult>(await _host.Create<HomeController>(query: query).Routed().InviteToCloud());
            // The model's Message starts with the text of an index-out-of-range exception, so the
            // view is shown with that message and the action does not throw.
            Assert.StartsWith("Index was out of range", Assert.IsType<InviteToCloudModel>(view.Model).Message);
            Assert.Contains("\"lockSerial\":\"123456\"", GeneralWebService.Body("/TalrozaApi/GetLockAccount"));
            Assert.Contains(_host.Database.Issued(), x => x.Sql.Contains("FROM Gn_CompanyInfo"));
            Assert.Contains("WHERE UserCode = 5", _host.Database.Issued("FROM Lusers").Sql);
            // The setting read for the invitation is keyed as InviteToCloud_ followed by the user
            // code.
            Assert.Equal("InviteToCloud_5", _host.Database.Issued("T(Radif, Param)").ArgText("@Param0"));
        }

        [Fact]
        public void SetupAndWebVersionAccessGoToLoginWithoutAHalfDoneLogin()
        {
            // With no TempLogin in the session, both actions redirect to login.
            Assert.Equal("login", Assert.IsType<RedirectToActionResult>(_host.Create<HomeController>().Routed().Setup()).ActionName);
            Assert.Equal("login", Assert.IsType<RedirectToActionResult>(_host.Create<HomeController>().Routed().WebVersionAccess()).ActionName);
        }

        [Fact]
        public async Task LogoutOnExitDeletesTheSessionAndOtherwiseKeepsItAlive()
        {
            // Logout(true) deletes the Gn_WebSessions row of the host's test-session, while
            // Logout(false) only refreshes its LastRqTime. Both calls return true.
            Assert.True(await _host.Create<HomeController>().Routed().Logout(true));
            Assert.Equal("test-session", _host.Database.Issued("DELETE Gn_WebSessions").ArgText("@SessionId"));
            Assert.True(await _host.Create<HomeController>().Routed().Logout(false));
            Assert.Equal("test-session", _host.Database.Issued("SET LastRqTime = GETDATE() WHERE").ArgText("@SessionId"));
        }
    }
}
