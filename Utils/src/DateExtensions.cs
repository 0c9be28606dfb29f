using System;
using System.Globalization;

namespace Utils
{
    public static class DateExtensions
    {
        #region Persian Date Validator

        public static bool IsValidDate(this string persianDate)
        {
            // GetSystemDate throws on malformed text, which is caught here and gives false; empty
            // input also gives false.
            try { return GetSystemDate(persianDate) != null; }
            catch (InvalidCastException) { return false; }
        }

        #endregion

        #region Get Date and Time

        public static string GetTime(this DateTime date)
        {
            // MinValue acts as "no date" and gives an empty string; this check runs before the
            // zone shift.
            if (date == DateTime.MinValue) return string.Empty;

            // Converts the Server Date And Time
            // To User Datetime

            date = SetTimeZoneUser(date);
            return date.ToString("HH:mm");
        }

        public static string GetFullTime(this DateTime date)
        {
            if (date == DateTime.MinValue) return string.Empty;
            // Converts the Server Date And Time
            // To User Datetime

            date = SetTimeZoneUser(date);
            return date.ToString("HH:mm:ss");
        }

        #endregion

        #region Get Persian Date(10 digit)
        //get persian in 8 digit and return persian in 10 digit
        //ex: get 90/10/19 return 1390/10/19

        public static string GetPersian10(this string persianDate)
        {
            if (persianDate.IsNotEmpty() && persianDate.Length == 8)
            {
                // Two-digit years under 30 get "14" and the rest get "13", so "02/01/05" becomes
                // "1402/01/05" and "90/10/19" becomes "1390/10/19"; only 8-character input is
                // changed.
                if ((persianDate.Substring(0, 2).ToInt(-1)) < 30)
                {
                    persianDate = "14" + persianDate;
                }
                else
                {
                    persianDate = "13" + persianDate;
                }
            }
            return persianDate;
        }
        #endregion

        #region Get DateTime To Sql Command

        public static string GetSystemDateTimeToSql(this DateTime? date)
        {
            if (date == null || date == DateTime.MinValue) return "null";
            // The value is written in ISO 8601 form with the invariant culture, so the literal
            // does not depend on the current culture.
            return "Convert(DateTime,'" + date.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "')";
        }

        public static string GetSystemDateToSql(this DateTime? date)
        {
            if (date == null || date == DateTime.MinValue) return "null";
            // Only the date part is written, in yyyy/MM/dd form, so any time of day is dropped.
            return "Convert(DateTime,'" + date.Value.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture) + "')";
        }
        #endregion

        #region Get System Date
        /// <summary>
        /// Convent Persian Date To Gregorian DateTime
        /// </summary>
        /// <param name="date">string</param>
        /// <param name="time">time </param>
        /// <returns></returns>
        public static DateTime? GetSystemDate(this string date, string time = null)
        {
            if (date.IsEmpty()) return null;
            date = date.Trim();
            // The header decides whether the text is read as Persian or Gregorian; GetDateTime
            // below always reads Persian.
            bool isPersianDate = GetDateTimeType() == DateTimeType.Persian;
            // The time is appended after one space so that it starts at index 11 of a "yyyy/MM/dd"
            // date, where GetGregorianDate looks for it.
            if (time.IsNotEmpty()) date = date + " " + time;
            var dateTime = date.GetGregorianDate(isPersianDate);

            if (dateTime != null) return dateTime.Value;

            // Reached only for a non-empty string that could not be parsed, so callers get null
            // for empty input and an exception for bad input.
            throw new InvalidCastException("تاریخ نامعتبر می باشد");
        }

        public static DateTime? GetDateTime(this string persianDate)
        {
            if (persianDate.IsEmpty()) return null;
            return persianDate.GetGregorianDate(true);
        }
        #endregion

        #region Get User Date

        #region Convent to Persian Date
        /// <summary>
        /// Converts Gregorian DateTime To Persian Date
        /// </summary>
        /// <param name="date"></param>
        /// <returns>Format: yyyy/MM/dd</returns>
        public static string GetSystemDate(this DateTime date)
        {
            if (date == DateTime.MinValue) return string.Empty;

            // Converts the Server Date And Time
            // To User Datetime

            date = SetTimeZoneUser(date);

            // A non-Persian header gives the Gregorian date in the same yyyy/MM/dd layout, after
            // the zone shift.
            if (GetDateTimeType() != DateTimeType.Persian)
                return date.ToString("yyyy/MM/dd");

            var p = new PersianCalendar();

            try
            {
                return (p.GetYear(date)).ToString() + "/" +
                          (p.GetMonth(date)).ToString().PadLeft(2, '0') + "/" +
                          (p.GetDayOfMonth(date)).ToString().PadLeft(2, '0');
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Converts Gregorian DateTime To Persian Date And Time
        /// </summary>
        /// <param name="date"></param>
        /// <returns>Format: yyyy/MM/dd HH:mm:ss</returns>
        public static string GetSystemDateTime(this DateTime date)
        {
            if (date == DateTime.MinValue) return string.Empty;

            // Converts the Server Date And Time
            // To User Datetime

            date = SetTimeZoneUser(date);

            // In this Gregorian branch the time part is added after the date.
            if (GetDateTimeType() != DateTimeType.Persian)
                return date.ToString("yyyy/MM/dd HH:mm:ss");

            var p = new PersianCalendar();

            try
            {
                return (p.GetYear(date)).ToString() + "/" +
                       (p.GetMonth(date)).ToString().PadLeft(2, '0') + "/" +
                       (p.GetDayOfMonth(date)).ToString().PadLeft(2, '0') + " " +
                       date.ToString("HH:mm:ss");
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion

        #region Convent to AbPersian Date
        /// <summary>
        /// Converts Gregorian DateTime To Persian Month Name And Year
        /// </summary>
        /// <param name="date"></param>
        /// <returns>Format: Month Year</returns>
        public static string GetFullLetterPersianDate(this DateTime date)
        {
            // MinValue is not special-cased here, unlike GetSystemDate.
            date = SetTimeZoneUser(date);

            var p = new PersianCalendar();

            string year = (p.GetYear(date)).ToString();

            return GetPersianMonthName((p.GetMonth(date))) + " " + year;
        }

        public static string GetFullLetterDate(this DateTime date)
        {
            date = SetTimeZoneUser(date);

            string year = date.Year.ToString();
            string month = "";

            switch (date.Month)
            {
                case 1:
                    month = "Jan"; break;
                case 2:
                    month = "Feb"; break;
                case 3:
                    month = "Mar"; break;
                case 4:
                    month = "Apr"; break;
                case 5:
                    month = "May"; break;
                case 6:
                    month = "Jun"; break;
                case 7:
                    month = "Jul"; break;
                case 8:
                    month = "Aug"; break;
                case 9:
                    month = "Sep"; break;
                case 10:
                    month = "Oct"; break;
                case 11:
                    month = "Novr"; break;
                case 12:
                    month = "Dec"; break;
            }

            return month + ", " + year;
        }
        #endregion

        #region Get Day Of Week
        /// <summary>
        /// Converts Gregorian DateTime To Week Day of Name
        /// </summary>
        /// <param name="date"></param>
        public static string GetDayOfWeek(this DateTime date)
        {

            date = SetTimeZoneUser(date);

            return date.DayOfWeek.ToString();
        }
        #endregion

        #region Get Day
        /// <summary>
        /// Get Day Gregorian DateTime 
        /// </summary>
        /// <param name="date"></param>
        public static int GetDay(this DateTime date)
        {

            date = SetTimeZoneUser(date);

            return date.Day;
        }
        #endregion

        #region Get Month
        /// <summary>
        /// Get Month Gregorian DateTime 
        /// </summary>
        /// <param name="date"></param>
        public static int GetMonth(this DateTime date)
        {

            date = SetTimeZoneUser(date);

            return date.Month;
        }
        #endregion

        #region Get Year
        /// <summary>
        /// Get Year Gregorian DateTime 
        /// </summary>
        /// <param name="date"></param>
        public static int GetYear(this DateTime date)
        {

            date = SetTimeZoneUser(date);

            return date.Year;
        }
        #endregion

        #region Get AbPersian Day Of Week
        /// <summary>
        /// Converts Gregorian DateTime To PersianDays
        /// </summary>
        /// <param name="date"></param>
        public static string GetPersianDayOfWeek(this DateTime date)
        {

            date = SetTimeZoneUser(date);

            var p = new PersianCalendar();

            string dayOfWeek = "";
            // Matches on the English DayOfWeek enum names, which PersianCalendar returns as for
            // any other calendar.
            switch (p.GetDayOfWeek(date).ToString())
            {
                case "Saturday": dayOfWeek = "شنبه"; break;

                case "Sunday": dayOfWeek = "یکشنبه"; break;

                case "Monday": dayOfWeek = "دوشنبه"; break;

                case "Tuesday": dayOfWeek = "سه شنبه"; break;

                case "Wednesday": dayOfWeek = "چهار شنبه"; break;

                case "Thursday": dayOfWeek = "پنجشنبه"; break;

                case "Friday": dayOfWeek = "جمعه"; break;
            }

            return dayOfWeek;
        }
        #endregion

        #region Get Persian Day
        /// <summary>
        /// Converts Gregorian DateTime To Persian Day Number
        /// </summary>
        /// <param name="date"></param>
        public static string GetPersianDayNum(this DateTime date)
        {

            date = SetTimeZoneUser(date);

            var p = new PersianCalendar();

            return p.GetDayOfMonth(date).ToString().PadLeft(2, '0');
        }
        #endregion

        #region Get AbPersian Month
        /// <summary>
        /// Gets Persian Month Name Of Month Number
        /// </summary>
        /// <param name="month"></param>
        public static string GetPersianMonthName(this int month)
        {
            // A month outside 1 to 12 gives an empty string.
            string term = "";
            switch (month)
            {
                case 1: term = "فروردین"; break;

                case 2: term = "اردیبهشت"; break;

                case 3: term = "خرداد"; break;

                case 4: term = "تیر"; break;

                case 5: term = "مرداد"; break;

                case 6: term = "شهریور"; break;

                case 7: term = "مهر"; break;

                case 8: term = "آبان"; break;

                case 9: term = "آذر"; break;

                case 10: term = "دی"; break;

                case 11: term = "بهمن"; break;

                case 12: term = "اسفند"; break;
            }

            return term;
        }
        #endregion

        #endregion

        #region Private Methods


        /// <summary>
        /// Date Time To Show Type
        /// Persian or gregorian
        /// </summary>
        /// <returns>Persian when no type is given in the request</returns>
        private static DateTimeType GetDateTimeType()
        {
            //For View
            //just set DateTime-Type when Headers value not empty
            if (HttpContext.Current?.Request?.Headers["X-DateTime-Type"].IsEmpty() ?? true)
                return DateTimeType.Persian;

            return (DateTimeType)Enum.Parse(typeof(DateTimeType),
                HttpContext.Current.Request.Headers["X-DateTime-Type"].ToString(), true);



        }
        private static string GetDateTimeZone()
        {
            //For WebApi - Request
            return HttpContext.Current?.Request?.Headers["X-DateTime-Zone"].ToStringEmpty();

        }
        /// <summary>
        /// Converts Server Datetime to Client User Datetime
        /// </summary>
        /// <param name="date">Server Datatime</param>
        /// <returns>Client User Datetime</returns>
        private static DateTime SetTimeZoneUser(DateTime date)
        {
            string timeZone = GetDateTimeZone();



            // An empty zone header or Iran Standard Time returns the date unchanged; any other id
            // must be known to FindSystemTimeZoneById, or the lookup throws.
            if (timeZone.IsEmpty() || timeZone == "Iran Standard Time") return date;

            var zone = TimeZoneInfo.FindSystemTimeZoneById(timeZone);
            // A Utc input is taken as UTC and any other Kind as server local time, and shifted
            // into the user's zone.
            return TimeZoneInfo.ConvertTime(date, zone);



        }

        /// <summary>
        /// Convert Persian To Gregorian DateTime
        /// </summary>
        /// <param name="dateTime">String: Persian Date or Gregorian Date (20070302 09:45:09)</param>
        /// <param name="isPersianDate">True: Persian Date</param>
        /// <returns>DateTime</returns>
        private static DateTime? GetGregorianDate(this string dateTime, bool isPersianDate)
        {
            if (dateTime.IsEmpty())
            {
                return null;
            }

            string timeZone = GetDateTimeZone();

            dateTime = dateTime.Trim();

            try
            {
                //20070302 09:45:09
                int clock = 0;
                int minute = 0;
                int second = 0;

                // Fixed positions assume "yyyy/MM/dd HH:mm:ss": hour at index 11, minute at 14,
                // second at 17, each read only if the string is long enough to reach it.
                if (dateTime.Length > 12)
                    clock = dateTime.Substring(11, 2).ToInt(-1);

                if (dateTime.Length > 15)
                    minute = dateTime.Substring(14, 2).ToInt(-1);

                if (dateTime.Length > 18)
                    second = dateTime.Substring(17, 2).ToInt(-1);

                DateTime result;

                if (isPersianDate)
                {
                    result = new DateTime(dateTime.Substring(0, 4).ToInt(-1),
                           dateTime.Substring(5, 2).ToInt(-1),
                           dateTime.Substring(8, 2).ToInt(-1), clock, minute, second, 0, new System.Globalization.PersianCalendar(), DateTimeKind.Local);
                }
                else
                {

                    result = new DateTime(dateTime.Substring(0, 4).ToInt(-1),
                      dateTime.Substring(5, 2).ToInt(-1),
                      dateTime.Substring(8, 2).ToInt(-1), clock, minute, second, 0, DateTimeKind.Local);
                }

                // An empty zone header or Iran Standard Time leaves the parsed value as it is; any
                // other zone is treated as the user's clock and is converted back to server local
                // time.
                if (timeZone.IsEmpty() || timeZone == "Iran Standard Time") return result;

                var zone = TimeZoneInfo.FindSystemTimeZoneById(timeZone);
                return TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(result, DateTimeKind.Unspecified), zone, TimeZoneInfo.Local);
            }
            catch
            {
                return null;
            }
        }
        #endregion
        public static class HttpContext
        {
            /// <summary>
            /// Must be set through Configure at startup; until then Current is null and the helpers
            /// act as if there were no request: Persian type and no zone shift.
            /// </summary>
            private static Microsoft.AspNetCore.Http.IHttpContextAccessor _httpContextAccessor;



            public static void Configure(Microsoft.AspNetCore.Http.IHttpContextAccessor httpContextAccessor)
            {
                _httpContextAccessor = httpContextAccessor;
            }



            /// <summary>
            /// The accessor's HttpContext is null outside a request, which the callers treat as no
            /// headers.
            /// </summary>
            public static Microsoft.AspNetCore.Http.HttpContext Current => _httpContextAccessor?.HttpContext;
        }
    }
}
