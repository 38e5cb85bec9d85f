/*
 * Accumulates a stock difference for one manufacture group and date.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine
{
	using System;

	public class StockCountHandler
	{
		private readonly DateTime _date;
		private readonly long _manGroupId;
		private decimal _diff;

		public StockCountHandler(long manGroupId, DateTime date)
		{
			_manGroupId = manGroupId;
			_date = date;
		}

		public DateTime Date
		{
			get
			{
				return _date;
			}
		}

		public long ManGroupId
		{
			get
			{
				return _manGroupId;
			}
		}

		public decimal Diff
		{
			get
			{
				return _diff;
			}
		}

		/// <summary>
		/// Values are added, so several changes sum, for example 4 and -1 give a Diff of 3.
		/// </summary>
		public void Change(decimal value)
		{
			_diff += value;
		}
	}
}
