/*
 * Cost center record with an int Code, a long Id and code/name pairs; each nullable code can be
 * null while its matching name stays a plain string.
 */
namespace RalroZo.Models
{
    public class CostCenterModel
    {
        public int Code { get; set; }
        public string Name { get; set; }
        public long Id { get; set; }
        public long? TafsilCode { get; set; }
        public string TafsilName { get; set; }
        public long? MoainCode { get; set; }
        public string MoainName { get; set; }
        public long? ProvinceCode { get; set; }
        public string ProvinceName { get; set; }
        public int? CityCode { get; set; }
        public string CityName { get; set; }
    }
}
