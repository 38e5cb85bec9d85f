/*
 * Exception with a fixed English message saying an attack from the user's system was detected, and
 * telling the user to contact the administrator.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
    public class AttackDetectedOnAnvisaException : WebAnvisaException
    {
        private const string MESSAGE = "An attack was detected, originating from your system. Please contact the system administrator.";

        public AttackDetectedOnAnvisaException() : base("An attack was detected, originating from your system. Please contact the system administrator.")
        {
        }
    }
}
