/*
 * Serves the settings pages of an MVC app. Nearly every action renders its view with no model.
 * OpeningStoreSetting is the exception: it reads the "type" query value and uses it to pick which
 * configuration parameters to load through GeneralServices. It then turns the stored codes into
 * display names, either by a customer lookup or a store document-type lookup. Both the codes and
 * the names go into ViewBag, and the loaded config list becomes the view model.
 */
using RalroZo.Dal;
using RalroZo.Models;
using static RalroZo.Models.ViewModels;
using RalroZo.Utils;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Controllers
{
    /// <summary>
    /// Every action except OpeningStoreSetting returns the view named after itself, with no model
    /// and no ViewBag data.
    /// </summary>
    public class SettingController : BaseController
    {
        #region Backup

        public IActionResult Default()
        {
            return View();
        }

        public IActionResult Home()
        {
            return View();
        }

        public IActionResult IntegratedSettings()
        {
            return View();
        }

        public IActionResult Accounting()
        {
            return View();
        }

        public IActionResult BuyAndSale()
        {
            return View();
        }

        public IActionResult Treasury()
        {
            return View();
        }

        public IActionResult Store()
        {
            return View();
        }

        public IActionResult StoreTypeList()
        {
            return View();
        }

        public IActionResult DocumentTypeSave()
        {
            return View();
        }

        public IActionResult AdditionalSetting()
        {
            return View();
        }

        public IActionResult CreationBackup()
        {
            return View();
        }

        public IActionResult CreationBackupCloud()
        {
            return View();
        }

        public IActionResult ShellTreeView()
        {
            return View();
        }

        public IActionResult ReStoreBackup()
        {
            return View();
        }

        public IActionResult RestoreBackupCloud()
        {
            return View();
        }

        public IActionResult ResetFactory()
        {
            return View();
        }

        public IActionResult UserProfile()
        {
            return View();
        }

        public IActionResult RoleList()
        {
            return View();
        }

        public IActionResult RoleSave()
        {
            return View();
        }

        public IActionResult Log()
        {
            return View();
        }

        public IActionResult UserBlock()
        {
            return View();
        }

        public IActionResult LockProfile()
        {
            return View();
        }

        public IActionResult LockDetailList()
        {
            return View();
        }

        public IActionResult BackUpChanges()
        {
            return View();
        }
        public IActionResult BackupUpdate()
        {
            return View();
        }

        public IActionResult FundTypesList()
        {
            return View();
        }

        public IActionResult FundTypesSave()
        {
            return View();
        }

        public IActionResult GuiderManager()
        {
            return View();
        }

        public IActionResult OpeningDocumentList()
        {
            return View();
        }

        public IActionResult OpeningDocumentSave()
        {
            return View();
        }


        /// <summary>
        /// A type of "1" asks for a single parameter. Any other value, including an absent query
        /// value, asks for the pair of adjustment document-type parameters.
        /// </summary>
        public async Task<IActionResult> OpeningStoreSetting()
        {
            List<string> param = new List<string>();
            string type = GetQuery("type");
            if (type == "1")
                param.Add("ThStartDocAnbar");
            else
            {
                param.Add("AnbarSanadMoadelEzafiAnbar");
                param.Add("AnbarSanadMoadelKasrAnbar");
            }

            // All requested parameters come back in one call. The two branches below must mirror
            // the branch above, because each one reads only the parameters it asked for.
            List<ConfigParamModel> config = await GeneralServices.GetConfigArrayAsync(param);

            #region ViewBags
            if (type == "1")
            {
                string customerName = "";
                // The customer lookup runs only when the stored value is non-empty and parses to a
                // positive number. For example, "" or "0" skips it and leaves customerName as "".
                if (config[0].Value.IsNotEmpty() && config[0].Value.ToLong() > 0)
                {
                    // The filter is built from the parsed long rather than the raw string. The
                    // Name of the first match is taken, so no match gives null.
                    customerName = (await GeneralServices.GetCustomerListAsync("WHERE Code=" + config[0].Value.ToLong(), null, 1)).FirstOrDefault()?.Name;
                }

                #region For Dynamic

                // The raw stored value is exposed even when the lookup was skipped, so the view
                // can show the code without a name.
                ViewBag.OpeningStoreCustomer = config[0].Value;
                ViewBag.OpeningStoreCustomerName = customerName;
                #endregion
            }
            else
            {
                // Parameters are found by name rather than by position, so this branch does not
                // depend on the order the config service returns them in.
                string addedType = config.Where(x => x.Param == "AnbarSanadMoadelEzafiAnbar").FirstOrDefault().Value;
                string reducedType = config.Where(x => x.Param == "AnbarSanadMoadelKasrAnbar").FirstOrDefault().Value;
                // The document-type list is limited to the Store state. It is fetched once and
                // reused for both name lookups below.
                List<DocumentTypeModel> documentTypeList = await SaleServices.GetDocumentTypeListAsync(state: EnumManager.DocumentTypeState.Store); ;

                // A code of zero or less, or one that does not parse, skips the lookup.
                // ViewBag.AddedTypeName is then never assigned.
                if (addedType.ToLong() > 0)
                {
                    string addedTypeName = documentTypeList.Where(x => x.Code == addedType.ToLong()).FirstOrDefault()?.Name;
                    #region For Dynamic

                    ViewBag.AddedTypeName = addedTypeName;
                    #endregion
                }

                // Same rule as for the added type. A code with no matching document type gives a
                // null name.
                if (reducedType.ToLong() > 0)
                {
                    string reducedTypeName = documentTypeList.Where(x => x.Code == reducedType.ToLong()).FirstOrDefault()?.Name;
                    #region For Dynamic
                    ViewBag.ReducedTypeName = reducedTypeName;
                    #endregion
                }

                #region For Dynamic

                // The raw codes are always exposed, whether or not a name was found for them.
                ViewBag.AddedTypeCode = addedType;
                ViewBag.ReducedTypeCode = reducedType;
                #endregion
            }




            #endregion
            // Both branches pass the loaded config list as the model, so the view receives either
            // one parameter or two.
            return View(config);
        }
        #endregion
    }
}
