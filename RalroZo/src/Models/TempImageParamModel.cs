/*
 * Request data holding one PictureUrl string.
 */
namespace RalroZo.Models
{
   public class TempImageParamModel
    {
        public string PictureUrl { get; set; }
    }
}
