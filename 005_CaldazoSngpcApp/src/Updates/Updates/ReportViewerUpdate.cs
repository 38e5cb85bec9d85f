/*
 * Registered at index 1, but MustUpdate always returns false, so the updater never calls DoUpdate.
 * It never asks for a restart.
 */
using IoC.Attributes;

namespace Caldazo.Sngpc.App.Updates.Updates
{
    [ModuleUpdate(1)]
    public class ReportViewerUpdate : ModuleUpdate
    {
        public override bool MustUpdate()
        {
            return false;
        }

        public override bool DoUpdate()
        {
            return true;
        }

        public override bool RestartAsAdmin()
        {
            return false;
        }

        public override bool NeedsRestart()
        {
            return false;
        }
    }
}
