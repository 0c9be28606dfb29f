/*
 * Wraps a single long ArticleCode value for one request.
 */
namespace RalroZo.Models
{
    public class  ArticleCodeParamModel
    {
        public long ArticleCode { get; set; }
    }

}
