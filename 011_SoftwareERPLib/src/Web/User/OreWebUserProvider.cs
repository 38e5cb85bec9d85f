/*
 * Login back ends for three user domains, each implementing IWebUserProvider. Only Login does any
 * work, and only in the control and web-service providers; every Create and Activate returns null,
 * and every Update and Remove does nothing. A successful Login builds a fresh WebUserData through
 * the matching wrapper from Users and returns it. A failed Login returns null.
 */
using System;
using Caldazo.Web.User;
using SoftwareERP.Lib.DataObjects;
using Caldazo.Web.User.Util;
using System.Xml.XPath;

namespace SoftwareERP.Lib.Web.User
{
    namespace Provider
    {
        /// <summary>
        /// Every member of this provider returns null or does nothing, so its Login never yields a
        /// user.
        /// </summary>
        public class CustomerWebUserProvider : IWebUserProvider
        {
            public const string CUSTOMER_DOMAIN = "ore.customers";
                        
            public WebUserData Create(WebUserData userData)          
            {
                return null;
            }

            public WebUserData Activate(WebUserData userData)
            {
                return null;
            }

            public void Update(WebUserData userData)
            {
            }

            public void Remove(WebUserData userData)
            {
            }

            public WebUserData Login(string name, string password, string extraInfo)
            {
                return null;
            }
        }

        public class OreWebUserProvider : IWebUserProvider
        {
            public const string ORE_DOMAIN = "ore.control";
            
            public WebUserData Create(WebUserData userData)
            {
                return null;
            }

            public WebUserData Activate(WebUserData userData)
            {
                return null;
            }

            public void Update(WebUserData userData)
            {
            }

            public void Remove(WebUserData userData)
            {
            }
       
            public WebUserData Login(string name, string password, string extraInfo)
            {
                //Usuario x senha

                Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow row = SoftwareERP.Lib.DataObjects.Employee.CheckLogin(name, password);

                // The password is checked again against the row's own password field. The user is
                // accepted only when CheckLogin returned a row with an id and that stored text
                // equals the given password exactly.
                if (row["id"] != null && row["password"].ToString() == password)
                {

                    Users.OreWebUser ocu = new Users.OreWebUser(new WebUserData());
                    
                    // Domain is set to ORE_DOMAIN and the privileges attribute is always
                    // "control"; theme and id are copied from the row as strings.
                    ocu.UserData.Domain = ORE_DOMAIN;
                    ocu.UserData.Name = name;
                    ocu.UserData.Attributes["id"] = Convert.ToString(row["id"]);
                    ocu.UserData.Attributes["theme"] = Convert.ToString(row["theme"]);
                    ocu.UserData.Attributes["privileges"] = "control";
                    
                    return ocu.UserData;
                }
                return null;
            }
        }

        public class WebServiceProvider : IWebUserProvider
        {
            public const string WEBSERVICE_DOMAIN = "ore.webservices";

            public WebUserData Create(WebUserData userData)
            {
                return null;
            }

            public WebUserData Activate(WebUserData userData)
            {
                return null;
            }

            public void Update(WebUserData userData)
            {
            }

            public void Remove(WebUserData userData)
            {
            }
       
            public WebUserData Login(string name, string password, string extraInfo)
            {
                //Usuario x senha

                AttributesString attribs = new AttributesString(extraInfo);

                // extraInfo is parsed as attribute text, and both product_namespace and license_id
                // are read from it.
                string productNamespace = attribs.Attributes["product_namespace"];

                SoftwareAvaliation sa = null;

                // A null or empty name switches to a lookup by namespace and security key alone;
                // otherwise the email must match as well.
                if (String.IsNullOrEmpty(name))
                {
                    sa = SoftwareAvaliation.SelectBySecurityKey(productNamespace, password);
                }
                else 
                {
                    sa = SoftwareAvaliation.SelectBySecurityKeyAndEmail(productNamespace, name, password);
                }

                if (sa == null)
                {
                    return null;
                }
                
                Users.WebServiceUser wsu = new Users.WebServiceUser(new WebUserData());

                wsu.UserData.PrivilegesContext.AddPrivilege("EVALUATION");
                wsu.ID = sa.ID;
                // The email comes from the record that was found, not from the name given at
                // login.
                wsu.Email = sa.Email;
                wsu.Security = sa.SecurityKey;

                // Convert.ToInt32 gives 0 for a null attribute and throws for non-numeric text or
                // for values outside the int range. The result is widened to long for LicenseID.
                wsu.LicenseID = Convert.ToInt32(attribs.Attributes["license_id"]);
                
                return wsu.UserData;
            }
        }
    }
}
