/*
 * Turns loosely typed values, such as database fields that may be null or DBNull and text with
 * thousands separators or Persian digits, into strings, numbers, booleans, dates and bytes, and
 * builds SQL literal text and small string helpers on them. IsEmpty is the common gate: null,
 * DBNull and blank text count as empty, and most methods then give their default, null or
 * nullText. Every numeric conversion, and the numeric comparison in Iff, goes through the private
 * ToDecimalOrNull, so they all share its parsing rules. The only shared state is the read-only
 * CodeKey used by the reversible encode/decode pair.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Utils
{
    /// <summary>
    /// نوع نمایش تاریخ
    /// </summary>
    public enum DateTimeType
    {
        Jalali,
        Shamsi,
        Gregorian,
        Persian
    }

    /// <summary>
    /// متدهای کمکی تبدیل و بررسی مقادیر
    /// </summary>
    public static class TextExtensions
    {
        #region Empty checks

        /// <summary>
        /// null, DBNull and blank text are empty; numbers never are.
        /// </summary>
        public static bool IsEmpty(this object value)
        {
            if (value == null || value is DBNull) return true;
            return string.IsNullOrWhiteSpace(value.ToString());
        }

        public static bool IsNotEmpty(this object value) => !value.IsEmpty();

        public static bool Not(this bool value) => !value;

        public static bool IsNumeric(this object value)
        {
            if (value.IsEmpty()) return false;
            // NumberStyles.Number accepts text like "1,234.5" but no exponent, and Persian digits
            // are not mapped here, so "۱۲" is not numeric although ToInt gives 12 for it.
            return decimal.TryParse(value.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out _);
        }

        #endregion

        #region Conversions

        public static string ToStringEmpty(this object value)
        {
            if (value == null || value is DBNull) return string.Empty;
            // Formattable values use the invariant culture, so 1.5 becomes "1.5" whatever the
            // server culture; enums go through plain ToString and give their member name.
            return value is IFormattable formattable && !(value is Enum)
                ? formattable.ToString(null, CultureInfo.InvariantCulture)
                : value.ToString() ?? string.Empty;
        }

        public static int ToInt(this object value, int defaultValue = 0)
        {
            var number = ToDecimalOrNull(value);
            // The range check comes before the cast, so "3000000000" gives defaultValue instead of
            // wrapping; the cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
            return number == null || number < int.MinValue || number > int.MaxValue ? defaultValue : (int)number.Value;
        }

        public static long ToLong(this object value, long defaultValue = 0)
        {
            var number = ToDecimalOrNull(value);
            return number == null || number < long.MinValue || number > long.MaxValue ? defaultValue : (long)number.Value;
        }

        public static decimal ToDecimal(this object value, decimal defaultValue = 0) => ToDecimalOrNull(value) ?? defaultValue;

        public static bool ToBool(this object value, bool defaultValue = false)
        {
            if (value.IsEmpty()) return defaultValue;
            if (value is bool b) return b;
            var text = value.ToString().Trim();
            // bool.TryParse ignores case, so "TRUE" is true; other text falls to the number test,
            // where "0" is false, "2" or "-1" true and "yes" gives defaultValue.
            if (bool.TryParse(text, out var result)) return result;
            var number = ToDecimalOrNull(value);
            return number == null ? defaultValue : number != 0;
        }

        public static DateTime? ToDateTime(this object value)
        {
            if (value.IsEmpty()) return null;
            if (value is DateTime date) return date;
            if (value is DateTimeOffset offset) return offset.DateTime;
            var text = value.ToString().Trim();
            // The current culture is tried first, so ambiguous text like "03/04/2020" follows its
            // day/month order; the invariant culture only catches what the current one rejects.
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var result)) return result;
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out result)) return result;
            return null;
        }

        public static byte[] ToByteArray(this object value)
        {
            // Non-empty text goes through FromBase64, which throws on malformed Base64 instead of
            // giving null.
            return value switch
            {
                byte[] bytes => bytes,
                string text when text.IsNotEmpty() => text.FromBase64(),
                _ => null
            };
        }

        private static decimal? ToDecimalOrNull(object value)
        {
            if (value.IsEmpty()) return null;
            switch (value)
            {
                case bool b: return b ? 1 : 0;
                case Enum e: return Convert.ToInt64(e);
                case decimal d: return d;
                case double or float:
                    var dbl = Convert.ToDouble(value);
                    // NaN, infinities and magnitudes beyond decimal's range (about 7.9e28, so 1e30
                    // fails) give null instead of throwing.
                    return double.IsNaN(dbl) || double.IsInfinity(dbl) || Math.Abs(dbl) > (double)decimal.MaxValue ? null : (decimal)dbl;
                // Char is kept out because Convert.ToDecimal rejects it, and string must take the
                // text path below; so '7' is parsed as text and gives 7.
                case IConvertible when value is not string && value is not char:
                    return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }

            // Commas are dropped as thousands separators and Persian digits mapped before parsing:
            // "۱,۲۳۴.۵" becomes "1234.5". NumberStyles.Float also takes an exponent, so "1e3"
            // gives 1000.
            var text = value.ToString().Trim().Replace(",", "").ConvertPersianDigits();
            return decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : null;
        }

        private static string ConvertPersianDigits(this string value)
        {
            var builder = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                // Extended Arabic-Indic digits U+06F0–U+06F9 and Arabic-Indic digits U+0660–U+0669
                // map by offset to '0'–'9'; U+06F3 gives '3'.
                if (c >= '\u06F0' && c <= '\u06F9') builder.Append((char)('0' + c - '\u06F0'));
                else if (c >= '\u0660' && c <= '\u0669') builder.Append((char)('0' + c - '\u0660'));
                else builder.Append(c);
            }

            return builder.ToString();
        }

        #endregion

        #region SQL text

        /// <summary>
        /// مقدار به صورت متن SQL؛ مقدار خالی به nullText تبدیل می شود
        /// </summary>
        public static string NullIf(this object value, string nullText = "NULL")
        {
            if (value.IsEmpty()) return nullText;
            // Numbers come out in invariant form (12.5m gives 12.5) and text is not quoted, so
            // string values need QuotedNullIf; a DateTime is quoted in yyyy-MM-dd HH:mm:ss.fff
            // form.
            return value switch
            {
                bool b => b ? "1" : "0",
                Enum e => Convert.ToInt64(e).ToString(CultureInfo.InvariantCulture),
                DateTime date => "'" + date.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'",
                _ => value.ToStringEmpty()
            };
        }

        /// <summary>
        /// متن داخل کوتیشن (N'...') با دو برابر کردن کوتیشن های داخلی؛ مقدار خالی به nullText تبدیل می شود
        /// </summary>
        public static string QuotedNullIf(this string value, string nullText = "NULL")
        {
            if (value.IsEmpty()) return nullText;
            // Inner quotes are doubled, so it's becomes N'it''s'; whitespace-only text gives
            // nullText, not a quoted blank.
            return "N'" + value.Replace("'", "''") + "'";
        }

        public static string Iff(this string value, string replaceWhenEmpty) => value.IsEmpty() ? replaceWhenEmpty : value;

        /// <summary>
        /// replaceValue when the value equals compareValue, else the value itself
        /// </summary>
        public static object Iff(this object value, object compareValue, object replaceValue)
        {
            var number = ToDecimalOrNull(value);
            var compare = ToDecimalOrNull(compareValue);
            // Compared as numbers when both convert, so 0, 0.0m, "0" and false all match 0;
            // otherwise object.Equals, which is exact and case-sensitive for strings.
            var equal = number != null && compare != null ? number == compare : Equals(value, compareValue);
            return equal ? replaceValue : value;
        }

        #endregion

        #region Text

        public static string Left(this string value, int length)
        {
            if (value == null) return string.Empty;
            // A length at or past the end returns the whole text and a negative one gives empty;
            // Left("abcdef", 3) is "abc".
            return value.Length <= length ? value : value.Substring(0, Math.Max(length, 0));
        }

        public static string Right(this string value, int length)
        {
            if (value == null) return string.Empty;
            return value.Length <= length ? value : value.Substring(value.Length - Math.Max(length, 0));
        }

        public static string RemoveLeft(this string value, int count)
        {
            if (value == null) return string.Empty;
            return value.Length <= count ? string.Empty : value.Substring(count);
        }

        public static string RemoveRight(this string value, int count)
        {
            if (value == null) return string.Empty;
            // Removing as many characters as the text has, or more, gives empty;
            // RemoveRight("abcdef", 2) is "abcd".
            return value.Length <= count ? string.Empty : value.Substring(0, value.Length - count);
        }

        /// <summary>
        /// عدد با تعداد اعشار داده شده (با جداکننده هزارگان)
        /// </summary>
        public static string ToNumber(this string value, int decimalCount)
        {
            var number = ToDecimalOrNull(value);
            if (number == null) return value;
            // Rounds half away from zero, then the '#' placeholders drop trailing zeros:
            // "1234.565" with 2 gives "1,234.57" and "2.50" gives "2.5"; TrimEnd removes a dot
            // left bare when no decimals remain.
            return Math.Round(number.Value, Math.Max(decimalCount, 0), MidpointRounding.AwayFromZero)
                .ToString("#,0." + new string('#', Math.Max(decimalCount, 0)), CultureInfo.InvariantCulture).TrimEnd('.');
        }

        public static string ConvertArabicToPersian(this string value)
        {
            if (value == null) return null;
            return value.Replace('\u064A', '\u06CC').Replace('\u0643', '\u06A9');
        }

        public static string ConvertPersianToArabic(this string value)
        {
            if (value == null) return null;
            return value.Replace('\u06CC', '\u064A').Replace('\u06A9', '\u0643');
        }

        /// <summary>
        /// URL-decoded text, a "+" kept as it is and an undecodable byte shown as a space
        /// </summary>
        public static string Unescape(this string value)
        {
            if (value.IsEmpty())
                return value;
            // UrlDecode turns a bare '+' into a space, so it is first escaped as %2b: "a+b%20c"
            // gives "a+b c".
            return System.Web.HttpUtility.UrlDecode(value.Replace("+", "%2b")).Replace("\uFFFD", " ");
        }

        public static bool ContainsIgnoreCase(this string value, string part)
        {
            if (value == null || part == null) return false;
            // An empty part is found at index 0, so it returns true.
            return value.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static string Join<T>(this IEnumerable<T> source, string separator)
        {
            return source == null ? string.Empty : string.Join(separator, source);
        }

        public static bool NotContains<T>(this IEnumerable<T> source, T item) => source == null || !source.Contains(item);

        #endregion

        #region Encoding

        /// <summary>
        /// رمزگذاری برگشت پذیر مقادیر ذخیره شده (مانند رمز عبور در config.json)
        /// </summary>
        public static string CodeStringDotNet(this string value)
        {
            if (value == null) return null;
            var bytes = Encoding.UTF8.GetBytes(value);
            for (var i = 0; i < bytes.Length; i++)
                bytes[i] = (byte)(bytes[i] ^ CodeKey[i % CodeKey.Length]);
            return Convert.ToBase64String(bytes).Replace('+', '-').Replace('/', '_').TrimEnd('=');
        }

        /// <summary>
        /// برگرداندن مقدار رمزگذاری شده با CodeStringDotNet؛ متنی که رمزگذاری نشده بدون تغییر برمی گردد
        /// </summary>
        public static string DecodeStringDotNet(this string value)
        {
            if (value.IsEmpty()) return value;
            var text = value.Replace('-', '+').Replace('_', '/');
            // Restores the dropped padding to a multiple of four: length 10 gets two '=' to reach
            // 12, length 8 gets none.
            text = text.PadRight(text.Length + (4 - text.Length % 4) % 4, '=');
            try
            {
                var bytes = Convert.FromBase64String(text);
                for (var i = 0; i < bytes.Length; i++)
                    bytes[i] = (byte)(bytes[i] ^ CodeKey[i % CodeKey.Length]);
                // The strict decoder throws an ArgumentException subtype on invalid UTF-8, caught
                // below, so text that was never encoded comes back unchanged.
                return new UTF8Encoding(false, true).GetString(bytes);
            }
            catch (FormatException)
            {
                return value;
            }
            catch (ArgumentException)
            {
                return value;
            }
        }

        /// <summary>
        /// Shared by both directions; values stored under a different key do not decode back to
        /// their text.
        /// </summary>
        private static readonly byte[] CodeKey = Encoding.ASCII.GetBytes("DotNet");

        public static byte[] FromBase64(this string value)
        {
            if (value.IsEmpty()) return null;
            var comma = value.IndexOf(',');
            // A data URL is cut after its first comma so only the payload is decoded.
            if (value.StartsWith("data:", StringComparison.OrdinalIgnoreCase) && comma >= 0) value = value.Substring(comma + 1);
            return Convert.FromBase64String(value.Trim());
        }

        public static string FromEncodingBase64String(this string value)
        {
            if (value.IsEmpty()) return value;
            return Encoding.UTF8.GetString(value.FromBase64());
        }

        public static string ToEncodingBase64String(this string value)
        {
            if (value == null) return null;
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// آدرس تصویر برای img از متن base64
        /// </summary>
        public static string ToBase64Image(this string value)
        {
            if (value.IsEmpty()) return string.Empty;
            // Text already starting with data: is kept as is; raw Base64 is labelled PNG.
            return value.StartsWith("data:", StringComparison.OrdinalIgnoreCase) ? value : "data:image/png;base64," + value;
        }

        #endregion
    }
}
