/*
 * Three thin typed views over one WebUserData record: a customer user, a control-panel user and a
 * web-service user. Each wrapper keeps a reference to the object passed in and maps Email to its
 * Name. Every other field is kept as a string in the Attributes collection under a fixed key and
 * converted on each get and set. Nothing is cached, so reads and writes go straight to the shared
 * record that the providers fill and return.
 */
using System;
using Caldazo.Web.User;
using System.Xml.XPath;

namespace SoftwareERP.Lib.Web.User
{
    namespace Users
    {
        public class CustomerWebUser
        {            
            private WebUserData _webUserData = null;

            /// <summary>
            /// The same "id" key is used by all three wrappers, so one record read through any of
            /// them gives the same ID.
            /// </summary>
            private const string ID_ATTR = "id";            

            /// <summary>
            /// Rejects null up front so that no property later dereferences a missing record.
            /// </summary>
            public CustomerWebUser( WebUserData webUserData)
            {
                if (webUserData == null)
                {
                    throw new ArgumentNullException("webUserData");
                }
                _webUserData = webUserData;
            }

            public WebUserData UserData
            {
                get
                {
                    return _webUserData;
                }
            }
            
            public string Email
            {
                get
                {
                    return _webUserData.Name;
                }
                set
                {
                    _webUserData.Name = value;
                }
            }

            /// <summary>
            /// Stored as text: setting 42 writes "42", and reading parses it back with
            /// Convert.ToInt64. That call returns 0 for a null attribute value and throws
            /// FormatException for text that is not a number.
            /// </summary>
            public long ID
            {
                get
                {
                    return Convert.ToInt64(_webUserData.Attributes[ID_ATTR]);
                }
                set
                {
                    _webUserData.Attributes[ID_ATTR] = value.ToString();
                }
            }
        }

        public class OreWebUser
        {
            private WebUserData _webUserData = null;

            /// <summary>
            /// These keys must match the literal "theme", "id" and "privileges" names that
            /// OreWebUserProvider.Login writes directly.
            /// </summary>
            private const string THEME_ATTR = "theme";
            private const string ID_ATTR = "id";
            private const string PRIV_ATTR = "privileges";

            public OreWebUser(WebUserData webUserData)
            {
                if (webUserData == null)
                {
                    throw new ArgumentNullException("webUserData");
                }
                _webUserData = webUserData;
            }

            /// <summary>
            /// Exposes the wrapped record itself, which is what the providers return after filling
            /// it through the wrapper.
            /// </summary>
            public WebUserData UserData
            {
                get
                {
                    return _webUserData;
                }
            }
            
            public string Email
            {
                get
                {
                    return _webUserData.Name;
                }
                set
                {
                    _webUserData.Name = value;
                }
            }

            public string Theme
            {
                get
                {
                    return _webUserData.Attributes[THEME_ATTR];
                }
                set
                {
                    _webUserData.Attributes[THEME_ATTR] = value;
                }
            }
            
            /// <summary>
            /// Held as one plain string; the control login sets it to "control".
            /// </summary>
            public string Privileges
            {
                get
                {
                    return _webUserData.Attributes[PRIV_ATTR];
                }
                set
                {
                    _webUserData.Attributes[PRIV_ATTR] = value;
                }
            }

            public long ID
            {
                get
                {
                    return Convert.ToInt64(_webUserData.Attributes[ID_ATTR]);
                }
                set
                {
                    _webUserData.Attributes[ID_ATTR] = value.ToString();
                }
            }
        }

        /// <summary>
        /// View used for web-service logins. The evaluation privilege is added through
        /// UserData.PrivilegesContext, not through these properties.
        /// </summary>
        public class WebServiceUser
        {
            private WebUserData _webUserData = null;

            private const string SEC_ATTR = "security";
            private const string ID_ATTR = "id";
            /// <summary>
            /// Key for the license id taken from the login's extra info text.
            /// </summary>
            private const string LICENSE_ID_ATTR = "license_id";

            public WebServiceUser(WebUserData webUserData)
            {
                if (webUserData == null)
                {
                    throw new ArgumentNullException("webUserData");
                }
                _webUserData = webUserData;
            }

            public WebUserData UserData
            {
                get
                {
                    return _webUserData;
                }
            }

            public string Email
            {
                get
                {
                    return _webUserData.Name;
                }
                set
                {
                    _webUserData.Name = value;
                }
            }

            public string Security
            {
                get
                {
                    return _webUserData.Attributes[SEC_ATTR];
                }
                set
                {
                    _webUserData.Attributes[SEC_ATTR] = value;
                }
            }

            public long ID
            {
                get
                {
                    return Convert.ToInt64(_webUserData.Attributes[ID_ATTR]);
                }
                set
                {
                    _webUserData.Attributes[ID_ATTR] = value.ToString();
                }
            }

            /// <summary>
            /// Uses the same text-backed conversion as ID; the setter writes the long's decimal
            /// form, so 7 becomes "7".
            /// </summary>
            public long LicenseID
            {
                get
                {
                    return Convert.ToInt64(_webUserData.Attributes[LICENSE_ID_ATTR]);
                }
                set
                {
                    _webUserData.Attributes[LICENSE_ID_ATTR] = value.ToString();
                }
            }
        }
    }
    
}
