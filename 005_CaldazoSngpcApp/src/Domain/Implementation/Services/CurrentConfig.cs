/*
 * Exposes the current drugstore's credentials and identity, plus license IDs, through
 * ICurrentConfig. Each property reads anew from the CurrentDrugstore singleton, local settings or
 * the Validator singleton on every access, so no value is cached here and callers always see the
 * sources' present state.
 */
using System;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.RegistryData;
using Caldazo.Sngpc.App.Singleton;
using Caldazo.Sngpc.App.Validation;
using RestSharp.Extensions;

namespace Caldazo.Sngpc.App.Domain.Implementation.Services
{
    [DependencyForSetup(typeof(ICurrentConfig),"caldazo.sngpc.release")]
    public class CurrentConfig : ICurrentConfig
    {
        public string AnvisaEmail { get { return CurrentDrugstore.Instance.Email; } }
        public string AnvisaPassword { get { return CurrentDrugstore.Instance.Password; } }
        /// <summary>
        /// CNPJ and CPF are trimmed so callers receive them without surrounding whitespace.
        /// </summary>
        public string Cnpj { get { return CurrentDrugstore.Instance.Cnpj.Trim(); } }
        public string Cpf { get { return CurrentDrugstore.Instance.EmployeeCPF.Trim(); } }
        /// <summary>
        /// Loads the local settings again on every read.
        /// </summary>
        public bool AsUser { get { return LocalSettings.Load().AsUser; } }
        public string DatabasePath { get { return ""; } }
        public long CustomerId { get { return Validator.Instance.CustomerID; } }
        public long LicenseId { get { return Validator.Instance.LicenseID; } }
        public string EnterpriseName { get { return CurrentDrugstore.Instance.CompanyName; } }
    }
}
