/*
 * Draws one stock-adjustment entry on an interaction canvas and decides whether it stays visible
 * for a search query. The parameterless constructor makes an empty placeholder row that shows only
 * a prompt node. The model constructor makes a row with operation, kind and justification labels
 * above a separator, and a medicine or chemistry product node below it. CreateDrawNodes builds the
 * node tree once per instance, and Paint picks which product node is visible from the model type
 * before handing off to the base painter. TestForSearch caches its answer per query string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;

using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Mixed;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Adapters;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;
using Caldazo.Psicotropicos.Lib.Extensions;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Adjust.Items
{
    [Serializable]
    public class AdjustProductItem : ModelInteractionItem<AdjustProductModel>, ISizeHandler
    {
        #region Declarations

        /// <summary>
        /// Last query seen by TestForSearch; when the same string arrives again, the cached
        /// _visibleOnSearch is returned without rebuilding the reference text.
        /// </summary>
        private string _searchQuery;
        private bool _visibleOnSearch;

        /// <summary>
        /// Both product nodes are always created and attached; Paint toggles Visible so only the
        /// one matching Model.Type draws, and neither draws for any other type.
        /// </summary>
        private readonly ChemistryProductNode _chemistryProductNode = new ChemistryProductNode();
        private readonly EmptyProductNode _emptyProductNode = new EmptyProductNode("(Insira uma Correção de Movimentação aqui)");
        private readonly MedicineProductNode _medicineProductNode = new MedicineProductNode();

        #endregion

        #region Constructors

        /// <summary>
        /// The placeholder wraps a fresh model, but Paint never reads it: only the prompt node is
        /// drawn, and CanDelete reports false.
        /// </summary>
        public AdjustProductItem()
            : base(new AdjustProductModel())
        {
            IsEmpty = true;
            CreateDrawNodes();
        }

        public AdjustProductItem(AdjustProductModel model)
            : base(model)
        {
            IsEmpty = false;
            CreateDrawNodes();
        }

        #endregion

        #region Properties

        public override bool CanDelete
        {
            // The setter discards assignments, so deletability always follows IsEmpty.
            get { return !IsEmpty; }
            protected set { }
        }

        public override Size OriginalSize
        {
            get { return new Size(100, 110); }
        }

        public override bool IgnoreSearch
        {
            // The setter is a no-op, so these items always take part in search filtering.
            get { return false; }
            protected set { }
        }

        #endregion

        #region Class methods

        public Size GetSize()
        {
            // Reports the current Bounds size, which can differ from the fixed OriginalSize.
            return Bounds.Size;
        }

        public override bool TestForSearch(string searchQuery)
        {
            if (_searchQuery != searchQuery)
            {
                _searchQuery = searchQuery;

                // Words are split on spaces with empty pieces dropped. An empty or all-space query
                // yields no seeds, so All returns true and the item shows whenever it has any
                // reference text.
                string[] searchSeeds = searchQuery.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToArray();
                // Null fields become empty strings and are then dropped. The registration number
                // is added a second time after NumbersOnly, so a query typed in that form can also
                // match.
                var references = new[]
                    {
                        Model.ProductName,
                        Model.ManGroupNumber,
                        Model.ManufactureName,
                        Model.SupplierName,
                        Model.ChemistryDcb,
                        Model.MedicineRegMs,

                        (Model.MedicineRegMs ?? string.Empty).NumbersOnly()
        }
.Select(x => x ?? string.Empty)
.Where(s => !s.IsEmpty());

                if (references.Any())
                {
                    // Fields are joined with no separator, so a seed can match across a field
                    // boundary. For example, name "Abc" followed by group "12" gives "Abc12",
                    // which matches the seed "c1".
                    string wholeRef = references.Aggregate((a, b) => a + b);
                    // Every seed must match somewhere in the joined text, in any order. For
                    // example, "abc 12" needs both "abc" and "12" to be present.
                    _visibleOnSearch = searchSeeds.All(searchSeed => IsSeedMatch(wholeRef, searchSeed));
                }
                else
                {
                    // With no reference text at all, the item is hidden for every query, even an
                    // empty one.
                    _visibleOnSearch = false;
                }
            }

            return _visibleOnSearch;
        }

        // A word that is not a valid regular expression is matched as literal text instead.
        private static bool IsSeedMatch(string wholeRef, string searchSeed)
        {
            try
            {
                // Each seed is treated as a case-insensitive pattern, so "a.c" matches "ABC".
                return Regex.IsMatch(wholeRef, searchSeed, RegexOptions.IgnoreCase);
            }
            catch (ArgumentException)
            {
                // For example, "(" fails to parse as a pattern and is then searched for as a plain
                // character.
                return wholeRef.IndexOf(searchSeed, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        public override void Paint(Graphics g, Font font, ItemStates state)
        {
            // The placeholder skips base painting, so none of the linked label or product nodes
            // draw.
            if (IsEmpty)
            {
                _emptyProductNode.Paint(g);
                return;
            }

            _medicineProductNode.Visible = Model.Type == ProductTypes.Medicine;
            _chemistryProductNode.Visible = Model.Type == ProductTypes.Chemistry;

            // The base painter draws the node tree built in CreateDrawNodes, using the visibility
            // flags set just above.
            base.Paint(g, font, state);
        }

        private void CreateDrawNodes()
        {
            _emptyProductNode.SetMixedHandlers(new DynamicInteractionItemAdapter(this));
            var mainLayerNode =
                new LayerNode()
                    .SetMixedHandlers(new DynamicInteractionItemAdapter(this))
                    .AppendTo(MainLayerNode);

            // Separator along the top edge of the entry, spanning the layer's full width.
            new LineNode()
                .SetPosition1(new AnchoredPosition(mainLayerNode).Anchor(AnchorPoints.Top, 0).Anchor(AnchorPoints.Left))
                .SetPosition2(new AnchoredPosition(mainLayerNode).Anchor(AnchorPoints.Top, 0).Anchor(AnchorPoints.Right))
                .SetColor(PaperInteractionQueue.DEFAULT_LINE_COLOR)
                .AppendTo(mainLayerNode);

            new SmallLabelNode
                {
                    Title = "Operação",
                    Text = " ",
                    PositionHandler = new RelativePosition(MainLayerNode, new Point(12, 10))
                }
                .Link(this, (node, model) => node.Text = model.AdjustOperation.IfNotNull(x => x.Value.GetDescription()))
                .AppendTo(MainLayerNode);

            new SmallLabelNode
                {
                    Title = "Natureza",
                    Text = " ",
                    PositionHandler = new RelativePosition(MainLayerNode, new Point(140, 10))
                }
                .Link(this, (node, model) => node.Text = model.Kind.IfNotNull(x => x.Value.GetDescription()))
                .AppendTo(mainLayerNode);

            new DescriptionLabelNode
                {Title = "Justificativa", Text = " ", PositionHandler = new RelativePosition(MainLayerNode, new Point(280, 10))}
                .Link(this, (node, model) => node.Text = model.Justification)
                .AppendTo(mainLayerNode);

            // A second separator sits 60 px below the top. The product nodes are anchored at the
            // same offset, so they start directly under the header labels.
            new LineNode()
                .SetPosition1(new AnchoredPosition(mainLayerNode).Anchor(AnchorPoints.Left).Anchor(AnchorPoints.Top, 60))
                .SetPosition2(new AnchoredPosition(mainLayerNode).Anchor(AnchorPoints.Right).Anchor(AnchorPoints.Top, 60))
                .SetColor(PaperInteractionQueue.DEFAULT_LINE_COLOR)
                .AppendTo(mainLayerNode);

            _medicineProductNode
                .SetMixedHandlers(new AnchoredSize(mainLayerNode).Anchor(AnchorPoints.Top, 60))
                .Link(this, (node, model) =>
                    {
                        node.ProductName = model.ProductName;
                        node.ProductInfo = string.Format("{0} / {1}", model.MedicineRegMs, model.ManufactureName);
                        node.ManufactureGroup = model.ManGroupNumber;
                        // The count is shown with no decimal digits, followed by the medicine
                        // unit's description.
                        node.ProductCount = string.Format("{0} {1}", model.Count.ToString("0"), model.MedicineMeasureUnit.GetDescription());
                    })
                .AppendTo(mainLayerNode);

            _chemistryProductNode
                .SetMixedHandlers(new AnchoredSize(mainLayerNode).Anchor(AnchorPoints.Top, 60))
                .Link(this, (node, model) =>
                {
                    node.ProductName = model.ProductName;
                    node.ProductInfo = string.Format("{0} / {1}", model.ChemistryDcb, model.SupplierName);
                    node.ManufactureGroup = model.ManGroupNumber;
                    // Chemistry counts use ToChemistryCountFormat instead of the whole-number
                    // format used for medicines, with the chemistry unit's description appended.
                    node.ProductCount = string.Format("{0} {1}", model.Count.ToChemistryCountFormat(), model.ChemistryMeasureUnit.GetDescription());
                })
                .AppendTo(mainLayerNode);
        }

        #endregion
    }
}
