using System.Collections.Specialized;
using System.Web;
using SoftwareERP.Lib;
using SoftwareERP.Lib.Security;
using Xunit;
using Convert = SoftwareERP.Lib.Util.Convert;

namespace SoftwareERP.Tests
{
    public class SupportLinkTests
    {
        [Fact]
        public void SupportLinkKeyDecryptsBackToItsFields()
        {
            // The key as 005's CallServiceSyncIdleProcess puts it in the support link.
            var key = HttpUtility.UrlEncode(RijnDaelEncryption.Encrypt(Convert.CollectionToString(new NameValueCollection
            {
                {"Email", "farmacia.sao.joao@exemplo.com.br"},
                {"LicenseID", "4711"}
            }, false), Constants.PUBLIC_KEY));

            // The helpdesk page reads it back from its query string.
            var fields = Convert.StringToCollection(RijnDaelEncryption.Decrypt(HttpUtility.UrlDecode(key), Constants.PUBLIC_KEY));

            Assert.Equal("farmacia.sao.joao@exemplo.com.br", fields["Email"]);
            Assert.Equal("4711", fields["LicenseID"]);
            Assert.Equal(2, fields.Count);
        }
    }
}
