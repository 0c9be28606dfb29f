/*
 * Notice record tied to a web user by CodeWebUser and NameWebUser, with subject, campaign name,
 * body, date and link strings, a font color, and optional raw image bytes alongside a picture URL.
 */
using Utils;

namespace RalroZo.Models
{
    public class NoticeOrderItem
    {
        public long Code { get; set; }
        public int CodeNotice { get; set; }
        public long CodeWebUser { get; set; }
        public string NameWebUser { get; set; }
        public string RegDateTime { get; set; }
        public string Subject { get; set; }
        public string NameCampaign { get; set; }
        public string Body { get; set; }
        public string ExpireDate { get; set; }
        public string WebLink { get; set; }
        public string PicUrl { get; set; }
        public string Tozihat { get; set; }
        public string FontColor { get; set; }
        /// <summary>
        /// Raw bytes that stay null unless set, separate from the PicUrl text.
        /// </summary>
        public byte[] Image { get; set; }
    }
}
