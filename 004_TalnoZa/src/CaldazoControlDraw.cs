/*
 * Paints the shared look of the library's controls onto a caller-supplied Graphics. It draws a
 * soft shadow built from stacked translucent rectangles, and a vertical gradient background whose
 * colors and border depend on a SelectionStates value. Both methods only draw inside the given
 * rectangle and keep no state between calls.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TalnoZa
{
    /// <summary>
    /// Classepara desenhos comuns dentro do standard de itens de controle do caldazo.
    /// </summary>
    public class CaldazoControlDraw
    {
        /// <summary>
        /// Desenha o efeito de sombra em um determinado retângulo.
        /// </summary>
        /// <param name="g">Context de desenho</param>
        /// <param name="rect">Retângulo</param>
        /// <param name="color">Cor base</param>
        public static void DrawShadow(Graphics g, Rectangle rect, Color color)
        {
            // iRect shrinks on every step while the caller's rect stays as passed.
            Rectangle iRect = rect;
            int alpha = 20;
            // Seven overlapping layers, each one 10 alpha more opaque than the last: alpha goes
            // 20, 30, …, 80. The center receives all seven fills and looks darkest, while the
            // outer one-pixel ring gets only the first.
            for (int i = 0; i < 7; i++)
            {
                // Prepara o brush com a cor mais transparente
                Color opacColor = Color.FromArgb(alpha, color);
                g.FillRectangle(new SolidBrush(opacColor), iRect);

                alpha += 10;
                if (alpha > 255)
                    alpha = 255;

                // Inflate(-1, -1) moves the left and top edges in by one and reduces width and
                // height by two. A 20x20 rect is therefore filled at 20, 18, 16, 14, 12, 10 and 8
                // pixels square.
                iRect.Inflate(-1, -1);
            }
        }

        /// <summary>
        /// Desenha os item em um determinado retângulo e estado
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        /// <param name="selState"></param>
        public static void DrawSelection(Graphics g, Rectangle rect, SelectionStates selState)
        {
            //cria um brush de gradiente linear
            LinearGradientBrush gLGBrush = new LinearGradientBrush(rect, Color.AliceBlue, Color.DeepSkyBlue, LinearGradientMode.Vertical);

            // The blend and border color are picked per state. The blend later replaces the two
            // colors given to the brush constructor.
            ColorBlend gBlend = null;
            Color penColor = Color.LightSteelBlue;
            switch (selState)
            {
                // Normal: light steel blue at the top, through AliceBlue in the middle, to white
                // at the bottom, with a silver border.
                case SelectionStates.Normal:
                    gBlend = new ColorBlend(3);
                    gBlend.Colors = new Color[] { Color.LightSteelBlue, Color.AliceBlue, Color.White };
                    gBlend.Positions = new float[] { 0.0f, 0.5f, 1.0f };
                    penColor = Color.Silver;

                    break;
                // Over: the same hues in reverse order with alpha 30, so whatever is already drawn
                // underneath shows through strongly.
                case SelectionStates.Over:
                    gBlend = new ColorBlend(3);
                    gBlend.Colors = new Color[]{
                        Color.FromArgb(30,Color.White), 
                        Color.FromArgb(30,Color.AliceBlue),
                        Color.FromArgb(30,Color.LightSteelBlue) };
                    gBlend.Positions = new float[] { 0.0f, 0.4f, 1.0f };
                    penColor = Color.LightGray;
                    break;
                case SelectionStates.Pressed:
                    gBlend = new ColorBlend(2);
                    gBlend.Colors = new Color[] { Color.SteelBlue, Color.AliceBlue, Color.White };
                    gBlend.Positions = new float[] { 0.0f, 0.7f, 1.0f };
                    penColor = Color.LightSteelBlue;
                    break;
            }

            //configura as cores do gradiente
            gLGBrush.InterpolationColors = gBlend;
            
            // Preenche o retângulo
            g.FillRectangle(gLGBrush, rect);
            // Desenha a borda
            g.DrawRectangle(new Pen(penColor), rect);
        }

    }
}
