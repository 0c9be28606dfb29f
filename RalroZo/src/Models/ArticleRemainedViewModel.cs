/*
 * Adds debit and credit remainder values to the article view row.
 */
namespace RalroZo.Models
{
    public class ArticleRemainedViewModel : ArticleViewModel
    {
        public decimal DebitRemained { get; set; }

        public decimal CreditRemained { get; set; }

    }
}
