/*
 * Draws a product card of an entry from its ProductModel. Each item owns three draw nodes. The
 * medicine and chemistry nodes are appended to MainLayerNode and filled from the model by their
 * Link lambdas, while the empty node is only painted by hand. Paint picks what shows: the empty
 * node alone for a blank card, otherwise one of the two linked nodes, chosen by Model.Type before
 * the base painting runs.
 */
using System;
using System.Drawing;
using Caldazo.Psicotropicos.Lib.Extensions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Adapters;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Items
{
    /// <summary>
    /// The product card of an operation: a medicine or chemistry line (name, registry, batch and
    /// quantity). Built without a model it is the empty card where the next product is entered.
    /// </summary>
    [Serializable]
    public class ProductInteractionItem : ModelInteractionItem<ProductModel>
    {
        private readonly ChemistryProductNode _chemistryProductNode = new ChemistryProductNode();
        private readonly EmptyProductNode _emptyProductNode = new EmptyProductNode();
        private readonly MedicineProductNode _medicineProductNode = new MedicineProductNode();

        /// <summary>
        /// The blank card still receives a fresh ProductModel; IsEmpty is what marks it as blank,
        /// and it is set before the nodes are built.
        /// </summary>
        public ProductInteractionItem()
            : base(new ProductModel())
        {
            IsEmpty = true;
            CreateDrawNodes();
        }

        public ProductInteractionItem(ProductModel model)
            : base(model)
        {
            CreateDrawNodes();
        }

        /// <summary>
        /// The empty card can't be removed; a filled one can.
        /// </summary>
        public override bool CanDelete
        {
            get { return !IsEmpty; }
            // Values assigned through the setter are ignored; deletability follows IsEmpty only.
            protected set { }
        }

        public override Size OriginalSize
        {
            get { return new Size(100, 50); }
        }

        /// <summary>
        /// For a blank card the base painting is skipped entirely. Otherwise the visibility of both
        /// typed nodes is reset on every paint, so a change of type shows the right node. A Type
        /// that is neither medicine nor chemistry shows neither node.
        /// </summary>
        public override void Paint(Graphics g, Font font, ItemStates state)
        {
            if (IsEmpty)
            {
                _emptyProductNode.Paint(g);
                return;
            }

            _medicineProductNode.Visible = Model.Type == ProductTypes.Medicine;
            _chemistryProductNode.Visible = Model.Type == ProductTypes.Chemistry;

            base.Paint(g, font, state);
        }

        private void CreateDrawNodes()
        {
            _emptyProductNode.SetMixedHandlers(new DynamicInteractionItemAdapter(this));

            _medicineProductNode
                .SetMixedHandlers(new DynamicInteractionItemAdapter(this))
                .Link(this, (node, model) =>
                {
                    node.ProductName = model.ProductName;
                    node.ProductInfo = string.Format("{0} / {1}", model.MedicineRegMs, model.ManufactureName);
                    node.ManufactureGroup = model.ManGroupNumber;
                    // Count is printed with no decimal places, followed by the description of the
                    // medicine measure unit.
                    node.ProductCount = string.Format("{0} {1}", model.Count.ToString("0"), model.MedicineMeasureUnit.GetDescription());
                })
                .AppendTo(MainLayerNode);

            _chemistryProductNode
                .SetMixedHandlers(new DynamicInteractionItemAdapter(this))
                .Link(this, (node, model) =>
                {
                    node.ProductName = model.ProductName;
                    node.ProductInfo = string.Format("{0} / {1}", model.ChemistryDcb, model.SupplierName);
                    node.ManufactureGroup = model.ManGroupNumber;
                    node.ProductCount = string.Format("{0} {1}", model.Count.ToChemistryCountFormat(), model.ChemistryMeasureUnit.GetDescription());
                })
                .AppendTo(MainLayerNode);
        }
    }
}
