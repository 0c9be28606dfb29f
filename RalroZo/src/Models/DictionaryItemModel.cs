/*
 * One dictionary entry: row number, name, value, comment, a separate ValueDb string, language and
 * a long TokenCode.
 */
using Utils;

namespace RalroZo.Models
{
    public class DictionaryItemModel
    {
        public int Row { get; set; }
        public string? Name { get; set; }
        public string? Value { get; set; }
        public string? Comment { get; set; }
        public string? ValueDb { get; set; }
        public string? Lang { get; set; }
        public long TokenCode { get; set; }
    }
}
