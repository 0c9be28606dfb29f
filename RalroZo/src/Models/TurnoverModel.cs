/*
 * Adds remainders and a remained-state string to the full article detail row.
 */
namespace RalroZo.Models
{

    public class TurnoverModel : ArticleDetailViewModel
    {
        public decimal Remained { get; set; }

        public decimal CurrencyRemained { get; set; }


        public string RemainedState { get; set; }
    }
}
