/*
 * Login failure whose fixed Portuguese message embeds the given CPF at its {0} placeholder through
 * String.Format.
 */
using System;

namespace Caldazo.Sngpc.App.Anvisa
{
	public class WebAnvisaInvalidTechnicalManagerOnLoginException : WebAnvisaLoginException
	{
		private const string ERROR_MESSAGE = "O Cpf {0} não corresponde ao responsável técnico cadastrado no SNGPC.";

		public WebAnvisaInvalidTechnicalManagerOnLoginException(string cpf) : base(String.Format(ERROR_MESSAGE, cpf))
		{

		}
	}
}
