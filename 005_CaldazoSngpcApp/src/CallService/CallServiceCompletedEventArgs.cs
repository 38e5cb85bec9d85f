// Resultados das chamadas assíncronas do serviço web de chamados (um por *CompletedEventHandler).
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Data;

namespace Caldazo.Sngpc.App.CallService
{
	[GeneratedCode("System.Web.Services", "4.0.30319.17929")]
	public partial class AddCallServiceCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal AddCallServiceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public long Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((long)(this.results[0]));
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.0.30319.17929")]
	public partial class GetCustomerCallsCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal GetCustomerCallsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((DataSet)(this.results[0]));
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.0.30319.17929")]
	public partial class LoginCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal LoginCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.0.30319.17929")]
	public partial class UpdateCustomerCallCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal UpdateCustomerCallCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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
