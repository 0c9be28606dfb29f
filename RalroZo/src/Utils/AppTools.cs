using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using ObvoMex.Utils;
using Utils;

namespace RalroZo.Utils
{
    /// <summary>
    /// ابزارهای عمومی برنامه: شرط و ترتیب گرید، نگاشت مدل ها، پوشه موقت پیوست ها
    /// </summary>
    public static class AppTools
    {
        #region Grid

        /// <summary>
        /// شرط WHERE از فیلتر گرید؛ جستجوی کمبو روی کلید و نام، و ردیف های انتخاب شده روی فیلد کلید
        /// </summary>
        public static string GetCriteriaFromGrid(this string filter, string search = null, string selectedCode = null, string selectionCriteria = null, string fieldId = null)
        {
            var result = Tools.GetCriteriaFromGridSql(filter, fieldId, selectionCriteria, true);
            if (search.IsNotEmpty())
                result += " AND (" + GetFilterCombo(search, fieldId ?? "Code", "Name") + ")";
            if (selectedCode.IsNotEmpty())
                result += " OR [" + (fieldId ?? "Code") + "] = N'" + selectedCode.Replace("'", "''") + "'";
            return result;
        }

        /// <summary>
        /// ترتیب گرید؛ بدون ترتیب، ترتیب پیش فرض. کد انتخاب شده در ابتدای لیست می آید
        /// </summary>
        public static string GetGridSort(this string sort, string defaultSort = null, string selectedCode = null)
        {
            var result = sort.IsNotEmpty() ? sort : defaultSort;
            if (selectedCode.IsNotEmpty())
                result = "(CASE WHEN Code = N'" + selectedCode.Replace("'", "''") + "' THEN 0 ELSE 1 END)" + (result.IsNotEmpty() ? "," + result : "");
            return result;
        }

        /// <summary>
        /// شرط جستجوی کمبو: هر کلمه جستجو باید در یکی از فیلدها باشد
        /// </summary>
        public static string GetFilterCombo(string search, params string[] fields)
        {
            var words = search.ToStringEmpty().Replace("'", "''").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "1=1";
            return words.Select(word => "(" + fields.Select(field => "cast([" + field + "] as nvarchar(max)) like N'%" + word + "%'").Join(" OR ") + ")")
                .Join(" AND ");
        }

        #endregion

        #region Mapping

        public static Dictionary<string, object> GetDictionary(this object model) => TeamTools.GetDictionary(model);

        public static T MappingModel<T>(this object source) => TeamTools.MappingModel<T>(source);

        public static List<T> MappingModelList<T>(this IEnumerable<object> source) => TeamTools.MappingModelList<T>(source);

        #endregion

        #region Server

        /// <summary>
        /// پاک کردن فایل های پوشه temp_attachment که بیش از یک ساعت از آخرین نوشتنشان گذشته است
        /// </summary>
        public static void DeleteAttachmentTemp()
        {
            foreach (var file in new DirectoryInfo(ConstManager.AttachmentFolderPhysicallyAddress).GetFiles().Where(x => x.LastWriteTime < DateTime.Now.AddHours(-1)))
            {
                try { file.Delete(); }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }

        /// <summary>
        /// شماره سخت افزاری پردازنده سرور
        /// </summary>
        public static string GetCpuId()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
#pragma warning disable CA1416
                using var searcher = new System.Management.ManagementObjectSearcher("Select ProcessorId From Win32_processor");
                foreach (var item in searcher.Get())
                    return item["ProcessorId"].ToStringEmpty();
#pragma warning restore CA1416
                return string.Empty;
            }

            const string cpuInfo = "/proc/cpuinfo";
            if (!File.Exists(cpuInfo)) return string.Empty;
            var lines = File.ReadAllLines(cpuInfo);
            var keys = new[] { "Serial", "vendor_id", "CPU implementer", "cpu family", "CPU part", "model", "stepping", "CPU revision" };
            return keys.Select(key => lines.FirstOrDefault(x => x.Split(':')[0].Trim() == key)?.Split(':')[1].Trim())
                .Where(x => x.IsNotEmpty()).Join("-");
        }

        /// <summary>
        /// متن مناسب آدرس: حروف و ارقام، و خط تیره به جای فاصله و علامت ها
        /// </summary>
        public static string ToFriendlyUrl(string text)
        {
            var builder = new StringBuilder();
            foreach (var c in text.ToStringEmpty().Trim().ToLowerInvariant())
            {
                if (char.IsLetterOrDigit(c)) builder.Append(c);
                else if (builder.Length > 0 && builder[^1] != '-') builder.Append('-');
            }

            return builder.ToString().TrimEnd('-');
        }

        #endregion

        #region Web service errors

        /// <summary>
        /// متن خطای سرویس وب بدون تگ های XML
        /// </summary>
        public static string PureTextSoapErrors(this string errors)
        {
            var text = System.Text.RegularExpressions.Regex.Replace(errors.ToStringEmpty(), "<[^>]*>", " ");
            return System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(text, @"\s+", " ")).Trim();
        }

        /// <summary>
        /// بخش اول متن خطا، پیش از "--->" یا پایان سطر
        /// </summary>
        public static string GetSoapErrorFirstPart(this string error)
        {
            return error.ToStringEmpty().Split(new[] { "--->", "\n" }, StringSplitOptions.None)[0].Trim();
        }

        #endregion
    }
}
