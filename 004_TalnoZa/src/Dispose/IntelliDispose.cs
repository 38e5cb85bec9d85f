/*
 * Keeps a shared list of IntelliDisposable objects with priorities. Terminate calls Terminate on
 * each of them in ascending priority order. Every access to the list holds a lock on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalnoZa.Patterns;

namespace TalnoZa.Dispose
{
  public class IntelliDispose : SingletonPattern<IntelliDispose>
  {
    private List<DisposableInfo> _list = new List<DisposableInfo>();

    /// <summary>
    /// With the default int.MaxValue priority, an object is terminated after all explicitly
    /// prioritized ones. The same object can be registered more than once.
    /// </summary>
    public void Register(IntelliDisposable intelliDisposable, int priority = int.MaxValue)
    {
      lock (this._list)
      {
        this._list.Add(new DisposableInfo(intelliDisposable, priority));
      }
    }

    public void Unregister(IntelliDisposable intelliDisposable)
    {
      lock (this._list)
      {
        // The interface type makes == a reference comparison, so every entry for that exact object
        // is removed.
        this._list.RemoveAll(info => info.IntelliDisposable == intelliDisposable);
      }
    }

    public void Terminate()
    {
      lock (this._list)
      {
        // OrderBy is stable, so equal priorities terminate in registration order. Entries stay
        // registered afterwards, and the lock is held during every callback.
        this._list.OrderBy(info => info.Priority).ToList().ForEach(info => info.IntelliDisposable.Terminate());
      }
    }

    private class DisposableInfo
    {
      public IntelliDisposable IntelliDisposable { get; private set; }
      public int Priority { get; private set; }

      public DisposableInfo(IntelliDisposable intelliDisposable, int priority)
      {
        if (intelliDisposable == null)
        {
          throw new ArgumentNullException("intelliDisposable");
        }

        this.IntelliDisposable = intelliDisposable;
        this.Priority = priority;
      }
    }
  }
}
