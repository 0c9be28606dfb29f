/*
 * Parameter object carrying a single IsDownload flag.
 */
namespace RalroZo.Models
{
    public class DownloadParamModel
    {
        public bool IsDownload { get; set; }
    }
}
