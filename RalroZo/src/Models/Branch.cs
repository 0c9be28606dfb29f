using static RalroZo.Utils.ConstManager;

namespace RalroZo.Models
{
    /// <summary>
    /// Branch a document is saved under; it starts as the signed-in user's branch, null when the
    /// user has none.
    /// </summary>
    public class Branch
    {
        public long? Code { get; set; } = LoginInfo?.BranchCode;
    }
}
