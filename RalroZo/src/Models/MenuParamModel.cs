/*
 * Carries a list of MenuModel items in Menues.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class MenuParamModel
    {
        public List<MenuModel> Menues { get; set; }
    }
}
