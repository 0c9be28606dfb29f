/*
 * Request carrying one funder code.
 */
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class FunderCodeParamModel
    {
        public long FunderCode { get; set; }
    }
}
