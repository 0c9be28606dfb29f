/*
 * Cities linked to a province by ProvinceCode, plus a combo request that adds ProvinceCode to the
 * members inherited from FilterComboParamModel.
 */
namespace RalroZo.Models
{
    public class ProvinceCodeComboParamModel : FilterComboParamModel
    {
        public long ProvinceCode { get; set; }
    }

    public class CityModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public long ProvinceCode { get; set; }
    }
}
