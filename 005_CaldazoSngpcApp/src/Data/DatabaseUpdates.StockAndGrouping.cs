/*
 * Recomputes running stock balances per product and merges duplicate records: inventory rows that
 * share a manufacture group within one inventory, and companies whose stripped CNPJ is another's
 * plus one trailing digit. The three methods share no fields; each reads and writes the database
 * directly through DataObjectRow and the entity classes.
 */
using System;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Collections.Generic;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Enums;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Data
{
	internal partial class DatabaseUpdates
	{
		/// <summary>
		/// Walks every movement dated after the last inventory, ordered by product and then date,
		/// keeping a running balance and storing the balance reached after each row back on that
		/// row's movement table.
		/// </summary>
		private void SetStockLength()
		{
			long productId;
			decimal stockLength;
			List<DataObjectRow> list = DataObjectRow.Select(@"select * from VW_MEDICINE where operation_date > ? order by product_name, operation_date, id", new object[] { RelInventoryManufactureGroup.LastDateInventory(RelInventoryManufactureGroup.LastInventory()) });
			productId = 0L;
			stockLength = default(decimal);
			foreach (DataObjectRow row in list)
			{
				int operationType = (int)System.Convert.ToInt16(row["operation_type"]);
				// The balance restarts from the product's inventory total whenever product_id
				// changes, which depends on the query keeping each product's rows together.
				if (productId != System.Convert.ToInt64(row["product_id"]))
				{
					productId = System.Convert.ToInt64(row["product_id"]);
					stockLength = RelInventoryManufactureGroup.SelectTotalLengthByProduct(productId);
				}
				decimal length = System.Convert.ToDecimal(row["product_length"]);
				// Type 1 adds and types 2, 3 and 4 subtract; for example, a total of 10, then a
				// type 1 row of 5 stores 15, then a type 2 row of 3 stores 12. Any other type
				// still changes the balance but is not written.
				if (operationType != 1)
				{
					switch (operationType)
					{
					case 2:
					case 3:
					case 4:
						length *= decimal.MinusOne;
						break;
					}
				}
				stockLength += length;
				switch (operationType)
				{
				case 1:
					RelPurchaseManufactureGroup.UpdateStockLength(System.Convert.ToInt64(row["ID"]), stockLength);
					break;

				case 2:
					RelSellManufactureGroup.UpdateStockLength(System.Convert.ToInt64(row["ID"]), stockLength);
					break;

				case 3:
					RelTransferManufactureGroup.UpdateStockLength(System.Convert.ToInt64(row["ID"]), stockLength);
					break;

				case 4:
					RelLostManufactureGroup.UpdateStockLength(System.Convert.ToInt64(row["ID"]), stockLength);
					break;
				}
			}
		}

		/// <summary>
		/// Targets the opened inventory or, when none is open (id 0), the newest confirmed
		/// inventory with type 10 or more; if neither exists the id stays 0.
		/// </summary>
		private void GroupRelInventoryManufactureGroup()
		{
			long inventoryId = Inventory.SelectInventoryOpened((IDbTransaction)null);
			var dictionary = new Dictionary<string, RelInventoryManufactureGroup>();
			List<RelInventoryManufactureGroup> duplicates;
			if (inventoryId == 0)
			{
				DataObjectRow dataObjectRow = DataObjectRow.SelectSingle(@"SELECT MAX(ID) AS ID FROM INVENTORY WHERE CONFIRMED = 1 AND INVENTORY_TYPE>=10");
				if (dataObjectRow["id"] != DBNull.Value)
				{
					inventoryId = System.Convert.ToInt64(dataObjectRow["id"]);
				}
			}
			duplicates = RelInventoryManufactureGroup.SelectDuplicated(inventoryId);
			// Re-queries after each pass and stops only when SelectDuplicated returns no rows.
			while (duplicates.Count > 0)
			{
				foreach (RelInventoryManufactureGroup item in duplicates)
				{
					// The first row seen for each group and inventory pair is kept; each later row
					// adds its ProductLength to it and is deleted.
					string strTextFind = item.ManufactureGroupId + "@" + item.InventoryId;
					if (!dictionary.ContainsKey(strTextFind))
					{
						dictionary[strTextFind] = item;
					}
					RelInventoryManufactureGroup relInventoryManufactureGroup = dictionary[strTextFind];
					if (item.Id != relInventoryManufactureGroup.Id)
					{
						relInventoryManufactureGroup.ProductLength += item.ProductLength;
						relInventoryManufactureGroup.Update();
						item.Delete();
					}
				}
				duplicates = RelInventoryManufactureGroup.SelectDuplicated(inventoryId);
			}
		}

		private void GroupSupplier()
		{
			List<Company> list = new List<Company>(Company.SelectAll());
			var dictionary = new Dictionary<long, string>();
			foreach (Company item in list)
			{
				string text = item.CNPJ;
				long id = item.Id;
				text = text.Replace(".", "");
				text = text.Replace("/", "");
				text = text.Replace("-", "");
				// The first company is recorded whatever its length.
				if (dictionary.Count > 0)
				{
					// Companies with 14 or more characters are recorded; shorter ones are only
					// compared and are never recorded after the first.
					if (text.Length < 14)
					{
						// For example, "1234567800019" matches a recorded "12345678000195"; its
						// references in four columns move to that company, it is deleted, and the
						// search stops.
						for (int i = 0; i < 10; i++)
						{
							string strTextFind = System.Convert.ToString(text + i, System.Globalization.CultureInfo.CurrentCulture);
							if (dictionary.ContainsValue(strTextFind))
							{
								long existingId = (from map in dictionary
									where map.Value == strTextFind
									select map.Key).FirstOrDefault();
								DataObjectRow.ExecuteNonQuery(@"update rel_inventory_manufacture_group set supplier_company_id = ? where supplier_company_id = ?", new object[]
								{
									existingId,
									id
								});
								DataObjectRow.ExecuteNonQuery(@"update manufacture_group_chemistry set supplier_company_id = ? where supplier_company_id = ?", new object[]
								{
									existingId,
									id
								});
								DataObjectRow.ExecuteNonQuery(@"update ticket_sale set ORIGIN_COMPANY_ID = ? where ORIGIN_COMPANY_ID = ?", new object[]
								{
									existingId,
									id
								});
								DataObjectRow.ExecuteNonQuery(@"update ticket_sale set DESTINY_COMPANY_ID = ? where DESTINY_COMPANY_ID = ?", new object[]
								{
									existingId,
									id
								});
								item.Delete();
								break;
							}
						}
					}
					else
					{
						dictionary.Add(id, text);
					}
				}
				else
				{
					dictionary.Add(id, text);
				}
			}
		}
	}
}
