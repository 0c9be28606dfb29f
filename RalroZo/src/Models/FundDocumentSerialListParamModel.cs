/*
 * Lists of codes sent for batch actions on fund documents. FundDocumentStateParamModel adds one
 * boolean State alongside the list.
 */
using System.Collections.Generic;
using Utils;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;
using Microsoft.Extensions.Options;

namespace RalroZo.Models
{
    public class FundDocumentSerialListParamModel
    {
        public List<long> CodeList { get; set; }
    }

    public class FundDocumentStateParamModel : FundDocumentSerialListParamModel
    {
        public bool State { get; set; }
    }
}
