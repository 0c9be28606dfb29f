/*
 * Builds the application's navigation menu in two stages. CreateBpmsMenuAsync assembles a flat
 * list of MenuModel entries that form a tree through ID and ParentID. CreateValtelixMenu turns
 * that list into HTML list markup for a desktop or a mobile layout. Rendering runs top-down: main
 * entries become top-level items, CreateValtelixSubMenus expands headers and expandable groups,
 * and GetRowMenu emits each clickable row with inline JavaScript that opens the target page in a
 * tab or a modal. The sale, purchase and return sections come from document types fetched once at
 * the start, so their shape depends on that data. HasAccess is a separate check that matches a
 * permission key against a list of task keys without regard to case.
 */
using static RalroZo.Utils.EnumManager;
using RalroZo.Dal;
using RalroZo.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Utils;
namespace RalroZo.Utils
{
    /// <summary>
    /// Every member is static and the class keeps no fields. The only data shared between the
    /// methods is the menu list the caller passes down, and GetRowMenu writes back into the Href of
    /// the entries it renders.
    /// </summary>
    public class MenuBar
    {
        /// <summary>
        /// ایجاد منو ی گیاس پلاس
        /// </summary>
        /// <param name="menusAll"> منوی می باشد  image حاوی نام,ایکون و </param>
        /// <returns></returns>
        public static string CreateValtelixMenu(List<MenuModel> menusAll, bool isMobile = false)
        {
            // Only entries flagged IsMain become top-level items. The full list is still handed to
            // every sub-menu call, so descendants at any depth can be found by ParentID. An empty
            // list, or one with no main entries, yields an empty string.
            var sb = new StringBuilder();
            // i is a 1-based position counter. With three main entries the desktop divs get ids 1,
            // 2 and 3 and call openSubMenu(1), openSubMenu(2) and openSubMenu(3). It is also
            // incremented in the mobile branch, but only the desktop markup reads it.
            var i = 1;
            // Where keeps the source order, so top-level items appear in the order they were
            // added, not sorted by ID. With the list from CreateBpmsMenuAsync that order is 10,
            // 30, 20, 60, 40, 50, 52.
            var menus = menusAll.Where(m => m.IsMain).ToList();
            if (menus.Count > 0)
            {
                // Each main entry produces exactly one li, whose sub-menu markup is nested inside
                // it.
                foreach (var m in menus)
                {
                    // The mobile markup follows Bootstrap's dropdown convention: the anchor
                    // carries data-toggle='dropdown', and the sub-menu rendered with isMobile true
                    // opens with a matching dropdown-menu ul.
                    if (isMobile)
                    {
                        // The caret span is placed before the caption. The caption is concatenated
                        // into the HTML as it stands, with no encoding.
                        sb.Append("<li class='dropdown'><a href='#' class='dropdown-toggle' data-toggle='dropdown' role='button' aria-haspopup='true' aria-expanded='false'><span class='caret' style='margin-left: 12px;'></span>" + m.Caption + "</a>");
                        // A fresh StringBuilder is required here. CreateValtelixSubMenus appends
                        // into the builder it receives and returns that builder's whole content,
                        // so passing the outer sb would return everything already written and
                        // append it a second time.
                        sb.Append(CreateValtelixSubMenus(menusAll, m.ID, new StringBuilder(), isMobile));
                        sb.Append("</li>");
                    }
                    else
                    {
                        // These opening tags are left open on purpose. The sub-menu is appended
                        // inside the desc div next, and only then are the icon, the title and the
                        // closing tags added, so the order of these three appends decides the
                        // nesting.
                        sb.Append("<li >" +
                            "<div id='" + i.ToString() + "'  class='menu-div animate'  onclick='openSubMenu(" + i.ToString() + ")'>" +
                            "<div class='desc animate effectOutMenu'>");
                        // As in the mobile branch, the new builder keeps the returned string
                        // limited to this entry's own sub-menu.
                        sb.Append(CreateValtelixSubMenus(menusAll, m.ID, new StringBuilder(), isMobile));
                        // The icon file name comes from IconId, not from ID: main entry 10 with
                        // IconId 10 loads img/pages/menu/10.svg. The caption fills slot {1}. A
                        // 64px-wide, 1px-high div follows every desktop item inside its li.
                        sb.Append(String.Format("</div><img src='img/pages/menu/{0}.svg' class='svg icon' style='fill:#fff;'/>" +
                            "<span class='title'>{1} </span></div>" + "<div style='width:64px;padding: 0;height:1px;display:block; '></div>", m.IconId, m.Caption));
                        sb.Append("</li>");
                    }
                    i++;
                }
            }

            // The builder holds the li elements back to back, with no wrapping ul, so the caller
            // must supply the surrounding list element.
            return sb.ToString();
        }
        /// <summary>
        /// ایجاد منوها ی زیر مجموعه
        /// </summary>
        /// <param name="menusAll"></param>
        /// <param name="id"></param>
        /// <param name="sb"></param>
        /// <returns></returns>
        private static string CreateValtelixSubMenus(List<MenuModel> menusAll, long id, StringBuilder sb, bool isMobile)
        {
            // Writes the children of entry id into sb as one ul and returns sb's full content. A
            // caller that uses the return value must pass an empty builder. The desktop header
            // recursion passes its own builder instead and ignores the result. Mobile lists use
            // the dropdown-menu class and desktop lists use sub-menu filter-menu-search.
            if (isMobile)
                sb.Append("<ul class='dropdown-menu'>");
            else
                sb.Append("<ul class='sub-menu filter-menu-search'>");
            //لیست زیر منوها را در اینجا به دست می اوریم

            var menus = menusAll.Where(m => m.ParentID == id).ToList();
            // On mobile the direct children are replaced by the entries one level below them, so
            // intermediate levels are skipped and their items appear in one flat dropdown. For
            // main entry 10 the direct children are headers 11, 12 and 13. The mobile list becomes
            // 111 to 114, 121 to 123 and 131 to 135, in list order.
            if (isMobile)
            {
                // ToList runs the whole query before menus is reassigned. The lambda therefore
                // still reads the list of direct children, not the grandchildren it is producing.
                menus = menusAll.Where(x => menus.Select(m => m.ID).Contains(x.ParentID)).ToList();
            }
            // Each entry takes one of three paths: a header, an expandable group, or a plain
            // clickable row.
            foreach (MenuModel item in menus)
            {
                // Headers draw a labelled nested level on desktop and nothing on mobile. After the
                // mobile substitution above, a header only reaches this point if it sits two
                // levels below the current id.
                if (item.IsHeader)
                {
                    // The desktop header renders as an li with a label caption, followed by its
                    // own nested ul of children.
                    if (!isMobile)
                    {
                        sb.Append("<li class='level1-menu' data-container='body' data-placement='left' data-html='true'><label class='title-submenu-l1'>" + item.Caption + "</label>");
                        // The recursive call appends the nested ul straight into this builder, so
                        // it lands inside the open li. Its return value is dropped because it
                        // repeats everything already in sb, including the markup written before
                        // the call.
                        CreateValtelixSubMenus(menusAll, item.ID, sb, isMobile);
                        sb.Append("</li>");
                    }

                }
                else
                {
                    // Expandable entries stand for a group whose children render in a collapsed
                    // inner list. In CreateBpmsMenuAsync only document-type groups with more than
                    // one type get IsExpand; for example, 221 with children 2211 and 2212.
                    if (item.IsExpand)
                    {
                        // Children are read from the full list, not from menus. On mobile they are
                        // therefore found even though menus was replaced by the deeper level.
                        List<MenuModel> menusChild = menusAll.Where(x => x.ParentID == item.ID).ToList();
                        // On desktop the group gets a row of its own with its icon, caption and
                        // expand.svg indicator. That row carries no onclick, so the group's Href
                        // and GhId play no part in it.
                        if (!isMobile)
                        {
                            // Slot {0} takes the group's IconId and slot {1} takes its caption.
                            // The outer li opened here stays open until after the children.
                            sb.Append(String.Format("<li>" +
                              "<div class='div-expand'>" +
                              "<img src='img/pages/menu/{0}.svg' class='svg icon-submenu' />{1}<img class='ico-expand' src='img/pages/menu/expand.svg'>" +
                              "</div>", item.IconId, item.Caption));

                            // The children's list starts hidden with display:none and shares the
                            // search class of the other sub-menus.
                            sb.Append("<ul class='sub-menu filter-menu-search' style='display:none;'>");
                        }

                        // Children render in list order. A group with no children still produces
                        // its row and an empty hidden ul on desktop.
                        foreach (var menuChild in menusChild)
                        {
                            // isChildExpand is the inverse of isMobile. Desktop child rows
                            // therefore drop their own icon and get extra right padding, while
                            // mobile rows render normally.
                            sb.Append(GetRowMenu(isMobile, menuChild, !isMobile));
                        }
                        // These closing tags match the ul and li opened only on desktop. On mobile
                        // the group's children are emitted straight into the dropdown with no
                        // wrapper.
                        if (!isMobile)
                        {
                            sb.Append("</ul>");
                            sb.Append("</li>");
                        }
                    }
                    else
                        sb.Append(GetRowMenu(isMobile, item));
                }
            }


            // Closes the ul opened at the start in both modes, so an id with no children still
            // yields an empty ul pair.
            sb.Append("</ul>");
            return sb.ToString();
        }

        /// <summary>
        /// ایجاد ردیف منو
        /// </summary>
        /// <param name="isMobile"></param>
        /// <param name="item"></param>
        /// <param name="isChildExpand"> در صورتی که داشته زیرمنو شدید ایکون در اصلی باشد پر ایکون دیگر نمایش داده نشود </param>
        /// <returns></returns>
        private static string GetRowMenu(bool isMobile, MenuModel item, bool isChildExpand = false)
        {
            // Builds one clickable row. href is a JavaScript statement placed in an onclick
            // attribute, not a URL. The steps are: optionally extend the entry's Href with a ghid
            // query parameter, build the call that opens the page, then wrap that call in either a
            // mobile anchor or a desktop row with an optional add button.
            string href;
            // Only entries with a GhId get the ghid parameter. The entries without one in the
            // built list are the main entries and the headers, which never reach this method.
            if (item.GhId.IsNotEmpty())
            {
                // ghid starts as the entry's GhId and may be extended with the document type code.
                string ghid = item.GhId;
                // The test runs on a lowercased copy of Href, so sanadType and sanadtype both
                // match, and the extracted code is lowercase.
                if (item.Href.ToLower().Contains("sanadtype"))
                {
                    // The lazy group stops at the first '&'. For
                    // "Sale/FactorList?sanadtype=7&systemcode=..." with GhId "N_Web_Forosh", ghid
                    // becomes "N_Web_Forosh_7". If sanadtype is the last parameter there is no
                    // trailing '&', the match fails, Groups[1].Value is empty, and ghid stays
                    // unchanged.
                    string sanadtype = Regex.Match(item.Href.ToLower(), @"sanadtype=(.*?)&").Groups[1].Value;
                    if (sanadtype.IsNotEmpty())
                        ghid = ghid + "_" + sanadtype;
                }
                // The separator depends on whether Href already has a query.
                // "Accounting/InvoiceList?type=2" becomes
                // "Accounting/InvoiceList?type=2&ghid=N_Web_SanadFirstHs", while
                // "Accounting/HeadingsList" becomes "Accounting/HeadingsList?ghid=N_Web_sarfasl".
                // The change is made on the model itself, so it persists in the caller's list and
                // applies again each time that entry is rendered.
                item.Href += (item.Href.Contains("?") ? "&" : "?") + "ghid=" + ghid;
            }
            // The icon path is built from IconId and passed to the open call. The same path is
            // stored through addToCookieLastForm.
            var icon = "img/pages/menu/" + item.IconId + ".svg";
            // Tab entries call openInTab(href, caption, icon, closeFlag), and modal entries call
            // openInModal(icon, href, caption, width, height, closeFlag). Either call is followed
            // by addToCookieLastForm, with '0' for a tab and '1' for a modal. Single quotes are
            // removed from the caption because every argument sits inside a single-quoted JS
            // literal. bool.ToString() gives "True"; ToLower turns it into the JS literal true. An
            // empty Href leaves href empty, so the row's onclick does nothing.
            if (item.OpenInTabPage)
                href = item.Href.IsNotEmpty() ? "openInTab('" + item.Href + "','" + item.Caption.Replace("'", "") + "','" + icon + "'," + item.CloseAfterLoading.ToString().ToLower() + "); addToCookieLastForm('" + item.Href + "','" + item.Caption.Replace("'", "") + "','" + icon + "','0');" : "";
            else
                href = item.Href.IsNotEmpty() ? "openInModal('" + icon + "','" + item.Href + "','" + item.Caption.Replace("'", "") + "','" + item.Width + "','" + item.Height + "'," + (item.CloseAfterLoading ? "true" : "false") + ");addToCookieLastForm('" + item.Href + "','" + item.Caption.Replace("'", "") + "','" + icon + "','1');" : "";
            // The mobile row first collapses '#menu-toggle-nav' through jQuery's collapse call,
            // then runs the open script. The onclick value is double-quoted so the single-quoted
            // JS arguments fit inside it. Mobile rows get no icon and no add button.
            if (isMobile)
                return "<li><a href='#' onclick=\"$('#menu-toggle-nav').collapse('hide');" + href + "\" style='font-size: 12px;margin-right: 15px;'>" + item.Caption + "</a></li>";
            else
            {
                //ایجاد دکمه افزودن براي زیر منو
                string addAccount = string.Empty;
                // The add button is built only when AddButton exists and IsActive is true.
                // Otherwise addAccount stays empty and the row has no add icon.
                if (item.AddButton != null && item.AddButton.IsActive)
                {
                    // The add button uses its own IconId for the icon it passes to the open call.
                    // The visible button image is always add.svg.
                    string addAccountIcon = "img/pages/menu/" + item.AddButton.IconId + ".svg";
                    // This builds the same openInTab/openInModal plus addToCookieLastForm script
                    // as the row does, using the button's Href, Caption, Width and Height. The
                    // close flag is taken from the parent item's CloseAfterLoading, not from the
                    // button.
                    if (item.AddButton.OpenInTabPage)
                        addAccount = item.AddButton.Href.IsNotEmpty() ? "openInTab('" + item.AddButton.Href + "','" + item.AddButton.Caption.Replace("'", "") + "','" + addAccountIcon + "'," + item.CloseAfterLoading.ToString().ToLower() + "); addToCookieLastForm('" + item.AddButton.Href + "','" + item.AddButton.Caption.Replace("'", "") + "','" + addAccountIcon + "','0');" : "";
                    else
                        addAccount = item.AddButton.Href.IsNotEmpty() ? "openInModal('" + addAccountIcon + "','" + item.AddButton.Href + "','" + item.AddButton.Caption.Replace("'", "") + "','" + item.AddButton.Width + "','" + item.AddButton.Height + "'," + (item.CloseAfterLoading ? "true" : "false") + ");addToCookieLastForm('" + item.AddButton.Href + "','" + item.AddButton.Caption.Replace("'", "") + "','" + addAccountIcon + "','1');" : "";
                }
                // Format slots are {0} caption, {1} row script, {2} IconId and {3} add script.
                // When addAccount is empty the fallback text is the literal "{3}", which Format
                // fills with that empty string, so nothing is emitted. When it is non-empty it
                // becomes the add div's onclick. With isChildExpand true the icon is left out and
                // the caption span gets 42px of right padding instead.
                return string.Format("<li class='level2-menu' data-container='body' data-placement='left' data-html='true' >" +
                                    "<div class='div-submenu'>" +
                                    "<a onclick=\"{1}\"  >" +
                                    (isChildExpand == false ? "<img src='img/pages/menu/{2}.svg' class='svg icon-submenu' />" : "") +
                                    "<span class='title-submenu-l2' style='" + (isChildExpand ? "padding-right: 42px;" : "") + "'>{0}</span>" +
                                    "</a>" +
                                    (addAccount != string.Empty ? "<div class='add-icon-submenu' style='border:0' onclick=\"{3}\" ><div style='width:30px;height: 30px;'><img src='img/pages/menu/add.svg' class='add-bottun-menu'></div></div>" :
                                    "{3}") +
                                    "</div></li>", item.Caption, href, item.IconId, addAccount);
            }
        }

        /// <summary>
        /// بررسی دسترسی کاربر
        /// </summary>
        /// <param name="systemTasks"></param>
        /// <param name="gid"></param>
        /// <returns></returns>
        public static bool HasAccess(List<string> systemTasks, string gid)
        {
            // An empty gid grants access, which covers entries without a GhId. Otherwise both
            // sides are lowercased before comparing, so "N_Web_Sarfasl" matches a task
            // "n_web_sarfasl". With no match, including an empty task list, the result is false.
            if (gid.IsEmpty())
                return true;

            // Each task string is lowercased per comparison, and Any stops at the first match.
            return systemTasks.Any(x => x.ToLower() == gid.ToLower());
        }

        /// <summary>
        /// ایجاد لیست منوهای برنامه
        /// </summary>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task<List<MenuModel>> CreateBpmsMenuAsync()
        {
            // Builds the whole menu list. Main entries have IsMain and ParentID 1000, headers have
            // IsHeader and point to a main entry, and clickable leaves point to a header.
            // Rendering keeps list order, so the order of the Add calls is the display order. GhId
            // on a leaf is the key HasAccess compares and the ghid added to its URL.
            // PermissionAction lists per-action keys that the rendering methods in this class
            // never read.
            var sbMenu = new List<MenuModel>();
            // A single call fetches the document types. Every sale, purchase and return section
            // below filters this one list in memory by ParentCode.
            List<DocumentTypeModel> sanadType = await SaleServices.GetDocumentTypeListAsync(DocumentTypeState.Sale, "", "Code", -1);


            // IsMain makes this a top-level item in CreateValtelixMenu. Every main entry uses
            // ParentID 1000, and no entry in this list has ID 1000, so main entries are never
            // picked up as someone's children.
            sbMenu.Add(new MenuModel()
            {
                ID = 10,
                Caption = TextManager.GetInstance().Accounting,
                IsMain = true,
                IconId = 10,
                ParentID = 1000,
            });

            // A header has no Href, GhId or IconId. On desktop it renders as a labelled level
            // listing the entries whose ParentID is 11. On mobile it is skipped and its children
            // are shown directly.
            sbMenu.Add(new MenuModel()
            {
                ID = 11,
                Caption = TextManager.GetInstance().InformationBase,
                ParentID = 10,
                IsHeader = true,
            });


            // A typical leaf. OpenInTabPage makes its row call openInTab. GhId "N_Web_sarfasl" is
            // appended to the Href as ghid. Each PermissionAction id is the GhId plus an action
            // suffix.
            sbMenu.Add(new MenuModel()
            {
                ID = 111,
                Caption = TextManager.GetInstance().DefinHeading,
                IconId = 111,
                ParentID = 11,
                OpenInTabPage = true,
                GhId = "N_Web_sarfasl",
                Href = "Accounting/HeadingsList",
                PermissionAction = new PermissionAction[] {
                    new PermissionAction(){Id="N_Web_sarfasl_Add",Name=TextManager.GetInstance().New},
                    new PermissionAction(){Id="N_Web_sarfasl_Edit",Name=TextManager.GetInstance().Edit},
                    new PermissionAction(){Id="N_Web_sarfasl_Delete",Name=TextManager.GetInstance().Delete}
                }
            });

            // A leaf under header 11 with a tab page and New, Edit and Delete action keys built
            // from its GhId.
            sbMenu.Add(new MenuModel()
            {
                ID = 112,
                Caption =TextManager.GetInstance().DefinTafsils,
                IconId = 112,
                ParentID = 11,
                OpenInTabPage = true,
                GhId = "N_Web_tafsil",
                Href = "Accounting/TafsilGroupList",
                PermissionAction = new PermissionAction[] {
                                        new PermissionAction(){Id="N_Web_tafsil_Add",Name=TextManager.GetInstance().New},
                                        new PermissionAction(){Id="N_Web_tafsil_Edit",Name=TextManager.GetInstance().Edit},
                                        new PermissionAction(){Id="N_Web_tafsil_Delete",Name=TextManager.GetInstance().Delete}
                }
            });

            // A leaf under header 11. Its Href has no query, so rendering appends
            // "?ghid=N_Web_summery_hesab".
            sbMenu.Add(new MenuModel()
            {
                ID = 113,
                Caption = TextManager.GetInstance().DescripAccountingStandard,
                IconId = 113,
                ParentID = 11,
                OpenInTabPage = true,
                GhId = "N_Web_summery_hesab",
                Href = "Accounting/StandardDescriptionList",
                PermissionAction = new PermissionAction[] {
                    new PermissionAction(){Id="N_Web_summery_hesab_Add",Name=TextManager.GetInstance().New},
                    new PermissionAction(){Id="N_Web_summery_hesab_Edit",Name=TextManager.GetInstance().Edit},
                    new PermissionAction(){Id="N_Web_summery_hesab_Delete",Name=TextManager.GetInstance().Delete}
                }
            });
            // IconId 113 is the same as the previous entry's, so both rows load 113.svg. It has no
            // PermissionAction and no AddButton, so the desktop row's add slot stays empty.
            sbMenu.Add(new MenuModel()
            {
                ID = 114,
                Caption = TextManager.GetInstance().CurrencyExchange,
                IconId = 113,
                ParentID = 11,
                OpenInTabPage = true,
                GhId = "N_Web_TasiArz",
                Href = "Accounting/CurrencyConquest"
            });
            // The second header under main entry 10. Added after 111 to 114, it renders as the
            // second labelled level.
            sbMenu.Add(new MenuModel()
            {
                ID = 12,
                Caption = TextManager.GetInstance().Operation,
                ParentID = 10,
                IsHeader = true,
            });
            //-----------------------------------
            sbMenu.Add(new MenuModel()
            {
                ID = 121,
                Caption = TextManager.GetInstance().AccountingOpeningManualDocument,
                IconId = 121,
                ParentID = 12,
                GhId = "N_Web_SanadFirstHs",
                OpenInTabPage = true,
                Href = "Accounting/InvoiceList?type=2",
                AddButton = new AddButtonMenuModel()
                {
                    IconId = 121,
                    Caption = TextManager.GetInstance().IssuanceAccountingOpeningDocument,
                    GhId = "N_Web_SanadFirstHs",
                    Href = "Accounting/InvoiceSave?type=start",
                    OpenInTabPage = true
                },
                PermissionAction = new PermissionAction[] {
                    new PermissionAction(){Id="N_Web_SanadFirstHs_Temporaryregistration",Name=TextManager.GetInstance().TemporaryRegister},
                    new PermissionAction(){Id="N_Web_SanadFirstHs_NewDocument",Name=TextManager.GetInstance().NewDocument},
                    new PermissionAction(){Id="N_Web_SanadFirstHs_RegisterNote",Name=TextManager.GetInstance().RegisterNote},
                }
            });
            // AddButton adds a desktop add icon that opens Accounting/InvoiceSave in a tab. Only
            // the row's Href gets the ghid parameter; the button's Href is used unchanged.
            sbMenu.Add(new MenuModel()
            {
                ID = 122,
                Caption = TextManager.GetInstance().AccountingDocuments,
                IconId = 122,
                ParentID = 12,
                OpenInTabPage = true,
                GhId = "N_Web_Sanad_Hesab",
                Href = "Accounting/InvoiceList",
                AddButton = new AddButtonMenuModel()
                {
                    IconId = 122,
                    Caption = TextManager.GetInstance().IssuanceAccountingDocument,
                    GhId = "N_Web_Sanad_Hesab",
                    Href = "Accounting/InvoiceSave",
                    OpenInTabPage = true,
                },

                PermissionAction = new PermissionAction[] {
                    new PermissionAction(){Id="N_Web_Sanad_Hesab_Temporaryregistration",Name=TextManager.GetInstance().PrintDocument},
                    new PermissionAction(){Id="N_Web_Sanad_Hesab_NewDocument",Name=TextManager.GetInstance().New},
                }
            });

            // Reuses IconId 122, so this row shows the same icon as the accounting documents
            // entry.
            sbMenu.Add(new MenuModel()
            {
                ID = 123,
                Caption = TextManager.GetInstance().BankConflict,
                IconId = 122,
                ParentID = 12,
                OpenInTabPage = true,
                GhId = "N_Web_Confilect_hesabbank",
                Href = "Accounting/ConflictBankList",
                PermissionAction = new PermissionAction[]
                {
                    new PermissionAction(){Id="N_Web_Confilect_hesabbank_ManualEntry",Name=TextManager.GetInstance().ManualLogin},
                    new PermissionAction(){Id="N_Web_Confilect_hesabbank_Bank",Name=TextManager.GetInstance().Bank},
                    new PermissionAction(){Id="N_Web_Confilect_hesabbank_FixConflicts",Name=TextManager.GetInstance().ResolveConflict}
                }
            });

            // The third header under main entry 10, holding entries 131 to 135.
            sbMenu.Add(new MenuModel()
            {
                ID = 13,
                Caption = TextManager.GetInstance().Management,
                ParentID = 10,
                IsHeader = true
            });

            //-----------------------
            sbMenu.Add(new MenuModel()
            {
                ID = 131,
                Caption = TextManager.GetInstance().ManageAccountingDocuments,
                IconId = 131,
                ParentID = 13,
                OpenInTabPage = true,
                GhId = "N_Web_sanad_ManageHs",
                Href = "Accounting/InvoiceManager",
                PermissionAction = new PermissionAction[] {
                    new PermissionAction(){Id="N_Web_sanad_ManageHs_BecomeTemporary",Name=TextManager.GetInstance().ConvertToTemporary},
                    new PermissionAction(){Id="N_Web_sanad_ManageHs_BecomeDefinitive",Name=TextManager.GetInstance().ConvertToDefinitive},
                    new PermissionAction(){Id="N_Web_sanad_ManageHs_ConvertNotes",Name=TextManager.GetInstance().ConvertToNote},
                    new PermissionAction(){Id="N_Web_sanad_ManageHs_FinalConversion",Name=TextManager.GetInstance().ConvertToUltimate},
                }
            });

            // A leaf under header 13 whose action keys use its GhId as a prefix.
            sbMenu.Add(new MenuModel()
            {
                ID = 132,
                Caption = TextManager.GetInstance().CombinedReviewAccounting,
                IconId = 132,
                ParentID = 13,
                OpenInTabPage = true,
                GhId = "N_Web_morror_Nh",
                Href = "Accounting/ReportHybridBrowsing",
                PermissionAction = new PermissionAction[] {
                    new PermissionAction(){Id="N_Web_morror_Nh_TransactionView",Name=TextManager.GetInstance().DisplayTurnovers},
                    new PermissionAction(){Id="N_Web_morror_Nh_ArticlesList",Name=TextManager.GetInstance().ArticlesList},
                    new PermissionAction(){Id="N_Web_morror_Nh_Report",Name=TextManager.GetInstance().Report},
                }
            });

            // A leaf under header 13. Its Href has no query, so rendering appends
            // "?ghid=N_Web_morror_hs".
            sbMenu.Add(new MenuModel()
            {
                ID = 133,
                Caption = TextManager.GetInstance().ReviewAccoutingStepByStep,
                IconId = 133,
                ParentID = 13,
                OpenInTabPage = true,
                GhId = "N_Web_morror_hs",
                Href = "Accounting/ReportSteppingBrowsing",
                PermissionAction = new PermissionAction[] {
                    new PermissionAction(){Id="N_Web_morror_hs_Report",Name=TextManager.GetInstance().Print},
                    new PermissionAction(){Id="N_Web_morror_Nh_ArticlesList",Name=TextManager.GetInstance().ArticlesList},
                    new PermissionAction(){Id="N_Web_morror_Nh_Report",Name=TextManager.GetInstance().Report},
                }
            });


            // A leaf under header 13 with three action keys built from GhId "N_Web_close_hs".
            sbMenu.Add(new MenuModel()
            {
                ID = 134,
                Caption = TextManager.GetInstance().EndOfYearAccountingOperation,
                IconId = 134,
                ParentID = 13,
                OpenInTabPage = true,
                GhId = "N_Web_close_hs",
                Href = "Accounting/FinancialYearClose",
                PermissionAction = new PermissionAction[]{
                    new PermissionAction(){Id="N_Web_close_hs_CloseTemporaryAccounts",Name=TextManager.GetInstance().CloseTemporaryAccounts},
                    new PermissionAction(){Id="N_Web_close_hs_IssueClosingDocument",Name=TextManager.GetInstance().IssuanceClosingDocument},
                    new PermissionAction(){Id="N_Web_close_hs_IssueOpeningDocument",Name=TextManager.GetInstance().IssuanceOpeningDocument},
                }
            });

            // A plain leaf with no PermissionAction, so nothing besides the row itself is
            // described for it.
            sbMenu.Add(new MenuModel()
            {
                ID = 135,
                Caption = TextManager.GetInstance().ReferenceDocuments,
                IconId = 135,
                ParentID = 13,
                OpenInTabPage = true,
                GhId = "N_Web_SanadMarja",
                Href = "Accounting/ReferenceDocumentList"
            });


            // The second main entry added, so it is second in the top bar, ahead of entry 20 even
            // though its ID is higher.
            sbMenu.Add(new MenuModel()
            {
                ID = 30,
                Caption = TextManager.GetInstance().Receive_Payment,
                IsMain = true,
                IconId = 30,
                ParentID = 1000,
            });

            //30 > اطلاعات پایه
            sbMenu.Add(new MenuModel()
            {
                ID = 31,
                Caption = TextManager.GetInstance().InformationBase,
                ParentID = 30,
                IsHeader = true,
            });
            // The first leaf under header 31. Its Delete key ends in "_Deleete", and that string
            // is compared as it stands wherever these keys are matched.
            sbMenu.Add(new MenuModel()
            {
                ID = 311,
                Caption = TextManager.GetInstance().BankAccount,
                IconId = 311,
                ParentID = 31,
                OpenInTabPage = true,
                GhId = "N_Web_hesabBank",
                Href = "Treasury/BankAccountList",
                PermissionAction = new PermissionAction[] {
                      new PermissionAction(){Id="N_Web_hesabBank_Add",Name=TextManager.GetInstance().New},
                      new PermissionAction(){Id="N_Web_hesabBank_Edit",Name=TextManager.GetInstance().Edit},
                      new PermissionAction(){Id="N_Web_hesabBank_Deleete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // A leaf under header 31 with New, Edit and Delete keys prefixed by its GhId.
            sbMenu.Add(new MenuModel()
            {
                ID = 312,
                Caption = TextManager.GetInstance().DefinCardReader,
                IconId = 312,
                ParentID = 31,
                OpenInTabPage = true,
                GhId = "N_Web_kartKhan",
                Href = "Treasury/POSList",
                PermissionAction = new PermissionAction[] {
                      new PermissionAction(){Id="N_Web_kartKhan_Add",Name=TextManager.GetInstance().New},
                      new PermissionAction(){Id="N_Web_kartKhan_Edit",Name=TextManager.GetInstance().Edit},
                      new PermissionAction(){Id="N_Web_kartKhan_Deleete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // A leaf under header 31 opening Treasury/CashdeskList in a tab.
            sbMenu.Add(new MenuModel()
            {
                ID = 313,
                Caption = TextManager.GetInstance().DefinTreasuryCashDesk,
                IconId = 313,
                ParentID = 31,
                OpenInTabPage = true,
                GhId = "N_Web_sandog",
                Href = "Treasury/CashdeskList",
                PermissionAction = new PermissionAction[] {
                      new PermissionAction(){Id="N_Web_sandog_Add",Name=TextManager.GetInstance().New},
                      new PermissionAction(){Id="N_Web_sandog_Edit",Name=TextManager.GetInstance().Edit},
                      new PermissionAction(){Id="N_Web_sandog_Deleete",Name=TextManager.GetInstance().Delete}
                  }
            });
            // A leaf under header 31. Its icon is 314.svg, which the next two entries also use.
            sbMenu.Add(new MenuModel()
            {
                ID = 314,
                Caption = TextManager.GetInstance().DefinCheckBook,
                IconId = 314,
                ParentID = 31,
                OpenInTabPage = true,
                GhId = "N_Web_dastehchek",
                Href = "Treasury/ChequeList",
                PermissionAction = new PermissionAction[] {
                      new PermissionAction(){Id="N_Web_dastehchek_Add",Name=TextManager.GetInstance().New},
                      new PermissionAction(){Id="N_Web_dastehchek_Edit",Name=TextManager.GetInstance().Edit},
                      new PermissionAction(){Id="N_Web_dastehchek_Deleete",Name=TextManager.GetInstance().Delete}
                  }
            });
            // IconId 314 is shared with the check book entry, so only the caption tells these rows
            // apart visually.
            sbMenu.Add(new MenuModel()
            {
                ID = 315,
                Caption = TextManager.GetInstance().IncomeTypes,
                IconId = 314,
                ParentID = 31,
                OpenInTabPage = true,
                GhId = "N_Web_DaramadType",
                Href = "Treasury/IncomeList",
                PermissionAction = new PermissionAction[] {
                      new PermissionAction(){Id="N_Web_DaramadType_Add",Name=TextManager.GetInstance().New},
                      new PermissionAction(){Id="N_Web_DaramadType_Edit",Name=TextManager.GetInstance().Edit},
                      new PermissionAction(){Id="N_Web_DaramadType_Deleete",Name=TextManager.GetInstance().Delete}
                  }
            });
            // Also uses IconId 314.
            sbMenu.Add(new MenuModel()
            {
                ID = 316,
                Caption = TextManager.GetInstance().CostTypes,
                IconId = 314,
                ParentID = 31,
                OpenInTabPage = true,
                GhId = "N_Web_hazineh_type",
                Href = "Treasury/CostList",
                PermissionAction = new PermissionAction[] {
                      new PermissionAction(){Id="N_Web_hazineh_type_Add",Name=TextManager.GetInstance().New},
                      new PermissionAction(){Id="N_Web_hazineh_type_Edit",Name=TextManager.GetInstance().Edit},
                      new PermissionAction(){Id="N_Web_hazineh_type_Deleete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // The last leaf under header 31. No entry with ID 317 is added, so the IDs here are
            // not contiguous.
            sbMenu.Add(new MenuModel()
            {
                ID = 318,
                Caption =TextManager.GetInstance().Funder,
                IconId = 318,
                ParentID = 31,
                OpenInTabPage = true,
                GhId = "N_Web_Tankhahdar",
                Href = "Treasury/FundList",
                PermissionAction = new PermissionAction[] {
                      new PermissionAction(){Id="N_Web_Tankhahdar_Add",Name=TextManager.GetInstance().New},
                      new PermissionAction(){Id="N_Web_Tankhahdar_Edit",Name=TextManager.GetInstance().Edit},
                      new PermissionAction(){Id="N_Web_Tankhahdar_Deleete",Name=TextManager.GetInstance().Delete}
                  }
            });
            //30 > دریافت و پرداخت
            sbMenu.Add(new MenuModel()
            {
                ID = 32,
                Caption = TextManager.GetInstance().ReceiveAndPayment,
                ParentID = 30,
                IsHeader = true,
            });
            // Href already has "?type=1", so rendering appends "&ghid=N_Web_listDaryaft". The add
            // button opens the matching save page with the same type value.
            sbMenu.Add(new MenuModel()
            {
                ID = 321,
                Caption = TextManager.GetInstance().ReceivesList,
                IconId = 321,
                ParentID = 32,
                OpenInTabPage = true,
                GhId = "N_Web_listDaryaft",
                Href = "Treasury/TreasuryPayReceiveContainer?type=1",
                AddButton = new AddButtonMenuModel()
                {
                    IconId = 321,
                    Caption = TextManager.GetInstance().Receive,
                    GhId = "N_Web_listDaryaft",
                    Href = "Treasury/TreasuryPayReceiveSave?type=1",
                    OpenInTabPage = true
                },
                PermissionAction = new PermissionAction[] {
                      new PermissionAction(){Id="N_Web_listDaryaft_Add",Name=TextManager.GetInstance().New},
                      new PermissionAction(){Id="N_Web_listDaryaft_Edit",Name=TextManager.GetInstance().Edit},
                      new PermissionAction(){Id="N_Web_listDaryaft_Deleete",Name=TextManager.GetInstance().Delete}
                  }
            });
            // Mirrors the receives entry, with type=2 in both the list Href and the add button's
            // Href.
            sbMenu.Add(new MenuModel()
            {
                ID = 322,
                Caption = TextManager.GetInstance().PaymentsList,
                IconId = 322,
                ParentID = 32,
                OpenInTabPage = true,
                GhId = "N_Web_listPardakht",
                Href = "Treasury/TreasuryPayReceiveContainer?type=2",
                AddButton = new AddButtonMenuModel()
                {
                    IconId = 322,
                    Caption = TextManager.GetInstance().Payment,
                    GhId = "N_Web_listPardakht",
                    Href = "Treasury/TreasuryPayReceiveSave?type=2",
                    OpenInTabPage = true
                },
                PermissionAction = new PermissionAction[] {
                      new PermissionAction(){Id="N_Web_listPardakht_Add",Name=TextManager.GetInstance().New},
                      new PermissionAction(){Id="N_Web_listPardakht_Edit",Name=TextManager.GetInstance().Edit},
                      new PermissionAction(){Id="N_Web_listPardakht_Deleete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // No AddButton and no PermissionAction. On desktop the row has only its link, with an
            // empty add slot.
            sbMenu.Add(new MenuModel()
            {
                ID = 323,
                Caption = TextManager.GetInstance().CheckBook,
                IconId = 323,
                ParentID = 32,
                OpenInTabPage = true,
                GhId = "N_Web_Daftarchek",
                Href = "Treasury/ChequeManager",
            });

            // The add button uses IconId 323 while the row uses 324, so the two calls pass
            // different icon paths. Its PermissionAction ids use a prefix different from its GhId.
            sbMenu.Add(new MenuModel()
            {
                ID = 324,
                Caption = TextManager.GetInstance().FundDocuments,
                IconId = 324,
                ParentID = 32,
                OpenInTabPage = true,
                GhId = "N_Web_Hs_Tankhah",
                Href = "Treasury/FundDocumentList",
                AddButton = new AddButtonMenuModel()
                {
                    IconId = 323,
                    Caption = TextManager.GetInstance().IssuanceFundDocument,
                    GhId = "N_Web_Hs_Tankhah",
                    Href = "Treasury/FundDocumentSave",
                    OpenInTabPage = true
                },
                PermissionAction = new PermissionAction[] {
                      new PermissionAction(){Id="N_Web_SanadTankhah_Add",Name=TextManager.GetInstance().New},
                      new PermissionAction(){Id="N_Web_SanadTankhah_Edit",Name=TextManager.GetInstance().Edit},
                      new PermissionAction(){Id="N_Web_SanadTankhah_Deleete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // A plain leaf under header 32. No entry 325 is added.
            sbMenu.Add(new MenuModel()
            {
                ID = 326,
                Caption = TextManager.GetInstance().TransferBetweenCashDesks,
                IconId = 326,
                ParentID = 32,
                OpenInTabPage = true,
                GhId = "N_Web_Trs_Enteghal",
                Href = "Treasury/TransferDocumentList",
            });

            #region 30 > مدیریت
            //30 > مدیریت
            sbMenu.Add(new MenuModel()
            {
                ID = 33,
                Caption = TextManager.GetInstance().Management,
                ParentID = 30,
                IsHeader = true,
            });
            // Added before 331 and 332, so this row renders first under header 33 despite its
            // higher ID.
            sbMenu.Add(new MenuModel()
            {
                ID = 333,
                Caption = TextManager.GetInstance().PrintCheck,
                IconId = 333,
                ParentID = 33,
                OpenInTabPage = true,
                GhId = "N_Web_PerintCheck",
                Href = "Treasury/ChequePrint",
            });
            // A leaf under header 33 with two action keys prefixed by its GhId.
            sbMenu.Add(new MenuModel()
            {
                ID = 331,
                Caption = TextManager.GetInstance().ManageReceiveAndPaymentDocuments,
                IconId = 331,
                ParentID = 33,
                OpenInTabPage = true,
                GhId = "N_Web_Trs_sanadManage",
                Href = "Treasury/TreasuryManager",
                PermissionAction = new PermissionAction[] {
                      new PermissionAction(){Id="N_Web_Trs_sanadManage_RegisterDocument",Name=TextManager.GetInstance().ConfirmDocument},
                      new PermissionAction(){Id="N_Web_Trs_sanadManage_BackRegister",Name=TextManager.GetInstance().ReturnConfirm},
                  }
            });
            // The last leaf under header 33.
            sbMenu.Add(new MenuModel()
            {
                ID = 332,
                Caption = TextManager.GetInstance().ManageFundDocuments,
                IconId = 332,
                ParentID = 33,
                OpenInTabPage = true,
                GhId = "N_Web_TankhahManage",
                Href = "Treasury/FundManager",
                PermissionAction = new PermissionAction[] {
                      new PermissionAction(){Id="N_Web_TankhahManage_RegisterDocument",Name=TextManager.GetInstance().ConfirmDocument},
                      new PermissionAction(){Id="N_Web_TankhahManage_BackRegister",Name=TextManager.GetInstance().ReturnConfirm}
                  }
            });
            #endregion

            // The third main entry added, so it is third in the top bar.
            sbMenu.Add(new MenuModel()
            {
                ID = 20,
                Caption = TextManager.GetInstance().BuyAndSell,
                IsMain = true,
                IconId = 20,
                ParentID = 1000,
            });

            //20 > اطلاعات پایه
            sbMenu.Add(new MenuModel()
            {
                ID = 21,
                Caption = TextManager.GetInstance().InformationBase,
                ParentID = 20,
                IsHeader = true,
            });

            // CloseAfterLoading is set to false explicitly, so openInTab receives the literal
            // false.
            sbMenu.Add(new MenuModel()
            {
                ID = 211,
                Caption = TextManager.GetInstance().PriceList,
                IconId = 211,
                ParentID = 21,
                GhId = "N_Web_Sl_ListGheymat",
                OpenInTabPage = true,
                CloseAfterLoading = false,
                Href = "General/PriceList",
                PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_Sl_ListGheymat_ListChangeName",Name=TextManager.GetInstance().RenameList},
                       new PermissionAction(){Id="N_Web_Sl_ListGheymat_ListCopy",Name=TextManager.GetInstance().CopyList}
                  }
            });

            // A leaf under header 21. Its Href path is used exactly as written.
            sbMenu.Add(new MenuModel()
            {
                ID = 212,
                Caption = TextManager.GetInstance().DiscountList,
                IconId = 212,
                ParentID = 21,
                GhId = "N_Web_Sl_List_Takhfif",
                OpenInTabPage = true,
                Href = "General/DiscounList",
                PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_Sl_List_Takhfif_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_Sl_List_Takhfif_Edit",Name=TextManager.GetInstance().Edit},
                       new PermissionAction(){Id="N_Web_Sl_List_Takhfif_Delete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // A leaf with no PermissionAction, opening Sale/ShoppingCenterList.
            sbMenu.Add(new MenuModel()
            {
                ID = 213,
                Caption = TextManager.GetInstance().ShoppingCenterList,
                IconId = 213,
                ParentID = 21,
                GhId = "N_Web_SaldeCenter",
                OpenInTabPage = true,
                Href = "Sale/ShoppingCenterList",
            });

            //20 > خرید فروش
            sbMenu.Add(new MenuModel()
            {
                ID = 22,
                Caption = TextManager.GetInstance().BuyAndSell,
                ParentID = 20,
                IsHeader = true,
            });
            //پيش فاكتور هاي فروش
            var preInvoices = sanadType.Where(c => c.ParentCode == DocumentTypeParentCode.PreInvoice.ToInt()).ToList();
            // The pre-invoice block adds nothing when no document type has this parent code.
            if (preInvoices.Count > 0)
            {
                #region 221
                // An expandable group node is created only for two or more types. With exactly one
                // type, that type's entry hangs directly under header 22, with no group.
                if (preInvoices.Count > 1)
                {
                    // The group node has no Href. On desktop it renders as an expand row, and its
                    // DocumentTypeCode and DocumentTypeParentCode come from the first type in the
                    // filtered list.
                    sbMenu.Add(new MenuModel()
                    {
                        ID = 221,
                        Caption = TextManager.GetInstance().Pre_Invoice,
                        IconId = 221,
                        ParentID = 22,
                        GhId = "N_Web_PishFactor",
                        IsExpand = true,
                        PermissionAction = new PermissionAction[] {
                          new PermissionAction(){Id="N_Web_PishFactor_Add",Name=TextManager.GetInstance().New},
                          new PermissionAction(){Id="N_Web_PishFactor_Edit",Name=TextManager.GetInstance().PrintDocument}
                      },
                        DocumentTypeCode = preInvoices[0].Code,
                        DocumentTypeParentCode = preInvoices[0].ParentCode,
                        SaleSystemCode = (int)SaleSystem.Trade,
                        SaleSystemParentCode = SaleSystemParent.Trade.ToInt()
                    });
                }
                // One entry per type. Its ID joins "221" and the 1-based index as text: i=0 gives
                // 2211, and i=9 gives 22110. ParentID is the group 221 when there are several
                // types, or header 22 when there is one.
                for (int i = 0; i < preInvoices.Count; i++)
                {
                    string caption = preInvoices[i].Name;
                    // The stored type name is passed through Translate.GetValue and used both as
                    // the row caption and as the add button caption.
                    caption = Translate.GetValue(caption);
                    // Href carries each type's own code, while systemcode and parent are shared by
                    // every entry in the group; parent comes from the first type. Because Href
                    // contains sanadtype followed by '&', GetRowMenu sets ghid to
                    // "N_Web_PishFactor_" plus that code. storeAcc is "0" when the login has no
                    // store access and "1" otherwise. DocumentTypeCode is the first type's code on
                    // every entry.
                    sbMenu.Add(new MenuModel()
                    {
                        ID = (221.ToString() + (i + 1).ToString()).ToInt(),
                        Caption = caption,
                        IconId = 221,
                        ParentID = preInvoices.Count != 1 ? 221 : 22,
                        GhId = "N_Web_PishFactor",
                        OpenInTabPage = true,
                        CloseAfterLoading = false,
                        Href = "Sale/FactorList?sanadtype=" + preInvoices[i].Code + "&systemcode=" + SaleSystemParent.Trade.ToInt() + "&parent=" + preInvoices[0].ParentCode,
                        AddButton = new AddButtonMenuModel()
                        {
                            IconId = 221,
                            Caption = caption,
                            GhId = "N_Web_PishFactor",
                            Href = "Sale/FactorSave?sanadtype=" + preInvoices[i].Code + "&storeAcc=" + (ConstManager.LoginInfo.AccessStore == false ? "0" : "1"),
                            OpenInTabPage = true
                        },
                        DocumentTypeCode = preInvoices[0].Code,
                        DocumentTypeParentCode = preInvoices[0].ParentCode,
                        SaleSystemCode = (int)SaleSystem.Trade,
                        SaleSystemParentCode = SaleSystemParent.Trade.ToInt()
                    });
                }
                #endregion
            }
            //فاکتور هاي فروش
            var sales = sanadType.Where(c => c.ParentCode == DocumentTypeParentCode.Sale.ToInt()).ToList();
            // Same pattern as the pre-invoice block, with base 222 and GhId "N_Web_Forosh".
            if (sales.Count > 0)
            {
                #region 222
                // Two or more sale types create group 222; a single sale type becomes entry 2221
                // directly under header 22.
                if (sales.Count > 1)
                {
                    // The group node carries the first sale type's codes and two action keys.
                    sbMenu.Add(new MenuModel()
                    {
                        ID = 222,
                        Caption = TextManager.GetInstance().SaleGoods,
                        IconId = 222,
                        ParentID = 22,
                        GhId = "N_Web_Forosh",
                        IsExpand = true,
                        PermissionAction = new PermissionAction[] {
                          new PermissionAction(){Id="N_Web_Forosh_Add",Name=TextManager.GetInstance().New},
                          new PermissionAction(){Id="N_Web_Forosh_Edit",Name=TextManager.GetInstance().PrintDocument}
                      },
                        DocumentTypeCode = sales[0].Code,
                        DocumentTypeParentCode = sales[0].ParentCode,
                        SaleSystemCode = (int)SaleSystem.Trade,
                        SaleSystemParentCode = SaleSystemParent.Trade.ToInt()
                    });
                }
                // Entry IDs are 2221, 2222 and so on, with ParentID 222 only when the group node
                // exists.
                for (int i = 0; i < sales.Count; i++)
                {
                    // The type name is translated before being used as a caption.
                    string caption = sales[i].Name;
                    caption = Translate.GetValue(caption);
                    // The sale add button passes cashDeskAcc as well as storeAcc, each "0" or "1"
                    // from the login flags. The pre-invoice add button passes only storeAcc.
                    sbMenu.Add(new MenuModel()
                    {
                        ID = (222.ToString() + (i + 1).ToString()).ToInt(),
                        Caption = caption,
                        IconId = 222,
                        ParentID = sales.Count != 1 ? 222 : 22,
                        GhId = "N_Web_Forosh",
                        OpenInTabPage = true,
                        CloseAfterLoading = false,
                        Href = "Sale/FactorList?sanadtype=" + sales[i].Code + "&systemcode=" + SaleSystemParent.Trade.ToInt() + "&parent=" + sales[0].ParentCode,
                        AddButton = new AddButtonMenuModel()
                        {
                            IconId = 222,
                            Caption = caption,
                            GhId = "N_Web_Forosh",
                            Href = "Sale/FactorSave?sanadtype=" + sales[i].Code + "&cashDeskAcc=" + (ConstManager.LoginInfo.AccessCashDesk == false ? "0" : "1") + "&storeAcc=" + (ConstManager.LoginInfo.AccessStore == false ? "0" : "1"),
                            OpenInTabPage = true
                        },
                        DocumentTypeCode = sales[0].Code,
                        DocumentTypeParentCode = sales[0].ParentCode,
                        SaleSystemCode = (int)SaleSystem.Trade,
                        SaleSystemParentCode = SaleSystemParent.Trade.ToInt()
                    });
                }
                #endregion
            }

            //فاکتور خرید
            var purchase = sanadType.Where(c => c.ParentCode == DocumentTypeParentCode.Purchase.ToInt()).ToList();
            // Purchase types follow the same rules with base 223.
            if (purchase.Count > 0)
            {
                #region 223
                // A group node is created only when there are at least two purchase types.
                if (purchase.Count > 1)
                {
                    // Group 223 takes its codes from the first purchase type.
                    sbMenu.Add(new MenuModel()
                    {
                        ID = 223,
                        Caption = TextManager.GetInstance().BuyGoods,
                        IconId = 223,
                        ParentID = 22,
                        GhId = "N_Web_Kharid",
                        IsExpand = true,
                        PermissionAction = new PermissionAction[] {
                          new PermissionAction(){Id="N_Web_Kharid_Add",Name=TextManager.GetInstance().New},
                          new PermissionAction(){Id="N_Web_Kharid_Edit",Name=TextManager.GetInstance().PrintDocument}
                      },
                        DocumentTypeCode = purchase[0].Code,
                        DocumentTypeParentCode = purchase[0].ParentCode,
                        SaleSystemCode = (int)SaleSystem.Trade,
                        SaleSystemParentCode = SaleSystemParent.Trade.ToInt()
                    });
                }
                // Entries 2231, 2232 and so on. A single type attaches to header 22 as 2231.
                for (int i = 0; i < purchase.Count; i++)
                {
                    // The type name is translated before being used as a caption.
                    string caption = purchase[i].Name;
                    caption = Translate.GetValue(caption);
                    // Href and the add button use each purchase type's code. The add button passes
                    // both cashDeskAcc and storeAcc.
                    sbMenu.Add(new MenuModel()
                    {
                        ID = (223.ToString() + (i + 1).ToString()).ToInt(),
                        Caption = caption,
                        IconId = 223,
                        ParentID = purchase.Count != 1 ? 223 : 22,
                        GhId = "N_Web_Kharid",
                        OpenInTabPage = true,
                        CloseAfterLoading = false,
                        Href = "Sale/FactorList?sanadtype=" + purchase[i].Code + "&systemcode=" + SaleSystemParent.Trade.ToInt() + "&parent=" + purchase[0].ParentCode,
                        AddButton = new AddButtonMenuModel()
                        {
                            IconId = 223,
                            Caption = caption,
                            GhId = "N_Web_Kharid",
                            Href = "Sale/FactorSave?sanadtype=" + purchase[i].Code + "&cashDeskAcc=" + (ConstManager.LoginInfo.AccessCashDesk == false ? "0" : "1") + "&storeAcc=" + (ConstManager.LoginInfo.AccessStore == false ? "0" : "1"),
                            OpenInTabPage = true
                        },
                        DocumentTypeCode = purchase[0].Code,
                        DocumentTypeParentCode = purchase[0].ParentCode,
                        SaleSystemCode = (int)SaleSystem.Trade,
                        SaleSystemParentCode = SaleSystemParent.Trade.ToInt()
                    });
                }
                #endregion
            }
            //برگشت از فروش  .5
            var returnSale = sanadType.Where(c => c.ParentCode == DocumentTypeParentCode.ReturnSale.ToInt()).ToList();
            // Return-of-sale types follow the same rules with base 224.
            if (returnSale.Count > 0)
            {
                #region 224
                // A group node is created only when there are at least two return-of-sale types.
                if (returnSale.Count > 1)
                {
                    // Group 224 takes its codes from the first return-of-sale type.
                    sbMenu.Add(new MenuModel()
                    {
                        ID = 224,
                        Caption = TextManager.GetInstance().ReturnSale,
                        IconId = 224,
                        ParentID = 22,
                        GhId = "N_Web_Marji_Frosh",
                        IsExpand = true,
                        PermissionAction = new PermissionAction[] {
                          new PermissionAction(){Id="N_Web_Marji_Frosh_Add",Name=TextManager.GetInstance().New},
                          new PermissionAction(){Id="N_Web_Marji_Frosh_Edit",Name=TextManager.GetInstance().PrintDocument}
                      },
                        DocumentTypeCode = returnSale[0].Code,
                        DocumentTypeParentCode = returnSale[0].ParentCode,
                        SaleSystemCode = (int)SaleSystem.Trade,
                        SaleSystemParentCode = SaleSystemParent.Trade.ToInt()
                    });
                }
                // Entries 2241, 2242 and so on, under 224 or directly under header 22.
                for (int i = 0; i < returnSale.Count; i++)
                {
                    // The type name is translated before being used as a caption.
                    string caption = returnSale[i].Name;
                    caption = Translate.GetValue(caption);
                    // GetRowMenu turns GhId "N_Web_Marji_Frosh" into "N_Web_Marji_Frosh_" plus the
                    // lowercased type code in the ghid parameter.
                    sbMenu.Add(new MenuModel()
                    {
                        ID = (224.ToString() + (i + 1).ToString()).ToInt(),
                        Caption = caption,
                        IconId = 224,
                        ParentID = returnSale.Count != 1 ? 224 : 22,
                        GhId = "N_Web_Marji_Frosh",
                        OpenInTabPage = true,
                        CloseAfterLoading = false,
                        Href = "Sale/FactorList?sanadtype=" + returnSale[i].Code + "&systemcode=" + SaleSystemParent.Trade.ToInt() + "&parent=" + returnSale[0].ParentCode,
                        AddButton = new AddButtonMenuModel()
                        {
                            IconId = 224,
                            Caption = caption,
                            GhId = "N_Web_Marji_Frosh",
                            Href = "Sale/FactorSave?sanadtype=" + returnSale[i].Code + "&cashDeskAcc=" + (ConstManager.LoginInfo.AccessCashDesk == false ? "0" : "1") + "&storeAcc=" + (ConstManager.LoginInfo.AccessStore == false ? "0" : "1"),
                            OpenInTabPage = true
                        },
                        DocumentTypeCode = returnSale[0].Code,
                        DocumentTypeParentCode = returnSale[0].ParentCode,
                        SaleSystemCode = (int)SaleSystem.Trade,
                        SaleSystemParentCode = SaleSystemParent.Trade.ToInt()
                    });
                }
                #endregion
            }
            //بر گشت از خرید  .6
            var returnPurchase = sanadType.Where(c => c.ParentCode == DocumentTypeParentCode.ReturnPurchase.ToInt()).ToList();
            // Return-of-purchase types follow the same rules with base 225.
            if (returnPurchase.Count > 0)
            {
                #region 225
                // A group node is created only when there are at least two return-of-purchase
                // types.
                if (returnPurchase.Count > 1)
                {
                    // The group's GhId is "N_Web_Marjo_Kharid", while its two action keys start
                    // with "N_Web_Marji_Kharid"; the strings are kept exactly as written.
                    sbMenu.Add(new MenuModel()
                    {
                        ID = 225,
                        Caption = TextManager.GetInstance().ReturnBuy,
                        IconId = 225,
                        ParentID = 22,
                        GhId = "N_Web_Marjo_Kharid",
                        IsExpand = true,
                        PermissionAction = new PermissionAction[] {
                          new PermissionAction(){Id="N_Web_Marji_Kharid_Add",Name=TextManager.GetInstance().New},
                          new PermissionAction(){Id="N_Web_Marji_Kharid_Edit",Name=TextManager.GetInstance().PrintDocument}
                        },
                        DocumentTypeCode = returnPurchase[0].Code,
                        DocumentTypeParentCode = returnPurchase[0].ParentCode,
                        SaleSystemCode = (int)SaleSystem.Trade,
                        SaleSystemParentCode = SaleSystemParent.Trade.ToInt()
                    });
                }
                // Entries 2251, 2252 and so on, under 225 or directly under header 22.
                for (int i = 0; i < returnPurchase.Count; i++)
                {
                    // The type name is translated before being used as a caption.
                    string caption = returnPurchase[i].Name;
                    caption = Translate.GetValue(caption);
                    // Each entry carries the first return-of-purchase type's codes, and the URLs
                    // use its own code.
                    sbMenu.Add(new MenuModel()
                    {
                        ID = (225.ToString() + (i + 1).ToString()).ToInt(),
                        Caption = caption,
                        IconId = 225,
                        ParentID = returnPurchase.Count != 1 ? 225 : 22,
                        GhId = "N_Web_Marjo_Kharid",
                        OpenInTabPage = true,
                        CloseAfterLoading = false,
                        Href = "Sale/FactorList?sanadtype=" + returnPurchase[i].Code + "&systemcode=" + SaleSystemParent.Trade.ToInt() + "&parent=" + returnPurchase[0].ParentCode,
                        AddButton = new AddButtonMenuModel()
                        {
                            IconId = 225,
                            Caption = caption,
                            GhId = "N_Web_Marjo_Kharid",
                            Href = "Sale/FactorSave?sanadtype=" + returnPurchase[i].Code + "&cashDeskAcc=" + (ConstManager.LoginInfo.AccessCashDesk == false ? "0" : "1") + "&storeAcc=" + (ConstManager.LoginInfo.AccessStore == false ? "0" : "1"),
                            OpenInTabPage = true
                        },
                        DocumentTypeCode = returnPurchase[0].Code,
                        DocumentTypeParentCode = returnPurchase[0].ParentCode,
                        SaleSystemCode = (int)SaleSystem.Trade,
                        SaleSystemParentCode = SaleSystemParent.Trade.ToInt()
                    });
                }
                #endregion
            }

            //اسناد فروشگاهی
            var documentType = sanadType.FirstOrDefault(c => c.ParentCode == DocumentTypeParentCode.PreInvoice.ToInt());
            // The shop-system entries 250 to 254 each use only the first type found for a parent
            // code, in the order the service returned them. They hang directly under header 22,
            // next to the trade entries. Their list URL passes SaleSystem.Shop as systemcode, and
            // their add button opens Sale/Shop2.
            if (documentType != null)
            {
                // Reuses IconId 221, so this row shares the pre-invoice icon.
                // DocumentTypeParentCode is set from the enum, not read from the type.
                sbMenu.Add(new MenuModel()
                {
                    ID = 250,
                    Caption = TextManager.GetInstance().Pre_Invoice,
                    IconId = 221,
                    ParentID = 22,
                    GhId = "N_Web_PishInvoicing",
                    OpenInTabPage = true,
                    CloseAfterLoading = false,
                    Href = "Sale/FactorList?sanadtype=" + documentType.Code + "&systemcode=" + SaleSystem.Shop.ToInt() + "&parent=" + documentType.ParentCode,
                    AddButton = new AddButtonMenuModel()
                    {
                        IconId = 221,
                        Caption = TextManager.GetInstance().Pre_Invoice,
                        GhId = "N_Web_PishInvoicing",
                        Href = "Sale/Shop2?sanadType=" + documentType.Code + "&systemcode=" + SaleSystem.Shop.ToInt(),
                        OpenInTabPage = true
                    },
                    DocumentTypeCode = documentType.Code,
                    DocumentTypeParentCode = DocumentTypeParentCode.PreInvoice.ToInt(),
                    SaleSystemCode = SaleSystem.Shop.ToInt(),
                    SaleSystemParentCode = SaleSystemParent.Shop.ToInt()
                });
            }

            // documentType is reused for each lookup, and each FirstOrDefault runs independently
            // over the full type list.
            documentType = sanadType.FirstOrDefault(c => c.ParentCode == DocumentTypeParentCode.Sale.ToInt());
            if (documentType != null)
            {
                // The sale shop entry has GhId "N_Web_Invoicing", different from the trade sale
                // entries, so HasAccess checks it under its own key.
                sbMenu.Add(new MenuModel()
                {
                    ID = 251,
                    Caption = TextManager.GetInstance().SaleInvoice,
                    IconId = 222,
                    ParentID = 22,
                    GhId = "N_Web_Invoicing",
                    OpenInTabPage = true,
                    CloseAfterLoading = false,
                    Href = "Sale/FactorList?sanadtype=" + documentType.Code + "&systemcode=" + SaleSystem.Shop.ToInt() + "&parent=" + documentType.ParentCode,
                    AddButton = new AddButtonMenuModel()
                    {
                        IconId = 222,
                        Caption = TextManager.GetInstance().SaleInvoice,
                        GhId = "N_Web_Invoicing",
                        Href = "Sale/Shop2?sanadType=" + documentType.Code + "&systemcode=" + SaleSystem.Shop.ToInt(),
                        OpenInTabPage = true
                    },
                    DocumentTypeCode = documentType.Code,
                    DocumentTypeParentCode = DocumentTypeParentCode.Sale.ToInt(),
                    SaleSystemCode = SaleSystem.Shop.ToInt(),
                    SaleSystemParentCode = SaleSystemParent.Shop.ToInt()
                });
            }

            // Looks up the first purchase type. If none exists, entry 252 is left out.
            documentType = sanadType.FirstOrDefault(c => c.ParentCode == DocumentTypeParentCode.Purchase.ToInt());
            if (documentType != null)
            {
                // The purchase shop entry shares IconId 223 with the purchase group.
                sbMenu.Add(new MenuModel()
                {
                    ID = 252,
                    Caption = TextManager.GetInstance().BuyInvoice,
                    IconId = 223,
                    ParentID = 22,
                    GhId = "N_Web_invoicingkh",
                    OpenInTabPage = true,
                    CloseAfterLoading = false,
                    Href = "Sale/FactorList?sanadtype=" + documentType.Code + "&systemcode=" + SaleSystem.Shop.ToInt() + "&parent=" + documentType.ParentCode,
                    AddButton = new AddButtonMenuModel()
                    {
                        IconId = 223,
                        Caption = TextManager.GetInstance().BuyInvoice,
                        GhId = "N_Web_invoicingkh",
                        Href = "Sale/Shop2?sanadType=" + documentType.Code + "&systemcode=" + SaleSystem.Shop.ToInt(),
                        OpenInTabPage = true
                    },
                    DocumentTypeCode = documentType.Code,
                    DocumentTypeParentCode = DocumentTypeParentCode.Purchase.ToInt(),
                    SaleSystemCode = SaleSystem.Shop.ToInt(),
                    SaleSystemParentCode = SaleSystemParent.Shop.ToInt()
                });
            }

            // Looks up the first return-of-sale type. If none exists, entry 253 is left out.
            documentType = sanadType.FirstOrDefault(c => c.ParentCode == DocumentTypeParentCode.ReturnSale.ToInt());
            if (documentType != null)
            {
                // The return-of-sale shop entry with GhId "N_Web_marjoFo".
                sbMenu.Add(new MenuModel()
                {
                    ID = 253,
                    Caption = TextManager.GetInstance().ReturnSale,
                    IconId = 224,
                    ParentID = 22,
                    GhId = "N_Web_marjoFo",
                    OpenInTabPage = true,
                    CloseAfterLoading = false,
                    Href = "Sale/FactorList?sanadtype=" + documentType.Code + "&systemcode=" + SaleSystem.Shop.ToInt() + "&parent=" + documentType.ParentCode,
                    AddButton = new AddButtonMenuModel()
                    {
                        IconId = 224,
                        Caption = TextManager.GetInstance().ReturnSale,
                        GhId = "N_Web_marjoFo",
                        Href = "Sale/Shop2?sanadType=" + documentType.Code + "&systemcode=" + SaleSystem.Shop.ToInt(),
                        OpenInTabPage = true
                    },
                    DocumentTypeCode = documentType.Code,
                    DocumentTypeParentCode = DocumentTypeParentCode.ReturnSale.ToInt(),
                    SaleSystemCode = SaleSystem.Shop.ToInt(),
                    SaleSystemParentCode = SaleSystemParent.Shop.ToInt()
                });
            }

            // Looks up the first return-of-purchase type. If none exists, entry 254 is left out.
            documentType = sanadType.FirstOrDefault(c => c.ParentCode == DocumentTypeParentCode.ReturnPurchase.ToInt());
            if (documentType != null)
            {
                // The parent value in Href comes from returnPurchase[0]. That list was built with
                // the same ParentCode filter, so it is non-empty whenever documentType is non-null
                // and holds the same parent code.
                sbMenu.Add(new MenuModel()
                {
                    ID = 254,
                    Caption = TextManager.GetInstance().ReturnBuy,
                    IconId = 225,
                    ParentID = 22,
                    GhId = "N_Web_marjoKh",
                    OpenInTabPage = true,
                    CloseAfterLoading = false,
                    Href = "Sale/FactorList?sanadtype=" + documentType.Code + "&systemcode=" + SaleSystem.Shop.ToInt() + "&parent=" + returnPurchase[0].ParentCode,
                    AddButton = new AddButtonMenuModel()
                    {
                        IconId = 225,
                        Caption = TextManager.GetInstance().ReturnBuy,
                        GhId = "N_Web_marjoKh",
                        Href = "Sale/Shop2?sanadType=" + documentType.Code + "&systemcode=" + SaleSystem.Shop.ToInt(),
                        OpenInTabPage = true
                    },
                    DocumentTypeCode = documentType.Code,
                    DocumentTypeParentCode = DocumentTypeParentCode.ReturnPurchase.ToInt(),
                    SaleSystemCode = SaleSystem.Shop.ToInt(),
                    SaleSystemParentCode = SaleSystemParent.Shop.ToInt()
                });
            }


            // Added after all the dynamic entries, so header 23 renders after header 22's items
            // under main entry 20.
            sbMenu.Add(new MenuModel()
            {
                ID = 23,
                Caption = TextManager.GetInstance().Management,
                ParentID = 20,
                IsHeader = true,
            });

            // A leaf under header 23 with two action keys.
            sbMenu.Add(new MenuModel()
            {
                ID = 231,
                Caption = TextManager.GetInstance().ManageBuyAndSaleDocuments,
                IconId = 231,
                ParentID = 23,
                GhId = "N_Web_Sl_Sanad_Manage",
                OpenInTabPage = true,
                Href = "Sale/FactorManager",
                PermissionAction = new PermissionAction[] {
                      new PermissionAction(){Id="N_Web_Sl_Sanad_Manage_Add",Name=TextManager.GetInstance().New},
                      new PermissionAction(){Id="N_Web_Sl_Sanad_Manage_Edit",Name=TextManager.GetInstance().PrintDocument},
                  }
            });

            // A plain leaf under header 23 with no action keys.
            sbMenu.Add(new MenuModel()
            {
                ID = 232,
                Caption = TextManager.GetInstance().CombinedReviewBuyAndSale,
                IconId = 232,
                ParentID = 23,
                GhId = "N_Web_Moror_Nh_Sl",
                OpenInTabPage = true,
                Href = "Sale/ReportHybridBrowsing"
            });
            #region 24 > فروشگاه
            // Unlike the other headers, this caption is a fixed literal and is not taken from
            // TextManager.
            sbMenu.Add(new MenuModel()
            {
                ID = 24,
                Caption = "Point of Sale (POS)",
                ParentID = 20,
                IsHeader = true,
            });

            // OrderBy sorts by Code ascending. The query is lazy and is evaluated by
            // FirstOrDefault on the next line.
            var preInvoicePrs = sanadType.OrderBy(x => x.Code);
            // This picks the sale type with the lowest Code, which can differ from entry 251,
            // which takes the first sale type in service order. With codes 5 and 3 returned in
            // that order, 251 uses 5 and this entry uses 3.
            var preInvoicePrstest = preInvoicePrs.FirstOrDefault(c => c.ParentCode == DocumentTypeParentCode.Sale.ToInt());
            // With no sale type, the cash register invoice entry is left out, and header 24 starts
            // with entry 243.
            if (preInvoicePrstest != null)
            {
                // Opens Sale/Shop with SaleSystem.POS. Its Href has sanadType followed by '&', so
                // the ghid gains the type code. There is no AddButton, and PermissionAction is an
                // empty array.
                sbMenu.Add(new MenuModel()
                {
                    ID = 241,
                    Caption = TextManager.GetInstance().CashRegisterInvoice,
                    IconId = 241,
                    ParentID = 24,
                    GhId = "N_Web_Sl_Froshghahi",
                    OpenInTabPage = true,
                    CloseAfterLoading = false,
                    Href = "Sale/Shop?sanadType=" + preInvoicePrstest.Code + "&systemcode=" + SaleSystem.POS.ToInt(),
                    PermissionAction = new PermissionAction[0],
                    DocumentTypeCode = preInvoicePrstest.Code,
                    DocumentTypeParentCode = DocumentTypeParentCode.Sale.ToInt(),
                    SaleSystemCode = (int)SaleSystem.POS,
                    SaleSystemParentCode = SaleSystemParent.POS.ToInt()
                });
            }

            // The Href already has a query, so rendering appends
            // "&ghid=N_Web_Sl_SanadListFroshghahi".
            sbMenu.Add(new MenuModel()
            {
                ID = 243,
                Caption = TextManager.GetInstance().CashRegisterDocuments,
                IconId = 243,
                ParentID = 24,
                GhId = "N_Web_Sl_SanadListFroshghahi",
                OpenInTabPage = true,
                Href = "Sale/ShopContainer?systemcode=" + SaleSystem.POS.ToInt(),
                PermissionAction = new PermissionAction[0]
            });

            // A POS leaf opening Sale/ShopCashOpenClose with the POS system code.
            sbMenu.Add(new MenuModel()
            {
                ID = 244,
                Caption = TextManager.GetInstance().OpenCloseCashRegister,
                IconId = 244,
                ParentID = 24,
                GhId = "N_Web_Sl_OpenClose",
                OpenInTabPage = true,
                Href = "Sale/ShopCashOpenClose?systemcode=" + SaleSystem.POS.ToInt(),
                PermissionAction = new PermissionAction[0]
            });

            // A POS leaf with no query in its Href, so ghid is appended with '?'.
            sbMenu.Add(new MenuModel()
            {
                ID = 245,
                Caption = TextManager.GetInstance().CashRegisterClosingDocuments,
                IconId = 245,
                ParentID = 24,
                GhId = "N_Web_Sl_SanadClose",
                OpenInTabPage = true,
                Href = "Sale/ShopCloseDocument",
                PermissionAction = new PermissionAction[0]
            });



            #endregion
            //60 > ورود و خروج کالا
            sbMenu.Add(new MenuModel()
            {
                ID = 60,
                Caption = TextManager.GetInstance().Warehouse,
                IsMain = true,
                IconId = 60,
                ParentID = 1000,
            });

            //60 > اطلاعات پایه
            sbMenu.Add(new MenuModel()
            {
                ID = 61,
                Caption = TextManager.GetInstance().InformationBase,
                ParentID = 60,
                IsHeader = true,
            });

            // The first leaf under header 61 with New, Edit and Delete keys.
            sbMenu.Add(new MenuModel()
            {
                ID = 611,
                Caption = TextManager.GetInstance().MeasurementUnit,
                IconId = 611,
                ParentID = 61,
                GhId = "N_Web_UnitAnbar",
                OpenInTabPage = true,
                Href = "Sale/UnitList",
                PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_UnitAnbar_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_UnitAnbar_Edit",Name=TextManager.GetInstance().Edit},
                       new PermissionAction(){Id="N_Web_UnitAnbar_Delete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // A leaf under header 61 opening Sale/ProductGroupList2.
            sbMenu.Add(new MenuModel()
            {
                ID = 612,
                Caption = TextManager.GetInstance().GoodsAndServicesGroup,
                IconId = 612,
                ParentID = 61,
                GhId = "N_Web_Kalagroup",
                OpenInTabPage = true,
                Href = "Sale/ProductGroupList2",
                PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_Kalagroup_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_Kalagroup_Edit",Name=TextManager.GetInstance().Edit},
                       new PermissionAction(){Id="N_Web_Kalagroup_Delete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // A leaf under header 61 with keys prefixed by "N_Web_KalaAnbar".
            sbMenu.Add(new MenuModel()
            {
                ID = 613,
                Caption = TextManager.GetInstance().DefinGoodsAndServices,
                IconId = 613,
                ParentID = 61,
                OpenInTabPage = true,
                GhId = "N_Web_KalaAnbar",
                Href = "Sale/ProductList",
                PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_KalaAnbar_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_KalaAnbar_Edit",Name=TextManager.GetInstance().Edit},
                       new PermissionAction(){Id="N_Web_KalaAnbar_Delete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // A leaf under header 61 opening Store/StoreList.
            sbMenu.Add(new MenuModel()
            {
                ID = 614,
                Caption = TextManager.GetInstance().DefinWarehouse,
                IconId = 614,
                ParentID = 61,
                GhId = "N_Web_Anbars",
                OpenInTabPage = true,
                Href = "Store/StoreList",
                PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_Anbars_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_Anbars_Edit",Name=TextManager.GetInstance().Edit},
                       new PermissionAction(){Id="N_Web_Anbars_Delete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // A leaf with no PermissionAction under header 61.
            sbMenu.Add(new MenuModel()
            {
                ID = 615,
                Caption = TextManager.GetInstance().CreditInWarehouse,
                IconId = 615,
                ParentID = 61,
                GhId = "N_Web_Etebar_KalaAnbar",
                OpenInTabPage = true,
                Href = "Store/StoreCredit",
            });

            //60 > اسناد انبار
            sbMenu.Add(new MenuModel()
            {
                ID = 62,
                Caption = TextManager.GetInstance().WarehouseDocuments,
                ParentID = 60,
                IsHeader = true,
            });

            // The Href has "?type=in", so ghid is appended with '&'. The add button opens
            // Store/InOutSave with the same type.
            sbMenu.Add(new MenuModel()
            {
                ID = 621,
                Caption = TextManager.GetInstance().WarehouseEntryDocument,
                IconId = 621,
                ParentID = 62,
                OpenInTabPage = true,
                CloseAfterLoading = false,
                GhId = "N_Web_inSanadAnbar",
                Href = "Store/InOutList?type=in",
                AddButton = new AddButtonMenuModel()
                {
                    IconId = 621,
                    Caption = TextManager.GetInstance().LoginRequest,
                    GhId = "N_Web_inSanadAnbar",
                    Href = "Store/InOutSave?type=in",
                    OpenInTabPage = true
                },
                PermissionAction = new PermissionAction[]{
                    new PermissionAction(){Id="N_Web_inSanadAnbar_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_inSanadAnbar_Report",Name=TextManager.GetInstance().Edit}
                  }
            });

            // Mirrors entry 621 with type=out in both URLs. No entry 623 is added.
            sbMenu.Add(new MenuModel()
            {
                ID = 622,
                Caption = TextManager.GetInstance().WarehouseExitDocument,
                IconId = 622,
                ParentID = 62,
                OpenInTabPage = true,
                CloseAfterLoading = false,
                GhId = "N_Web_OutSanadAnbar",
                Href = "Store/InOutList?type=out",
                AddButton = new AddButtonMenuModel()
                {
                    IconId = 622,
                    Caption = TextManager.GetInstance().ExitRequest,
                    GhId = "N_Web_OutSanadAnbar",
                    Href = "Store/InOutSave?type=out",
                    OpenInTabPage = true
                },
                PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_OutSanadAnbar_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_OutSanadAnbar_Report",Name=TextManager.GetInstance().PrintDocument}
                  }
            });

            // Opens the same Store/StorManager page as entry 631, with type=8 added.
            sbMenu.Add(new MenuModel()
            {
                ID = 624,
                Caption = TextManager.GetInstance().WarehouseOpeningDocument,
                IconId = 624,
                ParentID = 62,
                GhId = "N_Web_AnFirstSanad",
                OpenInTabPage = true,
                Href = "Store/StorManager?type=8",
            });

            // Opens Store/StorManager with type=6.
            sbMenu.Add(new MenuModel()
            {
                ID = 627,
                Caption = TextManager.GetInstance().WarehouseClosingDocument,
                IconId = 627,
                ParentID = 62,
                GhId = "N_Web_AnEndSanad",
                OpenInTabPage = true,
                Href = "Store/StorManager?type=6"
            });


            // The caption is a literal string passed through Translate.GetValue, not a TextManager
            // value.
            sbMenu.Add(new MenuModel()
            {
                ID = 628,
                Caption = Translate.GetValue("انبار گردانی"),
                IconId = 628,
                ParentID = 62,
                OpenInTabPage = true,
                GhId = "N_Web_AnbarGardani",
                Href = "Store/StoreHandlingList"
            });
            //60 > مدیریت
            sbMenu.Add(new MenuModel()
            {
                ID = 63,
                Caption = TextManager.GetInstance().Management,
                ParentID = 60,
                IsHeader = true,
            });
            // Opens Store/StorManager with no type parameter, so rendering appends
            // "?ghid=N_Web_AnbarSanadManage".
            sbMenu.Add(new MenuModel()
            {
                ID = 631,
                Caption = TextManager.GetInstance().ManageWarehouseDocuments,
                IconId = 631,
                ParentID = 63,
                OpenInTabPage = true,
                GhId = "N_Web_AnbarSanadManage",
                Href = "Store/StorManager",
                PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_AnbarSanadManage_Add",Name=TextManager.GetInstance().ConvertToDefinitive},
                       new PermissionAction(){Id="N_Web_AnbarSanadManage_Report",Name=TextManager.GetInstance().ReturnFromDefinitive},
                       new PermissionAction(){Id="N_Web_AnbarSanadManage_Control",Name=TextManager.GetInstance().Control},
                       new PermissionAction(){Id="N_Web_AnbarSanadManage_ControlReturn",Name=TextManager.GetInstance().ReturnFromControl}
                  },
                CloseAfterLoading = false,
            });


            // A plain leaf under header 63. No entry 632 is added.
            sbMenu.Add(new MenuModel()
            {
                ID = 633,
                Caption = TextManager.GetInstance().RialReviewWarehouse,
                IconId = 633,
                ParentID = 63,
                GhId = "N_Web_Morror_Reyali",
                OpenInTabPage = true,
                Href = "Store/ReportRialiBrowsing"
            });

            // A plain leaf under header 63 opening Store/ReportHybridBrowsing.
            sbMenu.Add(new MenuModel()
            {
                ID = 634,
                Caption = TextManager.GetInstance().CombinedReviewWarehouse,
                IconId = 634,
                ParentID = 63,
                OpenInTabPage = true,
                GhId = "N_Web_Morror_AnbarNh",
                Href = "Store/ReportHybridBrowsing"
            });

            // A plain leaf under header 63 with IconId 635.
            sbMenu.Add(new MenuModel()
            {
                ID = 635,
                Caption = TextManager.GetInstance().ConvertToRial_Warehouse,
                IconId = 635,
                GhId = "N_Web_ReyaliAnbar",
                ParentID = 63,
                OpenInTabPage = true,
                Href = "Store/DepotRial"
            });


            // Reuses IconId 635, so it shows the same icon as entry 635.
            sbMenu.Add(new MenuModel()
            {
                ID = 637,
                Caption = TextManager.GetInstance().AccountingWarehouse,
                IconId = 635,
                ParentID = 63,
                GhId = "N_Web_HdesabAnbar",
                OpenInTabPage = true,
                Href = "Store/AccountingStoreList"
            });


            // The fifth main entry added. Beneath it, header 42 is added before header 41, so the
            // people level renders above the base information level.
            sbMenu.Add(new MenuModel()
            {
                ID = 40,
                Caption = TextManager.GetInstance().General,
                IsMain = true,
                IconId = 40,
                ParentID = 1000,
            });

            //40 > افراد
            sbMenu.Add(new MenuModel()
            {
                ID = 42,
                Caption = TextManager.GetInstance().People,
                ParentID = 40,
                IsHeader = true,
            });

            // The first leaf under header 42.
            sbMenu.Add(new MenuModel()
            {
                ID = 421,
                Caption = TextManager.GetInstance().PeopleGroup,
                IconId = 421,
                ParentID = 42,
                OpenInTabPage = true,
                GhId = "N_Web_GroupTh",
                Href = "General/AccountGrouplist",
                PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_GroupTh_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_GroupTh_Edit",Name=TextManager.GetInstance().Edit},
                       new PermissionAction(){Id="N_Web_GroupTh_Delete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // The caption is the same People text as header 42.
            sbMenu.Add(new MenuModel()
            {
                ID = 422,
                Caption = TextManager.GetInstance().People,
                IconId = 422,
                ParentID = 42,
                GhId = "N_Web_Th_Tarafhesab",
                OpenInTabPage = true,
                Href = "General/AccountList",
                PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_Th_Tarafhesab_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_Th_Tarafhesab_Edit",Name=TextManager.GetInstance().Edit},
                       new PermissionAction(){Id="N_Web_Th_Tarafhesab_Delete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // A leaf under header 42 opening General/CurrencyList.
            sbMenu.Add(new MenuModel()
            {
                ID = 423,
                Caption = TextManager.GetInstance().CurrencyTypes,
                IconId = 423,
                ParentID = 42,
                GhId = "N_Web_ArzType",
                OpenInTabPage = true,
                Href = "General/CurrencyList",
                PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_ArzType_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_ArzType_Edit",Name=TextManager.GetInstance().Edit},
                       new PermissionAction(){Id="N_Web_ArzType_Delete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // The last leaf under header 42.
            sbMenu.Add(new MenuModel()
            {
                ID = 424,
                Caption = TextManager.GetInstance().CurrencyRate,
                IconId = 424,
                ParentID = 42,
                GhId = "N_Web_ArzPrice",
                OpenInTabPage = true,
                Href = "General/CurrencyRateList",
                PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_ArzPrice_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_ArzPrice_Edit",Name=TextManager.GetInstance().Edit},
                       new PermissionAction(){Id="N_Web_ArzPrice_Delete",Name=TextManager.GetInstance().Delete}
                  }
            });

            //40 > اطلاعات پایه
            sbMenu.Add(new MenuModel()
            {
                ID = 41,
                Caption = TextManager.GetInstance().InformationBase,
                ParentID = 40,
                IsHeader = true,
            });
            // The user definition entry is added only outside demo mode. In demo mode header 41
            // starts with entry 412.
            if (ConfigurationManager.AppSettings.IsDemo == false)
            {
                // A leaf under header 41 with keys prefixed by "N_Web_User".
                sbMenu.Add(new MenuModel()
                {
                    ID = 411,
                    Caption = TextManager.GetInstance().DefinUser,
                    IconId = 411,
                    ParentID = 41,
                    OpenInTabPage = true,
                    GhId = "N_Web_User",
                    Href = "General/UserList",
                    PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_User_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_User_Edit",Name=TextManager.GetInstance().Edit},
                       new PermissionAction(){Id="N_Web_User_Delete",Name=TextManager.GetInstance().Delete}
                  }
                });
            }
            // A leaf under header 41 opening General/NotificationList.
            sbMenu.Add(new MenuModel()
            {
                ID = 412,
                Caption = TextManager.GetInstance().DefinNotification,
                IconId = 412,
                ParentID = 41,
                GhId = "N_Web_Alarm",
                OpenInTabPage = true,
                Href = "General/NotificationList",
                PermissionAction = new PermissionAction[]
                {
                    new PermissionAction(){Id="N_Web_Alarm_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_Alarm_Edit",Name=TextManager.GetInstance().Edit},
                       new PermissionAction(){Id="N_Web_Alarm_Delete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // The last leaf under header 41.
            sbMenu.Add(new MenuModel()
            {
                ID = 413,
                Caption = TextManager.GetInstance().Branch,
                IconId = 413,
                ParentID = 41,
                GhId = "N_Web_Shobeh",
                OpenInTabPage = true,
                Href = "General/ShobeList",
                PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_Shobeh_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_Shobeh_Edit",Name=TextManager.GetInstance().Edit},
                       new PermissionAction(){Id="N_Web_Shobeh_Delete",Name=TextManager.GetInstance().Delete}
                  }
            });

            //40 > عمومی
            sbMenu.Add(new MenuModel()
            {
                ID = 43,
                Caption = TextManager.GetInstance().General,
                ParentID = 40,
                IsHeader = true,
            });

            // The only leaf under header 43.
            sbMenu.Add(new MenuModel()
            {
                ID = 431,
                Caption = TextManager.GetInstance().ManageFinancialCourse,
                IconId = 431,
                ParentID = 43,
                GhId = "N_Web_Salmali",
                OpenInTabPage = true,
                Href = "General/FinancialYearList",
                PermissionAction = new PermissionAction[]{
                      new PermissionAction(){Id="N_Web_Salmali_Add",Name=TextManager.GetInstance().New},
                       new PermissionAction(){Id="N_Web_Salmali_Edit",Name=TextManager.GetInstance().Edit},
                       new PermissionAction(){Id="N_Web_Salmali_Delete",Name=TextManager.GetInstance().Delete}
                  }
            });

            // The sixth main entry, with a single header 51 below it.
            sbMenu.Add(new MenuModel()
            {
                ID = 50,
                Caption = TextManager.GetInstance().Reports,
                IsMain = true,
                IconId = 50,
                ParentID = 1000,
            });

            //50 > گزارشات
            sbMenu.Add(new MenuModel()
            {
                ID = 51,
                Caption = TextManager.GetInstance().Reports,
                ParentID = 50,
                IsHeader = true,
            });

            // A plain report leaf with no action keys.
            sbMenu.Add(new MenuModel()
            {
                ID = 511,
                Caption = TextManager.GetInstance().AccountingReports,
                IconId = 511,
                ParentID = 51,
                GhId = "N_Web_Hs_Report",
                OpenInTabPage = true,
                Href = "Accounting/ReportAccounting"
            });

            // A report leaf opening Treasury/ReportTreasury.
            sbMenu.Add(new MenuModel()
            {
                ID = 512,
                Caption = TextManager.GetInstance().ReceiptAndPaymentReports,
                IconId = 512,
                ParentID = 51,
                GhId = "N_Web_TRs_Report",
                OpenInTabPage = true,
                Href = "Treasury/ReportTreasury"
            });

            // A report leaf opening Store/ReportStore.
            sbMenu.Add(new MenuModel()
            {
                ID = 513,
                Caption = TextManager.GetInstance().WarehouseReports,
                IconId = 513,
                ParentID = 51,
                GhId = "N_Web_An_Report",
                OpenInTabPage = true,
                Href = "Store/ReportStore"
            });

            // This entry and the next both have ID 514 and IconId 514, and they render as two
            // separate rows in insertion order.
            sbMenu.Add(new MenuModel()
            {
                ID = 514,
                Caption = TextManager.GetInstance().PurchaseAndSaleReports,
                IconId = 514,
                ParentID = 51,
                GhId = "N_Web_Sl_Report",
                OpenInTabPage = true,
                Href = "Sale/SaleReport"
            });

            // Shares ID 514 with the previous entry but has its own GhId and Href, so its row and
            // ghid parameter are its own.
            sbMenu.Add(new MenuModel()
            {
                ID = 514,
                Caption = TextManager.GetInstance().StoreReports,
                IconId = 514,
                ParentID = 51,
                GhId = "N_Web_Shop_Report",
                OpenInTabPage = true,
                Href = "Sale/ShopReport"
            });

            #region حقوق و دستمزد
            //52 دستمزد و حقوق
            sbMenu.Add(new MenuModel()
            {
                ID = 52,
                Caption = TextManager.GetInstance().RightAndSalary,
                IsMain = true,
                IconId = 52,
                ParentID = 1000,
            });

            // Header 53 sits under main entry 52, the last main entry added, which therefore
            // renders last in the top bar.
            sbMenu.Add(new MenuModel()
            {
                ID = 53,
                Caption = TextManager.GetInstance().InformationBase,
                ParentID = 52,
                IsHeader = true,
            });
            // The first leaf under header 53. Its Href has no query, so "?ghid=N_Web_Hd_Kind" is
            // appended.
            sbMenu.Add(new MenuModel()
            {
                ID = 531,
                Caption = TextManager.GetInstance().ContractTypes,
                IconId = 531,
                ParentID = 53,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_Kind",
                Href = "Salary/ContractList"
            });
            // IconId 533 differs from ID 532, so the icon file is 533.svg.
            sbMenu.Add(new MenuModel()
            {
                ID = 532,
                Caption = TextManager.GetInstance().InsuranceJobsTypes,
                IconId = 533,
                ParentID = 53,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_job",
                Href = "Salary/InsuranceJobList"
            });
            // Uses IconId 534, the next ID's number.
            sbMenu.Add(new MenuModel()
            {
                ID = 533,
                Caption = TextManager.GetInstance().EducationTypes,
                IconId = 534,
                ParentID = 53,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_Tahsil",
                Href = "Salary/EducationList"
            });
            // Uses IconId 535.
            sbMenu.Add(new MenuModel()
            {
                ID = 534,
                Caption = TextManager.GetInstance().Workshops,
                IconId = 535,
                ParentID = 53,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_kargah",
                Href = "Salary/WorkshopList"
            });
            // Uses IconId 532, so the icons of 532 to 535 are offset from their IDs.
            sbMenu.Add(new MenuModel()
            {
                ID = 535,
                Caption = TextManager.GetInstance().ServiceLocation,
                IconId = 532,
                ParentID = 53,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_mhazineh",
                Href = "Salary/CostCenterList"
            });
            // A leaf under header 53 whose icon matches its ID.
            sbMenu.Add(new MenuModel()
            {
                ID = 536,
                Caption = TextManager.GetInstance().Staff,
                IconId = 536,
                ParentID = 53,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_karmand",
                Href = "Salary/EmployeList"
            });
            // A leaf under header 53 opening Salary/FactorsList.
            sbMenu.Add(new MenuModel()
            {
                ID = 537,
                Caption = TextManager.GetInstance().SalaryFactors,
                IconId = 537,
                ParentID = 53,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_Amel",
                Href = "Salary/FactorsList"
            });
            // A leaf under header 53 opening Salary/CoefficientList.
            sbMenu.Add(new MenuModel()
            {
                ID = 538,
                Caption = TextManager.GetInstance().SystemCoefficients,
                IconId = 538,
                ParentID = 53,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_Zarayeb",
                Href = "Salary/CoefficientList"
            });
            // The four-digit ID 5311 still hangs under header 53 through ParentID, and it is added
            // last, so it renders after 538.
            sbMenu.Add(new MenuModel()
            {
                ID = 5311,
                Caption = TextManager.GetInstance().DefinOrganizationalPosition,
                IconId = 5311,
                ParentID = 53,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_Post",
                Href = "Salary/OrganizationalPositionList"
            });
            //54 عملیات
            sbMenu.Add(new MenuModel()
            {
                ID = 54,
                Caption = TextManager.GetInstance().Operation,
                ParentID = 52,
                IsHeader = true,
            });
            // The first leaf under header 54.
            sbMenu.Add(new MenuModel()
            {
                ID = 541,
                Caption = TextManager.GetInstance().PersonnelRules,
                IconId = 541,
                ParentID = 54,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_Hokm",
                Href = "Salary/RulingsList"
            });
            // A leaf under header 54 opening Salary/ClockDeviceList.
            sbMenu.Add(new MenuModel()
            {
                ID = 542,
                Caption = TextManager.GetInstance().LoginFromWatchDevice,
                IconId = 542,
                ParentID = 54,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_Import",
                Href = "Salary/ClockDeviceList"
            });
            // A leaf under header 54 opening Salary/FunctionList.
            sbMenu.Add(new MenuModel()
            {
                ID = 543,
                Caption = TextManager.GetInstance().RegisterFunction,
                IconId = 543,
                ParentID = 54,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_ReportMonth",
                Href = "Salary/FunctionList"
            });
            // The last leaf under header 54.
            sbMenu.Add(new MenuModel()
            {
                ID = 544,
                Caption = TextManager.GetInstance().IssuanceSalaryReceipt,
                IconId = 544,
                ParentID = 54,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_Fish",
                Href = "Salary/SalaryReceiptExport"
            });
            //55 مدیریت
            sbMenu.Add(new MenuModel()
            {
                ID = 55,
                Caption = TextManager.GetInstance().Management,
                ParentID = 52,
                IsHeader = true,
            });
            // The first leaf under header 55.
            sbMenu.Add(new MenuModel()
            {
                ID = 551,
                Caption = TextManager.GetInstance().LegalList,
                IconId = 551,
                ParentID = 55,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_List",
                Href = "Salary/SalaryReceiptList"
            });
            // Shares GhId "N_Web_Hd_List" with entry 551, so both rows get the same ghid parameter
            // and pass or fail HasAccess together.
            sbMenu.Add(new MenuModel()
            {
                ID = 552,
                Caption = TextManager.GetInstance().SummaryForm,
                IconId = 552,
                ParentID = 55,
                OpenInTabPage = true,
                GhId = "N_Web_Hd_List",
                Href = "Salary/SummaryFormList"
            });
            #endregion

            // The list holds the entries in insertion order, which is the order CreateValtelixMenu
            // and CreateValtelixSubMenus render them.
            return sbMenu;
        }
    }
}
