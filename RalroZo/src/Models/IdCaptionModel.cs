/*
 * Pairs a string Id with a Caption string.
 */
namespace RalroZo.Models
{
    public class IdCaptionModel
    {
        public string Caption { get; set; }
        public string Id { get; set; }
    }
}
