/*
 * Login failure whose fixed Portuguese message embeds the given CNPJ at its {0} placeholder
 * through String.Format.
 */
using System;

namespace Caldazo.Sngpc.App.Anvisa
{
	public class WebAnvisaCompanyNotFoundOnLoginException : WebAnvisaLoginException
	{
		private const string ERROR_MESSAGE = "A empresa com o CNPJ indicado '{0}' não está cadastrada neste login.";

		public WebAnvisaCompanyNotFoundOnLoginException(string cnpj) : base(String.Format(ERROR_MESSAGE, cnpj))
		{
			
		}
	}
}
