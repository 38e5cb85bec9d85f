/*
 * Supplies rows for the lost-medicine report from the VW_BMPO_LOST view: GetData reads positional
 * string parameters, queries the view under the shared database lock, then rewrites each row's
 * motive column as display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
	public class ReportDataProviderBase
	{
		/// <summary>
		/// Overwrites outVar only for an in-range, non-empty entry, so the caller's initial value
		/// acts as the default.
		/// </summary>
		protected void Retrieve<T>(string[] parameters, int index, ref T outVar)
		{
			if (index < parameters.Length && !parameters[index].IsEmpty())
			{
				outVar = parameters[index].To<T>();
			}
		}

		protected T[] SplitTo<T>(string input)
		{
			return input.Split(',').Select(x => x.Trim()).Where(x => !x.IsEmpty()).Select(x => x.To<T>()).ToArray();
		}

		public class Constants
		{
			public const int EMPTY_LIST = 99;
		}
	}

	public class BMPOLostReportProvider: ReportDataProviderBase, IReportDataProvider
	{
		#region IReportDataProvider Members

		public List<DataObjectRow> GetData(params string[] parameters)
		{
			DateTime start = DateTime.MinValue;
			DateTime end = DateTime.MaxValue;
			int motive = 0;
			bool returnManager = false;
			string lists = "";

			Retrieve(parameters, 0, ref start);
			Retrieve(parameters, 1, ref end);
			Retrieve(parameters, 2, ref motive);
			Retrieve(parameters, 3, ref returnManager);
			Retrieve(parameters, 4, ref lists);

			int[] filterLists = SplitTo<int>(lists);

			List<DataObjectRow> rows;

			lock (DatabaseLock.SYNC_ROOT)
			{
				// LIST is filtered by motive only if motive appears in the lists parameter; e.g.
				// motive 2 with lists "1,3" queries LIST = 99 (EMPTY_LIST).
				int filterListValue = filterLists.Contains(motive) ? motive : Constants.EMPTY_LIST;
				rows = DataObjectRow.Select("SELECT * FROM VW_BMPO_LOST WHERE LOST_DATE >= ? AND LOST_DATE <= ? AND MOTIVE>=-1 AND LIST = ? ORDER BY MEDICINE_NAME", start, end, filterListValue);
			}

			foreach (DataObjectRow row in rows)
			{
				var motiveShort = ((object)row["motive"]).To<short>();
				// Motive -1 shows the justify text, with its default-encoding bytes decoded as
				// UTF-8; other values show the LostMotive description.
				if (motiveShort == (short)-1)
				{
					var b = System.Text.Encoding.Default.GetBytes(row["justify"].ToString());
					row["motive"] = System.Text.Encoding.UTF8.GetString(b);
				}
				else
				{
					var motiveTemp = (LostMotive)motiveShort;
					row["motive"] = motiveTemp.GetDescription();
				}
			}

			return rows;
		}

		#endregion
	}
}
