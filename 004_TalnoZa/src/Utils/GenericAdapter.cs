using System;

namespace TalnoZa.Utils
{
	/// <summary>
	/// Enables access to the protected owner attribute.
	/// </summary>
	/// <typeparam name="TOwner">Owner Type</typeparam>
	public class GenericAdapter<TOwner> where TOwner : class
	{
		#region Members

		/// <summary>
		/// El Owner
		/// </summary>
		private readonly TOwner _owner;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="owner">Owner</param>
		public GenericAdapter(TOwner owner)
		{
			// A null owner is rejected here, so subclasses can use Owner without a null check.
			if (owner == null)
				throw new ArgumentNullException("owner");
			_owner = owner;
		}

		#endregion

		#region Protected Parameters

		/// <summary>
		/// Obtiene el Owner en la instancia
		/// </summary>
		protected TOwner Owner
		{
			// Read-only; the owner cannot be replaced after construction.
			get { return _owner; }
		}

		#endregion
	}
}
