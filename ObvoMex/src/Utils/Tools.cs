/*
 * Static helpers for the web application: host identity lookups, MD5 hex hashing, JSON POST calls
 * to remote APIs, captcha generation, turning grid filter strings into SQL WHERE text, and
 * password and upload checks. Policy values come from ContextManager (CaptchaType, PasswordPolicy,
 * UploadFilePolicy, HttpContext), so results depend on that shared configuration.
 * GetCriteriaFromGridSql splits a filter string into parameters, builds each one's SQL with
 * ConvertFilterString (which formats numbers through ToSqlNumber), and quotes key selections with
 * QuoteSelectionCriteria. ExecuteWebApiAsync reuses the static Client for every call, while the
 * certificate variant builds and disposes its own client per call.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using ObvoMex.Models;
using Utils;

namespace ObvoMex.Utils
{
    public class Tools : TeamTools
    {
        /// <summary>
        /// One handler and client are reused by every ExecuteWebApiAsync call, so HttpClient can
        /// keep pooling its connections across requests instead of opening new ones per call.
        /// </summary>
        public static readonly HttpClientHandler clientHandler = new HttpClientHandler();
        public static readonly HttpClient Client = new HttpClient(clientHandler) { Timeout = TimeSpan.FromSeconds(60000) };

        public static string GetHostName()
        {
            return Dns.GetHostName();
        }

        /// <summary>
        /// Despite the name, this resolves the addresses of the machine running the code, not of a
        /// remote caller.
        /// </summary>
        public static string GetUserIp()
        {
            var host = Dns.GetHostEntry(Dns.GetHostName());
            // Takes the first address that is not IPv6 link-local, which may be either IPv4 or a
            // global IPv6 address.
            var ipv4 = host.AddressList.FirstOrDefault(x => !x.IsIPv6LinkLocal);
            // Falls back to the first entry only when every address is link-local; an empty list
            // leaves null, which ToStringEmpty then converts.
            if (ipv4 == null && host.AddressList.Length > 0)
                ipv4 = host.AddressList[0];
            return ipv4.ToStringEmpty();
        }

        /// <summary>
        /// Returns the physical addresses of adapters that are up, each prefixed by a comma, e.g.
        /// ",001122AABBCC,00AA11BB22CC"; with no adapters up the result is "".
        /// </summary>
        public static string GetMakAddress()
        {
            var adapters = NetworkInterface.GetAllNetworkInterfaces();
            var result = "";
            foreach (var adapter in adapters)
                if (adapter.OperationalStatus == OperationalStatus.Up)
                    result += "," + adapter.GetPhysicalAddress()?.ToString();
            return result;
        }

        public static string GetMd5HashData(string data)
        {
            using var md5 = MD5.Create();
            // The string is encoded with Encoding.Default, so the hash depends on that platform
            // encoding; the 16 hash bytes become 32 uppercase hex characters.
            var dataHash = md5.ComputeHash(Encoding.Default.GetBytes(data));
            var sb = new StringBuilder();
            foreach (var @byte in dataHash)
                sb.Append(@byte.ToString("X2"));
            return sb.ToString();
        }

        public static string Unescape(string data)
        {
            return data.Unescape();
        }

        /// <summary>
        /// Posts input as UTF-8 JSON to api and deserializes a successful response body into T.
        /// </summary>
        public static async Task<T> ExecuteWebApiAsync<T>(string api, object input,
            string token = null, Dictionary<string, string> headers = null, string authType = null, string authData = null)
        {
            var jsonRequest = JsonConvert.SerializeObject(input);
            var inputBytes = Encoding.UTF8.GetBytes(jsonRequest);
            var byteContent = new ByteArrayContent(inputBytes);
            var name = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name;
            byteContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            byteContent.Headers.ContentType.CharSet = Encoding.UTF8.HeaderName;
            // Custom headers go on the content headers, so names in headers must be valid content
            // headers or HttpContentHeaders.Add throws.
            byteContent.Headers.Add("X-Web-Api", "true");
            // The same token is sent under two header names.
            if (token.IsNotEmpty())
            {
                byteContent.Headers.Add("X-User-Token", token);
                byteContent.Headers.Add("token", token);
            }
            if (headers != null)
                foreach (var item in headers)
                    byteContent.Headers.Add(item.Key, item.Value);
            // The entry assembly's name is sent as "app" whenever it can be resolved.
            if (name.IsNotEmpty())
                byteContent.Headers.Add("app", name);
            using var request = new HttpRequestMessage(HttpMethod.Post, api) { Content = byteContent };
            // Authorization is set only when both the scheme and the value are non-empty.
            if (authType.IsNotEmpty() && authData.IsNotEmpty())
                request.Headers.Authorization = new AuthenticationHeaderValue(authType, authData);
            var result = await Client.SendAsync(request);
            var output = await result.Content.ReadAsStringAsync();
            if (result.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<T>(output);
            // Any non-success status throws with the raw response body as the message, so callers
            // see the server's error text.
            throw new Exception(output);
        }

        /// <summary>
        /// Posts JSON like ExecuteWebApiAsync but presents certificate as a TLS client certificate;
        /// it omits the X-Web-Api, token and app headers.
        /// </summary>
        public static async Task<T> ExecuteWebApiWithCertificateAsync<T>(string api, object input,
            Dictionary<string, string> headers, string authType, string authData, X509Certificate2 certificate)
        {
            // A fresh handler and client are created and disposed on each call because the client
            // certificate is bound to the handler.
            using var clientHandler = new HttpClientHandler();
            clientHandler.ClientCertificates.Add(certificate);
            using var httpClient = new HttpClient(clientHandler);
            var jsonRequest = JsonConvert.SerializeObject(input);
            var inputBytes = Encoding.UTF8.GetBytes(jsonRequest);
            var byteContent = new ByteArrayContent(inputBytes);
            byteContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            byteContent.Headers.ContentType.CharSet = Encoding.UTF8.HeaderName;
            if (headers != null)
                foreach (var item in headers)
                    byteContent.Headers.Add(item.Key, item.Value);
            if (authType.IsNotEmpty() && authData.IsNotEmpty())
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(authType, authData);
            var result = await httpClient.PostAsync(api, byteContent);
            var output = await result.Content.ReadAsStringAsync();
            if (result.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<T>(output);
            throw new Exception(output);
        }

        /// <summary>
        /// Builds a random 5-character code, stores it in the session, and returns it drawn as a
        /// 300x75 JPEG.
        /// </summary>
        public static IActionResult CaptchaImage(string id)
        {
            var captchaText = "";
            for (var i = 0; i < 5; i++)
            {
                // Character maps draws of 0, 1 and 2 to 0, 3 and 2, so it yields no digits and
                // lowercase twice as often as uppercase; Both yields lowercase, digit or uppercase
                // evenly; any other setting yields only digits.
                var charType = ContextManager.CaptchaType switch
                {
                    CaptchaType.Character => RandomNumberGenerator.GetInt32(3) switch { 1 => 3, var other => other },
                    CaptchaType.Both => RandomNumberGenerator.GetInt32(3),
                    _ => 1
                };
                switch (charType)
                {
                    case 1:
                        // The upper bound is exclusive, so digits range from 0 to 8.
                        captchaText += RandomNumberGenerator.GetInt32(0, 9).ToString();
                        break;
                    case 2:
                        // Codes 65 to 89 give 'A' through 'Y'.
                        captchaText += Convert.ToChar(RandomNumberGenerator.GetInt32(65, 90));
                        break;
                    case 3:
                        captchaText += Convert.ToChar(RandomNumberGenerator.GetInt32(97, 122));
                        break;
                    // Type 0 lands here, producing 'a' through 'y' like case 3.
                    default:
                        captchaText += Convert.ToChar(RandomNumberGenerator.GetInt32(97, 122));
                        break;
                }
            }

            // The session key includes id so several captchas can be pending at once; with no
            // HttpContext nothing is stored.
            ContextManager.HttpContextAccessor?.HttpContext?.Session.SetString("CaptchaImageText" + id, captchaText);

            var captcha = new RandomImage(captchaText, 300, 75);
            using var file = new MemoryStream();
            captcha.Image.Save(file, ImageFormat.Jpeg);
            return new FileContentResult(file.ToArray(), "image/jpeg");
        }

        /// <summary>
        /// Returns a WHERE clause: "~"-separated filter parameters containing "^" are converted and
        /// ANDed, other non-empty text is used as given, and empty input gives "where 1=1".
        /// </summary>
        public static string GetCriteriaFromGridSql(string gridFilter, string keyField = null, string selectionCriteria = null, bool isConvertToPersian = false)
        {
            // If every parameter converts to empty, DefaultIfEmpty supplies "1=1" so the clause is
            // still valid.
            var result = gridFilter.IsNotEmpty() && gridFilter.Contains("^")
                ? "where " + gridFilter.Split('~').Select(parameter => ConvertFilterString(parameter, isConvertToPersian)).Where(criteria => criteria.IsNotEmpty()).DefaultIfEmpty("1=1").Join(" AND ")
                : gridFilter.IsNotEmpty()
                    ? gridFilter
                    : "where 1=1";

            // Composite keys are compared as their nvarchar casts concatenated, e.g. keyField
            // "A,B" with selection "1,2" appends " And (cast([A] as nvarchar(max))+cast([B] as
            // nvarchar(max)) in (N'1',N'2'))".
            var keyFields = keyField?.Split(",");
            result += keyFields != null && selectionCriteria.IsNotEmpty()
                ? " And (" + keyFields.Select(fieldName => "cast([" + fieldName.Replace("]", "]]") + "] as nvarchar(max))").Join("+") + " in (" + QuoteSelectionCriteria(selectionCriteria) + "))"
                : "";

            return result;
        }

        /// <summary>
        /// Normalizes each comma-separated item to an N'...' literal: " N'ab' " becomes N'ab', and
        /// c'd becomes N'c''d' with its inner quote doubled.
        /// </summary>
        public static string QuoteSelectionCriteria(string criteria)
        {
            IEnumerable<string> items = criteria.Split(',')
                .Select(x => x.Trim())
                .Select(x => x.StartsWith("N'") ? x.Substring(1) : x)
                .Select(x => x.Trim('\''))
                .Select(x => "N'" + x.Replace("'", "''") + "'");
            return string.Join(",", items);
        }

        private static string ToSqlNumber(string value)
        {
            // Values accepted as invariant decimals with an optional sign and point pass through
            // bare; anything else is quoted, e.g. "-12.5" stays and "1,000" becomes '1,000'.
            return decimal.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out _)
                ? value
                : "'" + value + "'";
        }

        /// <summary>
        /// Parses "field^value^compareType^isNumber" into a parenthesized SQL condition, or returns
        /// "" when there is nothing to filter on.
        /// </summary>
        internal static string ConvertFilterString(string search, bool isConvertToPersian)
        {
            if (search.IsEmpty())
                return string.Empty;
            var criteria = search.Split('^').ToList();
            // An empty value is rejected unless the compare type is null or not-null, which need
            // no value.
            if (criteria.Count == 1 || !(criteria.Count > 2 && (criteria[2] == "null" || criteria[2] == "not-null")) && criteria[1].IsEmpty())
                return string.Empty;
            // Missing parts default to an "equals" comparison on a non-numeric field.
            if (criteria.Count == 2)
                criteria.Add("equals");
            if (criteria.Count == 3)
                criteria.Add("0");
            var result = "";
            var fieldName = criteria[0].Replace("]", "]]");
            // Single quotes are removed from the value because it is embedded inside quoted
            // literals below.
            var criteriaValue = criteria[1].Replace("'", "");
            var operation = "";
            var valueList = new List<string>();
            // A value may hold one kind of list: "|" values are ORed, "&" values are ANDed, and
            // "a..b" is a range; mixing separators treats the whole value as one literal.
            if (criteriaValue.Contains("|") && !criteriaValue.Contains("&") && !criteriaValue.Contains(".."))
            {
                operation = "|";
                valueList = criteriaValue.Split('|').ToList();
            }
            else if (criteriaValue.Contains("&") && !criteriaValue.Contains("|") && !criteriaValue.Contains(".."))
            {
                operation = "&";
                valueList = criteriaValue.Split('&').ToList();
            }
            else if (criteriaValue.Contains("..") && !criteriaValue.Contains("|") && !criteriaValue.Contains("&"))
            {
                // A range with more than two parts leaves valueList empty, so nothing is built and
                // the method returns "".
                if (criteriaValue.Split("..").Length == 2)
                {
                    operation = "..";
                    valueList = criteriaValue.Split("..").ToList();
                }
            }
            else
                valueList.Add(criteriaValue);
            var compareType = criteria[2];
            var isNumber = criteria[3] == "1";
            var fieldNameText = "";
            // Only date fields containing "Local", or the names doc_date, reg_date and datesanadf,
            // are rendered as date text; each is first mapped to its stored column name.
            if (isConvertToPersian && fieldName.ToLower().Contains("date") &&
                (fieldName.Contains("Local") || fieldName.ToLower() == "doc_date" || fieldName.ToLower() == "reg_date" || fieldName.ToLower() == "datesanadf"))
            {
                if (fieldName.ToLower() == "doc_date" || fieldName.ToLower() == "reg_date")
                    fieldName += "M";
                else if (fieldName.ToLower() == "datesanadf")
                    fieldName = "Fc_DateM";
                fieldName = fieldName.Replace("Local", "");
                // An absent or empty X-DateTime-Type header means Jalali; any other value must be
                // a DateTimeType name (case-insensitive) or Enum.Parse throws.
                var dateTimeTypeHeader = ContextManager.HttpContext?.Request?.Headers["X-DateTime-Type"];
                var dateTimeType = (dateTimeTypeHeader?.IsEmpty() ?? true)
                    ? DateTimeType.Jalali
                    : Enum.Parse<DateTimeType>(dateTimeTypeHeader.ToString(), true);
                // Style 111 in SQL Server's convert renders yyyy/mm/dd.
                fieldNameText = dateTimeType == DateTimeType.Jalali
                    ? "dbo.FarsiDate([" + fieldName + "])"
                    : "convert(nvarchar(10),[" + fieldName + "],111)";
            }
            else
                fieldNameText = "cast([" + fieldName + "] as nvarchar(max))";
            // The numeric form uses the renamed field, so date renaming also affects numeric
            // comparisons.
            var fieldNameNumber = "cast([" + fieldName + "] as decimal(25,4))";
            // A range ignores compareType, e.g. "Price^10..20^equals^1" gives "(cast([Price] as
            // decimal(25,4)) BETWEEN 10 AND 20)".
            if (operation == "..")
                result = isNumber
                    ? fieldNameNumber + " BETWEEN " + ToSqlNumber(valueList[0]) + " AND " + ToSqlNumber(valueList[1])
                    : fieldNameText + " BETWEEN '" + valueList[0] + "' AND '" + valueList[1] + "'";
            else
                foreach (var value in valueList)
                {
                    if (operation == "|")
                        result += result.Length > 0 ? " OR " : "";
                    else if (operation == "&")
                        result += result.Length > 0 ? " AND " : "";
                    // Except for equals and not-equal, a value is split on spaces and every word
                    // must match, so "ali reza" under contains needs both words.
                    var valueItems = compareType == "equals" || compareType == "not-equal"
                        ? new[] { value }
                        : value.Split(' ').Where(x=>x != " ");
                    var comparisonStr = "";
                    foreach (var item in valueItems)
                        switch (compareType)
                        {
                            // null and not-null treat NULL and empty text alike via
                            // ISNULL(...,'').
                            case "null":
                                comparisonStr += (comparisonStr.Length > 0 ? " AND " : "") + "ISNULL(" + fieldNameText + ",'') = ''";
                                break;
                            case "not-null":
                                comparisonStr += (comparisonStr.Length > 0 ? " AND " : "") + "ISNULL(" + fieldNameText + ",'') <> ''";
                                break;
                            case "equals":
                                comparisonStr += (comparisonStr.Length > 0 ? " AND " : "") + (isNumber ? fieldNameNumber + " = " + ToSqlNumber(item) : fieldNameText + " = N'" + item + "'");
                                break;
                            case "not-equal":
                                comparisonStr += (comparisonStr.Length > 0 ? " AND " : "") + (isNumber ? fieldNameNumber + " <> " + ToSqlNumber(item) : fieldNameText + " <> N'" + item + "'");
                                break;
                            case "contains":
                                comparisonStr += (comparisonStr.Length > 0 ? " AND " : "") + fieldNameText + " like N'%" + item + "%'";
                                break;
                            case "not-contains":
                                comparisonStr += (comparisonStr.Length > 0 ? " AND " : "") + fieldNameText + " not like N'%" + item + "%'";
                                break;
                            case "starts-with":
                                comparisonStr += (comparisonStr.Length > 0 ? " AND " : "") + fieldNameText + " like N'" + item + "%'";
                                break;
                            case "ends-with":
                                comparisonStr += (comparisonStr.Length > 0 ? " AND " : "") + fieldNameText + " like N'%" + item + "'";
                                break;
                            case "less":
                                comparisonStr += (comparisonStr.Length > 0 ? " AND " : "") +
                                                 (isNumber ? fieldNameNumber + " < " + ToSqlNumber(item) : fieldNameText + " < '" + item + "'");
                                break;
                            case "less-equal":
                                comparisonStr += (comparisonStr.Length > 0 ? " AND " : "") +
                                                 (isNumber ? fieldNameNumber + " <= " + ToSqlNumber(item) : fieldNameText + " <= '" + item + "'");
                                break;
                            case "greater":
                                comparisonStr += (comparisonStr.Length > 0 ? " AND " : "") +
                                                 (isNumber ? fieldNameNumber + " > " + ToSqlNumber(item) : fieldNameText + " > '" + item + "'");
                                break;
                            case "greater-equal":
                                if (isNumber)
                                    comparisonStr += (comparisonStr.Length > 0 ? " AND " : "") + fieldNameNumber + " >= " + ToSqlNumber(item);
                                else
                                    comparisonStr += (comparisonStr.Length > 0 ? " AND " : "") + fieldNameText + " >= '" + item + "'";
                                break;
                        }

                    // e.g. "Name^ali|reza^contains^0" builds "((cast([Name] as nvarchar(max)) like
                    // N'%ali%') OR (cast([Name] as nvarchar(max)) like N'%reza%'))".
                    result += "(" + comparisonStr + ")";
                }

            result = result.Length > 0 ? "(" + result + ")" : "";
            return result;
        }

        /// <summary>
        /// Throws with a Persian message naming the limits when password fails the configured
        /// policy; policy types outside the three cases are not checked.
        /// </summary>
        public static void CheckPasswordPolicy(string password)
        {
            bool result;
            switch (ContextManager.PasswordPolicy.PolicyType)
            {
                case PasswordPolicyType.Simple:
                    // Only length is checked; "." does not match a newline, so a password
                    // containing one fails.
                    result = new Regex("^.{" + ContextManager.PasswordPolicy.MinLength + "," + ContextManager.PasswordPolicy.MaxLength + "}$").IsMatch(password);
                    if (!result) throw new Exception("تعداد کاراکترهای کلمه عبور بایستی حداقل " + ContextManager.PasswordPolicy.MinLength + " و حداکثر " + ContextManager.PasswordPolicy.MaxLength + " باشد.");
                    break;
                case PasswordPolicyType.Medium:
                    // Requires at least one digit and one ASCII letter within the length bounds.
                    result = new Regex("^(?=.*\\d)(?=.*[a-zA-Z]).{" + ContextManager.PasswordPolicy.MinLength + "," + ContextManager.PasswordPolicy.MaxLength + "}$").IsMatch(password);
                    if (!result) throw new Exception("تعداد کاراکترهای کلمه عبور بایستی حداقل " + ContextManager.PasswordPolicy.MinLength + " و حداکثر " + ContextManager.PasswordPolicy.MaxLength + " و همچنین شامل حداقل یک عدد و یک کاراکتر انگلیسی باشد.");
                    break;
                case PasswordPolicyType.High:
                    // Requires a digit, one of !@#$%^&*, a lowercase and an uppercase ASCII
                    // letter.
                    result = new Regex("^(?=.*\\d)(?=.*[!@#$%^&*])(?=.*[a-z])(?=.*[A-Z]).{" + ContextManager.PasswordPolicy.MinLength + "," + ContextManager.PasswordPolicy.MaxLength + "}$").IsMatch(password);
                    if (!result) throw new Exception("تعداد کاراکترهای کلمه عبور بایستی حداقل " + ContextManager.PasswordPolicy.MinLength + " و حداکثر " + ContextManager.PasswordPolicy.MaxLength + " و همچنین شامل حداقل یک عدد، یک کاراکتر انگلیسی بزرگ، یک کاراکتر انگلیسی کوچک و یک کاراکتر خاص باشد.");
                    break;
            }
        }

        /// <summary>
        /// Validates one upload against UploadFilePolicy in order: file count, non-empty data,
        /// extension, single dot in the name, then maximum size; the first failure throws.
        /// </summary>
        public static void CheckAllowUploadFile(string fileName, byte[] fileData, int fileCount, string[] allowFileExtension = null)
        {
            var allowFileCount = ContextManager.UploadFilePolicy.AllowFileCount;
            var result = allowFileCount >= fileCount;
            if (!result) throw new Exception("تعداد فایل مجاز برای پیوست " + allowFileCount + " می باشد.");
            // The caller's extension list overrides the policy's list only when it is non-empty.
            if (allowFileExtension.IsEmpty())
                allowFileExtension = ContextManager.UploadFilePolicy.AllowFileExtension;
            // Null data compares as false here, so it fails the same as zero bytes.
            result = fileData?.Length > 0;
            if (!result) throw new Exception("حجم فایل " + fileName + "، بایستی بیش از 0 بایت باشد.");
            if (allowFileExtension?.Length > 0)
            {
                // Path.GetExtension keeps the leading dot, so listed extensions must look like
                // ".pdf" in lowercase to match.
                var extension = Path.GetExtension(fileName).ToStringEmpty().ToLower();
                result = allowFileExtension.Contains(extension);
                if (!result) throw new Exception("فایل " + fileName + "، مجاز برای پیوست نمی باشد.");
            }

            // Names with more than one dot are rejected, e.g. "report.pdf.exe" splits into three
            // parts.
            if (fileName.Split(".").Length > 2) throw new Exception("فایل " + fileName + "، مجاز برای پیوست نمی باشد.");
            var allowFileSize = ContextManager.UploadFilePolicy.AllowFileSize;
            result = allowFileSize >= fileData?.Length;
            if (!result) throw new Exception("حجم فایل " + fileName + "، بیش از " + allowFileSize + " بایت می باشد.");
        }
    }
}
