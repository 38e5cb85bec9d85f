/*
 * Registers and unregisters listeners of a reference type; NotifyAll takes an action typed on the
 * listener.
 */
namespace Caldazo.Psicotropicos.Lib.Patterns.Listener
{
	using System;

	public interface IListener<TListener>
		where TListener : class
	{
		void Register(TListener listener);
		void Unregister(TListener listener);
		void NotifyAll(Action<TListener> action);
	}
}
