/*
 * Converts between query-string text and NameValueCollection, and coerces boxed values to a few
 * primitive types. The two string helpers are near-inverses, but encoding defaults to off in one
 * direction while decoding defaults to on in the other.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;

namespace SoftwareERP.Lib.Util
{
    public class Convert
    {
        /// <summary>
        /// Keys are written unchanged, and values are URL-encoded only on request. For example, a=1
        /// and b="x y" with encode give "a=1&amp;b=x+y". A key with several values contributes them
        /// comma-joined, as the indexer returns them, and an empty collection gives "".
        /// </summary>
        public static string CollectionToString(NameValueCollection objCollection, bool encode = false)
        {
            StringBuilder objStringBuilder = new StringBuilder();

            foreach (string key in objCollection.Keys)
            {

                if (objStringBuilder.Length > 0)
                {
                    objStringBuilder.Append("&");
                }

                objStringBuilder.Append(key);
                objStringBuilder.Append("=");
                objStringBuilder.Append(encode ? System.Web.HttpUtility.UrlEncode(objCollection[key]) : objCollection[key]);
            }

            return objStringBuilder.ToString();
        }

        public static NameValueCollection StringToCollection(string strValue, bool decode = true)
        {
            NameValueCollection collection = new NameValueCollection();

            Regex Exp = new Regex(@"(?<key>[^\=]+)\=\s*(?<value>[^\&]*)\&", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);

            // The appended '&' lets the final pair match. "a=1&b=2" yields a→1 and b→2. A fragment
            // without '=' is absorbed into the following key, and a repeated key keeps its last
            // value.
            foreach (Match m in Exp.Matches(strValue + "&"))
            {
                string strKey = m.Groups["key"].Value;
                string strMatch = m.Groups["value"].Value;

                if (decode)
                {
                    collection[strKey] = System.Web.HttpUtility.UrlDecode(strMatch);
                }
                else
                {
                    collection[strKey] = strMatch;
                }
            }

            return collection;
        }

        /// <summary>
        /// Only exact matches of the six listed types are handled, so int? or decimal throw.
        /// Conversion follows System.Convert: null becomes 0, false, DateTime.MinValue or an empty
        /// string, and out-of-range numbers throw.
        /// </summary>
        public static object ToType(object value, Type type)
        {
            if (type == typeof(short))
            {
                value = System.Convert.ToInt16(value);
            }
            else if (type == typeof(int))
            {
                value = System.Convert.ToInt32(value);
            }
            else if (type == typeof(long))
            {
                value = System.Convert.ToInt64(value);
            }
            else if (type == typeof(string))
            {
                value = System.Convert.ToString(value);
            }
            else if (type == typeof(bool))
            {
                value = System.Convert.ToBoolean(value);
            }
            else if (type == typeof(DateTime))
            {
                value = System.Convert.ToDateTime(value);
            }
            else
            {
                throw new Exception("Tipo nao implementado");
            }



            return value;
        }
    }
}
