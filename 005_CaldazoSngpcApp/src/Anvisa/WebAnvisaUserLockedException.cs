/*
 * Login failure with a fixed message stating a 24-hour lock.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
	public class WebAnvisaUserLockedException : WebAnvisaLoginException
	{
		public WebAnvisaUserLockedException() : base("O usuário está travado por 24hs")
		{
			
		}
	}
}
