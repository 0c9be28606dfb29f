namespace RalroZo.Models
{
    /// <summary>
    /// A record named either by Code or by Id; the one not given stays null.
    /// </summary>
    public class CoseIdNullableParamModel
    {
        public long? Code { get; set; }
        public long? Id { get; set; }
    }
}
