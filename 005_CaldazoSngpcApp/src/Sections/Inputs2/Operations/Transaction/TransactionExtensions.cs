using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction
{
    /// <summary>
    /// Consultas com parâmetros '?' dentro de uma transação da fila (TransactionQueue).
    /// </summary>
    public static class TransactionExtensions
    {
        public static IEnumerable<IDictionary<string, object>> ExecuteQuery(this FbTransaction transaction, string sql, params object[] args)
        {
            return DataObjectRow.Select(sql, transaction, args)
                .Select(row => (IDictionary<string, object>)row.Keys.ToDictionary(key => key, key => row[key], StringComparer.OrdinalIgnoreCase))
                .ToList();
        }

        /// <summary>
        /// As linhas como objetos dinâmicos: cada coluna vira uma propriedade com o seu nome.
        /// </summary>
        public static IEnumerable<dynamic> ExecuteExpandoQuery(this FbTransaction transaction, string sql, params object[] args)
        {
            return ExecuteQuery(transaction, sql, args)
                .Select(row =>
                {
                    IDictionary<string, object> expando = new ExpandoObject();
                    foreach (var column in row)
                        expando[column.Key] = column.Value == DBNull.Value ? null : column.Value;
                    return (dynamic)expando;
                })
                .ToList();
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
