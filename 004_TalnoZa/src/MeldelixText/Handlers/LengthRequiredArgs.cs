using System;

namespace TalnoZa.MeldelixText.Handlers
{
	public class LengthRequiredArgs: EventArgs
	{
		public bool IsFilterOn { get; set; }
		
		public string FilterText { get; set; }

		/// <summary>
		/// Written by the handler; it stays 0 if no handler sets it.
		/// </summary>
		public int ReturnLength { get; set; }
	}
}
