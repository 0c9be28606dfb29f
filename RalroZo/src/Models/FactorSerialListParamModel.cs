/*
 * Wraps a list of factor serials; ChangeDocumentStateParamModel extends it.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class FactorSerialListParamModel
    {
        public List<long>FactorSerials { get; set; }
    }
}
