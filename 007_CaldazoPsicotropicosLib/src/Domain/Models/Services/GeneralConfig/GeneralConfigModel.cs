namespace Caldazo.Psicotropicos.Lib.Domain.Models.Services.GeneralConfig
{
    /// <summary>
    /// General settings edited by the user.
    /// </summary>
    public class GeneralConfigModel
    {
        public bool ImportTopMessagesFromThisCompanyOnly { get; set; }
    }
}
