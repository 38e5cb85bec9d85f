/*
 * Keeps one process-wide Log instance, created by the static constructor, whose Insert overloads
 * do nothing until Enable is set true. The overloads take loosely typed row data and keep it only
 * when it is an OrderedDictionary of column name to value. They pass before and after snapshots to
 * InsertData according to the operation kind. OrganizandoString renders such a snapshot as a
 * one-line summary with edited columns in bold.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.Hosting;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using static Caldazo.Psicotropicos.Lib.Utils.Constants;

namespace Caldazo.Sngpc.App.Singleton
{
	/// <summary>
	/// Classe para log de operações em tabelas
	/// </summary>
	public class Log
	{
		#region FIELDS

		private const string CARACTER_DE_SEPARACAO = ";";

		/// <summary>
		/// Defaults to false, so every Insert call returns immediately until Enable is set.
		/// </summary>
		private bool mblnEnable;

		private static Log mobjSingleton;
		/// <summary>
		/// Column names that OrganizandoString wraps in strong tags when it lists a snapshot's
		/// columns.
		/// </summary>
		private List<String> mlistColumnEdit = new List<string>();

		#endregion FIELDS

		#region CONSTRUCTORS

		/// <summary>
		/// The CLR runs the static constructor once, before Log is first used, so Instance always
		/// returns the same object.
		/// </summary>
		static Log()
		{
			mobjSingleton = new Log();
		}

		private Log() { }

		#endregion CONSTRUCTORS

		#region PROPERTIES

		/// <summary>
		/// Obtém a instância Singleton
		/// </summary>
		public static Log Instance
		{
			get
			{
				return mobjSingleton;
			}
		}

		/// <summary>
		/// Habilita ou não o log
		/// </summary>
		public bool Enable
		{
			set { mblnEnable = value; }
			get { return mblnEnable; }
		}

		#endregion PROPERTIES

		#region PUBLIC METHODS

		/// <summary>
		/// Insere um registro de Log para edição de registro
		/// </summary>
		/// <param name="strTableName"></param>
		/// <param name="udtNatureLog"></param>
		/// <param name="objPreviousData"></param>
		/// <param name="objNextData"></param>
		public void Insert(String strTableName, EnumNatureLogType udtNatureLog,
									Object objPreviousData, Object objNextData)
		{
			if (!mblnEnable) return;

			OrderedDictionary odtPreviousData = null;
			OrderedDictionary odtNextData = null;

			// Arguments of any other type, including null, stay null here, and the check below
			// then drops the edit without error.
			if (objPreviousData is OrderedDictionary)
				odtPreviousData = (OrderedDictionary)objPreviousData;

			if (objNextData is OrderedDictionary)
				odtNextData = (OrderedDictionary)objNextData;

			// Both snapshots are required; an edit with only one side is not recorded.
			if (odtNextData != null && odtPreviousData != null)
				InsertData(strTableName, udtNatureLog, odtPreviousData, odtNextData);
		}

		/// <summary>
		/// Insere um registro de log. <br />
		/// Se a operacao for novo, deve passar os dados de Depois como params. <br />
		/// Se a operacao for deletar, deve passar os dados de Antes como params.
		/// </summary>
		/// <param name="strTableName">nome da tabela</param>
		/// <param name="udtNatureLog">operacao realizada</param>
		/// <param name="objData">dados que foram manipulados (ex.: se o log for uma exclusao, deve conter o valor anterior)</param>
		public void Insert(String strTableName, EnumNatureLogType udtNatureLog, object objData)
		{
			if (!mblnEnable) return;

			OrderedDictionary odtData = null;

			if (objData is OrderedDictionary)
				odtData = (OrderedDictionary)objData;

			// Only Insert and Delete are routed: new rows go in the after slot and deleted rows in
			// the before slot. Updade and any other kind are ignored by this overload.
			switch (udtNatureLog)
			{
				case EnumNatureLogType.Insert:
					InsertData(strTableName, udtNatureLog, null, odtData);
					break;
				case EnumNatureLogType.Delete:
					InsertData(strTableName, udtNatureLog, odtData, null);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Insere um registro no log.
		/// </summary>
		/// <param name="strTableName">nome da tabela</param>
		/// <param name="udtNatureLog">operacao realizada</param>
		public void Insert(String strTableName, EnumNatureLogType udtNatureLog)
		{
			if (!mblnEnable) return;

			InsertData(strTableName, udtNatureLog);
		}

		#endregion PUBLIC METHODS

		#region PRIVATE METHODS

		private void InsertData(String strTableName, EnumNatureLogType udtNatureLog)
		{
		}

		private void InsertData(String strTableName, EnumNatureLogType udtNatureLog,
									OrderedDictionary objPreviousData, OrderedDictionary objNextData)
		{
		}

		/// <summary>
		/// Checa, através das listas de propriedades, quais campos foram alterados
		/// </summary>
		/// <param name="objPreviousData"></param>
		/// <param name="objNextData"></param>
		private void CheckEditedFields(OrderedDictionary objPreviousData, OrderedDictionary objNextData)
		{
			// Seleciona as colunas cujo valor original difere do novo valor
			var listEditedColumns = from column in objPreviousData.Keys.Cast<object>()
									let strPreviousItem = (string)objPreviousData[column]
									let strNextItem = (string)objNextData[column]
									where strPreviousItem != strNextItem
									select column;
		}

		/// <summary>
		/// Organiza em uma string formatada os campos alterados
		/// </summary>
		/// <param name="udtNatureLog"></param>
		/// <param name="objOrderedDictionary"></param>
		/// <returns></returns>
		private string OrganizandoString(String strTableName, EnumNatureLogType udtNatureLog,
											 OrderedDictionary objOrderedDictionary)
		{
			string strEditedColumns = string.Empty;
			string strEditedValues = string.Empty;
			StringBuilder sbComentario = new StringBuilder();
			List<String> listColumns = new List<String>();
			List<String> listColumnsValues = new List<String>();

			// Keys are cast to string, so a non-string key throws InvalidCastException; a null
			// dictionary throws NullReferenceException here.
			foreach (Object objKey in objOrderedDictionary.Keys)
			{
				listColumns.Add((string)objKey);
			}

			// Values are read by walking Keys again in the same order, so listColumnsValues[i]
			// belongs to listColumns[i]. A non-string value throws InvalidCastException.
			foreach (Object objKeyValue in objOrderedDictionary.Keys)
			{
				listColumnsValues.Add((string)objOrderedDictionary[objKeyValue]);
			}

			// For any other operation kind nothing is appended and the method returns an empty
			// string.
			if (udtNatureLog == EnumNatureLogType.Insert || udtNatureLog == EnumNatureLogType.Updade
				|| udtNatureLog == EnumNatureLogType.Delete)
			{
				// Separar as colunas editadas por ';' 
				foreach (String column in listColumns)
				{
					// The separator goes before every item except the first, giving "A; B; C".
					if (string.IsNullOrEmpty(strEditedColumns) == false) strEditedColumns += "; ";
					// Se a coluna for editada ela será colocada em negrito
					if (mlistColumnEdit.Contains(column))
						strEditedColumns += "<strong>" + column + "</strong>";
					else strEditedColumns += column;
				}

				// Os dados editados também serão separados por ';' para a primeira coluna editada ter acesso ao seu valor antes e depois da edição ser executada
				foreach (String editedValue in listColumnsValues)
				{
					if (string.IsNullOrEmpty(strEditedValues) == false) strEditedValues += "; ";
					strEditedValues += editedValue;
				}

				// Example: table "Produto" with Nome="A" and Qtd="2", where mlistColumnEdit
				// contains "Qtd", yields "Produto(Nome; <strong>Qtd</strong>) valores (A; 2)".
				sbComentario.Append(strTableName);
				sbComentario.Append("(");
				sbComentario.Append(strEditedColumns);
				sbComentario.Append(")");
				sbComentario.Append(" valores ");
				sbComentario.Append("(");
				sbComentario.Append(strEditedValues);
				sbComentario.Append(")");

			}

			return sbComentario.ToString();
		}

		#endregion PRIVATE METHODS
	}
}
