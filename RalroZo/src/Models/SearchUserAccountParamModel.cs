/*
 * Search text for user accounts, with an IsUserName flag and a Server name.
 */
namespace RalroZo.Models
{
    public class SearchUserAccountParamModel
    {
        public bool IsUserName { get; set; }
        public string? Search { get; set; }
        public string? Server { get; set; }
    }
}
