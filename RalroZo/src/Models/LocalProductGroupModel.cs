/*
 * Group record that lists its member products only by long code. Products starts as an empty list
 * rather than null.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class LocalProductGroupModel
    {
        public int Priority { get; set; }
        public string GroupName { get; set; }
        public string UserCode { get; set; }

        public List<long> Products { get; set; } =
            new List<long>();
    }
}
