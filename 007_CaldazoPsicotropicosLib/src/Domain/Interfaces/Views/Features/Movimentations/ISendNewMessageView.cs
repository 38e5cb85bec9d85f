/*
 * View for sending a new message: a date prompt, a login prompt, a success notice and messages.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Features.Movimentations
{
	using System;

	public interface ISendNewMessageView
	{
		/// <summary>
		/// Being out parameters, both dates must be assigned by implementations even when the
		/// method returns false.
		/// </summary>
		bool AskForDates(out DateTime startDate, out DateTime endDate);
		void ShowSuccess();
		void ShowMessage(string message);
		bool AskForAnvisaLogin();
	}
}
