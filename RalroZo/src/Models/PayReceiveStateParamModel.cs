/*
 * Batch request: a list of codes sent together with one IsCertain value.
 */
using System.Collections.Generic;
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class PayReceiveStateParamModel
    {
        public List<long> CodeList { get; set; }
        public bool IsCertain { get; set; }
    }
}
