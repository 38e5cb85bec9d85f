/*
 * Root of the shown exception hierarchy; it carries only a message.
 */
using System;

namespace Caldazo.Sngpc.App.Anvisa
{
	public class WebAnvisaException : Exception
	{
		public WebAnvisaException(string message) : base(message)
		{
		}
	}
}
