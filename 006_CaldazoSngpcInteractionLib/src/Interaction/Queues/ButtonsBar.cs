using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Sizes;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes;
using Caldazo.Sngpc.Interaction.Lib.Utils;
using Math = System.Math;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Queues
{
    /// <summary>
    /// Buttons Bar.
    /// </summary>
    internal class ButtonsBar
    {
        #region Constants

        /// <summary>
        /// The default button size.
        /// </summary>
        private static readonly Size DEFAULT_BUTTON_SIZE = new Size(200 ,26);

        /// <summary>
        /// No selected value.
        /// </summary>
        private const int NONE = -1;

        #endregion

        #region Private Fields

        /// <summary>
        /// The owner.
        /// </summary>
        private readonly Control _owner;
        /// <summary>
        /// The layer main.
        /// </summary>
        private readonly LayerNode _layerMain = new LayerNode();
        
        /// <summary>
        /// The style green.
        /// </summary>
        private static Action<ButtonNode> _styleGreen;
        /// <summary>
        /// The style blue.
        /// </summary>
        private static Action<ButtonNode> _styleBlue;
        /// <summary>
        /// The style over.
        /// </summary>
        private static Action<ButtonNode> _styleOver;
        /// <summary>
        /// The style not over.
        /// </summary>
        private static Action<ButtonNode> _styleNotOver;
        /// <summary>
        /// The style clicked.
        /// </summary>
        private static Action<ButtonNode> _styleClicked;
        /// <summary>
        /// The style selected.
        /// </summary>
        private static Action<ButtonNode> _styleSelected;

        /// <summary>
        /// The button cancel.
        /// </summary>
        private ButtonNode _buttonCancel;
        /// <summary>
        /// The button confirm.
        /// </summary>
        private ButtonNode _buttonConfirm;
        /// <summary>
        /// The button nodes.
        /// </summary>
        private ButtonNode[] _buttonNodes;
        /// <summary>
        /// The index clicked.
        /// </summary>
        private int _indexClicked = NONE;
        /// <summary>
        /// The index over.
        /// </summary>
        private int _indexOver = NONE;
        /// <summary>
        /// The index selected.
        /// </summary>
        private int _indexSelected = NONE;


        /// <summary>
        /// The selected
        /// </summary>
        private bool _selected;

        private string _confirmText = "Confirmar (CTRL + ENTER)";
        private string _cancelText = "Cancelar";

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the bounds.
        /// </summary>
        /// <value>The bounds.</value>
        public Rectangle Bounds { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ButtonsBar"/> is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if selected; otherwise, <c>false</c>.
        /// </value>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Setting the same value does nothing, so repeated sets neither reset the keyboard
                // selection nor repaint.
                if (_selected != value)
                {
                    _selected = value;

                    // Selection starts on the first visible button, with confirm before cancel; if
                    // none is visible the index keeps its last value.
                    for (var i = 0; i < _buttonNodes.Length; i++)
                    {
                        if (_buttonNodes[i].Visible)
                        {
                            _indexSelected = _selected ? i : NONE;
                            break;
                        }
                    }

                    // Styles must be rebuilt from the base colours first, because the selected
                    // style darkens the current border colour.
                    ApplySelectedStyle(_indexSelected);
                    _owner.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the confirm text.
        /// </summary>
        /// <value>
        /// The confirm text.
        /// </value>
        public string ConfirmText
        {
            get { return _confirmText; }
            set
            {
                _confirmText = value;
                _buttonConfirm.Text = value;
                _owner.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the cancel text.
        /// </summary>
        /// <value>
        /// The cancel text.
        /// </value>
        public string CancelText
        {
            get { return _cancelText; }
            set
            {
                _cancelText = value;
                _buttonCancel.Text = value;
                _owner.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [confirm visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [confirm visible]; otherwise, <c>false</c>.
        /// </value>
        public bool ConfirmVisible
        {
            // Visibility lives on the node, so these properties are usable only after the
            // constructor has built the buttons.
            get { return _buttonConfirm.Visible; }
            set
            {
                _buttonConfirm.Visible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [cancel visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [cancel visible]; otherwise, <c>false</c>.
        /// </value>
        public bool CancelVisible
        {
            get { return _buttonCancel.Visible; }
            set
            {
                _buttonCancel.Visible = value;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when [confirm clicked].
        /// </summary>
        public event EventHandler ConfirmClicked;
        /// <summary>
        /// Occurs when [cancel clicked].
        /// </summary>
        public event EventHandler CancelClicked;

        /// <summary>
        /// Invokes the on cancel click.
        /// </summary>
        private void InvokeOnCancelClick()
        {
            // Checked for null because raising an event with no subscribers would throw a
            // NullReferenceException.
            if(CancelClicked != null)
            {
                CancelClicked(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Invokes the on confirm click.
        /// </summary>
        private void InvokeOnConfirmClick()
        {
            if (ConfirmClicked != null)
            {
                ConfirmClicked(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonsBar"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <exception cref="System.ArgumentNullException">owner</exception>
        public ButtonsBar(Control owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            _owner = owner;
            // Position and size are read from Bounds on every query through the lambdas, so moving
            // Bounds later moves the layer without rebuilding it.
            _layerMain.PositionHandler = new GenericAdapterPosition(() => Bounds.Location) ;
            _layerMain.SizeHandler = new GenericAdapterSize(() => Bounds.Size);
            
            InitializeDrawNodes();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the draw nodes.
        /// </summary>
        private void InitializeDrawNodes()
        {
            // Styles must exist before the nodes are built, since the builders below apply them
            // straight away.
            InitilizeStyles();


            _buttonConfirm = new ButtonNode()
                .Apply(node =>
                {
                    // The text is copied at build time; setting ConfirmText or CancelText later
                    // updates the button text as well.
                    node.Text = _confirmText;
                    node.PositionHandler = new AnchoredPosition(_layerMain)
                        .Anchor(AnchorPoints.Left, 67);
                    node.SizeHandler = new AbsoluteSize(DEFAULT_BUTTON_SIZE);
                })
                .Apply(_styleGreen)
                .AppendTo(_layerMain);

            _buttonCancel = new ButtonNode()
                .Apply(node =>
                {
                    node.Text = _cancelText;
                    // Cancel is anchored to the confirm button rather than the layer, so it moves
                    // whenever confirm moves.
                    node.PositionHandler = new AnchoredPosition(_buttonConfirm)
                        .Anchor(AnchorPoints.Right, 6);
                    node.SizeHandler = new AbsoluteSize(DEFAULT_BUTTON_SIZE);
                })
                .Apply(_styleBlue)
                .AppendTo(_layerMain);

            // Array order sets the index meaning in every handler: 0 is confirm and 1 is cancel,
            // and keyboard moves follow this order.
            _buttonNodes = new[] {_buttonConfirm, _buttonCancel};

            foreach (var buttonNode in _buttonNodes)
            {
                buttonNode.Apply(_styleNotOver);
            }
        }

        /// <summary>
        /// Measures the string.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        /// <returns>The size of text</returns>
        public static SizeF MeasureString(string text, Font font)
        {
            var result = default(SizeF);

            using (var bmp = new Bitmap(1, 1))
            {
                using (var graphics = Graphics.FromImage(bmp))
                {
                    graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

                    // GenericTypographic with an int.MaxValue width measures the text on one line
                    // without the default extra padding.
                    result = graphics.MeasureString(text, font, int.MaxValue, StringFormat.GenericTypographic);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Initilizes the styles.
        /// </summary>
        private static void InitilizeStyles()
        {
            _styleGreen = node =>
            {
                node.TextColor = ColorTranslator.FromHtml("#578253");
                node.BackgroundColor = ColorTranslator.FromHtml("#cdeea7");
                node.BorderColor = ColorTranslator.FromHtml("#b7d495");
            };

            _styleBlue = node =>
            {
                node.TextColor = ColorTranslator.FromHtml("#6f87a2");
                node.BackgroundColor = ColorTranslator.FromHtml("#e0ebf7");
                node.BorderColor = ColorTranslator.FromHtml("#cddbed");
            };
            
            _styleNotOver = node =>
            {
                node.PenWeight = 2;
                // A new Font is built from the current one, so only the style changes; the old
                // Font object is not disposed here.
                node.Font = new Font(node.Font, System.Drawing.FontStyle.Regular);
            };

            _styleOver = node =>
            {
                node.PenWeight = 1;
                node.Font = new Font(node.Font, System.Drawing.FontStyle.Underline); ;
            };

            _styleClicked = node =>
            {
                // Lightens the current colours, so it relies on OnMouseUp reapplying the base
                // green or blue style to undo it.
                node.TextColor = ControlPaint.Light(node.TextColor, 1);
                node.BorderColor = ControlPaint.Light(node.BorderColor, 1);
                node.BackgroundColor = ControlPaint.Light(node.BackgroundColor, 1);
            };
            _styleSelected = node =>
            {
                node.PenWeight = 2;
                // Darkens the current border, so it must follow a base-colour reset or the border
                // gets darker on every call.
                node.BorderColor = ControlPaint.Dark(node.BorderColor, 0.5f);
            };
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Paints the specified graphics.
        /// </summary>
        /// <param name="g">The graphics.</param>
        public void Paint(Graphics g)
        {
            _layerMain.Paint(g);
        }

        /// <summary>
        /// Called when [mouse move].
        /// </summary>
        /// <param name="location">The location.</param>
        public void OnMouseMove(Point location)
        {
            // The callback and repaint run only when the hovered button changes, not on every
            // mouse move.
            ApplyOnButtonLocation(location, ref _indexOver, newIndex =>
            {
                ApplyOverStyle(newIndex);
                _owner.Cursor = newIndex != NONE ? Cursors.Hand : Cursors.Default;
            });
        }

        /// <summary>
        /// Called when [mouse down].
        /// </summary>
        /// <param name="location">The location.</param>
        public void OnMouseDown(Point location)
        {
            // A press outside every visible button stores NONE, so the following mouse up raises
            // no event.
            ApplyOnButtonLocation(location, ref _indexClicked, newIndex =>
            {
                ApplyClickStyle(newIndex);
            });
        }
        
        /// <summary>
        /// Called when [mouse up].
        /// </summary>
        /// <param name="location">The location.</param>
        public void OnMouseUp(Point location)
        {
            // The click fires on release for the button pressed earlier, even if the pointer has
            // since left it.
            if (_indexClicked != NONE)
            {
                // Resetting the base colours undoes the lightened clicked look; this also clears
                // any selected border.
                _buttonConfirm.Apply(_styleGreen);
                _buttonCancel.Apply(_styleBlue);

                // Visibility is checked again because the button may have been hidden between
                // press and release.
                if (_buttonNodes[_indexClicked] == _buttonConfirm && _buttonConfirm.Visible)
                {
                    InvokeOnConfirmClick();
                }
                if (_buttonNodes[_indexClicked] == _buttonCancel && _buttonCancel.Visible)
                {
                    InvokeOnCancelClick();
                }

                _indexClicked = NONE;
            }
        }

        /// <summary>
        /// Called when [key right].
        /// </summary>
        public void OnKeyRight()
        {
            // The arrow keys do nothing while the bar is not selected.
            if(_selected)
            {
                MoveCursor(ref _indexSelected, x => x + 1, ApplySelectedStyle);
            }
        }

        /// <summary>
        /// Called when [key left].
        /// </summary>
        public void OnKeyLeft()
        {
            if (_selected)
            {
                MoveCursor(ref _indexSelected, x => x - 1, ApplySelectedStyle);
            }
        }

        /// <summary>
        /// Called when [key enter].
        /// </summary>
        public void OnKeyEnter()
        {
            // An index of -1 means no button is selected and must be kept out of the array lookup.
            if (_selected && _indexSelected != -1 && _buttonNodes[_indexSelected].Visible)
            {
                if (_buttonNodes[_indexSelected] == _buttonConfirm)
                {
                    InvokeOnConfirmClick();
                }
                else if (_buttonNodes[_indexSelected] == _buttonCancel)
                {
                    InvokeOnCancelClick();
                }
            }
        }

        /// <summary>
        /// Moves the cursor.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="func">The func.</param>
        /// <param name="actionOnChange">The action on change.</param>
        private void MoveCursor(ref int value, Func<int, int> func, Action<int> actionOnChange = null)
        {
            var old = value;
            var newValue = func(old);

            // Clamps to 0..Length-1, so Right on the last button and Left on the first leave the
            // selection where it is.
            LimitIndex(ref newValue, 0, _buttonNodes.Length, -1);

            // A move onto a hidden button is ignored and the selection stays put; no search goes
            // past it.
            if(_buttonNodes[newValue].Visible == false)
            {
                return;
            }

            value = newValue;

            // The style callback and repaint run only when the index really changes.
            if (old != newValue)
            {
                if (actionOnChange != null)
                {
                    actionOnChange(newValue);
                }

                _owner.Invalidate();
            }
        }

        /// <summary>
        /// Limits the index.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        /// <param name="default">The default.</param>
        private void LimitIndex(ref int value, int min, int max, int @default)
        {
            // An empty range has no valid index, so the default is returned instead of max - 1,
            // which would be -1.
            if (max == 0)
            {
                value = @default;
                return;
            }

            if (value < min)
            {
                value = min;
            }

            if (value >= max)
            {
                value = max - 1;
            }
        }

        /// <summary>
        /// Gets the on button location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="lastValue">The last value.</param>
        /// <param name="action">The action.</param>
        private void ApplyOnButtonLocation(Point location, ref int lastValue, Action<int> action)
        {
            int index;
            // A hidden button under the pointer is skipped; with no match the result is NONE.
            var rawIndex = _buttonNodes.IndexOfOrDefault(x => x.GetRectangle().IsPointOver(location) && x.Visible);
            index = rawIndex ?? NONE;

            if (index != lastValue)
            {
                // lastValue is a ref to the caller's field, so the new index is stored before the
                // callback reads the state.
                lastValue = index;
                action(index);
                _owner.Invalidate();
            }
        }

        /// <summary>
        /// Applies the click style.
        /// </summary>
        /// <param name="clickedIndex">Index of the clicked.</param>
        private void ApplyClickStyle(int clickedIndex)
        {
            // Runs only on a change, so a press with no button under it leaves the styles alone.
            if (clickedIndex != NONE)
            {
                _buttonNodes[clickedIndex].Apply(_styleClicked);
            }
        }

        /// <summary>
        /// Applies the over style.
        /// </summary>
        /// <param name="overIndex">Index of the over.</param>
        private void ApplyOverStyle(int overIndex)
        {
            for (var i = 0; i < _buttonNodes.Length; i++)
            {
                // Every button is restyled, so the one the pointer left goes back to the not-over
                // look.
                _buttonNodes[i].Apply(overIndex == i ? _styleOver : _styleNotOver);
            }
        }

        /// <summary>
        /// Applies the selected style.
        /// </summary>
        /// <param name="selectionIndex">Index of the selection.</param>
        private void ApplySelectedStyle(int selectionIndex)
        {
            _buttonConfirm.Apply(_styleGreen);
            _buttonCancel.Apply(_styleBlue);

            // Reapplying base colours first keeps the selected darkening from adding up across key
            // presses.
            if(selectionIndex != NONE && _selected)
            {
                _buttonNodes[selectionIndex].Apply(_styleSelected);
            }
        }

        #endregion
        
    }
}
