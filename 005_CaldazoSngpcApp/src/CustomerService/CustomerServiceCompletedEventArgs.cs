// Resultado da chamada assíncrona do serviço web de clientes (nada chama o serviço: não há cliente).
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace Caldazo.Sngpc.App.CustomerService
{
	[GeneratedCode("System.Web.Services", "4.0.30319.17929")]
	public partial class UpdateSendSngpcInfoCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal UpdateSendSngpcInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public bool Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((bool)(this.results[0]));
			}
		}
	}
}
