/*
 * Subject that registers and unregisters observers and pushes a model through NotifyAll.
 */
namespace Caldazo.Psicotropicos.Lib.Patterns.Observer
{
	public interface IObserverSubject<TModel>
	{
		void Register(IObserver<TModel> observer);
		void Unregister(IObserver<TModel> observer);
		void NotifyAll(TModel model);
	}
}
