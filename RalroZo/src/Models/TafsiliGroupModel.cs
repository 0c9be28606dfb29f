namespace RalroZo.Models
{
    /// <summary>
    /// Tafsil group: a VTblMoain row whose Level (Ko_State) is 20, 21 or 22.
    /// </summary>
    public class TafsiliGroupModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public long __RC { get; set; }
    }
}
