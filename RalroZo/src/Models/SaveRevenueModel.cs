/*
 * A batch of HD_Revenue rows to save, plus an IgnoreLast flag.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class SaveRevenueModel
    {
        public List<HD_Revenue> Revenues;
        public bool IgnoreLast;
    }
}
