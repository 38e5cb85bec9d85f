/*
 * Login failure with a fixed, generic Portuguese message and no constructor arguments.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
	public class WebAnvisaLoginCorruptedException : WebAnvisaLoginException
	{
		private const string ERROR_MESSAGE = "Ocorreu um erro ao tentar se logar no SNGPC";

		public WebAnvisaLoginCorruptedException() : base(ERROR_MESSAGE)
		{
			
		}
	}
}
