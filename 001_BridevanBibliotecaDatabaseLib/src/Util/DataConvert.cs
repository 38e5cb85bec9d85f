/*
 * Converts database values to .NET types without throwing: null, DBNull and the empty string give
 * the caller's default, and so does any conversion error. Verify does the missing-value check for
 * each method, and every To method except ToTimeSpan wraps System.Convert in a try/catch that
 * returns the default. ToTimeSpan parses with TimeSpan.Parse outside any try, so text that cannot
 * be parsed throws.
 */
using System;

namespace Bridevan.Biblioteca.DatabaseLib.Util
{
    public class DataConvert
    {
        /// <summary>
        /// DateTime.MinValue stands for "no date"; CanUpdate treats it as a very old time.
        /// </summary>
        public static DateTime ToDateTime(object value)
        {
            try
            {
                return ToDateTime(value, DateTime.MinValue);
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        public static DateTime ToDateTime(object value, DateTime defaultValue)
        {
            try
            {
                if (!Verify(value))
                    return defaultValue;

                // Strings are parsed with the current culture.
                return Convert.ToDateTime(value);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// An empty string returns defaultValue, which is itself empty unless one is given;
        /// whitespace-only text is kept.
        /// </summary>
        public static string ToString(object value, string defaultValue = "")
        {
            try
            {
                if (!Verify(value))
                    return defaultValue;

                return Convert.ToString(value);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// With round left at int.MaxValue, the value converts as it is. Otherwise it is formatted
        /// with the n format and parsed back, e.g. 1234.567 with round 2 becomes "1,234.57" in a
        /// culture that groups with commas, then 1234.57.
        /// </summary>
        public static decimal ToDecimal(object value, decimal defaultValue = 0, int round = int.MaxValue)
        {
            try
            {
                if (value == null)
                    return defaultValue;

                if (!Verify(value))
                    return defaultValue;

                if (round == int.MaxValue)
                    return Convert.ToDecimal(value);

                return Convert.ToDecimal(Convert.ToDecimal(value).ToString(string.Format("n{0}", round)));
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Returns false for null or DBNull, and for the empty string unless isString is true;
        /// every caller here leaves isString false, so "" counts as missing while whitespace-only
        /// strings pass.
        /// </summary>
        private static bool Verify(object value, bool isString = false)
        {
            try
            {
                if (value == DBNull.Value || value == null)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            if (!isString && value is string && value.ToString() == string.Empty)
                return false;
            return true;
        }

        public static long ToInt64(object value, long defaultValue = 0)
        {
            try
            {
                if (!Verify(value))
                    return defaultValue;

                return Convert.ToInt64(value);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Convert rounds fractional numbers to the nearest even integer (2.5 gives 2, 3.5 gives
        /// 4), while text such as "2.5" fails to parse and returns the default.
        /// </summary>
        public static int ToInt32(object value, int defaultValue = 0)
        {
            try
            {
                if (!Verify(value))
                    return defaultValue;

                return Convert.ToInt32(value);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Text must be "True" or "False" in any case, so "1" returns the default; numbers convert
        /// to true when they are not zero.
        /// </summary>
        public static bool ToBoolean(object value, bool defaultValue = false)
        {
            try
            {
                if (!Verify(value))
                    return defaultValue;

                return Convert.ToBoolean(value);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Values out of range overflow and return the default, e.g. 40000 gives 0.
        /// </summary>
        public static short ToInt16(object value, short defaultValue = 0)
        {
            try
            {
                if (!Verify(value))
                    return defaultValue;

                return Convert.ToInt16(value);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static TimeSpan ToTimeSpan(object value)
        {
            return ToTimeSpan(value, TimeSpan.Zero);
        }

        /// <summary>
        /// E.g. "01:30" parses as one hour and thirty minutes.
        /// </summary>
        public static TimeSpan ToTimeSpan(object value, TimeSpan defaultValue)
        {
            if (!Verify(value))
                return defaultValue;

            return TimeSpan.Parse(value.ToString());
        }

        public static double ToDouble(object value, double defaultValue = 0)
        {
            try
            {
                if (!Verify(value))
                    return defaultValue;

                return Convert.ToDouble(value);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
