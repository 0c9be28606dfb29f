/*
 * Menu tree data. Each MenuModel points to its parent through ParentID and may carry permission
 * actions and an AddButtonMenuModel. AccessPermissionRole groups role actions with permitted
 * menus, and each menu is identified by GhId and Href.
 */
using System;

namespace RalroZo.Models
{
    public class MenuModel
    {
        public long ID { get; set; }
        public long ParentID { get; set; }
        public string Caption { get; set; }
        public int IconId { get; set; }
        public string Href { get; set; }
        public bool IsActive { get; set; }
        public bool IsMobile { get; set; }
        public bool OpenInTabPage { get; set; }
        public bool IsExpand { get; set; }
        public bool IsMain { get; set; }
        public bool IsHeader { get; set; }
        public string GhId { get; set; }
        public long Height { get; set; }
        public long Width { get; set; }
        public long DocumentTypeCode { get; set; }
        public long DocumentTypeParentCode { get; set; }
        public long? SaleSystemCode { get; set; }
        public long? SaleSystemParentCode { get; set; }
        public bool CloseAfterLoading { get; set; } = true;
        /// <summary>
        /// PermissionAction and AddButton have no initializer, so they stay null until assigned.
        /// </summary>
        public PermissionAction[] PermissionAction { get; set; }
        public AddButtonMenuModel AddButton { get; set; }

        /// <summary>
        /// Makes every new item active with a non-null GhId; CloseAfterLoading is also true by
        /// default.
        /// </summary>
        public MenuModel()
        {
            IsActive = true;
            GhId = "";
        }
    }

    public class AddButtonMenuModel
    {
        public string Caption { get; set; }
        public int IconId { get; set; }
        public string Href { get; set; }
        public bool IsActive { get; set; }
        public bool OpenInTabPage { get; set; }
        public string GhId { get; set; }
        public long Height { get; set; }
        public long Width { get; set; }

        /// <summary>
        /// Same defaults as MenuModel: active, with a non-null GhId.
        /// </summary>
        public AddButtonMenuModel()
        {
            IsActive = true;
            GhId = "";
        }
    }

    public class PermissionAction
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class AccessPermissionMenu
    {
        public string GhId { get; set; }
        public string Href { get; set; }
    }
    public class AccessPermissionRole
    {
        /// <summary>
        /// Both lists start null, so they must be assigned before items are added.
        /// </summary>
        public System.Collections.Generic.List<UserRoleDetailModel> Action { get; set; }
        public System.Collections.Generic.List<AccessPermissionMenu> Menu { get; set; }
    }
}
