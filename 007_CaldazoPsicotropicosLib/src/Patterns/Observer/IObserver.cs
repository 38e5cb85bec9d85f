/*
 * Observer receiving both the notifying subject and the model; if System is also imported, an
 * unqualified IObserver<T> becomes ambiguous.
 */
namespace Caldazo.Psicotropicos.Lib.Patterns.Observer
{
	public interface IObserver<TModel>
	{
		void Notify(IObserverSubject<TModel> observerSubject, TModel model);
	}
}
