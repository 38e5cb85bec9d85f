using System;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    /// <summary>
    /// Base of the models a card edits; Role tells the commit whether to insert or update its rows.
    /// </summary>
    [Serializable]
    public abstract class InputModel
    {
        protected InputModel(ModelRoles role)
        {
            Role = role;
        }

        public ModelRoles Role { get; set; }
    }
}
