namespace Caldazo.Psicotropicos.Lib.Domain.Models.Services.Caldazo.CheckMedicineInfos
{
    /// <summary>
    /// Answer of the product service to a medicine check.
    /// </summary>
    public class Result
    {
    }
}
