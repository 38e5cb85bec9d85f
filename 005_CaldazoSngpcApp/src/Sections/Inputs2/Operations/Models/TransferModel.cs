/*
 * Serializable transfer record built on CommonOperationModel, pairing origin and destination
 * enterprise models with optional transfer and operation ids.
 */
using System;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    [Serializable]
    public class TransferModel : CommonOperationModel
    {
        public TransferModel() : this(ModelRoles.Insert)
        {
        }

        /// <summary>
        /// Both enterprise models are created here and have private setters, so callers fill them
        /// in place rather than replacing them.
        /// </summary>
        public TransferModel(ModelRoles role) : base(role)
        {
            OriginEnterprise = new EnterpriseModel();
            DestinyEnterprise = new EnterpriseModel();
        }

        public EnterpriseModel DestinyEnterprise { get; private set; }
        public EnterpriseModel OriginEnterprise { get; private set; }
        public Nullable<Int64> TransferId { get; set; }
        public Nullable<Int64> OperationId { get; set; }
    }
}
