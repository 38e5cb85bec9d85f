namespace TalnoZa.IntelliText.Hyper
{
    /// <summary>
    /// Same members as the PopDownStates in TalnoZa.MeldelixText.IntelliText.Meldelix, but it is a
    /// separate type.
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
