/*
 * Maps an outbox_mail row to the recipient, sender, subject and body of one message, with no
 * loader or query of its own; every property reads through System.Convert.
 */
using System;
using System.ComponentModel;

namespace SoftwareERP.Lib.DataObjects
{
	/// <summary>
	/// E-mail guardado na caixa de saída (tabela outbox_mail) para envio posterior.
	/// </summary>
	[DataObject]
	public class OutboxMail : SoftwareErpDataObject
	{
		public OutboxMail() : base("OUTBOX_MAIL", null) {}

		/// <summary>
		/// ID is read-only and the primary key, per the overrides below.
		/// </summary>
		public long ID
		{
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

		public string MailTo
		{
			// Convert.ToString turns a null column into an empty string, so unset fields read as
			// "" rather than null.
			get { return Convert.ToString(this["mail_to"]); }
			set { this["mail_to"] = value; }
		}

		public string MailFrom
		{
			get { return Convert.ToString(this["mail_from"]); }
			set { this["mail_from"] = value; }
		}

		public string Subject
		{
			get { return Convert.ToString(this["subject"]); }
			set { this["subject"] = value; }
		}

		public string Content
		{
			get { return Convert.ToString(this["content"]); }
			set { this["content"] = value; }
		}

		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new OutboxMail();
		}

		protected override string[] ReadOnlyFields
		{
			get { return new string[] { "ID" }; }
		}

		protected override string[] PrimaryKeyFields
		{
			get { return new string[] { "ID" }; }
		}
	}
}
