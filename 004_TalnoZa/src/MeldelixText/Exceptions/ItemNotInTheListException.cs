using System;

namespace TalnoZa.MeldelixText.Exceptions
{
    /// <summary>
    /// Carries only a message, with no inner exception or extra data.
    /// </summary>
    public class ItemNotInTheListException : Exception
    {
        public ItemNotInTheListException(string message)
            : base(message)
        {
        }
    }
}
