/*
 * Model contract for import confirmation: it supplies movement groups and reports whether any
 * remain pending.
 */
using Caldazo.Sngpc.App.Dialogs.Import.Adapters;
using System.Collections.Generic;

namespace Caldazo.Sngpc.App.Dialogs.Import
{
    interface IImportConfirmationModel
    {
        IEnumerable<MovimentationGroupAdapter> GetMovimentationGroups();
        bool HavePendingMovimentations();
    }
}
