/*
 * Text box view contract that sets text and reports read-only status.
 */
namespace TalnoZa.MeldelixText.Model.Interfaces.Views
{
    #region Imported Namespaces

    // No imported namespaces

    #endregion

    internal interface ITextBoxView
    {
        void SetText(string text);

        bool IsReadOnly();
    }
}
