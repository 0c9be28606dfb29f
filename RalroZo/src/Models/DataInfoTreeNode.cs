using System.Collections.Generic;

namespace RalroZo.Models
{
    /// <summary>
    /// Info of a chart node together with the tafsil groups linked to it; the linked list is
    /// filled for a Moain node only.
    /// </summary>
    public class DataInfoTreeNode
    {
        public AccountNodeInfo DataInfo { get; set; }
        public List<MoainLinkedTafsilGroup> MoainLinked { get; set; }
    }
}
