/*
 * Sets a Graphics to high-quality pixel offset, antialiased shapes and ClearType grid-fit text
 * before custom drawing.
 */
namespace TalnoZa.Extensions
{
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Drawing.Text;

  internal static class GraphicsExtensions
  {
    public static void PrepareHQGraphics(this Graphics g)
    {
      g.PixelOffsetMode = PixelOffsetMode.HighQuality;
      g.SmoothingMode = SmoothingMode.AntiAlias;
      g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
    }
  }
}
