/*
 * Shows a borderless, top-most tool window under an owner control with a filtered list of
 * HyperTextItem entries for autocompletion. The list is filled only as needed. Painting and
 * selection call GetFilterInfo, which raises CollectionFillRequired to fetch more items starting
 * at the current cache size, converts them with their regex matches and appends them to a shared
 * cache. The total count comes from LengthRequired and stays cached until the filter text changes.
 * OffsetIndex, the first visible item, is kept in step with the scroll bar, while SelectedIndex
 * and OverItemIndex drive highlighting. Keys arrive through WndProc or the scroll bar's events and
 * end in MoveItemSelection; Enter or a click calls the owner's PopUp and moves focus on.
 */
#region " Imports "
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.ComponentModel;
#endregion

namespace TalnoZa {
	/// <summary>
	/// Controle para autocompletar do HyperTextBox
	/// </summary>
	public class HyperTextBoxItems : Form {
		#region " Atributos/Constantes "
		private IContainer components;
		private ToolTip tipToolTips;
		/// <summary>
		/// Scroll bar whose Value mirrors OffsetIndex; it takes focus on OnGotFocus and forwards
		/// navigation keys through its own events.
		/// </summary>
		private InternalVScrollBar vScroll;
		//Mantém a referência armazenada para quando o parent estiver disposed
		private bool _mblnIsLeftButtonDown;
		/// <summary>
		/// Item index drawn in the first visible row.
		/// </summary>
		private int _mintOffsetIndex;
		private Control _mobjHyperTextBoxOwner;
		/// <summary>
		/// Total item count reported by LengthRequired for the current filter; NOT_VALID_COUNT
		/// means it has not been fetched yet.
		/// </summary>
		private int _mintItemsCount = -1;
		private int _mintOverItemIndex = -1;
		private int _mintSelectedIndex = -1;
		/// <summary>
		/// Items fetched so far for the current filter, in the order the fill events returned them;
		/// list position is the item index used everywhere else.
		/// </summary>
		private readonly List<FilterInfo> _mobjFilterInfoList = new List<FilterInfo>();
		private string _mstrFilterText;

		//Valida se o número de itens não foi definido
		private const int NOT_VALID_COUNT = -1;
		/// <summary>
		/// Same value as NOT_VALID_COUNT, but used for item indexes rather than counts.
		/// </summary>
		private const int NO_ITEM = -1;
		// altura total do controle
		private const int POPDOWN_VERTICAL_SIZE = 324;
		// altura dos itens da lista
		private const int VERTICAL_ITEM_SIZE = 20;
		#endregion

		#region " Inicialização "
		public HyperTextBoxItems() {
            if (!DesignMode && !Security.Registration.Instance.IsValid)
            {
                // Outside the designer, construction fails with InvalidProgramException when
                // Security.Registration.Instance.IsValid is false.
                throw new InvalidProgramException();
            }


			// Esta chamada é requerida pelo designer.
			InitializeComponent();
			// Selectable lets the popup take focus. The other styles route all drawing through
			// OnPaint with double buffering, and ResizeRedraw repaints after CreateRectangles
			// changes Height.
			SetStyle(ControlStyles.Selectable, true);
			// Permitindo a criação de controles baseados em Owner Drawn foi adicionado esse eventos e a flag que permi.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			// Adicione qualquer inicialização após a chamada a InitForm
		}

		#region " Properties "

		public Control OwnerHyperTextBox {
			get { return _mobjHyperTextBoxOwner; }
			set
			{
				_mobjHyperTextBoxOwner = value;
				// Hooks the owner's Disposed event so the popup is disposed along with it; value
				// must not be null.
				_mobjHyperTextBoxOwner.Disposed += mobjHyperTextBoxOwner_Disposed;
			}
		}

		public HyperTextItem SelectedItem {
			get {
				// Resolves through GetFilterInfo, so reading this can raise
				// CollectionFillRequired; it returns null when nothing is selected or the fill
				// yields nothing.
				if (_mintSelectedIndex != NO_ITEM) { 
					FilterInfo filterInfo = GetFilterInfo(_mintSelectedIndex, _mstrFilterText);

					if (filterInfo != null) {
						return (filterInfo.Item);
					}
				}
				return (null);
			}
		}

		public int SelectedIndex {
			get { return _mintSelectedIndex; }
			set {
				if (_mintSelectedIndex != value) {
					Trace.WriteLine("SelectedIndex => " + value);
					_mintSelectedIndex = value;
					// Values at or above the cached item count throw InvalidOperationException;
					// NO_ITEM clears the selection.
					if (value >= _mintItemsCount) {
						throw new System.InvalidOperationException("SelectedIndex saiu dos limites");
					}
					Invalidate();
					// Focus goes back to the owner after every change so typing continues there.
					_mobjHyperTextBoxOwner.Focus();
					if (SelectedIndexChanged != null) {
						SelectedIndexChanged(this, new System.EventArgs());
					}
				}
			}
		}

		private int OverItemIndex {
			get { return _mintOverItemIndex; }
			set {
				// Hovered item index; the popup repaints only when it actually changes.
				if (_mintOverItemIndex != value) {					
					_mintOverItemIndex = value;
					Invalidate();
				}
			}
		}

		public override bool Focused {
			get {
				//IA6.5.8.3 - Navegando nos itens do hypertext utilizando o teclado o controle panel pai não respondia ao recebimento do foco e desaparecia da tela. Assim, preciso sobrescrever a propriedade Focused para que ela responda corretamente a partir do momento que um item seja selecionado.
				return base.Focused || vScroll.Focused;
			}
		}

		private int OffsetIndex {
			get { return _mintOffsetIndex; }
			set {
				if (_mintOffsetIndex != value) {
					try {
						_mintOffsetIndex = value;
						//O changed n deve ocorrer quando for atualizar as settings
						vScroll.ValueChanged -= new EventHandler(vScroll_ValueChanged);
						// The stored offset is kept even when it falls outside the scroll bar's
						// range; only the bar's Value is left alone.
						if (_mintOffsetIndex >= vScroll.Minimum && _mintOffsetIndex <= vScroll.Maximum) {
							vScroll.Value = _mintOffsetIndex;
						}
					} finally {
						vScroll.ValueChanged += new EventHandler(vScroll_ValueChanged);
						this.Invalidate();
					}
				}
			}
		}

		protected override CreateParams CreateParams {
			get {
				CreateParams cp = base.CreateParams;
				// WS_EX_TOOLWINDOW keeps the popup window out of the taskbar and the Alt+Tab list.
				cp.ExStyle = cp.ExStyle | (int)Win32.WindowExStyles.WS_EX_TOOLWINDOW;
				return (cp);
			}
		}
		#endregion

		void mobjHyperTextBoxOwner_Disposed(object sender, EventArgs e) {
			Dispose();
		}

		/// <summary>
		/// Retorna a contagem de itens
		/// </summary>
		public int ItemsCount {
			get { return _mintItemsCount; }
		}

		/// <summary>
		/// Retorna a contagem de itens que já foram adicionados na lista
		/// </summary>
		public int ItemsFilledCount {
			get { return _mobjFilterInfoList.Count; }
		}
		#endregion

		#region " Delegates e Events "
		/// <summary>
		/// Evento disparado quando a propriedade SelectedIndex muda
		/// </summary>
		public event EventHandler SelectedIndexChanged;

		/// <summary>
		/// Evento disparado quando o comprimento da string é requerido para ser obtido
		/// </summary>
		public event HyperTextBox.LengthRequiredHandler LengthRequired;
		#endregion

		#region " Métodos "
		/// <summary>
		/// Retorna a contagem de itens baseado na string passada como parâmetro
		/// </summary>
		/// <param name="strFilterText">String para filtrar os itens</param>
		public int GetItemsCount(string strFilterText) {
			// The handler writes the count into ReturnLength; the first argument tells it whether
			// a non-empty filter is present. Without a handler the count is 0.
			if (LengthRequired != null) {
				HyperTextBox.LengthRequiredArgs e = new HyperTextBox.LengthRequiredArgs(!string.IsNullOrEmpty(strFilterText), strFilterText);
				LengthRequired(this, e);
				return (e.ReturnLength);
			} else {
				return (0);
			}
		}

		/// <summary>
		/// Without filter text, every item is kept with null matches, so nothing is highlighted.
		/// Otherwise a case-insensitive regex from CaldazoUtils.BuildPatternOr, built on the filter
		/// passed through CaldazoUtils.RemoveAccents, runs against each item's text passed through
		/// the same call. Only items with at least one match are kept, together with their Match
		/// array for DrawFilterLayer.
		/// </summary>
		private List<FilterInfo> ConvertToFilterInfo(List<HyperTextItem> itemsList, string filterText) {
			List<FilterInfo> filterInfoList = new List<FilterInfo>();

			if (!CaldazoUtils.HasText(filterText)) {
				foreach (HyperTextItem item in itemsList) {
					filterInfoList.Add(new FilterInfo(item.Text, null, item));
				}
			} else {
				Regex regexFilter = new Regex(CaldazoUtils.BuildPatternOr(CaldazoUtils.RemoveAccents(filterText)), RegexOptions.IgnoreCase);

				foreach (HyperTextItem item in itemsList) {
					MatchCollection matches = regexFilter.Matches(CaldazoUtils.RemoveAccents(item.Text));
					if (matches.Count > 0) {
						Match[] ex = new Match[matches.Count];
						matches.CopyTo(ex, 0);
						FilterInfo newFilterInfo = new FilterInfo(item.Text, ex, item);
						
						//Aparentemente é necessário é aceitavel que seja possível ocorrer
						//filtros repetidos dependendo da parametrização dos 
						//itens, mas neste caso pode ocorrer insercao de dump
						//item adicionais, com a mesma chave
						bool exists = false;
						// Duplicates are items with equal Text and the same Tag reference (object
						// ==), checked only within this batch and not against the cache.
						foreach (FilterInfo fInfo in filterInfoList) {
							if (fInfo.Item.Text == newFilterInfo.Item.Text &&
							fInfo.Item.Tag == newFilterInfo.Item.Tag) {
								exists = true;
							}
						}
						if (!exists) {
							filterInfoList.Add(newFilterInfo);
						}
					}
				}
			}
			return (filterInfoList);
		}

		/// <summary>
		/// Pairs an item with its display text and the regex matches used for highlighting;
		/// equality and hashing use Text only, unlike the duplicate check above, which also
		/// compares Tag.
		/// </summary>
		public class FilterInfo {
			private readonly string _mstrText = string.Empty;
			private readonly Match[] _mobjRegexMatches;
			private readonly HyperTextItem _mobjItem;

			public FilterInfo(string text, Match[] regexMatches, HyperTextItem item) {
				if (text == null) {
					throw new ArgumentNullException("text");
				}
				if (item == null) {
					throw new ArgumentNullException("item");
				}
				_mstrText = text;
				_mobjRegexMatches = regexMatches;
				_mobjItem = item;
			}

			public string Text {
				get { return _mstrText; }
			}

			public Match[] RegexMatches {
				get { return _mobjRegexMatches; }
			}

			public HyperTextItem Item {
				get { return _mobjItem; }
			}

			public override bool Equals(object obj) {
				// Null or any other type is not equal. Only Text is compared.
				if (!(obj is FilterInfo)) {
					return false;
				}
				return ((obj as FilterInfo)._mstrText == _mstrText);
			}

			public override int GetHashCode() {
				return _mstrText.GetHashCode();
			}
		}

		/// <summary>
		/// Retorna um objeto FilterType baseado no index e na string passada como parâmetro
		/// </summary>
		/// <param name="index">Index do item</param>
		/// <param name="strFilterText">String para filtrar os itens</param>
		public FilterInfo GetFilterInfo(int index, string strFilterText) {
			// A different filter text first resets the cache through UpdateFilterText. While index
			// is beyond the cache, each fill request starts at the cache size and its batch is
			// appended. For example, with 10 cached items, index 12 and a batch of 5, the cache
			// grows to 15 and entry 12 is returned. An empty batch returns null.
			try {
				UpdateFilterText(strFilterText);
				while (index >= _mobjFilterInfoList.Count) {
					if (CollectionFillRequired != null) {
					    bool hasFilter = false;
						if (!string.IsNullOrEmpty(strFilterText)) {
							hasFilter = true;
						}
						HyperTextBox.CollectionFillRequireArgs e = new HyperTextBox.CollectionFillRequireArgs(_mobjFilterInfoList.Count, hasFilter, strFilterText);
						OnCollectionFillRequired(e);
						List<FilterInfo> filterInfoList = ConvertToFilterInfo(e.ItemsList, strFilterText);
						_mobjFilterInfoList.AddRange(filterInfoList);
						if (filterInfoList.Count == 0) {
							return (null);
						} else if (filterInfoList.Count > 1) {
							foreach (FilterInfo u in filterInfoList) {
								if (u.Text == strFilterText) {
									return (u);
								}
							}
						}
					}
				}
				return (_mobjFilterInfoList[index]);
			} finally {
				// Runs on every exit so a count invalidated by UpdateFilterText is fetched again.
				UpdateItemsCount();
			}
		}
		/// <summary>
		/// Evento disparado quando a quantia total de itens necessitar ser atualizada
		/// </summary>
		public event HyperTextBox.CollectionFillRequiredHandler CollectionFillRequired;

		/// <summary>
		/// Invokes without a null check; GetFilterInfo checks for subscribers before calling.
		/// </summary>
		protected virtual void OnCollectionFillRequired(HyperTextBox.CollectionFillRequireArgs e) {
			CollectionFillRequired(this, e);
		}

		//Retorna o retângulo onde o controle será exibido
		private Rectangle GetBoundsByControl(Control control) {
			Rectangle rectControlScreen;
			Rectangle boundsControl;

			try {
				rectControlScreen = control.RectangleToScreen(new Rectangle(0, 0, control.Width, control.Height));

				boundsControl = new Rectangle();
				boundsControl.X = rectControlScreen.X;
				boundsControl.Y = rectControlScreen.Bottom;
				boundsControl.Width = rectControlScreen.Width;
				boundsControl.Height = POPDOWN_VERTICAL_SIZE;

				return (boundsControl);
			} catch {
				return (new Rectangle());
			}
		}

		//Retorna a área dos itens na lista
		private Rectangle[] CreateRectangles() {
			// Lays out 20-pixel rows starting at y=2 with 2-pixel margins, narrowed by the scroll
			// bar when it is visible. Layout stops at the item count or before a row's bottom
			// passes 324, so at most 16 rows fit (last bottom 322). As a side effect it resizes
			// the form: 3 items give bottoms 22, 42, 62 and a Height of 64; no items give a Height
			// of 2.
			List<Rectangle> lstRectangles = new List<Rectangle>();
			int intNext = 2;
			int finalHeight = 0;

			for (int i = 0; i < _mintItemsCount; i++) {
				Rectangle rect = new Rectangle();

				rect.X = 2;
				rect.Y = intNext;
				rect.Width = this.Width - rect.X - 2;
				if(vScroll.Visible) {
					rect.Width -= vScroll.Width;
				}
				rect.Height = VERTICAL_ITEM_SIZE;

				if (rect.Bottom > POPDOWN_VERTICAL_SIZE) {
					break;
				} else {
					finalHeight = rect.Bottom;
				}

				lstRectangles.Add(rect);
				intNext += VERTICAL_ITEM_SIZE;
			}

			finalHeight += 2;
			if (Height != finalHeight) {
				Height = finalHeight;
			}

			return (lstRectangles.ToArray());
		}
		/// <summary>
		/// Retorna o formato da string default
		/// </summary>
		protected virtual StringFormat CreateDefaultStringFormat() {
			// One line, vertically centred, with an ellipsis when too wide. The same format is
			// used for measuring highlights and for drawing text so the two line up.
			return (new StringFormat {LineAlignment = StringAlignment.Center,
					FormatFlags =
						StringFormatFlags.MeasureTrailingSpaces |
						StringFormatFlags.NoWrap,
					Trimming = StringTrimming.EllipsisCharacter});			
		}
		//Valida se o index está na área
		private bool IsItemIndexInBounds(int index) {
			// index here is a row position, not an item index.
			Rectangle[] lstRectangles = CreateRectangles();

			if (index >= lstRectangles.Length) {
				return (false);
			}
			return (CaldazoUtils.HitTest(lstRectangles[index], new Rectangle(0, 0, Width, Height)));
		}

		private void DecreaseOffsetIndex() {
			this.OffsetIndex--;
		}

		private void IncreaseOffsetIndex() {
			this.OffsetIndex++;
		}

		//Converte o item para o respectivo index na área
		private int GetRectIndex(int itemIndex, int offset) {
			// Row number of an item relative to the first visible item.
			return (itemIndex - offset);
		}

		public void UpdateFilterText(string filterText) {
			UpdateFilterText(filterText, false);
		}

		public void UpdateFilterText(string filterText, bool forceUpdate) {
			// The non-short-circuit | still resets when forceUpdate is true and the text is
			// unchanged.
			if ((_mstrFilterText != filterText) | forceUpdate) {
				_mstrFilterText = filterText;
				OffsetIndex = 0;
				_mobjFilterInfoList.Clear();
				// The count is fetched again before SelectedIndex is cleared, so its bound check
				// uses the new count.
				_mintItemsCount = NOT_VALID_COUNT;
				UpdateItemsCount();
				Invalidate();
				SelectedIndex = NO_ITEM;
			}
		}

		private void UpdateItemsCount() {
			if (_mintItemsCount == NOT_VALID_COUNT) {
				_mintItemsCount = GetItemsCount(_mstrFilterText);
				// The scroll range runs from 0 to count-1, or 0 when the list is empty.
				vScroll.Maximum = ((_mintItemsCount) > 0) ? (_mintItemsCount - 1) : 0;
			}
		}
		/// <summary>
		/// Atualiza o posicionamente do controle
		/// </summary>
		public void MoveToControlPosition(Control control) {
			this.Bounds = GetBoundsByControl(control);
		}

		/// <summary>
		/// Mostra o controle
		/// </summary>
		public void RollDown(Control control) {
			// Show runs before positioning and repainting.
			Show();
			MoveToControlPosition(control);
			Invalidate();			
		}

		/// <summary>
		/// Esconde o controle
		/// </summary>
		public void RollUp(Control control) {
			// control is not used.
			Hide();
		}

		/// <summary>
		/// Limpa os itens que foram adicionados
		/// </summary>
		public void ClearItems() {
			// Clears only the cache; the count and filter stay, so the next GetFilterInfo fills
			// again from index 0.
			_mobjFilterInfoList.Clear();
		}

		/// <summary>
		/// Próximo item
		/// </summary>
		public void MoveDown(bool paging) {
			MoveItemSelection(MoveDirections.Down, paging);
		}

		/// <summary>
		/// Item anterior
		/// </summary>
		public void MoveUp(bool paging) {
			MoveItemSelection(MoveDirections.Up, paging);
		}

		private enum MoveDirections {
			Up,
			Down
		}

		/// <summary>
		/// Steps by 1, or by LargeChange (rows per page, set in OnPaint) when paging. Moving up
		/// past 0 clears the selection, and moving down clamps at the last item. The offset then
		/// scrolls so the selection stays visible: with 16 rows, offset 0 and selection 15, Down
		/// selects 16, whose row 16 is at least 16, so the offset becomes 16-16+1 = 1.
		/// </summary>
		private void MoveItemSelection(MoveDirections direction, bool paging) {
			int intNextItemIndex = this.SelectedIndex;
			int maxItemsCount = CreateRectangles().Length;
			int increment = 1;
			if (paging) {
				increment = vScroll.LargeChange;
			}

			switch (direction) {
				case MoveDirections.Up:
					intNextItemIndex -= increment;
					if (intNextItemIndex < 0) {
						// With a count of 0 or NOT_VALID_COUNT, moving up past the top leaves the
						// selection unchanged.
						if(_mintItemsCount > 0)
							this.SelectedIndex = NO_ITEM;
					} else
						this.SelectedIndex = intNextItemIndex;
					break;
				case MoveDirections.Down:
					intNextItemIndex += increment;
					// Down does nothing until the count has been fetched.
					if (_mintItemsCount != NOT_VALID_COUNT) {
						if (intNextItemIndex >= _mintItemsCount)
							this.SelectedIndex = _mintItemsCount - 1;
						else
							this.SelectedIndex = intNextItemIndex;
					}
					break;
			}			

			// Scrolling up brings the selected item to the first row; a cleared selection leaves
			// the offset unchanged.
			if (this.SelectedIndex < this.OffsetIndex) {
				if (this.SelectedIndex != NO_ITEM)
					this.OffsetIndex = this.SelectedIndex;
				return;
			}
			
			if (GetRectIndex(this.SelectedIndex, this.OffsetIndex) >= maxItemsCount) {
				this.OffsetIndex = (this.SelectedIndex - maxItemsCount) + 1;
				return;
			}
		}

		private void DrawSelectionLayer(Graphics g, Rectangle rect, int index) {
			// The selected row gets a steel-blue fill; the hovered row gets light blue, or steel
			// blue while the left button is held. Both get a focus rectangle.
			if (_mintSelectedIndex == index) {
				g.FillRectangle(new SolidBrush(Color.SteelBlue), rect);
				ControlPaint.DrawFocusRectangle(g, rect);
			} else if (_mintOverItemIndex == index) {
				g.FillRectangle((_mblnIsLeftButtonDown ? new SolidBrush(Color.SteelBlue) : new SolidBrush(Color.LightBlue)), rect);
				ControlPaint.DrawFocusRectangle(g, rect);
			}
		}

		private void DrawFilterLayer(Graphics g, Rectangle rect, int index) {
			// Each match's character range is measured in the row's text with the shared
			// StringFormat, and a box is painted behind those characters.
			FilterInfo filterInfo = GetFilterInfo(index, _mstrFilterText);

			if (filterInfo != null) {
				Match[] regexMatches = filterInfo.RegexMatches;
				if (regexMatches != null) {
					string text = filterInfo.Text;

					RectangleF rectF = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
					StringFormat stringFormat = CreateDefaultStringFormat();

					foreach (Match match in regexMatches) {
						CharacterRange[] characterRanges = new CharacterRange[] {
							new CharacterRange(match.Index, match.Length)
						};
						stringFormat.SetMeasurableCharacterRanges(characterRanges);

						foreach (Region region in g.MeasureCharacterRanges(text, this.Font, rectF, stringFormat)) {
							RectangleF bounds = region.GetBounds(g);
							g.FillRectangle(new SolidBrush(Color.LightSteelBlue), new Rectangle((int)bounds.Left, (int)bounds.Top, (int)bounds.Width, (int)bounds.Height));
							g.DrawRectangle(new Pen(Color.SteelBlue), new Rectangle((int)bounds.Left, (int)bounds.Top, (int)bounds.Width, (int)bounds.Height));
						}
					}
				}
			}
		}

		private void DrawTextLayer(Graphics g, Rectangle rect, int index) {
			FilterInfo filterInfo = GetFilterInfo(index, _mstrFilterText);

			if (filterInfo != null) {
				RectangleF rectF = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
				StringFormat stringFormat = CreateDefaultStringFormat();

				g.DrawString(filterInfo.Text, Font, new SolidBrush(Color.Black), rectF, stringFormat);				
			}
		}

		/// <summary>
		/// Order matters: match boxes first, then the selection fill, which covers them on the
		/// selected row, then the text on top.
		/// </summary>
		private void DrawItem(Graphics g, Rectangle rect, int index) {
			if(index < 0)
				this.ToString();

			//Desenha a camada da busca
			DrawFilterLayer(g, rect, index);
			//Desenha a camada do mouse e selecão
			DrawSelectionLayer(g, rect, index);
			//Desenha a camada do texto
			DrawTextLayer(g, rect, index);
		}

		private void DrawBorders(Graphics g, Rectangle rect) {
			g.DrawRectangle(new Pen(Color.Silver), rect);
		}

		/// <summary>
		/// Walks the visible rows counting up from OffsetIndex. A point in the third row with
		/// offset 5 gives 7; rows past the count, or an unknown count, give NO_ITEM.
		/// </summary>
		private int GetIndexOverPoint(Point point) {
			Rectangle[] rects = CreateRectangles();
			int offsetIndex = this.OffsetIndex;

			if (this._mintItemsCount != NOT_VALID_COUNT) {
				foreach (Rectangle rect in rects) {
					if (rect.Contains(point)) {
						return (offsetIndex);
					} else {
						offsetIndex++;
						if (offsetIndex >= _mintItemsCount) {
							break;
						}
					}
				}
			}
			return (NO_ITEM);
		}

		#region " Overrides "
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			OverItemIndex = GetIndexOverPoint(this.PointToClient(Cursor.Position));
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				// The button state only changes the hover colour in DrawSelectionLayer.
				_mblnIsLeftButtonDown = true;
				Invalidate();
			}			
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				_mblnIsLeftButtonDown = false;
				Invalidate();
			}
			base.OnMouseUp(e);
		}
		
		protected override void OnMouseClick(MouseEventArgs e) {
			// A click selects the hovered item and, if there is one, acts like Enter.
			SelectedIndex = OverItemIndex;
			if (SelectedIndex != NO_ITEM) {
				vScroll_KeyEnterPressed(this, System.EventArgs.Empty);
			}
			base.OnMouseClick(e);
		}

		protected override void OnMouseLeave(System.EventArgs e) {
			OverItemIndex = NO_ITEM;
			_mblnIsLeftButtonDown = false;
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e) {
			ProcessMouseWheel(e);
			base.OnMouseWheel(e);
		}
		
		/// <summary>
		/// Moves one item per event whatever the Delta size, then clamps the offset to the range 0
		/// to count-rows. For example, 30 items and 16 rows allow offsets up to 14; when the count
		/// is below the row count the upper bound is negative and 0 wins.
		/// </summary>
		public void ProcessMouseWheel(MouseEventArgs e) {
			if (_mintItemsCount == NOT_VALID_COUNT) {
				return;
			}

			int maxItemsCount = CreateRectangles().Length;
			int index = this.OffsetIndex;

			if (e.Delta > 0) {
				index--;
			} else if (e.Delta < 0) {
				index++;
			}

			if (index >= (_mintItemsCount - maxItemsCount)) {
				index = _mintItemsCount - maxItemsCount;				
			}

			if (index < 0) {
				index = 0;
			}
			this.OffsetIndex = index;
		}

		protected override void OnGotFocus(System.EventArgs e) {			
			base.OnGotFocus(e);
			// The scroll bar holds focus so its key events drive navigation.
			vScroll.Focus();
		}
		protected override void OnPaint(PaintEventArgs e) {
            if (!DesignMode && !Security.Registration.Instance.IsValid)
            {
                // Painting fails the same way as construction when registration is not valid
                // outside the designer.
                throw new InvalidProgramException();
            }

			base.OnPaint(e);

			Rectangle tmpRect;

            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
			//http://www.codeproject.com/KB/GDI-plus/CsTranspTutorial2.aspx
            e.Graphics.TextContrast = 12;

			//Pega os items por página para setar o LargeChange e verifica se muda a visibilidade do scroll
			Rectangle[] rectangles = CreateRectangles();
			// Rows per page become the paging step used by MoveItemSelection.
			vScroll.LargeChange = rectangles.Length;
			// Showing or hiding the bar changes row width, so the rows are laid out again.
			bool showVScroll = (_mintItemsCount != NOT_VALID_COUNT) && (_mintItemsCount > rectangles.Length);
			if(vScroll.Visible != showVScroll) {
				vScroll.Visible = showVScroll;
				rectangles = CreateRectangles();
			}
			
			int offsetIndex = _mintOffsetIndex;

			// Each row draws item offset+i. Rows past the count are skipped, while the finally
			// block still advances the index. With an unknown count every row is drawn, which
			// triggers fetching.
			foreach (Rectangle rect in rectangles) {
				try {
					if (_mintItemsCount != NOT_VALID_COUNT) {
						if (offsetIndex < 0 || offsetIndex >= _mintItemsCount) {
							continue;
						}
					}
					DrawItem(e.Graphics, rect, offsetIndex);
				} finally {
					offsetIndex = offsetIndex + 1;
				}
			}

			rectangles = CreateRectangles();
			DrawBorders(e.Graphics, new Rectangle(0, 0, Width - 1, Height - 1));
		}
		
		/// <summary>
		/// Handles arrow, page and Enter key-downs before default processing; other messages go to
		/// the base handler.
		/// </summary>
		protected override void WndProc(ref Message m) {
			switch (((Win32.WindowMessages)m.Msg)) {
				case Win32.WindowMessages.WM_KEYDOWN:
					switch ((Keys)m.WParam) {
						case Keys.Up:
							vScroll_KeyUpPressed(this, EventArgs.Empty);
							return;
						case Keys.Down:
							vScroll_KeyDownPressed(this, EventArgs.Empty);
							return;
						case Keys.PageUp:
							vScroll_KeyPageUpPressed(this, EventArgs.Empty);
							return;
						case Keys.PageDown:
							vScroll_KeyPageDownPressed(this, EventArgs.Empty);
							return;
						case Keys.Enter:							
							vScroll_KeyEnterPressed(this, EventArgs.Empty);
							return;
					}
					break;
			}
			base.WndProc(ref m);
		}
		#endregion

		#region " Events "
		private void vScroll_KeyUpPressed(object sender, EventArgs e) {
			MoveUp(false);
		}

		private void vScroll_KeyDownPressed(object sender, EventArgs e) {
			MoveDown(false);
		}

		private void vScroll_KeyPageUpPressed(object sender, EventArgs e) {
			MoveUp(true);
		}

		private void vScroll_KeyPageDownPressed(object sender, EventArgs e) {
			MoveDown(true);
		}

		/// <summary>
		/// The owner must be a HyperTextBox with a parent. After PopUp, focus moves forward to the
		/// next tab-stop control, wrapping around.
		/// </summary>
		private void vScroll_KeyEnterPressed(object sender, EventArgs e) {
			((HyperTextBox)_mobjHyperTextBoxOwner).PopUp();
			_mobjHyperTextBoxOwner.Parent.SelectNextControl(_mobjHyperTextBoxOwner, true, true, true, true);
		}
		#endregion

		#endregion

		#region " Dispose traditional code "
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			// Base disposal runs after the container of components.
			base.Dispose(disposing);
		}
		#endregion

		#region " Designer generated code "

		/// <summary>
		/// This method is required by the Windows.Forms Designer.
		/// It can be modified using the Windows.Forms Designer. 
		///Do not modify it using the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.tipToolTips = new System.Windows.Forms.ToolTip(this.components);
			this.vScroll = new InternalVScrollBar();
			this.SuspendLayout();
			
			//Inicialização do vScroll
			this.vScroll.Dock = System.Windows.Forms.DockStyle.Right;						
            this.vScroll.Location = new System.Drawing.Point(286, 1);
			this.vScroll.Name = "vScroll";
            this.vScroll.Size = new System.Drawing.Size(17, 222);
			this.vScroll.TabIndex = 1;
			this.vScroll.KeyUpPressed += new System.EventHandler(this.vScroll_KeyUpPressed);
			this.vScroll.KeyDownPressed += new System.EventHandler(this.vScroll_KeyDownPressed);
			this.vScroll.KeyPageUpPressed += new System.EventHandler(this.vScroll_KeyPageUpPressed);
			this.vScroll.KeyPageDownPressed += new System.EventHandler(this.vScroll_KeyPageDownPressed);
			this.vScroll.KeyEnterPressed += new System.EventHandler(this.vScroll_KeyEnterPressed);
			this.vScroll.ValueChanged += new System.EventHandler(this.vScroll_ValueChanged);
			
			//Inicialização do form
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(304, 224);
			this.Controls.Add(this.vScroll);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.Name = "HyperTextBoxItems";
			this.Padding = new System.Windows.Forms.Padding(1);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "HyperTextBoxItems";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		#region " Enum "
		private void vScroll_ValueChanged(object sender, EventArgs e) {
			// Dragging the bar sets OffsetIndex; the setter unhooks this handler while it updates
			// the bar, so there is no loop.
			OffsetIndex = vScroll.Value;
		}
		#endregion
	}
}
