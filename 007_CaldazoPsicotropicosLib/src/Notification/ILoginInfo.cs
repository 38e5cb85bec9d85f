/*
 * Read-only login credentials: email, password and CNPJ.
 */
namespace Caldazo.Psicotropicos.Lib.Notification
{
	public interface ILoginInfo
	{
		string Email { get; }
		string Password { get; }
		string Cnpj { get; }
	}
}
