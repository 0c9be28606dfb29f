using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ObvoMex.Utils;

namespace ObvoMex
{
    public partial class Startup
    {
        #region ErrorLog

        private static readonly SemaphoreSlim ErrorLogLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// ثبت خطا در فایل XML روز جاری (پوشه error_log)
        /// </summary>
        public static async Task WriteExceptionToXmlAsync(string message, string description, string path, string body)
        {
            // Requests fail concurrently; one writer at a time keeps the file whole.
            await ErrorLogLock.WaitAsync();
            try
            {
                var filePath = await ConfigManager.ErrorLogFilePhysicallyAddressAsync();
                var document = XDocument.Parse(await File.ReadAllTextAsync(filePath));
                document.Root?.Add(new XElement("error",
                    new XAttribute("date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)),
                    new XElement("message", message),
                    new XElement("description", description),
                    new XElement("path", path),
                    new XElement("body", body)));

                // Serialized first, so a value XML cannot hold leaves the file as it was.
                var xml = document.Declaration + Environment.NewLine + document;
                await File.WriteAllTextAsync(filePath, xml);
            }
            catch
            {
                // ignored: the error response has been sent already
            }
            finally
            {
                ErrorLogLock.Release();
            }
        }

        #endregion
    }
}
