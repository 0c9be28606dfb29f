using System.Collections.Generic;

namespace RalroZo.Models
{
    /// <summary>
    /// Outcome of a service call. Result starts true, so a check that finds nothing wrong returns
    /// the model unchanged; a failing check sets it to false and adds its messages. The lists
    /// start empty rather than null, so messages can be added without a null check.
    /// </summary>
    public class ResultModel
    {
        public bool Result { get; set; } = true;
        public List<string> ErrorMessage { get; set; } = new List<string>();
        public List<string> ErrorDescription { get; set; } = new List<string>();
        public List<string> FinalMessage { get; set; } = new List<string>();
        /// <summary>
        /// SQL error numbers or one-based row numbers of the failed lines.
        /// </summary>
        public List<int> ErrorCode { get; set; } = new List<int>();
        /// <summary>
        /// Code of the saved record, as text.
        /// </summary>
        public string ReturnValue { get; set; }
    }
}
