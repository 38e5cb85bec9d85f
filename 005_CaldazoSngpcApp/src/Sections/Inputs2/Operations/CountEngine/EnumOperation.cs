namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine
{
    /// <summary>
    /// OPERATION.OP (VW_OPERATION: 0 purchase, 1 prescription, 2 transfer, 3 lost, 4 adjust, 5 inventory).
    /// </summary>
    public enum EnumOperation
    {
        Correction = 4
    }
}
