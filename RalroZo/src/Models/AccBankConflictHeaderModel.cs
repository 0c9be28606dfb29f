/*
 * Carries bank conflict header data in two layers: the base class holds the parameter fields, and
 * the derived class adds names, dates, counts and the __RowNo_ and __RC values on top of them.
 */
using System;

namespace RalroZo.Models
{
    public class BankConflictHeaderParamModel
    {
        public long Code { get; set; }
        public long TafsilCode { get; set; }
        public long MoainCode { get; set; }
        public string StartDateLocal { get; set; }
        public decimal LastRemained { get; set; }
        public long? PatternCode { get; set; }
        public bool EnterOnlyFromFile { get; set; }
        public bool IsDescOrder { get; set; }
        public string WebServiceUrl { get; set; }
    }
    /// <summary>
    /// StartDate here is a DateTime? beside the inherited StartDateLocal string, and nothing in
    /// these classes keeps the two in step.
    /// </summary>
    public class BankConflictHeaderModel: BankConflictHeaderParamModel
    {
        public string TafsilName { get; set; }
        public string MoainName { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? RegDate { get; set; }
        public string RegDateLocal { get; set; }
        public DateTime? LastDate { get; set; }
        public string LastDateLocal { get; set; }
        public long RecordCount { get; set; }
        public string PatternName { get; set; }

        public int CurrencyDecimalCount { get; set; }

        public long __RowNo_ { get; set; }

        public long __RC { get; set; }
    }
}
