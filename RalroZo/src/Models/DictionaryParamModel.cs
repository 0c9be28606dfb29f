/*
 * Adds a list of DictionaryItemModel entries to the inherited LanguageCode.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class DictionaryParamModel : LanguageCodeParamModel
    {
        public List<DictionaryItemModel> DictionaryItems { get; set; }
    }
}
