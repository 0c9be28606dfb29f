/*
 * Survey input kept as two strings, Selected and Desc, with nothing parsed here.
 */
namespace RalroZo.Models
{
    public class SurveyParamModel
    {
        public string Selected { get; set; }
        public string Desc { get; set; }
    }
}
