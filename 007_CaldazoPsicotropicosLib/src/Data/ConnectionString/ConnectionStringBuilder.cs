/*
 * Collects connection settings in one ExpandoObject, either as dynamic members through PropertyBag
 * or as dictionary entries through PropertyDictionary, and joins them into a key=value; string.
 */
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace Caldazo.Psicotropicos.Lib.Data.ConnectionString
{
    public class ConnectionStringBuilder
    {
        private readonly ExpandoObject _propertyBag;

        public ConnectionStringBuilder()
        {
            this._propertyBag = new ExpandoObject();
        }

        public dynamic PropertyBag
        {
            get
            {
                return _propertyBag;
            }
        }
        public IDictionary<string, object> PropertyDictionary
        {
            get
            {
                return _propertyBag;
            }
        }

        public override string ToString()
        {
            string strCnn = string.Empty;
            if (_propertyBag.Any())
            {
                // Each pair becomes "Key=Value;" in the order the bag enumerates it, so Server=db
                // and Port=3050 give "Server=db;Port=3050;". Aggregate throws on an empty
                // sequence, which is why the Any check guards it.
                strCnn = _propertyBag.Select(pair => $"{pair.Key}={pair.Value};").Aggregate((a, b) => a + b);
            }
            return strCnn;
        }
    }
}
