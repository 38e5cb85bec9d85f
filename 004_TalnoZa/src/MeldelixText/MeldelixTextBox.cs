/*
 * Provides a WinForms masked text box with auto-complete: typing searches a list of items, the
 * matches appear in a popup, and the keyboard or mouse wheel moves through them. The constructor
 * builds nested adapter classes (model, text view, popup view, states view) and hands them to a
 * MeldelixTextBoxController, which drives searching, selection and the popup. The adapters reach
 * back into the box's private fields. InternalModel holds the items and a page of at most ten
 * results. It fills the page either from Items (Simple) or from the
 * OnLengthRequired/OnCollectionFillRequired hooks (Complex). During validation the text is matched
 * against the items, and an unmatched text in drop-down mode is either cleared or, when Blocked,
 * keeps the focus in the box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TalnoZa.MeldelixText.Exceptions;
using TalnoZa.MeldelixText.Handlers;
using TalnoZa.MeldelixText.Model;
using TalnoZa.MeldelixText.Model.Interfaces.Models;
using TalnoZa.MeldelixText.Model.Interfaces.Views;
using TalnoZa.MeldelixText.NotificationStates;
using TalnoZa.Shared.Popup;
using Timer = System.Windows.Forms.Timer;

namespace TalnoZa.MeldelixText
{
  public class MeldelixTextBox : MaskedTextBox
  {
    private const int DEFAULT_POPUP_TIMEOUT = 1000;
    private const int SELECTION_TIMER_INTERVAL_MS = 30;
    /// <summary>
    /// The controller is the only path through which keys, mouse and text changes reach the model
    /// and the popup.
    /// </summary>
    private readonly MeldelixTextBoxController _controller;
    private readonly InternalModel _internalModel;
    private readonly InternalTextBoxView _internalTextBoxView;
    private readonly ItemsResultsControl _itemsResultsControl = new ItemsResultsControl();
    private readonly PopupContainer _popup;
    private readonly Timer _timer = new Timer();
    /// <summary>
    /// Holds the form's AcceptButton while the box has focus, so Return is not taken by the form.
    /// OnLeave puts it back.
    /// </summary>
    private IButtonControl _acceptButtonBackup;
    /// <summary>
    /// When true, a text that is not in the list cancels validation and keeps the focus in the box.
    /// </summary>
    private bool _blocked;
    private bool _dontProcessValidating;
    private bool _dontValidate;
    /// <summary>
    /// Set by InternalTextBoxView.SetText so that text written by code does not start a new search.
    /// </summary>
    private bool _inhibitSearchOnTextChange;
    private bool _isDropDown;
    /// <summary>
    /// Checked against TextLength for each printable character in WM_CHAR, separately from
    /// MaxLength. The default leaves this check open.
    /// </summary>
    private int _maxTextLength = Int32.MaxValue;
    private int _popupTimeout;
    private bool _showPopDown = true;

    public MeldelixTextBox()
    {
        // The results control reports scrolling, hovering and activation here, and each is
        // forwarded to the controller.
        _itemsResultsControl.OffsetIndexChanged += ItemsResultsControlOnOffsetIndexChanged;
        _itemsResultsControl.OverIndexChanged += ItemsResultsControlOnOverIndexChanged;
        _itemsResultsControl.ItemActivated += ItemsResultsControlOnItemActivated;

      _popup = new PopupContainer(this);
      _popup.Content(_itemsResultsControl);

      _internalModel = new InternalModel(this);
      _internalModel.SelectedItemChanged += InternalModel_SelectedItemChanged;

      _internalTextBoxView = new InternalTextBoxView(this);

      _controller = new MeldelixTextBoxController(_internalModel, _internalTextBoxView,
                                                new InternalPopUpView(this), new InternalParentView(),
                                                _itemsResultsControl, new InternalStatesView(this));

      ShowPopupOnEnter = true;
      // Must come after the controller is built, because the setter calls _controller.
      // _popupTimeout starts at 0, so this assignment always reaches ChangePopupTimeout.
      PopupTimeout = DEFAULT_POPUP_TIMEOUT;

      InitializeSelectionTimer();
    }

    public InputTypes InputType { get; set; }

    /// <summary>
    /// When true, RefreshData lists matching Items ahead of the Complex results.
    /// </summary>
    public bool UseItemsAsHeader
    {
      get
      {
        return _internalModel.UseItemsAsHeader;
      }
      set
      {
        _internalModel.UseItemsAsHeader = value;
      }
    }

    public MeldelixTextItem SelectedItem
    {
      get
      {
        return (MeldelixTextItem) _internalModel.SelectedItem;
      }
      set
      {
        _internalModel.SelectedItem = value;
      }
    }

    /// <summary>
    /// Used by the exact-match comparison in SearchAndSelectByText. The substring filter of Simple
    /// mode always ignores case.
    /// </summary>
    public bool IgnoreCaseOnSearch
    {
      get
      {
        return _internalModel.IgnoreCaseOnSearch;
      }
      set
      {
        _internalModel.IgnoreCaseOnSearch = value;
      }
    }

    public bool DontValidate { get; set; }

    public bool Blocked
    {
      get
      {
        return _blocked;
      }
      set
      {
        _blocked = value;
      }
    }

    public CollectionFillingBehavior CollectionBehavior
    {
      get { return _internalModel.Behavior; }
      set { _internalModel.Behavior = value; }
    }

    public bool DontProcessValidating
    {
      get
      {
        return _dontProcessValidating;
      }
      set
      {
        _dontProcessValidating = value;
      }
    }

    public bool IsDigits { get; set; }
    public bool IsFloat { get; set; }

    public bool IsDropDown
    {
      get
      {
        return _isDropDown;
      }
      set
      {
        _isDropDown = value;
      }
    }

    public int MaxTextLength
    {
      get
      {
        return _maxTextLength;
      }
      set
      {
        _maxTextLength = value;
      }
    }

    public bool ShowPopDown
    {
      get
      {
        return _showPopDown;
      }
      set
      {
        _showPopDown = value;
      }
    }

    #region IMeldelixText Members

    public MeldelixTextItemCollection Items
    {
      get
      {
        return _internalModel.Items;
      }
    }

    /// <summary>
    /// Passes straight through to the base MaxLength.
    /// </summary>
    public new int MaxLength
    {
      get
      {
        return base.MaxLength;
      }
      set
      {
        base.MaxLength = value;
      }
    }

    public event EventHandler SelectionChanged;

    public event EventHandler ItemNotInCollection;

    #endregion

    /// <summary>
    /// The controller is told only when the value actually changes.
    /// </summary>
    public int PopupTimeout
    {
      get
      {
        return _popupTimeout;
      }
      set
      {
        if (_popupTimeout != value)
        {
          _popupTimeout = value;
          _controller.ChangePopupTimeout(value);
        }
      }
    }

    public bool ShowPopupOnEnter { get; set; }

    public object SelectedValue
    {
      get
      {
        MeldelixTextItem item = SelectedItem;
        if (item != null)
        {
          return item.Tag;
        }

        return null;
      }
    }

    [Browsable(true)]
    public bool EnableAsyncSearch
    {
      get
      {
        return _controller.EnableAsyncSearch;
      }
      set
      {
        _controller.EnableAsyncSearch = value;
      }
    }

    /// <summary>
    /// Text is written through the text view so that no search is triggered. A null selection
    /// clears the text only in drop-down mode; otherwise the typed text stays.
    /// </summary>
    private void InternalModel_SelectedItemChanged(object sender, EventArgs e)
    {
      if (_internalModel.SelectedItem != null)
      {
        _internalTextBoxView.SetText(_internalModel.SelectedItem.ToString());
      }
      else if (_isDropDown)
      {
        _internalTextBoxView.SetText(string.Empty);
      }

      if (SelectionChanged != null)
      {
        SelectionChanged(this, EventArgs.Empty);
      }
    }

    private void ItemsResultsControlOnItemActivated(object sender, EventArgs eventArgs)
    {
      _controller.ActivateSelection();
    }

    private void ItemsResultsControlOnOverIndexChanged(object sender, EventArgs eventArgs)
    {
      _controller.SelectIndex(_itemsResultsControl.OverIndex);
    }

    private void ItemsResultsControlOnOffsetIndexChanged(object sender, EventArgs eventArgs)
    {
      _controller.OffsetRoll(_itemsResultsControl.OffsetIndex);
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel(e);
      // A negative delta, which is the wheel turned toward the user, scrolls the list down.
      if (e.Delta < 0)
      {
        _controller.OffsetRollDown();
      }
      else if (e.Delta > 0)
      {
        _controller.OffsetRollUp();
      }
    }

    protected override void OnClick(EventArgs e)
    {
      _controller.ShowPopupForSelection();
      base.OnClick(e);
    }

    protected override void OnEnter(EventArgs e)
    {
      // A hidden box skips the popup, the accept-button swap and the select-all timer.
      if (!Visible)
      {
        base.OnEnter(e);
        return;
        
      }
      
      Form parentForm = GetParentForm();
      if (parentForm != null)
      {
        _acceptButtonBackup = parentForm.AcceptButton;
        parentForm.AcceptButton = null;
      }

      if (ShowPopupOnEnter)
      {
        _controller.ShowPopupForSelection();
      }

      base.OnEnter(e);
      // The timer selects all of the text about 30 ms later, after the enter handling has
      // returned.
      _timer.Start();
    }

    protected override void OnLeave(EventArgs e)
    {
      Form parentForm = GetParentForm();
      if (parentForm != null)
      {
        parentForm.AcceptButton = _acceptButtonBackup;
      }

      _acceptButtonBackup = null;
      _controller.CancelSelection();
      // Stopping the timer keeps a pending select-all from firing after the box has lost focus.
      _timer.Stop();
      base.OnLeave(e);
    }

    /// <summary>
    /// Climbs to the outermost ancestor. Unlike FindForm, it returns that ancestor only if it is a
    /// Form, so inside a nested form it yields the outer form.
    /// </summary>
    protected Form GetParentForm()
    {
      Control parent = this;
      while (parent.Parent != null)
      {
        parent = parent.Parent;
      }

      if (parent is Form)
      {
        return (Form) parent;
      }

      return null;
    }

    protected override void OnValidating(CancelEventArgs e)
    {
      base.OnValidating(e);
      // Surrounding spaces are trimmed before matching, so " abc " is looked up as "abc".
      Text = Text.Trim();

      if (!_dontProcessValidating)
      {
        try
        {
          SelectItemByText();
        }
        catch (ItemNotInTheListException)
        {
          if (_blocked)
          {
            // Mask.Length is included so that the selection also covers mask positions when the
            // mask is longer than the typed text.
            Select(0, Math.Max(Text.Length, Mask.Length));
            e.Cancel = true;
          }
          else if (SelectedItem == null)
          {
            // When not blocked and nothing is selected, the unmatched text is cleared.
            Text = string.Empty;
          }

          if (ItemNotInCollection != null)
          {
            ItemNotInCollection(this, EventArgs.Empty);

            if (_blocked)
            {
              // Focus is posted so it runs after the current validation and event handlers have
              // finished.
              this.BeginInvoke(new EventHandler(
                                 (object sender, EventArgs args) => Focus()), this, EventArgs.Empty);
            }
          }
        }
        finally
        {
          // The selection is cancelled only when validation goes ahead; a cancelled validation
          // keeps the popup state as it is.
          if (!e.Cancel)
          {
            _controller.CancelSelection();
          }
        }
      }
    }

    protected override void WndProc(ref Message m)
    {
      // A message handled below that returns early never reaches base.WndProc, so the underlying
      // edit control never sees that key.
      if (!ReadOnly)
      {
        var msg = (Win32.WindowMessages) m.Msg;
        switch (msg)
        {
          case Win32.WindowMessages.WM_KEYDOWN:
            {
              var key = (Keys)(int)m.WParam;
              switch (key)
              {
                case Keys.Return:
                  {
                    _controller.ActivateSelection();
                    // The Tab is posted, so focus moves only after the current key message has
                    // been handled.
                    BeginInvoke(new Action(() => EmulateTab()));
                    return;
                  }
                // Tab first commits the highlighted item, then goes on to base handling for normal
                // focus movement.
                case Keys.Tab:
                  {
                    _controller.ActivateSelection();
                    break;
                  }
                case Keys.Escape:
                  // Escape is swallowed only while the popup is open; otherwise it passes through.
                  if (_controller.IsPopupOpened)
                  {
                    _controller.CancelSelection();
                    return;
                  }
                  break;
                // The arrow and page keys only move the highlight in the list, so the caret in the
                // box does not move.
                case Keys.Up:
                  _controller.SelectUp();
                  return;
                case Keys.Down:
                  _controller.SelectDown();
                  return;
                case Keys.PageUp:
                  _controller.SelectPageUp();
                  return;
                case Keys.PageDown:
                  _controller.SelectPageDown();
                  return;
              }
            }
            break;
          case Win32.WindowMessages.WM_CHAR:
            {
              var key = (Keys)(int)m.WParam;
              // The Return and Escape characters are dropped here because their WM_KEYDOWN has
              // already been acted on.
              if (key == Keys.Return || key == Keys.Escape)
              {
                return;
              }

              var c = (char) (int) m.WParam;
              // Control characters such as backspace always pass through; only printable
              // characters are limited.
              if (!char.IsControl(c) && TextLength >= _maxTextLength)
              {
                return;
              }

              // char.IsNumber also accepts numeric Unicode characters other than 0–9.
              if (IsDigits && !char.IsControl(c) && !char.IsNumber(c))
              {
                return;
              }

              float floatNumber;
              // The character is tested as if appended to the end, whatever the caret position,
              // and is parsed with the current culture. For example, "12" + 'a' fails and is
              // dropped, and a lone '-' on empty text also fails to parse.
              if (IsFloat && !char.IsControl(c) && !float.TryParse(Text + c, out floatNumber))
              {
                return;
              }
            }
            break;
        }
      }

      base.WndProc(ref m);
    }

    private void EmulateTab()
    {
      Form form = FindForm();
      if (form != null)
      {
        // Moves forward through tab stops, including nested controls, without wrapping, so at the
        // last control the focus stays where it is.
        form.SelectNextControl(this, true, true, true, false);
      }
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      // Searches only for user edits: text written by code through SetText, or while the box is
      // not focused, is ignored.
      if (!_inhibitSearchOnTextChange && Focused)
      {
        _controller.Search(Text);
      }
    }

    protected override void OnReadOnlyChanged(EventArgs e)
    {
      base.OnReadOnlyChanged(e);
      if (ReadOnly)
      {
        _controller.CancelSelection();
      }

      // A read-only box is removed from the tab order.
      TabStop = !ReadOnly;
    }

    private void ResumeSearchOnTextChange()
    {
      _inhibitSearchOnTextChange = false;
    }

    private void SuspendSearchOnTextChange()
    {
      _inhibitSearchOnTextChange = true;
    }

    public void ClearSelection()
    {
      _controller.ClearSelection();
    }

    /// <summary>
    /// The drop-down check reads the box's own Text, not the argument. A matched item's text
    /// replaces the typed text, so with case ignored, "abc" becomes "ABC".
    /// </summary>
    public void SelectItemByText(string text)
    {
      _controller.ActivateSelectionByText(text);
      if (_isDropDown)
      {
        if (Text.Length > 0 && _internalModel.SelectedItem == null)
        {
          throw new ItemNotInTheListException("Em modo Drop-Down o texto deve obrigatóriamente existir na coleção de itens.");
        }
        if (_internalModel.SelectedItem != null)
        {
          Text = _internalModel.SelectedItem.ToString();
        }
      }

    }

    private void InitializeSelectionTimer()
    {
      _timer.Interval = SELECTION_TIMER_INTERVAL_MS;
      // This is a one-shot timer: each start produces a single select-all.
      _timer.Tick += (object sender, EventArgs args) =>
                     {
                       Select(0, Math.Max(Mask.Length, Text.Length));
                       _timer.Stop();
                     };
    }

    #region Base IMeldelixText Members

    /// <summary>
    /// Called in Complex mode to fill CollectionFillRequireArgs.ItemsList with one page from the
    /// given Offset. Here it does nothing, so a derived box has to supply the items.
    /// </summary>
    protected virtual void OnCollectionFillRequired(CollectionFillRequireArgs e)
    {
      
    }

    /// <summary>
    /// Called in Complex mode before filling, to set ReturnLength to the total number of matches.
    /// Here it does nothing.
    /// </summary>
    protected virtual void OnLengthRequired(LengthRequiredArgs e)
    {
      
    }

    private void SelectItemByText()
    {
      SelectItemByText(Text);
    }

    #endregion

    /// <summary>
    /// Simple filters Items in memory; Complex asks the two hooks above for counts and pages.
    /// </summary>
    public enum CollectionFillingBehavior
    {
      Simple,
      Complex
    }

    public enum InputTypes
    {
      String,
      Integer,
      Float
    }

    /// <summary>
    /// Nested adapters derive from this to reach the owning box, including its private members.
    /// </summary>
    public class InternalAdapter
    {
      private readonly MeldelixTextBox _meldelixTextBox;

      protected InternalAdapter(MeldelixTextBox meldelixTextBox)
      {
        if (meldelixTextBox == null)
        {
          throw new ArgumentNullException("meldelixTextBox");
        }

        _meldelixTextBox = meldelixTextBox;
      }

      protected MeldelixTextBox Box
      {
        get
        {
          return _meldelixTextBox;
        }
      }
    }

    public class InternalModel : InternalAdapter, IMeldelixTextModel
    {
      /// <summary>
      /// Holds the current page of at most ten results; it stays null until the first refresh.
      /// </summary>
      private ICollection<object> _items;
      private int _selectedIndex;
      private object _selectedItem;
      private int _totalCount;
      public EventHandler SelectedItemChanged;

      public MeldelixTextItemCollection Items { get; } 
        = new MeldelixTextItemCollection();
      public bool IgnoreCaseOnSearch { get; set; } = true;

      public InternalModel(MeldelixTextBox meldelixTextBox)
        : base(meldelixTextBox)
      {
      }

      public CollectionFillingBehavior Behavior { get; set; }

      public event EventHandler Refresh;

      public void OnRefresh(EventArgs e)
      {
        var handler = Refresh;
        handler?.Invoke(this, e);
      }

      #region IMeldelixTextModel Members

      public string SearchQuery { get; private set; }

      /// <summary>
      /// Every search returns to the first page. selectFirst also highlights the first row. Refresh
      /// is raised only after the page has been reloaded.
      /// </summary>
      public void Search(string searchPattern, bool selectFirst = false)
      {
        lock (this)
        {
          SearchQuery = searchPattern;
        }

        OffsetIndex = 0;

        if (selectFirst)
        {
          OverIndex = 0;
        }

        RefreshData(SearchQuery);
        OnRefresh(EventArgs.Empty);
      }

      /// <summary>
      /// Item selecioando na lista
      /// </summary>
      public object SelectedItem
      {
        get
        {
          return _selectedItem;
        }
        set
        {
          _selectedItem = value;
          if (SelectedItemChanged != null)
          {
            SelectedItemChanged(this, EventArgs.Empty);
          }
        }
      }

      #region Get results

      /// <summary>
      /// The match is a case-insensitive substring test, so "ab" matches both "Cab" and "ABC". The
      /// total is counted before the page is cut out.
      /// </summary>
      private void GetSimpleItems(out object[] resultItems, out int itemsTotal, 
        int offset, string searchQuery, int count)
      {
        IEnumerable<object> data = Items.Cast<object>();
        if (SearchQuery != string.Empty)
        {
          data = data.Where(x => x.ToString().ToLower().Contains(searchQuery.ToLower()));
        }

        itemsTotal = data.Count();
        resultItems = data.Skip(offset).Take(count).ToArray();
      }

      /// <summary>
      /// Makes two hook calls, for the total first and then for the page. ItemsList is expected to
      /// be filled by OnCollectionFillRequired.
      /// </summary>
      private void GetComplexItems(out object[] resultItems, out int itemsTotal, 
        int offset, string searchQuery, int count)
      {
        var harg = new LengthRequiredArgs();
        var isSearchNeeded = (searchQuery ?? string.Empty).Length > 0;
        harg.FilterText = searchQuery;
        harg.IsFilterOn = isSearchNeeded;
        Box.OnLengthRequired(harg);
        itemsTotal = harg.ReturnLength;

        var fargs = new CollectionFillRequireArgs();
        fargs.FilterText = SearchQuery;
        fargs.IsFilterOn = isSearchNeeded;
        fargs.Offset = offset;
        Box.OnCollectionFillRequired(fargs);

        var items = fargs.ItemsList.ToArray();
        resultItems = items;
      }

      /// <summary>
      /// In Simple mode, or with header items, the matching Items come first. The offset is then
      /// reduced by their count before the Complex hooks are asked. For example, with 3 header
      /// matches and OffsetIndex 12, Skip(12) yields none, the offset becomes 9, and the Complex
      /// page starts at its own 9th entry. With OffsetIndex 0, there are 3 header rows and up to 7
      /// Complex rows.
      /// </summary>
      public void RefreshData(string searchQuery)
      {
        var resultsItems = new List<object>();
        int resultsTotal = 0;
        int offset = OffsetIndex;
        const int maxItems = 10;
        int count = maxItems;

        if (Behavior == CollectionFillingBehavior.Simple || UseItemsAsHeader)
        {
          object[] itemsArray;
          int itemsTotal;
          GetSimpleItems(out itemsArray, out itemsTotal, offset, searchQuery, count);
          resultsItems.AddRange(itemsArray);
          resultsTotal += itemsTotal;
          offset = Math.Max(offset - itemsTotal, 0);
          count -= resultsItems.Count;
        }

        if (Behavior == CollectionFillingBehavior.Complex && offset >= 0)
        {
          object[] itemsArray;
          int itemsTotal;
          GetComplexItems(out itemsArray, out itemsTotal, offset, searchQuery, count);
          resultsItems.AddRange(itemsArray);
          resultsTotal += itemsTotal;
        }

        TotalCount = resultsTotal;
        // The page is trimmed to ten because the fill hook may return more.
        _items = resultsItems.Take(maxItems).ToArray();
        PageSize = maxItems;
      }

      #endregion

      #region Selection support

      /// <summary>
      /// Pages forward until a page holds an exact match. With TotalCount 25 and PageSize 10, the
      /// offsets 0, 10 and 20 are tried; the loop stops once OffsetIndex + 10 &gt;= 25.
      /// </summary>
      public void SearchAndSelectByText(string text)
      {
        SearchQuery = text;
        OffsetIndex = 0;
        OverIndex = -1;
        RefreshData(text);
        // Later pages are loaded until one holds a match or the results run out.
        while (!_items.Any(x => IsStringsEquals(text, x)) && _items.Count > 0 && OffsetIndex + PageSize < TotalCount)
        {
          OffsetIndex += PageSize;
          RefreshData(text);
        }
        var queryResult = _items.Select((x, index) => new {
                                                 Index = index,
                                                 Item = x
                                               })
                          .Where(x => IsStringsEquals(text, x.Item)).ToArray();
        if (queryResult.Any())
        {
          // If several entries match, an exact ordinal match is preferred; otherwise the first
          // entry matching after trimming (and ignoring case, if set) is used.
          var itemToSelect = queryResult.Length == 1 ? queryResult.First() 
            : queryResult.FirstOrDefault(x => x.Item.ToString().Equals(text)) 
            ?? queryResult.First(x => IsStringsEquals(text, x.Item));

          int index = itemToSelect.Index; 
          // SelectedIndex is absolute across pages, so the page offset is added to the position
          // within the page.
          SelectedIndex = OffsetIndex + index;
        }
        else
        {
          // With no match, the view goes back to the first page and the selection is cleared.
          if (OffsetIndex != 0)
          {
            OffsetIndex = 0;
            RefreshData(text);
          }
          SelectedIndex = -1;
        }
      }

      private bool IsStringsEquals(string s1, object s2)
      {
        // Both sides are trimmed and compared in the invariant culture; case matters only when
        // IgnoreCaseOnSearch is false.
        return string.Compare(s2.ToString().Trim(), s1.Trim(), IgnoreCaseOnSearch, CultureInfo.InvariantCulture) == 0;
      }

      #endregion

      public IEnumerable<object> GetRangeItems()
      {
        return _items;
      }

      public void ResetSelection()
      {
        OverIndex = -1;
      }

      public int TotalCount
      {
        get
        {
          return _totalCount;
        }
        private set
        {
          _totalCount = value;
        }
      }

      public int OffsetIndex { get; set; }

      public int OverIndex { get; set; }

      public int PageSize { get; private set; }

      /// <summary>
      /// The value is absolute, and the item is looked up within the current page. With OffsetIndex
      /// 10, a value of 13 gives the fourth entry; an index outside the page, or -1, gives null.
      /// Every assignment raises SelectedItemChanged.
      /// </summary>
      public int SelectedIndex
      {
        get
        {
          return _selectedIndex;
        }
        set
        {
          _selectedIndex = value;
          if (_items != null)
          {
            SelectedItem = _items.ElementAtOrDefault(_selectedIndex - OffsetIndex);
          }
          else
          {
            SelectedItem = null;
          }
        }
      }

      public bool UseItemsAsHeader { get; set; }

      #endregion
    }

    public class InternalParentView : IParentView
    {
    }

    /// <summary>
    /// Show and Close do nothing when ShowPopDown is false. IsVisible still reports the popup's
    /// real state.
    /// </summary>
    public class InternalPopUpView : InternalAdapter, IPopUpView
    {
      public InternalPopUpView(MeldelixTextBox meldelixTextBox)
        : base(meldelixTextBox)
      {
      }

      public void Show()
      {
        if (Box._showPopDown)
        {
          Box._popup.Show();
        }
      }

      public void Close()
      {
        if (Box._showPopDown)
        {
          Box._popup.Hide();
        }
      }

      public bool IsVisible
      {
        get
        {
          return Box._popup.Visible;
        }
      }
    }

    /// <summary>
    /// Swaps the popup's content between the progress, no-results, empty and results controls.
    /// </summary>
    public class InternalStatesView : InternalAdapter, IStatesView
    {
      /// <summary>
      /// Keeps one set of state controls per thread, shared by every box on that thread, so each
      /// control is used on the thread that created it.
      /// </summary>
      private static readonly Dictionary<Thread, InnerControls> _controlsMap 
        = new Dictionary<Thread, InnerControls>();

      public InternalStatesView(MeldelixTextBox meldelixTextBox)
        : base(meldelixTextBox)
      {
        ShowEmpty();
      }

      #region StatesView Members

      public void ShowInProgressState()
      {
        InnerControls controls = GetInnerControls();
        // The controls are shared between boxes of different widths, so the width is set again
        // each time.
        controls.InProgressControl.Width = Box.Width;
        Box._popup.Content(controls.InProgressControl);
      }

      public void ShowItemsResultsState()
      {
        // Sets the minimum width so the list is never narrower than the box.
        Size size = Box._itemsResultsControl.MinimumSize;
        size.Width = Box.Width;
        Box._itemsResultsControl.MinimumSize = size;
        Box._popup.Content(Box._itemsResultsControl);
      }

      public void ShowNoItemsResultsState()
      {
        InnerControls controls = GetInnerControls();
        Trace.WriteLine(string.Format("Box.Width = {0}", Box.Width));
        if (controls.NoItemsResultsControl.Width != Box.Width)
        {
          controls.NoItemsResultsControl.Width = Box.Width;
        }

        Box._popup.Content(controls.NoItemsResultsControl);
      }

      public void ShowEmpty()
      {
        InnerControls controls = GetInnerControls();
        controls.EmptyControl.Width = Box.Width;
        Box._popup.Content(controls.EmptyControl);
      }

      #endregion

      private InnerControls GetInnerControls()
      {
        lock (_controlsMap)
        {
          Thread thread = Thread.CurrentThread;
          if (!_controlsMap.ContainsKey(thread))
          {
            _controlsMap[thread] = new InnerControls();
          }

          return _controlsMap[thread];
        }
      }

      private class InnerControls
      {
        private readonly EmptyControl _emptyControl = new EmptyControl();
        private readonly InProgressControl _inProgressControl = new InProgressControl();
        private readonly NoItemsResultsControl _noItemsResultsControl = new NoItemsResultsControl();

        public InProgressControl InProgressControl
        {
          get
          {
            return _inProgressControl;
          }
        }

        public NoItemsResultsControl NoItemsResultsControl
        {
          get
          {
            return _noItemsResultsControl;
          }
        }

        public EmptyControl EmptyControl
        {
          get
          {
            return _emptyControl;
          }
        }
      }
    }

    public class InternalTextBoxView : InternalAdapter, ITextBoxView
    {
      public InternalTextBoxView(MeldelixTextBox meldelixTextBox)
        : base(meldelixTextBox)
      {
      }

      #region TextBoxView Members

      public void SetText(string text)
      {
        try
        {
          // Search is suspended around the assignment, and the finally block resumes it even if
          // setting the text throws.
          Box.SuspendSearchOnTextChange();
          Box.Text = text;
          Box.Select(0, text.Length);
        }
        finally
        {
          Box.ResumeSearchOnTextChange();
        }
      }

      public bool IsReadOnly()
      {
        return Box.ReadOnly;
      }

      #endregion
    }
  }

  /// <summary>
  /// Ranks an item against a fixed query text and looks only at x. With the text "Abc": "Abc" gives
  /// -1, "abc" gives 0 and "xyz" gives 1.
  /// </summary>
  public class QueryTextComparer : IComparer<object>
  {
    private readonly string _text;

    public QueryTextComparer(string text)
    {
      _text = text ?? throw new ArgumentNullException("text");
    }

    public int Compare(object x, object y)
    {
      string s1 = x.ToString();
      string s2 = _text;

      if (s1.Equals(s2))
      {
        return -1;
      }

      if (string.Compare(s1, s2, StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        return 0;
      }

      return 1;
    }
  }
}
