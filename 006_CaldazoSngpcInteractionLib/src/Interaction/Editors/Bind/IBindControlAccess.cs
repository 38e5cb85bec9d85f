/*
 * The per-binding operations that BindHelper runs across its bindings: load, save, initialize and
 * validate against a model.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Editors.Bind
{
    public interface IBindControlAccess<TModel>
    {
        void Load(TModel model);
        void Save(TModel model);
        void Initialize(TModel model);
        bool Validate(out string errorMessage);
    }
}
