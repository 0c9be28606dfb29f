/*
 * Holds one LanguageCode string; DictionaryParamModel builds on it.
 */
namespace RalroZo.Models
{
    public class LanguageCodeParamModel
    {
        public string LanguageCode { get; set; }
    }
}
