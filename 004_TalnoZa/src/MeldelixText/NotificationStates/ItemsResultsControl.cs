using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalnoZa.MeldelixText.Model.Interfaces.Views;
using TalnoZa.MeldelixText.NotificationStates.ItemsResults;

namespace TalnoZa.MeldelixText.NotificationStates
{
  /// <summary>
  /// Lista de uma página de resultados, desenhada pelo IItemsRender, com barra de rolagem sobre o
  /// total. O clique num item o destaca (OverIndexChanged) e o ativa (ItemActivated); a rolagem
  /// pede outra página (OffsetIndexChanged).
  /// </summary>
  public partial class ItemsResultsControl : UserControl, IItemsResultsView
  {
    private readonly ItemsRender _render;
    private object[] _items = new object[0];
    private int _hoveredIndex = -1;
    private int _offsetIndex;
    private int _overIndex = -1;
    private bool _updatingScroll;

    public ItemsResultsControl()
    {
      InitializeComponent();
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
               | ControlStyles.ResizeRedraw, true);
      _render = new ItemsRender(Font);
      _render.Offset = new Point(1, 1);
    }

    public event EventHandler OffsetIndexChanged;

    public event EventHandler OverIndexChanged;

    public event EventHandler ItemActivated;

    #region IItemsResultsView Members

    public IEnumerable<object> Items
    {
      get
      {
        return _items;
      }
      set
      {
        _items = (value ?? Enumerable.Empty<object>()).ToArray();
      }
    }

    public int TotalCount { get; set; }

    public int OffsetIndex
    {
      get
      {
        return _offsetIndex;
      }
      set
      {
        _offsetIndex = value;
      }
    }

    public int OverIndex
    {
      get
      {
        return _overIndex;
      }
      set
      {
        _overIndex = value;
      }
    }

    public int PageSize { get; set; }

    public string SearchQuery { get; set; }

    /// <summary>
    /// Redesenha a página atual e ajusta o tamanho e a barra de rolagem a ela.
    /// </summary>
    public override void Refresh()
    {
      _render.EvaluateItems(_items, SearchQuery);
      _render.EvaluateSize(_items);
      _hoveredIndex = -1;

      bool scroll = PageSize > 0 && TotalCount > PageSize;
      try
      {
        _updatingScroll = true;
        vScroll.Visible = scroll;
        if (scroll)
        {
          vScroll.Minimum = 0;
          vScroll.Maximum = TotalCount - 1;
          vScroll.LargeChange = PageSize;
          vScroll.Value = Math.Max(0, Math.Min(_offsetIndex, TotalCount - PageSize));
        }
      }
      finally
      {
        _updatingScroll = false;
      }

      int scrollWidth = scroll ? vScroll.Width : 0;
      int width = Math.Max(MinimumSize.Width, _render.Size.Width + scrollWidth + 2);
      int height = Math.Max(MinimumSize.Height, _render.Size.Height + 2);
      Size = new Size(width, height);

      base.Refresh();
    }

    public void ResetSelection()
    {
      _overIndex = -1;
      _hoveredIndex = -1;
      Invalidate();
    }

    #endregion

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      e.Graphics.Clear(SystemColors.Window);
      _render.RowWidth = ClientSize.Width - (vScroll.Visible ? vScroll.Width : 0) - 2;
      _render.Paint(e.Graphics, _hoveredIndex, _overIndex, _offsetIndex);
      e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      int index = _render.GetItemIndexOnPoint(e.Location);
      if (index != _hoveredIndex)
      {
        _hoveredIndex = index;
        Invalidate();
      }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      if (_hoveredIndex != -1)
      {
        _hoveredIndex = -1;
        Invalidate();
      }
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);
      int index = _render.GetItemIndexOnPoint(e.Location);
      if (e.Button != MouseButtons.Left || index < 0)
      {
        return;
      }

      _overIndex = _offsetIndex + index;
      OverIndexChanged?.Invoke(this, EventArgs.Empty);
      ItemActivated?.Invoke(this, EventArgs.Empty);
    }

    private void vScroll_ValueChanged(object sender, EventArgs e)
    {
      if (_updatingScroll)
      {
        return;
      }

      _offsetIndex = vScroll.Value;
      OffsetIndexChanged?.Invoke(this, EventArgs.Empty);
    }
  }
}
