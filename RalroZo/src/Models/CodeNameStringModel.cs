namespace RalroZo.Models
{
    /// <summary>
    /// Code and name pair whose code is text, such as a cheque number or a server index.
    /// </summary>
    public class CodeNameStringModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
