/*
 * Funder data in two layers. FunderParamModel carries the editable fields and the assigned users
 * as plain codes. FunderModel adds the tafsil code, display names, a UsersStr text, a Remained
 * amount and row metadata.
 */
using System.Collections.Generic;
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

using System.Data.SqlClient;
using Microsoft.Extensions.Logging;

namespace RalroZo.Models
{
    public class FunderParamModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public long CustomerCode { get; set; }
        public long FunderTypeCode { get; set; }
        public long MoainCode { get; set; }
        public long? CostCenterCode { get; set; }
        public long? ProjectCode { get; set; }
        public string Summery { get; set; }

        /// <summary>
        /// Starts as an empty list, so a funder with no users has an empty list rather than null.
        /// </summary>
        public List<long> Users { get; set; } = new List<long>();
    }

    public class FunderModel : FunderParamModel
    {
        public long TafsilCode { get; set; }
        public string CustomerName { get; set; }
        public string FunderTypeName { get; set; }
        public string MoainName { get; set; }
        public string CostCenterName { get; set; }
        public string ProjectName { get; set; }
        public string UsersStr { get; set; }
        public decimal Remained { get; set; }
        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }
}
