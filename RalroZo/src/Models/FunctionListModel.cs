/*
 * Bundles what one form needs: workshops, revenue types, year and month combo items, one
 * HD_Revenue, and a default year and month. Only name is a property; the others are public fields.
 */
using ObvoMex.Models;
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class FunctionListModel
    {
        public List<WorkShopModel> WorkShops;
        public List<HD_RevenueTypes> Types;
        public List<ComboItemSharedModel> Years;
        public List<ComboItemSharedModel> Months;
        public HD_Revenue Revenue;
        public int DefYear;
        public string DefMonth;
        public string name { get; set; }
    }
}
