/*
 * Login failure with a fixed message and a parameterless constructor.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
	public class WebAnvisaUserBlockedException : WebAnvisaLoginException
	{
		public WebAnvisaUserBlockedException() : base("Usuário bloqueado.")
		{

		}
	}
}
