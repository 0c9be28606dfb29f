/*
 * Calls each listed DefineController screen action by reflection on a controller built by the
 * shared ProgramHost. It checks that the action returns the view named after itself, with no
 * model, and that no database statement is recorded.
 */
using Microsoft.AspNetCore.Mvc;
using RalroZo.Controllers;
using Xunit;

namespace RalroZo.Tests
{
    [Collection("Program")]
    public class DefineControllerTests
    {
        private readonly ProgramHost _host;

        public DefineControllerTests(ProgramHost host) => _host = host;

        [Theory]
        [InlineData("About")]
        [InlineData("Survey")]
        [InlineData("CompanyInfo")]
        [InlineData("CompanyInfoSave")]
        [InlineData("Branch")]
        [InlineData("DictionaryItemSave")]
        [InlineData("LockScreen")]
        [InlineData("Poll")]
        [InlineData("PortalLogin")]
        [InlineData("CropPicture")]
        public void ScreenOpensItsOwnViewWithNoModel(string action)
        {
            var controller = _host.Create<DefineController>();
            // GetMethod finds the public action by its name and Invoke passes no arguments, so
            // every listed action has to take no parameters. A null ViewName makes MVC use the
            // view of the action's own name.
            var view = Assert.IsType<ViewResult>(typeof(DefineController).GetMethod(action).Invoke(controller, null));
            Assert.Null(view.ViewName);
            Assert.Null(view.Model);
            Assert.Empty(_host.Database.Received);
        }
    }
}
