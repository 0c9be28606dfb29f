/*
 * Stock of one product in one store and unit, with a decimal Count.
 */
namespace RalroZo.Models
{
    public class StockModel
    {
        public decimal Count { get; set; }
        public string AnbarName { get; set; }
        public long AnbarCode { get; set; }
        public string UnitName { get; set; }
        public string Shenaseh { get; set; }
        /// <summary>
        /// Code_Kala is an int, unlike the long codes elsewhere, so product codes must fit int
        /// range.
        /// </summary>
        public int Code_Kala { get; set; }
        public long? CodePart { get; set; }
        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }
}
