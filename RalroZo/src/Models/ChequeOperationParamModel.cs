/*
 * Input for one operation on an existing cheque article: the operation type, a date and
 * description, an IsReturn flag, and optional bank, cash desk, customer, account, cost center and
 * project codes.
 */
using RalroZo.Utils;

namespace RalroZo.Models
{
    public class ChequeOperationParamModel
    {
        public long ArticleCode { get; set; }
        public string Date { get; set; } 
        public long? BankCode { get; set; }
        public long? CashDeskCode { get; set; }
        public long? CustomerCode { get; set; }
        public EnumManager.TrsOperationType OperationType { get; set; }
        public bool IsReturn { get; set; }
        public string Desc { get; set; } 
        public long? MoainCode { get; set; }
        public long? CostCenterCode { get; set; }
        public long? ProjectCode { get; set; }
    }
}
