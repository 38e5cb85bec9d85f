/*
 * Holds an email and password pair, both readable and writable.
 */
namespace Caldazo.Sngpc.App.Wizard.Common
{
    public interface IAnvisaLoginModel
    {
        string Email { get; set; }
        string Password { get; set; }
    }
}
