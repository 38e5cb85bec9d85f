/*
 * Exception that carries the id of the manufacture group whose count went out of range.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine.Exceptions
{
	using System;

	public class CountOutOfRangeException : Exception
	{
		private readonly long _manGroupId;

		public CountOutOfRangeException(long manGroupId)
		{
			_manGroupId = manGroupId;
		}

		public long ManGroupId
		{
			get
			{
				return _manGroupId;
			}
		}
	}
}
