using System.Data;

namespace TalnoZa.IntelliText
{
    public partial class IntelliTextModel
    {
        /// <summary>
        /// Preenche a tabela DEFAULT_TABLE_NAME com os registros da página pedida. As subclasses
        /// trazem os dados; a base não acrescenta nada.
        /// </summary>
        protected virtual void OnFillRecordsRequired(int offset, int length, string searchText, DataSet dataSetToFill)
        {
        }

        /// <summary>
        /// Preenche a tabela DEFAULT_TABLE_NAME com o registro do valor dado.
        /// </summary>
        protected virtual void OnFillRecordsByIdRequired(object value, DataSet dataSetToFill)
        {
        }

        /// <summary>
        /// Total de registros que atendem ao texto de busca.
        /// </summary>
        protected virtual int OnGetCount(string searchText)
        {
            return 0;
        }
    }
}
