// Stand-in for the maker's web library Caldazo.Web.User (not served by any registry): the data of
// a signed-in web user and the provider contract. Written from its callers in 011 (Web/User/*).
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Caldazo.Web.User
{
    public class WebUserData
    {
        private readonly NameValueCollection _attributes = new NameValueCollection();
        private readonly PrivilegesContext _privilegesContext = new PrivilegesContext();

        /// <summary>The user's login name (the e-mail for the ERP's users).</summary>
        public string Name { get; set; }

        /// <summary>The provider domain the user signed in through.</summary>
        public string Domain { get; set; }

        /// <summary>Named values of the user; a missing name reads as null.</summary>
        public NameValueCollection Attributes
        {
            get { return _attributes; }
        }

        public PrivilegesContext PrivilegesContext
        {
            get { return _privilegesContext; }
        }
    }

    public class PrivilegesContext
    {
        private readonly List<string> _privileges = new List<string>();

        public void AddPrivilege(string privilege)
        {
            if (!_privileges.Contains(privilege))
            {
                _privileges.Add(privilege);
            }
        }
    }

    public interface IWebUserProvider
    {
        WebUserData Create(WebUserData userData);
        WebUserData Activate(WebUserData userData);
        void Update(WebUserData userData);
        void Remove(WebUserData userData);
        WebUserData Login(string name, string password, string extraInfo);
    }
}
