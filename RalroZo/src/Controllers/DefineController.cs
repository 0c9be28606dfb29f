/*
 * Renders the general definition and utility pages. Every action takes no input and returns the
 * view named after the action, with no model and no ViewBag values.
 */
using Microsoft.AspNetCore.Mvc;

namespace RalroZo.Controllers
{
    /// <summary>
    /// Inherits BaseController, but none of these actions calls its helpers.
    /// </summary>
    public class DefineController : BaseController
    {
        public IActionResult About()
        {
            return View();
        }

        public IActionResult Survey()
        {
            return View();
        }

        public IActionResult CompanyInfo()
        {
            return View();
        }

        public IActionResult CompanyInfoSave()
        {
            return View();
        }

        public IActionResult Branch()
        {
            return View();
        }

        public IActionResult DictionaryItemSave()
        {
            return View();
        }

        public IActionResult LockScreen()
        {
            return View();
        }

        public IActionResult Poll()
        {
            return View();
        }

        public IActionResult PortalLogin()
        {
            return View();
        }

        public IActionResult CropPicture()
        {
            return View();
        }
    }
}
