/*
 * One POS log row: local date-time text, approve text, PAN, a whole-number amount, a reference
 * number, a terminal ID, an error description and the POS code.
 */
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;
namespace RalroZo.Models
{
    public class PosLogModel
    {
        public long Code { get; set; }
        public string TransferDateTimeLocal { get; set; }
        public string Approve { get; set; }
        public string PAN { get; set; }
        public long Amount { get; set; }
        public string ReferenceNo { get; set; }
        public string TerminalId { get; set; }
        public string ErrorDescription { get; set; }
        public long PosCode { get; set; }
    }
}
