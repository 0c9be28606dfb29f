/*
 * Report shapes: parameter definitions and types that describe a report's inputs, values filled in
 * for them, requests to export or save a report, a menu tree of reports, groups and children, and
 * combo and factor-print requests. ReportParamModel returns definitions and types together, and
 * filled ReportParamValueModel lists travel in ExportedReportParamModel or SaveReportParamModel.
 * No member has logic; the only defaults are the "pdf" format strings.
 */
using System.Collections.Generic;
using RalroZo.Utils;

namespace RalroZo.Models
{
    public class ReportParamTypeModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Id { get; set; }
        /// <summary>
        /// IsSystemic is an int, not a bool, so the type alone does not limit it to 0 and 1.
        /// </summary>
        public int IsSystemic { get; set; }
    }

    public class ReportParamValueModel
    {
        /// <summary>
        /// CtrlType is an EnumManager.ControlType here but a plain string in
        /// ReportParamDetailModel, so moving a value between the two needs a conversion.
        /// </summary>
        public EnumManager.ControlType CtrlType { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string Caption { get; set; }
    }

    public class ReportParamDetailModel
    {
        public long Code { get; set; }
        public long SystemId { get; set; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public string CtrlType { get; set; }
        public string ListSql { get; set; }
        public string DefValue { get; set; }
        /// <summary>
        /// CtrlLeft, CtrlTop, CtrlHeight and CtrlWidth are four long values that read 0 when not
        /// set.
        /// </summary>
        public long CtrlLeft { get; set; }
        public long CtrlTop { get; set; }
        public long CtrlHeight { get; set; }
        public long CtrlWidth { get; set; }
        public bool IsEnabled { get; set; }
        public bool NeedInit { get; set; }
        public string Tozihat { get; set; }
        public int OrderView { get; set; }

        /// <summary>
        /// No initializer, so ComboValues is null until filled.
        /// </summary>
        public List<CodeNameStringModel> ComboValues { get; set; }
    }

    public class ReportParamModel
    {
        public List<ReportParamDetailModel> Parameters { get; set; }
        public List<ReportParamTypeModel> ReportTypes { get; set; }
    }

    public class GetReportParamsModel
    {
        public string ReportGroupName { get; set; }
    }

    public class ExportedReportParamModel
    {
        public string reportId { get; set; }
        public List<ReportParamValueModel> parameters { get; set; }
        public string dynamicParameters { get; set; }
        public string filter { get; set; }
        /// <summary>
        /// Every new instance starts with "pdf" and keeps it unless another value is assigned.
        /// </summary>
        public string format { get; set; } = "pdf";
    }

    public class ReportModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// ReportGroups is a public field, not a property, with no initializer, so it is null until
        /// assigned; ReportGroupModel.ReportChildren below is the same.
        /// </summary>
        public List<ReportGroupModel> ReportGroups;
    }

    public class ReportGroupModel
    {
        public string Name { get; set; }
        public List<ReportChildModel> ReportChildren;
    }

    public class ReportChildModel
    {
        public string Name { get; set; }
        /// <summary>
        /// Each child also keeps its GroupName as a string besides sitting in a group's
        /// ReportChildren list.
        /// </summary>
        public string GroupName { get; set; }
        public string Icon { get; set; }
    }

    /// <summary>
    /// Same members and the same "pdf" default as ExportedReportParamModel, yet not related by
    /// inheritance, so an instance of one cannot be passed as the other.
    /// </summary>
    public class SaveReportParamModel
    {
        public string reportId { get; set; }
        public List<ReportParamValueModel> parameters { get; set; }
        public string dynamicParameters { get; set; }
        public string filter { get; set; }
        public string format { get; set; } = "pdf";
    }

    public class ReportComboInnerParamModel
    {
        /// <summary>
        /// ComboCode is a long while SelectedCode is a string; PageNo is an int that reads 0 when
        /// omitted.
        /// </summary>
        public long ComboCode { get; set; }
        public string Search { get; set; }
        public string SelectedCode { get; set; }
        public int PageNo { get; set; }
        public string Name { get; set; }
    }

    public class GetFactorPrintParamModel
    {
        public long Code { get; set; }

        public string ReportId { get; set; }
    }
}
