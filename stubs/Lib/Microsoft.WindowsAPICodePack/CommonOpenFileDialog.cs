// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog (Windows API Code Pack,
// not served by the registry here). Written from its caller: 008 Ui/Dialogs/AutoBackupConfigDialog.
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    /// <summary>
    /// Open dialog that picks a folder when IsFolderPicker is set (a FolderBrowserDialog) and a file
    /// otherwise (an OpenFileDialog); FileName holds the chosen path.
    /// </summary>
    public class CommonOpenFileDialog
    {
        public bool IsFolderPicker { get; set; }

        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            if (IsFolderPicker)
            {
                using (var dialog = new FolderBrowserDialog { SelectedPath = FileName ?? "" })
                {
                    // The tree's top nodes (Desktop, My Computer) are no folder.
                    if (dialog.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(dialog.SelectedPath))
                        return CommonFileDialogResult.Cancel;
                    FileName = dialog.SelectedPath;
                    return CommonFileDialogResult.Ok;
                }
            }

            using (var dialog = new OpenFileDialog { FileName = FileName ?? "" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return CommonFileDialogResult.Cancel;
                FileName = dialog.FileName;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
