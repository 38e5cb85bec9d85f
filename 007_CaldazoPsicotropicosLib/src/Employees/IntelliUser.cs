/*
 * Builds and checks a numeric password made of two level digits, a four-digit number computed from
 * today's date and a modulo-11 check digit. The level constructor generates a password, and the
 * string constructor parses one, setting IsValid and Level. Both recompute the date part from the
 * clock, so a password only checks out on the day it was made.
 */
using System;
using System.Text.RegularExpressions;
using Caldazo.Psicotropicos.Lib.Employees;

namespace Caldazo.Psicotropicos.Lib.Employees 
{
	public class IntelliUser 
	{
		public enum EnumIntelliUserLevel 
		{
			Low = 1,
			Medium,
			High
		}

		private bool                mblnIsValid;
		private EnumIntelliUserLevel mudtLevel     = EnumIntelliUserLevel.Low;
		private string              mstrPassword = string.Empty;

		public IntelliUser(EnumIntelliUserLevel udtLevel) 
		{
			mudtLevel = udtLevel;

			// Example: level Medium has value 2, so the password starts with "02" and the date
			// number follows.
			var passwd = string.Format("{0:D2}{1}", (int)mudtLevel, MakePasswordContent());

			mstrPassword = passwd + DVModulo11(passwd);
			mblnIsValid = true;
		}

		private string MakePasswordContent()
		{
			return string.Format("{0:D4}", Convert.ToInt16(DateTime.Now.DayOfWeek) + DateTime.Now.DayOfYear + DateTime.Now.Day + DateTime.Now.Year);
		}
		
		public IntelliUser(string password) 
		{
			if (!IsNumber(password))
			{
				mblnIsValid = false;
				return;
			}

			// This literal is accepted before the check-digit and date tests. It gives Low level
			// and leaves Pwd empty.
			if (password == "<SUPPORT_PASSWORD>") 
			{
				mudtLevel = EnumIntelliUserLevel.Low ;
				mblnIsValid = true;
				return;
			}

			string passwd = password.Substring(0,password.Length - 1);
			string DV     = password.Substring(password.Length - 1);

			if (DVModulo11(passwd).ToString() != DV) 
			{
				mblnIsValid = false;
				return;
			}

			// This runs after the check digit. For input "1", passwd is "" and DV is "1", and
			// DVModulo11("") returns 1, so only this test rejects it.
			if (passwd.Length < 2)
			{
				mblnIsValid = false;
				return;
			}

			string strLevel = passwd.Substring(0,2);

			if (passwd.Substring(2) != MakePasswordContent()) 
			{
				mblnIsValid = false;
				return;
			}

			try 
			{
				mudtLevel = (EnumIntelliUserLevel)Convert.ToInt16(strLevel);
			}
			catch 
			{
				mblnIsValid = false;
				return;
			}

			mblnIsValid = true;
			mstrPassword = password;
		}

		private static bool IsNumber(string password)
		{
			return Regex.IsMatch(password, "^[0-9]+$");
		}

        public string Pwd                 { get { return mstrPassword; } }
        public string Email               { get { return "intelliuser"; } }
		public bool   IsValid             { get { return mblnIsValid;  } }
		public EnumIntelliUserLevel Level { get { return mudtLevel; } }

		/// <summary>
		/// Weights the digits from the right starting at 2, rising to 9 and then cycling back to 2.
		/// It sums the products and returns 11 minus the sum mod 11, with 10 and 11 mapped to 1, so
		/// the result is always 1 to 9. Example: "01" gives 1×2+0×3=2, and 11−2=9.
		/// </summary>
		private int DVModulo11(string numero) 
		{
			int intTamanho = numero.Length;
			int intProximo = 1;
			int intSoma = 0;
			int intDigito = 0;
			int intCalcModulo = 0;

			for (int i=0 ; i<= intTamanho-1; i++) 
			{
				intDigito = intTamanho - i -1;
				intProximo++;

				if (intProximo == 10) 
				{
					intProximo = 2;
				}
				intCalcModulo = Convert.ToInt32 (numero.Substring(intDigito,1)) * (intProximo);
				intSoma = intSoma + intCalcModulo;
			}

			intCalcModulo = intSoma % 11;
			intCalcModulo = 11 - intCalcModulo;

			if (intCalcModulo <= 1) 
			{
				intCalcModulo = 1;
			} 
			else 
			{
				if (intCalcModulo >= 10) 
				{
					intCalcModulo = 1;
				}
			}
			return intCalcModulo;
		}
	}
}
