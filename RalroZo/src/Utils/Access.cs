/*
 * Passes ghId to GeneralServices.GetButtonAccessAsync and returns the list of strings it gives
 * unchanged.
 */
namespace RalroZo.Utils
{
    using RalroZo.Dal;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class Access
    {
        public static async Task<List<string>> GetButton(string ghId)
        {
            List<string> result = await GeneralServices.GetButtonAccessAsync(ghId);
            return result;
        }
    }
}
