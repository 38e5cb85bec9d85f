namespace TalnoZa.MeldelixText.Model.Interfaces.Views
{
    #region Imported Namespaces

    // No imported namespaces

    #endregion

    /// <summary>
    /// The control that hosts the text box. The controller asks nothing of it yet.
    /// </summary>
    public interface IParentView
    {
    }
}
