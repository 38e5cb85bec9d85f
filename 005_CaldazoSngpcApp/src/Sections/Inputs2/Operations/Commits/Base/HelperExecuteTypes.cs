namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Base
{
    /// <summary>
    /// How OperationHelper chooses its SQL: Auto inserts while the model has no id and updates
    /// once it has one.
    /// </summary>
    public enum HelperExecuteTypes
    {
        Auto,
        Insert,
        Update
    }
}
