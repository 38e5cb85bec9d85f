// Stand-in for the maker's web library Caldazo.Web.User.Util.AttributesString (not served by any
// registry): reads "name=value" pairs joined by '&' (URL-encoded) from a login's extra text.
// Written from its caller in 011 (Web/User/OreWebUserProvider.cs).
using System.Collections.Specialized;
using System.Web;

namespace Caldazo.Web.User.Util
{
    public class AttributesString
    {
        private readonly NameValueCollection _attributes;

        public AttributesString(string text)
        {
            _attributes = HttpUtility.ParseQueryString(text ?? string.Empty);
        }

        /// <summary>The pairs read; a missing name reads as null.</summary>
        public NameValueCollection Attributes
        {
            get { return _attributes; }
        }
    }
}
