// Resultados das chamadas assíncronas do serviço web de atualizações (um por *CompletedEventHandler).
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace Caldazo.Sngpc.App.Update
{
	[GeneratedCode("System.Web.Services", "4.0.30319.17929")]
	public partial class GetIgnoreListCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal GetIgnoreListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public string Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((string)(this.results[0]));
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.0.30319.17929")]
	public partial class GetLastVersionCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal GetLastVersionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public string Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((string)(this.results[0]));
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.0.30319.17929")]
	public partial class GetMessagesLevelCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal GetMessagesLevelCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public int Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((int)(this.results[0]));
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.0.30319.17929")]
	public partial class GetUserHashCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal GetUserHashCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public string Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((string)(this.results[0]));
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.0.30319.17929")]
	public partial class HaveApplicationNewsCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal HaveApplicationNewsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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
	public partial class HaveUnconditionalUpdateCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal HaveUnconditionalUpdateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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
