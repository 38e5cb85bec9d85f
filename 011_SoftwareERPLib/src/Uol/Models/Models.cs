using System.Collections.Generic;
using System.Xml.Serialization;

namespace SoftwareERP.Lib.Uol.Models
{
	public class payment
	{
		public string mode { get; set; }
		public string currency { get; set; }
		public string notificationURL { get; set; }
		public string reference { get; set; }
		public string receiverEmail { get; set; }
		public decimal extraAmount { get; set; }
		public string method { get; set; }
		public string promoCode { get; set; }

		public sender sender = new sender();
		public List<item> items = new List<item>();
		public shipping shipping = new shipping();
		[XmlIgnore]
		public creditCard creditCard = new creditCard();
		public bank bank = new bank();
		public dynamicPaymentMethodMessage dynamicPaymentMethodMessage = new dynamicPaymentMethodMessage();
	}

	public class bank
	{
		public string name { get; set; }
	}
	public class dynamicPaymentMethodMessage
	{
		public string creditCard { get; set; }
		public string boleto { get; set; }
	}	
	public class creditCard
	{
		public string token {
			get;
			set;
		}
		public installment installment = new installment();
		public holder holder = new holder();
		public address address = new address();
	}
	
	public class holder
	{
		public string name
		{
			get;
			set;
		}
		public string birthDate
		{
			get;
			set;
		}
		public List<document> documents = new List<document>();
		public phone phone = new phone();
	}
	public class installment
	{
		[XmlElement(Order = 1)]
		public int quantity
		{
			get;
			set;
		}
		[XmlElement(Order = 2)]
		public int noInterestInstallmentQuantity
		{
			get;
			set;
		}
		[XmlElement(Order = 3)]
		public decimal value
		{
			get;
			set;
		}
	}
	public class shipping
	{
		public shipping()
		{
			this.address = new address();
		}

		[XmlElement(Order = 1)]
		public address address {
			get;
			set;
		}
		[XmlElement(Order = 2)]
		public string type
		{
			get;
			set;
		}
		[XmlElement(Order = 3)]
		public string cost
		{
			get;
			set;
		}
		[XmlElement(Order = 4)]
		public string addressRequired
		{
			get;
			set;
		}
	}
	public class address
	{
		[XmlElement(Order = 1)]
		public string street {
			get;
			set;
		}
		[XmlElement(Order = 2)]
		public string number {
			get;
			set;
		}
		[XmlElement(Order = 3)]
		public string complement {
			get;
			set;
		}
		[XmlElement(Order = 4)]
		public string district {
			get;
			set;
		}
		[XmlElement(Order = 5)]
		public string city {
			get;
			set;
		}
		[XmlElement(Order = 6)]
		public string state {
			get;
			set;
		}
		[XmlElement(Order = 7)]
		public string country {
			get;
			set;
		}
		[XmlElement(Order = 8)]
		public string postalCode
		{
			get;
			set;
		}
	}
	public class item
	{
		[XmlElement(Order = 1)]
		public string id {get; set;}
		[XmlElement(Order = 2)]
		public string description { get; set; }
		[XmlElement(Order = 3)]
		public decimal amount { get; set; }
		[XmlElement(Order = 4)]
		public int quantity { get; set; }
	}
	public class phone
	{
		[XmlElement(Order = 1)]
		public string areaCode
		{
			get;
			set;
		}
		[XmlElement(Order = 2)]
		public string number
		{
			get;
			set;
		}
	}
	public class document
	{
		[XmlElement(Order = 1)]
		public string type {
			get;
			set;
		}
		[XmlElement(Order = 2)]
		public string value
		{
			get;
			set;
		}
	}
	public class sender
	{
		public sender()
		{
			this.phone = new phone();
		}
		public List<document> documents = new List<document>();
		public string hash { get; set; }
		public string ip { get; set; }
		public string bornDate { get; set; }
		public phone phone { get; set; }
		public string email { get; set; }
		public string name { get; set; }
	}
}
