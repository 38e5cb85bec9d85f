using System;
using Caldazo.Sngpc.App.Sections.Common.Attributes;
using Caldazo.Sngpc.App.Utils.DataRows.Attributes;

namespace Caldazo.Sngpc.App.Sections.Associations.Items
{
    /// <summary>
    /// Modelo de listagem da associação
    /// </summary>
    public class AssociationItem
    {
        /// <summary>
        /// A row in the associations grid. Its Grid attributes define the columns.
        /// </summary>
        private readonly AssociationModel _model;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model"></param>
        public AssociationItem(AssociationModel model)
        {
            // A null model is rejected, so Name and Model never fail.
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        /// <summary>
        /// Image
        /// </summary>
        [GridImage]
        public int Image
        {
            // Every row uses image index 0.
            get { return 0; }
        }

        /// <summary>
        /// Nome
        /// </summary>
        [GridVisible, GridTitle("Nome"), GridWidth(400)]
        public string Name
        {
            get { return _model.Name; }
        }

        /// <summary>
        /// Return the model
        /// </summary>
        public AssociationModel Model
        {
            get { return _model; }
        }
    }

    /// <summary>
    /// Modelo da Associação
    /// </summary>
    public class AssociationModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [DataRowName("ID")]
        public long Id { get; set; }

        /// <summary>
        /// Nome
        /// </summary>
        [DataRowName("NAME")]
        public string Name { get; set; }
    }
}
