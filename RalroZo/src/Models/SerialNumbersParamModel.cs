/*
 * Wraps a list of serial number strings.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class SerialNumbersParamModel
    {
        public List<string> SerialNumbers { get; set; }
    }
}
