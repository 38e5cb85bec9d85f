using System;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction
{
    /// <summary>
    /// Consultas com parâmetros '?' dentro de uma transação da fila (TransactionQueue).
    /// </summary>
    public static class TransactionExtensions
    {
        public static IEnumerable<DataObjectRow> ExecuteQuery(this FbTransaction transaction, string sql, params object[] args)
        {
            return DataObjectRow.Select(sql, transaction, args);
        }

        public static long ExecuteNonQuery(this FbTransaction transaction, string sql, params object[] args)
        {
            return DataObjectRow.ExecuteNonQuery(sql, transaction, args);
        }

        /// <summary>
        /// Sem resultado (ou NULL) devolve o valor padrão do tipo.
        /// </summary>
        public static T ExecuteScalar<T>(this FbTransaction transaction, string sql, params object[] args)
        {
            return DataObjectRow.ExecuteScalar(sql, transaction, args).To<T>();
        }
    }
}
