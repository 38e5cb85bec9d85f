/*
 * Fluent setters that assign a SmallLabelNode's title, main text or extra text and return the same
 * node. The generic parameter keeps the caller's own subtype, so calls can be chained without a
 * cast.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes
{
    public static class DrawSimpleLabelExtensions
    {
        public static TSmallLabelNode SetTitle<TSmallLabelNode>(this TSmallLabelNode smallLabel, string text)
            where TSmallLabelNode : SmallLabelNode
        {
            smallLabel.Title = text;
            return smallLabel;
        }

        public static TSmallLabelNode SetText<TSmallLabelNode>(this TSmallLabelNode smallLabel, string text)
            where TSmallLabelNode : SmallLabelNode
        {
            smallLabel.Text = text;
            return smallLabel;
        }

        public static TSmallLabelNode SetExtraText<TSmallLabelNode>(this TSmallLabelNode smallLabel, string text)
            where TSmallLabelNode : SmallLabelNode
        {
            smallLabel.ExtraText = text;
            return smallLabel;
        }
    }
}
