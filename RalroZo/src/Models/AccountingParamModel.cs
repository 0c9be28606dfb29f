/*
 * Collects request shapes for accounting operations as classes nested inside AccountingParamModel,
 * which has no members of its own. Many derive from FilterParamModel, FilterMultiSelectParamModel,
 * FilterComboParamModel or CodeListParamModel to reuse their fields. Outside code names them
 * through the outer class, for example AccountingParamModel.DocumentParamModel. Nullable fields
 * can be left unset, while plain value fields hold zero or false unless set.
 */
using RalroZo.Models;
using System.Collections.Generic;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Models
{
    public class AccountingParamModel
    {
        #region Document ParamModel
        /// <summary>
        /// Bundles a document save request: the header, its articles, its attachments and
        /// PrintAfter, which defaults to false.
        /// </summary>
        public class DocumentParamModel
        {
            public DocumentHeaderModel Header { get; set; }
            public List<ArticleModel> Articles { get; set; }
            public List<GnAttch> Attachment { get; set; }
            public bool PrintAfter { get; set; }
        }

        /// <summary>
        /// Adds code and date ranges to the multi-select filter; each bound is nullable or a
        /// string, so any one can be left out.
        /// </summary>
        public class DocumentFilterParamModel : FilterMultiSelectParamModel
        {
            public long? FromDocumentCode { get; set; }
            public long? ToDocumentCode { get; set; }
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public AccDocumentStateCode? DocumentStateCode { get; set; }
        }

        /// <summary>
        /// Same ranges as DocumentFilterParamModel, but built on FilterParamModel and narrowed by
        /// document type instead of state.
        /// </summary>
        public class UserDocumentFilterParamModel : FilterParamModel
        {
            public long? FromDocumentCode { get; set; }
            public long? ToDocumentCode { get; set; }
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public AccDocumentType? AccDocumentTypeCode { get; set; }
        }

        /// <summary>
        /// Year is nullable while DocumentCode is not, so a request without a code carries 0; the
        /// three flags default to false.
        /// </summary>
        public class GetDocumentParamModel
        {
            public long DocumentCode { get; set; }
            public long? Year { get; set; }
            public bool IsNote { get; set; }
            public bool IsCopy { get; set; }
            public bool LoadDetail { get; set; }
        }
        public class DeleteDocumentParamModel
        {
            /// <summary>
            /// Codes are strings here, unlike the long lists in BankConflictRelationParamModel and
            /// LinkCodeListParamModel.
            /// </summary>
            public List<string> Codes { get; set; }
            public bool IsNote { get; set; }
        }

        public class ChangeAccDocumentStateParamModel
        {
            public List<string> Codes { get; set; }
            /// <summary>
            /// Both states are non-nullable enums, so an omitted one holds the enum's zero value,
            /// not null.
            /// </summary>
            public AccDocumentStateCode FromState { get; set; }
            public AccDocumentStateCode ToState { get; set; }
        }

        public class FinalizeDocumentParamModel
        {
            public string ToDate { get; set; }
            public bool AutoCertain { get; set; }
        }
        #endregion

        #region Article ParamModel
        public class ArticleCodelistParamModel
        {
            public List<long> ArticleCodeList { get; set; }
        }
        public class ArticleFilterParamModel : FilterMultiSelectParamModel
        {
            public long DocumentCode { get; set; }
            public bool IsNote { get; set; }
        }
        public class ArticleCountParamModel
        {
            public long MoainCode { get; set; }
            /// <summary>
            /// Only MoainCode is a plain long; the three ids below it are nullable and may each be
            /// null.
            /// </summary>
            public long? TafsilId { get; set; }
            public long? CostCenterId { get; set; }
            public long? ProjectId { get; set; }
        }
        #endregion

        #region Helper ParamModel
        public class GetMoainListParamModel : FilterComboParamModel
        {
            public long? KolCode { get; set; }
            public bool CheckActive { get; set; }
        }
        public class GetMoainLinkedTafsilGroupParamModel : FilterComboParamModel
        {
            public long? TafsilGroupCode { get; set; }
        }

        public class GetKolParamModel : FilterComboParamModel
        {
            public long? GroupCode { get; set; }
        }

        public class GetNewHeadingCodeParamModel
        {
            /// <summary>
            /// Code and Level travel together; Level is a non-nullable enum and holds its zero
            /// value when omitted.
            /// </summary>
            public long Code { get; set; }
            public AccountingLevels Level { get; set; }
        }

        public class GetNewTafsilIdParamModel
        {
            public long TafsilGroupCode { get; set; }
        }

        public class GetTafsilRemainedParamModel
        {
            public long? TafsilId { get; set; }
            public long? CostCenterId { get; set; }
            public long? ProjectId { get; set; }
            public long MoainCode { get; set; }
        }

        public class TafsilGroupLevelParamModel : FilterComboParamModel
        {
            /// <summary>
            /// Level is a non-nullable TafsilLevelEnum and is inherited by TafsilListParamModel.
            /// </summary>
            public TafsilLevelEnum Level { get; set; }
        }
        /// <summary>
        /// Chains FilterComboParamModel, TafsilGroupLevelParamModel and this class, so a request
        /// carries the combo filter fields, Level and the three nullable fields below.
        /// </summary>
        public class TafsilListParamModel : TafsilGroupLevelParamModel
        {
            public long? MoainCode { get; set; }
            public long? TafsilGroupCode { get; set; }
            /// <summary>
            /// NotAssignToCustomer is a nullable bool with three states: true, false, or null when
            /// not set.
            /// </summary>
            public bool? NotAssignToCustomer { get; set; }
        }
        public class GetTafsilGroupLinkedMoainParamModel : FilterComboParamModel
        {
            public long MoainCode { get; set; }
        }
        public class GetCostCenterProjectParamModel
        {
            public long MoainCode { get; set; }
        }

        /// <summary>
        /// Inherits MoainCode and the three nullable ids from ArticleCountParamModel and adds the
        /// article rows.
        /// </summary>
        public class ExchangeCurrencyDocumentParamModel : ArticleCountParamModel
        {
            public List<ArticleViewModel> Articles { get; set; }
        }
        public class GetCurrencyConquestParamModel : FilterComboParamModel
        {
            public long CurrencyCode { get; set; }
            public decimal CurrencyRate { get; set; }
            public string ToDate { get; set; }
        }



        public class GetBankConflictHeaderParamModel
        {
            public long Code { get; set; }
            public string FromDate { get; set; }
        }
        /// <summary>
        /// Carries a batch of manual bank rows with the conflict header code and a start date
        /// string.
        /// </summary>
        public class SaveManualBankTurnoverParamModel
        {
            public List<ManualBankTurnoverModel> ManualBankTurnoverList { get; set; }
            public string FromDate { get; set; }
            public long ConflictBankCode { get; set; }
        }
        public class GetManualBankTurnoverParamModel
        {
            public long ConflictBankCode { get; set; }
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public bool? PassState { get; set; }

        }
        /// <summary>
        /// Holds two separate code lists; nothing here ties their lengths or order together.
        /// </summary>
        public class BankConflictRelationParamModel
        {
            public List<long> ManualBankTurnoverCodeList { get; set; }
            public List<long> ArticleBankTurnoverCodeList { get; set; }
        }
        public class LinkCodeListParamModel
        {
            public List<long> LinkCodeList { get; set; }
        }

        public class GetReferenceDocumentParamModel : FilterMultiSelectParamModel
        {
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            /// <summary>
            /// ConfirmState null leaves confirmation unset, unlike
            /// ConfirmReferenceDocumentParamModel.State, which is a plain bool.
            /// </summary>
            public bool? ConfirmState { get; set; }
        }
        public class GetNoneReferenceDocumentParamModel : FilterMultiSelectParamModel
        {
            public bool IsSelected { get; set; }
            public List<long> CodeList { get; set; }
        }
        public class GetReferenceDocumentDetailParamModel : FilterParamModel
        {
            public long Code { get; set; }
        }
        public class SaveReferenceDocumentParamModel
        {
            public List<long> DocumentCodeList { get; set; }
            /// <summary>
            /// SaveType and AutoDateType are non-nullable enums that hold their zero value when
            /// omitted.
            /// </summary>
            public ReferenceDocSaveType SaveType { get; set; }

            public ReferenceDocDateType AutoDateType { get; set; }


            public string DocumentDate { get; set; }
            public string Summery { get; set; }
        }
        /// <summary>
        /// Adds a single bool State to the code list that CodeListParamModel carries.
        /// </summary>
        public class ConfirmReferenceDocumentParamModel : CodeListParamModel
        {
            public bool State { get; set; }
        }


        /// <summary>
        /// Pairs From and To values for four fields; the two Moain codes are plain longs, the other
        /// six are nullable.
        /// </summary>
        public class TransferAccountParamModel
        {
            public long FromMoainCode { get; set; }
            public long ToMoainCode { get; set; }
            public long? FromTafsilId { get; set; }
            public long? ToTafsilId { get; set; }
            public long? FromCostCenterId { get; set; }
            public long? ToCostCenterId { get; set; }
            public long? FromProjectId { get; set; }
            public long? ToProjectId { get; set; }
        }




        #endregion


        #region Reports
        /// <summary>
        /// Every filter here is nullable or a string, including the year and number ranges, which
        /// are text in this class.
        /// </summary>
        public class GetTurnoverParamModel : FilterParamModel
        {
            public long? GroupCode { get; set; }
            public long? KolCode { get; set; }
            public long? MoainCode { get; set; }
            public long? TafsilCode { get; set; }
            public long? ProjectCode { get; set; }
            public long? CostCenterCode { get; set; }
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public string FromYear { get; set; }
            public string ToYear { get; set; }
            public string FromNo { get; set; }
            public string ToNo { get; set; }
        }

        /// <summary>
        /// Adds flags on top of GetTurnoverParamModel; the Has flags default to false, while
        /// FinalizedState and IsCertain can stay null.
        /// </summary>
        public class GetReportHybridBrowsingParamModel : GetTurnoverParamModel
        {

            public bool HasFirst { get; set; }
            public bool HasNormal { get; set; }
            public bool HasClose { get; set; }
            public bool HasEnd { get; set; }
            public bool? FinalizedState { get; set; }
            public bool? IsCertain { get; set; }
            public AccountingLevels Level { get; set; }
            public bool HasTurnover { get; set; }
        }

        public class TafsilTurnoverParamModel : FilterParamModel
        {
            public long? MoainCode { get; set; }
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            /// <summary>
            /// Year is a plain long here, whereas FromNo and ToNo stay strings.
            /// </summary>
            public long Year { get; set; }
            public string FromNo { get; set; }
            public string ToNo { get; set; }
            public bool HasTurnover { get; set; }
        }

        /// <summary>
        /// Unlike GetTurnoverParamModel, account filters are strings here and the year and number
        /// ranges are plain longs, so omitted bounds read as 0.
        /// </summary>
        public class AccTurnoverParamModel
        {
            /// <summary>
            /// Backing field for Currency; it starts null, so a request that never sets Currency
            /// reports null.
            /// </summary>
            private long? currency = null;
            public string Group { get; set; }
            public string Kol { get; set; }
            public string Moain { get; set; }
            public string Tafsil { get; set; }
            public string Project { get; set; }
            public string CostCenter { get; set; }
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public long FromYear { get; set; }
            public long ToYear { get; set; }
            public long FromNo { get; set; }
            public long ToNo { get; set; }
            public bool? FinalizedState { get; set; }
            public bool HasFirst { get; set; }
            public bool HasEnd { get; set; }
            public bool HasNormal { get; set; }
            public bool HasClose { get; set; }
            public bool HasTurnover { get; set; }
            public long? Currency { get => currency; set => currency = value; }
        }
        #endregion

        public class GetAttachFileUrlParamModel
        {
            public long FileId { get; set; }
        }

        public class GetStandardSummeryParamModel : FilterParamModel
        {
            public long? MoainCode { get; set; }
        }
        /// <summary>
        /// Property names are lower-case; renaming them changes the names that name-based
        /// serializers and binders look for.
        /// </summary>
        public class NodeInfoParamModel
        {
            public long? id { get; set; }
            public int depth { get; set; }
        }

        /// <summary>
        /// Adds text, a string parentId and a nullable level, so parentId is text while the
        /// inherited id is a nullable long.
        /// </summary>
        public class TreeParamModel : NodeInfoParamModel
        {
            public string text { get; set; }
            public string parentId { get; set; }
            public int? level { get; set; }
        }
    }
}
