/*
 * StandardSummeryModel holds a code, a nullable Moain code and the text, and the view model adds
 * the Moain name.
 */
namespace RalroZo.Models
{

    public class StandardSummeryModel
    {
        public long Code { get; set; }

        public long? MoainCode { get; set; }
        public string Summery { get; set; }
    }

    public class StandardSummeryViewModel : StandardSummeryModel
    {
        public string MoainName { get; set; }
    }
}
