/*
 * Common parent of the login failures, forwarding its message unchanged.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
	public class WebAnvisaLoginException : WebAnvisaException
	{
		public WebAnvisaLoginException(string message)
			: base(message)
		{
		}
	}
}
