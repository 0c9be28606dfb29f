/*
 * Describes a unit for editing, and UnitModel adds __RowNo_ and __RC; DecimalCount starts at 3
 * when it is not set.
 */
using RalroZo.Utils;

namespace RalroZo.Models
{
    public class UnitParamModel
    { 
        public long Code { get; set; }
        public string Name { get; set; }
        //تعداد اعشاز قابل قبول با فرمت پولی
        public int DecimalCount { get; set; } = 3;
        public string Summery { get; set; }
    }

    public class UnitModel : UnitParamModel
    {
        public int __RowNo_ { get; set; }
        public long __RC { get; set; }
       
    }
}
