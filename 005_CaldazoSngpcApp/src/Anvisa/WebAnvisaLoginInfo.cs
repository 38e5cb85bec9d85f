/*
 * Cached login session: the HTTP object whose cookies carry the session, the enterprise id chosen
 * at login, the inventory-confirmed flag, and the creation time. GetLoginInfoForLogin uses that
 * time to replace entries after five minutes.
 */
using System;
using ControlsLib.WebControls;

namespace Caldazo.Sngpc.App.Anvisa
{
    public partial class WebAnvisa
    {
        private class LoginInfo
        {
            #region Accessors

            public DateTime CreationDate
            {
                get { return mdtCreationDate; }
                set { mdtCreationDate = value; }
            }

            public HttpMethods Http
            {
                get { return mobjHttpMethods; }
                set { mobjHttpMethods = value; }
            }

            public String EnterpriseUid { get; set; }
            public Boolean IsInventoryConfirmed { get; set; }
            #endregion

            #region Constructors

            public LoginInfo()
            {
                // Set when the object is built, so age counts from when the cache entry was made,
                // not from a successful login.
                mdtCreationDate = DateTime.Now;
            }

            #endregion

            #region Private Members

            private DateTime mdtCreationDate = DateTime.MinValue;

            /// <summary>
            /// Every new entry starts with its own HttpMethods and empty cookies, which forces a
            /// full login.
            /// </summary>
            private HttpMethods mobjHttpMethods = new HttpMethods();

            #endregion
        }
    }
}
