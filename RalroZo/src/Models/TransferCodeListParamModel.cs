/*
 * Request carrying a list of transfer codes for an action on several at once.
 */
using System.Collections.Generic;
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class TransferCodeListParamModel
    {
        public List<long> CodeList { get; set; }
    }
}
