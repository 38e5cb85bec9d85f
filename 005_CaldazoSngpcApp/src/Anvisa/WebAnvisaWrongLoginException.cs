/*
 * Login failure with a fixed message asking the user to check their registered email and password.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
	public class WebAnvisaWrongLoginException : WebAnvisaLoginException
	{
		private const string ERROR_MESSAGE = "O SNGPC recusou seu email ou senha. Verifique se seus dados cadastrais estão corretos.";

		public WebAnvisaWrongLoginException() : base(ERROR_MESSAGE)
		{

		}
	}
}
