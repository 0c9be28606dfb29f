/*
 * Result holder whose ResultList starts as an empty list, so callers can add DbChangeStateModel
 * entries without a null check.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class DbChangeResultModel
    {
        public List<DbChangeStateModel> ResultList { get; set; } = new List<DbChangeStateModel>();
    }

    public class DbChangeStateModel
    {
        public long State { get; set; }
        public long Code { get; set; }
        public string Message { get; set; }
    }
}
