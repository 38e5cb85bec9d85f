namespace Caldazo.Psicotropicos.Lib.Domain.Models.Services.Caldazo.CheckMedicineInfos
{
    /// <summary>
    /// A medicine sent to the product service to be checked.
    /// </summary>
    public class MedicineInfo
    {
    }
}
