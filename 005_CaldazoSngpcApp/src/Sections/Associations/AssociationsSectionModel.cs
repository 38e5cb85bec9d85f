/*
 * Lists rows of the ASSOCIATION table one page at a time, filtered by the words in Query.
 * SelectByPage builds a WHERE clause from those words, counts the matching rows to set PagesCount
 * and bound CurrentPage, and then fetches that page and wraps each row in an AssociationItem. Both
 * queries bind the same term array as positional parameters, so the clause and the terms must stay
 * in step.
 */
using System;
using System.Data;
using System.Linq;
using Caldazo.Sngpc.App.Sections.Associations.Items;
using Caldazo.Sngpc.App.Utils;
using Caldazo.Sngpc.App.Utils.DataRows;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Sngpc.App.Sections.Associations
{
    /// <summary>
    /// Modelo da seção de associações
    /// </summary>
    public class AssociationsSectionModel : IAssociationsSectionModel
    {
        /// <summary>
        /// Page size, used both to compute PagesCount and to turn CurrentPage into a row offset.
        /// </summary>
        private const int ROWS_PER_PAGE = 100;
        /// <summary>
        /// Página atual
        /// </summary>
        public int CurrentPage { get; set; }
        /// <summary>
        /// Número de páginas
        /// </summary>
        public int PagesCount { get; private set; }
        /// <summary>
        /// Query da paginação
        /// </summary>
        public string Query { get; set; }
        /// <summary>
        /// Item selecionado
        /// </summary>
        public AssociationItem SelectedItem { get; set; }

        /// <summary>
        /// Pegar os itens por página
        /// </summary>
        /// <returns></returns>
        public AssociationItem[] SelectByPage()
        {
            var whereClause = BuildWhereClause();
            AdjustPaging(whereClause);
            // No matching rows, so the second query is skipped and an empty array is returned.
            if (PagesCount == 0)
                return new AssociationItem[0];

            return GetPagedItems(whereClause);
        }

        private AssociationItem[] GetPagedItems(string whereClause)
        {
            // The FIRST and SKIP placeholders come before the WHERE placeholders, so page size and
            // offset lead the parameter array.
            var sql = "SELECT FIRST ? SKIP ? * FROM ASSOCIATION" + whereClause;
            // CurrentPage is zero-based; for example, page 2 skips 200 rows.
            var skip = CurrentPage * ROWS_PER_PAGE;
            var parameters = new object[] { ROWS_PER_PAGE, skip }.Concat(GetTerms()).ToArray();

            return DataRowConverter.To<AssociationModel>(DataObjectRow.DataSource(sql, parameters).Tables[0].Rows.Cast<DataRow>())
              .Select(x => new AssociationItem(x)).ToArray();
        }

        private void AdjustPaging(string whereClause)
        {
            var count = ((object) DataObjectRow.ExecuteScalar("SELECT COUNT(ID) FROM ASSOCIATION" + whereClause, GetTerms().Cast<object>().ToArray())).To<long>();

            // For example, 250 rows give Ceiling(2.5) = 3 pages, and 0 rows give 0 pages.
            PagesCount = (int) Math.Ceiling(count/(double) ROWS_PER_PAGE);
            // With no pages the upper bound is Max(-1, 0) = 0, so the range passed is 0 to 0.
            CurrentPage = CurrentPage.Between(0, Math.Max(PagesCount - 1, 0));
        }

        private string[] GetTerms()
        {
            // A null Query counts as empty, and repeated spaces yield no empty terms.
            return (Query ?? "").Split(new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private string BuildWhereClause()
        {
            var terms = GetTerms();

            // With no terms the clause stays empty and every row is counted and listed.
            var whereClause = "";
            if (terms.Any())
            {
                // Each term gets its own placeholder joined by AND, so a name must contain every
                // term; "ab cd" gives two CONTAINING conditions.
                var exp = terms.Select(x => "(NAME CONTAINING (?))")
                               .Aggregate((a, b) => a + " AND " + b);

                whereClause = " WHERE " + exp;
            }
            return whereClause;
        }
    }
}
