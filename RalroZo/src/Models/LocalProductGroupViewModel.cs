/*
 * Carries the same group fields as LocalProductGroupModel, but holds full LocalProductModel
 * entries instead of bare codes. Unlike that model, Products has no initializer and stays null
 * until it is assigned.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class LocalProductGroupViewModel
    {
        public int Priority { get; set; }
        public string GroupName { get; set; }
        public string UserCode { get; set; }
        public List<LocalProductModel> Products { get; set; }
    }

    public class LocalProductModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        public string Id { get; set; }
    }
}
