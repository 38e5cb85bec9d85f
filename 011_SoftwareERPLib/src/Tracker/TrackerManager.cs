using System.Web;
using System.Web.Security;
using System.Web.UI;
using SoftwareERP.Lib.Security;

namespace SoftwareERP.Lib.Tracker
{
	public class TrackerManager
	{
        public static void Follow(Page objPage)
        {
            
        }
	}
}
