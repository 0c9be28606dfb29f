/*
 * Unit tests for the helper extensions: value conversions with fallbacks, SQL literal builders,
 * string cutting and letter mapping, reversible encodings, Persian and Gregorian dates, field
 * access on dictionary result lists, and barcode PNGs. Each test calls the helpers on literal
 * inputs and compares them with fixed expected values. The tests share nothing.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Utils.Tests
{
    public class TextExtensionsTests
    {
        [Fact]
        public void ConversionsReturnTheDefaultForEmptyOrUnparsableValues()
        {
            Assert.Equal(12, "12".ToInt());
            // An unparsable value gives back the supplied default. Group separators and Persian
            // digits parse, and DBNull also falls back to the default (7 here).
            Assert.Equal(-1, "abc".ToInt(-1));
            Assert.Equal(1234567L, "1,234,567".ToLong());
            Assert.Equal(7L, ((object)DBNull.Value).ToLong(7));
            Assert.Equal(12.5m, "12.5".ToDecimal());
            Assert.Equal(3, "۳".ToInt());
            Assert.True("true".ToBool());
            Assert.True(((object)1).ToBool());
            Assert.False("x".ToBool());
            // Whitespace counts as empty, so the date comes back null, while the number 0 is not
            // empty.
            Assert.Null(" ".ToDateTime());
            Assert.Equal(new DateTime(2024, 3, 1), "2024-03-01".ToDateTime());
            Assert.Equal(string.Empty, ((object)null).ToStringEmpty());
            Assert.True(" ".IsEmpty());
            Assert.False(0.IsEmpty());
        }

        [Fact]
        public void SqlTextQuotesAndReplacesEmptyValues()
        {
            // A string becomes an N-prefixed literal with its single quotes doubled. An empty
            // string becomes the given replacement instead.
            Assert.Equal("N'O''Brien'", "O'Brien".QuotedNullIf());
            Assert.Equal("null", "".QuotedNullIf("null"));
            Assert.Equal("NULL", ((object)null).NullIf());
            Assert.Equal("15", 15L.NullIf("null"));
            // Without a replacement, null turns into NULL. true becomes 1, and a decimal keeps a
            // dot as its separator.
            Assert.Equal("1", true.NullIf());
            Assert.Equal("2.5", 2.5m.NullIf());
            Assert.Equal("GetDate()", "".NullIf("GetDate()"));
            // Iff gives the replacement when the value equals the second argument, and the value
            // itself otherwise: 0 with (0, -1) gives -1, while 3 gives 3. With one argument, an
            // empty string is replaced.
            Assert.Null(5L.Iff(5, null));
            Assert.Equal(-1L, 0L.Iff(0L, -1L));
            Assert.Equal(3L, 3L.Iff(0L, -1L));
            Assert.Equal("a", "".Iff("a"));
        }

        [Fact]
        public void TextHelpersCutAndMapLetters()
        {
            Assert.Equal("abc", "abcdef".Left(3));
            Assert.Equal("ef", "abcdef".Right(2));
            Assert.Equal("bcdef", "abcdef".RemoveLeft(1));
            Assert.Equal("abcde", "abcdef".RemoveRight(1));
            // Asking for more characters than the string has returns the whole string.
            Assert.Equal("ab", "ab".Left(5));
            // ToNumber rounds to the given number of decimals and inserts thousands separators, so
            // 1234.567 with 2 becomes 1,234.57.
            Assert.Equal("1,234.57", "1234.567".ToNumber(2));
            Assert.Equal("1,234", "1234".ToNumber(0));
            Assert.Equal("\u064A\u0643", "\u06CC\u06A9".ConvertPersianToArabic());
            Assert.Equal("\u06CC\u06A9", "\u064A\u0643".ConvertArabicToPersian());
            Assert.Equal("a,b", new List<string> { "a", "b" }.Join(","));
            Assert.True(new[] { 1, 2 }.NotContains(3));
            Assert.True("Hello".ContainsIgnoreCase("hELL"));
            // Unescape decodes percent escapes, including a two-byte UTF-8 sequence, but leaves +
            // as it is.
            Assert.Equal("a=1+2|b=\u0622", "a%3D1+2%7Cb=%D8%A2".Unescape());
        }

        [Fact]
        public void EncodingsGiveBackWhatTheyWereGiven()
        {
            const string secret = "پسورد+/=123";
            var coded = secret.CodeStringDotNet();
            // The coded text must differ from the input and decode back to it exactly, with the +,
            // / and = characters and the Persian letters intact.
            Assert.NotEqual(secret, coded);
            Assert.Equal(secret, coded.DecodeStringDotNet());
            Assert.Equal(secret, secret.ToEncodingBase64String().FromEncodingBase64String());
            // FromBase64 drops a data-URI prefix before decoding, and ToBase64Image adds the PNG
            // prefix.
            Assert.Equal(new byte[] { 1, 2, 3 }, "data:image/png;base64,AQID".FromBase64());
            Assert.Equal("data:image/png;base64,AQID", "AQID".ToBase64Image());
        }
    }

    public class DateExtensionsTests
    {
        [Fact]
        public void PersianAndGregorianDatesConvertBothWays()
        {
            var date = new DateTime(2024, 3, 20);
            // 2024-03-20 is the first day of 1403, and the conversion must work in both
            // directions.
            Assert.Equal("1403/01/01", date.GetSystemDate());
            Assert.Equal(date, "1403/01/01".GetSystemDate());
            // A two-digit year is widened according to its value: 90 becomes 1390 and 02 becomes
            // 1402.
            Assert.Equal("1390/10/19", "90/10/19".GetPersian10());
            Assert.Equal("1402/01/05", "02/01/05".GetPersian10());
            Assert.Equal("Convert(DateTime,'2024/03/20')", ((DateTime?)date).GetSystemDateToSql());
            // A date becomes a Convert(DateTime, ...) SQL expression, and a missing date becomes
            // the literal null.
            Assert.Equal("null", ((DateTime?)null).GetSystemDateToSql());
            Assert.True("1403/01/01".IsValidDate());
        }
    }

    public class DataAccessFieldTests
    {
        private static List<object> Rows() => new List<object>
        {
            new Dictionary<string, object> { ["Code"] = 1L, ["Name"] = "a" },
            new Dictionary<string, object> { ["Code"] = 2L, ["Name"] = "b" }
        };

        [Fact]
        public void FieldHelpersReadAndWriteAResultList()
        {
            var rows = Rows();
            // Field names match regardless of case, and the second argument is the row index. By
            // number, field 1 of row 0 is Name.
            Assert.Equal(2L, rows.GetFieldValue("code", 1));
            Assert.Equal("a", rows.GetFieldValue(1, 0));
            Assert.Equal(new[] { "Code", "Name" }, rows.GetFields());
            rows.SetFieldValue("Name", 1, "z");
            Assert.Equal("z", rows.GetFieldValue("Name", 1));
            // A null list yields null instead of throwing.
            Assert.Null(((List<object>)null).GetFieldValue("Code"));
        }
    }

    public class BarcodeTests
    {
        [Fact]
        public void BarcodeGenerateReturnsAPngOfTheGivenSize()
        {
            // The PNG must have exactly the requested width and height, and null text yields null
            // instead of an image.
            var png = Barcode.BarcodeGenerate("ABC-12345", 142, 78);
            Assert.NotNull(png);
            using var image = System.Drawing.Image.FromStream(new System.IO.MemoryStream(png));
            Assert.Equal(System.Drawing.Imaging.ImageFormat.Png, image.RawFormat);
            Assert.Equal(142, image.Width);
            Assert.Equal(78, image.Height);
            Assert.Null(Barcode.BarcodeGenerate(null, 142, 78));
        }
    }
}
