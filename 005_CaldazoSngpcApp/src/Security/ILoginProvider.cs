/*
 * Checks a user name and password, returning whether they are valid.
 */
namespace Caldazo.Sngpc.App.Security
{
    interface ILoginProvider
    {
        bool IsValidLogin(string userName, string password);
    }
}
