namespace RalroZo.Models
{
    /// <summary>
    /// Request body carrying one record code.
    /// </summary>
    public class CodeParamModel
    {
        public long Code { get; set; }
    }
}
