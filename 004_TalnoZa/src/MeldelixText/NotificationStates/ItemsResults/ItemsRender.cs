/*
 * Renders a list of items as rows in which the parts matching the search words are drawn in bold.
 * EvaluateItems stores the items and, for each one, the regex matches found in its accent-free
 * text. Paint walks those rows, and PaintText splits each row's text into regular and bold runs
 * that DrawPart draws one after another. EvaluateSize measures every item to set Size, and
 * GetItemIndexOnPoint turns a point back into a row index. EvaluateItems has to run for the
 * current items before Paint, because Paint looks up matches by item position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;

namespace TalnoZa.MeldelixText.NotificationStates.ItemsResults
{
  /// <summary>
  /// Draws one row per item, with the parts that match the search words in bold (accents and case
  /// ignored), the highlighted row in the selection colours and the row under the mouse shaded.
  /// </summary>
  internal class ItemsRender : IItemsRender
  {
    /// <summary>
    /// ROW_PADDING is added to the font height of each row; TEXT_MARGIN insets the text on the left
    /// and is counted on both sides in Size.
    /// </summary>
    private const int ROW_PADDING = 4;
    private const int TEXT_MARGIN = 4;

    private readonly Font _font;
    private readonly Font _boldFont;
    private readonly StringFormat _format;
    private readonly int _rowHeight;
    private object[] _items = new object[0];
    /// <summary>
    /// _matches[i] always holds the matches for _items[i]; both start empty so that Paint draws
    /// nothing before EvaluateItems.
    /// </summary>
    private Match[][] _matches = new Match[0][];

    public ItemsRender(Font font)
    {
      _font = font;
      _boldFont = new Font(font, FontStyle.Bold);
      _format = (StringFormat) StringFormat.GenericTypographic.Clone();
      _format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
      // The taller of the two fonts decides the height, so bold runs fit; heights of 14 and 15
      // give 15 + 4 = 19 pixels per row.
      _rowHeight = Math.Max(_font.Height, _boldFont.Height) + ROW_PADDING;
    }

    public Size Size { get; private set; }

    public Point Offset { get; set; }

    /// <summary>
    /// Width of each row; the render's own width when the owner leaves it at 0.
    /// </summary>
    public int RowWidth { get; set; }

    public void Paint(Graphics g, int hoveredIndex, int overIndex, int offsetIndex)
    {
      int width = Math.Max(RowWidth, Size.Width);
      for (int i = 0; i < _items.Length; i++)
      {
        var row = new Rectangle(Offset.X, Offset.Y + i * _rowHeight, width, _rowHeight);
        Color textColor = SystemColors.WindowText;
        // overIndex is absolute, hoveredIndex counts from the first row shown.
        if (offsetIndex + i == overIndex)
        {
          using (var brush = new SolidBrush(SystemColors.Highlight))
          {
            g.FillRectangle(brush, row);
          }

          textColor = SystemColors.HighlightText;
        }
        else if (i == hoveredIndex)
        {
          using (var brush = new SolidBrush(Color.FromArgb(60, SystemColors.Highlight)))
          {
            g.FillRectangle(brush, row);
          }
        }

        PaintText(g, i, row, textColor);
      }
    }

    private void PaintText(Graphics g, int index, Rectangle row, Color color)
    {
      string text = Convert.ToString(_items[index]) ?? string.Empty;
      float x = row.X + TEXT_MARGIN;
      // Centres the regular font vertically in the row: a 19-pixel row and a 14-pixel font put the
      // text 2.5 pixels below the row top.
      float y = row.Y + (row.Height - _font.Height) / 2f;
      int position = 0;
      using (var brush = new SolidBrush(color))
      {
        foreach (Match match in _matches[index])
        {
          if (match.Index < position || match.Length == 0)
          {
            continue;
          }

          // The indexes come from the accent-free text, and RemoveAccents keeps the length, so
          // they apply unchanged to the original text. For "Ana Maria" and the search "mar", the
          // single match at 4 with length 3 draws "Ana " in regular here, "Mar" in bold below, and
          // "ia" after the loop.
          x = DrawPart(g, text.Substring(position, match.Index - position), _font, brush, x, y);
          x = DrawPart(g, text.Substring(match.Index, match.Length), _boldFont, brush, x, y);
          position = match.Index + match.Length;
        }

        DrawPart(g, text.Substring(position), _font, brush, x, y);
      }
    }

    private float DrawPart(Graphics g, string part, Font font, Brush brush, float x, float y)
    {
      if (part.Length == 0)
      {
        return x;
      }

      g.DrawString(part, font, brush, x, y, _format);
      // The next run starts where this one ends; MeasureTrailingSpaces makes the trailing space in
      // "Ana " count toward the width.
      return x + g.MeasureString(part, font, PointF.Empty, _format).Width;
    }

    public void EvaluateItems(object[] items, string searchQuery)
    {
      _items = items ?? new object[0];
      _matches = new Match[_items.Length][];
      Regex regex = null;
      if (CaldazoUtils.HasText(searchQuery))
      {
        // Both the query and the items are stripped of accents and the regex ignores case, so the
        // search "jose" makes "José" bold.
        regex = new Regex(CaldazoUtils.BuildPatternOr(CaldazoUtils.RemoveAccents(searchQuery)), RegexOptions.IgnoreCase);
      }

      for (int i = 0; i < _items.Length; i++)
      {
        var matches = new List<Match>();
        // With no regex, because the query is blank, every item gets an empty match list and is
        // drawn entirely in regular.
        if (regex != null)
        {
          foreach (Match match in regex.Matches(CaldazoUtils.RemoveAccents(Convert.ToString(_items[i]))))
          {
            matches.Add(match);
          }
        }

        _matches[i] = matches.ToArray();
      }
    }

    public void EvaluateSize(object[] items)
    {
      int width = 0;
      using (var bitmap = new Bitmap(1, 1))
      using (Graphics g = Graphics.FromImage(bitmap))
      {
        foreach (object item in items ?? new object[0])
        {
          // Measured in bold, the widest the text can be drawn.
          SizeF size = g.MeasureString(Convert.ToString(item) ?? string.Empty, _boldFont, PointF.Empty, _format);
          width = Math.Max(width, (int) Math.Ceiling(size.Width));
        }
      }

      // The height is the item count times the row height, so three items of 19 pixels give 57;
      // the width adds the margin on both sides.
      Size = new Size(width + 2 * TEXT_MARGIN, (items ?? new object[0]).Length * _rowHeight);
    }

    public int GetItemIndexOnPoint(Point location)
    {
      int y = location.Y - Offset.Y;
      if (y < 0 || location.X < Offset.X)
      {
        return -1;
      }

      // Integer division by the row height: y = 40 with 19-pixel rows gives row 2. Any point past
      // the last row returns -1.
      int index = y / _rowHeight;
      return index < _items.Length ? index : -1;
    }

    public void Dispose()
    {
      // Only the bold font and the format created here are disposed; the font passed to the
      // constructor is not disposed here.
      _boldFont.Dispose();
      _format.Dispose();
    }
  }
}
