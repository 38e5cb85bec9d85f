/*
 * Exposes an optional first color and defines normal, over and pressed selection states.
 */
using System.Drawing;

namespace TalnoZa
{
    public interface IMotionInnerControl
    {
        Color? FirstColor { get; }
    }

    public enum SelectionStates
    {
        Normal = 0,
        Over,
        Pressed
    }
}
