/*
 * Shares two pixel-sized Tahoma fonts across the product nodes: 13 for labels and 10 for extra
 * product text.
 */
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes
{
    public class ProductFonts
    {
        public static readonly Font LABEL = new Font("Tahoma", 13.0f, FontStyle.Regular, GraphicsUnit.Pixel);
        public static readonly Font PRODUCT_EXTRA = new Font("Tahoma", 10.0f, FontStyle.Regular, GraphicsUnit.Pixel);
    }
}
