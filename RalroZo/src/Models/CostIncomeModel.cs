/*
 * A cost or income item with its own Id and Code, an optional Moain code and a Kol code.
 * CostIncomeModel adds MoainName, KolName, __RowNo_ and __RC.
 */
namespace RalroZo.Models
{
    public class CostIncomeParamModel
    {
        public long Id { get; set; }
        public long Code { get; set; }
        public string Name { get; set; }
        public long? MoainCode { get; set; }
        public long KolCode { get; set; }
    }

    public class CostIncomeModel: CostIncomeParamModel
    {
        public string MoainName { get; set; }
        public string KolName { get; set; }
        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }
}
