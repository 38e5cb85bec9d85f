/*
 * Checks a user name and password against up to three sources in turn: the drugstore's base
 * credentials when configured, a numeric-password intelliuser check, and the employee table by
 * e-mail. On success it loads the user into the LoggedEmployee singleton and writes a login entry
 * through the log service.
 */
using System;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Employees;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Sngpc.App.Singleton;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Configurations;

namespace Caldazo.Sngpc.App.Security
{
	interface ILoginProvider
	{
		bool IsValidLogin(String userName, String password);
	}

	class AllEmployeesLoginProvider : ILoginProvider
	{
		public AllEmployeesLoginProvider()
		{
			IoC.I.Solve(this);
		}

		[IoC.Attributes.Inject]
		private ILogService _logService;

		public bool IsValidLogin(String userName, String password)
		{
			// When UseBaseLogin is set, a match against the drugstore's own credentials succeeds
			// before any employee record is read; a miss falls through.
			if (SingletonPattern<MainConfig>.Instance.UseBaseLogin)
				if (new DefaultLoginProvider().IsValidLogin(userName, password))
					return true;

			// Unlike DefaultLoginProvider, a non-numeric password does not reject intelliuser
			// here; the name then goes on to the e-mail lookup.
			if (userName.ToLower() == "intelliuser" && IsNumber(password))
			{
				IntelliUser user = new IntelliUser(password);
				if (user.IsValid)
				{
					SingletonPattern<LoggedEmployee>.Instance.LoadEmployee(user);
					return true;
				}
			}

			var employee =
				Caldazo.Psicotropicos.Lib.DataObjects.Employee.SelectByEmail(userName.
					ToLower());

			// An Id of zero or less is treated as no employee found for that e-mail.
			if (employee.Id <= 0)
				return false;

			if (password.ToLower() != employee.Pwd.ToLower())
				return false;

			SingletonPattern<LoggedEmployee>.Instance.LoadEmployee(
				employee, CurrentDrugstore.Instance.RtEmployeeID);			 
			
			// An expired password forces the change dialog, except for the configured demo
			// account; cancelling the dialog fails the login.
			if(employee.Email.ToLower() != SingletonPattern<MainConfig>.Instance.DemoEmailUser && employee.PwdExpiration < DateTime.Now)
				using(var dlg = new Passwords.DlgChangePassword())
					if (dlg.ShowDialog() != DialogResult.OK)
						return false;

			string comment = string.Format("'{0}/{1}' efetuou login.",
										   employee.Name, employee.Email);

			// Gera log
			_logService.WriteLog(EnumNatureLogType.Exists, null, DateTime.Now, null, null,
						   null, null, null, null, null, comment);

			return true;
		}

		private bool IsNumber(string password)
		{
			// Char.IsNumber accepts any Unicode numeric character, not only 0–9.
			return password.All(System.Char.IsNumber);
		}
	}

	class DefaultLoginProvider : ILoginProvider
	{
		public DefaultLoginProvider()
		{
			IoC.I.Solve(this);
		}

		#region ILoginProvider Members

		[IoC.Attributes.Inject]
		private ILogService _logService;

		public bool IsValidLogin(String userName, String password)
		{
			if (userName.ToLower() == "intelliuser")
            {
                // A non-numeric password ends the check here, but a numeric one that IsValid
                // rejects still falls through to the drugstore credential comparison.
                if (!IsNumber(password))
                    return false;

                var intelliUser = new IntelliUser(password);
				if (intelliUser.IsValid)
				{
					SingletonPattern<LoggedEmployee>.Instance.LoadEmployee(intelliUser);
					return true;
				}
			}

			if (userName.ToLower() != CurrentDrugstore.Instance.EmployeeEmail.ToLower())
				return false;

			if (password.ToLower() != CurrentDrugstore.Instance.EmployeePassword.ToLower())
				return false;

			string comment = string.Format("'{0}' efetuou login.",
										   CurrentDrugstore.Instance.EmployeeEmail);

			// Gera log
			_logService.WriteLog(EnumNatureLogType.Exists, null, DateTime.Now, null, null,
						   null, null, null, null, null, comment);

			return true;
		}

		private static bool IsNumber(string password)
		{
			return password.All(System.Char.IsNumber);
		}
		#endregion
	}
}
