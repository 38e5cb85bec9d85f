// Resultados das chamadas assíncronas do serviço web de produtos (um por *CompletedEventHandler).
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Data;

namespace Caldazo.Sngpc.App.PsicoWebService
{
	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class FindDoctorByCRM2CompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal FindDoctorByCRM2CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class FindDoctorByCRMCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal FindDoctorByCRMCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class FindDoctorByNameCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal FindDoctorByNameCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class FindProductByBarCodeCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal FindProductByBarCodeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class FindProductByBarCodeTestCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal FindProductByBarCodeTestCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class FindProductByChemistryNameCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal FindProductByChemistryNameCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class FindProductByCodeDCBCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal FindProductByCodeDCBCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class FindProductByMsRegisterCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal FindProductByMsRegisterCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class GetChemistryCountCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal GetChemistryCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class GetChemistryListCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal GetChemistryListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class GetMedicineCountCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal GetMedicineCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class GetMedicineListCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal GetMedicineListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class RemoveAllProductsCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal RemoveAllProductsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class UpdateChemistryListCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal UpdateChemistryListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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

	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public partial class UpdateMedicineListCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal UpdateMedicineListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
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
}
