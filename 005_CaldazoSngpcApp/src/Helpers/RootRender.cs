using System.Drawing;

namespace Caldazo.Sngpc.App.Helpers
{
    /// <summary>
    /// Raiz de uma árvore de renders: mede e desenha o seu único filho.
    /// </summary>
    class RootRender : RenderBase
    {
        public Dialogs.Inconsistencies.IRender Child { get; set; }

        public override RectangleF Measure(RectangleF bounds, PointF offset, Graphics g)
        {
            return Child.Measure(bounds, offset, g);
        }

        public override void Draw(Graphics g)
        {
            if (!IsVisible()) return;
            Child.Draw(g);
        }
    }
}
