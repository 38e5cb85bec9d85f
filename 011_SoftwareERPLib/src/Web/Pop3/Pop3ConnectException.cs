/*
 * Exception for a failed connection to a POP3 server. It keeps its own message string, and
 * ToString returns only that string unless an inner exception was given.
 */
using System;

namespace SoftwareERP.Lib.Web.Pop3
{
    /// <summary>
    /// Thrown when connection to the server fails.
    /// </summary>
    public class Pop3ConnectException : Exception
    {
        private string m_exceptionString;
        
        public Pop3ConnectException()
        {       
            m_exceptionString = null;         
        }

        /// <summary>
        /// The string is kept only in m_exceptionString; the base Message is not set.
        /// </summary>
        public Pop3ConnectException(string exceptionString)
        {   
            m_exceptionString = exceptionString;
        }

        public Pop3ConnectException(string exceptionString, Exception ex)
            : base(exceptionString, ex)
        {
        }

        public override string ToString()
        {
            return InnerException != null ? base.ToString() : m_exceptionString;
        }
    }
}
