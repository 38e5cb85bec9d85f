/*
 * Exception subtype that passes its caller-supplied message straight to the base.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
	public class WebAnvisaFinishInventoryException : WebAnvisaException
	{
		public WebAnvisaFinishInventoryException(string message) : base(message)
		{
		}
	}
}
