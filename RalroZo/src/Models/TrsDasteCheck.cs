/*
 * Plain data holder that pairs a number range, AzNumber to ToNumber, and some text fields with a
 * BankDto, which starts as an empty instance rather than null.
 */
namespace RalroZo.Models
{
    public class TrsDasteCheck
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public long AzNumber { get; set; }
        public long ToNumber { get; set; }
        public string Summery { get; set; }

        public BankDto Bank { get; set; } = new BankDto();

        public string PrintForm { get; set; }
    }
}
