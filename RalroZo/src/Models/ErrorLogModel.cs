/*
 * Error-log rows plus two requests: one adds Date, User and LockSerial to FilterParamModel's
 * members, the other carries just an Id and a Date.
 */
namespace RalroZo.Models
{
    public class ErrorLogModel
    {
        /// <summary>
        /// Index is an int position kept apart from the string Id.
        /// </summary>
        public int Index { get; set; }
        public string Id { get; set; }
        public string LockSerial { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Date and Time are separate strings, not one DateTime.
        /// </summary>
        public string Date { get; set; }
        public string Time { get; set; }
        public string Message { get; set; }
        public string Description { get; set; }
        public string DeviceType { get; set; }
        public string Url { get; set; }
        public string Parameters { get; set; }

        public long __RC { get; set; }
    }

    public class GetErrorFileParamModel : FilterParamModel
    {
        public string Date { get; set; }
        public string User { get; set; }
        public string LockSerial { get; set; }
    }

    public class DeleteErrorFileParamModel
    {
        public string Id { get; set; }
        public string Date { get; set; }
    }
}
