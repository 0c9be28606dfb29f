/*
 * Wraps a list of LocalProductGroupModel entries in a single body.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class LocalProductGroupListParamModel
    {
        public List<LocalProductGroupModel> LocalProductGroup { get; set; }
    }
}
