/*
 * Plain group record whose Code defaults to -1, with nullable Name and Summery.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Utils;

namespace RalroZo.Models
{
    public class CustomerGroupModel
    {
        public long Code { get; set; } = -1;
        public string? Name { get; set; }
        public string? Summery { get; set; }
    }
}
