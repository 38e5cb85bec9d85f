/*
 * Builds the log report. It selects LOG rows between two dates, optionally limited to chosen
 * natures, then decodes the stored data to upper-case text, swaps nature for an image resource
 * name and composes data_log. Last, it filters by keywords. The parameter array holds the first
 * date, the last date, four flags for insert, update, delete and login, and the keyword text.
 */
namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
    using Bridevan.Biblioteca.DatabaseLib.DataObject;

    public class LogReportProvider : IReportDataProvider
    {
        /// <summary>
        /// ToUpper uses the current culture, so decoded data is kept in capitals.
        /// </summary>
        private string Normalize(byte[] input)
        {
            return Encoding.UTF8.GetString(input).ToUpper();
        }

        public List<DataObjectRow> GetData(params string[] parameters)
        {
            var parameterList = new List<object>();

            // An empty first date leaves DateTime.MinValue as the lower bound.
            DateTime dtmFirst = default(DateTime);
            // Taking MaxValue.Date leaves room for the end-of-day time added below without
            // overflowing DateTime.
            DateTime dtmLast = DateTime.MaxValue.Date;

            var sqlQuery = new StringBuilder();
            if (parameters[0] != string.Empty)
            {
                dtmFirst = Convert.ToDateTime(parameters[0]);
            }

            if (parameters[1] != string.Empty)
            {
                dtmLast = Convert.ToDateTime(parameters[1]);
            }

            sqlQuery.Append(" SELECT * FROM LOG WHERE LOG_DATE >= ? AND LOG_DATE <= ?");

            parameterList.Add(dtmFirst);

            // Ajusta a hora da ultima data da pesquisa
            // para pesquisar o dia inteiro...
            parameterList.Add(dtmLast.AddHours(23).AddMinutes(59).AddSeconds(59).AddMilliseconds(999));

            // Convert.ToBoolean accepts True or False in any case and throws FormatException on
            // other non-null text.
            var inclInsert = Convert.ToBoolean(parameters[2]);
            var inclUpdate = Convert.ToBoolean(parameters[3]);
            var inclDelete = Convert.ToBoolean(parameters[4]);
            var inclLogin = Convert.ToBoolean(parameters[5]);
            var strKeyword = Convert.ToString(parameters[6]);

            // Selected natures are joined with OR inside one parenthesised group, with blnPending
            // deciding whether an OR is needed; insert plus delete gives NATURE = ? OR NATURE = ?.
            // With no flag set, no nature filter is added.
            if (inclInsert || inclUpdate || inclDelete || inclLogin)
            {
                var blnPending = false;
                sqlQuery.Append(" AND(");
                if (inclInsert)
                {
                    blnPending = true;
                    sqlQuery.Append(" NATURE = ? ");
                    parameterList.Add(EnumNatureLogType.Insert.To<int>());
                }

                if (inclUpdate)
                {
                    if (blnPending)
                    {
                        sqlQuery.Append(" OR ");
                    }
                    else
                    {
                        blnPending = true;
                    }

                    sqlQuery.Append(" NATURE = ?");
                    parameterList.Add(EnumNatureLogType.Update.To<int>());
                }

                if (inclDelete)
                {
                    if (blnPending)
                    {
                        sqlQuery.Append(" OR ");
                    }
                    else
                    {
                        blnPending = true;
                    }

                    sqlQuery.Append(" NATURE = ?");
                    parameterList.Add(EnumNatureLogType.Delete.To<int>());
                }

                if (inclLogin)
                {
                    if (blnPending)
                    {
                        sqlQuery.Append(" OR ");
                    }
                    else
                    {
                        blnPending = true;
                    }

                    sqlQuery.Append(" NATURE = ?");
                    parameterList.Add(EnumNatureLogType.Login.To<int>());
                }

                sqlQuery.Append(" )");
            }

            List<DataObjectRow> result;
            lock (DatabaseLock.SYNC_ROOT)
            {
                result = DataObjectRow.Select(sqlQuery.ToString(), parameterList.ToArray());
            }

            // ToArray only forces the lambda to run for every row; the rows are changed in place
            // and the array is discarded.
            result.Select(x =>
            {
                if (x["next_data"] != DBNull.Value)
                {
                    x["next_data"] = this.Normalize((byte[])x["next_data"]);
                }

                if (x["previous_data"] != DBNull.Value)
                {
                    x["previous_data"] = this.Normalize((byte[])x["previous_data"]);
                }

                string value;
                // nature is read as an int before it is replaced by the image name; any value
                // outside the four natures throws ArgumentOutOfRangeException.
                switch ((EnumNatureLogType)x["nature"].To<int>())
                {
                    case EnumNatureLogType.Insert:
                        x["nature"] = "Caldazo.Psicotropicos.Lib.res.Images.logtype-01.png";
                        value = x["next_data"].ToString();
                        break;
                    case EnumNatureLogType.Update:
                        x["nature"] = "Caldazo.Psicotropicos.Lib.res.Images.logtype-1.png";
                        // Update shows previous and next data separated by two HTML line breaks,
                        // or only next data when there is no previous data.
                        value = x["previous_data"] != DBNull.Value ? x["previous_data"] + "<br /><br />" + x["next_data"] : x["next_data"].ToString();
                        break;
                    case EnumNatureLogType.Delete:
                        x["nature"] = "Caldazo.Psicotropicos.Lib.res.Images.logtype-remove.png";
                        value = x["next_data"].ToString();
                        break;
                    case EnumNatureLogType.Login:
                        x["nature"] = "Caldazo.Psicotropicos.Lib.res.Images.logtype-3.png";
                        value = x["next_data"].ToString();
                        break;
                    default: throw new ArgumentOutOfRangeException();
                }

                x["data_log"] = value;
                return x;
            }).ToArray();

            // Inclusao do filtro por palavras
            if (!string.IsNullOrEmpty(strKeyword.Trim()))
            {
                // Keywords split on spaces become alternatives, so "abc def" gives (abc|def),
                // matched case-insensitively anywhere in the text.
                var keywords = strKeyword.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var varexpr = string.Empty;
                if (keywords.Any())
                {
                    varexpr = keywords.Aggregate((a, b) => { return string.Format("{0}|{1}", a, b); });
                    varexpr = string.Format("({0})", varexpr);
                }

                var regex = new Regex(varexpr, RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);

                // Rows with null next_data are dropped; a row is kept when the pattern matches
                // next_data or, failing that, previous_data.
                result = result.Where(x => x["next_data"] != DBNull.Value).Where(x =>
                {
                    var strVar = x["next_data"].ToString();

                    if (!regex.IsMatch(strVar))
                    {
                        strVar = x["previous_data"].ToString();
                    }

                    return regex.IsMatch(strVar);
                }).ToList();
            }

            return result;
        }
    }
}
