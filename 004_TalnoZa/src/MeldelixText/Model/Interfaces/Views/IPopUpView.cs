/*
 * Minimal popup contract: show, close, and report whether it is visible.
 */
namespace TalnoZa.MeldelixText.Model.Interfaces.Views
{
    #region Imported Namespaces

    // No imported namespaces

    #endregion

    internal interface IPopUpView
    {
        bool IsVisible { get; }

        void Show();

        void Close();
    }
}
