namespace TalnoZa.MeldelixText.IntelliText.Meldelix
{
    /// <summary>
    /// Same members as the PopDownStates in TalnoZa.IntelliText.Hyper, but it is a separate type.
    /// </summary>
    public enum PopDownStates
    {
        None,
        WaitForTyping,
        WaitForSearch,
        ShowResults,
        Error
    }
}
