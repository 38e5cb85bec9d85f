/*
 * Exception with a fixed Portuguese message asking the user to check their email, password or
 * CNPJ.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
    public class AnvisaLoginException : WebAnvisaException
    {
        public AnvisaLoginException() : base("Alguma informação de login está incorreta, verifique seu email, senha ou CNPJ.")
        {
        }
    }
}
