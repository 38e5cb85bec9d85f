/*
 * Builds a tree of drawable nodes on top of CollectionBase, where each node is also the list of
 * its own children and keeps a link to its parent. The typed Add, Insert, Remove and indexer wrap
 * the untyped List, and the collection hooks update the parent link whenever a child enters,
 * leaves or is replaced. Painting goes down from a node only while it is visible, and each
 * subclass does its actual drawing in OnPaint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base
{
    public abstract class DrawNode : CollectionBase
    {
        /// <summary>
        /// Set by the insert and set hooks and cleared by the remove and clear hooks; the
        /// constructor argument only seeds it and does not add this node to that parent's list.
        /// </summary>
        private DrawNode _parentNode;
        protected DrawNode Parent { get { return _parentNode; } }

        private bool _visible = true;
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        protected DrawNode()
        {
            Visible = true;
        }

        protected DrawNode(DrawNode parentNode)
        {
            _parentNode = parentNode;
        }

        public DrawNode this[int index]
        {
            get { return (DrawNode) List[index]; }
            set { List[index] = value; }
        }

        public int Add(DrawNode value)
        {
            return (List.Add(value));
        }

        public int IndexOf(DrawNode value)
        {
            return (List.IndexOf(value));
        }

        public void Insert(int index, DrawNode value)
        {
            List.Insert(index, value);
        }

        public void Remove(DrawNode value)
        {
            List.Remove(value);
        }

        public bool Contains(DrawNode value)
        {
            return (List.Contains(value));
        }

        /// <summary>
        /// Every child loses its parent link before the list is emptied.
        /// </summary>
        protected override void OnClear()
        {
            foreach (DrawNode item in List)
            {
                item._parentNode = null;
            }
            base.OnClear();
        }

        protected override void OnRemove(int index, object value)
        {
            ((DrawNode)value)._parentNode = null;
            base.OnRemove(index, value);
        }

        protected override void OnInsert(int index, object value)
        {
            ((DrawNode)value)._parentNode = this;
            base.OnInsert(index, value);
        }

        /// <summary>
        /// On replacement the outgoing child is detached and the incoming one takes this node as
        /// parent.
        /// </summary>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            ((DrawNode)oldValue)._parentNode = null;
            ((DrawNode)newValue)._parentNode = this;
            base.OnSet(index, oldValue, newValue);
        }

        /// <summary>
        /// A hidden node skips OnPaint, so a container that paints its children there hides its
        /// whole subtree.
        /// </summary>
        public void Paint(Graphics g)
        {
            if (Visible)
            {
                OnPaint(g);
            }
        }

        public abstract void OnPaint(Graphics g);
    }
}
