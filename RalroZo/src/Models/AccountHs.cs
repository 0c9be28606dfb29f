using System.Threading.Tasks;
using System.Data.SqlClient;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Models
{
    /// <summary>
    /// One side of a posting: the Moain with its tafsil, cost center and project, the bank, cash
    /// desk or customer it stands for (AccountType with Code and Name), and the currency amount and
    /// rate it is posted at. The account parts start non-null, so callers set their codes directly.
    /// </summary>
    public class AccountHs
    {
        public AccountType AccountType { get; set; }
        public long Code { get; set; }
        public string Name { get; set; }
        public MoainDto Moain { get; set; } = new MoainDto();
        public HsTafsil Tafsil { get; set; } = new HsTafsil();
        public HsTafsil CostCenter { get; set; } = new HsTafsil();
        public HsTafsil Project { get; set; } = new HsTafsil();
        public long CurrencyCode { get; set; }
        public decimal CurrencyAmount { get; set; }
        public decimal CurrencyRate { get; set; }
        /// <summary>
        /// Whether the Moain takes a tafsil, a cost center or a project; set by SetChildAsync from
        /// the Moain's links.
        /// </summary>
        public bool HasTafsilLink { get; set; }
        public bool HasCostCenterLink { get; set; }
        public bool HasProjectLink { get; set; }

        /// <summary>
        /// Loads the Moain by its Code and takes its link flags, then loads each of tafsil, cost
        /// center and project whose Id or Code is set. Returns false, loading nothing more, when the
        /// Moain is not found. The connection is passed on to every load.
        /// </summary>
        public async Task<bool> SetChildAsync(SqlConnection connection = null)
        {
            if (!await Moain.SetChildAsync(connection))
                return false;

            HasTafsilLink = Moain.HaslinkTafsil;
            HasCostCenterLink = Moain.HaslinkCostCenter;
            HasProjectLink = Moain.HaslinkProject;

            // HsTafsil.SetChildAsync returns without a query when neither its Id nor its Code is
            // set, so a part left empty stays as it is.
            await Tafsil.SetChildAsync(connection);
            await CostCenter.SetChildAsync(connection);
            await Project.SetChildAsync(connection);
            return true;
        }
    }
}
