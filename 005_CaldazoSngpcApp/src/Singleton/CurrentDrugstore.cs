using System;
using System.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Sngpc.App.Singleton
{
	/// <summary>
	/// Visão da drogaria atual (a primeira cadastrada em DRUGSTORE) e dos dados de login do seu
	/// remetente no SNGPC (a primeira linha de SENDER). Os dados são lidos do banco no primeiro
	/// acesso; Save grava os dois registros.
	/// </summary>
	public class CurrentDrugstore
	{
		#region FIELDS

		/// <summary>
		/// Tempo em que o remetente fica travado depois de um bloqueio da ANVISA.
		/// </summary>
		private static readonly TimeSpan SENDER_LOCK_TIME = TimeSpan.FromHours(24);

		private static readonly CurrentDrugstore mobjSingleton = new CurrentDrugstore();

		private readonly object mobjSyncRoot = new object();
		private Drugstore mobjDrugstore;
		private Sender mobjSender;
		private bool mblnNewDrugstore;
		private bool mblnNewSender;

		#endregion FIELDS

		#region CONSTRUCTORS

		private CurrentDrugstore() { }

		#endregion CONSTRUCTORS

		#region PROPERTIES

		public static CurrentDrugstore Instance
		{
			get { return mobjSingleton; }
		}

		private Drugstore Drugstore
		{
			get
			{
				Load();
				return mobjDrugstore;
			}
		}

		private Sender Sender
		{
			get
			{
				Load();
				return mobjSender;
			}
		}

		public long CompanyID
		{
			get { return Drugstore.Id; }
		}

		public string CompanyCNPJ
		{
			get { return Drugstore.CNPJ ?? string.Empty; }
			set { Drugstore.CNPJ = value; }
		}

		public string Cnpj
		{
			get { return CompanyCNPJ; }
		}

		public string CompanyName
		{
			get { return Drugstore.Name ?? string.Empty; }
			set { Drugstore.Name = value; }
		}

		public string Region
		{
			get { return Drugstore.Region ?? string.Empty; }
		}

		public string City
		{
			get { return Drugstore.City ?? string.Empty; }
		}

		public long RtEmployeeID
		{
			get { return Drugstore.RtEmployeeID; }
		}

		public int Type
		{
			get { return Sender.Type; }
			set { Sender.Type = value; }
		}

		/// <summary>
		/// E-mail de acesso ao SNGPC; é o mesmo usado no login do programa.
		/// </summary>
		public string Email
		{
			get { return EmployeeEmail; }
		}

		public string Password
		{
			get { return EmployeePassword; }
		}

		public string EmployeeEmail
		{
			get { return Sender.Email ?? string.Empty; }
			set { Sender.Email = value; }
		}

		public string EmployeePassword
		{
			get { return Sender.Password ?? string.Empty; }
			set { Sender.Password = value; }
		}

		public string EmployeeCPF
		{
			get { return Sender.CPF ?? string.Empty; }
			set { Sender.CPF = value; }
		}

		public bool IsLoginUsed
		{
			get { return Sender.IsLoginUsed; }
			set { Sender.IsLoginUsed = value; }
		}

		public bool IsFormFilled
		{
			get { return Sender.IsFormFilled; }
			set { Sender.IsFormFilled = value; }
		}

		#endregion PROPERTIES

		#region METHODS

		/// <summary>
		/// Travado enquanto não passaram 24 horas desde o bloqueio gravado em SEND_BLOCKED.
		/// </summary>
		public bool IsSenderLocked()
		{
			var blocked = Sender.SenderBlocked;
			return blocked != DateTime.MinValue && DateTime.Now < blocked + SENDER_LOCK_TIME;
		}

		public void UnlockSender()
		{
			Sender.SenderBlocked = DateTime.MinValue;
			Save();
		}

		/// <summary>
		/// Grava a drogaria e o remetente; registros que ainda não existem no banco são inseridos.
		/// </summary>
		public void Save()
		{
			lock (mobjSyncRoot)
			{
				var drugstore = Drugstore;
				var sender = Sender;

				if (mblnNewDrugstore)
					drugstore.Insert();
				else
					drugstore.Update();

				sender.CNPJ = drugstore.CNPJ ?? string.Empty;
				sender.Name = drugstore.Name ?? string.Empty;

				if (mblnNewSender)
					sender.Insert();
				else
					sender.Update();

				mblnNewDrugstore = mblnNewSender = false;
			}
		}

		private void Load()
		{
			lock (mobjSyncRoot)
			{
				if (mobjDrugstore == null)
				{
					mobjDrugstore = Drugstore.SelectAll().FirstOrDefault();
					mblnNewDrugstore = mobjDrugstore == null;
					if (mblnNewDrugstore)
					{
						// A drugstore not yet registered: its company data starts blank.
						mobjDrugstore = new Drugstore
						{
							Name = string.Empty, CNPJ = string.Empty, Licence = string.Empty, Region = string.Empty,
							Address = string.Empty, City = string.Empty, Fone = string.Empty, Fax = string.Empty,
							SecretaryOfHealth = string.Empty, HealthAuthority = string.Empty
						};
					}
				}

				if (mobjSender == null)
				{
					mobjSender = Sender.SelectAll().FirstOrDefault();
					mblnNewSender = mobjSender == null;
					if (mblnNewSender)
						mobjSender = new Sender();
				}
			}
		}

		#endregion METHODS
	}
}
