using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Data;

namespace Caldazo.Psicotropicos.Lib
{
    public class DataObjectUtils
    {
        /// <summary>
        /// Calcula a quantidade de páginas com base no total de registros e a quantidade de registros por página
        /// </summary>
        /// <param name="rowsCount">Total de registros</param>
        /// <param name="rowsPerPageCount">Registros por página</param>
        /// <returns>Total de páginas</returns>
        public static Int64 CalculatePagesCount(Int64 rowsCount, Int64 rowsPerPageCount)
        {
            if (rowsCount == 0)
            {
                return 0;
            }
            return (Int64)Math.Ceiling((decimal)rowsCount / (decimal)rowsPerPageCount);
        }

        /// <summary>
        /// Permite efetuar uma Query no banco de dados e retornar a resposta como um tipo dinâmico Expando
        /// </summary>
        public static IEnumerable<dynamic> ExpandoQuery(string query, params object[] args)
        {
            List<DataObjectRow> list;
            lock (DatabaseLock.SYNC_ROOT)
            {
                list = DataObjectRow.Select(query, args);
            }
            // ToArray builds the results after the lock is released. Values are copied as stored,
            // without the indexer's upper-casing.
            return list.Select(
                x =>
                    {
                        var ex = new ExpandoObject();
                        IDictionary<string, object> dict = ex;
                        foreach (var k in x.Keys)
                        {
                            dict[(string) k] = x[(string) k];
                        }
                        return ex;
                    }).ToArray();
        }
    }
}
