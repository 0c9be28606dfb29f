/*
 * Serves the MVC pages of the general-settings area. List and change pages simply return their
 * view. Save pages either load one record for editing or prepare defaults for a new one. Most save
 * actions read a code from the query string, convert it with ToLong, build a WHERE clause from it,
 * pass that to a GeneralServices method and take the first row returned. GridCustomizeField
 * rebuilds a pipe-separated grid settings string from posted values, saved column choices and the
 * application's XML documentation file. OnlineUsers lists locked documents, but only for logged-in
 * users whose mobile number appears in the AdminSystem setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.AspNetCore.Mvc;
using RalroZo.Dal;
using RalroZo.Models;
using static RalroZo.Models.ViewModels;
using RalroZo.Utils;
using ObvoMex.Utils;
using Utils;

namespace RalroZo.Controllers
{
    /// <summary>
    /// Actions read request values through GetQuery and GetPostParameters and hand a model, or
    /// nothing, to the view of the same name.
    /// </summary>
    public class GeneralController : BaseController
    {
        public IActionResult FinancialYearChange()
        {
            return View();
        }

        public IActionResult FinancialYearList()
        {
            return View();
        }

        /// <summary>
        /// Unlike the other save actions, this edit form takes the record code from the "id" query
        /// key rather than "code".
        /// </summary>
        public async System.Threading.Tasks.Task<IActionResult> FinancialYearSave()
        {
            YearModel result = new YearModel();
            string code = GetQuery("id");

            if (code.IsNotEmpty())
            {
                // The text code is converted to a number before it is concatenated into the WHERE
                // clause, so only a numeric value reaches the filter.
                result = (await GeneralServices.GetYearListAsync("WHERE Code=" + code.ToLong(-1))).FirstOrDefault();
            }
            else
            {
                // A new financial year starts out active on the form.
                result.Active = true;
            }

            return View(result);
        }

        public IActionResult NotificationDetail()
        {
            return View();
        }

        public IActionResult NotificationList()
        {
            return View();
        }

        /// <summary>
        /// Edit form for a notification; a new one starts out active.
        /// </summary>
        public async System.Threading.Tasks.Task<IActionResult> NotificationSave()
        {
            NewsModel result = new NewsModel();
            string code = GetQuery("code");
            if (code.IsNotEmpty())
            {
                result = (await GeneralServices.GetBulletinListAsync(true, $"WHERE Code = {code.ToLong(-1)}", "Code", -1))
                    .FirstOrDefault();
            }
            else
            {
                result.Active = true;
            }

            // The stored picture bytes are exposed as base64 text in FileImage so the view can
            // render them; a null or zero-length picture leaves FileImage untouched.
            if (result.Picture != null && result.Picture.Length > 0)
            {
                result.FileImage = Convert.ToBase64String(result.Picture);
            }

            return View(result);
        }

        public IActionResult ShobeList()
        {
            return View();
        }


        /// <summary>
        /// Branch edit form; a new branch gets an empty model with no defaults.
        /// </summary>
        public async System.Threading.Tasks.Task<IActionResult> ShobeSave()
        {
            BranchModel result = new BranchModel();
            string code = GetQuery("code");
            if (code.IsNotEmpty())
            {
                result = (await GeneralServices.GetBranchListAsync(-1, $"WHERE Code = {code.ToLong(-1)}")).FirstOrDefault();
            }

            return View(result);
        }

        public IActionResult UserList()
        {
            return View();
        }

        public async System.Threading.Tasks.Task<IActionResult> UserSave()
        {
            UserModel result = new UserModel();
            string code = GetQuery("code");
            if (code.IsNotEmpty())
            {
                result = await GeneralServices.GetUserAsync(code.ToLong());
                // The loaded password is blanked so the edit form never receives the stored value.
                result.PassWord = "";
            }
            else
            {
                // For a new user the available roles are loaded into UserRoleList, and the account
                // starts out active.
                List<CheckedModel> roleList = await GeneralServices.GetUserRoleListAsync();
                result.UserRoleList = roleList;
                result.IsActiveUser = true;
            }

            // The IsCloud application setting reaches the view through ViewBag rather than through
            // the model.
            ViewBag.IsCloud = ConfigurationManager.AppSettings.IsCloud;

            return View(result);
        }

        public IActionResult CurrencyRateList()
        {
            return View();
        }

        public async System.Threading.Tasks.Task<IActionResult> CurrencyRateSave()
        {
            CurrencyPriceModel result = new CurrencyPriceModel();
            string code = GetQuery("code");

            if (code.IsNotEmpty())
            {
                result = (await GeneralServices.GetCurrencyRateListAsync("WHERE Code = " + code.ToLong(-1))).FirstOrDefault();
            }

            return View(result);
        }

        public IActionResult CurrencyList()
        {
            return View();
        }

        public async System.Threading.Tasks.Task<IActionResult> CurrencySave()
        {
            string code = GetQuery("code");
            CurrencyModel result = new CurrencyModel();

            if (code.IsNotEmpty())
            {
                result = (await GeneralServices.GetCurrencyListAsync(" WHERE Code = " + code.ToLong(-1))).FirstOrDefault();
            }

            return View(result);
        }

        public IActionResult AccountGrouplist()
        {
            return View();
        }

        /// <summary>
        /// This action tests code &gt; 0 instead of checking for an empty string, so a missing,
        /// zero or negative code yields an empty group model.
        /// </summary>
        public async System.Threading.Tasks.Task<IActionResult> AccountGroupSave()
        {
            long code = GetQuery("code").ToLong();

            CustomerGroupModel result = new CustomerGroupModel();
            if (code > 0)
            {
                result = (await GeneralServices.GetCustomerGroupListAsync("where Code=" + code)).FirstOrDefault();
            }

            return View(result);
        }

        public IActionResult AccountList()
        {
            // The model is one string of the form "fromDate,toDate" for the current financial year
            // taken from the login info; the view has to split it on the comma.
            return View("AccountList", ConstManager.LoginInfo.CurrentYearFromDate + "," +  ConstManager.LoginInfo.CurrentYearToDate);
        }

        public IActionResult AccountSubSystem()
        {
            return View();
        }

        public async System.Threading.Tasks.Task<IActionResult> AccountSave()
        {
            long code = GetQuery("code").ToLong();

            CustomerParamModel customer = new CustomerParamModel();

            // Price list captions are loaded for both new and existing accounts, because the view
            // model always carries them.
            List<PriceHeader> priceListCaption = await GeneralServices.GetCustomerPriceListAsync();
            if (code > 0)
            {
                customer = await GeneralServices.GetCustomerAsync(code);
            }
            else
            {
                // A new account's code comes from GetMaxCodeAsync over the Code column of the
                // TarafH table.
                long maxCode = await GeneralServices.GetMaxCodeAsync("TarafH", "Code","");

                List<string> nameList = new List<string>() { "Person_Group" };
                List<ConfigParamModel> configResult = await GeneralServices.GetConfigArrayAsync(nameList);

                customer.Code = maxCode;

                // The Person_Group config value becomes the default group only when the config
                // call returned at least one entry and its value is non-empty.
                if (configResult.Count > 0 && configResult[0].Value.IsNotEmpty())
                {
                    var moainDto = new MoainDto();
                    moainDto.Code = configResult[0].Value.ToLong();
                    // Code must be set before SetChildAsync runs, and Name is read only after that
                    // call completes.
                    await moainDto.SetChildAsync(null);

                    customer.TafsilGroupCode = configResult[0].Value.ToLong();
                    customer.TafsilGroupName = moainDto.Name;

                }

                if (GetQuery("name").IsNotEmpty())
                    customer.Name = GetQuery("Name");

                // When a shop query value is present, type 4 marks the account as a customer, type
                // 3 as a supplier, and any other value as neither.
                if (GetQuery("shop").IsNotEmpty())
                {
                    long type = GetQuery("type").ToLong();
                    //value="4=مشتریان|3=تامین کنندگان"
                    customer.IsCustomer = type == 4;
                    customer.IsSupplier = type == 3;
                }
            }

            CustomerViewModel result = new CustomerViewModel()
            {
                PriceListCaption = priceListCaption,
                Customer = customer
            };
            return View(result);
        }

        public IActionResult DiscounList()
        {
            return View();
        }

        /// <summary>
        /// The discount form receives only the price list headers as its model.
        /// </summary>
        public async System.Threading.Tasks.Task<IActionResult> DiscountSave()
        {
            List<PriceHeader> priceListCaption = await GeneralServices.GetCustomerPriceListAsync();
            return View(priceListCaption);
        }

        public async System.Threading.Tasks.Task<IActionResult> PriceList()
        {
            List<PriceHeader> result = await GeneralServices.GetCustomerPriceListAsync();
            return View(result);
        }

        public IActionResult PriceCopyList()
        {
            return View();
        }

        public async System.Threading.Tasks.Task<IActionResult> PriceListEdit()
        {
            List<PriceHeader> result = await GeneralServices.GetCustomerPriceListAsync();
            return View(result);
        }

        public IActionResult RecoverDeletedDocument()
        {
            return View();
        }

        /// <summary>
        /// Builds the column chooser for a grid. The query string supplies the model type name, the
        /// columns already removed and the grid id. The posted string supplies the page, the
        /// columns with their captions and the default columns with their captions. The action
        /// returns the posted string with captions filled in, plus removedColumns, checkedColumns
        /// and defaultCheckedColumns.
        /// </summary>
        public async System.Threading.Tasks.Task<IActionResult> GridCustomizeField()
        {
            var modelName = GetQuery("model");
            var removedColumns = GetQuery("removed");
            var gridName = GetQuery("gridId");
            var model = Type.GetType(modelName);

            // The posted text is a set of key=value segments separated by '|'; index 1 holds the
            // page address, 2 and 3 the default columns and their captions, 7 and 8 the columns
            // and their captions.
            var param = GetPostParameters().Split('|');
            var pageAddress = param[1].Split('=')[1];

            var columns = param[7].Split('=')[1].Split(',').ToList();
            var captions = param[8].Split('=')[1].Split(',').ToList();

            // Saved column settings for this page and grid; when the list is empty, no saved
            // choice exists yet.
            List<GridViewDetailModel> gridViewDetails = await GeneralServices.GetGridColumnListAsync(pageAddress, gridName);

            var defaultColumns = param[2].Split('=')[1].Split(',').ToList();
            var defaultCaptions = param[3].Split('=')[1].Split(',').ToList();

            var checkedColumns = string.Empty;
            var defaultCheckedColumns = string.Empty;

            // Property descriptions are read from the XML documentation file named after the entry
            // assembly in the application base directory.
            var webApplicationName = Assembly.GetEntryAssembly()?.GetName().Name;
            var xmlFile = $"{webApplicationName}.xml";
            var xmlPath = Path.Combine(AppContext.BaseDirectory, xmlFile);
            var xmlDocs = XDocument.Load(xmlPath);
            var elements = xmlDocs.Document.Root.DescendantNodes().OfType<XElement>();

            for (var i = 0; i < columns.Count; i++)
            {
                var item = columns[i];
                // The saved-column match ignores case.
                bool existColumnView = gridViewDetails.Count > 0 && gridViewDetails.Any(x =>
                        x.ColumnName.ToLower() == item.ToLower());

                // The default caption is found by the column's name in defaultColumns, not by its
                // position.
                var defaultIndex = defaultColumns.IndexOf(item);
                var defaultCaption = (defaultIndex != -1 && defaultIndex < defaultCaptions.Count)
                    ? defaultCaptions[defaultIndex]
                    : string.Empty;

                var caption = i < captions.Count ? captions[i] : string.Empty;
                var summary = string.Empty;
                // Empty names are skipped after these lookups, so they add nothing to the caption
                // or checked lists.
                if (item.IsEmpty())
                {
                    continue;
                }

                // Internal grid helper columns are always added to the removed list.
                if (string.Equals(item, "__rc", StringComparison.CurrentCultureIgnoreCase) ||
                    string.Equals(item, "__rowno_", StringComparison.CurrentCultureIgnoreCase) ||
                    string.Equals(item, "__uid", StringComparison.CurrentCultureIgnoreCase) ||
                    string.Equals(item, "_status", StringComparison.CurrentCultureIgnoreCase) ||
                    string.Equals(item, "fileimage", StringComparison.CurrentCultureIgnoreCase) ||
                    string.Equals(item, "rowkey", StringComparison.CurrentCultureIgnoreCase))
                {
                    removedColumns += (removedColumns.IsNotEmpty() ? "," : "") + item;
                }
                else
                {
                    if (model != null)
                    {
                        var property = model.GetProperty(item);

                        if (property != null)
                        {
                            // Properties of class type other than string, byte arrays and DateTime
                            // or nullable DateTime are removed from the chooser; a name with no
                            // matching property is removed too.
                            if (property.PropertyType != typeof(string) &&
                                (property.PropertyType.IsClass || property.PropertyType == typeof(byte[]) ||
                                 property.PropertyType == typeof(DateTime) ||
                                 property.PropertyType == typeof(DateTime?)))
                            {
                                removedColumns += (removedColumns.IsNotEmpty() ? "," : "") + item;
                            }
                            else
                            {
                                // The documentation member name is built as the declaring type's
                                // full name plus "." plus the column name, with '+' turned into
                                // '.' so nested types match; it is compared with EndsWith.
                                var declaringType = (property.DeclaringType != null)
                                    ? property.DeclaringType.FullName.ToStringEmpty()
                                    : "";

                                if (declaringType.IsNotEmpty())
                                {
                                    declaringType += "." + item;
                                    // For inner class Name
                                    declaringType = declaringType.Replace("+", ".");

                                    var member = elements.FirstOrDefault(x =>
                                        x.Attribute("name").IsNotEmpty() && x.Attribute("name").Value.EndsWith(declaringType));

                                    // Only the text before the first colon is kept, e.g. "Customer
                                    // name: shown in list" becomes "Customer name".
                                    if (member != null)
                                        summary = member.Value.Replace("\n", "").Trim().Split(':')[0];
                                }
                            }
                        }
                        else
                        {
                            removedColumns += (removedColumns.IsNotEmpty() ? "," : "") + item;
                        }
                    }
                }

                // With no caption, the fallback order is: the default caption if it differs from
                // the column name, then the XML summary, then the column name itself. The result
                // is appended to the end of captions.
                if (caption.IsEmpty())
                {
                    summary = (defaultCaption.IsNotEmpty() && defaultCaption != item)
                        ? defaultCaption
                        : summary.IsNotEmpty()
                            ? summary
                            : item;

                    captions.Add(summary);

                    //existColumnView is checked before 
                    if (existColumnView)
                        checkedColumns += (checkedColumns.IsNotEmpty() ? "," : "") + "1";
                    else
                        checkedColumns += (checkedColumns.IsNotEmpty() ? "," : "") + "0";
                }
                else
                {
                    // A captioned column is unchecked only when saved settings exist and do not
                    // include it; with no saved settings it is checked.
                    if (gridViewDetails.Count > 0 && existColumnView.Not())
                        checkedColumns += (checkedColumns.IsNotEmpty() ? "," : "") + "0";
                    else
                        checkedColumns += (checkedColumns.IsNotEmpty() ? "," : "") + "1";
                }
            }


            // Each default column lacking a caption borrows it from captions at that column's
            // position in columns and is marked "0"; captioned defaults are marked "1".
            for (var i = 0; i < defaultColumns.Count; i++)
            {
                var defaultItem = defaultColumns[i];
                var defaultCaption = i < defaultCaptions.Count ? defaultCaptions[i] : string.Empty;

                if (defaultCaption.IsEmpty())
                {
                    defaultCaption = captions[columns.IndexOf(defaultItem)];
                    defaultCaptions.Add(defaultCaption);

                    defaultCheckedColumns += (defaultCheckedColumns.IsNotEmpty() ? "," : "") + "0";
                }
                else
                    defaultCheckedColumns += (defaultCheckedColumns.IsNotEmpty() ? "," : "") + "1";
            }

            // The post string is read again so the rebuilt caption lists can replace the original
            // segment text in place.
            var parameters = GetPostParameters();

            var oldCaptions = parameters.Split('|')[8].Split('=')[1];
            var captionIndex = parameters.IndexOf("|captions=") + "|captions=".Length;
            // The old captions text is cut out right after the first "|captions=" and the joined
            // list is inserted there.
            parameters = parameters.Remove(captionIndex, oldCaptions.Length)
                .Insert(captionIndex, captions.Join(","));

            var oldDefaultCaptions = parameters.Split('|')[3].Split('=')[1];
            // This index is taken from the already modified string, because the captions
            // replacement can shift later positions.
            var DefaultCaptionIndex = parameters.IndexOf("|defaultColumnsCaptions=") +
                                      "|defaultColumnsCaptions=".Length;
            parameters = parameters.Remove(DefaultCaptionIndex, oldDefaultCaptions.Length)
                .Insert(DefaultCaptionIndex, defaultCaptions.Join(","));

            // The three computed lists are appended as new segments in this fixed order.
            parameters += "|removedColumns=" + removedColumns;
            parameters += "|checkedColumns=" + checkedColumns;
            parameters += "|defaultCheckedColumns=" + defaultCheckedColumns;

            return View("GridCustomizeField", parameters);
        }

        public IActionResult ValueAddedSave()
        {
            return View();
        }

         public IActionResult ValueAddedSaveNew()
        {
            return View();
        }

        /// <summary>
        /// Runs without the usual authorization attribute check. It returns an empty list unless
        /// AdminSystem is set and, split on commas, contains the logged-in user's mobile number.
        /// </summary>
        [NoAuthorized]
        public IActionResult OnlineUsers()
        {
            string serverIndex = GetQuery("serverindex");

            // The serverindex query value is passed to the view unchanged.
            ViewBag.ServerIndex = serverIndex;

            List<DocumentLockModel> onlineUsers = new List<DocumentLockModel>();
            if (ConfigurationManager.AppSettings.AdminSystem.IsNotEmpty())
            {
                if (ConfigurationManager.AppSettings.AdminSystem.Split(",").Contains(ConstManager.LoginInfo?.MobileNo))
                {
                    onlineUsers = StaticManager.DocumentManager.GetAllLockedDocument();
                }
            }

            return View(onlineUsers);
        }
    }
}
