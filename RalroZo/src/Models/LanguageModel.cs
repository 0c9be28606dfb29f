/*
 * Holds Name and FullName strings, with the same shape as FullNameParamModel.
 */
namespace RalroZo.Models
{
    public class LanguageModel
    {
        public string Name { get; set; }
        public string FullName { get; set; }
    }
}
