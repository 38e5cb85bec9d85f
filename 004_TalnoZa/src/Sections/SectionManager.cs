/*
 * Defines the sides a transition can use and a manager that selects sections by index.
 */
using System.Windows.Forms;

namespace TalnoZa.Sections
{
    public enum TransitionSide
    {
        None = 0,
        Top,
        Bottom,
        Right,
        Left
    }

    public interface ISectionManager
    {
        void SetSectionIndex(int intIndex);

        Control MainControl { get; }
    }
}
