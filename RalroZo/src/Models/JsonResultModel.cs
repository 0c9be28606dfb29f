namespace RalroZo.Models
{
    /// <summary>
    /// Status code with its payload; result holds the data, or the data already serialized.
    /// </summary>
    public class JsonResultModel
    {
        public int status { get; set; }
        public object result { get; set; }
    }
}
