/*
 * Declares an empty public DatabaseSetup class, with no fields, methods or behavior.
 */
namespace Caldazo.Sngpc.App.Security
{
	public class DatabaseSetup
	{
	}
}
