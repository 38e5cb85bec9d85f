/*
 * Holds the base state of an item shown in an interaction queue. That state covers bounds, which
 * only this assembly can set through SetBounds, flags for emptiness, tail, deletion and
 * visibility, and overridable hooks for painting, search, model access, loading and clearing. New
 * items start empty and excluded from search until a subclass or ClearEmpty changes that.
 */
using System;
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Items
{
    [Serializable]
    public abstract class InteractionItem
    {
        private Rectangle _bounds;

        protected InteractionItem()
        {
            IsEmpty = true;
            IgnoreSearch = true;
        }

        public Rectangle Bounds
        {
            get { return _bounds; }
        }

        public abstract Size Size { get; }

        public bool IsEmpty { get; protected set; }

        public bool IsTale { get; protected set; }

        /// <summary>
        /// Nothing here sets CanDelete, so it stays false unless a subclass sets or overrides it,
        /// and Delete throws until then.
        /// </summary>
        public virtual bool CanDelete { get; protected set; }

        public bool IsDeleted { get; private set; }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public abstract void Paint(Graphics g, Font font, ItemStates state);
        private bool _visible = true;

        public virtual bool IgnoreSearch { get; protected set; }

        public virtual bool TestForSearch(string searchQuery)
        {
            throw new NotImplementedException();
        }

        public virtual object GetModel()
        {
            throw new NotImplementedException();
        }

        public void ClearEmpty()
        {
            IsEmpty = false;
        }

        public virtual void Clear()
        {
        }

        public virtual void Load()
        {
        }

        /// <summary>
        /// Deleting only sets a flag. Nothing here sets IsDeleted back to false.
        /// </summary>
        internal void Delete()
        {
            if (CanDelete == false)
                throw new InvalidOperationException("Este item não pode ser removido");

            IsDeleted = true;
        }

        internal void SetBounds(Rectangle rectangle)
        {
            _bounds = rectangle;
        }
    }
}
