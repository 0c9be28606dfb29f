/*
 * Request and response shapes for fund documents, split into a header and its articles. Each
 * ParamModel holds what a client sends. The class deriving from it adds what a read returns:
 * display names, parsed dates, linked IDs and codes, and row metadata. FundDocumentModel bundles
 * one header with its article list.
 */
using System;
using System.Collections.Generic;

using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

using System.Data.SqlClient;
using Microsoft.Extensions.Logging;

namespace RalroZo.Models
{
    /// <summary>
    /// Both properties start as new empty objects, so a fresh instance never has a null Header or
    /// Articles.
    /// </summary>
    public class FundDocumentModel
    {
        public FundDocumentHeaderModel Header { get; set; } = new FundDocumentHeaderModel();
        public List<FundDocumentArticleModel> Articles { get; set; } = new List<FundDocumentArticleModel>();
    }

    public class FundDocumentHeaderParamModel
    {
        public long DocumentSerial { get; set; }
        public long DocumentNumber { get; set; }
        public long FunderCode { get; set; }
        /// <summary>
        /// The date travels as local text here; FundDocumentHeaderModel adds DocumentDate as a
        /// nullable DateTime beside it.
        /// </summary>
        public string DocumentDateLocal { get; set; }
        public string Summery { get; set; }
        public bool IsConfirm { get; set; }
    }


    public class FundDocumentHeaderModel : FundDocumentHeaderParamModel
    {
        public long? AccDocumentCode { get; set; }
        public DateTime? DocumentDate { get; set; }
        public string FunderName { get; set; }
        public long? FunderMoainCode { get; set; }
        public long? FunderTafsilCode { get; set; }
        public long? FunderProjectCode { get; set; }
        public long? FunderCostCenterCode { get; set; }
        public string FunderMoainName { get; set; }
        public string FunderTafsilName { get; set; }
        public string FunderProjectName { get; set; }
        public string FunderCostCenterName { get; set; }
        /// <summary>
        /// Tafsil, project and cost center each appear as a Code and as an Id, kept in separate
        /// nullable fields.
        /// </summary>
        public long? FunderTafsilId { get; set; }
        public long? FunderProjectId { get; set; }
        public long? FunderCostCenterId { get; set; }
        public decimal? SumPrice { get; set; }
        public string StateName { get; set; }
        public long Year { get; set; }
        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }

    public class FundDocumentArticleParamModel
    {
        public long Index { get; set; }
        public long? MoainCode { get; set; }
        /// <summary>
        /// Articles refer to tafsil, project and cost center by Id; the derived model adds the
        /// matching Code fields.
        /// </summary>
        public long? TafsilId { get; set; }
        public long? ProjectId { get; set; }
        public long? CostCenterId { get; set; }

        public string TrackingDateLocal { get; set; }
        public string TrackingCode { get; set; }
        public string Summery { get; set; }
        public decimal? Price { get; set; }

        /// <summary>
        /// Code is nullable, unlike DocumentSerial on the derived model, which is a non-null long.
        /// </summary>
        public long? Code { get; set; }
    }

    public class FundDocumentArticleModel : FundDocumentArticleParamModel
    {
        public long DocumentSerial { get; set; }
        public string MoainName { get; set; }
        public string TafsilName { get; set; }
        public string CostCenterName { get; set; }
        public string ProjectName { get; set; }
        public long? TafsilCode { get; set; }
        public long? ProjectCode { get; set; }
        public long? CostCenterCode { get; set; }
        public DateTime? TrackingDate { get; set; }

        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }
}
