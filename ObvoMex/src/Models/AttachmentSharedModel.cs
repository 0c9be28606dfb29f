/*
 * Carries an attachment's numeric code, file name and file size.
 */
namespace ObvoMex.Models
{
    public class AttachmentSharedModel
    {
        public long Code { get; set; }
        public string FileName { get; set; }
        public long FileSize { get; set; }
    }
}
