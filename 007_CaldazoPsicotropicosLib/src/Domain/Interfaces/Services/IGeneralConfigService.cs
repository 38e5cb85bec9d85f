/*
 * Holds the general configuration model, which callers read or replace whole through Config.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
	using Domain.Models.Services.GeneralConfig;

	public interface IGeneralConfigService
	{
		GeneralConfigModel Config { get; set; }
	}
}
