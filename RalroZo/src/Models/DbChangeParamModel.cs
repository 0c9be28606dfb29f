/*
 * Parameter object holding one flag, WithCanceled, and nothing else.
 */
namespace RalroZo.Models
{
    public class DbChangeParamModel
    {
        public bool WithCanceled { get; set; }
    }
}
