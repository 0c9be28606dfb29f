/*
 * Job entry with an int Code, a Name and a string CodeInsur.
 */
namespace RalroZo.Models
{
    public class InsurJobModel
    {
        public int Code { get; set; }
        public string Name { get; set; }
        public string CodeInsur { get; set; }
    }
}
