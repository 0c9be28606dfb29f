/*
 * A branch record and a request wrapper holding one BranchModel; TafsilCode is nullable, so a
 * branch may have none.
 */
namespace RalroZo.Models
{
    public class BranchModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }

        public long? TafsilCode { get; set; }
    }

    public class BranchParamModel
    {
        public BranchModel Branch { get; set; }
    }
}
