namespace RalroZo.Models
{
    /// <summary>
    /// Reply of the central web service: ReturnValue tells success, ReturnCode carries the code it
    /// returns and Errors the error text when it fails.
    /// </summary>
    public class ServiceResultModel
    {
        public bool ReturnValue { get; set; }
        public string ReturnCode { get; set; }
        public string Errors { get; set; }
    }
}
