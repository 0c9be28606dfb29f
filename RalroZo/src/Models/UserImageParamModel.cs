/*
 * Wraps one nullable FileImage string for a user image request.
 */
namespace RalroZo.Models
{
    public class UserImageParamModel
    {
        public string? FileImage { get; set; }
    }
}
