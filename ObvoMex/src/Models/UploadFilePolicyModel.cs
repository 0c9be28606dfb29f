/*
 * Sets upload limits: allowed extensions, which start null, a maximum size and a maximum file
 * count.
 */
namespace ObvoMex.Models
{
    public class UploadFilePolicyModel
    {
        public string[] AllowFileExtension { get; set; }
        public long AllowFileSize { get; set; } = 8388608;
        public long AllowFileCount { get; set; } = 5;
    }
}
