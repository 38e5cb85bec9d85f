/*
 * Binds an interaction item to a model object and keeps a list of draw nodes, each paired with a
 * callback that copies model data into its node. Link registers a node at most once. Load runs
 * every registered callback against the current Model in the order they were registered. Paint
 * draws the main layer node, whose handlers come from this item through an adapter set in the
 * constructor. The extension methods let a node register itself inside a fluent node-building
 * chain and then return the node.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Adapters;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Items
{
    [Serializable]
    public abstract class ModelInteractionItem<TModel> : DynamicInteractionItem
        where TModel : class
    {
        /// <summary>
        /// Entries are stored through the private ILinkInfo interface, so links for different node
        /// types share one list.
        /// </summary>
        private readonly List<ILinkInfo> _linkInfoList = new List<ILinkInfo>();
        private readonly LayerNode _mainLayerNode = new LayerNode();

        protected ModelInteractionItem(TModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            // Model-backed items are never empty, unlike the base default.
            IsEmpty = false;
            Model = model;
            // The main layer's handlers are built from this item through the adapter, which ties
            // the layer's placement to this item.
            _mainLayerNode.SetMixedHandlers(new DynamicInteractionItemAdapter(this));
        }

        public TModel Model { get; set; }
        protected LayerNode MainLayerNode
        {
            get { return _mainLayerNode; }
        }

        public override void Paint(Graphics g, Font font, ItemStates state)
        {
            _mainLayerNode.Paint(g);
        }

        public override object GetModel()
        {
            return Model;
        }

        public override void Load()
        {
            // The constructor rejects null, but Model has a public setter, so Load checks again
            // before running the callbacks.
            if (Model.IsNull())
                throw new InvalidOperationException("Model não pode ser nulo");

            foreach (ILinkInfo linkInfo in _linkInfoList)
                linkInfo.LoadLink(Model);
        }

        /// <summary>
        /// A duplicate is found by reference among links created with the same TDrawNode type
        /// argument. A second call for an already linked node keeps the first callback and drops
        /// the new one.
        /// </summary>
        public void Link<TDrawNode>(TDrawNode drawNode, Action<TDrawNode, TModel> loadAction)
            where TDrawNode : DrawNode
        {
            if (this._linkInfoList.OfType<LinkInfo<TDrawNode>>().Any(x => x.DrawNode == drawNode))
                return;

            this._linkInfoList.Add(new LinkInfo<TDrawNode>(drawNode, loadAction));
        }

        /// <summary>
        /// Removes the first link found for that node under the same type argument. If there is no
        /// such link, nothing happens.
        /// </summary>
        public void Unlink<TDrawNode>(TDrawNode drawNode)
            where TDrawNode : DrawNode
        {
            LinkInfo<TDrawNode> linkInfo = this._linkInfoList.OfType<LinkInfo<TDrawNode>>()
                .FirstOrDefault(x => x.DrawNode == drawNode);

            if (linkInfo != null)
                this._linkInfoList.Remove(linkInfo);
        }

        /// <summary>
        /// Captures a node together with its typed callback. The constructor rejects null for
        /// either one, so LoadLink can call both without checks.
        /// </summary>
        private class LinkInfo<TDrawNode> : ILinkInfo
            where TDrawNode : DrawNode
        {
            private readonly TDrawNode _drawNode;
            private readonly Action<TDrawNode, TModel> _loadAction;

            public LinkInfo(TDrawNode drawNode, Action<TDrawNode, TModel> loadAction)
            {
                if (drawNode == null)
                    throw new ArgumentNullException("drawNode");
                if (loadAction == null)
                    throw new ArgumentNullException("loadAction");

                _drawNode = drawNode;
                _loadAction = loadAction;
            }

            public TDrawNode DrawNode
            {
                get { return _drawNode; }
            }

            void ILinkInfo.LoadLink(TModel model)
            {
                _loadAction(_drawNode, model);
            }
        }

        private interface ILinkInfo
        {
            void LoadLink(TModel model);
        }
    }

    public static class ModelInteractionItemExtensions
    {
        /// <summary>
        /// Unlike the class's own Link, these extensions also require TModel to have a
        /// parameterless constructor.
        /// </summary>
        public static TDrawNode Link<TDrawNode, TModel>(this TDrawNode drawNode,
                                                        ModelInteractionItem<TModel> modelInteractionItem,
                                                        Action<TDrawNode, TModel> loadAction)
            where TDrawNode : DrawNode
            where TModel : class, new()
        {
            modelInteractionItem.Link(drawNode, loadAction);
            return drawNode;
        }

        public static TDrawNode Unlink<TDrawNode, TModel>(this TDrawNode drawNode,
                                                          ModelInteractionItem<TModel> modelInteractionItem)
            where TDrawNode : DrawNode
            where TModel : class, new()
        {
            modelInteractionItem.Unlink(drawNode);
            return drawNode;
        }
    }
}
