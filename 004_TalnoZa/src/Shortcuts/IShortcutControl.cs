/*
 * Contract for controls that handle shortcut keys and show or hide their shortcuts.
 */
using System.Windows.Forms;

namespace TalnoZa.Shortcuts
{
    public interface IShortcutControl
    {
        void SolveShortcut(object sender, KeyEventArgs e);

        void ShowShortcuts();

        void HideShortcuts();
    }
}
