/*
 * Scopes a flag with a using block: construction reports false to the callback, and Dispose
 * reports true once for each call.
 */
using System;

namespace Caldazo.Sngpc.App.Domain.Implementation.Shared {

	// vvv Do not forget to call Dispose()
	public class CanAbortWrapper : IDisposable {
		
		private readonly Action<bool> _flagChangeAction;
		
		public CanAbortWrapper(Action<bool> flagChangeAction) {
			if (flagChangeAction == null) {
				throw new ArgumentNullException("flagChangeAction");
			}
			_flagChangeAction = flagChangeAction;

			_flagChangeAction(false);
		}

		public void Dispose() {
			_flagChangeAction(true);
		}
		
	}

}
