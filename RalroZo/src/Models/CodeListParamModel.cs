using System.Collections.Generic;

namespace RalroZo.Models
{
    /// <summary>
    /// Request body carrying several record codes.
    /// </summary>
    public class CodeListParamModel
    {
        public List<long> Codes { get; set; }
    }
}
