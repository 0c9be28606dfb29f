/*
 * Log entry describing one change: the table and key, the user and mobile number, the operation,
 * computer and branch, a summary, and when it happened.
 */
using System;

namespace RalroZo.Models
{
    public class LogModel
    {
        public long Code { get; set; }
        public string KeyValue { get; set; }
        public string KeyName { get; set; }
        public string UserName { get; set; }
        public long UserCode { get; set; }
        public string MobileNo { get; set; }
        public string TblName { get; set; }
        /// <summary>
        /// The time of the change appears three ways, as ModifyDateLocal and ModifyTime strings and
        /// as a nullable ModifyDate, and none is derived from another.
        /// </summary>
        public string ModifyDateLocal { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyTime { get; set; }
        public string OperationName { get; set; }
        public string ComputerName { get; set; }
        public long BranchCode { get; set; }
        public string Summery { get; set; }
        public long __RC { get; set; }
    }
}
