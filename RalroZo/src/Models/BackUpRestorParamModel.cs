/*
 * Request data for a backup or restore: a Path string and an int Type that reads 0 when omitted.
 */
namespace RalroZo.Models
{
    public class BackUpRestorParamModel
    {
        public string Path { get; set; }
        public int Type { get; set; }
    }
}
