/*
 * ShModel pairs one Sh1Model with a list of Sh2Model. Both are flat sets of single-letter string
 * fields, each with an Id and ending in Z.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
   public class ShModel
    {
        /// <summary>
        /// Neither property is initialized, so Sh1 and Sh2 are null on a new ShModel until they are
        /// assigned.
        /// </summary>
        public Sh1Model Sh1 { get; set; }
        public List<Sh2Model> Sh2 { get; set; }
    }

    public class Sh1Model
    {
        /// <summary>
        /// Id is a string here but a long in Sh2Model.
        /// </summary>
        public string Id { get; set; }
        public string A { get; set; }
        public string B { get; set; }
        public string C { get; set; }
        public string D { get; set; }
        public string E { get; set; }
        public string F { get; set; }
        public string G { get; set; }
        public string H { get; set; }
        public string I { get; set; }
        public string J { get; set; }
        public string K { get; set; }
        public string L { get; set; }
        public string M { get; set; }
        public string N { get; set; }
        public string O { get; set; }
        public string Z { get; set; }
    }

    public class Sh2Model
    {
        public long Id { get; set; }
        public string A { get; set; }
        public string B { get; set; }
        public string C { get; set; }
        public string D { get; set; }
        public string E { get; set; }
        public string F { get; set; }
        public string Z { get; set; }
    }
}
