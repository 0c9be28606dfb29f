using System.Collections.Generic;

namespace RalroZo.Models
{
    /// <summary>
    /// The fourth-level accounts open to one Moain: tafsils, cost centers and projects.
    /// </summary>
    public class Level4AccountModel
    {
        public List<TafsilViewModel> Tafsil { get; set; }
        public List<TafsilViewModel> CostCenter { get; set; }
        public List<TafsilViewModel> ProjectCenter { get; set; }
    }
}
