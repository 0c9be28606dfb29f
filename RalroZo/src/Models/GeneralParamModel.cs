/*
 * Empty class with no members, so an instance carries no data.
 */
namespace RalroZo.Models
{
    public class GeneralParamModel
    {
    }
}
