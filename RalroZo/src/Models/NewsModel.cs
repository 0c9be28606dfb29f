/*
 * News items, a wrapper holding one NewsModel, and a list request that adds OnlyIsActive to
 * FilterParamModel's members.
 */
namespace RalroZo.Models
{
    public class NewsModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public string WebLink { get; set; }
        public string Body { get; set; }
        public string RegDate { get; set; }
        /// <summary>
        /// Each end of the window is two strings, date and time apart; nothing here parses or
        /// orders them.
        /// </summary>
        public string FromDateLocal { get; set; }
        public string FromTime { get; set; }
        public string ToDatelocal { get; set; }
        public string ToTime { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// AttCodes is one string, and the picture may come as Picture bytes or as the FileImage
        /// string.
        /// </summary>
        public string AttCodes { get; set; }
        public byte[] Picture { get; set; }
        public string FileImage { get; set; }
    }

    public class NewsParamModel
    {
        public NewsModel News { get; set; }
    }

    public class GetBulletinListParamModel : FilterParamModel
    {
        public bool OnlyIsActive { get; set; }
    }
}
