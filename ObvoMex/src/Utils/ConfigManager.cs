/*
 * Works out file locations under ContextManager.ContentRootPath for error logs, and reads
 * config.json into a typed application config. ContentRootPath must be set before any of these
 * members is used. Error logs go in one XML file per day, named by the Persian-calendar date and
 * created with an empty root element on first use. Loading the config numbers each connection
 * section and replaces its password with the result of DecodeStringDotNet.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Utils;
using Newtonsoft.Json;
using ObvoMex.Models;

namespace ObvoMex.Utils
{
    public class ConfigManager
    {
        public static string ErrorLogFolderPhysicallyAddress
        {
            get
            {
                // Reading this property creates the folder. DirectoryInfo.Create does nothing when
                // the folder already exists, so repeated reads are harmless.
                var res = Path.Combine(ContextManager.ContentRootPath, "error_log");
                var dirInfo = new DirectoryInfo(res);
                dirInfo?.Create();
                return res;
            }
        }

        public static async Task<string> ErrorLogFilePhysicallyAddressAsync()
        {

            DateTime theDate = DateTime.Now;
            PersianCalendar pc = new PersianCalendar();
            // Month and day are padded to two digits, so month 3 and day 9 become "03" and "09"
            // and every name has a fixed width.
            string shortDateString = string.Format("{0}-{1}-{2}", pc.GetYear(theDate), pc.GetMonth(theDate).ToString().PadLeft(2, '0')
                , pc.GetDayOfMonth(theDate).ToString().PadLeft(2, '0'));
            string filePath = Path.Combine(ContextManager.ContentRootPath, "error_log", $"{shortDateString}.xml");
            var dirInfo = new FileInfo(filePath).Directory;
            dirInfo?.Create();
            // A new file starts as a well-formed XML document with an empty root. An existing file
            // is left as it is.
            if (!File.Exists(filePath))
            {
                await File.WriteAllTextAsync(filePath, "<?xml version=\"1.0\" encoding=\"utf-8\"?><root></root>");
            }

            return filePath;
        }

        /// <summary>
        /// لیست اطلاعات فایل کانفیگ
        /// </summary>
        public static async Task<ApplicationConfigModel<TConfig>> GetConfigInfoListAsync<TConfig>() where TConfig : new()
        {
            var result = new ApplicationConfigModel<TConfig>();

            // If config.json is missing, the caller gets the default-constructed model.
            var file = Path.Combine(ContextManager.ContentRootPath, "config.json");
            if (File.Exists(file))
            {
                var dataString = await File.ReadAllTextAsync(file);
                result = JsonConvert.DeserializeObject<ApplicationConfigModel<TConfig>>(dataString);
                // ServerIndex becomes the section's zero-based position in the file, so the third
                // section gets 2.
                for (byte index = 0; index < result.ConnectionSections.Count; index++)
                {
                    result.ConnectionSections[index].ServerIndex = index;
                    // The password text read from the file is replaced in memory by
                    // DecodeStringDotNet's result, so callers see the converted value.
                    result.ConnectionSections[index].Password = result.ConnectionSections[index].Password.DecodeStringDotNet();
                }
            }

            return result;
        }
    }
}
