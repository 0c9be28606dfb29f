/*
 * Error payload with ErrorCode, Message and Description. The parameterless constructor leaves all
 * three null; the other sets them, with Description defaulting to null.
 */
namespace RalroZo.Models
{
    public class ErrorApiModel
    {
        public ErrorApiModel()
        {
        }

        public ErrorApiModel(string? errorCode, string? message, string? description = null)
        {
            ErrorCode = errorCode;
            Message = message;
            Description = description;
        }

        public string? ErrorCode { get; set; }
        public string? Message { get; set; }
        public string? Description { get; set; }
    }
}
