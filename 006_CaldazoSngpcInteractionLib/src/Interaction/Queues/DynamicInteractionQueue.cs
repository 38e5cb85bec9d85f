/*
 * Runs a queue that opens an inline editor control over the selected item, picking the editor by
 * the current editor mode and the item's runtime type. Subclasses register editors with MapEditor,
 * and ShowEditor looks them up, grows the item to the editor's size, adds the editor as a child
 * control, scrolls it into view and blocks input to the queue. One EditorInfo record holds the
 * editor and item that are open. CloseEditor hides and removes the editor, restores the item's
 * height and clears that record. Committing moves to the next item, may ask a subclass to add a
 * new empty item once the last one is filled, and can reopen the editor on the new selection.
 */
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using Caldazo.Sngpc.Interaction.Lib.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Queues {
    public class DynamicInteractionQueue : InteractionQueue {

        /// <summary>
        /// Holds the open editor together with the item it edits. Apply sets both and Clear resets
        /// both.
        /// </summary>
        private class EditorInfo {

            private DynamicInteractionEditor _editor;
            private DynamicInteractionItem _item;

            public DynamicInteractionEditor Editor {
                get {
                    return _editor;
                }
            }

            public DynamicInteractionItem Item {
                get {
                    return _item;
                }
            }

            public void Apply(DynamicInteractionEditor editor, DynamicInteractionItem item) {
                _editor = editor;
                _item = item;
            }

            public void Clear() {
                _editor = null;
                _item = null;
            }

            /// <summary>
            /// Counts as empty when either reference is null, so a pair with only one side set
            /// means no editor is open.
            /// </summary>
            public Boolean IsEmpty() {
                return BoolExtensions.Or(_editor.IsNull(), _item.IsNull());
            }
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Keys are the editor mode and the item's exact runtime type. ShowEditor looks up
        /// item.GetType(), so a subclass of a mapped type has no editor unless it is mapped too.
        /// </summary>
        protected readonly Dictionary<Tuple<InteractionEditorModes, Type>, DynamicInteractionEditor> _editors =
            new Dictionary<Tuple<InteractionEditorModes, Type>, DynamicInteractionEditor>();
        private readonly EditorInfo _editorInfo = new EditorInfo();
        private Boolean _gotoNextOnEdit = true;

        public DynamicInteractionQueue() {
            InitializeComponent();
        }

        #region Properties

        [Browsable(true)]
        [Category("Behavior")]
        public Boolean GotoNextOnEdit {
            get {
                return _gotoNextOnEdit;
            }
            set {
                _gotoNextOnEdit = value;
            }
        }

        [Browsable(false)]
        public InteractionEditorModes EditorMode {
            get;
            set;
        }

        [Browsable(false)]
        public Boolean ReadOnly {
            get;
            set;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Does nothing when no editor is open. If CommitEditedItem returns false, the editor stays
        /// open and the selection does not move.
        /// </summary>
        public void CommitSelectedItem() {
            if (!_editorInfo.IsEmpty()) {
                DynamicInteractionItem dInteractionItem =
                    _editorInfo.Item;

                if (!_editorInfo.Editor.CommitEditedItem(dInteractionItem)) {
                    return;
                }

                CloseEditor();
                SelectNextItem(1);

                var lastItem = Items.Last();
                var lastVisibleItem = VisibleItems.Last();

                // If the selection landed on the last item, that item is also the last visible
                // one, and it is filled, the subclass is asked to add an item, and the selection
                // then steps onto it.
                if (SelectedItem == lastItem && lastVisibleItem == lastItem && !SelectedItem.IsEmpty) {
                    OnCreateDynamicItemRequired();

                    Invalidate();
                    // DoEvents runs the pending repaint and any messages from adding the item
                    // before the selection moves again.
                    Application.DoEvents();

                    SelectNextItem(1);
                }

                if (GotoNextOnEdit &&
                    dInteractionItem != SelectedItem) {
                    // BeginInvoke defers opening the editor until the current message is finished.
                    // The new selected item is passed as sender. This happens only when the
                    // selection actually moved off the committed item.
                    BeginInvoke(new EventHandler((sender, args) => ShowEditor((InteractionItem)sender)), SelectedItem, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Edits the selected item, or selects and edits the first visible item when nothing is
        /// selected. Does nothing when no items are visible.
        /// </summary>
        public void Edit() {
            InteractionItem[] visibleItems = GetVisibleItems();

            if (visibleItems.Any()) {
                if (SelectedItem != null) {
                    ShowEditor(SelectedItem);
                } else {
                    ChangeSelectedIndex(0);
                    ShowEditor(visibleItems.First());
                }
            }
        }

        /// <summary>
        /// Whether or not an editor was open, this always clears InhibitInput and then runs
        /// callbackOnFinish.
        /// </summary>
        internal void CloseEditor(EventHandler callbackOnFinish = null, Boolean moveSelectionFrame = true) {
            if (!_editorInfo.IsEmpty()) {
                _editorInfo.Editor.Hide();
                Controls.Remove(_editorInfo.Editor);

                Focus();

                // Hiding, removing and focusing can raise events that reach CloseEditor again. If
                // those events already cleared the record, the rest is skipped.
                if (_editorInfo.IsEmpty()) {
                    return;
                }

                _editorInfo.Item.ResetSize();

                // Uses the item's original height rather than the editor height, so the frame
                // shrinks back. For example, an item at Y=40 with original height 20 gets a frame
                // at (X, 40, Width, 20).
                Rectangle selectedItemRectangle = new Rectangle(
                    _editorInfo.Item.Bounds.X,
                    _editorInfo.Item.Bounds.Y,
                    _editorInfo.Item.Bounds.Width,
                    _editorInfo.Item.OriginalSize.Height);

                if (moveSelectionFrame) {
                    MoveSelectionFrame(selectedItemRectangle);
                }

                _editorInfo.Editor.ClearParent(this);
                _editorInfo.Clear();

                Invalidate();
            }

            InhibitInput = false;

            if (callbackOnFinish != null) {
                callbackOnFinish(this, EventArgs.Empty);
            }
        }

        protected void ClearMaps() {
            _editors.Clear();
        }

        protected void MapEditor<TInteractionItem>(DynamicInteractionEditor editor) {
            // Registers the same editor under every InteractionEditorModes value.
            foreach (InteractionEditorModes editorMode in Enum.GetValues(typeof(InteractionEditorModes)).Cast<InteractionEditorModes> ()) {
                MapEditor<TInteractionItem>(editorMode, editor);
            }
        }

        protected void MapEditor<TInteractionItem>(InteractionEditorModes mode, DynamicInteractionEditor editor) {
            if (editor == null) {
                throw new ArgumentNullException("editor");
            }

            Type itemType = typeof(TInteractionItem);
            var key = new Tuple<InteractionEditorModes, Type>(mode, itemType);

            // Replaces any editor that was mapped to the same mode and type before.
            _editors[key] = editor;
        }

        /// <summary>
        /// Called when the last item has been filled in. It does nothing by default, and subclasses
        /// override it to add a new item.
        /// </summary>
        protected virtual void OnCreateDynamicItemRequired() {

        }

        #endregion Methods

        #region Overridden methods
        protected override void OnItemActivated(InteractionItem item) {
            ShowEditor(item);
        }

        protected override void OnPaint(PaintEventArgs e) {
            try {
                base.OnPaint(e);

                Rectangle itemRect = this.ClientRectangle;
                // AutoScrollPosition is negative or zero, so subtracting it moves the rectangle
                // into the scrolled area. At a scroll of -100, Y becomes 100. The dimming overlay
                // is drawn only while an editor is open.
                itemRect.Y -= AutoScrollPosition.Y;
                itemRect.X -= this.AutoScrollPosition.X;

                if (!_editorInfo.IsEmpty()) {
                    e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(50, Color.Black)), itemRect);
                }
            } catch (Exception ex) {
                Console.WriteLine(ex);
            }
        }

        protected override void OnSelectedIndexChanged() {
            if (Items.LastOrDefault() != null) {
                DynamicInteractionItem lastOrDefaultItem = (Items.LastOrDefault()) as DynamicInteractionItem;

                if (lastOrDefaultItem != null &&
                    !lastOrDefaultItem.IsEmpty) {
                    OnCreateDynamicItemRequired();
                }
            }

            Int32 newIndex = SelectedIndex;
            // The new index is captured before closing, and the callback moves the frame there.
            // Passing false stops CloseEditor from first moving the frame back to the old item.
            CloseEditor(new EventHandler((b, e) => MoveSelectionFrame(newIndex)), false);
        }

        protected void ShowEditor(InteractionItem item) {
            Type itemType = item.GetType();
            var key = new Tuple<InteractionEditorModes, Type>(EditorMode, itemType);

            // When there is no mapping or ReadOnly is set, this returns without closing an editor
            // that is already open.
            if (!_editors.ContainsKey(key) || ReadOnly) {
                return;
            }

            DynamicInteractionEditor editor = _editors[key];

            CloseEditor();
            Application.DoEvents();

            if (!editor.IsNull()) {
                // Mapped item types must derive from DynamicInteractionItem, or this cast throws.
                _editorInfo.Apply(editor, (DynamicInteractionItem)item);
                // The item is grown to the editor's size before layout, so the items below move
                // down to make room.
                _editorInfo.Item.ToSize(editor.Bounds.Size);

                Invalidate(true);
                Application.DoEvents();

                editor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                editor.Visible = false;
                editor.Hide();
                Controls.Add(editor);

                // The rectangle is in content coordinates for ScrollTo. The Offset then turns it
                // into client coordinates for the child control. For example, an item at Y=300
                // with a scroll of -200 places the editor at Y=100.
                Rectangle selectedItemRectangle = new Rectangle(item.Bounds.X, item.Bounds.Y, item.Bounds.Width, editor.Height);
                ScrollTo(selectedItemRectangle);
                selectedItemRectangle.Offset(AutoScrollPosition);

                editor.Bounds = selectedItemRectangle;

                // Checked again because the earlier DoEvents calls may have run handlers that
                // closed the editor.
                if (_editorInfo.Item != null) {
                    _editorInfo.Item.ToSize(editor.Bounds.Size);
                    MoveSelectionFrame(editor.Bounds);

                    editor.Show();
                    Application.DoEvents();
                    editor.LoadItemForEdit(item);
                    editor.Focus();

                    Invalidate();
                    // Input stays blocked while the editor is open, and CloseEditor clears this
                    // flag.
                    InhibitInput = true;
                }
            }
        }

        /// <summary>
        /// Selects the last visible item and opens the editor on it only when that item is empty.
        /// </summary>
        protected override void ShowInsertItem() {
            Int32 newIndex = GetVisibleItemsCount() - 1;

            if (newIndex >= 0) {
                InteractionItem item = GetVisibleItemOnIndex(newIndex);

                ChangeSelectedIndex(newIndex);

                if (item != null && item.IsEmpty) {
                    ShowEditor(item);
                }
            }
        }

        protected override void Dispose(Boolean disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Overridden methods

        #region Codice generato da Progettazione componenti

        /// <summary> 
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }

        #endregion Codice generato da Progettazione componenti
    }
}
