/*
 * Marshals a delegate onto the thread that owns a Windows Forms control, either blocking for its
 * return value or queuing it without waiting.
 */
using System;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Anvisa.ThreadUtil
{
	public class ComponentInvoke
	{
		public object Execute(Control control, Delegate func, params object[] arg)
		{
			object result = control.Invoke(func, arg);
			return result;
		}

		public void ExecuteAsync(Control control, Delegate func, params object[] arg)
		{
			control.BeginInvoke(func, arg);
		}
	}
}
