/*
 * Passes a list of wage factor codes, as long values, for building a sample file.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class SampleFileParamModel
    {
        //ردیف های حقوق
        public List<long> WageFactors { get; set; }
    }
}
