namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    #region Namespaces
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Text;
    using Bridevan.Biblioteca.DatabaseLib.DataObject;
    #endregion
    /// <summary>
    /// Data object para a view VW_MESSAGE.
    /// </summary> 
    [DataObject]
    public class ViewMessage : PsicoDataObject
    {
        #region Fields
        /// <summary>
        /// Valor padrão para a chave primária.
        /// </summary>
        public const long DEFAULT_MESSAGE_ID = 0;
        #endregion
        #region Constructors
        /// <summary>
        /// Construtor da classe.
        /// </summary>
        public ViewMessage()
            : base("VW_MESSAGE")
        {
        }

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="lngId">Chave primária a ser carregada.</param>
        public ViewMessage(long lngId)
            : base("VW_MESSAGE")
        {
            // This constructor reads VW_MESSAGE by its top_message_id column, like the rest of the
            // class; a row found here exposes its key through Id, which reads the same column.
            SelectInternal("SELECT * FROM VW_MESSAGE WHERE top_message_id = ?", lngId);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Retorna o Identificador.
        /// </summary>
        public long Id { get { return Convert.ToInt64(this["top_message_id"]); } }
        #endregion

        #region Methods

        /// <summary>
        /// Seleciona todos os registros para serem exibidos no Componente DataGridView.
        /// </summary>
        /// <returns>Retorna um DataSet.</returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView()
        {
            // The shared lock serializes every DataSource call in the library; a grid query must
            // take it before building its SQL.
            lock (DatabaseLock.SYNC_ROOT)
            {
                StringBuilder stbSql = new StringBuilder();

                // This reads view_message, not the VW_MESSAGE name passed to the base constructor,
                // so a grid and SelectAll read from different views.
                stbSql.Append("SELECT * FROM view_message");   

                return DataSource(stbSql.ToString());
            }
        }
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ViewMessage> SelectAll()
        {
            // SelectInternal fills the given list through this instance; the cast with "as" yields
            // null rather than throwing if the result is not a List of ViewMessage.
            return new ViewMessage().SelectInternal(new List<ViewMessage>(), "SELECT * FROM VW_MESSAGE") as List<ViewMessage>;
        }
        #endregion
        #region DataObject Members
        /// <summary>
        /// Sobrescreve o método CreateNew, que cria uma nova instância da 
        /// classe ViewMessage.
        /// </summary>
        /// <returns>Retorna um objeto da classe ViewMessage.</returns>
        public override DataObject CreateNew()
        {
            return new ViewMessage();
        }

        /// <summary>
        /// Sobrescreve o método que declaram quais campos são somente-leitura.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            // An empty array means no field is declared read-only for this view.
            get { return (new string[] { }); }
        }

        /// <summary>
        /// Sobrescreve o método que declaram quais campos são chaves primárias.
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            // No primary key is declared, so the base class has no key to identify a single row of
            // this view by.
            get { return (new string[] { }); }
        }

        #endregion
    }
}
