/*
 * Bridges the general configuration model and the application registry: reading builds a model
 * from AppRegistry, and writing copies its single flag back.
 */
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.GeneralConfig;
using Caldazo.Psicotropicos.Lib.RegistryData;

namespace Caldazo.Sngpc.App.Domain.Implementation.Services
{
    [DependencyForSetup(typeof(IGeneralConfigService),"caldazo.sngpc.release")]
    public class GeneralConfigService : IGeneralConfigService
    {
        public GeneralConfigModel Config
        {
            get
            {
                // A new model is built on each read, so edits to the returned object persist only
                // once it is assigned back through the setter.
                return new GeneralConfigModel
                {
                    ImportTopMessagesFromThisCompanyOnly = AppRegistry.Instance.ImportTopMessagesFromThisCompanyOnly
                };
            }
            set
            {
                AppRegistry.Instance.ImportTopMessagesFromThisCompanyOnly = value.ImportTopMessagesFromThisCompanyOnly;
            }
        }
    }
}
