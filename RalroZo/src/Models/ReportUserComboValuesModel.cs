/*
 * Maps a ReportName to a list of CodeValueModel entries, each a long Code with a string Value.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class ReportUserComboValuesModel
    {
        public string ReportName { get; set; }
        public List<CodeValueModel> Values { get; set; }
    }

    public class CodeValueModel
    {
        public long Code { get; set; }
        public string Value { get; set; }
    }
}
